/*
 * A tutorial screen task run per frame by a phase state machine in OnUpdate. It fades in, slides
 * up the exit buttons and waits for a topic choice. It then builds a horizontally scrolling strip
 * of image panels for that topic inside a draggable panel and grid, with page arrows and a page
 * counter. Closing the detail view destroys the panels and goes back to FadeIn, while the exit
 * buttons fade out and end the task. Each phase does its setup when GetPhaseTime() is 0 and moves
 * on once a wipe, tween or count finishes, with buttons disabled through each transition.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia {

	public class Howto : Task {
			
		/// <summary>
		/// OnUpdate casts GetPhase() to this enum, so every SetPhase call passes one of these
		/// values cast to int.
		/// </summary>
		private enum Phase {
			FadeIn,
			ContentOpen,
			ContentSelect,
			DetailOpen,
			DetailButtonOpen,
			DetailSelect,
			DetailClose,

			DetailScroll,
			
			FadeOut,
		};
		/// <summary>
		/// The topic shown in the detail view; its int value indexes the rows of PageMaxes and
		/// PanelMenuNames, so the order here must match both tables.
		/// </summary>
		private enum Type {
			Make,
			ShopMode,
			TimeMode,
			EndlessMode,
		};
		/// <summary>
		/// Selects which single exit button SetExitButtonType shows.
		/// </summary>
		public enum ExitButtonType {
			Menu,
			Back,
		};

		/// <summary>
		/// Indices into f_menuSprites; CreateSprite gives every index above 0 the menu MenuNames[i
		/// - 1], so content, scroll and detail-button menus map to the three names in order.
		/// </summary>
		private const int MENU_BUTTON      = 0;
		private const int MENU_CONTENT     = 1;
		private const int MENU_SCROLL      = 2;
		private const int MENU_DETAIL_BUTTON = 3;
		private const int MENU_MAX         = 4;
		/// <summary>
		/// Loaded in OnAwake and unloaded in OnDestroy; their order must stay in step with the
		/// MENU_ indices above.
		/// </summary>
		private static string[] MenuNames = {
			"menu_tutorial",
			"menu_tutorial_scroll",
			"dialog_tutorial"
		};
		/// <summary>
		/// Page count per Type, used to build that many panels from the matching PanelMenuNames
		/// row; for example Make builds 10 panels and EndlessMode builds 1.
		/// </summary>
		private static int[] PageMaxes = {
			10,
			4,
			1,
			1
		};
		/// <summary>
		/// Ten slots per Type row, of which only the first PageMaxes[type] are ever loaded or
		/// unloaded, so the empty trailing slots are never read; adding a page means filling a slot
		/// and raising PageMaxes.
		/// </summary>
		private static string[,] PanelMenuNames = {
			{
				"img_tutorial_make_00",
				"img_tutorial_make_01",
				"img_tutorial_make_02",
				"img_tutorial_make_03",
				"img_tutorial_make_04",
				"img_tutorial_make_05",
				"img_tutorial_make_06",
				"img_tutorial_make_07",
				"img_tutorial_make_08",
				"img_tutorial_make_09"
			},
			{
				"img_tutorial_stage_00",
				"img_tutorial_stage_01",
				"img_tutorial_stage_02",
				"img_tutorial_stage_03",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
			},
			{
				"img_tutorial_attack_00",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
			},
			{
				"img_tutorial_endress_00",
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
				string.Empty,
			},
		};

		private const int SPRITE_BG = 0;
		private const int SPRITE_MAX = 1;

		/// <summary>
		/// Set by _ContentSelect and read by _DetailOpen to choose the panel row.
		/// </summary>
		private Type f_type;

		/// <summary>
		/// Taken from the scroll menu in CreateSprite; its local x and its panel's clipRange.x are
		/// kept as negatives of each other so the clip window follows the content.
		/// </summary>
		private UIDraggablePanel f_draggablePanel;

		private UIGrid f_uiGrid;

		/// <summary>
		/// Zero-based page the strip is settled on; page i is shown when the panel sits at x = -i *
		/// cellWidth.
		/// </summary>
		private int f_pageNo;
		
		/// <summary>
		/// Last value shown by UpdatePageNo, kept only to play the turn sound when the shown page
		/// changes.
		/// </summary>
		private int f_lastPageNo;
		
		private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];

		private Sprite[] f_sprites = new Sprite[SPRITE_MAX];

		/// <summary>
		/// Panels built by _DetailOpen for the current topic; _DetailClose exits and clears them.
		/// </summary>
		private List<MenuSprite> f_panelSprites = new List<MenuSprite>();

		/// <summary>
		/// Phase entered after the fade-out wipe; leaving it at FadeOut makes _FadeOut end the task
		/// instead.
		/// </summary>
		private Phase f_nextPhase = Phase.FadeOut;

		/// <summary>
		/// Touch position recorded on Began, used to measure how far a swipe travelled.
		/// </summary>
		private Vector3 f_firstTouchPosition = new Vector3();

		/// <summary>
		/// Snap target chosen after a drag is released; ConstParams.UNSET while no target has been
		/// picked.
		/// </summary>
		private int f_nextPageNo = ConstParams.UNSET;

		// 移動中かどうか
		private bool f_moving = false;

		/// <summary>
		/// Cleared as soon as a drag starts, which also forces the release branch to snap even if
		/// the panel happens to rest on a cell boundary.
		/// </summary>
		private bool f_arrowVisbile = true;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Howto() {
			
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void OnAwake() {
			base.OnAwake();

			// Panel menus are not loaded here; _DetailOpen loads each one on demand.
			pdb.LoadMenu( MenuNames, "MenuPrefabs/tutorial/" );
			pdb.LoadMenu( "menu_dialog_01", "MenuPrefabs/common/" );
			
			// Must follow the loads above, because CreateSprite assigns these menus and looks up
			// objects inside them.
			CreateSprite();
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void OnUpdate() {
			base.OnUpdate();
			
			switch( (Phase)GetPhase() ) {
			case Phase.FadeIn:
				_FadeIn();
				break;
			case Phase.ContentOpen:
				_ContentOpen();
				break;
			case Phase.ContentSelect:
				_ContentSelect();
				break;
			case Phase.DetailOpen:
				_DetailOpen();
				break;
			case Phase.DetailButtonOpen:
				_DetailButtonOpen();
				break;
			case Phase.DetailSelect:
				_DetailSelect();
				break;
			case Phase.DetailClose:
				_DetailClose();
				break;

			case Phase.DetailScroll:
				_DetailScroll();
				break;

			case Phase.FadeOut:
				_FadeOut();
				break;
			}
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public override void OnDestroy() {
			base.OnDestroy();

			// Unloads the fixed menus and every panel slot that _DetailOpen could have loaded,
			// walking each Type row up to its PageMaxes count.
			pdb.UnloadMenu( MenuNames );
			pdb.UnloadMenu( "menu_dialog_01" );
			for( int i = 0; i < PageMaxes[0]; ++i ) {
				pdb.UnloadMenu( PanelMenuNames[ 0, i ] );
			}
			for( int i = 0; i < PageMaxes[1]; ++i ) {
				pdb.UnloadMenu( PanelMenuNames[ 1, i ] );
			}
			for( int i = 0; i < PageMaxes[2]; ++i ) {
				pdb.UnloadMenu( PanelMenuNames[ 2, i ] );
			}
			for( int i = 0; i < PageMaxes[3]; ++i ) {
				pdb.UnloadMenu( PanelMenuNames[ 3, i ] );
			}
		}

		/// <summary>
		/// フェードイン
		/// </summary>
		private void _FadeIn() {
			// First frame: start the wipe, show the menus and background, and push both exit
			// buttons 200 down by offset so _ContentOpen can slide them in; buttons stay disabled
			// until ContentSelect.
			if( GetPhaseTime() == 0 ) {
				Work.wipe.Play( Wipe.Type.CustomColorFadeIn );

				f_menuSprites[0].SetVisible( true );
				f_menuSprites[1].SetVisible( true );
				f_sprites[0].SetVisible( true );

				f_menuSprites[0].SetPositionOffset( "button_menu", 0, -200, 0 );
				f_menuSprites[0].SetPositionOffset( "button_back", 0, -200, 0 );
				Disable();
			} else if( Work.wipe.IsPlaying() == false ) {
				// Runs every time FadeIn completes, including after returning from a detail view,
				// so the read flag, achievement report and save repeat on each return.
				Work.gameServiceManager.ReportAchievement( AchievementManager.GetAchievementID( ConstParams.Achievement.ReadHowto ), 1, 1, true );
				Work.gameData.howtoRead = true;
				Work.Save( Work.SaveType.Game );

				SetPhase( (int)Phase.ContentOpen );
			}
		}

		/// <summary>
		/// 説明メニューオープン
		/// </summary>
		private void _ContentOpen() {
			if( GetPhaseTime() == 0 ) {
				// Reads the buttons' resting positions, clears the offset, places them 200 below
				// and tweens them back over 7; the phase moves on once phase time exceeds the same
				// 7.
				var posMenu = f_menuSprites[0].GetPosition( "button_menu" );
				var posBack = f_menuSprites[0].GetPosition( "button_back" );
				f_menuSprites[0].SetPositionOffset( "button_menu", 0, 0, 0 );
				f_menuSprites[0].SetPositionOffset( "button_back", 0, 0, 0 );

				f_menuSprites[0].SetPosition( "button_menu", posMenu.x, posMenu.y - 200, posMenu.z );
				f_menuSprites[0].SetPosition( "button_back", posBack.x, posBack.y - 200, posBack.z );
				f_menuSprites[0].MovePosition( "button_menu", posMenu, 7, MoveMode.Sub );
				f_menuSprites[0].MovePosition( "button_back", posBack, 7, MoveMode.Sub );
			} else if( GetPhaseTime() > 7 ) {
				SetPhase( (int)Phase.ContentSelect );
			}
		}

		/// <summary>
		/// 説明メニュー選択
		/// </summary>
		private void _ContentSelect() {
			if( GetPhaseTime() == 0 ) {
				// Buttons are enabled only on entry and were disabled by the fade that led here.
				Enable();
			}

			if( f_menuSprites[0].IsButtonDecided( "button_menu" ) || f_menuSprites[0].IsButtonDecided( "button_back" ) ) { // ト書きか戻る
				PlayFadeOut( Phase.FadeOut );
			} else if( f_menuSprites[1].IsButtonDecided( "button_make" ) ) {
				f_type = Type.Make;
				PlayFadeOut( Phase.DetailOpen );
			} else if( f_menuSprites[1].IsButtonDecided( "button_stage" ) ) {
				f_type = Type.ShopMode;
				PlayFadeOut( Phase.DetailOpen );
			} else if( f_menuSprites[1].IsButtonDecided( "button_attack" ) ) {
				f_type = Type.TimeMode;
				PlayFadeOut( Phase.DetailOpen );
			} else if( f_menuSprites[1].IsButtonDecided( "button_endress" ) ) {
				f_type = Type.EndlessMode;
				PlayFadeOut( Phase.DetailOpen );
			}
		}

		/// <summary>
		/// 説明詳細オープン
		/// </summary>
		private void _DetailOpen() {
			if( GetPhaseTime() == 0 ) {
				// Input stays off while the strip is built and the wipe plays.
				Disable();
				Work.wipe.Play( Wipe.Type.CustomColorFadeIn );

				f_pageNo = 0;
				f_nextPageNo = ConstParams.UNSET;
				// Panel i is placed at i * cellWidth under the grid; for example with a cellWidth
				// of 640, page 2 sits at 1280 and is shown when the panel is at -1280.
				int pageMax = PageMaxes[ (int)f_type ];
				for( var i = 0; i < pageMax; ++i ) {
					if( pdb.ExistsMenu( PanelMenuNames[ (int)f_type, i ] ) == false ) {
						pdb.LoadMenu( PanelMenuNames[ (int)f_type, i ], "MenuPrefabs/tutorial/" );
					}
					MenuSprite sprite = AddMenuSprite( "MenuSprite", "menuSprite_" + i );
					sprite.SetMenu( PanelMenuNames[ (int)f_type, i ] );
					sprite.SetParent( f_uiGrid.gameObject );
					sprite.SetPosition( i * f_uiGrid.cellWidth, 0.0f, 0.0f );
					f_panelSprites.Add( sprite );
				}

				// Clears leftover momentum, spring and drag offset so a new topic always starts on
				// page 0 with the clip aligned.
				f_draggablePanel.currentMomentum = Vector3.zero;
				f_draggablePanel.DisableSpring();
				f_draggablePanel.SetDragAmount( 0f, 0f, false );
				f_draggablePanel.ResetPosition();
				var clipRange = f_draggablePanel.panel.clipRange;
				clipRange.x = 0.0f;
				f_draggablePanel.panel.clipRange = clipRange;

				// Swaps menus: the contents and exit menus hide, the strip and detail buttons
				// show, next appears only with more than one page, and the contents button is
				// pushed down for _DetailButtonOpen to slide in.
				f_menuSprites[2].SetPosition( "SelectMenu_ScrollList", 0f, 0f, 0f );
				f_menuSprites[1].SetVisible( false );
				f_menuSprites[0].SetVisible( false );
				f_menuSprites[2].SetVisible( true );
				f_menuSprites[3].SetVisible( true );
				f_menuSprites[3].SetVisible( "button_next", ( f_panelSprites.Count > 1 ) );
				f_menuSprites[3].SetVisible( "button_prev", false );
				f_menuSprites[3].SetPositionOffset( "button_contents", 0, -200, 0 );
				UpdatePageNo( 0 );
				SetPageMax( pageMax );
			} else if( Work.wipe.IsPlaying() == false ) {
				SetPhase( (int)Phase.DetailButtonOpen );
			}
		}

		/// <summary>
		/// 説明詳細ボタンオープン
		/// </summary>
		private void _DetailButtonOpen() {
			if( GetPhaseTime() == 0 ) {
				// The same slide-in as _ContentOpen, applied to the contents button.
				var posMenu = f_menuSprites[3].GetPosition( "button_contents" );
				f_menuSprites[3].SetPositionOffset( "button_contents", 0, 0, 0 );

				f_menuSprites[3].SetPosition( "button_contents", posMenu.x, posMenu.y - 200, posMenu.z );
				f_menuSprites[3].MovePosition( "button_contents", posMenu, 7, MoveMode.Sub );
			} else if( GetPhaseTime() > 7 ) {
				SetPhase( (int)Phase.DetailSelect );
			}
		}

		/// <summary>
		/// 説明詳細選択
		/// </summary>
		private void _DetailSelect() {
			if( GetPhaseTime() == 0 ) {
				Enable();
				// Dragging is turned back on here because _DetailScroll disables the panel during
				// arrow tweens.
				f_draggablePanel.enabled = true;
			}

			if( f_menuSprites[3].IsButtonDecided( "button_contents" ) ) {
				Disable();
				SetPhase( (int)Phase.DetailClose );
			} else if( f_menuSprites[3].IsButtonDecided( "button_next" ) ) {
				// The clamp keeps the target within the built panels, so pressing next on the last
				// page or prev on the first page changes nothing and stays in this phase.
				int pageNo = Mathf.Clamp( f_pageNo + 1, 0, f_panelSprites.Count - 1 );
				if( f_pageNo != pageNo ) {
					f_pageNo = pageNo;
					SetPhase( (int)Phase.DetailScroll );
				}
			} else if( f_menuSprites[3].IsButtonDecided( "button_prev" ) ) {
				int pageNo = Mathf.Clamp( f_pageNo - 1, 0, f_panelSprites.Count - 1 );
				if( f_pageNo != pageNo ) {
					f_pageNo = pageNo;
					SetPhase( (int)Phase.DetailScroll );
				}
			} else {
				// No finger down (the old "Released"): the same snap as StageSelect's TouchStatus.None.
				if( touchPointer.GetTouchStatus( 0 ) == TouchStatus.None ) {
					// Snapping waits until drag momentum has fallen below 20, so a fling can coast
					// before being pulled to a page.
					if( f_draggablePanel.currentMomentum.magnitude < 20f ) {
						// A snap is needed when a drag hid the arrows or the panel rests off a
						// cell boundary; otherwise only the counter is refreshed.
						if( f_arrowVisbile == false || f_draggablePanel.transform.localPosition.x % f_uiGrid.cellWidth != 0.0f ) {
							if( f_nextPageNo == ConstParams.UNSET ) {
								var delta = touchPointer.GetTouchPosition( 0).x - f_firstTouchPosition.x;
								// Taps under 30 units and swipes of a full cell or more choose the
								// page whose Background overlaps a 50-unit square around the world
								// origin, falling back to the current page when none does.
								if( Mathf.Abs( delta ) >= f_uiGrid.cellWidth || Mathf.Abs( delta ) < 30f ) {
									f_nextPageNo = f_pageNo;
									for( int i = 0; i < f_panelSprites.Count; ++i ) {
										if( f_panelSprites[i] == null ) {
											continue;
										}
										GameObject gameObject;
										gameObject = f_panelSprites[i].GetGameObject( "Background" );
										if( gameObject == null ) {
											continue;
										}
										var pos = gameObject.transform.position;
										var amariX = gameObject.transform.localScale.x * 0.5f;
										var amariY = gameObject.transform.localScale.y * 0.5f;
										if( -50.0f < pos.x + amariX && pos.x - amariX < 50.0f ) {
											if( -50.0f < pos.y + amariY && pos.y - amariY < 50.0f ) {
												f_nextPageNo = i;
												break;
											}
										}
									}
								} else {
									// Medium swipes bias the position by 80% of a cell in the
									// swipe direction and round; for example with cellWidth 640, x
									// = -200 and a leftward delta of -150, -(-200 - 512) / 640 =
									// 1.11 rounds to page 1.
									var screenOffset = f_uiGrid.cellWidth * 0.8f * ( delta > 0.0f ? 1 : -1 );
									var localPosition = f_draggablePanel.transform.localPosition;
									f_nextPageNo = Mathf.Clamp( (int)Mathf.Round( -( localPosition.x + screenOffset ) / f_uiGrid.cellWidth ), 0, f_panelSprites.Count - 1);
								}
							}
							
							// Each frame moves the panel a quarter of the remaining distance to
							// the target and shifts the clip the opposite way so the view stays
							// aligned.
							f_draggablePanel.currentMomentum = Vector3.zero;
							f_draggablePanel.DisableSpring();

							var pos1 = f_draggablePanel.transform.localPosition;
							var targetPosX = f_nextPageNo * -f_uiGrid.cellWidth;
							var upX = ( targetPosX - pos1.x ) * 0.25f;
							var posX = f_draggablePanel.transform.localPosition;
							posX.x += upX;
							f_draggablePanel.transform.localPosition = posX;
							var posClip = f_draggablePanel.panel.clipRange;
							posClip.x -= upX;
							f_draggablePanel.panel.clipRange = posClip;

							// Once on a cell boundary or within 1 unit of the target, the page is
							// committed, arrows return except at the ends, and position and clip
							// are set exactly.
							if( posX.x % f_uiGrid.cellWidth == 0f || Mathf.Abs( posX.x - targetPosX ) < 1.0f ) {
								f_pageNo = f_nextPageNo;
								f_nextPageNo = ConstParams.UNSET;
								f_arrowVisbile = true;
								f_menuSprites[3].SetVisible( "button_next", !( f_pageNo == f_panelSprites.Count - 1 ) );
								f_menuSprites[3].SetVisible( "button_prev", !( f_pageNo == 0 ) );

								posX.x = targetPosX;
								f_draggablePanel.transform.localPosition = posX;
								posClip.x = -targetPosX;
								f_draggablePanel.panel.clipRange = posClip;

								UpdatePageNo( f_pageNo );
							} else {
								UpdatePageNo( -1 );
							}
						} else {
							// Still moving or already aligned: drop any pending target and refresh
							// the counter from the current position.
							f_nextPageNo = ConstParams.UNSET;
							UpdatePageNo( -1 );
						}
					} else {
						f_nextPageNo = ConstParams.UNSET;
						UpdatePageNo( -1 );
					}
				} else {
					// A new touch records its start and cancels any snap still in progress.
					if( touchPointer.GetTouchStatus( 0) == TouchStatus.Began ) {
						f_firstTouchPosition = touchPointer.GetTouchPosition( 0);
						f_nextPageNo = ConstParams.UNSET;
					}
					if( f_arrowVisbile == true ) {
						// Arrows hide once the panel moves with momentum above 5 or the finger
						// travels more than 10 units horizontally.
						if( f_draggablePanel.currentMomentum.magnitude > 5f || ( touchPointer.GetTouchStatus( 0) != TouchStatus.None && Mathf.Abs( f_firstTouchPosition.x - touchPointer.GetTouchPosition( 0).x ) > 10.0f ) ) {
							f_arrowVisbile = false;
							f_menuSprites[3].SetVisible( "button_next", false );
							f_menuSprites[3].SetVisible( "button_prev", false );
						}
					}
				}
			}
		}

		/// <summary>
		/// 説明詳細クローズ
		/// </summary>
		private void _DetailClose() {
			if( GetPhaseTime() == 0 ) {
				// After the fade-out, the panels are destroyed and the detail menus hidden before
				// FadeIn reshows the contents menu.
				Work.wipe.Play( Wipe.Type.CustomColorFadeOut );
			} else if( Work.wipe.IsPlaying() == false ) {
				foreach( MenuSprite sprite in f_panelSprites ) {
					sprite.Exit();
				}
				f_panelSprites.Clear();

				f_menuSprites[2].SetVisible( false );
				f_menuSprites[3].SetVisible( false );
				SetPhase( (int)Phase.FadeIn );
			}
		}

		/// <summary>
		/// 説明詳細移動
		/// </summary>
		private void _DetailScroll() {
			if( GetPhaseTime() == 0 ) {
				// Input and dragging are switched off so the tween alone moves the strip; the
				// counter updates before the move starts.
				Disable();
				f_draggablePanel.currentMomentum = Vector3.zero;
				f_draggablePanel.DisableSpring();
				f_draggablePanel.enabled = false;
				MovePanels( f_pageNo * -f_uiGrid.cellWidth );
				f_menuSprites[3].SetVisible( "button_next", false );
				f_menuSprites[3].SetVisible( "button_prev", false );
				UpdatePageNo( f_pageNo );
			} else if( IsPanelMoving() == false ) {
				f_arrowVisbile = true;
				f_menuSprites[3].SetVisible( "button_next", !( f_pageNo == f_panelSprites.Count - 1 ) );
				f_menuSprites[3].SetVisible( "button_prev", !( f_pageNo == 0 ) );
				SetPhase( (int)Phase.DetailSelect );
			}
		}

		/// <summary>
		/// フェードアウト
		/// </summary>
		private void _FadeOut() {
			if( GetPhaseTime() == 0 ) {
				Disable();
				Work.wipe.Play( Wipe.Type.CustomColorFadeOut );
			} else if( Work.wipe.IsPlaying() == false ) {
				// FadeOut as the stored phase means the fade was for leaving, so the task exits;
				// otherwise the stored phase starts.
				if( f_nextPhase == Phase.FadeOut ) {
					Exit();
				} else {
					SetPhase( (int)f_nextPhase );
				}
			}
		}

		/// <summary>
		/// スプライトの生成
		/// </summary>
		private void CreateSprite() {
			for( int i = 0; i < f_menuSprites.Length; ++i ) {
				// Index 0 is configured after the loop, as it takes the common dialog menu instead
				// of a MenuNames entry.
				f_menuSprites[ i ] = AddMenuSprite( "MenuSprite", "menuSprite" );

				if( i != MENU_BUTTON ) {
					// 左上のボタン以外の表示をオフにしておく
					f_menuSprites[ i ].SetMenu( MenuNames[ i - 1 ] );
					f_menuSprites[ i ].SetPosition( 0f, 0f, ConstParams.LAYER_MAIN_UI - i );
					f_menuSprites[ i ].SetVisible( false );
				}
			}

			for( int i = 0; i < f_sprites.Length; ++i ) {
				f_sprites[i] = AddSprite( "Sprite", "sprite" );
			}

			f_menuSprites[ MENU_BUTTON ].SetMenu( "menu_dialog_01" );
			f_menuSprites[ MENU_BUTTON ].SetPosition( 0f, 0f, ConstParams.LAYER_MAIN_UI );
			
			// Hides the dialog buttons this screen does not use; SetExitButtonType can show
			// button_back again later.
			f_menuSprites[ MENU_BUTTON ].SetVisible( "button_back", false );
			
			f_menuSprites[ MENU_BUTTON ].SetVisible( "button_title", false );
			
			f_menuSprites[ MENU_BUTTON ].SetVisible( "button_howto", false );
			
			f_menuSprites[ MENU_BUTTON ].SetVisible( "button_sound", false );

			f_menuSprites[ MENU_BUTTON   ].SetButtonSound( "button_menu"      , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_BUTTON   ].SetButtonSound( "button_menu"      , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_BUTTON   ].SetButtonSound( "button_back"      , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_BUTTON   ].SetButtonSound( "button_back"      , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_DETAIL_BUTTON ].SetButtonSound( "button_next"   , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_DETAIL_BUTTON ].SetButtonSound( "button_prev"   , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_DETAIL_BUTTON ].SetButtonSound( "button_contents", "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_DETAIL_BUTTON ].SetButtonSound( "button_contents", "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_DETAIL_BUTTON ].SetButtonSound( "button_back"   , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_DETAIL_BUTTON ].SetButtonSound( "button_back"   , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_make"      , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_make"      , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_stage"     , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_stage"     , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_attack"    , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_attack"    , "se_decision", MenuSprite.ButtonEventType.Decided );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_endress"   , "se_select"  , MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_CONTENT  ].SetButtonSound( "button_endress"   , "se_decision", MenuSprite.ButtonEventType.Decided );
			// Reparents the subtitle object directly under the detail menu's root object.
			f_menuSprites[ MENU_DETAIL_BUTTON ].GetGameObject( "subtitle" ).transform.parent = f_menuSprites[ MENU_DETAIL_BUTTON ].GetGameObject().transform;

			f_sprites[ SPRITE_BG ].SetImage( "plane_sprite" );
			f_sprites[ SPRITE_BG ].SetPosition( 0.0f, 0.0f, ConstParams.LAYER_BG );
			// The background covers half the menu camera's width and height and stays hidden until
			// _FadeIn shows it.
			f_sprites[ SPRITE_BG ].SetScale( Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.5f, 1.0f );
			f_sprites[ SPRITE_BG ].SetColor(ConstParams.COLOR_BG_MENU);
			f_sprites[ SPRITE_BG ].SetVisible( false );

			// Both lookups need the scroll menu assigned above; all paging code depends on these
			// two references.
			f_draggablePanel = f_menuSprites[2].GetGameObject( "SelectMenu_ScrollList" ).GetComponent<UIDraggablePanel>();
			f_uiGrid = f_menuSprites[2].GetGameObject( "Grid_ScrollList" ).GetComponent<UIGrid>();
		}

		// スワイプボタンなどを有効にする
		private void Enable() {
			f_menuSprites[ MENU_BUTTON ].EnableButton( "button_menu"      );
			f_menuSprites[ MENU_BUTTON ].EnableButton( "button_back"      );
			f_menuSprites[ MENU_CONTENT ].EnableButton( "button_make"       );
			f_menuSprites[ MENU_CONTENT ].EnableButton( "button_stage"      );
			f_menuSprites[ MENU_CONTENT ].EnableButton( "button_attack"     );
			f_menuSprites[ MENU_CONTENT ].EnableButton( "button_endress"    );
			f_menuSprites[ MENU_DETAIL_BUTTON ].EnableButton( "button_contents"  );
			f_menuSprites[ MENU_DETAIL_BUTTON ].EnableButton( "button_next"      );
			f_menuSprites[ MENU_DETAIL_BUTTON ].EnableButton( "button_prev"      );
		}

		// スワイプボタンなどを無効にする
		private void Disable() {
			f_menuSprites[ MENU_BUTTON ].DisableButton( "button_menu"      );
			f_menuSprites[ MENU_BUTTON ].DisableButton( "button_back"      );
			f_menuSprites[ MENU_CONTENT ].DisableButton( "button_make"       );
			f_menuSprites[ MENU_CONTENT ].DisableButton( "button_stage"      );
			f_menuSprites[ MENU_CONTENT ].DisableButton( "button_attack"     );
			f_menuSprites[ MENU_CONTENT ].DisableButton( "button_endress"    );
			f_menuSprites[ MENU_DETAIL_BUTTON ].DisableButton( "button_contents"  );
			f_menuSprites[ MENU_DETAIL_BUTTON ].DisableButton( "button_next"      );
			f_menuSprites[ MENU_DETAIL_BUTTON ].DisableButton( "button_prev"      );
		}

		/// <summary>
		/// フェードアウトの開始
		/// </summary>
		/// <param name="nextPhase">遷移ステート</param>
		private void PlayFadeOut( Phase nextPhase = Phase.FadeOut) {
			// Input is disabled before the fade so no button can fire during it.
			Disable();
			f_nextPhase = nextPhase;
			SetPhase( (int)Phase.FadeOut );
		}
		/// <summary>
		/// When pageNo equals ConstParams.UNSET, the page is taken from the panel position: for
		/// example x = -1300 with cellWidth 640 gives 2.03, which rounds to page 2 and shows 3. A
		/// change of page plays se_turn.
		/// </summary>
		private void UpdatePageNo( int pageNo = -1 ) {
			if( pageNo == ConstParams.UNSET ) {
				pageNo = Mathf.Clamp( (int)Mathf.Round( -f_draggablePanel.transform.localPosition.x / f_uiGrid.cellWidth ), 0, f_panelSprites.Count - 1 );
			}
			if( f_lastPageNo != pageNo ) {
				soundPlayer.PlaySe( "se_turn" );
			}
			f_lastPageNo = pageNo;
			f_menuSprites[3].SetNumberValue( "number_00_s_olive_0", pageNo + 1, MenuSprite.AlignmentType.Center );
		}
		private void SetPageMax( int pageMax ) {
			f_menuSprites[3].SetNumberValue( "number_01_s_olive_0", pageMax, MenuSprite.AlignmentType.Center );
		}
		private void MovePanels( float x ) {
			// Set before the tween starts so IsPanelMoving reports true from the next frame until
			// the oncomplete callback.
			f_moving = true;

			// iTween calls UpdateValue and CompleteUpdateValue by name on this object, so renaming
			// either method stops the scroll from moving or finishing.
			iTween.ValueTo( this.gameObject, iTween.Hash( "from", f_draggablePanel.transform.localPosition.x, "to", x,
														"easeType", "easeOutQuad", "time", 0.6f,
														"onupdate","UpdateValue", "oncomplete", "CompleteUpdateValue") );
		}

		/// <summary>
		/// 説明詳細移動中か
		/// </summary>
		/// <returns>移動中:true,そうでない:false</returns>
		public bool IsPanelMoving() {
			return f_moving;
		}
		
		private void UpdateValue(float value) {
			// Moves the strip and keeps clipRange.x equal to the negated position, matching the
			// drag snap's alignment.
			var pos = f_draggablePanel.transform.localPosition;
			pos.x = value;
			f_draggablePanel.transform.localPosition = pos;
			
			var clip = f_draggablePanel.panel.clipRange;
			clip.x = -value;
			f_draggablePanel.panel.clipRange = clip;
		}
		private void CompleteUpdateValue () {
			f_moving = false;
		}

		/// <summary>
		/// 一時停止設定
		/// </summary>
		/// <param name="pauseGroup">一時停止設定</param>
		public void SetPauseGroup( Base.PauseGroup pauseGroup ) {
			// Passes the pause group to every menu sprite and the background so they pause
			// together with the task.
			base.SetPauseGroup( pauseGroup );
			
			f_menuSprites[ (int)MENU_BUTTON ].SetPauseGroup( pauseGroup );
			f_menuSprites[ (int)MENU_CONTENT ].SetPauseGroup( pauseGroup );
			f_menuSprites[ (int)MENU_SCROLL ].SetPauseGroup( pauseGroup );
			f_menuSprites[ (int)MENU_DETAIL_BUTTON ].SetPauseGroup( pauseGroup );

			f_sprites[ (int)SPRITE_BG ].SetPauseGroup( pauseGroup );
		}
		public void SetExitButtonType( ExitButtonType exitButtonType ) {
			// Exactly one of the two exit buttons is shown, depending on the requested type.
			if( exitButtonType == ExitButtonType.Menu ) {
				f_menuSprites[0].SetVisible( "button_menu", true );
				f_menuSprites[0].SetVisible( "button_back", false );
			} else {
				f_menuSprites[0].SetVisible( "button_menu", false );
				f_menuSprites[0].SetVisible( "button_back", true );
			}
		}
	};
};
