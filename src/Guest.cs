/*
 * Animates one guest character through a per-frame phase machine: Come brings it on screen, Wait
 * bobs it and plays angry effects, Out takes it away, and Idle does nothing. OnUpdate dispatches
 * on the Task phase, and each phase handler times its steps with GetPhaseTime. The guest uses
 * three sprites: the body, a hand part, and a full-screen cover. The LittleGirl type, and the
 * Cororo type outside Hard level, slide up from below behind a hand sprite. Every other type
 * scales in while the cover fades out. CreateSprite chooses images from Work.guestType and
 * Work.gameLevel on awake, and Come must run before the emotion face lookup uses the guest's own
 * type.
 */
using UnityEngine;

namespace Evlelia {
	public class Guest : Task {
		/// <summary>
		/// ResultNormal shows the Normal face but, like Good, stops the bobbing in _Wait. Num is
		/// the count of entries.
		/// </summary>
		public enum EmotionType {
			Normal,
			Good,
			Bad,
			Late,
			ResultNormal,

			Num
		}

		private enum Phase {
			Idle,
			Come,
			Wait,
			Out
		}

		/// <summary>
		/// FreeNum shares the value 5 with SchoolGirl, and Num is 14.
		/// </summary>
		public enum Type {
			Unset = -1,
			Bakabon,
			Cororo,
			Oyaji,
			PlayBoy,
			Auntine,
			FreeNum,

			SchoolGirl = FreeNum,
			Lolita,
			Wrestler,
			Contractor,
			Hostess,
			SP,
			LittleGirl,
			Otaku,
			Gourmet,

			Num
		}

		private const int SPRITE_GUEST = 0;
		private const int SPRITE_PARTS = 1;
		private const int SPRITE_COVER = 2;
		private const int SPRITE_MAX = 3;

		static readonly float LAYER_GUEST = ConstParams.LAYER_BG - 2.0f;
		static readonly float GUEST_POSITION_Y = -150;
		static readonly float LITTLE_GIRL_POSITION_Y = -340;
		static readonly float CORORO_POSITION_Y = -400;


		/// <summary>
		/// Indexed by EmotionType. There are only four entries, so SetEmotionType maps ResultNormal
		/// to Normal before indexing.
		/// </summary>
		static string[] EmotionNames = { "_normal", "_good", "_bad", "_late" };

		int					f_guestID;
		EmotionType			f_emotionType;
		int					f_waitTimeMax;
		Sprite[]			f_sprites = new Sprite[SPRITE_MAX];
		int					f_charaID = ConstParams.UNSET;
		Type				f_type = Type.Unset;
		tk2dSprite			f_faceSprite;
		/// <summary>
		/// Bob angle in degrees. Starting at 90 makes cos equal 0, so the bob begins at the rest
		/// height.
		/// </summary>
		int					f_radian = 90;

		public override void OnAwake() {
			base.OnAwake();

			CreateSprite();
		}

		public override void OnStart() {
			base.OnStart();
		}

		public override void OnUpdate() {
			base.OnUpdate();

			switch ((Phase)GetPhase()) {
			case Phase.Come:
				_Come();
				break;

			case Phase.Wait:
				_Wait();
				break;

			case Phase.Out:
				_Out();
				break;
			}
		}

		public override void OnDestroy() {
			base.OnDestroy();
		}

