/*
 * Runs a reward gallery screen as a frame-driven Task. OnAwake loads four menu prefabs and builds
 * a one- or two-page grid of reward buttons whose look and sound depend on saved unlock flags;
 * OnUpdate then sends each frame to the handler for the current Phase. Handlers move on after a
 * set number of GetPhaseTime frames, or when a wipe or tween ends. The flow runs MenuOpen, then
 * MenuSelect, then PageScroll or PageFocus, RewardOpen, Reward and RewardClose back to MenuSelect,
 * or MenuClose and Exit. When Work.bakabonAppeared is set, a second page exists, reward buttons
 * lose their colliders, and MenuSelect hit-tests touches itself, snapping the draggable panel to a
 * page. Wherever this code moves the panel, it shifts the clip range by the opposite amount.
 */
using System;
using UnityEngine;

namespace Evlelia
{
	public class RewardMenu : Task
	{
		/// <summary>
		/// Stored through SetPhase as an int and cast back in OnUpdate; each value has exactly one
		/// handler.
		/// </summary>
		private enum Phase
		{
			 MenuOpen
			,MenuSelect
			,PageScroll
			,PageFocus
			,RewardOpen
			,Reward
			,RewardClose
			,MenuClose
		}

		/// <summary>
		/// Indices into f_menuSprites and MenuNames. Page code also uses 0 and 1 directly as page
		/// numbers when it indexes f_menuSprites, so MENU_PAGE_01 and MENU_PAGE_02 must stay 0 and
		/// 1.
		/// </summary>
		private const int MENU_PAGE_01			= 0;
		private const int MENU_PAGE_02			= 1;
		private const int MENU_FRAME			= 2;
		private const int MENU_SCROLL			= 3;
		private const int MENU_MAX				= 4;

		/// <summary>
		/// Holds a button's name and its NGUI components, so the pressed offset and colour can be
		/// applied by hand while touches are hit-tested in code.
		/// </summary>
		private class RewardButton
		{
			public string buttonName;
			public UIButton uiButton;
			public UIButtonOffset uiButtonOffset;
		}

		/// <summary>
		/// The order must match the MENU_ constants, because OnAwake gives MenuNames[i] to
		/// f_menuSprites[i].
		/// </summary>
		private static readonly string[] MenuNames =
		{
			 "menu_reward_pg1"
			,"menu_reward_pg2"
			,"menu_reward_ui"
			,"menu_reward_scroll"
		};

		private MenuSprite[]			f_menuSprites			= new MenuSprite[MENU_MAX];
		/// <summary>
		/// Indexed as row * GAME_LEVEL_MAX + column. Row 0 holds buttons 01–03 and row 1 holds
		/// 11–13, both on page 1; row 2 holds 21–23 on page 2.
		/// </summary>
		private RewardButton[]			f_rewardButtons			= new RewardButton[ConstParams.BAKABON_REWARD_MAX];
		/// <summary>
		/// Uses the same indexing as f_rewardButtons; an entry is true when saved data marks that
		/// reward as viewable.
		/// </summary>
		private bool[]					f_unlocks				= new bool[ConstParams.BAKABON_REWARD_MAX];
		private Reward					f_reward				= null;
		private Reward.Type				f_selectedType			= Reward.Type.Unset;
		private ConstParams.GameLevel	f_selectedGameLevel		= ConstParams.GameLevel.Unset;
		private UIDraggablePanel		f_uiDraggablePanel		= null;
		private UIGrid					f_uiGrid				= null;
		/// <summary>
		/// Reward button under the current touch, or UNSET. It is set on touch Began and cleared on
		/// release, on no touch, or once the finger drags too far.
		/// </summary>
		private int						f_touchButtonIndex		= ConstParams.UNSET;
		private int						f_pageNo				= 0;
		/// <summary>
		/// Page picked for snapping after a release, or UNSET. While it is set, each idle frame
		/// moves the panel a step toward that page.
		/// </summary>
		private int						f_nextPageNo			= ConstParams.UNSET;
		/// <summary>
		/// Counts the frames of the current snap; it shrinks the per-frame step factor.
		/// </summary>
		private float					f_scrollTime			= 0f;
		/// <summary>
		/// Counts Moved/Stationary frames that stay within tap distance; the pressed look starts
		/// only on the third such frame.
		/// </summary>
		private int						f_tempTouchCount		= 0;
		/// <summary>
		/// Screen position where the current touch began, used for the tap-versus-drag distance and
		/// the flick direction.
		/// </summary>
		private Vector3					f_firstTouchPosition	= new Vector3();
		/// <summary>
		/// Distance below which a touch counts as a tap rather than a drag.
		/// </summary>
		private float					f_pageScrollSize		= 0f;
		/// <summary>
		/// Full width and height of page 1's collider; pages are hit-tested as centre plus or minus
		/// half of this.
		/// </summary>
		private Vector2					f_pageSize				= new Vector2();
		/// <summary>
		/// Half-extents of a reward button, so hit tests compare against centre plus or minus this
		/// value.
		/// </summary>
		private Vector2					f_buttonSize			= new Vector2();
		/// <summary>
		/// True while the left/right arrows are shown. A drag clears it, and a false value also
		/// tells the release code to snap the panel.
		/// </summary>
		private bool					f_arrowVisible			= true;
		/// <summary>
		/// Set by MovePage and cleared by the iTween completion callback; _PageScroll waits for it
		/// to clear.
		/// </summary>
		private bool					f_moving				= false;

