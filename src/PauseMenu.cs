/*
 * Runs a pause menu as a phase-driven task: OnAwake loads the "menu_pause_ui" layout and builds
 * its sprites, and it pauses the Default group. OnUpdate then runs one phase handler per update.
 * The normal path goes from FadeOut to MenuOpen to MenuSelect. From there it either resumes
 * through MenuClose and FadeIn, takes side trips into the how-to screen or the sound dialog and
 * returns to MenuSelect, or goes through a yes/no dialog to the Exit phase. Each path ends by
 * calling Exit with f_exitCode as an int, so the caller learns whether the player resumed, went
 * back to the menu or asked to retry.
 */
using UnityEngine;


// ポーズメニュー
namespace Evlelia
{
    public class PauseMenu : Task
    {
        // 終了コード
        public enum ExitCode
        {
            /// <summary>
            /// The value reaches the owner through Exit((int)f_exitCode). Resume leaves by way of
            /// MenuClose and FadeIn. Menu and Retry leave only after a Yes in the confirm dialog,
            /// by way of the Exit phase.
            /// </summary>
            Resume, // レジューム
            Menu,   // メニューへ戻る
            Retry,   // リトライ
        };

        // フェーズ
        private enum Phase
        {
            /// <summary>
            /// Handlers are chosen by casting GetPhase() to this enum, and SetPhase receives these
            /// values cast to int, so the int values are what the task stores.
            /// </summary>
            FadeOut, // フェードアウト
            MenuOpen,		// メニュー：表示
            MenuSelect,		// メニュー：選択
            MenuClose,		// メニュー：収納
            HowtoOpen,		// ヘルプ：表示
            Howto,			// ヘルプ：駆動
            HowtoClose,		// ヘルプ：収納
            SoundDialog,    // サウンドダイアログ
            ConfirmDialog,	// 確認ダイアログ
            FadeIn,         // フェードイン
            Exit,           // 終了
        };

        // 各画面
        private const int MENU_WINDOW = 0;   // ウィンドウ
        /// <summary>
        /// Sizes f_menuSprites; MENU_WINDOW is its only valid index.
        /// </summary>
        private const int MENU_MAX = 1;

        private const int SPRITE_BG = 0;
        /// <summary>
        /// Sizes f_sprites; SPRITE_BG is its only valid index.
        /// </summary>
        private const int SPRITE_MAX = 1;


        /// <summary>
        /// These child tasks exist only while their phase runs. Each one is cleared to null after
        /// it exits, so the next visit creates a fresh one.
        /// </summary>
        Howto f_howto;
        YesNoDialog f_confirmDialog;
        SoundDialog f_soundDialog;

        MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];
        Sprite[] f_sprites = new Sprite[SPRITE_MAX];


        // 終了コード
        ExitCode f_exitCode;

        /// <summary>
        /// These hold the layout scales of img_parts and img_subtitle, read in CreateSprite before
        /// anything is zeroed. MenuOpen grows the parts from 0 back to these values.
        /// </summary>
        Vector3 f_partScale = new Vector3();
        Vector3 f_titleScale = new Vector3();

        // バルーンの膨らみ
        float f_continueBalloonTime = 0.0f;
        /// <summary>
        /// Phase angles in radians for the continue and retry pulse. MenuOpen sets both to 90 and
        /// each pulsing update adds 0.1.
        /// </summary>
        float f_retryBalloonTime = 0.0f;

