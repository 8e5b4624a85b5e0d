using UnityEngine;

/// <summary>
/// Moves its object along the path through the children of SplineObject, at Speed units a second;
/// mEndReached is set at the last point.
/// </summary>
public class SplineControl : MonoBehaviour
{
	public Transform SplineObject;
	public float Speed;

	protected bool mEndReached = false;
	private Vector3[] mPoints;
	private float mDistance;

	void Start()
	{
		if(mPoints == null && SplineObject != null)
		{
			ResetSpline();
		}
	}

	/// <summary>
	/// Reads the path from SplineObject's children and goes back to its start.
	/// </summary>
	public void ResetSpline()
	{
		mPoints = new Vector3[SplineObject.childCount];
		for(int i = 0; i < mPoints.Length; i++)
		{
			mPoints[i] = SplineObject.GetChild(i).position;
		}
		mDistance = 0.0f;
		mEndReached = false;
	}

	/// <summary>
	/// Places the object inDistance units along the path.
	/// </summary>
	public void SetPosOnSpline(float inDistance)
	{
		mDistance = inDistance;
		transform.position = GetPosition(inDistance);
	}

	private Vector3 GetPosition(float inDistance)
	{
		if(mPoints == null || mPoints.Length == 0)
		{
			return transform.position;
		}
		for(int i = 0; i < mPoints.Length - 1; i++)
		{
			float segment = Vector3.Distance(mPoints[i], mPoints[i + 1]);
			if(inDistance <= segment && segment > 0.0f)
			{
				return mPoints[i] + (mPoints[i + 1] - mPoints[i]) * (inDistance / segment);
			}
			inDistance -= segment;
		}
		mEndReached = true;
		return mPoints[mPoints.Length - 1];
	}

	public virtual void Update()
	{
		if(mPoints == null || mEndReached)
		{
			return;
		}
		mDistance += Speed * Time.deltaTime;
		transform.position = GetPosition(mDistance);
	}
}
