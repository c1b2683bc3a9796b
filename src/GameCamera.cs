using System;
using System.Collections;

using UnityEngine;

namespace Evlelia
{
	/// <summary>ゲームカメラ【Game camera】</summary>
	public class GameCamera : Task, IPositionable, IRotationable
	{
		/// <summary>ターゲットモード【Target mode】</summary>
		public enum TargetMode
		{
			Target3D = 0, // ターゲットモード3D【Target mode 3D】			
			Target2D = 1, // ターゲットモード2D【Target mode 2D】

			Num
		}

		/// <summary>投影モード【Projection mode】</summary>
		public enum ProjectionMode
		{
			Perspective = 0, // 透視モード【Perspective mode】
			Orthographic = 1, // 投影モード【Orthographic mode】

			Num
		}

        /// <summary>移動イベントパラメータークラス【MoveEventParam class】</summary>
		protected class MoveEventParam
		{
            /// <summary>ポジション【position】</summary>
            public Vector3 position = new Vector3();

            /// <summary>ローテーション【rotation】</summary>
            public Vector3 rotation = new Vector3();

		} // End of MoveEventParam

		/// <summary>カメラ【Camera】</summary>
		protected Camera f_camera; // カメラ【camera】

		/// <summary>ガイ記【GUILayer】</summary>
		protected GUILayer f_guiLayer; // ガイ記【GUILayer】

		/// <summary>オーディオ視聴者【audioListener】</summary>
		protected AudioListener f_audioListener; // オーディオ視聴者【audioListener】

		/// <summary>動いたポジション【Moved position】</summary>
		protected bool f_positionMoved; // 動いたポジション【position moved】

		/// <summary>動いたローテーション【Moved rotation】</summary>
		protected bool f_rotationMoved; // 動いたローテーション【rotation moved】

		/// <summary>移動ファー平面【Moved far plane】</summary>
		protected bool f_farMoved; // 移動ファー平面【far plane moved】

		/// <summary>移動フィールドオブビュー【Moved field of view】</summary>
		protected bool f_fieldOfViewMoved; // 移動フィールドオブビュー【field of view moved】

		/// <summary>移動イベントパラメーター【Move-Event Parameter】</summary>
		protected MoveEventParam f_moveEventParam = new MoveEventParam();
        
        /// <summary>ポジション【position】</summary>
        protected Vector3 f_position = new Vector3();

		/// <summary>ローテーション【rotation】</summary>
		protected Vector3 f_rotation = new Vector3();

		/// <summary>オウエイクメソッド（あって初回のイベント）【OnAwake method】</summary>
		public override void OnAwake()
		{
			// カメラ【camera】
			f_camera = gameObject.GetComponent<Camera>();

			// A camera component is added when none is present, so setters that use f_camera
			// without a null check can run after OnAwake.
			if (f_camera == null) {
				f_camera = gameObject.AddComponent<Camera>();
			}

			base.OnAwake();
		}

		/// <summary>オウエイクメソッド（毎回のイベント）【OnUpdate method】</summary>
		public override void OnUpdate()
		{
			bool isPaused = false;
			isPaused = f_paused;
			// Task updates stop while paused or while the global time scale is zero, so tweens
			// driven from here freeze as well.
			if ( isPaused == false && Utility.GetTimeScale() != 0) {

				base.OnUpdate();
			}
		}

		/// <summary>カメラの取得【Get of camera】</summary>
		public Camera GetCamera()
		{
			// Before OnAwake has run, f_camera is still null, so this falls back to looking up the
			// component.
			if ( f_camera != null)
				return f_camera;

			return gameObject.GetComponent<Camera>();
		}

		/// <summary>エグジットメソッド【Exit method】</summary>
		public virtual void Exit()
		{
			// Destroying the game object removes the camera together with any tweens attached to
			// it.
			UnityEngine.Object.Destroy(gameObject);
		}


