using UnityEngine;

/// <summary>
/// Measures the frame rate over each half second of real time.
/// </summary>
public class GrFPS : MonoBehaviour
{
	public float _UpdateInterval = 0.5f;

	private static float mFrameRate = 0.0f;
	private int mFrames = 0;
	private float mIntervalStart = 0.0f;

	public static float pFrameRate
	{
		get { return mFrameRate; }
	}

	void Start()
	{
		DontDestroyOnLoad(gameObject);
		mIntervalStart = Time.realtimeSinceStartup;
	}

	void Update()
	{
		mFrames++;
		float elapsed = Time.realtimeSinceStartup - mIntervalStart;
		if(elapsed >= _UpdateInterval)
		{
			mFrameRate = mFrames / elapsed;
			mFrames = 0;
			mIntervalStart = Time.realtimeSinceStartup;
		}
	}
}