        public override void OnAwake()
        {
            // CreateSprite calls SetMenu("menu_pause_ui"), so the menu must already be loaded when
            // it runs. The load therefore has to stay before that call.
            base.OnAwake();

            // ロード
            pdb.LoadMenu("menu_pause_ui", "MenuPrefabs/play/");


            // スプライトの生成
            CreateSprite();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            // Each handler runs its one-time setup when GetPhaseTime() is 0. Later updates poll a
            // wipe, a child task or a fixed tick count before calling SetPhase.
            switch ((Phase)GetPhase())
            {
                case Phase.FadeOut:
                    _FadeOut();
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

                case Phase.HowtoOpen:
                    _HowtoOpen();
                    break;

                case Phase.Howto:
                    _Howto();
                    break;

                case Phase.HowtoClose:
                    _HowtoClose();
                    break;

                case Phase.SoundDialog:
                    _SoundDialog();
                    break;

                case Phase.ConfirmDialog:
                    _ConfirmDialog();
                    break;

                case Phase.FadeIn:
                    _FadeIn();
                    break;

                case Phase.Exit:
                    _Exit();
                    break;
            }

            // バルーンの膨らみ
            if(GetPhase() == (int)Phase.MenuSelect || 
                GetPhase() == (int)Phase.ConfirmDialog ||
                GetPhase() == (int)Phase.HowtoOpen ||
                GetPhase() == (int)Phase.HowtoClose ||
                GetPhase() == (int)Phase.SoundDialog ||
                GetPhase() == (int)Phase.Exit)
            {
                // The scale swings between 0.975 and 1.025 and repeats about every 63 updates (2π
                // / 0.1). For example, at an angle of 90.1 the cosine is about -0.535, so the
                // scale is about 0.987.
                float scale;
                scale = 1.0f + Mathf.Cos(f_continueBalloonTime += 0.1f) * 0.025f;
                f_menuSprites[MENU_WINDOW].SetScale("button_continue", scale, scale, 1.0f);

                scale = 1.0f + Mathf.Cos(f_retryBalloonTime += 0.1f) * 0.025f;
                f_menuSprites[MENU_WINDOW].SetScale("button_retry", scale, scale, 1.0f);
            }
        }

        public override void OnDestroy()
        {
            // Releases the layout that OnAwake loaded under the same name.
            base.OnDestroy();

            // アンロード
            pdb.UnloadMenu("menu_pause_ui");
        }

        // フェードアウト
        void _FadeOut()
        {
            // Starts the fade when the phase begins and then waits for the wipe to finish. Only
            // after that does it show the ad and open the menu.
            if (GetPhaseTime() == 0)
            {
                Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
            }
            else if (Work.wipe.IsPlaying() == false)
            {
                // 広告を出す
                Work.ShowAd();
                SetPhase((int)Phase.MenuOpen);
            }
        }

