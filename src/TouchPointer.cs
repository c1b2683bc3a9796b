/*
 * Tracks up to two touches per frame and exposes their screen points, world-space positions,
 * held-frame counts and a two-finger pinch distance. It sits in the System pause group. OnUpdate
 * does all the work once SetTargetCamera has supplied a camera: it resets every slot's status to
 * None, reads Input touches into slots indexed by fingerId, then updates the pinch state from
 * slots 0 and 1. The getters only read arrays filled there, clamping the slot index into range,
 * and OnResume marks touches still in progress as Canceled.
 */
using UnityEngine;

namespace Evlelia {
    //=============================================================================
    // マウス入力の制御
    //=============================================================================
	public class TouchPointer : Sprite {
        // 定数
        private const int TOUCH_MAX = 2;
        /// <summary>
        /// Stays null until SetTargetCamera is called, and while it is null OnUpdate leaves every
        /// stored value unchanged.
        /// </summary>
        private Camera f_targetCamera;
        private Vector2[] f_touchPoints	    = new Vector2[TOUCH_MAX];	// 座標
        private Vector2[] f_lastTouchPoints	= new Vector2[TOUCH_MAX];	// 座標
        private Vector2[] f_touchBeganPoints = new Vector2[TOUCH_MAX]; // タッチ開始座標
        private Vector2[] f_touchEndedPoints = new Vector2[TOUCH_MAX]; // タッチ終了座標
        /// <summary>
        /// World-space positions relative to the screen center, derived in OnUpdate from the pixel
        /// points.
        /// </summary>
        private Vector3[] f_touchPositions	= new Vector3[TOUCH_MAX];	// 座標
        /// <summary>
        /// Frames a finger has been down: reset to 0 on Began, raised by one on each Moved or
        /// Stationary frame, and left as is on Ended or Canceled.
        /// </summary>
        private int[] f_touchTimes	        = new int[TOUCH_MAX];       // タッチ開始からの経過時間
		private bool f_pinching;
		/// <summary>
		/// Current distance between the two touch points minus f_firstDistance. It is 0 on the
		/// frame a pinch starts and whenever no pinch is active.
		/// </summary>
		private float f_pinchDistance;
		/// <summary>
		/// Pixel distance between slots 0 and 1 on the frame the pinch began.
		/// </summary>
		private float f_firstDistance;

        //-------------------------------------------------------
        // OnAwake
        //-------------------------------------------------------
        public override void OnAwake() {
            base.OnAwake();
            // 停止しても処理が通るように設定
            SetPauseGroup(Base.PauseGroup.System);

            // タッチ座標とステータスを初期化
            for (var i = 0; i < TOUCH_MAX; i++) {
                f_touchPoints[i]		= Vector2.zero;
                f_lastTouchPoints[i]	= Vector2.zero;
                f_touchBeganPoints[i]	= Vector2.zero;
                f_touchEndedPoints[i]	= Vector2.zero;
                f_touchTimes[i]         = 0;
            }
        }

        //-------------------------------------------------------
        // OnUpdate
        //-------------------------------------------------------
        public override void OnUpdate() {
            base.OnUpdate();
            if (f_targetCamera != null) {
	            // In v times mul the camera rect height cancels, leaving 2 * orthographicSize /
	            // Screen.height world units per pixel. Example: orthographicSize 5 on a 600 by
	            // 1000 screen gives 0.01, so a touch at (400, 750) maps to ((400-300)*0.01,
	            // (750-500)*0.01) = (1, 2.5).
	            var v = f_targetCamera.orthographicSize /
	            	(f_targetCamera.rect.height / 2);
	            var mul = f_targetCamera.rect.height / Screen.height;

                for (var i = 0; i < TOUCH_MAX; i++) {
                    // Statuses are cleared first, so a slot with no touch reported this frame
                    // reads None and an Ended status lasts one frame only.
                    f_touchStatus[i] = TouchStatus.None;
                }

	            if (Input.touchCount > 0) {
	            	// Only the first two touches that Input reports are read.
	            	var count = Utility.Clamp(Input.touchCount, 0, TOUCH_MAX);
	            	for (var j = 0; j < count; j++) {
			            Touch t = Input.GetTouch(j);
	                    var fingerId = t.fingerId;
	                    // Slots are chosen by fingerId, not by order, so a touch with fingerId 2
	                    // or higher is skipped even when it is among the first two.
	                    if (TOUCH_MAX <= fingerId) continue;
						switch(t.phase) {
						case TouchPhase.Began:
                            f_touchStatus[fingerId] = TouchStatus.Began;
                            // 時間を0から始めるように設定
                            f_touchTimes[fingerId] = 0;
                            break;
						case TouchPhase.Moved:
                            f_touchStatus[fingerId] = TouchStatus.Moved;
                            // 時間を進める
                            f_touchTimes[fingerId] += 1;
                            break;
						case TouchPhase.Stationary:
                            f_touchStatus[fingerId] = TouchStatus.Stationary;
                            // 時間を進める
                            f_touchTimes[fingerId] += 1;
                            break;
						case TouchPhase.Ended:
                            f_touchStatus[fingerId] = TouchStatus.Ended;
                            break;
						case TouchPhase.Canceled:
                            f_touchStatus[fingerId] = TouchStatus.Canceled;
                            break;
						}
			            var pos = t.position;
						// タッチ開始座標を更新
						if(t.phase == TouchPhase.Began){
							f_touchBeganPoints[fingerId].Set(pos.x, pos.y);
						}
						// タッチ終了座標を更新
						if(t.phase == TouchPhase.Ended){
							f_touchEndedPoints[fingerId].Set(pos.x, pos.y);
						}
						// The old point is copied before being overwritten, so the current point
						// minus the last one gives this frame's movement. On Began it still holds
						// where that finger was last seen.
						f_lastTouchPoints[fingerId].Set(f_touchPoints[fingerId].x, f_touchPoints[fingerId].y);
						f_touchPoints[fingerId].Set(pos.x, pos.y);
	                    pos.x = (pos.x - (Screen.width / 2)) * v * mul;
	                    pos.y = (pos.y - (Screen.height / 2)) * v * mul;
	                    f_touchPositions[fingerId].Set(pos.x, pos.y, 0);
	            	}
	            }

                // A pinch starts on the first frame that slots 0 and 1 both have a status other
                // than None, and it ends when either slot goes back to None; an Ended slot still
                // counts for its frame. Example: fingers 200 pixels apart at the start and 260 now
                // give 60, while 150 would give -50.
                if (!f_pinching) {
                    if (f_touchStatus[0] != TouchStatus.None && f_touchStatus[1] != TouchStatus.None) {
                        var p1 = f_touchPoints[0];
                        var p2 = f_touchPoints[1];
                        f_firstDistance = Utility.CalcDistance(p1.x, p1.y, p2.x, p2.y);
                        f_pinching = true;
                    }
                    f_pinchDistance = 0;
                } else {
                    if (f_touchStatus[0] == TouchStatus.None || f_touchStatus[1] == TouchStatus.None) {
                        f_pinchDistance = 0;
                        f_pinching = false;
                    } else {
                        var p1 = f_touchPoints[0];
                        var p2 = f_touchPoints[1];
                        f_pinchDistance = Utility.CalcDistance(p1.x, p1.y, p2.x, p2.y) - f_firstDistance;
                        f_pinching = true;
                    }
                }
	        }
        }

