/*
 * Spins its own object about its forward axis each frame until togglePauseRotation pauses it.
 */
using UnityEngine;

public class CubeRotator : MonoBehaviour
{
	Transform cube;
	/// <summary>
	/// Degrees per second, scaled by frame time.
	/// </summary>
	public float speed = 15f;
	bool shouldRotate = true;

	void Start ()
	{
		cube = GetComponent<Transform>();
	}
	
	void Update ()
	{
		if(shouldRotate)
			cube.Rotate( Vector3.forward, Time.deltaTime * speed);
	}


	public void togglePauseRotation()
	{
		Debug.Log("toggle pause");
		shouldRotate = !shouldRotate;
	}
}