        // メニュー表示
        void _MenuOpen()
        {
            // Setup tick: it shows the background and window, shrinks the animated parts to zero
            // and pushes the bottom buttons 200 units down. Later ticks bring those items back in
            // one at a time.
            if (GetPhaseTime() == 0)
            {
                Work.wipe.Play(Wipe.Type.Unset);

                // The BGM is halved while the menu is up. FadeIn and _Exit are the places that set
                // it back to 1.0.
                soundPlayer.SetBgmVolume(0.5f);

                f_sprites[SPRITE_BG].SetVisible(true);
                f_menuSprites[MENU_WINDOW].SetVisible(true);

                // メニューパーツの設定
                f_menuSprites[MENU_WINDOW].SetVisible("img_parts", true);
                // The parts start at zero scale and grow over 10 steps to the scale that
                // CreateSprite captured.
                f_menuSprites[MENU_WINDOW].SetScale("img_parts", 0.0f, 0.0f, 1.0f);
                f_menuSprites[MENU_WINDOW].MoveScale("img_parts", f_partScale, 10, MoveMode.Sub);

                // メニューボタンの設定
                if (Work.gameMode != ConstParams.GameMode.Endless)
                {
                    // The retry button is shown only outside Endless mode. Enable follows the same
                    // rule, so in Endless it is never shown or enabled.
                    f_menuSprites[MENU_WINDOW].SetVisible("button_retry", true);
                    f_menuSprites[MENU_WINDOW].SetScale("button_retry", 0.0f, 0.0f, 1.0f);
                }

                f_menuSprites[MENU_WINDOW].SetVisible("button_continue", true);
                f_menuSprites[MENU_WINDOW].SetScale("button_continue", 0.0f, 0.0f, 1.0f);

                f_menuSprites[MENU_WINDOW].SetVisible("button_menu", true);
                f_menuSprites[MENU_WINDOW].SetVisible("button_howto", true);
                f_menuSprites[MENU_WINDOW].SetVisible("button_sound", true);

                // The -200 offset keeps the howto and sound buttons out of place until their own
                // ticks (2 and 4) replace the offset with a real start position.
                f_menuSprites[MENU_WINDOW].SetPositionOffset("button_menu", 0.0f, -200.0f, 0.0f);
                f_menuSprites[MENU_WINDOW].SetPositionOffset("button_howto", 0.0f, -200.0f, 0.0f);
                f_menuSprites[MENU_WINDOW].SetPositionOffset("button_sound", 0.0f, -200.0f, 0.0f);

                // タイトル
                f_menuSprites[MENU_WINDOW].SetVisible("img_subtitle", true);
                f_menuSprites[MENU_WINDOW].SetScale("img_subtitle", 0.0f, 0.0f, 1.0f);
                f_menuSprites[MENU_WINDOW].MoveScale("img_subtitle", f_titleScale, 10, MoveMode.Sub);

                // バルーンの膨らみ時間リセット
                f_continueBalloonTime = 90.0f;
                f_retryBalloonTime = 90.0f;

                // ゲーム画面を隠す
                Work.game.Hide();

                // The buttons stay disabled during the opening animation. MenuSelect enables them
                // when it starts.
                Disable();

                // The menu button's resting position is read first, because it is both the
                // slide-in target and the base for its start point 200 units below.
                Vector3 butMenuPos;
                butMenuPos = f_menuSprites[MENU_WINDOW].GetPosition("button_menu");
                f_menuSprites[MENU_WINDOW].SetPositionOffset("button_menu", 0.0f, 0.0f, 0.0f);
                f_menuSprites[MENU_WINDOW].SetPosition("button_menu", butMenuPos.x, butMenuPos.y - 200.0f, butMenuPos.z);
                f_menuSprites[MENU_WINDOW].MovePosition("button_menu", butMenuPos, 10, MoveMode.Sub);
            }
            else if (GetPhaseTime() == 2)
            {
                // Tick 2 starts the same slide-in for the howto button, two updates after the menu
                // button.
                Vector3 butHowTopos;
                butHowTopos = f_menuSprites[MENU_WINDOW].GetPosition("button_howto");
                f_menuSprites[MENU_WINDOW].SetPositionOffset("button_howto", 0.0f, 0.0f, 0.0f);
                f_menuSprites[MENU_WINDOW].SetPosition("button_howto", butHowTopos.x, butHowTopos.y - 200.0f, butHowTopos.z);
                f_menuSprites[MENU_WINDOW].MovePosition("button_howto", butHowTopos, 10, MoveMode.Sub);
            }
            else if (GetPhaseTime() == 4)
            {
                Vector3 butSoundpos;
                butSoundpos = f_menuSprites[MENU_WINDOW].GetPosition("button_sound");
                f_menuSprites[MENU_WINDOW].SetPositionOffset("button_sound", 0.0f, 0.0f, 0.0f);
                f_menuSprites[MENU_WINDOW].SetPosition("button_sound", butSoundpos.x, butSoundpos.y - 200.0f, butSoundpos.z);
                f_menuSprites[MENU_WINDOW].MovePosition("button_sound", butSoundpos, 10, MoveMode.Sub);
            }
            else if (GetPhaseTime() == 8)
            {
                // Tick 8 grows the first round button. In Endless it is continue, because retry
                // stays hidden there. In other modes it is retry, and continue follows at tick 10.
                if (Work.gameMode == ConstParams.GameMode.Endless)
                {
                    f_menuSprites[MENU_WINDOW].MoveScale("button_continue", 1.0f, 1.0f, 1.0f, 10, MoveMode.Sub);
                }
                else
                {
                    f_menuSprites[MENU_WINDOW].MoveScale("button_retry", 1.0f, 1.0f, 1.0f, 10, MoveMode.Sub);
                }
            }
            else if (GetPhaseTime() == 10)
            {
                if (Work.gameMode != ConstParams.GameMode.Endless)
                {
                    f_menuSprites[MENU_WINDOW].MoveScale("button_continue", 1.0f, 1.0f, 1.0f, 10, MoveMode.Sub);
                }
            }

            // At phase time 20 the menu is considered open and selection begins.
            if (GetPhaseTime() >= 20)
            {
                SetPhase((int)Phase.MenuSelect);
            }
            else
            {
                // From tick 18 the pulse starts, so it is already running when MenuSelect takes
                // over at 20. In Endless the continue button also starts pulsing at 18.
                if (GetPhaseTime() >= 18)
                {
                    float scale;
                    scale = 1.0f + Mathf.Cos(f_retryBalloonTime += 0.1f) * 0.025f;
                    f_menuSprites[MENU_WINDOW].SetScale("button_retry", scale, scale, 1.0f);
                }
                if (GetPhaseTime() >= 20 ||
                    ((Work.gameMode == ConstParams.GameMode.Endless) &&
                    (GetPhaseTime() >= 18)))
                {
                    float scale;
                    scale = 1.0f + Mathf.Cos(f_continueBalloonTime += 0.1f) * 0.025f;
                    f_menuSprites[MENU_WINDOW].SetScale("button_continue", scale, scale, 1.0f);
                }
            }
        }

