/*
 * Runs the cooking game scene as a per-frame phase state machine. OnUpdate first checks for
 * time-up, then dispatches to one handler per Phase, then polls the pause button and rebuilds the
 * per-frame picture of the griddle and tray from the balls. Handlers mostly do their setup at
 * phase time 0. On later frames they poll child tasks (GameMenu, Guest, OrderBalloon, Announce,
 * effects, wipe) and call SetPhase once those report done. Touches in the Game phase go through
 * UpdateItemUse, which moves each Ball through oil, dough, octopus, pick and topping steps.
 * AddScore and AddStageBonus write scores into the shared Work state, FinishGame saves results and
 * queues achievement reports, and FadeOut waits for those reports before calling Exit with
 * f_exitCode.
 */
using UnityEngine;
using System.Collections;
using JsonFx.Json;
using System.Collections.Generic;
using System;

namespace Evlelia
{
	// ゲームシーン処理クラス
	public class Game : Task
	{

		//-------------------------------------------------------------------------
		//|  定数
		//-------------------------------------------------------------------------

		// 穴の数
		public static readonly int HOLE_COUNT = 6;
		/// <summary>
		/// Three griddle areas of HOLE_COUNT holes each: holes 0..5 belong to GriddleLeft, 6..11 to
		/// GriddleCenter and 12..17 to GriddleRight, as the hit checks in _Game expect. BALL_MAX is
		/// then 18 + 6 = 24, one ball per hole plus one per tray slot.
		/// </summary>
		public static readonly int HOLE_MAX = HOLE_COUNT*3;

		// トレイのセット最大数
		public static readonly int TRAY_PUT_MAX = 6;

		// ボール最大数
		public static readonly int BALL_MAX = HOLE_COUNT*3 + TRAY_PUT_MAX;
		
		// 制限時間
		private static readonly int TIME_MAX = 180;

		// 客がしょげる残り時間
		private static readonly int GUEST_BAD_TIME = 10;

		// スプライト番号
		private const int SPRITE_COUNT_DOWN = 0;
		/// <summary>
		/// Index 1 of f_sprites is the black plane set up in OnAwake; it dims the screen in
		/// TimeAttack, during the countdown and at time-up.
		/// </summary>
		private const int SPRITE_FADE = 1;
		private const int SPRITE_MAX = 2;

		// メニュースプライト番号
		private const int MENU_TIME_UP = 0;
		private const int MENU_MAX = 1;


		// 終了時処理
		public enum ExitCode
		{
			/// <summary>
			/// Result is set by _GuestLeave after the guest walks off. From the pause menu, Shop
			/// exits with Guest and the other modes exit with Menu.
			/// </summary>
			Result,
			Menu,
			Guest,
		};

		// ゲームミード
		public enum Mode
		{
			Shop,
			TimeAttack,
			Free,
			Num,
		};

		// 遷移
		private enum Phase
		{
			/// <summary>
			/// Order matters: OnUpdate treats every phase from GuestCome up to but not including
			/// Game as pre-game and polls the pause button for them, so inserting or moving members
			/// changes that range.
			/// </summary>
			FadeIn,
			GuestCome,
			GuestBalloonMessage,
			GuestBalloonOrder,
			OrderButtonOpen,
			OrderButtonSelect,
			OrderButtonClose,
			StartOpen,
			CountDown,
			StartTelop,
			Start,
			Game,
			Scroll,
			Finish,
			Announce,
			OrderConfirm,
			Present,
			PresentWait,
			Timeup,
			GuestComment,
			GuestLeave,
			/// <summary>
			/// _Pause resumes through ReturnLastPhase, so whichever phase was active when pause was
			/// pressed is re-entered.
			/// </summary>
			Pause,
			ConnectAchievementRequest,
			ConnectAchievementReport,
			FadeOut,
			TutorialConfirmDialog,
			Tutorial,
		};

		// メニュー画像名
		private static string[] MenuImageNames =
		{
			"menu_play_game",
			"menu_play_top",
		};

		// スプライト画像名
		private static string[] SpriteImageNames =
		{
			"bg_bottom",
			"bg_middle",
		};

		// ボール画像名
		private static string[] BallImageNames =
		{
			"item_dough",
			"item_t_mayonnaise",
			"item_t_sauce",
			"item_t_seaweed",
			"item_t_tako",
		};

		// お店モード専用画像名
		private static string[] ShopModeImageNames =
		{
			"menu_icon_balloon",
			"menu_play_b_MistakeOrder_text",
			"menu_play_FrameIcon",
			"menu_play_top_FrameBalloon",
		};

		// 連絡画像名
		private static string[] AnnounceImageNames =
		{
			"menu_play_b_MistakeOrder_CharaAnim",
			"menu_play_b_MistakeOrder_FrameAnim",
		};

		// エフェクト画像名
		private static string[] EffectImageNames =
		{
			"eff_brightness",
			"eff_bubble",
			"eff_cook_finish",
			"eff_cook_focus",
			"eff_cook_nofinish",
			"eff_cook_smoke",
			"eff_cook_star",
			"eff_cook_touch",
			"eff_cook_white",
			"eff_event_smoke",
			"eff_guest_anger",
			"eff_smoke",
			"eff_splash",
			"eff_failed",
			"telop_cook",
		};


		//-------------------------------------------------------------------------
		//|  メンバ変数
		//-------------------------------------------------------------------------

		private GameMenu f_gameMenu;			// メニュー
		private Guest f_guest;					// お客
		private OrderBalloon f_orderBalloon;	// 注文
		private PauseMenu f_pauseMenu;			// ポーズメニュー
		private Announce f_announce;			// 連絡

		/// <summary>
		/// Slot 0 shows the time-up icon in _Timeup.
		/// </summary>
		private MenuSprite[] f_menuSprites = new MenuSprite[1];	// メニュー描画
		/// <summary>
		/// Slot 0 shows the countdown digits; slot 1 is the full-screen dimming plane.
		/// </summary>
		private Sprite[] f_sprites = new Sprite[2];		// スプライト描画

		private Game.ExitCode f_exitCode;	// 終了時処理

		/// <summary>
		/// _FadeIn creates the first half of the slots (12 balls) and _Start creates the rest, so
		/// code that can run before _Start checks each slot for null.
		/// </summary>
		private Ball[] f_balls = new Ball[BALL_MAX];		// ボール
		/// <summary>
		/// One HaveItem per touch index, created once in _Start; _Game indexes it with the touch
		/// number.
		/// </summary>
		private HaveItem[] f_haveItems = new HaveItem[SystemWork.TOUCH_MAX];		// エフェクト中の持ち物

		private YesNoDialog f_confirmDialog;	// 確認用ダイアログ
		private TutorialManager.Type f_tutorialType;	// チュートリアル種類
		/// <summary>
		/// Phase entered once a tutorial or the tutorial dialog finishes; PlayTutorial and
		/// ConfirmTutorial set it.
		/// </summary>
		private Game.Phase f_nextPhase = Game.Phase.Game;		// チュートリアル終了後の遷移

		private CookTelopEffect f_cookTelop;		// クッキングテロップ

		private int f_guestID;			// お客ID
		private int f_timeMax = TIME_MAX;		// 時間制限
		/// <summary>
		/// Whole seconds left, shown by the menu. UpdateTime decrements it, and OnUpdate ends play
		/// when it reaches 0 outside Endless.
		/// </summary>
		private int f_nowTime;			// 現在の残り時間
		/// <summary>
		/// Frame counter for the clock. Reset starts it at -20, so the first second ticks off after
		/// a 20-frame delay and then once every FPS frames.
		/// </summary>
		private int f_nowTimeCount;		// 時間カウント
		/// <summary>
		/// Filled in Reset from GuestDataManager for the current guest type and level.
		/// </summary>
		private int f_angryTime;		// 客が怒り始める時間
		/// <summary>
		/// Counts frames of seaweed sprinkling so the sprinkle sound plays on every 15th one.
		/// </summary>
		private int f_seaweedSECounter;		// 青海苔エフェクト中のSE再生用カウンター

		private bool f_stageCleared;	// ステージクリアフラグ
		private bool f_waiting;			// Wait処理
		/// <summary>
		/// Set once any ball reports IsFalling during the Game phase; cleared by Reset.
		/// </summary>
		private bool f_dusted;			// 提供時にボールがなくなったか
		/// <summary>
		/// Incremented by AddScore for each scored ball that has all eight parameter types.
		/// </summary>
		private int f_perfectBallCount;			// パーフェクト回答の数

		/// <summary>
		/// Per touch, the hole the pick first landed on. A dragged finger keeps working only that
		/// ball. The entry goes back to UNSET when the touch goes idle.
		/// </summary>
		private int[] f_pickTouchNumbers = new int[SystemWork.TOUCH_MAX];		// 握ったボール
		/// <summary>
		/// Index of the order matched in _Finish; _Present completes and centres that order. UNSET
		/// means no match.
		/// </summary>
		private int f_presentOrderIndex = ConstParams.UNSET;	// 提供中の注文インデックス
		/// <summary>
		/// False while CheckAchievements is running; _FadeOut waits for it to become true, or for a
		/// time limit, before exiting.
		/// </summary>
		private bool f_achievementReported;			// アチーブメント送信完了フラグ

		/// <summary>
		/// Effect id per hole for the bad-item warning, or UNSET. This allows one warning per hole
		/// at a time. OnUpdate releases the slot once the effect manager no longer returns that
		/// effect.
		/// </summary>
		private int[] f_badItemEffectIDs = new int[HOLE_MAX];	// バッドエフェクトID
		/// <summary>
		/// Lets _OrderConfirm move the balloon only once per confirm view.
		/// </summary>
		private bool f_balloonMoved;	// バルーン移動済みフラグ
		
		/// <summary>
		/// Id of the start telop effect, polled until it stops playing.
		/// </summary>
		private int f_effectID;			// エフェクトID
		/// <summary>
		/// Set by the LoadBGM coroutine; _Start holds at phase time 0 until it is true.
		/// </summary>
		private bool f_bgmLoaded;		// BGMロード完了フラグ

		/// <summary>
		/// Rebuilt every frame in OnUpdate: the number of balls currently in the topping state.
		/// </summary>
		private int f_toppingBallCount;			// 準備完了のボール数
		/// <summary>
		/// One topping mask per topping ball: sauce adds 4096, mayonnaise 256, bonito 16, seaweed
		/// 1. For example, sauce plus seaweed gives 4097. The array is sorted once all six are
		/// present.
		/// </summary>
		private int[] f_tempToppings = new int[TRAY_PUT_MAX];		// 準備完了ボールのトッピング情報
		/// <summary>
		/// Maps each tray slot to the index of the ball sitting in it, or UNSET; rebuilt each frame
		/// and read through GetTrayBallIndex.
		/// </summary>
		private int[] f_tempTrayNumbers = new int[TRAY_PUT_MAX];	// 準備完了ボールのインデックス情報
		/// <summary>
		/// Marks which tray slots are taken; GetEmptyTrayNo picks the lowest free one.
		/// </summary>
		private bool[] f_tempTrayPuts = new bool[TRAY_PUT_MAX];		// 準備完了ボールのセット場所

		/// <summary>
		/// Small pool of cook-finish effects. PlayCookBallEffect reuses the first idle entry, and
		/// if all six are playing no effect is shown.
		/// </summary>
		private CookBallEffect[] f_cookBallEffects = new CookBallEffect[HOLE_COUNT];		// ボール焼き上がりエフェクト

		//-------------------------------------------------------------------------
		//|  メソッド
		//-------------------------------------------------------------------------

		// 生成時
		public override void OnAwake()
		{
			base.OnAwake();

			// 画像生成
			for (int i = 0; i < f_menuSprites.Length; ++i) {
				f_menuSprites[i] = AddMenuSprite("MenuSprite","menuSprite");
			}
			
			// 画像生成
			for (int i = 0; i < f_sprites.Length; ++i) {
				f_sprites[i] = AddSprite("Sprite","sprite");
			}
			
			// 画像設定
			f_sprites[1].SetImage("plane_sprite");
			// The plane is scaled to half the menu camera rect and kept hidden until a phase needs
			// the screen dimmed.
			f_sprites[1].SetScale((Work.menuCamera.rect.width*0.5f),(Work.menuCamera.rect.height*0.5f),1.0f);
			f_sprites[1].SetColor(Utility.ToColor(0,0,0));
			f_sprites[1].SetVisible(false);

			// Pitch goes back to 1.0 because UpdateTime raises it to 1.2 when 30 seconds remain.
			soundPlayer.SetBgmPitch(SoundPlayer.BgmChannel.Play1,1.0f);
			
			// アナリティクス設定
			if (Work.gameMode == ConstParams.GameMode.Shop) {
				// Each mode sends a different label: Shop sends guest type and level, TimeAttack
				// sends the time-limit name, and other modes send "none".
				Work.googleAnalyticsManager.analytics.TrackEvent(ConstParams.GameModeNames[(int)Work.gameMode],Work.guestType.ToString(),ConstParams.LevelNames[(int)Work.gameLevel],0);
			} else if (Work.gameMode == ConstParams.GameMode.TimeAttack){
				Work.googleAnalyticsManager.analytics.TrackEvent(ConstParams.GameModeNames[(int)Work.gameMode],ConstParams.TimeLimitNames[(int)Work.timeMode],string.Empty,0);
			} else {
				Work.googleAnalyticsManager.analytics.TrackEvent(ConstParams.GameModeNames[(int)Work.gameMode],"none",string.Empty,0);
			}
		}
		public override void OnStart()
		{
			base.OnStart();

				// 待機画像ロード
			pdb.LoadMenu(MenuImageNames,"MenuPrefabs/play/");
			pdb.LoadImage(SpriteImageNames,"SpritePrefabs/image/play/assets/");
			pdb.LoadImage("telop_made","SpritePrefabs/image/play/assets/");
			pdb.LoadImage("eff_cook_made","SpritePrefabs/image/play/assets/");
			
			// ポーズ中に呼び出すチュートリアルはあらかじめロードしておく
			if (!Work.tutorialManager.IsViewed(TutorialManager.Type.Shop) ||
			    !Work.tutorialManager.IsViewed(TutorialManager.Type.Recipe) ||
			    !Work.tutorialManager.IsViewed(TutorialManager.Type.Topping) ||
			    !Work.tutorialManager.IsViewed(TutorialManager.Type.OrderMiss) ||
			    !Work.tutorialManager.IsViewed(TutorialManager.Type.TimeAttack) ||
			    !Work.tutorialManager.IsViewed(TutorialManager.Type.Endless)) {
				// The dialog menu is loaded up front while any tutorial is still unviewed, because
				// tutorials can be triggered in the middle of play.
				pdb.LoadMenu("menu_dialog_01","MenuPrefabs/common/");
			}
			
			// The menu starts with every area disabled; later phases enable only the areas they
			// need.
			f_gameMenu = AddTask("GameMenu","gameMenu") as GameMenu;
			f_gameMenu.Disable(GameMenu.AreaType.Num);
		}
		
		// 毎回呼ばれる更新処理
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			// 無限モード以外はタイムアップチェック
			if (GetPhase() == (int)Phase.Game || GetPhase() == (int)Phase.OrderConfirm) {
				// The time-up check runs before dispatch, so the current handler does not run on
				// the frame time reaches 0. Endless is excluded because UpdateTime never counts it
				// down.
				if ((Work.gameMode != ConstParams.GameMode.Endless) && (f_nowTime <= 0)) {
					if (GetPhase() == (int)Phase.OrderConfirm) {
						// If the order view was open, the balloon is reparented to the root and
						// parked above the screen, then handed back to the guest parent, the same
						// steps _OrderConfirm uses when closing.
						f_orderBalloon.SetParent(null);
						f_orderBalloon.SetPosition(0.0f,(Work.menuCamera.rect.height*2),OrderBalloon.LAYER_ORDER);
						f_orderBalloon.SetParent(f_gameMenu.GetGuestParentObject());
					}
					// Cleared here; _Timeup sets it back to true only in TimeAttack.
					f_stageCleared = false;
					SetPhase((int)Phase.Timeup);
					return;
				}
			}
			
