/*
 * Turns a sprite into a touch button. Each late update it ties itself to one touch index and maps
 * that touch's status to a ButtonStatus. When the status changes, it reapplies the image, offset,
 * color and alpha stored for the new status, then calls a per-status virtual hook that plays that
 * status's sound effect. Per-status settings live in one ImageInfo per ButtonStatus value:
 * SetStatusImage and the other setters fill them, and UpdateStatusImage reads the current one.
 */
namespace Evlelia {
	public class Button : Sprite
	{
		/// <summary>
		/// Settings applied while the button is in one status; a null imageName marks the slot as
		/// unset when Normal is configured, and keeps the shown image when applied.
		/// </summary>
		private class ImageInfo
		{
			public string imageName;									///< 画像名
			public string soundName;									///< SE名
			public Sprite.CenterPoint centerPoint = Sprite.CenterPoint.Center;					///< センターポイント
			public UnityEngine.Color color = new UnityEngine.Color(255, 255, 255, 255);		///< 色
			public UnityEngine.Vector3 positionOffset = new UnityEngine.Vector3(0, 0, 0);		///< ポジションオフセット
		}
		
		// ボタンの状態
		public enum ButtonStatus {
			Normal = 0,
			Touched,
			Decided,
			Canceled,
			Invalid,
			Num
		};
		
		private ButtonStatus f_buttonStatus;							// ボタンの状態
		/// <summary>
		/// One slot per ButtonStatus, indexed by the enum's int value; the slots are created in
		/// OnAwake, so the setters must not run before it.
		/// </summary>
		private ImageInfo[] f_imageInfos = new ImageInfo[(int)ButtonStatus.Num];	// 画像情報
		
		/// <summary>
		/// Alpha in the 0 to 1 range that replaces the alpha of whichever status color is applied.
		/// </summary>
		private float f_tempAlpha = 1.0f;
		/// <summary>
		/// Index of the touch this button follows, or -1 when none is claimed.
		/// </summary>
		private int f_touchNo = -1;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		public override void OnAwake()
		{
			base.OnAwake();
			for(int i = 0; i < f_imageInfos.Length; i++) {
				f_imageInfos[i] = new ImageInfo();
			}
			// Touch starts disabled; while it stays disabled, the button drops to Invalid when its
			// touch ends, and its hooks play no sound.
			f_touchEnabled = false;
		}
		
		/// <summary>
		/// Raises the update event.
		/// </summary>
		public override void OnLateUpdate()
		{
			base.OnLateUpdate();
			// Unless f_hideTouched is set, a hidden button unwinds over two frames: any status
			// other than Normal becomes Canceled, and on the next frame Canceled becomes Normal,
			// so each hook fires once.
			if(!f_hideTouched && !IsVisible()) {
				if(f_buttonStatus == ButtonStatus.Normal) {
					return;
				}
				if(f_buttonStatus == ButtonStatus.Canceled) {
					f_buttonStatus = ButtonStatus.Normal;
					UpdateStatusImage();
					OnButtonNormal();
					return;
				}
				f_buttonStatus = ButtonStatus.Canceled;
				UpdateStatusImage();
				OnButtonCanceled();
				return;
			}
			ButtonStatus oldStatus = f_buttonStatus;	// 前フレームのステータスを一時保存
			
			// まだボタンに割り当てられたタッチIDがないなら、
			// 有効なタッチIDを割り当てて現在のタッチ情報を取得する
			if(f_touchNo < 0) {
				// Claims the lowest index whose touch has just begun; it stays claimed through
				// Ended until that touch reports None.
				for(int i = 0; i < f_touchDetectionMax; i++) {
					if(GetTouchStatus(i) == TouchStatus.Began) {
						f_touchNo = i;
						break;
					}
				}
			}
			
			if(f_touchNo >= 0) {
				switch(GetTouchStatus(f_touchNo)) {
				case TouchStatus.Began:
					f_buttonStatus = ButtonStatus.Touched;
					break;
				case TouchStatus.Moved:
				case TouchStatus.Stationary:
					f_buttonStatus = ButtonStatus.Touched;
					break;
				case TouchStatus.Ended:
					// A release counts as Decided only if the previous frame was Touched; after
					// Out has reset the status to Normal, the release becomes Canceled.
					if(f_buttonStatus == ButtonStatus.Touched) {
						f_buttonStatus = ButtonStatus.Decided;
					}
					else {
						f_buttonStatus = ButtonStatus.Canceled;
					}
					break;
				case TouchStatus.Canceled:
					f_buttonStatus = ButtonStatus.Canceled;
					break;
				case TouchStatus.Out:
					f_buttonStatus = ButtonStatus.Normal;
					break;
				case TouchStatus.None:
					// Releases the claimed index so a new touch can be taken on a later frame.
					f_touchNo = -1;
					if(f_touchEnabled) {
						f_buttonStatus = ButtonStatus.Normal;
					}
					else {
						f_buttonStatus = ButtonStatus.Invalid;
					}
					break;
				}
			}
			
			// ステータスに変化があったら、それに応じてイメージ等を変える
			if(oldStatus != f_buttonStatus) {
				UpdateStatusImage();
				// Invalid has no hook, so entering it refreshes the image but plays no sound.
				switch(f_buttonStatus) {
				case ButtonStatus.Normal:
					OnButtonNormal();
					break;
				case ButtonStatus.Touched:
					OnButtonTouched();
					break;
				case ButtonStatus.Decided:
					OnButtonDecided();
					break;
				case ButtonStatus.Canceled:
					OnButtonCanceled();
					break;
				}
			}
		}

