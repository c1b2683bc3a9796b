/// <summary>
/// Excelデータエンティティー【ExcelDataEntity】
/// Excelデータを記録するスクリプトオブジェクト。
/// </summary>
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// As a ScriptableObject, its public lists are serialized into an asset; this class never
	/// checks that the lists' lengths agree.
	/// </summary>
	public class ExcelDataEntity : ScriptableObject
	{
		public List<int> rowMaxes = new List<int>();
		public List<int> cellMaxes = new List<int>();
		public List<string> sheetNames = new List<string>();
		public List<int> startIndexes = new List<int>();
		/// <summary>
		/// All cell values sit in one flat string list.
		/// </summary>
		public List<string> cellDatas = new List<string>(); // モックデータ格納【cellDatas】
		public List<int> cellColors = new List<int>(); // データカラー格納【cellColors】

	}
}
