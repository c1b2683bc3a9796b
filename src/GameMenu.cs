/*
 * Runs the in-game menu layer: it builds guest, griddle and topping bands under one top-parent
 * sprite, scrolls that parent between five areas, and runs a per-update phase machine for button
 * input and short UI animations. OnUpdate calls one phase handler per update. _MenuSelect polls
 * buttons and records a MenuItem and the chosen items, and callers read them through IsMenuDecide,
 * GetSelectedMenuItem, GetSelectedItemType and ResetMenuItem. Move animates an area change through
 * the MenuScroll phase, while SetArea and Reset jump there at once. Enable and Disable gate
 * buttons per area, and HitHoleCollider and HitTrayCollider map touches to objects registered in
 * CreateSprite. CreateSprite, called from OnAwake, fills every array that the other members index,
 * so it must run first.
 */
using UnityEngine;
using System;

namespace Evlelia {
	/// <summary>
	/// One Task instance owns both menus and all background sprites; phase numbers passed to
	/// SetPhase and read by GetPhase are the private Phase enum cast to int.
	/// </summary>
	public class GameMenu : Task {

		// 固定机能
		private const int   MOVE_TIME = 10;                     // 移動に掛かる時間

		/// <summary>
		/// Index into f_menuSprites of the "menu_play_top" menu, which holds the balloon button and
		/// the top guide.
		/// </summary>
		private const int   MENU_GUEST_FRAME   = 0;             // メニュー：ゲスト周り
		/// <summary>
		/// Index into f_menuSprites of the "menu_play_game" menu, which holds the arrows, item
		/// rows, timer, pause and tray buttons.
		/// </summary>
		private const int   MENU_PLAY_UI       = 1;             // メニュー：プレイ画面のUI

		/// <summary>
		/// Length of f_menuSprites; CreateSprite makes one MenuSprite per slot.
		/// </summary>
		private const int   MENU_MAX           = 2;

		/// <summary>
		/// Index of the invisible container sprite; both menus and every other background sprite
		/// hang under it, so moving it scrolls the whole scene vertically.
		/// </summary>
		private const int   SPRITE_TOP_PARENT   = 0;
		/// <summary>
		/// Flat colour plane behind the guest band at y 0.
		/// </summary>
		private const int   SPRITE_GUEST_BG     = 1;
		/// <summary>
		/// Left and right griddle sprites share the "bg_middle" image at y -height; the right one
		/// is mirrored by an x scale of -1.
		/// </summary>
		private const int   SPRITE_GRIDDLE_LEFT = 2;
		private const int   SPRITE_GRIDDLE_RIGHT = 3;
		/// <summary>
		/// Flat colour plane behind the topping band at y -2*height.
		/// </summary>
		private const int   SPRITE_TOPPING_BG   = 4;
		/// <summary>
		/// "bg_bottom" tray, which also parents the balloon icon, ball counter, finish, order,
		/// order guide and trash parts.
		/// </summary>
		private const int   SPRITE_TRAY         = 5;
		/// <summary>
		/// Black overlay used by the order-confirm phases; only set up in Shop mode.
		/// </summary>
		private const int   SPRITE_FADE         = 6;

		/// <summary>
		/// Length of f_sprites; the setup loops in CreateSprite run once per index from 0 up to
		/// this value.
		/// </summary>
		private const int   SPRITE_MAX          = 7;

		/// <summary>
		/// The five screen positions the menu can scroll to; Num is not a position but the default
		/// argument to Enable and Disable, meaning every group.
		/// </summary>
		public enum AreaType{
			Guest = 0,
			GriddleLeft,
			GriddleCenter,
			GriddleRight,
			Topping,
			Num,
		}
		/// <summary>
		/// Area currently shown; during a scroll it still holds the origin until tick f_moveTime+1
		/// of MenuScroll.
		/// </summary>
		private AreaType    f_areaType;
		/// <summary>
		/// Destination of the running or last scroll; SetArea sets it equal to f_areaType so no
		/// scroll is pending.
		/// </summary>
		private AreaType    f_nextAreaType;
		/// <summary>
		/// Area that Up from Topping and Down from Guest return to; Move records it before each
		/// real move, and Reset puts it back to GriddleCenter.
		/// </summary>
		private AreaType    f_prevAreaType = AreaType.GriddleCenter;
		
		/// <summary>
		/// Both arrays are filled by CreateSprite, one element per MENU_ and SPRITE_ index.
		/// </summary>
		private MenuSprite[]    f_menuSprites = new MenuSprite[MENU_MAX];
		private Sprite[]        f_sprites = new Sprite[SPRITE_MAX];

		/// <summary>
		/// The two item rows are reparented above the top parent in CreateSprite, so they do not
		/// scroll with it; OnDestroy destroys these two objects explicitly.
		/// </summary>
		private MenuSprite.ObjectInfo   f_griddleMenuInfo;
		private MenuSprite.ObjectInfo   f_toppingMenuInfo;
		/// <summary>
		/// Handle to the balloon icon after it is moved under the tray sprite.
		/// </summary>
		private MenuSprite.ObjectInfo   f_balloonInfo;
		/// <summary>
		/// Raised by _MenuDecide and lowered again when _MenuSelect restarts at phase time 0 or
		/// when ResetMenuItem runs, so it is only up between those points.
		/// </summary>
		private bool                f_menuDecided = false;                  // メニューが決定したか

		/// <summary>
		/// Values _MenuSelect stores in f_selectedMenuItem; several buttons can map to one value,
		/// for example ArrowDown.
		/// </summary>
		public enum MenuItem{
			None = 0,           // 何もなし
			Item,               // アイテム
			Pause,              // ポーズ
			Done,               // 終了
			ArrowUp,            // 矢印UP
			ArrowDown,          // 矢印DOWN
			ArrowLeft,          // 矢印LEFT
			ArrowRight,         // 矢印RIGHT
			Balloon,            // バルーン
			Order,              // 注文書
			Trash,              // ゴミ箱
		}
		/// <summary>
		/// Stays as set after the MenuDecide round trip until ResetMenuItem or the next MenuSelect
		/// entry clears it.
		/// </summary>
		private MenuItem                    f_selectedMenuItem = MenuItem.None;     // 選択されたメニュー番号

		/// <summary>
		/// Indexed by ItemAreaType: slot 0 (Griddle) takes the "m" row choices, slot 1 (Topping)
		/// the "b" row choices; Reset fills both with None.
		/// </summary>
		private ConstParams.ItemType[]      f_selectedItemTypes = new ConstParams.ItemType[(int)ItemAreaType.Num];   // 選択されたアイテムの種類

		/// <summary>
		/// Last state pushed to the finish button; starts false to match the "se_bad" decide sound
		/// set in CreateSprite, so ActivateDoneButton only reworks the button when this changes.
		/// </summary>
		private bool                    f_activate = false;

		/// <summary>
		/// Griddle holes, indexed by the numbers CreateSprite assigns while renaming "Null_0N"
		/// children of both griddle sprites.
		/// </summary>
		private GameObject[]            f_holeObjects = new GameObject[Game.HOLE_MAX];
		/// <summary>
		/// "Button" children of the middle and bottom guide menus; Enable only enables a guide
		/// button while its object here is active.
		/// </summary>
		private GameObject              f_middleGuideObject;
		private GameObject              f_bottomGuideObject;
		/// <summary>
		/// Tray slots, where a child named with integer n is stored at index n-1.
		/// </summary>
		private GameObject[]            f_trayObjects = new GameObject[Game.TRAY_PUT_MAX];

		/// <summary>
		/// Scroll length for the current MenuScroll; all three stages of that phase are timed from
		/// it.
		/// </summary>
		private int                     f_moveTime = MOVE_TIME;
		/// <summary>
		/// When false, a scroll leaves the arrows and guides at zero scale and skips the tray-guide
		/// refresh.
		/// </summary>
		private bool                    f_arrowShown = true;

		/// <summary>
		/// Accumulated angle in degrees for the timer bob in UpdateAngryTimeBase; Reset zeroes it.
		/// </summary>
		private int                     f_timeAngle = 0;

		private float                   f_alphaCount = 0;
		/// <summary>
		/// Last count given to SetTrayGuide; the guide sprite is swapped only when the count
		/// differs, and 0 matches the sprite CreateSprite sets.
		/// </summary>
		private int                     f_count;

		/// <summary>
		/// Indexed by (int)BalloonType, so the order here must follow Start, End, Sorry.
		/// </summary>
		private static readonly string[] BalloonSpriteNames = {
			"button_game_start",
			"button_game_end",
			"button_game_sorry",
		};

		/// <summary>
		/// Builds every sprite, then zero-scales the arrows and hides the timer so nothing shows
		/// until SetArea, Reset or OpenMenuPart brings it back.
		/// </summary>
		public override void OnAwake(){
			base.OnAwake();
			
			CreateSprite();
            HideMenuPart();
        }
		
		/// <summary>
		/// One step of the current phase runs per update; each handler stages its work on
		/// GetPhaseTime and moves on by calling SetPhase.
		/// </summary>
		public override void OnUpdate(){
			base.OnUpdate();
			
			switch((Phase)GetPhase()){
			
			case Phase.MenuSelect:  _MenuSelect();  break;                  // メニュー選択中
            case Phase.MenuDecide:  _MenuDecide();  break;                  // メニュー決定した
			case Phase.MenuScroll:  _MenuScroll();  break;                  // UIのスクロール
			case Phase.BalloonButtonOpen: _BalloonButtonOpen(); break;      // バルーンのボタン出現
			case Phase.BalloonButtonClose : _BalloonButtonClose(); break;   // バルーンのボタン消滅
            case Phase.PartOpen: _PartOpen(); break;                        // UIパーツ出現
			case Phase.OrderConfirmOpen: _OrderConfirmOpen(); break;        // 注文書の確認
			case Phase.OrderConfirm: _OrderConfirm(); break;                // 注文書の確認
			case Phase.OrderConfirmClose : _OrderConfirmClose(); break;     // 注文書の確認
			}
		}
		
		/// <summary>
		/// Only the two reparented item rows are destroyed here.
		/// </summary>
		public override void OnDestroy(){
			base.OnDestroy();

			UnityEngine.Object.Destroy(f_griddleMenuInfo.gameObject);
			UnityEngine.Object.Destroy(f_toppingMenuInfo.gameObject);
		}

		#region フェーズ 