		/// <summary>デフォルト設定【Default setting】</summary>
		public void SetDefaultSetting(TargetMode mode)
		{
			SetDefaultSetting(mode, false);
		}

		/// <summary>デフォルトセッティング【Default setting】</summary>
		public void SetDefaultSetting(TargetMode mode, bool audioListenerEnable)
		{			
			// SetAudioListener has an empty body, so audioListenerEnable currently has no effect
			// in either mode.
			SetAudioListener(audioListenerEnable);

			if (mode == TargetMode.Target2D) {
				// The 2D camera clears only depth, so it draws on top of what the 3D camera (depth
				// -1) already rendered.
				SetClearFlag(CameraClearFlags.Depth); // グリアフラッグ（重要）【Clflare flag】
				// SetCullingMask ORs a layer bit into the existing mask, so whatever layers were
				// already set remain visible.
				SetCullingMask(SystemWork.RENDER_TARGET_2D); // カルリンリングマスク【Cullinring mask】
				SetProjectionMode(ProjectionMode.Orthographic); // プロジェクションモードセッティング【Projection mode setting】
				SetOrthographicSize(480); // オーソグラフィックのサイズセッティング【Orthographic size setting】
				// A negative near plane keeps sprites visible on both sides of the camera's z
				// position in orthographic mode.
				SetNearClipPlane(-1000); // ニアクリッププレイン【near clip plane】
				SetFarClipPlane(1000); // ファークリッププレイン【far clip plane】
				// Viewport rect values are normalized, so anything above 1 reaches past the screen
				// edge; GameScreen.Adjust later replaces this rect.
				SetNormalizedViewPortRect(0, 0, 640, 960); // ノーマルビューポートの矩形サイズ設定【Normal view port rectangular size setting】
				SetDepth(0); // デプスセッティング【Depth setting】
			}
			else if (mode == TargetMode.Target3D) {
				SetAudioListener(audioListenerEnable); // オーディオリスナー【audioListener】
				SetClearFlag(CameraClearFlags.SolidColor); // グリアフラッグ（重要）【Clflare flag】
				SetCullingMask(SystemWork.RENDER_TARGET_3D); // カルリンリングマスク【Cullinring mask】
				SetProjectionMode(ProjectionMode.Perspective); // プロジェクションモードセッティング【Projection mode setting】
				SetFieldOfView(90); // フィールドオブビュー【Field of view】
				SetNearClipPlane(100); // ニアクリッププレイン【near clip plane】
				SetFarClipPlane(80000); // ファークリッププレイン【far clip plane】
				// As in 2D mode, the rect is in normalized units and GameScreen.Adjust later
				// overwrites it.
				SetNormalizedViewPortRect(0, 0, 3.2f, 4.8f); // ノーマルビューポートの矩形サイズ設定【Normal view port rectangular size setting】
				// Depth -1 makes this camera render before the 2D camera at depth 0.
				SetDepth(-1); // デプスセッティング【Depth setting】
				SetBackGroundColor(Utility.ToColor(198, 254, 248)); // BGのセッティング【Background seting】
			}
		}

		/// <summary>クリアフラッグの設定【Clear flag setting】</summary>
		public void SetClearFlag(CameraClearFlags flags)
		{
			f_camera.clearFlags = flags; // クリアフラッグ【Clear flag】
		}

		/// <summary>カリンフリのマスク設定【Culling mask setting】</summary>
		public void SetCullingMask(int target)
		{
			if (f_camera != null) {
				// Only the low five bits are used, so the target is read as a layer number from 0
				// to 31; for example 37 becomes layer 5.
				f_camera.cullingMask |= 1 << (target & 0x1f); // カリンフリのマスク【Cullinring mask】
			}
		}

		/// <summary>カリンフリのマスクのリセット【Reset of culling mask】</summary>
		public void ResetCullingMask()
		{
			if (f_camera != null) {
				// A mask of zero renders no layers until SetCullingMask adds some back.
				f_camera.cullingMask = 0; // カリンフリのマスク【Cullinring mask】
			}
		}