		void _Come() {
			if (f_type == Type.LittleGirl) {
				// Frame 0: the hand rises 50 units over 8 frames while the body stays inactive.
				// Frame 15: the body appears 300 units low and rises over 30 frames. The phase
				// switches to Wait on frame 46, the first frame past 45.
				if (GetPhaseTime() == 0) {
					f_sprites[SPRITE_PARTS].GetGameObject().SetActive(true);
					f_sprites[SPRITE_PARTS].SetAlpha(255.0f);
					f_sprites[SPRITE_PARTS].SetPosition(0, -445.0f, LAYER_GUEST + 10.0f);
					f_sprites[SPRITE_PARTS].MovePosition(0, -395.0f, LAYER_GUEST + 10.0f, 8, MoveMode.Sub);
					f_sprites[SPRITE_GUEST].gameObject.SetActive(false);
				} else if (GetPhaseTime() == 15) {
					f_sprites[SPRITE_GUEST].gameObject.SetActive(true);
					f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					f_sprites[SPRITE_GUEST].SetPosition(0, LITTLE_GIRL_POSITION_Y - 300.0f, LAYER_GUEST);
					f_sprites[SPRITE_GUEST].SetAlpha(255.0f);
					f_sprites[SPRITE_GUEST].SetScale(1.0f, 1.0f, 1.0f);
					f_sprites[SPRITE_GUEST].MovePosition(0, LITTLE_GIRL_POSITION_Y, LAYER_GUEST, 30, MoveMode.Sub);
				} else if (GetPhaseTime() > 45) {
					SetPhase((int)Phase.Wait);
				}
			} else if (f_type == Type.Cororo && Work.gameLevel != ConstParams.GameLevel.Hard) {
				if (GetPhaseTime() == 0) {
					f_sprites[SPRITE_PARTS].GetGameObject().SetActive(true);
					f_sprites[SPRITE_PARTS].SetAlpha(255.0f);
					f_sprites[SPRITE_PARTS].SetPosition(0, -433.0f, LAYER_GUEST + 10.0f);
					f_sprites[SPRITE_PARTS].MovePosition(0, -383.0f, LAYER_GUEST + 10.0f, 8, MoveMode.Sub);
					f_sprites[SPRITE_GUEST].gameObject.SetActive(false);
				} else if (GetPhaseTime() == 15) {
					f_sprites[SPRITE_GUEST].gameObject.SetActive(true);
					f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					f_sprites[SPRITE_GUEST].SetPosition(0, CORORO_POSITION_Y - 300.0f, LAYER_GUEST);
					f_sprites[SPRITE_GUEST].SetAlpha(255.0f);
					f_sprites[SPRITE_GUEST].SetScale(1.0f, 1.0f, 1.0f);
					f_sprites[SPRITE_GUEST].MovePosition(0, CORORO_POSITION_Y, LAYER_GUEST, 30, MoveMode.Sub);
				} else if (GetPhaseTime() > 45) {
					SetPhase((int)Phase.Wait);
				}
			} else if (GetPhaseTime() == 0) {
				soundPlayer.PlaySeOneShot("se_mayonnaise");
				f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				f_sprites[SPRITE_GUEST].SetPosition(0, GUEST_POSITION_Y - 20.0f, LAYER_GUEST);
				f_sprites[SPRITE_GUEST].SetScale(0.8f, 0.8f, 1.0f);
                f_sprites[SPRITE_GUEST].MovePosition(0, GUEST_POSITION_Y, LAYER_GUEST, SystemWork.FPS, MoveMode.Sub);
                f_sprites[SPRITE_GUEST].MoveScale(1.0f, 1.0f, 1.0f, SystemWork.FPS, MoveMode.Sub);
				f_sprites[SPRITE_COVER].SetVisible(true);
				f_sprites[SPRITE_COVER].SetAlpha(255.0f);
				f_sprites[SPRITE_COVER].MoveAlpha(0.0f, SystemWork.FPS, MoveMode.Sub);
			} else if (GetPhaseTime() == SystemWork.FPS / 2) {
				soundPlayer.PlaySeOneShot("se_mayonnaise");
			} else if (GetPhaseTime() == SystemWork.FPS) {
				SetPhase((int)Phase.Wait);
			}
		}

