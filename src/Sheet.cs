/*
 * Reads cell text, numbers, background colours and sheet sizes from an ExcelDataEntity asset
 * loaded through Resources. LoadAsset must run first; until it finds the asset, every getter
 * returns null, 0 or -1. The cells of all sheets share one flat list. Each getter turns a sheet
 * name (or a number via GetSheetName) into a sheet index, then adds that sheet's start index to a
 * row-major offset. Overloads without a sheet read the first sheet, because GetSheetNo maps null
 * or an unknown name to 0.
 */
using UnityEngine;
using System;

namespace Evlelia
{
	/* excelと同様の機能を提供します */
	public class Sheet {
		/// <summary>
		/// Null until LoadAsset finds an asset; every getter checks it before touching the arrays.
		/// </summary>
		private ExcelDataEntity f_excelData = null;
		private string 	f_excelName = string.Empty;
		private string 	f_path 		= string.Empty;
		
		/* 使用する色 //Reference
		 * 'black','white','red','blue','yellow','brown','green','purple','orange'
		 * + 'default'
		 */
		private enum Color 
		{
			Black	= 8,
			White	= 9,
			Red 	= 10,
			Blue 	= 12,
			Yellow 	= 13,
			Brown 	= 16,
			Green	= 17,
			Purple 	= 20,
			Orange 	= 53,
			Default	= 64
		};
		
		//ロード先のデフォルト設定.
		private static readonly string LOAD_PATH = "ExcelPrefabs/";
		
		public void LoadAsset(string excelName)
		{
			LoadAsset(excelName,LOAD_PATH);
		}
		
		public void LoadAsset(string excelName, string path)
		{
			this.f_excelName = excelName;
			this.f_path = path;
			
			// The path is plain concatenation, so it must end with a separator as LOAD_PATH does:
			// "ExcelPrefabs/" + "Items" gives "ExcelPrefabs/Items". A missing asset makes
			// Resources.Load return null, and the cast keeps it null.
			this.f_excelData = (ExcelDataEntity)Resources.Load(path + excelName);
			
			if(this.f_excelData==null)
			{
				// Only a log; the previous data has already been overwritten with null, so a
				// failed reload leaves the sheet empty.
				Debug.Log("Error not prefab name:" + path + excelName );
			}
		}
		
		public string GetString(string column)
		{
			return GetString(column,0);
		}
		public string GetString(string column,int sheetNo)
		{
			return GetString(column,GetSheetName(sheetNo));
		}

		public string GetString(string column,string sheetName)
		{
			if(this.f_excelData!=null)
			{
				//1. string to cell and row
				string strCell = string.Empty;
				int row =0;
				// Splits an address at its first digit: "AB12" gives strCell "AB" and row 12. The
				// text after that digit must be all digits for int.Parse.
				for(int i=0; i<column.Length; i++)
				{
					if(Char.IsNumber(column[i]))
					{
						strCell = column.Substring(0,i);
						row = int.Parse(column.Substring(i));
						
						break;
					}
				}
				
				//2. string cell to int
				int sheetNo		= this.GetSheetNo(sheetName);
				int cell 		= GetColumnToNumber(strCell);
				// Row-major with 1-based row and column. For a sheet starting at 100 with 5
				// columns, "C4" gives 100 + 3*5 + 3 - 1 = 117.
				int cellAdr		= this.f_excelData.startIndexes[sheetNo] + (row - 1) * this.f_excelData.cellMaxes[sheetNo] + cell - 1;
				
				// Only upper bounds are checked, and the && order means cellDatas is read only
				// after both pass. The third branch means the row is too large, the fourth that
				// the column is too large, and nothing is logged when both are.
				if( cell <= f_excelData.cellMaxes[sheetNo] 
				    && row <= f_excelData.rowMaxes[sheetNo]
				   && this.f_excelData.cellDatas[cellAdr] != null)
				{
					return this.f_excelData.cellDatas[cellAdr];
				}
				else if(cell <= f_excelData.cellMaxes[sheetNo] && row <= f_excelData.rowMaxes[sheetNo])
				{
					Debug.Log("[Sheet.cs] Error cell is missing ... CellData = null");
				}
				else if(cell <= f_excelData.cellMaxes[sheetNo])
				{
					Debug.Log("[Sheet.cs] Error cell is missing ... cell <= cellMaxes");
				}
				else if(row <= f_excelData.rowMaxes[sheetNo])
				{
					Debug.Log("[Sheet.cs] Error cell is missing ... row <= rowMaxes");
				}
			}
			// Null covers no loaded data, an address past the sheet's size, and an empty cell
			// alike.
			return null;
		}
		
