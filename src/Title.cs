/*
 * Runs the title screen as a per-frame phase machine. OnAwake loads the menu and images and builds
 * every sprite. OnUpdate then runs the current phase's handler and, after it, animates the
 * start-button pulse, the character's arm and face, and the steam puffs. Each phase does its setup
 * when GetPhaseTime is 0 and polls a wipe, a web request or a child task on later frames, moving
 * on with SetPhase. Child screens are added as tasks, held in fields until they report exit or
 * close, then dropped by nulling the field. Menu buttons are disabled when leaving the menu and
 * re-enabled only when MenuSelect starts.
 */
using UnityEngine;

namespace Evlelia
{
  public class Title : Task
  {
    /// <summary>
    /// Chooses the wipe that _FadeIn plays: WhiteFade gives WhiteFadeIn and anything else gives
    /// CustomColorFadeIn. The social and reward menus come back through Open with ColorFade.
    /// </summary>
    public enum OpenOption
    {
      WhiteFade = 0,
      ColorFade,
    };

    /// <summary>
    /// These values are cast to int for SetPhase and GetPhase, so their order fixes the stored
    /// numbers, with FadeIn at 0.
    /// </summary>
    private enum Phase
    {
      FadeIn = 0,
      Information,
      ConnectBakatakoCheck,
      MenuSelect,
      SocialMenuOpen,
      SocialMenu,
      SocialMenuClose,
      CreditOpen,
      Credit,
      CreditClose,
      SoundDialog,
      ConfirmDialog,
      RewardMenu,
      FadeOut
    };

    /// <summary>
    /// These index f_menuSprites and f_sprites. Indices 1 to 3 are the character body, arm and
    /// face, and 4 to 6 are the three steam puffs.
    /// </summary>
    private const int MENU_TITLE = 0;
    private const int MENU_MAX = 1;
    private const int SPRITE_BG = 0;
    private const int SPRITE_CHARA_BODY = 1;
    private const int SPRITE_CHARA_ARM = 2;
    private const int SPRITE_CHARA_FACE = 3;
    private const int SPRITE_SMOKE_01 = 4;
    private const int SPRITE_SMOKE_02 = 5;
    private const int SPRITE_SMOKE_03 = 6;
    private const int SPRITE_MAX = 7;

    /// <summary>
    /// Loaded and unloaded as a set. CreateSprite binds f_menuSprites[i] to MenuNames[i], and since
    /// that array has one slot, only "menu_title" gets bound.
    /// </summary>
    private static string[] MenuNames = new string[] {
      "menu_title",
      "menu_sns"
    };

    /// <summary>
    /// CreateSprite gives f_sprites[i] the image SpriteNames[i - 1] for i from 1 to 3. The fourth
    /// entry is the sheet that the steam sprites use.
    /// </summary>
    private static string[] SpriteNames = new string[] {
      "img_title_chara",
      "img_title_chara_arm",
      "img_title_chara_face",
      "effect_title_steam",
    };

    /// <summary>
    /// Face timeline, with one entry shown for 8 frames. An empty entry hides the face. With 24
    /// entries, one loop lasts 24 × 8 = 192 frames.
    /// </summary>
    private static string[] CharaAnimNames = new string[] {
      string.Empty, string.Empty, "start_boss_03", string.Empty, "start_boss_03", string.Empty, string.Empty, string.Empty, string.Empty, "start_boss_03", string.Empty, string.Empty, string.Empty, "start_boss_02", string.Empty, "start_boss_02", string.Empty, string.Empty, string.Empty, string.Empty, "start_boss_03", string.Empty, "start_boss_03", string.Empty,
    };

    /// <summary>
    /// Read by _FadeIn at phase time 0, so Open must set it before the phase changes.
    /// </summary>
    private OpenOption f_openOption = OpenOption.WhiteFade;
    private MenuSprite[] f_menuSprites = new MenuSprite[1];
    private Sprite[] f_sprites = new Sprite[7];
    private SocialMenu f_socialMenu = null;
    private Credit f_credit = null;
    private Information f_information = null;
    private RewardMenu f_rewardMenu = null;
    private SoundDialog f_soundDialog = null;
    private YesNoDialog f_confirmDialog = null;
    /// <summary>
    /// Angle for the start button's cosine pulse. It advances 0.10 per unshielded frame.
    /// </summary>
    private float f_balloonTime = 0.0f;
    /// <summary>
    /// Arm swing angle. It grows 12 per frame normally and 35 while the body is being touched.
    /// </summary>
    private int f_charaAngle = 0;
    /// <summary>
    /// Frame counter for the face timeline. It wraps in OnUpdate once it passes the end of
    /// CharaAnimNames.
    /// </summary>
    private int f_charaAnimTime = 0;
    private int f_smokeTime = 0;
    /// <summary>
    /// Where _FadeOut goes when the wipe ends. The value FadeOut means exit the title task rather
    /// than change phase.
    /// </summary>
    private Phase f_nextPhase = Phase.FadeOut;
    /// <summary>
    /// Base scale of "button_start", captured once in CreateSprite. The pulse multiplies it, so the
    /// pulse never drifts from the authored size.
    /// </summary>
    private Vector3 f_balloonScale = new Vector3();
    /// <summary>
    /// Holds either empty or "start_boss_04", which marks that the touched face is showing. Both
    /// the face animation and the arm speed key off it.
    /// </summary>
    private string f_charaSpriteName = string.Empty;
    /// <summary>
    /// Callback name and argument that _ConfirmDialog sends with SendMessage when the answer is
    /// Yes. OpenConfirmDialog sets them.
    /// </summary>
    private string f_methodName = string.Empty;
    private string f_parameter = string.Empty;
    /// <summary>
    /// Pending web request for the version check. It is null when none is in flight, and
    /// _ConnectBakatakoCheck uses that null as its "first call" test.
    /// </summary>
    private WWW f_www = null;
    /// <summary>
    /// Blink counter for "guide_special". It only advances while Work.bakabonAppeared is true.
    /// </summary>
    private int f_specialTime = 0;