        // メニュー選択
        void _MenuSelect()
        {
            // This also runs each time control comes back from the how-to screen, the sound dialog
            // or a No in the confirm dialog, and it re-enables the buttons every time.
            if (GetPhaseTime() == 0)
            {
                Enable();
            }

            // 決定
            if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_continue"))
            {
                // The buttons are checked in a fixed order and at most one takes effect per
                // update. Each branch disables the buttons before changing phase, so the same
                // press cannot be taken twice. Continue resumes at once without asking.
                f_exitCode = ExitCode.Resume;
                Disable();
                SetPhase((int)Phase.MenuClose);
            }
            else if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_menu"))
            {
                // In Shop mode the dialog asks about going back to the menu. In other modes it
                // uses the BackGuest wording.
                f_exitCode = ExitCode.Menu;
                Disable();
                OpenConfirmDialog(
                    (Work.gameMode == ConstParams.GameMode.Shop) ?
                    YesNoDialog.Type.BackMenu :
                    YesNoDialog.Type.BackGuest);
            }
            else if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_sound"))
            {
                // The sound dialog is created on the first SoundDialog update, not here.
                Disable();
                SetPhase((int)Phase.SoundDialog);
            }
            else if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_howto"))
            {
                Disable();
                SetPhase((int)Phase.HowtoOpen);
            }
            else if (f_menuSprites[MENU_WINDOW].IsButtonDecided("button_retry"))
            {
                // The retry choice is recorded now. It only takes effect if the player answers
                // Yes.
                f_exitCode = ExitCode.Retry;
                Disable();
                OpenConfirmDialog(YesNoDialog.Type.GameRetry);
            }
        }

        // メニュー収納
        void _MenuClose()
        {
            // Closing runs in reverse order of opening. Sound, howto and menu slide down 200 units
            // at ticks 0, 1 and 2. Continue shrinks at tick 5, then retry or the parts at 7 and 9.
            // At tick 19 the task moves to FadeIn.
            if (GetPhaseTime() == 0)
            {
                Vector3 butOptionpos;
                butOptionpos = f_menuSprites[MENU_WINDOW].GetPosition("button_sound");
                f_menuSprites[MENU_WINDOW].MovePosition(
                    "button_sound",
                    butOptionpos.x,
                    butOptionpos.y - 200.0f,
                    butOptionpos.z,
                    7,
                    MoveMode.Add);
            }
            else if (GetPhaseTime() == 1)
            {
                Vector3 butHowTopos;
                butHowTopos = f_menuSprites[MENU_WINDOW].GetPosition("button_howto");
                f_menuSprites[MENU_WINDOW].MovePosition(
                    "button_howto",
                    butHowTopos.x,
                    butHowTopos.y - 200.0f,
                    butHowTopos.z,
                    7,
                    MoveMode.Add);
            }
            else if (GetPhaseTime() == 2)
            {
                Vector3 buttonMenupos;
                buttonMenupos = f_menuSprites[MENU_WINDOW].GetPosition("button_menu");
                f_menuSprites[MENU_WINDOW].MovePosition(
                    "button_menu",
                    buttonMenupos.x,
                    buttonMenupos.y - 200.0f,
                    buttonMenupos.z,
                    7,
                    MoveMode.Add);
            }
            else if (GetPhaseTime() == 5)
            {
                // Continue shrinks in every mode. Retry is handled separately at tick 7, outside
                // Endless.
                f_menuSprites[MENU_WINDOW].MoveScale("button_continue", 0.0f, 0.0f, 1.0f, 10, MoveMode.Add);
            }
            else if (GetPhaseTime() == 7)
            {
                // In Endless there is no retry to shrink, so the parts and subtitle shrink two
                // ticks earlier than in other modes.
                if (Work.gameMode == ConstParams.GameMode.Endless)
                {
                    // メニューパーツの設定
                    f_menuSprites[MENU_WINDOW].MoveScale("img_parts", 0.0f, 0.0f, 1.0f, 10, MoveMode.Add);
                    // タイトル
                    f_menuSprites[MENU_WINDOW].MoveScale("img_subtitle", 0.0f, 0.0f, 1.0f, 5, MoveMode.Add);
                }
                else
                {
                    f_menuSprites[MENU_WINDOW].MoveScale("button_retry", 0.0f, 0.0f, 1.0f, 10, MoveMode.Add);
                }
            }
            else if (GetPhaseTime() == 9)
            {
                if (Work.gameMode != ConstParams.GameMode.Endless)
                {
                    // メニューパーツの設定
                    f_menuSprites[MENU_WINDOW].MoveScale("img_parts", 0.0f, 0.0f, 1.0f, 10, MoveMode.Add);
                    // タイトル
                    f_menuSprites[MENU_WINDOW].MoveScale("img_subtitle", 0.0f, 0.0f, 1.0f, 5, MoveMode.Add);
                }
            }
            else if (GetPhaseTime() >= 19)
            {
                // Sets a solid wipe before FadeIn starts its own fade-in wipe.
                Work.wipe.Play(Wipe.Type.CustomColorBlank);
                SetPhase((int)Phase.FadeIn);
            }
        }

