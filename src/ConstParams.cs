/*
 * Shared game constants. Several enums end in a Num member whose value equals the count of the
 * real members before it. Parallel arrays such as BonusScores, LimitTimes, GameModeNames,
 * LevelNames and TimeLimitNames are read by the matching enum's integer value, so adding an enum
 * member means adding an entry at the same position in its array. The only mutable state is the
 * two debug flags.
 */
using UnityEngine;

namespace Evlelia
{
public class ConstParams
{
  public enum DonenessType
  {
    Bad,
    Good,
    Great,
    Perfect,

    /// <summary>
    /// Num equals the number of grades before it (4), so it can size arrays or bound loops; it is
    /// not a grade itself.
    /// </summary>
    Num,
  };

  public enum ItemType
  {
    /// <summary>
    /// None = -1 puts Oil at 0, so the real items index from zero and Num is 8.
    /// </summary>
    None = -1,

    Oil,
    Dough,
    Octopus,
    Pick,
    Sauce,
    Mayonnaise,
    Driebonito,
    Seaweed,
    
    Num
  };

  public enum Achievement
  {
    ShopFirstPlay,
    TimeAttackFirstPlay,
    EasyStageCompleted,
    NormalStageCompleted,
    HardStageCompleted,
    AllStageCompleted,
    EasyStageRank2,
    EasyStageRank3,
    NormalStageRank2,
    NormalStageRank3,
    HardStageRank2,
    HardStageRank3,
    PlayCount50,
    ReadHowto,
    GuestCororo,
    GuestMan,
    GuestSchoolBoy,
    GuestAuntine,
    GuestSchoolGirl,
    GuestLolita,
    GusetWrestler,
    GuestContractor,
    GuestHostess,
    GuestSP,
    GuestLittleGirl,
    GuestGeek,
    GuestGourmet,
    TimeAttack36,
    TimeAttack60,
    TimeAttack90,
    Tako100,
    Tako500,
    Tako1000,
    AllClear,

    Num
  };

  public enum BonusType
  {
    AllPerfect,
    NoMiss,
    Time,
    NoBurn,
    Topping,
    Counter,
    Perfect6,
    Perfect24,
    Finish36,

    Num
  };

  /// <summary>
  /// Indexed by (int)BonusType, with nine entries matching BonusType.Num: for example, Perfect24
  /// (7) reads 5000 and Counter (5) reads 0.
  /// </summary>
  public static readonly int[] BonusScores = {300, 500, 1500, 250, 400, 0, 100, 5000, 1000 };

  public enum GameMode
  {
    Shop,
    TimeAttack,
    Endless,

    Num
  };

  public enum TimeMode
  {
    Limit2,
    Limit3,
    Limit5,

    Num
  };
  /// <summary>
  /// Indexed by TimeMode, in seconds to match TimeLimitNames: Limit3 (1) gives 180, which is "3
  /// MINUTES".
  /// </summary>
  public static readonly int[] LimitTimes = {120, 180, 300};

  /// <summary>
  /// Indexed by GameMode, so there must be one name per member before Num.
  /// </summary>
  public static readonly string[] GameModeNames = { "STAGE MODE", "SCORE ATTACK MODE", "ENDLESS MODE" };
  public enum GameLevel
  {
    /// <summary>
    /// Unset = -1 keeps Easy at 0, so LevelNames[(int)level] lines up and Num is 3.
    /// </summary>
    Unset = -1,
    Easy,
    Normal,
    Hard,

    Num
  };
  /// <summary>
  /// Evaluates to 3, the number of real levels.
  /// </summary>
  public static readonly int GAME_LEVEL_MAX = (int)GameLevel.Num;
  /// <summary>
  /// Reward buttons: one per level for each Reward.Type, the Bakabon ones last.
  /// </summary>
  public static readonly int BAKABON_REWARD_MAX = GAME_LEVEL_MAX * (int)Reward.Type.Num;

  public enum StageState
  {
    Lock,
    Unlock,
    Clear,
    NotPurchased,
  }

  public static readonly string[] LevelNames = {"EASY", "NORMAL", "HARD" };

  public static readonly string[] TimeLimitNames = {"2 MINUTES", "3 MINUTES", "5 MINUTES" };
  
  /// <summary>
  /// Integer sentinel with the same -1 value the enums use for None and Unset.
  /// </summary>
  public const int UNSET = -1;
  
  public static readonly int CAMERA_LAYER_MENU = 8;

  /// <summary>
  /// These map logical roles onto generic Base.PauseGroup slots, so code can pause or resume one
  /// role without naming the slot.
  /// </summary>
  public static readonly Base.PauseGroup PAUSE_GROUP_DEFAULT  = Base.PauseGroup.Default;
  public static readonly Base.PauseGroup PAUSE_GROUP_SYSTEM   = Base.PauseGroup.User01;
  public static readonly Base.PauseGroup PAUSE_GROUP_MAIN     = Base.PauseGroup.User02;
  public static readonly Base.PauseGroup PAUSE_GROUP_DEBUG    = Base.PauseGroup.User03;
  public static readonly Base.PauseGroup PAUSE_GROUP_BACKKEY  = Base.PauseGroup.User04;

  //レイヤー設定
  public static readonly float LAYER_BG = 300f;
  /// <summary>
  /// Z depths, ordered from the background (300) down to the debug overlay (-600); the gaps leave
  /// room for small offsets such as the +0.1 that Dialog adds behind its panel.
  /// </summary>
  public static readonly float LAYER_MAIN_UI = 150f;
  public static readonly float LAYER_GAME_EFFECT = 90f;
  public static readonly float LAYER_GAME_TELOP = 50f;
  public static readonly float LAYER_PAUSE = 10f;
  public static readonly float LAYER_SETTING = 0f;
  public static readonly float LAYER_PURCHASE = -100f;
  public static readonly float LAYER_DIALOG = -200f;
  public static readonly float LAYER_WIPE = -400f;
  public static readonly float LAYER_AD_BANNER = -500f;
  public static readonly float LAYER_DEBUG = -600f;
  
  public static readonly Color COLOR_BG = Utility.ToColor(245,227,192);
  public static readonly Color COLOR_BG_MENU = Utility.ToColor(194,177,161);
  public static readonly Color COLOR_BG_SHOP = Utility.ToColor(50,20,8);

  public static readonly float FLICK_MAGNITUDE = 60f;
  
  /// <summary>
  /// Plain static rather than readonly, so these flags can be toggled at runtime.
  /// </summary>
  public static bool DEBUG_AUTO      = false;
  public static bool DEBUG_EASY      = false;

  public static readonly int SPECIAL_GUIDE_BLINK_TIME = 25; // 早押しガイドの点滅長さ
  public static readonly string INTERSTITIAL_AD_API_KEY = "YOUR_INTERSTITIAL_AD_API_KEY";
  public static readonly string INTERSTITIAL_AD_SPOT_ID = "YOUR_INTERSTITIAL_AD_SPOT_ID";
};
}
