/*
 * Holds the game's shared state in static fields: save records, cameras, managers, the current
 * mode and level, score tallies, result flags and service handles. Load must run before anything
 * reads systemData or gameData, because both start null and GetSoundLevel reads systemData
 * directly. Load creates default records when none are stored, and it shifts the per-stage arrays
 * of an existing save by one slot when the marker record is missing. Init derives a touch scaling
 * factor from the screen width, GetSliderAngle applies it to touch movement, and SetScrollOffset
 * reruns Init after changing the offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evlelia;
using Evlelia.DB;
using NendUnityPlugin.AD;
using NendUnityPlugin.Layout;
using NendUnityPlugin.Common;
using Prime31;
namespace Evlelia{
public class Work
{
    public static readonly int TIME_OUT = 900;
    /// <summary>
    /// Save writes both records when given Unset, and only the named record when given System or
    /// Game.
    /// </summary>
    public enum SaveType
    {
		Unset,
        System,
        Game,
    }
    /// <summary>
    /// Max is not a camera; it sizes the cameras array, so any new camera kind must be added before
    /// it.
    /// </summary>
    public enum CameraType
    {
        Main,
        UI,
        Max,
    }
    public enum RenderTarget
    {
        RenderDefault  = 0,
        RenderMenu  = 8, 
        Debug = 10,
    }
    public enum SystemFlag
    {
        Init,

    }
    public static SaveSystemDataEntity	systemData = null;
    public static SaveGameDataEntity	gameData = null;
    /// <summary>
    /// Holds one slot per CameraType entry below Max and is indexed by casting the enum; every slot
    /// starts null.
    /// </summary>
    public static GameCamera[]			cameras = new GameCamera[(int)CameraType.Max];
    public static Camera				menuCamera = null;
    public static StoreManager			storeManager = null;
    public static Wipe					wipe = null;
    public static Game 					game = null;
	public static EffectManager			effectManager = null;
    public static TutorialManager		tutorialManager = null;
    public static Loading				loading = null;
    
    public static ConstParams.GameMode	gameMode = ConstParams.GameMode.Shop;
    public static Guest.Type			guestType = Guest.Type.Unset;
    public static ConstParams.GameLevel	gameLevel = ConstParams.GameLevel.Easy;
    public static ConstParams.TimeMode	timeMode = ConstParams.TimeMode.Limit2;     

    // ゲーム設定
    public  static int					ballMax = 0;
    public  static int					gameTechnicleScore = 0;
    public  static int					gameBonusScore = 0;
    /// <summary>
    /// Sized by BonusType.Num, so there is one score entry per bonus type.
    /// </summary>
    public  static int[]				bonusScores = new int[(int)ConstParams.BonusType.Num];
    public  static int[]				ballCounts = new int[4];
    public  static int                  burnBallCount = 0;
    
    // 最新クリア記録（結果リザルト用）
    public static bool					stageScoreUpdated = false;
	public static bool					stageRankUpdated = false;
	public static int					lastTotalScore = 0;
	public static int[]					lastTimeAttackScores = new int[3];

    // リーダーボードID
    public static string[]				shopLeaderboardIDs = new string[]{"SHOP_LEADERBOARD_ID_1", "SHOP_LEADERBOARD_ID_2", "SHOP_LEADERBOARD_ID_3"};
    public static string[]				timeAttackLeaderboardIDs = new string[]{"TIME_ATTACK_LEADERBOARD_ID_1", "TIME_ATTACK_LEADERBOARD_ID_2", "TIME_ATTACK_LEADERBOARD_ID_3"};

    // Services
    public static GameServicesManager	gameServiceManager = null;
    public static AchievementManager	achievementManager = null;
    public static bool                  backKeyEnabled = true;
    public static bool                  gameTimeup = false;
    public static bool[]                rewardInformations = new bool[3];
    // ばかぼん出た？
    public static bool					bakabonAppeared = false;
    public static bool					bakatakoCheck = false;
    /// <summary>
    /// Starts at the Unix epoch, so it sits before any current clock time.
    /// </summary>
    public static DateTime				bakatakoCheckTime = new DateTime(1970, 1, 1);

    // Nend
    public static NendAdIcon			nendAdIcon = null;
    
    // for Achievement Text
    public static List<GPGAchievementMetadata> achievementMetaData = null;
    public static CGoogleAnalytics		googleAnalyticsManager = null;
    /// <summary>
    /// Scale applied to touch points in GetSliderAngle; it stays 1.0 until Init runs.
    /// </summary>
    private static float				f_adjust = 1.0f;
	/// <summary>
	/// Multiplier folded into f_adjust; SetScrollOffset keeps it between 0.1 and 10.
	/// </summary>
	private static float				f_scrollOffset = 1.38f;
    
    public static void Init()
    {
        // For a 640-pixel-wide screen and the default offset: 320 / 640 * 1.38 = 0.69. Only Init
        // and SetScrollOffset recompute this value, so a later change in screen width has no
        // effect until one of them is called.
        f_adjust = 320.0f / Screen.width * f_scrollOffset;
    }
    
    /// <summary>
    /// Passes whatever objects systemData and gameData currently hold, so Load or some other
    /// assignment must have run first.
    /// </summary>
    public static void Save(SaveType saveType = SaveType.Unset)
    {
        if (saveType == SaveType.Unset || saveType == SaveType.System)        FileManager.SaveSystemData(systemData);
        if (saveType == SaveType.Unset || saveType == SaveType.Game)          FileManager.SaveGameData(gameData);
    }
    
    public static void Load()
    {
        // When no system record comes back, a fresh one is marked updated and written at once, so
        // the next launch finds it.
        systemData = FileManager.LoadSystemData();

		if( systemData == null ){
	        systemData = new SaveSystemDataEntity();
	        systemData.updated = true;
	        FileManager.SaveSystemData(systemData);
        }
        
        gameData = FileManager.LoadGameData();

        // A missing game record leads to a default record being saved. A marker record is also
        // written if none exists, so the stage shift in the else branch never runs on this fresh
        // data.
        if (gameData == null)
        {
            gameData = new SaveGameDataEntity();
            FileManager.SaveGameData(gameData);
            SaveBakatakoDataEntity	bakaData = FileManager.LoadBakatakoData();
            if (bakaData == null)
            {
                bakaData = new SaveBakatakoDataEntity();
                bakaData.initialized = true;
                FileManager.SaveBakatakoData(bakaData);
            }
        }
        else
        {
            // ステージ情報復旧(とりあえず進捗 + 1)
            SaveBakatakoDataEntity bakaData = FileManager.LoadBakatakoData();
            // A saved game without the marker record is treated as the older layout. Every
            // per-stage array is rebuilt with 14 slots: old entries 0 to 12 move to slots 1 to 13,
            // and slot 0 becomes an unlocked stage with zero score, rank and guest count.
            if (bakaData == null)
            {
                ConstParams.StageState[]	easyStageStates		= new ConstParams.StageState[14];
                ConstParams.StageState[]	normalStageStates	= new ConstParams.StageState[14];
                ConstParams.StageState[]	hardStageStates		= new ConstParams.StageState[14];
                int[]						easyStageScores		= new int[14];
                int[]						normalStageScores	= new int[14];
                int[]						hardStageScores		= new int[14];
                int[]						easyStageRanks		= new int[14];
                int[]						normalStageRanks	= new int[14];
                int[]						hardStageRanks		= new int[14];
                int[]						totalPlayGuestCounts= new int[14];
                // Only 13 old entries are copied, so each old array must hold at least 13 items;
                // any entry at old index 13 is not carried over.
                for (int i = 0; i < 13; i++)
                {
                    easyStageStates[i + 1]		= gameData.easyStageStates[i];
                    normalStageStates[i + 1]	= gameData.normalStageStates[i];
                    hardStageStates[i + 1]		= gameData.hardStageStates[i];
                    easyStageScores[i + 1]		= gameData.easyStageScores[i];
                    normalStageScores[i + 1]	= gameData.normalStageScores[i];
                    hardStageScores[i + 1]		= gameData.hardStageScores[i];
                    easyStageRanks[i + 1]		= gameData.easyStageRanks[i];
                    normalStageRanks[i + 1]		= gameData.normalStageRanks[i];
                    hardStageRanks[i + 1]		= gameData.hardStageRanks[i];
                    totalPlayGuestCounts[i + 1]	= gameData.totalPlayGuestCounts[i];
                }
                easyStageStates[0]		= ConstParams.StageState.Unlock;
                normalStageStates[0]	= ConstParams.StageState.Unlock;
                hardStageStates[0]		= ConstParams.StageState.Unlock;
                easyStageScores[0]		= 0;
                normalStageScores[0]	= 0;
                hardStageScores[0]		= 0;
                easyStageRanks[0]		= 0;
                normalStageRanks[0]		= 0;
                hardStageScores[0]		= 0;
                totalPlayGuestCounts[0]	= 0;
                gameData.easyStageStates		= easyStageStates;
                gameData.normalStageStates		= normalStageStates;
                gameData.hardStageStates		= hardStageStates;
                gameData.easyStageScores		= easyStageScores;
                gameData.normalStageScores		= normalStageScores;
                gameData.hardStageScores		= hardStageScores;
                gameData.easyStageRanks			= easyStageRanks;
                gameData.normalStageRanks		= normalStageRanks;
                gameData.hardStageRanks			= hardStageRanks;
                gameData.totalPlayGuestCounts	= totalPlayGuestCounts;

                // The shifted game data is written first, then the marker record whose presence
                // stops this shift on later loads.
                FileManager.SaveGameData(gameData);

                bakaData = new SaveBakatakoDataEntity();
                bakaData.initialized = true;
                FileManager.SaveBakatakoData(bakaData);
            }

        }
    }

	/*
     * GameObject 以下の全ての get layer 値を指定したものに変更する
	 * 
	 * @param   gameObject	指定のGameObject
	 * @param   layer       設定する値
	 */
    public static void ChangeObjectLayer(GameObject gameObject, int layer)
    {
        // A null object is ignored. GetComponentsInChildren includes the object's own transform,
        // so the root gets the layer too, and by default inactive children are skipped.
        if (gameObject != null) {
            Transform[] children = gameObject.transform.GetComponentsInChildren<Transform>();
            foreach( Transform child in children ) {

                child.gameObject.layer = layer;
            }
        }
    }
    
	/*
     * アングル取得
	 * 
	 * @param   x	指定の x 座標
	 * @param   y	指定の y 座標
	 */
    public static float GetSliderAngle(float x, float y, int touchNo = 0)
    {
        // The result is a signed drag amount built from the previous and current touch points, not
        // an angle in degrees. Its sign depends on which quadrant around (x, y) the touch position
        // lies in, and it is 0 when the touch position's y equals y.
        float angle = 0f;
        
        Vector3  touchPos = SystemWork.touchPointer.GetTouchPosition(touchNo);
		Vector2  touchPoint     = SystemWork.touchPointer.GetTouchPoint(touchNo);
        Vector2  lastTouchPoint = SystemWork.touchPointer.GetLastTouchPoint(touchNo);
		// Unless DEBUG_EASY is set, both points are scaled by f_adjust, which sizes the drag to a
		// 320-wide screen times the scroll offset.
		if (!ConstParams.DEBUG_EASY)
        {
			touchPoint.x *= f_adjust;
			touchPoint.y *= f_adjust;
			lastTouchPoint.x *= f_adjust;
			lastTouchPoint.y *= f_adjust;
        }

        // Above the pivot and left of it: if the finger moves down 10 units from the last point,
        // the result is 10; to the right of the pivot, the same move gives -10.
        if (touchPos.y > y)
        {
            if (touchPos.x < x)      angle = lastTouchPoint.y - touchPoint.y;
            else if (touchPos.x > x) angle = touchPoint.y - lastTouchPoint.y;
            
            if (angle == 0f) angle = lastTouchPoint.x - touchPoint.x;
        }
        else if (touchPos.y < y)
        {
            if (touchPos.x < x)      angle = lastTouchPoint.y - touchPoint.y;
            else if (touchPos.x > x) angle = touchPoint.y - lastTouchPoint.y;
            
            if (angle == 0f) angle = touchPoint.x - lastTouchPoint.x;
        }										  
        
        return angle;
    }
    
    /// <summary>
    /// Does nothing until nendAdIcon is assigned. Show and Resume mirror Hide and Pause in HideAd,
    /// and the layout is rebuilt and reapplied on every call.
    /// </summary>
    public static void ShowAd()
    {	
        if (nendAdIcon != null)
        {
            nendAdIcon.Show();
            nendAdIcon.Resume();
            
            nendAdIcon.Layout(new NendAdIconLayoutBuilder().
                              Orientation(Orientation.Portrait).
                              Size(Orientation.Portrait, 0, 55).
                              Size(Orientation.Landscape, 0, 55).
                              SpaceEnabled(Orientation.Portrait, false).
                              SpaceEnabled(Orientation.Landscape, false).
                              MarginRight(Orientation.Portrait, 2).
                              MarginLeft(Orientation.Landscape, 2).
                              Gravity((int)Gravity.CENTER_HORIZONTAL).
                              MarginTop(5.0f).
                              MarginRight(5.0f)
                             );
        }
    }

    public static void HideAd()
    {
        if (nendAdIcon != null)
        {
            nendAdIcon.Hide();
            nendAdIcon.Pause();
        }
    }

    /// <summary>
    /// Maps soundVolume to four steps: exactly 0 gives 0, up to 0.33 gives 1, up to 0.66 gives 2,
    /// and anything higher gives 3. For example, 0.5 returns 2.
    /// </summary>
    public static int GetSoundLevel()
    {
        if (systemData.soundVolume == 0) return 0;
        else if (systemData.soundVolume <= 0.33f) return 1;
        else if (systemData.soundVolume <= 0.66f) return 2;
        else return 3;
    }

    /// <summary>
    /// For example, a value of 20 is stored as 10. Init then recomputes f_adjust, so the new offset
    /// affects the next GetSliderAngle call.
    /// </summary>
    public static void SetScrollOffset(float offset)
    {
        f_scrollOffset = Mathf.Clamp(offset, 0.1f, 10.0f);
        Init();
    }
    public static float GetScrollOffset()
    {
        return f_scrollOffset;
    }
    
}
}
