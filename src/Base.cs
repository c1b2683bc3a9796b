using UnityEngine;

namespace Evlelia
{
	public class Base : MonoBehaviour
	{
		/// <summary>
		/// Pause group.
		/// </summary>
		public enum PauseGroup {
			Default = 0,
			User01, User02, User03, User04, User05, User06, User07, User08, User09, User10,
			User11, User12, User13, User14, User15, User16, User17, User18, User19, User20,
			User21, User22, User23, User24, User25, User26, User27, User28, User29, User30,
			/// <summary>
			/// System is bit 31 of a 32-bit mask; Num is one past it and is not a valid group.
			/// </summary>
			System = 31,
			Num
		};

		protected PauseGroup f_pauseGroup = PauseGroup.Default;		///< ポーズグループ

		protected bool f_paused;										///< ポーズ状態
		protected bool f_updated = true;								///< 更新可能状態

		private static Vector3 f_baseScaleFor3D = Vector3.one;				///< ベーススケール3D
		private static Vector3 f_baseScaleFor2D = Vector3.one;				///< ベーススケール2D

		/// <summary>
		/// The f_pause mask.
		/// </summary>
		static private int f_pauseMask = 0;								///< ポーズマスク

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected void Awake()
		{
			// Every Awake resets the shared 3D base scale to 0.1 on each axis, overwriting any
			// value set through the baseScaleFor3D setter.
			f_baseScaleFor3D.Set(0.1f, 0.1f, 0.1f);
			
			OnAwake();
		}
		
