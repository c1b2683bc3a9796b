/*
 * Single-button notice dialog built on Dialog. Its panel, message and OK button animate in on
 * fixed phase ticks, and deciding the button records OK as the selection. The message sprite is
 * chosen from the Type passed to Open or SetType. With the Default close option it runs its own
 * shrink and fade before Idle.
 */
using UnityEngine;
using System;

namespace Evlelia
{
public class OKDialog : Dialog
{
	public enum MenuItem
	{
		None = 0,
		OK,
	};

	public enum Type
	{
		None = -1,
		RewardInfo,
		SpecialRewardInfo,
		RewardPresent,
		RewardNotify,
	};

	OKDialog.MenuItem	f_selectedMenuItem;
	/// <summary>
	/// Starts as None; Open(Type.None) leaves the current message in place.
	/// </summary>
	OKDialog.Type	 	f_type = OKDialog.Type.None;

	public OKDialog()
	{
	}
	
	public override void OnAwake()
	{
		base.OnAwake();

		// メニュースプライトの初期化
		f_menuSprites[0].SetMenu("menu_dialog_02");
		f_menuSprites[0].SetPosition(0f, 0f, ConstParams.LAYER_DIALOG);
		f_menuSprites[0].SetScale(0f, 0f, 0f);
		f_menuSprites[0].SetAlpha(0f);
		f_menuSprites[0].SetVisible(false);
		
		f_menuSprites[0].SetAlpha(f_menuSprites[0].GetObjectInfo("Background", "button_ok"), 255f);

		f_menuSprites[0].SetScale("button_ok", 0f, 0f, 1f);
		f_menuSprites[0].SetButtonSound("button_ok", "se_select", MenuSprite.ButtonEventType.Touched);
		f_menuSprites[0].SetButtonSound("button_ok", "se_decision", MenuSprite.ButtonEventType.Decided);
		f_menuSprites[0].SetVisible("text_00",false);
	}
	
	protected override void _MenuOpen()
	{
		base._MenuOpen();

		// With OPEN_TIME 7: the panel appears at tick 5, the text and button at 10, and selection
		// begins at 17. The >= means a skipped tick still advances.
		if( GetPhaseTime() == 5 )
		{
			f_menuSprites[0].SetVisible(true);
			f_menuSprites[0].MoveAlpha(255f, 10, MoveMode.Sub);
			f_menuSprites[0].MoveScale(1f,1f,1f, OPEN_TIME, MoveMode.Sub);
		}
		else if( GetPhaseTime() == OPEN_TIME + 3 )
		{
			f_menuSprites[0].SetVisible("text_00", true);
			f_menuSprites[0].MoveAlpha("text_00",255f, 5, MoveMode.Sub);
			f_menuSprites[0].MoveScale("button_ok", 1f, 1f, 1f, OPEN_TIME, MoveMode.OutBack);
		}
		else if( GetPhaseTime() >= OPEN_TIME*2 + 3 )
		{
			SetPhase((int)Phase.MenuSelect);
		}
	}

	protected override void _MenuSelect()
	{
		base._MenuSelect();

		if( f_menuSprites[0].IsButtonDecided("button_ok") == true )
		{
			// Buttons are disabled at once so further presses are ignored; the phase stays
			// MenuSelect until the caller calls Close.
			Disable();
			f_selectedMenuItem = MenuItem.OK;
			f_menuDecided = true;
		}
	}

	protected override void _MenuClose()
	{
		base._MenuClose();

		// Only Default runs this animation; FadeOut leaves closing to the base wipe.
		if( f_closeOption == Dialog.CloseOption.Default )
		{
			if( GetPhaseTime() == 0 )
			{
				f_menuSprites[0].MoveScale("button_ok", 0f, 0f, 1f, 5, MoveMode.Sub);
				f_menuSprites[0].MoveAlpha("text_00", 0f, 5, MoveMode.Sub);
			}
			else if( GetPhaseTime() == 5 )
			{
				f_menuSprites[0].MoveAlpha(0f, 5, MoveMode.Sub);
				f_menuSprites[0].MoveScale("menu_dialog_00", 0f, 0f, 1f, 5, MoveMode.Sub);
			}
			else if( GetPhaseTime() >= 10 )
			{
				// Switches to Idle at tick 10.
				SetPhase((int)Phase.Idle);
			}
		}
	}
		
	protected override void Enable()
	{
		f_menuSprites[0].EnableButton("button_ok");
	}
	
	protected override void Disable()
	{
		f_menuSprites[0].DisableButton("button_ok");
	}
	
	public void Open(OKDialog.Type type = Type.None)
	{
		// None keeps the previous type and text, so a plain Open repeats the last message.
		if( type != Type.None )
		{
			SetType( type );
		}

		SetPhase((int)Phase.MenuOpen);
	}
	//------------------------

	public OKDialog.MenuItem GetSelectedMenu()
	{
		return f_selectedMenuItem;
	}

	public void SetType(OKDialog.Type type)
	{
		f_type = type;
		// The sprite name is the type value plus 10, zero-padded to two digits: RewardInfo (0)
		// gives "dialog_text10" and RewardNotify (3) gives "dialog_text13".
		f_menuSprites[0].ChangeSprite("text_00", "dialog_text" + string.Format("{0:D2}", (int)type+10) );
	}
}
}
