/*
 * Plays the intro animation. Once it is 97% done or the left mouse button is released, it stops
 * the animation, destroys the IntroSceneStuff object and has BeaversManager load the scene.
 */
using UnityEngine;

public class IntroClipManager : MonoBehaviour
{
	public string _IntroAnimName = string.Empty ;

	private Animation mIntroAnim ;
	private GameObject mIntroSceneStuff;

	//===============================
	// Use this for initialization
	void Start ()
	{
		//destroy load screen
		RsResourceManager.DestroyLoadScreen();

		mIntroAnim = this.gameObject.animation ; 
		mIntroSceneStuff = GameObject.Find("IntroSceneStuff");
	}
	
	// Update is called once per frame
	void Update ()
	{

		if(mIntroAnim[_IntroAnimName].normalizedTime >= 0.97f || Input.GetMouseButtonUp(0))
		{
			mIntroAnim.Stop () ; 
			Destroy(mIntroSceneStuff);
			// This flag is true only while LoadScene runs, and it is cleared right after.
			BeaversManager.pInstance.pIsIntroClipPlayed = true ;
			BeaversManager.pInstance.LoadScene();
			
			BeaversManager.pInstance.pIsIntroClipPlayed = false ;
		}
	}
}