		/// <summary>バックグランドのカラー設定【Backgroung color setting】</summary>
		public void SetBackGroundColor(Color color)
		{
			f_camera.backgroundColor = color; // BGのカラー【Backgroung color】
		}

		/// <summary>プロジェクションのモード設定【Projection mode setting】</summary>
		public void SetProjectionMode(ProjectionMode mode)
		{
			f_camera.orthographic = (mode == ProjectionMode.Orthographic); // プロジェクションのモード【Projection mode】
		}

		/// <summary>ビューのフィールドの値設定【View field value setting】</summary>
		public void SetFieldOfView(float value)
		{
			if (f_camera != null) {
				f_camera.fieldOfView = value; // FOVの値【FOV value】
			}
		}

		/// <summary>FOVの値の取得【Get of FOV value】</summary>
		public float GetFieldOfView()
		{
			if (f_camera != null) {
				return f_camera.fieldOfView; // FOVの値【FOV value】
			}

			// Without a camera, 1.0 is returned, and an FOV tween would then start from that
			// value.
			return 1.0f;
		}

		/// <summary>ビューのフィールドの値移動【View field value Move】</summary>
		public void MoveFieldOfView(float value)
		{
			MoveFieldOfView(value, 0);
		}

		/// <summary>ビューのフィールドの値移動【View field value Move】</summary>
		public void MoveFieldOfView(float value, int time)
		{
			MoveFieldOfView(value, time, MoveMode.Linear);
		}

		/// <summary>ビューのフィールドの値移動【View field value Move】</summary>
		public void MoveFieldOfView(float value, int time, MoveMode moveMode)
		{
			MoveFieldOfView(value, time, moveMode, MoveLoopType.None);
		}

		/// <summary>ビューのフィールドの値移動【View field value Move】</summary>
		public void MoveFieldOfView(float value, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveFieldOfView(value, time, moveMode, loopType, 0);
		}

		/// <summary>ビューのフィールドの値移動【View field value Move】</summary>
		public void MoveFieldOfView(float value, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			// Time and delay are counted in frames; zero or negative applies the value at once
			// without a tween.
			if (time <= 0)
			{
				// 0の場合はアニメーション無しで設定する【Do not animated if the time is 0】
				SetFieldOfView(value);
			}
			else
			{
				// Frames are converted to seconds using the target frame rate; for example 30
				// frames at 60 fps gives 0.5 s. A target frame rate of -1 makes this negative.
				float t = (float)time / (float)(Application.targetFrameRate);
				float d = (float)delay / (float)(Application.targetFrameRate);

				Hashtable hash = new Hashtable();
				hash.Add("from", GetFieldOfView());
				hash.Add("to", value);
				hash.Add("time", t);
				  // The cast requires MoveMode and MoveLoopType to share their numeric values with
				  // iTween's EaseType and LoopType.
				  hash.Add("easetype", (iTween.EaseType)moveMode);
				hash.Add("looptype", (iTween.LoopType)loopType);
				hash.Add("delay", d);
				// 開始時に呼ばれるメソッド【Methods Called Start of】
				hash.Add("onstart", "OnTweenEventStart");
				// iTween calls these handlers by name on this game object, so renaming the handler
				// methods breaks the tween silently.
				hash.Add("onstartparams", MoveEventType.CameraFieldOfView);
				// 中間位置の値が変化する毎に呼ばれるメソッド【Change each method that is called the value of the middle position】
				hash.Add("onupdate", "OnTweenFieldOfViewEventUpdate");
				// 終了時に呼ばれるメソッド【Methods Called At the end of】
				hash.Add("oncomplete", "OnTweenEventComplete");
				hash.Add("oncompleteparams", MoveEventType.CameraFieldOfView);
				// ValueTo changes nothing by itself; the camera only changes through the onupdate
				// handler.
				iTween.ValueTo(gameObject, hash);
			}
		}

