/*
 * Wraps a Unity GameObject that owns one instantiated image prefab as a child, whose tk2dSprite
 * component is held in cv. It exposes immediate setters and iTween-driven timed moves for
 * position, rotation, scale, color, alpha and texture UVs. iTween calls back by method name into
 * OnTweenEventStart, OnTweenEventUpdate and OnTweenEventComplete, or into the color and alpha
 * update handlers. Those route into UpdateTweenEvent, which keeps the "moving" flags and stored
 * fields in step with the transform and then calls the overridable On*Move* hooks. Touch is polled
 * once per frame from OnLateUpdate: UpdateTouchStatus reads touchPointer, hit-tests each slot
 * against the sprite and calls the OnTouch* hooks. SetImage must succeed before anything that
 * reads cv, such as color, alpha, hit testing or bounds, can work.
 */
using System;
using System.Collections;
using UnityEngine;
namespace Evlelia
{
	public class Sprite : Base, IColorable, IPositionable, IRotationable, IScalable
	{
		/// <summary>
		/// Only stored and returned by SetFlipMode and GetFlipMode.
		/// </summary>
		public enum FlipMode {
			None,
			MirrorH,
			MirrorV,
			Rotate,
		}
		
		/// <summary>
		/// Selects which viewport edge or corner SetScreenAlignment anchors the sprite to; Center
		/// means no alignment offset.
		/// </summary>
		public enum ScreenAlignment {
			LeftTop,
			Top,
			RightTop,
			Left,
			Center,
			Right,
			LeftBottom,
			Bottom,
			RightBottom,
		}
		
		public enum CenterPoint {
			LeftTop,
			Top,
			RightTop,
			Left,
			Center,
			Right,
			LeftBottom,
			Bottom,
			RightBottom,
		}
		
		/// <summary>
		/// Child instance of the image prefab, parented to this transform by SetImage; cv is its
		/// tk2dSprite component.
		/// </summary>
		protected GameObject f_object;
		protected FlipMode f_flipMode = FlipMode.None;
		protected bool f_visible = true;
		protected bool f_poolUsed = false;
		/// <summary>
		/// Remembered with f_renderTarget so SetImage can reapply the same layer to a replacement
		/// child.
		/// </summary>
		protected bool f_childTargetd = false;
		
		/// <summary>
		/// Reused buffer for the values handed to the On*Move* hooks; Vector3 and Color are
		/// structs, so each hook receives its own copy.
		/// </summary>
		protected MoveEventParam f_moveEventParam = new MoveEventParam();
		
		/// <summary>
		/// Logical position as the caller sees it; SetPosition adds the offset and alignment and
		/// applies f_positionScale to get transform.localPosition.
		/// </summary>
		protected Vector3 f_position = new Vector3();
		protected Vector3 f_positionOffset = new Vector3();
		/// <summary>
		/// Half-viewport shift chosen by SetScreenAlignment; zero for Center.
		/// </summary>
		protected Vector3 f_positionAlignment = new Vector3();
		/// <summary>
		/// The moved flags are set while a tween of that kind is between its start and completion
		/// callbacks, and are cleared by completion or by the matching Cancel method.
		/// </summary>
		protected bool f_positionMoved = false;
		
		protected Vector3 f_rotation = new Vector3();
		protected MoveInfo f_umi = new MoveInfo();
		protected bool f_rotationMoved = false;
		
		protected ScreenAlignment f_screenAlignment = ScreenAlignment.Center;
		
		/// <summary>
		/// Multiplies x and y, but not z, of the combined position; taken from gameScreen in
		/// OnAwake and defaults to 1.
		/// </summary>
		protected float f_positionScale = 1.0f;
		
		protected bool f_scaleMoved = false;
		protected bool f_colorMoved = false;
		protected bool f_alphaMoved = false;
		
		/// <summary>
		/// -1 means no render target has been chosen yet, so SetImage skips reapplying it.
		/// </summary>
		protected int f_renderTarget = -1;
		protected bool f_uvPositionMoved = false;
		
		protected bool f_touchEnabled = false;
		/// <summary>
		/// Number of touch slots UpdateTouchStatus scans, starting from slot 0; kept within
		/// 0..SystemWork.TOUCH_MAX by SetTouchDetectionMax.
		/// </summary>
		protected int f_touchDetectionMax = 1;
		/// <summary>
		/// Per slot, true from a Began that hit this sprite until that touch ends or is cancelled;
		/// only tracked touches produce Moved, Stationary, Out, Ended or Canceled.
		/// </summary>
		protected bool[] f_touched = new bool[SystemWork.TOUCH_MAX];
		protected TouchStatus[] f_touchStatus = new TouchStatus[SystemWork.TOUCH_MAX];
		
		/// <summary>
		/// Cleared at the end of every UpdateTouchStatus, so it must be set again through
		/// SetInsideAreaTouch each frame before LateUpdate for layer-checked touch to register.
		/// </summary>
		protected bool f_touchInsideArea = false;
		/// <summary>
		/// When true, a touch counts as inside once it has begun only if f_touchInsideArea is set,
		/// whatever HitTestPoint says; starting a touch still needs both.
		/// </summary>
		protected bool f_touchLayer = false;
		/// <summary>
		/// Keeps the collider enabled while the sprite is hidden; see UpdateTouchSetting.
		/// </summary>
		protected bool f_hideTouched = false;
		/// <summary>
		/// The collider center is this point plus f_touchAreaCenterPointOffset.
		/// </summary>
		protected Vector2 f_touchAreaCenterPoint = new Vector2();
		protected Vector2 f_touchAreaCenterPointOffset = new Vector2();
		protected BoxCollider f_boxCollider = null;
		
		/// <summary>
		/// Last pixel coordinate applied through SetUVsFromPixelCoords; starts at (-1,-1).
		/// </summary>
		protected Vector2 f_uvPosition = new Vector2(-1, -1);
		
		protected class MoveInfo
		{
			public bool processing = false;
			public int targetTime;
			public int elapsedTime;
			public MoveMode moveMode;
			public Vector3 sv = new Vector3();
			public Vector3 ev = new Vector3();
		};
		
		protected class MoveEventParam
		{
			public Vector3 position = new Vector3();
			public Vector3 rotation = new Vector3();
			public Vector3 scale = new Vector3();
			public Color color = new Color();
			public float alpha;
		}
		
		/// <summary>
		/// Null until SetImage finds a prefab. GetColor, GetAlpha, GetBoundingBox, SetTexture and
		/// timed UV moves read it directly, so they require a loaded image.
		/// </summary>
		protected tk2dSprite cv = null;
		
		public Sprite()
		{
		}
		
		/// <summary>
		/// Resets every touch slot to Ended, then finds or adds a BoxCollider. The collider is left
		/// disabled and set as a trigger until UpdateTouchSetting turns it on. Finally it takes the
		/// position scale from gameScreen when one is available.
		/// </summary>
		override public void OnAwake()
		{
			base.OnAwake();
			
			for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
				f_touched[i] = false;
				f_touchStatus[i] = TouchStatus.Ended;
			}
			
