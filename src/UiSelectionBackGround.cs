/*
 * Keeps a selection-screen background that persists across scenes and is reachable through
 * pInstance once Start runs. It shows the chapter texture or a per-chapter level texture, or hides
 * the background.
 */
using UnityEngine;

public class UiSelectionBackGround : UiInterface 
{
	
	UiItem mBackGround;
	public Texture[] _LevelSelectionBkg;
	public Texture _ChapterSelectionBkg;
	
	//singleton Instance
	static UiSelectionBackGround mInstance = null;
	public static UiSelectionBackGround pInstance { get { return mInstance; } }
	
	
	public override void Start()
	{
		base.Start ();
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public override void Initialize()
	{
		base.Initialize ();
		
		mBackGround = FindItem("BkgSelectionBackground");
	}
	
	public void SetSelectionBackgroundVisibility(bool visible, bool isLevelSelection)
	{
		if(visible)
		{
			if(isLevelSelection)
			{
				// The selected chapter indexes the array directly, so it needs one texture per
				// chapter.
				mBackGround.SetTexture(_LevelSelectionBkg[BeaversManager.pInstance.pChapterSelected]);				
				
			}
			else
			{
				mBackGround.SetTexture(_ChapterSelectionBkg);
			}
		}

		// When the background is hidden, its texture stays unchanged.
		mBackGround.SetVisibility(visible);

	}
	
	
}
