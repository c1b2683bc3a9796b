/*
 * Wraps a 3D model in a Unity component. SetModel instantiates or adopts a GameObject, parents it
 * here, and registers it and each descendant as an ObjectInfo with its own UITweenListener, plus
 * one MaterialInfo per renderer material. Whole-model calls act on this transform or loop over
 * those lists. Prefab calls act on the first part whose GameObject name matches. Timed moves are
 * iTween tweens with times given in frames, and their callbacks return through UpdateTweenEvent,
 * which stores the value minus its offset. OnUpdate advances a queue of AnimationParam entries,
 * and OnLateUpdate turns the model for billboarding.
 */
namespace Evlelia {

	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

/// <summary>
/// Implements the colour, position, rotation and scale interfaces on top of Base. The logical
/// position, rotation and scale are kept apart from additive offsets, and the setters write value
/// plus offset to the transform.
/// </summary>
public class Model : Base, IColorable, IPositionable, IRotationable, IScalable {

	/// <summary>
	/// Values equal those of Unity's WrapMode (Default 0, Once 1, Loop 2, PingPong 4, ClampForever
	/// 8), so PlayAnimation and SetWrapMode can cast straight across.
	/// </summary>
	public enum AnimationWrapMode
	{
		Default	= 0,
		// Play once and stop at last frame
		Once = 1,
		// Loop forever
		Loop = 2,
		// Ping pong back and forth
		PingPong = 4,
		// Clamp time and at the range and keep playing
		ClampForever = 8,
	}

	/// <summary>
	/// Values match Unity's PlayMode (StopSameLayer 0, StopAll 4), so PlayAnimation casts the field
	/// directly when calling Play or CrossFade.
	/// </summary>
	public enum AnimationPlayMode
	{
		StopSameLayer	= 0,	// stop all animations that are on the same layer
		StopAll			= 4,	// Stops all playing animations that was started with Play or CrossFade
	};

	/// <summary>
	/// Chooses which components of the object-to-camera vector UpdateBillBoard keeps. Each named
	/// axis survives and the rest are zeroed; All keeps all three.
	/// </summary>
	public enum BillBoardType
	{
		All,
		X,
		Y,
		Z,
		XY,
		XZ,
		YZ
	};

	//======================================================================
	// Private Consts.
	//======================================================================

	private const string COLOR_PROPERTY_DEFAULT_COLOR = "_Color";
	/// <summary>
	/// AddMaterialInfo checks these colour property names on each material in the order
	/// _CharaColor, _MaterialColor, then _Color, and the first one found becomes that material's
	/// colour property.
	/// </summary>
	private const string COLOR_PROPERTY_CHARA_COLOR = "_CharaColor";
	private const string COLOR_PROPERTY_MATERIAL_COLOR = "_MaterialColor";
	/// <summary>
	/// Float property read as the default intensity when a material has it. Materials without it
	/// get no intensity name, and the intensity setters leave them alone.
	/// </summary>
	private const string INTENSITY_PROPERTY_DEFAULT = "_MainTexInetnsity";

	//======================================================================
	// Inner Classes.
	//======================================================================

	public class AnimationParam {

		/// <summary>
		/// One queued animation request, filled by AddAnimationParam and consumed by PlayAnimation.
		/// clossFadeTime is in frames, and zero or less means play without a cross-fade.
		/// </summary>
		public string animationName;
		public AnimationWrapMode animationWapMode;
		public bool directionForward = true;
		public AnimationPlayMode animationPlayMode;
		public int clossFadeTime;

	}

	/// <summary>
	/// Registration of one part of the model: the part's GameObject and the UITweenListener that
	/// AddObjectInfo attached to it. The listener tracks whether the part's prefab tweens are
	/// running.
	/// </summary>
	public class ObjectInfo{

		public GameObject gameObject;
		public UITweenListener tweenListener;

	}

	/// <summary>
	/// One material of one part, with the colour and intensity property names found on it and the
	/// values they held at registration, which ResetPrefabColor and ResetPrefabIntensity restore.
	/// </summary>
	public class MaterialInfo {

		public GameObject gameObject;
		public Material material;
		public Color defaultColor = Color.white;
		public string colorPropertyName;
		public float defaultIntensity = 1.0f;
		public string intensityPropertyName;

	}

	/// <summary>
	/// Scratch values reused by UpdateTweenEvent on every callback, so no new vectors are made per
	/// tween step. Since Vector3 is a struct, the hooks receive copies of these values.
	/// </summary>
	protected class MoveEventParam {

		public float alpha = 0;
		public Vector3 position = new Vector3();
		public Vector3 rotation = new Vector3();
		public Vector3 scale = new Vector3();
		public Color color = new Color();

	}

	//----------------------------------------------------------------------
	// Protected Fields.
	//----------------------------------------------------------------------

	protected  GameObject f_object;
	/// <summary>
	/// Set by SetParent and returned by GetParent; it stays null until SetParent is given an
	/// object.
	/// </summary>
	protected GameObject f_parentObject;
	protected bool f_visible = true;
	/// <summary>
	/// Running flags for whole-model tweens. They are set true when MovePosition, MoveRotation or
	/// MoveScale starts a tween, set false by UpdateTweenEvent on completion, and cleared by the
	/// Cancel calls.
	/// </summary>
	protected bool f_positionMoved = false;
	protected bool f_rotationMoved = false;
	protected bool f_scaleMoved = false;
	protected Animator f_animator;
	protected Animation f_animation;
	/// <summary>
	/// Animation queue, with f_animationPlayCounter as the index of the entry in play. The list is
	/// cleared whenever a new immediate sequence starts.
	/// </summary>
	protected List<AnimationParam> f_animationParamList = new List<AnimationParam>();
	protected MoveEventParam f_moveEventParam = new MoveEventParam();

	/// <summary>
	/// Parts of the current model in registration order: f_object first, then its descendants
	/// depth-first. Each SetModel call clears the list.
	/// </summary>
	protected List<ObjectInfo> f_objectList = new List<ObjectInfo>();
	/// <summary>
	/// One entry per material per registered renderer, in the same order as the parts, so a part
	/// with three materials has three consecutive entries.
	/// </summary>
	protected List<MaterialInfo> f_materialList = new List<MaterialInfo>();

	protected int f_animationPlayCounter = 0;
	protected bool f_childTargetd = false;
	protected bool f_billBoardEnabled = false;
	protected BillBoardType f_billBoardType = BillBoardType.All;
	protected HitObjectList f_hitObjectList;

	/// <summary>
	/// Logical position without f_positionOffset; the transform's localPosition is this plus the
	/// offset.
	/// </summary>
	protected Vector3 f_position = Vector3.zero;
	/// <summary>
	/// Last target given to MovePosition, recorded even for instant moves and returned as a copy by
	/// GetDestPosition.
	/// </summary>
	protected Vector3 f_destPosition = Vector3.zero;
	protected Vector3 f_positionOffset = Vector3.zero;
	protected Vector3 f_positionAlignment = Vector3.zero;
	/// <summary>
	/// Logical rotation in Euler degrees without f_rotationOffset. Unlike position and scale,
	/// GetRotation returns this stored value rather than reading the transform.
	/// </summary>
	protected Vector3 f_rotation = Vector3.zero;
	protected Vector3 f_rotationOffset = Vector3.zero;
	/// <summary>
	/// Logical scale. Offsets are added, not multiplied, so f_scale (1,1,1) with f_scaleOffset
	/// (0.5,0,0) gives localScale (1.5,1,1).
	/// </summary>
	protected Vector3 f_scale = Vector3.one;
	protected Vector3 f_scaleOffset = Vector3.zero;
	protected Vector3 f_targetRotation = Vector3.zero;

	/// <summary>
	/// Name of the clip last started by PlayAnimation, emptied by the stop calls. IsAnimating()
	/// checks only this clip.
	/// </summary>
	protected string f_animationName = string.Empty;
	/// <summary>
	/// Layer last set by SetRenderTarget; -1 until OnAwake sets it.
	/// </summary>
	protected int f_renderTarget = -1;
	protected Rigidbody f_rigidBody;
	protected SphereCollider f_sphereCollider;
	protected CapsuleCollider f_capsuleCollider;
	/// <summary>
	/// Camera the billboard is oriented against. OnAwake falls back to Camera.main only when none
	/// was set before.
	/// </summary>
	protected Camera f_billBoardCamera;

	//----------------------------------------------------------------------
	// Methods for API.
	//----------------------------------------------------------------------

	public Model() {
	}

	//----------------------------------------------------------------------
	// Deal with Event for Unity System.
	//----------------------------------------------------------------------

	public override void OnAwake() {

		base.OnAwake();
	
		// The layer is applied to this object and to up to two levels of children that exist at
		// this moment. Children added afterwards are not affected by this call.
		SetRenderTarget(SystemWork.RENDER_TARGET_3D);

		f_rigidBody = null;

		// A camera set through SetBillBoardCamera before wake takes precedence. Camera.main can
		// itself be null when no camera carries the MainCamera tag.
		if (f_billBoardCamera == null) {
			f_billBoardCamera = Camera.main;
		}

	}

	public override void OnUpdate() {

		base.OnUpdate();

		// Advances the animation queue once per frame: when the current clip stops, the next entry
		// starts.
		UpdateAnimation();

	}

	public override void OnLateUpdate() {

		base.OnLateUpdate();

		// Billboarding runs in LateUpdate, after the Update phase, so it orients against this
		// frame's position.
		UpdateBillBoard();

	}

	public override void OnDestroy() {

		base.OnDestroy();

		// Stops every whole-model move and the colour and alpha value tweens on each registered
		// part before the component goes away.
		CancelMovePosition();
		CancelMoveRotation();
		CancelMoveScale();
		CancelMoveColor();
		CancelMoveAlpha();

	}

	//----------------------------------------------------------------------
	// Deal with Event for Unity System.
	//----------------------------------------------------------------------

	public virtual void Exit() {
		// Destroys this component's own GameObject, which takes the parented model and its parts
		// with it; Unity carries out the destroy at the end of the frame.
		Debug.Log("Destroy() ================ " + gameObject.name);
		UnityEngine.Object.Destroy(gameObject);
	}

	//----------------------------------------------------------------------
	// Methods for Model.
	//----------------------------------------------------------------------

	public virtual void SetModel( string modelName, string objectName, bool playAutomatically ) {

		// Reloading destroys the previous instance and clears the part and material lists.
		if (f_object != null) {
			UnityEngine.Object.Destroy(f_object);
		}
		f_objectList.Clear();
		f_materialList.Clear();

		// The prefab is looked up by name through pdb.GetModel. When it returns null nothing is
		// loaded, but the previous instance has already been destroyed and both lists cleared.
		GameObject model = pdb.GetModel(modelName);

		if (model != null) {
			// The copy is created at this transform's localPosition and rotation, then given the
			// inherited baseScaleFor3D scale.
			f_object = Instantiate(model,this.transform.localPosition, this.transform.rotation) as GameObject;
			if (f_object!=null) {
				f_object.transform.localScale = baseScaleFor3D;
			}

			// A null objectName keeps the name Instantiate gave the copy. The name matters because
			// the Prefab calls find parts by GameObject name.
			if (objectName != null) {
				f_object.name = objectName;
			}
			// Parenting makes the model follow this component's transform, which is what the
			// whole-model position, rotation and scale calls move.
			f_object.transform.parent = this.transform;

			f_animator = f_object.GetComponent<Animator>();
			f_animation = f_object.GetComponent<Animation>();

			// This affects only the Animation component; a model that has only an Animator is
			// unaffected.
			SetAnimationPlayAutomatically(playAutomatically);

			// The root is registered first, so f_objectList[0] and the first material entries
			// belong to f_object. GetColor and GetAlpha read from that first part.
			AddObjectInfo(f_object);
			AddMaterialInfo(f_object);

			// Registers every descendant depth-first, giving each one its own tween listener and
			// material entries.
			LoadChildObject(f_object);

		} else {
		}

	}

	public virtual void SetModel( string modelName, string objectName ) {
		SetModel ( modelName, objectName, true);
	}

	public virtual void SetModel( string modelName, bool playAutomatically ) {
		SetModel(modelName, null, playAutomatically);
	}

	public virtual void SetModel( string modelName ) {
		SetModel(modelName, true);
	}

