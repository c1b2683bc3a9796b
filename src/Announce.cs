/*
 * Plays a timed pop-up announcement on the menu camera. Open stores which message to show and
 * switches to the open phase, and OnUpdate then runs _MenuOpen or _MenuClose each frame, keyed on
 * the phase time. Opening slides a character up from below, fades in a dark backdrop, grows a
 * frame, shows the text and then wobbles the frame. It closes itself when the phase time reaches
 * FPS * 4, or earlier on a touch release within the first FPS * 2 frames. Closing reverses the
 * animation and ends in Idle, which IsClosed reports; Show, Hide and Reset toggle visibility
 * directly.
 */
using UnityEngine;

namespace Evlelia
{
    /* ------------------------------------------------------------ */
    /*		吹き出し(GMからの吹き出し演出用)								*/
    /* ------------------------------------------------------------ */
    public class Announce : Task
    {
        /// <summary>
        /// Index into f_menuSprites; MENU_MAX sizes that array.
        /// </summary>
        private const int MENU_TEXT = 0;
	    private const int MENU_MAX = 1;

        /// <summary>
        /// Indexes into f_sprites; SPRITE_MAX sizes that array.
        /// </summary>
        private const int SPRITE_WINDOW = 0;
        private const int SPRITE_CHARA = 1;
        private const int SPRITE_FADE = 2;
        private const int SPRITE_MAX = 3;

        /// <summary>
        /// Set by Open and read at the first frame of the open phase to pick the text image.
        /// </summary>
        private Announce.Type f_type;
        /// <summary>
        /// The "balloon_base" child of the window sprite, which the wobble in _MenuOpen rotates.
        /// </summary>
        private GameObject f_frameObject;
        private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];
        private Sprite[] f_sprites = new Sprite[SPRITE_MAX];

        /// <summary>
        /// Cast to int for SetPhase and GetPhase on the base task.
        /// </summary>
        private enum Phase
        {
		    Idle,            //待機状態
		    MenuOpen,        //開く
		    MenuSelect,      //選択操作
		    MenuClose,       //閉じる
        }

        //表示タイプ
        public enum Type
        {
		    OrderMiss,		//注文間違い
		    HurryUp,		//急いで！！

		    Num
        }

        public Announce()
        {
        }

        //起動時初期化処理
        public override void OnAwake()
        {
            base.OnAwake();

            // Every slot is created before the setup below, which indexes the arrays directly.
            for (int i = 0; i < f_menuSprites.Length; ++i)
            {
                f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
            }
            for (int i = 0; i < f_sprites.Length; ++i)
            {
                f_sprites[i] = AddSprite("Sprite", "sprite");
            }

            f_menuSprites[MENU_TEXT].SetMenu("menu_play_b_MistakeOrder_text");
            f_menuSprites[MENU_TEXT].SetPosition(0, 0, ConstParams.LAYER_GAME_TELOP - 5.1f);
            f_menuSprites[MENU_TEXT].SetVisible(false);

            f_sprites[SPRITE_WINDOW].SetImage("menu_play_b_MistakeOrder_FrameAnim");
            f_sprites[SPRITE_WINDOW].SetPosition(0.0f, 0.0f, ConstParams.LAYER_GAME_TELOP - 5.0f);

            f_sprites[SPRITE_CHARA].SetImage("menu_play_b_MistakeOrder_CharaAnim");
            f_sprites[SPRITE_CHARA].SetPosition(0.0f, 0.0f, ConstParams.LAYER_GAME_TELOP - 5.0f);

            f_sprites[SPRITE_FADE].SetImage("plane_sprite");
            f_sprites[SPRITE_FADE].SetPosition(0.0f, 0.0f, ConstParams.LAYER_GAME_TELOP - 4.9f);
            f_sprites[SPRITE_FADE].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.25f, 1.0f);
            f_sprites[SPRITE_FADE].SetColor(Color.black);

            // Only the window and character are moved under the menu camera's Panel; the text and
            // fade sprites keep their own parents.
            GameObject panel = Utility.FindChildObject("Panel", Work.menuCamera.gameObject);
            f_sprites[SPRITE_WINDOW].SetParent(panel);
            f_sprites[SPRITE_CHARA].SetParent(panel);

