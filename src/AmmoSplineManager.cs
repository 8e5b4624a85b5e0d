/*
 * Moves an object along a spline and destroys it at the end.
 */
using UnityEngine;

public class AmmoSplineManager : SplineControl {
	
	public override void Update () 
	{
        base.Update();
        if (mEndReached)
        {
            Destroy(gameObject);
        }
	}	
}