	/// <summary>
	/// Adopts the given object itself instead of a copy: it is reparented here and destroyed by the
	/// next SetModel call. Unlike the string overload, no scale is applied and f_animator keeps its
	/// previous value.
	/// </summary>
	public virtual void SetModel(GameObject model, bool playAutomatically) {

		if (f_object != null) {
			UnityEngine.Object.Destroy(f_object);
		}
		f_objectList.Clear();
		f_materialList.Clear();

		f_object = model;
		f_object.transform.parent = this.transform;

		f_animation = f_object.GetComponent<Animation>();

		SetAnimationPlayAutomatically(playAutomatically);

		AddObjectInfo(f_object);
		AddMaterialInfo(f_object);
		
		if (f_object != null) {
			Debug.Log("[" + f_object.name + "]....");
		} else {
			Debug.Log("[------]....null");
		}

		LoadChildObject(f_object);
	}

	public virtual void SetModel(GameObject model) {
		SetModel(model,true);
	}

	public GameObject GetModelObject() {
		return f_object;
	}

	/// <summary>
	/// Walks the whole hierarchy below gameObject depth-first, registering each child before its
	/// own children. For A with children B (which has child C) and D, the order is B, C, D. The
	/// given object itself is not registered here.
	/// </summary>
	public void LoadChildObject( GameObject gameObject ) {

		//子の外部プレハブを追加する
		foreach (Transform child in gameObject.gameObject.transform) {
			GameObject childGameObject = child.gameObject;
			AddObjectInfo(childGameObject);
			AddMaterialInfo(childGameObject);
			LoadChildObject(childGameObject);
		}

	}

	/// <summary>
	/// Attaches a fresh UITweenListener to the object and hands it this Model. Calling this twice
	/// for one object adds a second listener and a second entry, and name lookups return the
	/// earlier one.
	/// </summary>
	public void AddObjectInfo( GameObject gameObject ) {

		ObjectInfo objectInfo = new ObjectInfo();
		objectInfo.gameObject = gameObject;
		objectInfo.tweenListener = gameObject.AddComponent<UITweenListener>();
		objectInfo.tweenListener.Initialized(this);
		f_objectList.Add(objectInfo);

	}

	/// <summary>
	/// Linear search returning the first part whose GameObject name equals prefabName. Duplicate
	/// names resolve to the earliest part in registration order, and the result is null when
	/// nothing matches.
	/// </summary>
	public ObjectInfo GetObjectInfo(string prefabName) {

		foreach (ObjectInfo objectInfo in f_objectList)	{
			if ((objectInfo != null) && (objectInfo.gameObject.name == prefabName)) {
				return objectInfo;
			}
		}

		return null;

	}

	/// <summary>
	/// Matches by object identity rather than by name, and returns null for an object that was
	/// never registered.
	/// </summary>
	public ObjectInfo GetObjectInfo(GameObject gameObject) {

		foreach (ObjectInfo objectInfo in f_objectList)	{
			if (objectInfo.gameObject == gameObject) {
				return objectInfo;
			}
		}

		return null;

	}

	/// <summary>
	/// Builds one MaterialInfo per entry of renderer.materials, recording which colour and
	/// intensity properties exist and the values they hold now. Objects without a renderer add
	/// nothing.
	/// </summary>
	public void AddMaterialInfo( GameObject gameObject ) {

		if ((gameObject != null) && (gameObject.renderer != null) && (gameObject.renderer.materials != null)) {

			foreach (Material material in gameObject.renderer.materials) {

				MaterialInfo materialInfo = new MaterialInfo();
				materialInfo.gameObject = gameObject;
				materialInfo.material = material;

				// Priority is _CharaColor, then _MaterialColor, then _Color. A material with none
				// of them leaves colorPropertyName null and gets a white default.
				if (material.HasProperty(COLOR_PROPERTY_CHARA_COLOR)) {
					materialInfo.colorPropertyName = COLOR_PROPERTY_CHARA_COLOR;
				} else if (material.HasProperty(COLOR_PROPERTY_MATERIAL_COLOR)) {
					materialInfo.colorPropertyName = COLOR_PROPERTY_MATERIAL_COLOR;
				} else if (material.HasProperty(COLOR_PROPERTY_DEFAULT_COLOR)) {
					materialInfo.colorPropertyName = COLOR_PROPERTY_DEFAULT_COLOR;
				}
				if (!Utility.IsStringNullOrEmpty(materialInfo.colorPropertyName )) {
					materialInfo.defaultColor = material.GetColor(materialInfo.colorPropertyName);
				} else {
					materialInfo.defaultColor = Color.white;
				}

				// The intensity default is read at registration, so ResetPrefabIntensity later
				// restores this value, or writes nothing when the property is absent.
				if (material.HasProperty(INTENSITY_PROPERTY_DEFAULT)) {
					materialInfo.intensityPropertyName = INTENSITY_PROPERTY_DEFAULT;
				}
				if (!Utility.IsStringNullOrEmpty(materialInfo.intensityPropertyName)) {
					materialInfo.defaultIntensity = material.GetFloat(materialInfo.intensityPropertyName);
				} else {
					materialInfo.defaultIntensity = 1.0f;
				}

				f_materialList.Add(materialInfo);

			}

		}

	}

	/// <summary>
	/// Returns only the first material entry of the first part with that name; GetMaterialInfos
	/// returns every material.
	/// </summary>
	public MaterialInfo GetMaterialInfo(string prefabName) {

		foreach (MaterialInfo materialInfo in f_materialList)	{
			if ((materialInfo != null) && (materialInfo.gameObject != null) && (materialInfo.gameObject.name == prefabName)) {
				return materialInfo;
			}
		}

		return null;

	}

	public MaterialInfo GetMaterialInfo(GameObject gameObject) {

		foreach (MaterialInfo materialInfo in f_materialList)	{
			if (materialInfo.gameObject == gameObject) {
				return materialInfo;
			}
		}

		return null;

	}

	/// <summary>
	/// Collects every material of every part with that name, in registration order. An unknown name
	/// gives an empty list rather than null, so callers can iterate without a null check.
	/// </summary>
	public List<MaterialInfo> GetMaterialInfos(string prefabName) {

		List<MaterialInfo> materialInfos = new List<MaterialInfo>();

		foreach (MaterialInfo materialInfo in f_materialList)	{

			if ((materialInfo != null) && (materialInfo.gameObject != null) && (materialInfo.gameObject.name == prefabName)) {
				materialInfos.Add(materialInfo);
			}

		}

		return materialInfos;

	}

	public List<MaterialInfo> GetMaterialInfos(GameObject gameObject) {

		List<MaterialInfo> materialInfos = new List<MaterialInfo>();

		foreach (MaterialInfo materialInfo in f_materialList) {
			if (materialInfo.gameObject == gameObject) {
				materialInfos.Add(materialInfo);
			}
		}

		return materialInfos;

	}

	/// <summary>
	/// Appends to the queue without starting anything. UpdateAnimation reaches the entry once the
	/// entries before it have finished.
	/// </summary>
	public virtual void AddAnimationParam( string animationName, AnimationWrapMode animationWapMode, bool directionForward, AnimationPlayMode animationPlayMode, int clossFadeTime ) {

		AnimationParam animationParam = new AnimationParam();

		animationParam.animationName = animationName; 
		animationParam.animationWapMode = animationWapMode;
		animationParam.directionForward= directionForward;
		animationParam.animationPlayMode = animationPlayMode;
		animationParam.clossFadeTime = clossFadeTime;

		f_animationParamList.Add(animationParam);

	}

	/// <summary>
	/// Returns null for an index at or beyond the end, which UpdateAnimation and PlayAnimation use
	/// to detect an exhausted queue.
	/// </summary>
	public AnimationParam GetAnimationParam( int index ) {

		if (index < f_animationParamList.Count) {
			return f_animationParamList[index];
		}
	
		return null;

	}

	/// <summary>
	/// World-space position of the named part, or Vector3.zero when no part has that name; the
	/// result cannot be told apart from a part that sits at the origin.
	/// </summary>
	public Vector3 GetGlobalPosition(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return objectInfo.gameObject.transform.position;
		}

		return Vector3.zero;

	}

	public void SetPrefabPosition(string prefabName, float x, float y, float z) {

		SetPrefabPosition(prefabName, new Vector3(x, y, z));

	}