    // 初期化
    public override void OnAwake()
    {
      // CreateSprite binds menus and images by the names loaded here, so the loads must come
      // first.
      base.OnAwake();

      // メニューファイルをロード
      pdb.LoadMenu(MenuNames, "MenuPrefabs/title/");
      // 画像ファイルをロード
      pdb.LoadImage(SpriteNames, "SpritePrefabs/image/title/assets/");
      // 画像を生成
      this.CreateSprite();
    }

    // 更新処理
    public override void OnUpdate()
    {
      base.OnUpdate();

      // GetPhase returns an int, so it is cast back to Phase to pick the handler. Any value
      // outside the enum runs no handler but still animates below.
      switch ((Phase)this.GetPhase())
      {
        case Phase.FadeIn:          { this._FadeIn(); }                   break;
        case Phase.Information:     { this._Information(); }              break;
        case Phase.ConnectBakatakoCheck: { this._ConnectBakatakoCheck(); } break;
        case Phase.MenuSelect:      { this._MenuSelect(); }               break;
        case Phase.SocialMenuOpen:  { this._SocialMenuOpen(); }           break;
        case Phase.SocialMenu:      { this._SocialMenu(); }               break;
        case Phase.SocialMenuClose: { this._SocialMenuClose(); }          break;
        case Phase.CreditOpen:      { this._CreditOpen(); }               break;
        case Phase.Credit:          { this._Credit(); }                   break;
        case Phase.CreditClose:     { this._CreditClose(); }              break;
        case Phase.SoundDialog:     { this._SoundDialog(); }              break;
        case Phase.ConfirmDialog:   { this._ConfirmDialog(); }            break;
        case Phase.RewardMenu:      { this._RewardMenu(); }               break;
        case Phase.FadeOut:         { this._FadeOut(); }                  break;
      }

      // The social and reward menus hide the title sprites. Returning here freezes every animation
      // counter, so the animations resume where they stopped.
      if (this.GetPhase() == (int)Phase.SocialMenu || this.GetPhase() == (int)Phase.RewardMenu) { return; }
      
      // The scale factor is 1 + cos(t)·0.025, which swings between 0.975 and 1.025 of
      // f_balloonScale. At 0.10 per frame, one cycle takes about 2π / 0.10 ≈ 63 frames.
      this.f_balloonTime += 0.10f;
      float balloonScale = 1.0f + (Mathf.Cos(this.f_balloonTime) * 0.025f);
      this.f_menuSprites[0].SetScale("button_start", balloonScale * this.f_balloonScale.x, balloonScale * this.f_balloonScale.y, 1.0f);

      bool isBossCharaTouched = false;
      // Touch is tested only during MenuSelect, so transitions and dialogs never trigger the
      // touched face.
      if (this.touchPointer.GetTouchStatus(0) != TouchStatus.None && this.GetPhase() == (int)Phase.MenuSelect)
      {
        Vector3 centralPos = this.f_sprites[1].GetPosition();
        Vector2 centralSize = this.f_sprites[1].GetSize();
        // The sprite position is its centre, so the hit box starts half the size left and down.
        // The pointer is a 1×1 rectangle at the touch point.
        Rect button = new Rect(centralPos.x - (centralSize.x * 0.5f), centralPos.y - (centralSize.y * 0.5f), centralSize.x, centralSize.y);
        Rect pointer = new Rect(this.touchPointer.GetTouchPosition(0).x, this.touchPointer.GetTouchPosition(0).y, 1.0f, 1.0f);

        if (Utility.HitTest(pointer, button))
        {
          isBossCharaTouched = true;

          // The name check makes the face swap and the "se_oil" sound happen once per touch, not
          // every frame it is held.
          if (this.f_charaSpriteName != "start_boss_04")
          {
            this.f_charaSpriteName = "start_boss_04";
            this.f_sprites[SPRITE_CHARA_FACE].SetVisible(true);
            this.f_sprites[SPRITE_CHARA_FACE].SetImageFromSpriteName("start_boss_04");
            this.soundPlayer.PlaySe("se_oil");
          }
        }
      }

      if (!isBossCharaTouched)
      {
        // Releasing the touch clears the marker and hides the face. The timeline below then takes
        // over again on its next 8-frame boundary.
        if (this.f_charaSpriteName == "start_boss_04")
        {
          this.f_charaSpriteName = string.Empty;
          this.f_sprites[SPRITE_CHARA_FACE].SetVisible(false);
        }

        // アニメーション更新
        if (this.f_charaAnimTime++ % 8 == 0)
        {
          // The test above saw the value before the increment, so this subtraction recovers it.
          // For example, old 16 becomes new 17, and (17 − 1) / 8 gives entry 2.
          int animNo = (this.f_charaAnimTime - 1) / 8;
          // After the last entry, the old value 192 gives animNo 24. The counter resets to 0 and
          // entry 0 is shown, and the next frame passes the test again at 0.
          if (animNo >= CharaAnimNames.Length)
          {
            this.f_charaAnimTime = 0;
            animNo = 0;
          }
          if (CharaAnimNames[animNo] == string.Empty)
          {
            this.f_sprites[SPRITE_CHARA_FACE].SetVisible(false);
          }
          else
          {
            this.f_sprites[SPRITE_CHARA_FACE].SetVisible(true);
            this.f_sprites[SPRITE_CHARA_FACE].SetImageFromSpriteName(CharaAnimNames[animNo]);
          }
        }
      }

      // 腕を上げ下げ
      float fGanebara = Mathf.Cos((float)this.f_charaAngle * 0.01f) * 10;
      // cos(angle·0.01)·10 − 10 keeps the arm rotation between 0 and −20 degrees. With +12 per
      // frame, one swing takes about 2π / 0.12 ≈ 52 frames. With +35 while touched, it takes about
      // 18 frames.
      this.f_sprites[SPRITE_CHARA_ARM].SetRotation(0, 0, fGanebara-10);
      // f_charaAngle is advanced after the rotation is set, so the new speed shows from the next
      // frame.
      if (this.f_charaSpriteName == "start_boss_04")
      {
        this.f_charaAngle += 35;
      }
      else
      {
        this.f_charaAngle += 12;
      }

      // 湯気
      if (this.f_smokeTime % 40 == 0)
      {
        // The steam runs on a 40-frame cycle. At 0, puff 1 fades out while puff 3 appears, growing
        // from zero scale and fading in. At 10, puff 2 appears. At 20, puff 1 appears and puff 3
        // fades out. At 30, puff 2 fades out.
        this.f_sprites[SPRITE_SMOKE_01].SetAlpha(255.0f);
        this.f_sprites[SPRITE_SMOKE_01].MoveAlpha(0.0f, 5, MoveMode.Sub);
        
        this.f_sprites[SPRITE_SMOKE_03].SetAlpha(0.0f);
        this.f_sprites[SPRITE_SMOKE_03].MoveAlpha(255.0f, 5, MoveMode.Sub);
        this.f_sprites[SPRITE_SMOKE_03].SetScale(0.0f, 0.0f, 1.0f);
        this.f_sprites[SPRITE_SMOKE_03].MoveScale(1.0f, 1.0f, 1.0f, 10, MoveMode.Sub);
      }
      else if (this.f_smokeTime % 40 == 10)
      {
        this.f_sprites[SPRITE_SMOKE_02].SetAlpha(0.0f);
        this.f_sprites[SPRITE_SMOKE_02].MoveAlpha(255.0f, 5, MoveMode.Sub);
        this.f_sprites[SPRITE_SMOKE_02].SetScale(0.0f, 0.0f, 1.0f);
        this.f_sprites[SPRITE_SMOKE_02].MoveScale(1.0f, 1.0f, 1.0f, 10, MoveMode.Sub);
      }
      else if (this.f_smokeTime % 40 == 20)
      {
        this.f_sprites[SPRITE_SMOKE_01].SetAlpha(0.0f);
        this.f_sprites[SPRITE_SMOKE_01].MoveAlpha(255.0f, 5, MoveMode.Sub);
        this.f_sprites[SPRITE_SMOKE_01].SetScale(0.0f, 0.0f, 1.0f);
        this.f_sprites[SPRITE_SMOKE_01].MoveScale(1.0f, 1.0f, 1.0f, 10, MoveMode.Sub);

        this.f_sprites[SPRITE_SMOKE_03].SetAlpha(255.0f);
        this.f_sprites[SPRITE_SMOKE_03].MoveAlpha(0.0f, 5, MoveMode.Sub);
      }
      else if (this.f_smokeTime % 40 == 30)
      {
        this.f_sprites[SPRITE_SMOKE_02].SetAlpha(255.0f);
        this.f_sprites[SPRITE_SMOKE_02].MoveAlpha(0.0f, 5, MoveMode.Sub);
      }
      // Incremented after the checks, so the cycle's first frame is a 0-step and the steam starts
      // right away.
      ++this.f_smokeTime;

      if (Work.bakabonAppeared)
      {
        // The test uses the old value and the visibility uses the new one. With a blink time of N,
        // old 0 gives 1 / N = 0 and shows the guide, and old N gives (N + 1) / N = 1 and hides it.
        // The guide toggles every N frames.
        if (this.f_specialTime++ % ConstParams.SPECIAL_GUIDE_BLINK_TIME == 0)
        {
          this.f_menuSprites[0].SetVisible("guide_special", ((this.f_specialTime / ConstParams.SPECIAL_GUIDE_BLINK_TIME) % 2) == 0);
        }
      }
    }

