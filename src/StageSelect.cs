/*
 * Drives the menus between the title and a game run: a mode screen, a difficulty screen that leads
 * to a scrolling row of guest panels, and a time-limit screen, plus side trips to the rules, the
 * sound dialog, leaderboards and a reward notice. OnUpdate dispatches on the current Phase each
 * frame. An open phase animates sprites in by phase time, a select phase enables buttons and
 * records the choice in f_selectedMenu and Work, and a close phase animates out and picks the next
 * phase. Six MenuSprite slots and one background sprite are created once and reused by every
 * screen, so each transition puts back any position or alpha it shifted. A choice ends in Exit
 * with an ExitCode, usually after _FadeOut; Open lets a caller start on a later screen with a
 * plain fade-in.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia
{
	/// <summary>ステージセレクトタスク。</summary>
	public class StageSelect : Task
	{
		/// <summary>終了コード。</summary>
		public enum ExitCode
		{
			/// <summary>
			/// ExitCode values are passed to Exit as ints. Howto is stored when the rules button is
			/// pressed, but that path fades into the Howto phase and returns here instead of
			/// exiting.
			/// </summary>
			Title	= 0,	///< タイトル。
			Howto		,	///< 遊び方。
			Game		,	///< ゲーム。
			Shop		,	///< ショップ。
		}

		/// <summary>画面の種類。</summary>
		public enum ScreenType
		{
			/// <summary>
			/// Open maps None and Mode to ModeSelectOpen, Level to LevelSelectOpen and Guest to
			/// GuestSelectOpen. The select phases store their own value in f_screenType, which
			/// _Howto and _Leaderboard read to decide where to return and which board to show.
			/// </summary>
			None	= 0,	///< なし。
			Mode		,	///< モード選択。
			Level		,	///< レベル選択。
			Time		,	///< タイム選択。
			Guest		,	///< ゲスト選択。
		}

		/// <summary>メニュー項目。</summary>
		private enum MenuItem
		{
			/// <summary>
			/// Holds the button decided during the current select phase. The select phases only
			/// test it against None; the close phases branch on Back, ShopMode, TimeMode and
			/// Ranking to pick their animation and next phase.
			/// </summary>
			None	= 0,	///< なし。
			ShopMode	,	///< ショップモード。
			TimeMode	,	///< タイムアタックモード。
			EndlessMode	,	///< エンドレスモード。
			Title		,	///< タイトル。
			Howto		,	///< 遊び方。
			Back		,	///< 戻る。
			Level		,	///< レベル。
			Time		,	///< タイム。
			Ranking		,	///< ランキング。
		}

		/// <summary>
		/// Slot indices into f_menuSprites. CreateSprite binds slots 0 to 2 to MenuNames by index;
		/// SCROLL and PAGE_ICON get their menus only in CreateGuestMenu, and BUTTON gets
		/// menu_dialog_01.
		/// </summary>
		private const int MENU_MODE			= 0;	///< モードメニューハンドル。
		private const int MENU_LEVEL		= 1;	///< シャップ選択メニューハンドル。
		private const int MENU_TIME			= 2;	///< タイムアタック選択メニューハンドル。
		private const int MENU_SCROLL		= 3;	///< スクロールメニューハンドル。
		private const int MENU_PAGE_ICON	= 4;	///< ページアイコンメニューハンドル。
		private const int MENU_BUTTON		= 5;	///< ボタンメニューハンドル。
		/// <summary>
		/// Sizes f_menuSprites and bounds the creation loop in CreateSprite; a new slot needs a
		/// larger value here and its own SetMenu call.
		/// </summary>
		private const int MENU_MAX					///< メニュー最大数。
											= 6;

		/// <summary>
		/// Index of the full-screen background plane in f_sprites.
		/// </summary>
		private const int SPRITE_BG = 0;	///< 背景スプライトキー。
		private const int SPRITE_MAX		///< スプライトの最大数。
												= 1;

		/// <summary>フェーズ一覧。</summary>
		private enum Phase
		{
			/// <summary>
			/// Values are cast to int for SetPhase and GetPhase, and OnUpdate maps each one to
			/// exactly one handler. Open phases run timed animations keyed on GetPhaseTime, select
			/// phases read input, and close phases animate out and choose the next phase.
			/// </summary>
			ModeSelectOpen = 0,	///< モードセレクト開く。
			ModeSelect,			///< モードセレクト。
			ModeSelectClose,	///< モードセレクト閉じる。
			LevelSelectOpen,	///< レベルセレクト開く。
			LevelSelect,		///< レベルセレクト。
			LevelSelectClose,	///< レベルセレクト閉じる。
			TimeSelectOpen,		///< タイムセレクト開く。
			TimeSelect,			///< タイムセレクト。
			TimeSelectClose,	///< タイムセレクト閉じる。
			GuestSelectOpen,	///< ゲストセレクト開く。
			/// <summary>
			/// Slides in the back button and subtitle after the guest panels have faded in, then
			/// routes to RewardInformation or GuestSelect.
			/// </summary>
			GuestSelectButtonOpen, ///< ゲストセレクトボタン開く。
			GuestSelect,		///< ゲストセレクト。
			GuestSelectClose,	///< ゲストセレクト閉じる。
			/// <summary>
			/// Tweens the scroll row onto the chosen guest, then fades out and exits with
			/// ExitCode.Game.
			/// </summary>
			GuestFocus,			///< ゲストフォーカス。
			/// <summary>
			/// Entered when a page icon is tapped; tweens the row to that page and returns to
			/// GuestSelect.
			/// </summary>
			GUestPageScroll,	///< ゲストページスクロール。
			Howto,				///< おあそび説明。
			SoundDialog,		///< 音設定ダイアログ。
			Leaderboard,		///< リーダーボード。
			RewardInformation,	///< 報酬情報。
			/// <summary>
			/// Serves both as the exit path and as a faded hop to f_nextPhase; PlayFadeOut chooses
			/// which.
			/// </summary>
			FadeOut,			///< フェードアウト（タスク終了）。
		}

		/// <summary>
		/// Pairs one guest's MenuSprite with its button components. Panels are built in
		/// CreateGuestMenu and kept in f_panels for the life of the task; a later level choice
		/// refreshes only their images and lock state.
		/// </summary>
		private class Panel
		{
			/// <summary>
			/// Every panel that is built gets a real type here, so Num never stays in f_panels.
			/// </summary>
			public Guest.Type type = Guest.Type.Num;
			public MenuSprite menuSprite;
			public GameObject gameObject;
			/// <summary>
			/// Supplies the pressed offset that _GuestSelect applies by hand while a finger rests
			/// on the panel.
			/// </summary>
			public UIButtonOffset uiButtonOffset;
			/// <summary>
			/// Supplies the pressed colour for the same hand-driven press effect; it is disabled
			/// for locked panels.
			/// </summary>
			public UIButton uiButton;
			/// <summary>
			/// True when the guest's stage is locked at the current level; tapping such a panel
			/// plays the refusal sound instead of choosing it.
			/// </summary>
			public bool locked;
		}

		/// <summary>ロックボタンの色。</summary>
		private static readonly Color COLOR_PANEL_LOCK = Utility.ToColor(128, 100, 100);
		/// <summary>MENU_MODE,MENU_LEVEL,MENU_TIMEの順番で並んでいる必要あり。</summary>
		private static string[] MenuNames =		/// メニュー名。
		{
			"button_next_mode",
			"button_lv",
			"button_timelimit",
		};
		/// <summary>
		/// Loaded on demand by CreateGuestMenu, which uses the presence of entry 0 to tell whether
		/// the guest menus exist. Entry 0 becomes the scroll menu and entry 1 the page icon menu;
		/// entries 2 and 3 are the per-panel prefabs.
		/// </summary>
		private static string[] GuestMenuNames =	/// ゲストメニュー名。
		{
			"menu_customize_scroll",
			"menu_next_bg",
			"button_customize_00",
			"button_customize_01",
		};

		/// <summary>
		/// Child task references. Null means no child is open; the handler creates the child when
		/// the reference is null and clears it when the child finishes, which is how each handler
		/// tells its first frame from later ones.
		/// </summary>
		private Howto			f_howto;							///< おあそび説明。
		private SoundDialog		f_soundDialog;						///< サウンドダイアログ。
		private OKDialog		f_okDialog;							///< OKダイアログ。

		/// <summary>
		/// Created in CreateSprite and indexed by the MENU_ constants.
		/// </summary>
		private MenuSprite[]	f_menuSprites	= new MenuSprite[MENU_MAX];	///< メニュースプライト。
		private Sprite[]		f_sprites		= new Sprite[SPRITE_MAX];	///< スプライト。
		
		/// <summary>
		/// Set by Open and read once in _GuestSelectOpen to start the row on that guest; reset to
		/// Unset after the fade-in, so later visits start on the first page.
		/// </summary>
		private Guest.Type		f_openGuestType	= Guest.Type.Unset;			///< 開始時に、設定するゲストタイプ。

		/// <summary>
		/// Reset to None at phase time 0 of each select phase; any other value ends that phase.
		/// </summary>
		private MenuItem		f_selectedMenu	= MenuItem.None;			///< 選択したメニュー。
		/// <summary>
		/// Target read by _FadeOut after the wipe: FadeOut means exit the task, any other phase is
		/// switched to.
		/// </summary>
		private Phase			f_nextPhase		= Phase.FadeOut;			///< 次のフェーズ
		/// <summary>
		/// Passed to Exit; the default Title covers the title button path.
		/// </summary>
		private ExitCode		f_exitCode		= ExitCode.Title;			///< 終了コード。

		/// <summary>
		/// Last selection screen entered, set at phase time 0 of each select phase and returned by
		/// GetScreenType.
		/// </summary>
		private ScreenType		f_screenType	= ScreenType.None;			///< 画面タイプ。
		/// <summary>
		/// Any value other than None makes the open phases skip their staged animation and use a
		/// plain fade-in; each clears it once the wipe ends.
		/// </summary>
		private ScreenType		f_openScreenType= ScreenType.None;			///< 開始時に、設定する画面タイプ。

		/// <summary>
		/// Set only in CreateGuestMenu and null before then, which is why Enable and Disable check
		/// it.
		/// </summary>
		private UIDraggablePanel	f_draggablePanel;						///< ドラッグ可能なパネル。
		/// <summary>
		/// Supplies cellWidth, the distance between pages, for all page arithmetic.
		/// </summary>
		private UIGrid				f_uiGrid;								///< ゲストグリッド。
		/// <summary>
		/// Kept in page order: index i is page i. When Work.bakabonAppeared is false the type 0
		/// panel is left out, so each page index is one less than its guest type value.
		/// </summary>
		private List<Panel>			f_panels		= new List<Panel>();	///< パネルリスト。

		/// <summary>
		/// Touch position at TouchStatus.Began; later positions are compared with it to tell a tap
		/// from a drag.
		/// </summary>
		private Vector3		f_firstTouchPosition	= new Vector3();	///< 最初にタッチしたポジション。
		/// <summary>
		/// Replaced in OnAwake with a value derived from the screen width.
		/// </summary>
		private float		f_buttonScrollSize		= 10f;				///< ボタンを押したと判定するスクロールサイズ。
		/// <summary>
		/// Counts frames of the current snap animation and slows its step; new float() starts it at
		/// 0.
		/// </summary>
		private float		f_scrollTime			= new float();		///< スクロール時間。
		/// <summary>
		/// Index into f_panels of the panel under the finger at touch start, or UNSET when the
		/// touch missed every panel or turned into a drag.
		/// </summary>
		private int			f_touchPanelIndex		= ConstParams.UNSET;///< タッチされたパネルインデックス。
		/// <summary>
		/// Page being snapped or scrolled to, or UNSET when none is chosen yet.
		/// </summary>
		private int			f_nextPageNo			= ConstParams.UNSET;///< 次のページ番号。
		/// <summary>
		/// Page committed when a snap finishes.
		/// </summary>
		private int			f_pageNo;									///< 現在のページ番号。
		/// <summary>
		/// Last page handed to UpdatePageNo.
		/// </summary>
		private int			f_lastPageNo;								///< 最後のページ番号。
		/// <summary>
		/// Counts updates with the finger held near its start point; the pressed look appears only
		/// after a few of them.
		/// </summary>
		private int			f_tempTouchCount;							///< 一時的なタッチカウント。
		private bool		f_scrolling;								///< スクロール中かどうか。
		/// <summary>
		/// Read once in CreateSprite; it picks the leaderboard button image and decides whether
		/// Enable turns those buttons on.
		/// </summary>
		private bool		f_login;									///< ログイン中かどうか。
		/// <summary>
		/// Keeps _Leaderboard from calling ShowLeaderboard on every frame of its phase.
		/// </summary>
		private bool		f_leaderboardShown;							///< リーダーボードが表示されたかどうか。

		/// <summary>
		/// Frame counter for the special guide blink in OnUpdate.
		/// </summary>
		private int			f_specialTime;								///< スペシャル時間。
		/// <summary>
		/// Full scale of the special guide, captured in CreateSprite; the blink swaps between this
		/// and zero.
		/// </summary>
		private Vector3		f_guideSpriteSize = new Vector3();			///< ガイドスプライトサイズ。

		/// <summary>初期化処理。</summary>
		public override void OnAwake()
		{
			// The base Task must initialise before pdb and soundPlayer are used below.
			base.OnAwake();

			//MenuFileLoad
			pdb.LoadMenu(MenuNames , "MenuPrefabs/next/" );	// ステージ選択
			pdb.LoadMenu("menu_dialog_01"								, "MenuPrefabs/common/" );	// ダイアログ0

			// The reward dialog menu is needed only if one of the three levels has neither flag
			// set, the same pair that _GuestSelectButtonOpen checks before opening the reward
			// notice.
			if (!Work.rewardInformations[0] && !Work.systemData.rewardViews[0]
			 || !Work.rewardInformations[1] && !Work.systemData.rewardViews[1]
			 || !Work.rewardInformations[2] && !Work.systemData.rewardViews[2])
			{
				pdb.LoadMenu("menu_dialog_02"								, "MenuPrefabs/common/" );	// ダイアログ2
			}

			//SpriteCreate
			CreateSprite();

			//BGM再生
			if (!soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0))
			{
				soundPlayer.PlayBgm("bgm_main", 0f, true, SoundPlayer.BgmChannel.Play0);
			}

			// Scales the tap tolerance with the screen: a 1280-pixel-wide screen gives 20, a
			// 640-pixel one gives 10.
			f_buttonScrollSize = UnityEngine.Screen.width / 64f;

			Work.backKeyEnabled = true;
		}

		/// <summary>更新処理。</summary>
		public override void OnUpdate()
		{
			base.OnUpdate();

			// Exactly one handler runs per update. Handlers rely on phase time restarting at 0
			// after SetPhase, since each does its setup in its GetPhaseTime() == 0 branch.
			switch ((Phase)GetPhase())
			{
			case Phase.ModeSelectOpen:	_ModeSelectOpen();	break;
			case Phase.ModeSelect:		_ModeSelect();		break;
			case Phase.ModeSelectClose:	_ModeSelectClose();	break;

			case Phase.LevelSelectOpen:	_LevelSelectOpen();	break;
			case Phase.LevelSelect:		_LevelSelect();		break;
			case Phase.LevelSelectClose:_LevelSelectClose();break;

			case Phase.TimeSelectOpen:	_TimeSelectOpen();	break;
			case Phase.TimeSelect:		_TimeSelect();		break;
			case Phase.TimeSelectClose:	_TimeSelectClose();	break;

			case Phase.GuestSelectOpen:		_GuestSelectOpen();		break;
			case Phase.GuestSelectButtonOpen:_GuestSelectButtonOpen(); break;
			case Phase.GuestSelect:			_GuestSelect();			break;
			case Phase.GuestSelectClose:	_GuestSelectClose();	break;
			case Phase.GuestFocus:			_GuestFocus();			break;
			case Phase.GUestPageScroll:		_GuestPageScroll();		break;

			case Phase.Howto:			_Howto();			break;
			case Phase.SoundDialog:		_SoundDialog();		break;
			case Phase.Leaderboard:		_Leaderboard();		break;
			case Phase.RewardInformation:_RewardInformation(); break;
			case Phase.FadeOut:			_FadeOut();			break;
			}

			// バカボンが出現していたら
			if (Work.bakabonAppeared && f_menuSprites[MENU_MODE].IsVisible("guide_special"))
			{
				// The check passes when the pre-increment count is a multiple of the blink time N.
				// The counter is then 1, N+1, 2N+1, and integer division by N gives 0, 1, 2, so
				// for N above 1 the guide is shown at full size, hidden, shown, in blocks of N
				// frames. It runs after the phase handler in every phase, but only while the guide
				// is visible.
				if (f_specialTime++ % ConstParams.SPECIAL_GUIDE_BLINK_TIME == 0)
				{
					if (f_specialTime / ConstParams.SPECIAL_GUIDE_BLINK_TIME % 2 == 0)
						f_menuSprites[MENU_MODE].SetScale("guide_special", f_guideSpriteSize);
					else
						f_menuSprites[MENU_MODE].SetScale("guide_special", Vector3.zero);
				}
			}
		}

		/// <summary>解放処理。</summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
			// Unloads everything this task may load: MenuNames and menu_dialog_01 from OnAwake,
			// GuestMenuNames from CreateGuestMenu and menu_dialog_02 from the reward check.
			pdb.UnloadMenu(MenuNames);
			pdb.UnloadMenu(GuestMenuNames);
			pdb.UnloadMenu("menu_dialog_01");
			pdb.UnloadMenu("menu_dialog_02");
		}

		/// <summary>更新処理_ModeSelectOpen。</summary>
		private void _ModeSelectOpen()
		{
			// Coming back from the rules screen or being opened by Open takes the quick branch:
			// everything is placed at once under a fade-in. The plain first entry takes the staged
			// branch below.
			if (GetLastPhase() == (int)Phase.Howto || f_openScreenType != ScreenType.None)
			{
				if (GetPhaseTime() == 0)
				{
					// Fade-in variant of the quick path; the staged path below has no fade-in.
					Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
					// Buttons stay disabled until _ModeSelect enables them, so a tap during the
					// fade cannot pick a mode.
					Disable();
					f_sprites[SPRITE_BG].SetVisible(true);
					// メニュー
					f_menuSprites[MENU_MODE].SetVisible(true);
					f_menuSprites[MENU_MODE].SetVisible("button_stage", true);
					f_menuSprites[MENU_MODE].SetVisible("button_ScoreAttack", true);
					f_menuSprites[MENU_MODE].SetVisible("button_Endress"	, true);
					f_menuSprites[MENU_MODE].SetScale("button_stage"		, 1f, 1f, 1f);
					f_menuSprites[MENU_MODE].SetScale("button_ScoreAttack"	, 1f, 1f, 1f);
					f_menuSprites[MENU_MODE].SetScale("button_Endress"		, 1f, 1f, 1f);
					// ボタン
					f_menuSprites[MENU_BUTTON].SetVisible(true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_title"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_howto"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_sound"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_back"		, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_menu"		, false);
					// Position 0 means the button's layout spot, because CreateSprite moved each
					// button's layout offset into its inner Button and Shadow objects.
					f_menuSprites[MENU_BUTTON].SetPosition("button_title"	, 0, 0, 0, null);
					f_menuSprites[MENU_BUTTON].SetPosition("button_howto"	, 0, 0, 0, null);
					f_menuSprites[MENU_BUTTON].SetPosition("button_sound"	, 0, 0, 0, null);
					f_menuSprites[MENU_MODE].SetVisible("guide_special", Work.bakabonAppeared);
				}
				else
				{
					// Phase time keeps counting while the wipe plays; the phase only advances once
					// the fade-in is done.
					if (Work.wipe.IsPlaying()) return;
					// Cleared so the instruction from Open is used only once.
					f_openScreenType = ScreenType.None;
					SetPhase((int)Phase.ModeSelect);
				}
			}
			else
			{
				// Staged entry on a 5-frame rhythm: the stage button at 0, score attack and title
				// at 5, endless and the rules button at 10, the sound button at 15, then selection
				// from 25.
				if (GetPhaseTime() == 0)
				{
					Work.wipe.Play(Wipe.Type.Unset);
					Disable();
					f_sprites[SPRITE_BG].SetVisible(true);
					f_menuSprites[MENU_MODE].SetVisible(true);
					f_menuSprites[MENU_MODE].SetVisible("button_stage"		, true);
					f_menuSprites[MENU_MODE].SetVisible("button_ScoreAttack", false);
					f_menuSprites[MENU_MODE].SetVisible("button_Endress"	, false);
					f_menuSprites[MENU_MODE].SetScale("button_stage"		, 0f, 0f, 1f);
					// Grows the stage button from zero to full size over 10 frames.
					f_menuSprites[MENU_MODE].MoveScale("button_stage", 1f, 1f, 1f, 10, MoveMode.OutBack, MoveLoopType.None,	0);

					// Holds the subtitle's current scale, not a position; the subtitle shrinks to
					// zero and grows back to it.
					var titlePosition = f_menuSprites[MENU_MODE].GetScale("img_subtitle");
					f_menuSprites[MENU_MODE].SetScale("img_subtitle", 0f, 0f, 1f);
					f_menuSprites[MENU_MODE].MoveScale("img_subtitle", titlePosition, 10, MoveMode.Sub, MoveLoopType.None,	0);
				}
				else if (GetPhaseTime() == 5)
				{
					f_menuSprites[MENU_MODE].SetVisible("button_ScoreAttack", true);
					f_menuSprites[MENU_MODE].SetScale("button_ScoreAttack"	, 0f, 0f, 1f);
					f_menuSprites[MENU_MODE].MoveScale("button_ScoreAttack", 1f, 1f, 1f, 10, MoveMode.OutBack, MoveLoopType.None,	0);

					// ボタン
					f_menuSprites[MENU_BUTTON].SetVisible(true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_title"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_howto"	, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_sound"	, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_back"		, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_menu"		, false);
					// Starts the title button 200 units below its layout spot and slides it up
					// over 10 frames.
					f_menuSprites[MENU_BUTTON].SetPosition("button_title"	,  0, -200, 0, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_title", 0,    0, 0, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 10)
				{
					f_menuSprites[MENU_MODE].SetVisible("button_Endress", true);
					f_menuSprites[MENU_MODE].SetScale("button_Endress"	, 0f, 0f, 1f);
					f_menuSprites[MENU_MODE].MoveScale("button_Endress", 1f, 1f, 1f, 10, MoveMode.OutBack, MoveLoopType.None,	0);

					// ボタン
					f_menuSprites[MENU_BUTTON].SetVisible("button_howto"	, true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_howto"	,  0, -200, 0, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_howto", 0,    0, 0, 10, MoveMode.Sub, MoveLoopType.None,	0);
					// Showing the guide here starts the blink in OnUpdate when the special flag is
					// set.
					f_menuSprites[MENU_MODE].SetVisible("guide_special", Work.bakabonAppeared);
				}
				else if (GetPhaseTime() == 15)
				{
					// ボタン
					f_menuSprites[MENU_BUTTON].SetVisible("button_sound"	, true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_sound"	,  0, -200, 0, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_sound"	, 0,    0, 0, 10, MoveMode.Sub, MoveLoopType.None,	0);
				}
				else if (GetPhaseTime() >= 25)
				{
					// By 25 the last 10-frame move, started at 15, has finished.
					SetPhase((int)Phase.ModeSelect);
				}
			}
		}

		/// <summary>更新処理_ModeSelect。</summary>
		private void _ModeSelect()
		{
			// Runs on every entry, including returns from the sound dialog, so buttons disabled
			// there come back on.
			if (GetPhaseTime() == 0)
			{
				Enable();
				f_selectedMenu = MenuItem.None;
				f_screenType = ScreenType.Mode;
			}

			// ショップボタンを押した場合
			if (f_menuSprites[MENU_MODE].IsButtonDecided("button_stage"))
			{
				// Each mode button writes Work.gameMode now; it is read after this task exits with
				// ExitCode.Game.
				Work.gameMode = ConstParams.GameMode.Shop;
				f_selectedMenu = MenuItem.ShopMode;
				f_exitCode = ExitCode.Game;
			}
			// タイムアタックボタンを押した場合
			else if (f_menuSprites[MENU_MODE].IsButtonDecided("button_ScoreAttack"))
			{
				Work.gameMode = ConstParams.GameMode.TimeAttack;
				f_selectedMenu = MenuItem.TimeMode;
				f_exitCode = ExitCode.Game;
			}
			// エンドレスボタンを押した場合
			else if (f_menuSprites[MENU_MODE].IsButtonDecided("button_Endress"))
			{
				Work.gameMode = ConstParams.GameMode.Endless;
				f_selectedMenu = MenuItem.EndlessMode;
				f_exitCode = ExitCode.Game;
			}
			// タイトルボタンを押した場合
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_title"))
			{
				f_selectedMenu = MenuItem.Title;
				f_exitCode = ExitCode.Title;
			}
			// おあそび（説明）ボタンを押した場合
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_howto"))
			{
				// PlayFadeOut makes _FadeOut switch to the Howto phase after the wipe instead of
				// exiting, and f_screenType still says Mode, so _Howto returns here.
				f_exitCode = ExitCode.Howto;
				PlayFadeOut(Phase.Howto);
			}
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_sound"))
			{
				// The sound dialog returns through GetLastPhase to ModeSelect, whose phase-time-0
				// branch enables the buttons again.
				Disable();
				SetPhase((int)Phase.SoundDialog);
			}

			// プレイボタンを押していたら
			if (f_selectedMenu != MenuItem.None)
			{
				// A mode, title or endless choice disables input and hands the exit animation to
				// _ModeSelectClose.
				Disable();
				SetPhase((int)Phase.ModeSelectClose);
			}
		}

		/// <summary>更新処理_ModeSelectClose。</summary>
		private void _ModeSelectClose()
		{
			// ゲームボタンを押した場合
			if (f_selectedMenu == MenuItem.ShopMode)
			{
				// Shop: the stage button stays while score attack and endless shrink and the title
				// button drops; _LevelSelectOpen then fades the stage button itself.
				if (GetPhaseTime() == 0)
				{
					Disable();
					f_menuSprites[MENU_MODE].MoveScale("button_ScoreAttack", 0, 0, 1, 10, MoveMode.Sub, MoveLoopType.None,	0);
				}
				else if (GetPhaseTime() == 2)
				{
					// モード
					f_menuSprites[MENU_MODE].MoveScale("button_Endress", 0, 0, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					// ボタン
					f_menuSprites[MENU_BUTTON].MovePosition("button_title" , 0, -200, 0, 7, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() >= 5)
				{
					// The phase changes at 5 while the shrink animations still run;
					// _LevelSelectOpen lets them finish.
					SetPhase((int)Phase.LevelSelectOpen);
				}
			}
			// タイムアタックボタンを押した場合
			else if (f_selectedMenu == MenuItem.TimeMode)
			{
				// Time attack mirrors the shop path with the score attack button kept;
				// _TimeSelectOpen then slides it upward.
				if (GetPhaseTime() == 0)
				{
					Disable();
					f_menuSprites[MENU_MODE].MoveScale("button_stage", 0, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					// Hiding the guide also stops the blink in OnUpdate, which runs only while it
					// is visible.
					f_menuSprites[MENU_MODE].SetVisible("guide_special", false);
				}
				else if (GetPhaseTime() == 2)
				{
					// モード
					f_menuSprites[MENU_MODE].MoveScale("button_Endress", 0f, 0f, 1f, 7, MoveMode.Sub, MoveLoopType.None, 0);
					// ボタン
					f_menuSprites[MENU_BUTTON].MovePosition("button_title", 0f, -200f, 0f, 7, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() >= 5)
				{
					SetPhase((int)Phase.TimeSelectOpen);
				}
			}
			else
			{
				// Endless or title: every button retracts in a staggered order and the subtitle
				// shrinks, then the task leaves.
				if (GetPhaseTime() == 0)
				{
					Disable();
					f_menuSprites[MENU_BUTTON].MovePosition("button_sound"	, 0f, -200f, 0f, 10, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 1)
				{
					f_menuSprites[MENU_BUTTON].MovePosition("button_howto"	, 0f, -200f, 0f, 10, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 2)
				{
					f_menuSprites[MENU_BUTTON].MovePosition("button_title"	, 0f, -200f, 0f, 10, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 5)
				{
					// モード
					f_menuSprites[MENU_MODE].MoveScale("button_Endress", 0f, 0f, 1f, 10, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 7)
				{
					f_menuSprites[MENU_MODE].MoveScale("button_ScoreAttack", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 9)
				{
					f_menuSprites[MENU_MODE].MoveScale("button_stage"		, 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].SetVisible("guide_special", false);
				}
				else if (GetPhaseTime() == 12)
				{
					f_menuSprites[MENU_MODE].MoveScale("img_subtitle"		, 0f, 0f, 1f, 10, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 22)
				{
					// The title path covers the screen with a blank wipe at 22 instead of going
					// through _FadeOut, so the music keeps playing.
					if(f_exitCode == ExitCode.Title)
					{
						Work.wipe.Play(Wipe.Type.CustomColorBlank);
					}
				}
				else if (GetPhaseTime() >= 25)
				{
					// Title exits directly. Endless goes through _FadeOut, which stops the music
					// because the exit code is Game and the target is FadeOut.
					if (f_exitCode == ExitCode.Title)
					{
						Exit((int)f_exitCode);
					}
					else
					{
						PlayFadeOut(Phase.FadeOut);
					}
				}
			}
		}

		/// <summary>更新処理_LevelSelectOpen。</summary>
		private void _LevelSelectOpen()
		{
			// Quick branch for returns from the guest screen or the rules, or for Open. Each
			// arrives on a faded-out screen, so everything is placed at once under a fade-in.
			if (GetLastPhase() == (int)Phase.GuestSelectClose ||
				GetLastPhase() == (int)Phase.Howto ||
				f_openScreenType != ScreenType.None)
			{
				if (GetPhaseTime() == 0)
				{
					Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
					Disable();
					f_sprites[SPRITE_BG].SetVisible(true);
					// ショップ選択
					f_menuSprites[MENU_LEVEL].SetVisible(true);
					f_menuSprites[MENU_LEVEL].SetScale("button_easy", 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_normal", 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_hard",	1, 1, 1);
					// Restores full alpha because the back path of _LevelSelectClose fades these
					// backgrounds to 0.
					f_menuSprites[MENU_LEVEL].SetAlpha(f_menuSprites[MENU_LEVEL].GetObjectInfo("Background", "button_easy"), 255);
					f_menuSprites[MENU_LEVEL].SetAlpha(f_menuSprites[MENU_LEVEL].GetObjectInfo("Background", "button_normal"), 255);
					f_menuSprites[MENU_LEVEL].SetAlpha(f_menuSprites[MENU_LEVEL].GetObjectInfo("Background", "button_hard"), 255);
					// ショップ選択リーダーボード
					f_menuSprites[MENU_LEVEL].SetScale("button_easy_leaderboards_android"	, 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_normal_leaderboards_android"	, 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_hard_leaderboards_android"	, 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_easy_leaderboards_ios"		, 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_normal_leaderboards_ios"		, 1, 1, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_hard_leaderboards_ios"		, 1, 1, 1);
					// ボタン
					f_menuSprites[MENU_BUTTON].SetVisible(true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_title"	, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_howto"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_sound"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_back"		, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_menu"		, true);
					// Zero positions put both buttons back on their layout spots, whatever offsets
					// earlier animations left.
					f_menuSprites[MENU_BUTTON].SetPosition("button_menu"	, 0, 0, 0, null);
					f_menuSprites[MENU_BUTTON].SetPosition("button_howto"	, 0, 0, 0, null);
				}
				else
				{
					// Selection waits for the fade-in to finish.
					if (Work.wipe.IsPlaying()) return;
					f_openScreenType = ScreenType.None;
					SetPhase((int)Phase.LevelSelect);
				}
			}
			else
			{
				// Staged branch from the mode screen: the difficulty buttons unfold vertically
				// while the mode screen's stage button fades out and the two subtitles swap
				// places.
				if (GetPhaseTime() == 0)
				{
					Disable();
					// ショップ選択
					f_menuSprites[MENU_LEVEL].SetVisible(true);
					// A y scale of 0 hides each button so it can unfold to full height later.
					f_menuSprites[MENU_LEVEL].SetScale("button_easy", 1, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_normal", 1, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_hard", 1, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_easy_leaderboards_android", 0, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_normal_leaderboards_android", 0, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_hard_leaderboards_android", 0, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_easy_leaderboards_ios", 0, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_normal_leaderboards_ios", 0, 0, 1);
					f_menuSprites[MENU_LEVEL].SetScale("button_hard_leaderboards_ios", 0, 0, 1);
					// モード
					f_menuSprites[MENU_MODE].MoveAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Background", "button_stage"), 0, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].MoveAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Shadow", "button_stage"), 0, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].SetVisible("guide_special", false);

					{
						// The mode subtitle slides 300 up and out, while the level subtitle starts
						// 300 up and slides down at phase time 10.
						var position = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
						f_menuSprites[MENU_MODE].MovePosition("img_subtitle", position.x, position.y + 300, position.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
					}
					{
						var position = f_menuSprites[MENU_LEVEL].GetPosition("img_subtitle");
						f_menuSprites[MENU_LEVEL].SetPosition("img_subtitle", position.x, position.y + 300, position.z, null);
					}
				}
				// レベルセレクトボタン演出
				if (GetPhaseTime() > 0 && GetPhaseTime() <= 7 &&
					(GetPhaseTime() - 1) % 3 == 0)
				{
					// Runs at phase times 1, 4 and 7, where (t - 1) % 3 is 0, unfolding one
					// difficulty with its leaderboard buttons every 3 frames.
					string[] menuNames = { "button_easy", "button_normal", "button_hard" };
					// Phase time 1 gives index 0 (easy), 4 gives 1 (normal) and 7 gives 2 (hard).
					var idx = (GetPhaseTime() - 1) / 3;
					f_menuSprites[MENU_LEVEL].MoveScale(menuNames[idx], 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale(menuNames[idx] + "_leaderboards_android", 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale(menuNames[idx] + "_leaderboards_ios", 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					var bgInfo = f_menuSprites[MENU_LEVEL].GetObjectInfo("Background", menuNames[idx]);
					// The background starts transparent and fades to full alpha while its button
					// unfolds.
					f_menuSprites[MENU_LEVEL].SetAlpha(bgInfo, 0);
					f_menuSprites[MENU_LEVEL].MoveAlpha(bgInfo, 255, 7, MoveMode.Sub, MoveLoopType.None, 0);
				}

				// The back button rises from 200 below its spot at frame 5.
				if (GetPhaseTime() == 5)
				{
					// ボタン

					f_menuSprites[MENU_BUTTON].SetVisible("button_menu", true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_menu", 0, -200, 0, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_menu", 0, 0, 0, 7, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 10)
				{
					// Brings the level subtitle down by the 300 units it was raised at frame 0.
					var position = f_menuSprites[MENU_LEVEL].GetPosition("img_subtitle");
					f_menuSprites[MENU_LEVEL].MovePosition("img_subtitle", position.x, position.y - 300, position.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() > 10 && !f_menuSprites[MENU_BUTTON].IsPositionMoving("button_menu"))
				{
					// Hides the mode sprite and undoes its alpha and subtitle changes, so the back
					// path and the rules return find it in its layout state.
					f_menuSprites[MENU_MODE].SetVisible(false);
					f_menuSprites[MENU_MODE].SetAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Background", "button_stage"), 255);
					f_menuSprites[MENU_MODE].SetAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Shadow", "button_stage"), 255);
					f_menuSprites[MENU_MODE].SetVisible("guide_special", Work.bakabonAppeared);
					var position = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
					// Moves the mode subtitle back down by the 300 units it rose at frame 0.
					f_menuSprites[MENU_MODE].SetPosition("img_subtitle", position.x, position.y - 300, position.z, null);
					
					SetPhase((int)Phase.LevelSelect);
				}
			}
		}

		/// <summary>更新処理_LevelSelect。</summary>
		private void _LevelSelect()
		{
			if (GetPhaseTime() == 0)
			{
				Enable();
				f_selectedMenu = MenuItem.None;
				// Recorded here so _Howto and _Leaderboard know they came from the difficulty
				// screen.
				f_screenType = ScreenType.Level;
			}

			// レベルボタンを押した場合
			if (f_menuSprites[MENU_LEVEL].IsButtonDecided("button_easy"))
			{
				Work.gameLevel = ConstParams.GameLevel.Easy;
				f_selectedMenu = MenuItem.Level;
			}
			else if (f_menuSprites[MENU_LEVEL].IsButtonDecided("button_normal"))
			{
				Work.gameLevel = ConstParams.GameLevel.Normal;
				f_selectedMenu = MenuItem.Level;
			}
			else if (f_menuSprites[MENU_LEVEL].IsButtonDecided("button_hard"))
			{
				Work.gameLevel = ConstParams.GameLevel.Hard;
				f_selectedMenu = MenuItem.Level;
			}
			else if (f_menuSprites[MENU_LEVEL].IsButtonDecided("button_easy_leaderboards_android") ||
					f_menuSprites[MENU_LEVEL].IsButtonDecided("button_easy_leaderboards_ios"))
			{
				// A leaderboard button sets gameLevel too, because _Leaderboard uses it to choose
				// the board ID.
				Work.gameLevel = ConstParams.GameLevel.Easy;
				f_selectedMenu = MenuItem.Ranking;
			}
			else if (f_menuSprites[MENU_LEVEL].IsButtonDecided("button_normal_leaderboards_android")||
					f_menuSprites[MENU_LEVEL].IsButtonDecided("button_normal_leaderboards_ios"))
			{
				Work.gameLevel = ConstParams.GameLevel.Normal;
				f_selectedMenu = MenuItem.Ranking;
			}
			else if (f_menuSprites[MENU_LEVEL].IsButtonDecided("button_hard_leaderboards_android")||
					f_menuSprites[MENU_LEVEL].IsButtonDecided("button_hard_leaderboards_ios"))
			{
				Work.gameLevel = ConstParams.GameLevel.Hard;
				f_selectedMenu = MenuItem.Ranking;
			}
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_menu"))
			{
				// The back button sends _LevelSelectClose down its return-to-mode branch.
				f_selectedMenu = MenuItem.Back;
			}
			// おあそび（説明）ボタンを押した場合
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_howto"))
			{
				f_exitCode = ExitCode.Howto;
				PlayFadeOut(Phase.Howto);
			}
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_sound"))
			{
				Disable();
				SetPhase((int)Phase.SoundDialog);
			}

			// プレイボタンを押していたら
			if (f_selectedMenu != MenuItem.None)
			{
				Disable();
				// The leaderboard visit leaves the screen as it is; _Leaderboard returns through
				// GetLastPhase, which re-enters LevelSelect and enables input again.
				if(f_selectedMenu == MenuItem.Ranking)
					SetPhase((int)Phase.Leaderboard);
				else
					SetPhase((int)Phase.LevelSelectClose);
			}
		}

		/// <summary>更新処理_LevelSelectClose。</summary>
		private void _LevelSelectClose()
		{
			// 戻る
			if (f_selectedMenu == MenuItem.Back)
			{
				// Back schedule: the back button and level subtitle leave at 0, the mode screen is
				// rebuilt at 10, endless grows at 12, the title button and mode subtitle arrive at
				// 13, and the mode screen takes over at 25.
				if (GetPhaseTime() == 0)
				{
					Disable();
					f_menuSprites[MENU_BUTTON].MovePosition("button_menu", 0f, -200f, 0f, 7, MoveMode.Add,	MoveLoopType.None, 0);

					var lvPosition = f_menuSprites[MENU_LEVEL].GetPosition("img_subtitle");
					f_menuSprites[MENU_LEVEL].MovePosition("img_subtitle", lvPosition.x, lvPosition.y + 300, lvPosition.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 10)
				{
					// The stage button kept full scale when the mode screen was left, so only its
					// faded background and shadow need fading back in.
					f_menuSprites[MENU_MODE].SetVisible(true);
					f_menuSprites[MENU_MODE].SetScale("button_ScoreAttack", 0, 0, 1);
					f_menuSprites[MENU_MODE].MoveScale("button_ScoreAttack", 1, 1, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].SetScale("button_Endress", 0, 0, 1);

					var stageBgInfo = f_menuSprites[MENU_MODE].GetObjectInfo("Background", "button_stage");
					var stageShadowInfo = f_menuSprites[MENU_MODE].GetObjectInfo("Shadow", "button_stage");
					f_menuSprites[MENU_MODE].SetAlpha(stageBgInfo, 0);
					f_menuSprites[MENU_MODE].SetAlpha(stageShadowInfo, 0);
					f_menuSprites[MENU_MODE].MoveAlpha(stageBgInfo, 255, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].MoveAlpha(stageShadowInfo, 255, 10, MoveMode.Sub, MoveLoopType.None, 0);

					var titlePosition = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
					// Raises the mode subtitle by 300 so the move at frame 13 can bring it down
					// onto its layout spot.
					f_menuSprites[MENU_MODE].SetPosition("img_subtitle", titlePosition.x, titlePosition.y + 300, titlePosition.z, null);
				}
				else if (GetPhaseTime() == 12)
				{
					f_menuSprites[MENU_MODE].MoveScale("button_Endress", 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 13)
				{
					f_menuSprites[MENU_BUTTON].SetVisible("button_title", true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_title", 0f, -200f, 0f, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_title", 0f, 0f, 0f, 7, MoveMode.Sub, MoveLoopType.None, 0);

					var titlePosition = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
					f_menuSprites[MENU_MODE].MovePosition("img_subtitle", titlePosition.x, titlePosition.y - 300, titlePosition.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() >= 25)
				{
					// Hides the level sprite and moves its subtitle back down by the 300 it rose
					// at frame 0, leaving it ready for the next visit.
					f_menuSprites[MENU_LEVEL].SetVisible(false);

					var position = f_menuSprites[MENU_LEVEL].GetPosition("img_subtitle");
					f_menuSprites[MENU_LEVEL].SetPosition("img_subtitle", position.x, position.y - 300, position.z, null);

					SetPhase((int)Phase.ModeSelect);
				}

				// プレイボタン演出
				if (GetPhaseTime() > 0 && GetPhaseTime() <= 7 &&
					(GetPhaseTime() - 1) % 3 == 0)
				{
					// Same 1, 4, 7 stagger as the entry, here collapsing each difficulty and
					// fading its background.
					string[] names = { "button_easy", "button_normal", "button_hard" };
					var idx = (GetPhaseTime() - 1) / 3;
					f_menuSprites[MENU_LEVEL].MoveScale(names[idx], 1, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveAlpha(f_menuSprites[MENU_LEVEL].GetObjectInfo("Background", names[idx]), 0, 7, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale(names[idx] + "_leaderboards_android", 0, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale(names[idx] + "_leaderboards_ios", 0, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
			}
			// プレイ
			else
			{
				// Play: every leaderboard button shrinks away and the difficulty buttons collapse
				// except the chosen one. Choosing Normal gives y scales easy 0, normal 1, hard 0.
				if (GetPhaseTime() == 0)
				{
					Disable();
					f_menuSprites[MENU_LEVEL].MoveScale("button_easy"		, 1, ((int)Work.gameLevel == (int)ConstParams.GameLevel.Easy) ? 1 : 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_normal"		, 1, ((int)Work.gameLevel == (int)ConstParams.GameLevel.Normal) ? 1 : 0,	1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_hard"		, 1, ((int)Work.gameLevel == (int)ConstParams.GameLevel.Hard) ? 1 : 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_easy_leaderboards_android"	, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_easy_leaderboards_ios"		, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_normal_leaderboards_android", 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_normal_leaderboards_ios"	, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_hard_leaderboards_android"	, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_LEVEL].MoveScale("button_hard_leaderboards_ios"		, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 10)
				{
					// Builds or refreshes the guest panels for the chosen level at frame 10;
					// _GuestSelectOpen calls CreateGuestMenu again, and that call only refreshes
					// them.
					CreateGuestMenu();
				}
				else if (GetPhaseTime() >= 15)
				{
					// Fades out first, then _FadeOut switches to GuestSelectOpen.
					PlayFadeOut(Phase.GuestSelectOpen);
				}
			}
		}

		/// <summary>更新処理_TimeSelectOpen。</summary>
		private void _TimeSelectOpen()
		{
			// Quick branch for rules returns or Open, matching the one in _LevelSelectOpen.
			if (GetLastPhase() == (int)Phase.Howto ||
				f_openScreenType != ScreenType.None)
			{
				if (GetPhaseTime() == 0)
				{
					Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
					Disable();
					f_sprites[SPRITE_BG].SetVisible(true);
					// タイム選択
					f_menuSprites[MENU_TIME].SetVisible(true);
					f_menuSprites[MENU_TIME].SetScale("button_time_a", 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_b", 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_c", 1, 1, 1);
					// タイム選択リーダーボード
					f_menuSprites[MENU_TIME].SetScale("button_time_a_leaderboards_android"	, 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_a_leaderboards_ios"		, 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_b_leaderboards_android"	, 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_b_leaderboards_ios"		, 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_c_leaderboards_android"	, 1, 1, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_c_leaderboards_ios"		, 1, 1, 1);

					// Restores full alpha, which the back path of _TimeSelectClose fades to 0.
					f_menuSprites[MENU_TIME].SetAlpha(f_menuSprites[MENU_TIME].GetObjectInfo("Background", "button_time_a"), 255);
					f_menuSprites[MENU_TIME].SetAlpha(f_menuSprites[MENU_TIME].GetObjectInfo("Background", "button_time_b"), 255);
					f_menuSprites[MENU_TIME].SetAlpha(f_menuSprites[MENU_TIME].GetObjectInfo("Background", "button_time_c"), 255);
					// ボタン
					f_menuSprites[MENU_BUTTON].SetVisible(true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_title"	, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_howto"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_sound"	, true);
					f_menuSprites[MENU_BUTTON].SetVisible("button_back"		, false);
					f_menuSprites[MENU_BUTTON].SetVisible("button_menu"		, true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_menu"	, 0, 0, 0, null);
					f_menuSprites[MENU_BUTTON].SetPosition("button_howto"	, 0, 0, 0, null);
				}
				else
				{
					if (Work.wipe.IsPlaying()) return;
					f_openScreenType = ScreenType.None;
					SetPhase((int)Phase.TimeSelect);
				}
			}
			else
			{
				// Staged branch from the mode screen: the time buttons unfold as in
				// _LevelSelectOpen, and the score attack button hands its place over to the time
				// screen's mode image.
				if (GetPhaseTime() == 0)
				{
					// タイム選択
					f_menuSprites[MENU_TIME].SetVisible(true);
					f_menuSprites[MENU_TIME].SetScale("button_time_a", 1, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_b", 1, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_c", 1, 0, 1);
					// タイム選択リーダーボード
					f_menuSprites[MENU_TIME].SetScale("button_time_a_leaderboards_android"	, 0, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_a_leaderboards_ios"		, 0, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_b_leaderboards_android"	, 0, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_b_leaderboards_ios"		, 0, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_c_leaderboards_android"	, 0, 0, 1);
					f_menuSprites[MENU_TIME].SetScale("button_time_c_leaderboards_ios"		, 0, 0, 1);

					{
						var position = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
						f_menuSprites[MENU_MODE].MovePosition("img_subtitle", position.x, position.y + 300, position.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
					}
					{
						var position = f_menuSprites[MENU_TIME].GetPosition("img_subtitle");
						f_menuSprites[MENU_TIME].SetPosition("img_subtitle", position.x, position.y + 300, position.z, null);
					}
					{
						// The score attack button slides 250 up while the time screen's mode image
						// starts 250 below its layout spot; both take 7 frames, so one appears to
						// replace the other.
						var position1 = f_menuSprites[MENU_MODE].GetPosition("button_ScoreAttack");
						var position2 = f_menuSprites[MENU_TIME].GetPosition("img_stage_mode");
						f_menuSprites[MENU_MODE].MovePosition("button_ScoreAttack", position1.x, position1.y + 250, position1.z, 7, MoveMode.Sub, MoveLoopType.None, 0);
						f_menuSprites[MENU_TIME].SetPosition("img_stage_mode", position2.x, position2.y - 250, position2.z, null);
						f_menuSprites[MENU_TIME].MovePosition("img_stage_mode", position2.x, position2.y, position2.z, 7, MoveMode.Sub, MoveLoopType.None, 0);
					}
					// Fades the score attack button while it slides; its alpha is restored once
					// the mode sprite is hidden.
					f_menuSprites[MENU_MODE].MoveAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Background", "button_ScoreAttack"), 0, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].MoveAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Shadow", "button_ScoreAttack"), 0, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 5)
				{
					// ボタン

					f_menuSprites[MENU_BUTTON].SetVisible("button_menu", true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_menu", 0, -200, 0, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_menu", 0, 0, 0, 7, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 10)
				{
					// Brings the time subtitle down by the 300 it was raised at frame 0.
					var position = f_menuSprites[MENU_TIME].GetPosition("img_subtitle");
					f_menuSprites[MENU_TIME].MovePosition("img_subtitle", position.x, position.y - 300, position.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() > 10 && !f_menuSprites[MENU_BUTTON].IsPositionMoving("button_menu"))
				{
					f_menuSprites[MENU_MODE].SetVisible(false);
					// Restores the score attack alpha and mode subtitle; the button's raised
					// position is undone by the back path of _TimeSelectClose.
					f_menuSprites[MENU_MODE].SetAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Background", "button_ScoreAttack"), 255);
					f_menuSprites[MENU_MODE].SetAlpha(f_menuSprites[MENU_MODE].GetObjectInfo("Shadow", "button_ScoreAttack"), 255);
					var position = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
					f_menuSprites[MENU_MODE].SetPosition("img_subtitle", position.x, position.y - 300, position.z, null);
					SetPhase((int)Phase.TimeSelect);
				}

				// タイムセレクトボタン演出
				if (GetPhaseTime() > 0 && GetPhaseTime() <= 7 &&
					(GetPhaseTime() - 1) % 3 == 0)
				{
					// Unfolds one time button per 3 frames at phase times 1, 4 and 7, as in
					// _LevelSelectOpen.
					string[] menuNames = { "button_time_a", "button_time_b", "button_time_c" };
					var idx = (GetPhaseTime() - 1) / 3;
					f_menuSprites[MENU_TIME].MoveScale(menuNames[idx], 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale(menuNames[idx] + "_leaderboards_android", 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale(menuNames[idx] + "_leaderboards_ios", 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
					var bgInfo = f_menuSprites[MENU_TIME].GetObjectInfo("Background", menuNames[idx]);
					f_menuSprites[MENU_TIME].SetAlpha(bgInfo, 0);
					f_menuSprites[MENU_TIME].MoveAlpha(bgInfo, 255, 7, MoveMode.Sub, MoveLoopType.None, 0);
				}

			}
		}

		/// <summary>更新処理_TimeSelect。</summary>
		private void _TimeSelect()
		{
			if (GetPhaseTime() == 0)
			{
				Enable();
				f_selectedMenu = MenuItem.None;
				// Recorded so _Howto returns to the time screen and _Leaderboard shows a time
				// attack board.
				f_screenType = ScreenType.Time;
			}

			// タイムボタンを押した場合
			if (f_menuSprites[MENU_TIME].IsButtonDecided("button_time_a"))
			{
				Work.timeMode = ConstParams.TimeMode.Limit2;
				f_selectedMenu = MenuItem.Time;
			}
			else if (f_menuSprites[MENU_TIME].IsButtonDecided("button_time_b"))
			{
				Work.timeMode = ConstParams.TimeMode.Limit3;
				f_selectedMenu = MenuItem.Time;
			}
			else if (f_menuSprites[MENU_TIME].IsButtonDecided("button_time_c"))
			{
				Work.timeMode = ConstParams.TimeMode.Limit5;
				f_selectedMenu = MenuItem.Time;
			}
			else if (f_menuSprites[MENU_TIME].IsButtonDecided("button_time_a_leaderboards_android") ||
					f_menuSprites[MENU_TIME].IsButtonDecided("button_time_a_leaderboards_ios"))
			{
				Work.timeMode = ConstParams.TimeMode.Limit2;
				f_selectedMenu = MenuItem.Ranking;
			}
			else if (f_menuSprites[MENU_TIME].IsButtonDecided("button_time_b_leaderboards_android") ||
					f_menuSprites[MENU_TIME].IsButtonDecided("button_time_b_leaderboards_ios"))
			{
				Work.timeMode = ConstParams.TimeMode.Limit3;
				f_selectedMenu = MenuItem.Ranking;
			}
			else if (f_menuSprites[MENU_TIME].IsButtonDecided("button_time_c_leaderboards_android") ||
					f_menuSprites[MENU_TIME].IsButtonDecided("button_time_c_leaderboards_ios"))
			{
				Work.timeMode = ConstParams.TimeMode.Limit5;
				f_selectedMenu = MenuItem.Ranking;
			}
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_menu"))
			{
				f_selectedMenu = MenuItem.Back;
			}
			// おあそび（説明）ボタンを押した場合
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_howto"))
			{
				f_exitCode = ExitCode.Howto;
				PlayFadeOut(Phase.Howto);
			}
			else if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_sound"))
			{
				Disable();
				SetPhase((int)Phase.SoundDialog);
			}

			// プレイボタンを押していたら
			if (f_selectedMenu != MenuItem.None)
			{
				// Ranking opens a leaderboard and comes back here; every other choice runs the
				// close animation.
				Disable();
				switch(f_selectedMenu)
				{
				case MenuItem.Ranking:
					SetPhase((int)Phase.Leaderboard);
					break;
				default:
					SetPhase((int)Phase.TimeSelectClose);
					break;
				}
			}
		}

		/// <summary>更新処理_TimeSelectClose。</summary>
		private void _TimeSelectClose()
		{
			// 戻る
			if (f_selectedMenu == MenuItem.Back)
			{
				// Back schedule, timed like the one in _LevelSelectClose, but it restores the
				// stage button and moves the score attack button back down.
				if (GetPhaseTime() == 0)
				{
					Disable();
					f_menuSprites[MENU_BUTTON].MovePosition("button_menu", 0, -200, 0, 7, MoveMode.Add,	MoveLoopType.None, 0);

					var lvPosition = f_menuSprites[MENU_TIME].GetPosition("img_subtitle");
					f_menuSprites[MENU_TIME].MovePosition("img_subtitle", lvPosition.x, lvPosition.y + 300, lvPosition.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 10)
				{
					// The stage button shrank when the time screen opened, so it grows back from
					// zero here.
					f_menuSprites[MENU_MODE].SetVisible(true);
					//Normal Mode
					f_menuSprites[MENU_MODE].SetScale("button_stage"		, 0, 0, 1);
					f_menuSprites[MENU_MODE].MoveScale("button_stage"		, 1, 1, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					//Endless Mode
					f_menuSprites[MENU_MODE].SetScale("button_Endress", 0, 0, 1);

					var stageBgInfo = f_menuSprites[MENU_MODE].GetObjectInfo("Background", "button_ScoreAttack");
					var stageShadowInfo = f_menuSprites[MENU_MODE].GetObjectInfo("Shadow", "button_ScoreAttack");
					f_menuSprites[MENU_MODE].SetAlpha(stageBgInfo, 0);
					f_menuSprites[MENU_MODE].SetAlpha(stageShadowInfo, 0);
					f_menuSprites[MENU_MODE].MoveAlpha(stageBgInfo, 255, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_MODE].MoveAlpha(stageShadowInfo, 255, 10, MoveMode.Sub, MoveLoopType.None, 0);

					{
						// The score attack button drops the 250 it rose on entry, while the time
						// screen's mode image drops 250 out of view; frame 25 puts that image back
						// on its layout spot.
						var position1 = f_menuSprites[MENU_MODE].GetPosition("button_ScoreAttack");
						var position2 = f_menuSprites[MENU_TIME].GetPosition("img_stage_mode");
						f_menuSprites[MENU_MODE].MovePosition("button_ScoreAttack", position1.x, position1.y - 250, position1.z, 7, MoveMode.Sub, MoveLoopType.None, 0);
						f_menuSprites[MENU_TIME].MovePosition("img_stage_mode", position2.x, position2.y - 250, position2.z, 7, MoveMode.Sub, MoveLoopType.None, 0);
					}
					var titlePosition = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
					f_menuSprites[MENU_MODE].SetPosition("img_subtitle", titlePosition.x, titlePosition.y + 300, titlePosition.z, null);
				}
				else if (GetPhaseTime() == 12)
				{
					f_menuSprites[MENU_MODE].MoveScale("button_Endress", 1, 1, 1, 7, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 13)
				{
					f_menuSprites[MENU_BUTTON].SetVisible("button_title", true);
					f_menuSprites[MENU_BUTTON].SetPosition("button_title", 0f, -200f, 0f, null);
					f_menuSprites[MENU_BUTTON].MovePosition("button_title", 0f, 0f, 0f, 7, MoveMode.Sub, MoveLoopType.None, 0);

					var titlePosition = f_menuSprites[MENU_MODE].GetPosition("img_subtitle");
					f_menuSprites[MENU_MODE].MovePosition("img_subtitle", titlePosition.x, titlePosition.y - 300, titlePosition.z, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() == 20)
				{
					// The guide reappears at frame 20, once the mode buttons have settled.
					f_menuSprites[MENU_MODE].SetVisible("guide_special", Work.bakabonAppeared);
				}
				else if (GetPhaseTime() >= 25)
				{
					// Restores the time sprite's mode image and subtitle to their layout spots,
					// since the next entry offsets them again from wherever they are.
					f_menuSprites[MENU_TIME].SetVisible(false);
					{
						var position = f_menuSprites[MENU_TIME].GetPosition("img_stage_mode");
						f_menuSprites[MENU_TIME].SetPosition("img_stage_mode", position.x, position.y + 250, position.z, null);
					}
					{
						var position = f_menuSprites[MENU_TIME].GetPosition("img_subtitle");
						f_menuSprites[MENU_TIME].SetPosition("img_subtitle", position.x, position.y - 300, position.z, null);
					}
					
					SetPhase((int)Phase.ModeSelect);
				}
				// プレイボタン演出
				if (GetPhaseTime() > 0 && GetPhaseTime() <= 7 &&
					(GetPhaseTime() - 1) % 3 == 0)
				{
					// Collapses one time button per 3 frames at phase times 1, 4 and 7.
					string[] names = { "button_time_a", "button_time_b", "button_time_c" };
					var idx = (GetPhaseTime() - 1) / 3;
					f_menuSprites[MENU_TIME].MoveScale(names[idx], 1, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveAlpha(f_menuSprites[MENU_TIME].GetObjectInfo("Background", names[idx]), 0, 7, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale(names[idx] + "_leaderboards_android", 0, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale(names[idx] + "_leaderboards_ios", 0, 0, 1, 10, MoveMode.Sub, MoveLoopType.None, 0);
				}
			}
			// プレイ
			else
			{
				if (GetPhaseTime() == 0)
				{
					Disable();
					// Only the chosen limit keeps y scale 1; choosing Limit3 gives a 0, b 1, c 0.
					f_menuSprites[MENU_TIME].MoveScale("button_time_a"	, 1, ((int)Work.timeMode == (int)ConstParams.TimeMode.Limit2) ? 1f : 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_b"	, 1, ((int)Work.timeMode == (int)ConstParams.TimeMode.Limit3) ? 1f : 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_c"	, 1, ((int)Work.timeMode == (int)ConstParams.TimeMode.Limit5) ? 1f : 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);

					f_menuSprites[MENU_TIME].MoveScale("button_time_a_leaderboards_android"	, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_a_leaderboards_ios"		, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_b_leaderboards_android"	, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_b_leaderboards_ios"		, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_c_leaderboards_android"	, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
					f_menuSprites[MENU_TIME].MoveScale("button_time_c_leaderboards_ios"		, 0, 0, 1, 5, MoveMode.Add, MoveLoopType.None, 0);
				}
				else if (GetPhaseTime() >= 15)
				{
					// Time attack leaves straight for the game with no guest choice; _FadeOut
					// stops the music before Exit.
					f_exitCode = ExitCode.Game;
					PlayFadeOut(Phase.FadeOut);
				}
			}
		}

		/// <summary>更新処理_GuestSelectOpen。</summary>
		private void _GuestSelectOpen()
		{
			// Runs on a faded-out screen, after _FadeOut or _LevelSelectClose or when Open starts
			// here; it builds the guest screen in one frame, then waits for the fade-in.
			if (GetPhaseTime() == 0)
			{
				Disable();
				// When Open starts here this is the first call and builds the panels; after a
				// level choice it refreshes images and lock state for Work.gameLevel.
				CreateGuestMenu();
				Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
				// ゲスト
				SetGuestInfo();
				// レベル選択
				f_menuSprites[MENU_LEVEL].SetVisible(false);
				// スクロール
				f_menuSprites[MENU_SCROLL].SetVisible(true);
				// ページアイコン
				f_menuSprites[MENU_PAGE_ICON].SetVisible(true);
				// ボタン
				f_menuSprites[MENU_BUTTON].SetVisible(true);
				f_menuSprites[MENU_BUTTON].SetVisible("button_title"	, false);
				f_menuSprites[MENU_BUTTON].SetVisible("button_howto"	, false);
				f_menuSprites[MENU_BUTTON].SetVisible("button_sound"	, false);
				f_menuSprites[MENU_BUTTON].SetVisible("button_back"		, false);
				f_menuSprites[MENU_BUTTON].SetVisible("button_menu"		, true);
				// The back button waits 200 below its spot for _GuestSelectButtonOpen to slide it
				// up.
				f_menuSprites[MENU_BUTTON].SetPosition("button_menu"	, 0f, -200f, 0f, null);
				// サブタイトル（非  表示に設定）
				f_menuSprites[MENU_PAGE_ICON].SetPositionOffset("img_subtitle"	, 0, 300, 0, null);
				f_sprites[SPRITE_BG].SetVisible(true);
				// 難易度マークを変更
				f_menuSprites[MENU_PAGE_ICON].ChangeSprite("img_mode", "stg_difficulty_" + Work.gameLevel.ToString().ToLower());
				// ページ数初期化
				int i;
				// The page icons are named "0", "1" and so on, one per panel; only the first is
				// lit until UpdatePageNo below works out the real page.
				for (i = 0; i < f_panels.Count; i++)
				{
					f_menuSprites[MENU_PAGE_ICON].ChangeSprite("" + i,  i == 0 ? "stg_page_on" : "stg_page_off");
				}
				// Stops momentum and spring so the position written below is not pulled elsewhere.
				f_draggablePanel.currentMomentum = new Vector3(0f, 0f);
				f_draggablePanel.DisableSpring();
				var clipRange = f_draggablePanel.panel.clipRange;
				var position = f_draggablePanel.gameObject.transform.localPosition;
				// Page index equals the guest type, minus one when panel 0 is absent. With a cell
				// width of 400, type 3 without it gives page 2, so position.x is -800 and
				// clipRange.x is 800.
				if (f_openGuestType == Guest.Type.Unset)
				{
					clipRange.x = 0;
					position.x = 0;
				}
				else
				{
					if (Work.bakabonAppeared)
					{
						clipRange.x = (int)f_openGuestType * f_uiGrid.cellWidth;
						position.x = (int)f_openGuestType * -f_uiGrid.cellWidth;
					}
					else
					{
						clipRange.x = ((int)f_openGuestType - 1) * f_uiGrid.cellWidth;
						position.x = ((int)f_openGuestType - 1) * -f_uiGrid.cellWidth;
					}
				}
				// clipRange and localPosition are struct copies, so the changed values only take
				// effect when written back.
				f_draggablePanel.panel.clipRange = clipRange;
				f_draggablePanel.gameObject.transform.localPosition = position;
				
				// Lights the page icon for the restored scroll position.
				UpdatePageNo(-1, false);
				f_uiGrid.Reposition();
			}
			else
			{
				// Buttons stay disabled until GuestSelect; the back button slides in only after
				// the fade.
				if (Work.wipe.IsPlaying()) return;

				// Clears the start guest, so later entries from the difficulty screen begin on the
				// first page.
				f_openGuestType = Guest.Type.Unset;
				SetPhase((int)Phase.GuestSelectButtonOpen);
			}
		}
		
		/// <summary>更新処理_GuestSelectButtonOpen。</summary>
		private void _GuestSelectButtonOpen()
		{
			if (GetPhaseTime() == 0)
			{
				// Slides the back button from 200 below its spot to its spot over 7 frames.
				f_menuSprites[MENU_BUTTON].MovePosition("button_menu", 0f, 0f, 0f, 7, MoveMode.Sub, MoveLoopType.None,	0);
				{
					// Captures the subtitle's resting position before clearing the hiding offset,
					// then starts it 300 above that spot and moves it back down.
					var position = f_menuSprites[MENU_PAGE_ICON].GetPosition("img_subtitle");
					f_menuSprites[MENU_PAGE_ICON].SetPositionOffset("img_subtitle"	, 0,    0f, 0f, null);
					f_menuSprites[MENU_PAGE_ICON].SetPosition("img_subtitle"		, position.x, position.y + 300, position.z, null);
					f_menuSprites[MENU_PAGE_ICON].MovePosition("img_subtitle", position, 10, MoveMode.Sub, MoveLoopType.None,	0);
				}
			}
			else if (GetPhaseTime() > 10)
			{
				// ゲスト出現デモ済みフラグ
				if (!Work.rewardInformations[(int)Work.gameLevel] && !Work.systemData.rewardViews[(int)Work.gameLevel])
				{
					// The reward notice is shown once per level: it appears while neither flag is
					// set for Work.gameLevel, and _RewardInformation sets the first flag.
					SetPhase((int)Phase.RewardInformation);
				}
				else
				{
					SetPhase((int)Phase.GuestSelect);
				}
			}
		}

		/// <summary>更新処理_GuestSelect。</summary>
		private void _GuestSelect()
		{
			// Runs on entry and on every return from the reward notice.
			if (GetPhaseTime() == 0)
			{
				Enable();
				f_selectedMenu = MenuItem.None;
				// No snap target carries over from an earlier visit.
				f_nextPageNo = ConstParams.UNSET;
				f_screenType = ScreenType.Guest;
			}

			// マップにもどるボタンを押した場合
			if (f_menuSprites[MENU_BUTTON].IsButtonDecided("button_menu"))
			{
				f_selectedMenu = MenuItem.Back;
			}

			// Reads touch 0 only. The page swipe comes from the draggable panel; this switch adds
			// the snap to a page, the panel press effect, tap choice and page icon taps.
			switch (touchPointer.GetTouchStatus(0))
			{
			case TouchStatus.None:
				// With no finger down, a panel still showing the pressed look is reset.
				if (f_touchPanelIndex != ConstParams.UNSET)
				{
					f_panels[f_touchPanelIndex].menuSprite.SetPositionOffset("Background", 0f, 0f, 0f, null);
					f_panels[f_touchPanelIndex].menuSprite.SetColor("Background", Color.white);
					f_touchPanelIndex = ConstParams.UNSET;
				}

				// Snapping begins once the drag momentum drops below 20, so a fast flick coasts
				// first.
				if (f_draggablePanel.currentMomentum.magnitude < 20)
				{
					var pos = f_draggablePanel.transform.localPosition;
					// A non-zero remainder means the row is between pages; an aligned row needs no
					// snap.
					if (pos.x % f_uiGrid.cellWidth != 0)
					{
						if (f_nextPageNo == ConstParams.UNSET)
						{
							// Horizontal travel of the last touch since it began; its sign gives
							// the drag direction.
							var diff = touchPointer.GetTouchPosition(0).x - f_firstTouchPosition.x;
							// A drag of a full cell or more, or under 30 units, snaps to whichever
							// panel sits at the centre; travel in between counts as a flick toward
							// the neighbouring page.
							if (Mathf.Abs(diff) >= f_uiGrid.cellWidth || Mathf.Abs(diff) < 30)
							{
								// ゲストパネルのタッチから移動先を計算
								for (var i = 0; i < f_panels.Count; ++i)
								{
									// A panel counts as centred when its Background overlaps the
									// 100-unit square around world 0,0, taking the local scale as
									// its size.
									var gameObject = f_panels[i].menuSprite.GetGameObject("Background");
									var position = gameObject.transform.position;
									var extents = gameObject.transform.localScale * 0.5f;
									if (-50 < position.x + extents.x && position.x - extents.x < 50 &&
										-50 < position.y + extents.y && position.y - extents.y < 50)
									{
										f_nextPageNo = i;
										break;
									}
								}
							}
							else
							{
								// Projects 0.8 of a cell in the drag direction and rounds to a
								// page. With a cell width of 400 and position -100, a drag of +60
								// gives -(-100 + 320) / 400 = -0.55, rounded to -1 and clamped to
								// page 0; a drag of -60 gives -(-100 - 320) / 400 = 1.05, so page
								// 1.
								var r = f_uiGrid.cellWidth * 0.8f * (diff > 0 ? 1 : -1);
								var pos2 = f_draggablePanel.transform.localPosition;
								f_nextPageNo = Mathf.Clamp((int)Mathf.Round(-(pos2.x + r) / f_uiGrid.cellWidth), 0, f_panels.Count - 1);
							}
							
							// Restarts the easing counter for this snap.
							f_scrollTime = 0;
						}
						else
						{
							// The snap moves the row by hand, so the draggable panel's own motion
							// is cancelled every frame.
							f_draggablePanel.currentMomentum = new Vector3(0f, 0f);
							f_draggablePanel.DisableSpring();
							var position = f_draggablePanel.transform.localPosition;
							var to = f_nextPageNo * -f_uiGrid.cellWidth;
							// Moves a shrinking share of the remaining distance: the first frame
							// uses (100 - 1) * 0.001 = 0.099, and from frame 20 on 0.080. With 400
							// left the first step is 39.6.
							var r = (to - position.x) * ((100f - Mathf.Clamp(++f_scrollTime, 0, 20)) * 0.001f);
							position = f_draggablePanel.transform.localPosition;
							position.x += r;
							f_draggablePanel.transform.localPosition = position;
							var clipRange = f_draggablePanel.panel.clipRange;
							// The clip window shifts the opposite way so the visible area follows
							// the content.
							clipRange.x -= r;
							f_draggablePanel.panel.clipRange = clipRange;
							// Ends on an exact cell boundary or within 1 unit of the target, then
							// pins the position and clip range to the target so no remainder is
							// left.
							if (position.x % f_uiGrid.cellWidth == 0 || Mathf.Abs(position.x - to) < 1)
							{
								f_pageNo = f_nextPageNo;
								f_nextPageNo = ConstParams.UNSET;
								position.x = to;
								f_draggablePanel.transform.localPosition = position;
								clipRange.x = -to;
								f_draggablePanel.panel.clipRange = clipRange;
								UpdatePageNo(f_pageNo, false);
							}
							else
							{
								UpdatePageNo(-1, false);
							}
						}

						// Leaves the switch early so f_nextPageNo survives to the next frame; the
						// reset below runs only when no snap is under way.
						break;
					}
				}

				f_nextPageNo = ConstParams.UNSET;
				// While the row still moves fast, the page icons follow its position.
				if (f_draggablePanel.currentMomentum.magnitude > 5)
				{
					UpdatePageNo(-1, false);
				}
				break;
			case TouchStatus.Began:
				// A new touch drops any earlier press and snap target and restarts the press
				// counter.
				f_touchPanelIndex = ConstParams.UNSET;
				f_nextPageNo = ConstParams.UNSET;
				f_tempTouchCount = 0;
				var touchPosition = touchPointer.GetTouchPosition(0);
				f_firstTouchPosition = touchPosition;
				// Hit-tests the touch against each panel's Background bounds, taking its local
				// scale as its size.
				for (var i = 0; i < f_panels.Count; ++i)
				{
					var gameObject = f_panels[i].menuSprite.GetGameObject("Background");
					var position = gameObject.transform.position;
					var extents = gameObject.transform.localScale * 0.5f;
					if (touchPosition.x < position.x + extents.x && position.x - extents.x < touchPosition.x &&
						touchPosition.y < position.y + extents.y && position.y - extents.y < touchPosition.y)
					{
						f_touchPanelIndex = i;
						break;
					}
				}
				
				if (f_touchPanelIndex == ConstParams.UNSET)
				{
					// ページ選択の処理
					var ray = Work.menuCamera.ScreenPointToRay(Work.menuCamera.WorldToScreenPoint(touchPointer.GetTouchPosition(0)));
					RaycastHit hitInfo;
					
					// Touch positions are in world space, so the point goes back to screen space
					// before the ray is cast from the menu camera.
					if (Physics.Raycast(ray, out hitInfo))
					{
						// Only colliders whose parent is the page icon row count; their names are
						// the page numbers set in _GuestSelectOpen.
						if (hitInfo.collider.gameObject.transform.parent != null &&
							hitInfo.collider.gameObject.transform.parent.gameObject.name == "img_guest_page")
						{
							int idx;
							// A name that is not a number is ignored, so other children of the row
							// cannot start a scroll.
							if (int.TryParse(hitInfo.collider.gameObject.name, out idx))
							{
								soundPlayer.PlaySeOneShot("se_select");
								//SE_COMMON
								f_nextPageNo = idx;
								SetPhase((int)Phase.GUestPageScroll);
							}
						}
					}
				}
				break;
			case TouchStatus.Moved:
			case TouchStatus.Stationary:
				// While the finger stays within f_buttonScrollSize of its start, the touched panel
				// may show a pressed look; moving farther turns the touch into a drag.
				if (f_touchPanelIndex != ConstParams.UNSET)
				{
					// Measures the full 2D distance from the touch start, unlike the
					// horizontal-only check at touch end.
					if (Mathf.Abs(Vector3.Distance(f_firstTouchPosition, touchPointer.GetTouchPosition(0))) < f_buttonScrollSize)
					{
						// Post-increment means the pressed look first shows on the fourth update
						// near the start, when the count was 0, 1, 2 and then 3.
						if (f_tempTouchCount++ >= 3)
						{
							var currentTouchPosition = touchPointer.GetTouchPosition(0);
							var gameObject = f_panels[f_touchPanelIndex].menuSprite.GetGameObject("Background");
							var position = gameObject.transform.position;
							var extents = gameObject.transform.localScale * 0.5f;
							if (currentTouchPosition.x < position.x + extents.x && position.x - extents.x < currentTouchPosition.x &&
								currentTouchPosition.y < position.y + extents.y && position.y - extents.y < currentTouchPosition.y)
							{
								// Applies the button's own pressed offset and colour by hand, and
								// drops them while the finger slides off the panel.
								f_panels[f_touchPanelIndex].menuSprite.SetPositionOffset("Background",
									f_panels[f_touchPanelIndex].uiButtonOffset.pressed, null);
								f_panels[f_touchPanelIndex].menuSprite.SetColor("Background", f_panels[f_touchPanelIndex].uiButton.pressed);
							}
							else
							{
								f_panels[f_touchPanelIndex].menuSprite.SetPositionOffset("Background", 0f, 0f, 0f, null);
								f_panels[f_touchPanelIndex].menuSprite.SetColor("Background", Color.white);
							}
						}
					}
					else
					{
						// Past the threshold the press is cancelled, so lifting the finger later
						// does not choose the guest.
						f_panels[f_touchPanelIndex].menuSprite.SetPositionOffset("Background", 0f, 0f, 0f, null);
						f_panels[f_touchPanelIndex].menuSprite.SetColor("Background", Color.white);
						f_touchPanelIndex = ConstParams.UNSET;
					}
				}

				break;
			case TouchStatus.Ended:
				// A release with momentum above 5 is a swipe and plays the page-turn sound.
				if (f_draggablePanel.currentMomentum.magnitude > 5)
				{
					//SE_COMMON
					soundPlayer.PlaySe("se_turn");
				}

				if (f_touchPanelIndex != ConstParams.UNSET)
				{
					// A release within f_buttonScrollSize of the start horizontally counts as a
					// tap on the pressed panel.
					if (Mathf.Abs(f_firstTouchPosition.x - touchPointer.GetTouchPosition(0).x) < f_buttonScrollSize)
					{
						if (f_touchPanelIndex < (int)Guest.Type.Num)
						{
							// A locked guest plays the refusal sound and stays on this screen.
							if (f_panels[f_touchPanelIndex].locked)
							{
								//SE_COMMON
								soundPlayer.PlaySeOneShot("se_bad");
							}
							else
							{
								//SE_COMMON
								soundPlayer.PlaySeOneShot("se_decision");
								// Stores the chosen guest for the game and hands off to
								// GuestFocus, which centres it before fading out.
								Work.guestType = f_panels[f_touchPanelIndex].type;
								f_exitCode = ExitCode.Game;
								SetPhase((int)Phase.GuestFocus);
							}
						}
					}

					// The press look is always cleared at release, whether or not the tap chose a
					// guest.
					f_panels[f_touchPanelIndex].menuSprite.SetPositionOffset("Background", 0f, 0f, 0f, null);
					f_panels[f_touchPanelIndex].menuSprite.SetColor("Background", Color.white);
					f_touchPanelIndex = ConstParams.UNSET;
				}

				break;
			}

			// ボタンを押していたら
			if (f_selectedMenu != MenuItem.None)
			{
				// The back button disables input, clears any press look and leaves through
				// GuestSelectClose.
				Disable();
				if (f_touchPanelIndex != ConstParams.UNSET)
				{
					f_panels[f_touchPanelIndex].menuSprite.SetPositionOffset("Background", 0f, 0f, 0f, null);
					f_panels[f_touchPanelIndex].menuSprite.SetColor("Background", Color.white);
					f_touchPanelIndex = ConstParams.UNSET;
				}

				SetPhase((int)Phase.GuestSelectClose);
			}
		}

		/// <summary>更新処理_GuestSelectClose。</summary>
		private void _GuestSelectClose()
		{
			// Fades the guest screen out, then hides its sprites and hands over to
			// LevelSelectOpen, whose quick branch fades the difficulty screen in because the last
			// phase is GuestSelectClose.
			if (GetPhaseTime() == 0)
			{
				Disable();
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
			}
			else
			{
				if (Work.wipe.IsPlaying()) return;

				f_menuSprites[MENU_SCROLL].SetVisible(false);
				f_menuSprites[MENU_PAGE_ICON].SetVisible(false);
				SetPhase((int)Phase.LevelSelectOpen);
			}
		}

		/// <summary>更新処理_GuestFocus。</summary>
		private void _GuestFocus()
		{
			if (GetPhaseTime() == 0)
			{
				Disable();
				f_draggablePanel.currentMomentum = new Vector3(0f, 0f);
				f_draggablePanel.DisableSpring();
				// Centres the chosen panel over 8 frames; the fade-out starts at frame 10, after
				// the tween ends.
				FocusGuestPanel(Work.guestType, 8);
			}
			else
			{
				if (GetPhaseTime() >= 10)
				{
					PlayFadeOut(Phase.FadeOut);
				}
			}
		}

		/// <summary>更新処理_GuestPageScroll。</summary>
		private void _GuestPageScroll()
		{
			if (GetPhaseTime() == 0)
			{
				// Input stays off while the row scrolls to the tapped page over 15 frames.
				Disable();
				// The page's guest type is passed; FocusGuestPanel subtracts one when panel 0 is
				// absent.
				FocusGuestPanel(f_panels[f_nextPageNo].type, 15);
			}
			else if (GetPhaseTime() == 10)
			{
				// Lights the target page icon partway through the scroll.
				UpdatePageNo(f_nextPageNo, false);
			}
			else
			{
				// Returns to GuestSelect after the tween's 15 frames, clearing the target so
				// GuestSelect does not resume a snap.
				if (GetPhaseTime() > 15)
				{
					f_nextPageNo = ConstParams.UNSET;
					SetPhase((int)Phase.GuestSelect);
				}
			}

			// Records the page nearest the current position each frame without changing the page
			// icons.
			UpdatePageNo(ConstParams.UNSET, true);
		}

		/// <summary>更新処理_Howto。</summary>
		private void _Howto()
		{
			// First frame: hides the ad and every sprite of this task, then starts the rules task
			// as a child. The screen is already faded out because the rules button goes through
			// PlayFadeOut.
			if (f_howto == null)
			{
				Work.HideAd();
				// スプライト非表示
				var i = 0;
				for (i = 0; i < f_menuSprites.Length; i++)
					f_menuSprites[i].SetVisible(false);
				for (i = 0; i < f_sprites.Length; i++)
					f_sprites[i].SetVisible(false);
				Disable();
				// 遊び方生成
				f_howto = AddTask("Howto", "howto") as Howto;
			}
			else
			{
				// When the rules task ends, the ad comes back and the open phase for f_screenType
				// runs; Mode and Level map to their screens and anything else to the time screen.
				// Those phases see Howto as the last phase and take their quick fade-in branch.
				if(f_howto.IsExited() == true)
				{
					Work.ShowAd();
					f_howto = null;
					// 遷移前の画面に戻る
					if(f_screenType == ScreenType.Mode)
						SetPhase((int)Phase.ModeSelectOpen);
					else if (f_screenType == ScreenType.Level)
						SetPhase((int)Phase.LevelSelectOpen);
					else
						SetPhase((int)Phase.TimeSelectOpen);
				}
			}
		}

		/// <summary>更新処理_SoundDialog。</summary>
		private void _SoundDialog()
		{
			// First frame opens the sound dialog as a child task; later frames close it once a
			// choice is made and wait for the close to finish.
			if (f_soundDialog == null)
			{
				Disable();
				f_soundDialog = AddTask("SoundDialog", "soundDialog") as SoundDialog;
				f_soundDialog.Open();
			}
			else
			{
				if (f_soundDialog.IsMenuDecided())
				{
					f_soundDialog.Close(Dialog.CloseOption.Default);
				}
				else if (f_soundDialog.IsClosed())
				{
					// Updates the sound button icon to the newly chosen level, as CreateSprite did
					// at start.
					f_menuSprites[MENU_BUTTON].ChangeSprite("Background", "btn_sq_sound_" + Work.GetSoundLevel(), "button_sound");
					f_soundDialog.Exit();
					f_soundDialog = null;
					// Returns to the select phase that opened the dialog, whose phase-time-0
					// branch enables input again.
					SetPhase(GetLastPhase());
				}
			}
		}

		/// <summary>更新処理_Leaderboard。</summary>
		private void _Leaderboard()
		{
			// The flag limits ShowLeaderboard to one call per visit.
			if(!f_leaderboardShown)
			{
				f_leaderboardShown = true;
				// The difficulty screen indexes the shop board IDs by Work.gameLevel; any other
				// screen indexes the time attack IDs by Work.timeMode.
				if(f_screenType == ScreenType.Level)
				{
					Work.gameServiceManager.ShowLeaderboard(LeaderboardTimeScope.AllTime, Work.shopLeaderboardIDs[(int)Work.gameLevel]);
				}
				else
				{ 
					Work.gameServiceManager.ShowLeaderboard(LeaderboardTimeScope.AllTime, Work.timeAttackLeaderboardIDs[(int)Work.timeMode]);
				}
			}

			// Waits a few frames, then clears the flag and returns to the select phase that opened
			// the board.
			if (GetPhaseTime() > 5)
			{
				f_leaderboardShown = false;
				SetPhase(GetLastPhase());
			}
		}

		/// <summary>更新処理_RewardInformation。</summary>
		private void _RewardInformation()
		{
			// First frame opens the reward notice; later frames close it once confirmed and wait
			// for the close.
			if (f_okDialog == null)
			{
				f_okDialog = AddTask("OKDialog", "okDialog") as OKDialog;
				f_okDialog.Open(OKDialog.Type.RewardInfo);
			}
			else
			{
				if (f_okDialog.IsMenuDecided())
				{
					f_okDialog.Close(Dialog.CloseOption.Default);
				}
				else if (f_okDialog.IsClosed())
				{
					// Marks the notice as seen for this level, so _GuestSelectButtonOpen skips it
					// next time.
					Work.rewardInformations[(int)Work.gameLevel] = true;
					f_okDialog.Exit();
					f_okDialog = null;
					SetPhase((int)Phase.GuestSelect);
				}
			}
		}

		/// <summary>更新処理_FadeOut。</summary>
		private void _FadeOut()
		{
			// First frame starts the fade-out and disables input; later frames wait for the wipe
			// to finish.
			if (GetPhaseTime() == 0)
			{
				// フェードアウト開始
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
				// Music stops over 1 only when the task is leaving for the game; hops to Howto or
				// the guest screen keep it playing.
				Disable();
				// BGMフェードアウト
				if (f_nextPhase == Phase.FadeOut && f_exitCode == ExitCode.Game)
				{
					soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play0, 1f);
				}
			}
			else
			{
				if (Work.wipe.IsPlaying()) return;

				// FadeOut as the target means leave the task with f_exitCode; otherwise the stored
				// phase starts on the faded-out screen.
				if (f_nextPhase == Phase.FadeOut)
				{
					Exit((int)f_exitCode);
				}
				else
				{
					SetPhase((int)f_nextPhase);
				}
			}
		}

		/// <summary>スプライトの生成。</summary>
		private void CreateSprite()
		{
			// Builds all sprites once; every phase shows, hides and moves these same objects.
			int i;
			for (i = 0; i < MENU_MAX; ++i)
			{
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
				// Slots 0 to 2 get their screen menus here and start hidden; slots 3 and 4 stay
				// empty until CreateGuestMenu, and slot 5 gets menu_dialog_01 below.
				if (i < 3)
				{
					f_menuSprites[i].SetMenu(MenuNames[i]);
					f_menuSprites[i].SetVisible(false);
				}
			}

			for (i = 0; i < SPRITE_MAX; i++)
				f_sprites[i] = AddSprite("Sprite", "sprite");

			// The mode screen sits 60 layers off the others on the z axis.
			f_menuSprites[MENU_MODE].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI - 60);
			f_menuSprites[MENU_LEVEL].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI);
			f_menuSprites[MENU_TIME].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI);
			
			f_menuSprites[MENU_BUTTON].SetMenu("menu_dialog_01");
			f_menuSprites[MENU_BUTTON].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI);
			// The sound button icon shows the current sound level from the start.
			f_menuSprites[MENU_BUTTON].ChangeSprite("Background", "btn_sq_sound_" + Work.GetSoundLevel(), "button_sound");
			f_menuSprites[MENU_BUTTON].SetVisible(false);
			// Every menu button plays a select sound when touched and a decision sound when
			// decided.
			f_menuSprites[MENU_MODE].SetButtonSound("button_stage", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_MODE].SetButtonSound("button_stage", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_MODE].SetButtonSound("button_ScoreAttack", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_MODE].SetButtonSound("button_ScoreAttack", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_MODE].SetButtonSound("button_Endress", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_MODE].SetButtonSound("button_Endress", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_easy", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_easy", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_normal", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_normal", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_hard", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_hard", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_a", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_a", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_b", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_b", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_c", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_c", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_title", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_title", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_howto", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_howto", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_back", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_back", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_menu", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_menu", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_sound", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_sound", "se_decision", MenuSprite.ButtonEventType.Decided);
			// リーダーボード生成
			f_login = Work.gameServiceManager.IsPlayerActive();

			// Only the Android leaderboard buttons get sounds, and the iOS ones are hidden just
			// below.
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_easy_leaderboards_android"	, "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_easy_leaderboards_android"	, "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_normal_leaderboards_android"	, "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_normal_leaderboards_android"	, "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_hard_leaderboards_android"	, "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_LEVEL].SetButtonSound("button_hard_leaderboards_android"	, "se_decision", MenuSprite.ButtonEventType.Decided);

			f_menuSprites[MENU_TIME].SetButtonSound("button_time_a_leaderboards_android"	, "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_a_leaderboards_android"	, "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_b_leaderboards_android"	, "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_b_leaderboards_android"	, "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_c_leaderboards_android"	, "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_TIME].SetButtonSound("button_time_c_leaderboards_android"	, "se_decision", MenuSprite.ButtonEventType.Decided);

			f_menuSprites[MENU_LEVEL].SetVisible("button_easy_leaderboards_ios", false);
			f_menuSprites[MENU_LEVEL].SetVisible("button_normal_leaderboards_ios", false);
			f_menuSprites[MENU_LEVEL].SetVisible("button_hard_leaderboards_ios", false);
			f_menuSprites[MENU_TIME].SetVisible("button_time_a_leaderboards_ios", false);
			f_menuSprites[MENU_TIME].SetVisible("button_time_b_leaderboards_ios", false);
			f_menuSprites[MENU_TIME].SetVisible("button_time_c_leaderboards_ios", false);

			// With a signed-in player the leaderboard buttons use the active image; otherwise the
			// disabled image, and Enable leaves them off.
			if(f_login)
			{
				f_menuSprites[MENU_LEVEL].ChangeSprite("Background","btn_mode_leaderboard_google","button_easy_leaderboards_android");
				f_menuSprites[MENU_LEVEL].ChangeSprite("Background","btn_mode_leaderboard_google","button_normal_leaderboards_android");
				f_menuSprites[MENU_LEVEL].ChangeSprite("Background","btn_mode_leaderboard_google","button_hard_leaderboards_android");

				f_menuSprites[MENU_TIME].ChangeSprite("Background","btn_mode_leaderboard_google","button_time_a_leaderboards_android");
				f_menuSprites[MENU_TIME].ChangeSprite("Background","btn_mode_leaderboard_google","button_time_b_leaderboards_android");
				f_menuSprites[MENU_TIME].ChangeSprite("Background","btn_mode_leaderboard_google","button_time_c_leaderboards_android");
			}
			else
			{
				f_menuSprites[MENU_LEVEL].ChangeSprite("Background","btn_mode_leaderboard_google_disabled","button_easy_leaderboards_android");
				f_menuSprites[MENU_LEVEL].ChangeSprite("Background","btn_mode_leaderboard_google_disabled","button_normal_leaderboards_android");
				f_menuSprites[MENU_LEVEL].ChangeSprite("Background","btn_mode_leaderboard_google_disabled","button_hard_leaderboards_android");

				f_menuSprites[MENU_TIME].ChangeSprite("Background","btn_mode_leaderboard_google_disabled","button_time_a_leaderboards_android");
				f_menuSprites[MENU_TIME].ChangeSprite("Background","btn_mode_leaderboard_google_disabled","button_time_b_leaderboards_android");
				f_menuSprites[MENU_TIME].ChangeSprite("Background","btn_mode_leaderboard_google_disabled","button_time_c_leaderboards_android");
			}

			// For each child of menu_dialog_01, moves its layout position onto the inner Button
			// and Shadow objects and sets the child itself to 0. Later SetPosition and
			// MovePosition calls on names such as button_title then act as offsets from the layout
			// spot, so 0,-200 means 200 below it.
			foreach(Transform child in f_menuSprites[MENU_BUTTON].GetGameObject("menu_dialog_01").transform)
			{
				var gameObject = child.gameObject;
				var position = f_menuSprites[MENU_BUTTON].GetPosition(gameObject.name);
				f_menuSprites[MENU_BUTTON].SetPosition(f_menuSprites[MENU_BUTTON].GetObjectInfo(Utility.FindChildObject("Button", gameObject)), position);
				f_menuSprites[MENU_BUTTON].SetPosition(f_menuSprites[MENU_BUTTON].GetObjectInfo(Utility.FindChildObject("Shadow", gameObject)), position);
				f_menuSprites[MENU_BUTTON].SetPosition(gameObject.name, 0, 0, 0, null);
			}

			f_sprites[SPRITE_BG].SetImage("plane_sprite");
			// The background plane is scaled from the menu camera rect and tinted with the shared
			// background colour.
			f_sprites[SPRITE_BG].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.5f, 1f);
			f_sprites[SPRITE_BG].SetPosition(0f, 0f, ConstParams.LAYER_BG);
			f_sprites[SPRITE_BG].SetColor(ConstParams.COLOR_BG);
			f_sprites[SPRITE_BG].SetVisible(false);
			f_menuSprites[MENU_MODE].SetVisible("guide_special", false);
			// Taken after the guide is hidden by visibility only, so its scale is still the full
			// size the blink restores.
			f_guideSpriteSize = f_menuSprites[MENU_MODE].GetScale("guide_special");
		}

		/// <summary>ゲストメニューの生成。</summary>
		private void CreateGuestMenu()
		{
			// The first call loads the guest menus and builds one panel per guest; later calls
			// take the else branch and refresh the existing panels for the current level.
			if (!pdb.ExistsMenu(GuestMenuNames[0]))
			{
				pdb.LoadMenu(GuestMenuNames, "MenuPrefabs/next/");
				f_menuSprites[MENU_SCROLL].SetMenu(GuestMenuNames[0]);
				f_menuSprites[MENU_PAGE_ICON].SetMenu(GuestMenuNames[1]);
				f_menuSprites[MENU_SCROLL].SetVisible(false);
				f_menuSprites[MENU_PAGE_ICON].SetVisible(false);
				f_menuSprites[MENU_SCROLL].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI);
				// The page icon row sits one layer above the scroll list.
				f_menuSprites[MENU_PAGE_ICON].SetPosition(0f, 0f, ConstParams.LAYER_MAIN_UI+1);

				// The grid is the parent of every panel and supplies cellWidth; the draggable
				// panel moves the whole row.
				var uiGrid = f_menuSprites[MENU_SCROLL].GetGameObject("Grid_ScrollList");
				f_draggablePanel = f_menuSprites[MENU_SCROLL].GetGameObject("SelectMenu_ScrollList").GetComponent<UIDraggablePanel>();
				f_uiGrid = uiGrid.GetComponent<UIGrid>();

				// Without Work.bakabonAppeared, the page icon row shifts right by 17 and the icon
				// named 13 is hidden.
				if (!Work.bakabonAppeared)
				{
					var position = f_menuSprites[MENU_PAGE_ICON].GetPosition("img_guest_page");
					f_menuSprites[MENU_PAGE_ICON].SetPosition("img_guest_page", position.x + 17, position.y, position.z, null);
					f_menuSprites[MENU_PAGE_ICON].SetVisible("" + 13, false);
				}

				for(var i = 0; i < (int)Guest.Type.Num; ++i)
				{
					// Type 0 gets a panel only when Work.bakabonAppeared is set; every other type
					// always gets one.
					if (i != 0 || (i == 0 && Work.bakabonAppeared))
					{
						var panel = new Panel();
						panel.menuSprite = AddMenuSprite("MenuSprite", "menuSprite_" + (i + 1));
						panel.type = (Guest.Type)i;
						if(i == 0)
						{
							// Type 0 uses the button_customize_01 prefab and every other type
							// button_customize_00.
							panel.menuSprite.SetMenu("button_customize_01");
						}
						else
						{
							panel.menuSprite.SetMenu("button_customize_00");
						}
						// The file name is "next_guest_" plus the three-digit guest ID, so ID 7
						// gives next_guest_007 and its name plate next_guest_007_nm. Type 1 always
						// uses its Easy ID.
						var fileName = "next_guest_" + string.Format("{0:D3}", GuestDataManager.GetID((Guest.Type)i, i == 1 ? ConstParams.GameLevel.Easy : Work.gameLevel));
						panel.menuSprite.ChangeSprite("img_txt_name", fileName + "_nm");
						panel.menuSprite.SetParent(uiGrid);
						// Places each panel at its type index times the cell width inside the
						// grid, which _GuestSelectOpen then repositions.
						panel.menuSprite.SetPosition(i * f_uiGrid.cellWidth, 0f, 0f);
						// Renames each panel's root to button_customize_ plus the two-digit type,
						// such as button_customize_05, so no two panels share a name.
						panel.menuSprite.GetGameObject("button_customize_" + (i == 0 ? "01" : "00")).name = "button_customize_" + string.Format("{0:D2}", i);
						var button = panel.menuSprite.GetGameObject("Button");
						panel.gameObject = panel.menuSprite.GetGameObject("Background");
						panel.uiButtonOffset = button.GetComponent<UIButtonOffset>();
						panel.uiButton = button.GetComponent<UIButton>();

						// 未解放
						if (Work.gameData.GetStageState((Guest.Type)i, Work.gameLevel) == ConstParams.StageState.Lock)
						{
							// A locked guest shows the lock image and disables its button;
							// _GuestSelect checks the locked flag to refuse taps.
							panel.menuSprite.ChangeSprite("Background", "next_guest_lock");
							panel.uiButton.enabled = false;
							panel.locked = true;
						}
						else
						{
							panel.menuSprite.ChangeSprite("Background", fileName);
							panel.locked = false;
						}

						f_panels.Add(panel);
					}
				}
			}
			else
			{
				// Refreshes every panel for the current Work.gameLevel, since the level may have
				// changed since the panels were built.
				for(var i = 0; i < f_panels.Count; ++i)
				{
					var panel = f_panels[i];
					// Uses the Easy ID for the Cororo type, the same fixed choice the build branch
					// makes for its special case.
					var fileName = "next_guest_" + string.Format("{0:D3}", GuestDataManager.GetID(panel.type, panel.type == Guest.Type.Cororo ? ConstParams.GameLevel.Easy : Work.gameLevel));
					panel.menuSprite.ChangeSprite("img_txt_name", fileName + "_nm");

					if (Work.gameData.GetStageState(panel.type, Work.gameLevel) == ConstParams.StageState.Lock)
					{
						panel.menuSprite.ChangeSprite("Background", "next_guest_lock");
						panel.uiButton.enabled = false;
						panel.locked = true;
					}
					else
					{
						panel.menuSprite.ChangeSprite("Background", fileName);
						// The refresh enables the button again, because a panel locked at an
						// earlier level may be open at this one.
						panel.uiButton.enabled = true;
						panel.locked = false;
					}
				}
			}
		}

		/// <summary>メニューを有効にする。</summary>
		private void Enable()
		{
			// Enables every selection button on all screens at once; buttons on hidden screens are
			// harmless because those sprites are not visible.
			f_menuSprites[MENU_MODE].EnableButton("button_stage");
			f_menuSprites[MENU_MODE].EnableButton("button_ScoreAttack");
			f_menuSprites[MENU_MODE].EnableButton("button_Endress");

			f_menuSprites[MENU_LEVEL].EnableButton("button_easy");
			f_menuSprites[MENU_LEVEL].EnableButton("button_normal");
			f_menuSprites[MENU_LEVEL].EnableButton("button_hard");
			f_menuSprites[MENU_TIME].EnableButton("button_time_a");
			f_menuSprites[MENU_TIME].EnableButton("button_time_b");
			f_menuSprites[MENU_TIME].EnableButton("button_time_c");

			f_menuSprites[MENU_BUTTON].EnableButton("button_title");
			f_menuSprites[MENU_BUTTON].EnableButton("button_howto");
			f_menuSprites[MENU_BUTTON].EnableButton("button_sound");
			f_menuSprites[MENU_BUTTON].EnableButton("button_back");
			f_menuSprites[MENU_BUTTON].EnableButton("button_menu");

			// Leaderboard buttons come on only for a signed-in player, as read once into f_login.
			if (f_login)
			{
			f_menuSprites[MENU_LEVEL].EnableButton("button_easy_leaderboards_android");
			f_menuSprites[MENU_LEVEL].EnableButton("button_normal_leaderboards_android");
			f_menuSprites[MENU_LEVEL].EnableButton("button_hard_leaderboards_android");

			f_menuSprites[MENU_TIME].EnableButton("button_time_a_leaderboards_android");
			f_menuSprites[MENU_TIME].EnableButton("button_time_b_leaderboards_android");
			f_menuSprites[MENU_TIME].EnableButton("button_time_c_leaderboards_android");
			}

			// The draggable panel exists only after CreateGuestMenu.
			if (f_draggablePanel != null)
			{
				f_draggablePanel.enabled = true;
			}
		}

		/// <summary>メニューを無効にする。</summary>
		private void Disable()
		{
			// Disables every button that Enable can turn on, plus the iOS leaderboard buttons, and
			// stops dragging of the guest row.
			f_menuSprites[MENU_MODE].DisableButton("button_stage");
			f_menuSprites[MENU_MODE].DisableButton("button_ScoreAttack");
			f_menuSprites[MENU_MODE].DisableButton("button_Endress");

			f_menuSprites[MENU_LEVEL].DisableButton("button_easy");
			f_menuSprites[MENU_LEVEL].DisableButton("button_normal");
			f_menuSprites[MENU_LEVEL].DisableButton("button_hard");
			f_menuSprites[MENU_TIME].DisableButton("button_time_a");
			f_menuSprites[MENU_TIME].DisableButton("button_time_b");
			f_menuSprites[MENU_TIME].DisableButton("button_time_c");

			f_menuSprites[MENU_BUTTON].DisableButton("button_title");
			f_menuSprites[MENU_BUTTON].DisableButton("button_howto");
			f_menuSprites[MENU_BUTTON].DisableButton("button_sound");
			f_menuSprites[MENU_BUTTON].DisableButton("button_back");
			f_menuSprites[MENU_BUTTON].DisableButton("button_menu");

			f_menuSprites[MENU_LEVEL].DisableButton("button_easy_leaderboards_android");
			f_menuSprites[MENU_LEVEL].DisableButton("button_normal_leaderboards_android");
			f_menuSprites[MENU_LEVEL].DisableButton("button_hard_leaderboards_android");
			f_menuSprites[MENU_LEVEL].DisableButton("button_easy_leaderboards_ios");
			f_menuSprites[MENU_LEVEL].DisableButton("button_normal_leaderboards_ios");
			f_menuSprites[MENU_LEVEL].DisableButton("button_hard_leaderboards_ios");

			f_menuSprites[MENU_TIME].DisableButton("button_time_a_leaderboards_android");
			f_menuSprites[MENU_TIME].DisableButton("button_time_b_leaderboards_android");
			f_menuSprites[MENU_TIME].DisableButton("button_time_c_leaderboards_android");
			f_menuSprites[MENU_TIME].DisableButton("button_time_a_leaderboards_ios");
			f_menuSprites[MENU_TIME].DisableButton("button_time_b_leaderboards_ios");
			f_menuSprites[MENU_TIME].DisableButton("button_time_c_leaderboards_ios");

			if (f_draggablePanel != null)
			{
				f_draggablePanel.enabled = false;
			}
		}

		/// <summary>フェードアウトを開始する。</summary>
		private void PlayFadeOut(Phase nextPhase = Phase.FadeOut)
		{
			// Stores the phase that _FadeOut switches to after the wipe; FadeOut itself means exit
			// the task.
			f_nextPhase = nextPhase;
			SetPhase((int)Phase.FadeOut);
		}

		/// <summary>ページ番号を更新する（ゲストセレクトのみ有効）。</summary>
		private void UpdatePageNo(int pageNo = -1, bool soundOnly = false)
		{
			// When pageNo equals ConstParams.UNSET the page is derived from the row position:
			// round(-x / cellWidth), clamped to 0 through f_panels.Count - 1. With a cell width of
			// 400, x = -820 gives 2.05, so page 2.
			if (pageNo == ConstParams.UNSET)
			{
				var position = f_draggablePanel.transform.localPosition;
				pageNo = Mathf.Clamp((int)Mathf.Round(-position.x / f_uiGrid.cellWidth), 0, f_panels.Count - 1);
			}

			f_lastPageNo = pageNo;
			// With soundOnly set, the page is only recorded and the icons stay as they are.
			if (!soundOnly)
			{
				// Loops over every guest type, so icons past the last panel are switched off too.
				for (var i = 0; i < (int)Guest.Type.Num; i++)
				{
					f_menuSprites[MENU_PAGE_ICON].ChangeSprite("" + i, pageNo == i ? "stg_page_on" : "stg_page_off");
				}
			}
		}

		/// <summary>すべてのゲストの情報をセットする。</summary>
		private void SetGuestInfo()
		{
			// Fills each panel's three rank marks and best score for the current level;
			// _GuestSelectOpen calls this after CreateGuestMenu.
			var count = f_panels.Count;
			for (var i = 0; i < count; ++i)
			{
				var rank = Work.gameData.GetStageRank(f_panels[i].type, Work.gameLevel);
				// Rank 2 lights marks 00 and 01 and leaves 02 off; rank 0 lights none.
				f_panels[i].menuSprite.ChangeSprite("00", rank >= 1 ? "stg_rank_on" : "stg_rank_off");
				f_panels[i].menuSprite.ChangeSprite("01", rank >= 2 ? "stg_rank_on" : "stg_rank_off");
				f_panels[i].menuSprite.ChangeSprite("02", rank >= 3 ? "stg_rank_on" : "stg_rank_off");
				// スコア
				f_panels[i].menuSprite.SetNumberValue("number_00_s_olive_0", Work.gameData.GetStageScore(f_panels[i].type, Work.gameLevel), MenuSprite.AlignmentType.Right, false);
			}
		}

		/// <summary>フォーカスされたゲストパネルを動かす。</summary>
		private void FocusGuestPanel(Guest.Type guestType, int frameCount)
		{
			// Converts a guest type to a page index: pages match types when panel 0 exists, and
			// are one lower when it does not.
			var pageNo = (int)guestType;
			if (!Work.bakabonAppeared)
			{
				pageNo--;
			}
			// Tweens the row's x from where it is to the page position with an ease-out curve. The
			// frame count becomes seconds through SystemWork.FPS, so 15 frames at 30 FPS take 0.5
			// s. Each step calls UpdateValue by name on this GameObject, so that method must keep
			// its name and signature.
			iTween.ValueTo(this.gameObject,
				iTween.Hash(
					"from", f_draggablePanel.transform.localPosition.x,
					"to", pageNo * -f_uiGrid.cellWidth,
					"easeType", "easeOutQuad",
					"time", (float)frameCount / SystemWork.FPS,
					"onupdate", "UpdateValue"));
		}

		/// <summary>ポジションを更新する（iTweenコールバック）。</summary>
		private void UpdateValue(float value)
		{
			// Moves the row to the tweened x and shifts the clip window the opposite way, keeping
			// clipRange.x equal to -x as the snap code does.
			var position = f_draggablePanel.transform.localPosition;
			position.x = value;
			f_draggablePanel.transform.localPosition = position;
			var clipRange = f_draggablePanel.panel.clipRange;
			clipRange.x = -value;
			f_draggablePanel.panel.clipRange = clipRange;
		}

		/// <summary>開始時の画面を切り替える。</summary>
		public void Open(ScreenType screenType = 0, Guest.Type guestType = Guest.Type.Unset)
		{
			// Stores both requests for the open phases. A non-None screen type makes
			// ModeSelectOpen, LevelSelectOpen and TimeSelectOpen use their quick fade-in branch,
			// and the guest type sets the start page in _GuestSelectOpen.
			f_openScreenType = screenType;
			f_openGuestType = guestType;
			// Only None, Mode, Level and Guest set a phase; other values leave the current phase
			// unchanged.
			switch (screenType)
			{
			case ScreenType.None:
			case ScreenType.Mode:
				// モード選択
				SetPhase((int)Phase.ModeSelectOpen);
				break;
			case ScreenType.Level:
				// レベル選択
				SetPhase((int)Phase.LevelSelectOpen);
				break;
			case ScreenType.Guest:
				// ゲスト選択
				SetPhase((int)Phase.GuestSelectOpen);
				break;
			}
		}

		/// <summary>
		/// Returns the last selection screen entered. It changes at phase time 0 of a select phase,
		/// not when Open is called.
		/// </summary>
		public ScreenType GetScreenType()
		{
			return f_screenType;
		}
	}
}
