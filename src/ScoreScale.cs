/*
 * Score popup that grows and rises until its x scale reaches a size set by its depth from the
 * camera, then reverses both speeds to shrink and sink, and destroys itself once the scale reaches
 * zero.
 */
using UnityEngine;

public class ScoreScale : MonoBehaviour 
{
	public float _UpTransSpeed = 1;
	public float _ScaleSpeed = 50;
	public float _DistanceMultiplier = 0.1f;
	
	private Transform mScoreTransform;
	private bool mIsScaleDownSet;
	private float mMaxSize;
	private float mCamPosOnSettingMaxSize;
	
	private void Start()
	{
		mScoreTransform = gameObject.transform;
		SetMaxSize(CameraMovement.pInstance.GetCameraPos());
	}
	
	private void Update()
	{
		mScoreTransform.localScale += new Vector3(_ScaleSpeed, _ScaleSpeed, 0) * Time.deltaTime;
		mScoreTransform.Translate(new Vector3(0, _UpTransSpeed, 0) * Time.deltaTime);
		
		if(!mIsScaleDownSet)
		{
			Vector3 camPos = CameraMovement.pInstance.GetCameraPos();
			if(camPos.z != mCamPosOnSettingMaxSize)
			{
				SetMaxSize(camPos);
			}
			
			if (mScoreTransform.localScale.x >= mMaxSize) 
			{
				_ScaleSpeed *= -1;
				_UpTransSpeed *= -1;
				mIsScaleDownSet = true;
			}
		}
		else if(mIsScaleDownSet)
		{
			if(mScoreTransform.localScale.x <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
	
	void SetMaxSize(Vector3 camPos)
	{
		// A depth of 100 with multiplier 0.1 gives a max size of 10; Update recomputes it whenever
		// camera z changes.
		mMaxSize = (mScoreTransform.position.z - camPos.z) * _DistanceMultiplier;
		mCamPosOnSettingMaxSize = camPos.z;
	}
}