		/// <summary>
		/// Raises the awake event.
		/// </summary>
		public virtual void OnAwake()
		{
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected void Start()
		{
			OnStart();
		}

		/// <summary>
		/// Raises the start event.
		/// </summary>
		public virtual void OnStart()
		{
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		protected void Update()
		{
			if(f_updated) {
				OnUpdate();
			}
		}
		
		/// <summary>
		/// Raises the update event.
		/// </summary>
		public virtual void OnUpdate()
		{
		}

		/// <summary>
		/// Lates the update.
		/// </summary>
		protected void LateUpdate()
		{
			// Late update runs before the pause check, so a group paused this frame still gets one
			// more OnLateUpdate.
			if(! f_paused) {
				OnLateUpdate();
			}
			
			// OnPause fires only on a change of state, so repeated pause requests for the same
			// group do not call it again.
			if(CheckPause(f_pauseGroup)) {
				if(! f_paused) {
					f_updated = false;
					f_paused = true;
					OnPause(true);
				}
			}
			else {
				if(f_paused) {
					f_updated = true;
					f_paused = false;
					OnPause(false);
				}
			}
		}
		
		/// <summary>
		/// Raises the late update event.
		/// </summary>
		public virtual void OnLateUpdate()
		{
		}

		/// <summary>
		/// Raises the suspend event.
		/// </summary>
		public virtual void OnApplicationPause(bool pause)
		{
			if (pause) {
				OnSuspend();
			} else {
				OnResume();
			}
		}

		/// <summary>
		/// Raises the suspend event.
		/// </summary>
		public virtual void OnSuspend()
		{
		}

		/// <summary>
		/// Raises the resume event.
		/// </summary>
		public virtual void OnResume()
		{
		}

		/// <summary>
		/// Raises the application quit event.
		/// </summary>
		public virtual void OnApplicationQuit()
		{
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public virtual void OnDestroy()
		{
		}

		/// <summary>
		/// Raises the enable event.
		/// </summary>
		protected void OnEnable()
		{
		}

		/// <summary>
		/// Raises the disable event.
		/// </summary>
		protected void OnDisable()
		{
		}

		/// <summary>
		/// Pause the specified pauseGroup and paused.
		/// </summary>
		/// <param name="pauseGroup">Pause group.</param>
		/// <param name="paused">If set to <c>true</c> paused.</param>
		protected static void Pause(PauseGroup pauseGroup, bool paused)
		{
			// グループが範囲外なら戻る
			if(pauseGroup < 0 || pauseGroup > PauseGroup.Num - 1) {
				return;
			}
			
			if(paused) {
				// Each group owns one bit of a static mask shared by all instances, so pausing a
				// group affects every object in it at once.
				f_pauseMask |= 1 << ((int)pauseGroup & 0x1f);
			}
			else {
				f_pauseMask &= ~(1 << ((int)pauseGroup & 0x1f));
			}
		}

		/// <summary>
		/// Checks the pause.
		/// </summary>
		/// <returns><c>true</c>, if pause was checked, <c>false</c> otherwise.</returns>
		/// <param name="pauseGroup">Pause group.</param>
		protected static bool CheckPause(PauseGroup pauseGroup)
		{
			// No range check here; groups outside 0 to 31 are not guarded as they are in Pause.
			return (f_pauseMask & (1 << (int)pauseGroup)) != 0 ? true : false;
		}
		
		/// <summary>
		/// Sets the pause group.
		/// </summary>
		/// <param name="pauseGroup">Pause group.</param>
		public void SetPauseGroup(PauseGroup pauseGroup)
		{
			f_pauseGroup = pauseGroup;
		}

		/// <summary>
		/// Gets the pause group.
		/// </summary>
		/// <returns>The pause group.</returns>
		public PauseGroup GetPauseGroup()
		{
			return f_pauseGroup;
		}

		/// <summary>
		/// Raises the pause event.
		/// </summary>
		/// <param name="paused">If set to <c>true</c> paused.</param>
		public virtual void OnPause(bool paused)
		{
		}
		
		/// <summary>
		/// Determines whether this instance is pausing.
		/// </summary>
		/// <returns><c>true</c> if this instance is pausing; otherwise, <c>false</c>.</returns>
		public bool IsPausing()
		{
			return f_paused;
		}

		/// <summary>
		/// Sets the name.
		/// </summary>
		/// <param name="name">Name.</param>
		public void SetName(string name)
		{
			gameObject.name = name;
		}
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <returns>The name.</returns>
		public string GetName()
		{
			return gameObject.name;
		}

		/// <summary>
		/// Sets the tag.
		/// </summary>
		/// <param name="tag">Tag.</param>
		public void SetTag(string tag)
		{
			gameObject.tag = tag;
		}
		/// <summary>
		/// Gets the tag.
		/// </summary>
		/// <returns>The tag.</returns>
		public string GetTag()
		{
			return gameObject.tag;
		}

		/// <summary>
		/// Gets the game object.
		/// </summary>
		/// <returns>The game object.</returns>
		public GameObject GetGameObject()
		{
			return gameObject;
		}

		/// <summary>
		/// Sets the parent.
		/// </summary>
		/// <param name="go">Go.</param>
		public void SetParent(GameObject go)
		{
			if(go == null) {
				transform.parent = null;
			}
			else {
				transform.parent = go.transform;
			}
		}
		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <returns>The parent.</returns>
		public GameObject GetParent()
		{
			// Throws if the object has no parent.
			return transform.parent.gameObject;
		}

		protected GameScreen gameScreen {
			get { return SystemWork.gameScreen; }
		}

		protected SoundPlayer soundPlayer {
			get { return SystemWork.soundPlayer; }
		}

		protected TouchPointer touchPointer {
			get { return SystemWork.touchPointer; }
		}

		protected PrefabDatabase pdb {
			get { return PrefabDatabase.GetInstance(); }
		}

		protected static Vector3 baseScaleFor3D{
			set { f_baseScaleFor3D = value; }
			get { return f_baseScaleFor3D; }
		}
		
		protected static Vector3 baseScaleFor2D{
			set { f_baseScaleFor2D = value; }
			get { return f_baseScaleFor2D; }
		}
	}
}