			if(f_boxCollider == null) {
				f_boxCollider = base.gameObject.GetComponent("BoxCollider") as BoxCollider;
				if(f_boxCollider == null) {
					f_boxCollider = base.gameObject.AddComponent("BoxCollider") as BoxCollider;
				}
			}
			
			if(f_boxCollider != null) {
				f_boxCollider.enabled = false;
				f_boxCollider.isTrigger = true;
			}
			
			if(gameScreen != null) {
				f_positionScale = gameScreen.GetPositionScale();
			}
		}
		
		override public void OnUpdate()
		{
			base.OnUpdate();
			
			if(f_paused == false) {
				
			}
		}
		
		/// <summary>
		/// Touch state moves forward here, once per frame, after base processing.
		/// </summary>
		override public void OnLateUpdate()
		{
			base.OnLateUpdate();
			
			UpdateTouchStatus();
		}
		
		/// <summary>
		/// Destroys this GameObject, which also removes the child image object.
		/// </summary>
		virtual public void Exit()
		{
			Destroy(base.gameObject);
		}
		
		/// <summary>
		/// Per-slot state machine. A touch that begins inside the sprite becomes Began and is
		/// tracked. Example: it begins on the sprite, so OnTouchBegan fires. The next frame it
		/// moves off, giving Out and OnTouchOut, but it stays tracked, so moving back gives Moved
		/// again. Releasing over the sprite gives Ended; releasing elsewhere gives Canceled. A
		/// touch that begins outside the sprite is never tracked. Slots with no touch are reset to
		/// None.
		/// </summary>
		protected virtual void UpdateTouchStatus()
		{
			if(f_touchEnabled == true) {
				for(int i = 0; i < f_touchDetectionMax; i++) {
					switch(touchPointer.GetTouchStatus(i)) {
						case TouchStatus.None:
							f_touchStatus[i] = TouchStatus.None;
							f_touched[i] = false;
							break;
							
						case TouchStatus.Began:
							if(HitTestPoint(touchPointer.GetTouchPosition(i)) == true) {
								// With layer checking on, a touch begins only when the hit test
								// passes and the inside-area flag is set for this frame.
								if(f_touchLayer == false || IsTouchInsideArea() == true) {
									f_touched[i] = true;
									f_touchStatus[i] = TouchStatus.Began;
									OnTouchBegan(i);
								}
							}
							break;
							
						case TouchStatus.Moved:
							if(f_touched[i] == true) {
								// With layer checking on, only the inside-area flag decides inside
								// or out; the hit test result is ignored.
								if((HitTestPoint(touchPointer.GetTouchPosition(i)) == true && f_touchLayer == false) || (f_touchLayer == true && IsTouchInsideArea() == true)) {
									f_touchStatus[i] = TouchStatus.Moved;
									OnTouchMoved(i);
								} else {
									f_touchStatus[i] = TouchStatus.Out;
									OnTouchOut(i);
								}
							}
							break;
							
						case TouchStatus.Stationary:
							if(f_touched[i] == true) {
								if((HitTestPoint(touchPointer.GetTouchPosition(i)) == true && f_touchLayer == false) || (f_touchLayer == true && IsTouchInsideArea() == true)) {
									f_touchStatus[i] = TouchStatus.Stationary;
									OnTouchStationary(i);
								} else {
									f_touchStatus[i] = TouchStatus.Out;
									OnTouchOut(i);
								}
							}
							break;
							
						case TouchStatus.Ended:
						// A Canceled status from the pointer is handled the same way as Ended: the
						// outcome depends only on where the touch is when it stops.
						case TouchStatus.Canceled:
							if(f_touched[i] == true) {
								if((HitTestPoint(touchPointer.GetTouchPosition(i)) == true && f_touchLayer == false) || (f_touchLayer == true && IsTouchInsideArea() == true)) {
									f_touchStatus[i] = TouchStatus.Ended;
									OnTouchEnded(i);
								} else {
									f_touchStatus[i] = TouchStatus.Canceled;
									OnTouchCanceled(i);
								}
							}
							// Tracking is cleared for every Ended or Canceled slot, whether or not
							// it was tracked.
							f_touched[i] = false;
							break;
					};
				}
			}
			
			// Runs even while touch is disabled, so the inside-area flag never lasts past one
			// frame.
			SetInsideAreaTouch(false);
		}
		
		public TouchStatus GetTouchStatus()
		{
			return GetTouchStatus(0);
		}
		
		/// <summary>
		/// no must be below SystemWork.TOUCH_MAX; slots beyond the detection maximum keep whatever
		/// value they were last reset to.
		/// </summary>
		public TouchStatus GetTouchStatus(int no)
		{
			return f_touchStatus[no];
		}
		