		/// <summary>オーソグラフィックのサイズ設定【Orthographic size setting】</summary>
		public void SetOrthographicSize(float size)
		{
			f_camera.orthographicSize = size; // オーソグラフィックのサイズ【Orthographic size】
		}

		/// <summary>ニアクリッププレインの値設定【Values of the near Clip Plane setting】</summary>
		public void SetNearClipPlane(float near)
		{
			f_camera.nearClipPlane = near; // ニアクリッププレインの値【values of the near clip plane】
		}

		/// <summary>ファークリッププレインの値設定【Far clip plane values of the setting】</summary>
		public void SetFarClipPlane(float far)
		{
			f_camera.farClipPlane = far; // ファークリッププレインの値【Far clip plane values】
		}

		/// <summary>ファークリッププレインの値移動【Far clip plane values of the moving】</summary>
		public void MoveFarClipPlane(float far, int time)
		{
			MoveFarClipPlane(far, time, MoveMode.Linear);
		}

		/// <summary>ファークリッププレインの値移動【Far clip plane values of the moving】</summary>
		public void MoveFarClipPlane(float far, int time, MoveMode moveMode)
		{
			MoveFarClipPlane(far, time, moveMode, MoveLoopType.None);
		}

		/// <summary>ファークリッププレインの値移動【Far clip plane values of the moving】</summary>
		public void MoveFarClipPlane(float far, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveFarClipPlane(far, time, moveMode, loopType, 0);
		}

		/// <summary>ファークリッププレインの値移動【Far clip plane values of the moving】</summary>
		public void MoveFarClipPlane(float far, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if (time <= 0)
			{
				// 0の場合はアニメーション無しで設定する【Do not animated if the time is 0】
				SetFarClipPlane(far);
			}
			else
			{
				float t = (float)time / (float)(Application.targetFrameRate);
				float d = (float)delay / (float)(Application.targetFrameRate);
				
				Hashtable hash = new Hashtable();
				// The tween starts from the current far plane, or from 1.0 when no camera exists.
				hash.Add("from", (f_camera != null) ? f_camera.farClipPlane : 1.0f);
				hash.Add("to", far);
				hash.Add("time", t);
				  hash.Add("easetype", (iTween.EaseType)moveMode);
				hash.Add("looptype", (iTween.LoopType)loopType);
				hash.Add("delay", d);
				// 開始時に呼ばれるメソッド【Methods Called Start of】
				hash.Add("onstart", "OnTweenEventStart");
				hash.Add("onstartparams", MoveEventType.CameraFar);
				// 中間位置の値が変化する毎に呼ばれるメソッド【Change each method that is called the value of the middle position】
				hash.Add("onupdate", "OnTweenFarEventUpdate");
				// 終了時に呼ばれるメソッド【Methods Called At the end of】
				hash.Add("oncomplete", "OnTweenEventComplete");
				hash.Add("oncompleteparams", MoveEventType.CameraFar);
				iTween.ValueTo(gameObject, hash);
			}
		}

		/// <summary>スケール変更なしの矩形サイズの設定【Rectangular size setting of no change scale】</summary>
		public void SetNormalizedViewPortRect(float x, float y, float w, float h)
		{
			f_camera.rect = new Rect(x,y,w,h); // ビューのポートのサイズ【Port size of the view】
		}

		/// <summary>スケールであり矩形のサイズ設定【Scale is rectangle of size setting】</summary>
		public void SetPixelRect(float x, float y, float w, float h)
		{
			f_camera.pixelRect = new Rect(x,y,w,h); // ビューのポートのサイズ【Port size of the view】
		}

		/// <summary>スケールであり矩形のサイズ設定【Scale is rectangle of size setting】</summary>
		public void SetPixelRect(Rect rect)
		{
			f_camera.pixelRect = rect; // ビューのポートのサイズ【Port size of the view】
		}

		/// <summary>デプスの値の設定【Setting of depth values】</summary>
		public void SetDepth(float depth)
		{
			f_camera.depth = depth; // 表示の優先度【Depth value】
		}