			// Runs the handler for the current phase. Pause input and the per-frame ball counts
			// are handled after the switch.
			switch((Phase)GetPhase()) {
				case Phase.FadeIn:
					_FadeIn();
					break;
				case Phase.GuestCome:
					_GuestCome();
					break;
				case Phase.GuestBalloonMessage:
					_GuestBalloonMessage();
					break;
				case Phase.GuestBalloonOrder:
					_GuestBalloonOrder();
					break;
				case Phase.OrderButtonOpen:
					_OrderButtonOpen();
					break;
				case Phase.OrderButtonSelect:
					_OrderButtonSelect();
					break;
				case Phase.OrderButtonClose:
					_OrderButtonClose();
					break;
				case Phase.StartOpen:
					_StartOpen();
					break;
				case Phase.CountDown:
					_CountDown();
					break;
				case Phase.StartTelop:
					_StartTelop();
					break;
				case Phase.Start:
					_Start();
					break;
				case Phase.Game:
					_Game();
					break;
				case Phase.Scroll:
					_Scroll();
					break;
				case Phase.Finish:
					_Finish();
					break;
				case Phase.Announce:
					_Announce();
					break;
				case Phase.OrderConfirm:
					_OrderConfirm();
					break;
				case Phase.Present:
					_Present();
					break;
				case Phase.PresentWait:
					_PresentWait();
					break;
				case Phase.Timeup:
					_Timeup();
					break;
				case Phase.GuestComment:
					_GuestComment();
					break;
				case Phase.GuestLeave:
					_GuestLeave();
					break;
				case Phase.Pause:
					_Pause();
					break;
				case Phase.ConnectAchievementRequest:
					_ConnectAchievementRequest();
					break;
				case Phase.ConnectAchievementReport:
					_ConnectAchievementReport();
					break;
				case Phase.FadeOut:
					_FadeOut();
					break;
				case Phase.TutorialConfirmDialog:
					_TutorialConfirmDialog();
					break;
				case Phase.Tutorial:
					_Tutorial();
					break;
			}
			
			// メンューポーズボタンチェック
			if ((GetPhase() >= (int)Phase.GuestCome) && (GetPhase() < (int)Phase.Game) && f_gameMenu.IsMenuDecide()) {
				// Only the phases before Game poll the pause button here; _Game handles Pause
				// itself. The phase is read after dispatch, so a handler that just changed phase
				// is judged by its new phase.
				switch(f_gameMenu.GetSelectedMenuItem()) {
					case GameMenu.MenuItem.Pause:
						f_gameMenu.Disable(GameMenu.AreaType.Num);
						SetPhase((int)Phase.Pause);
						return;
				}
			}
			