            // レイヤー設定
            foreach(Transform t in f_sprites[SPRITE_WINDOW].GetGameObject().transform.GetComponentsInChildren<Transform>())
            {
            	t.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
            }
            foreach(Transform t in f_sprites[SPRITE_CHARA].GetGameObject().transform.GetComponentsInChildren<Transform>())
            {
            	t.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
            }

            f_frameObject = Utility.FindChildObject("balloon_base", f_sprites[SPRITE_WINDOW].GetGameObject());

            // Everything starts inactive, with the text hidden above, so nothing shows until Open.
            f_sprites[SPRITE_WINDOW].GetGameObject().SetActive(false);
            f_sprites[SPRITE_CHARA].GetGameObject().SetActive(false);
            f_sprites[SPRITE_FADE].GetGameObject().SetActive(false);
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Idle and MenuSelect have no per-frame work.
            switch ((Phase)GetPhase())
            {
                case Phase.MenuOpen:
                    _MenuOpen();
                    break;

                case Phase.MenuClose:    //閉じる
                    _MenuClose();
                    break;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        //開く処理
        void _MenuOpen()
        {
        	// 始まり
            if (GetPhaseTime() == 0)
            {
                // The character starts half a camera height below centre and slides to 0 over 10
                // frames.
                var half_height = Work.menuCamera.rect.height * 0.5f;

                f_menuSprites[MENU_TEXT].SetPosition(0, 0, ConstParams.LAYER_GAME_TELOP - 5.1f);
                // The image name is built from the type, so OrderMiss gives "gm_balloon_txt_1" and
                // HurryUp gives "gm_balloon_txt_2".
                f_menuSprites[MENU_TEXT].ChangeSprite("text_balloon", "gm_balloon_txt_" + ((int)f_type + 1));

                f_sprites[SPRITE_WINDOW].SetPosition(0.0f, 0.0f, ConstParams.LAYER_GAME_TELOP - 5.0f);
                // The window starts at zero scale and stays inactive until frame 5.
                f_sprites[SPRITE_WINDOW].SetScale(0.0f, 0.0f, 1.0f);

                f_sprites[SPRITE_CHARA].GetGameObject().SetActive(true);
                f_sprites[SPRITE_CHARA].SetPosition(0.0f, -half_height, ConstParams.LAYER_GAME_TELOP - 5.0f);
                f_sprites[SPRITE_CHARA].MovePosition(0.0f, 0.0f, ConstParams.LAYER_GAME_TELOP - 5.0f, 10, MoveMode.Sub);

                f_sprites[SPRITE_FADE].GetGameObject().SetActive(true);
                f_sprites[SPRITE_FADE].SetAlpha(0f);
                // The backdrop fades from alpha 0 to 128 over the same 10 frames as the character
                // slide.
                f_sprites[SPRITE_FADE].MoveAlpha(128, 10, MoveMode.Sub);
            }

            //フレームエフェクト
            if (GetPhaseTime() == 5)
            {
                f_sprites[SPRITE_WINDOW].GetGameObject().SetActive(true);
                // The window grows over 5 frames, so it reaches full size at frame 10, when the
                // text appears.
                f_sprites[SPRITE_WINDOW].MoveScale(1.0f, 1.0f, 1.0f, 5, MoveMode.Sub);
                f_sprites[SPRITE_WINDOW].SetRotation(0.0f, 0.0f, 0.0f);
            }
            else if (GetPhaseTime() == 10)
            {
                f_menuSprites[MENU_TEXT].SetVisible(true);
            }
            //フレームにモジモジエフェクト
            else if (GetPhaseTime() > 10)
            {
                // The angle rises 10 degrees per frame and the frame tilts by cos(angle) * 5
                // degrees, swinging between +5 and -5. At frame 19 the angle is 90 and the tilt is
                // 0; one full swing takes 36 frames.
                int Angle = (GetPhaseTime() - 10) * 10;
                f_frameObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, Mathf.Cos(Angle * Mathf.PI / 180) * 5);
                // An exact match, so the automatic close fires once, at phase time FPS * 4.
                if (GetPhaseTime() == SystemWork.FPS * 4)
                {
                    SetPhase((int)Phase.MenuClose);
                }
            }

            // A touch release only closes the balloon during the first FPS * 2 frames; after that
            // only the timeout or Close ends it.
            if (GetPhaseTime() < SystemWork.FPS * 2)
            {
	            // タッチで閉じる
	            if (SystemWork.touchPointer.GetTouchStatus(0) == TouchStatus.Ended)
	            {
	                SetPhase((int)Phase.MenuClose);
	            }
            }
        }

