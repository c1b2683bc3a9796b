/*
 * Runs a social-links menu as a per-frame state machine. OnUpdate dispatches on the Task phase to
 * one handler. Each handler keys frame-timed animation steps off GetPhaseTime and moves on with
 * SetPhase. CreateSprite builds the one MenuSprite and a background plane at awake, and every
 * handler reaches the buttons through f_menuSprites[MENU_SNS]. Control goes from MenuOpen to
 * MenuSelect, which branches to ConfirmDialog, GameService, LogIn, LogOut or MenuClose; every
 * branch but MenuClose returns to MenuSelect. f_login mirrors gameServiceManager.IsPlayerActive
 * and decides which account button shows and whether Enable turns on the achievement and
 * leaderboard buttons.
 */
using UnityEngine;
using Evlelia;

namespace Evlelia
{
/// <summary>
/// Child Task that owns its sprites and, while a link is being confirmed, a YesNoDialog child task.
/// </summary>
public class SocialMenu : Task
{
  /// <summary>
  /// Index of the single MenuSprite in f_menuSprites; MENU_MAX sizes that array, so both must
  /// change together.
  /// </summary>
  private const int MENU_SNS = 0;

  private const int MENU_MAX = 1;

  /// <summary>
  /// Index of the background plane in f_sprites, sized by SPRITE_MAX.
  /// </summary>
  private const int SPRITE_BG = 0;


  private const int SPRITE_MAX = 1;


  /// <summary>
  /// None means no choice yet. _MenuSelect clears it on entry and opens the confirm dialog only
  /// when it is no longer None. _ConfirmDialog and _GameService read it to decide what to open.
  /// </summary>
  private enum MenuItem
  {
    None = -1,
    Achievement,
    Leaderboard,
    Facebook,
    Twitter,
  };

  /// <summary>
  /// Stored through the base Task as an int, so SetPhase casts to int and OnUpdate casts GetPhase()
  /// back; MenuOpen has value 0.
  /// </summary>
  private enum Phase
  {
    MenuOpen,
    MenuSelect,
    MenuClose,
    ConfirmDialog,
    GameService,
    LogIn,
    LogOut,
    LogInError,
  }

  /// <summary>
  /// Null while no dialog exists. _ConfirmDialog creates it on its first frame, and the null check
  /// keeps creation to once. It is set back to null after the dialog task exits, so the next visit
  /// builds a fresh dialog.
  /// </summary>
  private YesNoDialog f_confirmDialog;
  /// <summary>
  /// Latch so ShowAchievement or ShowLeaderboard runs once per GameService visit. It is cleared
  /// before returning to MenuSelect so the next visit shows the screen again.
  /// </summary>
  private bool        f_gameServiceShown = false;
  /// <summary>
  /// Cached sign-in state. CreateSprite sets it first, the MenuSelect poll refreshes it, and LogIn
  /// and LogOut update it. Enable reads it to decide whether the achievement and leaderboard
  /// buttons accept input.
  /// </summary>
  private bool        f_login = false;

  /// <summary>
  /// Opened with Application.OpenURL only after the player answers Yes in the Facebook confirm
  /// dialog; URL_TWITTER is used the same way for Twitter.
  /// </summary>
  private static readonly string URL_FACEBOOK = "https://facebook.example/pages/sample-game";

  private static readonly string URL_TWITTER  = "https://twitter.example/samplegame";

  /// <summary>
  /// Filled by CreateSprite; handlers index it without null checks, so CreateSprite must run before
  /// the first update.
  /// </summary>
  private MenuSprite[] f_menuSprites = new MenuSprite[MENU_MAX];

  private Sprite[] f_sprites = new Sprite[SPRITE_MAX];