		void _Wait() {
			// Y is rebuilt from the base height every frame, so the bob cannot drift. For example,
			// f_radian 90 gives y = -150 and 180 gives -153, a range of ±3 units.
			if (f_emotionType != EmotionType.Good && f_emotionType != EmotionType.ResultNormal && f_sprites[SPRITE_GUEST].GetGameObject().activeInHierarchy) {
				float PositionY = GUEST_POSITION_Y;
				int SubDepth = (int)f_type;

				if (f_type == Type.LittleGirl) {
					PositionY = LITTLE_GIRL_POSITION_Y;
				} else if (f_type == Type.Cororo && Work.gameLevel != ConstParams.GameLevel.Hard) {
					PositionY = CORORO_POSITION_Y;
					// This override replaces the enum value as the sub-depth passed to the angry
					// effects.
					SubDepth = 11;
				}
				PositionY += Mathf.Cos(f_radian * Mathf.PI / 180) * 3;

				switch (f_emotionType) {
				case EmotionType.Normal:
					// The per-frame angle step sets the bob speed: Normal 5° gives a 72-frame
					// cycle, Bad 30° gives 12 frames, and Late 10° gives 36.
					f_radian += 5;
					break;
				case EmotionType.Bad:
					f_radian += 30;
					// Within each FPS-long cycle, the right effect fires on frame 3 and the left
					// on frame 7, each with the angry sound.
					if (GetPhaseTime() % SystemWork.FPS == 3) {
						soundPlayer.PlaySeOneShot("se_play_angry");
						Work.effectManager.PlayEffect(Effect.Type.AngryRight, 0.0f, 0.0f, ConstParams.LAYER_GAME_EFFECT, f_sprites[SPRITE_GUEST].GetParent(), SubDepth);
					} else if (GetPhaseTime() % SystemWork.FPS == 7) {
						soundPlayer.PlaySeOneShot("se_play_angry");
						Work.effectManager.PlayEffect(Effect.Type.AngryLeft, 0.0f, 0.0f, ConstParams.LAYER_GAME_EFFECT, f_sprites[SPRITE_GUEST].GetParent(), SubDepth);
					}
					break;
				case EmotionType.Late:
					f_radian += 10;
					if (GetPhaseTime() % SystemWork.FPS == 3) {
						soundPlayer.PlaySeOneShot("se_play_angry");
						Work.effectManager.PlayEffect(Effect.Type.AngryRight, 0.0f, 0.0f, ConstParams.LAYER_GAME_EFFECT, f_sprites[SPRITE_GUEST].GetParent(), SubDepth);
					} else if (GetPhaseTime() % SystemWork.FPS == 7) {
						soundPlayer.PlaySeOneShot("se_play_angry");
						Work.effectManager.PlayEffect(Effect.Type.AngryLeft, 0.0f, 0.0f, ConstParams.LAYER_GAME_EFFECT, f_sprites[SPRITE_GUEST].GetParent(), SubDepth);
					}
					break;
				}
				f_sprites[SPRITE_GUEST].SetPosition(0, PositionY, LAYER_GUEST);
			}
		}

		void _Out() {
			// The body drops one camera height over FPS frames, then the hand sinks 50 units over
			// the next FPS. At 2×FPS the body collapses to zero scale, the cover is hidden, and
			// the phase returns to Idle.
			if (f_type == Type.LittleGirl || (f_type == Type.Cororo && Work.gameLevel != ConstParams.GameLevel.Hard)) {
				if (GetPhaseTime() == 0) {
					float PositionY = f_sprites[SPRITE_GUEST].GetPosition().y;
					f_sprites[SPRITE_GUEST].MovePosition(0, PositionY - Work.menuCamera.rect.height, LAYER_GUEST, SystemWork.FPS, MoveMode.Sub);
				} else if (GetPhaseTime() == SystemWork.FPS) {
					float PositionY = f_sprites[SPRITE_PARTS].GetPosition().y;
					f_sprites[SPRITE_PARTS].MovePosition(0, PositionY - 50.0f, LAYER_GUEST + 10.0f, SystemWork.FPS, MoveMode.Sub);
				} else if (GetPhaseTime() == SystemWork.FPS * 2) {
					f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
					f_sprites[SPRITE_COVER].SetVisible(false);
					SetPhase((int)Phase.Idle);
				}
			} else if (GetPhaseTime() == 0) {
				f_sprites[SPRITE_GUEST].MoveScale(0.9f, 0.9f, 1.0f, SystemWork.FPS, MoveMode.Sub);
				f_sprites[SPRITE_COVER].MoveAlpha(255.0f, SystemWork.FPS, MoveMode.Sub);
			} else if (GetPhaseTime() == SystemWork.FPS) {
				f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
				SetPhase((int)Phase.Idle);
			}
		}

