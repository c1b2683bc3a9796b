/*
 * Shows a loading overlay: a spinning icon from the common "loading" menu over a black,
 * half-transparent plane the size of the menu camera. OnAwake creates the sprites and the first
 * update configures them. Open and Close show and hide both sprites together, and while the
 * overlay is open each update lowers the icon's rotation by 8.
 */
using UnityEngine;

namespace Evlelia{
    public class Loading : Task{
        private const int MENU_LOADING_ICON		= 0		;
        private const int MENU_MAX				= 1		;

        private const int SPRITE_FADE		    = 0     ;
        private const int SPRITE_MAX			= 1     ;

        private static string[] MenuNames = new string[]{
          "loading"	
		};

        private bool f_opened = false;
        private int f_rotation = 0;

        private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];
        private Sprite[] f_sprites = new Sprite[SPRITE_MAX];

        //=========================================================================
        // 初期化関数.
        //=========================================================================
        /**
	     * 初期化.
	     * @param		なし.
	     * @return		なし.
	     */
	    public override void OnAwake(){
            base.OnAwake();

            SetPauseGroup(PauseGroup.User30);

            pdb.LoadMenu(MenuNames, "MenuPrefabs/common/");
            for(int i=0; i<MENU_MAX; i++){
                f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
            }

            for(int i=0; i<SPRITE_MAX; i++) {
                f_sprites[i] = AddSprite("Sprite", "sprite");
            }
	    }

        //=========================================================================
        // 更新関数.
        //=========================================================================
        /**
         * 更新.
         * @param		なし.
         * @return		なし.
         */
        public override void OnUpdate(){
            base.OnUpdate();

            // Setup runs on the first update, after OnAwake created the sprites; visibility is
            // taken from f_opened, so an Open made before this frame still takes effect.
            if(phaseTime == 0){
                f_menuSprites[MENU_LOADING_ICON].SetMenu("loading");
                f_menuSprites[MENU_LOADING_ICON].SetPosition(0, 0, ConstParams.LAYER_AD_BANNER - 5);
                f_menuSprites[MENU_LOADING_ICON].SetVisible(f_opened);

                f_sprites[SPRITE_FADE].SetImage("plane_sprite");
                // The plane sits one layer below the icon (LAYER_AD_BANNER - 6 against - 5) and is
                // scaled to the full menu camera rect, so it lies behind the icon across the whole
                // view.
                f_sprites[SPRITE_FADE].SetPosition(0, 0, ConstParams.LAYER_AD_BANNER - 6);
                f_sprites[SPRITE_FADE].SetScale(Work.menuCamera.rect.width, Work.menuCamera.rect.height, 1.0f);
				f_sprites[SPRITE_FADE].SetColor(Utility.ToColor(0, 0, 0));
				f_sprites[SPRITE_FADE].SetAlpha(128);
                f_sprites[SPRITE_FADE].SetVisible(f_opened);
            }

            if(f_opened){
				// The angle keeps decreasing while open, and Open resets it to 0, so each showing
				// starts from the same orientation.
				f_rotation -= 8;
				f_menuSprites[MENU_LOADING_ICON].SetRotation(0, 0, f_rotation);
            }
        }

        //=========================================================================
        // パブリック関数.
        //=========================================================================
        /**
         * ローディング表示開始.
         * @param		なし.
         * @return		なし.
         */
        public void Open(){
			// The guard means a repeated Open neither restarts the rotation nor reapplies
			// visibility.
			if(!f_opened){
				f_opened = true;
				f_rotation = 0;
				SetVisible(f_opened);
			}
        }

        /**
         * ローディング表示終了.
         * @param		なし.
         * @return		なし.
         */
		public void Close(){
			// Close keeps f_rotation; the next Open resets it.
			if(f_opened){
				f_opened = false;
				SetVisible(f_opened);
			}
		}

        /**
         * 表示設定.
         * @param		visible: true(表示) false(非表示).
         * @return		なし.
         */
		private void SetVisible(bool visible){
			f_menuSprites[MENU_LOADING_ICON].SetVisible(visible);
            f_sprites[SPRITE_FADE].SetVisible(visible);
		}
    }
}