        // ヘルプ表示
        void _HowtoOpen()
        {
            // Fades to a solid colour and waits. Then it hides the ad and every pause sprite, so
            // the how-to task draws alone.
            if (GetPhaseTime() == 0)
            {
                Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
                Disable();
            }
            else if (Work.wipe.IsPlaying() == false)
            {
                Work.HideAd();
                // This loops over both arrays, so any sprite added through MENU_MAX or SPRITE_MAX
                // is hidden here as well.
                for (int i = 0; i < f_menuSprites.Length; i++)
                {
                    f_menuSprites[i].SetVisible(false);
                }
                for (int i = 0; i < f_sprites.Length; i++)
                {
                    f_sprites[i].SetVisible(false);
                }
                SetPhase((int)Phase.Howto);
            }
        }

        // ヘルプ駆動
        void _Howto()
        {
            if (GetPhaseTime() == 0)
            {
                // The help screen is a child task in pause group User01, with a Back exit button.
                // This phase polls it until it reports exited.
                f_howto = AddTask("Howto", "howto") as Howto;
                f_howto.SetPauseGroup(Base.PauseGroup.User01);
                f_howto.SetExitButtonType(Howto.ExitButtonType.Back);
            }
            // ヘルプが終了したら
            else if (f_howto.IsExited())
            {
                // The reference is dropped so the next visit to the how-to screen creates a new
                // task.
                f_howto = null;
                SetPhase((int)Phase.HowtoClose);
            }
        }

        // ヘルプ収納
        void _HowtoClose()
        {
            if (GetPhaseTime() == 0)
            {
                // All sprites are shown again before the fade-in, so the menu is visible as the
                // wipe clears. The ad hidden by HowtoOpen also comes back here.
                for (int i = 0; i < f_menuSprites.Length; i++)
                {
                    f_menuSprites[i].SetVisible(true);
                }
                for (int i = 0; i < f_sprites.Length; i++)
                {
                    f_sprites[i].SetVisible(true);
                }
                Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
                Work.ShowAd();
            }
            else if (Work.wipe.IsPlaying() == false)
            {
                SetPhase((int)Phase.MenuSelect);
            }
        }
        // サウンドダイアログ
        void _SoundDialog()
        {
            // ダイアログを表示
            if (f_soundDialog == null)
            {
                // The dialog is created the first time this phase sees a null field. Later updates
                // first close it after a choice, then wait for it to report closed.
                Disable();
                f_soundDialog = AddTask("SoundDialog", "soundDialog") as SoundDialog;
                f_soundDialog.SetPauseGroup(Base.PauseGroup.User01);
                f_soundDialog.Open();
            }
            // サウンドダイアログでウィンドウが選択されたらダイアログを閉じる
            else if (f_soundDialog.IsMenuDecided() != false)
            {
                // It closes with the default option, unlike a Yes in the confirm dialog, which
                // fades out.
                f_soundDialog.Close(Dialog.CloseOption.Default);
            }
            // サウンドダイアログが閉じたら
            else if (f_soundDialog.IsClosed() != false)
            {
                // The sound button image is rebuilt from the current level, which the dialog may
                // have changed. For example, a level of 2 selects "btn_sq_sound_2".
                f_menuSprites[MENU_WINDOW].ChangeSprite("Background", "btn_sq_sound_" + Work.GetSoundLevel(), "button_sound");
                // ダイアログを消す
                f_soundDialog.Exit();
                // Clearing the field lets the next press of the sound button open a new dialog.
                f_soundDialog = null;

                SetPhase((int)Phase.MenuSelect);
            }
        }

