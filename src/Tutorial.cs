/*
 * Shows the pages of one tutorial, chosen by a TutorialManager.Type, as a phase-driven task.
 * FadeIn builds the page and plays a wipe, MenuSelect waits for the OK button, and FadeOut moves
 * on to the next page or back to Idle. Open loads the page menus for the requested type and starts
 * FadeIn, and IsClosed reports Idle so the owner can exit the task. The OK button is disabled
 * during fades and enabled only in MenuSelect, so a page cannot be skipped mid-transition.
 */
using UnityEngine;

namespace Evlelia{
	public class Tutorial : Task{
		/// <summary>
		/// The values double as task phase numbers: Open sets 1 for FadeIn and IsClosed tests 0 for
		/// Idle.
		/// </summary>
		private enum Phase{
			Idle = 0,
			FadeIn,
			MenuSelect,
			FadeOut,
		}

		private const int MENU_CONTENT		= 0;
		private const int MENU_BUTTON		= 1;
		private const int MENU_MAX			= 2;

		private const int SPRITE_BG			= 0;
		private const int SPRITE_MAX		= 1;
		
		/// <summary>
		/// Rows are indexed by (int)TutorialManager.Type, Shop 0 through Endless 5, and columns are
		/// pages; an empty string means no page. Only the Recipe row has two pages.
		/// </summary>
		private static string[,] TutorialMenuNames = new string[,]{
			{ "img_tutorial_stage_00", string.Empty },
			{ "img_tutorial_stage_01", "img_tutorial_stage_02" },
			{ "img_tutorial_stage_03", string.Empty },
			{ "img_tutorial_make_07", string.Empty },
			{ "img_tutorial_attack_00", string.Empty },
			{ "img_tutorial_endress_00", string.Empty },
		};

		/// <summary>
		/// Phase entered once FadeOut finishes: FadeIn for another page, or Idle after the last
		/// one.
		/// </summary>
		private Phase f_nextPhase;
		private int f_pageNo;
		private int f_pageMax;

		private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];
		private Sprite[] f_sprites = new Sprite[SPRITE_MAX];
		
		private TutorialManager.Type f_type = TutorialManager.Type.None;

		//=========================================================================
		// 初期化関数.
		//=========================================================================
		public override void OnAwake(){
			base.OnAwake();

			this.CreateSprite();
			this.Disable();
		}

		public override void OnUpdate(){
			base.OnUpdate();
			switch((Phase)GetPhase()){
			case Phase.FadeIn:		_FadeIn();		break;
			case Phase.MenuSelect:	_MenuSelect();	break;
			case Phase.FadeOut:		_FadeOut();		break;
			default:break;
			}
		}
		
		public override void OnDestroy(){
			base.OnDestroy();
			if(f_type != TutorialManager.Type.None){
				// Unloads the menus of the type loaded by the last Open, skipping empty entries.
				for(int i = TutorialMenuNames.GetLength(1), j = 0; j < i; j++){
					if(TutorialMenuNames[(int)f_type, j] != string.Empty){
						pdb.UnloadMenu(TutorialMenuNames[(int)f_type, j]);
					}
				}
			}
		}

		//=========================================================================
		// プライベート関数.
		//=========================================================================
		private void _FadeIn(){
			if(GetPhaseTime() == 0){
				Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
				// The previous page's content sprite is exited before a new one is created for
				// f_pageNo.
				if(f_menuSprites[MENU_CONTENT] != null){
					f_menuSprites[MENU_CONTENT].Exit();
					f_menuSprites[MENU_CONTENT] = null;
				}

				f_menuSprites[MENU_CONTENT] = AddMenuSprite("MenuSprite", "menuSprite");
				f_menuSprites[MENU_CONTENT].SetMenu(TutorialMenuNames[(int)f_type, f_pageNo]);
				f_menuSprites[MENU_CONTENT].SetPosition(0, 0, ConstParams.LAYER_DIALOG);

				f_menuSprites[MENU_BUTTON].SetVisible(true);
				f_sprites[SPRITE_BG].SetVisible(true);
			}else if(!Work.wipe.IsPlaying()){
				SetPhase((int)Phase.MenuSelect);
			}
		}

