/*
 * Shows a string by instantiating a font prefab from pdb as a child object and driving that
 * object's SysFontText component. Color, size, style, alignment and visibility are cached in
 * fields, so they can be set before any text exists and are pushed again every time SetText runs.
 * The child object is rebuilt whenever the font name changes. SetText only marks the text as
 * changed, and SysFontText is refreshed once in the next OnLateUpdate.
 */
using UnityEngine;

namespace Evlelia {
    //=============================================================================
    // テキスト
    //=============================================================================
	public class Text : Sprite {
		protected GameObject	f_text = null;
		protected Color			f_color = Color.white;
		protected string        f_fontName = string.Empty;
		protected FontStyle		f_fontStyle;
		protected AlignmentType	f_alignmentType;
		/// <summary>
		/// Stored as a float but truncated to an int for SysFontText; 32 is used until SetFontSize
		/// is called.
		/// </summary>
		protected float			f_fontSize = 32;
		private SysFontText		f_sysText = null;
		/// <summary>
		/// Set by SetText and cleared in OnLateUpdate, so several SetText calls in one frame lead
		/// to one ForceUpdate.
		/// </summary>
		private bool			f_textUpdated;

		// Defines
		public enum FontStyle {
			Normal,					// 標準
			Bold,					// 太字
			Italic,					// 斜体
			BoldAndItalic,			// 太字・斜体
		}
		public enum AlignmentType {
			Left,					// 左詰
			Center,					// 左右中央
			Right,					// 右詰
		}

		//------------------------------------------------------
		//	OnAwake
		//------------------------------------------------------
		public override void OnAwake() {
			base.OnAwake();
		}

		//------------------------------------------------------
		//	OnLateUpdate
		//------------------------------------------------------
		public override void OnLateUpdate() {
			base.OnLateUpdate();
			// Only SetText raises this flag. The color, size, style, alignment and visibility
			// setters write to SysFontText without requesting ForceUpdate.
			if(f_textUpdated){
				f_textUpdated	= false;
				// テキスト更新
				f_sysText.ForceUpdate();
			}
		}

		//------------------------------------------------------
		//	テキスト表示
		//	pdb.pcdを使ったテキスト表示です。
		//------------------------------------------------------
        public virtual void SetText(string textName, int lineNo, Sprite.CenterPoint centerPoint = Sprite.CenterPoint.LeftTop, string fontName = "main_font")
        {
        	// Falls back to an empty string when pdb has no entry named textName; lineNo picks one
        	// line from that entry's textLines.
        	string text = string.Empty;

        	// テキストデータの取得
			if(pdb.ExistsText(textName)){
				text = pdb.GetTextInfo(textName).textLines[lineNo];
			}
			SetText(text, centerPoint, fontName);
        }

        

