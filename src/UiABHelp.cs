/*
 * Help popup that pages through a queue of instructions. Ammo unlocks and the swap-ammo counter
 * kept in PlayerPrefs add entries. Update opens the popup as an automatic one whenever the queue
 * is non-empty and the game is unpaused, and closing it clears the queue and resets the page. The
 * next and previous buttons move mInstrCounter, and ChangeInstr shows the entry at that index.
 */
using System.Collections.Generic;
using UnityEngine;
using PreviewLabs;

public class UiABHelp : UiInterface 
{
	private static UiABHelp mInstance = null;
	
	public static UiABHelp pInstance
	{
		get
		{
			return mInstance;
		}
	}
	
	UiItem mHelpBkg, mHelpImages, mHelpInstruction;
	UiItem mNextHelpBtn,mPrevInstrBtn, mCloseHelpBtn;
	List<HelpInstruction> mHelpTexList = new List<HelpInstruction>();
	public int _SwapAmmoPopUpCondition = 2;
	bool mIsAutoPopUp;
	int mInstrCounter;

	public AmmoInstruction[] _AmmoInstructions;
	public HelpInstruction _SwapAmmoInstruction;
	
	public override void Initialize ()
	{
		base.Initialize();
		
		mHelpBkg = FindItem("BkgHelp");
		mHelpImages = FindItem("AniHelpImages");
		mHelpInstruction = FindItem("TxtHelp");
		
		mNextHelpBtn = FindItem("NextInstructionBtn");
		mPrevInstrBtn = FindItem("PrevInstructionBtn");
		mCloseHelpBtn = FindItem("CloseHelpBtn");
	}

	public override void  Start ()
	{
		base.Start();
		mInstance = this;
	}
	
	public override void  ProcessClicked (UiItem item)
	{
		base.ProcessClicked (item);
		
		if (item == mNextHelpBtn)
		{
			mInstrCounter++;
			ChangeInstr();
		}
		else if (item == mPrevInstrBtn)
		{
			mInstrCounter--;
			ChangeInstr();
		}
		else if(item == mCloseHelpBtn)
		{
			SetHelpInstrVisibility(false);
			mIsAutoPopUp = false;
		}
	}
	
	public override void  Update ()
	{
		base.Update();
		
		// Any queued instruction opens the popup at the next unpaused frame, marked automatic
		// first so that it pauses and hides the game menu.
		if(mHelpTexList.Count > 0 && (!BeaversManager.pInstance.pIsGamePaused))
		{
			mIsAutoPopUp = true;
			SetHelpInstrVisibility(true);
		}
	}
	
	public void SetHelpInstrVisibility(bool enableItems)
	{
		// Automatic popups hide the game menu and pause the game while shown; otherwise showing
		// hides the pause background and hiding rebuilds the pause menu.
		if(mIsAutoPopUp)
		{
			UiBeavers.pInstance.SetGameMenuVisibility(!enableItems);			
			BeaversManager.pInstance.SetPauseStatus(enableItems);
		}
		else
		{
			if(enableItems)
			{
				UiBeavers.pInstance.SetPauseBkgVisibility(!enableItems);			
			}
			else
			{
				UiBeavers.pInstance.PopulatePauseMenu();
			}
		}
		mHelpBkg.SetVisibility(enableItems);
		mHelpImages.SetVisibility(enableItems);
		mHelpInstruction.SetVisibility(enableItems);
		mNextHelpBtn.SetVisibility(enableItems && mHelpTexList.Count > 1);
		if(enableItems)
		{
			ChangeInstr();
		}
		else
		{
			mPrevInstrBtn.SetVisibility(false);
			// Clearing the queue stops Update from reopening the popup on the next frame.
			mInstrCounter = 0;
			mHelpTexList.Clear();
		}
		
	}
	
	public void ChangeInstr()
	{
		// The index stays in range only because the next button hides on the last entry and the
		// previous button hides on the first.
		HelpInstruction helpInstr = mHelpTexList[mInstrCounter];
		if(helpInstr != null)
		{
			mHelpImages.SetTexture(helpInstr._HelpTexture);
			mHelpInstruction.SetTextByID(helpInstr._HelpTextId, helpInstr._HelpText);			
		}
		mNextHelpBtn.SetVisibility(mInstrCounter < (mHelpTexList.Count-1));
		mPrevInstrBtn.SetVisibility(mInstrCounter > 0);
	}
	
	public void AddToTexList(HelpInstruction instr)
	{
		mHelpTexList.Add(instr);
	}
	
	public void AddToAmmoHelpInstr(AmmoType ammoType)
	{
		HelpInstruction helpInstr = null;
		// There is no break, so the last entry matching the ammo type wins.
		foreach(AmmoInstruction ammoInstr in _AmmoInstructions)
		{
			if(ammoInstr._AmmoType == ammoType)
			{
				helpInstr = ammoInstr._Instruction;
			}
		}
		
		if(helpInstr != null)
		{
			AddToTexList(helpInstr);
			int swapPopUpCount = PreviewLabs.PlayerPrefs.GetInt("SwapAmmoPopUpStatus", 0);
			
			// With _SwapAmmoPopUpCondition 2, the first ammo help stores 1 and the second stores 2
			// and queues the swap instruction; the count then stays at 2, so this path queues it
			// only once.
			if(swapPopUpCount >= 0 && swapPopUpCount < _SwapAmmoPopUpCondition)
			{
				PreviewLabs.PlayerPrefs.SetInt("SwapAmmoPopUpStatus", ++swapPopUpCount);
				if(swapPopUpCount == _SwapAmmoPopUpCondition)
				{
					pInstance.AddSwapAmmoInstr();
				}
			}
		}
	}
	
	/// <summary>
	/// Populates the help instructions.if first ammo is unlocked instruction will be added
	/// second instruction is added when second ammo is unlocked 
	/// </summary>
	public void PopulateHelpInstructions()
	{
		foreach(AmmoInstruction instr in _AmmoInstructions)
		{
			// Rebuilds the queue from saved state: ammo types whose status key holds 1 get their
			// entry, and the swap entry is added once the counter has reached the condition.
			if(PreviewLabs.PlayerPrefs.GetInt(instr._AmmoType.ToString() + "PopUpStatus") == 1)
			{
				mHelpTexList.Add(instr._Instruction);
			}
		}
		if(PreviewLabs.PlayerPrefs.GetInt("SwapAmmoPopUpStatus", 0) == _SwapAmmoPopUpCondition)
		{
			mHelpTexList.Add(_SwapAmmoInstruction);
		}
	}
	
	public void AddSwapAmmoInstr()
	{
		mHelpTexList.Add(_SwapAmmoInstruction);
	}
}
