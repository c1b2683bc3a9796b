using UnityEngine;

namespace Evlelia
{
	/// <summary>
	/// Animation sprite.
	/// </summary>
	public class AnimationSprite : Sprite3D
	{
		/// <summary>
		/// Hit test level.
		/// </summary>
		public enum HitTestLevel {
			BoundingBox = 0,
			PartsAABB,
			Parts,
		};

		/// <summary>
		/// Play direction.
		/// </summary>
		public enum PlayDirection {
			Forward = 0,
			Reverse,
			RoundTrip,
			ReverseRoundTrip
		};

		/// <summary>
		/// Play type.
		/// </summary>
		public enum PlayType {
			TimeScale = 0,
			Frame,
		};

		/// <summary>
		/// The animation.
		/// </summary>
		private SsSprite f_animation;					///< アニメーション
		
		/// <summary>
		/// The animation paused.
		/// </summary>
		private bool f_animationPaused;					///< アニメーション一時停止

		/// <summary>
		/// The animation play type.
		/// </summary>
		private PlayType f_playType;					///< アニメーションプレイタイプ

		/// <summary>
		/// ゲームオブジェクトからアニメーションを取得する.
		/// </summary>
		/// <returns>The animation from gameobject.</returns>
		public SsSprite GetSprite()
		{
			if (f_animation != null) { return f_animation; }
			if (f_object != null) { return f_object.GetComponent<SsSprite>(); }
			return null;
		}
		
		/// <summary>
		/// Raises the awake event.
		/// </summary>
		public override void OnAwake()
		{
			base.OnAwake();
			gameObject.AddComponent("SsSprite");
		}

		/// <summary>
		/// Raises the update event.
		/// </summary>
		public override void OnUpdate()
		{
			base.OnUpdate();
			PlayType playType = GetPlayType();
			// Frame stepping runs only while the global time scale is zero, so frame-type sprites
			// keep animating one step per update even when normal time is stopped.
			if(Time.timeScale == 0.0f && playType == PlayType.Frame) {
				UpdateFrameAnimation();
			}
		}
		
		/// <summary>
		/// Raises the pause event.
		/// </summary>
		/// <param name="paused">If set to <c>true</c> paused.</param>
		public override void OnPause(bool paused)
		{
			if(f_animation != null) {
				if(paused) {
					f_animation.Pause();
				}
				else if(! f_animationPaused) {
					f_animation.Play();
				}
			}
		}
		
		/// <summary>
		/// Updates the frame animation.
		/// </summary>
		private void UpdateFrameAnimation()
		{
			if(f_animation != null) {
				if(! f_animationPaused) {
					// The new frame is current frame plus speed, signed by direction; play count 0
					// wraps around and play count 1 clamps and pauses at the end.
					float frame = GetCurrentFrame();
					int timeSign = 1;
					if(GetAnimationPlayDirection() == PlayDirection.Reverse ||
					   GetAnimationPlayDirection() == PlayDirection.ReverseRoundTrip) {
						timeSign = -1;
						frame += 1.0f * GetAnimationSpeed() * timeSign;
						if(frame <= GetStartFrame()) {
							if(GetAnimationPlayCount() == 0) {
								// Overshoot carries into the wrap: with start 0, end 30 and frame
								// -2, d is 2 and the frame becomes 28.
								float d = GetStartFrame() - frame;
								frame = GetEndFrame() - d;
							}
							else if(GetAnimationPlayCount() == 1) {
								frame = GetStartFrame();
								f_animation.Pause();
							}
						}
					}
					else {
						frame += 1.0f * GetAnimationSpeed() * timeSign;
						if(frame >= GetEndFrame()) {
							if(GetAnimationPlayCount() == 0) {
								// With start 0, end 30 and frame 31.5, d is 1.5 and the frame
								// wraps to 1.5 rather than restarting at exactly the start.
								float d = frame - GetEndFrame();
								frame = GetStartFrame() + d;
							}
							else if(GetAnimationPlayCount() == 1) {
								frame = GetEndFrame();
								f_animation.Pause();
							}
						}
					}
					// SetCurrentFrame clamps to the start and end frames, so a wrapped value
					// outside that range is pulled back in.
					SetCurrentFrame(frame);
				}
			}
		}
		
