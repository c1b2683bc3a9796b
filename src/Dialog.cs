/*
 * Base dialog run as a per-frame phase machine. Open enters MenuOpen; each subclass's _MenuOpen
 * moves on to MenuSelect when its animation ends. Close enters MenuClose, and the dialog returns
 * to Idle when closing finishes. On open it fades in a dark backdrop and saves, then clears,
 * Work.backKeyEnabled. Subclasses call each base phase method first, supply Enable and Disable for
 * their buttons, and set f_menuDecided, which callers poll through IsMenuDecided.
 */
using UnityEngine;
using System;

namespace Evlelia
{
public class Dialog : Task
{
	// メニュー番号
	protected const int MENU_DIALOG = 0;
	/// <summary>
	/// The sprite arrays below are sized by these counts.
	/// </summary>
	protected const int MENU_MAX	= MENU_DIALOG + 1;

	// スプライト番号
	protected const int SPRITE_FADE	= 0;
	protected const int SPRITE_MAX	= SPRITE_FADE + 1;

	// おおよその開く時間
	protected static readonly int OPEN_TIME = 7;
	
	public enum CloseOption
	{
		Default = 0,
		FadeOut = 1,
	};

	protected enum Phase
	{
		Idle = 0,
		MenuOpen,
		MenuSelect,
		MenuClose,
	};

	/// <summary>
	/// Set by subclasses when a button is decided; cleared on entering MenuSelect and MenuClose.
	/// </summary>
	protected bool				f_menuDecided;

	/// <summary>
	/// Back-key state saved on open and restored on returning to Idle.
	/// </summary>
	protected bool 				f_backKeyEnabled;
	protected Dialog.CloseOption	f_closeOption;
	protected MenuSprite[]		f_menuSprites = new MenuSprite[MENU_MAX];
	protected Sprite[]			f_sprites = new Sprite[SPRITE_MAX];

	//初期化
	public override void OnAwake()
	{
		base.OnAwake();

		// メニュースプライトの初期化
		for( int i=0; i<MENU_MAX; i++ )
		{
			f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
		}

		for( int i=0; i<SPRITE_MAX; i++ )
		{
			f_sprites[i] = AddSprite("Sprite", "sprite");
		}

		f_sprites[0].SetImage("plane_sprite");
		f_sprites[0].SetPosition(0f, 0f, ConstParams.LAYER_DIALOG + 0.1f);
		f_sprites[0].SetScale((Work.menuCamera.rect.width) * 0.5f, (Work.menuCamera.rect.height) * 0.25f, 1f);
		f_sprites[0].SetColor(Utility.ToColor(35,35,35));
		// Starts transparent and hidden; _MenuOpen makes it visible and fades it in.
		f_sprites[0].SetAlpha(0f);
		f_sprites[0].SetVisible(false);
	}

	//更新
	public override void OnUpdate()
	{
		base.OnUpdate();

		switch( (Phase)GetPhase() )
		{
		case Phase.Idle:
			_Idle();
			break;
		case Phase.MenuOpen:
			_MenuOpen();
			break;
		case Phase.MenuSelect:
			_MenuSelect();
			break;
		case Phase.MenuClose:
			_MenuClose();
			break;
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	void _Idle()
	{
		if( GetPhaseTime() == 0 )
		{
			// The value is restored only after a close. An Idle reached any other way, such as at
			// startup, does not overwrite the back key with the saved field's default of false.
			if( GetLastPhase() == (int)Phase.MenuClose )
			{
				Work.backKeyEnabled = f_backKeyEnabled;
			}
		}
	}
  
	protected virtual void _MenuOpen()
	{
		if( GetPhaseTime() == 0 )
		{
			Disable();
			f_sprites[0].SetVisible(true);
			// 178.5 out of 255 is about 70% opacity, reached over 5 ticks.
			f_sprites[0].MoveAlpha(178.5f, 5, MoveMode.Sub);
			// This must be saved before it is cleared on the next line, or the restore in _Idle
			// would write back false.
			f_backKeyEnabled = Work.backKeyEnabled;
			Work.backKeyEnabled = false;
      soundPlayer.PlaySeOneShot("se_oil");
    }
	}

	protected virtual void _MenuSelect()
	{
		if( GetPhaseTime() == 0 )
		{
			Enable();
			f_menuDecided = false;
		}
	}

	// アニメとやり方が特殊
	protected virtual void _MenuClose()
	{
		if( GetPhaseTime() == 0 )
		{
  		// Clears the previous decision so it cannot be read again after the dialog reopens.
  		f_menuDecided = false;
      Disable();
      // With FadeOut the backdrop is not faded here; the wipe covers the screen instead.
      if (f_closeOption == Dialog.CloseOption.FadeOut)
      {
		    Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
	    }
		}
    else if (f_closeOption == Dialog.CloseOption.Default)
    {
      // Default timing: the backdrop starts fading at tick 10 and the dialog reaches Idle at 15,
      // unless a subclass switches earlier.
      if (GetPhaseTime() == 10)
		  {
			  // 背景を消す
			  f_sprites[0].MoveAlpha(0f, 5, MoveMode.Sub);
		  }
      else if (GetPhaseTime() == 15)
      {
        SetPhase((int)Phase.Idle);
      }
    }
    else
    {
		  // Reached only with FadeOut after its first tick: the dialog stays in MenuClose until
		  // the wipe stops.
		  if( !Work.wipe.IsPlaying() )
		  {
        SetPhase((int)Phase.Idle);
		  }
    }
	}
  
  protected virtual void Enable()
	{
		// メニュー毎のオーバーライド
	}
	
	protected virtual void Disable()
	{
		// メニュー毎のオーバーライド
	}

	// ダイアログを開く
	public void Open()
	{
		// This enters only MenuOpen; the subclass's _MenuOpen is responsible for moving on to
		// MenuSelect.
		SetPhase((int)Phase.MenuOpen);
	}

	// 開ききった時はtrue
	public bool IsOpened()
	{
		return GetPhase() == (int)Phase.MenuSelect;
	}

	// ダイアログを閉じる
	// 閉じ終わった時はIdleフェーズに移行する
	public void Close(Dialog.CloseOption closeOption = CloseOption.Default )
    {
		// The option is stored before the phase change because _MenuClose reads it from tick 0.
		f_closeOption = closeOption;
		SetPhase((int)Phase.MenuClose);
	}

	// 閉じ終わった時はtrue
	public bool IsClosed()
	{
		return GetPhase() == (int)Phase.Idle;
	}
	//------------------------
	
	// メニュー決定時はtrue
	public bool IsMenuDecided()
	{
		return f_menuDecided;
	}

	public void SetPauseGroup( Base.PauseGroup pauseGroup )
	{
		base.SetPauseGroup(pauseGroup);

		for( int i=0; i<MENU_MAX; i++ )
		{
			f_menuSprites[i].SetPauseGroup(pauseGroup);
		}

		for( int i=0; i<SPRITE_MAX; i++ )
		{
			f_sprites[i].SetPauseGroup(pauseGroup);
		}
	}

};
}