        //-------------------------------------------------------
        //	ゲームの復帰
        //-------------------------------------------------------
        public override void OnResume() {
            base.OnResume();
            for (var i = 0; i < TOUCH_MAX; i++) {
                // Touches in progress when the game resumes are reported as Canceled; slots that
                // are None or already Ended keep their status.
                if (f_touchStatus[i] != TouchStatus.None && f_touchStatus[i] != TouchStatus.Ended) {
                    f_touchStatus[i] = TouchStatus.Canceled;
                }
            }
        }

        // タッチ座標3D取得
        public Vector3 GetTouchPosition() {
            return GetTouchPosition(0);
        }

		// タッチ座標3D取得
		public Vector3 GetTouchPosition(int touchNo) {
            // Out-of-range indexes are clamped, not rejected: -3 reads slot 0 and 7 reads slot 1.
            if (touchNo < 0) touchNo = 0;
            else if (TOUCH_MAX <= touchNo) touchNo = TOUCH_MAX-1;
			return f_touchPositions[touchNo];
		}

		// タッチ状態取得
		public TouchStatus GetTouchStatus(int touchNo) {
			return f_touchStatus[touchNo];
		}

		// タッチ座標2D取得
		public Vector2 GetTouchPoint() {
			return GetTouchPoint(0);
		}

		// タッチ座標2D取得
		public Vector2 GetTouchPoint(int touchNo) {
            if (touchNo < 0) touchNo = 0;
            else if (TOUCH_MAX <= touchNo) touchNo = TOUCH_MAX-1;
			return f_touchPoints[touchNo];
		}

		// 直前のタッチ座標2D取得
		public Vector2 GetLastTouchPoint() {
			return GetLastTouchPoint(0);
		}

		// 直前のタッチ座標2D取得
		public Vector2 GetLastTouchPoint(int touchNo) {
            if (touchNo < 0) touchNo = 0;
            else if (TOUCH_MAX <= touchNo) touchNo = TOUCH_MAX-1;
			return f_lastTouchPoints[touchNo];
		}

		// タッチ開始座標2D取得
		public Vector2 GetTouchBeganPoint() {
			return GetTouchBeganPoint(0);
		}

		// タッチ開始座標2D取得
		public Vector2 GetTouchBeganPoint(int touchNo) {
            if (touchNo < 0) touchNo = 0;
            else if (TOUCH_MAX <= touchNo) touchNo = TOUCH_MAX-1;
			return f_touchBeganPoints[touchNo];
		}

		// タッチ終了座標2D取得
		public Vector2 GetTouchEndedPoint() {
			return GetTouchEndedPoint(0);
		}

		// タッチ終了座標2D取得
		public Vector2 GetTouchEndedPoint(int touchNo) {
            if (touchNo < 0) touchNo = 0;
            else if (TOUCH_MAX <= touchNo) touchNo = TOUCH_MAX-1;
			return f_touchEndedPoints[touchNo];
		}

        // タッチされている個数を返します。(ボタン、パッド、パッドボタンを除く)
        public int GetTouchCount() {
            var count = 0;
            for (var i = 0; i < TOUCH_MAX; i++) {
            	// Canceled slots still count as touching; only None and Ended are excluded.
            	if (f_touchStatus[i] != TouchStatus.None && f_touchStatus[i] != TouchStatus.Ended) {
            		count++;
            	}
			}
            return count;
        }

        // カメラ設定
        public void SetTargetCamera(Camera targetCamera) {
            f_targetCamera = targetCamera;
        }

        // 指を置いた時間を取得
        public int GetTouchTime() {
            return GetTouchTime(0);
        }

        // 指を置いた時間を取得
        public int GetTouchTime(int touchNo) {
            if (touchNo < 0) touchNo = 0;
            else if (TOUCH_MAX <= touchNo) touchNo = TOUCH_MAX-1;
            return f_touchTimes[touchNo];
        }

        /// <summary>
        /// True from the frame both slots become active until either returns to None.
        /// </summary>
        public bool IsPinching() {
            return f_pinching;
        }

        public float GetPinchDistance() {
            return f_pinchDistance;
        }
	}
}