		//  メニュー選択
		private void _MenuSelect(){
			// On each entry the previous choice is cleared and the tray is forced back to full
			// opacity, cancelling any fade started by HideTray.
			if(GetPhaseTime() == 0){
				f_menuDecided = false;
				f_selectedMenuItem = MenuItem.None;
                f_sprites[SPRITE_TRAY].CancelMoveAlpha();
			    f_sprites[SPRITE_TRAY].SetAlpha(255);
			}
			
			// Item buttons react on touch through IsButtonTouched, while the others wait for
			// IsButtonDecided; only the first matching branch is taken per update, so this order
			// sets priority.
			if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_m_item01_griddle01")){
				f_selectedMenuItem = MenuItem.Item;
				// An "m" row touch writes griddle slot 0; the "b" row branches below write topping
				// slot 1.
				f_selectedItemTypes[0] = ConstParams.ItemType.Oil;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_m_item01_griddle02")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[0] = ConstParams.ItemType.Dough;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_m_item01_griddle03")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[0] = ConstParams.ItemType.Octopus;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_m_item01_griddle04")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[0] = ConstParams.ItemType.Pick;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_b_item01_griddle01")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[1] = ConstParams.ItemType.Sauce;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_b_item01_griddle02")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[1] = ConstParams.ItemType.Mayonnaise;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_b_item01_griddle03")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[1] = ConstParams.ItemType.Driebonito;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_b_item01_griddle04")){
				f_selectedMenuItem = MenuItem.Item;
				f_selectedItemTypes[1] = ConstParams.ItemType.Seaweed;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_pause")){
				// Pause, finish and the arrows below only register on a decide event, not on a
				// plain touch.
				f_selectedMenuItem = MenuItem.Pause;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_b_finish")){
				f_selectedMenuItem = MenuItem.Done;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_up")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_b_guide")){
				// Both the up arrow and the bottom guide report ArrowUp.
				f_selectedMenuItem = MenuItem.ArrowUp;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_down")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_m_guide")
				|| f_menuSprites[MENU_GUEST_FRAME].IsButtonDecided("button_t_guide")){
				// The down arrow, the middle guide and the guest band's top guide all report
				// ArrowDown; the top guide lives in the guest frame menu.
				f_selectedMenuItem = MenuItem.ArrowDown;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_left")){
				f_selectedMenuItem = MenuItem.ArrowLeft;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_right")){
				f_selectedMenuItem = MenuItem.ArrowRight;
			}
			else if(f_menuSprites[MENU_GUEST_FRAME].IsButtonDecided("button_game_start")){
				// The balloon button is read from the guest frame menu, not the play UI.
				f_selectedMenuItem = MenuItem.Balloon;
			}
		    else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_order")){
				f_selectedMenuItem = MenuItem.Order;
			}
			else if(f_menuSprites[MENU_PLAY_UI].IsButtonDecided("button_trash")){
				f_selectedMenuItem = MenuItem.Trash;
			}

			// Any choice hands over to MenuDecide, which raises f_menuDecided and comes straight
			// back here.
			if(f_selectedMenuItem != MenuItem.None){
				SetPhase((int)(Phase.MenuDecide));
			}

			// 現状トッピング
			if(f_areaType == AreaType.Topping){
				// In the topping area the finish button follows Work.game.IsDone() every update;
				// ActivateDoneButton does nothing while the value is unchanged.
				ActivateDoneButton(Work.game.IsDone());
			}
		}
		
		//  メニュー決定した
		private void _MenuDecide(){
			// A one-step phase: after it, MenuSelect restarts at phase time 0 and clears the flag
			// again, so IsMenuDecide is true only in that window.
			f_menuDecided = true;
            
			SetPhase((int)(Phase.MenuSelect));
		}
		
		// UIのスクロール
		private void _MenuScroll(){

			// Three stages: at tick 0 all moves start, at tick f_moveTime+1 the destination
			// becomes current and its arrows grow, at tick f_moveTime+6 off-screen parts are
			// hidden and MenuSelect resumes; with the default 10 these are ticks 0, 11 and 16.
			if(GetPhaseTime() == 0){
				        
				// Every arrow and guide shrinks to zero over 5 ticks and the "left"/"right" parts
				// fade out, so none of them shows while the scene moves.
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",          0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
                f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",        0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
                f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",        0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
                f_menuSprites[MENU_PLAY_UI].MoveScale("button_right",       0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_m_guide",     0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_b_guide",     0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
				f_menuSprites[MENU_GUEST_FRAME].MoveScale("button_t_guide", 0,0,1, 5, MoveMode.Sub);   // とりあえず消しておく
				
				f_menuSprites[MENU_PLAY_UI].MoveAlpha("left",    0, 5, MoveMode.Sub);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].MoveAlpha("right",    0, 5, MoveMode.Sub);   // とりあえず消しておく
				
				// The outer switch picks the destination; f_areaType still holds the origin, which
				// the inner checks use to choose the path.
				switch(f_nextAreaType){
				
				case AreaType.Guest:
					
					// The guest frame is deactivated at the end of scrolls into other bands, so it
					// is switched back on before the move starts.
					f_menuSprites[MENU_GUEST_FRAME].GetGameObject().SetActive(true);
					f_sprites[SPRITE_GUEST_BG].SetVisible(true);
					
					// Leaving the topping band passes the griddle band, and both griddle sprites
					// were deactivated when the topping scroll ended, so they are reactivated
					// here.
					if(f_areaType == AreaType.Topping){
						f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(true);
						f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(true);
					}
					
					// トップを上に
					f_sprites[SPRITE_TOP_PARENT].MovePosition(0, 0, 0, f_moveTime, MoveMode.Sub);
					
					// トップメニューボタンを下に
					f_menuSprites[MENU_PLAY_UI].MovePosition(0, 0, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Sub);
					
					// 自分分のボタンを上に
					if(f_areaType == AreaType.Topping){
						// Item rows rest at y 21 while in use and are parked at y 321 otherwise;
						// here the topping row is sent to the parked position.
						f_menuSprites[MENU_PLAY_UI].MovePosition("button_b_item",  0, 321, 0, f_moveTime, MoveMode.Linear);
					}
					else{
						f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);
						// Only the griddle row is made visible here before being sent to the
						// parked position.
						f_menuSprites[MENU_PLAY_UI].MovePosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
					}
					
					break;
					
				case AreaType.GriddleLeft:
					
					// The top parent rises by one camera height so the griddle band, placed at y
					// -height, fills the view, and the play UI follows it down.
					f_menuSprites[MENU_PLAY_UI].SetVisible(true);
					f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(true);
					
					// トップメニューボタンを下に
					f_menuSprites[MENU_PLAY_UI].MovePosition(0, -Work.menuCamera.rect.height, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Sub);
					
					// 自分分のボタンを上に
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);
					
					// From Guest or Topping only the vertical scroll is needed; from GriddleCenter
					// the griddle pair slides sideways instead.
					switch(f_areaType){
					case AreaType.Guest:
					case AreaType.Topping:
						// トップを上に
						f_sprites[SPRITE_TOP_PARENT].MovePosition(0, Work.menuCamera.rect.height, 0, f_moveTime, MoveMode.Sub);
						// The griddle row rises to y 21, and from Topping the topping row parks at
						// y 321 at the same time.
						f_menuSprites[MENU_PLAY_UI].MovePosition("button_m_item",  0, 21, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
						if(f_areaType == AreaType.Topping){
							f_menuSprites[MENU_PLAY_UI].MovePosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
						}
						break;
					case AreaType.GriddleCenter:
						// Both griddle sprites shift to x 480 so the left half comes into view;
						// GriddleRight below uses -480 for the other half.
						float px = 480f;
						float py = Work.menuCamera.rect.height;
						f_sprites[SPRITE_GRIDDLE_LEFT].MovePosition(px, -py, ConstParams.LAYER_BG -0.5f, f_moveTime, MoveMode.Sub);
						f_sprites[SPRITE_GRIDDLE_RIGHT].MovePosition(px, -py, ConstParams.LAYER_BG -0.5f, f_moveTime, MoveMode.Sub);
						break;
					}
					
					break;
					
				case AreaType.GriddleCenter:
					
					// The centre view needs both halves, so both griddle sprites are activated.
					f_menuSprites[MENU_PLAY_UI].SetVisible(true);
					f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(true);
					f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(true);
					
					// トップメニューボタンを下に
					f_menuSprites[MENU_PLAY_UI].MovePosition(0, -Work.menuCamera.rect.height, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Sub);
					
					// 自分分のボタンを上に
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);
					
					switch(f_areaType){
					case AreaType.Guest:
					case AreaType.Topping:
						// トップを上に
						f_sprites[SPRITE_TOP_PARENT].MovePosition(0, Work.menuCamera.rect.height, 0, f_moveTime, MoveMode.Sub);
						// Only on this path does the griddle row's rise depend on f_arrowShown.
						if(f_arrowShown){
							f_menuSprites[MENU_PLAY_UI].MovePosition("button_m_item",  0, 21, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
						}
						if(f_areaType == AreaType.Topping){
							f_menuSprites[MENU_PLAY_UI].MovePosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
						}
						break;
					case AreaType.GriddleLeft:
					case AreaType.GriddleRight:
						// Coming from a side view, both halves return to x 0.
						float py = Work.menuCamera.rect.height;
						f_sprites[SPRITE_GRIDDLE_LEFT].MovePosition(0, -py, ConstParams.LAYER_BG -0.5f, f_moveTime, MoveMode.Sub);
						f_sprites[SPRITE_GRIDDLE_RIGHT].MovePosition(0, -py, ConstParams.LAYER_BG -0.5f, f_moveTime, MoveMode.Sub);
						break;
					}
					
					break;
					
				case AreaType.GriddleRight:
					f_menuSprites[MENU_PLAY_UI].SetVisible(true);
					// Only the right half is activated; the left one is turned off in the cleanup
					// stage.
					f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(true);
					
					// トップメニューボタンを下に
					f_menuSprites[MENU_PLAY_UI].MovePosition(0, -Work.menuCamera.rect.height, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Sub);
					
					// 自分分のボタンを上に
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);
					
					switch(f_areaType){
					case AreaType.Guest:
					case AreaType.Topping:
						// トップを上に
						f_sprites[SPRITE_TOP_PARENT].MovePosition(0, Work.menuCamera.rect.height, 0, f_moveTime, MoveMode.Sub);
						// Same vertical path as GriddleLeft: the griddle row rises, and from
						// Topping the topping row parks.
						f_menuSprites[MENU_PLAY_UI].MovePosition("button_m_item",  0, 21, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
						if(f_areaType == AreaType.Topping){
							f_menuSprites[MENU_PLAY_UI].MovePosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
						}
						break;
					case AreaType.GriddleCenter:
						// Mirror of the GriddleLeft case: both sprites slide to x -480.
						float px = -480f;
						float py = Work.menuCamera.rect.height;
						f_sprites[SPRITE_GRIDDLE_LEFT].MovePosition(px, -py, ConstParams.LAYER_BG -0.5f, f_moveTime, MoveMode.Sub);
						f_sprites[SPRITE_GRIDDLE_RIGHT].MovePosition(px, -py, ConstParams.LAYER_BG -0.5f, f_moveTime, MoveMode.Sub);
						break;
					}
					
					break;
					
				case AreaType.Topping:
					
					// The topping band sits at y -2*height, so the top parent rises by twice the
					// camera height and the play UI drops by the same amount.
					f_menuSprites[MENU_PLAY_UI].SetVisible(true);
					f_sprites[SPRITE_TOPPING_BG].SetVisible(true);
					f_sprites[SPRITE_TRAY].GetGameObject().SetActive(true);
					
					// 画面を上に
					f_sprites[SPRITE_TOP_PARENT].MovePosition(0, Work.menuCamera.rect.height*2, 0, f_moveTime, MoveMode.Sub);

					// トップメニューボタンを下に
					f_menuSprites[MENU_PLAY_UI].MovePosition(0, -Work.menuCamera.rect.height*2, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Sub);
					
					// 自分分のボタンを上に
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_finish", true);
					// The topping row rises to y 21 while the griddle row parks at y 321.
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", true);
					f_menuSprites[MENU_PLAY_UI].MovePosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
					f_menuSprites[MENU_PLAY_UI].MovePosition("button_b_item",  0, 21, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
					
					// 後処理
					ActivateDoneButton(Work.game.IsDone());
					// The finish button state is pushed once here, before MenuSelect keeps
					// refreshing it each update.
					break;

				}

			}
			else if(GetPhaseTime() == (f_moveTime+1)){

				// Moves of length f_moveTime are done one tick earlier, so the destination is
				// committed here; with the default 10 this is tick 11.
				f_areaType = f_nextAreaType;

				// Scales and alphas are set to zero outright, so every arrow and guide starts from
				// nothing before the destination's set grows back.
				f_menuSprites[MENU_PLAY_UI].SetScale("button_up",          0,0,1);   // とりあえず消しておく
                f_menuSprites[MENU_PLAY_UI].SetScale("button_down",        0,0,1);   // とりあえず消しておく
                f_menuSprites[MENU_PLAY_UI].SetScale("button_left",        0,0,1);   // とりあえず消しておく
                f_menuSprites[MENU_PLAY_UI].SetScale("button_right",       0,0,1);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].SetScale("button_m_guide",     0,0,1);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].SetScale("button_b_guide",     0,0,1);   // とりあえず消しておく
				f_menuSprites[MENU_GUEST_FRAME].SetScale("button_t_guide", 0,0,1);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].SetAlpha("left",    0);   // とりあえず消しておく
				f_menuSprites[MENU_PLAY_UI].SetAlpha("right",    0);   // とりあえず消しておく

				// The middle guide image follows the number of topping balls; SetTrayGuide only
				// acts when the current or next area is a griddle.
				if(f_arrowShown){
					SetTrayGuide(Work.game.CountToppingBall());
				}
				
				// Per destination the matching arrows grow back over 5 ticks, and in griddle areas
				// the up arrow only returns in Shop mode.
				switch(f_nextAreaType){
				case AreaType.Guest:
					// The guest band has no down arrow in the play UI; the guest frame's top guide
					// takes that role.
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_down", false);
					f_menuSprites[MENU_GUEST_FRAME].SetVisible("button_t_guide", true);
					if(f_arrowShown){
						f_menuSprites[MENU_GUEST_FRAME].MoveScale("button_t_guide", 1,1,1, 5, MoveMode.Sub);
					}
					break;
				case AreaType.GriddleLeft:
					if(f_arrowShown){
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",  1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_right", 1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_m_guide", 1,1,1, 5, MoveMode.Sub);
						if(Work.gameMode == ConstParams.GameMode.Shop){
							f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",    1,1,1, 5, MoveMode.Sub);
						}
					}
					// The "left"/"right" parts fade back in even when f_arrowShown is false.
					f_menuSprites[MENU_PLAY_UI].MoveAlpha("left",    255, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveAlpha("right",    255, 5, MoveMode.Sub);
					break;
				case AreaType.GriddleCenter:
					if(f_arrowShown){
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_down", 1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_left", 1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_right",1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_m_guide", 1,1,1, 5, MoveMode.Sub);
						if(Work.gameMode == ConstParams.GameMode.Shop){
							f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",    1,1,1, 5, MoveMode.Sub);
						}
					}
					f_menuSprites[MENU_PLAY_UI].MoveAlpha("left",    255, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveAlpha("right",    255, 5, MoveMode.Sub);
					break;
				case AreaType.GriddleRight:
					if(f_arrowShown){
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",  1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",  1,1,1, 5, MoveMode.Sub);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_m_guide", 1,1,1, 5, MoveMode.Sub);
						if(Work.gameMode == ConstParams.GameMode.Shop){
							f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",    1,1,1, 5, MoveMode.Sub);
						}
					}
					f_menuSprites[MENU_PLAY_UI].MoveAlpha("left",    255, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveAlpha("right",    255, 5, MoveMode.Sub);
					break;
				case AreaType.Topping:
					if(f_arrowShown){
                        // Activating the bottom guide object also lets Enable turn on
                        // "button_b_guide" from now on.
                        f_bottomGuideObject.SetActive(true);
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_b_guide", 1,1,1, 5, MoveMode.Sub);
					}
					break;
				}
			}
			else if(GetPhaseTime() == (f_moveTime+5+1)){
			    
				// Five ticks after the arrows start growing, parts outside the committed area are
				// switched off; with the default 10 this runs at tick 16.
				switch(f_areaType){
				    
				case AreaType.Guest:
					// Both griddles and both item rows go off and the rows snap back to the parked
					// y 321.
					f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(false);
					f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(false);
					
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
					
					f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
					f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
					break;
					
				case AreaType.GriddleLeft:
				case AreaType.GriddleCenter:
				case AreaType.GriddleRight:
					
					// Griddle views drop the guest background, the tray, the topping background,
					// the guest frame and the topping row.
					f_sprites[SPRITE_GUEST_BG].SetVisible(false);
					
					// A side view turns off the opposite half; the centre view keeps both.
					if(f_areaType == AreaType.GriddleRight){
					    f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(false);
					}
					else if(f_areaType == AreaType.GriddleLeft){
					    f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(false);
					}

					f_sprites[SPRITE_TRAY].GetGameObject().SetActive(false);
					f_sprites[SPRITE_TOPPING_BG].SetVisible(false);

					f_menuSprites[MENU_GUEST_FRAME].GetGameObject().SetActive(false);
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
					break;
					
				case AreaType.Topping:
					// The topping view drops both griddles, the guest frame, the griddle row and
					// the down arrow.
					f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(false);
					f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(false);
					
					f_menuSprites[MENU_GUEST_FRAME].GetGameObject().SetActive(false);
					
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_down", false);
					break;
				}
				
				// The scroll ends here; f_areaType now equals f_nextAreaType.
				SetPhase((int)(Phase.MenuSelect));
            }
		}

		// バルーン操作の上出現
		private void _BalloonButtonOpen(){
			if(GetPhaseTime() == 0){
				// The balloon button is shown at zero scale and grows to full size over 10 ticks.
				ShowBalloonButton();
				f_menuSprites[MENU_GUEST_FRAME].SetScale("button_game_start", 0,0,1);
				f_menuSprites[MENU_GUEST_FRAME].MoveScale("button_game_start", 1,1,1, 10, MoveMode.Sub);
			}
			else if(f_menuSprites[MENU_GUEST_FRAME].IsScaleMoving() == false){
				// Once the guest frame reports no scale movement, the guest buttons are enabled
				// and input resumes.
				Enable(AreaType.Guest);
				SetPhase((int)Phase.MenuSelect);
			}
		}
		
		// バルーン操作の消滅
		private void _BalloonButtonClose(){
			if(GetPhaseTime() == 0){
				// Shrinks the balloon button from full size to zero over 10 ticks; it is hidden
				// only after the shrink ends.
				f_menuSprites[MENU_GUEST_FRAME].SetScale("button_game_start", 1,1,1);
				f_menuSprites[MENU_GUEST_FRAME].MoveScale("button_game_start", 0,0,1, 10, MoveMode.Sub);
			}
			else if(f_menuSprites[MENU_GUEST_FRAME].IsScaleMoving() == false){
				// The button is hidden but not disabled here.
				HideBalloonButton();
				SetPhase((int)Phase.MenuSelect);
			}
		}

		/// <summary>
		/// Brings in the timer and arrows at the start of play: at tick 0 the timer slides in and
		/// the griddle row rises, at tick 10 the arrows grow, after tick 15 MenuSelect resumes.
		/// </summary>
		private void _PartOpen(){
			if(GetPhaseTime() == 0){
				ShowMenuPart();
				f_menuSprites[MENU_PLAY_UI].MovePosition("button_m_item",  0, 21, ConstParams.LAYER_MAIN_UI -0.5f, f_moveTime, MoveMode.Linear);
				if(Work.gameMode != ConstParams.GameMode.Endless){
					// Outside Endless mode the timer and its digits are dropped 150 below their
					// resting place and slide back over 10 ticks.
					Vector3 timeBasePos = f_menuSprites[MENU_PLAY_UI].GetPosition("time");
					Vector3 numberPos = f_menuSprites[MENU_PLAY_UI].GetPosition("number_00_m_brown_0");
					
					f_menuSprites[MENU_PLAY_UI].SetPosition("time", timeBasePos.x, timeBasePos.y - 150, timeBasePos.z);
					f_menuSprites[MENU_PLAY_UI].SetPosition("number_00_m_brown_0", numberPos.x, numberPos.y - 150, numberPos.z);
					
					f_menuSprites[MENU_PLAY_UI].MovePosition("time", timeBasePos, 10, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MovePosition("number_00_m_brown_0", numberPos, 10, MoveMode.Sub);
				}
				// Phase time is pushed to 1 so the tick-0 branch cannot run again.
				SetPhaseTime(1);
			}
			else if(GetPhaseTime() == 10){
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",    1,1,1, 5, MoveMode.Sub);
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",  1,1,1, 5, MoveMode.Sub);
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",  1,1,1, 5, MoveMode.Sub);
				f_menuSprites[MENU_PLAY_UI].MoveScale("button_right", 1,1,1, 5, MoveMode.Sub);
				if(f_areaType == AreaType.Guest){
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",    0,0,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",  1,1,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",  0,0,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_right", 0,0,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_GUEST_FRAME].MoveScale("button_t_guide", 1,1,1, 5, MoveMode.Sub);
				}
				else if(f_areaType == AreaType.Topping){
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",    1,1,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",  0,0,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",  0,0,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_right", 0,0,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_b_guide", 1,1,1, 5, MoveMode.Sub);
				}
				else{
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",  1,1,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",  1,1,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_right", 1,1,1, 5, MoveMode.Sub);
					f_menuSprites[MENU_PLAY_UI].SetScale("button_m_guide", 0,0,1);   // とりあえず消しておく
					f_menuSprites[MENU_PLAY_UI].MoveScale("button_m_guide", 1,1,1, 5, MoveMode.Sub);
					// In griddle areas the up arrow grows only in Shop mode, matching MenuScroll
					// and SetArea.
					if(Work.gameMode == ConstParams.GameMode.Shop){
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_up", 1,1,1, 5, MoveMode.Sub);
					}
					else{
						f_menuSprites[MENU_PLAY_UI].MoveScale("button_up", 0,0,1, 5, MoveMode.Sub);
					}
				}
			}
			else if(GetPhaseTime() > 15){
				// Ticks 11 to 15 give the 5-tick arrow grow time to finish before input resumes.
				SetPhase((int)Phase.MenuSelect);
			}
		}
		
		// 注文書の確認
		private void _OrderConfirmOpen(){
			if(GetPhaseTime() == 0){
			    // The order button is hidden while the order guide is open and shown again in
			    // _OrderConfirmClose.
			    f_menuSprites[MENU_PLAY_UI].SetVisible("button_order", false);
				f_sprites[SPRITE_FADE].GetGameObject().SetActive(true);
				f_sprites[SPRITE_FADE].SetAlpha(0);
				// Fades the screen toward an alpha of 178.5 out of 255 over 5 frames. The fade
				// sprite is built only in Shop mode.
				f_sprites[SPRITE_FADE].MoveAlpha(128+50.5f, 5, MoveMode.Sub);
			}
		    else if(GetPhaseTime() == 3){
				// At tick 3 the "text" part of the order guide pops from 70% of its own scale back
				// to full size over 7 ticks with an OutBack ease.
				MenuSprite.ObjectInfo info = f_menuSprites[MENU_PLAY_UI].GetObjectInfo("text","guide_order");
				Vector3 scale = info.gameObject.transform.localScale;
				f_menuSprites[MENU_PLAY_UI].SetVisible("guide_order", true);
				f_menuSprites[MENU_PLAY_UI].SetScale(info, scale.x*0.7f, scale.y*0.7f, 1);
				f_menuSprites[MENU_PLAY_UI].MoveScale(info, scale.x, scale.y, scale.z, 7, MoveMode.OutBack);
			}
			else if(GetPhaseTime() > 10){
				// After tick 10 the phase moves to OrderConfirm and stays there until CloseOrder
				// or another SetPhase call.
				SetPhase((int)Phase.OrderConfirm);
			}
		}
		/// <summary>
		/// A waiting phase with no work; IsOrderConfirm reports it, and it ends only through
		/// CloseOrder or another SetPhase call.
		/// </summary>
		private void _OrderConfirm(){
			if(GetPhaseTime() == 0){
			}
		}
		private void _OrderConfirmClose(){
			if(GetPhaseTime() == 0){				
				// The fade returns to alpha 0 over 5 ticks and the guide hides at once; after tick
				// 5 the fade object is switched off and the order button returns.
				f_sprites[SPRITE_FADE].MoveAlpha(0, 5, MoveMode.Sub);
				f_menuSprites[MENU_PLAY_UI].SetVisible("guide_order", false);
			}
			else if(GetPhaseTime() > 5){
				f_sprites[SPRITE_FADE].GetGameObject().SetActive(false);
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_order", true);				
				SetPhase((int)Phase.MenuSelect);
			}
		}
		
		
		#endregion
		
		
		// 部品のゲームオブジェクトを生成
		private void CreateSprite(){
			// メニュー
			for(int i=0; i<f_menuSprites.Length; ++i){
				// One MenuSprite and one Sprite are created per index constant before any of them
				// is configured.
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
			}
			
            // 背景
            for(int i=0; i<f_sprites.Length; ++i){
                f_sprites[i] = AddSprite("Sprite", "sprite");
            }

			// The top parent takes the "plane_sprite" image only as a base; its visible child is
			// deactivated below, leaving an invisible container under the menu camera's "Panel".
			f_sprites[SPRITE_TOP_PARENT].SetImage("plane_sprite");
			f_sprites[SPRITE_TOP_PARENT].SetParent(Utility.FindChildObject("Panel", Work.menuCamera.gameObject));
			GameObject dummySprite = Utility.FindChildObject("plane_sprite", f_sprites[SPRITE_TOP_PARENT].GetGameObject());
			dummySprite.SetActive(false);

			// The camera rect size is the band size: guest at y 0, griddles at -height, topping at
			// -2*height under the top parent.
			float cameraWidth = Work.menuCamera.rect.width;
			float cameraHeight = Work.menuCamera.rect.height;

			// 一番上の親の下にくっつける   
			f_menuSprites[MENU_GUEST_FRAME].SetMenu("menu_play_top");
			// The guest frame sits at LAYER_MAIN_UI under the top parent, so it scrolls with the
			// bands.
			f_menuSprites[MENU_GUEST_FRAME].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
			f_menuSprites[MENU_GUEST_FRAME].SetPosition(0, 0, ConstParams.LAYER_MAIN_UI);
			
			// バルーンのUIを画面中央に隠す
			f_menuSprites[MENU_GUEST_FRAME].SetPosition("menu_play_top", 0,0, 100);
			// The balloon button stays hidden until ShowBalloonButton or OpenBalloonButton.
			f_menuSprites[MENU_GUEST_FRAME].SetVisible("button_game_start", false);
			
			// ゲーム画面のUIをくっつける
			f_menuSprites[MENU_PLAY_UI].SetMenu("menu_play_game");
			f_menuSprites[MENU_PLAY_UI].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
			// The play UI sits 0.5 below LAYER_MAIN_UI in z, a value the scroll and SetArea code
			// keep reusing.
			f_menuSprites[MENU_PLAY_UI].SetPosition(0, 0, ConstParams.LAYER_MAIN_UI -0.5f);
			// The finish button is shown only by the Topping branches of MenuScroll and SetArea.
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_finish", false);
			
			// 部品を消しておく
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
			f_menuSprites[MENU_PLAY_UI].SetVisible("time_base_soon", false);
            // The order button exists on screen only in Shop mode.
            f_menuSprites[MENU_PLAY_UI].SetVisible("button_order", Work.gameMode == ConstParams.GameMode.Shop);
			f_menuSprites[MENU_PLAY_UI].SetVisible("guide_order", false);
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_down", false);

			// ゲームモードに合わせてボタンの変更
            if(Work.gameMode == ConstParams.GameMode.Shop
			&& Work.guestType == Guest.Type.Bakabon	// the eel guest: item_topping_d_02, as in HaveItem
			&& Work.gameLevel == ConstParams.GameLevel.Hard){
				// For this mode, guest and level combination the hidden "b" variants are shown,
				// the third topping slot's base and cover sprites are renamed, and their scales
				// copied from the "2" variants.
				f_menuSprites[MENU_PLAY_UI].SetVisible("item_b_griddle_b", true);
				f_menuSprites[MENU_PLAY_UI].SetVisible("item_b_griddle_b2", true);
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item2", true);
				GameObject SauceBaseButton  =Utility.FindChildObject("button_b_item01_griddle03",f_menuSprites[MENU_PLAY_UI].GetGameObject("item_b_griddle_a"));
				GameObject SauceCoverButton=Utility.FindChildObject("button_b_item02_griddle03",f_menuSprites[MENU_PLAY_UI].GetGameObject("item_b_griddle_b"));
				SauceBaseButton = Utility.FindChildObject("Background", SauceBaseButton);
				SauceCoverButton = Utility.FindChildObject("Background", SauceCoverButton);

				Debug.Log("BASE",SauceBaseButton);
				Debug.Log("COVER",SauceCoverButton);
				UISprite SauceBaseSprite = SauceBaseButton.GetComponent<UISprite>();
				UISprite SauceCoverSprite = SauceCoverButton.GetComponent<UISprite>();
				// The base and cover Background sprites of the third topping slot get new sprite
				// names.
				SauceBaseSprite.spriteName ="item_topping_d_02_w";
				SauceCoverSprite.spriteName="item_topping_d_02_a";

				GameObject _SauceBaseButton = Utility.FindChildObject("button_b_item01_griddle03",f_menuSprites[MENU_PLAY_UI].GetGameObject("item_b_griddle_a2"));
				GameObject _SauceCoverButton=Utility.FindChildObject("button_b_item02_griddle03",f_menuSprites[MENU_PLAY_UI].GetGameObject("item_b_griddle_b2"));
				_SauceBaseButton  = Utility.FindChildObject("Background",_SauceBaseButton);
				_SauceCoverButton = Utility.FindChildObject("Background",_SauceCoverButton);

				// Scales are taken from the matching Background objects under "item_b_griddle_a2"
				// and "item_b_griddle_b2".
				SauceBaseSprite.transform.localScale = _SauceBaseButton.transform.localScale;
				SauceCoverSprite.transform.localScale= _SauceCoverButton.transform.localScale;

				// The variants shown above are hidden again once the swap is done.
				f_menuSprites[MENU_PLAY_UI].SetVisible("item_b_griddle_b", false);
				f_menuSprites[MENU_PLAY_UI].SetVisible("item_b_griddle_b2", false);
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item2", false);
			}

			// サウンドの登録
			f_menuSprites[MENU_GUEST_FRAME].SetButtonSound("button_game_start", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_GUEST_FRAME].SetButtonSound("button_game_start", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_GUEST_FRAME].SetButtonSound("button_t_guide", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_GUEST_FRAME].SetButtonSound("button_t_guide", "se_decision", MenuSprite.ButtonEventType.Decided);

			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_finish", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_finish", "se_bad", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_griddle", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_griddle", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_pause", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_pause", "se_decision", MenuSprite.ButtonEventType.Decided);
			
			// Item buttons only get a touched sound, matching _MenuSelect reading them through
			// IsButtonTouched.
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_item01_griddle01", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_item01_griddle02", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_item01_griddle03", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_item01_griddle04", "se_select", MenuSprite.ButtonEventType.Touched);

			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_m_item01_griddle01", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_m_item01_griddle02", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_m_item01_griddle03", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_m_item01_griddle04", "se_select", MenuSprite.ButtonEventType.Touched);
			
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_up", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_up", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_left", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_left", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_down", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_down", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_right", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_right", "se_decision", MenuSprite.ButtonEventType.Decided);

			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_m_guide", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_m_guide", "se_decision", MenuSprite.ButtonEventType.Decided);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_guide", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_guide", "se_decision", MenuSprite.ButtonEventType.Decided);
            
		    f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_order", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_order", "se_decision", MenuSprite.ButtonEventType.Decided);
			
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_trash", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_trash", "se_decision", MenuSprite.ButtonEventType.Decided);
			
			// 最前面に出したいので移動Zを大きい負の値に
			Vector3 pos = f_menuSprites[MENU_PLAY_UI].GetPosition("time");
			// The timer, its digits and the order guide and button get fixed z values of -20, -31,
			// -200 and -200.
			f_menuSprites[MENU_PLAY_UI].SetPosition("time", pos.x, pos.y, -20);
			pos = f_menuSprites[MENU_PLAY_UI].GetPosition("number_00_m_brown_0");
			f_menuSprites[MENU_PLAY_UI].SetPosition("number_00_m_brown_0", pos.x, pos.y, -31);
			pos = f_menuSprites[MENU_PLAY_UI].GetPosition("guide_order");
			f_menuSprites[MENU_PLAY_UI].SetPosition("guide_order", pos.x, pos.y, -200);
			pos = f_menuSprites[MENU_PLAY_UI].GetPosition("button_order");
			f_menuSprites[MENU_PLAY_UI].SetPosition("button_order", pos.x, pos.y, -200);
			
			// パーティクルが出ないと言われたで同時に出るUIには邪魔にならないように変更してみる
			f_menuSprites[MENU_PLAY_UI].GetGameObject("time_base").AddComponent<UIPanel>();
			// Each timer part and each digit child "0" to "2" gets its own UIPanel, so it draws as
			// a separate panel from the rest of the play UI.
			f_menuSprites[MENU_PLAY_UI].GetGameObject("time_base_soon").AddComponent<UIPanel>();
			Utility.FindChildObject("0", f_menuSprites[MENU_PLAY_UI].GetGameObject("number_00_m_brown_0")).AddComponent<UIPanel>();
			Utility.FindChildObject("1", f_menuSprites[MENU_PLAY_UI].GetGameObject("number_00_m_brown_0")).AddComponent<UIPanel>();
			Utility.FindChildObject("2", f_menuSprites[MENU_PLAY_UI].GetGameObject("number_00_m_brown_0")).AddComponent<UIPanel>();
			
            // ゲームモードに合わせて表示を消す
            if(Work.gameMode == ConstParams.GameMode.Shop){
                // 注文書確認用のフェードを作る
				f_sprites[SPRITE_FADE].SetImage("plane_sprite");
				// The fade is a black plane covering the topping band, 15 in front of
				// LAYER_MAIN_UI, and starts inactive; _OrderConfirmOpen resets its alpha before
				// use.
				f_sprites[SPRITE_FADE].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
				f_sprites[SPRITE_FADE].SetPosition(0,-cameraHeight*2,ConstParams.LAYER_MAIN_UI-15);
				f_sprites[SPRITE_FADE].SetScale(Work.menuCamera.rect.width*0.5f,Work.menuCamera.rect.height*0.5f, 1);
				f_sprites[SPRITE_FADE].SetColor(Color.black);
				f_sprites[SPRITE_FADE].SetAlpha(204f);
				f_sprites[SPRITE_FADE].GetGameObject().SetActive(false);
			}
            else if(Work.gameMode == ConstParams.GameMode.Endless){
                // タイム表示を消す
                f_menuSprites[MENU_PLAY_UI].SetVisible("time", false);
				// Endless mode never shows the timer; ShowMenuPart and HideMenuPart also skip it
				// in that mode.
				f_menuSprites[MENU_PLAY_UI].SetVisible("number_00_m_brown_0", false);
			}
			// 部位にアクセスしやすくする
			f_griddleMenuInfo = f_menuSprites[1].GetObjectInfo("button_m_item");
			f_toppingMenuInfo  = f_menuSprites[1].GetObjectInfo("button_b_item");
			
			// 下メニューを親子構造から外す(どちらも外れるようにセット)
			f_griddleMenuInfo.gameObject.transform.parent = f_sprites[SPRITE_TOP_PARENT].GetParent().transform;
			// Both rows move to the top parent's own parent, so scrolling the top parent leaves
			// them in place, and they are parked at y 321.
			f_toppingMenuInfo.gameObject.transform.parent  = f_sprites[SPRITE_TOP_PARENT].GetParent().transform;
            f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
			f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
			
			// 親子構造を作る
			// グリドルメニュー
			for(int i=0; i<4; ++i){
				// For each griddle slot the "02" overlay, the highlight SetItemType shows, is
				// nested under the "01" button's "Button" child.
				GameObject parent = f_menuSprites[MENU_PLAY_UI].GetGameObject("button_m_item02_griddle0" + (i+1));
				GameObject bg     = Utility.FindChildObject("Background", parent);
				GameObject parent2= Utility.FindChildObject("Button", f_menuSprites[MENU_PLAY_UI].GetGameObject("button_m_item01_griddle0" + (i+1)));
				
				// とりあえず親子構造をくっつける
				parent.transform.parent = parent2.transform;

				// ポジションと当たり判定を取る用のオブジェクトを追加
				UIButton buttonInfo = parent2.GetComponent<UIButton>();
				// A second UIButton is added to the "01" button; it tweens the overlay's
				// Background with the hover, pressed, duration and disabled colour read from the
				// first one.
				UIButton uiButton = parent2.AddComponent<UIButton>();
				uiButton.tweenTarget = bg;
				uiButton.hover = buttonInfo.hover;
				uiButton.pressed = buttonInfo.pressed;
				uiButton.duration = buttonInfo.duration;
				uiButton.disabledColor = buttonInfo.disabledColor;

				// 当たり判定をなくす
				GameObject button = Utility.FindChildObject("Button", parent);
				// The overlay's own collider is disabled, so touches go to the "01" button
				// underneath.
				button.GetComponent<BoxCollider>().enabled = false;

				// Each overlay starts hidden, 0.1 in front of its parent, disabled, and with its
				// Background drawn at depth 1.
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item02_griddle0" + (i+1), false);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item02_griddle0" + (i+1), 0,0, -0.1f);
				f_menuSprites[MENU_PLAY_UI].DisableButton("button_m_item02_griddle0" + (i+1));

				UISprite sprite = bg.GetComponent<UISprite>();
				sprite.depth = 1;
            }
			
			// トッピングメニュー
			for(int i=0; i<4; ++i){
				// The topping slots get the same nesting, collider removal and hiding, without the
				// extra UIButton.
				GameObject parent = f_menuSprites[MENU_PLAY_UI].GetGameObject("button_b_item02_griddle0" + (i+1));
				GameObject bg     = Utility.FindChildObject("Background", parent);
				
				// とりあえず親子構造をくっつける
				parent.transform.parent = Utility.FindChildObject("Button", f_menuSprites[MENU_PLAY_UI].GetGameObject("button_b_item01_griddle0" + (i+1))).transform;

				// 当たり判定をなくす
				GameObject button = Utility.FindChildObject("Button", parent);
				button.GetComponent<BoxCollider>().enabled = false;

				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item02_griddle0" + (i+1), false);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item02_griddle0" + (i+1), 0,0, -0.1f);
				f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_item02_griddle0" + (i+1));

				UISprite sprite = bg.GetComponent<UISprite>();
				sprite.depth = 1;
			}
			
			// Each remaining sprite is placed in its band; the top parent and the fade need no
			// work here.
			for(int i=0; i<SPRITE_MAX; i++){
				
				// とりあえず座標決めとく
				switch(i){
				case SPRITE_TOP_PARENT:
					break;
				case SPRITE_GUEST_BG:
					f_sprites[i].SetImage("plane_sprite");
					f_sprites[i].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
					// The guest background is a flat plane at half the camera size in scale, 5
					// behind LAYER_BG.
					f_sprites[i].SetPosition(0, 0, ConstParams.LAYER_BG+5);
					f_sprites[i].SetScale(cameraWidth*0.5f, cameraHeight*0.5f, 1);
					f_sprites[i].SetColor(ConstParams.COLOR_BG);
					break;
				case SPRITE_GRIDDLE_LEFT:
					f_sprites[i].SetImage("bg_middle");
					f_sprites[i].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
					// Both griddle halves share one position and image; only the right one is
					// mirrored on x.
					f_sprites[i].SetPosition(0, -cameraHeight, ConstParams.LAYER_BG-0.5f);
					break;
				case SPRITE_GRIDDLE_RIGHT:
					f_sprites[i].SetImage("bg_middle");
					f_sprites[i].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
					f_sprites[i].SetPosition(0, -cameraHeight, ConstParams.LAYER_BG-0.5f);
					f_sprites[i].SetScale(-1, 1, 1);
					break;
				case SPRITE_TOPPING_BG:
					f_sprites[i].SetImage("plane_sprite");
					f_sprites[i].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
					f_sprites[i].SetPosition(0, -cameraHeight*2, ConstParams.LAYER_BG);
					f_sprites[i].SetScale(cameraWidth*0.5f, cameraHeight*0.5f, 1);
					f_sprites[i].SetColor(Utility.ToColor(0xb2, 0xa1, 0x87));
					break;
				case SPRITE_TRAY:
					// The tray image sits in the topping band and its "bg_bottom" child is
					// activated, since the tray hit tests and MoveTray use that child.
					f_sprites[i].SetImage("bg_bottom");
					f_sprites[i].SetParent(f_sprites[SPRITE_TOP_PARENT].GetGameObject());
					f_sprites[i].SetPosition(0, -cameraHeight*2, ConstParams.LAYER_BG-0.5f);
					GameObject trayObject = Utility.FindChildObject("bg_bottom", f_sprites[i].GetGameObject());
					trayObject.SetActive(true);

					// 風船
					// 下のほうに風船を持ってくる改造
					pos = f_menuSprites[MENU_PLAY_UI].GetPosition("icon_b_balloon");
					// Each part below is read for position, reparented under the tray sprite, and
					// given the position back, so it scrolls and fades with the tray.
					f_balloonInfo = f_menuSprites[MENU_PLAY_UI].GetObjectInfo("icon_b_balloon");
					f_balloonInfo.gameObject.transform.parent = f_sprites[i].GetGameObject().transform;
					f_menuSprites[MENU_PLAY_UI].SetPosition("icon_b_balloon", pos.x, pos.y, f_balloonInfo.gameObject.transform.localPosition.z-10);
					// The balloon icon and red counter are hidden in Shop mode; they are pulled 10
					// and 20 forward in z.
					f_menuSprites[MENU_PLAY_UI].SetVisible("icon_b_balloon", !(Work.gameMode == ConstParams.GameMode.Shop));

					pos = f_menuSprites[MENU_PLAY_UI].GetPosition("number_00_l_red_0");
					GameObject numberObj = f_menuSprites[MENU_PLAY_UI].GetGameObject("number_00_l_red_0");
					numberObj.transform.parent = f_sprites[i].GetGameObject().transform;
					f_menuSprites[MENU_PLAY_UI].SetPosition("number_00_l_red_0", pos.x, pos.y, numberObj.transform.localPosition.z-20);
					f_menuSprites[MENU_PLAY_UI].SetVisible("number_00_l_red_0", !(Work.gameMode == ConstParams.GameMode.Shop));

					pos = f_menuSprites[MENU_PLAY_UI].GetPosition("button_b_finish");

					numberObj= f_menuSprites[MENU_PLAY_UI].GetGameObject("button_b_finish");
					numberObj.transform.parent = f_sprites[i].GetGameObject().transform;
					f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_finish", pos);

					pos = f_menuSprites[MENU_PLAY_UI].GetPosition("button_order");
					numberObj = f_menuSprites[MENU_PLAY_UI].GetGameObject("button_order");
					numberObj.transform.parent = f_sprites[i].GetGameObject().transform;
					f_menuSprites[MENU_PLAY_UI].SetPosition("button_order",pos);

					pos = f_menuSprites[MENU_PLAY_UI].GetPosition("guide_order");
					numberObj = f_menuSprites[MENU_PLAY_UI].GetGameObject("guide_order");
					numberObj.transform.parent = f_sprites[i].GetGameObject().transform;
					f_menuSprites[MENU_PLAY_UI].SetPosition("guide_order",pos);
					
					pos = f_menuSprites[MENU_PLAY_UI].GetPosition("button_trash");
					numberObj = f_menuSprites[MENU_PLAY_UI].GetGameObject("button_trash");
					numberObj.transform.parent = f_sprites[i].GetGameObject().transform;
					f_menuSprites[MENU_PLAY_UI].SetPosition("button_trash",pos);
					// The trash button is hidden in TimeAttack mode, and Enable likewise never
					// enables it there.
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_trash", Work.gameMode != ConstParams.GameMode.TimeAttack);
                    break;
				case SPRITE_FADE:

                    break;
				}
			}

			// Every object under the guest background, both griddles and the topping background
			// goes onto CAMERA_LAYER_MENU; the tray gets this in the block below.
			for(int i=0; i<SPRITE_MAX; i++){
				// レイヤー設定
				if(i == SPRITE_TOP_PARENT || i == SPRITE_TRAY || i == SPRITE_FADE){
					continue;
				}
				var targets = f_sprites[i].GetGameObject().transform.GetComponentsInChildren<Transform>();
				foreach(var target in targets){
					target.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
					
					// グリドルの場合穴のオブジェクトを登録
					if(i == SPRITE_GRIDDLE_LEFT || i == SPRITE_GRIDDLE_RIGHT){
						// Children named "Null_0N" become holes: N is parsed, looked up in the
						// left or right table and used as both the new name and the f_holeObjects
						// index.
						int[] useList = {0, 3, 6, 1, 4, 7, 2, 5, 8};
						// Worked examples: left "Null_02" gives index 3, right "Null_01" gives 15;
						// the left table covers indices 0 to 8 and the right one 9 to 17.
						int[] useList2= {15, 12, 9, 16, 13, 10, 17, 14, 11};
						if(target.gameObject.name.IndexOf("Null_0") >= 0){
							string cutname = target.gameObject.name.Substring("Null_0".Length);
							int no;
							// Names whose rest does not parse as an integer are left untouched and
							// never registered.
							if(int.TryParse(cutname, out no)){
								if(i == SPRITE_GRIDDLE_LEFT){
									target.gameObject.name = "" + (int)(useList[no - 1]);
									f_holeObjects[(int)(useList[no - 1])] = target.gameObject;
								}
								else{
									target.gameObject.name = "" + (int)(useList2[no - 1]);
									f_holeObjects[(int)(useList2[no-1])] = target.gameObject;
								}
							}
						}
					}
				}
			}

			// トレイの登録
			{
				// Tray children named with an integer n go to f_trayObjects[n-1], so a child named
				// "1" fills index 0; other names are skipped.
				var targets = Utility.FindChildObject("bg_bottom", f_sprites[SPRITE_TRAY].GetGameObject()).transform.GetComponentsInChildren<Transform>();
				foreach(var target in targets){
					target.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
					int no;
					if(int.TryParse(target.gameObject.name, out no)){
						f_trayObjects[no-1] = target.gameObject;
					}
				}
			}

			// シェフの向き変更ガイドの追加
			f_middleGuideObject = Utility.FindChildObject("Button", f_menuSprites[MENU_PLAY_UI].GetGameObject("button_m_guide"));
			// The middle guide starts active and the bottom guide inactive, which decides whether
			// Enable turns their buttons on.
			f_middleGuideObject.SetActive(true);
			f_bottomGuideObject = Utility.FindChildObject("Button", f_menuSprites[MENU_PLAY_UI].GetGameObject("button_b_guide"));
			f_bottomGuideObject.SetActive(false);
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_guide", true);
			// The middle guide shows its count-0 image, matching f_count's start value.
			f_menuSprites[MENU_PLAY_UI].ChangeSprite("Background", "gm_guide_move_topping" + 0, "button_m_guide");

			// 底辺下部のパーティクルが被らないように
			pos = f_menuSprites[MENU_PLAY_UI].GetPosition("button_b_guide");
			// The bottom guide is set to z 0.
			f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_guide",pos.x,pos.y,0);
			
			// The red ball counter starts at 0.
			SetCompleteBallCount(0);
		}
		
		// 直書きタイプ
		// 選択できるようにする
		public void Enable(AreaType areaType = AreaType.Num){
			// Num enables all three groups; GriddleCenter stands for every griddle area since
			// those three share one case.
			if(areaType == AreaType.Num){
				Enable(AreaType.Guest);
				Enable(AreaType.GriddleCenter);
				Enable(AreaType.Topping);
			}
			else{
				// The pause button is enabled on every call, whichever group is named.
				f_menuSprites[MENU_PLAY_UI].EnableButton("button_pause");
                
				switch(areaType){
				case AreaType.Guest:
				    f_menuSprites[MENU_GUEST_FRAME].EnableButton("button_game_start");
				    f_menuSprites[MENU_PLAY_UI].EnableButton("button_down");
					break;
                case AreaType.GriddleLeft:
                case AreaType.GriddleCenter:
                case AreaType.GriddleRight:
					// An item button is enabled only while its "02" overlay is hidden, so the
					// currently selected slot stays disabled.
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_m_item02_griddle01") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_m_item01_griddle01");
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_m_item02_griddle02") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_m_item01_griddle02");
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_m_item02_griddle03") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_m_item01_griddle03");
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_m_item02_griddle04") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_m_item01_griddle04");
                    // The up arrow is enabled here in every mode, even where it is kept at zero
                    // scale.
                    f_menuSprites[MENU_PLAY_UI].EnableButton("button_up");
                    f_menuSprites[MENU_PLAY_UI].EnableButton("button_down");
                    f_menuSprites[MENU_PLAY_UI].EnableButton("button_left");
                    f_menuSprites[MENU_PLAY_UI].EnableButton("button_right");
					// The middle guide button follows its object's active state.
					if(f_middleGuideObject.activeSelf){
						f_menuSprites[MENU_PLAY_UI].EnableButton("button_m_guide");
					}
                    break;
                case AreaType.Topping:
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_b_item02_griddle01") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_b_item01_griddle01");
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_b_item02_griddle02") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_b_item01_griddle02");
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_b_item02_griddle03") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_b_item01_griddle03");
					if(f_menuSprites[MENU_PLAY_UI].IsVisible("button_b_item02_griddle04") == false)f_menuSprites[MENU_PLAY_UI].EnableButton("button_b_item01_griddle04");
                    f_menuSprites[MENU_PLAY_UI].EnableButton("button_up");
                    f_menuSprites[MENU_PLAY_UI].EnableButton("button_b_finish");
                    // The order button only in Shop mode, the trash button in every mode but
                    // TimeAttack, and the bottom guide only while its object is active.
                    if(Work.gameMode == ConstParams.GameMode.Shop){
						f_menuSprites[MENU_PLAY_UI].EnableButton("button_order");
                    }
                    if(Work.gameMode != ConstParams.GameMode.TimeAttack){
				        f_menuSprites[MENU_PLAY_UI].EnableButton("button_trash");
                    }
					if(f_bottomGuideObject.activeSelf){
						f_menuSprites[MENU_PLAY_UI].EnableButton("button_b_guide");
					}
                    break;
				}
			}
		}
		// 選択できなくする
		public void Disable(AreaType areaType = AreaType.Num){
			// Disable mirrors Enable group by group but without conditions; Num disables all three
			// groups.
			if(areaType == AreaType.Num){
				Disable(AreaType.Guest);
				Disable(AreaType.GriddleCenter);
				Disable(AreaType.Topping);
			}
			else{
				f_menuSprites[MENU_PLAY_UI].DisableButton("button_pause");
				switch(areaType){
				case AreaType.Guest:
				    f_menuSprites[MENU_GUEST_FRAME].DisableButton("button_game_start");
				    f_menuSprites[MENU_PLAY_UI].DisableButton("button_down");
					break;
                case AreaType.GriddleLeft:
                case AreaType.GriddleCenter:
                case AreaType.GriddleRight:
					// All four item buttons of the row are disabled whatever their overlays show.
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_m_item01_griddle01");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_m_item01_griddle02");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_m_item01_griddle03");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_m_item01_griddle04");
                    f_menuSprites[MENU_PLAY_UI].DisableButton("button_up");
                    f_menuSprites[MENU_PLAY_UI].DisableButton("button_down");
                    f_menuSprites[MENU_PLAY_UI].DisableButton("button_left");
                    f_menuSprites[MENU_PLAY_UI].DisableButton("button_right");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_m_guide");
                    break;
                case AreaType.Topping:
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_item01_griddle01");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_item01_griddle02");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_item01_griddle03");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_item01_griddle04");
                    f_menuSprites[MENU_PLAY_UI].DisableButton("button_up");
                    f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_finish");
				    // Order and trash are disabled even in modes where Enable never turns them on.
				    f_menuSprites[MENU_PLAY_UI].DisableButton("button_order");
				    f_menuSprites[MENU_PLAY_UI].DisableButton("button_trash");
					f_menuSprites[MENU_PLAY_UI].DisableButton("button_b_guide");
                    break;
				}
			}
		}
		/// <summary>
		/// Pause can be toggled alone without touching the area groups.
		/// </summary>
		public void EnablePause(){
			f_menuSprites[MENU_PLAY_UI].EnableButton("button_pause");
		}
		public void DisablePause(){
			f_menuSprites[MENU_PLAY_UI].DisableButton("button_pause");
		}
		
		// 表示状態の設定
		public void Show(){
			
			// Reactivating the top parent brings back the bands and both menus; the rows sit
			// outside it, so the current area's row is shown separately.
			f_sprites[SPRITE_TOP_PARENT].GetGameObject().SetActive(true);
			
			// Topping shows the topping row; every other area, Guest included, shows the griddle
			// row.
			if(f_areaType == AreaType.Topping){
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", true);
			}
			else{
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);
			}
		}
		public void Hide(){
			// Switching off the top parent does not reach the reparented rows, so both are hidden
			// explicitly.
			f_sprites[SPRITE_TOP_PARENT].GetGameObject().SetActive(false);
			
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
		}
        
        public void ShowMenu(){
			// Same row choice as Show, without touching the top parent.
			if(f_areaType == AreaType.Topping){
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", true);
			}
			else{
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);
			}
        }
		public void HideMenu(){
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
		}

		// 移動開始
		public void Move(Direction direction, int moveTime = ConstParams.UNSET, bool arrowShown = true){
			
			// 次の移動先を選択する
			switch(direction){
			
			// Up from Topping returns to the stored previous area; Up from any griddle view goes
			// to Guest; Up from Guest leaves f_nextAreaType as it was.
			case Direction.Up:
			    if(f_areaType == AreaType.Topping){
			        // Example: GriddleLeft then Down stores GriddleLeft as previous, so Up from
			        // Topping goes back to GriddleLeft.
			        f_nextAreaType = f_prevAreaType;
			    }
			    else if(f_areaType == AreaType.GriddleLeft || f_areaType == AreaType.GriddleCenter || f_areaType == AreaType.GriddleRight){
					f_nextAreaType = AreaType.Guest;
			    }
				break;
				
			// Left and Right step one view across the griddle band and do nothing at its edges or
			// in other bands.
			case Direction.Left:
			    if(f_areaType == AreaType.GriddleCenter){
			        f_nextAreaType = AreaType.GriddleLeft;
			    }
			    else if(f_areaType == AreaType.GriddleRight){
			        f_nextAreaType = AreaType.GriddleCenter;
			    }
				break;
				
			case Direction.Right:
			    if(f_areaType == AreaType.GriddleLeft){
			        f_nextAreaType = AreaType.GriddleCenter;
			    }
			    else if(f_areaType == AreaType.GriddleCenter){
			        f_nextAreaType = AreaType.GriddleRight;
			    }
				break;
				
			case Direction.Down:
				// Down from Guest returns to the previous area, which starts as GriddleCenter;
				// Down from any griddle view goes to Topping.
				if(f_areaType == AreaType.Guest){
			        f_nextAreaType = f_prevAreaType;
			    }
			    else if(f_areaType == AreaType.GriddleLeft || f_areaType == AreaType.GriddleCenter || f_areaType == AreaType.GriddleRight){
					f_nextAreaType = AreaType.Topping;
			    }
				break;
			}
			
			// 移動できるなら
			if(f_areaType != f_nextAreaType){
				// A scroll starts only when the chosen destination differs from the current area,
				// and UNSET selects MOVE_TIME.
				f_moveTime = (moveTime == ConstParams.UNSET)? MOVE_TIME: moveTime;
				
				f_arrowShown =  arrowShown;
                // The previous area is recorded only for real moves, so blocked directions leave
                // it unchanged.
                f_prevAreaType = f_areaType;
				
				// The actual animation runs in _MenuScroll over the next f_moveTime+6 ticks.
				SetPhase((int)(Phase.MenuScroll));

            }
		}
		public void Move(AreaType areaType, int moveTime = ConstParams.UNSET, bool arrowShown = true){

			// Jumps to any area by name through the same scroll phase, even between bands that
			// Move(Direction) does not link.
			if(f_areaType != areaType){
				f_moveTime = (moveTime == ConstParams.UNSET)? MOVE_TIME: moveTime;

				f_arrowShown = arrowShown;
				
				// 方向がわからないので置く
				f_nextAreaType = areaType;
                // The origin is recorded as previous, just like the direction overload.
                f_prevAreaType = f_areaType;

				SetPhase((int)(Phase.MenuScroll));
			}
		}
		
		// 位置を直接指定
		public void SetArea(AreaType areaType){
			
			// 表示の方を移動
			f_areaType = areaType;
			// Snaps straight to an area without the scroll phase; f_nextAreaType is matched so no
			// scroll is pending, and f_prevAreaType is left unchanged.
			f_nextAreaType = areaType;
			
			// Vertical offset given to the top parent at the end: 0 for Guest, height for a
			// griddle view, 2*height for Topping.
			float cameraHeight = 0;
			// 各フレーム位置と表示、動作をとりあえず初期化する
			if(areaType == AreaType.Guest){
				// Guest: the guest frame and background come on, both griddles go off and both
				// rows park at y 321.
				cameraHeight = 0;
				f_menuSprites[MENU_GUEST_FRAME].GetGameObject().SetActive(true);
				f_sprites[SPRITE_GUEST_BG].SetVisible(true);
				f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(false);
				f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(false);
				// メニューをひとまず消す
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
				
				// メニューもポジション消す
				f_menuSprites[MENU_PLAY_UI].SetPosition(0,0, ConstParams.LAYER_MAIN_UI -0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);

				// Arrows and the two lower guides collapse to zero scale while the top guide shows
				// at full size.
				f_menuSprites[MENU_PLAY_UI].SetScale("button_up",       0,0,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_left",     0,0,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_right",    0,0,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_m_guide",  0,0,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_b_guide",  0,0,1);
				f_menuSprites[MENU_GUEST_FRAME].SetScale("button_t_guide",  1,1,1);
				f_menuSprites[MENU_PLAY_UI].SetAlpha("left", 0);
				f_menuSprites[MENU_PLAY_UI].SetAlpha("right",0);
			}
			else if(areaType == AreaType.Topping){
				// Topping: the topping background and tray come on and both griddles are hidden
				// with SetVisible rather than deactivated.
				cameraHeight = Work.menuCamera.rect.height*2;

				f_menuSprites[MENU_PLAY_UI].SetVisible(true);
				f_sprites[SPRITE_TOPPING_BG].SetVisible(true);
				f_sprites[SPRITE_TRAY].GetGameObject().SetActive(true);
				f_sprites[SPRITE_GRIDDLE_LEFT].SetVisible(false);
				f_sprites[SPRITE_GRIDDLE_RIGHT].SetVisible(false);

				// メニューをひとまず消す
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", false);
                // The finish button and topping row show, and the topping row sits at y 21.
                f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_finish", true);
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", true);

				// メニューのポジション
				f_menuSprites[MENU_PLAY_UI].SetPosition(0,-cameraHeight, ConstParams.LAYER_MAIN_UI -0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item",  0, 21, ConstParams.LAYER_MAIN_UI -0.5f);

				// Only the up arrow keeps its size in the topping view.
				f_menuSprites[MENU_PLAY_UI].SetScale("button_up",       1,1,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_down",     0,0,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_left",     0,0,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_right",    0,0,1);
				f_menuSprites[MENU_GUEST_FRAME].SetScale("button_t_guide",  0,0,1);
				
				f_menuSprites[MENU_PLAY_UI].SetAlpha("left", 0);
				f_menuSprites[MENU_PLAY_UI].SetAlpha("right",0);
			}
			else{
				// Griddle views: both griddle sprites are activated and the side view hides the
				// opposite half.
				cameraHeight = Work.menuCamera.rect.height;

				f_menuSprites[MENU_GUEST_FRAME].SetVisible(false);
				f_menuSprites[MENU_PLAY_UI].SetVisible(true);

				f_sprites[SPRITE_GRIDDLE_LEFT].GetGameObject().SetActive(true);
				f_sprites[SPRITE_GRIDDLE_RIGHT].GetGameObject().SetActive(true);

				// Horizontal offset for the griddle pair: 400 for GriddleLeft, -400 for
				// GriddleRight, 0 for the centre.
				float cameraX = 0;

				if(areaType == AreaType.GriddleLeft){
				    cameraX = 400f;
				    f_sprites[SPRITE_GRIDDLE_RIGHT].SetVisible(false);
				}
				else{
				    f_sprites[SPRITE_GRIDDLE_RIGHT].SetVisible(true);
				}
				if(areaType == AreaType.GriddleRight){
				    cameraX = -400f;
				    f_sprites[SPRITE_GRIDDLE_LEFT].SetVisible(false);
				}
				else{
				    f_sprites[SPRITE_GRIDDLE_LEFT].SetVisible(true);
				}
				
				f_sprites[SPRITE_GUEST_BG].SetVisible(false);
				f_sprites[SPRITE_TRAY].GetGameObject().SetActive(false);
				f_sprites[SPRITE_TOPPING_BG].SetVisible(false);

				// メニューをひとまず消す
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item", false);
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item", true);

				// メニューのポジション
				f_sprites[SPRITE_GRIDDLE_LEFT].SetPosition(cameraX,-cameraHeight, ConstParams.LAYER_BG-0.5f);
				// Both halves take the same offset and the play UI moves down one camera height
				// with the band.
				f_sprites[SPRITE_GRIDDLE_RIGHT].SetPosition(cameraX,-cameraHeight, ConstParams.LAYER_BG-0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
				f_menuSprites[MENU_PLAY_UI].SetPosition(0,-cameraHeight, ConstParams.LAYER_MAIN_UI -0.5f);
				// Down, left and right arrows show at full size and the "left"/"right" parts at
				// full alpha.
				f_menuSprites[MENU_PLAY_UI].SetScale("button_down",  1,1,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_left",  1,1,1);
				f_menuSprites[MENU_PLAY_UI].SetScale("button_right", 1,1,1);
				f_menuSprites[MENU_GUEST_FRAME].SetScale("button_t_guide", 0,0,1);
				
				f_menuSprites[MENU_PLAY_UI].SetAlpha("left", 255);
				f_menuSprites[MENU_PLAY_UI].SetAlpha("right",255);
				// The up arrow shows in griddle views only in Shop mode.
				if(Work.gameMode == ConstParams.GameMode.Shop){
					f_menuSprites[MENU_PLAY_UI].SetScale("button_up",    1,1,1);
				}
				else{
					// 食べ歩きモードの時は上い矢印を消す
					f_menuSprites[MENU_PLAY_UI].SetScale("button_up",    0,0,1);
				}
			}
			
			// トップを上にずらす
			f_sprites[SPRITE_TOP_PARENT].SetPosition(0, cameraHeight, 0);
		}
		
		// エリアの取得
		public AreaType GetAreaType(){
			// During a scroll this still returns the origin until the destination is committed.
			return f_areaType;
		}

		// タイマー数値の設定
		public void SetTime(int seconds){
			// Writes the seconds into the timer digits, centred.
			f_menuSprites[MENU_PLAY_UI].SetNumberValue("number_00_m_brown_0", seconds, MenuSprite.AlignmentType.Center, false);
		}
		
		// 食べ歩きモードにおける制限時間カウントをする
		public void UpdateAngryTimeBase(int seconds){
			// The first call swaps the normal timer base for the "soon" one; Reset swaps them
			// back.
			if(f_menuSprites[MENU_PLAY_UI].IsVisible("time_base_soon") == false){
				f_menuSprites[MENU_PLAY_UI].SetVisible("time_base", false);
				f_menuSprites[MENU_PLAY_UI].SetVisible("time_base_soon", true);
			}

			// The angle grows by 35 - 2*seconds degrees per call, so fewer seconds bob faster; at
			// 10 seconds it steps 15 degrees, reaching 90 after six calls.
			float amountH = Mathf.Sin(((f_timeAngle += (35 - seconds * 2)) * Mathf.PI) / 180.0f);
			// The sine is mapped from [-1, 1] to [-6, 0], so at 90 degrees the timer sits at y 0
			// and at 270 degrees at y -6.
			amountH = amountH * 3 - 3;
			// Only y is replaced; the timer and digits keep their x and z.
			Vector3 vec = f_menuSprites[MENU_PLAY_UI].GetPosition("number_00_m_brown_0");
			f_menuSprites[MENU_PLAY_UI].SetPosition("number_00_m_brown_0", vec.x, amountH, vec.z);
			vec = f_menuSprites[MENU_PLAY_UI].GetPosition("time");
			f_menuSprites[MENU_PLAY_UI].SetPosition("time", vec.x, amountH, vec.z);
		}
		
		// 完了したおもちゃの設定
		public void SetCompleteBallCount(int count){
			// Writes the count into the red counter on the tray, centred.
			f_menuSprites[MENU_PLAY_UI].SetNumberValue("number_00_l_red_0", count, MenuSprite.AlignmentType.Center, false);
		}
		
		// メニューの決定終了したか
		public bool	IsMenuDecide(){
            // True only between _MenuDecide and the next MenuSelect entry or ResetMenuItem.
            return f_menuDecided;
        }

		// 想像矢印用　グリドルの時は右か左にはこべるのでItemArea上はちょっと変わってくる
		public ItemAreaType GetItemAreaType(){
			// All three griddle views collapse to Griddle, and Guest to None, which cannot index
			// f_selectedItemTypes.
			if(f_areaType == AreaType.Guest ){ return ItemAreaType.None; }
			else if(f_areaType == AreaType.Topping ){ return ItemAreaType.Topping;  }
			else{ return ItemAreaType.Griddle; }
		}
		
		// 選択する矢印ガイドの設定
		public void SetTrayGuide(int count)
        {
			// Griddleでないなら矢印ガイドはいらない
			if(GetItemAreaType() == ItemAreaType.Griddle || f_nextAreaType == AreaType.GriddleLeft || f_nextAreaType == AreaType.GriddleCenter || f_nextAreaType == AreaType.GriddleRight){
				// Acts when the current or the next area is a griddle view, so it also works
				// mid-scroll; it always enables the middle guide's collider.
				f_middleGuideObject.GetComponent<BoxCollider>().enabled = true;
				if(f_count != count){
					f_count = count;
					// The sprite name is the count appended to "gm_guide_move_topping", so count 2
					// selects "gm_guide_move_topping2".
					f_menuSprites[MENU_PLAY_UI].ChangeSprite("Background", "gm_guide_move_topping" + count, "button_m_guide");
				}
			}
		}

		// グリドルメニューで選ばれたアイテムをわかりやすくする
		public void SetItemType(ConstParams.ItemType itemType)
		{
			// Item types up to Pick light the griddle row, the rest the topping row; the slot
			// shown is the one whose index equals the item's int value, minus 4 for the topping
			// row.
			f_alphaCount = 0;

			// 味噌かオイルだったら上
			if(itemType <= ConstParams.ItemType.Pick){
				// グリドルの選択されているところだけ透明度を下げる
				for(int i=0; i<4; ++i){
					MenuSprite.ObjectInfo info = f_menuSprites[MENU_PLAY_UI].GetObjectInfo("Background", "button_m_item02_griddle0" + (i+1));
					// Example: an item whose int value is 2 shows only the third "m" overlay and
					// hides the other three.
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item02_griddle0" + (i+1), (i == (int)itemType));
					f_menuSprites[MENU_PLAY_UI].SetAlpha(info, 255);
				}
			}
			else{
				// グリドルの選択されているところだけ透明度を下げる
				for(int i=0; i<4; ++i){
					MenuSprite.ObjectInfo info = f_menuSprites[MENU_PLAY_UI].GetObjectInfo("Background", "button_b_item02_griddle0" + (i+1));
					// Example: an item whose int value is 5 shows the second "b" overlay, since 1
					// + 4 equals 5.
					f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item02_griddle0" + (i+1), ((i+4) == (int)itemType));
					f_menuSprites[MENU_PLAY_UI].SetAlpha(info, 255);
				}
			}

			// メニューボタン有効
			Disable();
			// Disabling and then enabling every group re-runs the overlay checks in Enable,
			// leaving the highlighted slot's button disabled and the others enabled.
			Enable();
		}

		// 選択されたアイテムを探す
		public ConstParams.ItemType GetSelectedItemType(ItemAreaType itemAreaType = ItemAreaType.Num){
			// Num means use the current area: Guest returns None and the other areas return their
			// stored slot.
			if(itemAreaType == ItemAreaType.Num){
				ItemAreaType type = GetItemAreaType();
				if(type != ItemAreaType.None){
					return f_selectedItemTypes[(int)type];
				}
				return ConstParams.ItemType.None;
			}
			else{
				// An explicit area type indexes the array directly, so None (-1) must not be
				// passed here.
				return f_selectedItemTypes[(int)itemAreaType];
			}
		}
		
		// 選択されたメニューを探す
		public MenuItem GetSelectedMenuItem(){
            // Set by _MenuSelect and left in place until ResetMenuItem or the next MenuSelect
            // entry.
            return f_selectedMenuItem;
        }

		// 選択されたメニューをリセットする
		public void ResetMenuItem(){
            // Clears the choice and the decided flag so the caller does not handle the same
            // selection twice.
            f_selectedMenuItem = MenuItem.None;
			f_menuDecided = false;
        }

		// 完了ボタンの動作をするしないの確認
		public void ActivateDoneButton(bool activate){
			// Work is done only when the state changes: the finish Background switches between
			// "finish_t02" and "finish_t01", the button is toggled and its decide sound set.
			if(f_activate != activate){
				f_activate = activate;
				GameObject parentSprite = Utility.FindChildObject("Background", f_menuSprites[MENU_PLAY_UI].GetGameObject("button_b_finish"));
				MenuSprite.ObjectInfo info = f_menuSprites[MENU_PLAY_UI].GetObjectInfo(parentSprite);
				
				f_menuSprites[MENU_PLAY_UI].ChangeSprite(info, (activate == true)? "finish_t02": "finish_t01");
				f_menuSprites[MENU_PLAY_UI].ActiveButton("button_b_finish", activate);
				f_menuSprites[MENU_PLAY_UI].SetButtonSound("button_b_finish", (activate == true)? "se_decision": "se_bad", MenuSprite.ButtonEventType.Decided);
			}
		}

		// バルーンの出し入れ
		public void OpenBalloonButton(){
            // The open animation and guest button enabling run in _BalloonButtonOpen.
            SetPhase((int)(Phase.BalloonButtonOpen));
		}
		public void CloseBalloonButton(){
            // The shrink and the final hide run in _BalloonButtonClose.
            SetPhase((int)(Phase.BalloonButtonClose));
        }

	    public void ShowBalloonButton(){
			// Visibility is set at once, with no scale animation.
			f_menuSprites[MENU_GUEST_FRAME].SetVisible("button_game_start", true);
		}
		public void HideBalloonButton(){
			f_menuSprites[MENU_GUEST_FRAME].SetVisible("button_game_start", false);
		}
		
		public bool IsVisibleBalloonButton()
		{
			// Reads the visibility of the balloon button in the guest frame menu.
			return f_menuSprites[MENU_GUEST_FRAME].IsVisible("button_game_start");
		}

		// バルーンボタンの種類
		public enum BalloonType{
			/// <summary>
			/// Values index BalloonSpriteNames directly.
			/// </summary>
			Start = 0,
			End,
			Sorry,
		}
		// バルーンボタンの種類を設定する
		public void SetBalloonButtonType(BalloonType balloonType)
		{
			// Swaps the balloon button's Background sprite to the name stored for the given type.
			GameObject parentSprite = f_menuSprites[MENU_GUEST_FRAME].GetGameObject("button_game_start");
			MenuSprite.ObjectInfo info = f_menuSprites[MENU_GUEST_FRAME].GetObjectInfo(Utility.FindChildObject("Background", parentSprite));

			f_menuSprites[MENU_GUEST_FRAME].ChangeSprite(info, BalloonSpriteNames[(int)balloonType]);
		}
		
		// トレイの上げ下げ
		public void ShowTray(){
		    // Reactivates the tray and cancels any fade from HideTray before setting full opacity.
		    f_sprites[SPRITE_TRAY].GetGameObject().SetActive(true);
			f_sprites[SPRITE_TRAY].CancelMoveAlpha();
		    f_sprites[SPRITE_TRAY].SetAlpha(255);
		}
		public void HideTray(){
            // Fades the tray to alpha 0 over SystemWork.FPS ticks while leaving it active;
            // _MenuSelect and ShowTray restore it.
            f_sprites[SPRITE_TRAY].MoveAlpha(0,SystemWork.FPS,MoveMode.Sub);
		}
		public void MoveTray(){
			// iTween drives a value from 0 to the camera width plus 100 over 0.3 seconds with
			// easeOutQuad, sending each value to UpdateTrayValue to slide the tray right.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", Work.menuCamera.rect.width + 100, "easeType", "easeOutQuad", "time", 0.3f, "onupdate", "UpdateTrayValue"));
		}
		public void ResetTrayPosition(){
			// Puts the "bg_bottom" child back at x 0 after MoveTray has slid it away.
			GameObject parentObj = Utility.FindChildObject("bg_bottom", f_sprites[SPRITE_TRAY].GetGameObject());
			Vector3 pos = parentObj.transform.localPosition;
			pos.x = 0;
			parentObj.transform.localPosition = pos;
		}
		/// <summary>
		/// iTween update callback: sets only the x of "bg_bottom" to the current value.
		/// </summary>
		private void UpdateTrayValue(float value){
			GameObject parentObj = Utility.FindChildObject("bg_bottom", f_sprites[SPRITE_TRAY].GetGameObject());
			Vector3 pos = parentObj.transform.localPosition;
			pos.x = value;
			parentObj.transform.localPosition = pos;
		}
        // メニュー選択画面か確認
        public bool IsMenuSelect(){
            // True only while the menu waits for input, not during scrolls, animations or the
            // order confirm phases.
            return GetPhase() == (int)Phase.MenuSelect;
        }
        public bool IsOrderConfirm(){
            // True while the order guide is fully open and waiting.
            return GetPhase() == (int)Phase.OrderConfirm;
        }
        // 時間表示を出す
        public void ShowMenuPart()
        {
            // Shows the timer outside Endless mode; the arrows are not touched here.
            if (Work.gameMode != ConstParams.GameMode.Endless)
            {
                f_menuSprites[MENU_PLAY_UI].SetVisible("time", true);
                f_menuSprites[MENU_PLAY_UI].SetVisible("number_00_m_brown_0", true);
            }
        }
        // 時間表示と矢印を消す
        public void HideMenuPart()
        {
            // Hides the timer outside Endless mode and collapses all four arrows and the top guide
            // in every mode.
            if (Work.gameMode != ConstParams.GameMode.Endless)
            {
                f_menuSprites[MENU_PLAY_UI].SetVisible("time", false);
                f_menuSprites[MENU_PLAY_UI].SetVisible("number_00_m_brown_0", false);
            }
			f_menuSprites[MENU_PLAY_UI].SetScale("button_up",             0,0,1);
			f_menuSprites[MENU_PLAY_UI].SetScale("button_down",           0,0,1);
			f_menuSprites[MENU_PLAY_UI].SetScale("button_left",           0,0,1);
			f_menuSprites[MENU_PLAY_UI].SetScale("button_right",          0,0,1);
			f_menuSprites[MENU_GUEST_FRAME].SetScale("button_t_guide",    0,0,1);
        }

		// ポーズボタンを消す
		public void HidePauseButton(){
			// Hides the pause button; no member here shows it again.
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_pause", false);
		}

		// メニューパーツを出す
		public void OpenMenuPart(){
			// The timed sequence runs in _PartOpen.
			SetPhase((int)Phase.PartOpen);
		}
		// ポーズと矢印を隠す処理
		public void CloseMenuPart()
        {
            // The pause button slides 150 down and every arrow and guide shrinks to zero over 10
            // ticks; the phase is not changed.
            Vector3 pos = f_menuSprites[MENU_PLAY_UI].GetPosition("button_pause");
		    f_menuSprites[MENU_PLAY_UI].MovePosition("button_pause", pos.x, pos.y - 150, pos.z, 10, MoveMode.Sub);
		    f_menuSprites[MENU_PLAY_UI].MoveScale("button_up",           0,0,1, 10, MoveMode.Sub);
		    f_menuSprites[MENU_PLAY_UI].MoveScale("button_down",         0,0,1, 10, MoveMode.Sub);
		    f_menuSprites[MENU_PLAY_UI].MoveScale("button_left",         0,0,1, 10, MoveMode.Sub);
		    f_menuSprites[MENU_PLAY_UI].MoveScale("button_right",        0,0,1, 10, MoveMode.Sub);
		    f_menuSprites[MENU_PLAY_UI].MoveScale("button_m_guide",      0,0,1, 10, MoveMode.Sub);
		    f_menuSprites[MENU_PLAY_UI].MoveScale("button_b_guide",      0,0,1, 10, MoveMode.Sub);
		    f_menuSprites[MENU_GUEST_FRAME].MoveScale("button_t_guide",  0,0,1, 10, MoveMode.Sub);

			// If the order guide is opening or open, it and the fade are removed at once with no
			// fade-out.
			if(GetPhase() == (int)Phase.OrderConfirmOpen || GetPhase() == (int)Phase.OrderConfirm){
				f_menuSprites[MENU_PLAY_UI].SetVisible("guide_order", false);
				f_sprites[SPRITE_FADE].GetGameObject().SetActive(false);
			}
		}

		public void ConfirmOrder(){
			// The open animation runs in _OrderConfirmOpen, then OrderConfirm waits.
			SetPhase((int)Phase.OrderConfirmOpen);
		}
		public void CloseOrder(){
			// The fade-out runs in _OrderConfirmClose, which returns to MenuSelect.
			SetPhase((int)(Phase.OrderConfirmClose));
		}

		// 初期化
		public void Reset(){
			// SetArea(Guest) handles placement and visibility first; the fields below are then set
			// to their start values, including the previous area back to GriddleCenter.
			SetArea(AreaType.Guest);
            HideMenuPart();
			f_areaType = AreaType.Guest;
			f_prevAreaType = AreaType.GriddleCenter;
			f_nextAreaType = AreaType.Guest;
			f_menuDecided	= false;
			f_selectedMenuItem = MenuItem.None;
			// The finish button is also put back to its inactive sprite and "se_bad" sound through
			// ActivateDoneButton(false).
			f_timeAngle = 0;
			// 完了ボタン
			ActivateDoneButton(false);
			
			// 選択したアイテム
			for(int i=0; i<f_selectedItemTypes.Length; ++i){
				// Clears both item slots so GetSelectedItemType returns None until a new choice.
				f_selectedItemTypes[i] = ConstParams.ItemType.None;
			}
			
			// グリドルメニュー
			for(int i=0; i<4; ++i){
				// Hiding every overlay means the next Enable turns all item buttons back on.
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_m_item02_griddle0" + (i+1), false);
			}
			// トッピングメニュー
			for(int i=0; i<4; ++i){
				f_menuSprites[MENU_PLAY_UI].SetVisible("button_b_item02_griddle0" + (i+1), false);
			}

			#region シェフ方向変更ガイド

			// The middle guide cannot be pressed until SetTrayGuide turns its collider on again.
			f_middleGuideObject.GetComponent<BoxCollider>().enabled = false;
			f_menuSprites[MENU_PLAY_UI].SetVisible("button_down", false);

			// 時間を消して非負へ
			f_menuSprites[MENU_PLAY_UI].SetVisible("time_base", true);
			// Restores the normal timer base that UpdateAngryTimeBase swapped out.
			f_menuSprites[MENU_PLAY_UI].SetVisible("time_base_soon", false);

            // グリドルスプライトの初期化
			f_sprites[SPRITE_GRIDDLE_LEFT].SetPosition(0, -Work.menuCamera.rect.height, ConstParams.LAYER_BG-0.5f);
			// Both griddle halves return to x 0 in the griddle band.
			f_sprites[SPRITE_GRIDDLE_RIGHT].SetPosition(0,-Work.menuCamera.rect.height,  ConstParams.LAYER_BG-0.5f);

			// Both rows return to the parked y 321.
			f_menuSprites[MENU_PLAY_UI].SetPosition("button_m_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
			f_menuSprites[MENU_PLAY_UI].SetPosition("button_b_item",  0, 321, ConstParams.LAYER_MAIN_UI -0.5f);
			// Only in Shop mode does the play UI start in line with the guest band; other modes
			// start it one screen height lower.
			f_menuSprites[MENU_PLAY_UI].SetPosition(0, (Work.gameMode == ConstParams.GameMode.Shop)?0:-Work.menuCamera.rect.height, ConstParams.LAYER_MAIN_UI -0.5f);
            f_menuSprites[MENU_PLAY_UI].ChangeSprite("Background", "gm_guide_move_topping" + 0, "button_m_guide");
			// The balloon button is hidden again until ShowBalloonButton or OpenBalloonButton.
			f_menuSprites[MENU_GUEST_FRAME].SetVisible("button_game_start", false);

			#endregion シェフ方向変更ガイド
		}
		
		
		// 特殊にゲームオブジェクトが必要なコンポーネントのためインターフェス作成
		public GameObject GetGuestParentObject(){
			// Gives callers the guest frame's root object.
			return f_menuSprites[MENU_GUEST_FRAME].GetGameObject();
		}
		
		// 穴の当たり判定
		public int HitHoleCollider(int touchNo){
			// The touch is a radius-1 circle tested against a radius-100 circle at each hole's
			// world x and y; the first hit in index order wins, and UNSET means no hit.
			Vector3 touchPos = touchPointer.GetTouchPosition(touchNo);
			Circle touchCircle = new Circle(touchPos.x, touchPos.y, 1);
			Circle holeCircle = new Circle(0, 0, 100);
			for(int i=0; i<f_holeObjects.Length; ++i){
				holeCircle.x = f_holeObjects[i].transform.position.x;
				holeCircle.y = f_holeObjects[i].transform.position.y;
				if(Utility.HitTest(touchCircle, holeCircle)){
					return i;
				}
			}
			
			return ConstParams.UNSET;
		}

		/// <summary>
		/// Same test as HitHoleCollider over the tray slots, returning the slot index or UNSET.
		/// </summary>
		public int HitTrayCollider(int touchNo){
			Vector3 touchPos = touchPointer.GetTouchPosition(touchNo);
			Circle touchCircle = new Circle(touchPos.x, touchPos.y, 1);
			Circle holeCircle = new Circle(0, 0, 100);
			for(int i=0; i<f_trayObjects.Length; ++i){
				holeCircle.x = f_trayObjects[i].transform.position.x;
				holeCircle.y = f_trayObjects[i].transform.position.y;
				if(Utility.HitTest(touchCircle, holeCircle)){
					return i;
				}
			}
			
			return ConstParams.UNSET;
		}
		
		// 穴のGameObjectを取得
		public GameObject GetHoleObject(int holeNo){
			// Out-of-range numbers, such as UNSET from a missed hit test, return null instead of
			// indexing.
			if(holeNo >= 0 && holeNo < f_holeObjects.Length){
				return f_holeObjects[holeNo];
			}

			return null;
		}
		public GameObject GetTrayObject(int trayNo){
			// Unlike GetHoleObject this indexes directly, so trayNo must be within the array.
			return f_trayObjects[trayNo];
		}
		public GameObject GetTrayParentObject(){
			// Returns the tray sprite that the moved balloon, counter and buttons hang under.
			return f_sprites[SPRITE_TRAY].GetGameObject();
		}
		
		// ボタンが押されているか（ポーズどきの停止状態で操作するとき使用）
		public bool IsButtonTouched(){
			// Only checked while the touch status is not None, and only for pause, the arrows, the
			// middle guide and "button_griddle" in the play UI.
			if(touchPointer.GetTouchStatus() != TouchStatus.None){
				// 押されているやつがあったらtrue
				if(f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_pause")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_up")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_down")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_left")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_right")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_m_guide")
				|| f_menuSprites[MENU_PLAY_UI].IsButtonTouched("button_griddle")
				){
					return true;
				}
			}
			return false;
		}
		
		// 矢印の方向
		public enum Direction{
			/// <summary>
			/// Move(Direction) uses these to choose the next area from the current one.
			/// </summary>
			Up = 0,
			Down,
			Left,
			Right,
		}
		
		// 直接さしているか
		public enum ItemAreaType{
			/// <summary>
			/// None is -1 so it can never be a slot of f_selectedItemTypes; Griddle and Topping are
			/// the slot indices and Num is the array length.
			/// </summary>
			None = -1,                      // なし
			Griddle = 0,                    // グリドル
			Topping,                        // トッピング
			Num,
		}

		// フェーズ
		private enum Phase{
			/// <summary>
			/// OnUpdate dispatches on these values, and MenuSelect is the only phase in which
			/// button input is read.
			/// </summary>
			MenuSelect = 0,          // メニュー選択中
			MenuDecide,              // メニュー決定した
			MenuScroll,              // UIのスクロール
			BalloonButtonOpen,       // バルーンのボタン出現
			BalloonButtonClose,      // バルーンのボタン消滅
			PartOpen,                // ボタンの出現
			OrderConfirmOpen,        // 注文書の確認
			OrderConfirm,            // 注文書の確認
			OrderConfirmClose,       // 注文書の確認
		}
	}
}
