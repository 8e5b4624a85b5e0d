using UnityEngine;

/// <summary>
/// Spawns decorative projectiles along random splines at random intervals.
/// </summary>
public class MenuAmmoManager : MonoBehaviour
{
	public float _SplineSpeed=8;
	public GameObject[] _Ammos ;
	public Transform[] _Splines ;
	public float _LowerTime ; 
	public float _UpperTime ; 
	private float mTimer ; 
	public Transform _CameraMarker ;

	//==============================================
	// Use this for initialization
	void Start ()
	{
		// Persists across scene loads together with the projectiles parented to it.
		GameObject.DontDestroyOnLoad(this.gameObject);		
	}
	
	//==========================================
	// Update is called once per frame
	void Update ()
	{

		// mTimer starts at 0, so the first projectile spawns on the first frame. _Splines and
		// _Ammos must be non-empty.
		if(mTimer <= 0)
		{
			//random spline
			Transform xRandomSpline = _Splines [Random.Range(0,_Splines.Length)] ; 
	
			//instantiate ammo
			GameObject Projectile  = (GameObject)Instantiate(_Ammos[Random.Range(0,_Ammos.Length)] , Vector3.zero ,Quaternion.Euler(0,90,0)) ; 

			//get ammo component
			AmmoSplineManager xAmmoSpline = Projectile.GetComponent<AmmoSplineManager> () ; 
	
			//random splines lower - upper times
			mTimer = Random.Range(_LowerTime, _UpperTime) ;
			
			//set this object as a parent 
			Projectile.transform.parent = this.gameObject.transform;
			
			//spline project setup	
			if(xAmmoSpline != null)
			{
				// Spline must be set before the reset and before placing at position 0.
				xAmmoSpline.SplineObject = xRandomSpline ;
				xAmmoSpline.ResetSpline() ;
				xAmmoSpline.SetPosOnSpline(0) ; 
				xAmmoSpline.Speed=_SplineSpeed;
			}
		}

		// Next spawn follows a random delay between _LowerTime and _UpperTime seconds.
		mTimer -= Time.deltaTime ;
	}

	void OnEnable()
	{	
		// Camera is placed only when the camera instance exists.
		if(CameraMovement.pInstance!=null)
		{
			CameraMovement.pInstance.SetCameraPosition(_CameraMarker.position);
		}
	}
}
