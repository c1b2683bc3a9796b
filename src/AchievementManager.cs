/*
 * Loads achievement definitions and leaderboard IDs from the "GameServiceData" sheet asset into
 * static lists. It also keeps a static queue of achievement progress entries waiting to be
 * reported. Load must run before the enum-based AddReportParam overload, which indexes f_params by
 * the enum's integer value and so relies on rows having been added in enum order. Callers queue
 * entries, read them by index, and remove or clear them once handled.
 */
using System.Collections.Generic;
using NorbeRa;

namespace Evlelia {
	public class AchievementManager {
		public static readonly int GUEST_ORDER_MAX = 6;

		// 警告：変更したらXls側も変更すること
		public enum CheckType {
			Game,	// ゲームデータ系
			Other,	// ゲームデータ以外
			All,
		};

		#region Parameter
		public class Param {
			public ConstParams.Achievement type = ConstParams.Achievement.Num;
			public string achievementID = string.Empty;
			public int targetValue = 0;
			public int currentValue = 0;
			public bool incremental = false;
		
			public Param() {}
			public Param(string _achievementID, int _targetValue, int _currentValue, bool _incremental) {
				achievementID = _achievementID;
				targetValue = _targetValue;
				currentValue = _currentValue;
				incremental = _incremental;
			}
		};

		/// <summary>
		/// Filled by Load in row order, so index n holds the achievement whose enum value is n.
		/// Load appends without clearing, so a second call adds a second set after the first, and
		/// GetParam still returns the first match.
		/// </summary>
		static private List<Param> f_params = new List<Param>();
		static private List<Param> f_reportParams = new List<Param>();
		#endregion

		// csvからアチーブメントデータを読み込む
		static public void Load() {
			Sheet sheet = new Sheet();
			sheet.LoadAsset("GameServiceData");
			List<string> categoryString = new List<string>();
			string sheetName = sheet.GetSheetName(0);
			int rowNum = sheet.GetRowMax(sheetName);
			// Rows 3 through 36 give 34 achievements. Row i maps to enum value i - 3, so row 3 is
			// value 0. Columns 3, 4 and 5 hold the ID, the target value and the incremental mark.
			for (int i = 3; i < 37; ++i) {
				Param param = new Param();
				param.type = (ConstParams.Achievement)(i - 3);
				param.achievementID = sheet.GetString(3, i, sheetName);
				param.targetValue = sheet.GetInteger(4, i, sheetName);
				param.incremental = sheet.GetString(5, i, sheetName) == "◯";
				f_params.Add(param);
			}

			// The second sheet holds six IDs in column 3: rows 4 to 6 are the shop leaderboards
			// and rows 7 to 9 are the time-attack leaderboards.
			sheetName = sheet.GetSheetName(1);
			Work.shopLeaderboardIDs[0] = sheet.GetString(3, 4, sheetName);
			Work.shopLeaderboardIDs[1] = sheet.GetString(3, 5, sheetName);
			Work.shopLeaderboardIDs[2] = sheet.GetString(3, 6, sheetName);
			Work.timeAttackLeaderboardIDs[0] = sheet.GetString(3, 7, sheetName);
			Work.timeAttackLeaderboardIDs[1] = sheet.GetString(3, 8, sheetName);
			Work.timeAttackLeaderboardIDs[2] = sheet.GetString(3, 9, sheetName);
		}

		// 送信リストに追加
		static public void AddReportParam(Param param) {
			// Incremental entries always queue. Others queue only once the current value reaches
			// the target: with target 10, a current value of 9 is dropped and 10 is queued.
			if(param.incremental || (!param.incremental && param.targetValue <= param.currentValue)) {
				f_reportParams.Add(param);
			}
		}

		// 送信リストに追加
		static public void AddReportParam(ConstParams.Achievement achievement, int value) {
			// Copies the ID, target and flag from the loaded definition at index (int)achievement;
			// if Load hasn't run, the list indexer throws.
			AddReportParam(
				new Param(
					f_params[(int)achievement].achievementID, 
					f_params[(int)achievement].targetValue,
					value,
					f_params[(int)achievement].incremental
				)
			);
		}

		// 送信リストから取得
		static public Param GetReportParam(int index) {
			// An index at or past the end returns null instead of throwing.
			if(f_reportParams.Count > index) {
				return f_reportParams[index];
			}
			return null;
		}

		// 送信リストから削除
		static public void RemoveReportParam(int index) {
			if(f_reportParams.Count > index) {
				f_reportParams.RemoveAt(index);
			}
		}

		// 送信リストをクリアする
		static public void ClearReportParams() {
			f_reportParams.Clear();
		}

		// 送信リストの数を取得
		static public int GetReportCount() {
			return f_reportParams.Count;
		}

		#region Other
		// IDの取得
		static public string GetAchievementID(ConstParams.Achievement achievement) {
			Param param = GetParam(achievement);
			if(param != null) {
				return param.achievementID;
			}
			return string.Empty;
		}

		// 周回の取得
		static public bool IsIncremental(ConstParams.Achievement achievement) {
			Param param = GetParam(achievement);
			if(param != null) {
				return param.incremental;
			}
			return false;
		}

		// 目標達成値の取得
		static public int GetTargetValue(ConstParams.Achievement achievement) {
			Param param = GetParam(achievement);
			if(param != null) {
				return param.targetValue;
			}
			return ConstParams.UNSET;
		}

		// 指定したアチーブメントパラメータの取得
		static public Param GetParam(ConstParams.Achievement achievement) {
			// Searches by type rather than by index. When nothing matches it returns null, and the
			// getters above fall back to an empty ID, false or ConstParams.UNSET.
			for(int i = 0; i < f_params.Count; ++i) {
				if(f_params[i].type == achievement) {
					return f_params[i];
				}
			}
			return null;
		}
		#endregion
	}
}