		public override void OnAwake()
		{
			base.OnAwake();

			// ロード
			pdb.LoadMenu(MenuNames, "MenuPrefabs/reward/");
			// Each menu gets its own MenuSprite, so indices 0–3 follow the MENU_ constants.
			for( int i = 0; i < f_menuSprites.Length; i++ )
			{
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
				f_menuSprites[i].SetMenu(MenuNames[i]);
			}

			// 一番上に配置
			f_menuSprites[MENU_FRAME].SetPosition(0f, 0f, 0f);
			// The frame and back button stay hidden until _MenuOpen reveals them with animations.
			f_menuSprites[MENU_FRAME].SetVisible(false);
			f_menuSprites[MENU_FRAME].SetVisible("button_back", false);
			f_menuSprites[MENU_FRAME].SetButtonSound("button_back", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_FRAME].SetButtonSound("button_back", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_FRAME].SetButtonSound("button_right", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_FRAME].SetButtonSound("button_right", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_FRAME].SetButtonSound("button_left", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_FRAME].SetButtonSound("button_left", "se_decision", MenuSprite.ButtonEventType.Decided);

			// Both pages are parented under the scroll list's grid, so the UIDraggablePanel moves
			// them together.
			GameObject gridList = f_menuSprites[MENU_SCROLL].GetGameObject("Grid_ScrollList");

			// ページを共通の親にセット
			f_menuSprites[MENU_PAGE_01].SetParent(gridList);
			f_menuSprites[MENU_PAGE_02].SetParent(gridList);

			// スクロールの名前を書き換える
			f_menuSprites[MENU_PAGE_01].GetGameObject().name = "page_1";
			f_menuSprites[MENU_PAGE_02].GetGameObject().name = "page_2";

			// ページのサイズを取得
			BoxCollider bc = f_menuSprites[MENU_PAGE_01].GetGameObject("menu_reward_pg1").GetComponent<BoxCollider>();
			Vector3 collSize = bc.size;
			// f_pageSize keeps the true collider size; the extra 60 in x only affects the scale of
			// the two hit sprites below.
			f_pageSize.Set(collSize.x, collSize.y);
			collSize.x += 60f;

			// 1ページ目の透過用スプライト
			GameObject hitGo1 = new GameObject();
			// An empty object with a UISprite is centred on page 1 and scaled to the widened page
			// size; page 2 gets the same below.
			hitGo1.AddComponent<UISprite>();
			hitGo1.transform.parent = f_menuSprites[MENU_PAGE_01].GetGameObject().transform;
			hitGo1.transform.localPosition = Vector3.zero;
			hitGo1.transform.localScale = collSize;

			// 2ページ目の透過用スプライト
			GameObject hitGo2 = new GameObject();
			hitGo2.AddComponent<UISprite>();
			hitGo2.transform.parent = f_menuSprites[MENU_PAGE_02].GetGameObject().transform;
			hitGo2.transform.localPosition = Vector3.zero;
			hitGo2.transform.localScale = collSize;

			// リワードボタンをいったん非表示にして、クリア状態によってボタンの画像を変える
			for( int i = 0; i < 3; i++ )
			{
				// ボタン名初期化
				string no01 = string.Format("{0:D2}", i + 1);
				// Names use fixed offsets 10 and 20 per row, so for i = 1 they are
				// button_reward_02, _12 and _22.
				string no02 = string.Format("{0:D2}", i + 10 + 1);
				string no03 = string.Format("{0:D2}", i + 20 + 1);
				string buttonName01 = "button_reward_" + no01;
				string buttonName02 = "button_reward_" + no02;
				string buttonName03 = "button_reward_" + no03;

				// キャラごとのクリアデータの書き換え
				if (Work.systemData.rewardViews[i])
				{
					// An unlocked button shows its own image (btn_reward_ plus the same number);
					// locked buttons share btn_reward_lock.
					f_menuSprites[MENU_PAGE_01].ChangeSprite("Background", "btn_reward_" + no01, buttonName01);
					f_unlocks[i] = true;
				}
				else
				{
					f_menuSprites[MENU_PAGE_01].ChangeSprite("Background", "btn_reward_lock", buttonName01);
					f_unlocks[i] = false;
				}

				if (Work.systemData.cororoRewardViews[i])
				{
					f_menuSprites[MENU_PAGE_01].ChangeSprite("Background", "btn_reward_" + no02, buttonName02);
					// Row 1 uses GAME_LEVEL_MAX as its stride. _MenuSelect's direct button checks
					// read f_unlocks[3..5] for buttons 11–13, so the two agree only while
					// GAME_LEVEL_MAX is 3.
					f_unlocks[i + ConstParams.GAME_LEVEL_MAX] = true;
				}
				else
				{
					f_menuSprites[MENU_PAGE_01].ChangeSprite("Background", "btn_reward_lock", buttonName02);
					f_unlocks[i + ConstParams.GAME_LEVEL_MAX] = false;
				}

				if (Work.systemData.bakabonRewardViews[i])
				{
					f_menuSprites[MENU_PAGE_02].ChangeSprite("Background", "btn_reward_" + no03, buttonName03);
					f_unlocks[i + ConstParams.GAME_LEVEL_MAX * 2] = true;
				}
				else
				{
					f_menuSprites[MENU_PAGE_02].ChangeSprite("Background", "btn_reward_lock", buttonName03);
					f_unlocks[i + ConstParams.GAME_LEVEL_MAX * 2] = false;
				}

				// Only page-1 buttons start hidden at zero scale, because _MenuOpen pops in only
				// 01–03 and 11–13; page-2 buttons keep their prefab scale.
				f_menuSprites[MENU_PAGE_01].SetScale(buttonName01, 0f, 0f, 1f);
				f_menuSprites[MENU_PAGE_01].SetScale(buttonName02, 0f, 0f, 1f);
				f_menuSprites[MENU_PAGE_01].SetVisible(buttonName01, false);
				f_menuSprites[MENU_PAGE_01].SetVisible(buttonName02, false);
				f_menuSprites[MENU_PAGE_01].SetButtonSound(buttonName01, "se_select", MenuSprite.ButtonEventType.Touched);
				// The decided sound follows the unlock flag, so pressing a locked button through
				// the button path plays se_bad.
				f_menuSprites[MENU_PAGE_01].SetButtonSound(buttonName01, f_unlocks[i] ? "se_decision" : "se_bad", MenuSprite.ButtonEventType.Decided);
				f_menuSprites[MENU_PAGE_01].SetButtonSound(buttonName02, "se_select", MenuSprite.ButtonEventType.Touched);
				f_menuSprites[MENU_PAGE_01].SetButtonSound(buttonName02, f_unlocks[i + ConstParams.GAME_LEVEL_MAX] ? "se_decision" : "se_bad", MenuSprite.ButtonEventType.Decided);

				{
					Vector3 p = f_menuSprites[MENU_PAGE_01].GetPosition(buttonName01);
					Vector3 q = f_menuSprites[MENU_PAGE_01].GetPosition(buttonName02);
					// Both page-1 buttons are set 10 units lower in z than their prefab position.
					f_menuSprites[MENU_PAGE_01].SetPosition(buttonName01, p.x, p.y, p.z - 10f);
					f_menuSprites[MENU_PAGE_01].SetPosition(buttonName02, q.x, q.y, q.z - 10f);
				}

				// UIButtonを格納
				GameObject buttonGo = null;
				buttonGo = f_menuSprites[MENU_PAGE_01].GetObjectInfo("Button", buttonName01).gameObject;
				f_rewardButtons[i] = new RewardButton();
				f_rewardButtons[i].buttonName = buttonName01;
				f_rewardButtons[i].uiButton = buttonGo.GetComponent<UIButton>();
				f_rewardButtons[i].uiButtonOffset = buttonGo.GetComponent<UIButtonOffset>();
				// ボタンのサイズ取得
				if (Work.bakabonAppeared)
				{
					// With a second page, page-1 reward colliders are removed and f_buttonSize
					// stores half the collider size. Each pass overwrites it, so the size of the
					// last first-row button is used for every manual hit test.
					BoxCollider col = buttonGo.GetComponent<BoxCollider>();
					f_buttonSize = col.size * 0.5f;
					GameObject.Destroy(col);
				}
				buttonGo = f_menuSprites[MENU_PAGE_01].GetObjectInfo("Button", buttonName02).gameObject;
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX] = new RewardButton();
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX].buttonName = buttonName02;
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX].uiButton = buttonGo.GetComponent<UIButton>();
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX].uiButtonOffset = buttonGo.GetComponent<UIButtonOffset>();
				// コライダー破棄
				if (Work.bakabonAppeared)
				{
					GameObject.Destroy(buttonGo.GetComponent<BoxCollider>());
				}
				buttonGo = f_menuSprites[MENU_PAGE_02].GetObjectInfo("Button", buttonName03).gameObject;
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX*2] = new RewardButton();
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX*2].buttonName = buttonName03;
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX*2].uiButton = buttonGo.GetComponent<UIButton>();
				f_rewardButtons[i + ConstParams.GAME_LEVEL_MAX*2].uiButtonOffset = buttonGo.GetComponent<UIButtonOffset>();
				// Page-2 button colliders are always removed, so those buttons respond only
				// through the manual hit test in _MenuSelect.
				GameObject.Destroy(buttonGo.GetComponent<BoxCollider>());
			}

			

			// 横スクロールの管理用
			f_uiDraggablePanel	= f_menuSprites[MENU_SCROLL].GetGameObject("SelectMenu_ScrollList").GetComponent<UIDraggablePanel>();
			// The grid's cellWidth is the distance between pages; page n sits at panel x = n *
			// -cellWidth.
			f_uiGrid			= f_menuSprites[MENU_SCROLL].GetGameObject("Grid_ScrollList").GetComponent<UIGrid>();

			// 2ページ目の表示切り替え
			f_menuSprites[MENU_PAGE_02].SetVisible(Work.bakabonAppeared);
			// The left arrow starts hidden because page 0 comes first. The right arrow and the
			// page indicators named "0" and "1" are shown only when a second page exists.
			f_menuSprites[MENU_FRAME].SetVisible("button_left", false);
			f_menuSprites[MENU_FRAME].SetVisible("button_right", Work.bakabonAppeared);
			for( int i = 0; i < 2; i++ )
			{
				f_menuSprites[MENU_FRAME].SetVisible("" + i, Work.bakabonAppeared);
			}

			// 最初のページ表示を更新
			UpdatePageNo(0, false);

			// ボクちゃんボタン非表示ならコライダー破棄
			if (!Work.bakabonAppeared)
			{
				// Without a second page, page 1's own background collider is removed as well.
				GameObject.Destroy(f_menuSprites[MENU_PAGE_01].GetGameObject("menu_reward_pg1").GetComponent<BoxCollider>());
			}

			// フリックが認識されない範囲を定義
			f_pageScrollSize = (float)Screen.width / 64f;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// Handlers treat GetPhaseTime() == 0 as the first frame of their phase and do their
			// setup there.
			switch( (Phase)GetPhase() )
			{
			 case Phase.MenuOpen		: _MenuOpen();		break;
			 case Phase.MenuSelect		: _MenuSelect();	break;
			 case Phase.PageScroll		: _PageScroll();	break;
			 case Phase.PageFocus		: _PageFocus();		break;
			 case Phase.RewardOpen		: _RewardOpen();	break;
			 case Phase.Reward			: _Reward();		break;
			 case Phase.RewardClose		: _RewardClose();	break;
			 case Phase.MenuClose		: _MenuClose();		break;
			}
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			// アンロード
			pdb.UnloadMenu(MenuNames);
		}

		private void _MenuOpen()
		{
			// On the first frame the frame is shown, the subtitle grows from zero to its prefab
			// scale over 10 frames, and input stays disabled until MenuSelect.
			if( GetPhaseTime() == 0 )
			{
				Work.wipe.Play(Wipe.Type.Unset);
				f_menuSprites[MENU_FRAME].SetVisible(true);
				Vector3 scale = f_menuSprites[MENU_FRAME].GetScale("Subtitle");
				f_menuSprites[MENU_FRAME].SetScale("Subtitle", 0f, 0f, 1f);
				f_menuSprites[MENU_FRAME].MoveScale("Subtitle", scale, 10);
				Disable();
			}
			else
			if( GetPhaseTime() == 8 )
			{
				// The back button is placed 200 units below its spot and slides back up over 7
				// frames.
				f_menuSprites[MENU_FRAME].SetVisible("button_back", true);
				Vector3 pos		= f_menuSprites[MENU_FRAME].GetPosition("button_back");
				f_menuSprites[MENU_FRAME].SetPosition("button_back", pos.x, pos.y - 200f, pos.z);
				f_menuSprites[MENU_FRAME].MovePosition("button_back", pos, 7);
			}

			// Frame 19 is past the last 7-frame pop-in, which starts at frame 10.
			if( GetPhaseTime() > 18 )
			{
				SetPhase((int)Phase.MenuSelect);
			}
			else
			if( GetPhaseTime() <= 10 && GetPhaseTime() % 2 == 0 )
			{
				// Each even frame from 0 to 10 pops in one page-1 button, alternating rows: frames
				// 0, 2, 4, 6, 8, 10 give 01, 11, 02, 12, 03, 13. For example, frame 6 gives (6 −
				// 2) / 4 + 10 + 1 = 12.
				int no01	= ((GetPhaseTime() % 4 == 0) ? GetPhaseTime() / 4 : (GetPhaseTime() - 2) / 4 + 10) + 1;
				string no	= string.Format("{0:D2}", no01);
				f_menuSprites[MENU_PAGE_01].SetVisible("button_reward_" + no, true);
				f_menuSprites[MENU_PAGE_01].SetScale("button_reward_" + no, 0f, 0f, 1f);
				f_menuSprites[MENU_PAGE_01].MoveScale("button_reward_" + no, 1f, 1f, 1f, 7);
			}
		}

		private void _MenuSelect()
		{
			if( GetPhaseTime() == 0 )
			{
				// Runs on every entry to MenuSelect, including returns from PageScroll and
				// RewardClose, so all buttons become usable again.
				Enable();
				if( Work.bakabonAppeared )
				{
					// Dragging is enabled only when a second page exists; the arrows and snap
					// state are reset for the current page.
					f_uiDraggablePanel.enabled = true;
					f_menuSprites[MENU_FRAME].SetVisible("button_right", (f_pageNo == 0));
					f_menuSprites[MENU_FRAME].SetVisible("button_left", (f_pageNo != 0));
					f_arrowVisible = true;
					f_nextPageNo = ConstParams.UNSET;
				}
				else
				{
					f_uiDraggablePanel.enabled = false;
				}
			}

			// The else-if chain handles at most one action per frame, in this priority: back,
			// arrows, direct reward buttons, then touch scrolling.
			if( f_menuSprites[MENU_FRAME].IsButtonDecided("button_back") )
			{
				SetPhase((int)Phase.MenuClose);
			}
			else
			if( f_menuSprites[MENU_FRAME].IsButtonDecided("button_left") )
			{
				// Clamping to 0–1 means a left press on page 0, or a right press on page 1,
				// changes nothing and stays in MenuSelect.
				int newPageNo = Mathf.Clamp(f_pageNo - 1, 0, 1);
				if ( newPageNo != f_pageNo )
				{
					f_pageNo = newPageNo;
					SetPhase((int)Phase.PageScroll);
				}
			}
			else
			if( f_menuSprites[MENU_FRAME].IsButtonDecided("button_right") )
			{
				int newPageNo = Mathf.Clamp(f_pageNo + 1, 0, 1);
				if ( newPageNo != f_pageNo )
				{
					f_pageNo = newPageNo;
					SetPhase((int)Phase.PageScroll);
				}
			}
			else
			if( f_menuSprites[MENU_PAGE_01].IsButtonDecided("button_reward_01") && f_unlocks[0] )
			{
				// These direct checks jump straight to RewardOpen, since their buttons are on page
				// 0. With a second page these buttons have no colliders, and selection goes
				// through the touch code below.
				f_selectedType = Reward.Type.Default;
				f_selectedGameLevel = ConstParams.GameLevel.Easy;
				SetPhase((int)Phase.RewardOpen);
			}
			else
			if( f_menuSprites[MENU_PAGE_01].IsButtonDecided("button_reward_02") && f_unlocks[1] )
			{
				f_selectedType = Reward.Type.Default;
				f_selectedGameLevel = ConstParams.GameLevel.Normal;
				SetPhase((int)Phase.RewardOpen);
			}
			else
			if( f_menuSprites[MENU_PAGE_01].IsButtonDecided("button_reward_03") && f_unlocks[2] )
			{
				f_selectedType = Reward.Type.Default;
				f_selectedGameLevel = ConstParams.GameLevel.Hard;
				SetPhase((int)Phase.RewardOpen);
			}
			else
			if( f_menuSprites[MENU_PAGE_01].IsButtonDecided("button_reward_11") && f_unlocks[3] )
			{
				f_selectedType = Reward.Type.Cororo;
				f_selectedGameLevel = ConstParams.GameLevel.Easy;
				SetPhase((int)Phase.RewardOpen);
			}
			else
			if( f_menuSprites[MENU_PAGE_01].IsButtonDecided("button_reward_12") && f_unlocks[4] )
			{
				f_selectedType = Reward.Type.Cororo;
				f_selectedGameLevel = ConstParams.GameLevel.Normal;
				SetPhase((int)Phase.RewardOpen);
			}
			else
			if( f_menuSprites[MENU_PAGE_01].IsButtonDecided("button_reward_13") && f_unlocks[5] )
			{
				f_selectedType = Reward.Type.Cororo;
				f_selectedGameLevel = ConstParams.GameLevel.Hard;
				SetPhase((int)Phase.RewardOpen);
			}
			// スクロールの処理
			else
			if( Work.bakabonAppeared == true )
			{
				// Runs only on frames where no button action was taken above.
				switch( touchPointer.GetTouchStatus(0) )
				{
				 case TouchStatus.None:
					// 仮キープしているボタンのタッチを解除させる
					if( f_touchButtonIndex != ConstParams.UNSET )
					{
						// Maps a row to its page: rows 0 and 1 are on page 0, row 2 on page 1.
						// With GAME_LEVEL_MAX 3, index 7 gives row 2 and page 1, and that page
						// number indexes f_menuSprites directly.
						int tempPageNo = f_touchButtonIndex / ConstParams.GAME_LEVEL_MAX;
						int newPageNo = tempPageNo <= 1 ? 0 : 1;
						f_menuSprites[newPageNo].SetPositionOffset("Background", 0f, 0f, 0f, f_rewardButtons[f_touchButtonIndex].buttonName);
						f_menuSprites[newPageNo].SetColor("Background", Color.white, f_rewardButtons[f_touchButtonIndex].buttonName);
						f_touchButtonIndex = ConstParams.UNSET;
					}

					// スクロール後の処理
					Vector3 nowMomentum = f_uiDraggablePanel.currentMomentum;
					// With momentum below 20, the panel is treated as released and settling.
					if( nowMomentum.magnitude < 20f )
					{
						// A snap is needed when a drag hid the arrows, or when the panel x is not
						// a whole multiple of cellWidth.
						if( !f_arrowVisible || (((f_uiDraggablePanel.transform.localPosition.x % f_uiGrid.cellWidth) == 0f) == false) )
						{
							if( f_nextPageNo == ConstParams.UNSET )
							{
								Vector3 endTouchPosition = touchPointer.GetTouchPosition(0);
								// A negative dist means the finger moved left, toward page 1.
								float dist = (endTouchPosition.x - f_firstTouchPosition.x);
								// ページ移動幅が画面を超えた場合か簡易的なスクロールが行われたかでページ数を検索
								if( Mathf.Abs(dist) >= f_uiGrid.cellWidth || Mathf.Abs(dist) < 30f )
								{
									// ページ中心のタッチ検索
									for( int i = 0; i < 2; i++ )
									{
										// Picks the first page whose rectangle (world position
										// plus or minus half of f_pageSize) overlaps a 100-unit
										// box around the world origin.
										GameObject go = f_menuSprites[i].GetGameObject("menu_reward_pg" + (i+1));
										Vector3 pos = go.transform.position;
										Vector2 colliderRange = f_pageSize * 0.5f;
										if( -50f < (pos.x + colliderRange.x) && (pos.x - colliderRange.x) < 50f && -50f < (pos.y + colliderRange.y) && (pos.y - colliderRange.y) < 50f )
										{
											f_nextPageNo = i;
											break;
										}
									}
								}
								else
								{
									// A short flick jumps a page in the drag direction. With
									// cellWidth 1000, panel x −200 and a leftward dist, addition
									// is −800, and −(−200 − 800) / 1000 rounds to page 1.
									float addition = f_uiGrid.cellWidth * 0.8f;
									addition = (dist > 0) ? addition : -addition;
									Vector3 originPos = f_uiDraggablePanel.transform.localPosition;
									f_nextPageNo = Mathf.Clamp(Mathf.RoundToInt(-(originPos.x + addition) / f_uiGrid.cellWidth), 0, 1);
								}
								// Each new target restarts the step factor from its largest value.
								f_scrollTime = 0f;
							}
							else
							{
								// スクロールを切る
								f_uiDraggablePanel.currentMomentum = Vector3.zero;
								// Momentum and spring are cleared so the panel's own motion does
								// not fight the manual stepping.
								f_uiDraggablePanel.DisableSpring();
								// スクロール
								Vector3 originPos = f_uiDraggablePanel.transform.localPosition;
								float targetPos = f_nextPageNo * -f_uiGrid.cellWidth;
								// Each frame moves the panel a shrinking share of the remaining
								// distance. The factor is 0.099 on the first step and settles at
								// 0.08 from step 20 on; for example, 500 units left to go gives a
								// first step of 49.5.
								float addition = (targetPos - originPos.x) * ((100f - Mathf.Clamp(f_scrollTime += 1f, 0f, 20f)) * 0.001f);
								Vector3 pos = f_uiDraggablePanel.transform.localPosition;
								pos.x += addition;
								f_uiDraggablePanel.transform.localPosition = pos;
								// The clip range shifts opposite to the panel, so the clipped
								// region stays in place on screen.
								Vector4 cri = f_uiDraggablePanel.panel.clipRange;
								cri.x -= addition;
								f_uiDraggablePanel.panel.clipRange = cri;
								// 設定に満たないscroll量になったらストップ
								if( ((pos.x % f_uiGrid.cellWidth) == 0f) || Mathf.Abs(pos.x - targetPos) < 1f)
								{
									// Snapping to targetPos exactly removes the fractional
									// remainder, and the arrows come back for the new page.
									f_pageNo = f_nextPageNo;
									f_nextPageNo = ConstParams.UNSET;
									f_arrowVisible = true;
									// 移動した分の割り切れていないスクロールを無くす
									pos.x = targetPos;
									f_uiDraggablePanel.transform.localPosition = pos;
									cri.x = -targetPos;
									f_uiDraggablePanel.panel.clipRange = cri;
									UpdatePageNo(f_pageNo);
									f_menuSprites[MENU_FRAME].SetVisible("button_right", f_pageNo == 0);
									f_menuSprites[MENU_FRAME].SetVisible("button_left", f_pageNo != 0);
								}
								else
								{
									// Called with no argument, it works out the page from the
									// panel position, so the indicator follows the animation.
									UpdatePageNo();
								}
							}
						}
						else
						{
							// 仮設定した移動ページを破棄
							f_nextPageNo = ConstParams.UNSET;
							// 移動量が一定を超えたらページ表示を更新
							Vector3 momentum = f_uiDraggablePanel.currentMomentum;
							if( momentum.magnitude > 5f )
							{
								UpdatePageNo();
							}
						}
					}
					else
					{
						// 仮設定した移動ページを破棄
						f_nextPageNo = ConstParams.UNSET;
						// 移動量が一定を超えたらページ表示を更新
						Vector3 momentum = f_uiDraggablePanel.currentMomentum;
						if( momentum.magnitude > 5f )
						{
							UpdatePageNo();
						}
					}
					break;
				 case TouchStatus.Began:
						// Each new touch clears any held button, snap target and pressed-frame
						// count.
						f_touchButtonIndex = ConstParams.UNSET;
						f_nextPageNo = ConstParams.UNSET;
						f_tempTouchCount = 0;
						Vector3 touchPos							= touchPointer.GetTouchPosition(0);
						f_firstTouchPosition						= touchPos;
						// Touch x is offset by the panel's world x, so the button rectangles below
						// are tested against the panel's current scroll.
						touchPos.x	-= f_uiDraggablePanel.transform.position.x;
						// ボタンのタッチ検索
						for( int t = 0; t < 3; t++ )
						{
							Vector3 buttonPos01								= f_menuSprites[MENU_PAGE_01].GetPosition("button_reward_" + string.Format("{0:D2}", (t + 1)));
							Vector3 buttonPos02								= f_menuSprites[MENU_PAGE_01].GetPosition("button_reward_" + string.Format("{0:D2}", (t + 1 + 10)));
							// Page-2 button positions add page 2's local offset inside the grid.
							Vector3 buttonPos03								= f_menuSprites[MENU_PAGE_02].GetPosition("button_reward_" + string.Format("{0:D2}", (t + 1 + 20))) + f_menuSprites[MENU_PAGE_02].GetGameObject().transform.localPosition;
							// Uses strict half-extent bounds. For each column t the rows are
							// checked in order 1, 2, 3, and the first match wins.
							if( (touchPos.x < (buttonPos01.x + f_buttonSize.x) && (buttonPos01.x - f_buttonSize.x) < touchPos.x && touchPos.y < (buttonPos01.y + f_buttonSize.y) && (buttonPos01.y - f_buttonSize.y) < touchPos.y) )
							{
								f_touchButtonIndex = 0 + t;
								break;
							}
							else
							if( (touchPos.x < (buttonPos02.x + f_buttonSize.x) && (buttonPos02.x - f_buttonSize.x) < touchPos.x && touchPos.y < (buttonPos02.y + f_buttonSize.y) && (buttonPos02.y - f_buttonSize.y) < touchPos.y) )
							{
								f_touchButtonIndex = ConstParams.GAME_LEVEL_MAX + t;
								break;
							}
							else
							if( (touchPos.x < (buttonPos03.x + f_buttonSize.x) && (buttonPos03.x - f_buttonSize.x) < touchPos.x && touchPos.y < (buttonPos03.y + f_buttonSize.y) && (buttonPos03.y - f_buttonSize.y) < touchPos.y) )
							{
								f_touchButtonIndex = ConstParams.GAME_LEVEL_MAX * 2 + t;
								break;
							}
						}
					break;
				 case TouchStatus.Moved:
				 case TouchStatus.Stationary:
					if( f_touchButtonIndex != ConstParams.UNSET )
					{
						int tempPageNo = f_touchButtonIndex / ConstParams.GAME_LEVEL_MAX;
						int newPageNo = tempPageNo <= 1 ? 0 : 1;
						// ページ移動縄跳び処理防止
						Vector3 tempTouchPos				= touchPointer.GetTouchPosition(0);
						// Distance is measured from the first touch. Moving past f_pageScrollSize
						// drops the held button, so a drag can never end as a tap.
						if( Mathf.Abs(Vector3.Distance(f_firstTouchPosition, tempTouchPos)) < f_pageScrollSize )
						{
							// 移動したタッチ情報がボタン範囲内に入っている場合のみ演出表現を付加する
							if( f_tempTouchCount++ >= 2 )
							{
								// Because of the post-increment, the pressed look starts on the
								// third in-range frame, and it shows only while the touch lies
								// inside the page rectangle.
								GameObject go			= f_menuSprites[newPageNo].GetGameObject("menu_reward_pg" + (newPageNo+1));
								Vector3 pos				= go.transform.position;
								Vector2 colliderRange	= f_pageSize * 0.5f;
								if( (tempTouchPos.x < (pos.x + colliderRange.x) && (pos.x - colliderRange.x) < tempTouchPos.x && tempTouchPos.y < (pos.y + colliderRange.y) && (pos.y - colliderRange.y) < tempTouchPos.y) )
								{
									// The button's UIButtonOffset and UIButton pressed values are
									// applied by hand, because the button has no collider to drive
									// them.
									f_menuSprites[newPageNo].SetPositionOffset("Background", f_rewardButtons[f_touchButtonIndex].uiButtonOffset.pressed, f_rewardButtons[f_touchButtonIndex].buttonName);
									f_menuSprites[newPageNo].SetColor("Background", f_rewardButtons[f_touchButtonIndex].uiButton.pressed, f_rewardButtons[f_touchButtonIndex].buttonName);
								}
								else
								{
									f_menuSprites[newPageNo].SetPositionOffset("Background", 0f, 0f, 0f, f_rewardButtons[f_touchButtonIndex].buttonName);
									f_menuSprites[newPageNo].SetColor("Background", Color.white, f_rewardButtons[f_touchButtonIndex].buttonName);
								}
							}
						}
						else
						{
							f_menuSprites[newPageNo].SetPositionOffset("Background", 0f, 0f, 0f, f_rewardButtons[f_touchButtonIndex].buttonName);
							f_menuSprites[newPageNo].SetColor("Background", Color.white, f_rewardButtons[f_touchButtonIndex].buttonName);
							f_touchButtonIndex = ConstParams.UNSET;
						}
					}
					break;
				 case TouchStatus.Ended:
					// 現在のスクロール量に応じたSE
					if( f_uiDraggablePanel.currentMomentum.magnitude > 5f )
					{
						// A release with momentum above 5 counts as a page turn and plays se_turn.
						soundPlayer.PlaySe("se_turn");
					}
					if( f_touchButtonIndex != ConstParams.UNSET )
					{
						// ページ移動縄跳び処理防止
						Vector3 endTouchPosition = touchPointer.GetTouchPosition(0);
						// On release only horizontal distance is checked; the index bound keeps
						// the f_unlocks lookup in range.
						if( Mathf.Abs(f_firstTouchPosition.x - endTouchPosition.x) < f_pageScrollSize && f_touchButtonIndex < ConstParams.BAKABON_REWARD_MAX )
						{
							if( f_unlocks[f_touchButtonIndex] == false )
							{
								soundPlayer.PlaySeOneShot("se_bad");
							}
							else
							{
								soundPlayer.PlaySeOneShot("se_decision");
								// Row and column become the reward type and level by cast, so
								// Reward.Type and GameLevel must number in row and column order.
								// With GAME_LEVEL_MAX 3, index 5 gives type 1 and level 2.
								f_selectedType = (Reward.Type)(f_touchButtonIndex / ConstParams.GAME_LEVEL_MAX);
								f_selectedGameLevel = (ConstParams.GameLevel)(f_touchButtonIndex % ConstParams.GAME_LEVEL_MAX);
								// Goes to PageFocus rather than RewardOpen, so the panel first
								// centres on the chosen page.
								SetPhase((int)Phase.PageFocus);
							}
						}
						// 参照されているページ番号を再取得
						int tempPageNo = f_touchButtonIndex / ConstParams.GAME_LEVEL_MAX;
						int newPageNo = tempPageNo <= 1 ? 0 : 1;
						// The held button's look is reset whether or not a reward was selected.
						f_menuSprites[newPageNo].SetPositionOffset("Background", 0f, 0f, 0f, f_rewardButtons[f_touchButtonIndex].buttonName);
						f_menuSprites[newPageNo].SetColor("Background", Color.white, f_rewardButtons[f_touchButtonIndex].buttonName);
						f_touchButtonIndex = ConstParams.UNSET;
					}
					break;
				}

				// 移動距離が一定より伸びたときに左右の矢印部分を非表示
				if( touchPointer.GetTouchStatus(0) != TouchStatus.None && f_arrowVisible == true )
				{
					Vector3 momentum = f_uiDraggablePanel.currentMomentum;
					// Moving more than 10 pixels, or momentum above 5, hides both arrows; the
					// cleared f_arrowVisible then makes the release code snap the panel.
					if( momentum.magnitude > 5f || Mathf.Abs(f_firstTouchPosition.x - touchPointer.GetTouchPosition(0).x) > 10f )
					{
						f_arrowVisible = false;
						f_menuSprites[MENU_FRAME].SetVisible("button_right", false);
						f_menuSprites[MENU_FRAME].SetVisible("button_left", false);
					}
				}
			}
			// If any path left MenuSelect this frame, buttons are disabled at once, so no second
			// press is read before the next phase runs.
			if( GetPhase() != (int)Phase.MenuSelect )
			{
				Disable();
			}
		}

		private void _PageScroll()
		{
			if( GetPhaseTime() == 0 )
			{
				// f_moving is cleared here and set again by MovePage; the following frames wait
				// for CompleteUpdateValue to clear it.
				f_moving = false;
				f_uiDraggablePanel.currentMomentum = Vector3.zero;
				f_uiDraggablePanel.DisableSpring();
				// The panel is disabled so dragging cannot fight the tween; MenuSelect re-enables
				// it on its first frame.
				f_uiDraggablePanel.enabled = false;
				MovePage(f_pageNo * -f_uiGrid.cellWidth);
				f_menuSprites[MENU_FRAME].SetVisible("button_right", false);
				f_menuSprites[MENU_FRAME].SetVisible("button_left", false);
				UpdatePageNo(f_pageNo);
			}
			else
			if( f_moving == false )
			{
				f_arrowVisible = true;
				f_menuSprites[MENU_FRAME].SetVisible("button_right", f_pageNo == 0);
				f_menuSprites[MENU_FRAME].SetVisible("button_left", f_pageNo != 0);
				SetPhase((int)Phase.MenuSelect);
			}
		}

		private void _PageFocus()
		{
			if( GetPhaseTime() == 0 )
			{
				Disable();
				f_uiDraggablePanel.currentMomentum = Vector3.zero;
				f_uiDraggablePanel.DisableSpring();
				f_uiDraggablePanel.enabled = false;
				// Only the Bakabon type lives on page 1; every other type centres page 0.
				f_pageNo = (f_selectedType == Reward.Type.Bakabon) ? 1 : 0;
				// An 8-frame tween lasts 8 / SystemWork.FPS seconds, and the phase waits 10
				// frames, so it has ended by the time RewardOpen starts.
				MovePage(f_pageNo * -f_uiGrid.cellWidth, 8);
				f_menuSprites[MENU_FRAME].SetVisible("button_right", false);
				f_menuSprites[MENU_FRAME].SetVisible("button_left", false);
				UpdatePageNo(f_pageNo);
			}
			else
			if( GetPhaseTime() >= 10 )
			{
				SetPhase((int)Phase.RewardOpen);
			}
		}

		private void MovePage(float x, int frameCount = -1)
		{
			f_moving = true;
			// iTween calls UpdateValue and CompleteUpdateValue on gameObject by name, so those
			// methods must keep their names and signatures. Without a frame count the move takes
			// 0.6 seconds.
			iTween.ValueTo(gameObject, iTween.Hash(
				 "from", f_uiDraggablePanel.transform.localPosition.x
				,"to", x
				,"easeType", "easeOutQuad"
				,"time", frameCount == -1 ? 0.6f : (float)frameCount / (float)SystemWork.FPS
				,"onupdate", "UpdateValue"
				,"oncomplete", "CompleteUpdateValue"
				));
		}

		private void UpdateValue(float value)
		{
			Vector3 pos = f_uiDraggablePanel.transform.localPosition;
			pos.x = value;
			f_uiDraggablePanel.transform.localPosition = pos;
			Vector4 cri = f_uiDraggablePanel.panel.clipRange;
			// Setting clip x to the negative of panel x keeps the visible window fixed while the
			// pages slide.
			cri.x = -value;
			f_uiDraggablePanel.panel.clipRange = cri;
		}

		private void CompleteUpdateValue()
		{
			f_moving = false;
		}

		private void _RewardOpen()
		{
			if( GetPhaseTime() == 0 )
			{
				// Buttons stay disabled while the fade-out plays; the next phase starts only once
				// the wipe stops.
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
				Disable();
			}
			else
			if( !Work.wipe.IsPlaying() )
			{
				for( int i = 0; i < f_menuSprites.Length; i++ )
				{
					// All four menus are hidden while the reward task is on screen.
					f_menuSprites[i].SetVisible(false);
				}
				SetPhase((int)Phase.Reward);
			}
		}

		private void _Reward()
		{
			// The child Reward task is created on the first frame. Setting f_reward back to null
			// when it exits lets the next visit create a fresh one.
			if( f_reward == null )
			{
				f_reward = AddTask("Reward", "reward") as Reward;
				f_reward.Open(f_selectedType, f_selectedGameLevel, Reward.OpenOption.Simple);
			}
			else
			if( f_reward.IsExited() )
			{
				f_reward = null;
				SetPhase((int)Phase.RewardClose);
			}
		}

		private void _RewardClose()
		{
			if( GetPhaseTime() == 0 )
			{
				// Every menu sprite is made visible again while the fade-in plays.
				Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
				for( int i = 0; i < f_menuSprites.Length; i++ )
				{
					f_menuSprites[i].SetVisible(true);
				}
			}
			else
			if( !Work.wipe.IsPlaying() )
			{
				SetPhase((int)Phase.MenuSelect);
			}
		}

		private void _MenuClose()
		{
			if( GetPhaseTime() == 0 )
			{
				Disable();
				Vector3 pos = f_menuSprites[MENU_FRAME].GetPosition("button_back");
				// The back button slides 200 units down over 7 frames.
				f_menuSprites[MENU_FRAME].MovePosition("button_back", pos.x, pos.y - 200f, pos.z, 7, MoveMode.Add);
			}
			else
			if( GetPhaseTime() == 8 )
			{
				// From frame 8 the subtitle shrinks to zero over 10 frames.
				f_menuSprites[MENU_FRAME].MoveScale("Subtitle", 0f, 0f, 1f, 10, MoveMode.Add);
			}

			// After 20 frames every close animation has finished; a blank wipe is started before
			// the task exits.
			if( GetPhaseTime() >= 20 )
			{
				Work.wipe.Play(Wipe.Type.CustomColorBlank);
				Exit();
			}
			else
			if( GetPhaseTime() <= 10 && GetPhaseTime() % 2 == 0 )
			{
				int n = 0;
				if( GetPhaseTime() % 4 == 0 )
				{
					// This reverses the open order: frames 0, 2, 4, 6, 8, 10 give 13, 03, 12, 02,
					// 11, 01. For example, frame 2 gives 3 − 0 = 3.
					n = 3 - (GetPhaseTime() / 4) + 10;
				}
				else
				{
					n = 3 - ((GetPhaseTime() - 2) / 4);
				}
				string no	= string.Format("{0:D2}", n);
				f_menuSprites[MENU_PAGE_01].MoveScale("button_reward_" + no, 0f, 0f, 1f, 7, MoveMode.Sub);
				if( GetPhaseTime() % 4 == 0 )
				{
					// Page-2 buttons shrink on frames 0, 4 and 8 as 23, 22, 21. Their numbers are
					// always two digits, so no D2 format is needed.
					f_menuSprites[MENU_PAGE_02].MoveScale("button_reward_" + (3 - (GetPhaseTime() / 4) + 20), 0f, 0f, 1f, 7, MoveMode.Sub);
				}
			}
		}

		/// <summary>
		/// Covers all three frame buttons and all nine reward buttons; Disable below handles
		/// exactly the same set.
		/// </summary>
		private void Enable()
		{
			// 戻る・ページ移動ボタン有効化
			f_menuSprites[MENU_FRAME].EnableButton("button_back");
			f_menuSprites[MENU_FRAME].EnableButton("button_right");
			f_menuSprites[MENU_FRAME].EnableButton("button_left");
			// リワードボタン有効化
			f_menuSprites[MENU_PAGE_01].EnableButton("button_reward_01");
			f_menuSprites[MENU_PAGE_01].EnableButton("button_reward_02");
			f_menuSprites[MENU_PAGE_01].EnableButton("button_reward_03");
			f_menuSprites[MENU_PAGE_01].EnableButton("button_reward_11");
			f_menuSprites[MENU_PAGE_01].EnableButton("button_reward_12");
			f_menuSprites[MENU_PAGE_01].EnableButton("button_reward_13");
			f_menuSprites[MENU_PAGE_02].EnableButton("button_reward_21");
			f_menuSprites[MENU_PAGE_02].EnableButton("button_reward_22");
			f_menuSprites[MENU_PAGE_02].EnableButton("button_reward_23");
		}

		private void Disable()
		{
			// 戻る・ページ移動ボタン無効化
			f_menuSprites[MENU_FRAME].DisableButton("button_back");
			f_menuSprites[MENU_FRAME].DisableButton("button_right");
			f_menuSprites[MENU_FRAME].DisableButton("button_left");
			// リワードボタン無効化
			f_menuSprites[MENU_PAGE_01].DisableButton("button_reward_01");
			f_menuSprites[MENU_PAGE_01].DisableButton("button_reward_02");
			f_menuSprites[MENU_PAGE_01].DisableButton("button_reward_03");
			f_menuSprites[MENU_PAGE_01].DisableButton("button_reward_11");
			f_menuSprites[MENU_PAGE_01].DisableButton("button_reward_12");
			f_menuSprites[MENU_PAGE_01].DisableButton("button_reward_13");
			f_menuSprites[MENU_PAGE_02].DisableButton("button_reward_21");
			f_menuSprites[MENU_PAGE_02].DisableButton("button_reward_22");
			f_menuSprites[MENU_PAGE_02].DisableButton("button_reward_23");
		}

		// ページ切り替え時の表示アップデート
		private void UpdatePageNo(int pageNo = -1, bool soundOnly = false)
		{
			// Without a second page the indicators are hidden, so nothing is updated.
			if( Work.bakabonAppeared == true )
			{
				if( pageNo == ConstParams.UNSET )
				{
					// 現在位置を取得
					Vector3 nowPos = f_uiDraggablePanel.transform.localPosition;
					// For example, with cellWidth 1000 and panel x −1400, round(1.4) = 1, so page
					// 1; results are clamped to 0–1.
					pageNo	= Mathf.Clamp(Mathf.RoundToInt(-nowPos.x / f_uiGrid.cellWidth), 0, 1);
				}
				// 表示アップデート
				if( soundOnly == false )
				{
					for( int i = 0; i < 2; i++ )
					{
						// When soundOnly is true, the indicator sprites are left as they are.
						f_menuSprites[MENU_FRAME].ChangeSprite("" + i, pageNo == i ? "reward_page_on" : "reward_page_off");
					}
				}
			}
		}

		public void Temp()
		{
		}
	}
}