    // 破棄時処理
    public override void OnDestroy()
    {
      // Unloads the same name lists that OnAwake loaded.
      base.OnDestroy();

      // メニュー、画像をアンロードする
      this.pdb.UnloadMenu(MenuNames);
      this.pdb.UnloadImage(SpriteNames);
    }

    // フェードイン
    private void _FadeIn()
    {
      // Frame 0 starts the wipe and prepares the sprites. Later frames only wait for the wipe to
      // finish.
      if (this.GetPhaseTime() == 0)
      {
        // The music restarts only if it has stopped, so returning from the social or reward menu
        // keeps it playing.
        if (this.soundPlayer.IsBgmPlaying(SoundPlayer.BgmChannel.Play0) == false)
        {
          this.soundPlayer.PlayBgm("bgm_main");
        }

        if (this.f_openOption == OpenOption.WhiteFade)
        {
          Work.wipe.Play(Wipe.Type.WhiteFadeIn);
        }
        else
        {
          Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
        }
        // Buttons stay disabled through the fade and information screen. _MenuSelect re-enables
        // them.
        this.Disable();
        this.f_menuSprites[0].SetVisible(true);
        this.f_sprites[SPRITE_BG].SetVisible(true);
        this.f_sprites[SPRITE_CHARA_BODY].SetVisible(true);
        this.f_sprites[SPRITE_CHARA_ARM].SetVisible(true);

        // FadeIn also runs when coming back from a sub-screen, so these button states are reset on
        // every entry.
        this.f_menuSprites[0].SetVisible("button_back", false);
        this.f_menuSprites[0].SetVisible("button_sns", true);
      }
      else
      {
        // Phase time counts from the wipe's start, so this waits for the fade-in to complete.
        if (Work.wipe.IsPlaying() == false)
        {
          this.SetPhase((int)Phase.Information);
        }
      }
    }