		/// <summary>フック対象ゲームオブジェクトの設定【Hook object game object setting】</summary>
		public void SetHookGameObject(GameObject hookObject)
		{
			if (hookObject == null)
				transform.parent = null;
			else
				transform.parent = hookObject.transform;
		}
	
		/// <summary>オーディオリスナーの設定【AudioListener setting】</summary>
		public void SetAudioListener(bool enable)
		{
		}

		/// <summary>ポジションの設定【Setting of position】</summary>
		public virtual void SetPosition(float x, float y, float z)
		{
            f_position.x = x;
            f_position.y = y;
            f_position.z = z;

            // The camera's local position is set from the cached f_position, and GetPosition
            // returns that cache rather than the transform.
            float xx = f_position.x;
            float yy = f_position.y;
            float zz = f_position.z;
            transform.localPosition = new Vector3(xx, yy, zz); // ローカルのポジション【Local position】
		}

		/// <summary>ポジションの設定【Setting of position】</summary>
		public virtual void SetPosition(Vector3 position)
		{
			SetPosition(position.x, position.y, position.z);
		}

		/// <summary>ポジションの取得【Get of position】</summary>
		public Vector3 GetPosition()
		{
			return new Vector3(f_position.x, f_position.y, f_position.z);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if (time <= 0)
			{
                // 0の場合はアニメーション無しで設定する【Do not animated if the time is 0】
                SetPosition(x, y, z);
			}
			else
			{
				float t = (float)time / (float)(Application.targetFrameRate);
				float d = (float)delay / (float)(Application.targetFrameRate);

				Hashtable hash = new Hashtable();
				hash.Add("x", x);
				hash.Add("y", y);
				hash.Add("z", z);
				hash.Add("time", t);
				// islocal makes iTween move localPosition, which matches SetPosition and the
				// position read in UpdateTweenEvent.
				hash.Add("islocal", true);
				  hash.Add("easetype", (iTween.EaseType)moveMode);
				hash.Add("looptype", (iTween.LoopType)loopType);
				hash.Add("delay", d);
				hash.Add("onstart", "OnTweenEventStart");
				hash.Add("onstartparams", MoveEventType.Position);
				hash.Add("onupdate", "OnTweenEventUpdate");
				hash.Add("onupdateparams", MoveEventType.Position);
				hash.Add("oncomplete", "OnTweenEventComplete");
				hash.Add("oncompleteparams", MoveEventType.Position);
				// Unlike MoveRotation, this does not raise f_positionMoved before the tween; the
				// flag only becomes true when the onstart callback arrives, after any delay.
				iTween.MoveTo(gameObject, hash);
			}
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			MovePosition(position.x, position.y, position.z, time, moveMode, loopType, delay);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MovePosition(x, y, z, time, moveMode, loopType, 0);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MovePosition(position, time, moveMode, loopType, 0);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(float x, float y, float z, int time, MoveMode moveMode)
		{
			MovePosition(x, y, z, time, moveMode, MoveLoopType.None, 0);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(Vector3 position, int time, MoveMode moveMode)
		{
			MovePosition(position, time, moveMode, MoveLoopType.None);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(float x, float y, float z, int time)
		{
			MovePosition(x, y, z, time, MoveMode.Linear);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(Vector3 position, int time)
		{
			MovePosition(position, time, MoveMode.Linear);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(float x, float y, float z)
		{
			MovePosition(x, y, z, 0);
		}

		/// <summary>ポジションの移動【Position of move】</summary>
		public virtual void MovePosition(Vector3 position)
		{
			MovePosition(position, 0);
		}

		/// <summary>ポジションの移動中かどうかを確認【Confirmation is move of position or not】</summary>
		public virtual bool IsPositionMoving()
		{
			return f_positionMoved;
		}

		/// <summary>ポジションの移動のキャンセル【Cancellation of position move】</summary>
		public virtual void CancelMovePosition()
		{
			// Stopping by type "move" halts every move tween on this object, not only the ones
			// started here.
			iTween.Stop(gameObject, "move");
			f_positionMoved = false;
		}

		/// <summary>ローテーションの設定【Setting of rotation】</summary>
		public virtual void SetRotation(float x, float y, float z)
		{
			f_rotation.Set(x, y, z);
			transform.localRotation = Quaternion.Euler(x, y, z); // ローカルのローテーション【Local rotation】
		}

		/// <summary>ローテーションの設定【Setting of rotation】</summary>
		public virtual void SetRotation(Vector3 rotation)
		{
			SetRotation(rotation.x, rotation.y, rotation.z);
		}

		/// <summary>ローテーションの取得【Get of rotation】</summary>
		public Vector3 GetRotation()
		{
			return new Vector3(f_rotation.x, f_rotation.y, f_rotation.z);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			if (time <= 0)
			{
				// 0の場合はアニメーション無しで設定する【Do not animated if the time is 0】
				SetRotation(x, y, z);
			}
			else
			{
				float t = (float)time / (float)(Application.targetFrameRate);
				float d = (float)delay / (float)(Application.targetFrameRate);

				Hashtable hash = new Hashtable();
				hash.Add("x", x);
				hash.Add("y", y);
				hash.Add("z", z);
				hash.Add("time", t);
				  hash.Add("easetype", (iTween.EaseType)moveMode);
				hash.Add("looptype", (iTween.LoopType)loopType);
				hash.Add("delay", d);
				// 開始時に呼ばれるメソッド【Methods Called Start of】
				hash.Add("onstart", "OnTweenEventStart");
				hash.Add("onstartparams", MoveEventType.Rotation);
				// 中間位置の値が変化する毎に呼ばれるメソッド【Change each method that is called the value of the middle position】
				hash.Add("onupdate", "OnTweenEventUpdate");
				hash.Add("onupdateparams", MoveEventType.Rotation);
				// 終了時に呼ばれるメソッド【Methods Called At the end of】
				hash.Add("oncomplete", "OnTweenEventComplete");
				hash.Add("oncompleteparams", MoveEventType.Rotation);
				// The flag is raised before the tween starts, so IsRotationMoving returns true
				// during the delay as well.
				f_rotationMoved = true;
				iTween.RotateTo(gameObject, hash);
			}
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType, int delay)
		{
			MoveRotation(rotation.x, rotation.y, rotation.z, time, moveMode, loopType, delay);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveRotation(x, y, z, time, moveMode, loopType, 0);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType)
		{
			MoveRotation(rotation, time, moveMode, loopType, 0);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(float x, float y, float z, int time, MoveMode moveMode)
		{
			MoveRotation(x, y, z, time, moveMode, MoveLoopType.None);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(Vector3 rotation, int time, MoveMode moveMode)
		{
			MoveRotation(rotation, time, moveMode, MoveLoopType.None);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(float x, float y, float z, int time)
		{
			MoveRotation(x, y, z, time, MoveMode.Linear);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(Vector3 rotation, int time)
		{
			MoveRotation(rotation, time, MoveMode.Linear);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(float x, float y, float z)
		{
			MoveRotation(x, y, z, 0);
		}

		/// <summary>ローテーションの移動【Rotation of move】</summary>
		public virtual void MoveRotation(Vector3 rotation)
		{
			MoveRotation(rotation, 0);
		}

		/// <summary>ローテーションの移動中かどうかを確認【Confirmation is move of rotation or not】</summary>
		public virtual bool IsRotationMoving()
		{
			Debug.Log("IsRotationMoving = " + f_rotationMoved);
			return f_rotationMoved;
		}

		/// <summary>ローテーションの移動のキャンセル【Cancellation of rotation move】</summary>
		public virtual void CancelMoveRotation()
		{
			// This stops every rotate tween on this object.
			iTween.Stop(gameObject, "rotate");
			f_rotationMoved = false;
		}

		/// <summary>イベント開始時のトゥイーンイベント【Tween event at the start of the event】</summary>
		public virtual void OnTweenEventStart(MoveEventType moveEventType)
		{
			UpdateTweenEvent(MoveEventState.Start, moveEventType, false);
		}

		/// <summary>イベント更新時のトゥイーンイベント【Tween event at the update of the event】</summary>
		public virtual void OnTweenEventUpdate(MoveEventType moveEventType)
		{
			UpdateTweenEvent(MoveEventState.Update, moveEventType, false);
		}

		/// <summary>ferの移動でのイベント更新時コール関数【call function when update event on far moved】</summary>
		public void OnTweenFarEventUpdate(float value)
		{
			SetFarClipPlane(value);
			OnTweenEventUpdate(MoveEventType.CameraFar);
		}

		/// <summary>FOVの移動でのイベント更新時コール関数【call function when update event on FOV moved】</summary>
		public void OnTweenFieldOfViewEventUpdate(float value)
		{
			SetFieldOfView(value);
			OnTweenEventUpdate(MoveEventType.CameraFieldOfView);
		}

		/// <summary>イベント終了時のトゥイーンイベント【Tween event at the end of the event】</summary>
		public void OnTweenEventComplete(MoveEventType moveEventType)
		{
			UpdateTweenEvent(MoveEventState.Complete, moveEventType, true);
		}

		/// <summary>トゥイーンイベント更新【TweenEvent Update】</summary>
		private void UpdateTweenEvent(MoveEventState moveEventState, MoveEventType moveEventType, bool completed)
		{
			// Each callback copies the tweened transform back into the cached position or
			// rotation, keeping GetPosition and GetRotation in step during animation.
			switch(moveEventType)
			{
			case MoveEventType.Position:
				f_positionMoved = (!completed);
				f_moveEventParam.position.Set(
					transform.localPosition.x,
					transform.localPosition.y,
					transform.localPosition.z);
				// SetPosition writes the same value back to localPosition, which matters only for
				// overrides of SetPosition.
				SetPosition(f_moveEventParam.position);
				switch(moveEventState)
				{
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
				f_rotationMoved = (!completed);
				// Euler angles read back from the transform are normalized to 0 to 360, so the
				// cache can differ from the requested angles; for example -90 is read back as 270.
				f_moveEventParam.rotation.Set(
					transform.localEulerAngles.x,
					transform.localEulerAngles.y,
					transform.localEulerAngles.z);
				SetRotation(f_moveEventParam.rotation);
				switch(moveEventState)
				{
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
			case MoveEventType.CameraFar:
				// The far-plane and FOV flags are only ever set to true here, including on
				// completion, and nothing shown clears them.
				f_farMoved = true;
				break;
			case MoveEventType.CameraFieldOfView:
				f_fieldOfViewMoved = true;
				break;
			}
		}

		/// <summary>ポジションの移動イベント開始【The start of the move event of position】</summary>
		public virtual void OnPositionMoveStarted(Vector3 position)
		{
		}

		/// <summary>ポジションの移動イベント更新【Update the move event of position】</summary>
		public virtual void OnPositionMoveUpdated(Vector3 position)
		{
		}

		/// <summary>ポジションの移動イベント終了【The end of the move event of position】</summary>
		public virtual void OnPositionMoveCompleted(Vector3 position)
		{
		}

		/// <summary>ローテーションの移動イベント開始【The start of the move event of rotation】</summary>
		public virtual void OnRotationMoveStarted(Vector3 rotation)
		{
		}

		/// <summary>ローテーションの移動イベント更新【Update the move event of rotation】</summary>
		public virtual void OnRotationMoveUpdated(Vector3 rotation)
		{
		}

		/// <summary>ローテーションの移動イベント終了【The end of the move event of rotation】</summary>
		public virtual void OnRotationMoveCompleted(Vector3 rotation)
		{
		}

	} // End of GameCamera
}