		/// <summary>
		/// One Sprite is added per slot. The body image name is the GuestDataManager ID padded to
		/// three digits, so ID 7 gives "gimmick_guest_007".
		/// </summary>
		void CreateSprite() {
			for (int i = 0; i < f_sprites.Length; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}

			string SpriteName = "gimmick_guest_" + string.Format("{0:D3}", GuestDataManager.GetID(Work.guestType, Work.gameLevel));
			f_sprites[SPRITE_GUEST].SetImage(SpriteName);
			if (Work.guestType == Type.Cororo && Work.gameLevel != ConstParams.GameLevel.Hard) {
				f_sprites[SPRITE_PARTS].SetImage("gimmick_guest_101_hand");
			} else if (Work.guestType == Type.LittleGirl) {
				f_sprites[SPRITE_PARTS].SetImage("gimmick_guest_010_hand");
			}
			// The hand is only given an image for the two slide-in variants, and it stays inactive
			// until _Come enables it.
			f_sprites[SPRITE_PARTS].GetGameObject().SetActive(false);

			f_sprites[SPRITE_COVER].SetImage("plane_sprite");
			f_sprites[SPRITE_COVER].SetPosition(0.0f, 0.0f, LAYER_GUEST - 1.0f);
			f_sprites[SPRITE_COVER].SetScale(Work.menuCamera.rect.width / 4.0f, Work.menuCamera.rect.height / 4.0f, 1.0f);
			f_sprites[SPRITE_COVER].SetColor(ConstParams.COLOR_BG);
			f_sprites[SPRITE_COVER].SetVisible(false);

            // Only the body and hand move to the menu camera layer. The cover keeps its default
            // layer.
            Work.ChangeObjectLayer(f_sprites[SPRITE_GUEST].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);
            Work.ChangeObjectLayer(f_sprites[SPRITE_PARTS].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);

			// The body is hidden with zero x/y scale rather than deactivation. Come, Show and the
			// phase handlers restore it by rescaling.
			f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			// The body and face children are found by the image name plus a suffix. Their z values
			// are set to 0.1 and 0 to fix their relative depth.
			GameObject GuestBody = Utility.FindChildObject(SpriteName + "body", f_sprites[SPRITE_GUEST].GetGameObject());
			Vector3 GuestBodyPosition = GuestBody.transform.localPosition;
			GuestBodyPosition.z = 0.1f;
			GuestBody.transform.localPosition = GuestBodyPosition;
			GameObject GuestFace = Utility.FindChildObject(SpriteName + "face", f_sprites[SPRITE_GUEST].GetGameObject());
			GuestBodyPosition = GuestFace.transform.localPosition;
			GuestBodyPosition.z = 0.0f;
			GuestFace.transform.localPosition = GuestBodyPosition;

			// The cached face sprite lets SetEmotionType swap expressions.
			if (GuestFace != null) {
				f_faceSprite = GuestFace.GetComponent<tk2dSprite>();
			}
		}

		public void Idle() {
			SetPhase((int)Phase.Idle);
		}

		public bool IsIdle() {
			return GetPhase() == (int)Phase.Idle;
		}

		/// <summary>
		/// Take the type from Work.guestType, reset the bob angle and face, and hide the body and
		/// hand. Entering Come then restarts the entry animation from frame 0.
		/// </summary>
		public void Come(int charaID) {
			f_charaID = charaID;
			f_type = Work.guestType;
			f_radian = 90;

			SetEmotionType(EmotionType.Normal);

			f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			f_sprites[SPRITE_PARTS].GetGameObject().SetActive(false);

			SetPhase((int)Phase.Come);
		}

		public bool IsComing() {
			return GetPhase() == (int)Phase.Come;
		}

		public void Wait() {
			SetPhase((int)Phase.Wait);
		}

		public bool IsWaiting() {
			return GetPhase() == (int)Phase.Wait;
		}

		public void Out() {
			SetPhase((int)Phase.Out);
		}

		public bool IsOut() {
			return GetPhase() == (int)Phase.Out;
		}

		/// <summary>
		/// Undo Hide's scale and hand changes, then return to the previous phase through
		/// ReturnLastPhase. The hand is activated here even for types that have no hand image.
		/// </summary>
		public void Show() {
			f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			f_sprites[SPRITE_PARTS].GetGameObject().SetActive(true);
			ReturnLastPhase();
		}

		public void Hide() {
			f_sprites[SPRITE_GUEST].GetGameObject().transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			f_sprites[SPRITE_PARTS].GetGameObject().SetActive(false);
			SetPhase((int)Phase.Idle);
		}

		/// <summary>
		/// The unmapped value is stored, so _Wait can still tell ResultNormal apart from Normal.
		/// Example: ID 7 with Bad gives the face "guest_007_bad".
		/// </summary>
		public void SetEmotionType(EmotionType emotionType) {
			f_emotionType = emotionType;
			if (emotionType == EmotionType.ResultNormal) {
				emotionType = EmotionType.Normal;
			}
			if (f_faceSprite != null) {
				f_faceSprite.SetSprite("guest_" + string.Format("{0:D3}", GuestDataManager.GetID(f_type, Work.gameLevel)) + EmotionNames[(int)emotionType]);
			}
		}
	}
}