    // インフォメーション
    private void _Information()
    {
      // Phase time 0 creates the information task. Later frames poll it until it exits.
      if (this.GetPhaseTime() == 0)
      {
        // インフォメーションタスク生成
        this.f_information = this.AddTask("Information", "information") as Information;
      }
      else
      {
        if (this.f_information.IsExited() == true)
        {
          // Work.bakatakoCheck is set when a check starts, so the web check runs at most once
          // while that flag stays true. Later visits go straight to the menu.
          if (Work.bakatakoCheck)
          {
            this.SetPhase((int)Phase.MenuSelect);
          }
          else
          {
            this.SetPhase((int)Phase.ConnectBakatakoCheck);
          }
          this.f_information = null;
        }
      }
    }

    // Webバージョンは確認に行く
    private void _ConnectBakatakoCheck()
    {
      // The first call starts the request and opens the loading indicator. _MenuSelect closes the
      // indicator on its first frame.
      if (this.f_www == null)
      {
        // 初回なのでWebチェック
        Work.bakatakoCheck = true;
        // The check's start time is stored so the timeout branch can decide the fallback result
        // from it.
        Work.bakatakoCheckTime = System.DateTime.Now;
        Work.bakabonAppeared = false;
        Work.loading.Open();
        // The request runs asynchronously and is polled through isDone on later frames.
        f_www = new WWW("http://versioncheck.example/kurutako/bakabon_ver_check.php");
      }
      else if (f_www.isDone == true)
      {
        // Webから結果を取得
        string message = System.Text.Encoding.UTF8.GetString(f_www.bytes);
        // The special flag is set only when the body equals "TRUE" followed by a newline. Any
        // other reply, including an empty one, clears it.
        Work.bakabonAppeared = (message.CompareTo("TRUE\n") == 0);

        this.SetPhase((int)Phase.MenuSelect);
        // Nulling the request lets a later visit to this phase start a fresh check.
        f_www = null;

        this.f_menuSprites[0].SetVisible("guide_special", Work.bakabonAppeared);
        if (Work.bakabonAppeared)
        {
          // The guide pops in by growing from zero to its authored scale over 5 steps.
          Vector3 scale = this.f_menuSprites[0].GetScale("guide_special");
          this.f_menuSprites[0].SetScale("guide_special", 0.0f, 0.0f, 0.0f);
          this.f_menuSprites[0].MoveScale("guide_special", scale.x, scale.y, scale.z, 5);
        }
      }
      else
      {
        // タイムアウトチェック
        if (this.GetPhaseTime() >= Work.TIME_OUT)
        {
          // タイムアウト
          if (Work.bakatakoCheckTime.Year == 2016)
          {
            // On timeout, the flag is set only if the stored check time falls inside the calendar
            // window written in these conditions. Otherwise it stays false as set at the start.
            if ((Work.bakatakoCheckTime.Month == 2 && Work.bakatakoCheckTime.Day >= 21) ||
                (Work.bakatakoCheckTime.Month == 3 && Work.bakatakoCheckTime.Day <= 21))
            {
              Work.bakabonAppeared = true;
            }
          }

          // 通信キャンセル
          f_www.Dispose();
          // The request is disposed and nulled so no late response is read. The menu then opens
          // with whatever flag was decided.
          f_www = null;
          this.SetPhase((int)Phase.MenuSelect);
        }
      }
    }

