/*
 * Holds one player's saved progress: stage lock states, scores and ranks per guest type for each
 * of three difficulty levels, three-slot high-score tables for three time-attack limits, and play
 * counters and flags. Every per-guest array is sized by Guest.Type.Num, so a guest type's integer
 * value is its slot index. The constructor runs Init, which zeroes the counters and locks every
 * stage except guest slots 0, 1 and 2 on each level. Each Set/Get pair switches on the level or
 * time mode to pick one of the parallel arrays.
 */
using System;

namespace Evlelia
{
    public class SaveGameDataEntity
    {
        /// <summary>
        /// The three state arrays, three score arrays and three rank arrays are parallel: slot
        /// (int)type of the array for a level holds that guest's value on that level.
        /// </summary>
        public ConstParams.StageState[] easyStageStates = new ConstParams.StageState[(int)Guest.Type.Num]; // easy ステージの状況
        public ConstParams.StageState[] normalStageStates = new ConstParams.StageState[(int)Guest.Type.Num]; // normal ステージの状況
        public ConstParams.StageState[] hardStageStates = new ConstParams.StageState[(int)Guest.Type.Num]; // hard ステージの状況
        public int[] easyStageScores = new int[(int)Guest.Type.Num]; // easy ステージのスコア
        public int[] normalStageScores = new int[(int)Guest.Type.Num]; // normal ステージのスコア
        public int[] hardStageScores = new int[(int)Guest.Type.Num]; // hard ステージのスコア
        public int[] easyStageRanks = new int[(int)Guest.Type.Num]; // easy ステージのランキング
        public int[] normalStageRanks = new int[(int)Guest.Type.Num]; // normal ステージのランキング
        public int[] hardStageRanks = new int[(int)Guest.Type.Num]; // hard ステージのランキング
        /// <summary>
        /// Three slots per time limit; SetTimeAttackScore uses its rank argument as the index, so
        /// only ranks 0 to 2 are valid.
        /// </summary>
        public int[] timeAttack2HighScores = new int[3];  // 制限時間2分タイムアタックの最高スコア　
        public int[] timeAttack3HighScores = new int[3];   // 制限時間3分タイムアタックの最高スコア
        public int[] timeAttack5HighScores = new int[3];   // 制限時間5分タイムアタックの最高スコア
        /// <summary>
        /// Init never touches this array, so its values start at zero from allocation and are kept
        /// across later Init calls.
        /// </summary>
        public int[] timeAttackCookBallCounts = new int[3]; // タイムアタックのボール数
        public int[] totalPlayGuestCounts = new int[(int)Guest.Type.Num]; // ゲストごとにゲームした回数
        public int totalPlayGameCount;
        public int totalCookBallCount;
        public bool howtoRead;
        /// <summary>
        /// One flag per slot, cleared by Init; nothing else in this class reads or writes it.
        /// </summary>
        public bool[] modePlays = new bool[3];

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SaveGameDataEntity()
        {
            // 初期化処理
            Init();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init()
        {
            // Resets every per-guest slot on all three levels to Lock and 0, including the play
            // counts, before the default unlocks below.
            for (int i = 0; i < (int)Guest.Type.Num; ++i)
            {
                easyStageStates[i] = ConstParams.StageState.Lock;
                normalStageStates[i] = ConstParams.StageState.Lock;
                hardStageStates[i] = ConstParams.StageState.Lock;
                easyStageScores[i] = 0;
                normalStageScores[i] = 0;
                hardStageScores[i] = 0;
                easyStageRanks[i] = 0;
                normalStageRanks[i] = 0;
                hardStageRanks[i] = 0;
                totalPlayGuestCounts[i] = 0;
            }

            // Clears only the three high-score tables; the cook ball counts are left as they are.
            for (int i = 0; i < 3; ++i)
            {
                timeAttack2HighScores[i] = 0;
                timeAttack3HighScores[i] = 0;
                timeAttack5HighScores[i] = 0;
            }

            for (int i = 0; i < 3; ++i)
            {
                modePlays[i] = false;
            }

            // These unlocks must come after the reset loop, which would otherwise lock them again;
            // afterwards guest slots 0, 1 and 2 are Unlock on every level and all other slots stay
            // Lock.
            easyStageStates[2] = ConstParams.StageState.Unlock;
            normalStageStates[2] = ConstParams.StageState.Unlock;
            hardStageStates[2] = ConstParams.StageState.Unlock;

            easyStageStates[1] = ConstParams.StageState.Unlock;
            normalStageStates[1] = ConstParams.StageState.Unlock;
            hardStageStates[1] = ConstParams.StageState.Unlock;

            easyStageStates[0] = ConstParams.StageState.Unlock;
            normalStageStates[0] = ConstParams.StageState.Unlock;
            hardStageStates[0] = ConstParams.StageState.Unlock;

            // Restoring the scalar counters and the flag here means a second Init call brings them
            // back to a fresh save as well.
            totalPlayGameCount = 0;
            totalCookBallCount = 0;
            howtoRead = false;
        }

        /// <summary>
        /// ステージ状態更新処理
        /// </summary>
        /// <param name="state"></param>
        /// <param name="type"></param>
        /// <param name="level"></param>
        public void SetStageState(ConstParams.StageState state,
                                    Guest.Type type,
                                    ConstParams.GameLevel level)
        {
            // The level picks which array is written and (int)type picks the slot; a level outside
            // Easy, Normal and Hard falls through and changes nothing, while a type value outside
            // 0 to Num-1 throws IndexOutOfRangeException.
            switch (level)
            {
                case ConstParams.GameLevel.Easy:
                    easyStageStates[(int)type] = state;
                    break;
                case ConstParams.GameLevel.Normal:
                    normalStageStates[(int)type] = state;
                    break;
                case ConstParams.GameLevel.Hard:
                    hardStageStates[(int)type] = state;
                    break;
            }
        }


        /// <summary>
        /// ステージ状態取得処理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public ConstParams.StageState GetStageState(Guest.Type type,
                                                        ConstParams.GameLevel level)
        {
            // An unhandled level reads back as Lock, so callers treat it as an unavailable stage
            // rather than getting an error.
            switch (level)
            {
                case ConstParams.GameLevel.Easy:
                    return easyStageStates[(int)type];
                case ConstParams.GameLevel.Normal:
                    return normalStageStates[(int)type];
                case ConstParams.GameLevel.Hard:
                    return hardStageStates[(int)type];
                default:
                    return ConstParams.StageState.Lock;
            }
        }