		/// <summary>
		/// Sets the flip mode.
		/// </summary>
		/// <param name="flipMode">Flip mode.</param>
		public override void SetFlipMode(Sprite.FlipMode flipMode)
		{
			if(f_animation != null) {
				switch(flipMode) {
				case FlipMode.None:
					f_animation.hFlip = false;
					f_animation.vFlip = false;
					break;
				case FlipMode.MirrorH:
					f_animation.hFlip = true;
					f_animation.vFlip = false;
					break;
				case FlipMode.MirrorV:
					f_animation.hFlip = false;
					f_animation.vFlip = true;
					break;
				case FlipMode.Rotate:
					f_animation.hFlip = true;
					f_animation.vFlip = true;
					break;
				}
			}
		}

		/// <summary>
		/// Gets the flip mode.
		/// </summary>
		/// <returns>The flip mode.</returns>
		public override Sprite.FlipMode GetFlipMode()
		{
			if(f_animation != null) {
				if(!f_animation.hFlip && !f_animation.vFlip)        { return FlipMode.None; }
				else if(f_animation.hFlip && f_animation.vFlip)     { return FlipMode.Rotate; }
				else if(f_animation.hFlip)                          { return FlipMode.MirrorH; }
				else if(f_animation.vFlip)                          { return FlipMode.MirrorV; }
			}
			return FlipMode.None;
		}
		
		/// <summary>
		/// Updates the touch status.
		/// </summary>
		protected override void UpdateTouchStatus()
		{
			if(f_touchEnabled) {
				for(int i = 0; i < SystemWork.TOUCH_MAX; i++) {
					switch(touchPointer.GetTouchStatus(i)) {
					case TouchStatus.None: {
						f_touchStatus[i] = TouchStatus.None;
						f_touched[i] = false;
						break;
					}
					case TouchStatus.Began: {
						if(HitTestPoint(touchPointer.GetTouchPosition(i))) {
							f_touched[i] = true;
							f_touchStatus[i] = TouchStatus.Began;
							OnTouchBegan(i);
						}
						break;
					}
					case TouchStatus.Moved: {
						if(f_touched[i]) {
							if(HitTestPoint(touchPointer.GetTouchPosition(i))) {
								f_touchStatus[i] = TouchStatus.Moved;
								OnTouchMoved(i);
							}
							else {
								f_touchStatus[i] = TouchStatus.Out;
								OnTouchOut(i);
							}
						}
						break;
					}
					case TouchStatus.Stationary: {
						if(f_touched[i]) {
							if(HitTestPoint(touchPointer.GetTouchPosition(i))) {
								f_touchStatus[i] = TouchStatus.Stationary;
								OnTouchStationary(i);
							}
							else {
								f_touchStatus[i] = TouchStatus.Out;
								OnTouchOut(i);
							}
						}
						break;
					}
					case TouchStatus.Ended:
					case TouchStatus.Canceled: {
						if (f_touched[i]) {
							if (HitTestPoint(touchPointer.GetTouchPosition(i))) {
								f_touchStatus[i] = TouchStatus.Ended;
								OnTouchEnded(i);
							} else {
								f_touchStatus[i] = TouchStatus.Canceled;
								OnTouchCanceled(i);
							}
						}
						f_touched[i] = false;
						break;
					}
					}
				}
			}
		}
		