		/// <summary>
		/// Any change clears every slot to None before the new count applies, so touches in
		/// progress stop being tracked. Example: -1 is clamped to 0, which stops all scanning.
		/// </summary>
		public void SetTouchDetectionMax(int detectionMax)
		{
			if(this.f_touchDetectionMax != detectionMax) {
				for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
					f_touched[i] = false;
					f_touchStatus[i] = TouchStatus.None;
				}
				this.f_touchDetectionMax = Utility.Clamp(detectionMax, 0, SystemWork.TOUCH_MAX);
			}
		}
		
		public int GetTouchDetectionMax()
		{
			return this.f_touchDetectionMax;
		}
		
		/// <summary>
		/// Clears all slots so old state cannot produce events, then recomputes whether the
		/// collider should be on.
		/// </summary>
		public void EnableTouch()
		{
			this.f_touchEnabled = true;
			
			for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
				f_touched[i] = false;
				f_touchStatus[i] = TouchStatus.None;
			}
			
			UpdateTouchSetting();
		}
		
		public void DisableTouch()
		{
			this.f_touchEnabled = false;
			
			for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
				f_touched[i] = false;
				f_touchStatus[i] = TouchStatus.None;
			}
			
			UpdateTouchSetting();
		}
		
		public bool IsTouchEnabled()
		{
			return this.f_touchEnabled;
		}
		
		virtual public void EnableBoxCollider()
		{
			if(f_boxCollider != null) {
				f_boxCollider.enabled = true;
			}
		}
		
		virtual public void DisableBoxCollider()
		{
			if(f_boxCollider != null) {
				f_boxCollider.enabled = false;
			}
		}
		
		public void SetHideTouch(bool hideTouch)
		{
			this.f_hideTouched = hideTouch;
			UpdateTouchSetting();
		}
		
		public void SetTouchAreaSize(float width, float height)
		{
			if(f_boxCollider != null) {
				f_boxCollider.size = new Vector3(width, height, 1.0f);
			}
		}
		
		/// <summary>
		/// Reads the collider directly, so it requires the collider OnAwake set up.
		/// </summary>
		public Vector3 GetTouchAreaSize()
		{
			return f_boxCollider.size;
		}
		
		/// <summary>
		/// Stores the base center and then recomputes the collider center, which also includes the
		/// offset.
		/// </summary>
		public void SetTouchAreaCenterPoint(float x, float y)
		{
			f_touchAreaCenterPoint.Set(x, y);
			
			UpdateTouchAreaColider();
		}
		
		public void SetTouchAreaCenterPoint(Vector3 centerPoint)
		{
			SetTouchAreaCenterPoint(centerPoint.x, centerPoint.y);
		}
		
		/// <summary>
		/// Returns the combined collider center (base plus offset), not the value given to
		/// SetTouchAreaCenterPoint; zero when there is no collider.
		/// </summary>
		public Vector3 GetTouchAreaCenterPoint()
		{
			if(f_boxCollider != null) {
				return f_boxCollider.center;
			}
			return Vector3.zero;
		}
		
		/// <summary>
		/// Example: center point (10,5) with offset (2,-1) gives a collider center of (12,4,0); z
		/// is always 0.
		/// </summary>
		public void UpdateTouchAreaColider()
		{
			if(f_boxCollider != null) {
				float x = f_touchAreaCenterPoint.x + f_touchAreaCenterPointOffset.x;
				float y = f_touchAreaCenterPoint.y + f_touchAreaCenterPointOffset.y;
				
				f_boxCollider.center = new Vector3(x, y, 0);
			}
		}
		
		public void SetTouchAreaCenterPointOffset(float x, float y)
		{
			f_touchAreaCenterPointOffset.Set(x, y);
			
			UpdateTouchAreaColider();
		}
		
		public void SetTouchAreaCenterPointOffset(Vector3 centerPoint)
		{
			SetTouchAreaCenterPointOffset(centerPoint.x, centerPoint.y);
		}
		
		public Vector3 GetTouchAreaCenterPointOffset()
		{
			return f_touchAreaCenterPointOffset;
		}
		
		/// <summary>
		/// Valid only for the current frame; UpdateTouchStatus clears it after use.
		/// </summary>
		public void SetInsideAreaTouch(bool inside)
		{
			this.f_touchInsideArea = inside;
		}
		
		public bool IsTouchInsideArea()
		{
			return this.f_touchInsideArea;
		}
		
		public void EnableLayerCheckTouch()
		{
			this.f_touchLayer = true;
			
			UpdateTouchSetting();
		}
		
		public void DisableLayerCheckTouch()
		{
			this.f_touchLayer = false;
			
			UpdateTouchSetting();
		}
		
		public bool IsTouchLayerCheck()
		{
			return this.f_touchLayer;
		}
		
		/// <summary>
		/// The collider is enabled only when touch is enabled, layer checking is on, and the sprite
		/// is either visible or f_hideTouched is set; otherwise it is disabled. HitTestPoint does
		/// not use the collider.
		/// </summary>
		virtual public void UpdateTouchSetting()
		{
			if(IsTouchEnabled() == true) {
				if(IsTouchLayerCheck() == true) {
					if(IsVisible() == true) {
						EnableBoxCollider();
					} else if(f_hideTouched == true) {
						EnableBoxCollider();
					} else {
						DisableBoxCollider();
					}
				} else {
					DisableBoxCollider();
				}
			} else {
				DisableBoxCollider();
			}
		}
		
		/// <summary>
		/// localPosition = (position + offset + alignment), with x and y multiplied by
		/// f_positionScale. Example: position (10,20,0), LeftTop alignment on a 640x960 viewport,
		/// giving (-320,480), and a scale of 0.5 produce (-155,250,0).
		/// </summary>
		virtual public void SetPosition(float x, float y, float z)
		{
			this.f_position.x = x;
			this.f_position.y = y;
			this.f_position.z = z;
			float dx = (f_position.x + f_positionOffset.x + f_positionAlignment.x) * f_positionScale;
			float dy = (f_position.y + f_positionOffset.y + f_positionAlignment.y) * f_positionScale;
			float dz = (f_position.z + f_positionOffset.z + f_positionAlignment.z);
			transform.localPosition = new Vector3(dx, dy, dz);
		}
		
		virtual public void SetPosition(Vector3 position)
		{
			SetPosition(position.x, position.y, position.z);
		}
		
		/// <summary>
		/// Returns the logical position, not transform.localPosition.
		/// </summary>
		public Vector3 GetPosition()
		{
			return new Vector3(this.f_position.x, this.f_position.y, this.f_position.z);
		}
		
		
		/// <summary>
		/// time and delay are in frames and are converted to seconds through
		/// Application.targetFrameRate, so that rate must be set to a positive value. Example: 30
		/// frames at 60 fps is 0.5 s. The target is converted to transform space exactly as
		/// SetPosition does, so the tween ends where SetPosition would place the sprite. A time of
		/// 0 or less jumps there at once. f_positionMoved is only set once iTween calls the start
		/// callback.
		/// </summary>
		virtual public void MovePosition(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if(time <= 0) {
				SetPosition(x, y, z);
				return;
			}
			
			float t = (float)time / (float)Application.targetFrameRate;
			float d = (float)delay / (float)Application.targetFrameRate;
			float dx = (x + f_positionOffset.x + f_positionAlignment.x) * f_positionScale;
			float dy = (y + f_positionOffset.y + f_positionAlignment.y) * f_positionScale;
			float dz = z + f_positionOffset.z + f_positionAlignment.z;
			Hashtable ht = new Hashtable();
			{
				ht.Add("x", dx);
				ht.Add("y", dy);
				ht.Add("z", dz);
				ht.Add("time", t);
				ht.Add("islocal", true);
				// MoveMode and MoveLoopType are cast numerically, so their values must line up
				// with iTween.EaseType and iTween.LoopType.
				ht.Add("easetype", (iTween.EaseType)moveMode);
				ht.Add("looptype", (iTween.LoopType)loopType);
				ht.Add("delay", d);
				// iTween invokes these callbacks by name on this GameObject, passing the params
				// value, so renaming the handler methods breaks tween notifications without a
				// compile error.
				ht.Add("onstart", "OnTweenEventStart");
				ht.Add("onstartparams", MoveEventType.Position);
				ht.Add("onupdate", "OnTweenEventUpdate");
				ht.Add("onupdateparams", MoveEventType.Position);
				ht.Add("oncomplete", "OnTweenEventComplete");
				ht.Add("oncompleteparams", MoveEventType.Position);
			}
			iTween.MoveTo(this.gameObject, ht);
		}
		
		virtual public void MovePosition(Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			MovePosition(position.x, position.y, position.z, time, moveMode, loopType, delay);
		}
		
		virtual public void MovePosition(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MovePosition(x, y, z, time, moveMode, loopType, 0);
		}
		
		virtual public void MovePosition(Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MovePosition(position, time, moveMode, loopType, 0);
		}
		
		virtual public void MovePosition(float x, float y, float z, int time, MoveMode moveMode)
		{
			MovePosition(x, y, z, time, moveMode, MoveLoopType.None, 0);
		}
		
		virtual public void MovePosition(Vector3 position, int time, MoveMode moveMode)
		{
			MovePosition(position, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MovePosition(float x, float y, float z, int time)
		{
			MovePosition(x, y, z, time, MoveMode.Linear);
		}
		
		virtual public void MovePosition(Vector3 position, int time)
		{
			MovePosition(position, time, MoveMode.Linear);
		}
		
		/// <summary>
		/// Shorter overloads fill in Linear easing, no looping and no delay; with no time given,
		/// the move is immediate.
		/// </summary>
		virtual public void MovePosition(float x, float y, float z)
		{
			MovePosition(x, y, z, 0);
		}
		
		virtual public void MovePosition(Vector3 position)
		{
			MovePosition(position, 0);
		}
		
		virtual public bool IsPositionMoving()
		{
			return this.f_positionMoved;
		}
		
		/// <summary>
		/// Stops iTween move tweens on this object. The flag is cleared here because only the
		/// completion callback would otherwise clear it.
		/// </summary>
		virtual public void CancelMovePosition()
		{
			iTween.Stop(this.gameObject, "move");
			this.f_positionMoved = false;
		}
		
		/// <summary>
		/// Reapplies the stored logical position so the new offset takes effect at once.
		/// </summary>
		virtual public void SetPositionOffset(float x, float y, float z)
		{
			f_positionOffset.x = x;
			f_positionOffset.y = y;
			f_positionOffset.z = z;
			
			SetPosition(GetPosition());
		}
		
		virtual public void SetPositionOffset(Vector3 positionOffset)
		{
			f_positionOffset = positionOffset;
			SetPosition(GetPosition());
		}
		
		public Vector3 GetPositionOffset()
		{
			return new Vector3(f_positionOffset.x, f_positionOffset.y, f_positionOffset.z);
		}
	
		/// <summary>
		/// Does nothing if the alignment is unchanged, so the viewport size is read only when the
		/// alignment actually changes. Each offset is half the viewport, with positive y toward the
		/// top. Example: RightBottom on a 640x960 viewport gives (320,-480). Only the Center
		/// default also zeros z. The stored position is then reapplied.
		/// </summary>
		public void SetScreenAlignment(ScreenAlignment alignment)
		{
			if(f_screenAlignment != alignment) {
				f_screenAlignment = alignment;
				
				switch(f_screenAlignment) {
					case ScreenAlignment.Top:
						f_positionAlignment.x = 0;
						f_positionAlignment.y = GameScreen.GetViewportSize().y / 2;
						break;
						
					case ScreenAlignment.Bottom:
						f_positionAlignment.x = 0;
						f_positionAlignment.y = -GameScreen.GetViewportSize().y / 2;
						break;
						
					case ScreenAlignment.LeftTop:
						f_positionAlignment.x = -GameScreen.GetViewportSize().x / 2;
						f_positionAlignment.y = GameScreen.GetViewportSize().y / 2;
						break;
						
					case ScreenAlignment.Left:
						f_positionAlignment.x = -GameScreen.GetViewportSize().x / 2;
						f_positionAlignment.y = 0;
						break;
						
					case ScreenAlignment.LeftBottom:
						f_positionAlignment.x = -GameScreen.GetViewportSize().x / 2;
						f_positionAlignment.y = -GameScreen.GetViewportSize().y / 2;
						break;
						
					case ScreenAlignment.RightTop:
						f_positionAlignment.x = GameScreen.GetViewportSize().x / 2;
						f_positionAlignment.y = GameScreen.GetViewportSize().y / 2;
						break;
						
					case ScreenAlignment.Right:
						f_positionAlignment.x = GameScreen.GetViewportSize().x / 2;
						f_positionAlignment.y = 0;
						break;
						
					case ScreenAlignment.RightBottom:
						f_positionAlignment.x = GameScreen.GetViewportSize().x / 2;
						f_positionAlignment.y = -GameScreen.GetViewportSize().y / 2;
						break;
						
					default:
						f_positionAlignment.x = 0;
						f_positionAlignment.y = 0;
						f_positionAlignment.z = 0;
						break;
						
					
				}
				
				SetPosition(GetPosition());
			}
		}
		
		public ScreenAlignment GetScreenAlignment()
		{
			return this.f_screenAlignment;
		}
		
		/// <summary>
		/// Angles are Euler degrees and are stored as given.
		/// </summary>
		virtual public void SetRotation(float x, float y, float z)
		{
			f_rotation.Set(x, y, z);
			transform.localRotation = Quaternion.Euler(x, y, z);
		}
		
		virtual public void SetRotation(Vector3 rotation)
		{
			SetRotation(rotation.x, rotation.y, rotation.z);
		}
		
		public Vector3 GetRotation()
		{
			return new Vector3(this.f_rotation.x, this.f_rotation.y, this.f_rotation.z);
		}
		
		/// <summary>
		/// Tweens the raw local Euler angles with no offset or scale applied. Unlike MovePosition,
		/// it marks rotation as moving before the tween starts.
		/// </summary>
		virtual public void MoveRotation(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if(time <= 0) {
				SetRotation(x, y, z);
				return;
			}
			
			float t = (float)time / (float)Application.targetFrameRate;
			float d = (float)delay / (float)Application.targetFrameRate;
			Hashtable ht = new Hashtable();
			{
				ht.Add("x", x);
				ht.Add("y", y);
				ht.Add("z", z);
				ht.Add("time", t);
				ht.Add("easetype", (iTween.EaseType)moveMode);
				ht.Add("looptype", (iTween.LoopType)loopType);
				ht.Add("delay", d);
				ht.Add("onstart", "OnTweenEventStart");
				ht.Add("islocal", true);
				ht.Add("onstartparams", MoveEventType.Rotation);
				ht.Add("onupdate", "OnTweenEventUpdate");
				ht.Add("onupdateparams", MoveEventType.Rotation);
				ht.Add("oncomplete", "OnTweenEventComplete");
				ht.Add("oncompleteparams", MoveEventType.Rotation);
			}
			this.f_rotationMoved = true;
			iTween.RotateTo(this.gameObject, ht);
		}
		
		virtual public void MoveRotation(Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			MoveRotation(rotation.x, rotation.y, rotation.z, time, moveMode, loopType, delay);
		}
		
		virtual public void MoveRotation(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveRotation(x, y, z, time, moveMode, loopType, 0);
		}
		
		virtual public void MoveRotation(Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveRotation(rotation, time, moveMode, loopType, 0);
		}
		
		virtual public void MoveRotation(float x, float y, float z, int time, MoveMode moveMode)
		{
			MoveRotation(x, y, z, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MoveRotation(Vector3 rotation, int time, MoveMode moveMode)
		{
			MoveRotation(rotation, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MoveRotation(float x, float y, float z, int time)
		{
			MoveRotation(x, y, z, time, MoveMode.Linear);
		}
		
		virtual public void MoveRotation(Vector3 rotation, int time)
		{
			MoveRotation(rotation, time, MoveMode.Linear);
		}
		
		virtual public void MoveRotation(float x, float y, float z)
		{
			MoveRotation(x, y, z, 0);
		}
		
		virtual public void MoveRotation(Vector3 rotation)
		{
			MoveRotation(rotation, 0);
		}
		
		/// <summary>
		/// Writes a debug log line on every call.
		/// </summary>
		virtual public bool IsRotationMoving()
		{
			Debug.Log("IsRotationMoving = " + this.f_rotationMoved);
			return this.f_rotationMoved;
		}
		
		virtual public void CancelMoveRotation()
		{
			iTween.Stop(this.gameObject, "rotate");
			this.f_rotationMoved = false;
		}
		
		/// <summary>
		/// Scale is not stored separately: GetScale reads the transform. The scale also affects the
		/// child image and the lossy scale that HitTestPoint and GetBoundingBox use.
		/// </summary>
		virtual public void SetScale(float x, float y, float z)
		{
			transform.localScale = new Vector3(x, y, z);
		}
		
		virtual public void SetScale(Vector3 scale)
		{
			SetScale(scale.x, scale.y, scale.z);
		}
		
		public Vector3 GetScale()
		{
			return new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		}
		
		/// <summary>
		/// Same frame-to-seconds conversion and immediate path as MovePosition, driven by
		/// iTween.ScaleTo.
		/// </summary>
		virtual public void MoveScale(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if(time <= 0) {
				SetScale(x, y, z);
				return;
			}
			
			float t = (float)time / (float)Application.targetFrameRate;
			float d = (float)delay / (float)Application.targetFrameRate;
			Vector3 sv = new Vector3(0, 0, 0);
			Vector3 ev = new Vector3(x, y, z);
			sv = transform.localScale;
			Hashtable ht = new Hashtable();
			{
				ht.Add("x", x);
				ht.Add("y", y);
				ht.Add("z", z);
				ht.Add("time", t);
				ht.Add("easetype", (iTween.EaseType)moveMode);
				ht.Add("looptype", (iTween.LoopType)loopType);
				ht.Add("delay", d);
				ht.Add("onstart", "OnTweenEventStart");
				ht.Add("onstartparams", MoveEventType.Scale);
				ht.Add("onupdate", "OnTweenEventUpdate");
				ht.Add("onupdateparams", MoveEventType.Scale);
				ht.Add("oncomplete", "OnTweenEventComplete");
				ht.Add("oncompleteparams", MoveEventType.Scale);
			}
			iTween.ScaleTo(this.gameObject, ht);
		}
		
		virtual public void MoveScale(Vector3 scale, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			MoveScale(scale.x, scale.y, scale.z, time, moveMode, loopType, delay);
		}
		
		virtual public void MoveScale(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveScale(x, y, z, time, moveMode, loopType, 0);
		}
		
		virtual public void MoveScale(Vector3 scale, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveScale(scale, time, moveMode, loopType, 0);
		}
		
		virtual public void MoveScale(float x, float y, float z, int time, MoveMode moveMode)
		{
			MoveScale(x, y, z, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MoveScale(Vector3 scale, int time, MoveMode moveMode)
		{
			MoveScale(scale, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MoveScale(float x, float y, float z, int time)
		{
			MoveScale(x, y, z, time, MoveMode.Linear);
		}
		
		virtual public void MoveScale(Vector3 scale, int time)
		{
			MoveScale(scale, time, MoveMode.Linear);
		}
		
		virtual public void MoveScale(float x, float y, float z)
		{
			MoveScale(x, y, z, 0);
		}
		
		virtual public void MoveScale(Vector3 scale)
		{
			MoveScale(scale, 0);
		}
		
		virtual public bool IsScaleMoving()
		{
			return this.f_scaleMoved;
		}
		
		virtual public void CancelMoveScale()
		{
			iTween.Stop(this.gameObject, "scale");
			this.f_scaleMoved = false;
		}
		
		/// <summary>
		/// The flag is always stored, but the renderer and touch collider are updated only once an
		/// image exists. SetImage reapplies the stored flag when it loads one.
		/// </summary>
		virtual public void SetVisible(bool visible)
		{
			this.f_visible = visible;
			if(cv != null) {
				cv.renderer.enabled = visible;
				UpdateTouchSetting();
			}
		}
		
		virtual public bool IsVisible()
		{
			return this.f_visible;
		}
		
		/// <summary>
		/// Sets the layer on this object and its image child only; SetRenderTarget also reaches one
		/// level deeper.
		/// </summary>
		public void SetLayer(int layer)
		{
			gameObject.layer = layer;
			
			if(f_object != null) {
				f_object.layer = layer;
			}
		}
		
		public int GetLayer()
		{
			return gameObject.layer;
		}
		
		virtual public void SetColor(Color color)
		{
			if(this.cv != null) {
				this.cv.color = color;
			}
		}
		
		virtual public Color GetColor()
		{
			return this.cv.color;
		}
		
		/// <summary>
		/// Uses iTween.ValueTo from the current color to the target. Each frame, iTween passes the
		/// interpolated Color to OnTweenColorEventUpdate, which applies it. No onupdateparams is
		/// given because the update handler receives the value instead.
		/// </summary>
		virtual public void MoveColor(Color color, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if(time <= 0) {
				SetColor(color);
				return;
			}
			
			float t = (float)time / (float)Application.targetFrameRate;
			float d = (float)delay / (float)Application.targetFrameRate;
			Hashtable ht = new Hashtable();
			{
				ht.Add("from", GetColor());
				ht.Add("to", color);
				ht.Add("time", t);
				ht.Add("easetype", (iTween.EaseType)moveMode);
				ht.Add("looptype", (iTween.LoopType)loopType);
				ht.Add("delay", d);
				ht.Add("onstart", "OnTweenEventStart");
				ht.Add("onstartparams", MoveEventType.Color);
				ht.Add("onupdate", "OnTweenColorEventUpdate");
				ht.Add("oncomplete", "OnTweenEventComplete");
				ht.Add("oncompleteparams", MoveEventType.Color);
			}
			iTween.ValueTo(this.gameObject, ht);
		}
		
		virtual public void MoveColor(Color color, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveColor(color, time, moveMode, loopType, 0);
		}
		
		virtual public void MoveColor(Color color, int time, MoveMode moveMode)
		{
			MoveColor(color, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MoveColor(Color color, int time)
		{
			MoveColor(color, time, MoveMode.Linear);
		}
		
		virtual public void MoveColor(Color color)
		{
			MoveColor(color, 0);
		}
		
		virtual public bool IsColorMoving()
		{
			return this.f_colorMoved;
		}
		
		/// <summary>
		/// Stops every ValueTo tween on this object, which includes alpha and UV moves, but clears
		/// only the color flag.
		/// </summary>
		virtual public void CancelMoveColor()
		{
			iTween.Stop(this.gameObject, "value");
			this.f_colorMoved = false;
		}
		
		/// <summary>
		/// alpha is on a 0..255 scale and is stored as 0..1. Example: 128 becomes about 0.502.
		/// Without an image, this does nothing.
		/// </summary>
		virtual public void SetAlpha(float alpha)
		{
			if(cv != null) {
				Color c = GetColor();
				c.a = (float)(alpha * (1.0 / 255.0));
				SetColor(c);
			}
		}
		
		/// <summary>
		/// Converts back to 0..255; example: a stored 0.5 returns 127.5.
		/// </summary>
		virtual public float GetAlpha()
		{
			return (float)(GetColor().a / (1.0 / 255.0));
		}
		
		/// <summary>
		/// Tweens in 0..255 units; OnTweenAlphaEventUpdate converts each value through SetAlpha.
		/// </summary>
		virtual public void MoveAlpha(float alpha, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if(time <= 0) {
				SetAlpha(alpha);
				return;
			}
			
			float t = (float)time / (float)Application.targetFrameRate;
			float d = (float)delay / (float)Application.targetFrameRate;
			Hashtable ht = new Hashtable();
			{
				ht.Add("from", GetAlpha());
				ht.Add("to", alpha);
				ht.Add("time", t);
				ht.Add("easetype", (iTween.EaseType)moveMode);
				ht.Add("looptype", (iTween.LoopType)loopType);
				ht.Add("delay", d);
				ht.Add("onstart", "OnTweenEventStart");
				ht.Add("onstartparams", MoveEventType.Alpha);
				ht.Add("onupdate", "OnTweenAlphaEventUpdate");
				ht.Add("oncomplete", "OnTweenEventComplete");
				ht.Add("oncompleteparams", MoveEventType.Alpha);
			}
			iTween.ValueTo(this.gameObject, ht);
		}
		
		virtual public void MoveAlpha(float alpha, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveAlpha(alpha, time, moveMode, loopType, 0);
		}
		
		virtual public void MoveAlpha(float alpha, int time, MoveMode moveMode)
		{
			MoveAlpha(alpha, time, moveMode, MoveLoopType.None);
		}
		
		virtual public void MoveAlpha(float alpha, int time)
		{
			MoveAlpha(alpha, time, MoveMode.Linear);
		}
		
		virtual public void MoveAlpha(float alpha)
		{
			MoveAlpha(alpha, 0);
		}
		
		virtual public bool IsAlphaMoving()
		{
			return f_alphaMoved;
		}
		
		virtual public void CancelMoveAlpha()
		{
			iTween.Stop(this.gameObject, "value");
			f_alphaMoved = false;
		}
		
		virtual public void SetFlipMode(FlipMode flipMode)
		{
			f_flipMode = flipMode;
		}
		
		virtual public FlipMode GetFlipMode()
		{
			return f_flipMode;
		}
		
		virtual public void SetImage(string imageName)
		{
			SetImage(imageName, CenterPoint.Center, true);
		}
		
		virtual public void SetImage(string imageName, CenterPoint centerPoint)
		{
			SetImage(imageName, centerPoint, true);
		}
		
		/// <summary>
		/// Looks up the prefab by name through pdb; if none is found, it only logs a warning. The
		/// first load instantiates it as a child. Later calls replace the child only when the name
		/// differs, so loading the same name again reuses it. The child's local transform is then
		/// reset to identity, so this object's transform alone controls placement. Visibility and
		/// any chosen render target are reapplied to the new child.
		/// </summary>
		virtual public void SetImage(string imageName, CenterPoint centerPoint, bool poolUsed)
		{
			GameObject newObject = pdb.GetImage(imageName);
			if(newObject != null) {
				if(cv == null) {
					if(f_object == null) {
						// The position and rotation given here are overridden by the identity
						// reset below.
						f_object = Instantiate(newObject, base.transform.localPosition, base.transform.rotation) as GameObject;
						f_object.transform.parent = base.transform;
						cv = f_object.GetComponent("tk2dSprite") as tk2dSprite;
					}
				} else {
					if(f_object.name != imageName) {
						Destroy(f_object);
						f_object = Instantiate(newObject, base.transform.localPosition, base.transform.rotation) as GameObject;
						f_object.transform.parent = base.transform;
						cv = f_object.GetComponent("tk2dSprite") as tk2dSprite;
					}
				}
				
				// Naming the instance after imageName, instead of Unity's "(Clone)" name, is what
				// lets the name comparison above recognise a repeated load.
				f_object.name = imageName;
				f_object.transform.localPosition = new Vector3(0, 0, 0);
				f_object.transform.localScale = new Vector3(1, 1, 1);
				f_object.transform.localRotation = Quaternion.Euler(0, 0, 0);
				
				SetVisible(f_visible);
				
				if(f_renderTarget != -1) {
					SetRenderTarget(f_renderTarget, f_childTargetd);
				}
			} else {
				Debug.LogWarning("Warning don't load prefab name:" + imageName);
			}
		}
		
		/// <summary>
		/// Rotates the sprite's center-point offset by the global z angle around the global
		/// position, giving x' = cx·cos − cy·sin and y' = cx·sin + cy·cos. Example: center (10,0)
		/// at 90° puts the box center at position + (0,10). Width and height are the sprite size
		/// times the lossy scale. Requires a loaded image.
		/// </summary>
		virtual public BoundingBox GetBoundingBox()
		{
			Vector3 pv = GetGlobalPosition();
			Vector3 rv = GetGlobalRotation();
			Vector3 sv = GetGlobalScale();
			
			float px = pv.x;
			float py = pv.y;
			float w = 1;
			float h = 1;
			
			Vector2 size = cv.GetSize();
			
			w = size.x * sv.x;
			h = size.y * sv.y;
			
			Vector2 ptCenter = cv.GetCenterPoint();
			px = pv.x + ptCenter.x;
			py = pv.y + ptCenter.y;
			
			float nx1 = px - pv.x;
			float ny1 = py - pv.y;
			
			float rRad = rv.z * (float)Math.PI / 180.0f;
			float mx1 = nx1 * (float)Mathf.Cos(rRad);
			float my1 = ny1 * (float)Mathf.Sin(rRad);
			float nx2 = nx1 * (float)Mathf.Sin(rRad);
			float ny2 = ny1 * (float)Mathf.Cos(rRad);
			
			return new BoundingBox(pv.x + mx1 - my1, pv.y + nx2 + ny2, w, h, rv.z);
		}
		
		/// <summary>
		/// Moves the point into the sprite's frame: it subtracts the global position, rotates by
		/// the negative z angle and adds the sprite's center point, then compares against half the
		/// clip size scaled by cv.scale and the lossy scale. Only z rotation is used, and point.z
		/// is ignored. Example: with no rotation, a zero center and a 100x50 size at scale 1, an
		/// offset of (40,20) hits but (50,0) misses. With no image, it returns false.
		/// </summary>
		virtual public bool HitTestPoint(Vector3 point)
		{
			Vector3 pv = GetGlobalPosition();
			Vector3 rv = GetGlobalRotation();
			Vector3 sv = GetGlobalScale();
			
			float px = 0;
			float py = 0;
			float w = 1;
			float h = 1;
			
			if(cv == null) {
				return false;
			}
			
			Vector2 size = cv.GetClipSize();
			Vector2 scale = (Vector2)cv.scale;
			
			w = size.x * scale.x * sv.x;
			h = size.y * scale.y * sv.y;
			
			Vector2 ptCenter = cv.GetCenterPoint();
			px = ptCenter.x;
			py = ptCenter.y;
			
			float nx1 = point.x - pv.x;
			float ny1 = point.y - pv.y;
			
			float rRad = rv.z * (float)Math.PI / 180.0f;
			float mx1 = nx1 * (float)Mathf.Cos(-rRad);
			float my1 = ny1 * (float)Mathf.Sin(-rRad);
			float nx2 = nx1 * (float)Mathf.Sin(-rRad);
			float ny2 = ny1 * (float)Mathf.Cos(-rRad);
			
			// The comparisons are strict, so a point exactly on an edge does not count as a hit.
			if(Mathf.Abs(px + mx1 - my1) < w / 2 && Mathf.Abs(py + nx2 + ny2) < h / 2) {
				return true;
			}
			return false;
		}
		
		public void SetImageFromSpriteName(string spriteName)
		{
			if(cv != null) {
				cv.SetSprite(spriteName);
			}
		}
		
		public void SetUVsFromPixelCoords(float x, float y)
		{
			SetUVsFromPixelCoords(new Vector2(x, y));
		}
		
		/// <summary>
		/// The position is recorded only when an image exists to apply it to.
		/// </summary>
		public void SetUVsFromPixelCoords(Vector2 position)
		{
			if(cv != null) {
				cv.SetUVPositionFromPixelCoords(position);
				f_uvPosition = position;
			}
		}
		
		public void MoveUVsFromPixelCoords(float x, float y)
		{
			MoveUVsFromPixelCoords(x, y, 0);
		}
		
		public void MoveUVsFromPixelCoords(float x, float y, int time)
		{
			MoveUVsFromPixelCoords(x, y, time, MoveMode.Linear);
		}
		
		public void MoveUVsFromPixelCoords(float x, float y, int time, MoveMode moveMode)
		{
			MoveUVsFromPixelCoords(x, y, time, moveMode, MoveLoopType.None);
		}
		
		public void MoveUVsFromPixelCoords(float x, float y, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveUVsFromPixelCoords(x, y, time, moveMode, loopType, 0);
		}
		
		/// <summary>
		/// Tweens from cv's current UV position to (x,y). Each interpolated Vector2 goes to
		/// SetUVsFromPixelCoords on this object, which also updates f_uvPosition. Requires a loaded
		/// image when time is positive.
		/// </summary>
		public void MoveUVsFromPixelCoords(float x, float y, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if(time <= 0) {
				SetUVsFromPixelCoords(x, y);
				return;
			}
			
			Vector2 v = cv.GetUVPosition();
			
			float t = (float)time / (float)Application.targetFrameRate;
			float d = (float)delay / (float)Application.targetFrameRate;
			Hashtable ht = new Hashtable();
			{
				ht.Add("from", v);
				ht.Add("to", new Vector2(x, y));
				ht.Add("time", t);
				ht.Add("easetype", (iTween.EaseType)moveMode);
				ht.Add("looptype", (iTween.LoopType)loopType);
				ht.Add("delay", d);
				ht.Add("onstart", "OnTweenEventStart");
				ht.Add("onstartparams", MoveEventType.UVPosition);
				ht.Add("onupdate", "SetUVsFromPixelCoords");
				ht.Add("onupdatetarget", this.gameObject);
				ht.Add("oncomplete", "OnTweenEventComplete");
				ht.Add("oncompleteparams", MoveEventType.UVPosition);
			}
			iTween.ValueTo(this.gameObject, ht);
		}
		
		public void MoveUVsFromPixelCoords(Vector2 position)
		{
			MoveUVsFromPixelCoords(position, 0);
		}
		
		public void MoveUVsFromPixelCoords(Vector2 position, int time)
		{
			MoveUVsFromPixelCoords(position, time, MoveMode.Linear);
		}
		
		/// <summary>
		/// Handles a time of 0 or less itself; otherwise it passes on to the float overload with no
		/// looping or delay.
		/// </summary>
		public void MoveUVsFromPixelCoords(Vector2 position, int time, MoveMode moveMode)
		{
			if(time <= 0) {
				SetUVsFromPixelCoords(position);
				return;
			}
			
			MoveUVsFromPixelCoords(position.x, position.y, time, moveMode);
		}
		
		public void SetTexture(Texture texture)
		{
			cv.SetTexture(texture);
		}
		
		public void SetRenderTarget(int target)
		{
			SetRenderTarget(target, true);
		}
		
		/// <summary>
		/// Sets the layer on this object and, when childTargetd is true, on its children and
		/// grandchildren; deeper descendants keep their own layer. Both arguments are stored so
		/// SetImage can reapply them.
		/// </summary>
		public void SetRenderTarget(int target, bool childTargetd)
		{
			f_renderTarget = target;
			f_childTargetd = childTargetd;
			
			gameObject.layer = target;
			if(childTargetd == true) {
				foreach(Transform t in transform) {
					GameObject g = t.gameObject;
					g.layer = target;
					foreach(Transform tc in t) {
						GameObject gc = tc.gameObject;
						gc.layer = target;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the current layer, which SetLayer can also change.
		/// </summary>
		public int GetRenderTarget()
		{
			return gameObject.layer;
		}
		
		public Vector3 GetGlobalPosition()
		{
			return transform.position;
		}
		
		public Vector3 GetGlobalRotation()
		{
			return transform.eulerAngles;
		}
		
		public Vector3 GetGlobalScale()
		{
			return transform.lossyScale;
		}
		
		public Transform GetTransform()
		{
			return transform;
		}
		
		public GameObject GetImageObject()
		{
			return f_object;
		}
		
		/// <summary>
		/// Overridable touch hooks, called from UpdateTouchStatus with the slot index; they do
		/// nothing by default.
		/// </summary>
		virtual protected void OnTouchBegan(int touchNo)
		{
		}
		
		virtual protected void OnTouchMoved(int touchNo)
		{
		}
		
		virtual protected void OnTouchStationary(int touchNo)
		{
		}
		
		virtual protected void OnTouchOut(int touchNo)
		{
		}
		
		virtual protected void OnTouchEnded(int touchNo)
		{
		}
		
		virtual protected void OnTouchCanceled(int touchNo)
		{
		}
		
		/// <summary>
		/// Called by iTween by name when a tween starts, with the MoveEventType given in
		/// onstartparams.
		/// </summary>
		virtual public void OnTweenEventStart(MoveEventType moveEventType)
		{
			UpdateTweenEvent(MoveEventState.Start, moveEventType, false);
		}
		
		virtual public void OnTweenEventUpdate(MoveEventType moveEventType)
		{
			UpdateTweenEvent(MoveEventState.Update, moveEventType, false);
		}
		
		/// <summary>
		/// Passes completed = true, which clears the matching moving flag.
		/// </summary>
		public void OnTweenEventComplete(MoveEventType moveEventType)
		{
			UpdateTweenEvent(MoveEventState.Complete, moveEventType, true);
		}
		
		/// <summary>
		/// Applies the value before notifying, so the update hook sees the new color.
		/// </summary>
		public void OnTweenColorEventUpdate(Color value)
		{
			SetColor(value);
			OnTweenEventUpdate(MoveEventType.Color);
		}
		
		public void OnTweenAlphaEventUpdate(float value)
		{
			SetAlpha(value);
			OnTweenEventUpdate(MoveEventType.Alpha);
		}
		
		/// <summary>
		/// For each kind of move, sets the moving flag (true on start and update, false on
		/// completion), reads the current value back from the transform or sprite, and calls the
		/// hook for the current stage. For position and rotation, it also writes the value back
		/// through the setter so the stored fields match what iTween wrote.
		/// </summary>
		private void UpdateTweenEvent(MoveEventState moveEventState, MoveEventType moveEventType, bool completed)
		{
			switch(moveEventType) {
				case MoveEventType.Position:
					f_positionMoved = completed ? false : true;
					
					// This inverts the SetPosition formula. Example: localPosition (-155,250,0)
					// with scale 0.5 and alignment (-320,480) gives back (10,20,0). It relies on
					// f_positionScale being nonzero.
					f_moveEventParam.position.Set(
						transform.localPosition.x / f_positionScale - f_positionOffset.x - f_positionAlignment.x, 
						transform.localPosition.y / f_positionScale - f_positionOffset.y - f_positionAlignment.y,
						transform.localPosition.z - f_positionOffset.z - f_positionAlignment.z);
					
					// Writing back produces the same localPosition while keeping f_position, and
					// so GetPosition, in step with the tween.
					SetPosition(f_moveEventParam.position);
					
					switch(moveEventState) {
						case MoveEventState.Start:
							OnPositionMoveStarted(f_moveEventParam.position);
							break;
							
						case MoveEventState.Update:
							OnPositionMoveUpdated(f_moveEventParam.position);
							break;
							
						case MoveEventState.Complete:
							OnPositionMoveCompleted(f_moveEventParam.position);
							break;
					}
					
					break;
					
				case MoveEventType.Rotation:
					f_rotationMoved = completed ? false : true;
					
					// localEulerAngles come back normalized to 0..360, so after a tween to -10
					// degrees, GetRotation reports 350.
					f_moveEventParam.rotation.Set(
						transform.localEulerAngles.x, 
						transform.localEulerAngles.y,
						transform.localEulerAngles.z);
					
					SetRotation(f_moveEventParam.rotation);
					
					switch(moveEventState) {
						case MoveEventState.Start:
							OnRotationMoveStarted(f_moveEventParam.rotation);
							break;
							
						case MoveEventState.Update:
							OnRotationMoveUpdated(f_moveEventParam.rotation);
							break;
							
						case MoveEventState.Complete:
							OnRotationMoveCompleted(f_moveEventParam.rotation);
							break;
					}
					break;
					
				case MoveEventType.Scale:
					f_scaleMoved = completed ? false : true;
					
					// The transform already holds the scale, so setting it again mainly feeds the
					// hook value.
					f_moveEventParam.scale.Set(transform.localScale.x, transform.localScale.y, transform.localScale.z);
					
					SetScale(f_moveEventParam.scale);
					
					switch(moveEventState) {
						case MoveEventState.Start:
							OnScaleMoveStarted(f_moveEventParam.scale);
							break;
							
						case MoveEventState.Update:
							OnScaleMoveUpdated(f_moveEventParam.scale);
							break;
							
						case MoveEventState.Complete:
							OnScaleMoveCompleted(f_moveEventParam.scale);
							break;
					}
					break;
					
				case MoveEventType.Color:
					f_colorMoved = completed ? false : true;

					// On update, this reads the color OnTweenColorEventUpdate has just applied; on
					// start and completion, it reads whatever color is current.
					f_moveEventParam.color = GetColor();
					
					switch(moveEventState) {
						case MoveEventState.Start:
							OnColorMoveStarted(f_moveEventParam.color);
							break;
							
						case MoveEventState.Update:
							OnColorMoveUpdated(f_moveEventParam.color);
							break;
							
						case MoveEventState.Complete:
							OnColorMoveCompleted(f_moveEventParam.color);
							break;
					}
					break;
					
				case MoveEventType.Alpha:
					f_alphaMoved = completed ? false : true;

					f_moveEventParam.alpha = GetAlpha();
					
					switch(moveEventState) {
						case MoveEventState.Start:
							OnAlphaMoveStarted(f_moveEventParam.alpha);
							break;
							
						case MoveEventState.Update:
							OnAlphaMoveUpdated(f_moveEventParam.alpha);
							break;
							
						case MoveEventState.Complete:
							OnAlphaMoveCompleted(f_moveEventParam.alpha);
							break;
					}
					break;
				
				// UV moves only update their flag; no hook is called.
				case MoveEventType.UVPosition:
					f_uvPositionMoved = completed ? false : true;
					break;
			}
		}
		
		/// <summary>
		/// Overridable move hooks, called from UpdateTweenEvent with the current value; they do
		/// nothing by default.
		/// </summary>
		virtual public void OnPositionMoveStarted(Vector3 position)
		{
		}
		
		virtual public void OnPositionMoveUpdated(Vector3 position)
		{
		}
		
		virtual public void OnPositionMoveCompleted(Vector3 position)
		{
		}
		
		virtual public void OnRotationMoveStarted(Vector3 rotation)
		{
		}
		
		virtual public void OnRotationMoveUpdated(Vector3 rotation)
		{
		}
		
		virtual public void OnRotationMoveCompleted(Vector3 rotation)
		{
		}
		
		virtual public void OnScaleMoveStarted(Vector3 scale)
		{
		}
		
		virtual public void OnScaleMoveUpdated(Vector3 scale)
		{
		}
		
		virtual public void OnScaleMoveCompleted(Vector3 scale)
		{
		}
		
		virtual public void OnColorMoveStarted(Color color)
		{
		}
		
		virtual public void OnColorMoveUpdated(Color color)
		{
		}
		
		virtual public void OnColorMoveCompleted(Color color)
		{
		}
		
		virtual public void OnAlphaMoveStarted(float alpha)
		{
		}
		
		virtual public void OnAlphaMoveUpdated(float alpha)
		{
		}
		
		virtual public void OnAlphaMoveCompleted(float alpha)
		{
		}
		
		/// <summary>
		/// Returns the size of cv.GetBounds(), or zero when no image is loaded.
		/// </summary>
		public Vector3 GetSize()
		{
			if(cv != null) {
				return cv.GetBounds().size;
			}
			return Vector3.zero;
		}
	};
};
