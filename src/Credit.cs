/*
 * Runs a credits screen as a three-phase task. On wake it loads one menu prefab and builds a
 * single hidden menu sprite. Open slides the back button up from 200 units below and drops the
 * background in from one camera-height above. Main enables the back button and waits for it to be
 * decided, and Close reverses both slides before exiting. Each phase starts its work on phase time
 * 0 and then waits on phase time. The menu loaded in OnAwake is unloaded again in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Evlelia
{
	public class Credit : Task
	{
		private enum Phase
		{
			Open,
			Main,
			Close
		}
		
		public static readonly int BALLOON_MAX = 11;
		private const int MENU_WINDOW = 0;
		private const int MENU_MAX = 1;
		
		/// <summary>
		/// CreateSprite indexes MenuNames in parallel with f_menuSprites, so MenuNames must hold at
		/// least MENU_MAX entries; slot MENU_WINDOW (0) is the only sprite.
		/// </summary>
		private static string[] MenuNames = {
			"menu_credit"
		};
		private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];

		public Credit() : base() {
		}
		
		public override void OnAwake() {
			base.OnAwake();

			// メニュー
			pdb.LoadMenu(MenuNames, "MenuPrefabs/title/");

			// スプライト
			CreateSprite();

		}
		
		public override void OnUpdate() {
			base.OnUpdate();
			
			// GetPhase returns an int that is cast to Phase; a value outside the enum matches no
			// case and does nothing this frame.
			switch( (Phase)GetPhase() ) {
			case Phase.Open:
				_Open();
				break;
			case Phase.Main:
				_Main();
				break;
			case Phase.Close:
				_Close();
				break;
			}
		}
		
		public override void OnDestroy() {
			base.OnDestroy();

			pdb.UnloadMenu(MenuNames);
		}
		
		void _Open() {
			if( GetPhaseTime() == 0 ) {
				f_menuSprites[MENU_WINDOW].SetVisible(true);

				// 戻る
				Vector3 pos = f_menuSprites[MENU_WINDOW].GetPosition("button_back");
				// The laid-out position is read first, then the button is pushed 200 below it, so
				// the 7-long move on the next line returns it exactly to its layout.
				f_menuSprites[MENU_WINDOW].SetPosition("button_back", pos.x, pos.y - 200.0f, pos.z);
				f_menuSprites[MENU_WINDOW].MovePosition("button_back", pos, 7, MoveMode.Sub);
				
				// 背景
				pos = f_menuSprites[MENU_WINDOW].GetPosition("bg");
				f_menuSprites[MENU_WINDOW].SetPosition("bg", pos.x, pos.y + Work.menuCamera.rect.height, pos.z);
				f_menuSprites[MENU_WINDOW].MovePosition("bg", pos, 15, MoveMode.OutExpo);

				// SE
				soundPlayer.PlaySe("se_turn");
			} else if( GetPhaseTime() > 15 ) {
				SetPhase((int)Phase.Main);
			}
		}
		
		void _Main() {
			if( GetPhaseTime() == 0 ) {
				Enable();
			}
			
			// The button is disabled before changing phase so a second decide can't fire during
			// the close slide.
			if( f_menuSprites[MENU_WINDOW].IsButtonDecided("button_back") ) {
				Disable();
				SetPhase((int)Phase.Close);
			}
		}
		
		void _Close() {
			if( GetPhaseTime() == 0 ) {
				Disable();
				
				// 戻る
				Vector3 pos = f_menuSprites[MENU_WINDOW].GetPosition("button_back");
				// Reverses the open: the button moves back down 200 and the background moves up by
				// the camera height; Exit follows once phase time passes 15.
				f_menuSprites[MENU_WINDOW].MovePosition("button_back", pos.x, pos.y - 200.0f, pos.z, 7, MoveMode.Add);
				
				pos = f_menuSprites[MENU_WINDOW].GetPosition("bg");
				f_menuSprites[MENU_WINDOW].MovePosition("bg", pos.x, pos.y + Work.menuCamera.rect.height, pos.z, 10, MoveMode.Sub);
			} else if( GetPhaseTime() > 15 ) {
				Exit();
			}
		}
		
		void CreateSprite() {
			int i;
			
			for( i = 0; i < f_menuSprites.Length; i++ ) {
				f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
				f_menuSprites[i].SetMenu(MenuNames[i]);
			}
			
			// ウィンドウ
			f_menuSprites[MENU_WINDOW].SetPosition(0.0f, 0.0f, ConstParams.LAYER_MAIN_UI);
			// Kept hidden until Open's first frame, so the window is not seen at its layout
			// position before the slide offsets are applied.
			f_menuSprites[MENU_WINDOW].SetVisible(false);
			
			f_menuSprites[MENU_WINDOW].SetButtonSound("button_back", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_WINDOW].SetButtonSound("button_back", "se_decision", MenuSprite.ButtonEventType.Decided);
		}
		
		void Enable() {
			f_menuSprites[0].EnableButton("button_back");
		}
		
		void Disable() {
			f_menuSprites[0].DisableButton("button_back");
		}
		
		public void T() {}
	}
}