		public string GetString(int cell,int row)
		{
			return GetString(cell,row,0);
		}
		public string GetString(int cell,int row,int sheetNo)
		{
			return GetString(cell,row,GetSheetName(sheetNo));
		}
		
		/**
		 * Sheet上のINTで表された行/列指定で文字データを取得
		 */
		public string GetString(int cell,int row,string sheetName)
		{
			if(this.f_excelData!=null)
			{
				int sheetNo		= this.GetSheetNo(sheetName);
				// Same flat address as the lettered overload, with cell and row both 1-based
				// numbers.
				int cellAdr		= this.f_excelData.startIndexes[sheetNo] + (row - 1) * this.f_excelData.cellMaxes[sheetNo] + cell - 1;
				
				if( cell <= f_excelData.cellMaxes[sheetNo] 
				    && row <= f_excelData.rowMaxes[sheetNo]
				   && this.f_excelData.cellDatas[cellAdr] != null)
				{
					return this.f_excelData.cellDatas[cellAdr];
				}
				else if(cell <= f_excelData.cellMaxes[sheetNo] && row <= f_excelData.rowMaxes[sheetNo])
				{
					Debug.Log("[Sheet.cs] Error cell is missing ... CellData = null");
				}
				else if(cell <= f_excelData.cellMaxes[sheetNo])
				{
					Debug.Log("[Sheet.cs] Error cell is missing ... cell <= cellMaxes");
				}
				else if(row <= f_excelData.rowMaxes[sheetNo])
				{
					Debug.Log("[Sheet.cs] Error cell is missing ... row <= rowMaxes");
				}
			}
			return null;
		}
		
		public int GetInteger(int cell,int row)
		{
			return GetInteger(cell,row,(string)null);
		}
		public int GetInteger(int cell,int row,int sheetNo)
		{
			return GetInteger(cell,row,GetSheetName(sheetNo));
		}
		
		public int GetInteger(int cell,int row,string sheetName)
		{
			string cellData = this.GetString(cell,row,sheetName);
			// A missing or unparsable cell yields 0, which callers cannot tell apart from a stored
			// 0.
			int result = 0;
			
			if(cellData!=null)
			{
				if(int.TryParse(cellData,out result)) {
					return result;
				} else {
					Debug.Log("[Sheet.cs] Error don't parse Integer");
				}
			} else {
				Debug.Log("[Sheet.cs] Error cell is missing");
			}
			return result;
		}
		
		public float GetFloat(int cell,int row)
		{
			return GetFloat(cell,row, (string)null);
		}
		public float GetFloat(int cell,int row, string sheetName)
		{
			string cellData = this.GetString(cell,row,sheetName);
			float result = 0.0f;
			
			if(cellData!=null)
			{
				// float.TryParse without a culture uses the current culture's decimal separator.
				if(float.TryParse(cellData,out result)) {
					return result;
				} else {
					Debug.Log("[Sheet.cs] Error don't parse Float");
				}
			} else {
				Debug.Log("[Sheet.cs] Error cell is missing");
			}
			return result;
		}
		
