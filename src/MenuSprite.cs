/*
 * Builds a menu from a prefab and lets callers work with its parts by GameObject name. SetMenu
 * instantiates the prefab under this object, and UpdateChildObject walks its hierarchy
 * depth-first. During the walk, descendants are sorted by name markers into button, slider, scroll
 * and number records, and every descendant (plus any UILabel) is recorded for lookup. Callers then
 * use those names, optionally narrowed by a parent name, to toggle input, read button and slider
 * events, drive digit sprites, set text, and set or tween position, rotation, scale, color and
 * alpha through iTween. Each registered object gets a UITweenListener bound to this MenuSprite and
 * its ObjectInfo, and the virtual On…Move hooks at the end can be overridden, with the position
 * hooks writing back through SetPosition so the per-object offset is kept. OnUpdate snapshots each
 * button's click state every frame, and OnPause switches colliders and drag panels off while the
 * actived flags keep the intended state for resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Evlelia
{
	//---------------------------------------------------------------------
	/// <summary>
	/// メニュースプライト.
	/// </summary>
	//---------------------------------------------------------------------
	public class MenuSprite : Sprite
	{
		//---------------------------------------------------------------------
		/// <summary>
		/// 数値アライメント種別.
		/// </summary>
		//---------------------------------------------------------------------
		public enum AlignmentType
		{
			/// <summary>
			/// Left and Center shift the start point according to how many digits are shown, while
			/// Right pins the ones digit at rightPoint. NumberInfo defaults to Right, and
			/// UpdateChildObject resets each new number display to it.
			/// </summary>
			Left,		// 左寄せ.
			Center,		// 中央揃え.
			Right,		// 右寄せ.
		};
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンイベント種別.
		/// </summary>
		//---------------------------------------------------------------------
		public enum ButtonEventType
		{
			/// <summary>
			/// ButtonEventType starts at Decided = 0, while ButtonStatus starts with None = 0.
			/// Members with the same name therefore differ by one in numeric value (Decided is 0
			/// here and 1 there), so map between the two by name, not by casting. SetButtonSound
			/// switches on this enum to choose which listener sound setter receives the name.
			/// </summary>
			Decided = 0,	// 決定.
			DoubleClicked,	// ダブルクリック.
			Touched,		// 押下開始.
			Canceled,		// 押下終了(キャンセル).
			Repeated,		// リピート.
		};
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンステータス.
		/// </summary>
		//---------------------------------------------------------------------
		public enum ButtonStatus
		{
			/// <summary>
			/// GetButtonState returns these values but never produces Repeated. None also covers an
			/// unknown name, a record without UIButtons, or a missing listener.
			/// </summary>
			None = 0,		// 未決定.
			Decided,		// 決定.
			DoubleClicked,	// ダブルタッチ.
			Touched,		// 押下開始.
			Canceled,		// 押下終了(キャンセル).
			Repeated,		// リピート.
		};

		/// <summary>
		/// AddButtonObject tops up the UIButtonMessage components on each button_ object to this
		/// array's length, then assigns these triggers to them by position in GetComponents order:
		/// the first gets OnClick, the second OnPress, and so on. Each component's functionName
		/// becomes the trigger's enum name, so reordering or adding entries changes which message
		/// an existing component sends.
		/// </summary>
		public UIButtonMessage.Trigger[] UIButtonMeesageTrigger = 
		{
			UIButtonMessage.Trigger.OnClick,
			UIButtonMessage.Trigger.OnPress,
			UIButtonMessage.Trigger.OnRelease,
			UIButtonMessage.Trigger.OnDoubleClick,
		};

		//---------------------------------------------------------------------
		/// <summary>
		/// オブジェクト情報.
		/// </summary>
		//---------------------------------------------------------------------
		public class ObjectInfo
		{
			/// <summary>
			/// AddObjectList creates one record per registration. tweenListener is the
			/// UITweenListener added there and initialized with this MenuSprite and the record
			/// itself. offsetPosition is added by SetPosition and subtracted by GetPosition, so
			/// callers work in coordinates without the offset.
			/// </summary>
			public GameObject				gameObject;     // ゲームオブジェクト.
			public UITweenListener			tweenListener;  // トゥイーンリスナー.
			/// <summary>
			/// AddObjectList copies position from localPosition once, and nothing in this class
			/// updates it afterwards. SetPositionOffset reads it as the base that the offset is
			/// added to.
			/// </summary>
			public Vector3					position = new Vector3();		// ポジション.
			public Vector3					offsetPosition = new Vector3(); // ポジションのオフセット.
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタン情報.
		/// </summary>
		//---------------------------------------------------------------------
		protected class ButtonInfo
		{
			/// <summary>
			/// The three component arrays and uiButtonListener all come from the first direct child
			/// of the button_ object that carries any UIButton. buttonObject is the object whose
			/// name GetButtonInfo matches. Registration requires at least one UIButton, so
			/// uiButtons[0], which the Is… queries check, always exists.
			/// </summary>
			public UIButton[]				uiButtons;		// ボタン.
			public UIButtonOffset[]			uiButtonOffsets;// ボタンオフセット.
			public UIButtonColor[]			uiButtonColors;	// ボタンカラー.
			public UIButtonListener			uiButtonListener;	// ボタンリスナー.
			public GameObject				buttonObject;   // ボタンゲームオブジェクト.
			public BoxCollider				boxCollider;    // ボックスコライダー.
			/// <summary>
			/// Each UIButton's colors are read before AddButtonObject overwrites both fields, and
			/// index n pairs with uiButtons[n]. ActiveButton(buttonName, actived) copies
			/// disabledColors back into the buttons.
			/// </summary>
			public Color[]					defaultColors;  // 通常色.
			public Color[]					disabledColors; // 無効色.
			/// <summary>
			/// clicked is the listener's IsClicked value captured in OnUpdate before UpdateListener
			/// runs, and IsButtonDecided returns it. actived is the collider state callers asked
			/// for: enable and disable calls set it, pausing leaves it alone, and resuming copies
			/// it back onto the collider. At registration it starts from the collider's enabled
			/// flag.
			/// </summary>
			public bool						clicked = false;// クリック済み.
			public bool						actived = true; // アクティブ.
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スライダー情報.
		/// </summary>
		//---------------------------------------------------------------------
		protected class SliderInfo
		{
			/// <summary>
			/// uiSlider and uiSliderListener sit on the slider_ object's first direct child that
			/// has a UISlider. sliderObject is the slider_ object itself, whose name GetSliderInfo
			/// matches. boxColliders always has SLIDER_COLLIDER_NUM slots: [0] from that child and
			/// [1] from its child named Thumb, and either may hold null. actived is seeded from
			/// slot [0] and restored on resume.
			/// </summary>
			public UISlider					uiSlider;		// スライダー.
			public UISliderListener			uiSliderListener;	// スライダーリスナー.
			public GameObject				sliderObject;	// スライダーゲームオブジェクト.
			public BoxCollider[]			boxColliders;	// ボックスコライダー.
			public bool						actived = true; // アクティブ.
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロール情報.
		/// </summary>
		//---------------------------------------------------------------------
		protected class ScrollInfo
		{
			/// <summary>
			/// All three components are read from the scroll_ object itself. uiScrollListenerList
			/// is a snapshot of the UIScrollListener components under it, taken once at
			/// registration with inactive ones included. actived is seeded from the drag panel's
			/// enabled flag and put back onto it when a pause ends.
			/// </summary>
			public UIDraggablePanel         uiDraggablePanel;           // ドラッグするコンポーネント.
			public UIPanel					uiPanel;					// パネル.
			public GameObject				scrollObject;	            // ゲームオブジェクト.
			public List<UIScrollListener>	uiScrollListenerList;		// スクロールリッスナー.
			public bool						actived = true;				// アクティブ.
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// UIのスプライト情報.
		/// </summary>
		//---------------------------------------------------------------------
		protected class UISpriteInfo
		{
			/// <summary>
			/// index is parsed with int.Parse from the digit sprite's GameObject name, so every
			/// child of a number_ object must be named by an integer. After sorting, the lowest
			/// index shows the ones digit and each higher index the next power of ten.
			/// </summary>
			public UISprite     uiSprite;    // ゲームオブジェクト.
			public GameObject	gameObject;	// UISpriteの描画を無効にするゲームオブジェクト.
			public int          index;       // インデックス
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 数値情報.
		/// </summary>
		//---------------------------------------------------------------------
		protected class NumberInfo
		{
			/// <summary>
			/// Every setter here keeps volume between 0 and volumeMax, which is 10 to the power of
			/// the sprite count, minus one. leftPoint and rightPoint are the x positions of the
			/// highest- and lowest-index sprites, read once at registration, so later moves of the
			/// sprites do not change the layout span. width is one sprite's x scale and totalWidth
			/// is the count times that.
			/// </summary>
			public GameObject numberObject;	    // ゲームオブジェクト.

			public List<UISpriteInfo>	uiSpriteInfos = new List<UISpriteInfo>();

			public long volume = 0;			    // 表示数値.
			public long volumeMax;			    // 最大数値.
			public float leftPoint;				// 左位置.
			public float rightPoint;			// 右位置.
			public float width;				    // 横幅.
			public float totalWidth;			// 総横幅.
			public AlignmentType alignmentType = AlignmentType.Right;	// アライメント.
			/// <summary>
			/// When true, every sprite is shown, leading zeros included, and Left or Center
			/// alignment treats the value as using every digit.
			/// </summary>
			public bool numberDigitFixed = false;	// スプライトの数を固定にするか.
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// テキスト情報.
		/// </summary>
		//---------------------------------------------------------------------
		protected class TextInfo
		{
			/// <summary>
			/// A TextInfo is created for every registered descendant that carries a UILabel,
			/// whatever its name, so a button_ or number_ object with a label is also a text
			/// target.
			/// </summary>
			public UILabel      uiLabel;        // UILabel.
			public GameObject   textObject;	    // ゲームオブジェクト.
			public UnityEngine.Object sysFontText;  // システムフォントで表示したテキスト.
		}


		// スライダーのボックスコライダーの数.
		private const int SLIDER_COLLIDER_NUM = 2;	

        /// <summary>
        /// The instantiated menu root. It stays null until SetMenu succeeds, and SetMenu will not
        /// instantiate again while it is set. While it is null, SetVisible does nothing and
        /// IsVisible(bool) reports false.
        /// </summary>
        private GameObject              f_sprite    = null;     // スプライト.
		/// <summary>
		/// Holds every registered GameObject in depth-first pre-order, root first, with each object
		/// added before its own descendants. Name lookups return the first match in this order, so
		/// among duplicate names the earlier-visited object wins.
		/// </summary>
		private List<ObjectInfo>		f_objectList      = new List<ObjectInfo>();       // オブジェクトリスト.
		private List<ButtonInfo>		f_buttonInfos     = new List<ButtonInfo>();       // ボタンリスト.
		private List<SliderInfo>		f_sliderInfos     = new List<SliderInfo>();       // スライダーリスト.
		private List<ScrollInfo>        f_scrollInfos     = new List<ScrollInfo>();       // スクロールリスト.
		private List<NumberInfo>		f_numberInfos     = new List<NumberInfo>();       // 数値リスト.
		private List<TextInfo>			f_textInfos       = new List<TextInfo>();         // テキストリスト.


		//---------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		//---------------------------------------------------------------------
		public MenuSprite()
		{
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 初期化.
		/// </summary>
		//---------------------------------------------------------------------
		public override void OnAwake()
		{
			base.OnAwake();
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 開始.
		/// </summary>
		//---------------------------------------------------------------------
		public override void OnStart()
		{
			base.OnStart();
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 更新.
		/// </summary>
		//---------------------------------------------------------------------
		public override void OnUpdate()
		{
			base.OnUpdate();
			if( f_buttonInfos != null )
			{
				foreach( ButtonInfo info in f_buttonInfos )
				{
					if( info != null )
					{
						if( info.uiButtons != null )	// ボタンが存在しない場合は更新しない.
						{
							UIButtonListener listener = info.uiButtonListener;
							if( listener != null )
							{
								// IsClicked is read before UpdateListener runs, and
								// IsButtonDecided returns this stored copy rather than asking the
								// listener. It therefore reflects the listener as it stood before
								// this frame's UpdateListener call. Records whose uiButtons is
								// null are skipped, including their UpdateListener call.
								info.clicked = listener.IsClicked();
								listener.UpdateListener();
							}
						}
					}
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 一時停止.
		/// </summary>
		//---------------------------------------------------------------------
		public override void OnPause( bool paused)
		{
			// Buttons, sliders and scroll panels are handled in that order. Each helper switches
			// only colliders or drag panels and leaves the actived flags alone, which is how the
			// pre-pause state comes back when paused is false.
			PauseButtonAll( paused);
			PauseSliderAll( paused);
			PauseScrollAll( paused);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューの登録.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetMenu( string imageName)
		{
            // The prefab comes from pdb.GetMenu(imageName). When that returns null, only a log
            // line is written and any menu already built is left as it is.
            GameObject menu = pdb.GetMenu( imageName);
            if (menu != null)
            {
                // A menu already present is kept. A second SetMenu, even with another name,
                // instantiates nothing and does not rebuild the lists.
                if( f_sprite == null )
                {
                    // The copy is renamed to imageName, parented to this object, then reset to
                    // local origin and unit scale. Its saved placement is therefore ignored and it
                    // follows this object's transform.
                    f_sprite = UnityEngine.Object.Instantiate(menu, transform.localPosition, transform.rotation) as GameObject;
                    f_sprite.name = imageName;
                    f_sprite.transform.parent = transform;
                    f_sprite.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f);
                    f_sprite.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f);

                    // The object, button, slider, number and text lists are emptied before the
                    // walk, so these lookups see only parts of the new instance.
                    f_objectList.Clear();
                    f_buttonInfos.Clear();
                    f_sliderInfos.Clear();
                    f_numberInfos.Clear();
                    f_textInfos.Clear();

					// The root is registered first under imageName, so GetObjectInfo(imageName)
					// returns it. The recursive walk then registers every descendant.
					AddObjectList( f_sprite);
                    UpdateChildObject(f_sprite);
                }
            }
			else
			{
                Debug.Log("MenuSprite.SetMenu( " + imageName + " ) .... Failed Not Load Resource");
            }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 子オブジェクトの更新.
		/// </summary>
		//---------------------------------------------------------------------
		public void UpdateChildObject(GameObject gameObject)
		{
			// Visits the direct children of gameObject and recurses into each, so every descendant
			// is visited once in depth-first order. Each child is moved to the
			// SystemWork.RENDER_TARGET_2D layer, but the object passed in keeps its own layer; for
			// SetMenu that object is the menu root.
			foreach( Transform child in gameObject.transform )
			{
				GameObject gameObjectChild = child.gameObject;
				gameObjectChild.layer = SystemWork.RENDER_TARGET_2D;
				// A name only needs to contain a marker somewhere, and the markers are tried in
				// this order, so a child named menu_button_number_1 is registered as a button
				// only. Whatever kind a child gets, it is still checked for a UILabel, added to
				// the object list and recursed into, so parts inside a button or slider can be
				// reached by name too.
				if( gameObjectChild.name.IndexOf( "button_") >= 0)
				{
                    AddButtonObject(gameObjectChild);
                }
				else if( gameObjectChild.name.IndexOf( "slider_") >= 0)
				{
					AddSliderObject( gameObjectChild);
				}
                else if (gameObjectChild.name.IndexOf("scroll_") >= 0)
                {
                    AddScrollObject(gameObjectChild);
                }
                else if (gameObjectChild.name.IndexOf("number_") >= 0)
                {
                    // UISprite を N 個配置して数字を表示します. 2桁固定なら10^(N-1)-1(99)の数値表示可能.
                    NumberInfo numberInfo = new NumberInfo();
                    numberInfo.numberObject = gameObjectChild;
                    numberInfo.volume = 0;
                    numberInfo.alignmentType = AlignmentType.Right;

                    float width = 0.0f;     // スプライトの横幅.
                    UISpriteInfo uiSpriteInfo = null;
                    // Each direct child is one digit sprite. width ends up as the x scale of the
                    // last child visited, so all digit sprites are expected to share one scale.
                    // Only the child whose index is 0 starts active; the SetNumberVolume call at
                    // the end of this branch then sets visibility from the value 0, looking the
                    // record up by name, so an earlier number_ object with the same name would be
                    // redrawn instead.
                    foreach (Transform _num in child)
                    {
                        // 各UISprite情報を登録.
                        uiSpriteInfo = new UISpriteInfo();
                        uiSpriteInfo.gameObject = _num.gameObject;
                        width = uiSpriteInfo.gameObject.transform.localScale.x;
                        uiSpriteInfo.uiSprite = _num.gameObject.GetComponent<UISprite>();
                        uiSpriteInfo.index = int.Parse( _num.gameObject.name);
                        numberInfo.uiSpriteInfos.Add( uiSpriteInfo);
                        uiSpriteInfo.gameObject.SetActive( uiSpriteInfo.index == 0);
                    }

                    // UISprite をインデックス順に並び替える.
                    numberInfo.uiSpriteInfos.Sort( 
                        delegate( UISpriteInfo a, UISpriteInfo b )
                        {
                            // Sorting ascending by parsed index means list position n shows the
                            // digit worth 10 to the power n, whatever the hierarchy order. With
                            // indices 0, 1 and 2, the list holds ones, tens and hundreds.
                            return a.index - b.index;
                        }
                    );

                    // 表示可能な最大数値を計算（2桁固定なら10^(N-1)-1）.
                    numberInfo.volumeMax = (long)Mathf.Pow(10, numberInfo.uiSpriteInfos.Count) - 1;

                    // 各UISpriteのアライメント計算用データを設定.
                    numberInfo.leftPoint = numberInfo.uiSpriteInfos[numberInfo.uiSpriteInfos.Count - 1].gameObject.transform.localPosition.x;
                    // With three sprites, volumeMax is 10^3 − 1 = 999. leftPoint comes from the
                    // last (highest-index) sprite and rightPoint from the first. If indices 2, 1
                    // and 0 sit at x = 0, 20 and 40, leftPoint is 0 and rightPoint is 40, and
                    // UpdateNumberSprite spaces the digits (40 − 0) / 2 = 20 apart.
                    numberInfo.rightPoint = numberInfo.uiSpriteInfos[0].gameObject.transform.localPosition.x;

                    numberInfo.totalWidth = numberInfo.uiSpriteInfos.Count * width;
                    numberInfo.width = width;

                    // SetNumberValueで指定しない限りスプライトを固定しません.
                    numberInfo.numberDigitFixed = false;

                    // 数値情報リストに登録.
                    f_numberInfos.Add(numberInfo);

                    // 現在の数値で更新.
                    SetNumberVolume( gameObjectChild.name, 0);
                }
				UILabel uiLabel = gameObjectChild.GetComponent<UILabel>();
				if( uiLabel != null)
				{
					TextInfo textInfo = new TextInfo();
					textInfo.uiLabel = uiLabel;
					textInfo.textObject = gameObjectChild;
					f_textInfos.Add( textInfo);
				}
				AddObjectList( gameObjectChild);
				UpdateChildObject( gameObjectChild);
			}
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// メニューオブジェクトのリストに情報を追加.
        /// </summary>
        //---------------------------------------------------------------------
        public void AddObjectList(GameObject gameObject)
        {

            // Adds a new UITweenListener on every call without looking for an existing one, and
            // appends a new record. Registering one object twice therefore gives it two listeners
            // and two records, and name lookups return the first. The recorded position is the
            // local position at this moment and later serves as the base for SetPositionOffset.
            ObjectInfo objectInfo = new ObjectInfo();
            objectInfo.gameObject = gameObject;
            objectInfo.position = gameObject.transform.localPosition;
            objectInfo.tweenListener = gameObject.AddComponent<UITweenListener>();
            objectInfo.tweenListener.Initialized(this, objectInfo);
            f_objectList.Add(objectInfo);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// オブジェクト情報の取得.
        /// </summary>
        //---------------------------------------------------------------------
        public ObjectInfo GetObjectInfo( GameObject gameObject)
        {
            // Matches by object identity through Unity's == on GameObject, not by name, so it can
            // tell same-named parts apart. It returns null for an object that was never
            // registered.
            return f_objectList.Find( 
                delegate( ObjectInfo c )
                {
                    return c.gameObject == gameObject;
                }
            );
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// メニューのオブジェクト情報の取得.
        /// </summary>
        //---------------------------------------------------------------------
        public ObjectInfo GetObjectInfo( string prefabName)
        {
            // Returns the first record, in registration order, whose object name equals prefabName
            // exactly. Records whose object has been destroyed are skipped, because Unity's ==
            // treats a destroyed object as null. Returns null when nothing matches.
            foreach( ObjectInfo objectInfo in f_objectList )
            {
				if( objectInfo != null && objectInfo.gameObject != null)
				{
					if( objectInfo.gameObject.name == prefabName)
					{
						return objectInfo;
					}
				}
            }
            return null;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューのオブジェクト情報の取得.
		/// </summary>
		//---------------------------------------------------------------------
		public ObjectInfo GetObjectInfo( string prefabName, string parentName)
		{
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				if( objectInfo != null && objectInfo.gameObject != null)
				{
					if( objectInfo.gameObject.name == prefabName)
					{
						// The second operand repeats the emptiness test. In effect, a null or
						// empty parentName accepts the first name match; otherwise the match must
						// also pass Utility.FindParentObject(parentName, object), and a same-named
						// object that fails it is skipped while the search continues.
						if( Utility.IsStringNullOrEmpty( parentName) ||
							(Utility.IsStringNullOrEmpty( parentName) == false &&
							Utility.FindParentObject( parentName, objectInfo.gameObject)))
						{
							return objectInfo;
						}
					}
            	}
			}
			return null;
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// メニューのボタン情報取得.
        /// </summary>
        //---------------------------------------------------------------------
        protected ButtonInfo GetButtonInfo(string buttonName)
        {
            // List.Find returns the first record, in registration order, whose buttonObject name
            // equals buttonName, or null. Every public button method in this class uses this
            // one-argument form, so a parent name cannot narrow them.
            return f_buttonInfos.Find(
                delegate( ButtonInfo c )
                {
                    return c.buttonObject.name == buttonName;
                }
            );
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューのボタン情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected ButtonInfo GetButtonInfo(string buttonName, string parentName)
		{
			// Applies the same parent rule as GetObjectInfo(prefabName, parentName) to
			// buttonObject.
			foreach( ButtonInfo buttonInfo in f_buttonInfos )
			{
				if( buttonInfo.buttonObject.name == buttonName)
				{
					if( Utility.IsStringNullOrEmpty( parentName) ||
						(Utility.IsStringNullOrEmpty( parentName) == false &&
						Utility.FindParentObject( parentName, buttonInfo.buttonObject)))
					{
						return buttonInfo;
					}
				}
			}
			return null;
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// メニューのスライダー情報取得.
        /// </summary>
        //---------------------------------------------------------------------
        protected SliderInfo GetSliderInfo(string sliderName)
        {
            // Matches the name of the slider_ object itself, not the name of the child that
            // carries the UISlider. The first match wins, and the result is null when nothing
            // matches.
            return f_sliderInfos.Find(
                delegate( SliderInfo c )
                {
                    return c.sliderObject.name == sliderName;
                }
            );
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューのスライダー情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected SliderInfo GetSliderInfo(string sliderName, string parentName)
		{
			foreach( SliderInfo sliderInfo in f_sliderInfos )
			{
				if( sliderInfo.sliderObject.name == sliderName)
				{
					if( Utility.IsStringNullOrEmpty( parentName) ||
						(Utility.IsStringNullOrEmpty( parentName) == false &&
						Utility.FindParentObject( parentName, sliderInfo.sliderObject)))
					{
						return sliderInfo;
					}
				}
			}
			return null;
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// メニューのスクロール情報取得.
        /// </summary>
        //---------------------------------------------------------------------
        protected ScrollInfo GetScrollInfo(string scrollName)
        {
            // Matches the scroll_ object's own name. The first match wins, and the result is null
            // when nothing matches.
            return f_scrollInfos.Find(
                delegate( ScrollInfo c )
                {
                    return c.scrollObject.name == scrollName;
                }
            );
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューのスクロール情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected ScrollInfo GetScrollInfo(string scrollName, string parentName)
		{
			foreach( ScrollInfo scrollInfo in f_scrollInfos )
			{
				if( scrollInfo.scrollObject.name == scrollName)
				{
					if( Utility.IsStringNullOrEmpty( parentName) ||
						(Utility.IsStringNullOrEmpty( parentName) == false &&
						Utility.FindParentObject( parentName, scrollInfo.scrollObject)))
					{
						return scrollInfo;
					}
				}
			}
			return null;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューの数値情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected NumberInfo GetNumberInfo( string numberName)
		{
			// Passes a null parent, which accepts the first number_ record with that name.
			return GetNumberInfo( numberName, null);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューの数値情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected NumberInfo GetNumberInfo( string numberName, string parentName)
		{
			// Compares against the number_ object's full name, the same string UpdateNumberSprite
			// builds sprite names from.
			foreach( NumberInfo numberInfo in f_numberInfos )
			{
				if( numberInfo.numberObject.name == numberName)
				{
					if( Utility.IsStringNullOrEmpty( parentName) ||
						(Utility.IsStringNullOrEmpty( parentName) == false &&
						Utility.FindParentObject( parentName, numberInfo.numberObject)))
					{
						return numberInfo;
					}
				}
			}
			return null;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューのテキスト情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected TextInfo GetTextInfo( string textName)
		{
			return GetTextInfo( textName, null);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// メニューのテキスト情報取得.
		/// </summary>
		//---------------------------------------------------------------------
		protected TextInfo GetTextInfo( string textName, string parentName)
		{
			// Compares against the labelled object's own name, with the same parent rule as the
			// other two-argument lookups.
			foreach( TextInfo textInfo in f_textInfos )
			{
				if( textInfo.textObject.name == textName)
				{
					if( Utility.IsStringNullOrEmpty( parentName) ||
						(Utility.IsStringNullOrEmpty( parentName) == false &&
						Utility.FindParentObject( parentName, textInfo.textObject)))
					{
						return textInfo;
					}
				}
			}
			return null;
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// ゲームオブジェクトの取得.
        /// </summary>
        //---------------------------------------------------------------------
        public GameObject GetGameObject( string prefabName)
		{
            // Uses the same first-match-by-name rule as GetObjectInfo(prefabName) but returns the
            // GameObject itself. Returns null when no live registered object has that name.
            foreach( ObjectInfo objectInfo in f_objectList )
            {
                if( objectInfo.gameObject != null && objectInfo.gameObject.name == prefabName)
                {
                    return objectInfo.gameObject;
                }
            }
			return null;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スプライトの変更.
		/// </summary>
		//---------------------------------------------------------------------
		public void ChangeSprite( ObjectInfo objectInfo, string spriteName)
		{
			// Only a UISprite on the record's own object changes; children are not searched, and
			// an object without one is left alone.
			if( objectInfo != null)
			{
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
				if( uiSprite != null)
				{
					uiSprite.spriteName = spriteName;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スプライトの変更.
		/// </summary>
		//---------------------------------------------------------------------
		public void ChangeSprite( string prefabName, string spriteName)
		{
			// Passes a null parent, so the first registered object with that name is used.
			ObjectInfo objectInfo = GetObjectInfo( prefabName, null);
			if( objectInfo != null)
			{
				ChangeSprite( objectInfo, spriteName);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スプライトの変更.
		/// </summary>
		//---------------------------------------------------------------------
		public void ChangeSprite( string prefabName, string spriteName, string parentName)
		{
			ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
			if( objectInfo != null)
			{
				ChangeSprite( objectInfo, spriteName);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// テクスチャの設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetTexture( ObjectInfo objectInfo, Texture2D texture)
		{
			// A null texture is ignored rather than clearing the UITexture, and only a UITexture
			// on the object itself is changed.
			if( objectInfo != null && texture != null)
			{
				UITexture uiTexture = objectInfo.gameObject.GetComponent<UITexture>();
				if( uiTexture != null)
				{
					uiTexture.mainTexture = texture;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// テクスチャの設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetTexture( string prefabName, Texture2D texture)
		{
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			if( objectInfo != null)
			{
				SetTexture( objectInfo, texture);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// テクスチャの設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetTexture( string prefabName, Texture2D texture, string parentName)
		{
			ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
			if( objectInfo != null)
			{
				SetTexture( objectInfo, texture);
			}
		}

		//*************************************************************
		// ボタン処理.
		//*************************************************************

        //---------------------------------------------------------------------
        /// <summary>
        /// ボタンの登録.
        /// </summary>
        //---------------------------------------------------------------------
        private void AddButtonObject(GameObject gameObject)
        {
            // Registers gameObject as a button only when one of its direct children carries at
            // least one UIButton. That child receives the UIButtonListener and becomes the target
            // of the message components, while gameObject itself holds the UIButtonMessage
            // components and names the record. Without such a child nothing is registered and no
            // components are added.
            GameObject _buttonObject = null;
			bool _buttonActive = false;
            UIButtonListener uiButtonListener = null;
            UIButton[] uiButton = null;
            UIButtonOffset[] uiButtonOffsets = null;
			UIButtonColor[] uiButtonColors = null;
            BoxCollider uiBoxCollider = null;
            bool isRootButton = false;

            //----ボタンのデータを探す.
            foreach( Transform child in gameObject.transform )
            {
                // GetComponents returns an empty array when none are present, so the Length test
                // decides. uiButtonOffsets and uiButtonColors keep the arrays from the child where
                // the loop stopped, which is the button child when one is found.
                uiButton = child.gameObject.GetComponents<UIButton>();
                uiButtonOffsets = child.gameObject.GetComponents<UIButtonOffset>();
				uiButtonColors = child.gameObject.GetComponents<UIButtonColor>();

				if( uiButton != null && uiButton.Length > 0 )
				{
					_buttonObject = child.gameObject;
					_buttonActive = true;

					//----ボタン情報の補正.
					uiBoxCollider = child.gameObject.GetComponent<BoxCollider>();

					// An existing UIButtonListener on the button child is reused, so a prefab can
					// carry one already set up; otherwise one is added.
					uiButtonListener = _buttonObject.GetComponent<UIButtonListener>();
					if( uiButtonListener == null)
					{
						uiButtonListener = _buttonObject.AddComponent<UIButtonListener>() as UIButtonListener;
					}

					break;
                }
            }
			
			if( _buttonActive && _buttonObject != null)
			{
				//----UIButtonMessageの補正.
				UIButtonMessage[] buttonMessages = gameObject.GetComponents<UIButtonMessage>();
				// Tops the count up to UIButtonMeesageTrigger.Length, four here, adding only the
				// shortfall: one existing component means three are added, and four or more means
				// none.
				if( buttonMessages.Length < UIButtonMeesageTrigger.Length)
				{
					for( int num = 0; num < UIButtonMeesageTrigger.Length - buttonMessages.Length; num++)
					{
						gameObject.AddComponent<UIButtonMessage>();
					}
				}
				// 各ボタンアクションにUIButtonMessageイベントを登録.
				int trigger = 0;
				// The components are read again after the additions so the loop sees the full set.
				// Each one is then set to send its trigger's name to the button child, with
				// children included.
				buttonMessages = gameObject.GetComponents<UIButtonMessage>();
				foreach( UIButtonMessage buttonMessage in buttonMessages)
				{
					buttonMessage.trigger = UIButtonMeesageTrigger[trigger];
					// Concatenating with an empty string turns the enum into its name, so the
					// function names are OnClick, OnPress, OnRelease and OnDoubleClick.
					buttonMessage.functionName = string.Empty + buttonMessage.trigger;
					buttonMessage.target = _buttonObject;
					buttonMessage.includeChildren = true;
					trigger++;
				}

				//----ボタン情報を登録.
        	   	ButtonInfo buttonInfo = new ButtonInfo();
				buttonInfo.uiButtonListener = uiButtonListener;
				buttonInfo.uiButtons = uiButton;
                buttonInfo.uiButtonOffsets = uiButtonOffsets;
				buttonInfo.uiButtonColors = uiButtonColors;
				buttonInfo.boxCollider = uiBoxCollider;
                if (uiBoxCollider != null)
                {
                    // actived starts from the collider's enabled flag, so a button saved with its
                    // collider off starts disabled for pause and resume. Without a collider it
                    // keeps its default of true.
                    buttonInfo.actived = uiBoxCollider.enabled;
                }
                if (uiButton != null && uiButton.Length > 0)
                {
                    // Saves each UIButton's original colors, then overwrites both fields with the
                    // color Utility.ToColor builds from 255, 255, 255, 255. The default and
                    // disabled states then share one color until ActiveButton or
                    // SetButtonInvalidColor sets a disabled color.
                    buttonInfo.disabledColors = new Color[uiButton.Length];
                    buttonInfo.defaultColors = new Color[uiButton.Length];

                    for (int num = 0; num < uiButton.Length; num++)
                    {
                        buttonInfo.disabledColors[num] = uiButton[num].disabledColor;
                        buttonInfo.defaultColors[num] = uiButton[num].defaultColor;
                        uiButton[num].disabledColor = Utility.ToColor(255, 255, 255, 255);
                        uiButton[num].defaultColor = Utility.ToColor(255, 255, 255, 255);
                    }
                }
                if (isRootButton)
                {
                    buttonInfo.buttonObject = gameObject.transform.parent.gameObject;
                }
                else
                {
                    buttonInfo.buttonObject = gameObject;
                }
				f_buttonInfos.Add( buttonInfo);
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンのアクティブ状態の変更.
		/// </summary>
		//---------------------------------------------------------------------
		public void ActiveButton( string buttonName, bool actived)
		{
			// Resets the listener, restores each button's saved disabled color and sets its
			// default color to (1, 1, 1, 1). It then sets isEnabled and refreshes the shown color
			// at once through UpdateColor. Colliders, component enabled flags and actived are
			// untouched, so this changes the look and the isEnabled gate that the Is… queries
			// check.
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons != null )
				{
					ResetButtonListener( buttonName);
					for( int num = 0; num <  buttonInfo.uiButtons.Length; num++)
					{
						buttonInfo.uiButtons[num].disabledColor = buttonInfo.disabledColors[num];
						buttonInfo.uiButtons[num].defaultColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f);
	                    buttonInfo.uiButtons[num].isEnabled = actived;
						buttonInfo.uiButtons[num].UpdateColor( actived, true);
	                }
                }
            }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンのアクティブ状態の変更(未選択色も指定可能).
		/// </summary>
		//---------------------------------------------------------------------
		public void ActiveButton( string buttonName, bool actived, Color color)
		{
			// Differs from the two-argument form in two ways: the given color replaces
			// disabledColor instead of the saved one, and defaultColor is left as it was.
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons != null )
				{
					for( int num = 0; num <  buttonInfo.uiButtons.Length; num++)
					{
						// 【暫定処理】現状未選択色を色が設定されていない.
						buttonInfo.uiButtons[num].disabledColor = color;
						ResetButtonListener( buttonName);
	                    buttonInfo.uiButtons[num].isEnabled = actived;
						buttonInfo.uiButtons[num].UpdateColor( actived, true);
	                }
                }
            }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンの有効.
		/// </summary>
		//---------------------------------------------------------------------
		public void EnableButton( string buttonName)
		{
			// Turns the button fully back on: the listener is reset, the collider enabled, and the
			// enabled flag of every UIButton, UIButtonOffset and UIButtonColor set. actived is
			// then set to true so a later pause and resume keeps it on. isEnabled is not changed
			// here; only ActiveButton writes it.
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons != null )
				{
					ResetButtonListener( buttonName);
					// UISpriteの色をenabledColor色に変更.
					if( buttonInfo.boxCollider != null )
					{
						buttonInfo.boxCollider.enabled = true;
					}
                    for (int num = 0; num <  buttonInfo.uiButtons.Length; num++)
                    {
                        //----MEMO:UIButtonが有効になった事を伝えなければSetState()でenableColorで更新されない.
                        buttonInfo.uiButtons[num].enabled = true;
                    }
                    if( buttonInfo.uiButtonOffsets != null)
                    {
                        for( int num = 0; num <  buttonInfo.uiButtonOffsets.Length; num++)
                        {
                            //----MEMO:UIButtonOffsetが有効になった事を伝えなければSetState()でenableColorで更新されない.
                            buttonInfo.uiButtonOffsets[num].enabled = true;
                        }
                    }
                    if( buttonInfo.uiButtonColors != null)
                    {
                        for( int num = 0; num <  buttonInfo.uiButtonColors.Length; num++)
                        {
                            //----MEMO:UIButtonColorが有効になった事を伝えなければSetState()でenableColorで更新されない.
                            buttonInfo.uiButtonColors[num].enabled = true;
                        }
                    }
                    //----ボタン情報を有効に設定.
                    buttonInfo.actived = true;
                }
            }
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンの無効.
		/// </summary>
		//---------------------------------------------------------------------
		public void DisableButton( string buttonName)
		{
			// Refreshes each UIButton's color for its current isEnabled state before the component
			// is disabled. It then turns off the collider, offsets and color components and clears
			// actived. isEnabled stays as it was, so the Is… queries still pass their isEnabled
			// check for this button.
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
            if (buttonInfo != null)
            {
                if (buttonInfo.uiButtons != null)
                {
					ResetButtonListener( buttonName);
					for( int num = 0; num <  buttonInfo.uiButtons.Length; num++)
                    {
						// UISpriteの色をdisabldColor色に変更.
		                buttonInfo.uiButtons[ num].UpdateColor(buttonInfo.uiButtons[ num].isEnabled, true);
						//----MEMO:UIButtonが無効になった事を伝えなければSetState()でenableColorで更新されない.
						buttonInfo.uiButtons[num].enabled = false;
                    }

                    if( buttonInfo.boxCollider != null )
                    {
                        buttonInfo.boxCollider.enabled = false;
                    }
                    if( buttonInfo.uiButtonOffsets != null)
                    {
                        for( int num = 0; num <  buttonInfo.uiButtonOffsets.Length; num++)
                        {
                            //----MEMO:UIButtonOffsetが無効になった事を伝えなければSetState()でenableColorで更新されない.
                            buttonInfo.uiButtonOffsets[num].enabled = false;
                        }
                    }
                    if( buttonInfo.uiButtonColors != null)
                    {
                        for( int num = 0; num <  buttonInfo.uiButtonColors.Length; num++)
                        {
                            //----MEMO:UIButtonColorが無効になった事を伝えなければSetState()でenableColorで更新されない.
                            buttonInfo.uiButtonColors[num].enabled = false;
                        }
                    }
					//----ボタン情報を無効に設定.
					buttonInfo.actived = false;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 全ボタンの有効.
		/// </summary>
		//---------------------------------------------------------------------
		public void EnableButtonAll()
		{
			// Changes only the collider and actived, after a listener reset. Unlike EnableButton,
			// it leaves the UIButton, UIButtonOffset and UIButtonColor enabled flags alone. The
			// reset looks the button up again by name, so with duplicate names the first record's
			// listener is the one reset.
			if( f_buttonInfos != null)
			{
				foreach( ButtonInfo buttonInfo in f_buttonInfos )
				{
					if( buttonInfo != null)
					{
						if( buttonInfo.uiButtons != null )	// ボタンが存在しない場合は無効にしない.
						{
							ResetButtonListener( buttonInfo.buttonObject.name);
							// UISprite の色を enabledColor 色に変更.
		   	            	if( buttonInfo.boxCollider != null )
			                {
								buttonInfo.boxCollider.enabled = true;
							}
							buttonInfo.actived = true;
						}
					}
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 全ボタンの無効.
		/// </summary>
		//---------------------------------------------------------------------
		public void DisableButtonAll()
		{
			// The counterpart of EnableButtonAll: it clears each collider and actived and leaves
			// component enabled flags and colors as they are.
			if( f_buttonInfos != null)
			{
				foreach( ButtonInfo buttonInfo in f_buttonInfos )
				{
					if( buttonInfo != null)
					{
						if( buttonInfo.uiButtons != null )	// ボタンが存在しない場合は無効にしない.
						{
							ResetButtonListener( buttonInfo.buttonObject.name);
							// UISprite の色を enabledColor 色に変更.
							if( buttonInfo.boxCollider != null )
							{
								buttonInfo.boxCollider.enabled = false;
							}
							buttonInfo.actived = false;
						}
					}
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 全ボタンの一時停止.
		/// </summary>
		//---------------------------------------------------------------------
		private void PauseButtonAll( bool paused)
		{
Debug.Log( "PauseButtonAll:" + paused);
			if( f_buttonInfos != null)
			{
                // Pausing turns colliders off without touching actived, and resuming sets each
                // collider to its actived value. State set through the enable and disable calls
                // therefore survives the pause. Both directions call ResetButtonListener before
                // touching the collider.
                if (paused)
                {
                    foreach (ButtonInfo buttonInfo in f_buttonInfos)
                    {
                        if (buttonInfo != null)
                        {
                            if (buttonInfo.uiButtons != null)	// ボタンが存在しない場合は無効にしない.
                            {
                                ResetButtonListener(buttonInfo.buttonObject.name);
                                if (buttonInfo.boxCollider != null)
                                {
                                    buttonInfo.boxCollider.enabled = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (ButtonInfo buttonInfo in f_buttonInfos)
                    {
                        if (buttonInfo != null)
                        {
                            if (buttonInfo.uiButtons != null)	// ボタンが存在しない場合は無効にしない.
                            {
                                ResetButtonListener(buttonInfo.buttonObject.name);
                                if (buttonInfo.boxCollider != null)
                                {
                                    buttonInfo.boxCollider.enabled = buttonInfo.actived;
                                }
                            }
                        }
                    }
                }
			}
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// ボタン無効時の色の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetButtonInvalidColor(string buttonName, Color color)
        {
            // Writes only disabledColor and redraws nothing here. The two-argument ActiveButton
            // later replaces this color with the one saved at registration.
            ButtonInfo buttonInfo = GetButtonInfo(buttonName);
            if (buttonInfo != null)
            {
                for (int num = 0; num < buttonInfo.uiButtons.Length; num++)
                {
                    if (buttonInfo.uiButtons[num] != null)
                    {
                        // 【暫定処理】現状未選択色を色が設定されていない.
                        buttonInfo.uiButtons[num].disabledColor = color;
                    }
                    else
                    {
                        Debug.Log("uiButtons[ " + num + " ] = null");
                    }
                }
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタン決定チェック.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsButtonDecided( string buttonName)
		{
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				// Only the first UIButton's isEnabled gates the query, even when the button child
				// has several. The result is the clicked value stored by OnUpdate, so a query made
				// before this object's OnUpdate in a frame sees the previous frame's snapshot.
				if( buttonInfo.uiButtons == null || buttonInfo.uiButtons[0].isEnabled == false)		// 無効な場合は選択されない.
				{
					return false;
				}
				return buttonInfo.clicked;
			}
			return false;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンダブルクリックチェック.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsButtonDoubleClicked( string buttonName)
		{ 
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons == null || buttonInfo.uiButtons[0].isEnabled == false)		// 無効な場合は選択されない.
				{
					return false;
				}
				UIButtonListener listener = buttonInfo.uiButtonListener;
				if( listener != null)
				{
					// Unlike IsButtonDecided, this asks the listener directly at call time.
					return listener.IsDoubleClicked();
				}
			}
			return false;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタン押下チェック.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsButtonTouched( string buttonName)
		{
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons == null || buttonInfo.uiButtons[0].isEnabled == false)		// 無効な場合は選択されない.
				{
					return false;
				}
				UIButtonListener listener = buttonInfo.uiButtonListener;
				if( listener != null)
				{
					// Touched maps to the listener's IsPressed.
					return listener.IsPressed();
				}
			}
			return false;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンキャンセルチェック.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsButtonCanceled( string buttonName)
		{
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons == null || buttonInfo.uiButtons[0].isEnabled == false)		// 無効な場合は選択されない.
				{
					return false;
				}
				UIButtonListener listener = buttonInfo.uiButtonListener;
				if( listener != null)
				{
					// Canceled maps to the listener's IsReleased.
					return listener.IsReleased();
				}
			}
			return false;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンリピートチェック.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsButtonRepeated( string buttonName)
		{
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons == null || buttonInfo.uiButtons[0].isEnabled == false)		// 無効な場合は選択されない.
				{
					return false;
				}
				UIButtonListener listener = buttonInfo.uiButtonListener;
				if( listener != null)
				{
					// Repeated maps to IsRepeated. GetButtonState has no branch for it, so the
					// only way to read repeats is through this method.
					return listener.IsRepeated();
				}
			}
			return false;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンのリスナーの初期化.
		/// いつでも呼べる.
		/// </summary>
		//---------------------------------------------------------------------
		public void ResetButtonListener( string buttonName)
		{
			// Does nothing for an unknown name, a record without UIButtons or a missing listener;
			// otherwise it calls the listener's Reset. Many methods here call it before changing a
			// button's state.
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons != null )	// ボタンが存在しない場合は処理を行わない.
				{
					UIButtonListener listener = buttonInfo.uiButtonListener;
					if( listener != null)
					{
						listener.Reset();
					}
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタン状態の取得.
		/// </summary>
		//---------------------------------------------------------------------
		public ButtonStatus GetButtonState( string buttonName)
		{
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				if( buttonInfo.uiButtons != null )	// ボタンが存在しない場合は処理を行わない.
				{
					UIButtonListener listener = buttonInfo.uiButtonListener;
					if( listener != null)
					{
						// The checks run in the order click, press, double click, release, and the
						// first true one wins: if the listener reports both a click and a release,
						// the result is Decided. Unlike the Is… queries, this asks the listener
						// directly, skips the isEnabled check and never returns Repeated.
						if( listener.IsClicked())
						{
							return ButtonStatus.Decided;
						}
						else if( listener.IsPressed())
						{
							return ButtonStatus.Touched;
						}
						else if( listener.IsDoubleClicked())
						{
							return ButtonStatus.DoubleClicked;
						}
						else if( listener.IsReleased())
						{
							return ButtonStatus.Canceled;
						}
					}
				}
			}
			return ButtonStatus.None;

		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンのSEを設定(決定時に再生されるSEを指定します).
		/// </summary>
		//---------------------------------------------------------------------
		public void SetButtonSound( string buttonName, string soundName)
		{
			// The two-argument form is shorthand for ButtonEventType.Decided.
			SetButtonSound( buttonName, soundName, ButtonEventType.Decided);	
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// ボタンのSEを設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetButtonSound( string buttonName, string soundName, ButtonEventType buttonEventType)
		{
			ButtonInfo buttonInfo = GetButtonInfo( buttonName);
			if( buttonInfo != null)
			{
				UIButtonListener buttonListener = buttonInfo.uiButtonListener;
				if( buttonListener != null)
				{
					// Each event type goes to its own listener setter. The default branch is
					// reached only by values outside the enum and does nothing. An unknown button,
					// or one without a listener, is ignored.
					switch( buttonEventType)
					{
					case ButtonEventType.Decided:		// 決定時に再生されるSEを設定.
						buttonListener.SetClickedSound( soundName);
						break;
					case ButtonEventType.DoubleClicked:	// ダブルクリック時に再生されるSEを設定.
						buttonListener.SetDoubleClickedSound( soundName);
						break;
					case ButtonEventType.Touched:		// 押下時に再生されるSEを設定.
						buttonListener.SetPressedSound( soundName);
						break;
					case ButtonEventType.Canceled:		// 押下終了時に再生されるSEを設定.
						buttonListener.SetReleasedSound( soundName);
						break;
					case ButtonEventType.Repeated:		// リピート時に再生されるSEを設定.
						buttonListener.SetRepeatedSound( soundName);
						break;
					default:
						break;
					};
				}
			}
		}

		//*************************************************************
		// スライダー処理.
		//*************************************************************

        //---------------------------------------------------------------------
        /// <summary>
        /// スライダーの登録.
        /// </summary>
        //---------------------------------------------------------------------
        private void AddSliderObject(GameObject gameObject)
        {
            // Uses the first direct child that has a UISlider as the working object. It gets a
            // UISliderListener if it lacks one, becomes the slider's eventReceiver, and has its
            // own direct children searched for one named exactly "Thumb". The code after the loop
            // reads components from that child, so every slider_ object needs one.
            GameObject _rootObject = null;
            UISlider uiSlider = null;
            UISliderListener uiSliderListener = null;
            GameObject thumbObject = null;

			foreach( Transform child in gameObject.transform )
            {
				uiSlider = child.gameObject.GetComponent<UISlider>();
				if( uiSlider != null)
				{
					_rootObject = child.gameObject;
					
					uiSliderListener = _rootObject.GetComponent<UISliderListener>();
					if( uiSliderListener == null)
					{
						uiSliderListener = _rootObject.AddComponent<UISliderListener>() as UISliderListener;
					}

                    // Pointing eventReceiver at the child that carries the listener routes the
                    // slider's event messages to that object.
                    uiSlider.eventReceiver = _rootObject;

					foreach( Transform item in child)
					{
						if( item.gameObject.name == "Thumb")
						{
							thumbObject = item.gameObject;
							break;
						}
					}

					break;
				}
			}

            SliderInfo sliderInfo = new SliderInfo();
			sliderInfo.uiSlider = uiSlider;
			sliderInfo.uiSliderListener = uiSliderListener;
			sliderInfo.sliderObject = gameObject;
			// The array always has SLIDER_COLLIDER_NUM slots, even when the child or thumb has no
			// collider, and the enable, disable and pause loops null-check each slot.
			sliderInfo.boxColliders = new BoxCollider[SLIDER_COLLIDER_NUM];
            sliderInfo.boxColliders[0] = _rootObject.GetComponent<BoxCollider>();
            if (sliderInfo.boxColliders[0] != null)
            {
                // actived mirrors the track collider at load; with no track collider it keeps its
                // default of true.
                sliderInfo.actived = sliderInfo.boxColliders[0].enabled;
            }
			if( thumbObject != null)
			{
            	sliderInfo.boxColliders[1] = thumbObject.GetComponent<BoxCollider>();
            	// The thumb collider takes the slider's actived state: the track collider's, or on
            	// without one.
            	if( sliderInfo.boxColliders[1] != null)
            	{
					// 【MEMO】初期状態を合わせる(showEvenWhenLockedでthumbがアクティブになるので.
					sliderInfo.boxColliders[1].enabled = sliderInfo.actived;
				}
			}
            f_sliderInfos.Add(sliderInfo);

		    // The slider child is also passed to AddButtonObject. When one of that child's own
		    // children has a UIButton, this registers a button record named after the child rather
		    // than after slider_, and the UIButtonMessage components are added to the child.
		    AddButtonObject( _rootObject);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スライダーの値の取得.
		/// </summary>
		//---------------------------------------------------------------------
		public float GetSliderValue( string sliderName)
		{
			SliderInfo sliderInfo = GetSliderInfo( sliderName);
			if( sliderInfo != null)
			{
				UISlider slider = sliderInfo.uiSlider;
				if( slider != null)
				{
					// Returns 0 for an unknown name or a missing UISlider, which cannot be told
					// apart from a real value of 0.
					return slider.sliderValue;
				}
			}
			return 0.0f;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スライダーの値の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetSliderValue( string sliderName, float value)
		{
			SliderInfo sliderInfo = GetSliderInfo( sliderName);
			if( sliderInfo != null)
			{
				UISlider slider = sliderInfo.uiSlider;
				if( slider != null)
				{
					slider.sliderValue = value;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スライダーの段階の取得.
		/// </summary>
		//---------------------------------------------------------------------
		public int GetSliderSteps( string sliderName)
		{
			SliderInfo sliderInfo = GetSliderInfo( sliderName);
			if( sliderInfo != null)
			{
				UISlider slider = sliderInfo.uiSlider;
				if( slider != null)
				{
					return slider.numberOfSteps;
				}
			}
			// An unknown slider or a missing UISlider gives 0 steps.
			return 0;
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スライダーの変更チェック.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsSliderVolumeChanged( string sliderName)
		{
			SliderInfo sliderInfo = GetSliderInfo( sliderName);
			if( sliderInfo != null)
			{
				UISliderListener listener = sliderInfo.uiSliderListener;
				if( listener != null)
				{
					// Returns false for an unknown slider or a missing listener.
					return listener.IsVolumeChanged();
				}
			}
			return false;
		}

		//---------------------------------------------------------------------
		/// <summary>
		/// スライダーの段階設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetSliderSteps( string sliderName, int steps)
		{
			SliderInfo sliderInfo = GetSliderInfo( sliderName);
			if( sliderInfo != null)
			{
				UISlider slider = sliderInfo.uiSlider;
				if( slider != null)
				{
					slider.numberOfSteps = steps;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スライダーの有効.
		/// </summary>
		//---------------------------------------------------------------------
		public void EnableSlider( string sliderName)
		{
			SliderInfo sliderInfo = GetSliderInfo( sliderName);
			if( sliderInfo != null)
			{
				// Turns on whichever collider slots exist, sets actived so resume keeps the slider
				// on, and enables the UISlider component. AddSliderObject always allocates
				// boxColliders, so the null test passes for every registered slider.
				if( sliderInfo.boxColliders != null )	// コライダーが存在しない場合は処理を行わない.
				{
                    for (int num = 0; num < SLIDER_COLLIDER_NUM; num++)
                    {
                        if (sliderInfo.boxColliders[num] != null)
                        {
                            sliderInfo.boxColliders[num].enabled = true;
                        }
                    }
                    sliderInfo.actived = true;
    				sliderInfo.uiSlider.enabled = true;
                }
			}
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// スライダーの無効.
        /// </summary>
        //---------------------------------------------------------------------
        public void DisableSlider(string sliderName)
        {
            // Mirrors EnableSlider: both colliders off, actived false, and the UISlider component
            // disabled.
            SliderInfo sliderInfo = GetSliderInfo( sliderName);
            if (sliderInfo != null)
            {
                if (sliderInfo.boxColliders != null)	// コライダーが存在しない場合は処理を行わない.
                {
                    for (int num = 0; num < SLIDER_COLLIDER_NUM; num++)
                    {
                        if (sliderInfo.boxColliders[num] != null)
                        {
                            sliderInfo.boxColliders[num].enabled = false;
                        }
                    }
                    sliderInfo.actived = false;
                    sliderInfo.uiSlider.enabled = false;
                }
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 全スライダーの有効.
		/// </summary>
		//---------------------------------------------------------------------
		public void EnableSliderAll()
		{
			// Applies EnableSlider's steps to every record. Unlike the all-buttons counterparts,
			// this also toggles the UISlider component itself.
			foreach( SliderInfo sliderInfo in f_sliderInfos )
			{
				if( sliderInfo != null)
				{
					if( sliderInfo.boxColliders != null )	// ボタンが存在しない場合は無効にしない.
					{
						for( int num = 0; num < SLIDER_COLLIDER_NUM; num++)
						{
							if( sliderInfo.boxColliders[num] != null)
							{
								sliderInfo.boxColliders[num].enabled = true;
							}
						}
						sliderInfo.actived = true;
						sliderInfo.uiSlider.enabled = true;
					}
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 全スライダーの無効.
		/// </summary>
		//---------------------------------------------------------------------
		public void DisableSliderAll()
		{
			foreach( SliderInfo sliderInfo in f_sliderInfos )
			{
				if( sliderInfo != null)
				{
					// This loop gates on slot [0] rather than on the array, so a slider whose
					// track child has no BoxCollider is skipped entirely, thumb collider and
					// UISlider included.
					if( sliderInfo.boxColliders[0] != null )	// ボタンが存在しない場合は無効にしない.
					{
						for( int num = 0; num < SLIDER_COLLIDER_NUM; num++)
						{
							if( sliderInfo.boxColliders[num] != null)
							{
								sliderInfo.boxColliders[num].enabled = false;
							}
						}
						sliderInfo.actived = false;
						sliderInfo.uiSlider.enabled = false;
					}
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 全スライダーの一時停止.
		/// </summary>
		//---------------------------------------------------------------------
		private void PauseSliderAll( bool paused)
		{
			if( f_sliderInfos != null)
			{
                // Follows the same scheme as PauseButtonAll: pausing switches both collider slots
                // off, and resuming sets both to actived. The UISlider component's enabled flag is
                // not touched in either direction.
                if (paused)
                {
                    foreach (SliderInfo sliderInfo in f_sliderInfos)
                    {
                        if (sliderInfo != null)
                        {
                            if (sliderInfo.boxColliders != null)	// ボタンが存在しない場合は無効にしない.
                            {
                                for (int num = 0; num < SLIDER_COLLIDER_NUM; num++)
                                {
                                    if (sliderInfo.boxColliders[num] != null)
                                    {
                                        sliderInfo.boxColliders[num].enabled = false;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (SliderInfo sliderInfo in f_sliderInfos)
                    {
                        if (sliderInfo != null)
                        {
                            if (sliderInfo.boxColliders != null)	// ボタンが存在しない場合は無効にしない.
                            {
                                for (int num = 0; num < SLIDER_COLLIDER_NUM; num++)
                                {
                                    if (sliderInfo.boxColliders[num] != null)
                                    {
                                        sliderInfo.boxColliders[num].enabled = sliderInfo.actived;
                                    }
                                }
                            }
                        }
                    }
                }
			}
		}

		//*************************************************************
		// スクロール処理.
		//*************************************************************
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールの登録.
		/// </summary>
		//---------------------------------------------------------------------
		private void AddScrollObject(GameObject gameObject)
		{
			ScrollInfo scrollInfo = new ScrollInfo();
			scrollInfo.scrollObject = gameObject;
			// The UIDraggablePanel must sit on the scroll_ object itself. Without it the entry is
			// kept, but every drag call passes over it.
			scrollInfo.uiDraggablePanel = gameObject.GetComponent<UIDraggablePanel>();
			scrollInfo.uiPanel = gameObject.GetComponent<UIPanel>();
			// GetComponentsInChildren with true includes inactive objects and the scroll_ object
			// itself, so items hidden at load are still polled by IsTouchedScrollItem. Items
			// created later are not added.
			scrollInfo.uiScrollListenerList = new List<UIScrollListener>( gameObject.GetComponentsInChildren<UIScrollListener>( true));
			if( scrollInfo.uiDraggablePanel != null)
			{
				// actived starts from the drag panel's enabled flag. Without a panel it stays
				// true, and the pause handling skips the entry.
				scrollInfo.actived = scrollInfo.uiDraggablePanel.enabled;
			}
			f_scrollInfos.Add( scrollInfo);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールの有効.
		/// </summary>
		//---------------------------------------------------------------------
		public void EnableScroll( string scrollName)
		{
			// Changes only the drag panel and actived. A scroll without a drag panel is left
			// untouched, actived included.
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
				if( scrollInfo.uiDraggablePanel != null) 	// ドラッグのパネルが存在しない場合は処理を行わない.
				{
					scrollInfo.uiDraggablePanel.enabled = true;
					scrollInfo.actived = true;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールの無効.
		/// </summary>
		//---------------------------------------------------------------------
		public void DisableScroll( string scrollName)
		{
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
				if( scrollInfo.uiDraggablePanel != null) 	// ドラッグのパネルが存在しない場合は処理を行わない.
				{
					scrollInfo.uiDraggablePanel.enabled = false;
					scrollInfo.actived = false;
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールの一時停止.
		/// </summary>
		//---------------------------------------------------------------------
		private void PauseScrollAll( bool paused)
		{
			if( f_scrollInfos != null)
			{
                // Pausing disables each drag panel, and resuming sets it back to actived. A
                // DisableScroll call made during the pause is therefore kept after resume, while
                // an EnableScroll call during the pause turns the panel on at once.
                if (paused)
                {
					foreach (ScrollInfo scrollInfo in f_scrollInfos)
					{
						if( scrollInfo != null)
						{
							if( scrollInfo.uiDraggablePanel != null)	// ボタンが存在しない場合は無効にしない.
							{
								scrollInfo.uiDraggablePanel.enabled = false;
							}
						}
					}
                }
                else
                {
					foreach (ScrollInfo scrollInfo in f_scrollInfos)
					{
						if( scrollInfo != null)
						{
							if( scrollInfo.uiDraggablePanel != null)	// ボタンが存在しない場合は無効にしない.
							{
								scrollInfo.uiDraggablePanel.enabled = scrollInfo.actived;
							}
						}
					}
                }
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールのリフレッシュを行わないようにする.
		/// </summary>
		//---------------------------------------------------------------------
		public void DisableScrollSpring( string scrollName)
		{
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
				if( scrollInfo.uiDraggablePanel != null) 	// ドラッグのパネルが存在しない場合は処理を行わない.
				{
					// Calls DisableSpring on the scroll_ object's UIDraggablePanel; unknown names
					// and scrolls without a panel are ignored.
					scrollInfo.uiDraggablePanel.DisableSpring();
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールのクリッピング範囲を設定.
		/// </summary>
		//---------------------------------------------------------------------
        public void SetScrollClipRange(string scrollName, Vector4 clipRange)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
                if (scrollInfo.uiPanel != null) 	// パネルが存在しない場合は処理を行わない.
                {
                    // clipRange is written to the UIPanel on the scroll_ object, and the
                    // two-Vector2 overload packs its arguments into the same Vector4.
                    scrollInfo.uiPanel.clipRange = clipRange;
				}
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールのクリッピング範囲を設定.
		/// </summary>
		//---------------------------------------------------------------------
        public void SetScrollClipRange(string scrollName, Vector2 clipPosition, Vector2 clipSize)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
                if (scrollInfo.uiPanel != null) 	// パネルが存在しない場合は処理を行わない.
                {
					// Packs position first, then size: clipPosition (10, 20) with clipSize (300,
					// 400) becomes (10, 20, 300, 400).
					scrollInfo.uiPanel.clipRange = new Vector4( clipPosition.x, clipPosition.y, clipSize.x, clipSize.y);
                }
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールのクリッピング範囲を取得.
		/// </summary>
		//---------------------------------------------------------------------
        public Vector4 GetScrollClipRange(string scrollName)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
                if (scrollInfo.uiPanel != null) 	// パネルが存在しない場合は処理を行わない.
                {
                    return scrollInfo.uiPanel.clipRange;
                }
			}
            // A zero vector stands for an unknown scroll or a missing panel, which looks the same
            // as a panel whose range is all zero.
            return new Vector4(0, 0, 0, 0);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールのクリッピングの柔らかさを設定.
		/// </summary>
		//---------------------------------------------------------------------
        public void SetScrollClipSoftness(string scrollName, Vector2 clipSoftness)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
                if (scrollInfo.uiPanel != null) 	// パネルが存在しない場合は処理を行わない.
                {
                    scrollInfo.uiPanel.clipSoftness = clipSoftness;
				}
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールのクリッピングの柔らかさを取得.
		/// </summary>
		//---------------------------------------------------------------------
        public Vector2 GetScrollClipSoftness(string scrollName)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
                if (scrollInfo.uiPanel != null) 	// パネルが存在しない場合は処理を行わない.
                {
                    return scrollInfo.uiPanel.clipSoftness;
				}
			}
            return new Vector2(0, 0);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールしているアイテムの押下チェック.
		/// </summary>
		//---------------------------------------------------------------------
        public bool IsTouchedScrollItem( string scrollName)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
		        if( scrollInfo.uiScrollListenerList != null)
				{
					// Returns true as soon as any listener in the load-time snapshot reports
					// IsPressed, so one pressed item among many is enough. An empty list or an
					// unknown name gives false.
					foreach( UIScrollListener listener in scrollInfo.uiScrollListenerList )
					{
						if( listener.IsPressed())
						{
							return true;
						}
					}
				}
			}
			return false;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// スクロールの…動作.
		/// </summary>
		//---------------------------------------------------------------------
        public void SetScrollDelta(string scrollName, float delta)
        {
			ScrollInfo scrollInfo = GetScrollInfo( scrollName);
			if( scrollInfo != null)
			{
                if (scrollInfo.uiDraggablePanel != null) 	// ドラッグのパネルが存在しない場合は処理を行わない.
                {
                    // delta goes unchanged to UIDraggablePanel.Scroll; nothing happens without a
                    // drag panel.
                    scrollInfo.uiDraggablePanel.Scroll(delta);
				}
			}
        }

		//*************************************************************
		// 数値表示処理.
		//*************************************************************
		//---------------------------------------------------------------------
		/// <summary>
		/// 値とアライメント指定してスプライトの数を固定するか設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetNumberValue( string numberName, int volume, AlignmentType alignmentType, bool numberDigitFixed)
		{
			// The int overloads widen the value to long and reuse the long paths.
			SetNumberValue( numberName, (long)volume, alignmentType, numberDigitFixed);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 値とアライメント指定. The digit count is not fixed, as every other caller passes.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetNumberValue( string numberName, int volume, AlignmentType alignmentType)
		{
			SetNumberValue( numberName, volume, alignmentType, false);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 値とアライメント指定してスプライトの数を固定するか設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetNumberValue( string numberName, long volume, AlignmentType alignmentType, bool numberDigitFixed)
		{
			NumberInfo numberInfo = GetNumberInfo( numberName);
			if( numberInfo != null)
			{
				// The value is passed through Utility.Clamp with 0 and volumeMax, so with three
				// digit sprites the bounds are 0 and 999. Alignment and the fixed flag are stored
				// before the redraw so UpdateNumberSprite uses them.
				numberInfo.volume = Utility.Clamp( volume, 0, numberInfo.volumeMax);
				numberInfo.alignmentType = alignmentType;
                numberInfo.numberDigitFixed = numberDigitFixed;
				UpdateNumberSprite( numberName, numberInfo);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 値を指定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetNumberVolume( string numberName, int volume)
		{
			SetNumberVolume( numberName, (long)volume);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 値を指定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetNumberVolume( string numberName, long volume)
		{
			NumberInfo numberInfo = GetNumberInfo( numberName);
			if( numberInfo != null)
			{
				// Changes only the value; the alignment and fixed-digit flag set earlier stay in
				// force.
				numberInfo.volume = Utility.Clamp( volume, 0, numberInfo.volumeMax);
				UpdateNumberSprite( numberName, numberInfo);
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// アライメント指定.
		/// </summary>
		//---------------------------------------------------------------------
 		public void SetNumberAlignment( string numberName, AlignmentType alignmentType)
		{
			NumberInfo numberInfo = GetNumberInfo( numberName);
			if( numberInfo != null)
			{
				numberInfo.alignmentType = alignmentType;
				UpdateNumberSprite( numberName, numberInfo);
			}
		}
	    //---------------------------------------------------------------------
		/// <summary>
		/// スプライトの数を固定するか設定.
        /// ※ 桁数 2桁で運用していて、1桁で10と表示したいなら 10 と設定すると1つのスプライトで合わせて表示するというような命令を出せる.
		/// </summary>
        //---------------------------------------------------------------------
        public void SetNumberDigitFixed( string numberName, bool numberDigitFixed)
        {
			NumberInfo numberInfo = GetNumberInfo( numberName);
			if( numberInfo != null)
			{
                numberInfo.numberDigitFixed = numberDigitFixed;
				UpdateNumberSprite( numberName, numberInfo);
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// UIによる表示更新.
		/// HACK:numberName の GameObject を UISpriteInfo で表示更新.
		/// </summary>
		//---------------------------------------------------------------------
		private void UpdateNumberSprite( string numberName)
		{
			// Passing null makes the two-argument form look the record up by name.
			UpdateNumberSprite( numberName, null);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// UIによる表示更新.
		/// HACK:numberInfo が渡ってきた時は、そちらで UISpriteInfo の表示更新.
		/// </summary>
		//---------------------------------------------------------------------
		private void UpdateNumberSprite( string numberName, NumberInfo numberInfo)
		{
			// A record passed in is used directly, and numberName serves only to look one up when
			// none is given. Sprite names are built from the record's own object name.
			if( numberInfo == null)
			{
				numberInfo = GetNumberInfo( numberName);
			}
			if( numberInfo != null)
			{
				string _max = "_m";										// 数値スプライトの末尾.
				// _digit is Utility.GetDigitNumber of the value minus one, or the sprite count
				// minus one when digits are fixed. It only moves the start point for Left and
				// Center alignment.
				int _digit = Utility.GetDigitNumber(numberInfo.volume)-1;	// 値の桁数-1.
				long _volume = numberInfo.volume;								// 値を取得.
				float _addX = numberInfo.rightPoint - numberInfo.leftPoint;
				int _num = numberInfo.uiSpriteInfos.Count - 1;
				float _X = 0.0f;
				string _uiSpriteN = string.Empty;							// 数値のスプライト名を格納する為の変数.
				string _name = "number_";
				string _index = "00_";
				int _cutN = _name.Length;
				int _cutI = _index.Length;
				int _result = 0;

				// 各UISprite間の横幅を計算.
				if( _num != 0)
				{
					// _addX becomes the gap between neighbouring digits: the span from leftPoint
					// to rightPoint divided by the number of gaps. With a single sprite, _num is 0
					// and the division is skipped, and the gap stays 0 because both points come
					// from that one sprite.
					_addX /= _num;
				}
				// 桁数固定の場合は桁数にスプライトの数が指定されます.
				if( numberInfo.numberDigitFixed)
				{
					_digit = numberInfo.uiSpriteInfos.Count - 1;
				}
				switch( numberInfo.alignmentType)
				{
				case AlignmentType.Left:
					// Left places the ones digit _digit gaps right of leftPoint, so the leading
					// digit lands on leftPoint. With leftPoint 0, a gap of 20 and a two-digit
					// value (_digit 1), _X is 20 and the digits sit at 20 and 0.
					_X = numberInfo.leftPoint + _addX * _digit;
					break;
				case AlignmentType.Center:
					// Center starts at the middle of the span and moves right by half a gap per
					// extra digit. With points 0 and 40 and a gap of 20, a one-digit value sits at
					// 20. A two-digit value starts at 20 + 0.5 × 20 = 30, which puts its digits at
					// 30 and 10 around the middle.
					_X = numberInfo.leftPoint + (numberInfo.rightPoint - numberInfo.leftPoint) / 2;
					_X +=  _digit / 2.0f * _addX;
					break;
				case AlignmentType.Right:
					// Right keeps the ones digit at rightPoint whatever the length, so longer
					// values grow leftward.
					_X = numberInfo.rightPoint;
					break;
				};
				// Position num shows a digit when it is the ones place, when digits remain in
				// _volume, or when digits are fixed, and _volume is divided by 10 after every
				// position. For 42 on three sprites: position 0 shows 2, position 1 shows 4, then
				// _volume is 0 and position 2 is hidden. The value 0 shows a single 0, and fixed
				// digits show 042.
				for( int num = 0; num < numberInfo.uiSpriteInfos.Count; num++)
				{
					// スプライト番号作成.
					if( num == 0 || _volume > 0 || numberInfo.numberDigitFixed)
					{
						if( numberInfo.uiSpriteInfos[num].uiSprite.gameObject.activeSelf == false)
						{
							numberInfo.uiSpriteInfos[num].uiSprite.gameObject.SetActive( true);
						}
						// For an object named number_score and digit 2, number_score_2_m loses its
						// first seven characters (the length of number_) to become score_2_m, then
						// everything up to and including the first underscore to become 2_m, and
						// number_ is put back in front to give number_2_m. Only the first segment
						// after the prefix is dropped, so number_a_b gives number_b_2_m.
						_uiSpriteN = numberInfo.numberObject.name + "_" + _volume%10 + _max;
						_uiSpriteN = _uiSpriteN.Remove(0, _cutN);
						_result = _uiSpriteN.IndexOf("_");
						_uiSpriteN = _uiSpriteN.Remove(0, _result + 1);
						_uiSpriteN = _name + _uiSpriteN;

						// UTX変更.
						numberInfo.uiSpriteInfos[num].uiSprite.spriteName = _uiSpriteN;

						// 座標置き換え.
						Vector3 point = numberInfo.uiSpriteInfos[num].gameObject.transform.localPosition;
						// Only x is replaced; y and z keep each sprite's current values. Hidden
						// sprites keep their last position.
						numberInfo.uiSpriteInfos[num].gameObject.transform.localPosition = new Vector3( _X - _addX * num, point.y, point.z); 
					}
					// 指定.
					else
					{
						if( numberInfo.uiSpriteInfos[num].uiSprite.gameObject.activeSelf)
						{
							numberInfo.uiSpriteInfos[num].uiSprite.gameObject.SetActive( false);
						}
					}
					_volume /= 10;
				}
			}
		}
		//*************************************************************
		// テキスト表示処理.
		//*************************************************************
		//---------------------------------------------------------------------
		/// <summary>
		/// テキストの設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetText( string prefabName, string textName, int lineNo)
        {
			string text = string.Empty;
			// The line is fetched only when pdb.ExistsText reports textName. Otherwise the empty
			// string is written, which clears the label rather than keeping its old text.
			if( pdb.ExistsText( textName))
			{
				text = pdb.GetTextInfo( textName).textLines[lineNo];
			}
			SetText( prefabName, text);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// テキストの設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetText( string prefabName, string text)
		{
			SetText( prefabName, text, null);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// テキストの設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetText( string prefabName, string text, string parentName)
		{
			TextInfo textInfo = GetTextInfo( prefabName, parentName);
			if( textInfo != null)
			{
				// Each ▽ in the text becomes a line break, so "A▽B" shows as two lines. Unknown
				// names are ignored. Among same-named labels, the first registered one is set
				// unless parentName narrows the choice.
				string text2 = Utility.ReplaceString( text, '▽', "\n");
				if( textInfo.uiLabel != null)
				{
					textInfo.uiLabel.text = text2;
				}
				else if( textInfo.sysFontText != null)
				{
					// 【暫定】現状表示されないのでとりあえずこうする.
				}
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// テキストの色を設定.
		/// ※ システムフォントには指定できない.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetTextColor( string prefabName, Color color)
		{
			SetTextColor( prefabName, color, null);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// テキストの色を設定.
		/// ※ システムフォントには指定できない.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetTextColor( string prefabName, Color color, string parentName)
		{
			TextInfo textInfo = GetTextInfo( prefabName, parentName);
			if( textInfo != null)
			{
				// Writes UILabel.color directly. The same label also answers SetColor and
				// MoveColor through its ObjectInfo when its object has no UISprite.
				if( textInfo.uiLabel != null)
				{
					textInfo.uiLabel.color = color;
				}
				else if( textInfo.sysFontText != null)
				{
					// 【暫定】システムフォントには今の所設定できないので処理を行わない.
				}
			}
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// 世界の座標を取得.
        /// </summary>
        //---------------------------------------------------------------------
        public Vector3 GetGlobalPosition( string prefabName)
        {
			// Returns the world position with no offset removed, unlike GetPosition. An unknown
			// name gives Vector3.zero, which looks like a real origin.
			ObjectInfo objectInfo = GetObjectInfo(prefabName);
            if( objectInfo != null)
            {
                return objectInfo.gameObject.transform.position;
            }
            return Vector3.zero;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// 世界の座標を設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetPrefabPosition( string prefabName, float x, float y, float z)
        {
            SetPrefabPosition( prefabName, new Vector3( x, y, z));
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 世界の座標を設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetPrefabPosition( string prefabName, Vector3 position)
        {
            // Writes the world position directly and bypasses offsetPosition, so a following
            // GetPosition returns the new local position minus the offset.
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            if( objectInfo != null)
            {
                objectInfo.gameObject.transform.position = position;
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの座標を(Tween用の座標を加味して)取得.
        /// </summary>
        //---------------------------------------------------------------------
        public Vector3 GetPosition( string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            if( objectInfo != null)
            {
                // Subtracting the offset makes this the inverse of SetPosition. With offset (0,
                // 10, 0), SetPosition to (5, 0, 0) places the object at local (5, 10, 0), and
                // GetPosition reads back (5, 0, 0).
                return objectInfo.gameObject.transform.localPosition - objectInfo.offsetPosition;
            }
            return Vector3.zero;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標を(Tween用の座標を加味して)取得.
		/// </summary>
		//---------------------------------------------------------------------
        public Vector3 GetPosition( string prefabName, string parentName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
            if( objectInfo != null)
            {
                return objectInfo.gameObject.transform.localPosition - objectInfo.offsetPosition;
            }
            return Vector3.zero;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを取得.
		/// </summary>
		//---------------------------------------------------------------------
        public Vector3 GetPositionOffset( string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            if( objectInfo != null)
            {
                return objectInfo.offsetPosition;
            }
            return Vector3.zero;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを取得.
		/// </summary>
		//---------------------------------------------------------------------
        public Vector3 GetPositionOffset( string prefabName, string parentName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
            if( objectInfo != null)
            {
                return objectInfo.offsetPosition;
            }
            return Vector3.zero;
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標を設定.
		/// 値には Tween 用の値を加算して設定されます.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetPosition( string prefabName, float x, float y, float z, string parentName = null)
        {
            SetPosition( prefabName, new Vector3( x, y, z), parentName);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標を設定.
		/// 値には Tween 用の値を加算して設定されます.
		/// </summary>
        //---------------------------------------------------------------------
        public void SetPosition(ObjectInfo objectInfo, float x, float y, float z)
        {
			SetPosition( objectInfo, new Vector3( x, y, z));
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標を設定.
		/// 値には Tween 用の値を加算して設定されます.
		/// </summary>
        //---------------------------------------------------------------------
        public void SetPosition( string prefabName, Vector3 position, string parentName = null)
        {
			// An unknown name gives a null record, which the ObjectInfo overload ignores.
			ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
            SetPosition( objectInfo, position);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標を設定.
		/// 値には Tween 用の値を加算して設定されます.
		/// </summary>
        //---------------------------------------------------------------------
        public void SetPosition(ObjectInfo objectInfo, Vector3 position)
        {
            if (objectInfo != null)
            {
                // offsetPosition is added on every write, including the position hooks at the end
                // of the class, so an offset set once stays applied through later moves.
                objectInfo.gameObject.transform.localPosition = position + objectInfo.offsetPosition;
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetPositionOffset( string prefabName, float x, float y, float z, string parentName = null)
        {
             SetPositionOffset( prefabName, new Vector3( x, y, z), parentName);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを設定 (x and y; z is 0).
		/// </summary>
		//---------------------------------------------------------------------
		public void SetPositionOffset( string prefabName, float x, float y)
        {
             SetPositionOffset( prefabName, x, y, 0.0f);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを設定.
		/// </summary>
		//---------------------------------------------------------------------
        public void SetPositionOffset(ObjectInfo objectInfo, float x, float y, float z)
        {
			SetPositionOffset( objectInfo, new Vector3( x, y, z));
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを設定.
		/// </summary>
        //---------------------------------------------------------------------
        public void SetPositionOffset( string prefabName, Vector3 position, string parentName = null)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
            SetPositionOffset( objectInfo, position);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの座標のオフセットを設定.
		/// </summary>
        //---------------------------------------------------------------------
        public void SetPositionOffset( ObjectInfo objectInfo, Vector3 position)
        {
            if (objectInfo != null)
            {
                objectInfo.offsetPosition = position;
                // Places the object at the position recorded at registration plus the new offset,
                // not at its current position plus the offset. An object registered at (100, 0, 0)
                // and since moved by SetPosition to (0, 0, 0) lands at (100, 5, 0) after an offset
                // of (0, 5, 0).
                objectInfo.gameObject.transform.localPosition = objectInfo.position + objectInfo.offsetPosition;
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの座標に移動を設定.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MovePosition(ObjectInfo objectInfo, float x, float y, float z, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            if (objectInfo != null)
            {
				// Visibility is checked through activeInHierarchy, so an object hidden itself or
				// by any parent is neither tweened nor set at once, even with time 0.
				if( IsVisible( objectInfo, true) == false)
				{
					return;	// 親が非表示の場合はトゥイーン処理を行いません.
				}
                // A time of 0 or less writes the target at once through SetPosition, offset
                // included. Otherwise time and delay are frame counts divided by
                // Application.targetFrameRate: 30 frames at a target of 60 become 0.5 seconds.
                if (time <= 0)
                {
                    // 移動時間が 0 の場合は即時反映.
                    SetPosition(objectInfo, x, y, z);
                }
                else
                {
                    // 移動時間をフレーム数から秒に変換.
                    float _time = (float)time / Application.targetFrameRate;
                    // 遅延時間をフレーム数から秒に変換.
                    float _delay = (float)delay / Application.targetFrameRate;

                    // Tweenリスナーに処理を登録.
					Hashtable hash = new Hashtable();
					// x, y and z are the target local position as given, and islocal makes iTween
					// tween localPosition.
					hash.Add( "x", x);
					hash.Add( "y", y);
					hash.Add( "z", z);
					hash.Add( "time", _time);
					hash.Add( "islocal", true);
                    hash.Add( "easetype", (iTween.EaseType)moveMode);		// ただキャストすると整合性が怖い.
                    hash.Add( "looptype", (iTween.LoopType)loopType);		// ただキャストすると整合性が怖い.
                    hash.Add( "delay", _delay);

					// onstart, onupdate and oncomplete name the methods iTween sends to the
					// tweened object itself, where the UITweenListener added by AddObjectList
					// sits. The position, rotation and scale tweens share these method names and
					// differ only in the MoveEventType parameter.
					hash.Add( "onstart", "OnTweenEventStart");
					hash.Add( "onstartparams", MoveEventType.Position);

                    hash.Add( "onupdate", "OnTweenEventUpdate");
					hash.Add( "onupdateparams", MoveEventType.Position);

                    hash.Add( "oncomplete", "OnTweenEventComplete");
					hash.Add( "oncompleteparams", MoveEventType.Position);

					iTween.MoveTo( objectInfo.gameObject, hash);
					UITweenListener listener = objectInfo.tweenListener as UITweenListener;
					// IsPositionMoving reads the listener's IsFinishedTweenPosition, so the
					// listener is told here that a position tween began.
					listener.StartTweenPosition();
				}
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの座標に移動を設定.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MovePosition(string prefabName, float x, float y, float z, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            MovePosition( objectInfo, x, y, z, time, moveMode, loopType, delay);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの座標に移動を設定.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MovePosition(string prefabName, Vector3 position, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            MovePosition( prefabName, position.x, position.y, position.z, time, moveMode, loopType, delay);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 移動中かどうか.
        /// </summary>
        //---------------------------------------------------------------------
        public bool IsPositionMoving(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo(prefabName);
            if (objectInfo != null)
            {
                // An unknown name reports false, the same as a finished tween.
                return !objectInfo.tweenListener.IsFinishedTweenPosition();
            }
            return false;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 座標移動を中止.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void CancelMovePosition(ObjectInfo objectInfo)
        {
            if (objectInfo != null)
            {
                // iTween.Stop with "move" stops only move tweens on this object and leaves rotate,
                // scale and value tweens running. The listener is then told the position tween was
                // cancelled.
                iTween.Stop(objectInfo.gameObject, "move");
                objectInfo.tweenListener.CancelTweenPosition();
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 座標移動を中止.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void CancelMovePosition(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            CancelMovePosition( objectInfo);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetRotation(string prefabName, float x, float y, float z)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			SetRotation( objectInfo, x, y, z);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetRotation(ObjectInfo objectInfo, float x, float y, float z)
        {
			if( objectInfo != null)
			{
            	SetRotation(objectInfo, new Vector3( x, y, z));
			}
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetRotation(string prefabName, Vector3 rotation)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			SetRotation( objectInfo, rotation);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetRotation(ObjectInfo objectInfo, Vector3 rotation)
        {
			if( objectInfo != null)
			{
				// Angles are Euler degrees applied as localRotation. GetRotation reads
				// localEulerAngles, which Unity normalizes, so a z of -90 reads back as 270.
				objectInfo.gameObject.transform.localRotation = Quaternion.Euler(rotation);
			}
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転の取得.
        /// </summary>
        //---------------------------------------------------------------------
        public Vector3 GetRotation(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo(prefabName);
			if( objectInfo != null)
			{
            	return objectInfo.gameObject.transform.localEulerAngles;
			}
            return Vector3.zero;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転再生.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveRotation(ObjectInfo objectInfo, float x, float y, float z, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            if (objectInfo != null)
            {
				if( IsVisible( objectInfo, true) == false)
				{
					return;	// 親が非表示の場合はトゥイーン処理を行いません.
				}
                // Uses the same visibility rule and frame-to-second conversion as MovePosition.
                // The immediate path writes localRotation with no offset involved.
                if (time <= 0)
                {
                    // 移動時間が 0 の場合は即時反映.
                    SetRotation(objectInfo, x, y, z);
                }
                else
                {
                    // 移動時間をフレーム数から秒に変換.
                    float _time = (float)time / Application.targetFrameRate;
                    // 遅延時間をフレーム数から秒に変換.
                    float _delay = (float)delay / Application.targetFrameRate;

                    // Tweenリスナーに処理を登録.
					Hashtable hash = new Hashtable();
					hash.Add( "x", x);
					hash.Add( "y", y);
					hash.Add( "z", z);
					hash.Add( "time", _time);
                    hash.Add( "easetype", ((iTween.EaseType)moveMode));
                    hash.Add( "looptype", ((iTween.LoopType)loopType));
                    hash.Add( "delay", _delay);
					hash.Add( "islocal", true);

					hash.Add( "onstart", "OnTweenEventStart");
					hash.Add( "onstartparams", MoveEventType.Rotation);

                    hash.Add( "onupdate", "OnTweenEventUpdate");
					hash.Add( "onupdateparams", MoveEventType.Rotation);

                    hash.Add( "oncomplete", "OnTweenEventComplete");
					hash.Add( "oncompleteparams", MoveEventType.Rotation);

					// RotateTo with islocal tweens toward the given Euler angles in local space.
					// The rotation hooks at the end of the class are empty by default, unlike the
					// position ones.
					iTween.RotateTo( objectInfo.gameObject, hash);
					UITweenListener listener = objectInfo.tweenListener as UITweenListener;
					listener.StartTweenRotation();

				}
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転再生.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveRotation(string prefabName, float x, float y, float z, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
			MoveRotation( objectInfo, x, y, z, time, moveMode, loopType, delay);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの回転再生.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveRotation(string prefabName, Vector3 rotation, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            MoveRotation( prefabName, rotation.x, rotation.y, rotation.z, time, moveMode, loopType, delay);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 回転移動中かどうか.
        /// </summary>
        //---------------------------------------------------------------------
        public bool IsRotationMoving(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo(prefabName);
            if (objectInfo != null)
            {
                return !objectInfo.tweenListener.IsFinishedTweenRotation();
            }
            return false;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 回転移動を中止.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void CancelMoveRotation(ObjectInfo objectInfo)
        {
            if (objectInfo != null)
            {
                // "rotate" limits the stop to rotation tweens on this object.
                iTween.Stop(objectInfo.gameObject, "rotate");
                objectInfo.tweenListener.CancelTweenRotation();
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 回転移動を中止.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void CancelMoveRotation(string prefabName)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			if( objectInfo != null)
			{
            	CancelMoveRotation( objectInfo);
			}
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの拡大率の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void SetScale(float x, float y, float z)
        {
			// With no name, this scales this component's own transform, which is the parent of the
			// menu root, so the whole menu scales. The named overloads scale a single part.
			transform.localScale = new Vector3( x, y, z);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの拡大率の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetScale(string prefabName, float x, float y, float z)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
            SetScale( objectInfo, new Vector3( x, y, z));
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの拡大率の設定 (x and y; z is 1).
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetScale(string prefabName, float x, float y)
        {
            SetScale( prefabName, x, y, 1.0f);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの拡大率の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetScale(ObjectInfo objectInfo, float x, float y, float z)
        {
            SetScale(objectInfo, new Vector3( x, y, z));
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの拡大率の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetScale(string prefabName, Vector3 scale)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
            SetScale( objectInfo, scale);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの拡大率の設定.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual void SetScale(ObjectInfo objectInfo, Vector3 scale)
        {
            if (objectInfo != null)
            {
                objectInfo.gameObject.transform.localScale = scale;
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// ローカルの拡大率の取得.
		/// </summary>
		//---------------------------------------------------------------------
        public Vector3 GetScale(string prefabName)
		{
            ObjectInfo objectInfo = GetObjectInfo(prefabName);
            if (objectInfo != null)
            {
                // An unknown name gives Vector3.zero rather than a unit scale.
                return objectInfo.gameObject.transform.localScale;
            }
			return Vector3.zero;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの拡大率再生.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveScale(ObjectInfo objectInfo, float x, float y, float z, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
			if( objectInfo != null)
			{
				if( IsVisible( objectInfo, true) == false)
				{
					return;	// 親が非表示の場合はトゥイーン処理を行いません.
				}
				// A time of 0 or less sets the scale at once. Otherwise the same frame-based
				// timing as MovePosition applies, with iTween.ScaleTo and Scale callbacks.
				if( time <= 0)
				{
					SetScale( objectInfo, x, y, z);
				}
				else
				{
					// 移動時間をフレーム数から秒に変換.
					float _time = (float)time / Application.targetFrameRate;
					// 遅延時間をフレーム数から秒に変換.
					float _delay = (float)delay / Application.targetFrameRate;

					// Tweenリスナーに処理を登録.
					Hashtable hash = new Hashtable();
					hash.Add( "x", x);
					hash.Add( "y", y);
					hash.Add( "z", z);
					hash.Add( "time", _time);
                    hash.Add( "easetype", ((iTween.EaseType)moveMode));
                    hash.Add( "looptype", ((iTween.LoopType)loopType));
					hash.Add( "delay", _delay);
					hash.Add( "islocal", true);

					hash.Add( "onstart", "OnTweenEventStart");
					hash.Add( "onstartparams", MoveEventType.Scale);

					hash.Add( "onupdate", "OnTweenEventUpdate");
					hash.Add( "onupdateparams", MoveEventType.Scale);

					hash.Add( "oncomplete", "OnTweenEventComplete");
					hash.Add( "oncompleteparams", MoveEventType.Scale);

					iTween.ScaleTo( objectInfo.gameObject, hash);
					UITweenListener listener = objectInfo.tweenListener as UITweenListener;
					listener.StartTweenScale();
				}
			}
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの拡大率再生.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveScale(string prefabName, float x, float y, float z, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			MoveScale( objectInfo, x, y, z, time, moveMode, loopType, delay);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// ローカルの拡大率再生.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveScale(string prefabName, Vector3 scale, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            MoveScale( prefabName, scale.x, scale.y, scale.z, time, moveMode, loopType, delay);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 拡大率移動中かどうか.
        /// </summary>
        //---------------------------------------------------------------------
        public bool IsScaleMoving(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo(prefabName);
            if (objectInfo != null)
            {
                return !objectInfo.tweenListener.IsFinishedTweenScale();
            }
            return false;
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 拡大率移動を中止.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void CancelMoveScale(ObjectInfo objectInfo)
        {
            if (objectInfo != null)
            {
                iTween.Stop(objectInfo.gameObject, "scale");
                objectInfo.tweenListener.CancelTweenScale();
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 拡大率移動を中止.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void CancelMoveScale(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            CancelMoveScale( objectInfo);
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 色の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public override void SetColor( Color color)
		{
			// Applies to every registered record in order, root included. Records whose object has
			// neither a UISprite nor a UILabel are passed over by SetColor(ObjectInfo).
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				SetColor( objectInfo, color);
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色の取得.
		/// </summary>
		//---------------------------------------------------------------------
        public override Color GetColor()
        {
			// Reports the color of the first registered object that has a UISprite or UILabel as
			// the color of the whole menu, or white when there is none.
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				if( objectInfo != null)
				{
					UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
					UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
					if( uiSprite != null || uiLabel != null)
					{
						return GetColor( objectInfo);
					}
				}
			}
            return Color.white;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色再生.
		/// </summary>
		//---------------------------------------------------------------------
		public override void MoveColor( Color color, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
			// Starts a separate tween per record with the same arguments. Each tween starts from
			// that object's own current color, so parts with different colors converge on one
			// target.
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				MoveColor( objectInfo, color, time, moveMode, loopType, delay);
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動中かどうか.
		/// </summary>
		//---------------------------------------------------------------------
		public override bool IsColorMoving()
        {
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				// Returns true while any record's listener reports an unfinished color tween.
				if( objectInfo.tweenListener.IsFinishedTweenColor() == false)
				{
					return true;
				}
			}
            return false;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動を中止.
		/// </summary>
		//---------------------------------------------------------------------
		public override void CancelMoveColor()
        {
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				// Color and alpha tweens are both iTween value tweens, so stopping by "value"
				// halts either kind on each object. Only the listener's color state is cancelled
				// here.
				iTween.Stop( objectInfo.gameObject, "value");
				objectInfo.tweenListener.CancelTweenColor();
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色の設定.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual void SetColor(ObjectInfo objectInfo, Color color)
        {
			if( objectInfo != null)
			{
				// A UISprite takes precedence: on an object carrying both a UISprite and a
				// UILabel, only the sprite is recolored. GetColor, SetAlpha and GetAlpha use the
				// same precedence.
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
                UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
                if (uiSprite != null)
                {
                    uiSprite.color = color;
                }
                else if (uiLabel != null)
                {
                    uiLabel.color = color;
                }
            }
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// 色の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public virtual void SetColor(string prefabName, Color color)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
            SetColor( objectInfo, color);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetColor( string prefabName, Color color, string parentName)
		{
            ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
            SetColor( objectInfo, color);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 色の取得.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual Color GetColor( ObjectInfo objectInfo)
        {
			if( objectInfo != null)
			{
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
				UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
                if (uiSprite != null)
                {
                    return uiSprite.color;
                }
                else if (uiLabel != null)
                {
                    return uiLabel.color;
                }
			}
            return Color.white;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色の取得.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual Color GetColor(string prefabName)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			return GetColor( objectInfo);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動を設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void MoveColor( ObjectInfo objectInfo, Color color, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
		{
			if( objectInfo != null)
			{
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
				UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
                // Objects without a UISprite or UILabel are skipped before the visibility test, so
                // the all-objects form passes over plain containers.
                if( uiSprite == null && uiLabel == null)
                {
                    return;
                }
				if( IsVisible( objectInfo, true) == false)
				{
					return;	// 親が非表示の場合はトゥイーン処理を行いません.
				}
				if( time <= 0)
				{
					SetColor( objectInfo, color);
				}
				else
				{
					// 移動時間をフレーム数から秒に変換.
					float _time = (float)time / Application.targetFrameRate;
					// 遅延時間をフレーム数から秒に変換.
					float _delay = (float)delay / Application.targetFrameRate;

					// Tweenリスナーに処理を登録.
					Hashtable hash = new Hashtable();
					// The start color is read now through GetColor, so a tween started partway
					// through another begins from the current color. ValueTo interpolates between
					// the two colors and calls OnTweenColorEventUpdate on onupdatetarget, the
					// object itself, at each step. The start and complete messages still carry
					// MoveEventType.Color.
					hash.Add( "from", GetColor( objectInfo));
					hash.Add( "to", color);
					hash.Add( "time", _time);
                    hash.Add( "easetype", ((iTween.EaseType)moveMode));
                    hash.Add( "looptype", ((iTween.LoopType)loopType));
					hash.Add( "delay", _delay);

					hash.Add( "onstart", "OnTweenEventStart");
					hash.Add( "onstartparams", MoveEventType.Color);

					hash.Add( "onupdate", "OnTweenColorEventUpdate");
					hash.Add( "onupdatetarget", objectInfo.gameObject);

					hash.Add( "oncomplete", "OnTweenEventComplete");
					hash.Add( "oncompleteparams", MoveEventType.Color);

					iTween.ValueTo( objectInfo.gameObject, hash);
				}
			}
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動を設定.
		/// </summary>
        //---------------------------------------------------------------------
        public virtual void MoveColor(string prefabName, Color color, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
            ObjectInfo objectInfo = GetObjectInfo(prefabName);
            MoveColor(objectInfo, color, time, moveMode, loopType, delay);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動中かどうか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsColorMoving( string prefabName)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			if( objectInfo != null)
			{
				return objectInfo.tweenListener.IsFinishedTweenColor() == false;
			}
            return false;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動を中止.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual void CancelMoveColor(ObjectInfo objectInfo)
        {
            if (objectInfo != null)
            {
                iTween.Stop(objectInfo.gameObject, "value");
                objectInfo.tweenListener.CancelTweenColor();
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 色移動を中止.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual void CancelMoveColor(string prefabName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName);
            if (objectInfo != null)
            {
                CancelMoveColor( objectInfo);
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の設定.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public override void SetAlpha( float alpha)
        {
			// alpha is on the 0 to 255 scale and goes to every registered record; objects without
			// a UISprite or UILabel are unaffected.
			foreach( ObjectInfo objectInfo in f_objectList )
			{
                SetAlpha( objectInfo, alpha);
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の取得.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual float GetAlpha()
        {
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				if( objectInfo != null)
				{
					UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
					UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
					if( uiSprite != null || uiLabel != null)
					{
						return GetAlpha( objectInfo);
					}
				}
			}
            // Returns 255, the top of the scale, when no registered object has a UISprite or
            // UILabel.
            return 255;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の比率移動.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public override void MoveAlpha( float alpha, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
			foreach( ObjectInfo objectInfo in f_objectList )
			{
                MoveAlpha( objectInfo, alpha, time, moveMode, loopType, delay);
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 比率移動中かどうか.
		/// </summary>
		//---------------------------------------------------------------------
		public override bool IsAlphaMoving()
        {
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				if( objectInfo.tweenListener.IsFinishedTweenAlpha() == false)
				{
					return true;
				}
			}
            return false;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 比率移動を中止.
		/// </summary>
		//---------------------------------------------------------------------
		public override void CancelMoveAlpha()
        {
			foreach( ObjectInfo objectInfo in f_objectList )
			{
				iTween.Stop( objectInfo.gameObject, "value");
				objectInfo.tweenListener.CancelTweenAlpha();
			}
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の設定.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetAlpha( ObjectInfo objectInfo, float alpha)
        {
            if (objectInfo != null)
            {
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
                UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
                if (uiSprite != null)
                {
    				// The factor converts the 0 to 255 value to the widget's alpha, and GetAlpha
    				// divides by the same factor, so the two conversions mirror each other.
    				uiSprite.alpha = (alpha * 0.00392156862745f); // UIのalphaの設定.
                }
                else if (uiLabel != null)
                {
    				uiLabel.alpha = (alpha * 0.00392156862745f);
                }
            }
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の設定.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void SetAlpha( string prefabName, float alpha)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
            SetAlpha( objectInfo, alpha);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の取得.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual float GetAlpha( ObjectInfo objectInfo)
        {
			if( objectInfo != null)
			{
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
				UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
                if (uiSprite != null)
                {
                    return uiSprite.alpha / 0.00392156862745f;
                }
                else if (uiLabel != null)
                {
                    return uiLabel.alpha / 0.00392156862745f;
                }
			}
            return 255.0f;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の取得.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual float GetAlpha(string prefabName)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			return GetAlpha( objectInfo);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の設定.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void MoveAlpha( ObjectInfo objectInfo, float alpha, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
		{
            if (objectInfo != null)
            {
				UISprite uiSprite = objectInfo.gameObject.GetComponent<UISprite>();
                UILabel uiLabel = objectInfo.gameObject.GetComponent<UILabel>();
                if( uiSprite == null && uiLabel == null)
                {
                    return;
                }
				if( IsVisible( objectInfo, true) == false)
				{
					return;	// 親が非表示の場合はトゥイーン処理を行いません.
				}
				if( time <= 0)
				{
					SetAlpha( objectInfo, alpha);
				}
				else
				{
					// 移動時間をフレーム数から秒に変換.
					float _time = (float)time / Application.targetFrameRate;
					// 遅延時間をフレーム数から秒に変換.
					float _delay = (float)delay / Application.targetFrameRate;

					// Tweenリスナーに処理を登録.
					Hashtable hash = new Hashtable();
					// Both ends of the value tween are on the 0 to 255 scale, with the start read
					// now through GetAlpha. Each step's value goes to OnTweenAlphaEventUpdate on
					// the object itself.
					hash.Add( "from", GetAlpha( objectInfo));
					hash.Add( "to", alpha);
					hash.Add( "time", _time);
                    hash.Add( "easetype", ((iTween.EaseType)moveMode));
                    hash.Add( "looptype", ((iTween.LoopType)loopType));
					hash.Add( "delay", _delay);

					hash.Add( "onstart", "OnTweenEventStart");
					hash.Add( "onstartparams", MoveEventType.Alpha);

					hash.Add( "onupdate", "OnTweenAlphaEventUpdate");
					hash.Add( "onupdatetarget", objectInfo.gameObject);

					hash.Add( "oncomplete", "OnTweenEventComplete");
					hash.Add( "oncompleteparams", MoveEventType.Alpha);

					iTween.ValueTo( objectInfo.gameObject, hash);
				}
			}
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 透明度の設定.
		/// HACK:ここでは 0 ~ 255 で扱います.
		/// </summary>
		//---------------------------------------------------------------------
		public virtual void MoveAlpha( string prefabName, float alpha, int time = 0, MoveMode moveMode = MoveMode.Linear, MoveLoopType loopType = MoveLoopType.None, int delay = 0)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
            MoveAlpha( objectInfo, alpha, time, moveMode, loopType, delay);
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 比率移動中かどうか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsAlphaMoving( string prefabName)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			if( objectInfo != null)
			{
				return objectInfo.tweenListener.IsFinishedTweenAlpha() == false;
			}
            return false;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 比率移動を中止.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual void CancelMoveAlpha(ObjectInfo objectInfo)
        {
            if (objectInfo != null)
            {
                // Stopping "value" tweens also ends a running color tween on the same object,
                // since both use iTween.ValueTo. Only the listener's alpha state is cancelled
                // here.
                iTween.Stop(objectInfo.gameObject, "value");
                objectInfo.tweenListener.CancelTweenAlpha();
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 比率移動を中止.
		/// </summary>
		//---------------------------------------------------------------------
        public virtual void CancelMoveAlpha( string prefabName)
        {
			ObjectInfo objectInfo = GetObjectInfo( prefabName);
			if( objectInfo != null)
			{
				CancelMoveAlpha( objectInfo);
			}
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// 表示の設定.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetVisible(bool visible)
        {
            // Hiding first stops all five tween kinds on every registered object and cancels them
            // in each listener, then deactivates the root. Showing only reactivates the root and
            // restarts nothing. With no menu loaded, nothing happens.
            if (f_sprite != null)
            {
				if( visible == false)
				{
		            foreach( ObjectInfo objectInfo in f_objectList )
					{
						CancelMovePosition( objectInfo);
						CancelMoveRotation( objectInfo);
						CancelMoveScale( objectInfo);
						CancelMoveColor( objectInfo);
						CancelMoveAlpha( objectInfo);
					}
				}

                //ゲームオブジェクトの表示.
                f_sprite.SetActive( visible);
            }
        }

		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( bool checkAllParents)
		{
			if( f_sprite != null)
			{
				if( checkAllParents)
				{
					// With checkAllParents true, activeInHierarchy is used, so a hidden ancestor
					// of this object also counts as hidden. With false, the root's own activeSelf
					// flag is used. No menu gives false.
					return f_sprite.activeInHierarchy;
				}
				else
				{
                    return f_sprite.activeSelf;
				}
			}
			return false;
		}
        //---------------------------------------------------------------------
        /// <summary>
        /// パーツのゲームオブジェクトの表示.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetVisible( string prefabName, bool visible)
        {
            SetVisible( prefabName, visible, null);
        }
        //---------------------------------------------------------------------
        /// <summary>
        /// パーツのゲームオブジェクトの表示.
        /// </summary>
        //---------------------------------------------------------------------
        public void SetVisible( string prefabName, bool visible, string parentName)
        {
            ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
			if( objectInfo != null)
            {
				// Hiding a part cancels only that object's own tweens, not those of its
				// descendants, before it is deactivated.
				if( visible == false)
				{
					CancelMovePosition( objectInfo);
					CancelMoveRotation( objectInfo);
					CancelMoveScale( objectInfo);
					CancelMoveColor( objectInfo);
					CancelMoveAlpha( objectInfo);
                }
				//ゲームオブジェクトの表示.
	            objectInfo.gameObject.SetActive( visible);
	    	}
    	}
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( ObjectInfo objectInfo, bool checkAllParents)
        {
			if( objectInfo != null)
			{
				if( checkAllParents)
				{
					return objectInfo.gameObject.activeInHierarchy;
				}
				else
				{
                    return objectInfo.gameObject.activeSelf;
				}
			}
			return false;
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( string prefabName, bool checkAllParents)
		{
			return IsVisible( prefabName, checkAllParents, null);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( string prefabName, bool checkAllParents, string parentName)
		{
            ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
			return IsVisible( objectInfo, checkAllParents);
    	}
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( ObjectInfo objectInfo)
        {
			// The forms without checkAllParents check activeSelf only, so a part whose parent is
			// hidden still reports true here, while the Move… methods check activeInHierarchy.
			return IsVisible( objectInfo, false);
        }
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( string prefabName)
		{
			return IsVisible( prefabName, false);
		}
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示しているか.
		/// </summary>
		//---------------------------------------------------------------------
		public bool IsVisible( string prefabName, string parentName)
		{
            ObjectInfo objectInfo = GetObjectInfo( prefabName, parentName);
			return IsVisible( objectInfo, false);
    	}
		//---------------------------------------------------------------------
		/// <summary>
		/// 表示優先度の設定.
		/// </summary>
		//---------------------------------------------------------------------
		public void SetDepth( int depth, string partsName = "")
        {
            // An empty partsName does nothing. Otherwise depth goes to the part's UIWidget, and a
            // part without one is ignored.
            if( string.IsNullOrEmpty(partsName))
            {
				if( f_sprite != null)
				{
                    //UIPanelで管理してるようだ
                }
            }
            else
            {
                ObjectInfo objectInfo = GetObjectInfo( partsName);
                if( objectInfo != null)
                {
                    UIWidget widget = objectInfo.gameObject.GetComponent<UIWidget>();
                    if (widget != null)
                    {
                        widget.depth = depth;
                    }
                }
            }
        }

        //---------------------------------------------------------------------
        public virtual void OnPositionMoveStarted(ObjectInfo objectInfo, Vector3 position)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnPositionMoveUpdated(ObjectInfo objectInfo, Vector3 position)
        {
            // The position hooks write the reported position through SetPosition, so
            // offsetPosition is added on top. An override that skips the base call leaves the
            // object where it is.
            SetPosition(objectInfo, position);
        }
        //---------------------------------------------------------------------
        public virtual void OnPositionMoveCompleted(ObjectInfo objectInfo, Vector3 position)
        {
            // The complete hook writes the final position the same way, so the object ends at that
            // position plus its offset.
            SetPosition(objectInfo, position);
        }
        //---------------------------------------------------------------------
        public virtual void OnRotationMoveStarted(ObjectInfo objectInfo, Vector3 rotation)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnRotationMoveUpdated(ObjectInfo objectInfo, Vector3 rotation)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnRotationMoveCompleted(ObjectInfo objectInfo, Vector3 rotation)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnScaleMoveStarted(ObjectInfo objectInfo, Vector3 scale)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnScaleMoveUpdated(ObjectInfo objectInfo, Vector3 scale)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnScaleMoveCompleted(ObjectInfo objectInfo, Vector3 scale)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnColorMoveStarted(ObjectInfo objectInfo, Color color)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnColorMoveUpdated(ObjectInfo objectInfo, Color color)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnColorMoveCompleted(ObjectInfo objectInfo, Color color)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnAlphaMoveStarted(ObjectInfo objectInfo, float alpha)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnAlphaMoveUpdated(ObjectInfo objectInfo, float alpha)
        {
        }
        //---------------------------------------------------------------------
        public virtual void OnAlphaMoveCompleted(ObjectInfo objectInfo, float alpha)
        {
        }
    }
}