		private void _MenuSelect(){
			if(GetPhaseTime() == 0){
				this.Enable();
			}

			if(f_menuSprites[MENU_BUTTON].IsButtonDecided("button_howto")){
				// The page number is incremented before the test; Recipe has f_pageMax 2, so the
				// first OK gives 1 and fades to page two, and the second gives 2 and fades to
				// Idle.
				this.PlayFadeOut((++f_pageNo >= f_pageMax) ? Phase.Idle : Phase.FadeIn);
			}
		}

		private void _FadeOut(){
			if(GetPhaseTime() == 0){
				Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
				// Disabling the button as the fade starts keeps a second press from advancing
				// again.
				this.Disable();
			}else if(!Work.wipe.IsPlaying()){
				SetPhase((int)f_nextPhase);
			}
		}

		private void CreateSprite(){
			f_menuSprites[MENU_BUTTON] = AddMenuSprite("MenuSprite", "menuSprite");
			for(int i = 0; i < SPRITE_MAX; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}

			f_menuSprites[MENU_BUTTON].SetMenu("menu_dialog_01");
			f_menuSprites[MENU_BUTTON].SetPosition(0, 0, ConstParams.LAYER_DIALOG - 1);
			f_menuSprites[MENU_BUTTON].ChangeSprite("Background", "btn_sq_ok", "button_howto");
			f_menuSprites[MENU_BUTTON].SetVisible("button_back", false);
			f_menuSprites[MENU_BUTTON].SetVisible("button_sound", false);
			f_menuSprites[MENU_BUTTON].SetVisible("button_menu", false);
			f_menuSprites[MENU_BUTTON].SetVisible("button_title", false);
			f_menuSprites[MENU_BUTTON].SetVisible(false);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_howto", "se_select", MenuSprite.ButtonEventType.Touched);
			f_menuSprites[MENU_BUTTON].SetButtonSound("button_howto", "se_decision", MenuSprite.ButtonEventType.Decided);
			Vector3 p = f_menuSprites[MENU_BUTTON].GetPosition("button_howto");
			// Moves the OK button to z = 0 within its menu, keeping its x and y.
			f_menuSprites[MENU_BUTTON].SetPosition("button_howto", p.x, p.y, 0);

			f_sprites[SPRITE_BG].SetImage("plane_sprite");
			f_sprites[SPRITE_BG].SetPosition(0, 0, ConstParams.LAYER_DIALOG + 1);
			// The background plane covers half the camera width and a quarter of its height, one
			// layer behind the content.
			f_sprites[SPRITE_BG].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.25f, 1.0f);
			f_sprites[SPRITE_BG].SetColor(ConstParams.COLOR_BG);
			f_sprites[SPRITE_BG].SetVisible(false);
		}

		private void Enable(){
			f_menuSprites[MENU_BUTTON].EnableButton("button_howto");
		}

		private void Disable(){
			f_menuSprites[MENU_BUTTON].DisableButton("button_howto");
		}

		private void PlayFadeOut(Phase nextPhase){
			f_nextPhase = nextPhase;
			SetPhase((int)Phase.FadeOut);
		}

		//=========================================================================
		// パブリック関数.
		//=========================================================================
		public void Open(TutorialManager.Type type){
			f_pageNo = 0;
			f_pageMax = 0;

			// One pass unloads the previous type's pages and loads the new type's, counting the
			// non-empty entries into f_pageMax.
			for(int i = TutorialMenuNames.GetLength(1), j = 0; j < i; j++){
				if(f_type != TutorialManager.Type.None && TutorialMenuNames[(int)f_type, j] != string.Empty){
					pdb.UnloadMenu(TutorialMenuNames[(int)f_type, j]);
				}
				if(TutorialMenuNames[(int)type, j] != string.Empty){
					pdb.LoadMenu(TutorialMenuNames[(int)type, j], "MenuPrefabs/tutorial/");
					f_pageMax++;
				}
			}
			// f_type changes only after the loop, because the loop still needs the old value to
			// unload its menus.
			f_type = type;
			SetPhase(1);
		}
		public bool IsClosed(){
			return GetPhase() == 0;
		}
		
		
		public void T(){}
		
		
	}
}
