/*
 * Loads each guest's order data from the GuestParams spreadsheet asset into a static list and
 * answers lookups by guest type and difficulty. Load first reads guest type names from the last
 * sheet; their order defines the Guest.Type values. It then reads each other sheet, "1", "2" and
 * so on, as one guest: its type, and for each of three levels an ID, time limits, score ranks and
 * up to GUEST_ORDER_MAX topping orders. The getters return the first entry with the requested type
 * and a default when none matches, so Load must run before them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Evlelia{
    public class GuestDataManager{
		public static readonly int GUEST_ORDER_MAX = 6;		// お客最大注文回数.
		public static readonly int DEFAULT_ANGRY_TIME = 10;	// デフォルト怒る残り時間.

		public class GuestInfo{
			/// <summary>
			/// Every per-level array is indexed by (int)ConstParams.GameLevel, as the getters cast
			/// it.
			/// </summary>
			public int[] ids = new int[3];				// ゲストID.					(0:Easy 1:Normal 2:Hard).
			public Guest.Type type = Guest.Type.Unset;  // お客タイプ.
			public ToppingInfo[,] toppingInfos = new ToppingInfo[3, GUEST_ORDER_MAX];	// トッピング情報.	(0:Easy 1:Normal 2:Hard).
			public int[] limitTimes = new int[3];		// お客残り退店制限時間.		(0:Easy 1:Normal 2:Hard).
			public int[] angryTimes = new int[3];		// お客が怒りだす残り時間.	(0:Easy 1:Normal 2:Hard).
			public int[,] scoreRanks = new int[3, 3];	// スコアのランク情報.			(0:Easy 1:Normal 2:Hard).
		}

		public class ToppingInfo{
			/// <summary>
			/// Entry [j, k] is true when the sheet cell for slot j and topping column k holds "◯".
			/// </summary>
			public bool[,] parameters = new bool[Game.TRAY_PUT_MAX, TOPPING_NUM]; 
			public static readonly int TOPPING_NUM = 4; // トッピング個数.
		}
		
		/// <summary>
		/// Load only appends to this list, so calling it twice adds duplicates, and lookups return
		/// the first match.
		/// </summary>
		private static List<GuestInfo> f_guestInfos = new List<GuestInfo>();

		//-------------------------------------------
		// Public Function :
		//-------------------------------------------
		public static void Load(){
			Sheet sheet = new Sheet();
			sheet.LoadAsset("GuestParams");

			List<string> guestTypes = new List<string>();
			string typeSheet = sheet.GetSheetName(sheet.GetSheetCount() - 1);
			// Collects the non-empty names from cells (2, r) for r from 3 to the row max; each
			// name's position in the list becomes its Guest.Type value.
			for(int r = 3, rMax = sheet.GetRowMax(typeSheet); r <= rMax; r++){
				string typeName = sheet.GetString(2, r, typeSheet);
				if(typeName != null && typeName != string.Empty){
					guestTypes.Add(typeName);
				}
			}

			// Every sheet except the last is one guest, addressed by its 1-based name, so index 0
			// reads sheet "1".
			for(int s = sheet.GetSheetCount() - 1, sheetNo = 0; sheetNo < s; sheetNo++){
				string sheetName = string.Empty + (sheetNo+1);
				GuestInfo f_guestInfo = new GuestInfo();

				// お客タイプ.
				{
					int row = 3;	string typeName = sheet.GetString(2, row, sheetName);
					for(int i = 0; i < guestTypes.Count; i++){
						if(typeName == guestTypes[i]){
							// A name not found in the type list leaves the type as
							// Guest.Type.Unset.
							f_guestInfo.type = (Guest.Type)i;
							break;
						}
					}
				}
				for(int level = 0; level < 3; level++){
					//	横並びの変数.
					int c1 = 5 + ToppingInfo.TOPPING_NUM * level;

					// IDの取得.
					f_guestInfo.ids[level] = sheet.GetInteger(3, c1, sheetName);
					
					// リミット時間.
					f_guestInfo.limitTimes[level] = sheet.GetInteger(40, c1, sheetName);
					
					// 怒る残り時間.
					f_guestInfo.angryTimes[level] = sheet.GetInteger(41, c1, sheetName);

					// スコアのランク.
					f_guestInfo.scoreRanks[level, 0] = sheet.GetInteger(42, c1, sheetName);
					f_guestInfo.scoreRanks[level, 1] = sheet.GetInteger(43, c1, sheetName);
					f_guestInfo.scoreRanks[level, 2] = sheet.GetInteger(44, c1, sheetName);

					// トッピング情報の取得.
					for(int i = 0; i < GUEST_ORDER_MAX; i++){
						ToppingInfo toppingInfo = new ToppingInfo();

						bool isVaild = false;
						// トッピング注文の取得.
						for(int j = 0; j < Game.TRAY_PUT_MAX; j++){
							// Order i covers TRAY_PUT_MAX consecutive rows starting at row 4; with
							// a TRAY_PUT_MAX of 3, order 1 slot 2 would read row 4 + 2 + 3 = 9.
							int r2 = 4 + j + i * Game.TRAY_PUT_MAX;
							string temp = sheet.GetString(r2, c1, sheetName);
							// Only the first topping column decides whether a slot is filled; the
							// other three columns are read only when that first cell is non-empty.
							if(temp != null && temp != string.Empty){
								isVaild = true;
								toppingInfo.parameters[j, 0] = temp == "◯";
								toppingInfo.parameters[j, 1] = sheet.GetString(r2, c1 + 1, sheetName) == "◯";
								toppingInfo.parameters[j, 2] = sheet.GetString(r2, c1 + 2, sheetName) == "◯";
								toppingInfo.parameters[j, 3] = sheet.GetString(r2, c1 + 3, sheetName) == "◯";
							}
						}

						// An order with no filled slot is stored as null.
						if(isVaild){
							f_guestInfo.toppingInfos[level, i] = toppingInfo;
						}else{
							f_guestInfo.toppingInfos[level, i] = null;
						}
					}
				}//	level
				
				f_guestInfos.Add(f_guestInfo);
			}
		}

		public static void Unload(){
		}

		public static ToppingInfo[,] GetToppingInfos(Guest.Type guestType){
			GuestInfo guest = GetGuestInfo(guestType);
			if(guest != null)	return guest.toppingInfos;
			return null;
		}

		public static int GetLimitTime(Guest.Type guestType, ConstParams.GameLevel gameLevel){
			GuestInfo guest = GetGuestInfo(guestType);
			if(guest != null)	return guest.limitTimes[(int)gameLevel];
			return 0;
		}

		public static int GetAngryTime(Guest.Type guestType, ConstParams.GameLevel gameLevel){
			GuestInfo guest = GetGuestInfo(guestType);
			// An angry time equal to ConstParams.UNSET falls back to a third of the limit time by
			// integer division, e.g. a limit of 30 gives 10.
			if(guest != null)	return (guest.angryTimes[(int)gameLevel] == ConstParams.UNSET ? guest.limitTimes[(int)gameLevel] / 3 : guest.angryTimes[(int)gameLevel]);
			return ConstParams.UNSET;
		}

		public static int GetRankScore(Guest.Type guestType, ConstParams.GameLevel gameLevel, int rank){
			GuestInfo guest = GetGuestInfo(guestType);
			// rank indexes the three score rows read per level, so it must be 0 to 2.
			if(guest != null)	return guest.scoreRanks[(int)gameLevel, rank];
			return 0;
		}

		public static GuestInfo GetGuestInfo(Guest.Type guestType){
			for(int i = f_guestInfos.Count, guestNo = 0; guestNo < i; guestNo++){
				if(f_guestInfos[guestNo].type == guestType){
					return f_guestInfos[guestNo];
				}
			}
			return null;
		}

		public static int GetID(Guest.Type guestType, ConstParams.GameLevel gameLevel){
			GuestInfo result = GetGuestInfo(guestType);
			if(result != null)		return result.ids[(int)gameLevel];
			else					return ConstParams.UNSET;
		}

		public static int GetValue(int row, int column){
			return 0;
		}
    }

}