		/// <summary>
		/// Plaies the animation.
		/// </summary>
		/// <returns><c>true</c>, if animation was played, <c>false</c> otherwise.</returns>
		/// <param name="animationName">Animation name.</param>
		public bool PlayAnimation(string animationName, bool restart = false)
		{
			// A null name clears the current animation but keeps the instantiated object and
			// returns true.
			if(animationName == null) {
				if(f_animation != null) {
					f_animation.Animation = null;
				}
				return true;
			}
			GameObject animation = pdb.GetAnimation(animationName);
			if(animation != null) {
				// The first successful call instantiates the prefab under this transform, copies
				// the layer and enables part bounds drawing; later calls reuse the saved flags.
				if(f_animation == null) {
					if(f_object == null) {
						Vector3 localPosition = base.transform.localPosition;
						Quaternion rotation = base.transform.rotation;
						f_object = GameObject.Instantiate(animation, localPosition, rotation) as GameObject;
						f_object.transform.parent = base.transform;
						f_object.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						f_object.layer = base.gameObject.layer;
						f_animation = f_object.GetComponent("SsSprite") as SsSprite;
						f_animation.DrawBoundingBox = SystemWork.DEBUG_MODE;
						f_animation.DrawBoundingParts = true;
						f_animation.PlayAtStart = false;
						f_animation.AnimationFinished = AnimationCallback;
					}
				}
				else {
					// Drawing and start flags are read from the old sprite before it is destroyed
					// so the new instance keeps them.
					bool boundingBoxFlag = f_animation.DrawBoundingBox;
					bool boundingPartsFlag = f_animation.DrawBoundingParts;
					bool playAtStart = f_animation.PlayAtStart;
					// With restart the existing object is kept and only its frame is reset;
					// without it the old object is destroyed and the prefab is instantiated again.
					if(! restart) {
						GameObject.Destroy(f_object);
						Vector3 localPosition = base.transform.localPosition;
						Quaternion rotation = base.transform.rotation;
						f_object = GameObject.Instantiate(animation, localPosition, rotation) as GameObject;
						f_object.transform.parent = base.transform;
						f_object.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						f_object.layer = base.gameObject.layer;
					}
					f_animation = f_object.GetComponent("SsSprite") as SsSprite;
					f_animation.DrawBoundingBox = boundingBoxFlag;
					f_animation.DrawBoundingParts = boundingPartsFlag;
					f_animation.PlayAtStart = playAtStart;
					f_animation.AnimationFinished = AnimationCallback;
				}
				f_object.name = animationName;
				f_animation.Play();
				f_animationPaused = false;
				if(restart) {
					SetCurrentFrame(0.0f);
				}
				return true;
			}
			else {
				Debug.LogWarning("Warning don't load prefab name:" + animationName);
			}
			// A missing prefab returns false.
			return false;
		}

		/// <summary>
		/// Replaces the animation.
		/// </summary>
		/// <returns><c>true</c>, if animation was replaced, <c>false</c> otherwise.</returns>
		/// <param name="animationName">Animation name.</param>
		public bool ReplaceAnimation(string animationName, bool restart = false)
		{
			if(f_animation != null) {
				if(animationName == null) {
					f_animation.Animation = null;
					return true;
				}
				GameObject animation = pdb.GetAnimation(animationName);
				SsSprite otherSprite = animation != null ? animation.GetComponent("SsSprite") as SsSprite : null;
				SsAnimation anim = otherSprite != null ? otherSprite.Animation : null;
				if(anim != null) {
					// Swapping in place needs the same part count; otherwise the whole object is
					// rebuilt through PlayAnimation.
					if(f_animation.Animation == null || anim.PartList.Length != f_animation.Animation.PartList.Length) {
						PlayAnimation(animationName, restart);
					}
					else {
						f_animation.ReplaceAnimation(anim);
						f_animation.Play();
						f_animationPaused = false;
					}
					if(restart) {
						SetCurrentFrame(0.0f);
					}
					return true;
				}
				else {
					Debug.LogWarning("Worning don't load animation name:" + animationName);
				}
			}
			return false;
		}
		