  /// <summary>
  /// Set when a button is decided in _MenuSelect, and cleared there on each entry.
  /// </summary>
  private MenuItem f_selectedMenuItem = MenuItem.None;

//------------------------------------------------------------------------------------
  public SocialMenu()
  {
  }

//------------------------------------------------------------------------------------
  public override void OnAwake()
  {
    base.OnAwake();

    // Building the sprites at awake means they exist before OnUpdate first runs a phase handler.
    CreateSprite();
  }

//------------------------------------------------------------------------------------
  public override void OnUpdate()
  {
    base.OnUpdate();

    // A phase value with no case does nothing on that frame.
    switch((Phase)GetPhase())
    {
    case Phase.MenuOpen:
      _MenuOpen();
      break;
    case Phase.MenuSelect:
      _MenuSelect();
      break;
    case Phase.MenuClose:
      _MenuClose();
      break;
    case Phase.ConfirmDialog:
      _ConfirmDialog();
      break;
    case Phase.GameService:
      _GameService();
      break;
    case Phase.LogIn:
      _LogIn();
      break;
    case Phase.LogOut:
      _LogOut();
      break;
    case Phase.LogInError:
      _LogInError();
      break;
    }
  }

//------------------------------------------------------------------------------------
  public override void OnDestroy()
  {
    base.OnDestroy();
  }

//------------------------------------------------------------------------------------
  private void _MenuOpen()
  {
    // Each block matches one exact phase time (0, 5, 8, 12, 15), so each runs once as the phase
    // time passes it; the steps stagger the buttons in top to bottom.
    int phaseTime = GetPhaseTime();

    if(phaseTime == 0)
    {
      // Starts the screen wipe that reveals the menu.
      Work.wipe.Play(Wipe.Type.Unset);
      
      // Input stays off for the whole entrance; _MenuSelect re-enables it at its first frame.
      Disable();

      // Buttons collapse to zero scale here and grow back to scale 1 at their scheduled frame.
      f_menuSprites[MENU_SNS].SetScale("button_achievements_android", 0, 0);
      f_menuSprites[MENU_SNS].SetScale("button_leaderboards_android", 0, 0);
      f_menuSprites[MENU_SNS].SetScale("button_achievements_ios",     0, 0);
      f_menuSprites[MENU_SNS].SetScale("button_leaderboards_ios",     0, 0);
      f_menuSprites[MENU_SNS].SetScale("button_facebook",             0, 0);
      f_menuSprites[MENU_SNS].SetScale("button_twitter",              0, 0);
      
      // The back button starts 200 units below its slot; at frame 5 the offset is cleared and the
      // button tweens up into place.
      f_menuSprites[MENU_SNS].SetPositionOffset("button_back", 0.0f, -200.0f, 0.0f);
      
      // CreateSprite shows only one of the two account buttons, so only the visible one is pushed
      // down.
      if(f_menuSprites[MENU_SNS].IsVisible("button_google_play_games") == true)
      {
        f_menuSprites[MENU_SNS].SetPositionOffset("button_google_play_games", 0.0f, -200.0f, 0.0f);
      }
      else
      {
        f_menuSprites[MENU_SNS].SetPositionOffset("button_m_google_plus", 0.0f, -200.0f, 0.0f);
      }
      
      // The Subtitle's authored scale is read before zeroing it so the tween can return to that
      // exact size; the text images later reuse this pattern.
      Vector3 scale = f_menuSprites[MENU_SNS].GetScale("Subtitle");
      f_menuSprites[MENU_SNS].SetScale("Subtitle", 0, 0);
      f_menuSprites[MENU_SNS].MoveScale("Subtitle", scale.x, scale.y, 1, 10, MoveMode.Sub, MoveLoopType.None);
    }
    else if(phaseTime == 5)
    {
      // ゲームセンターを表示
      MenuSprite.ObjectInfo back = f_menuSprites[MENU_SNS].GetObjectInfo("Background", "button_achievements_android");
      // The button grows from zero to scale 1 over 8 frames with an OutBack overshoot, while its
      // Background child fades from alpha 0 to 255 over 5 frames.
      f_menuSprites[MENU_SNS].MoveScale("button_achievements_android", 1, 1, 1, 8, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha(back, 0);
      f_menuSprites[MENU_SNS].MoveAlpha(back, 255.0f, 5, MoveMode.Sub, MoveLoopType.None);

      // The text images hidden in CreateSprite become visible only here, already at zero scale, so
      // they never flash at full size.
      f_menuSprites[MENU_SNS].SetVisible("img_txt_achievements", true);
      Vector3 scale = f_menuSprites[MENU_SNS].GetScale("img_txt_achievements");
      f_menuSprites[MENU_SNS].SetScale("img_txt_achievements", 0, 0);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_achievements", scale, 10, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha("img_txt_achievements", 0);
      f_menuSprites[MENU_SNS].MoveAlpha("img_txt_achievements", 255.0f, 5, MoveMode.Sub, MoveLoopType.None);

      // The position read here is the tween target. The button is placed 200 lower and slides back
      // over 10 frames; for example, a target y of -300 starts it at -500.
      Vector3 position = f_menuSprites[MENU_SNS].GetPosition("button_back");
      f_menuSprites[MENU_SNS].SetPositionOffset("button_back", 0, 0);
      f_menuSprites[MENU_SNS].SetPosition("button_back", position.x, position.y - 200, position.z);
      f_menuSprites[MENU_SNS].MovePosition("button_back", position, 10, MoveMode.Sub, MoveLoopType.None);
    }
    else if(phaseTime == 8)
    {
      // ランキング
      f_menuSprites[MENU_SNS].SetVisible("img_txt_leaderboards", true);
      Vector3 scale = f_menuSprites[MENU_SNS].GetScale("img_txt_leaderboards");
      f_menuSprites[MENU_SNS].SetScale("img_txt_leaderboards", 0, 0);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_leaderboards", scale, 10, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha("img_txt_leaderboards", 0);
      f_menuSprites[MENU_SNS].MoveAlpha("img_txt_leaderboards", 255.0f, 5, MoveMode.Sub, MoveLoopType.None);
    
      MenuSprite.ObjectInfo back = f_menuSprites[MENU_SNS].GetObjectInfo("Background", "button_leaderboards_android");
      f_menuSprites[MENU_SNS].MoveScale("button_leaderboards_android", 1, 1, 1, 8, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha(back, 0);
      f_menuSprites[MENU_SNS].MoveAlpha(back, 255.0f, 5, MoveMode.Sub, MoveLoopType.None);

      // Only the account button that is visible slides up into place, matching the choice made at
      // frame 0.
      if(f_menuSprites[MENU_SNS].IsVisible("button_google_play_games") == true)
      {
        Vector3 position = f_menuSprites[MENU_SNS].GetPosition("button_google_play_games");
        f_menuSprites[MENU_SNS].SetPositionOffset("button_google_play_games", 0.0f, 0.0f);
        f_menuSprites[MENU_SNS].SetPosition("button_google_play_games", 0.0f, -200.0f, 0.0f);
        f_menuSprites[MENU_SNS].MovePosition("button_google_play_games", position, 10, MoveMode.Sub, MoveLoopType.None);
      }
      else
      {
        Vector3 position = f_menuSprites[MENU_SNS].GetPosition("button_m_google_plus");
        f_menuSprites[MENU_SNS].SetPositionOffset("button_m_google_plus", 0.0f, 0.0f);
        f_menuSprites[MENU_SNS].SetPosition("button_m_google_plus", position.x, position.y - 200.0f, position.z);
        f_menuSprites[MENU_SNS].MovePosition("button_m_google_plus", position, 10, MoveMode.Sub, MoveLoopType.None);
      }
    }
    else if(phaseTime == 12)
    {
      // Facebook をフェードイン
      MenuSprite.ObjectInfo back = f_menuSprites[MENU_SNS].GetObjectInfo("Background", "button_facebook");
      f_menuSprites[MENU_SNS].MoveScale("button_facebook", 1, 1, 1, 8, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha(back, 0);
      f_menuSprites[MENU_SNS].MoveAlpha(back, 255.0f, 5, MoveMode.Sub, MoveLoopType.None);

      f_menuSprites[MENU_SNS].SetVisible("img_txt_facebook", true);
      Vector3 scale = f_menuSprites[MENU_SNS].GetScale("img_txt_facebook");
      f_menuSprites[MENU_SNS].SetScale("img_txt_facebook", 0, 0);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_facebook", scale, 10, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha("img_txt_facebook", 0);
      f_menuSprites[MENU_SNS].MoveAlpha("img_txt_facebook", 255.0f, 5, MoveMode.Sub, MoveLoopType.None);
    }
    else if(phaseTime == 15)
    {
      // Twitter をフェードイン
      MenuSprite.ObjectInfo back = f_menuSprites[MENU_SNS].GetObjectInfo("Background", "button_twitter");
      f_menuSprites[MENU_SNS].MoveScale("button_twitter", 1, 1, 1, 8, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha(back, 0);
      f_menuSprites[MENU_SNS].MoveAlpha(back, 255.0f, 5, MoveMode.Sub, MoveLoopType.None);

      f_menuSprites[MENU_SNS].SetVisible("img_txt_twitter", true);
      Vector3 scale = f_menuSprites[MENU_SNS].GetScale("img_txt_twitter");
      f_menuSprites[MENU_SNS].SetScale("img_txt_twitter", 0, 0);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_twitter", scale, 10, MoveMode.OutBack, MoveLoopType.None);
      f_menuSprites[MENU_SNS].SetAlpha("img_txt_twitter", 0);
      f_menuSprites[MENU_SNS].MoveAlpha("img_txt_twitter", 255.0f, 5, MoveMode.Sub, MoveLoopType.None);
    }
    else if(phaseTime >= 22)
    {
      SetPhase((int)Phase.MenuSelect);
    }
  }

// -----------------------------------------------------------------------------------
  private void _MenuSelect()
  {
    // Runs on every entry to MenuSelect, including returns from the dialog, game service and login
    // phases. It turns input back on and clears the previous choice.
    if(GetPhaseTime() == 0)
    {
      Enable();
      f_selectedMenuItem = MenuItem.None;
    }

    // Checks sign-in state only when GetAliveTime is a multiple of 300 (0, 300, 600, ...), not
    // every frame.
    if(GetAliveTime() % 300 == 0)
    {
      // のんびりポーリングする。
      bool isPlayerActive = Work.gameServiceManager.IsPlayerActive();

      // The player signed out elsewhere: the sign-in button returns, the achievement and
      // leaderboard buttons get their disabled art and lose input, and their shadows are hidden.
      if(f_login == true && isPlayerActive == false)
      {
        f_login = false;
        f_menuSprites[MENU_SNS].SetVisible("button_google_play_games", false);
        f_menuSprites[MENU_SNS].SetVisible("button_m_google_plus", true);
        f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_achievement_google_disabled", "button_achievements_android");
        f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_leaderboard_google_disabled", "button_leaderboards_android");
        f_menuSprites[MENU_SNS].DisableButton("button_achievements_android");
        f_menuSprites[MENU_SNS].DisableButton("button_leaderboards_android");
        f_menuSprites[MENU_SNS].SetVisible("Shadow", false, "button_achievements_android");
        f_menuSprites[MENU_SNS].SetVisible("Shadow", false, "button_leaderboards_android");
      }
      else if(f_login == false && isPlayerActive == true)
      {
        f_login = true;
        f_menuSprites[MENU_SNS].SetVisible("button_google_play_games", true);
        f_menuSprites[MENU_SNS].SetVisible("button_m_google_plus", false);
        f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_achievement_google", "button_achievements_android");
        f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_leaderboard_google", "button_leaderboards_android");
        f_menuSprites[MENU_SNS].EnableButton("button_achievements_android");
        f_menuSprites[MENU_SNS].EnableButton("button_leaderboards_android");
        f_menuSprites[MENU_SNS].SetVisible("Shadow", true, "button_achievements_android");
        f_menuSprites[MENU_SNS].SetVisible("Shadow", true, "button_leaderboards_android");
      }
    }

    // The else-if order sets the priority, so only one button is acted on per frame and
    // achievements win over anything below.
    if(f_menuSprites[MENU_SNS].IsButtonDecided("button_achievements_android") == true ||
       f_menuSprites[MENU_SNS].IsButtonDecided("button_achievements_ios")     == true)
    {
      Disable();
      f_selectedMenuItem = MenuItem.Achievement;
      // Achievements and leaderboards skip the confirm dialog. The return keeps the None check
      // below from overriding this phase.
      SetPhase((int)Phase.GameService);
      return;
    }
    else if(f_menuSprites[MENU_SNS].IsButtonDecided("button_leaderboards_android") == true ||
            f_menuSprites[MENU_SNS].IsButtonDecided("button_leaderboards_ios")     == true)
    {
      Disable();
      f_selectedMenuItem = MenuItem.Leaderboard;
      SetPhase((int)Phase.GameService);
      return;  
    }
    else if(f_menuSprites[MENU_SNS].IsButtonDecided("button_facebook") == true)
    {
      // Facebook and Twitter only record the choice; the check after the chain disables input and
      // sends them to ConfirmDialog.
      f_selectedMenuItem = MenuItem.Facebook;
    }
    else if(f_menuSprites[MENU_SNS].IsButtonDecided("button_twitter") == true)
    {
      f_selectedMenuItem = MenuItem.Twitter;
    }
    else if(f_menuSprites[MENU_SNS].IsButtonDecided("button_google_play_games") == true)
    {
      // The visible button matches the current state: the signed-in button signs out, and the
      // sign-in button below starts a login.
      Disable();
      SetPhase((int)Phase.LogOut);
    }
    else if(f_menuSprites[MENU_SNS].IsButtonDecided("button_m_google_plus") == true)
    {
      Disable();
      SetPhase((int)Phase.LogIn);
    }
    else if(f_menuSprites[MENU_SNS].IsButtonDecided("button_back") == true)
    {
      Disable();
      SetPhase((int)Phase.MenuClose);
    }

    // Only Facebook and Twitter reach here with a choice set. Back and the account buttons leave
    // it None, as it was cleared at entry.
    if(f_selectedMenuItem != MenuItem.None)
    {
      Disable();
      SetPhase((int)Phase.ConfirmDialog);
    }
  }

// -----------------------------------------------------------------------------------
  private void _MenuClose()
  {
    // Reverses the entrance. At frame 0 the bottom buttons slide 200 down over 7 frames; both
    // account buttons move whatever their visibility. The rest shrink at frames 3 to 9 and the
    // subtitle at 10.
    if(GetPhaseTime() == 0)
    {
      Disable();

      Vector3 position = f_menuSprites[MENU_SNS].GetPosition("button_back");
      f_menuSprites[MENU_SNS].MovePosition("button_back", position.x, position.y - 200, position.z, 7, MoveMode.Add, MoveLoopType.None);

      position = f_menuSprites[MENU_SNS].GetPosition("button_google_play_games");
      f_menuSprites[MENU_SNS].MovePosition("button_google_play_games", position.x, position.y - 200, position.z, 7, MoveMode.Add, MoveLoopType.None);

      position = f_menuSprites[MENU_SNS].GetPosition("button_m_google_plus");
      f_menuSprites[MENU_SNS].MovePosition("button_m_google_plus", position.x, position.y - 200, position.z, 7, MoveMode.Add, MoveLoopType.None);
    }
    else if(GetPhaseTime() == 3)
    {
      f_menuSprites[MENU_SNS].MoveScale("button_twitter", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_twitter", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
    }
    else if(GetPhaseTime() == 5)
    {
      f_menuSprites[MENU_SNS].MoveScale("button_facebook", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_facebook", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);

    }
    else if(GetPhaseTime() == 7)
    {
      f_menuSprites[MENU_SNS].MoveScale("button_leaderboards_android", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_leaderboards", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
    }
    else if(GetPhaseTime() == 9)
    {
      f_menuSprites[MENU_SNS].MoveScale("button_achievements_android", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
      f_menuSprites[MENU_SNS].MoveScale("img_txt_achievements", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);      
    }
    else if(GetPhaseTime() == 10)
    {
      f_menuSprites[MENU_SNS].MoveScale("Subtitle", 0, 0, 1, 10, MoveMode.Add, MoveLoopType.None);
    }
    else if(GetPhaseTime() == 20)
    {
      // Starts the wipe that covers the screen, one frame before the task ends.
      Work.wipe.Play(Wipe.Type.CustomColorBlank);
    }
    else if(GetPhaseTime() >= 21)
    {
      // Ends this task; >= keeps it from waiting forever if frame 21 is skipped.
      Exit();
    }
  }

//------------------------------------------------------------------------------------
  private void _ConfirmDialog()
  {
    if(f_confirmDialog == null)
    {
      f_confirmDialog = AddTask("YesNoDialog", "yesnoDialog") as YesNoDialog;

      // Any choice other than Facebook opens the Twitter dialog; from MenuSelect only Facebook and
      // Twitter arrive here.
      if(f_selectedMenuItem == MenuItem.Facebook)
      {
        f_confirmDialog.Open(YesNoDialog.Type.JumpFacebook);
      }
      else
      {
        f_confirmDialog.Open(YesNoDialog.Type.JumpTwitter);
      }
    }

    // Handled in two steps: a decided answer first requests Close, and only on a later frame, once
    // IsClosed reports true, is the answer acted on.
    if(f_confirmDialog.IsMenuDecided() == true)
    {
      f_confirmDialog.Close();
    }
    else if(f_confirmDialog.IsClosed() == true)
    {
        if(f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.Yes)
        {
            switch(f_selectedMenuItem)
            {
                case MenuItem.Achievement:
                case MenuItem.Leaderboard: 
                    SetPhase((int)Phase.GameService); 
                    break;
                case MenuItem.Facebook:    
                    SetPhase((int)Phase.MenuSelect);
                    Application.OpenURL(URL_FACEBOOK);
                    break;
                case MenuItem.Twitter:     
                    SetPhase((int)Phase.MenuSelect);
                    Application.OpenURL(URL_TWITTER);
                    break;
            }
        } 
        else
        {
            // Any answer other than Yes just returns to the menu.
            SetPhase((int)Phase.MenuSelect);
        }

        // The dialog task is ended and the field cleared together, which is what lets the lazy
        // creation above run again on the next visit.
        f_confirmDialog.Exit();
        f_confirmDialog = null;
    }
  }

//------------------------------------------------------------------------------------
  private void _GameService()
  {
    // The latch makes the platform screen open on the first frame only, even though this phase
    // stays active for several frames.
    if(f_gameServiceShown == false)
    {
      Disable();
      f_gameServiceShown = true;

      if(f_selectedMenuItem == MenuItem.Achievement)
      {
        Work.gameServiceManager.ShowAchievement();
      }
      else if(f_selectedMenuItem == MenuItem.Leaderboard)
      {
        Work.gameServiceManager.ShowLeaderboard(LeaderboardTimeScope.AllTime, null);
      }
    }

    // After 5 frames of phase time, control returns to MenuSelect, whose entry step re-enables
    // input.
    if(GetPhaseTime() >= 5)
    {
      f_gameServiceShown = false;
      SetPhase((int)Phase.MenuSelect);
    }
  }

//------------------------------------------------------------------------------------
  private void _LogIn()
  {
    // The first frame starts the connection and moves phase time off 0 so this block cannot run
    // twice. The back key is blocked until success or error.
    if(GetPhaseTime() == 0)
    {
      SetPhaseTime(1);
      Disable();
      Work.backKeyEnabled = false;
      Work.gameServiceManager.Connection();
    }
    else if(Work.gameServiceManager.IsSuccess() == true)
    {      
      // f_login is set before the phase change so Enable, at MenuSelect's entry, turns on the
      // achievement and leaderboard buttons.
      f_login = true;
      f_menuSprites[MENU_SNS].SetVisible("button_google_play_games", true);
      f_menuSprites[MENU_SNS].SetVisible("button_m_google_plus", false);
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_achievement_google", "button_achievements_android");
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_leaderboard_google", "button_leaderboards_android");
      f_menuSprites[MENU_SNS].SetVisible("Shadow", true, "button_achievements_android");
      f_menuSprites[MENU_SNS].SetVisible("Shadow", true, "button_leaderboards_android");
      Work.backKeyEnabled = true;
      SetPhase((int)Phase.MenuSelect);
    }
    else if(Work.gameServiceManager.IsError() == true)
    {
      SetPhase((int)Phase.LogInError);
    }   
  }

//------------------------------------------------------------------------------------
  private void _LogOut()
  {
    // Sign-out starts once, the same way login starts above, and the back key is blocked
    // meanwhile.
    if(GetPhaseTime() == 0)
    {
      SetPhaseTime(1);
      Disable();
      Work.backKeyEnabled = false;
      Work.gameServiceManager.SignOut();
    }
    else if(GetPhaseTime() >= 5)
    {      
      f_login = false;
      f_menuSprites[MENU_SNS].SetVisible("button_google_play_games", false);
      f_menuSprites[MENU_SNS].SetVisible("button_m_google_plus", true);
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_achievement_google_disabled", "button_achievements_android");
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_leaderboard_google_disabled", "button_leaderboards_android");
      f_menuSprites[MENU_SNS].SetVisible("Shadow", false, "button_achievements_android");
      f_menuSprites[MENU_SNS].SetVisible("Shadow", false, "button_leaderboards_android");
      Work.backKeyEnabled = true;
      SetPhase((int)Phase.MenuSelect);
    }   
  }

//------------------------------------------------------------------------------------
  private void _LogInError()
  {
    // The back key is restored and the menu returns; f_login and the layout keep their state from
    // before the attempt.
    Work.backKeyEnabled = true;
    SetPhase((int)Phase.MenuSelect);
  }

//------------------------------------------------------------------------------------
  private void CreateSprite()
  {
    // One MenuSprite and one plain sprite are created, as the array lengths come from MENU_MAX and
    // SPRITE_MAX.
    for(int i = 0; i < f_menuSprites.Length; ++i)
    {
      f_menuSprites[i] = AddMenuSprite("MenuSprite", "menuSprite");
    }

    for(int i = 0; i < f_sprites.Length; ++i)
    {
      f_sprites[i] = AddSprite("Sprite", "sprite");
    }

    f_menuSprites[(int)MENU_SNS].SetMenu("menu_sns");
    f_menuSprites[(int)MENU_SNS].SetPosition(0.0f, 0.0f, ConstParams.LAYER_MAIN_UI);

    f_sprites[SPRITE_BG].SetImage("plane_sprite");
    f_sprites[SPRITE_BG].SetPosition(0.0f, 0.0f, ConstParams.LAYER_BG);
    // The background plane is sized from the menu camera's rect, halved on each axis, and drawn on
    // the background layer behind the main UI layer.
    f_sprites[SPRITE_BG].SetScale(Work.menuCamera.rect.width * 0.5f, Work.menuCamera.rect.height * 0.5f, 1);
    f_sprites[SPRITE_BG].SetColor(ConstParams.COLOR_BG);

    // The text images stay hidden until _MenuOpen reveals each one in its turn.
    f_menuSprites[MENU_SNS].SetVisible("img_txt_achievements", false);
    f_menuSprites[MENU_SNS].SetVisible("img_txt_leaderboards", false);
    f_menuSprites[MENU_SNS].SetVisible("img_txt_facebook",     false);
    f_menuSprites[MENU_SNS].SetVisible("img_txt_twitter",      false);

    // ボタン効果音をセット。
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_achievements_android", "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_achievements_android", "se_decision", MenuSprite.ButtonEventType.Decided);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_achievements_ios",     "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_achievements_ios",     "se_decision", MenuSprite.ButtonEventType.Decided);

    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_leaderboards_android", "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_leaderboards_android", "se_decision", MenuSprite.ButtonEventType.Decided);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_leaderboards_ios",     "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_leaderboards_ios",     "se_decision",MenuSprite.ButtonEventType.Decided);

    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_facebook",             "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_facebook",             "se_decision",MenuSprite.ButtonEventType.Decided);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_twitter",              "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_twitter",              "se_decision",MenuSprite.ButtonEventType.Decided);

    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_back",                 "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_back",                 "se_decision",MenuSprite.ButtonEventType.Decided);
    
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_m_google_plus",        "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_m_google_plus",        "se_decision",MenuSprite.ButtonEventType.Decided);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_google_play_games",    "se_select",  MenuSprite.ButtonEventType.Touched);
    f_menuSprites[(int)MENU_SNS].SetButtonSound("button_google_play_games",    "se_decision",MenuSprite.ButtonEventType.Decided);
    
    // The assignment inside the condition seeds f_login from the current state; the same value
    // then drives the shadows below and Enable later.
    if((f_login = Work.gameServiceManager.IsPlayerActive()) == true)
    {
      f_menuSprites[(int)MENU_SNS].SetVisible("button_google_play_games", true);
      f_menuSprites[(int)MENU_SNS].SetVisible("button_m_google_plus", false);
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_achievement_google", "button_achievements_android");
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_leaderboard_google", "button_leaderboards_android");
    }
    else
    {
      f_menuSprites[(int)MENU_SNS].SetVisible("button_google_play_games", false);
      f_menuSprites[(int)MENU_SNS].SetVisible("button_m_google_plus", true);
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_achievement_google_disabled", "button_achievements_android");
      f_menuSprites[MENU_SNS].ChangeSprite("Background", "btn_sns_leaderboard_google_disabled", "button_leaderboards_android");
    }

    // The ios buttons are hidden here, though Enable, Disable and the _MenuSelect checks still
    // include them.
    f_menuSprites[MENU_SNS].SetVisible("button_achievements_ios", false);
    f_menuSprites[MENU_SNS].SetVisible("button_leaderboards_ios", false);
    f_menuSprites[MENU_SNS].SetVisible("Shadow", f_login, "button_achievements_android");
    f_menuSprites[MENU_SNS].SetVisible("Shadow", f_login, "button_leaderboards_android");
  }

//------------------------------------------------------------------------------------
  private void Enable()
  {
    // Achievement and leaderboard buttons accept input only when signed in; the other buttons are
    // always enabled.
    if(f_login == true)
    {
      f_menuSprites[MENU_SNS].EnableButton("button_achievements_android");
      f_menuSprites[MENU_SNS].EnableButton("button_leaderboards_android");
      f_menuSprites[MENU_SNS].EnableButton("button_achievements_ios");
      f_menuSprites[MENU_SNS].EnableButton("button_leaderboards_ios");
    }
    
    f_menuSprites[MENU_SNS].EnableButton("button_facebook");
    f_menuSprites[MENU_SNS].EnableButton("button_twitter");
    f_menuSprites[MENU_SNS].EnableButton("button_back");
    f_menuSprites[MENU_SNS].EnableButton("button_google_play_games");
    f_menuSprites[MENU_SNS].EnableButton("button_m_google_plus");
  }

//------------------------------------------------------------------------------------
  private void Disable()
  {
    // Turns off all nine buttons whatever the sign-in state, so no press is read during
    // transitions.
    f_menuSprites[MENU_SNS].DisableButton("button_achievements_android");
    f_menuSprites[MENU_SNS].DisableButton("button_leaderboards_android");
    f_menuSprites[MENU_SNS].DisableButton("button_achievements_ios");
    f_menuSprites[MENU_SNS].DisableButton("button_leaderboards_ios");
    f_menuSprites[MENU_SNS].DisableButton("button_facebook");
    f_menuSprites[MENU_SNS].DisableButton("button_twitter");
    f_menuSprites[MENU_SNS].DisableButton("button_back");
    f_menuSprites[MENU_SNS].DisableButton("button_google_play_games");
    f_menuSprites[MENU_SNS].DisableButton("button_m_google_plus");
  }
}
}
