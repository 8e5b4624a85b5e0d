using UnityEngine;

/**
 * This script should be placed on gameObjects that should always be facing the camera
 * regardless of the camera angle.
 **/
public class ObFaceAvatarCamera180 : MonoBehaviour {
	
	Vector3 target;

	public bool _IgnoreY= true;

	void LateUpdate () {
		if(AvAvatar.pAvatarCam != null)
		{
			target = AvAvatar.pAvatarCam.transform.position;
			if(_IgnoreY)
			{
				// Matching the object's height keeps the turn about the vertical axis only.
				target.y = (transform.position).y;
			}
			transform.LookAt(target);
			// LookAt aims +Z at the camera. The 180 degree turn leaves -Z facing it instead.
			transform.Rotate(0, 180f, 0);
			
		}
	}
}
