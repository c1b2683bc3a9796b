using UnityEngine;

namespace Evlelia
{
	/// <summary>ゲームスクリーン【Game screen】</summary>
	public class GameScreen : Task
	{
		/// <summary>解像度のモード【Resolution mode】</summary>
		public enum ResolutionMode
		{
			/// <summary>
			/// Mode640x960 is mapped to a 640x1136 base in ResolutionToPixel, while
			/// ResolutionToString reports it as "640x960".
			/// </summary>
			Mode640x960 = 0, // モード640x960フル【Mode 640x960 full】
			Mode320x480 = 1, // モード320x480リサイズ【Mode 320x480 resize】
		}

		/// <summary>ビューポートのサイズ【Viewport size】</summary>
		private static Vector2 f_viewportSize = new Vector2(); // ビューポートのサイズ【Viewport size】

		private float f_width; // 幅【width】
		private float f_height; // 高さ【height】
		private float f_originWidth; // オリジナルファ幅【origin width】
		private float f_originHeight; // オリジナルファ高さ【origin height】
		private float f_screenScale = 1.0f; // スクリーンのスケール【Screen of scale】
		private float f_positionScale = 1.0f; // 位置のスケール【Position of scale】
		private ResolutionMode f_resolution; // 解像度【Resolution】
		/// <summary>
		/// Four cover sprites, one per screen side, are created hidden in Adjust, presumably to
		/// mask the letterbox areas.
		/// </summary>
		private Sprite[] f_sprites = new Sprite[4]; // カバースプライト【Cover sprite】

		/// <summary>オウエイクメソッド（あって初回のイベント）【OnAwake method】</summary>
		public override void OnAwake()
		{
			base.OnAwake();
		}

		/// <summary>調整【Adjust】</summary>
		public void Adjust(GameCamera mainCamera)
		{
			Adjust(mainCamera, ResolutionMode.Mode640x960);
		}

		/// <summary>調整【Adjust】</summary>
		public void Adjust(GameCamera mainCamera, ResolutionMode resolution)
		{
			Adjust(mainCamera, resolution, Utility.ToColor(0, 0, 0));
		}

		/// <summary>調整【Adjust】</summary>
		public void Adjust(GameCamera mainCamera, ResolutionMode resolution, Color color)
		{
			f_resolution = resolution;

			Camera camera = mainCamera.GetCamera();

			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			
			Vector2 v = ResolutionToPixel();
			float safeWidth = v.x;
			float safeHeight = v.y;
			f_originWidth = safeWidth;
			f_originHeight = safeHeight;
			
			float adjustRatio = screenHeight / screenWidth;
			// The height-to-width ratio is clamped between 1.5 and 1.785; for example 2048/1536 =
			// 1.33 becomes 1.5, so the safe height is 640 * 1.5 = 960.
			if(adjustRatio < 1.5f) adjustRatio = 1.5f;
			if(adjustRatio > 1.785f) adjustRatio = 1.785f;
			
			// The safe height is always derived from the safe width and the clamped ratio, so the
			// base height from ResolutionToPixel is only kept as f_originHeight.
			safeHeight = (safeWidth * adjustRatio);

			Rect rect = new Rect(0, 0, safeWidth, safeHeight);
			// A pixel-sized rect is assigned to the normalized camera.rect, and Unity clamps it to
			// the full screen.
			camera.rect = rect;
			
			float orthographicSize = safeHeight / 2;
			
            // When the screen is relatively taller than the safe area, the orthographic size is
            // taken from the width so that the full safe width fits.
            if ((screenHeight / safeHeight) > (screenWidth / safeWidth))
            {
				// 左右に隙間が出来る場合【Can I spare left, right, when the】
				orthographicSize = screenHeight / screenWidth * (safeWidth / 2);
			}
			
			camera.orthographicSize = orthographicSize;
			
			f_width = safeWidth;
			f_height = safeHeight;
			
			// Exact float comparison tells which of the two branches above produced the size.
			if(orthographicSize != safeHeight/2) {
				// 左右に隙間が出来るた場合【Energetic can the left and right space】
				f_screenScale = (safeWidth / screenWidth);
			}
			else {
				// 上下に隙間が出来るた場合【Energetic can the space up and down】
				f_screenScale = (safeHeight / screenHeight);
			}

			if (f_resolution == ResolutionMode.Mode320x480) {
				// In 320x480 mode, positions are doubled relative to the 640 base; f_width and
				// f_height are divided by this value below.
				f_positionScale = 0.5f; // 解像度320x480だと0.5倍でいいらしい（レスポンス対応）【320x480 resolution in if 0.5 times it seems（Response Support}
			} else {
				f_positionScale = 1.0f;
			}

			// Calling Adjust again adds another four sprites and drops the references to the
			// earlier ones.
			for(int i = 0 ; i < 4 ; ++i)
			{
				// カバースプライトの作成【Create of cover sprite】
    			f_sprites[i] = AddSprite("Sprite", "cover_sprite" + i);
    			f_sprites[i].SetImage("plane_sprite", Sprite.CenterPoint.LeftTop, false);
    			f_sprites[i].SetColor(color);
    			f_sprites[i].SetVisible(false);
			}

			// The width is recomputed from the real screen, so it can exceed the safe width;
			// f_height still holds the clamped safe height.
			f_width = screenWidth * f_screenScale;
			f_width /= f_positionScale;
			f_height /= f_positionScale;
		}

