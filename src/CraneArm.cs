using UnityEngine;

/// <summary>
/// This class controls the stuff that must happen when a car hits the crane arm.
/// </summary>
public class CraneArm : MonoBehaviour
{
	Transform mArmTransform;
	
	void Start() 
	{
		mArmTransform = gameObject.transform;
		
		if (mArmTransform.childCount > 0)
		{
			for (int	lChildCtr = 0; lChildCtr < mArmTransform.childCount; lChildCtr++)
			{
				Transform lchild = mArmTransform.GetChild(lChildCtr);
				// DontRequireReceiver lets children lacking an ApplyArmReference method be skipped
				// instead of logging an error.
				lchild.gameObject.SendMessage("ApplyArmReference",
												this,
												SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			enabled = false;	
		}
	}

	void Update() 
	{
		// Once every part has detached, disabling stops further Update calls.
		if (mArmTransform.childCount == 0)
		{
			enabled = false;
		}
	}

	public void ReduceStrength()
	{
		BeaversSoundManager.pInstance.PlayDestructableSnd(ObjectType.METAL, DestructableState.StrengthReduce);
	}
}