        // 確認ダイアログ
        void _ConfirmDialog()
        {
            // 「はい」か「いいえ」が選択されたらダイアログを閉じる
            if (f_confirmDialog.IsMenuDecided() != false)
            {
                if (f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.Yes)
                {
                    // A Yes closes with a fade-out and, for Menu and Retry, also fades the Play1
                    // BGM over 1.0. The phase change waits until IsClosed reports true.
                    f_confirmDialog.Close(Dialog.CloseOption.FadeOut);

                    if (f_exitCode == ExitCode.Menu || f_exitCode == ExitCode.Retry)
                    {
                        soundPlayer.StopBgm(SoundPlayer.BgmChannel.Play1, 1.0f);
                    }
                }
                else
                {
                    // ダイアログを閉じる
                    f_confirmDialog.Close(Dialog.CloseOption.Default);
                }
            }
            // 確認ダイアログが閉じたら
            else if (f_confirmDialog.IsClosed() != false)
            {
                // はい
                if (f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.Yes)
                {
                    // A Yes goes straight to Exit. That path never calls Work.game.Show or hides
                    // the background sprite, unlike FadeIn.
                    SetPhase((int)Phase.Exit);
                }
                else
                {
                    // A No returns to selection but leaves f_exitCode as Menu or Retry. The next
                    // button decision writes it again before any exit.
                    SetPhase((int)Phase.MenuSelect);
                }

                // ダイアログを消す
                f_confirmDialog.Exit();
                // Clearing the field makes OpenConfirmDialog create a new dialog of the requested
                // type next time.
                f_confirmDialog = null;
            }
        }

        // フェードイン
        void _FadeIn()
        {
            // Hides the ad and the background and shows the game again, then fades in from the
            // blank wipe that MenuClose set.
            if (GetPhaseTime() == 0)
            {
                // 広告を隠す
                Work.HideAd();
                Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
                f_sprites[SPRITE_BG].SetVisible(false);
                Work.game.Show();
            }
            else if (Work.wipe.IsPlaying() == false)
            {
				// Once the wipe is done, it restores full BGM volume and unpauses Default before
				// leaving. This undoes what MenuOpen and CreateSprite changed.
				soundPlayer.SetBgmVolume(1.0f);
                Base.Pause(Base.PauseGroup.Default, false);
                Exit((int)f_exitCode);
            }
        }

        // 終了
        void _Exit()
        {
            // This is reached only after a Yes in the confirm dialog. It runs its whole body on
            // its first update, with no wait.
            Work.HideAd();
			soundPlayer.SetBgmVolume(1.0f);
            Base.Pause(Base.PauseGroup.Default, false);
            Exit((int)f_exitCode);
        }
 