		/// <summary>解像度からピクセルへ変換【Conversion from the resolution to ​​pixels】</summary>
		public Vector2 ResolutionToPixel()
		{
			float f = 640.0f;
			float r = 1136.0f;
			if(f_resolution == ResolutionMode.Mode320x480) {
				f = 320.0f;
				r = 480.0f;
			}
			
			return new Vector2(f, r);
		}

		/// <summary>解像度を文字列変換【Resolution of string conversion】</summary>
		public string ResolutionToString()
		{
			string str = "640x960";
			if(f_resolution == ResolutionMode.Mode320x480) {
				str = "320x480";
			}
			
			return str;
		}

		/// <summary>解像度の取得【Get of resolution】</summary>
		public ResolutionMode GetResolution()
		{
			return f_resolution;
		}
		
		/// <summary>画面のスケールの取得【Get of screen of scale】</summary>
		public float GetScreenScale()
		{
			return f_screenScale;
		}

		/// <summary>位置のスケールの取得【Get of position of scale】</summary>
		public float GetPositionScale()
		{
			return f_positionScale;
		}

		/// <summary>幅の取得【Get of width】</summary>
		public float GetWidth()
		{
			return f_width;
		}

		/// <summary>高さの取得【Get of height】</summary>
		public float GetHeight()
		{
			return f_height;
		}

		/// <summary>キャリブレーション範囲高さ（トップ）の取得【Get calibration range height】</summary>
		public float GetRangeTop()
		{
			return f_height / 2;
		}

		/// <summary>キャリブレーション範囲高さ（ボトム）の取得【Get calibration range height】</summary>
		public float GetRangeBottom()
		{
			return -(f_height / 2);
		}

		/// <summary>キャリブレーション範囲高さ（左）の取得【Get calibration range height】</summary>
		public float GetRangeLeft()
		{
			return -(f_width / 2);
		}

		/// <summary>キャリブレーション範囲高さ（右）の取得【Get calibration range height】</summary>
		public float GetRangeRight()
		{
			return f_width / 2;
		}

		/// <summary>オフセットキャリブレーション範囲高さ（トップ）の取得【Get of offset calibration range height}</summary>
		public float GetOffsetRangeTop()
		{
			// This is half of the extra height beyond the origin height; it can be negative when
			// the clamped height is below 1136.
			return (f_height - f_originHeight)/2;
		}

		/// <summary>オフセットキャリブレーション範囲高さ（ボトム）の取得【Get of offset calibration range height】</summary>
		public float GetOffsetRangeBottom()
		{
			return -((f_height - f_originHeight)/2);
		}

		/// <summary>オフセットキャリブレーション範囲高さ（左）の取得【Get of offset calibration range height】</summary>
		public float GetOffsetRangeLeft()
		{
			return -((f_width - f_originWidth)/2);
		}

		/// <summary>オフセットキャリブレーション範囲高さ（右）の取得【Get of offset calibration range height】</summary>
		public float GetOffsetRangeRight()
		{
			return (f_width - f_originWidth)/2;
		}

		/// <summary>ビューポートのサイズ計算【Calculation of viewport size】</summary>
		public static void CalcViewportSize(Camera camera)
		{
			// ビューポートを計算して格納【Store compute viewport】
			Vector3 result = camera.ViewportToWorldPoint(Vector2.one);

			// ViewportToWorldPoint(1,1) gives the top-right corner, and doubling it gives the full
			// size only when the camera is centred on the origin.
			f_viewportSize.x = result.x * 2;
			f_viewportSize.y = result.y * 2;
		}

		/// <summary>ビューポートサイズを取得【Get viewport size】</summary>
		public static Vector2 GetViewportSize()
		{
			return f_viewportSize;
		}
	}
}