        //閉じる処理
        void _MenuClose()
        {
            if (GetPhaseTime() == 0)
            {
                // The text disappears at once, and its alpha is set back to full for the next
                // open.
                f_menuSprites[MENU_TEXT].SetVisible(false);

                f_menuSprites[MENU_TEXT].SetAlpha(255f);

                // The window shrinks to zero over 5 frames while the backdrop fades out over 10.
                f_sprites[SPRITE_WINDOW].MoveScale(0.0f, 0.0f, 0.0f, 5, MoveMode.Sub);

                f_sprites[SPRITE_FADE].MoveAlpha(0, 10, MoveMode.Sub);
            }

            // Once the window has shrunk, it is deactivated and the character starts sliding back
            // below the screen.
            if (GetPhaseTime() == 5)
            {
                f_sprites[SPRITE_WINDOW].GetGameObject().SetActive(false);

                float half_height = Work.menuCamera.rect.height * 0.5f;
                f_sprites[SPRITE_CHARA].MovePosition(0.0f, -half_height, ConstParams.LAYER_GAME_TELOP - 5.0f, 10, MoveMode.Sub);
            }

            if (GetPhaseTime() > 5)
            {
                // Waits for the character slide to finish, then turns off the last parts and
                // returns to Idle.
                if (!f_sprites[SPRITE_CHARA].IsPositionMoving())
                {
                    f_sprites[SPRITE_CHARA].GetGameObject().SetActive(false);
                    f_sprites[SPRITE_FADE].GetGameObject().SetActive(false);

                    SetPhase((int)Phase.Idle);
                }
            }
        }

        private void Enable()
        {
        }

        private void Disable()
        {
        }

        //吹き出しを開く
        public void Open(Type type)
        {
            // The type must be stored before the phase change, because _MenuOpen reads it at phase
            // time 0. Calling Open during any phase restarts the open sequence.
            f_type = type;
            SetPhase((int)Phase.MenuOpen);
        }

        //吹き出しが開き切ってる？
        public bool IsOpened()
        {
            // The open animation completes at frame 10 of MenuOpen, when the text becomes visible;
            // MenuSelect also counts as opened.
            return GetPhase() == (int)Phase.MenuSelect || (GetPhase() == (int)Phase.MenuOpen && GetPhaseTime() >= 10);
        }

        //吹き出しを閉じる
        public void Close()
        {
            // Jumps to the close sequence from whatever point the open animation has reached.
            SetPhase((int)Phase.MenuClose);
        }
        //吹き出しが閉じ切ってる？
        public bool IsClosed()
        {
            return GetPhase() == (int)Phase.Idle;
        }
        /// <summary>
        /// Hides every part and forces Idle without playing the close animation.
        /// </summary>
        public void Reset()
        {
            Hide();
            SetPhase((int)Phase.Idle);
        }

        public void Show()
        {
            // Re-activates only what the current phase should show: nothing in Idle, and not the
            // text or window while closing, since those have already been dismissed.
            if ( GetPhase() != (int)Phase.Idle)
            {
            	if ( GetPhase() != (int)Phase.MenuClose)
            	{
            		f_menuSprites[MENU_TEXT].SetVisible(true);
            		f_sprites[SPRITE_WINDOW].GetGameObject().SetActive(true);
            	}
                f_sprites[SPRITE_CHARA].GetGameObject().SetActive(true);
                f_sprites[SPRITE_FADE].GetGameObject().SetActive(true);
            }
        }

        public void Hide()
        {
            // Hides every part without changing the phase, so the update animations keep running
            // unseen.
            f_menuSprites[MENU_TEXT].SetVisible(false);
            f_sprites[SPRITE_WINDOW].GetGameObject().SetActive(false);
            f_sprites[SPRITE_CHARA].GetGameObject().SetActive(false);
            f_sprites[SPRITE_FADE].GetGameObject().SetActive(false);
        }
    }
}
