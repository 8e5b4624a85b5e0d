/// <summary>
/// Handles clicks on menu items by item name: chapter and level selection, pause-menu navigation,
/// sound toggles and help. The work goes to the UiBeavers, BeaversManager, sound and help
/// singletons. Base click handling runs first for every item.
/// </summary>
public class UiBeaversMenuSelect : UiMenu
{

	public override void Initialize()
	{ 
		// Set before base initialization so Unity skips the GUILayout pass for this component.
		useGUILayout = false;
		base.Initialize ();
	}

	public override void ProcessClicked(UiItem item)
	{

		base.ProcessClicked(item);

		if(item.GetName() == "BtnChapter")
		{
			string chapterStr = item.FindChildItem("TxtChapterName").GetText();
			// The chapter number comes from the label's text ID, not from its displayed string.
			int txtId = item.FindChildItem("TxtChapterName").mItemInfo._TextID;
			BeaversManager.pInstance.pChapterSelected = UiBeavers.pInstance.GetChapterNumber(txtId);	
			
			UiBeavers.pInstance.ChangeMenu();
		}
		else if(item.GetName() == "BtnLevel")
		{
			// The level number comes from the button's own text, so int.Parse throws unless that
			// text is a plain integer.
			BeaversManager.pInstance.pLevelNumber = int.Parse(item.GetText());
			UiBeavers.pInstance.DisableLevelSelectItems();
			BeaversManager.pInstance.ClearCurrentLevel();
			BeaversManager.pInstance.LoadScene();
		}
		else if(item.GetName() == "MenuBtn")
		{
			UiBeavers.pInstance.enabled = false;
			UiBeavers.pInstance.ProcessMenuSelection(true,false,false,false);
			UiBeavers.pInstance.enabled = true;
			BeaversSoundManager.pInstance.StopSFX();
		}
		else if(item.GetName() == "NextLevelBtn")
		{
			ClearItems();
			UiBeavers.pInstance.ProcessMenuSelection(false,false,false,true); 
		}
		else if(item.GetName() == "ResetBtn")
		{
			UiBeavers.pInstance.ProcessMenuSelection(false,true,false,false); 
		}
		else if(item.GetName() == "MusicBtn")
		{
			BeaversSoundManager.pInstance.SetAmbient();		
			BeaversSoundManager.pInstance.SaveSndBtnsStatus();
		}
		else if(item.GetName() == "SFXBtn")
		{
			BeaversSoundManager.pInstance.SetSFX();
			BeaversSoundManager.pInstance.SaveSndBtnsStatus();	
		}
		else if(item.GetName() == "HelpBtn")
		{
			UiABHelp.pInstance.PopulateHelpInstructions();
			UiABHelp.pInstance.SetHelpInstrVisibility(true);
		}

	}

	public void LevelSelect()
	{
		// Clears the items and resets level state in the manager before the chapter list is
		// rebuilt.
		ClearItems();
		BeaversManager.pInstance.ResetParams();
		BeaversManager.pInstance.CancelLevelEndInvoke();
		((UiBeavers)mParentInterface).PopulateChaptersItem();
	}
}