        /// <summary>
        /// ステージスコア更新処理
        /// </summary>
        /// <param name="score"></param>
        /// <param name="type"></param>
        /// <param name="level"></param>
        public void SetStageScore(int score,
                                    Guest.Type type,
                                    ConstParams.GameLevel level)
        {
            // Overwrites the stored score unconditionally, with no comparison against the previous
            // value, so a lower score replaces a higher one if the caller passes it.
            switch (level)
            {
                case ConstParams.GameLevel.Easy:
                    easyStageScores[(int)type] = score;
                    break;
                case ConstParams.GameLevel.Normal:
                    normalStageScores[(int)type] = score;
                    break;
                case ConstParams.GameLevel.Hard:
                    hardStageScores[(int)type] = score;
                    break;
            }
        }

        /// <summary>
        /// ステージスコア取得処理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetStageScore(Guest.Type type,
                                    ConstParams.GameLevel level)
        {
            // Unhandled levels return 0, the same value Init stores, so they cannot be told apart
            // from a stage that has no score yet.
            switch (level)
            {
                case ConstParams.GameLevel.Easy:
                    return easyStageScores[(int)type];
                case ConstParams.GameLevel.Normal:
                    return normalStageScores[(int)type];
                case ConstParams.GameLevel.Hard:
                    return hardStageScores[(int)type];
                default:
                    return 0;
            }
        }