		/// <summary>
		/// Sets the status image for 通常
		/// </summary>
		/// <param name="buttonStatus">Button status.</param>
		/// <param name="imageName">Image name.</param>
		public void SetStatusImage(ButtonStatus buttonStatus, string imageName)
		{
			SetStatusImage(buttonStatus, imageName, null);
		}

		/// <summary>
		/// Sets the status image for 通常
		/// </summary>
		/// <param name="buttonStatus">Button status.</param>
		/// <param name="imageName">Image name.</param>
		public void SetStatusImage(ButtonStatus buttonStatus, string imageName, string soundName)
		{
			SetStatusImage(buttonStatus, imageName, soundName, Sprite.CenterPoint.Center);
		}

		/// <summary>
		/// Sets the status image for 通常
		/// </summary>
		/// <param name="buttonStatus">Button status.</param>
		/// <param name="imageName">Image name.</param>
		public void SetStatusImage(ButtonStatus buttonStatus, string imageName, string soundName, Sprite.CenterPoint centerPoint)
		{
			SetStatusImage(buttonStatus, imageName, soundName, centerPoint, new UnityEngine.Vector3(0, 0, 0));
		}

		/// <summary>
		/// Sets the status image for 通常
		/// </summary>
		/// <param name="buttonStatus">Button status.</param>
		/// <param name="imageName">Image name.</param>
		public void SetStatusImage(ButtonStatus buttonStatus, string imageName, string soundName,
			Sprite.CenterPoint centerPoint, UnityEngine.Vector3 positionOffset)
		{
			// new Color() equals Color.clear, which the full overload turns into white.
			SetStatusImage(buttonStatus, imageName, soundName, centerPoint, positionOffset, new UnityEngine.Color());
		}
		
		/// <summary>
		/// Sets the status image for 待機
		/// </summary>
		/// <param name="imageName">Image name.</param>
		/// <param name="centerPoint">Center point.</param>
		public void SetStatusImage(ButtonStatus buttonStatus, string imageName, string soundName, Sprite.CenterPoint centerPoint, UnityEngine.Vector3 positionOffset, UnityEngine.Color color)
		{
			if(color == UnityEngine.Color.clear){
				color = UnityEngine.Color.white;
			}
			f_imageInfos[(int)buttonStatus].imageName = imageName;
			f_imageInfos[(int)buttonStatus].soundName = soundName;
			f_imageInfos[(int)buttonStatus].centerPoint = centerPoint;
			f_imageInfos[(int)buttonStatus].positionOffset = positionOffset;
			f_imageInfos[(int)buttonStatus].color = color;
			
			// Normal以外の状態の時に照会し、どのボタン状態にも登録されていなかったら
			// Normalの状態の時に扱うべきセッティングを当てる
			if(buttonStatus == ButtonStatus.Normal) {
				for(int i = 0; i < f_imageInfos.Length; i++) {
					if(f_imageInfos[i].imageName == null) {
						f_imageInfos[i].imageName = imageName;
						f_imageInfos[i].soundName = soundName;
						f_imageInfos[i].centerPoint = centerPoint;
						f_imageInfos[i].positionOffset = positionOffset;
						f_imageInfos[i].color = color;
					}
				}
			}
			
			// Only the current status is redrawn; settings for other statuses show when the button
			// enters them.
			if(f_buttonStatus == buttonStatus) {
				UpdateStatusImage();
			}
		}
		
