using UnityEngine;

/// <summary>
/// The player's view of the world.
/// </summary>
public class AvAvatar
{
	/// <summary>
	/// The camera the game looks through.
	/// </summary>
	public static Camera pAvatarCam
	{
		get { return Camera.main; }
	}
}