    // メニュー選択中
    private void _MenuSelect()
    {
      if (this.GetPhaseTime() == 0)
      {
        // Frame 0 re-arms the back key, shows the start button, closes the loading indicator and
        // re-enables every button, since each way into this phase left them disabled.
        Work.backKeyEnabled = true;
        this.f_menuSprites[0].SetVisible("button_start", true);
        Work.loading.Close();
        this.Enable();
      }

      // Only one button is handled per frame, in this order. Every branch except start disables
      // the buttons before leaving, and start disables them through PlayFadeOut.
      if (this.f_menuSprites[0].IsButtonDecided("button_start"))
      {
        this.PlayFadeOut();
      }
      else if (this.f_menuSprites[0].IsButtonDecided("button_sound"))
      {
        this.Disable();
        this.SetPhase((int)Phase.SoundDialog);
      }
      else if (this.f_menuSprites[0].IsButtonDecided("button_credit"))
      {
        this.Disable();
        this.SetPhase((int)Phase.CreditOpen);
      }
      else if (this.f_menuSprites[0].IsButtonDecided("button_sns"))
      {
        this.Disable();
        this.SetPhase((int)Phase.SocialMenuOpen);
      }
      else if (this.f_menuSprites[0].IsButtonDecided("button_copyright"))
      {
        // The Yes answer sends "OpenHP" with the site address as its parameter.
        this.OpenConfirmDialog(YesNoDialog.Type.JumpSite, "OpenHP", "http://official-site.example");
      }
      else if (this.f_menuSprites[0].IsButtonDecided("button_complete"))
      {
        this.Disable();
        // The screen fades out first. Then _FadeOut switches to RewardMenu instead of exiting.
        this.PlayFadeOut(Phase.RewardMenu);
      }
    }

    // SNS詳細を開く
    private void _SocialMenuOpen()
    {
      if (this.GetPhaseTime() == 0)
      {
        // The title is wiped out before the social menu. The sprites are hidden only after the
        // wipe completes, so nothing vanishes on screen.
        Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
        this.Disable();
      }
      else
      {
        if (Work.wipe.IsPlaying() == false)
        {
          // The ad is shown while the social menu is open. _SocialMenu hides it on exit.
          Work.ShowAd();

          for (int i = 0; i < this.f_menuSprites.Length; ++i)
          {
            this.f_menuSprites[i].SetVisible(false);
          }
          for (int i = 0; i < this.f_sprites.Length; ++i)
          {
            this.f_sprites[i].SetVisible(false);
          }
          this.SetPhase((int)Phase.SocialMenu);
        }
      }
    }

    // SNS詳細
    private void _SocialMenu()
    {
      // A null field means the task has not been created yet. That makes the first frame of this
      // phase the creation frame, without needing GetPhaseTime.
      if (this.f_socialMenu == null)
      {
        this.f_socialMenu = this.AddTask("SocialMenu", "socialMeu") as SocialMenu;
      }
      else
      {
        if (this.f_socialMenu.IsExited() == true)
        {
          Work.HideAd();
          this.f_socialMenu = null;
          // Returning goes through Open, which restarts at FadeIn with a color fade. FadeIn
          // re-shows the menu, body, arm and background.
          this.Open(OpenOption.ColorFade);
        }
      }
    }

    // SNS詳細を閉じる
    private void _SocialMenuClose()
    {
      // Sprites are shown here by activating their GameObjects, not through SetVisible.
      if (this.GetPhaseTime() == 0)
      {
        Work.wipe.Play(Wipe.Type.CustomColorFadeIn);
        for (int i = 0; i < this.f_menuSprites.Length; ++i)
        {
          this.f_menuSprites[i].SetVisible(true);
        }
        for (int i = 0; i < this.f_sprites.Length; ++i)
        {
          this.f_sprites[i].GetGameObject().SetActive(true);
        }
      }
      else
      {
        if (Work.wipe.IsPlaying() == false)
        {
          this.SetPhase((int)Phase.MenuSelect);
        }
      }
    }