			// ゲーム終了タイミングの毎フレーム処理
			if (GetPhase() == (int)Phase.Game ||
			    GetPhase() == (int)Phase.Scroll ||
			    GetPhase() == (int)Phase.Finish ||
			    GetPhase() == (int)Phase.Present ||
			    GetPhase() == (int)Phase.Timeup ||
			    GetPhase() == (int)Phase.OrderConfirm) {
				// トッピング中のボール情報 生成用に初期化
				f_toppingBallCount = 0;
				// Topping and tray data are cleared and then refilled by the loop below, so they
				// describe only the balls as they stand this frame.
				f_tempToppings[0] = 0;
				f_tempToppings[1] = 0;
				f_tempToppings[2] = 0;
				f_tempToppings[3] = 0;
				f_tempToppings[4] = 0;
				f_tempToppings[5] = 0;
				f_tempTrayPuts[0] = false;
				f_tempTrayPuts[1] = false;
				f_tempTrayPuts[2] = false;
				f_tempTrayPuts[3] = false;
				f_tempTrayPuts[4] = false;
				f_tempTrayPuts[5] = false;
				f_tempTrayNumbers[0] = ConstParams.UNSET;
				f_tempTrayNumbers[1] = ConstParams.UNSET;
				f_tempTrayNumbers[2] = ConstParams.UNSET;
				f_tempTrayNumbers[3] = ConstParams.UNSET;
				f_tempTrayNumbers[4] = ConstParams.UNSET;
				f_tempTrayNumbers[5] = ConstParams.UNSET;
				bool cookingFlag = false;
					
				// Cook time stops during Finish only outside Shop, so TimeAttack and Endless balls
				// do not keep cooking while a serving is scored.
				bool makeTimeAdd = false;
				// The condition reduces to Shop, or any phase other than Finish.
				if ((Work.gameMode == ConstParams.GameMode.Shop) || ((Work.gameMode != ConstParams.GameMode.Shop) && (GetPhase() != (int)Phase.Finish))) {
					makeTimeAdd = true;
				}

				// グリドル上のボールカウント
				for (int i = 0; i < f_balls.Length; i++) {
					// 焦げ始めチェック
					if (GetPhase() == (int)Phase.Game && f_dusted == false) {
						// Only checked during the Game phase, and only until the flag is first
						// set.
						if (f_balls[i].IsFalling()) {
							f_dusted = true;
						}
					}
						
					// 生地出ししてからの時間カウント
					if (f_balls[i].IsMakeDough() || f_balls[i].IsMakeOctopus() || f_balls[i].IsMakePick()) {
						// Make time goes up by one per frame while a ball is in its dough, octopus
						// or pick step. Dividing it by FPS later gives seconds.
						if (makeTimeAdd) {
							int makeTime = f_balls[i].GetMakeTime() +1;
							f_balls[i].SetMakeTime(makeTime);
						}
						cookingFlag = true;
					}
						
					// 仕上げボールまでの情報をカウント
					if (f_balls[i].IsTopping()) {
						// Builds the mask for this ball at slot f_toppingBallCount. With six slots
						// this expects at most TRAY_PUT_MAX balls to be in the topping state at
						// once.
						f_tempToppings[f_toppingBallCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Sauce) > 0) ? 1 : 0) * 4096;
						f_tempToppings[f_toppingBallCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Mayonnaise) > 0) ? 1 : 0) * 256;
						f_tempToppings[f_toppingBallCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Driebonito) > 0) ? 1 : 0) * 16;
						f_tempToppings[f_toppingBallCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Seaweed) > 0) ? 1 : 0) * 1;
						f_toppingBallCount++;
					}
						
					// トレイボールのナンバー&開始ポジション保存
					if ((f_balls[i].IsTopping() || f_balls[i].IsMoveTray())) {
						// Tray slots are marked taken only for numbers 0..5, and the slot-to-ball
						// map is written for any tray number other than UNSET.
						int trayNo = f_balls[i].GetTrayNo();
						if (trayNo >= 0 && trayNo < TRAY_PUT_MAX) {
							f_tempTrayPuts[trayNo] = true;
						}
						if (f_balls[i].GetTrayNo() != ConstParams.UNSET) {
							f_tempTrayNumbers[f_balls[i].GetTrayNo()] = i;
						}
					}
						
					// バッドエフェクト後の処理
					if (i < HOLE_MAX) {
						// A warning slot is freed only after the effect manager stops returning
						// its effect, so another warning cannot start on that hole while one is
						// visible.
						if (f_badItemEffectIDs[i] != ConstParams.UNSET) {
							Effect effect = Work.effectManager.GetEffect(f_badItemEffectIDs[i]);
							if (effect ==  null) {
								f_badItemEffectIDs[i] = ConstParams.UNSET;
							}
						}
					}
				}
					
				// 焼けているならSE再生
				if (cookingFlag == true) {
					// The griddle sizzle plays on channel Play2 while any ball is cooking; when
					// none is, that channel is stopped with a 5.0 fade.
					if (!soundPlayer.IsSePlaying(SoundPlayer.SeChannel.Play2)) {
						soundPlayer.PlaySe("se_yaki",0.0f,false,SoundPlayer.SeChannel.Play2);
					}
				} else {
					soundPlayer.StopSe(SoundPlayer.SeChannel.Play2,5.0f);
				}
					
				// ゲーム中のトッピング数をガイドに反映
				if (GetPhase() == (int)Phase.Game) {
					// The tray guide is not updated while the central griddle is shown.
					if (f_gameMenu.GetAreaType() != GameMenu.AreaType.GriddleCenter) {
						f_gameMenu.SetTrayGuide(f_toppingBallCount);
					}
				}

				// 時間更新
				if (GetPhase() != (int)Phase.Finish && GetPhase() != (int)Phase.Present) {
					// The clock pauses during Finish and Present, so serving animations do not
					// cost time.
					UpdateTime();
				}

				// トッピング数が最大になったら並び替える
				if (f_toppingBallCount == TRAY_PUT_MAX) {
					// Sorting makes matching independent of tray position: masks {1, 4097, 0, 16,
					// 256, 4096} become {0, 1, 16, 256, 4096, 4097}, which IsDone compares element
					// by element with the order.
					Array.Sort(f_tempToppings);
				}
			}
		}

		// 破棄時
		public override void OnDestroy()
		{
			// Releases the images loaded for the scene; the shop-only sets are released only when
			// the mode is Shop.
			base.OnDestroy();
			
			// ロードした画像の開放
			pdb.UnloadMenu(MenuImageNames);
			// Ball and effect images are released here even though they are loaded later, in
			// _FadeIn.
			pdb.UnloadImage(SpriteImageNames);
			pdb.UnloadMenu("icon_timeup");
			pdb.UnloadImage(EffectImageNames);
			pdb.UnloadImage(BallImageNames);

			pdb.UnloadImage("menu_item_griddle");
			pdb.UnloadImage("item_t_eel");
			pdb.UnloadImage("item_t_driedbonito_anim");
			pdb.UnloadImage("item_t_driedbonito_topping");

			if (Work.gameMode == ConstParams.GameMode.Shop) {
				pdb.UnloadMenu(ShopModeImageNames);
				pdb.UnloadImage(AnnounceImageNames);

				// モードに応じて、NPC画像もアンロード
				string id = string.Format ("{0:D3}",GuestDataManager.GetID(Work.guestType, Work.gameLevel));
				// The guest id is formatted as three digits, so id 7 becomes "007".
				pdb.UnloadImage("gimmick_guest_" + id);	// NPC画像
				pdb.UnloadImage("guest_comment_" + id);	// NPC吹き出し画像
				
				// キャラクターの持ち物をアンロード
				pdb.UnloadImage("gimmick_guest_010_hand");
				pdb.UnloadImage("gimmick_guest_101_hand");
			} else {
				pdb.UnloadImage("icon_ScoreAttack_countdown");
			}
			
			// ゲームBGMを開放
			SystemWork.soundPlayer.RemoveAudioClipByName("bgm_gameplay1");
			
			// アナリティクス用に読み込んだ画像開放
			pdb.UnloadImage("telop_made");
			pdb.UnloadImage("eff_cook_made");
				
			pdb.UnloadMenu("menu_dialog_01");
			// Pitch is reset so the next scene's BGM does not keep the 1.2 time-pressure pitch.
			soundPlayer.SetBgmPitch(SoundPlayer.BgmChannel.Play1,1.0f);

			// チュートリアル終了
			Work.tutorialManager.Reset();
		}
		
		// フェード開始
		private void _FadeIn()
		{
			// Phase time 0 does all the setup. Later frames wait until the wipe has finished and
			// nothing is loading before creating balls and choosing the next phase.
			if (GetPhaseTime() == 0) {
				// エフェクト破棄
				Work.effectManager.StopEffect(-1);
				
				// 変数初期化
				Reset();
				
				// 表示オン
				Show();
				
				// メニューオフ
				f_gameMenu.Disable(GameMenu.AreaType.Num);
				
				// BGM
				StartCoroutine("LoadBGM");
				
				// TimeAttack and Endless skip the guest and orders: the griddle is centred
				// directly and the menu parts are hidden until _Start opens them.
				if ((Work.gameMode == ConstParams.GameMode.TimeAttack) || (Work.gameMode == ConstParams.GameMode.Endless)) {
					
					// タイムアタック/無限モードの場合のみ必要な画像ロード
					pdb.LoadImage("icon_ScoreAttack_countdown","MenuPrefabs/play/");
										
					// アイテムを直接並べる
					f_gameMenu.SetArea(GameMenu.AreaType.GriddleCenter);
					f_gameMenu.HideMenuPart();

					// 背景暗くする
					f_sprites[1].SetVisible((Work.gameMode == ConstParams.GameMode.TimeAttack));
					// 153 out of 255 leaves the plane about 60% opaque. Only TimeAttack makes it
					// visible at this point.
					f_sprites[1].SetAlpha(153.0f);

					// The limit comes from the chosen time mode rather than from guest data.
					f_timeMax = ConstParams.LimitTimes[(int)Work.timeMode];
				} else {
					// お店モードで必要な画像ロード
					if (f_guest != null) {
						f_guest.Hide();
					}
					// Shop images load asynchronously. The else-if branch below waits on
					// pdb.IsLoading before moving on.
					pdb.LoadMenuAsync(ShopModeImageNames,"MenuPrefabs/play/");
					pdb.LoadImageAsync(AnnounceImageNames, "SpritePrefabs/image/play/assets/");

					// お店モードの場合は、NPC吹き出し画像をロードする
					string id = string.Format ("{0:D3}",GuestDataManager.GetID(Work.guestType, Work.gameLevel));
					pdb.LoadImage("guest_comment_" + id,"SpritePrefabs/image/gimmick/assets/");

					f_gameMenu.Reset();
					
					// Guest id is level plus three per guest type. For example, guest type 2 at
					// level 1 gives 7.
					f_guestID = (int)Work.gameLevel + ((int)Work.guestType*3);

					// Shop takes its limit from the guest and level data.
					f_timeMax = GuestDataManager.GetLimitTime(Work.guestType,Work.gameLevel);
					
					// キャラクターが持っている道具
					if (Work.guestType == Guest.Type.LittleGirl) {
						pdb.LoadImage("gimmick_guest_010_hand","SpritePrefabs/image/gimmick/assets/");
					} else if (Work.guestType == Guest.Type.Cororo) {
						pdb.LoadImage("gimmick_guest_101_hand","SpritePrefabs/image/gimmick/assets/");
					}	
				}
				// 制限時間
				f_gameMenu.SetTime(f_timeMax);
				// Reset set f_nowTime to 0, so it must be refilled here, after the mode has chosen
				// f_timeMax.
				f_nowTime = f_timeMax;
				
				// フェードインさせる
				Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
				
				// エフェクト画像読み込み
				pdb.LoadImageAsync(EffectImageNames,"SpritePrefabs/image/play/assets/");
			} else if ( Work.wipe.IsPlaying() == false && pdb.IsLoading() == false ) {
				// Ball images are loaded only once; whether "item_dough" exists is used to tell if
				// they are already present on a retry.
				if (!pdb.ExistsImage("item_dough")) {
					// 残りの画像いろいろロード
					pdb.LoadImage(BallImageNames,"SpritePrefabs/image/play/assets/");
					// Only Shop with guest Bakabon on Hard loads the eel topping; every other case
					// loads the bonito images.
					if ((Work.gameMode == ConstParams.GameMode.Shop) && (Work.guestType == Guest.Type.Bakabon) && (Work.gameLevel == ConstParams.GameLevel.Hard)) {
						pdb.LoadImage("item_t_eel","SpritePrefabs/image/play/assets/");
					} else {
						pdb.LoadImage("item_t_driedbonito_anim","SpritePrefabs/image/play/assets/");
						pdb.LoadImage("item_t_driedbonito_topping","SpritePrefabs/image/play/assets/");
					}
				}
				
				// Creates only the first half of the balls (12 of 24) here; _Start fills in the
				// rest.
				for(int i = 0;i < f_balls.Length/2;i++) {
					if (f_balls[i] == null) {
						f_balls[i] = AddTask("Ball","ball_" + i) as Ball;
						f_balls[i].SetIndex(i);
					}
				}
				
				// TimeAttack goes to CountDown, Shop to GuestCome and Endless to StartTelop. The
				// mode's tutorial plays first if it has not been viewed, then continues to the
				// same phase.
				if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
					if (!Work.tutorialManager.IsViewed(TutorialManager.Type.TimeAttack)) {
						PlayTutorial(TutorialManager.Type.TimeAttack,Phase.CountDown);
					} else {
						SetPhase((int)Phase.CountDown);
					}
				} else if (Work.gameMode == ConstParams.GameMode.Shop) {
					SetPhase((int)Phase.GuestCome);
				} else if (Work.gameMode == ConstParams.GameMode.Endless) {
					if (!Work.tutorialManager.IsViewed(TutorialManager.Type.Endless)) {
						PlayTutorial(TutorialManager.Type.Endless,Phase.StartTelop);
					} else {
						SetPhase((int)Phase.StartTelop);
					}
				}
			}
		}
		
		// BGM読み込み処理(DLC対策)
		IEnumerator LoadBGM()
		{
			// If the clip is missing, the flag is cleared and the coroutine yields once before
			// loading it, so _Start waits at least one frame.
			if (!soundPlayer.HasAudioClip("bgm_gameplay1")) {
				f_bgmLoaded = false;
				yield return 0.1f;
				
				SystemWork.soundPlayer.AddAudioClip( ResourceLoader.LoadAudioClip("bgm_gameplay1","SoundPrefabs/") );
			}
			
			// Set in both cases, so an already registered clip lets _Start go ahead at once.
			f_bgmLoaded = true;
			
			yield return 0;
		}
		
		// ゲストカモン
		private void _GuestCome()
		{
			if (GetPhaseTime() == 0) {
				// The guest task is created on first entry only; a retry from the pause menu
				// reuses it.
				if (f_guest == null) {
					// 画像を追加で読み込む
					pdb.LoadImage("gimmick_guest_" + string.Format ("{0:D3}",GuestDataManager.GetID(Work.guestType, Work.gameLevel)),"SpritePrefabs/image/gimmick/assets/");
				
					f_guest = AddTask("Guest","guest") as Guest;
					f_guest.SetParent(f_gameMenu.GetGuestParentObject());
				}
				// An idle guest is sent in and the phase waits for IsWaiting; otherwise the
				// walk-in is skipped and the message opens at once.
				if (f_guest.IsIdle()) {
					f_guest.Come(f_guestID);
				} else {
					SetPhase((int)Phase.GuestBalloonMessage);
				}
				f_gameMenu.EnablePause();
			} else if (f_guest.IsWaiting()) {
				// Balloon and announce tasks are created together on the first visit, so later
				// phases can use both once either exists.
				if (f_orderBalloon == null && f_announce == null) {
					f_orderBalloon = AddTask("OrderBalloon","orderBalloon") as OrderBalloon;
					f_announce = AddTask("Announce","announce") as Announce;
					f_orderBalloon.SetParent(f_gameMenu.GetGuestParentObject());
				}
				SetPhase((int)Phase.GuestBalloonMessage);
			}
		}
		
		private void _GuestBalloonMessage()
		{
			if (GetPhaseTime() == 0) {
				f_orderBalloon.SetTextType(Work.guestType,OrderBalloon.TextType.Order);
				f_orderBalloon.Open(OrderBalloon.Type.Message);
			} else if (f_orderBalloon.IsActivate()) {
				// Moves on after 3 seconds plus 5 frames (FPS*3+5 frames), or at once if any touch
				// is not idle.
				if ((GetPhaseTime() >= SystemWork.FPS*3+5) || (touchPointer.GetTouchStatus() != TouchStatus.Idle)) {
					SetPhase((int)Phase.GuestBalloonOrder);
				}
			}
		}
		
		private void _GuestBalloonOrder()
		{
			if (GetPhaseTime() == 0) {
				// The order balloon is filled with the current guest's topping orders before it
				// reopens.
				f_orderBalloon.SetOrderInfo(GuestDataManager.GetToppingInfos(Work.guestType));
				f_orderBalloon.ReOpen(OrderBalloon.Type.Ball);
			} else if (f_orderBalloon.IsActivate()) {
				SetPhase((int)Phase.OrderButtonOpen);
			}
		}
		
		// 注文の書かれたパネル表示
		private void _OrderButtonOpen()
		{
			// The Start button opens exactly FPS frames into the phase. The return stops that
			// frame from also reaching the selection check.
			if (GetPhaseTime() == SystemWork.FPS) {
				f_gameMenu.SetBalloonButtonType(GameMenu.BalloonType.Start);
				f_gameMenu.OpenBalloonButton();
				f_gameMenu.Disable(GameMenu.AreaType.Guest);
				f_gameMenu.EnablePause();
				soundPlayer.PlaySeOneShot("se_octopus");
				return;
			} else if (f_gameMenu.IsMenuSelect()) {
				f_gameMenu.Disable(GameMenu.AreaType.Num);
				f_gameMenu.EnablePause();
				
				// Selection only counts after the button has opened. A tutorial waits a further 15
				// frames before starting.
				if (GetPhaseTime() > SystemWork.FPS) {
					if (!Work.tutorialManager.IsViewed(TutorialManager.Type.Shop)) {
						if (GetPhaseTime() > SystemWork.FPS + 15) {
							PlayTutorial(TutorialManager.Type.Shop,Phase.OrderButtonSelect);
						}
					} else {
						SetPhase((int)Phase.OrderButtonSelect);
					}
				}
			}
		}
		
		// 注文展開時
		private void _OrderButtonSelect()
		{
			if (GetPhaseTime() == 0) {
				f_gameMenu.Enable(GameMenu.AreaType.Guest);
			}
		
			// Only the balloon button moves on from here; other menu decisions are ignored.
			if (f_gameMenu.IsMenuDecide()) {
				switch (f_gameMenu.GetSelectedMenuItem()) {
					case GameMenu.MenuItem.Balloon:
						SetPhase((int)Phase.OrderButtonClose);
						break;
				}
			}
		}
		
		// 注文ボタン縮む
		private void _OrderButtonClose()
		{
			// At phase time 0 the button closes. The next phase starts once the menu reports the
			// close animation finished.
			if (GetPhaseTime() == 0) {
				f_gameMenu.Disable(GameMenu.AreaType.Num);
				f_gameMenu.CloseBalloonButton();
				f_gameMenu.EnablePause();
				return;
			} else if (f_gameMenu.IsMenuSelect()) {
				SetPhase((int)Phase.StartOpen);
			}
		}
		
		// グリドルを真ん中に戻す
		private void _StartOpen()
		{
			if (GetPhaseTime() == 0) {
				f_gameMenu.Move(GameMenu.AreaType.GriddleCenter);
				return;
			} else if(f_gameMenu.IsMenuSelect()) {
				// Shop and Endless both go to the start telop; only TimeAttack gets the 3-2-1
				// countdown.
				if ( Work.gameMode == ConstParams.GameMode.Shop )
				{
					SetPhase((int)Phase.StartTelop);
				}
				else if ( Work.gameMode == ConstParams.GameMode.TimeAttack )
				{
					SetPhase((int)Phase.CountDown);
				}
				else 
				{
					SetPhase((int)Phase.StartTelop);
				}
			}
		}
		
		// カウントダウン
		private void _CountDown()
		{
			// Countdown timeline in frames: "3" appears at FPS, "2" is swapped in at FPS*2-1 and
			// animated at FPS*2, "1" appears at FPS*3, and at FPS*4 the digits hide, the plane
			// fades and the start telop plays.
			if (GetPhaseTime() == SystemWork.FPS) {
				f_sprites[1].SetPosition(0.0f,0.0f,ConstParams.LAYER_GAME_TELOP + 1.0f);

			    f_sprites[0].SetImage("icon_ScoreAttack_countdown");
				f_sprites[0].SetImageFromSpriteName("countdown_3");
				f_sprites[0].SetPosition(0.0f,0.0f,ConstParams.LAYER_GAME_TELOP);
				f_sprites[0].SetVisible(true);
				f_sprites[0].SetScale(1.0f,1.0f,1.0f);
				f_sprites[0].SetAlpha(255.0f);
				// Scale and alpha are animated over FPS-1 frames so they end one frame before the
				// next digit resets them.
				f_sprites[0].MoveScale(0.5f,0.5f,1.0f,SystemWork.FPS-1,MoveMode.Add);
				f_sprites[0].MoveAlpha(128.0f,SystemWork.FPS-1,MoveMode.Add);

				soundPlayer.PlaySe("se_count3",0.0f,false,SoundPlayer.SeChannel.Unset);
			} else if (GetPhaseTime() == SystemWork.FPS*2-1) {
				// The running animations are cancelled and the image swapped one frame before the
				// next digit's animation starts at FPS*2.
				f_sprites[0].CancelMoveScale();
				f_sprites[0].CancelMoveAlpha();
				f_sprites[0].SetImageFromSpriteName("countdown_2");
				f_sprites[0].SetScale(1.0f,1.0f,1.0f);
				f_sprites[0].SetAlpha(255.0f);
			} else if (GetPhaseTime() == SystemWork.FPS*2) {
				f_sprites[0].MoveScale(0.5f,0.5f,1.0f,SystemWork.FPS-1,MoveMode.Add);
				f_sprites[0].MoveAlpha(128.0f,SystemWork.FPS-1,MoveMode.Add);
				soundPlayer.PlaySe("se_count2",0.0f,false,SoundPlayer.SeChannel.Unset);
			} else if (GetPhaseTime() == SystemWork.FPS*3) {
				f_sprites[0].CancelMoveScale();
				f_sprites[0].CancelMoveAlpha();
				f_sprites[0].SetImageFromSpriteName("countdown_1");
				f_sprites[0].SetScale(1.0f,1.0f,1.0f);
				f_sprites[0].SetAlpha(255.0f);
				f_sprites[0].MoveScale(0.5f,0.5f,1.0f,SystemWork.FPS,MoveMode.Add);
				f_sprites[0].MoveAlpha(128.0f,SystemWork.FPS,MoveMode.Add);
				soundPlayer.PlaySe("se_count1",0.0f,false,SoundPlayer.SeChannel.Unset);
			} else if (GetPhaseTime() == SystemWork.FPS*4) {
				// The plane fades to alpha 0 over FPS frames while the start telop plays on top.
				f_sprites[0].SetVisible(false);
				f_sprites[1].MoveAlpha(0.0f,SystemWork.FPS,MoveMode.Sub);
				
				soundPlayer.PlaySe("se_whistle",0.0f,false,SoundPlayer.SeChannel.Unset);

				// ゲームスタートロゴ
				pdb.LoadMenu("icon_gamestart","MenuPrefabs/play/");
				// The effect id is kept so the next branch can wait for the telop to finish.
				f_effectID = Work.effectManager.PlayEffect(Effect.Type.StartTelop,0.0f,0.0f,ConstParams.LAYER_GAME_EFFECT,null);
			} else if (GetPhaseTime() > SystemWork.FPS*4 && (Work.effectManager.IsPlaying(f_effectID) == false)) {
				// ゲームスタートロゴを開放
				pdb.UnloadMenu("icon_gamestart");
				// The plane is hidden once the telop ends, because its fade has finished by then.
				f_sprites[1].SetVisible(false);
				SetPhase((int)Phase.Start);
			}
		}
		
		// ゲームスタートロゴ
		private void _StartTelop()
		{
			if (GetPhaseTime() == 0) {
				if (Work.gameMode == ConstParams.GameMode.Shop) {
					// On the first Shop play the Recipe tutorial runs and returns to StartTelop.
					// That re-enters at phase time 0, now with the tutorial viewed, and shows the
					// telop.
					if (!Work.tutorialManager.IsViewed(TutorialManager.Type.Recipe)) {
						PlayTutorial(TutorialManager.Type.Recipe,Phase.StartTelop);
						return;
					}
				}
				
				// ゲームスタートロゴ
				pdb.LoadMenu("icon_gamestart","MenuPrefabs/play/");
				f_effectID = Work.effectManager.PlayEffect(Effect.Type.StartTelop,0.0f,0.0f,ConstParams.LAYER_GAME_EFFECT,null);
				soundPlayer.PlaySe("se_whistle",0.0f,false,SoundPlayer.SeChannel.Unset);
			} else if (Work.effectManager.IsPlaying(f_effectID) == false) {
				// ゲームスタートロゴを開放
				pdb.UnloadMenu("icon_gamestart");
				// Cleared so a stale id is not polled later.
				f_effectID = ConstParams.UNSET;
				SetPhase((int)Phase.Start);
			}
		}
		
		// ゲーム開始
		private void _Start()
		{	
			// Until the BGM is loaded, phase time is pushed back to 0 every frame, so the
			// phase-time-0 setup runs on the first frame after loading finishes.
			if (f_bgmLoaded == true) {
				if (GetPhaseTime() == 0) {
					// Fills the ball slots _FadeIn left empty, bringing the total to BALL_MAX.
					for(int i = 0;i < f_balls.Length;i++) {
						if (f_balls[i] == null) {
							f_balls[i] = AddTask("Ball","ball_" + i) as Ball;
							f_balls[i].SetIndex(i);
						}
					}
					 soundPlayer.PlayBgm("bgm_gameplay1",0.0f,true,SoundPlayer.BgmChannel.Play1);
				} else if (GetPhaseTime() == 1) {
					// The menu parts open one frame after the BGM starts; the phase then waits for
					// that opening to finish.
					f_gameMenu.OpenMenuPart();
				} else if (f_gameMenu.IsMenuSelect()) {
					// The griddle image is loaded once; retries find it already present.
					if (!pdb.ExistsImage("menu_item_griddle")) {
						pdb.LoadImage("menu_item_griddle","SpritePrefabs/image/play/assets/");
					}
					
						// HaveItems are created once and start idle with no item, so touches do
						// nothing until an item button is pressed.
						for(int i = 0;i < f_haveItems.Length;i++) {
							if (f_haveItems[i] == null) {
								f_haveItems[i] = AddTask("HaveItem","haveItem") as HaveItem;
								f_haveItems[i].Idle();
								f_haveItems[i].SetItemType(ConstParams.ItemType.None);
							}
						}
					SetPhase((int)Phase.Game);
				}
			} else {
				// Holding phase time at 0 makes the whole phase wait for f_bgmLoaded.
				SetPhaseTime(0);
			}
		}

		// ゲーム中
		private void _Game()
		{
			if (GetPhaseTime() == 0) {
				// Re-enables whichever area is shown, because every phase before this one disables
				// the menu.
				f_gameMenu.Enable(f_gameMenu.GetAreaType());
			}
		
			if (f_gameMenu.IsMenuDecide()) {
				switch (f_gameMenu.GetSelectedMenuItem()) {
					// アイテムボタン(押すものを持っている状態に)
					case GameMenu.MenuItem.Item:
							// The selected item is copied to every HaveItem, so each touch uses
							// the same tool.
							ConstParams.ItemType itemType = f_gameMenu.GetSelectedItemType(GameMenu.ItemAreaType.Num);
							
							f_gameMenu.SetItemType(itemType);
							
							// HaveItemの持っているアイテムを変更
							for(int i = 0;i < f_haveItems.Length;i++) {
								f_haveItems[i].SetItemType(itemType);
							}
						break;
					// メニューボタン
					case GameMenu.MenuItem.Pause:
						// ポーズへ
						f_gameMenu.Disable(GameMenu.AreaType.Num);
						SetPhase((int)Phase.Pause);
						break;
						// 提供ボタン
					case GameMenu.MenuItem.Done:
						// Shop always goes to Finish, where the order is matched. The other modes
						// need IsDone first: every topping ball fully topped in TimeAttack, or any
						// topping ball in Endless.
						if (IsDone() || (Work.gameMode == ConstParams.GameMode.Shop)) {
							// 終了処理へ
							SetPhase((int)Phase.Finish);
						}
						break;
						// 移動ボタン
					case GameMenu.MenuItem.ArrowUp:
					case GameMenu.MenuItem.ArrowDown:
					case GameMenu.MenuItem.ArrowLeft:
					case GameMenu.MenuItem.ArrowRight:
						// The scroll direction is the menu item minus ArrowUp, so
						// ArrowUp..ArrowRight must stay in the same order as GameMenu.Direction.
						f_gameMenu.Disable(GameMenu.AreaType.Num);
						// 移動へ
						f_gameMenu.Move((GameMenu.Direction)((int)f_gameMenu.GetSelectedMenuItem() - (int)GameMenu.MenuItem.ArrowUp));
						SetPhase((int)Phase.Scroll);
						break;
						// お店モードの吹き出し
					case GameMenu.MenuItem.Balloon:
						Debug.Log("Balloon");
						break;
						// 注文ボタン
					case GameMenu.MenuItem.Order:
						f_gameMenu.Disable(GameMenu.AreaType.Num);
						SetPhase((int)Phase.OrderConfirm);
						break;
						// ゴミ箱
					case GameMenu.MenuItem.Trash:
						// Every ball in the topping state falls off the tray. Even tray slots
						// throw with 50 and odd slots with -50.
						for (int i = 0; i < f_balls.Length; i++) {
							if (f_balls[i].IsTopping()) {
								int trayNo = f_balls[i].GetTrayNo();
								f_balls[i].Fall(15.0f,(trayNo%2)==0 ? 50 : -50,20.0f);
							}
						}
						break;
				}
				// 押すアイテムのエフェクト(全画面、エリアがアイテムエリアの場合)
			} else if (f_gameMenu.GetSelectedItemType(GameMenu.ItemAreaType.Num) != ConstParams.ItemType.None && !f_gameMenu.IsButtonTouched() ){
				// Per-touch handling, reached only when an item is held and no menu button is
				// being touched.
				for(int i = 0;i < SystemWork.TOUCH_MAX;i++) {
					if (touchPointer.GetTouchStatus(i) != TouchStatus.Idle) {
						// エリアタイプに応じて器具代入
						if (f_haveItems[i].IsIdle()) {
							// A HaveItem picks up the touch on its first frame and takes the
							// selected item.
							f_haveItems[i].Touch(i);
							f_haveItems[i].SetItemType(f_gameMenu.GetSelectedItemType(GameMenu.ItemAreaType.Num));
						}

						// Holes are checked against the area on screen. Balls are looked up by
						// hole number, and the result of UpdateItemUse tells the HaveItem whether
						// it is over something it can work on.
						if (f_gameMenu.GetItemAreaType() == GameMenu.ItemAreaType.Griddle) {
							GameMenu.AreaType areaType = f_gameMenu.GetAreaType();
							
							// アイテムエリア上にいてもHitHoleColliderは反応するので、コンフリクトしないように処理を分けた
							int hitHoleNumber = f_gameMenu.HitHoleCollider(i);
							// A hole counts only if it belongs to the visible area. For example,
							// GriddleCenter accepts holes 6..11; any other hit goes to the
							// bad-item branch below.
							if ((areaType == GameMenu.AreaType.GriddleLeft && hitHoleNumber >= 0 && hitHoleNumber < HOLE_COUNT) ||
							    (areaType == GameMenu.AreaType.GriddleCenter && hitHoleNumber >= HOLE_COUNT && hitHoleNumber < HOLE_COUNT*2) ||
							    (areaType == GameMenu.AreaType.GriddleRight && hitHoleNumber >= HOLE_COUNT*2)) {
								// グリドル上のアイテムは全部このタイミングで処理を行う
							    int ballIndex = GetGriddleBallIndex(hitHoleNumber);
							    // UpdateItemUse applies the tool to the ball in that hole, or to
							    // an idle ball if the hole is empty.
							    bool areaHit = UpdateItemUse(f_haveItems[i].GetItemType(),hitHoleNumber,i,ballIndex);
							
							    // エフェクト中の浮いたボールには落下エフェクトを与える
							    f_haveItems[i].SetAreaHit(areaHit);
							} else if (hitHoleNumber != ConstParams.UNSET) {
								// A hole from another area always gets the bad-item warning,
								// unless one is already showing on it.
								bool skip = true;
								
								// 穴にタッチしてバッドアイテムじゃない場合
								if (skip && f_badItemEffectIDs[hitHoleNumber] == ConstParams.UNSET) {
									soundPlayer.PlaySeOneShot("se_bad");
									// The last argument is -1 for holes 9 and up and 1 otherwise.
									f_badItemEffectIDs[hitHoleNumber] = Work.effectManager.PlayEffect(Effect.Type.BadItem,0.0f,0.0f,-50.0f,f_gameMenu.GetHoleObject(hitHoleNumber),(hitHoleNumber >= 9) ? -1 : 1);
								}
							}
						} else if (f_gameMenu.GetItemAreaType() == GameMenu.ItemAreaType.Topping) {
							// トレイ上のボールをVECプロパティ(TempTray)に変化させ、Use処理はないので反応しなかったらメニューの当たり判定を取らない
							// 画面全体を青海苔エフェクト範囲に
							int hitTrayNumber = f_gameMenu.HitTrayCollider(i);
							// areaHit stays false when no tray slot was touched, which lets
							// seaweed fall back to sprinkling over the whole screen.
							bool areaHit = false;
							if (hitTrayNumber != ConstParams.UNSET) {
								
								int ballIndex = GetTrayBallIndex(hitTrayNumber);
								
								areaHit = UpdateItemUse(f_haveItems[i].GetItemType(),hitTrayNumber,i,ballIndex);
								// エフェクト中の浮いたボールには落下エフェクトを与える
								f_haveItems[i].SetAreaHit(areaHit);
							}
							
							// Seaweed that misses every tray ball sprinkles over the whole screen,
							// but only where no seaweed effect is already under the touch.
							if (areaHit == false && (f_haveItems[i].GetItemType() == ConstParams.ItemType.Seaweed)) {
								Vector3 touch = touchPointer.GetTouchPosition(i);
								bool areaSeaweedHit = Work.effectManager.HitEffect(Effect.Type.Seaweed,touch);
								
								// この後に出るエフェクトのTrayNumberは無視される
								if (areaSeaweedHit == false) {
									bool noEffect = false;
									
									if (noEffect == false) {
										// 水のSEを再生
										if ((f_seaweedSECounter++ % 15) == 0) {
											// The sound plays when the counter is 0, 15, 30 and so
											// on, so a continuous sprinkle does not retrigger it
											// every frame.
											soundPlayer.PlaySeOneShot("se_sprinkle");
										}
										
										// 画面全体にトッピングするエフェクト再生
										Work.effectManager.PlayEffect(Effect.Type.Seaweed,touch.x,touch.y,-50.0f,f_gameMenu.GetTrayParentObject());
									}
								}
							}
						}
					} else {
						// A released touch frees its pick lock and drops its HaveItem back to
						// idle.
						f_pickTouchNumbers[i] = ConstParams.UNSET;
						if (f_haveItems[i].IsTouching()) {
							f_haveItems[i].Idle();
						}
					}
				}
			} else if (f_gameMenu.GetItemAreaType() == GameMenu.ItemAreaType.Topping) {
				// トレイ専用のタップエフェクト
				for (int i = 0; i < SystemWork.TOUCH_MAX; i++) {
					// With no item held on the topping area, touches still reach tray balls
					// through the None case, which only lifts them.
					if (touchPointer.GetTouchStatus(i) != TouchStatus.Idle) {
						// トレイ上のボールをVECプロパティ(TempTray)に変化させ、Use処理はないので反応しなかったらメニューの当たり判定を取らない
						// 画面全体を青海苔エフェクト範囲に
						int hitTrayNumber = f_gameMenu.HitTrayCollider(i);
						if (hitTrayNumber != ConstParams.UNSET) {
							int ballIndex = GetTrayBallIndex(hitTrayNumber);
							
							// Uses ItemType.None, which never raises a bad-item warning.
							UpdateItemUse(ConstParams.ItemType.None,hitTrayNumber,i,ballIndex);
						}
					}
				}
			}
		}
		
		// 移動中
		private void _Scroll()
		{
			// Items are dropped while the view scrolls, so a touch that began before the scroll
			// cannot act on the new area.
			if (GetPhaseTime() == 0) {
				f_gameMenu.Disable(GameMenu.AreaType.Num);
				
				for(int i = 0;i < f_haveItems.Length;i++) {
					f_haveItems[i].Idle();
				}
			}
			
			if (f_gameMenu.IsMenuSelect()) {
				// After a serving, the tray is reset once the scroll back has finished.
				if (GetLastPhase() == (int)Phase.Present) {
					f_gameMenu.ResetTrayPosition();
				}
				
				// HaveItemの持っているアイテムを変更
				for(int i = 0;i < f_haveItems.Length;i++) {
					f_haveItems[i].SetItemType(f_gameMenu.GetSelectedItemType(GameMenu.ItemAreaType.Num));
				}

				// On Shop's first arrival at the topping area, the Topping tutorial plays before
				// play resumes.
				if ((Work.gameMode == ConstParams.GameMode.Shop) && (f_gameMenu.GetAreaType() == GameMenu.AreaType.Topping) && (!Work.tutorialManager.IsViewed(TutorialManager.Type.Topping))) {
					PlayTutorial(TutorialManager.Type.Topping,Phase.Game);
				} else {
					SetPhase((int)Phase.Game);
				}
			}
		}
		
		// 時間操作終了
		private void _Finish()
		{
			// TimeAttack and Endless score at once on each Done. Their timeline runs: phase time 0
			// score and telop, 20 move tray, 30 scroll back and empty tray, then back to Game once
			// the menu settles.
			if (Work.gameMode == ConstParams.GameMode.TimeAttack || Work.gameMode == ConstParams.GameMode.Endless) {
				if (GetPhaseTime() == 0) {
					// Scoring happens before the balls are idled at frame 30, while they are still
					// in the topping state.
					AddScore();
					
					// HaveItemの持っているアイテムを変更
					for(int i = 0;i < f_haveItems.Length;i++) {
						f_haveItems[i].Idle();
					}

					// メニューオフ
					f_gameMenu.Disable(GameMenu.AreaType.Num);

					// 小テロップ
					if (f_cookTelop == null) {
						f_cookTelop = AddTask("CookTelopEffect","cookTelopEffect") as CookTelopEffect;
					}
					// Random.Range with integers excludes the upper bound, so any telop type below
					// Num can be chosen.
					f_cookTelop.Play((CookTelopEffect.Type)UnityEngine.Random.Range(0, (int)CookTelopEffect.Type.Num),0.0f,0.0f,ConstParams.LAYER_GAME_EFFECT,null);
					Work.effectManager.StopEffect(Effect.Type.Seaweed);
				
					soundPlayer.PlaySeOneShot("se_clear");
				} else if (GetPhaseTime() == 20) {
					// f_cookTelop is reused between servings and created only if missing.
					f_gameMenu.MoveTray();
				} else if (GetPhaseTime() == 30) {
					f_gameMenu.SetTrayGuide(0);

					// ポジション戻す
					f_gameMenu.Move(GameMenu.Direction.Up);

					// Topping balls go idle, which frees them for GetIdleBallIndex and clears the
					// tray on the next rebuild.
					for(int i = 0;i < f_balls.Length;i++) {
						if (f_balls[i].IsTopping()) {
							f_balls[i].Idle();
						}
					}
				} else if (GetPhaseTime() > 30 && (f_gameMenu.IsMenuSelect())) {
					// The tray returns to its start, and HaveItems take the area's item again,
					// before play resumes.
					f_gameMenu.ResetTrayPosition();
					// HaveItemの持っているアイテムを変更
					for(int i = 0;i < f_haveItems.Length;i++) {
						f_haveItems[i].SetItemType(f_gameMenu.GetSelectedItemType(GameMenu.ItemAreaType.Num));
					}
					SetPhase((int)Phase.Game);
				}
			} else {
				// Shop matches the tray against the open orders at phase time 0 and then goes
				// straight on to Announce, Game or Present.
				if (GetPhaseTime() == 0) {
					f_gameMenu.Disable(GameMenu.AreaType.Num);
					
					// HaveItemの持っているアイテムを変更
					for(int i = 0;i < f_haveItems.Length;i++) {
						f_haveItems[i].Idle();
					}

					// Cleared first, so anything other than a full six-ball match counts as a
					// miss.
					f_presentOrderIndex = ConstParams.UNSET;

					// トッピング完了が最大数と等しいなら
					// トッピング状態を照合
					if (f_toppingBallCount == TRAY_PUT_MAX) {
						// Masks are rebuilt here from the balls rather than read from
						// f_tempToppings, with the same encoding and sort as OnUpdate.
						int toppingCount = 0;
						int[] toppingInfo = new int[6];

						for (int i = 0; i < f_balls.Length; i++) {
							if (f_balls[i].IsTopping()) {
								toppingInfo[toppingCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Sauce) > 0) ? 1 : 0) * 4096;
								toppingInfo[toppingCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Mayonnaise) > 0) ? 1 : 0) * 256;
								toppingInfo[toppingCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Driebonito) > 0) ? 1 : 0) * 16;
								toppingInfo[toppingCount] += ((f_balls[i].GetParamCount(ConstParams.ItemType.Seaweed) > 0) ? 1 : 0) * 1;
								toppingCount++;
							}
						}
						// After sorting, tray position no longer matters, so the orders' topping
						// lists are compared slot by slot.
						Array.Sort(toppingInfo);
						
						// 未完成の注文から
						int orderMax = f_orderBalloon.GetOrderMax();
						// Only orders still in the Activate state can match. The first order whose
						// six entries all match wins.
						for (int i = 0; i < orderMax; i++) {
							if (f_orderBalloon.GetOrderStatus(i) == OrderBalloon.OrderStatus.Activate) {
								int equalTypeCount = 0;
								for (int j = 0; j < TRAY_PUT_MAX; j++) {
									if (toppingInfo[j] == f_orderBalloon.GetOrderTopping(i,j)) {
										equalTypeCount++;
									}
								}
								// The matched order becomes CompleteRequest. _Present counts only
								// Completed orders, so this one is not yet counted there.
								if (equalTypeCount == TRAY_PUT_MAX) {
									f_presentOrderIndex = i;
									f_orderBalloon.SetOrderStatus(i,OrderBalloon.OrderStatus.CompleteRequest);
									break;
								}
							}
						}
					}
					
					// 注文と合わなかった
					if (f_presentOrderIndex == ConstParams.UNSET) {
						// On a mismatch the stage continues: an effect, a sound and the announce
						// panel, and seaweed effects are cleared.
						Work.effectManager.PlayEffect(Effect.Type.BallEXP,0.0f,0.0f,ConstParams.LAYER_GAME_EFFECT,null);
						soundPlayer.PlaySe("se_bad",0.0f,false,SoundPlayer.SeChannel.Unset);
						Work.effectManager.StopEffect(Effect.Type.Seaweed);
						
						f_announce.Open(Announce.Type.OrderMiss);

						// The first miss goes through Announce for the OrderMiss tutorial; later
						// misses return to Game at once.
						if (!Work.tutorialManager.IsViewed(TutorialManager.Type.OrderMiss)) {
							SetPhase((int)Phase.Announce);
						} else {
							SetPhase((int)Phase.Game);
						}
					} else {
						// 提供へ
						f_stageCleared = true;
						// Any successful serving marks the stage as cleared.
						SetPhase((int)Phase.Present);
					}
				}
			}
		}

		// 連絡ミスの解説
		private void _Announce()
		{
			// Waits for the announce panel to close before playing the OrderMiss tutorial, then
			// returns to Game.
			if (f_announce.IsClosed()) {
			    PlayTutorial(TutorialManager.Type.OrderMiss,Phase.Game);
			}
		}
		
		// 注文確認
		private void _OrderConfirm()
		{
			if (GetPhaseTime() == 0) {
				f_gameMenu.Disable(GameMenu.AreaType.Num);
				f_gameMenu.ConfirmOrder();
				// The balloon is moved one level up in the hierarchy, to the guest parent's
				// parent, so it can be placed for the confirm view.
				f_orderBalloon.SetParent(f_gameMenu.GetGuestParentObject().transform.parent.gameObject);
				f_balloonMoved = false;
			}
			
			if (f_gameMenu.IsOrderConfirm()) {
				// The move happens once, on the first frame the confirm view reports open.
				if (f_balloonMoved == false) {
					f_balloonMoved = true;
					f_orderBalloon.SetPosition(0.0f,-Work.menuCamera.rect.height*2.0f,OrderBalloon.LAYER_ORDER-15.0f);
				}
				// Only touch 0 on its Began frame is read here.
				if (touchPointer.GetTouchStatus(0) == TouchStatus.Began) {
					// 見開き中の吹き出しゾーンタッチ
					if (touchPointer.GetTouchPosition(0).y <= 150.0f) {
						// A tap at y of 150 or less closes the order view and puts the balloon
						// back above the screen under the guest parent.
						soundPlayer.PlaySe("se_bad",0.0f,false,SoundPlayer.SeChannel.Unset);
						
						f_gameMenu.CloseOrder();
						f_orderBalloon.SetParent(null);
						f_orderBalloon.SetPosition(0.0f,(Work.menuCamera.rect.height*2),OrderBalloon.LAYER_ORDER);
						f_orderBalloon.SetParent(f_gameMenu.GetGuestParentObject());
					}
				}
			} else if (f_gameMenu.IsMenuSelect()) {
				// Play resumes after the close animation, once the menu reports done.
				SetPhase((int)Phase.Game);
			}
		}
		
		// 提供
		private void _Present()
		{
			if (GetPhaseTime() == 0) {
				// 注文と合った場合のみ得点加算
				AddScore();
				
				// Shop counts servings in bonusScores[4]. In TimeAttack and Endless, AddScore adds
				// topping points to that slot instead.
				if (Work.gameMode == ConstParams.GameMode.Shop) {
					// Timeline: phase time 0 score and telop, 20 move tray, 30 decide between
					// continuing and finishing, and after 30 complete the last order once the menu
					// settles.
					Work.bonusScores[4]++;
				}

				Work.effectManager.StopEffect(Effect.Type.Seaweed);

				// コンプリートしているか
				int orderMax = f_orderBalloon.GetOrderMax();
				int orderCount = 0;
				// The order being served is in CompleteRequest, not Completed, so it is the last
				// one when orderMax equals orderCount+1. For example, with 3 orders of which 2 are
				// done, this serving finishes the stage.
				for (int i = 0; i < orderMax; i++) {
					if (f_orderBalloon.GetOrderStatus(i) == OrderBalloon.OrderStatus.Completed) {
						orderCount++;
					}
				}
				
				// 小テロップ
				if (f_cookTelop == null) {
					f_cookTelop = AddTask("CookTelopEffect","cookTelopEffect") as CookTelopEffect;
				}
				// The last serving adds the remaining-time bonus and always plays CookTelop1;
				// other servings pick a random telop.
				if (orderMax != orderCount+1) {
					f_cookTelop.Play((CookTelopEffect.Type)UnityEngine.Random.Range(0, (int)CookTelopEffect.Type.Num),0.0f,0.0f,ConstParams.LAYER_GAME_EFFECT,null);
				} else {
					// ステージボーナス生成
					AddStageBonus();
					f_cookTelop.Play(CookTelopEffect.Type.CookTelop1,0.0f,0.0f,ConstParams.LAYER_GAME_EFFECT,null);
				}
				soundPlayer.PlaySeOneShot("se_clear");
			} else if (GetPhaseTime() == 20) {
				f_gameMenu.MoveTray();
			} else if (GetPhaseTime() == 30) {
				f_gameMenu.SetTrayGuide(0);

				// コンプリートしているか
				int orderMax = f_orderBalloon.GetOrderMax();
				int orderCount = 0;
				for (int i = 0; i < orderMax; i++) {
					if (f_orderBalloon.GetOrderStatus(i) == OrderBalloon.OrderStatus.Completed) {
						orderCount++;
					}
				}
				// 調理を続ける
				if (orderMax != orderCount + 1) {
					f_orderBalloon.CompleteOrder(f_presentOrderIndex,false);
					
					// ポジション戻す
					f_gameMenu.Move(GameMenu.Direction.Up);
					SetPhase((int)Phase.Scroll);
				// 調理完了
				} else {
					// On the last order the view moves to the guest over FPS frames, the balloon
					// centres the served order and the BGM fades out.
					f_gameMenu.Move(GameMenu.AreaType.Guest,SystemWork.FPS);
					f_orderBalloon.SetCenter(f_presentOrderIndex);
					soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1,2.0f);
				}
				// Runs in both branches: served balls leave the topping state.
				for(int i = 0;i < f_balls.Length;i++) {
					if (f_balls[i].IsTopping()) {
						f_balls[i].Idle();
					}
				}
			} else if (GetPhaseTime() > 30 && (f_gameMenu.IsMenuSelect())) {
				// 提供済みにする
				f_orderBalloon.CompleteOrder(f_presentOrderIndex);
				// Reached only after the last order, because the other branch at frame 30 has
				// already left for Scroll.
				f_gameMenu.ResetTrayPosition();
				SetPhase((int)Phase.PresentWait);
			}
		}

		// 全て完成
		private void _PresentWait()
		{
			// FinishGame runs half a second in (FPS/2 frames), both after a final serving and
			// after a Shop time-up.
			if (GetPhaseTime() == SystemWork.FPS/2) {
				// コンプリート
				FinishGame();
			}
			
			// タッチしてたら客のコメントフェーズ
			if (f_gameMenu.IsMenuSelect() && (GetPhaseTime() >= SystemWork.FPS)) {
				// Touches only count after one full second, so the results are saved before the
				// guest comments.
				SetPhase((int)Phase.GuestComment);
			}
		}

		// 時間切れ
		private void _Timeup()
		{
			if (GetPhaseTime() == 0) {
				// The icon is loaded here and released in OnDestroy.
				pdb.LoadMenu("icon_timeup","MenuPrefabs/play/");

				// Read by later scenes; Reset clears it.
				Work.gameTimeup = true;

				f_gameMenu.Disable(GameMenu.AreaType.Num);

				soundPlayer.PlaySeOneShot("se_whistle");
				soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1,1.0f);

				// メニューを下げる
				f_gameMenu.CloseMenuPart();

				for(int i = 0;i < f_haveItems.Length;i++) {
					f_haveItems[i].Idle();
				}
				
				f_menuSprites[0].SetMenu("icon_timeup");
				f_menuSprites[0].SetPosition(0.0f,0.0f,ConstParams.LAYER_GAME_TELOP);
				f_menuSprites[0].SetScale(0.0f,0.0f,1.0f);
				// The icon grows from 0 to 403x181 over 15 frames with OutBack easing while it
				// fades in over 5 frames.
				f_menuSprites[0].MoveScale(403.0f,181.0f,1.0f,15,MoveMode.OutBack);
				f_menuSprites[0].SetAlpha(0.0f);
				f_menuSprites[0].MoveAlpha(255.0f,5,MoveMode.Sub);
				f_sprites[1].SetVisible(true);
				f_sprites[1].SetPosition(0.0f,0.0f,ConstParams.LAYER_GAME_TELOP+0.01f);
				f_sprites[1].SetAlpha(0.0f);
				// The dimming plane fades to 153 over 20 frames behind the icon.
				f_sprites[1].MoveAlpha(153.0f,20,MoveMode.Sub);

				// タイムアップ
				if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
					// A TimeAttack time-up counts as cleared. f_nowTime is 0 here, so the guard in
					// AddStageBonus adds no time bonus.
					f_stageCleared = true;
					AddStageBonus();
				} else {
					f_stageCleared = false;
				}
				
				// TimeAttack saves its results now; Shop does so later, in _PresentWait.
				if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
					// ステージ終了
					FinishGame();
				}
			} else if (GetPhaseTime() == SystemWork.FPS*3) {
				// At 3 seconds the icon shrinks and fades over 5 frames.
				f_menuSprites[0].MoveScale(0.0f,0.0f,1.0f,5,MoveMode.Sub);
				f_menuSprites[0].MoveAlpha(0.0f,5,MoveMode.Sub);
				
			} else if (GetPhaseTime() == SystemWork.FPS*4) {
				// At 4 seconds TimeAttack fades out. Shop turns to the guest and goes through
				// PresentWait to the guest comment, with f_stageCleared false.
				if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
					SetPhase((int)Phase.FadeOut);
				} else {
					f_gameMenu.Move(GameMenu.AreaType.Guest,SystemWork.FPS);
					f_sprites[1].MoveAlpha(0.0f,SystemWork.FPS,MoveMode.Sub);
					SetPhase((int)Phase.PresentWait);
				}
			}
		}

		// 客のゲーム終了コメント表示
		private void _GuestComment()
		{
			if (GetPhaseTime() == 0) {
				// The menu and pause button are hidden and the order balloon closes before the
				// comment reopens it.
				f_gameMenu.HideMenuPart();
				f_gameMenu.HidePauseButton();
				f_orderBalloon.Close();
			} else if (GetPhaseTime() == SystemWork.FPS) {
				if (f_stageCleared == true) {
					// Same rank rule as FinishGame, computed again here to pick the guest's
					// reaction.
					int score = Work.gameTechnicleScore + Work.gameBonusScore;
					int rank = 0;

					// Rank is one more than the highest threshold index the score reaches. For
					// example, with thresholds 1000, 4000 and 8000, a score of 5000 gives rank 2.
					for(int i = 0;i < 3;i++) {
						int rankScore = GuestDataManager.GetRankScore(Work.guestType,Work.gameLevel,i);
						if (score >= rankScore) {
							rank = i+1;
						}
					}

					// Rank 3 and up give the very-good reaction, rank 2 the good one, and lower
					// ranks the normal one.
					if (rank >= 3) {
						f_guest.SetEmotionType(Guest.EmotionType.Good);
						f_orderBalloon.SetTextType(Work.guestType,OrderBalloon.TextType.ResultVeryGood);
					} else if (rank == 2) {
						// At rank 2, Gourmet shows a Normal face instead of Good.
						f_guest.SetEmotionType((Work.guestType == Guest.Type.Gourmet) ? Guest.EmotionType.Normal : Guest.EmotionType.Good);
						f_orderBalloon.SetTextType(Work.guestType,OrderBalloon.TextType.ResultGood);
					} else {
						f_guest.SetEmotionType(Guest.EmotionType.ResultNormal);
						f_orderBalloon.SetTextType(Work.guestType,OrderBalloon.TextType.ResultNormal);
					}
					soundPlayer.PlaySeOneShot("jingle_good");
				} else {
					f_guest.SetEmotionType(Guest.EmotionType.Bad);
					f_orderBalloon.SetTextType(Work.guestType,OrderBalloon.TextType.ResultBad);
					soundPlayer.PlaySeOneShot("jingle_angry");
				}
				
				f_orderBalloon.Open(OrderBalloon.Type.Message);
				
				// Every ball is removed once the comment starts; all slots were created in _Start
				// by this point.
				for (int i = 0; i < f_balls.Length; i++) {
					f_balls[i].Kill();
				}
			} else if (GetPhaseTime() > SystemWork.FPS && f_orderBalloon.IsActivate()) {
				// クリアボタン表示
				if (!f_gameMenu.IsVisibleBalloonButton()) {
					// The button opens once, on the first frame the balloon is active.
					f_gameMenu.SetBalloonButtonType((f_stageCleared ? GameMenu.BalloonType.End : GameMenu.BalloonType.Sorry) );	// a failed stage shows the "sorry" button
					f_gameMenu.OpenBalloonButton();
				}
				// 立ち去る
				if (f_gameMenu.IsMenuDecide()) {
					// On confirm, the button and balloon close and the guest walks out.
					f_gameMenu.CloseBalloonButton();
					f_orderBalloon.Close();
					SetPhase((int)Phase.GuestLeave);
				}
			}
		}

		// 客がゲームコメントを言った後に立ち去る
		private void _GuestLeave()
		{
			if (GetPhaseTime() == 0) {
				// Once the guest is idle again it has left, and the scene fades out with
				// ExitCode.Result.
				f_guest.Out();
			} else if (f_guest.IsIdle()) {
				Work.effectManager.StopEffect(-1);
				// Every effect is stopped before the fade so none is left on screen.
				f_exitCode = ExitCode.Result;
				
				SetPhase((int)Phase.FadeOut);
			}
		}
		
		// ポ－ズ中
		private void _Pause()
		{
			// The first frame creates the pause menu; later frames poll it until it reports that
			// it exited.
			if (f_pauseMenu == null) {
				f_pauseMenu = AddTask("PauseMenu","pauseMenu") as PauseMenu;
				f_gameMenu.ResetMenuItem();
			} else if (f_pauseMenu.IsExited()) {
				switch((PauseMenu.ExitCode)f_pauseMenu.GetExitCode()) {
					case PauseMenu.ExitCode.Resume:
						// Resume re-enables the current area, because entering pause disabled
						// every area.
						f_gameMenu.Enable(f_gameMenu.GetAreaType());
						ReturnLastPhase();
						break;
					
					case PauseMenu.ExitCode.Menu:
						// Shop returns to guest selection and the other modes to the mode menu.
						Exit((Work.gameMode == ConstParams.GameMode.Shop) ? (int)ExitCode.Guest : (int)ExitCode.Menu);
						break;
					
					case PauseMenu.ExitCode.Retry:
						// Retry restarts at FadeIn, which calls Reset and reloads the stage.
						SetPhase((int)Phase.FadeIn);
						break;
				}
				
				// Dropped after any exit code, so the next pause creates a new menu.
				f_pauseMenu = null;	
			}
		}
		
		// アチーブメント連携 送信するデータをチェック
		private void _ConnectAchievementRequest()
		{
			if (GetPhaseTime() == 0) {
				// With no signed-in player, pending reports are discarded and the scene exits at
				// once.
				if (Work.gameServiceManager.IsPlayerActive() == false) {
					// サインインしていない場合は終了
					AchievementManager.ClearReportParams();
					Exit((int)f_exitCode);
					return;
				} else {
					// Phase time is set before the phase switch.
					SetPhaseTime(1);
					SetPhase((int)Phase.ConnectAchievementReport);
				}
			} else {
				// 現在の達成状況
				if (Work.gameServiceManager.IsSuccess()) {
					// Success and error both lead to the report phase.
					SetPhase((int)Phase.ConnectAchievementReport);
					return;
				} else if (Work.gameServiceManager.IsError()) {
					SetPhase((int)Phase.ConnectAchievementReport);
					return;
				}
			}
		}
	
		// アチーブメント連携 現在の状況取得
		private void _ConnectAchievementReport()
		{
			if (GetPhaseTime() == 0) {
				// Reports are sent one per pass: send at phase time 0, poll the result on later
				// frames, then go back to 0 for the next one.
				if (AchievementManager.GetReportCount() == 0) {
					// When the queue is empty for the second time, the leaderboard is sent and the
					// scene exits.
					if (f_achievementReported) {
						ReportLeaderboard();
						
						Exit((int)f_exitCode);
						return;
					} else {
						// まだアチーブメント送ってないならオールクリアチェック
						f_achievementReported = true;

						// 達成済みか確認
						int completeCount = 0;
						// Counts metadata entries with state 0 in list order. If the all-clear
						// entry itself is found in that state, the count goes back to 0 and the
						// loop stops.
						string lastAchievementID = AchievementManager.GetAchievementID(ConstParams.Achievement.AllClear);
						List<Prime31.GPGAchievementMetadata> achievements= Work.gameServiceManager.GetAchievement();
						if (achievements != null && achievements.Count > 0) {
							for (int i = 0; i < achievements.Count; ++i) {
								if (achievements[i].state == 0) {
									if (achievements[i].achievementId == lastAchievementID) {
										completeCount = 0;
										break;
									} else {
										completeCount++;
									}
								}
							}
							
							// A zero count, or no metadata at all, ends the sequence without
							// queuing the all-clear check.
							if (completeCount == 0) {
								// もう誰もオールクリアチェックしないようにアチーブメント達成済み扱い
								ReportLeaderboard();
								
								Exit((int)f_exitCode);
								return;
							} else {
								// チェック用データオプジェクトセット
								AchievementManager.AddReportParam(ConstParams.Achievement.AllClear,completeCount);
							}
						} else {
							// もう誰もオールクリアチェックしないようにアチーブメント達成済み扱い
							ReportLeaderboard();
							
							Exit((int)f_exitCode);
							return;
						}
					}
				}

				// The head of the queue is always the next one to send.
				AchievementManager.Param param = AchievementManager.GetReportParam(0);

				// アチーブメント報告する必要があるか
				bool reported = true;
				// A report is skipped when its parameter is null, or when the server's completed
				// steps already equal the value to send.
				if (param == null) {
					reported = false;

				} else {
					List<Prime31.GPGAchievementMetadata> achievements= Work.gameServiceManager.GetAchievement();
					if (achievements != null && achievements.Count > 0) {
						for (int i = 0; i < achievements.Count; ++i) {
							// Entries that are null are passed over.
							if (achievements[i] != null &&
							    achievements[i].achievementId == param.achievementID &&
							    achievements[i].completedSteps == param.currentValue) {
								reported = false;
								break;
							}
						}
					}
				}
				
				// アチーブメント報告
				if (!reported) {
					// A skipped entry is removed and the phase restarts at phase time 0 for the
					// next.
					SetPhaseTime(0);
					AchievementManager.RemoveReportParam(0);
					return;
				} else {
					// Incremental achievements send their target value as the total; others send
					// 1.
					Work.gameServiceManager.ReportAchievement(param.achievementID,param.incremental ? param.targetValue : 1,param.currentValue,true);
				}
			} else {
				// On success, the cached completedSteps is updated to the sent value so a later
				// pass skips it, and the head is removed.
				if (Work.gameServiceManager.IsSuccess()) {
					// もう一回フェーズが骨格してくるので、そのときは次のアチーブメントのステップから始められる
					SetPhaseTime(0);
					AchievementManager.Param param = AchievementManager.GetReportParam(0);
					List<Prime31.GPGAchievementMetadata> achievements= Work.gameServiceManager.GetAchievement();
					if (achievements != null && achievements.Count > 0) {
						for (int i = 0; i < achievements.Count; ++i) {
							if (achievements[i] != null && achievements[i].achievementId == param.achievementID) {
								achievements[i].completedSteps = param.currentValue;
								break;
							}
						}
					}
					AchievementManager.RemoveReportParam(0);
				} else if (Work.gameServiceManager.IsError()) {
					// On error the same head is retried from phase time 0.
					SetPhaseTime(0);
				}
			}
		}

		// モード終了
		private void _FadeOut()
		{
			if (GetPhaseTime() == 0) {
				// Balls are told to wait and every effect stops while the wipe closes.
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
				Work.effectManager.StopEffect(-1);
				
				for (int i = 0; i < f_balls.Length; i++) {
					if (f_balls[i] != null) {
						f_balls[i].Wait();
					}
				}
			} else if (Work.wipe.IsPlaying() == false) {
				// Exits once achievement reporting is done, or after FPS*60 frames (60 seconds)
				// from the start of the fade.
				if (f_achievementReported == true || GetPhaseTime() > SystemWork.FPS*60) {
					// アチーブメント連携Coroutineを途中で止められるように
					if (f_achievementReported != true) {
						// If reporting is still running at the time limit, the coroutine is
						// stopped so it cannot act after the exit.
						StopCoroutine("CheckAchievements");
					}

					// The leaderboard is sent and the balls exit before the scene exits.
					ReportLeaderboard();

					for (int i = 0; i < f_balls.Length; i++) {
						if (f_balls[i] != null) {
							f_balls[i].Exit();
						}
					}
					// 終了後のハンドリング先へ
					Exit((int)f_exitCode);
				}
			}
		}

		/// <summary>
		/// チュートリアルを見ても良いか聞くダイアログ
		/// </summary>
		private void _TutorialConfirmDialog()
		{
			// The first frame opens the dialog, disables the menu and stops the balloon from
			// scrolling; later frames wait for a choice and the close.
			if (f_confirmDialog == null) {
				f_confirmDialog = AddTask("YesNoDialog","yesNodialog") as YesNoDialog;
				f_confirmDialog.Open(YesNoDialog.Type.GameTutorial);
				
				f_gameMenu.Disable(GameMenu.AreaType.Num);
				
				if (f_orderBalloon != null) {
					f_orderBalloon.DisableScroll();
				}
			} else {
				// A decision first closes the dialog; the result is read once IsClosed reports the
				// close finished.
				if (f_confirmDialog.IsMenuDecided()) {
					f_confirmDialog.Close();
				} else if (f_confirmDialog.IsClosed()) {
					// Declining marks every tutorial of the current mode as viewed and saves, so
					// none of them asks again.
					if (f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.No) {
						if (Work.gameMode == ConstParams.GameMode.Shop) {
							Work.tutorialManager.SetView(TutorialManager.Type.Shop,true);
							Work.tutorialManager.SetView(TutorialManager.Type.Recipe,true);
							Work.tutorialManager.SetView(TutorialManager.Type.Topping,true);
							Work.tutorialManager.SetView(TutorialManager.Type.OrderMiss,true);
							if (f_orderBalloon != null) {
								f_orderBalloon.EnableScroll();
							}
						} else if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
							Work.tutorialManager.SetView(TutorialManager.Type.TimeAttack,true);
						} else if (Work.gameMode == ConstParams.GameMode.Endless) {
							Work.tutorialManager.SetView(TutorialManager.Type.Endless,true);
						}
						
						Work.tutorialManager.Save();
						SetPhase((int)f_nextPhase);
					} else {
						// チュートリアル用ダイアログをロードしておく
						pdb.LoadMenu("menu_dialog_01","MenuPrefabs/common/");
						SetPhase((int)Phase.Tutorial);
					}
					
					// The dialog is exited and the field cleared, so the next visit opens a new
					// one.
					f_confirmDialog.Exit();
					f_confirmDialog = null;
				}
			}
		}
		
		/// <summary>
		/// チュートリアル再生
		/// </summary>
		private void _Tutorial()
		{
			if (GetPhaseTime() == 0) {
				// The tutorial starts at phase time 0 and is polled until it stops playing.
				Work.tutorialManager.Play(f_tutorialType);
			} else {
				if (!Work.tutorialManager.IsPlaying()) {
					// It is marked viewed and saved only once it has finished playing.
					Work.tutorialManager.SetView(f_tutorialType,true);
					Work.tutorialManager.Save();
					
					if (f_orderBalloon != null) {
						f_orderBalloon.EnableScroll();
					}
					// Balloon scrolling is restored and f_nextPhase resumes the flow.
					SetPhase((int)f_nextPhase);
				}
			}
		}
		
		// 変数初期化
		private void Reset()
		{
			// Returns existing balls and items to idle and stops bad-item effects. Slots not yet
			// created are skipped, since FadeIn calls this before any balls exist.
			for (int i = 0; i < f_balls.Length; i++) {
				if (f_balls[i] != null) {
					f_balls[i].Idle();
				}
			}
			
			for (int i = 0; i < f_haveItems.Length; i++) {
				if (f_haveItems[i] != null) {
					f_haveItems[i].Idle();
					f_haveItems[i].SetItemType(ConstParams.ItemType.None);
				}
			}
			
			for (int i = 0; i < f_pickTouchNumbers.Length; i++) {
				f_pickTouchNumbers[i] = ConstParams.UNSET;
			}
			
			// Each running warning is stopped before its slot is cleared to UNSET.
			for (int i = 0; i < f_badItemEffectIDs.Length; i++) {
				if (f_badItemEffectIDs[i] != ConstParams.UNSET) {
					Work.effectManager.StopEffect(f_badItemEffectIDs[i]);
				}
				f_badItemEffectIDs[i] = ConstParams.UNSET;
			}

			if (f_orderBalloon != null) {
				f_orderBalloon.Close();
			}

			if (f_guest != null) {
				f_guest.Hide();
			}
			
			if (f_announce != null) {
				f_announce.Reset();
			}
			
			// Timer values go back to defaults here; _FadeIn sets the real limit right afterwards.
			f_guestID = 0;
			f_timeMax = TIME_MAX;
			f_nowTime = 0;
			// Filled from guest data even outside Shop, using whatever guest and level Work holds.
			f_angryTime = GuestDataManager.GetAngryTime(Work.guestType,Work.gameLevel);
			f_seaweedSECounter = 0;
			f_presentOrderIndex = ConstParams.UNSET;

			f_stageCleared = false;
			f_waiting = false;
			
			f_dusted = false;
			// -20 delays the first second: UpdateTime skips negative counts, so the clock first
			// drops 20 frames after play begins.
			f_nowTimeCount = -20;
			f_gameMenu.Reset();

			// リザルト用変数初期化
			Work.stageScoreUpdated = false;
			Work.stageRankUpdated = false;
			Work.gameTimeup = false;
			Work.gameTechnicleScore = 0;
			Work.gameBonusScore = 0;
			Work.ballMax = 0;
			Work.burnBallCount = 0;
			for (int i = 0; i < Work.bonusScores.Length; i++) {
				Work.bonusScores[i] = 0;
			}
			for (int i = 0; i < Work.ballCounts.Length; i++) {
				Work.ballCounts[i] = 0;
			}
			
			// OnUpdate overwrites these with 0 each frame during play, so UNSET lasts only until
			// then.
			for (int i = 0; i < TRAY_PUT_MAX; i++) {
				f_tempToppings[i] = ConstParams.UNSET;
			}

			// BGM
			soundPlayer.SetBgmPitch(SoundPlayer.BgmChannel.Play1,1.0f);
		}

		// グリドル上の指定ナンバーボールのインデックスを取得
		private int GetGriddleBallIndex(int holeNo)
		{
			// Linear search for the first non-idle ball on the hole; returns UNSET for an empty
			// hole. Every slot must already exist.
			for (int i = 0; i < f_balls.Length; i++) {
				if (!f_balls[i].IsIdle() && f_balls[i].GetHoleNo() == holeNo) {
					return i;
				}
			}

			return ConstParams.UNSET;
		}
		
		// 空きボールのインデックスを返す
		private int GetIdleBallIndex()
		{
			// Returns the first idle slot, or UNSET when all 24 are busy, in which case oil and
			// dough cannot start.
			for (int i = 0; i < f_balls.Length; i++) {
				if (f_balls[i].IsIdle()) {
					return i;
				}
			}
			
			return ConstParams.UNSET;
		}
		
		// セット可能なトレイの場所を返す
		public int GetEmptyTrayNo()
		{
			// Lowest free tray slot according to this frame's rebuild, or UNSET when all six are
			// taken. SetTempTrayInfo can mark a slot between rebuilds.
			for (int i = 0; i < TRAY_PUT_MAX; i++) {
				if (!f_tempTrayPuts[i]) {
					return i;
				}
			}
			
			return ConstParams.UNSET;
		}

		// ボールに選択中のアイテムを使用
		private bool UpdateItemUse(ConstParams.ItemType itemType,int holeNo,int touchNo,int ballIndex)
		{
			// areaHold is returned to the HaveItem and is true when the touch acted on a ball.
			// skip stays true when the tool had no valid use here, which raises the bad-item
			// warning at the end.
			bool areaHold = false;
			bool skip = true;
			switch (itemType) {
				// Oil on an empty hole takes an idle ball and starts it; an oiled ball keeps
				// taking oil only while its make time is under 5.
				case ConstParams.ItemType.Oil:
					// 油を使う
					if (ballIndex == ConstParams.UNSET) {
						// No free ball leaves skip true, so the hole shows a warning.
						ballIndex = GetIdleBallIndex();
						if (ballIndex != ConstParams.UNSET) {
							areaHold = true;
							skip = false;
							f_balls[ballIndex].SetHoleNo(holeNo);
							f_balls[ballIndex].SetParent(f_gameMenu.GetHoleObject(holeNo),holeNo,true);
							f_balls[ballIndex].MakeOil();
						}
					} else if (f_balls[ballIndex].IsMakeOil()) {
						skip = false;
						// After 5 frames the touch still counts as valid but stops holding.
						if (f_balls[ballIndex].GetMakeTime() < 5) {
							areaHold = true;
							f_balls[ballIndex].UpdateOil(touchNo);
						}
					}
					break;
				
				case ConstParams.ItemType.Dough:
					// 生地を入れる
					if (ballIndex == ConstParams.UNSET) {
						// Outside TimeAttack, dough on an empty hole oils and fills a new ball in
						// one step; TimeAttack needs oil first.
						if (Work.gameMode != ConstParams.GameMode.TimeAttack) {
							ballIndex = GetIdleBallIndex();
							if (ballIndex != ConstParams.UNSET) {
								areaHold = true;
								skip = false;
								f_balls[ballIndex].SetHoleNo(holeNo);
								f_balls[ballIndex].SetParent(f_gameMenu.GetHoleObject(holeNo),holeNo,true);
								// MakeOil runs before MakeDough so the ball goes through the oil
								// state.
								f_balls[ballIndex].MakeOil();
								f_balls[ballIndex].MakeDough();
							}
						}
					} else if (f_balls[ballIndex].IsMakeOil() && f_balls[ballIndex].GetMakeTime() >= 0) {
						// An oiled ball with a make time of 0 or more moves on to dough.
						areaHold = true;
						skip = false;
						f_balls[ballIndex].MakeDough();
					} else if (f_balls[ballIndex].IsMakeDough()) {
						skip = false;
						// A ball still pouring keeps the hold; after that the touch is valid but
						// no longer holds.
						if (f_balls[ballIndex].IsDoughPouring()) {
							areaHold = true;
						}
					}
					break;
				
				case ConstParams.ItemType.Driebonito:
					// トッピングをする
					skip = false;
					// Topping tools never warn: skip is cleared before the ball is checked.
					if (ballIndex != ConstParams.UNSET && f_balls[ballIndex].IsTopping()) {
						// Each topping is drawn once per ball; later touches only lift it.
						if (f_balls[ballIndex].GetParamCount(ConstParams.ItemType.Driebonito) <= 0) {
							areaHold = true;
							f_balls[ballIndex].DrawDriebonito();
						}
						
						// Lifting runs whether or not the topping was just added.
						f_balls[ballIndex].UpdateLift(touchNo);
					}
					break;
				
				case ConstParams.ItemType.Octopus:
					// たこを入れる
					if (ballIndex != ConstParams.UNSET) {
						// Octopus goes only into a ball holding dough; a ball that already has one
						// counts as valid without holding.
						if (f_balls[ballIndex].IsMakeDough()) {
							areaHold = true;
							skip = false;
							f_balls[ballIndex].MakeOctopus();
						} else if (f_balls[ballIndex].IsMakeOctopus()) {
							skip = false;
						}
					}
					break;
				
				case ConstParams.ItemType.Pick:
					// 焼き道具をクリックして半分にする
					if (ballIndex != ConstParams.UNSET) {
						if (f_balls[ballIndex].IsMakeOctopus()) {
							// The pick acts only once the ball allows its next step.
							if (f_balls[ballIndex].CanNextMake()) {
								skip = false;
								// 一度押されているのに、押されていない方のたこ焼き上に焼き道具があったら、
								// そのたこ焼きの上の焼き道具を使う
								if (f_pickTouchNumbers[touchNo] == ConstParams.UNSET) {
									// The first hole a touch hits with the pick becomes its lock,
									// and other holes are ignored until the touch is released.
									f_pickTouchNumbers[touchNo] = holeNo;
								}
								
								// Only the locked hole is rolled.
								if (f_pickTouchNumbers[touchNo] == holeNo) {
									areaHold = true;
									f_balls[ballIndex].UpdateRoll(touchNo);
								}
							}
						} else if (f_balls[ballIndex].IsMakePick()) {
							skip = false;
							// A ball at the Best level moves to the tray on a touch's Began frame
							// only.
							if (f_balls[ballIndex].GetLevel() == Ball.Level.Best) {
								// Checking Began stops a held touch from sending ball after ball
								// to the tray.
								if (touchPointer.GetTouchStatus(touchNo) == TouchStatus.Began) {
									areaHold = true;
									// 空いているトレイの場所
									int trayNo = GetEmptyTrayNo();
									// A full tray makes the ball jump instead of moving.
									if (trayNo == ConstParams.UNSET) {
										f_balls[ballIndex].Jump();
									} else {
										// Make time in whole seconds picks the effect: 0 rare, 1
										// normal, 2 perfect, 3-5 normal, 6-10 scorch, 11 and up
										// burn. For example, 2.5*FPS frames gives 2, Perfect.
										int makeTime = f_balls[ballIndex].GetMakeTime()/SystemWork.FPS;
										GameObject griddleHole = f_gameMenu.GetHoleObject(holeNo);
										// 焼き時間に応じた焼き上がりエフェクト
										if (makeTime < 1) {
											// TimeAttack refuses balls under 2 seconds: skip is
											// set back, so they stay on the griddle with a
											// warning.
											if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
												// タイムアタックでは生焼けのたこ焼きはトッピングできない
												skip = true;
												areaHold = false;
											} else {
												PlayCookBallEffect(CookBallEffect.Type.CookBallRare,0.0f,0.0f,-100.0f,griddleHole);
											}
										} else if (makeTime < 2) {
											if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
												// タイムアタックでは生焼けのたこ焼きはトッピングできない
												skip = true;
												areaHold = false;
											} else {
												PlayCookBallEffect(CookBallEffect.Type.CookBallNormal,0.0f,0.0f,-100.0f,griddleHole);
											}
										} else if (makeTime < 3) {
											// The 2-second band is the only perfect one, matching
											// the top AddScore bonus band.
											PlayCookBallEffect(CookBallEffect.Type.CookBallPerfect,0.0f,0.0f,-100.0f,griddleHole);
										} else if (makeTime < 6) {
											PlayCookBallEffect(CookBallEffect.Type.CookBallNormal,0.0f,0.0f,-100.0f,griddleHole);
										} else if (makeTime < 11) {
											PlayCookBallEffect(CookBallEffect.Type.CookBallScorch,0.0f,0.0f,-100.0f,griddleHole);
										} else {
											PlayCookBallEffect(CookBallEffect.Type.CookBallBurn,0.0f,0.0f,-100.0f,griddleHole);
										}
										
										// The ball moves only when it was accepted; a rejected
										// TimeAttack ball stays put.
										if (skip == false) {
											f_balls[ballIndex].MoveTray(trayNo,true,GetTrayObject(trayNo));
										}
										// Leaves the switch at once after a tray move, skipping
										// the branches below.
										break;
									}
								}
							} else {
								// Below Best the pick uses the same touch lock, and rolling
								// happens only at the StillMore and ThisSide levels.
								if (f_pickTouchNumbers[touchNo] == ConstParams.UNSET) {
									f_pickTouchNumbers[touchNo] = holeNo;
								}
								if (f_pickTouchNumbers[touchNo] == holeNo) {
									areaHold = true;
									skip = false;
									// At other levels the touch still holds and counts as valid,
									// but nothing rolls.
									if (f_balls[ballIndex].GetLevel() == Ball.Level.StillMore || 
									    f_balls[ballIndex].GetLevel() == Ball.Level.ThisSide) {
										f_balls[ballIndex].UpdateRoll(touchNo);
									}
								}
							}
						} else if (f_balls[ballIndex].IsMoveTray() || f_balls[ballIndex].IsJumping()) {
							// A ball in flight to the tray or jumping counts as valid, so no
							// warning appears.
							skip = false;
						}
					}
					break;
				// 以下トッピング
				
				case ConstParams.ItemType.Sauce:
					// Sauce, mayonnaise and seaweed follow the bonito pattern: add once, then
					// lift, with no warning.
					skip = false;
					if (ballIndex != ConstParams.UNSET && f_balls[ballIndex].IsTopping()) {
						if (f_balls[ballIndex].GetParamCount(ConstParams.ItemType.Sauce) <= 0) {
							areaHold = true;
							f_balls[ballIndex].DrawSauce();
						}
						
						f_balls[ballIndex].UpdateLift(touchNo);
					}
					break;
				case ConstParams.ItemType.Mayonnaise:
					skip = false;
					if (ballIndex != ConstParams.UNSET && f_balls[ballIndex].IsTopping()) {
						if (f_balls[ballIndex].GetParamCount(ConstParams.ItemType.Mayonnaise) <= 0) {
							areaHold = true;
							f_balls[ballIndex].DrawMayonnaise();
						}
						
						f_balls[ballIndex].UpdateLift(touchNo);
					}
					break;
				case ConstParams.ItemType.Seaweed:
					skip = false;
					if (ballIndex != ConstParams.UNSET && f_balls[ballIndex].IsTopping()) {
						if (f_balls[ballIndex].GetParamCount(ConstParams.ItemType.Seaweed) <= 0) {
							areaHold = true;
							f_balls[ballIndex].DrawSeaweed();
						}
						
						f_balls[ballIndex].UpdateLift(touchNo);
					}
					break;
				case ConstParams.ItemType.None:
					// None only lifts topping balls and never warns; _Game uses it for touches on
					// the tray when no item is held.
					skip = false;
					// オーバー時
					if (ballIndex != ConstParams.UNSET && f_balls[ballIndex].IsTopping()) {
						f_balls[ballIndex].UpdateLift(touchNo);
					}
					break;
			}
			
			// The warning uses holeNo as an index into the 18 hole slots; the topping cases never
			// reach here because they clear skip.
			if (skip && f_badItemEffectIDs[holeNo] == ConstParams.UNSET) {
				soundPlayer.PlaySeOneShot("se_bad");
				f_badItemEffectIDs[holeNo] = Work.effectManager.PlayEffect(Effect.Type.BadItem,0.0f,0.0f,-50.0f,f_gameMenu.GetHoleObject(holeNo),(holeNo >= 9) ? -1 : 1);
			}
			
			// Callers pass this to the HaveItem, which uses it to decide whether a floating ball
			// falls.
			return areaHold;
		}
		
		// 時間を進める
		private void UpdateTime()
		{
			// Endless has no clock, and OnUpdate never ends it through time-up.
			if (Work.gameMode == ConstParams.GameMode.Endless) {
				return;
			}
			
			// 時間進める
			if (f_nowTimeCount >= 0 && (f_nowTimeCount%SystemWork.FPS)==0 && f_nowTime > 0) {
				// With the count starting at -20, the first decrement happens at count 0, 21 calls
				// in, and then every FPS calls.
				f_gameMenu.SetTime(--f_nowTime);
				// At 30 seconds the BGM speeds to 1.2 and a voice plays; that second gets no count
				// sound.
				if (f_nowTime == 30) {
					soundPlayer.SetBgmPitch(SoundPlayer.BgmChannel.Play1,1.2f);
					soundPlayer.PlayVoice("jingle_quickly",0.0f,false,SoundPlayer.VoiceChannel.Unset);
				} else if ((f_nowTime%30) == 0 || f_nowTime <= 10) {
					// Count sounds play on every multiple of 30 and on each of the last 10
					// seconds. At 3, 2 and 1 the matching numbered sound plays as well.
					soundPlayer.PlaySeOneShot("se_count");
					// The name is built from the number, so 3 gives "se_count3".
					if (f_nowTime <= 3 && f_nowTime > 0) {
						soundPlayer.PlaySeOneShot("se_count" + f_nowTime);
					}
				}
				
				// お客の怒りタイプ
				if (f_guest != null && f_nowTime <= GUEST_BAD_TIME) {
					// From 10 seconds down the guest shows the Late emotion, if a guest exists.
					f_guest.SetEmotionType(Guest.EmotionType.Late);
				}
			}
			f_nowTimeCount++;
			// Runs every frame, not only on ticks, once 10 seconds or fewer remain.
			if (f_nowTime <= 10) {
				f_gameMenu.UpdateAngryTimeBase(f_nowTime);
			}
		}
		
		// スコアをつける
		private void AddScore()
		{
			// 見た目判定
			bool[] hasParams = new bool[8];
			
			// Only balls in the topping state are scored; each adds to Work.gameTechnicleScore and
			// Work.ballMax.
			for (int i = 0; i < f_balls.Length; i++) {
				if (f_balls[i].IsTopping()) {
					int rareBonus = 0;					
					int topBonus = 0;
					int resultScore = 0;
					int extraType = 0;
					int type = 0;

					// Checks item types 0..7 on the ball; types 4 and up also count toward
					// extraType.
					for(int j = 0;j < 8;j++) {
						hasParams[j] = (f_balls[i].GetParamCount((ConstParams.ItemType)j) > 0);
						if (hasParams[j]) {
							type++;
							if (j >= 4) {
								extraType++;
							}
						}
					}
					
					// トッピング
					if (extraType >= 4) {
						// Tiers add up: 4 extras give 500+300+200+200 = 1200, and 1 extra gives
						// 200.
						resultScore += 500;
					}
					if (extraType >= 3) {
						resultScore += 300;
					}
					if (extraType >= 2) {
						resultScore += 200;
					}
					if (extraType >= 1) {
						resultScore += 200;
					}
					// All eight types add 400 and count as a perfect ball.
					if (type == 8) {
						resultScore += 400;
						f_perfectBallCount++;
					}

					// 調理時間
					if (Work.gameMode == ConstParams.GameMode.TimeAttack || Work.gameMode == ConstParams.GameMode.Endless) {
						// resultScore is added, to bonusScores[4], only in TimeAttack and Endless.
						Work.bonusScores[4] += resultScore;
					}
					int makeTime = f_balls[i].GetMakeTime();
					// The bonus bands use whole seconds, but the steps inside each band compare
					// raw frame counts. For example, with FPS 30, 65 frames gives rank 2 and,
					// being under 70, 9000.
					int rank =  (makeTime/SystemWork.FPS);
					// The bonus peaks in the 2-second band and falls on either side: under 1s
					// 1000-3000, 1s 4000-6000, 2s 9000-7000, 3-5s 6000-4000, 6-10s 1000, 11s and
					// up 500.
					if (rank < 1) {
						Work.ballCounts[0]++;
						if (makeTime < 10) {
							topBonus += 1000;
						} else if (makeTime < 20) {
							topBonus += 2000;
						} else {
							topBonus += 3000;
						}
					} else if (rank < 2) {
						Work.ballCounts[2]++;
						if (makeTime < 40) {
							topBonus += 4000;
						} else if (makeTime < 50) {
							topBonus += 5000;
						} else {
							topBonus += 6000;
						}
					} else if (rank < 3) {
						Work.ballCounts[3]++;
						if (makeTime < 70) {
							topBonus += 9000;
						} else if (makeTime < 80) {
							topBonus += 8000;
						} else {
							topBonus += 7000;
						}
					} else if (rank < 6) {
						Work.ballCounts[2]++;
						if (makeTime < 120) {
							topBonus += 6000;
						} else if (makeTime < 150) {
							topBonus += 5000;
						} else {
							topBonus += 4000;
						}
					} else if (rank < 11) {
						Work.ballCounts[1]++;
						topBonus += 1000;
					} else {
						Work.ballCounts[0]++;
						topBonus += 500;
					}
					
					// 丸の有無でシンプルスコアが変わる
					if (!hasParams[0]) {
						// A ball without type 0 scores half, so 9000 becomes 4500.
						topBonus /= 2;
					}
					
					// Work.ballMax counts every scored ball; it is the TimeAttack score and the
					// amount the menu guide shows as complete.
					Work.gameTechnicleScore += topBonus;
					// 表示すボールの減算用
					Work.ballMax++;
				}
			}
			
			// ガイド用に完成ボール数を指定
			f_gameMenu.SetCompleteBallCount(Work.ballMax);
		}
		
		// ステージボーナス追加
		private void AddStageBonus()
		{
			// 残り時間ボーナス
			if (Work.ballMax > 0 && f_nowTime > 0) {
				// Pays only when at least one ball was scored and time remains. countLeft is 50
				// per frame into the current second; for example, 10 frames gives 500, added to
				// BonusScores[2] times the seconds left.
				int countLeft = (f_nowTimeCount%SystemWork.FPS)*50;
				// The result replaces bonusScores[2], but it adds to gameBonusScore.
				Work.bonusScores[2] = ConstParams.BonusScores[2] * f_nowTime + countLeft;
				Work.gameBonusScore += Work.bonusScores[2];
			}
		}

		// チュートリアルを見る前のダイアログの描画
		private void ConfirmTutorial(Phase nextPhase)
		{
			// Goes through the yes/no dialog before any tutorial plays.
			f_nextPhase = nextPhase;
			SetPhase((int)Phase.TutorialConfirmDialog);
		}

		private void PlayTutorial(TutorialManager.Type type,Phase nextPhase)
		{
			// Skips the dialog and plays the tutorial straight away; every call site in this class
			// uses this path.
			f_nextPhase = nextPhase;
			f_tutorialType = type;
			SetPhase((int)Phase.Tutorial);
		}

		// 待ち時間
		IEnumerator WaitSeconds(float seconds)
		{
			// f_waiting stays true until the total of frame deltaTime reaches the given seconds.
			f_waiting = true;
			float time = 0.0f;
			// deltaTime is summed once per yielded frame, so the wait ends on the first frame at
			// or past the target.
			while (time < seconds) {
				time += UnityEngine.Time.deltaTime;
				yield return null;
			}
			f_waiting = false;
		}
		
		IEnumerator WaitFrame(int frameTime)
		{
			// Frames are turned into seconds, so 20 frames waits 20/FPS seconds.
			yield return WaitSeconds((float)frameTime/(float)SystemWork.FPS);
		}
		
		// 順位表連携
		private void ReportLeaderboard()
		{
			// サインインしている場合のみ送信
			if (Work.gameServiceManager.IsPlayerActive()) {
				// お店モードの場合はベストスコアしか送らないので都度合計算出して送る
				if (Work.gameMode == ConstParams.GameMode.Shop) {
					// Shop sends the sum of every guest type's best stage score at the current
					// level.
					int totalScore = 0;
					for (int i = 0; i < (int)Guest.Type.Num; i++) {
						totalScore += Work.gameData.GetStageScore((Guest.Type)i,Work.gameLevel);
					}
					
					// ここに書くとGPGが開放されているときに送る
					Work.gameServiceManager.ReportScore(totalScore,Work.shopLeaderboardIDs[(int)Work.gameLevel]);
					
				} else if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
					// TimeAttack sends the top stored entry, index 0, for the time mode. Endless
					// sends nothing.
					Work.gameServiceManager.ReportScore(Work.gameData.GetTimeAttackScores(Work.timeMode)[0],Work.timeAttackLeaderboardIDs[(int)Work.timeMode]);
				}
			}
		}
		
		// 各種リザルト
		private void FinishGame()
		{
			// Clears the report queue, updates the saved records for the mode, queues
			// achievements, saves, and starts CheckAchievements.
			int score = Work.gameTechnicleScore + Work.gameBonusScore;

			// The queue is rebuilt from this result.
			AchievementManager.ClearReportParams();
			
			// お店
			if (Work.gameMode == ConstParams.GameMode.Shop) {
				// ゲストランク計算
				int rank = 0;
				// A failed stage keeps rank 0, so it can never raise the stored rank.
				if (f_stageCleared == true) {
					for(int i = 0;i < 3;i++) {
						int rankScore = GuestDataManager.GetRankScore(Work.guestType,Work.gameLevel,i);
						if (score >= rankScore) {
							rank = i+1;
						}
					}
				}
				// ランク更新
				if (rank > Work.gameData.GetStageRank(Work.guestType,Work.gameLevel)) {
					// Rank and best score are stored only when they are higher, and each sets its
					// own updated flag for the results.
					Work.stageRankUpdated = true;
					Work.gameData.SetStageRank(rank,Work.guestType,Work.gameLevel);
				}

				// Keeps the previous best before any overwrite, so the results can show both.
				Work.lastTotalScore = Work.gameData.GetStageScore(Work.guestType,Work.gameLevel);
				// ベスト更新
				if (score > Work.lastTotalScore) {
					Work.stageScoreUpdated = true;
					Work.gameData.SetStageScore(score,Work.guestType,Work.gameLevel);
				}
				
				// アチーブメント
				AchievementManager.AddReportParam(ConstParams.Achievement.ShopFirstPlay,1);
				// Bakabon is left out of the per-guest count. The counter goes up only at rank 2
				// or more, but it is reported after every play.
				if (Work.guestType != Guest.Type.Bakabon) {
					if (rank >= 2) {
						Work.gameData.totalPlayGuestCounts[(int)Work.guestType]++;
					}
					// Ids are offset by guest type minus 1, so guest type 1 maps to GuestCororo.
					AchievementManager.AddReportParam(ConstParams.Achievement.GuestCororo + ((int)Work.guestType - 1),Work.gameData.totalPlayGuestCounts[(int)Work.guestType]);
				}
				
				if (f_stageCleared == true) {
					// Ball totals count toward the cumulative achievements only on a cleared
					// stage.
					Work.gameData.totalCookBallCount += Work.ballMax;
					
					// ロックされていたら開放状態にする
					if (Work.gameData.GetStageState(Work.guestType,Work.gameLevel) == ConstParams.StageState.Unlock) {
						// Playing a stage moves it from Unlock to Clear.
						Work.gameData.SetStageState(ConstParams.StageState.Clear,Work.guestType,Work.gameLevel);
					}
					
					// アチーブメント
					// ランク2以上
					// クリアの場合
					int clearNum = 0;
					// Over all guests except Bakabon: clearNum counts cleared stages at this
					// level, clearTotalNum at every level, and rank2Num and rank3Num count ranks
					// at this level.
					int clearTotalNum = 0;
					int rank2Num = 0;
					int rank3Num = 0;
					for (int i = 0; i < (int)Guest.Type.Num; i++) {
						if (i != (int)Guest.Type.Bakabon) {
							for (int j = 0; j < (int)ConstParams.GameLevel.Num; j++) {
								if (Work.gameData.GetStageState((Guest.Type)i,(ConstParams.GameLevel)j) == ConstParams.StageState.Clear) {
									if (j == (int)Work.gameLevel) {
										clearNum++;
									}
									clearTotalNum++;
								}
							}
							
							if (Work.gameData.GetStageRank((Guest.Type)i,Work.gameLevel) >= 2) {
								rank2Num++;
							}
							if (Work.gameData.GetStageRank((Guest.Type)i,Work.gameLevel) >= 3) {
								rank3Num++;
							}
						}
					}
					// Level offsets select the per-level ids. The rank ids step by 2 per level, so
					// rank2 and rank3 ids alternate level by level.
					AchievementManager.AddReportParam(ConstParams.Achievement.EasyStageCompleted + (int)Work.gameLevel,clearNum);
					AchievementManager.AddReportParam(ConstParams.Achievement.AllStageCompleted,clearTotalNum);
					// Each rank id step is 2 per level.
					AchievementManager.AddReportParam(ConstParams.Achievement.EasyStageRank2 + (int)Work.gameLevel*2,rank2Num);
					AchievementManager.AddReportParam(ConstParams.Achievement.EasyStageRank3 + (int)Work.gameLevel*2,rank3Num);
					
					// 次の客をアンロック
					if (rank >= 2 && Work.guestType != Guest.Type.Gourmet) {
						// Rank 2 or better unlocks the next guest type at the same level, unless
						// the guest is Gourmet.
						Guest.Type nextGuestType = Work.guestType + 1;
						ConstParams.GameLevel lastLevel = Work.gameLevel;
						
						if (Work.gameData.GetStageState(nextGuestType,lastLevel) == ConstParams.StageState.Lock) {
							Work.gameData.SetStageState(ConstParams.StageState.Unlock,nextGuestType,lastLevel);
						}
					}
				}
			} else if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
				// アチーブメント
				AchievementManager.AddReportParam(ConstParams.Achievement.TimeAttackFirstPlay,1);
				// TimeAttack adds the balls made to this time mode's total and to the overall
				// total.
				Work.gameData.timeAttackCookBallCounts[(int)Work.timeMode] += Work.ballMax;
				AchievementManager.AddReportParam(ConstParams.Achievement.TimeAttack36 + (int)Work.timeMode,Work.ballMax);
				Work.gameData.totalCookBallCount += Work.ballMax;
				
				// The three stored scores plus this run's ball count are sorted ascending and
				// written back from the top down. For example, 10, 8, 5 with a new 9 sorts to 5,
				// 8, 9, 10 and stores 10, 9, 8.
				int[] lastScores = Work.gameData.GetTimeAttackScores(Work.timeMode);
				
				int[] currentScores = new int[4];
				currentScores[0] = lastScores[0];
				currentScores[1] = lastScores[1];
				currentScores[2] = lastScores[2];
				currentScores[3] = Work.ballMax;
				// The lowest of the four drops out.
				Array.Sort(currentScores);
				
				// The old list is copied to lastTimeAttackScores before being overwritten.
				for (int i = 0; i < 3; i++) {
					Work.lastTimeAttackScores[i] = lastScores[i];
					Work.gameData.SetTimeAttackScore(Work.timeMode,i,currentScores[3-i]);
				}
			}

			// 最初にプレイしたら
			Work.gameData.modePlays[(int)Work.gameMode] = true;

			// 特典
			bool getReward = false;
			// Each reward is granted once per level and marked in the system data.
			bool cororoGetReward = false;
			bool bankabonGetReward = false;
			
			// The general reward needs every guest except Bakabon at rank 2 or better at this
			// level.
			if (Work.gameMode == ConstParams.GameMode.Shop && Work.systemData.rewardViews[(int)Work.gameLevel] == false) {
				bool unlockAll = true;
				for (int i = 0; i < (int)Guest.Type.Num; i++) {
					if (i != (int)Guest.Type.Bakabon && Work.gameData.GetStageRank((Guest.Type)i,Work.gameLevel) < 2) {
						unlockAll = false;
					}
				}
				
				if (unlockAll) {
					getReward = true;
					Work.systemData.rewardViews[(int)Work.gameLevel] = true;
				}
			}
			
			// Cororo and Bakabon each have their own reward, for reaching rank 3 at this level.
			if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Cororo && Work.systemData.cororoRewardViews[(int)Work.gameLevel] == false) {
				if (Work.gameData.GetStageRank(Guest.Type.Cororo,Work.gameLevel) >= 3) {
					cororoGetReward = true;
					Work.systemData.cororoRewardViews[(int)Work.gameLevel] = true;
				}
			}
			
			if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Bakabon && Work.systemData.bakabonRewardViews[(int)Work.gameLevel] == false) {
				if (Work.gameData.GetStageRank(Guest.Type.Bakabon,Work.gameLevel) >= 3) {
					bankabonGetReward = true;
					Work.systemData.bakabonRewardViews[(int)Work.gameLevel] = true;
				}
			}
			
			// The system data is saved with the reward flags set to true.
			if (Work.gameMode == ConstParams.GameMode.Shop && (getReward || cororoGetReward || bankabonGetReward)) {
				Work.systemData.updated = true;
				Work.Save(Work.SaveType.System);
			}
			
			// アチーブメント
			if (Work.gameMode != ConstParams.GameMode.Endless) {
				// The cumulative achievements are queued and game data and tutorials are saved in
				// every mode except Endless.
				AchievementManager.AddReportParam(ConstParams.Achievement.Tako100,Work.gameData.totalCookBallCount);
				AchievementManager.AddReportParam(ConstParams.Achievement.Tako500,Work.gameData.totalCookBallCount);
				AchievementManager.AddReportParam(ConstParams.Achievement.Tako1000,Work.gameData.totalCookBallCount);
				AchievementManager.AddReportParam(ConstParams.Achievement.PlayCount50,++(Work.gameData.totalPlayGameCount));
				Work.Save(Work.SaveType.Game);
				Work.tutorialManager.Save();
			}
			
			Debug.Log("----------------- FINISH GAME --------------");
			
			// 特典を捨てる
			if (getReward) {
				// After saving, the in-memory reward flags go back to false, while the saved copy
				// keeps true.
				Work.systemData.rewardViews[(int)Work.gameLevel] = false;
			}
			
			if (cororoGetReward) {
				Work.systemData.cororoRewardViews[(int)Work.gameLevel] = false;
			}
			
			if (bankabonGetReward) {
				Work.systemData.bakabonRewardViews[(int)Work.gameLevel] = false;
			}
			
			// アチーブメント報告
			f_achievementReported = false;
			
			// Reporting runs as a coroutine; _FadeOut waits on f_achievementReported.
			StartCoroutine("CheckAchievements");
		}
		
		// アチーブメント連携
		IEnumerator CheckAchievements()
		{
			// Cleared again at the start, in case the coroutine is started on its own.
			f_achievementReported = false;
			
			// With no signed-in player, the queue is dropped and reporting counts as done.
			if (Work.gameServiceManager.IsPlayerActive() == false) {
				AchievementManager.ClearReportParams();
				f_achievementReported = true;
				yield break;;
			}
			
			Debug.Log("@@@@@@ CHECK START");

			// 条件が満たされているアチーブメントをすべて送信
			if (AchievementManager.GetReportCount() > 0) {
				// The count is read once. The index moves on only after a success, so an error
				// resends the same entry after the 20-frame pause.
				int reportCount = AchievementManager.GetReportCount();
				int reportIndex = 0;
				while (reportIndex < reportCount) {
					AchievementManager.Param param = AchievementManager.GetReportParam(reportIndex);
					int achievementIndex = ConstParams.UNSET;

					// アチーブメント報告する必要があるか
					bool reported = true;
					if (param == null) {
						reported = false;
					}

					if (reported) {
						int curTime = 0;
						// アチーブメント報告
						Work.gameServiceManager.ReportAchievement(param.achievementID,param.incremental ? param.targetValue : 1,param.currentValue,true);
						Debug.Log(" ### ---> " + param.achievementID + ",   " + (param.incremental ? param.targetValue : 1) + ",    CUR : " + param.currentValue);
						
						// Waits frame by frame for the service to report success or error.
						while (!Work.gameServiceManager.IsSuccess() && !Work.gameServiceManager.IsError()) {
							curTime++;
							
							yield return null;
						}
						// A 20-frame pause follows each report.
						yield return StartCoroutine(WaitFrame(20));
						
						// 成功していたら送ってないデータへ
						if (Work.gameServiceManager.IsSuccess()) {
							reportIndex++;
						}
					} else {
						reportIndex++;
					}
				}
			}

			// 全クリ系
			// 各種クリア状況取得
			Debug.Log("@@@@@ ALL CLEAR CHECK");
			// The all-clear check runs only if the all-clear achievement has parameters.
			AchievementManager.Param achievementParam = AchievementManager.GetParam(ConstParams.Achievement.AllClear);
			if (achievementParam != null) {
				// 達成済みか確認
				bool connected = false;
				int completeCount = 0;
				string lastAchievementID = AchievementManager.GetAchievementID(ConstParams.Achievement.AllClear);
				// Uses the cached Work.achievementMetaData list rather than asking the service
				// again.
				List<Prime31.GPGAchievementMetadata> achievements = Work.achievementMetaData;
				if (achievements != null && achievements.Count > 0) {
					connected = true;
					for (int i = 0; i < achievements.Count; ++i) {
						Debug.Log(" [ " + i + " ] : " + achievements[i].achievementId + "  ==>  " + achievements[i].state);
						// Entries with state 0 are counted. Finding the all-clear id in that state
						// resets the count to 0 and stops.
						if (achievements[i].state == 0) {
							if (achievements[i].achievementId == lastAchievementID) {
								completeCount = 0;
								break;
							} else {
								completeCount++;
							}
						} else {
							// 達成率0%かもしれないので、Jsonを取っていないかチェック
							for (int j = 0; j < AchievementManager.GetReportCount(); j++) {
								// An entry in another state still counts, and is set to state 0,
								// if a queued report for it has reached its target.
								AchievementManager.Param param = AchievementManager.GetReportParam(j);
								if (achievements[i].achievementId == param.achievementID && param.targetValue <= param.currentValue) {
									Debug.Log(" @______ Unlock : " + achievements[i].achievementId);
									achievements[i].state = 0;
									completeCount++;
									break;
								}
							}
						}
					}
				}
				
				// With no metadata, the count is rebuilt from local save data, adding one for each
				// condition that meets its target.
				if (!connected) {
					// 遊んだことのあるモードが増えてるか
					if (Work.gameData.modePlays[0] == true) {
						completeCount++;
					}
					if (Work.gameData.modePlays[1] == true) {
						completeCount++;
					}
					Debug.Log("[ 1 ]     --  " + completeCount);
					
					// ステージクリア数増えてるか
					int[] clearNums = new int[(int)ConstParams.GameLevel.Num];
					int totalNum = 0;
					int[] rank2Nums = new int[(int)ConstParams.GameLevel.Num];
					int[] rank3Nums = new int[(int)ConstParams.GameLevel.Num];
					// Bakabon is left out of the clear and rank tallies, as in FinishGame.
					for (int i = 0; i < (int)Guest.Type.Num; i++) {
						if (i != (int)Guest.Type.Bakabon) {
							for (int j = 0; j < (int)ConstParams.GameLevel.Num; j++) {
								// クリア数増えてる
								if (Work.gameData.GetStageState((Guest.Type)i,(ConstParams.GameLevel)j) == ConstParams.StageState.Clear) {
									clearNums[j]++;
									totalNum++;
								}
								int rank = Work.gameData.GetStageRank((Guest.Type)i,(ConstParams.GameLevel)j);
								if (rank >= 2) {
									rank2Nums[j]++;
								}
								if (rank >= 3) {
									rank3Nums[j]++;
								}
							}
						}
					}
					
					// Each level's clear count is checked against its own target.
					if (clearNums[(int)ConstParams.GameLevel.Easy] >= AchievementManager.GetTargetValue(ConstParams.Achievement.EasyStageCompleted)) {
						completeCount++;
					}
					if (clearNums[(int)ConstParams.GameLevel.Normal] >= AchievementManager.GetTargetValue(ConstParams.Achievement.NormalStageCompleted)) {
						completeCount++;
					}
					if (clearNums[(int)ConstParams.GameLevel.Hard] >= AchievementManager.GetTargetValue(ConstParams.Achievement.HardStageCompleted)) {
						completeCount++;
					}
					if (totalNum >= AchievementManager.GetTargetValue(ConstParams.Achievement.AllStageCompleted)) {
						completeCount++;
					}
					Debug.Log("[ 2 ]     --  " + completeCount);
					
					//ランク2,3増えてるか
					for (int i = 0; i < (int)ConstParams.GameLevel.Num; i++) {
						// Rank ids step by 2 per level, as in FinishGame.
						if (rank2Nums[i] >= AchievementManager.GetTargetValue((ConstParams.Achievement.EasyStageRank2) + i*2)) {
							completeCount++;
						}
						
						if (rank3Nums[i] >= AchievementManager.GetTargetValue((ConstParams.Achievement.EasyStageRank3) + i*2)) {
							completeCount++;
						}
					}
					Debug.Log("[ 3 ]     --  " + completeCount);
					
					// 全体カウント
					if (Work.gameData.totalPlayGameCount >= AchievementManager.GetTargetValue(ConstParams.Achievement.PlayCount50)) {
						completeCount++;
					}
					
					// 遊び方読んだか
					if (Work.gameData.howtoRead) {
						completeCount++;
					}
					Debug.Log("[ 4 ]     --  " + completeCount);
					
					// 客ごとの達成
					for (int i = 0; i < (int)Guest.Type.Num; i++) {
						// Guest targets use the same guest-type-minus-1 offset as FinishGame.
						if (i != (int)Guest.Type.Bakabon && Work.gameData.totalPlayGuestCounts[i] >= AchievementManager.GetTargetValue((ConstParams.Achievement.GuestCororo) + (i - 1))) {	// guest type minus 1, as reported
							completeCount++;
						}
					}
					Debug.Log("[ 5 ]     --  " + completeCount);
					
					// タイムアタック
					for (int i = 0; i < (int)ConstParams.TimeMode.Num; i++) {
						// One target per time mode, offset from TimeAttack36.
						if (Work.gameData.timeAttackCookBallCounts[i] >= AchievementManager.GetTargetValue((ConstParams.Achievement.TimeAttack36) + i)) {
							completeCount++;
						}
					}
					Debug.Log("[ 6 ]     --  " + completeCount);
					
					// 累計
					for (int i = (int)ConstParams.Achievement.Tako100; i <= (int)ConstParams.Achievement.Tako1000; i++) {
						// Checks each id from Tako100 to Tako1000 against the cumulative ball
						// count.
						if (Work.gameData.totalCookBallCount >= AchievementManager.GetTargetValue((ConstParams.Achievement)i)) {
							completeCount++;
						}
					}
				}
				
				// カウントがオールクリアと等しいならアチーブメント報告
				Debug.Log("COMPLETE --> " + completeCount + " / " + 33);
				// Only a count of exactly 33 reports the all-clear achievement.
				if (completeCount == 33) {
					Work.gameServiceManager.ReportAchievement(achievementParam.achievementID,achievementParam.incremental ? achievementParam.targetValue : 1,completeCount,true);
					
					// Waits for the result before marking reporting as done.
					while (!Work.gameServiceManager.IsSuccess() && !Work.gameServiceManager.IsError()) {
						yield return null;
					}
				}
			}
			
			Debug.Log("@@@@@   END");
			// Set at the end whether or not all-clear was reported, which releases _FadeOut.
			f_achievementReported = true;
		}
		
		// ボール焼き上がりエフェクト
		void PlayCookBallEffect(CookBallEffect.Type effectType,float x,float y,float z,GameObject parent)
		{
			// Uses the first slot that is either empty, in which case a task is created, or no
			// longer playing, in which case it is reactivated.
			for (int i = 0; i < f_cookBallEffects.Length; i++) {
				if (f_cookBallEffects[i] == null) {
					f_cookBallEffects[i] = AddTask("CookBallEffect","cookBallEffect_" + i) as CookBallEffect;
					f_cookBallEffects[i].Play(effectType,x,y,z,parent);
					break;
				} else if (f_cookBallEffects[i].IsPlaying() == false) {
					// A reused effect's object is reactivated before it plays again.
					f_cookBallEffects[i].GetGameObject().SetActive(true);
					f_cookBallEffects[i].Play(effectType,x,y,z,parent);
					break;
				}
			}
		}
		
		// 表示
		public void Show()
		{
			// 表示
			for (int i = 0; i < f_balls.Length; i++) {
				// Slots not yet created are skipped.
				if (f_balls[i] != null) {
					f_balls[i].Show();
				}
			}
			f_gameMenu.Show();
			if (f_guest != null) {
				f_guest.Show();
			}
			
			if (f_announce != null) {
				f_announce.Show();
			}
			Work.effectManager.ShowEffect();
		}
		
		// 非表示
		public void Hide()
		{
			// 表示
			for (int i = 0; i < f_balls.Length; i++) {
				if (f_balls[i] != null) {
					f_balls[i].Show();
				}
			}
			f_gameMenu.Hide();
			if (f_guest != null) {
				f_guest.Hide();
			}
			
			if (f_announce != null) {
				f_announce.Hide();
			}
			Work.effectManager.HideEffect();
		}
		
		// ナンバーを与えて所属しているボールのナンバーを取得
		public int GetTrayBallIndex(int trayNo)
		{
			// Reads this frame's slot-to-ball map, giving UNSET for an empty slot. trayNo must be
			// 0..5.
			return f_tempTrayNumbers[trayNo];
		}
		
		// 注文との一致確認 提供ボタンの反応を許す
		public bool IsDone()
		{
			// Shop checks only while the announce panel is closed and all six tray slots hold
			// topping balls.
			if (Work.gameMode == ConstParams.GameMode.Shop) {
				if (f_announce.IsClosed() == false) {
					return false;
				} else {
					// トッピングボール不足なので判定を取りません
					if (f_toppingBallCount != TRAY_PUT_MAX) {
						// Fewer than six topping balls cannot match any order.
						return false;
					}
					
					
					// 見た目判定
					int orderIndex = ConstParams.UNSET;

					// Same order matching as _Finish, but using the masks already sorted in
					// OnUpdate.
					int orderMax = f_orderBalloon.GetOrderMax();
					for (int i = 0; i < orderMax; i++) {
						if (f_orderBalloon.GetOrderStatus(i) == OrderBalloon.OrderStatus.Activate) {
							int equalTypeCount = 0;
							for (int j = 0; j < TRAY_PUT_MAX; j++) {
								if (f_tempToppings[j] == f_orderBalloon.GetOrderTopping(i,j)) {
									equalTypeCount++;
								}
							}
							if (equalTypeCount == TRAY_PUT_MAX) {
								orderIndex = i;
								break;
							}
						}
					}
					
					return (orderIndex != ConstParams.UNSET);
				}
			} else if (Work.gameMode == ConstParams.GameMode.TimeAttack) {
				// TimeAttack needs at least one topping ball, and every topping ball must have all
				// four toppings.
				if (f_toppingBallCount > 0) {
					bool proceed = true;
					for (int i = 0; i < f_balls.Length; i++) {
						if(f_balls[i].IsTopping()) {
							if (f_balls[i].GetParamCount(ConstParams.ItemType.Sauce) == 0 ||
							    f_balls[i].GetParamCount(ConstParams.ItemType.Mayonnaise) == 0 ||
							    f_balls[i].GetParamCount(ConstParams.ItemType.Driebonito) == 0 ||
							    f_balls[i].GetParamCount(ConstParams.ItemType.Seaweed) == 0) {
								proceed = false;
								break;
							}
						}
					}
					return proceed;
				}
			} else if (Work.gameMode == ConstParams.GameMode.Endless) {
				// Endless accepts any tray with at least one topping ball.
				if (f_toppingBallCount > 0) {
					return true;
				}
			}

			return false;
		}
		
		// 移動中ではないかどうか調べる
		public bool CanBallLift(int touchNo)
		{
			// Returns false if some ball is already lifted by this touch, so one finger can lift
			// only one ball at a time.
			for (int i = 0; i < f_balls.Length; i++) {
				if (f_balls[i].IsLift() && f_balls[i].GetTouchNo() == touchNo) {
					return false;
				}
			}
			
			return true;
		}
		
		// 指定トレイGameObject取得
		public GameObject GetTrayObject(int trayNo)
		{
			return f_gameMenu.GetTrayObject(trayNo);
		}
		
		// バルーンボタンチェック
		public int CountToppingBall()
		{
			return f_toppingBallCount;
		}
		
		// メニューボタンを押しているか
		public bool IsMenuButtonTouched()
		{
			return f_gameMenu.IsButtonTouched();
		}

		// トレイ配置情報
		public void SetTempTrayInfo(int trayNo,int ballIndex)
		{
			// Marks a tray slot and its ball between the per-frame rebuilds, which reset both
			// arrays on the next frame.
			f_tempTrayPuts[trayNo] = true;
			f_tempTrayNumbers[trayNo] = ballIndex;
		}

		// テスト用
		public void Test()
		{
		}
	}
}
