using UnityEngine;

public class CamFocusPoint : MonoBehaviour
{
    public float _Offset;
	public Vector3 _NormalBeaverFocusPos=new Vector3(-16.7f,5.5f,-43.0f);
	public Vector3 _ZoomInBeaverFocusPos=new Vector3(-16.7f,5.5f,-43.0f);
	public Vector3 _NormalStructureFocusPos;
	public Vector3 _ZoomInStructurFocusPos;
	public Vector3 _ZoomOutPos=new Vector3(-2.5f,14.5f,-102.0f);
	public float _InitialZoomOutPercentage=10.0f;//zoom out begins only when beaver reaches upto this percentage of its distance covered.


	private Vector3 mFocusPos;

	public Vector3 pFocusPos
	{
		get
		{
			return mFocusPos;
		}
	}

	void Awake()
	{
		// The component is disabled straight away, so it never receives Update. It only pushes the
		// focus positions to CameraMovement once, in Awake.
		enabled = false;
		// This requires CameraMovement.pInstance to exist before this Awake runs. The structure
		// focus positions default to the zero vector unless they are set.
		CameraMovement.pInstance.SetCamFocusPos(_NormalBeaverFocusPos,_ZoomInBeaverFocusPos,_NormalStructureFocusPos,_ZoomInStructurFocusPos,_ZoomOutPos,_InitialZoomOutPercentage);
        // The focus point is this object's position shifted by _Offset on x only, and it is fixed
        // at Awake.
        mFocusPos = gameObject.transform.position + new Vector3(_Offset, 0, 0);
	}
}