		public int GetBgColor(int cell,int row)
		{
			return GetBgColor(cell,row,(string)null);
		}
		public int GetBgColor(int cell,int row,string sheetName)
		{
			if(this.f_excelData!=null)
			{
				int sheetNo		= this.GetSheetNo(sheetName);
				int cellAdr		= this.f_excelData.startIndexes[sheetNo] + (row - 1) * this.f_excelData.cellMaxes[sheetNo] + cell - 1;
				
				// Unlike GetString, an in-range cell is returned even without text. -1 marks no
				// data or an address outside the sheet.
				if( cell <= f_excelData.cellMaxes[sheetNo] 
				    && row <= f_excelData.rowMaxes[sheetNo])
				{
					return this.f_excelData.cellColors[cellAdr];
				}
				else
				{
					Debug.Log("[Sheet.cs] Error cell is missing");
				}
			}
			return -1;
		}
		
		public int GetCellMax()
		{
			return GetCellMax((string)null);
		}
		public int GetCellMax(string sheetName)
		{
			if(this.f_excelData!=null)
			{
				int sheetNo		= this.GetSheetNo(sheetName);
				// Number of columns per row of the sheet, which is also the row stride used in the
				// address sums; 0 when nothing is loaded.
				return this.f_excelData.cellMaxes[sheetNo];
			}
			return 0;
		}
		
		public int GetRowMax()
		{
			return GetRowMax((string)null);
		}
		public int GetRowMax(string sheetName)
		{
			if(this.f_excelData!=null)
			{
				int sheetNo		= this.GetSheetNo(sheetName);
				return this.f_excelData.rowMaxes[sheetNo];
			}
			return 0;
		}
		
		/**
		 * Sheetの名前よりSheetNoを取得.(String)null指定で0
		 */
		
		public int GetSheetNo()
		{
			return GetSheetNo((string)null);
		}
		public int GetSheetNo(string sheetName)
		{
			// Linear search. A null name and an unknown name both give 0, and duplicate names
			// resolve to the first match.
			int sheetNo = 0;
			if(this.f_excelData!=null && sheetName!=null)
			{
				for(int i=0; i<this.f_excelData.sheetNames.Count; i++)
				{
					if(sheetName==this.f_excelData.sheetNames[i])
					{
						sheetNo = i;
						break;
					}
				}
			}
			return sheetNo;
		}
		
		/**
		 * SheetNoよりSheetの名前を取得.失敗Null.
		 */
		public string GetSheetName(int sheetNo)
		{
			// The null returned out of range flows into GetSheetNo in the numbered overloads, so
			// an invalid sheet number reads sheet 0.
			if(this.f_excelData!=null && 0<=sheetNo && sheetNo<this.f_excelData.sheetNames.Count)
			{
				return this.f_excelData.sheetNames[sheetNo];
			}
			return null;
		}

		/* 列名を数値に変換
		 * A = 1, B = 2, Z = 26, AA = 27, ..
		 */
		public int GetColumnToNumber(string columnName)
		{
			int NumOfColumn = 0;
			
			if (string.IsNullOrEmpty(columnName))
			{
				return NumOfColumn;
			}
			
			char[] ColumnCharArry = columnName.ToCharArray();
			int    ColumnCharNum  = columnName.Length - 1;
			
			foreach (char item in ColumnCharArry)
			{
				// 'A' is 65, so A..Z map to 1..26. Any other character, lowercase included, makes
				// the whole name 0.
				int tmpColumnNum = item - 64;
				if (tmpColumnNum < 1 || tmpColumnNum > 26)
				{
					return 0;
				}
				// Bijective base 26 with the exponent counting down from Length-1: "AB" gives 1*26
				// + 2 = 28.
				NumOfColumn += tmpColumnNum * (int)Mathf.Pow(26, ColumnCharNum--);
			}
			return NumOfColumn;
		}

		
		public int GetSheetCount()
		{
			if(this.f_excelData!=null) {
				return this.f_excelData.sheetNames.Count;
			} else {
				return 0;
			}
		}
	}

}