		//------------------------------------------------------
		//	テキスト表示
		//	任意の文字列からテキストを表示します。
		//------------------------------------------------------
        public virtual void SetText(string text, Sprite.CenterPoint centerPoint = Sprite.CenterPoint.LeftTop, string fontName = "main_font")
        {
			// The child object is created on first use and recreated only when the font name
			// changes. Otherwise the existing object just receives the new string.
			if (f_text == null || f_fontName != fontName) {
				// 一旦削除
				if (f_text != null && f_fontName != fontName) {
					Destroy(f_text);
					f_text = null;
				}
				// Create the "SysFontText" object
				GameObject prefab = pdb.GetFont(fontName);

				// When no prefab is found, only a warning is logged and f_fontName stays
				// unchanged. After a font switch, f_text then stays null, so the code below is
				// skipped and no text is shown.
				if (prefab != null) {
					f_fontName= fontName;
					f_text = (GameObject) Instantiate(prefab, transform.position, transform.rotation);
					f_text.name = fontName;
					// The clone starts at this object's position and rotation, and parenting it
					// makes it follow this sprite's transform.
					f_text.transform.parent = transform;
					// フォント情報を設定できるスクリプトを参照
					f_sysText = f_text.GetComponent("SysFontText") as SysFontText;
				} else {
					Debug.LogWarning("Warning don't load prefab name:" + fontName);
				}
			}

			if (f_text != null) {
				// Each '▽' becomes a line break; for example, "A▽B" shows A and B on two lines.
				string str = Utility.ReplaceString(text, '▽', "\n");	//ここで改行コードに変換する。

				// フォント情報を設定
				if (f_sysText != null) {
					// Any CenterPoint value not listed below keeps Center as the pivot.
					SysFontText.PivotAlignment pivotAlignment = SysFontText.PivotAlignment.Center;
					switch (centerPoint) {
					case CenterPoint.LeftTop:		pivotAlignment = SysFontText.PivotAlignment.LeftTop;
						break;
					case CenterPoint.Top:			pivotAlignment = SysFontText.PivotAlignment.Top;
						break;
					case CenterPoint.RightTop:		pivotAlignment = SysFontText.PivotAlignment.RightTop;
						break;
					case CenterPoint.Left:			pivotAlignment = SysFontText.PivotAlignment.Left;
						break;
					case CenterPoint.Center:		pivotAlignment = SysFontText.PivotAlignment.Center;
						break;
					case CenterPoint.Right:			pivotAlignment = SysFontText.PivotAlignment.Right;
						break;
					case CenterPoint.LeftBottom:	pivotAlignment = SysFontText.PivotAlignment.LeftBottom;
						break;
					case CenterPoint.Bottom:		pivotAlignment = SysFontText.PivotAlignment.Bottom;
						break;
					case CenterPoint.RightBottom:	pivotAlignment = SysFontText.PivotAlignment.RightBottom;
						break;
					}
					f_sysText.Text		= str;
					f_sysText.Pivot		= pivotAlignment;
					f_textUpdated		= true;
					// Reapplying the cached settings makes a newly instantiated font object match
					// everything set earlier, including values set while no object existed.
					SetColor(f_color);			//色を更新する。
					SetFontSize(f_fontSize);	//フォントサイズを更新する。
					SetFontStyle(f_fontStyle);	//フォントスタイル（太字、斜体など）を更新する。
					SetAlignment(f_alignmentType);//テキストの左右の寄せを更新する。
					SetVisible(f_visible);		//表示 or 非表示を更新する。
					// SetRenderTarget is reapplied, with the stored f_childTargetd, only when
					// f_renderTarget is not -1.
					if(f_renderTarget != -1){
						SetRenderTarget(f_renderTarget, f_childTargetd);
					}
				}
			}
        }

		//------------------------------------------------------
		//	色設定
		//------------------------------------------------------
		public override void SetColor(Color color) {
			f_color	= color;
			if (f_sysText != null) {
				f_sysText.FontColor 	= color;
			}
		}

		//------------------------------------------------------
		//	フォントサイズの設定
		//------------------------------------------------------
		public virtual void SetFontSize(float size) {
			f_fontSize	= size;
			if (f_sysText != null) {
				// The size is truncated toward zero, so 20.7 becomes 20.
				f_sysText.FontSize		= (int)f_fontSize;
			}
		}

		//------------------------------------------------------
		//	フォントスタイルの設定
		//------------------------------------------------------
		public virtual void SetFontStyle(FontStyle style) {
			f_fontStyle	= style;
			if (f_sysText != null) {
				//上で設定した型を、sysFontの設定に置き換えて設定。
				switch (f_fontStyle) {
				case FontStyle.Normal:
					f_sysText.IsBold	= false;
					f_sysText.IsItalic	= false;
					break;
				case FontStyle.Bold:
					f_sysText.IsBold	= true;
					f_sysText.IsItalic	= false;
					break;
				case FontStyle.Italic:
					f_sysText.IsBold	= false;
					f_sysText.IsItalic	= true;
					break;
				case FontStyle.BoldAndItalic:
					f_sysText.IsBold	= true;
					f_sysText.IsItalic	= true;
					break;
				}
			}
		}

		//------------------------------------------------------
		//	左右寄せの設定
		//------------------------------------------------------
		public virtual void SetAlignment(AlignmentType aligmentType) {
			f_alignmentType = aligmentType;
			if (f_sysText != null) {
				//上で設定した型を、sysFontの設定に置き換えて設定。
				SysFont.Alignment alignment = SysFont.Alignment.AlignLeft;
				switch (aligmentType) {
				case AlignmentType.Left:	alignment = SysFont.Alignment.AlignLeft;
					break;
				case AlignmentType.Center:	alignment = SysFont.Alignment.AlignCenter;
					break;
				case AlignmentType.Right:	alignment = SysFont.Alignment.AlignRight;
					break;
				}
				f_sysText.Alignment		= alignment;
			}
		}

		//------------------------------------------------------
		//	表示設定
		//------------------------------------------------------
		public override void SetVisible(bool visible) {
			f_visible = visible;
			if (f_sysText != null) {
				// Visibility is set by enabling or disabling the renderer of the SysFontText
				// object; f_visible is remembered so that SetText can reapply it.
				f_sysText.renderer.enabled = visible;
			}
		}

		//------------------------------------------------------
		//	表示
		//------------------------------------------------------
		public override bool IsVisible() {
			return f_visible;
		}
	}
}
