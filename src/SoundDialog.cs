/*
 * Sound-volume dialog built on Dialog. It loads its menu prefab on awake and unloads it on
 * destroy, and sets a BGM slider from Work.systemData.soundVolume. While selecting, slider changes
 * go straight to the sound player's master volume. On close the value is written to system data
 * and saved only if it changed. Its close steps run for every close option.
 */
using UnityEngine;

namespace Evlelia
{
public class SoundDialog : Dialog
{
	// メニュー番号
	const int MENU_DIALOG = 0;
	/// <summary>
	/// These hide Dialog's constants and Phase with identical values, so the base arrays and phase
	/// numbers still agree.
	/// </summary>
	const int MENU_MAX	  = MENU_DIALOG + 1;

	public enum MenuItem
	{
		None = 0,
		Back,
	};

	enum Phase
	{
		Idle = 0,
		MenuOpen,
		MenuSelect,
		MenuClose,
	};

	SoundDialog.MenuItem f_selectedMenuItem;

  public SoundDialog () {
  }
  
  public override void OnAwake () {
    base.OnAwake();
  
    // Loaded before SetMenu so the named menu can be found; OnDestroy unloads it.
    pdb.LoadMenu("dialog_setting_sound", "MenuPrefabs/setting/");

    f_menuSprites[0].SetMenu("dialog_setting_sound");
    f_menuSprites[0].SetPosition(0f, 0f, ConstParams.LAYER_DIALOG);
    f_menuSprites[0].SetScale(0f, 0f, 0f);
    f_menuSprites[0].SetAlpha(0f);
    f_menuSprites[0].SetSliderValue("slider_bgm", Work.systemData.soundVolume);

    f_menuSprites[0].SetScale("button_back", 0f, 0f, 1f);
    f_menuSprites[0].SetAlpha(f_menuSprites[0].GetObjectInfo("Background", "button_back"), 255f);
    f_menuSprites[0].SetVisible(false);
    f_menuSprites[0].SetButtonSound("button_back", "se_select", MenuSprite.ButtonEventType.Touched);
    f_menuSprites[0].SetButtonSound("button_back", "se_decision", MenuSprite.ButtonEventType.Decided);
	}

  public override void OnDestroy()
	{
	  base.OnDestroy();

    pdb.UnloadMenu("dialog_setting_sound");
  }

	protected override void _MenuOpen()
	{
		base._MenuOpen();

		if( GetPhaseTime() == 5 )
		{
			f_menuSprites[0].SetVisible(true);
			f_menuSprites[0].MoveAlpha(255f, 10, MoveMode.Sub);
			f_menuSprites[0].MoveScale(1f,1f,1f, OPEN_TIME, MoveMode.Sub);
		}
		else if( GetPhaseTime() == OPEN_TIME + 3 )
		{
			// The back button pops in at tick 10. Unlike the other dialogs, selection starts only
			// when the tick is exactly 17.
			f_menuSprites[0].MoveScale("button_back", 1f, 1f, 1f, OPEN_TIME, MoveMode.OutBack);
		}
		else if( GetPhaseTime() == OPEN_TIME*2 + 3 )
		{
			SetPhase((int)Phase.MenuSelect);
		}
	}

	protected override void _MenuSelect()
	{
		base._MenuSelect();

		// The volume is applied live but not persisted until the dialog closes.
		if( f_menuSprites[0].IsSliderVolumeChanged("slider_bgm") )
		{
			float val = f_menuSprites[0].GetSliderValue("slider_bgm");
			soundPlayer.SetMasterVolume(val);
		}
		
		if( f_menuSprites[0].IsButtonDecided("button_back") == true )
		{
			Disable();
			f_selectedMenuItem = MenuItem.Back;
			f_menuDecided = true;
		}
	}

	protected override void _MenuClose()
	{
		base._MenuClose();

		if( GetPhaseTime() == 0 )
		{
			f_menuSprites[0].MoveScale("button_back", 0f, 0f, 1f, 5, MoveMode.Sub);
			
			// BGMの音量を保存
			float soundVol = f_menuSprites[0].GetSliderValue("slider_bgm");
			// Skips the save when nothing changed, for example when the slider is moved and
			// returned to the same value.
			if( soundVol != Work.systemData.soundVolume )
			{
				Work.systemData.updated			   = true;
				Work.systemData.soundVolume  	   = soundVol;
				Work.Save(Work.SaveType.System);
			}
		}
		else if( GetPhaseTime() == 5 )
		{
			f_menuSprites[0].MoveAlpha(0f, 5, MoveMode.Sub);
			f_menuSprites[0].MoveScale(0f, 0f, 1f, 5, MoveMode.Sub );
		}
		else if( GetPhaseTime() == 15 )
		{
			// Idle at tick 15, matching the base Default timing.
			SetPhase((int)Phase.Idle);
		}
	}
		
	protected override void Enable()
	{
		f_menuSprites[0].EnableButton("button_back");
	}
	
	protected override void Disable()
	{
		f_menuSprites[0].DisableButton("button_back");
	}
};
}