        /// <summary>
        /// ランキング更新処理
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="type"></param>
        /// <param name="level"></param>
        public void SetStageRank(int rank,
                                    Guest.Type type,
                                    ConstParams.GameLevel level)
        {
            // Same pattern as SetStageRank's siblings: the rank is stored as given, with no range
            // check on the value itself.
            switch (level)
            {
                case ConstParams.GameLevel.Easy:
                    easyStageRanks[(int)type] = rank;
                    break;
                case ConstParams.GameLevel.Normal:
                    normalStageRanks[(int)type] = rank;
                    break;
                case ConstParams.GameLevel.Hard:
                    hardStageRanks[(int)type] = rank;
                    break;
            }
        }

        /// <summary>
        /// ランキング取得処理
        /// </summary>
        /// <param name="type"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public int GetStageRank(Guest.Type type,
                                    ConstParams.GameLevel level)
        {
            // Returns 0 for unhandled levels, matching the value Init writes into every rank slot.
            switch (level)
            {
                case ConstParams.GameLevel.Easy:
                    return easyStageRanks[(int)type];
                case ConstParams.GameLevel.Normal:
                    return normalStageRanks[(int)type];
                case ConstParams.GameLevel.Hard:
                    return hardStageRanks[(int)type];
                default:
                    return 0;
            }
        }

        /// <summary>
        /// タイムアタック制限時間とスコア更新処理
        /// </summary>
        /// <param name="timeMode"></param>
        /// <param name="scores"></param>
        public void SetTimeAttackScores(ConstParams.TimeMode timeMode,
                                        int[] scores)
        {
            // Copies exactly elements 0, 1 and 2 of scores into the chosen table, so the array
            // needs at least three elements (fewer throws IndexOutOfRangeException, null throws
            // NullReferenceException) and extra elements are ignored; the values are copied, so
            // later changes to the caller's array do not reach the saved table.
            switch (timeMode)
            {
                case ConstParams.TimeMode.Limit2:
                    timeAttack2HighScores[0] = scores[0];
                    timeAttack2HighScores[1] = scores[1];
                    timeAttack2HighScores[2] = scores[2]; 
                    break;
                case ConstParams.TimeMode.Limit3:
                    timeAttack3HighScores[0] = scores[0];
                    timeAttack3HighScores[1] = scores[1];
                    timeAttack3HighScores[2] = scores[2];
                    break;
                case ConstParams.TimeMode.Limit5:
                    timeAttack5HighScores[0] = scores[0];
                    timeAttack5HighScores[1] = scores[1];
                    timeAttack5HighScores[2] = scores[2];
                    break;
            }
        }

        /// <summary>
        /// タイムアタック制限時間とスコア更新処理
        /// </summary>
        /// <param name="timeMode"></param>
        /// <param name="rank"></param>
        /// <param name="score"></param>
        public void SetTimeAttackScore(ConstParams.TimeMode timeMode,
                                        int rank,
                                        int score)
        {
            // Writes a single slot: for example Limit3 with rank 1 and score 500 sets
            // timeAttack3HighScores[1] to 500 and leaves slots 0 and 2 alone; a rank outside 0 to
            // 2 throws IndexOutOfRangeException.
            switch (timeMode)
            {
                case ConstParams.TimeMode.Limit2:
                    timeAttack2HighScores[rank] = score;
                    break;
                case ConstParams.TimeMode.Limit3:
                    timeAttack3HighScores[rank] = score;
                    break;
                case ConstParams.TimeMode.Limit5:
                    timeAttack5HighScores[rank] = score;
                    break;
            }
        }



        /// <summary>
        /// タイムアタック制限時間に対するハイスコア取得処理
        /// </summary>
        /// <param name="timeMode"></param>
        /// <returns></returns>
        public int[] GetTimeAttackScores(ConstParams.TimeMode timeMode)
        {
            // Returns the stored array itself, so writing into the result changes the saved high
            // scores directly; an unhandled time mode returns null, which callers must check
            // before indexing.
            switch (timeMode)
            {
                case ConstParams.TimeMode.Limit2:
                    return timeAttack2HighScores;
                case ConstParams.TimeMode.Limit3:
                    return timeAttack3HighScores;
                case ConstParams.TimeMode.Limit5:
                    return timeAttack5HighScores;
                default:
                    return null;
            }
        }

    }
}