	/// <summary>
	/// Writes localPosition, relative to the part's parent, with no offset applied; prefab
	/// positions have no offset.
	/// </summary>
	public void SetPrefabPosition(string prefabName, Vector3 position) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			objectInfo.gameObject.transform.localPosition = position;
		}

	}

	public Vector3 GetPrefabPosition(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return objectInfo.gameObject.transform.localPosition;
		}

		return Vector3.zero;

	}

	/// <summary>
	/// Time and delay are frame counts converted to seconds by dividing by
	/// Application.targetFrameRate, so time 30 at 60 fps gives 0.5 s. Zero or negative time sets
	/// the position at once.
	/// </summary>
	public virtual void MovePrefabPosition(string prefabName, float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			if (time <= 0) {

				SetPrefabPosition(prefabName, x, y, z);

			} else {

				float sec = (float)time / (float)Application.targetFrameRate;
				float secDelay = (float)delay / (float)Application.targetFrameRate;

				// iTween sends the named onstart, onupdate and oncomplete messages to the tweened
				// part, which carries the UITweenListener from AddObjectInfo. Each message has
				// MoveEventType.Position as its argument.
				Hashtable param = new Hashtable();
				param.Add("x", x);
				param.Add("y", y);
				param.Add("z", z);
				param.Add("time", sec);
				param.Add("islocal", true);
				// MoveMode and MoveLoopType are cast directly to iTween's enums, so their numeric
				// values have to line up.
				param.Add("easetype", (iTween.EaseType)moveMode);
				param.Add("looptype", (iTween.LoopType)loopType);
				param.Add("delay", secDelay);
				param.Add("onstart", "OnTweenEventStart");
				param.Add("onstartparams", MoveEventType.Position);
				param.Add("onupdate", "OnTweenEventUpdate");
				param.Add("onupdateparams", MoveEventType.Position);
				param.Add("oncomplete","OnTweenEventComplete");
				param.Add("oncompleteparams",MoveEventType.Position);
				iTween.MoveTo(objectInfo.gameObject, param);

				// The listener is marked as running right after the tween is queued.
				// IsPrefabPositionMoving reads this state until the listener reports the move
				// finished.
				UITweenListener tweenListener = objectInfo.tweenListener;
				tweenListener.StartTweenPosition();

			}

		}

	}

	public virtual void MovePrefabPosition(string prefabName, Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MovePrefabPosition(prefabName, position.x, position.y, position.z, time, moveMode, loopType, delay);
	}

	public virtual void MovePrefabPosition(string prefabName, float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePrefabPosition(prefabName, x, y, z, time, moveMode, loopType , 0);
	}

	public virtual void MovePrefabPosition(string prefabName, Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePrefabPosition(prefabName, position, time, moveMode, loopType, 0);
	}

	public virtual void MovePrefabPosition(string prefabName, float x, float y, float z, int time, MoveMode moveMode) {
		MovePrefabPosition(prefabName, x, y, z, time, moveMode, MoveLoopType.None, 0);
	}

	public virtual void MovePrefabPosition(string prefabName, Vector3 position, int time, MoveMode moveMode) {
		MovePrefabPosition(prefabName, position, time , moveMode, MoveLoopType.None);
	}

	public virtual void MovePrefabPosition(string prefabName, float x, float y, float z, int time) {
		MovePrefabPosition(prefabName, x, y, z, time , MoveMode.Linear);
	}

	public virtual void MovePrefabPosition(string prefabName, Vector3 position, int time) {
		MovePrefabPosition(prefabName, position, time, MoveMode.Linear);
	}

	public virtual void MovePrefabPosition(string prefabName, float x, float y, float z) {
		MovePrefabPosition(prefabName, x, y, z, 0);
	}

	public virtual void MovePrefabPosition(string prefabName, Vector3 position) {
		MovePrefabPosition(prefabName, position, 0);
	}

	/// <summary>
	/// Returns false both when no tween runs and when no part has that name.
	/// </summary>
	public bool IsPrefabPositionMoving(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return !objectInfo.tweenListener.IsFinishedTweenPosition();
		}

		return false;
	}

	/// <summary>
	/// Stops only the move tweens on that part, then tells its listener the move is over.
	/// </summary>
	public virtual void CancelMovePrefabPosition(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			iTween.Stop(objectInfo.gameObject, "move");

			UITweenListener tweenListener = objectInfo.tweenListener;
			tweenListener.CancelTweenPosition();

		}

	}


	/// <summary>
	/// Euler angles in degrees applied as localRotation; parts use no rotation offset.
	/// </summary>
	public void SetPrefabRotation(string prefabName, float x, float y, float z) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			objectInfo.gameObject.transform.localRotation = Quaternion.Euler(x, y, z);

		}

	}

	public void SetPrefabRotation(string prefabName, Vector3 rotation) {

		SetPrefabRotation(prefabName, rotation.x, rotation.y, rotation.z);

	}

	/// <summary>
	/// Reads localEulerAngles, which Unity normalises to 0 to 360, so a part set to -30 degrees
	/// reads back as 330.
	/// </summary>
	public Vector3 GetPrefabRotation(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			return objectInfo.gameObject.transform.localEulerAngles;

		}

		return Vector3.zero;

	}

	/// <summary>
	/// Unlike the whole-model MoveRotation, this uses RotateTo with absolute local angles, so x, y
	/// and z are the target and not an amount to add.
	/// </summary>
	public virtual void MovePrefabRotation(string prefabName, float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			if (time <= 0) {
				SetPrefabRotation(prefabName, x, y, z);
			} else {

				float sec = (float)time / (float)Application.targetFrameRate;
				float secDelay = (float)delay / (float)Application.targetFrameRate;

				Hashtable param = new Hashtable();
				param.Add("x", x);
				param.Add("y", y);
				param.Add("z", z);
				param.Add("time", sec);
				param.Add("easetype", (iTween.EaseType)moveMode);
				param.Add("looptype", (iTween.LoopType)loopType);
				param.Add("delay", secDelay);
				param.Add("islocal", true);
				param.Add("onstart", "OnTweenEventStart");
				param.Add("onstartparams", MoveEventType.Rotation);
				param.Add("onupdate", "OnTweenEventUpdate");
				param.Add("onupdateparams", MoveEventType.Rotation);
				param.Add("oncomplete","OnTweenEventComplete");
				param.Add("oncompleteparams",MoveEventType.Rotation);
				iTween.RotateTo(objectInfo.gameObject, param);

				UITweenListener tweenListener = objectInfo.tweenListener;
				tweenListener.StartTweenRotation();

			}

		}

	}

	public virtual void MovePrefabRotation(string prefabName, Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MovePrefabRotation(prefabName, rotation.x, rotation.y, rotation.z, time, moveMode, loopType, delay);
	}

	public virtual void MovePrefabRotation(string prefabName, float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePrefabRotation(prefabName, x, y, z, time, moveMode, loopType , 0);
	}

	public virtual void MovePrefabRotation(string prefabName, Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePrefabRotation(prefabName, rotation, time, moveMode, loopType, 0);
	}

	public virtual void MovePrefabRotation(string prefabName, float x, float y, float z, int time, MoveMode moveMode) {
		MovePrefabRotation(prefabName, x, y, z, time , moveMode, MoveLoopType.None);
	}

	public virtual void MovePrefabRotation(string prefabName, Vector3 rotation, int time, MoveMode moveMode) {
		MovePrefabRotation(prefabName, rotation, time, moveMode, MoveLoopType.None);
	}

	public virtual void MovePrefabRotation(string prefabName, float x, float y, float z, int time) {
		MovePrefabRotation(prefabName, x, y, z, time, MoveMode.Linear);
	}

	public virtual void MovePrefabRotation(string prefabName, Vector3 rotation, int time) {
		MovePrefabRotation(prefabName, rotation, time, MoveMode.Linear);
	}

	public virtual void MovePrefabRotation(string prefabName, float x, float y, float z) {
		MovePrefabRotation(prefabName, x, y, z, 0);
	}

	public virtual void MovePrefabRotation(string prefabName, Vector3 rotation) {
		MovePrefabRotation(prefabName, rotation, 0);
	}

	public bool IsPrefabRotationMoving(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return !objectInfo.tweenListener.IsFinishedTweenRotation();
		}

		return false;
	}

	/// <summary>
	/// Stops rotate tweens on the part and marks its listener's rotation as finished.
	/// </summary>
	public virtual void CancelPrefabMoveRotation(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			iTween.Stop(objectInfo.gameObject, "rotate");

			UITweenListener tweenListener = objectInfo.tweenListener;
			tweenListener.CancelTweenRotation();

		}

	}

	/// <summary>
	/// Sets localScale directly; parts have no scale offset.
	/// </summary>
	public virtual void SetPrefabScale(string prefabName, float x, float y, float z) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo!= null) {

			objectInfo.gameObject.transform.localScale = new Vector3(x, y, z);

		}

	}

	public virtual void SetPrefabScale(string prefabName, Vector3 scale) {

		SetPrefabScale(prefabName, scale.x, scale.y, scale.z);

	}

	public Vector3 GetPrefabScale(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return objectInfo.gameObject.transform.localScale;
		}

		return Vector3.zero;

	}

	/// <summary>
	/// Uses the same frame-to-seconds rule as MovePrefabPosition, tweening localScale to x, y, z
	/// with ScaleTo.
	/// </summary>
	public virtual void MovePrefabScale(string prefabName, float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			if (time <= 0) {

				SetPrefabScale(prefabName, x, y, z);

			} else {

				float sec = (float)time / (float)Application.targetFrameRate;
				float secDelay = (float)delay / (float)Application.targetFrameRate;

				Hashtable param = new Hashtable();
				param.Add("x", x);
				param.Add("y", y);
				param.Add("z", z);
				param.Add("time", sec);
				param.Add("easetype", (iTween.EaseType)moveMode);
				param.Add("looptype", (iTween.LoopType)loopType);
				param.Add("delay", secDelay);
				param.Add("islocal", true);
				param.Add("onstart", "OnTweenEventStart");
				param.Add("onstartparams", MoveEventType.Scale);
				param.Add("onupdate", "OnTweenEventUpdate");
				param.Add("onupdateparams", MoveEventType.Scale);
				param.Add("oncomplete","OnTweenEventComplete");
				param.Add("oncompleteparams",MoveEventType.Scale);
				iTween.ScaleTo(objectInfo.gameObject, param);

				UITweenListener tweenListener = objectInfo.tweenListener;
				tweenListener.StartTweenScale();

			}

		}

	}

	public virtual void MovePrefabScale(string prefabName, Vector3 scale, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MovePrefabScale(prefabName, scale.x, scale.y, scale.z, time, moveMode, loopType, delay);
	}

	public virtual void MovePrefabScale(string prefabName, float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePrefabScale(prefabName, x, y, z, time, moveMode, loopType , 0);
	}

	public virtual void MovePrefabScale(string prefabName, Vector3 scale, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePrefabScale(prefabName, scale, time, moveMode, loopType, 0);
	}

	public virtual void MovePrefabScale(string prefabName, float x, float y, float z, int time, MoveMode moveMode) {
		MovePrefabScale(prefabName, x, y, z, time , moveMode , MoveLoopType.None);
	}

	public virtual void MovePrefabScale(string prefabName, Vector3 scale, int time, MoveMode moveMode) {
		MovePrefabScale(prefabName, scale, time, moveMode, MoveLoopType.None);
	}

	public virtual void MovePrefabScale(string prefabName, float x, float y, float z, int time) {
		MovePrefabScale(prefabName, x, y, z, time, MoveMode.Linear);
	}

	public virtual void MovePrefabScale(string prefabName, Vector3 scale, int time) {
		MovePrefabScale(prefabName, scale, time, MoveMode.Linear);
	}

	public virtual void MovePrefabScale(string prefabName, float x, float y, float z) {
		MovePrefabScale(prefabName, x, y, z, 0);
	}

	public virtual void MovePrefabScale(string prefabName, Vector3 scale) {
		MovePrefabScale(prefabName, scale, 0);
	}

	public bool IsPrefabScaleMoving(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return !objectInfo.tweenListener.IsFinishedTweenScale();
		}

		return false;

	}

	public virtual void CancelPrefabMoveScale(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			iTween.Stop(objectInfo.gameObject, "scale");

			UITweenListener tweenListener = objectInfo.tweenListener;
			tweenListener.CancelTweenScale();
		}

	}


	/// <summary>
	/// Restores the colour captured at registration into propertyName, or into the material's own
	/// colour property when propertyName is null or empty.
	/// </summary>
	public virtual void ResetPrefabColor( MaterialInfo materialInfo, string propertyName ) {
		SetPrefabColor(materialInfo, materialInfo.defaultColor, propertyName);
	}

	/// <summary>
	/// With no material name, only the first entry of the list is reset and the loop stops. With a
	/// name, every entry whose material name matches is reset.
	/// </summary>
	public virtual void ResetPrefabColor( List<MaterialInfo> materialInfos, string propertyName, string materialName ) {

		if (materialInfos != null) {
			foreach (MaterialInfo materialInfo in materialInfos) {
				if (Utility.IsStringNullOrEmpty(materialName) || (materialInfo.material.name == materialName)) {
					ResetPrefabColor(materialInfo, propertyName);
					if (Utility.IsStringNullOrEmpty(materialName)) {
						break;
					}
				}
			}
		}

	}

	public virtual void ResetPrefabColor( GameObject gameObject, string propertyName, string materialName ) {
		List<MaterialInfo> materialInfos = GetMaterialInfos(gameObject);
		ResetPrefabColor(materialInfos, propertyName, materialName);
	}

	public virtual void ResetPrefabColor( GameObject gameObject, string propertyName ) {
		ResetPrefabColor(gameObject, propertyName, null);
	}

	public virtual void ResetPrefabColor( GameObject gameObject ) {
		ResetPrefabColor(gameObject, null);
	}

	/// <summary>
	/// The name overloads gather every material of every part with that name before applying the
	/// first-only or name-matching rule.
	/// </summary>
	public virtual void ResetPrefabColor( string prefabName, string propertyName, string materialName ) {
		List<MaterialInfo> materialInfos = GetMaterialInfos(prefabName);
		ResetPrefabColor(materialInfos, propertyName, materialName);
	}

	public virtual void ResetPrefabColor( string prefabName, string propertyName ) {
		ResetPrefabColor(prefabName, propertyName, null);
	}

	public virtual void ResetPrefabColor( string prefabName ) {
		ResetPrefabColor(prefabName, null);
	}

	public virtual void ResetPrefabColor( ObjectInfo objectInfo, string propertyName, string materialName ) {

		if (objectInfo != null) {
			ResetPrefabColor(objectInfo.gameObject, propertyName, materialName);
		}

	}

	public virtual void ResetPrefabColor( ObjectInfo objectInfo, string propertyName ) {
		ResetPrefabColor(objectInfo, propertyName, null);
	}

	public virtual void ResetPrefabColor( ObjectInfo objectInfo ) {
		ResetPrefabColor(objectInfo, null);
	}

	/// <summary>
	/// An empty propertyName falls back to the colour property found at registration.
	/// </summary>
	public virtual void SetPrefabColor( MaterialInfo materialInfo, Color color, string propertyName ) {

		if (materialInfo != null) {

			if (Utility.IsStringNullOrEmpty(propertyName)) {
				propertyName = materialInfo.colorPropertyName;
			}
			
			materialInfo.material.SetColor(propertyName, color);

		}

	}

	/// <summary>
	/// Follows the same rule as ResetPrefabColor: without materialName, a part with several
	/// materials has only its first one changed.
	/// </summary>
	public virtual void SetPrefabColor( List<MaterialInfo> materialInfos, Color color, string propertyName, string materialName ) {

		if (materialInfos != null) {
			foreach (MaterialInfo materialInfo in materialInfos) {
				if (Utility.IsStringNullOrEmpty(materialName) || (materialInfo.material.name == materialName)) {
					SetPrefabColor(materialInfo, color, propertyName);
					if (Utility.IsStringNullOrEmpty(materialName)) {
						break;
					}
				}
			}
		}

	}

	public virtual void SetPrefabColor( GameObject gameObject, Color color, string propertyName, string materialName ) {
		List<MaterialInfo> materialInfos = GetMaterialInfos(gameObject);
		SetPrefabColor(materialInfos, color, propertyName, materialName);
	}

	public virtual void SetPrefabColor( GameObject gameObject, Color color, string propertyName ) {
		SetPrefabColor(gameObject, color, propertyName, null);
	}

	public virtual void SetPrefabColor( GameObject gameObject, Color color ) {
		SetPrefabColor(gameObject, color, null);
	}

	public virtual void SetPrefabColor( string prefabName, Color color, string propertyName, string materialName ) {
		List<MaterialInfo> materialInfos = GetMaterialInfos(prefabName);
		SetPrefabColor(materialInfos, color, propertyName, materialName);
	}

	public virtual void SetPrefabColor( string prefabName, Color color, string propertyName ) {
		SetPrefabColor(prefabName, color, propertyName, null);
	}

	public virtual void SetPrefabColor( string prefabName, Color color ) {
		SetPrefabColor(prefabName, color, null);
	}

	public virtual void SetPrefabColor( ObjectInfo objectInfo, Color color, string propertyName, string materialName ) {

		if (objectInfo != null) {
			SetPrefabColor(objectInfo.gameObject, color, propertyName, materialName);
		}

	}

	public virtual void SetPrefabColor( ObjectInfo objectInfo, Color color, string propertyName ) {
		SetPrefabColor(objectInfo, color, propertyName, null);
	}

	public virtual void SetPrefabColor( ObjectInfo objectInfo, Color color ) {
		SetPrefabColor(objectInfo, color, null);
	}

	/// <summary>
	/// Returns white when the entry is null, the same value returned for a missing part.
	/// </summary>
	public virtual Color GetPrefabColor( MaterialInfo materialInfo, string propertyName ) {

		if (materialInfo != null) {

			if (Utility.IsStringNullOrEmpty(propertyName)) {
				propertyName = materialInfo.colorPropertyName;
			}

			return materialInfo.material.GetColor(propertyName);

		}

		return Color.white;

	}

	/// <summary>
	/// Returns the colour of the first entry whose material name matches, or of the first entry
	/// when no name is given. The result is white when nothing matches.
	/// </summary>
	public virtual Color GetPrefabColor( List<MaterialInfo> materialInfos, string propertyName, string materialName ) {

		if (materialInfos != null) {
			foreach (MaterialInfo materialInfo in materialInfos) {
				if (Utility.IsStringNullOrEmpty(materialName) || (materialInfo.material.name == materialName)) {
					return GetPrefabColor(materialInfo, propertyName);
				}
			}
		}

		return Color.white;

	}

	public virtual Color GetPrefabColor( GameObject gameObject, string propertyName, string materialName ) {
		List<MaterialInfo> materialInfos = GetMaterialInfos(gameObject);
		return GetPrefabColor(materialInfos, propertyName, materialName);
	}

	public virtual Color GetPrefabColor( GameObject gameObject, string propertyName ) {
		return GetPrefabColor(gameObject, propertyName, null);
	}

	public virtual Color GetPrefabColor( GameObject gameObject ) {
		return GetPrefabColor(gameObject, null);
	}

	public virtual Color GetPrefabColor( string prefabName, string propertyName, string materialName ) {
		List<MaterialInfo> materialInfos = GetMaterialInfos(prefabName);
		return GetPrefabColor(materialInfos, propertyName, materialName);
	}

	public virtual Color GetPrefabColor( string prefabName, string propertyName ) {
		return GetPrefabColor(prefabName, propertyName, null);
	}

	public virtual Color GetPrefabColor( string prefabName ) {
		return GetPrefabColor(prefabName, null);
	}

	public virtual Color GetPrefabColor( ObjectInfo objectInfo, string propertyName, string materialName ) {

		if (objectInfo != null) {
			return GetPrefabColor(objectInfo.gameObject, propertyName, materialName);
		}

		return Color.white;

	}

	public virtual Color GetPrefabColor( ObjectInfo objectInfo, string propertyName ) {
		return GetPrefabColor(objectInfo, propertyName, null);
	}

	public virtual Color GetPrefabColor( ObjectInfo objectInfo ) {
		return GetPrefabColor(objectInfo, null);
	}

	/// <summary>
	/// Colour moves tween a Color value with ValueTo instead of changing the material directly.
	/// Each step is delivered as OnTweenColorEventUpdate to the part given in onupdatetarget, after
	/// the listener has been given the property name to write.
	/// </summary>
	public virtual void MovePrefabColor( ObjectInfo objectInfo, Color color, int time, MoveMode moveMode, MoveLoopType loopType, int delay, string propertyName ) {

		if (objectInfo != null) {

			// The name is used for the instant path and for reading the start colour, so if
			// another part has the same name, the first such part is the one read or set.
			string prefabName = objectInfo.gameObject.name;

			if (time <= 0) {

				SetPrefabColor(prefabName, color, propertyName);

			} else {

				objectInfo.tweenListener.SetColorPropertyName(propertyName);

				float sec = (float)time / (float)Application.targetFrameRate;
				float secDelay = (float)delay / (float)Application.targetFrameRate;

				Hashtable param = new Hashtable();
				UISprite component = objectInfo.gameObject.GetComponent<UISprite>();

				// The tween starts from the property's current colour, so a fade to blue from a
				// part now red starts at red even if the registered default was white.
				param.Add("from", GetPrefabColor(prefabName, propertyName));
				param.Add("to", color);
				param.Add("time", sec);
				param.Add("easetype", (iTween.EaseType)moveMode);
				param.Add("looptype", (iTween.LoopType)loopType);
				param.Add("delay", secDelay);
				param.Add("onstart", "OnTweenEventStart");
				param.Add("onstartparams", MoveEventType.Color);
				param.Add("onupdate", "OnTweenColorEventUpdate");
				param.Add("onupdatetarget",  objectInfo.gameObject);

				param.Add("oncomplete", "OnTweenEventComplete");
				param.Add("oncompleteparams", MoveEventType.Color);
				iTween.ValueTo(objectInfo.gameObject, param);

			}
		}

	}

	/// <summary>
	/// Looks the part up by name and forwards the call; an unknown name does nothing.
	/// </summary>
	public virtual void MovePrefabColor( string prefabName, Color color, int time, MoveMode moveMode, MoveLoopType loopType, int delay, string propertyName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			MovePrefabColor(objectInfo, color, time, moveMode, loopType, delay, propertyName);

		}
	}

	public virtual void MovePrefabColor( string prefabName, Color color, int time, MoveMode moveMode, MoveLoopType loopType, int delay ) {
		MovePrefabColor(prefabName, color, time, moveMode, loopType, delay, null);
	}

	public virtual void MovePrefabColor( string prefabName, Color color, int time, MoveMode moveMode, MoveLoopType loopType ) {
		MovePrefabColor(prefabName, color, time, moveMode, loopType, 0);
	}

	public virtual void MovePrefabColor( string prefabName, Color color, int time, MoveMode moveMode ) {
		MovePrefabColor(prefabName, color, time, moveMode, MoveLoopType.None);
	}

	public virtual void MovePrefabColor( string prefabName, Color color, int time ) {
		MovePrefabColor(prefabName, color, time, MoveMode.Linear);
	}

	public virtual void MovePrefabColor( string prefabName, Color color ) {
		MovePrefabColor(prefabName, color, 0);
	}

	public bool IsPrefabColorMoving( string prefabName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return !objectInfo.tweenListener.IsFinishedTweenColor();
		}

		return false;

	}

	/// <summary>
	/// Colour and alpha both run as ValueTo tweens, so stopping the value type on a part halts
	/// either kind. Only the colour state on the listener is reset here.
	/// </summary>
	public virtual void CancelPrefabMoveColor( string prefabName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			iTween.Stop(objectInfo.gameObject, "value");

			UITweenListener tweenListener = objectInfo.tweenListener;
			tweenListener.CancelTweenColor();

		}
	}

	/// <summary>
	/// alpha is on a 0 to 255 scale and is divided by 255 before being written: 255 gives 1.0 and
	/// 128 gives about 0.502. The other channels are kept from the current colour.
	/// </summary>
	public virtual void SetPrefabAlpha( ObjectInfo objectInfo, float alpha, string propertyName ) {

		if ( (objectInfo != null) && (objectInfo.gameObject != null) && (objectInfo.gameObject.renderer != null)) {

			Color color = GetPrefabColor(objectInfo, propertyName);
			color.a = (float)(alpha * (1.0 / 255.0));

			// The color is written through the GameObject overload with the same property name
			// used for the read, and to the first material only.
			SetPrefabColor(objectInfo.gameObject, color, propertyName);

		}

	}

	public virtual void SetPrefabAlpha( string prefabName, float alpha, string propertyName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			SetPrefabAlpha(objectInfo, alpha, propertyName);
		}

	}

	public virtual void SetPrefabAlpha( ObjectInfo objectInfo, float alpha ) {
		SetPrefabAlpha(objectInfo, alpha, null);
	}

	public virtual void SetPrefabAlpha( string prefabName, float alpha ) {
		SetPrefabAlpha(prefabName, alpha, null);
	}

	/// <summary>
	/// Converts back to the 0 to 255 scale by multiplying the stored alpha by 255, so 0.5 reads as
	/// 127.5. A missing part gives 0.
	/// </summary>
	public virtual float GetPrefabAlpha( ObjectInfo objectInfo, string propertyName ) {

		if (objectInfo != null) {
			Color color = GetPrefabColor(objectInfo, propertyName);
			return (float)(color.a * (1.0 / (1.0 / 255.0)));
		}

		return 0.0f;

	}

	public virtual float GetPrefabAlpha( string prefabName, string propertyName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return GetPrefabAlpha(objectInfo, propertyName);
		}

		return 0.0f;

	}

	public virtual float GetPrefabAlpha( ObjectInfo objectInfo ) {
		return GetPrefabAlpha(objectInfo, null);
	}

	public virtual float GetPrefabAlpha( string prefabName ) {
		return GetPrefabAlpha(prefabName, null);
	}

	/// <summary>
	/// Both ends of the tween are on the 0 to 255 scale. The start is the current alpha read
	/// through GetPrefabAlpha, the end is the requested value, and each step goes to
	/// OnTweenAlphaEventUpdate on the part.
	/// </summary>
	public virtual void MovePrefabAlpha( ObjectInfo objectInfo, float alpha, int time, MoveMode moveMode, MoveLoopType loopType, int delay, string propertyName ) {

		if (objectInfo != null) {

			string prefabName = objectInfo.gameObject.name;

			if (time <= 0) {

				SetPrefabAlpha(prefabName, alpha, propertyName);

			} else {

				float sec = (float)time / (float)Application.targetFrameRate;
				float secDelay = (float)delay / (float)Application.targetFrameRate;

				Hashtable param = new Hashtable();

				objectInfo.tweenListener.SetColorPropertyName(propertyName);
				param.Add("from", GetPrefabAlpha(objectInfo, propertyName));
				param.Add("to", alpha);
				param.Add("time", sec);
				param.Add("easetype", (iTween.EaseType)moveMode);
				param.Add("looptype", (iTween.LoopType)loopType);
				param.Add("delay", secDelay);
				param.Add("onstart", "OnTweenEventStart");
				param.Add("onstartparams", MoveEventType.Alpha);
				param.Add("onupdate", "OnTweenAlphaEventUpdate");
				param.Add("onupdatetarget",  objectInfo.gameObject);

				param.Add("oncomplete", "OnTweenEventComplete");
				param.Add("oncompleteparams", MoveEventType.Alpha);

				iTween.ValueTo(objectInfo.gameObject, param);

			}

		}

	}

	public virtual void MovePrefabAlpha( string prefabName, float alpha, int time, MoveMode moveMode, MoveLoopType loopType, int delay, string propertyName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			MovePrefabAlpha(objectInfo, alpha, time, moveMode, loopType, delay, propertyName);

		}
	}

	public virtual void MovePrefabAlpha( string prefabName, float alpha, int time, MoveMode moveMode, MoveLoopType loopType, int delay ) {
		MovePrefabAlpha(prefabName, alpha, time, moveMode, loopType, delay, null);
	}

	public virtual void MovePrefabAlpha( string prefabName, float alpha, int time, MoveMode moveMode, MoveLoopType loopType ) {
		MovePrefabAlpha(prefabName, alpha, time, moveMode, loopType, 0);
	}

	public virtual void MovePrefabAlpha( string prefabName, float alpha, int time, MoveMode moveMode ) {
		MovePrefabAlpha(prefabName, alpha, time, moveMode, MoveLoopType.None);
	}

	public virtual void MovePrefabAlpha( string prefabName, float alpha, int time ) {
		MovePrefabAlpha(prefabName, alpha, time, MoveMode.Linear);
	}

	public virtual void MovePrefabAlpha( string prefabName, float alpha ) {
		MovePrefabAlpha(prefabName, alpha, 0);
	}

	public bool IsPrefabAlphaMoving( string prefabName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {
			return !objectInfo.tweenListener.IsFinishedTweenAlpha();
		}

		return false;

	}

	/// <summary>
	/// Stops every value tween on the part, colour included, and resets only the alpha state on its
	/// listener.
	/// </summary>
	public virtual void CancelPrefabMoveAlpha( string prefabName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		if (objectInfo != null) {

			iTween.Stop(objectInfo.gameObject, "value");

			UITweenListener tweenListener = objectInfo.tweenListener;
			tweenListener.CancelTweenAlpha();
		}

	}

	public virtual void ResetPrefabIntensity( MaterialInfo materialInfo, string propertyName ) {

		if (materialInfo != null) {

			if (Utility.IsStringNullOrEmpty(propertyName)) {
				propertyName = materialInfo.intensityPropertyName;
			}
			
			// A material without the intensity property has no name to set.
			if (!Utility.IsStringNullOrEmpty(propertyName)) {
				materialInfo.material.SetFloat(propertyName, materialInfo.defaultIntensity);
			}

		}

	}

	/// <summary>
	/// The value is written only when a property name is given or was found at registration;
	/// otherwise the material is left unchanged.
	/// </summary>
	public virtual void SetPrefabIntensity( MaterialInfo materialInfo, float inetnsity, string propertyName ) {

		if (materialInfo != null) {

			if (Utility.IsStringNullOrEmpty(propertyName)) {
				propertyName = materialInfo.intensityPropertyName;
			}
			
			if (!Utility.IsStringNullOrEmpty(propertyName)) {
				materialInfo.material.SetFloat(propertyName, inetnsity);
			}

		}

	}

	/// <summary>
	/// Picks a material by name, by property, or by both. With neither, the renderer's main
	/// material is returned. With propertyName only, the first material that has the property is
	/// returned; with materialName only, the first material with that name. With both, the first
	/// material matching both is returned. The result is null when nothing fits or the part has no
	/// renderer.
	/// </summary>
	public virtual Material GetPrefabMaterial( ObjectInfo objectInfo, string materialName, string propertyName ) {

		if ( (objectInfo != null) && (objectInfo.gameObject != null) && (objectInfo.gameObject.renderer != null)) {

			Renderer renderer = objectInfo.gameObject.renderer;

			if (Utility.IsStringNullOrEmpty(materialName) && Utility.IsStringNullOrEmpty(propertyName)) {
				return renderer.material;
			}

			bool findMaterial = false;

			// A material lacking the requested property is skipped before the name test. When a
			// name is given, the name test alone decides findMaterial for that material.
			foreach (Material material in renderer.materials) {

				if (!Utility.IsStringNullOrEmpty(propertyName)) {
					if (material.HasProperty(propertyName)) {
						findMaterial = true;
					} else {
						continue;
					}
				}

				if (!Utility.IsStringNullOrEmpty(materialName)) {
					if (material.name == materialName) {
						findMaterial = true;
					} else {
						findMaterial = false;
					}
				}

				if (findMaterial) {
					return material;
				}

			}

		}

		return null;

	}

	public virtual Material GetPrefabMaterial( string prefabName, string materialName, string propertyName ) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		return GetPrefabMaterial(objectInfo, materialName, propertyName);

	}

	public virtual Material GetPrefabMaterial( ObjectInfo objectInfo, string materialName ) {
		return GetPrefabMaterial(objectInfo, materialName, null);
	}

	public virtual Material GetPrefabMaterial( string prefabName, string materialName ) {
		ObjectInfo objectInfo = GetObjectInfo(prefabName);
		return GetPrefabMaterial(objectInfo, materialName, null);
	}

	public virtual Material GetPrefabMaterial( ObjectInfo objectInfo ) {
		return GetPrefabMaterial(objectInfo, null);
	}

	public virtual Material GetPrefabMaterial( string prefabName ) {
		ObjectInfo objectInfo = GetObjectInfo(prefabName);
		return GetPrefabMaterial(objectInfo, null);
	}

	/// <summary>
	/// propertyName defaults to _MainTex, which then also serves as the lookup filter. The offset
	/// goes to the first material that has that texture property, unless materialName narrows the
	/// choice.
	/// </summary>
	public virtual void SetPrefabTextureOffset(ObjectInfo objectInfo, Vector2 textureOffset, string materialName, string propertyName) {

		if (Utility.IsStringNullOrEmpty(propertyName)) {
			propertyName = "_MainTex";
		}

		Material material = GetPrefabMaterial(objectInfo, materialName, propertyName);

		if (material != null) {
			// Nothing happens when no material fits.
			material.SetTextureOffset(propertyName, textureOffset);
		} else {
		}

	}

	public virtual void SetPrefabTextureOffset(string prefabName, Vector2 textureOffset, string materialName, string propertyName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		SetPrefabTextureOffset(objectInfo, textureOffset, materialName, propertyName);

	}

	public virtual void SetPrefabTextureOffset(string prefabName, Vector2 textureOffset, string materialName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		SetPrefabTextureOffset(objectInfo, textureOffset, materialName, null);

	}

	public virtual void SetPrefabTextureOffset(string prefabName, Vector2 textureOffset) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		SetPrefabTextureOffset(objectInfo, textureOffset, null, null);

	}

	/// <summary>
	/// World position of this Model's own transform, with the offset still included.
	/// </summary>
	public Vector3 GetGlobalPosition() {
		return this.transform.position;
	}

	/// <summary>
	/// Stores the logical position and writes it plus f_positionOffset to localPosition. With
	/// offset (0,1,0), SetPosition(2,0,0) puts the transform at (2,1,0).
	/// </summary>
	public virtual void SetPosition(float x, float y, float z) {

		f_position.x = x;
		f_position.y = y;
		f_position.z = z;

		float px = f_position.x + f_positionOffset.x;
		float py = f_position.y + f_positionOffset.y;
		float pz = f_position.z + f_positionOffset.z;

		this.transform.localPosition = new Vector3(px, py, pz);

	}

	public virtual void SetPosition(Vector3 position) {
		SetPosition(position.x, position.y, position.z);
	}

	/// <summary>
	/// Reads the transform rather than f_position, so the result also reflects tweens and direct
	/// transform changes, minus the current offset.
	/// </summary>
	public Vector3 GetPosition() {

		float px = this.transform.localPosition.x - f_positionOffset.x;
		float py = this.transform.localPosition.y - f_positionOffset.y;
		float pz = this.transform.localPosition.z - f_positionOffset.z;
		return new Vector3(px, py, pz);

	}

	public Vector3 GetDestPosition() {
		return new Vector3(f_destPosition.x, f_destPosition.y, f_destPosition.z);
	}

	/// <summary>
	/// The destination is stored before the time check, so GetDestPosition reports it for instant
	/// moves too, and even when the tween is not started.
	/// </summary>
	public virtual void MovePosition(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {

		f_destPosition.x = x;
		f_destPosition.y = y;
		f_destPosition.z = z;

		if (time <= 0) {

			SetPosition(x, y, z);

		} else {

			// Checked only on the tween path; the instant path above writes the transform without
			// this check.
			if (gameObject == null) {
				return;
			}

			// Frame counts become seconds: time 45 with a target of 30 frames per second gives 1.5
			// s.
			float sec = (float)time / (float)Application.targetFrameRate;
			float secDelay = (float)delay / (float)Application.targetFrameRate;

			// iTween moves the actual transform, so the target includes the offset.
			// UpdateTweenEvent subtracts it again when writing back f_position.
			float px = x + f_positionOffset.x;
			float py = y + f_positionOffset.y;
			float pz = z + f_positionOffset.z;

			Hashtable param = new Hashtable();
			param.Add("x", px);
			param.Add("islocal", true);
			param.Add("y", py);
			param.Add("z", pz);
			param.Add("time", sec);
			param.Add("easetype", (iTween.EaseType)moveMode);
			param.Add("looptype", (iTween.LoopType)loopType);
			param.Add("delay", secDelay);
			param.Add("onstart", "OnTweenEventStart");
			param.Add("onstartparams", MoveEventType.Position);
			param.Add("onupdate", "OnTweenEventUpdate");
			param.Add("onupdateparams", MoveEventType.Position);
			param.Add("oncomplete","OnTweenEventComplete");
			param.Add("oncompleteparams",MoveEventType.Position);
			iTween.MoveTo(gameObject, param);

			// Cleared by the oncomplete callback through UpdateTweenEvent, or by
			// CancelMovePosition.
			f_positionMoved = true;

		}
	
	}

	public virtual void MovePosition(Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MovePosition(position.x, position.y, position.z, time, moveMode, loopType, delay);
	}

	public virtual void MovePosition(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePosition(x, y, z, time, moveMode, loopType , 0);
	}

	public virtual void MovePosition(Vector3 position, int time, MoveMode moveMode, MoveLoopType loopType) {
		MovePosition(position, time, moveMode, loopType, 0);
	}

	public virtual void MovePosition(float x, float y, float z, int time, MoveMode moveMode) {
		MovePosition(x, y, z, time , moveMode, MoveLoopType.None, 0);
	}

	public virtual void MovePosition(Vector3 position, int time, MoveMode moveMode) {
		MovePosition(position, time, moveMode, MoveLoopType.None);
	}

	public virtual void MovePosition(float x, float y, float z, int time) {
		MovePosition(x, y, z, time, MoveMode.Linear);
	}

	public virtual void MovePosition(Vector3 position, int time) {
		MovePosition(position, time, MoveMode.Linear);
	}

	public virtual void MovePosition(float x, float y, float z) {
		MovePosition(x, y, z, 0);
	}

	public virtual void MovePosition(Vector3 position) {
		MovePosition(position, 0);
	}

	public bool IsPositionMoving() {
		return f_positionMoved;
	}

	/// <summary>
	/// Stops move tweens on this object only; part tweens started by MovePrefabPosition keep
	/// running.
	/// </summary>
	public virtual void CancelMovePosition() {

		if (gameObject == null) {
			return;
		}

		iTween.Stop(gameObject, "move");

		f_positionMoved = false;

	}

	/// <summary>
	/// The logical position is read before the offset changes and reapplied after, so the model
	/// visibly shifts by the change in offset. Going from offset (0,0,0) to (0,2,0) moves the
	/// transform up by 2.
	/// </summary>
	public virtual void SetPositionOffset(float x, float y, float z) {

		Vector3 position = GetPosition();

		f_positionOffset.x = x;
		f_positionOffset.y = y;
		f_positionOffset.z = z;

		SetPosition(position);

	}

	public virtual void SetPositionOffset(Vector3 positionOffset) {

		// This overload assigns the whole offset before reapplying. Because the position is read
		// before the assignment, the logical position stays fixed.
		Vector3 position = GetPosition();
		f_positionOffset = positionOffset;

		SetPosition(position);

	}

	public Vector3 GetPositionOffset() {
		return new Vector3(f_positionOffset.x, f_positionOffset.y, f_positionOffset.z);
	}

	/// <summary>
	/// Rotates the transform toward the target, then derives the logical rotation as the resulting
	/// local Euler angles minus f_rotationOffset.
	/// </summary>
	public virtual void SetLookAtObject(GameObject targetObject, Vector3 worldUp) {

		transform.LookAt(targetObject.transform, worldUp);

		// localEulerAngles come back normalised to 0 to 360, so the stored rotation can differ
		// numerically from an equivalent negative angle set earlier.
		float rx = transform.localEulerAngles.x - f_rotationOffset.x;
		float ry = transform.localEulerAngles.y - f_rotationOffset.y;
		float rz = transform.localEulerAngles.z - f_rotationOffset.z;

		f_rotation.Set(rx, ry, rz);

	}

	/// <summary>
	/// Same as the overload above, using Unity's default up vector.
	/// </summary>
	public virtual void SetLookAtObject(Vector3 targetPoint) {

		transform.LookAt(targetPoint);

		float rx = transform.localEulerAngles.x - f_rotationOffset.x;
		float ry = transform.localEulerAngles.y - f_rotationOffset.y;
		float rz = transform.localEulerAngles.z - f_rotationOffset.z;

		f_rotation.Set(rx, ry, rz);
	}

	/// <summary>
	/// Stores the logical rotation and applies it plus f_rotationOffset as Euler angles. Rotation
	/// (0,30,0) with offset (0,90,0) sets localRotation to Euler (0,120,0).
	/// </summary>
	public virtual void SetRotation(float x, float y, float z) {

		f_rotation.Set(x, y, z);

		float rx = f_rotation.x + f_rotationOffset.x;
		float ry = f_rotation.y + f_rotationOffset.y;
		float rz = f_rotation.z + f_rotationOffset.z;
		transform.localRotation = Quaternion.Euler(rx, ry, rz);

	}

	public virtual void SetRotation(Vector3 rotation) {
		SetRotation(rotation.x, rotation.y, rotation.z);
	}

	/// <summary>
	/// Returns a copy of the stored value, which SetRotation, SetLookAtObject and the rotation
	/// tween callbacks keep in step. A transform rotated by other means is not reflected here.
	/// </summary>
	public Vector3 GetRotation() {

		float rx = f_rotation.x;
		float ry = f_rotation.y;
		float rz = f_rotation.z;

		return new Vector3(rx, ry, rz);

	}

	/// <summary>
	/// Rotation moves add a delta rather than target an angle. The offsets cancel, so the delta is
	/// the requested angle minus the stored f_rotation. With f_rotation y at 30 and a requested y
	/// of 90, iTween adds 60 degrees.
	/// </summary>
	public virtual void MoveRotation(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay){

		if (time <= 0) {

			SetRotation(x, y, z);

		} else {

			if (gameObject == null) {
				return;
			}

			float sec = (float)time / (float)Application.targetFrameRate;
			float secDelay = (float)delay / (float)Application.targetFrameRate;

			float rx = x + f_rotationOffset.x;
			float ry = y + f_rotationOffset.y;
			float rz = z + f_rotationOffset.z;

			// Current applied rotation (stored value plus offset), the base from which the delta
			// is measured.
			Vector3 _r;
			_r = new Vector3();	//hack for ios error
			_r.x = f_rotation.x + f_rotationOffset.x;
			_r.y = f_rotation.y + f_rotationOffset.y;
			_r.z = f_rotation.z + f_rotationOffset.z;

			Hashtable param = new Hashtable();
			param.Add("x", rx - _r.x);
			param.Add("y", ry - _r.y);
			param.Add("z", rz - _r.z);
			param.Add("time", sec);
			param.Add("easetype", (iTween.EaseType)moveMode);
			param.Add("looptype", (iTween.LoopType)loopType);
			param.Add("delay", secDelay);
			param.Add("onstart", "OnTweenEventStart");
			param.Add("onstartparams", MoveEventType.Rotation);
			param.Add("onupdate", "OnTweenEventUpdate");
			param.Add("onupdateparams", MoveEventType.Rotation);
			param.Add("oncomplete","OnTweenEventComplete");
			param.Add("oncompleteparams",MoveEventType.Rotation);
			// RotateAdd turns by the given amounts relative to the rotation at tween start, spread
			// over the duration.
			iTween.RotateAdd(gameObject, param);

			f_rotationMoved = true;

		}

	}

	public virtual void MoveRotation(Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MoveRotation(rotation.x, rotation.y, rotation.z, time, moveMode, loopType, delay);
	}

	public virtual void MoveRotation(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType) {
		MoveRotation(x, y, z, time, moveMode, loopType, 0);
	}

	public virtual void MoveRotation(Vector3 rotation, int time, MoveMode moveMode, MoveLoopType loopType) {
		MoveRotation(rotation, time, moveMode, loopType, 0);
	}

	public virtual void MoveRotation(float x, float y, float z, int time, MoveMode moveMode) {
		MoveRotation(x, y, z, time, moveMode, MoveLoopType.None);
	}

	public virtual void MoveRotation(Vector3 rotation, int time, MoveMode moveMode) {
		MoveRotation(rotation, time, moveMode, MoveLoopType.None);
	}

	public virtual void MoveRotation(float x, float y, float z, int time) {
		MoveRotation(x, y, z, time, MoveMode.Linear);
	}

	public virtual void MoveRotation(Vector3 rotation, int time) {
		MoveRotation(rotation, time, MoveMode.Linear);
	}

	public virtual void MoveRotation(float x, float y, float z) {
		MoveRotation(x, y, z, 0);
	}

	public virtual void MoveRotation(Vector3 rotation) {
		MoveRotation(rotation, 0);
	}

	public bool IsRotationMoving() {
		return f_rotationMoved;
	}

	/// <summary>
	/// Stops rotate tweens on this object and clears the flag. The rotation reached so far stays on
	/// the transform, while f_rotation keeps the value from the last callback.
	/// </summary>
	public virtual void CancelMoveRotation() {

		if (gameObject == null) {
			return;
		}

		iTween.Stop(gameObject, "rotate");

		f_rotationMoved = false;

	}

	/// <summary>
	/// Because GetRotation returns the stored value, setting the offset first still reapplies the
	/// same logical rotation, so the transform turns by the change in offset.
	/// </summary>
	public virtual void SetRotationOffset(float x, float y, float z) {

		f_rotationOffset.x = x;
		f_rotationOffset.y = y;
		f_rotationOffset.z = z;

		SetRotation(GetRotation());

	}

	public virtual void SetRotationOffset(Vector3 rotationOffset) {

		f_rotationOffset = rotationOffset;

		SetRotation(GetRotation());

	}

	public Vector3 GetRotationOffset() {
		return new Vector3(f_rotationOffset.x, f_rotationOffset.y, f_rotationOffset.z);
	}

	/// <summary>
	/// Stores the logical scale and writes scale plus offset to localScale.
	/// </summary>
	public virtual void SetScale(float x, float y, float z) {

		f_scale.Set(x, y, z);

		float sx = f_scale.x + f_scaleOffset.x;
		float sy = f_scale.y + f_scaleOffset.y;
		float sz = f_scale.z + f_scaleOffset.z;

		transform.localScale = new Vector3(sx, sy, sz);

	}

	public virtual void SetScale(Vector3 scale) {
		SetScale(scale.x, scale.y, scale.z);
	}

	/// <summary>
	/// Like GetPosition, this reads the transform minus the offset, so it follows scale tweens.
	/// </summary>
	public Vector3 GetScale() {

		float sx = transform.localScale.x - f_scaleOffset.x;
		float sy = transform.localScale.y - f_scaleOffset.y;
		float sz = transform.localScale.z - f_scaleOffset.z;

		return new Vector3(sx, sy, sz);

	}

	/// <summary>
	/// Unlike MoveRotation, this targets an absolute scale with ScaleTo. The offset is added so the
	/// logical result equals x, y, z, and frame counts convert to seconds as elsewhere.
	/// </summary>
	public virtual void MoveScale(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType, int delay){


		if (time <= 0) {

			SetScale(x, y, z);

		} else {

			if (gameObject == null) {
				return;
			}

			float sec = (float)time / (float)Application.targetFrameRate;
			float secDelay = (float)delay / (float)Application.targetFrameRate;

			float sx = x + f_scaleOffset.x;
			float sy = y + f_scaleOffset.y;
			float sz = z + f_scaleOffset.z;

			Hashtable param = new Hashtable();
			param.Add("x", sx);
			param.Add("y", sy);
			param.Add("z", sz);
			param.Add("time", sec);
			param.Add("easetype", (iTween.EaseType)moveMode);
			param.Add("looptype", (iTween.LoopType)loopType);
			param.Add("delay", secDelay);
			param.Add("onstart", "OnTweenEventStart");
			param.Add("onstartparams", MoveEventType.Scale);
			param.Add("onupdate", "OnTweenEventUpdate");
			param.Add("onupdateparams", MoveEventType.Scale);
			param.Add("oncomplete","OnTweenEventComplete");
			param.Add("oncompleteparams",MoveEventType.Scale);
			iTween.ScaleTo(gameObject, param);

			f_scaleMoved = true;

		}

	}

	public virtual void MoveScale(Vector3 scale, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MoveScale(scale.x, scale.y, scale.z, time, moveMode, loopType, delay);
	}

	public virtual void MoveScale(float x, float y, float z, int time, MoveMode moveMode, MoveLoopType loopType) {
		MoveScale(x, y, z, time, moveMode, loopType, 0);
	}

	public virtual void MoveScale(Vector3 scale, int time, MoveMode moveMode, MoveLoopType loopType) {
		MoveScale(scale, time, moveMode, loopType, 0);
	}

	public virtual void MoveScale(float x, float y, float z, int time, MoveMode moveMode) {
		MoveScale(x, y, z, time, moveMode, MoveLoopType.None);
	}

	public virtual void MoveScale(Vector3 scale, int time, MoveMode moveMode) {
		MoveScale(scale, time, moveMode, MoveLoopType.None);
	}

	public virtual void MoveScale(float x, float y, float z, int time) {
		MoveScale(x, y, z, time, MoveMode.Linear);
	}

	public virtual void MoveScale(Vector3 scale, int time) {
		MoveScale(scale, time, MoveMode.Linear);
	}

	public virtual void MoveScale(float x, float y, float z) {
		MoveScale(x, y, z, 0);
	}

	public virtual void MoveScale(Vector3 scale) {
		MoveScale(scale, 0);
	}

	public bool IsScaleMoving() {
		return f_scaleMoved;
	}

	/// <summary>
	/// Stops scale tweens on this object and clears the flag.
	/// </summary>
	public virtual void CancelMoveScale() {

		if (gameObject == null) {
			return;
		}

		iTween.Stop(gameObject, "scale");

		f_scaleMoved = false;

	}

	public virtual void SetScaleOffset(float x, float y, float z) {

		Vector3 scale = GetScale();

		f_scaleOffset.x = x;
		f_scaleOffset.y = y;
		f_scaleOffset.z = z;

		// The scale is read with the old offset, so the logical scale stays and the visible scale
		// shifts by the change.
		SetScale(scale);

	}

	public virtual void SetScaleOffset(Vector3 scaleOffset) {

		Vector3 scale = GetScale();
		f_scaleOffset = scaleOffset;

		SetScale(scale);

	}

	public Vector3 GetScaleOffset() {
		return new Vector3(f_scaleOffset.x, f_scaleOffset.y, f_scaleOffset.z);
	}

	/// <summary>
	/// Resets every material of every part to its registered colour in its own colour property, not
	/// just the first material per part.
	/// </summary>
	public virtual void ResetColor() {

		if (f_object != null) {
			foreach (MaterialInfo materialInfo in f_materialList) {
				ResetPrefabColor(materialInfo, null);
			}
		}

	}

	/// <summary>
	/// Writes to every material entry. A null property name lets each material use the property it
	/// was found to have.
	/// </summary>
	public virtual void SetColor( Color color, string propertyName ) {

		if (f_object != null) {
			foreach (MaterialInfo materialInfo in f_materialList) {
				SetPrefabColor(materialInfo, color, propertyName);
			}
		}

	}

	public virtual void SetColor( Color color ) {

		SetColor(color, null);

	}

	/// <summary>
	/// The loop returns on its first pass, so the result is the colour of the first part, which
	/// after SetModel is the root model. The result is white when nothing is loaded.
	/// </summary>
	public virtual Color GetColor( string propertyName ) {

		if (f_object != null) {
			foreach (ObjectInfo objectInfo in f_objectList) {
				return GetPrefabColor(objectInfo, propertyName); 
			}
		}

		return Color.white;

	}

	public virtual Color GetColor() {
		return GetColor(null);
	}

	/// <summary>
	/// Starts one colour tween per registered part, each reading its own start colour.
	/// </summary>
	public virtual void MoveColor( Color color, int time, MoveMode moveMode, MoveLoopType loopType, int delay, string propertyName ) {

		foreach (ObjectInfo objectInfo in f_objectList) {
			MovePrefabColor(objectInfo, color, time, moveMode, loopType, delay, propertyName);
		}

	}

	public virtual void MoveColor( Color color, int time, MoveMode moveMode, string propertyName ) {
		MoveColor(color, time, moveMode, MoveLoopType.None, 0, propertyName);
	}

	/// <summary>
	/// Overloads without a property name pass _Color explicitly rather than null, so materials
	/// registered with _CharaColor or _MaterialColor still have _Color tweened.
	/// </summary>
	public virtual void MoveColor( Color color, int time, MoveMode moveMode, MoveLoopType loopType, int delay ) {
		MoveColor(color, time, moveMode, loopType, delay, COLOR_PROPERTY_DEFAULT_COLOR);
	}

	public virtual void MoveColor( Color color, int time, MoveMode moveMode, MoveLoopType loopType ) {
		MoveColor(color, time, moveMode, loopType, 0);
	}

	public virtual void MoveColor( Color color, int time, MoveMode moveMode ) {
		MoveColor(color, time, moveMode, MoveLoopType.None);
	}

	public virtual void MoveColor( Color color, int time ) {
		MoveColor(color, time, MoveMode.Linear);
	}

	public virtual void MoveColor( Color color ) {
		MoveColor(color, 0);
	}

	/// <summary>
	/// Returns true while any part's listener reports an unfinished colour tween.
	/// </summary>
	public bool IsColorMoving() {

		foreach (ObjectInfo objectInfo in f_objectList) {
			if (!objectInfo.tweenListener.IsFinishedTweenColor()) {
				return true;
			}
		}

		return false;

	}

	/// <summary>
	/// Entries whose part has already been destroyed are skipped, which matters when this runs from
	/// OnDestroy.
	/// </summary>
	public virtual void CancelMoveColor() {

		foreach (ObjectInfo objectInfo in f_objectList) {

			if ((objectInfo != null) && (objectInfo.gameObject != null)) {
			
				iTween.Stop(objectInfo.gameObject, "value");
				if (objectInfo.tweenListener != null) {
					objectInfo.tweenListener.CancelTweenColor();
				}

			}

		}

	}

	/// <summary>
	/// alpha uses the 0 to 255 scale of SetPrefabAlpha, and each part writes only its first
	/// material.
	/// </summary>
	public virtual void SetAlpha(float alpha, string propertyName) {

		if (f_object != null) {
			foreach (ObjectInfo objectInfo in f_objectList) {
				// Every registered part of the model is changed.
				if (objectInfo.gameObject != null) {
					SetPrefabAlpha(objectInfo, alpha, propertyName);
				}
			}
		}

	}

	public virtual void SetAlpha(float alpha) {
		SetAlpha(alpha, null);
	}

	/// <summary>
	/// Returns the alpha of the first part on the 0 to 255 scale, or 0 when nothing is loaded.
	/// </summary>
	public virtual float GetAlpha(string propertyName) {

		if (f_object != null) {
			foreach (ObjectInfo objectInfo in f_objectList) {
				return GetPrefabAlpha(objectInfo, propertyName); 
			}
		}

		return 0.0f;

	}

	public virtual float GetAlpha() {
		return GetAlpha(null);
	}

	/// <summary>
	/// Starts one ValueTo tween per part. Overloads without a property name target _Color, as
	/// MoveColor does.
	/// </summary>
	public virtual void MoveAlpha( float alpha, int time, MoveMode moveMode, MoveLoopType loopType, int delay, string propertyName ) {

		foreach (ObjectInfo objectInfo in f_objectList) {
			MovePrefabAlpha(objectInfo, alpha, time, moveMode, loopType, delay, propertyName);
		}

	}

	public virtual void MoveAlpha(float alpha, int time, MoveMode moveMode, string propertyName) {
		MoveAlpha(alpha, time, moveMode, MoveLoopType.None, 0, propertyName);
	}

	public virtual void MoveAlpha(float alpha, int time, MoveMode moveMode, MoveLoopType loopType, int delay) {
		MoveAlpha(alpha, time, moveMode, loopType, delay, COLOR_PROPERTY_DEFAULT_COLOR);
	}

	public virtual void MoveAlpha(float alpha, int time, MoveMode moveMode, MoveLoopType loopType) {
		MoveAlpha(alpha, time, moveMode, loopType, 0);
	}

	public virtual void MoveAlpha(float alpha, int time, MoveMode moveMode) {
		MoveAlpha(alpha, time, moveMode, MoveLoopType.None);
	}

	public virtual void MoveAlpha(float alpha, int time) {
		MoveAlpha(alpha, time , MoveMode.Linear);
	}

	public virtual void MoveAlpha(float alpha) {
		MoveAlpha(alpha, 0);
	}

	public bool IsAlphaMoving() {

		foreach (ObjectInfo objectInfo in f_objectList) {
			if (!objectInfo.tweenListener.IsFinishedTweenAlpha()) {
				return true;
			}
		}

		return false;

	}

	public virtual void CancelMoveAlpha() {

		foreach (ObjectInfo objectInfo in f_objectList) {

			if ((objectInfo != null) && (objectInfo.gameObject != null)) {
			
				iTween.Stop(objectInfo.gameObject, "value");
				if (objectInfo.tweenListener != null) {
					objectInfo.tweenListener.CancelTweenAlpha();
				}

			}
		}

	}

	/// <summary>
	/// Restores each material's registered intensity; materials without an intensity property are
	/// skipped.
	/// </summary>
	public virtual void ResetIntensity( string propertyName ) {

		if (f_object != null) {
			foreach (MaterialInfo materialInfo in f_materialList) {
				ResetPrefabIntensity(materialInfo, propertyName);
			}
		}

	}

	public virtual void ResetIntensity() {

		ResetIntensity(null);

	}

	public virtual void SetIntensity( float intensity, string propertyName ) {

		if (f_object != null) {
			foreach (MaterialInfo materialInfo in f_materialList) {
				SetPrefabIntensity(materialInfo, intensity, propertyName);
			}
		}

	}

	public virtual void SetIntensity( float intensity ) {

		SetIntensity(intensity, null);

	}

	/// <summary>
	/// Uses the same selection rules as GetPrefabMaterial, but searches only the root object's
	/// renderer; descendants' materials are not searched.
	/// </summary>
	public virtual Material GetMaterial( string materialName, string propertyName ) {

		if (f_object != null) {
			
			Renderer renderer = f_object.renderer;

			if (renderer == null) {
				return null;
			}

			if (Utility.IsStringNullOrEmpty(materialName) && Utility.IsStringNullOrEmpty(propertyName)) {
				return renderer.material;
			}

			bool findMaterial = false;

			foreach (Material material in renderer.materials) {

				if (!Utility.IsStringNullOrEmpty(propertyName)) {
					if (material.HasProperty(propertyName)) {
						findMaterial = true;
					} else {
						continue;
					}
				}

				if (!Utility.IsStringNullOrEmpty(materialName)) {
					if (material.name == materialName) {
						findMaterial = true;
					} else {
						findMaterial = false;
					}
				}

				if (findMaterial) {
					return material;
				}

			}
				
		}

		return null;

	}

	public virtual Material GetMaterial( string materialName ) {

		return GetMaterial(materialName, null);

	}

	public virtual Material GetMaterial() {

		return GetMaterial(null, null);

	}

	/// <summary>
	/// Enumerating an Animation component yields its AnimationStates, one per clip; only an exact
	/// name match counts.
	/// </summary>
	public bool FindAnimation( string animationName ) {

		if (f_animation != null) {

			foreach (AnimationState animationState in f_animation) {
				if (animationState.name == animationName) {
					return true;
				}
			}

		}

		return false;

	}

	/// <summary>
	/// Queue step run each frame. When the entry at f_animationPlayCounter is no longer playing,
	/// the counter advances and the next entry starts. If that entry cannot play, the method calls
	/// itself, so the failed entry counts as not playing and is passed over in the same frame. For
	/// queue A, B, C with B absent: A stops, B fails, then C plays.
	/// </summary>
	protected void UpdateAnimation() {

		if (f_animationParamList.Count > 0) {

			AnimationParam animationParam = GetAnimationParam(f_animationPlayCounter);

			if (animationParam != null) {

				if (!IsAnimating(animationParam)) {

					f_animationPlayCounter++;

					if (f_animationPlayCounter < f_animationParamList.Count) {

						animationParam = GetAnimationParam(f_animationPlayCounter);
						if (animationParam != null) {
							if (!PlayAnimation(animationParam)) {
								UpdateAnimation();
							}
						}

					}

				}

			}

		}

	}

	/// <summary>
	/// Applies direction and wrap mode to the clip's state and starts it. Forward sets time 0 and
	/// speed 1; backward sets time to the clip length and speed -1, so the clip plays from the end.
	/// Returns false when there is no Animation component or no clip of that name.
	/// </summary>
	protected bool PlayAnimation( AnimationParam animationParam ) {

		if (animationParam != null) {

			string animationName = animationParam.animationName;
			AnimationWrapMode animationWapMode = animationParam.animationWapMode;
			bool directionForward = animationParam.directionForward;
			AnimationPlayMode animationPlayMode = animationParam.animationPlayMode;
			int clossFadeTime = animationParam.clossFadeTime;

			if (f_animation != null) {

				bool isFinded = FindAnimation(animationName);

				if (isFinded) {

					if (directionForward) {
						f_animation[animationName].time = 0.0f;
						f_animation[animationName].speed = 1.0f;
						f_animation[animationName].wrapMode = (WrapMode)animationWapMode;
					} else {
						f_animation[animationName].time = f_animation[animationName].length;
						f_animation[animationName].speed = -1.0f;
						f_animation[animationName].wrapMode = (WrapMode)animationWapMode;
					}

					// With no cross-fade, Play is used and its result decides the return value.
					// Otherwise CrossFade runs over clossFadeTime frames (5 frames at 60 fps is
					// about 0.083 s), and the call counts as started.
					if (clossFadeTime <= 0) {

						if (f_animation.Play(animationName, (PlayMode)animationPlayMode)) {

							OnAnimationStart(animationName);

							f_animationName = animationName;
							return true;

						}
					
					} else {

						float sec = (float)clossFadeTime / (float)Application.targetFrameRate;

						f_animation.CrossFade(animationName, sec, (PlayMode)animationPlayMode);

						f_animationName = animationName;

						OnAnimationStart(animationName);

						// On the cross-fade path only, the wrap mode is also set on the whole
						// Animation component.
						SetWrapMode(animationWapMode);

						return true;

					}

				}

			}

		}

		return false;

	}

	/// <summary>
	/// Replaces the queue with the given clips, each played Once with a 5-frame cross-fade, then
	/// starts the first. When lastLoop is true the last clip is set to Loop. For A, B, C with
	/// lastLoop, A and B play once and C loops once UpdateAnimation reaches it. An empty array
	/// returns false.
	/// </summary>
	public virtual bool PlayAnimation( string[] animationNames, bool directionForward, bool lastLoop ) {

		f_animationPlayCounter = 0;
		f_animationParamList.Clear();

		AnimationWrapMode animationWrapMode = AnimationWrapMode.Once;;

		for (int i = 0; i < animationNames.Length; i++) {

			if ((i == (animationNames.Length - 1)) && lastLoop) {
				animationWrapMode = AnimationWrapMode.Loop;
			}

			AddAnimationParam(animationNames[i], animationWrapMode, directionForward, AnimationPlayMode.StopSameLayer, 5);

		}

		AnimationParam animationParam = GetAnimationParam(f_animationPlayCounter);

		if (animationParam != null) {
			return PlayAnimation(animationParam);
		}

		return false;

	}

	/// <summary>
	/// With immediately true, the queue is replaced by this one entry, which plays now, and the
	/// result tells whether it started. With false, the entry is appended and true is returned
	/// without checking that the clip exists.
	/// </summary>
	public virtual bool PlayAnimation( string animationName, AnimationWrapMode animationWapMode, bool directionForward, AnimationPlayMode animationPlayMode, int clossFadeTime, bool immediately ) {

		if (immediately) {

			f_animationPlayCounter = 0;
			f_animationParamList.Clear();

		}

		AddAnimationParam(animationName, animationWapMode, directionForward, animationPlayMode, clossFadeTime);

		if (immediately) {

			AnimationParam animationParam = GetAnimationParam(f_animationPlayCounter);

			if (animationParam != null) {
				return PlayAnimation(animationParam);
			}

			return false;

		} else {

			return true;

		}

	}

	public virtual bool PlayAnimation( string animationName, AnimationWrapMode animationWapMode, bool directionForward, AnimationPlayMode animationPlayMode, int clossFadeTime ) {

		return PlayAnimation(animationName, animationWapMode, directionForward, animationPlayMode, clossFadeTime, true);

	}

	public virtual bool PlayAnimation( string animationName, AnimationWrapMode animationWapMode, bool directionForward, AnimationPlayMode animationPlayMode ) {

		return PlayAnimation(animationName, animationWapMode, directionForward, animationPlayMode, 0);

	}

	public virtual bool PlayAnimation( string animationName, AnimationWrapMode animationWapMode, bool directionForward ) {
		return PlayAnimation(animationName, animationWapMode, directionForward, AnimationPlayMode.StopSameLayer);
	}

	public virtual bool PlayAnimation( string animationName, AnimationWrapMode animationWapMode ) {
		return PlayAnimation(animationName, animationWapMode, true);
	}

	public virtual bool PlayAnimation( string animationName ) {

		return PlayAnimation(animationName, AnimationWrapMode.Default);

	}

	/// <summary>
	/// Passes straight to Animation.Blend, so fadeTime here is in seconds, not frames.
	/// </summary>
	public virtual void BlendAnimation( string blendAnimationName, float targetWeight, float fadeTime ) {

		if (f_animation != null) {
			f_animation.Blend(blendAnimationName, targetWeight, fadeTime);
		}

	}

	/// <summary>
	/// Forgets the current clip name only when it is the one stopped. The queue is left as it is,
	/// so UpdateAnimation may start the next entry.
	/// </summary>
	public virtual void StopAnimation( string animationName ) {

		if (f_animation !=null) {

			f_animation.Stop(animationName);

			if (animationName == f_animationName) {
				f_animationName = string.Empty;
			}

		}
	}

	/// <summary>
	/// Stops all clips but keeps the queue, so on the next update the counter advances and the next
	/// queued entry starts. StopAnimations also clears the queue.
	/// </summary>
	public virtual void StopAnimation() {

		if (f_animation != null) {
			f_animation.Stop();
			f_animationName = string.Empty;
		}

	}

	public virtual void StopAnimations() {

		if (f_animation != null) {

			f_animation.Stop();

			f_animationParamList.Clear();
			f_animationPlayCounter = 0;

			f_animationName = string.Empty;

		}
	}

	/// <summary>
	/// Sets the same speed on every clip state, which also replaces the -1 set for backward
	/// playback.
	/// </summary>
	public virtual void SetAnimationSpeed( float speed ) {

		if (f_animation != null) {

			foreach (AnimationState animationState in f_animation) {
				animationState.speed = speed;
			}

		}

	}

	/// <summary>
	/// Checks only the clip last started through PlayAnimation, and returns false once a stop call
	/// has cleared that name.
	/// </summary>
	public virtual bool IsAnimating() {

		if (!Utility.IsStringNullOrEmpty(f_animationName)) {
			return IsAnimating(f_animationName);
		}

		return false;

	}

	public virtual bool IsAnimating( string animationName ) {

		if (f_animation != null) {
			if (f_animation.IsPlaying(animationName)) {
				return true;
			}
		}

		return false;

	}

	public virtual bool IsAnimating( AnimationParam animationParam ) {

		if ((f_animation !=null) && (animationParam != null)) {
			if (f_animation.IsPlaying(animationParam.animationName)) {
				return true;
			}
		}

		return false;

	}

	public virtual void SetAnimationPlayAutomatically( bool playAutomatically) {

		if (f_animation != null) {
			f_animation.playAutomatically = playAutomatically;
		}

	}

	public virtual void SetWrapMode( AnimationWrapMode wrapMode ) {

		if (f_animation != null) {
			f_animation.wrapMode = (WrapMode)wrapMode;
		}

	}

	/// <summary>
	/// Toggles only the root object's renderer; renderers on descendants keep their state.
	/// </summary>
	public virtual void SetVisible(bool visible) {

		f_visible = visible;

		if ((f_object != null) && (f_object.renderer != null)) {
			f_object.renderer.enabled = visible;
		}

	}

	public void SetRenderTarget(int target) {
		SetRenderTarget (target, true);
	}
	/// <summary>
	/// Syses the rendar target.自分と子オブジェクトのレイヤーを入れ替えます
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="childTargetd">If set to <c>true</c> childTargetd.</param>
	public void SetRenderTarget( int target, bool childTargetd) {

		f_renderTarget = target;
		f_childTargetd = childTargetd;

		//自分のレイヤー変更
		gameObject.layer= target;
		// Only two levels below this object change: children and grandchildren. A part three
		// levels deep keeps its layer.
		if (childTargetd) {

			//子、置いてあるオブジェクトのレイヤーを変更
			foreach(Transform child in transform){
				GameObject childGameObject = child.gameObject;
				childGameObject.layer= target;

				//子の子オブジェクトのレイヤーを変更
				foreach(Transform cchild in child){
					GameObject cchildGameObject = cchild.gameObject;
					cchildGameObject.layer=target;

				}//foreach(Transform cchild in child){

			}//foreach(Transform child in transform){

		}//if (childTargetd) {

	}

	/// <summary>
	/// The one-argument form changes only this object and the root model, not the other parts.
	/// </summary>
	public void SetLayer(int layer) {
		SetLayer(layer, false);
	}

	/// <summary>
	/// Sets the layer.
	/// </summary>
	/// <param name="layer">Layer.</param>
	/// <param name="childAll">If set to <c>true</c> the layer is also set on all child objects.</param>
	public void SetLayer( int layer, bool childAll ) {

		gameObject.layer = layer;

		if (f_object != null) {

			f_object.layer = layer;

			if (childAll) {

				// f_objectList holds the root and every descendant registered by SetModel, so this
				// reaches the model's full depth, unlike SetRenderTarget.
				foreach (ObjectInfo objectInfo in f_objectList) {

					if (objectInfo.gameObject != null) {
						objectInfo.gameObject.layer = layer;
					}

				}

			}

		}

	}

	public int GetLayer() {
		return gameObject.layer;
	}

	public void SetPrefabLayer(string prefabName, int layer) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		SetPrefabLayer(objectInfo, layer);

	}

	public void SetPrefabLayer(GameObject gameObject, int layer) {

		ObjectInfo objectInfo = GetObjectInfo(gameObject);

		SetPrefabLayer(objectInfo, layer);

	}

	public void SetPrefabLayer(ObjectInfo objectInfo, int layer) {

		if (objectInfo != null) {
			objectInfo.gameObject.layer = layer;
		}

	}

	public int GetPrefabLayer(string prefabName) {

		ObjectInfo objectInfo = GetObjectInfo(prefabName);

		return GetPrefabLayer(objectInfo);

	}

	public int GetPrefabLayer(GameObject gameObject) {

		ObjectInfo objectInfo = GetObjectInfo(gameObject);

		return GetPrefabLayer(objectInfo);

	}

	/// <summary>
	/// Returns 0, the default layer number, when the part is not registered.
	/// </summary>
	public int GetPrefabLayer(ObjectInfo objectInfo) {

		if (objectInfo != null) {
			return objectInfo.gameObject.layer;
		}

		return 0;

	}

	/// <summary>
	/// Unity keeps the world position when the parent changes, so localPosition changes with it;
	/// f_position is re-read afterwards to match the new parent space.
	/// </summary>
	public void SetParent(GameObject go) {

		if (go == null) {
			
			f_parentObject = null;
			transform.parent=null;

		} else {

			f_parentObject = go;
			transform.parent = go.transform;

		}
		f_position = GetPosition ();
	}

	public GameObject GetParent() {
		return f_parentObject;
	}

	/// <summary>
	/// Points the object's forward axis away from the camera. dPos runs from the object to the
	/// camera, its components are zeroed by type, and the object looks at its own position minus
	/// dPos. With the camera at (0,5,10) and the object at the origin, XZ keeps (0,0,10), so the
	/// object looks toward (0,0,-10).
	/// </summary>
	protected virtual void UpdateBillBoard() {

		if (f_billBoardEnabled && (f_billBoardCamera != null)) {

			Vector3 dPos = f_billBoardCamera.transform.position - transform.position;

			switch (f_billBoardType) {
			case BillBoardType.All:
				break;
			case BillBoardType.X:
				dPos.y = 0.0f;
				dPos.z = 0.0f;
				break;
			case BillBoardType.Y:
				dPos.x = 0.0f;
				dPos.z = 0.0f;
				break;
			case BillBoardType.Z:
				dPos.x = 0.0f;
				dPos.y = 0.0f;
				break;
			case BillBoardType.XY:
				dPos.z = 0.0f;
				break;
			case BillBoardType.XZ:
				dPos.y = 0.0f;
				break;
			case BillBoardType.YZ:
				dPos.x = 0.0f;
				break;
			}

			transform.LookAt(transform.position - dPos);
		}

	}

	public void EnableBillBoard() {
		f_billBoardEnabled = true;
	}

	public void DisableBillBoard() {
		f_billBoardEnabled = false;
	}

	public void SetBillBoardCamera(Camera camera) {
		f_billBoardCamera = camera;
	}

	public void SetBillBoardType(BillBoardType type) {
		f_billBoardType = type;
	}

	/// <summary>
	/// Reached through iTween's named onstart message when a whole-model tween on this object
	/// starts.
	/// </summary>
	public virtual void OnTweenEventStart(MoveEventType moveEventType) {
		UpdateTweenEvent(MoveEventState.Start, moveEventType, false);
	}

	public virtual void OnTweenEventUpdate(MoveEventType moveEventType) {
		UpdateTweenEvent(MoveEventState.Update, moveEventType, false);
	}

	/// <summary>
	/// Passes completed as true, which clears the matching running flag.
	/// </summary>
	public void OnTweenEventComplete(MoveEventType moveEventType) {
		UpdateTweenEvent(MoveEventState.Complete, moveEventType, true);
	}

	/// <summary>
	/// Each callback reads the transform back, subtracts the offset and stores the result through
	/// the setter, so the logical value follows the tween. For example, a transform at y 3 with
	/// offset y 1 stores position y 2, and the setter writes y 3 back unchanged. Colour and Alpha
	/// events do nothing here.
	/// </summary>
	private void UpdateTweenEvent(MoveEventState moveEventState, MoveEventType moveEventType, bool completed) {

		switch (moveEventType) {

		case MoveEventType.Position:

			f_positionMoved = !completed;

			f_moveEventParam.position.Set(transform.localPosition.x - f_positionOffset.x, transform.localPosition.y - f_positionOffset.y, transform.localPosition.z - f_positionOffset.z);
			SetPosition(f_moveEventParam.position);

			switch (moveEventState) {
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

			// Rotation values come from localEulerAngles, which Unity keeps between 0 and 360,
			// before the offset is subtracted.
			f_rotationMoved = !completed;

			f_moveEventParam.rotation.Set(transform.localEulerAngles.x - f_rotationOffset.x, transform.localEulerAngles.y - f_rotationOffset.y, transform.localEulerAngles.z - f_rotationOffset.z);
			SetRotation(f_moveEventParam.rotation);

			switch (moveEventState) {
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

			f_scaleMoved = !completed;

			f_moveEventParam.scale.Set(transform.localScale.x - f_scaleOffset.x, transform.localScale.y - f_scaleOffset.y, transform.localScale.z - f_scaleOffset.z);
			SetScale(f_moveEventParam.scale);

			switch (moveEventState) {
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

			break;

		case MoveEventType.Alpha:

			break;

		}

	}

	/// <summary>
	/// Empty hooks for subclasses, called by UpdateTweenEvent with the logical value at the start,
	/// on each update and at the completion of whole-model tweens.
	/// </summary>
	public virtual void OnPositionMoveStarted(Vector3 position){ 
	}

	public virtual void OnPositionMoveUpdated(Vector3 position){
	}

	public virtual void OnPositionMoveCompleted(Vector3 position){ 
	}

	public virtual void OnRotationMoveStarted(Vector3 rotation){ 
	}

	public virtual void OnRotationMoveUpdated(Vector3 rotation){ 
	}

	public virtual void OnRotationMoveCompleted(Vector3 rotation){ 
	}


	public virtual void OnScaleMoveStarted(Vector3 scale){ 
	}

	public virtual void OnScaleMoveUpdated(Vector3 scale){ 
	}

	public virtual void OnScaleMoveCompleted(Vector3 scale){ 
	}

	/// <summary>
	/// Empty colour and alpha hooks for subclasses to override.
	/// </summary>
	public virtual void OnColorMoveStarted(Color color){ 
	}

	public virtual void OnColorMoveUpdated(Color color){ 
	}

	public virtual void OnColorMoveCompleted(Color color){ 
	}

	public virtual void OnAlphaMoveStarted(float alpha){ 
	}

	public virtual void OnAlphaMoveUpdated(float alpha){ 
	}

	public virtual void OnAlphaMoveCompleted(float alpha){ 
	}

	/// <summary>
	/// Overloads carrying a part name, left empty for subclasses.
	/// </summary>
	public virtual void OnPositionMoveStarted(string prefabName, Vector3 position){ 
	}

	public virtual void OnPositionMoveUpdated(string prefabName, Vector3 position){
	}

	public virtual void OnPositionMoveCompleted(string prefabName, Vector3 position){ 
		
	}

	public virtual void OnRotationMoveStarted(string prefabName, Vector3 rotation){ 
	}

	public virtual void OnRotationMoveUpdated(string prefabName, Vector3 rotation){ 
	}

	public virtual void OnRotationMoveCompleted(string prefabName, Vector3 rotation){ 
	}

	public virtual void OnScaleMoveStarted(string prefabName, Vector3 scale){ 
	}

	public virtual void OnScaleMoveUpdated(string prefabName, Vector3 scale){ 
	}

	public virtual void OnScaleMoveCompleted(string prefabName, Vector3 scale){ 
	}

	public virtual void OnColorMoveStarted(string prefabName, Color color){ 
	}

	public virtual void OnColorMoveUpdated(string prefabName, Color color){ 
	}

	public virtual void OnColorMoveCompleted(string prefabName, Color color){ 
	}

	public virtual void OnAlphaMoveStarted(string prefabName, float alpha){ 
	}

	public virtual void OnAlphaMoveUpdated(string prefabName, float alpha){ 
	}

	public virtual void OnAlphaMoveCompleted(string prefabName, float alpha){ 
	}

	/// <summary>
	/// Called by PlayAnimation when a clip is started or cross-faded in.
	/// </summary>
	public virtual void OnAnimationStart(string animationName){ 
	}

}

}
