/*
 * Gathers static helpers shared across the game: device and OS queries, scene object and camera
 * lookup, geometry and collision tests, time conversion, text placeholder substitution and width
 * measurement, byte slicing, color conversion, accelerometer and gyro reads, and random selection.
 * The shared state is a cached OS value filled on first query, a list of cameras created through
 * AddCamera that the remove methods walk, and a low-pass-filtered acceleration vector that the
 * gyro enable and disable calls reset. The oriented-box test and its helper are instance methods
 * and project the half-axis vectors that BoundingBox supplies. Circle holds a center and radius
 * for the circle overloads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Evlelia {
	// 円クラス
	public class Circle {
		public float x;
		public float y;
		public float r;
		
		public Circle (float x, float y, float r)
		{
			this.x = x;
			this.y = y;
			this.r = r;
		}
	}

	public class Utility: UnityEngine.Object {
		/// <summary>
		/// Filter state carried between GetAcceleration calls; each call blends its new reading
		/// into this value.
		/// </summary>
		private static Vector3 f_acceleration = new Vector3 ();
		/// <summary>
		/// Cameras made by AddCamera. Destroyed Unity objects compare equal to null, so each camera
		/// method prunes such entries before using the list.
		/// </summary>
		private static List <GameCamera> f_cameras = new List <GameCamera>();
		/// <summary>
		/// Stays Unknown until a name check matches. If no name ever matches, the checks run again
		/// on every call.
		/// </summary>
		private static OperationSystem f_operationSystem = OperationSystem.Unknown;

		public enum OperationSystem {
			Unknown,
			Windows,
			Mac,
			Android,
			iOS,
		}

		#region Time
		// タイムスケールを設定
		public static void SetTimeScale(float time) {
			Time.timeScale = time;
		}

		// タイムスケールを取得
		public static float GetTimeScale() {
			return Time.timeScale;
		}
		#endregion

		#region Device
		// OSの取得
		public static OperationSystem GetOperationSystem() {
			// The checks run in order: Windows, Mac, Android, then iPhone as substrings of the OS
			// description. The first match wins and is cached.
			if (f_operationSystem == OperationSystem.Unknown) {
				if (SystemInfo.operatingSystem.Contains("Windows")) {
					f_operationSystem = OperationSystem.Windows;
				}
				else
				if (SystemInfo.operatingSystem.Contains("Mac")) {
					f_operationSystem = OperationSystem.Mac;
				}
				else
				if (SystemInfo.operatingSystem.Contains("Android")) {
					f_operationSystem = OperationSystem.Android;
				}
				else
				if (SystemInfo.operatingSystem.Contains("iPhone")) {
					f_operationSystem = OperationSystem.iOS;
				}
			}
			return f_operationSystem;
		}

		// 使用デバイスの言語取得
		public static SystemLanguage GetSystemLanguage() {
			return Application.systemLanguage;
		}

		// 使用デバイスの言語取得が日本語かどうか
		public static bool IsSystemLanguageJapanese() {
			if (GetSystemLanguage() == SystemLanguage.Japanese) {
				return true;
			}
			else {
				return false;
			}
		}
		// ネット接続されているかどうか
		public static bool IsInternetConnecting() {
			// Any reachability other than NotReachable counts as connected.
			return Application.internetReachability == NetworkReachability.NotReachable ? false : true;
		}

		// フォグがレンダリングされているかどうか
		public static bool IsRenderFog() {
			return RenderSettings.fog;
		}

		// フォグのレンダリングをオンにする
		public static void EnableRenderFog() {
			RenderSettings.fog = true;
		}

		// フォグのレンダリングをオフにする
		public static void DisableRenderFog() {
			RenderSettings.fog = false;
		}
		#endregion

		#region GameObject & Prefab
		// 親子関係問わず子オブジェクトを探す
		public static GameObject FindChildObject (string prefabName, GameObject gameObject) {
			// Depth-first: each child's name is compared before the search descends into it, so a
			// match under an earlier child wins over a later sibling. The starting object itself
			// is never compared.
			if (gameObject != null) {
				GameObject childObject = null;
				// 子供のオブジェクトを検索
				foreach (Transform child in gameObject.transform) {
					GameObject childGameObject = child.gameObject;
					if (childGameObject.name == prefabName) {
						return childGameObject;
					}
					// さらに子供のオブジェクトに再帰する
					childObject = FindChildObject (prefabName, childGameObject);
					if (childObject != null) {
						return childObject;
					}
				}
			}
			return null;
		}

		// 親子関係問わず子オブジェクトを探す（階層制限）
		public static GameObject FindChildObject (string prefabName, GameObject gameObject, int depth) {
			if (gameObject != null) {
				GameObject childObject = null;
				// 階層を１つ下げる
				--depth;
				if (0 <= depth) {
					// 子供のオブジェクトを検索
					foreach (Transform child in gameObject.transform) {
						GameObject childGameObject = child.gameObject;
						if (childGameObject.name == prefabName) {
							return childGameObject;
						}
						// さらに子供のオブジェクトに再帰する
						childObject = FindChildObject (prefabName, childGameObject, depth);
						if (childObject != null) {
							return childObject;
						}
					}
				}
			}

			return null;
		}

		// 親子関係問わず親オブジェクトを探す
		public static GameObject FindParentObject (string prefabName, GameObject gameObject) {
			// Walks transform.parent up to the root without checking the starting object, which
			// must not be null because its transform is read first.
			GameObject child = gameObject;
			GameObject parent = null;
			Transform parentObject = null;
			while (true) {
				parentObject = child.transform.parent;
				if(parentObject == null) {
					break;
				}
				else {
					parent = parentObject.gameObject;
					if(parent.name == prefabName) {
						return parent;
					}
					else {
						child = parent;
					}
				}
			}
			return null;
		}
		#endregion

		#region Math
		/// <summary>
		/// 2点間の角度を求める
		/// </summary>
		public static float CalcAngle (float ax, float ay, float bx, float by) {
			// Atan2 gives radians in (-π, π]. After conversion to degrees, negatives are shifted
			// by 360, so the result lies in [0, 360) counterclockwise from +X. For example, from
			// (0,0) to (0,-1), -90 becomes 270.
			float angle = Mathf.Atan2 (by - ay, bx - ax) * 180 / (float)Math.PI;
			if (angle < 0) {
				angle += 360;
			}
			return angle;
		}
		public static float CalcAngle (Vector2 ap, Vector2 bp) {
			return CalcAngle (ap.x, ap.y, bp.x, bp.y);
		}

		/// <summary>
		/// 2点間の距離を求める
		/// </summary>
		public static float CalcDistance (float ax, float ay, float bx, float by) {
			float difX = Mathf.Abs (bx - ax);
			float difY = Mathf.Abs (by - ay);
			return Mathf.Sqrt (difX * difX + difY * difY);
		}
		public static int CalcDistance (int ax, int ay, int bx, int by) {
			// The float distance is truncated toward zero: from (0,0) to (1,1), 1.414 becomes 1.
			return (int)CalcDistance ((float)ax, (float)ay, (float)bx, (float)by);
		}
		public static float CalcDistance (Vector2 a, Vector2 b) {
			return CalcDistance (a.x, a.y, b.x, b.y);
		}

		/// <summary>
		/// 当たり判定用関数
		/// </summary>
		public static bool HitTest (Rect ra, Rect rb) {
			// The comparisons are strict, so rectangles that share only an edge do not hit.
			if (ra.x < rb.x + rb.width && ra.x + ra.width > rb.x && ra.y < rb.y + rb.height && ra.y + ra.height > rb.y) {
				return true;
			}
			
			return false;
		}
		public static bool HitTest (Circle ca, Circle cb) {
			// Squared center distance is compared with the squared radius sum, which avoids a
			// square root. Circles that just touch count as a hit.
			if ((ca.x - cb.x) * (ca.x - cb.x) + (ca.y - cb.y) * (ca.y - cb.y) <= (ca.r + cb.r) * (ca.r + cb.r)) {
				return true;
			}

			return false;
		}
		public static bool HitTest (Rect r, Circle c) {
			// The circle center falls into one of nine regions around the rectangle. In a corner
			// region, the nearest corner must lie within the radius. In a side band, only the gap
			// along one axis matters. A center inside always hits. For example, rect (0,0,10,10)
			// and circle (-3,5) r 4 lie in the left band; -3 + 4 = 1 is at least 0, so it hits.
			if (c.x < r.x) {
		    	if(c.y < r.y) {
					if (CalcDistance(c.x , c.y , r.x , r.y) <= c.r) {
						return true;
					}
		    	}
				else
				if(c.y > r.y + r.height) {
					if (CalcDistance(c.x , c.y , r.x , r.y + r.height) <= c.r) {
						return true;
					}
		    	}
				else {
					if (c.x + c.r >= r.x) {
						return true;
					}
		    	}
		  	}
			else
		   	if (c.x > r.x + r.width) {
		    	if(c.y < r.y) {
					if (CalcDistance(c.x , c.y , r.x + r.width , r.y) <= c.r) {
						return true;
					}
		    	}
				else
				if(c.y > r.y + r.height) {
		    		if (CalcDistance(c.x , c.y , r.x + r.width , r.y + r.height) <= c.r) {
						return true;
					}
		    	}
				else {
					if (c.x - c.r <= r.x + r.width) {
						return true;
					}
		    	}
			}
			else {
				if (c.y < r.y) {
					if (c.y + c.r >= r.y) {
						return true;
					}
				}
				else
				if (c.y > r.y + r.height) {
					if (c.y - c.r <= r.y + r.height) {
						return true;
					}
				}
				else {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// All four axes are tested: boxB's X and Y axes, and boxA's X and Y axes; a separating gap
		/// along any of them returns false.
		/// </summary>
		public bool HitTest (BoundingBox boxA, BoundingBox boxB) {
			// OBBの衝突判定
			// まずは boxB の X 分離軸判定
			if (CheckObbLine (boxA, boxB, boxB.GetVX ()) == false) {
				return false;			// 衝突しない
			}
			// 次は boxA の X 分離軸判定
			if (CheckObbLine (boxA, boxB, boxA.GetVX ()) == false) {
				return false;			// 衝突しない
			}
			// 次は boxA の Y 分離軸判定
			if (CheckObbLine (boxA, boxB, boxA.GetVY ()) == false) {
				return false;			// 衝突しない
			}
			// 最後に boxB の Y 分離軸判定
			if (CheckObbLine (boxA, boxB, boxB.GetVY ()) == false) {
				return false;			// 衝突しない
			}
			// 全て判定したので衝突判定
			return true;
		}
		/// <summary>
		/// Tests one axis: the center offset and both boxes' half-axes are projected onto unit axis
		/// v. The boxes overlap on v only when the projected offset is smaller than the sum of the
		/// projected half-extents. HitTest needs overlap on all four axes.
		/// </summary>
		private bool CheckObbLine (BoundingBox boxA, BoundingBox boxB, Vector v) {
			// 判定する前に分離軸ベクトルを正規化しておかないと正確な判定できないことがありますので、
			// 分離軸ベクトルを正規化しておきます。
			v.Normalize ();

			// 距離を求める
			float difX = Mathf.Abs (boxB.position.x - boxA.position.x);
			float difY = Mathf.Abs (boxB.position.y - boxA.position.y);
			float dis = Mathf.Sqrt (difX * difX + difY * difY);		// 距離
			// 角度を求める
			float angle = Mathf.Atan2 (boxB.position.x - boxA.position.x, boxB.position.y - boxA.position.y);	// この時点はラジアンで保持する
			angle = angle * 180 / (float)Math.PI;		// ラジアンから度に変換
			// X,Y軸の成分を求める
			float disX = Mathf.Sin (angle * (float)Math.PI / 180) * dis;
			// Going through the angle and back recovers the signed center offset. For offset
			// (3,4), dis is 5, the sine term gives 3 and the cosine term gives 4, so vecInterval
			// is (3,4).
			float disY = Mathf.Cos (angle * (float)Math.PI / 180) * dis;
			
			// 求めた X軸、Y軸の座標から分離軸ベクトル vecInterval を求める。
			Vector vecInterval = new Vector (disX, disY, 0f);
			
			// 分離軸ベクトル vecInterval と 分離軸ベクトルvの内積
			float fInterInner = Mathf.Abs (Vector.DotProduct (vecInterval, v));
			
			// boxA の各軸の分と、boxB の各軸の分を内積し分離軸ベクトルvとの内積で衝突をチェックします
			// いずれかの中心座標からの距離の合計が分離軸ベクトル vecInterval と分離軸ベクトルvの内積より大きければ衝突している
			// 内積はBoundingBoxの中心座標とのベクトルの長さを求めるために行っています
			// ここでは各BoundingBoxのXとY軸の内積結果を合計してベクトルの長さを求めます
			float fTotalA = Mathf.Abs (Vector.DotProduct (boxA.GetVX (), v)) + Mathf.Abs (Vector.DotProduct (boxA.GetVY (), v));
			// Each box's extent along v is the sum of its two projected half-axes. An unrotated
			// 4x2 box on v = (1,0) gives 2 + 0 = 2.
			float fTotalB = Mathf.Abs (Vector.DotProduct (boxB.GetVX (), v)) + Mathf.Abs (Vector.DotProduct (boxB.GetVY (), v));

			//衝突をチェック
			if (fInterInner < fTotalA + fTotalB) {
				return true;
			} else {
				return false;
			}
		}
		#endregion

		#region Camera
		protected class CameraInfo {
			public Camera camera;
			public string name = string.Empty;
		}
		/// <summary>
		/// メインカメラで使われるカメラを取得
		/// </summary>
		public static Camera GetMainCamera() {
			return GetCamera ("MainCamera");
		}
		/// <summary>
		/// 指定している名前のカメラを取得
		/// </summary>
		public static Camera GetCamera(string name) {
			// Looks up an object by name, so GetMainCamera finds an object literally named
			// "MainCamera". It returns null when there is no such object or the object has no
			// Camera component.
			GameObject gameObject = GameObject.Find (name);
			if(gameObject != null) {
				return gameObject.GetComponent <Camera> ();
			}
			return null;
		}
		public static GameCamera AddCamera(string name) {
			if (name == null) {
				return null;
			}
			GameObject gameObject = new GameObject (name);
			if(gameObject != null) {
				// The component type is named by string. Dead entries are pruned before the add so
				// the list only grows with live cameras.
				GameCamera gameCamera = gameObject.AddComponent ("GameCamera") as GameCamera;
				if(gameCamera != null) {
					f_cameras.RemoveAll (e => e == null);
					f_cameras.Add (gameCamera);
					return gameCamera;
				}
			}
			return null;
		}
		/// <summary>
		/// Matching cameras are sent Exit but stay in the list; later calls prune only entries that
		/// compare equal to null.
		/// </summary>
		public static void RemoveCameraByName(string name) {
			f_cameras.RemoveAll (e => e == null);
			foreach (GameCamera gameCamera in f_cameras) {
				if(gameCamera.GetName () == name) {
					gameCamera.Exit ();
				}
			}
			return;
		}
		/// <summary>
		/// Every live camera gets Exit, then the list is emptied whatever Exit did.
		/// </summary>
		public static void RemoveAllCamera() {
			f_cameras.RemoveAll (e => e == null);
			foreach (GameCamera gameCamera in f_cameras) {
				gameCamera.Exit ();
			}
			f_cameras.Clear ();
			return;
		}
		#endregion

		#region Time

		/// <summary>
		/// UnixTimeを取得
		/// </summary>
		public static int GetUnixTime() {
			return GetUnixTime(-1);
		}
		/// <summary>
		/// UnixTimeを取得（時間指定）
		/// </summary>
		public static int GetUnixTime(long ticks) {
			// -1 stands for the current time. Ticks are 100-nanosecond units, so dividing by
			// 10,000,000 gives whole seconds since the epoch, which is converted to local time to
			// match DateTime.Now.
			if(ticks == -1) {
				ticks = System.DateTime.Now.Ticks;
			}
			System.DateTime unixEpoch = new System.DateTime(1970, 1, 1).ToLocalTime();
			return (int)((ticks - unixEpoch.Ticks) / 10000000);
		}
		/// <summary>
		/// UnixTimeを<see cref="System.DateTime"/>型に変換する
		/// </summary>
		public static System.DateTime UnixTimeToDateTime(int unixTime) {
			// Inverse of GetUnixTime; the result is a local time.
			System.DateTime unixEpoch = new System.DateTime(1970, 1, 1).ToLocalTime();
			return unixEpoch.AddSeconds(unixTime);
		}
		/// <summary>
		/// 現在時刻の文字列を取得（指定フォーマット）
		/// </summary>
		public static string NowTimeToString() {
			return NowTimeToString ("yyyy/MM/dd hh:mm:ss");
		}
		public static string NowTimeToString(string format) {
			return System.DateTime.Now.ToString (format);
		}

		/// <summary>
		/// 文字列を現在時刻の型<see cref="System.DateTime"/>に変換する
		/// </summary>
		public static System.DateTime StringToTime(string timeString) {
			// DateTime.Parse uses the current culture and throws FormatException on text it cannot
			// parse.
			return System.DateTime.Parse (timeString);
		}

		/// <summary>
		/// 二つの<see cref="System.DateTime"/>の差を求める
		/// </summary>
		/// <returns>A <see cref="DateTime"/> Dn = DateA - DateB</returns>
		public static System.TimeSpan GetDiffDateTime(System.DateTime dayTimeA, System.DateTime dayTimeB) {
			// Positive when A is later than B.
			return dayTimeA - dayTimeB;
		}
		#endregion

		#region Text
		/// <summary>
		/// テキストから文字列を切り出す
		/// </summary>
		public static string GetText (string textName, int lineNo) {
			// Returns null when the named text is not registered; lineNo is not range-checked.
			PrefabDatabase prefabDatabase = PrefabDatabase.GetInstance ();
			PrefabDatabase.TextInfo textInfo = null;
			if(prefabDatabase.ExistsText(textName)) {
				textInfo = prefabDatabase.GetTextInfo (textName);
				return textInfo.textLines [lineNo];
			}
			return null;
		}

		/// <summary>
		/// 文字列内から変数に該当する文字列を返します
		/// </summary>
		public static List<string> FindReplacementStringThatReferToParameter(string text) {
			List<string> results = new List<string> ();
			// Matches brace-wrapped runs with no closing brace inside and strips the braces.
			// Purely numeric names are left to ReplaceStringThatEnterValue. "Hi {name}, {0} {x}"
			// yields name and x, and duplicates are kept.
			Regex regex = new Regex ("{[^}]+}");
			MatchCollection resultMatchCollection = regex.Matches (text);
			
			foreach (Match match in resultMatchCollection) {
				string findWhat = match.Value.Substring (1, match.Value.Length - 2);
				int num = 0;
				if (!int.TryParse (findWhat, out num)) {
					results.Add (findWhat);
				}
			}

			return results;
		}

		/// <summary>
		/// 文字列内の変数に該当する文字列を置換します
		/// </summary>
		public static string ReplaceStringThatReferToParameter(string text, string findWhat, string replaceWith) {
			int num = 0;
			// A numeric key is logged and yields null, which keeps named and numbered placeholders
			// on separate paths. Otherwise every occurrence of the wrapped key is replaced.
			if (int.TryParse (findWhat, out num)) {
				Debug.LogError ("[Utility.cs] Error Integer should be through the [ReplaceStringThatEnterValue]");
				return null;
			}
			findWhat = "{" + findWhat + "}";
			return text.Replace (findWhat, replaceWith);
		}

		/// <summary>
		/// 文字列内の番号に該当する文字列を置換します
		/// </summary>
		public static string ReplaceStringThatEnterValue(string text, int findWhat, string replaceWith) {
			// "{0} pts" with 0 and "12" becomes "12 pts"; every occurrence is replaced.
			string findText = "{" + findWhat.ToString () + "}";
			return text.Replace (findText, replaceWith);
		}
		
		/// <summary>
		/// 文字列中の文字を別の文字に置換える
		/// </summary>
		public static string ReplaceString(string text, char oldChar, string newString) {
			// Each occurrence of the char becomes the whole string, so an empty newString deletes
			// that char.
			StringBuilder replaceText = new StringBuilder ();
			for(int i = 0; i < text.Length; ++i) {
				if (text [i] == oldChar) {
					replaceText.Append (newString);
				} else {
					replaceText.Append (text[i]);
				}
			}
			
			return replaceText.ToString ();
		}
		
		/// <summary>
		/// 文字列内のNULLもしくは""をチェック
		/// </summary>
		public static bool IsStringNullOrEmpty(string text) {
			return string.IsNullOrEmpty (text);
		}
		
		/// <summary>
		/// 多バイト文字を考慮して指定文字数の文字列を返す
		/// </summary>
		/// <param name="str">構成する文字列</param>
		/// <param name="len">文字数表示範囲</param>
		/// <param name="addChar">呼び出し先で追加する文字列</param>
		/// <returns>呼び出し先で作成した文字列</returns>
		public static string GetByteSubstring(string str, int len, string addChar) {
			// When the text is too wide, one unit is reserved for the suffix. "abcdef" with len 4
			// keeps "abc" and then appends addChar. "あいう" with len 4 keeps "あ" (2 units), because
			// adding "い" would reach 4, which is over 3. Text that fits is returned whole with no
			// suffix.
			string strLeft = string.Empty;
			string strNext = string.Empty;
			int i;
			int sPnt = 0;
			int cPnt = len;
			if (cPnt < 0) {
				cPnt = 0;
			}
			if (GetByteCount (str) > cPnt) {
				--cPnt;
			}
			
			for (i = 0; i < str.Length; ++i) {
				if (i >= sPnt) {
					string cAt = str.Substring(i, 1);
					if (GetByteCount (strNext + strLeft + cAt) <= cPnt || cPnt == 0) {
						strLeft += cAt;
					} else {
						break;
					}
				}
			}
			if (cPnt != len) {
				strLeft += addChar;
			}
			return strLeft;
		}
		
		/// <summary>
		/// 多バイト文字を考慮した文字列のバイト数を返す
		/// </summary>
		public static int GetByteCount(string str) {
			// Code units up to 126 and those from 65377 to 65439 count as one; all others count as
			// two, so "aあ" gives 3. Each UTF-16 unit is counted separately, so a surrogate pair
			// counts 4.
			int intLenCnt = 0;
			string halfAsc = " ".Substring (0, 1);
			string zenSpace = "　".Substring (0, 1);
			int intAsc;
			
			for (int i = 0; i < str.Length; ++i) {
				string cAt = str.Substring(i, 1);
				intAsc = (int)cAt[0];
				if ( intAsc <= (int)126) {
					++intLenCnt;
				} else if (intAsc >= 65377 && intAsc <= 65439) {
					++intLenCnt;
				} else if (intAsc >= 65536) {
					intLenCnt += 2;
				} else {
					intLenCnt += 2;
				} 
			}
			return intLenCnt;
		}
		
		// 指定されたUnicode文字が右から左へ書く文字か
		private static bool IsRightWrite(char ch) {
			// Compares the single UTF-16 unit against fixed ranges; characters beyond the basic
			// plane arrive as surrogate halves and fall outside every range.
			int value = (int)ch;
			if ((value >= (int)0x600 && value <= (int)0x6ff)
			    || (value >= (int)0x750 && value <= (int)0x77f)
			    || (value >= (int)0xfb50 && value <= (int)0xfdff)
			    || (value >= (int)0xfe70 && value <= (int)0xfeff)) {
				return true;
			}
			if ((value >= (int)0x590 && value <= (int)0x5ff) ||
			    (value >= (int)0xfb1d && value <= (int)0xfb40)) {
			    return true;
			}
			if (value >= (int)0x700 && value <= (int)0x74f) { 
			    return true; 
			}
			return false;
		}
		#endregion
		
		#region byte
		
		/// <summary>
		/// バイト情報から数値を取得
		/// </summary>
		public static int ByteToInt(byte[] data, int index, int max) {
			// Copies max bytes starting at index. BitConverter reads the first four in the
			// machine's byte order and ignores any extra. A max under 4 throws, as does a range
			// that runs past the end of data.
			byte[] temp = new byte[max];
			
			for (int i = 0; i < temp.Length; ++i) {
				temp [i] = data [index + i];
			}
			
			return BitConverter.ToInt32 (temp, 0);
		}
		
		/// <summary>
		/// バイト情報から文字列を取得
		/// </summary>
		public static string ByteToString(byte[] data, int index, int max) {
			byte[] temp = new byte[max];
			
			for (int i = 0; i < temp.Length; ++i) {
				temp [i] = data [index + i];
			}
			
			// Exactly max bytes are decoded, so zero padding in the field stays in the result as
			// '\0' characters.
			return Encoding.UTF8.GetString (temp);
		}
		
		/// <summary>
		/// バイト情報から指定した情報を取得
		/// </summary>
		public static byte[] GetRangeOfByte(byte[] data, int index, int max) {
			// Same copy as above, returned raw; index + max must stay within data.
			byte[] temp = new byte[max];
			
			for (int i = 0; i < temp.Length; ++i) {
				temp [i] = data [index + i];
			}
			return temp;
		}
		#endregion
		
		/// <summary>
		/// RGB値からUnityの色情報に変更（0 - 255 => 0f - 1f）
		/// </summary>
		public static Color ToColor(int r, int g, int b) {
			return ToColor (r, g, b, 255);
		}
		public static Color ToColor(int r, int g, int b, int a) {
			// Each channel is masked to its low 8 bits and then scaled by 1/255. So 255 gives 1.0,
			// 128 gives about 0.502, and 256 wraps to 0.
			return new Color ((float)((r & 255) * 0.00392156862745), 
			                  (float)((g & 255) * 0.00392156862745), 
			                  (float)((b & 255) * 0.00392156862745), 
			                  (float)((a & 255) * 0.00392156862745)
			);
		}
		
		/// <summary>
		/// HEX値からUnityの色情報に変更（000000 - FFFFFF => 0f - 1f）
		/// </summary>
		public static Color ChangeColorToString(string colorString) {
			// Expects at least six hex digits at the start, with no leading '#'. "FF8000" gives
			// 255, 128, 0; alpha is always opaque, and malformed text throws.
			string red = colorString.Substring(0, 2);
			string green = colorString.Substring(2, 2);
			string blue = colorString.Substring(4, 2);

			int r = Convert.ToInt32(red, 16);
			int g = Convert.ToInt32(green, 16);
			int b = Convert.ToInt32(blue, 16);
			
			return ToColor (r, g, b, 255);
		}
		
		/// <summary>
		/// 数値を指定桁数になるまで先頭を0で埋める
		/// </summary>
		public static string ToNumberDigitFixedString(int value, int digit) {
			// 42 with digit 5 has 2 digits, so three zeros are prepended to give "00042". A value
			// already that wide is left as is.
			string zeroString = string.Empty + value;
			int digitNumber = GetDigitNumber (value);
			for(int i = digitNumber; i < digit; ++i) {
				zeroString = "0" + zeroString;
			}
			return zeroString;
		}
		public static float Sin(float value) {
			// Sin and Cos take degrees, not radians.
			return Mathf.Sin (value * Mathf.PI / 180.0f);
		}
		public static float Cos(float value) {
			return Mathf.Cos (value * Mathf.PI / 180.0f);
		}
		public static float Sqrt(float value) {
			return Mathf.Sqrt (value);
		}
		public static float Abs(float value) {
			return Mathf.Abs (value);
		}
		
		// 最小値～最大値の範囲内に埋める
		public static int Clamp(int value, int min, int max) {
			// Max is applied before min, so when min exceeds max the result is min: Clamp(5, 10,
			// 0) becomes 0 and then 10.
			if (value >= max) {
				value = max;
			}
			if (value <= min) {
				value = min;
			}
			return value;
		}
		public static long Clamp(long value, long min, long max) {
			if (value >= max) {
				value = max;
			}
			if (value <= min) {
				value = min;
			}
			return value;
		}
		public static float Clamp(float value, float min, float max) {
			if (value >= max) {
				value = max;
			}
			if (value <= min) {
				value = min;
			}
			return value;
		}
		
		#region Gyro Sensor
		/// <summary>
		/// ジャイロセンサがサポートされているかどうか
		/// </summary>
		public static bool IsSupportsGyroSensor() {
			return SystemInfo.supportsGyroscope;
		}
		
		/// <summary>
		/// ジャイロセンサを有効にする
		/// </summary>
		public static void EnableGyroSensor() {
			Input.gyro.enabled = true;
			// Resetting the filter makes the next GetAcceleration start again from zero.
			f_acceleration = Vector3.zero;
		}
		
		/// <summary>
		/// ジャイロセンサを無効にする
		/// </summary>
		public static void DisableGyroSensor() {
			Input.gyro.enabled = false;
			f_acceleration = Vector3.zero;
		}
		
		/// <summary>
		/// 加速度を取得する
		/// </summary>
		public static Vector3 GetAcceleration() {
			return GetAcceleration (0.1f);
		}
		
		/// <summary>
		/// 加速度を取得する（フィルタリング）
		/// </summary>
		public static Vector3 GetAcceleration(float kFilteringFactor) {
			// Device axes are remapped (x from -y, y from x) and then low-pass filtered as raw·k +
			// previous·(1−k). With k 0.1 and a steady raw 1.0, calls give 0.1, 0.19, 0.271. Every
			// call advances the filter.
			Vector3 accel = Vector3.zero;
			accel.x = -Input.acceleration.y;
			accel.y = Input.acceleration.x;
			accel.z = Input.acceleration.z;
			f_acceleration.x = accel.x * kFilteringFactor + f_acceleration.x * (1.0f - kFilteringFactor);
			f_acceleration.y = accel.y * kFilteringFactor + f_acceleration.y * (1.0f - kFilteringFactor);
			f_acceleration.z = accel.z * kFilteringFactor + f_acceleration.z * (1.0f - kFilteringFactor);
			return f_acceleration;
		}
		
		/// <summary>
		/// ユーザの力を取得する
		/// </summary>
		public static Vector3 GetUserAccelerationOnGyro() {
			Vector3 rotate = Vector3.zero;
			// Rotating by π/2 leaves cos near 0 and sin 1, so x becomes about -y and y about x,
			// the same remap as GetAcceleration.
			rotate.x = Input.gyro.userAcceleration.x * UnityEngine.Mathf.Cos(Mathf.PI / 2) - Input.gyro.userAcceleration.y * UnityEngine.Mathf.Sin(Mathf.PI / 2);
			rotate.y = Input.gyro.userAcceleration.x * UnityEngine.Mathf.Sin(Mathf.PI / 2) + Input.gyro.userAcceleration.y * UnityEngine.Mathf.Cos(Mathf.PI / 2);
			rotate.z = Input.gyro.userAcceleration.z;
			return rotate;
		}
		
		/// <summary>
		/// 回転率を取得する
		/// </summary>
		public static Vector3 GetRotationRateOnGyro() {
			Vector3 rotate = Vector3.zero;
			rotate.x = Input.gyro.rotationRate.x * UnityEngine.Mathf.Cos(Mathf.PI / 2) - Input.gyro.rotationRate.y * UnityEngine.Mathf.Sin(Mathf.PI / 2);
			rotate.y = Input.gyro.rotationRate.x * UnityEngine.Mathf.Sin(Mathf.PI / 2) + Input.gyro.rotationRate.y * UnityEngine.Mathf.Cos(Mathf.PI / 2);
			rotate.z = Input.gyro.rotationRate.z;
			return rotate;
		}
	
		/// <summary>
		/// 重力を取得する
		/// </summary>
		public static Vector3 GetGravityOnGyro() {
			Vector3 gyro = Vector3.zero;
			// Gravity is copied without the axis remap used by the other gyro reads.
			gyro.x = Input.gyro.gravity.x;
			gyro.y = Input.gyro.gravity.y;
			gyro.z = Input.gyro.gravity.z;
			return gyro;
		}
	
		/// <summary>
		/// 姿勢を取得する
		/// </summary>
		public static Quaternion GetAttitudeOnGyro() {
			return Input.gyro.attitude;
		}
		#endregion

		#region Number
		// 表示桁数を取得
		public static int GetDigitNumber(int value) {
			// Counts divisions by ten until the value reaches zero. The check is skipped when i is
			// 0, so 0 counts as one digit. For 345 the values go 34, 3, 0, and the count is 3.
			if (value < 0) {
				value *= -1;
			}
			for (int i = 0; i < 100; ++i) {
				if (i != 0 && value <= 0) {
					return i;
				}
				value /= 10;
			}
			return 0;
		}

		// 表示桁数を取得（オーバーロード）
		public static int GetDigitNumber(long value) {
			if (value < 0) {
				value *= -1;
			}
			for (int i = 0; i < 100; ++i) {
				if (i != 0 && value <= 0) {
					return i;
				}
				value /= 10;
			}
			return 0;
		}
		#endregion
		
		#region Utility For Evlelia
		// 指定の数値の確率に収まっているかどうか
		public static bool IsWithinRangeOfProbability(int num, int max) {
			// When num is at least max, the result is true without drawing. Otherwise num of max
			// slots are true, shuffled, and one slot is drawn, so 3 of 10 gives 30% and a num of
			// zero or less always gives false.
			if (num >= max) {
				return true;
			}
			
			// 確率リスト作成
			Boolean[] probabilityList = new Boolean[max];
			Boolean swap = false;
			int index = UnityEngine.Random.Range(0, max);
			
			// 確率リストを埋める
			for (int i = 0; i < probabilityList.Length; ++i) {
				probabilityList [i] = i < num ? true : false;
			}
			
			// リストの入れ替え
			for (int i = 0; i < probabilityList.Length; ++i) {
				index = UnityEngine.Random.Range(0, max);
				swap = probabilityList [i];
				probabilityList [i] = probabilityList [index];
				probabilityList [index] = swap;
			}
			
			// ランダム
			index = UnityEngine.Random.Range(0, max);
			
			return probabilityList [index];
		}

		// 重み付けリストから重み付けされたインデックスを返す
		public static int GetWeightIndexOfProbability(List<int> weightList) {
			if (weightList == null || weightList.Count == 0) {
				return 0;
			}
			
			int weightSum = 0;
			foreach (int weight in weightList) {
				weightSum += weight;
			}

			// Draws from [0, sum) and subtracts weights until the draw falls inside one. Weights
			// [1,3] map a draw of 0 to index 0 and 1 to 3 to index 1. Zero weights are never
			// chosen, and all-zero weights give the last index.
			int randNum = UnityEngine.Random.Range(0, weightSum);
			int weightIndex = 0;
			foreach (int weight in weightList) {
				if(randNum < weight) {
					return weightIndex;
				}
				randNum -= weight;
				++weightIndex;
			}
			
			return weightList.Count - 1;
		}
		#endregion
	}

	/// <summary>
	/// Stores a center, a full size and a rotation in degrees. GetVX and GetVY turn these into
	/// half-axis vectors for the oriented-box test.
	/// </summary>
	public class BoundingBox {
		public Vector2 position;				// 座標
		public Vector2 size;					// 矩形サイズ
		public float angle;						// 姿勢（度数法）

		public BoundingBox (float px, float py, float sw, float sh, float a) {
			position = new Vector2 (px, py);
			size = new Vector2 (sw, sh);
			angle = a;
		}
		public Vector GetVX () {
			float halfW = size.x / 2.0f;		// サイズの半分
			// Sqrt of a square gives the absolute value, so a negative size still yields a
			// positive half-length. A 4x2 box at 90° gives VX ≈ (0,2) and VY ≈ (-1,0).
			float difX = Mathf.Sqrt (halfW * halfW);
			float cosX = Mathf.Cos (angle * (float)Math.PI / 180) * difX;
			float sinX = Mathf.Sin (angle * (float)Math.PI / 180) * difX;
			
			return new Vector (cosX, sinX, 0.0f);
		}
		public Vector GetVY () {
			float halfH = size.y / 2.0f;		// サイズの半分
			float difX = Mathf.Sqrt (halfH * halfH);
			float sinY = Mathf.Sin (angle * (float)Math.PI / 180) * difX;
			float cosY = Mathf.Cos (angle * (float)Math.PI / 180) * difX;
			
			// The Y half-axis is given as (-sin, cos), the local Y half-axis rotated by angle,
			// perpendicular to the X half-axis.
			return new Vector (-sinY, cosY, 0.0f);
		}
	}
}