		public void SetStatusImageAll(string imageName)
		{
			SetStatusImageAll(imageName, Sprite.CenterPoint.Center);
		}
		
		public void SetStatusImageAll(string imageName, Sprite.CenterPoint centerPoint)
		{
			// Only image name and center point change; each slot's sound, color and offset stay as
			// they were.
			for(int i = 0; i < f_imageInfos.Length; i++) {
				f_imageInfos[i].imageName = imageName;
				f_imageInfos[i].centerPoint = centerPoint;
			}
			UpdateStatusImage();
		}
		
		/// <summary>
		/// Gets the button status.
		/// </summary>
		/// <returns>The button status.</returns>
		public ButtonStatus GetButtonStatus()
		{
			return f_buttonStatus;
		}
		
		/// <summary>
		/// Updates the status image.
		/// </summary>
		private void UpdateStatusImage()
		{
			// A null image name keeps the current image but still applies offset and color.
			if(f_imageInfos[(int)f_buttonStatus].imageName != null) {
				SetImage(f_imageInfos[(int)f_buttonStatus].imageName, f_imageInfos[(int)f_buttonStatus].centerPoint);
			}
			SetPositionOffset(f_imageInfos[(int)f_buttonStatus].positionOffset);
			// The touch area center gets the negated image offset, e.g. an offset of (4, -2) gives
			// (-4, 2).
			SetTouchAreaCenterPointOffset(
				-f_imageInfos[(int)f_buttonStatus].positionOffset.x,
				-f_imageInfos[(int)f_buttonStatus].positionOffset.y);

			UnityEngine.Color color = f_imageInfos[(int)f_buttonStatus].color;
			color.a = f_tempAlpha;
			SetColor(color);
		}

		public override void SetAlpha(float alpha)
		{
			// Takes alpha on a 0 to 255 scale, e.g. 128 becomes about 0.502, and applies it at
			// once.
			f_tempAlpha = alpha / 255.0f;
			UpdateStatusImage();
		}

		/// <summary>
		/// 通常状態になった時に呼ばれるコールバック関数
		/// </summary>
		protected virtual void OnButtonNormal()
		{
			// Each hook plays its status sound only when one is set and touch is enabled;
			// overrides that skip the base call lose this sound.
			if(f_imageInfos[(int)ButtonStatus.Normal].soundName != null) {
				if(IsTouchEnabled()) {
					soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Normal].soundName);
				}
			}
		}
		
		protected virtual void OnButtonTouched()
		{
			if(f_imageInfos[(int)ButtonStatus.Touched].soundName != null) {
				if(IsTouchEnabled()) {
					soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Touched].soundName);
				}
			}
		}

		protected virtual void OnButtonDecided()
		{
			if(f_imageInfos[(int)ButtonStatus.Decided].soundName != null) {
				if(IsTouchEnabled()) {
					soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Decided].soundName);
				}
			}
		}

		protected virtual void OnButtonCanceled()
		{
			if(f_imageInfos[(int)ButtonStatus.Canceled].soundName != null) {
				if(IsTouchEnabled()) {
					soundPlayer.PlaySeOneShot(f_imageInfos[(int)ButtonStatus.Canceled].soundName);
				}
			}
		}

		public void SetStatusColor(ButtonStatus status, UnityEngine.Color color)
		{
			// Takes effect at the next UpdateStatusImage, such as on a status change or SetAlpha.
			f_imageInfos[(int)status].color = color;
		}

		public UnityEngine.Color GetStatusColor(ButtonStatus status)
		{
			return f_imageInfos[(int)status].color;
		}
	
		public void SetStatusPositionOffset(ButtonStatus status, UnityEngine.Vector3 positionOffset)
		{
			// Like the color setter, this shows only at the next UpdateStatusImage.
			f_imageInfos[(int)status].positionOffset = positionOffset;
		}

		public UnityEngine.Vector3 GetStatusPositionOffset(ButtonStatus status)
		{
			return f_imageInfos[(int)status].positionOffset;
		}
	}

}