        // スプライトの生成
        void CreateSprite()
        {
            int i;

            // The sprite tasks are created before any SetMenu or SetVisible call on them, and each
            // one goes into pause group User01.
            for (i = 0; i < f_menuSprites.Length; i++)
            {
                f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
                f_menuSprites[i].SetPauseGroup(Base.PauseGroup.User01);
            }

            for (i = 0; i < f_sprites.Length; i++)
            {
                f_sprites[i] = AddSprite("Sprite", "sprite");
                f_sprites[i].SetPauseGroup(Base.PauseGroup.User01);
            }


            // ガイドデータ
            f_menuSprites[MENU_WINDOW].SetMenu("menu_pause_ui");
            // The menu sprite is placed on the pause layer. The background goes to LAYER_PAUSE + 1
            // below.
            f_menuSprites[MENU_WINDOW].SetPosition(0.0f, 0.0f, ConstParams.LAYER_PAUSE);

            f_menuSprites[MENU_WINDOW].SetVisible("img_parts", false);
            f_menuSprites[MENU_WINDOW].SetVisible("img_subtitle", false);
            f_menuSprites[MENU_WINDOW].SetVisible("button_continue", false);
            f_menuSprites[MENU_WINDOW].SetVisible("button_menu", false);
            f_menuSprites[MENU_WINDOW].SetVisible("button_sound", false);
            f_menuSprites[MENU_WINDOW].SetVisible("button_howto", false);
            f_menuSprites[MENU_WINDOW].SetVisible("button_retry", false);
            // Every part and the window start hidden, and MenuOpen makes them visible.
            f_menuSprites[MENU_WINDOW].SetVisible(false);

            // The sound button shows the stored sound level from the start. In Shop mode, the menu
            // button also gets the select image.
            f_menuSprites[MENU_WINDOW].ChangeSprite("Background", "btn_sq_sound_" + Work.GetSoundLevel(), "button_sound");
            if (Work.gameMode == ConstParams.GameMode.Shop)
            {
                f_menuSprites[MENU_WINDOW].ChangeSprite("Background", "btn_sq_select", "button_menu");
            }

            f_menuSprites[MENU_WINDOW].SetButtonSound("button_retry", "se_select", MenuSprite.ButtonEventType.Touched);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_retry", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_continue", "se_select", MenuSprite.ButtonEventType.Touched);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_continue", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_menu", "se_select", MenuSprite.ButtonEventType.Touched);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_menu", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_howto", "se_select", MenuSprite.ButtonEventType.Touched);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_howto", "se_decision", MenuSprite.ButtonEventType.Decided);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_sound", "se_select", MenuSprite.ButtonEventType.Touched);
            f_menuSprites[MENU_WINDOW].SetButtonSound("button_sound", "se_decision", MenuSprite.ButtonEventType.Decided);

            // These scales must be read now, while they still hold the layout values, because
            // MenuOpen sets both parts to zero scale.
            f_partScale = f_menuSprites[MENU_WINDOW].GetScale("img_parts");
            f_titleScale = f_menuSprites[MENU_WINDOW].GetScale("img_subtitle");

            f_sprites[SPRITE_BG].SetImage("plane_sprite");
            f_sprites[SPRITE_BG].SetPosition(0.0f, 0.0f, ConstParams.LAYER_PAUSE + 1.0f);
            // The plane is scaled from half the menu camera rect's width and height.
            f_sprites[SPRITE_BG].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.5f, 1.0f);
            f_sprites[SPRITE_BG].SetColor(ConstParams.COLOR_BG);
            f_sprites[SPRITE_BG].SetVisible(false);

            // The menu and its children are set to group User01, separate from the Default group
            // that is paused on the next line. FadeIn and _Exit release that pause.
            SetPauseGroup(Base.PauseGroup.User01);
            Base.Pause(Base.PauseGroup.Default, true);
        }

        // メニューボタンを有効にする
        void Enable()
        {
            // Called only when MenuSelect starts, so every return to selection passes through
            // here.
            f_menuSprites[MENU_WINDOW].EnableButton("button_continue");
            f_menuSprites[MENU_WINDOW].EnableButton("button_menu");
            f_menuSprites[MENU_WINDOW].EnableButton("button_sound");
            f_menuSprites[MENU_WINDOW].EnableButton("button_howto");

            if (Work.gameMode != ConstParams.GameMode.Endless)
            {
                // Retry stays disabled in Endless mode, matching its hidden state there.
                f_menuSprites[MENU_WINDOW].EnableButton("button_retry");
            }
        }

        // メニューボタンを無効にする
        void Disable()
        {
            // All five buttons are disabled whatever the mode, so calling this twice in a row has
            // no extra effect.
            f_menuSprites[MENU_WINDOW].DisableButton("button_continue");
            f_menuSprites[MENU_WINDOW].DisableButton("button_menu");
            f_menuSprites[MENU_WINDOW].DisableButton("button_sound");
            f_menuSprites[MENU_WINDOW].DisableButton("button_howto");
            f_menuSprites[MENU_WINDOW].DisableButton("button_retry");
        }


        void OpenConfirmDialog(YesNoDialog.Type dialogType)
        {
            // If a dialog already exists, it is kept and only the phase changes. Otherwise a new
            // dialog is opened with the given wording and put in group User01.
            Disable();
            if (f_confirmDialog == null)
            {
                f_confirmDialog = AddTask("YesNoDialog", "yesNoDialog") as YesNoDialog;
                f_confirmDialog.Open(dialogType);
                f_confirmDialog.SetPauseGroup(Base.PauseGroup.User01);
            }

            // From here _ConfirmDialog polls the dialog for a choice and then for the end of its
            // closing.
            SetPhase((int)Phase.ConfirmDialog);
        }
    }
}
