/*
 * Two-button confirmation dialog built on Dialog. Its panel, message and Yes/No buttons animate in
 * on fixed phase ticks, the same timing as OKDialog. Deciding either button disables both and
 * records which one was chosen, for callers to read after IsMenuDecided. The message sprite comes
 * from the Type. With the Default close option it shrinks the buttons and fades the panel before
 * Idle.
 */
using UnityEngine;
using System;

namespace Evlelia
{
public class YesNoDialog : Dialog {
public enum MenuItem
{
  None = 0,
  Yes,
  No,
};

public enum Type
{
  None = -1,
  BackMenu,
  JumpSite,
  GameRetry,
  GameTutorial,
  JumpFacebook,
  JumpTwitter,
  Twitter,
  ExitApp,
  BackGuest,
};

  YesNoDialog.MenuItem	f_selectedMenuItem;
  /// <summary>
  /// It has no initializer, so it starts at 0 (BackMenu) rather than None.
  /// </summary>
  YesNoDialog.Type	 	f_type;

  public YesNoDialog () {
  }
  
  public override void OnAwake () {
    base.OnAwake();
  
    // メニュースプライトの初期化
    f_menuSprites[0].SetMenu("menu_dialog_00");
    f_menuSprites[0].SetPosition(0f, 0f, ConstParams.LAYER_DIALOG);
    f_menuSprites[0].SetScale(0f, 0f, 0f);
    f_menuSprites[0].SetAlpha(0f);
    f_menuSprites[0].SetVisible(false);
    
    f_menuSprites[0].SetAlpha(f_menuSprites[0].GetObjectInfo("Background", "button_yes"), 255f);
		// Both button backgrounds get full alpha within the menu's own alpha, which starts at 0.
		f_menuSprites[0].SetAlpha(f_menuSprites[0].GetObjectInfo("Background", "button_no"), 255f);

    f_menuSprites[0].SetScale("button_yes", 0f, 0f, 1f);
    f_menuSprites[0].SetScale("button_no", 0f, 0f, 1f);
    f_menuSprites[0].SetButtonSound("button_yes", "se_select", MenuSprite.ButtonEventType.Touched);
    f_menuSprites[0].SetButtonSound("button_yes", "se_decision", MenuSprite.ButtonEventType.Decided);
    f_menuSprites[0].SetButtonSound("button_no", "se_select", MenuSprite.ButtonEventType.Touched);
    f_menuSprites[0].SetButtonSound("button_no", "se_decision", MenuSprite.ButtonEventType.Decided);
    f_menuSprites[0].SetVisible("text_00",false);
  }
  
	protected override void _MenuOpen()
	{
		base._MenuOpen();

		// With OPEN_TIME 7: the panel appears at tick 5, the text and both buttons at 10, and
		// selection begins at 17.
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
			f_menuSprites[0].MoveScale("button_yes", 1f, 1f, 1f, OPEN_TIME, MoveMode.OutBack);
			// Both buttons grow together so they land at the same time.
			f_menuSprites[0].MoveScale("button_no", 1f, 1f, 1f, OPEN_TIME, MoveMode.OutBack);
		}
		else if( GetPhaseTime() >= OPEN_TIME*2 + 3 )
		{
			SetPhase((int)Phase.MenuSelect);
		}
	}

	protected override void _MenuSelect()
	{
		base._MenuSelect();

		// Yes is checked first, so if both report decided in the same tick, Yes wins.
		if( f_menuSprites[0].IsButtonDecided("button_yes") == true )
		{
			// Disabling both buttons blocks a second choice; the phase stays MenuSelect until
			// Close.
			Disable();
			f_selectedMenuItem = MenuItem.Yes;
			f_menuDecided = true;
		}
		else if( f_menuSprites[0].IsButtonDecided("button_no") == true )
		{
			Disable();
			f_selectedMenuItem = MenuItem.No;
			f_menuDecided = true;
		}
	}

	protected override void _MenuClose()
	{
		base._MenuClose();

		// FadeOut skips these steps and relies on the base wipe.
		if( f_closeOption == Dialog.CloseOption.Default )
		{
			if( GetPhaseTime() == 0 )
			{
				// Buttons and text shrink and fade first; the panel follows at tick 5.
				f_menuSprites[0].MoveScale("button_yes", 0f, 0f, 1f, 5, MoveMode.Sub);
				f_menuSprites[0].MoveScale("button_no", 0f, 0f, 1f, 5, MoveMode.Sub);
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
		f_menuSprites[0].EnableButton("button_yes");
		f_menuSprites[0].EnableButton("button_no");
	}
	
	protected override void Disable()
	{
		f_menuSprites[0].DisableButton("button_yes");
		f_menuSprites[0].DisableButton("button_no");
	}
	
  public void Open(YesNoDialog.Type type = Type.None)
	{
		// None keeps the previous type and its text.
		if( type != Type.None )
		{
			SetType( type );
		}

		SetPhase((int)Phase.MenuOpen);
	}

  //------------------------

  public YesNoDialog.MenuItem GetSelectedMenu()
  {
    // Returns the last decided item, or None (0) if nothing has been decided yet.
    return f_selectedMenuItem;
  }

  public void SetType(YesNoDialog.Type type)
  {
    f_type = type;
    // The sprite name is the type value plus 1, zero-padded: BackMenu (0) gives "dialog_text01"
    // and BackGuest (8) gives "dialog_text09", below the 10 and up used by OKDialog.
    f_menuSprites[0].ChangeSprite("text_00", "dialog_text" + string.Format("{0:D2}", (int)type+1) );
  }
};
}
