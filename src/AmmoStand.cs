using UnityEngine;

public class AmmoStand : MonoBehaviour
{
	public GameObject _ReplacingAmmo;
	[System.NonSerializedAttribute]
	public int _AmmoLeftScore;
	public GameObject _LeftScorePrt;	
    public Vector3 _DefaultOrientation = new Vector3(0,90,0);
    BeaverAmmunition mReplaceAmmoRef;
    AmmoSwapPath mSwapPath;
    Vector3 mIdlePos;	
    Animation mAmmoAnimation;
    Transform mTransform;
			
	// Use this for initialization
	void Awake () 
	{
        mTransform = transform;
	}
	
	// Use this for initialization
	void Start () 
	{
        GameObject go = (GameObject)Instantiate(_ReplacingAmmo);
        // Moved far off before it is deactivated below.
        go.transform.position = new Vector3(1000,1000,1000);
        mReplaceAmmoRef = go.GetComponent<BeaverAmmunition>();
        mReplaceAmmoRef.SetAlternateObjRef(this);
        ABAchievementManager.pInstance.UnlockAmmoAchievement(mReplaceAmmoRef._AmmoType);
        // A flag stored for each ammo type makes the help popup appear only the first time a stand
        // of that type starts.
        int popStatus = PreviewLabs.PlayerPrefs.GetInt(mReplaceAmmoRef._AmmoType.ToString()+"PopUpStatus",0);

        if(popStatus == 0)
        {            
            UiABHelp.pInstance.AddToAmmoHelpInstr(mReplaceAmmoRef._AmmoType);
            PreviewLabs.PlayerPrefs.SetInt(mReplaceAmmoRef._AmmoType.ToString() + "PopUpStatus",1);           
        }

        mSwapPath = gameObject.GetComponent<AmmoSwapPath>();
        // The swap flight uses the manager's shared duration.
        mSwapPath.pSwapDuration = BeaversManager.pInstance._SwapDuration;
        go.transform.parent = mTransform.parent;		        
		BeaversManager.pInstance.AddAmmoToList(go);
        
        //Turn the object off
        go.SetActiveRecursively(false);
				
        mAmmoAnimation = gameObject.animation;
		mTransform.localEulerAngles = _DefaultOrientation;
		mIdlePos = mTransform.position;
		_AmmoLeftScore =  mReplaceAmmoRef._AmmoLeftScore;
        mAmmoAnimation.wrapMode = WrapMode.Loop;
        PlayIdleAnim();        
	}		

    public void MouseDown()
    {   
        BeaversManager.pInstance.SwapAmmos();
        BeaversManager.pInstance.pAmmoOnTail = gameObject;
        MoveToLaunch();
        mAmmoAnimation.Play("Pick");
    }

    /// <summary>
    /// Called by AmmoSwapPath through SendMessage when a flight ends. True means the stand reached
    /// the tail.
    /// </summary>
    void SetAmmoOnLaunchStatus(bool ammoOnTail)
    {
        BeaversManager.pInstance.pIsAmmoSwapping = false;
        if (ammoOnTail)
        {   
            mReplaceAmmoRef.SetAmmoOnLaunchStatus(ammoOnTail);
            
            //Make this object inactive
            SetObjVisibility(false);
        }
        else
        {
            PlayIdleAnim();            
        }
    }

    void MoveToLaunch()
    {        
        // Destroyed Unity objects compare as false, so the swap is skipped if any of these is
        // gone.
        if (gameObject && mTransform && BeaversManager.pInstance.pBeaverTailTransform && mSwapPath)
        {
            mSwapPath.TriggerSwap(mTransform.position , BeaversManager.pInstance.pBeaverTailTransform.position, gameObject, true);
            BeaversManager.pInstance.pIsAmmoSwapping = true;
            mAmmoAnimation.Play("Pick");        
        }
    }

	public void MoveToIdlePos()
	{
        // Hides the real ammo before the stand flies back to the idle position saved in Start.
        mReplaceAmmoRef.gameObject.SetActiveRecursively(false);
		mSwapPath.TriggerSwap(mTransform.position , mIdlePos, gameObject,false);
	}

    /// <summary>
    /// The stand and its spawned ammo are always set to opposite visibility.
    /// </summary>
    void SetObjVisibility(bool set)
    {        
        gameObject.SetActiveRecursively(set);        
        mReplaceAmmoRef.gameObject.SetActiveRecursively(!set);
    }

	void UpdateAmmoScore()
	{
		BeaversManager.pInstance.UpdateScore(_AmmoLeftScore);
		BeaversManager.pInstance.InstantiateScoreParticles(_LeftScorePrt, _AmmoLeftScore, mTransform.position);
	}

    void PlayIdleAnim()
    {
		mAmmoAnimation.Play("Idle");		
		// Starts Idle at a random point, so several stands do not animate in step.
		mAmmoAnimation["Idle"].time = Random.Range(0.0f, mAmmoAnimation["Idle"].length);
    }
}