    // クレジットを開く
    private void _CreditOpen()
    {
      // Buttons shrink to zero and their backgrounds fade to transparent over 5 steps.
      // "button_start" is left as it is until it is hidden below.
      if (this.GetPhaseTime() == 0)
      {
        this.Disable();
        this.f_menuSprites[0].MoveScale("button_sound", 0.0f, 0.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveScale("button_credit", 0.0f, 0.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveScale("button_sns", 0.0f, 0.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveScale("button_complete", 0.0f, 0.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_sound"), 0.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_credit"), 0.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_sns"), 0.0f, 5);
        this.f_menuSprites[0].MoveAlpha("Background00", 0.0f, 5);
        this.f_menuSprites[0].MoveAlpha("Background01", 0.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_copyright"), 0.0f, 5);
      }
      else if (this.GetPhaseTime() > 5)
      {
        // Phase time above 5 means the 5-step tweens have ended, so hiding the buttons causes no
        // visible jump.
        this.f_menuSprites[0].SetVisible("button_sound", false);
        this.f_menuSprites[0].SetVisible("button_credit", false);
        this.f_menuSprites[0].SetVisible("button_sns", false);
        this.f_menuSprites[0].SetVisible("button_start", false);
        this.f_menuSprites[0].SetVisible("button_copyright", false);
        this.f_menuSprites[0].SetVisible("effect_button_reward", false);

        this.SetPhase((int)Phase.Credit);
      }
    }

    // クレジット
    private void _Credit()
    {
      // As in _SocialMenu, a null field marks the creation frame, and the credit task is polled
      // until it exits.
      if (this.f_credit == null)
      {
        this.f_credit = this.AddTask("Credit", "credit") as Credit;
      }
      else
      {
        if (this.f_credit.IsExited() == true)
        {
          this.f_credit = null;
          this.SetPhase((int)Phase.CreditClose);
        }
      }
    }

    // クレジットを閉じる
    private void _CreditClose()
    {
      // This mirrors _CreditOpen: the buttons are shown again and tweened back to full scale and
      // opacity over 5 steps.
      if (this.GetPhaseTime() == 0)
      {
        this.f_menuSprites[0].SetVisible("button_sound", true);
        this.f_menuSprites[0].SetVisible("button_credit", true);
        this.f_menuSprites[0].SetVisible("button_sns", true);
        this.f_menuSprites[0].SetVisible("button_start", true);
        this.f_menuSprites[0].SetVisible("button_copyright", true);
        this.f_menuSprites[0].MoveScale("button_sound", 1.0f, 1.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveScale("button_credit", 1.0f, 1.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveScale("button_sns", 1.0f, 1.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveScale("button_complete", 1.0f, 1.0f, 1.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_sound"), 255.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_credit"), 255.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_sns"), 255.0f, 5);
        this.f_menuSprites[0].MoveAlpha("Background00", 255.0f, 5);
        this.f_menuSprites[0].MoveAlpha("Background01", 255.0f, 5);
        this.f_menuSprites[0].MoveAlpha(this.f_menuSprites[0].GetObjectInfo("Background", "button_copyright"), 255.0f, 5);
      }
      else if (this.GetPhaseTime() > 5)
      {
        // The reward glow is turned back on if any of the nine reward-view flags is set. This is
        // the same test CreateSprite uses.
        if (Work.systemData.rewardViews[0] == true || Work.systemData.rewardViews[1] == true || Work.systemData.rewardViews[2] == true ||
            Work.systemData.cororoRewardViews[0] == true || Work.systemData.cororoRewardViews[1] == true || Work.systemData.cororoRewardViews[2] == true ||
            Work.systemData.bakabonRewardViews[0] == true || Work.systemData.bakabonRewardViews[1] == true || Work.systemData.bakabonRewardViews[2] == true)
        {
          this.f_menuSprites[0].SetVisible("effect_button_reward", true);
        }

        this.SetPhase((int)Phase.MenuSelect);
      }
    }

    // サウンド設定
    private void _SoundDialog()
    {
      if (this.f_soundDialog == null)
      {
        // Buttons are disabled again in case this phase is entered without passing through
        // _MenuSelect's branch.
        this.Disable();

        this.f_soundDialog = this.AddTask("SoundDialog", "soundDialog") as SoundDialog;
        this.f_soundDialog.Open();
      }
      else
      {
        // Deciding a choice starts the dialog's close. Later frames wait for IsClosed, then
        // release it, so Close and Exit never run in the same frame.
        if (this.f_soundDialog.IsMenuDecided() == true)
        {
          this.f_soundDialog.Close();
        }
        else
        {
          if (this.f_soundDialog.IsClosed() == true)
          {
            // メインメニューのサウンドボタン画像を変更
            this.f_menuSprites[MENU_TITLE].ChangeSprite("Background", "btn_sq_sound_" + Work.GetSoundLevel(), "button_sound");
            // The button image is swapped before the dialog exits, so the menu shows the level
            // just chosen.
            this.f_soundDialog.Exit();
            this.f_soundDialog = null;
            this.SetPhase((int)Phase.MenuSelect);
          }
        }
      }
    }

    // 確認ダイアログ中
    private void _ConfirmDialog()
    {
      // This relies on OpenConfirmDialog having set f_confirmDialog before switching to this
      // phase.
      if (this.f_confirmDialog.IsMenuDecided())
      {
        this.f_confirmDialog.Close();
      }
      else
      {
        if (this.f_confirmDialog.IsClosed())
        {
          if (this.f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.Yes)
          {
            // Unity's SendMessage looks up the named method on this GameObject's components,
            // including private ones such as OpenHP, and passes the parameter to it.
            this.gameObject.SendMessage(this.f_methodName, this.f_parameter);
          }
          // The menu phase is set before the dialog is exited. Either answer returns to the menu,
          // where the buttons are re-enabled.
          this.SetPhase((int)Phase.MenuSelect);
          this.f_confirmDialog.Exit();
          this.f_confirmDialog = null;
        }
      }
    }

    // リワードメニューを表示中
    private void _RewardMenu()
    {
      if (this.f_rewardMenu == null)
      {
        // The menu and every sprite except the background are hidden, leaving the plain background
        // behind the reward menu.
        for (int i = 0; i < this.f_menuSprites.Length; ++i)
        {
          this.f_menuSprites[i].SetVisible(false);
        }
        for (int i = 0; i < this.f_sprites.Length; ++i)
        {
          // The background stays visible because it is skipped by this loop.
          if (i == SPRITE_BG) { continue; }
          this.f_sprites[i].SetVisible(false);
        }

        this.f_rewardMenu = this.AddTask("RewardMenu", "rewardMenu") as RewardMenu;
      }
      else
      {
        if (this.f_rewardMenu.IsExited() == true)
        {
          // Clearing the field first means a return to this phase would create a new reward menu.
          this.f_rewardMenu = null;

          for (int i = 0; i < this.f_menuSprites.Length; ++i)
          {
            this.f_menuSprites[i].SetVisible(true);
          }
          for (int i = 0; i < this.f_sprites.Length; ++i)
          {
            // The face is also made visible here. The face timeline re-hides or re-sets it on its
            // next 8-frame step.
            this.f_sprites[i].SetVisible(true);
          }

          this.Open(OpenOption.ColorFade);
        }
      }
    }

    // フェードアウト
    private void _FadeOut()
    {
      // Frame 0 starts the wipe and locks input. Later frames wait for the wipe to end before
      // acting on f_nextPhase.
      if (this.GetPhaseTime() == 0)
      {
        Work.wipe.Play(Wipe.Type.CustomColorFadeOut);
        this.Disable();
      }
      else
      {
        if (Work.wipe.IsPlaying() == false)
        {
          // The default FadeOut target means leaving the title. The back key is disabled, and Exit
          // ends this task.
          if (this.f_nextPhase == Phase.FadeOut)
          {
            // タイトル
            Work.backKeyEnabled = false;
            this.Exit();
          }
          else
          {
            // 次のフェーズに移る
            this.SetPhase((int)this.f_nextPhase);
          }
        }
      }
    }

    // スプライトを生成する
    private void CreateSprite()
    {
      // メニューコンポーネント生成
      for (int i = 0; i < this.f_menuSprites.Length; ++i)
      {
        // There is one menu sprite bound to MenuNames[0], and it is hidden until _FadeIn shows it.
        this.f_menuSprites[i] = this.AddMenuSprite("MenuSprite", "menuSprite");
        this.f_menuSprites[i].SetMenu(MenuNames[i]);
        this.f_menuSprites[i].SetVisible(false);
      }

      // スプライトコンポーネント生成
      for (int i = 0; i < this.f_sprites.Length; ++i)
      {
        this.f_sprites[i] = this.AddSprite("Sprite", "sprite");
        // Only the character parts, at indices 1 to 3, load a title image here. Their child
        // objects are moved to the menu camera's layer so that camera renders them.
        if (i >= 1 && i < 4)
        {
          this.f_sprites[i].SetImage(SpriteNames[i - 1]);

          Transform[] transforms = this.f_sprites[i].GetGameObject().transform.GetComponentsInChildren<Transform>();
          foreach (Transform tr in transforms)
          {
            tr.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
          }
        }
        this.f_sprites[i].SetVisible(false);
      }

      // メインメニューに配置
      this.f_menuSprites[MENU_TITLE].SetPosition(0, 0, ConstParams.LAYER_MAIN_UI);
      // The sound button image is named from the current sound level, so it matches the saved
      // setting from the start. _SoundDialog updates it the same way.
      this.f_menuSprites[MENU_TITLE].ChangeSprite("Background", "btn_sq_sound_" + Work.GetSoundLevel(), "button_sound");
      this.f_menuSprites[0].SetButtonSound("button_start", "se_select", MenuSprite.ButtonEventType.Touched);
      this.f_menuSprites[0].SetButtonSound("button_start", "se_decision", MenuSprite.ButtonEventType.Decided);
      this.f_menuSprites[0].SetButtonSound("button_sound", "se_select", MenuSprite.ButtonEventType.Touched);
      this.f_menuSprites[0].SetButtonSound("button_sound", "se_decision", MenuSprite.ButtonEventType.Decided);
      this.f_menuSprites[0].SetButtonSound("button_credit", "se_select", MenuSprite.ButtonEventType.Touched);
      this.f_menuSprites[0].SetButtonSound("button_credit", "se_decision", MenuSprite.ButtonEventType.Decided);
      this.f_menuSprites[0].SetButtonSound("button_sns", "se_select", MenuSprite.ButtonEventType.Touched);
      this.f_menuSprites[0].SetButtonSound("button_sns", "se_decision", MenuSprite.ButtonEventType.Decided);
      this.f_menuSprites[0].SetButtonSound("button_copyright", "se_select", MenuSprite.ButtonEventType.Touched);
      this.f_menuSprites[0].SetButtonSound("button_copyright", "se_decision", MenuSprite.ButtonEventType.Decided);
      this.f_menuSprites[0].SetButtonSound("button_complete", "se_select", MenuSprite.ButtonEventType.Touched);
      this.f_menuSprites[0].SetButtonSound("button_complete", "se_decision", MenuSprite.ButtonEventType.Decided);
      // The start button stays hidden until _MenuSelect shows it, so it cannot appear during the
      // fade or the web check.
      this.f_menuSprites[0].SetVisible("button_start", false);

      // If any reward-view flag is set, the reward button and its glow are shown. Otherwise both
      // are hidden.
      if (Work.systemData.rewardViews[0] == true || Work.systemData.rewardViews[1] == true || Work.systemData.rewardViews[2] == true ||
          Work.systemData.cororoRewardViews[0] == true || Work.systemData.cororoRewardViews[1] == true || Work.systemData.cororoRewardViews[2] == true ||
          Work.systemData.bakabonRewardViews[0] == true || Work.systemData.bakabonRewardViews[1] == true || Work.systemData.bakabonRewardViews[2] == true)
      {
        this.f_menuSprites[0].SetVisible("button_complete", true);
        this.f_menuSprites[0].SetVisible("effect_button_reward", true);
      }
      else
      {
        this.f_menuSprites[0].SetVisible("button_complete", false);
        this.f_menuSprites[0].SetVisible("effect_button_reward", false);
      }

      // Read after the menu is placed, so the pulse in OnUpdate scales from this authored size.
      this.f_balloonScale = this.f_menuSprites[0].GetScale("button_start");

      this.f_sprites[SPRITE_BG].SetImage("plane_sprite");
      this.f_sprites[SPRITE_BG].SetPosition(0, 0, ConstParams.LAYER_BG);
      // The plain background is scaled to half the menu camera's rect width and height.
      this.f_sprites[SPRITE_BG].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.5f, 1);
      this.f_sprites[SPRITE_BG].SetColor(ConstParams.COLOR_BG);

      for (int i = 0; i < 3; ++i)
      {
        this.f_sprites[SPRITE_SMOKE_01 + i].SetImage("effect_title_steam");
        // Each puff takes its own frame from the steam sheet: "start_steam_01" to
        // "start_steam_03", with {0:D2} giving the two-digit number.
        this.f_sprites[SPRITE_SMOKE_01 + i].SetImageFromSpriteName("start_steam_" + string.Format("{0:D2}", i + 1));
        this.f_sprites[SPRITE_SMOKE_01 + i].SetAlpha(0.0f);
        this.f_sprites[SPRITE_SMOKE_01 + i].SetVisible(true);

        Transform[] transforms = this.f_sprites[SPRITE_SMOKE_01 + i].GetGameObject().transform.GetComponentsInChildren<Transform>();
        foreach (Transform tr in transforms)
        {
          tr.gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
        }
      }
      // The puffs sit one z step from LAYER_MAIN_UI. They start transparent, and the steam cycle
      // in OnUpdate fades them in.
      this.f_sprites[SPRITE_SMOKE_01].SetPosition(285, 442, ConstParams.LAYER_MAIN_UI - 1);
      this.f_sprites[SPRITE_SMOKE_02].SetPosition(257, 400, ConstParams.LAYER_MAIN_UI - 1);
      this.f_sprites[SPRITE_SMOKE_03].SetPosition(258, 343, ConstParams.LAYER_MAIN_UI - 1);

      // The three character parts share one scale and use adjacent z values (+9 face, +10 body,
      // +11 arm), which sets their draw order.
      this.f_sprites[SPRITE_CHARA_BODY].SetPosition(-122, -105, ConstParams.LAYER_MAIN_UI + 10);
      this.f_sprites[SPRITE_CHARA_ARM].SetPosition(-88, -35, ConstParams.LAYER_MAIN_UI + 11);
      this.f_sprites[SPRITE_CHARA_FACE].SetPosition(-144, 18, ConstParams.LAYER_MAIN_UI + 9);
      this.f_sprites[SPRITE_CHARA_BODY].SetScale(1.1f, 1.1f, 1);
      this.f_sprites[SPRITE_CHARA_ARM].SetScale(1.1f, 1.1f, 1);
      this.f_sprites[SPRITE_CHARA_FACE].SetScale(1.1f, 1.1f, 1);

      this.f_menuSprites[0].SetVisible("guide_special", Work.bakabonAppeared);
      // The guide keeps its x and y, and only its z is moved to −10.
      this.f_menuSprites[0].SetPosition("guide_special", this.f_menuSprites[0].GetPosition("guide_special").x, this.f_menuSprites[0].GetPosition("guide_special").y, -10);
    }

    // 有効にする
    private void Enable()
    {
      // Turns on every title button, including "button_back", which _FadeIn hides.
      this.f_menuSprites[0].EnableButton("button_start");
      this.f_menuSprites[0].EnableButton("button_sound");
      this.f_menuSprites[0].EnableButton("button_credit");
      this.f_menuSprites[0].EnableButton("button_sns");
      this.f_menuSprites[0].EnableButton("button_back");
      this.f_menuSprites[0].EnableButton("button_copyright");
      this.f_menuSprites[0].EnableButton("button_complete");
    }

    // 無効にする
    private void Disable()
    {
      // Same button list as Enable. Called on entry to transitions so no button can be decided
      // while the screen changes.
      this.f_menuSprites[0].DisableButton("button_start");
      this.f_menuSprites[0].DisableButton("button_sound");
      this.f_menuSprites[0].DisableButton("button_credit");
      this.f_menuSprites[0].DisableButton("button_sns");
      this.f_menuSprites[0].DisableButton("button_back");
      this.f_menuSprites[0].DisableButton("button_copyright");
      this.f_menuSprites[0].DisableButton("button_complete");
    }

    // フェードアウトを再生する
    private void PlayFadeOut(Phase nextPhase = Phase.FadeOut)
    {
      // PlayFadeOut always writes f_nextPhase, so a RewardMenu target left from an earlier call
      // cannot redirect a later plain fade-out.
      this.Disable();
      this.f_nextPhase = nextPhase;
      this.SetPhase((int)Phase.FadeOut);
    }

    // 確認ダイアログを開く
    private void OpenConfirmDialog(YesNoDialog.Type dialogType, string callBackName, string parameter)
    {
      this.Disable();

      // If a dialog already exists, it and its callback are kept, and only the phase is switched.
      if (this.f_confirmDialog == null)
      {
        this.f_methodName = callBackName;
        this.f_parameter = parameter;
        this.f_confirmDialog = this.AddTask("YesNoDialog", "yesNoDialog") as YesNoDialog;
        this.f_confirmDialog.Open(dialogType);
      }
      this.SetPhase((int)Phase.ConfirmDialog);
    }

    // 公式サイトを開く
    private void OpenHP(string param)
    {
      // Called through SendMessage from _ConfirmDialog. The parameter is ignored and the address
      // is fixed.
      Application.OpenURL("http://official-site.example");
    }

    // オープン
    public void Open(OpenOption openOption)
    {
      // The option is stored first because _FadeIn reads it on the phase's first frame.
      this.f_openOption = openOption;
      this.SetPhase((int)Phase.FadeIn);
    }

    // 仮関数
    public void Temp()
    {
    }
  }
}
