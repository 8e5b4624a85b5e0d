/*
 * Moves its object back and forth on each axis around the position saved at Start, in world or
 * local space as _Relative chooses. An axis moves only if both its speed and its distance are
 * nonzero; otherwise it stays at the start value.
 */
using UnityEngine;

public class ObFloat:  MonoBehaviour
{
	public Vector3 _Speed;
	public Vector3 _Distance;
	public bool _Relative;
	
	Vector3 mStartPosition;
	
	void Start () 
	{
		if(_Relative)
		{
			mStartPosition = transform.localPosition;
		}
		else
		{
			mStartPosition = transform.position;
		}

	}
	
	void Update () 
	{
		
		Vector3 pos = mStartPosition;
		
		float cycles = Time.timeSinceLevelLoad;
		
		// _Speed is in cycles per second. With _Speed.y 0.5 and _Distance.y 2, y starts at start-2
		// and goes to start+2 and back every 2 seconds.
		float hypAngle = cycles * Mathf.PI * 2; //radians * cpf
		
		if(_Speed.x != 0 && _Distance.x != 0)
		{
			pos.x =  mStartPosition.x + -Mathf.Cos(hypAngle * _Speed.x) * _Distance.x;
		}
		if(_Speed.y != 0 && _Distance.y != 0)
		{
			pos.y =  mStartPosition.y + -Mathf.Cos(hypAngle * _Speed.y) * _Distance.y;
		}
		if(_Speed.z != 0 && _Distance.z != 0)
		{
			pos.z =  mStartPosition.z + -Mathf.Cos(hypAngle * _Speed.z) * _Distance.z;
		}
		
		if(_Relative)
		{
			transform.localPosition = pos;	
		}
		else
		{
			transform.position = pos;		
		}
		
	}
}
