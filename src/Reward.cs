/*
 * Shows a reward illustration as a phase-driven task. Open stores the type, level and option,
 * builds a two-digit number text and enters FadeIn. OnUpdate then runs one phase handler per
 * frame. FadeIn loads the illustration menu named by that text and plays a wipe. After that, the
 * default option shows a present dialog, and sometimes a notify dialog. The Simple option goes
 * straight to Main. Main waits for a touch and then fades out and exits. OnDestroy unloads the
 * same menu name, so the number text must not change after Open.
 */
using UnityEngine;
using System;

namespace Evlelia
{
public class Reward : Task
{
	///////////////////////////////////////////////////////////
	//	Definition
	///////////////////////////////////////////////////////////
	private const int MENU_WINDOW = 0;
	private const int MENU_MAX = 1;
	
	///////////////////////////////////////////////////////////
	//	Public Vars declaration
	///////////////////////////////////////////////////////////
	public enum Type
	{
		Unset = -1,
		Default = 0,
		Cororo,
		Bakabon,
		Num,
	}

	public enum OpenOption
	{
		Default = 0,
		Simple,
	}

	///////////////////////////////////////////////////////////
	//	Protected declaration
	///////////////////////////////////////////////////////////
	private enum Phase
	{
		Idle = 0,
		FadeIn,
		PresentDialog,
		InfoDialog,
		Main,
		FadeOut,
	};

	///////////////////////////////////////////////////////////
	//	Private Vars declaration
	///////////////////////////////////////////////////////////
	private Reward.Type				f_type;
	private ConstParams.GameLevel	f_gameLevel;
	private Reward.OpenOption		f_openOption;

	private OKDialog				f_okDialog;

	/// <summary>
	/// Filled in OnAwake, so slot MENU_WINDOW exists before any phase uses it.
	/// </summary>
	private MenuSprite[]			f_menuSprites = new MenuSprite[MENU_MAX];

	private string					f_numberText = string.Empty;

	///////////////////////////////////////////////////////////
	//	Method declaration
	///////////////////////////////////////////////////////////
	public Reward(){}
	
	public override void OnAwake()
	{
		base.OnAwake();

		CreateSprite();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// Idle has no case, so nothing happens until Open sets FadeIn.
		switch((Phase)GetPhase())
		{
		case Phase.FadeIn:
			_FadeIn();
			break;
		case Phase.PresentDialog:
			_PresentDialog();
			break;
		case Phase.InfoDialog:
			_InfoDialog();
			break;
		case Phase.Main:
			_Main();
			break;
		case Phase.FadeOut:
			_FadeOut();
			break;
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		pdb.UnloadMenu("reward_graphics_" + f_numberText);
	}

	private void _FadeIn()
	{
		// Phase time zero is the first update of this phase, so the load and wipe start run only
		// once.
		if(GetPhaseTime() == 0)
		{
			pdb.LoadMenu("reward_graphics_" + f_numberText, "MenuPrefabs/illust/");

			Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
			f_menuSprites[MENU_WINDOW].SetMenu("reward_graphics_" + f_numberText);
			f_menuSprites[MENU_WINDOW].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI-50f);
			f_menuSprites[MENU_WINDOW].SetVisible(true);
		}
		else if(!Work.wipe.IsPlaying())
		{
			// The jingle plays once the fade-in wipe has finished.
			soundPlayer.PlaySe("jingle_good", 0f, false, SoundPlayer.SeChannel.Unset);

			if(f_openOption == Reward.OpenOption.Default)
				SetPhase((int)(Phase.PresentDialog));
			else
				SetPhase((int)(Phase.Main));
		}
	}

	private void _PresentDialog()
	{
		// The dialog advances over several updates: create and open, close once a choice is made,
		// then exit and clear the field when it is closed.
		if(f_okDialog == null)
		{
			f_okDialog = AddTask("OKDialog", "okDialog") as OKDialog;
			f_okDialog.Open(OKDialog.Type.RewardPresent);
		}
		else if(f_okDialog.IsMenuDecided())
		{
			f_okDialog.Close();
		}
		else if(f_okDialog.IsClosed())
		{
			f_okDialog.Exit();
			f_okDialog = null;

			// If any of the first three entries in either view array is set, the notify dialog is
			// skipped.
			for(int i=0; i<3; i++)
			{
				if(Work.systemData.rewardViews[i] || Work.systemData.cororoRewardViews[i])
				{
					SetPhase((int)Phase.Main);
					return;
				}
			}
			SetPhase((int)Phase.InfoDialog);
		}
	}

	private void _InfoDialog()
	{
		if(f_okDialog == null)
		{
			f_okDialog = AddTask("OKDialog", "okDialog") as OKDialog;
			f_okDialog.Open(OKDialog.Type.RewardNotify);
		}
		else if(f_okDialog.IsMenuDecided())
		{
			f_okDialog.Close();
		}
		else if(f_okDialog.IsClosed())
		{
			f_okDialog.Exit();
			f_okDialog = null;

			SetPhase((int)(Phase.Main));
		}
	}
		
	private void _Main()
	{
		// Any new touch ends the view.
		if(touchPointer.GetTouchStatus() == TouchStatus.Began)
		{
			soundPlayer.PlaySe("se_decision", 0f, false, SoundPlayer.SeChannel.Unset);
			SetPhase((int)(Phase.FadeOut));
		}
	}

	private void _FadeOut()
	{
		if(GetPhaseTime() == 0)
		{
			Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
		}
		else if(!Work.wipe.IsPlaying())
		{
			Exit();
		}
	}

	private void CreateSprite()
	{
		for(int i=0; i<f_menuSprites.Length; i++)
		{
			f_menuSprites[i] = (MenuSprite)AddMenuSprite("MenuSprite", "menuSprite");
		}
	}
		
	private void Enable()
	{
	}
	
	private void Disable()
	{
	}

	///////////////////////////////////////////////////////////
	//	Public method declaration
	///////////////////////////////////////////////////////////
	public void Open(Reward.Type type, ConstParams.GameLevel gameLevel, Reward.OpenOption openOption = Reward.OpenOption.Default)
	{
		f_type = type;
		f_gameLevel = gameLevel;
		f_openOption = openOption;

		// Example: Cororo at level index 2 gives 2 + 1 + 10 = 13, so the menu is
		// reward_graphics_13. Default at index 0 gives 01.
		int offset = 0;
		if(type == Reward.Type.Cororo)
			offset = 10;
		else if(type == Reward.Type.Bakabon)
			offset = 20;

		f_numberText = string.Format("{0:D2}", (int)gameLevel + 1 + offset);

		SetPhase((int)Phase.FadeIn);
	}

	public void Temp()
	{
	}
}

}