		/// <summary>
		/// Stops the animation.
		/// </summary>
		public void StopAnimation()
		{
			if(f_animation != null) {
				f_animation.Animation = null;
				if(cv != null) {
					cv.renderer.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// Sets the animation play count.
		/// </summary>
		/// <param name="playCount">Play count.</param>
		public void SetAnimationPlayCount(int playCount)
		{
			if(f_animation != null) {
				f_animation.PlayCount = playCount;
			}
		}

		/// <summary>
		/// Gets the animation play count.
		/// </summary>
		/// <returns>The animation play count.</returns>
		public int GetAnimationPlayCount()
		{
			if(f_animation != null) {
				return f_animation.PlayCount;
			}
			return 0;
		}
		
		/// <summary>
		/// Sets the animation speed.
		/// </summary>
		/// <param name="playSpeed">Play speed.</param>
		public void SetAnimationSpeed(float playSpeed)
		{
			if(f_animation != null) {
				f_animation.Speed = playSpeed;
			}
		}

		/// <summary>
		/// Gets the animation speed.
		/// </summary>
		/// <returns>The animation speed.</returns>
		public float GetAnimationSpeed()
		{
			if(f_animation != null) {
				return f_animation.Speed;
			}
			return 0;
		}
		
		/// <summary>
		/// Sets the animation play direction.
		/// </summary>
		/// <param name="playDirection">Play direction.</param>
		public void SetAnimationPlayDirection(PlayDirection playDirection)
		{
			if(f_animation != null) {
				f_animation.PlayDirection = (SsAnimePlayDirection)playDirection;
			}
		}
		
		/// <summary>
		/// Gets the animation play direction.
		/// </summary>
		/// <returns>The animation play direction.</returns>
		public PlayDirection GetAnimationPlayDirection()
		{
			if(f_animation != null) {
				return (PlayDirection)f_animation.PlayDirection;
			}
			return PlayDirection.Forward;
		}
		
		/// <summary>
		/// アニメーションを一時停止する.
		/// </summary>
		public void PauseAnimation()
		{
			if(f_animation != null) {
				f_animation.Pause();
			}
			// The flag is set even when no sprite exists, so a later group unpause will not
			// restart playback.
			f_animationPaused = true;
		}
		
		/// <summary>
		/// Hits the test.
		/// </summary>
		/// <returns><c>true</c>, if test was hit, <c>false</c> otherwise.</returns>
		/// <param name="other">Other.</param>
		/// <param name="ignoreZ">If set to <c>true</c> ignore z.</param>
		/// <param name="level">Level.</param>
		public bool HitTest(AnimationSprite other, bool ignoreZ = true, HitTestLevel level = HitTestLevel.PartsAABB)
		{
			if(f_animation != null) {
				switch(level) {
				case HitTestLevel.BoundingBox: {
					return f_animation.IntersectsByBounds(other.GetSprite(), ignoreZ);
				}
				case HitTestLevel.PartsAABB: {
					return f_animation.IntersectsByBoundingParts(other.GetSprite(), ignoreZ, true);
				}
				case HitTestLevel.Parts: {
					return f_animation.IntersectsByBoundingParts(other.GetSprite(), ignoreZ, false);
				}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the bounding box.
		/// </summary>
		/// <returns>The bounding box.</returns>
		public override BoundingBox GetBoundingBox()
		{
			Vector3 position = GetGlobalPosition();
			Vector3 rotation = GetGlobalRotation();
			Vector3 scale = GetGlobalScale();
			// Both hit tests depend on a part named "hittest 1"; the width and height come from
			// its picture area scaled by the global scale.
			SsPart part = GetAnimationPart("hittest 1");
			SsPartRes res = part._res;
			float w = (res.PicArea.Left + res.PicArea.Right) * scale.x;	// 幅
			float h = (res.PicArea.Top + res.PicArea.Bottom) * scale.y;	// 高さ
			float ox = res.OriginX;
			float oy = res.OriginY;
			int currentFrame = (int)GetCurrentFrame();
			float px = res.PosX(currentFrame);
			float py = res.PosY(currentFrame);
			// The box centre is offset from the position by origin and per-frame part position,
			// then rotated about the position by the global z rotation in degrees.
			float cx = position.x - ox + px + w / 2;
			float cy = position.y + oy - py - h / 2;
			// rotate
			float xx = cx - position.x;
			float yy = cy - position.y;
			float th = rotation.z * Mathf.PI / 180.0f;
			float x = xx * Mathf.Cos(th) - yy * Mathf.Sin(th);
			float y = xx * Mathf.Sin(th) + yy * Mathf.Cos(th);
			return new BoundingBox(position.x + x, position.y + y, w, h, rotation.z);
		}
		public override bool HitTestPoint(Vector3 point)
		{
			Vector3 position = GetGlobalPosition();
			Vector3 rotation = GetGlobalRotation();
			Vector3 scale = GetGlobalScale();
			SsPart part = GetAnimationPart("hittest 1");
			// Without an animation or its hit part, nothing can be hit.
			if(part == null) {
				return false;
			}
			SsPartRes res = part._res;
			float w = (res.PicArea.Left + res.PicArea.Right) * scale.x;	// 幅
			float h = (res.PicArea.Top + res.PicArea.Bottom) * scale.y;	// 高さ
			float ox = res.OriginX;
			float oy = res.OriginY;
			int currentFrame = (int)GetCurrentFrame();
			float px = res.PosX(currentFrame);
			float py = res.PosY(currentFrame);
			// The point is rotated by the negative angle into the sprite's local frame and
			// compared against half the width and height; points exactly on the edge miss.
			float cx = ox - px - w / 2;
			float cy = -oy + py + h / 2;
			// rotate
			float xx = point.x - position.x;
			float yy = point.y - position.y;
			float th = rotation.z * Mathf.PI / 180.0f;
			float x = xx * Mathf.Cos(-th) - yy * Mathf.Sin(-th);
			float y = xx * Mathf.Sin(-th) + yy * Mathf.Cos(-th);
			if(Mathf.Abs(cx + x) < w / 2 && Mathf.Abs(cy + y) < h /2) { return true; }
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is animation playing.
		/// </summary>
		/// <returns><c>true</c> if this instance is animation playing; otherwise, <c>false</c>.</returns>
		public bool IsAnimationPlaying()
		{
			if(f_animation != null) {
				return f_animation.IsPlaying();
			}
			return false;
		}
		
		/// <summary>
		/// Determines whether this instance is animation ended.
		/// </summary>
		/// <returns><c>true</c> if this instance is animation ended; otherwise, <c>false</c>.</returns>
		public bool IsAnimationEnded()
		{
			if(f_animation != null) {
				return f_animation.IsAnimationFinished();
			}
			return false;
		}
		
		/// <summary>
		/// Animations the callback.
		/// </summary>
		/// <param name="sprite">Sprite.</param>
		void AnimationCallback(SsSprite sprite)
		{
		}
		
		/// <summary>
		/// Gets the current frame.
		/// </summary>
		/// <returns>The current frame.</returns>
		public float GetCurrentFrame()
		{
			if(f_animation != null) {
				return (float)f_animation.AnimFrame;
			}
			return 0.0f;
		}
		
		/// <summary>
		/// Sets the current frame.
		/// </summary>
		/// <param name="animFrame">Animation frame.</param>
		public void SetCurrentFrame(float animFrame)
		{
			if(f_animation != null) {
				f_animation.AnimFrame = Mathf.Clamp(animFrame, f_animation.StartFrame, f_animation.EndFrame);
			}
		}
		
		/// <summary>
		/// Gets the start frame.
		/// </summary>
		/// <returns>The start frame.</returns>
		public float GetStartFrame()
		{
			if(f_animation != null) {
				return (float)f_animation.StartFrame;
			}
			return 0.0f;
		}
		
		/// <summary>
		/// Sets the start frame.
		/// </summary>
		/// <param name="frame">Frame.</param>
		public void SetStartFrame(int frame)
		{
			if(f_animation != null) {
				f_animation.StartFrame = frame;
			}
		}
		
		/// <summary>
		/// Gets the end frame.
		/// </summary>
		/// <returns>The end frame.</returns>
		public float GetEndFrame()
		{
			if(f_animation != null) {
				return (float)f_animation.EndFrame;
			}
			return 0.0f;
		}
		
		/// <summary>
		/// Sets the end frame.
		/// </summary>
		/// <param name="frame">Frame.</param>
		public void SetEndFrame(int frame)
		{
			if(f_animation != null) {
				f_animation.EndFrame = frame;
			}
		}

		/// <summary>
		/// Gets the animation.
		/// </summary>
		/// <returns>The animation.</returns>
		public SsAnimation GetAnimation()
		{
			if(f_animation != null) {
				return f_animation.Animation;
			}
			return null;
		}
		
		/// <summary>
		/// Gets the animation part.
		/// </summary>
		/// <returns>The animation part.</returns>
		public SsPart GetAnimationPart(string partName)
		{
			if(f_animation != null) {
				return f_animation.GetPart(partName);
			}
			return null;
		}

		public void SetPartVisible(string selfPartName, bool visible)
		{
			if(f_animation != null) {
				SsPart part = f_animation.GetPart(selfPartName);
				if(part != null) {
					part.Show(visible);
					// The stored visible flag is set to the opposite of the value passed to Show.
					part._visible = ! visible;
				}
				else {
					UnityEngine.MonoBehaviour.print("SetHookSprite() parentPart Error... " + selfPartName);
				}
			}
		}

		public override void SetVisible(bool visible = true)
		{
			if(f_animation != null && f_animation.renderer != null) {
				f_animation.renderer.enabled = visible;
			}
		}
		
		public override bool IsVisible()
		{
			if(f_animation != null && f_animation.renderer != null) {
				return f_animation.renderer.enabled;
			}
			return renderer.enabled;
		}
		
		// 再生タイプ
		
		public PlayType GetPlayType()
		{
			return f_playType;
		}
		
		public void SetPlayType(PlayType playType)
		{
			f_playType = playType;
		}
	}
}
