/*
 * Plays one short sprite effect at a given position (a shine, a splash or one of four bubbles) and
 * then hides itself. Play stores the type and position, reparents the sprite and enters the Play
 * phase at time zero. OnUpdate sets the image up on the first tick and advances it on later ticks.
 * At the type's end time it hides the sprite, returns to Idle and deactivates the object. Idle
 * ends a run early through the same hide steps.
 */
using UnityEngine;

namespace Evlelia {
	public class BallEffect : Task {
		private enum Phase {
			Idle,
			Play
		};

		/// <summary>
		/// Shine and Splash each have their own branch in OnUpdate; any other value, Bubble1 to
		/// Bubble4 included, falls through to the bubble branch.
		/// </summary>
		public enum Type {
			None = -1,
			Shine = 0,
			Splash,
			Bubble1,
			Bubble2,
			Bubble3,
			Bubble4,
			Num,
		};


		private const int SPRITE_EFFECT = 0;
		private const int SPRITE_NUM = 1;

		private Sprite[] f_sprites = new Sprite[SPRITE_NUM];
		private Vector3 f_position = new Vector3();
		private Type f_type = Type.None;

		public BallEffect() : base() {
		}

		public override void OnAwake() {
			base.OnAwake();
			for (int i = 0; i < f_sprites.Length; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}
			f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(false);
			gameObject.SetActive(false);
		}

		public override void OnUpdate() {
			base.OnUpdate();
			switch (GetPhase()) {
			case (int)Phase.Play:
				if (f_type == Type.Shine) {
					if (GetPhaseTime() == 0) {
						f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(true);
						f_sprites[SPRITE_EFFECT].SetImage("eff_brightness");
						// Random.Range with int arguments excludes the upper bound, so this picks
						// "brightness_1" or "brightness_2".
						f_sprites[SPRITE_EFFECT].SetImageFromSpriteName("brightness_" + Random.Range(1, 3));
						f_sprites[SPRITE_EFFECT].SetPosition(f_position);
						f_sprites[SPRITE_EFFECT].SetScale(1, 1, 1);
						// Scale heads toward 0,0,1 under the 30 argument. Once phase time passes
						// 30, the next branch restores scale 1 and cancels the move, so a later
						// Play starts from full size.
						f_sprites[SPRITE_EFFECT].MoveScale(0, 0, 1, 30, MoveMode.Sub);

					} else if (GetPhaseTime() > 30) {
						f_sprites[SPRITE_EFFECT].SetScale(1, 1, 1);
						f_sprites[SPRITE_EFFECT].CancelMoveScale();
						f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(false);
						SetPhase((int)Phase.Idle);
						gameObject.SetActive(false);
					}
				} else if (f_type == Type.Splash) {
					if (GetPhaseTime() == 0) {
						f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(true);
						f_sprites[SPRITE_EFFECT].SetImage("eff_splash");
						f_sprites[SPRITE_EFFECT].SetImageFromSpriteName("make_eff_splash01");
						f_sprites[SPRITE_EFFECT].SetPosition(f_position);
						f_sprites[SPRITE_EFFECT].SetScale(1, 1, 1);
						Work.ChangeObjectLayer(f_sprites[SPRITE_EFFECT].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);

					} else if (GetPhaseTime() == 2) {
						f_sprites[SPRITE_EFFECT].SetImageFromSpriteName("make_eff_splash02");

					} else if (GetPhaseTime() == 4) {
						f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(false);
						SetPhase((int)Phase.Idle);
						gameObject.SetActive(false);
					}
				} else {
					if (GetPhaseTime() == 0) {
						f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(true);
						f_sprites[SPRITE_EFFECT].SetImage("eff_bubble");
						// Subtracting Bubble1 - 1 turns the enum into a 1-based suffix: Bubble1
						// (2) gives "make_awa1" and Bubble4 (5) gives "make_awa4".
						f_sprites[SPRITE_EFFECT].SetImageFromSpriteName("make_awa" + ((int)f_type - ((int)Type.Bubble1 - 1)));
						f_sprites[SPRITE_EFFECT].SetPosition(f_position);
						f_sprites[SPRITE_EFFECT].SetScale(1, 1, 1);
						f_sprites[SPRITE_EFFECT].MoveScale(0, 0, 1, 5, MoveMode.Sub);
						Work.ChangeObjectLayer(f_sprites[SPRITE_EFFECT].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);

					} else if (GetPhaseTime() > 5) {
						f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(false);
						SetPhase((int)Phase.Idle);
						gameObject.SetActive(false);
					}
				}
				break;

			}
		}

		/// <summary>
		/// The object is activated first so that OnUpdate runs, and with no parent the sprite goes
		/// under the menu camera. Phase time is reset to 0 so the setup branch fires on the next
		/// update, even when an effect is replayed mid-run.
		/// </summary>
		public void Play(Type type, float x, float y, float z, GameObject parent = null) {
			gameObject.SetActive(true);
			f_type  = type;
			f_position.x = x;
			f_position.y = y;
			f_position.z = z;
			if(parent == null) {
				SetParent(Work.menuCamera.gameObject);
			} else {
				SetParent(parent);
			}
			SetPhase((int)Phase.Play);
			SetPhaseTime(0);
		}

		public bool IsPlaying() {
			return (GetPhase() == (int)Phase.Play);
		}

		public void SetParent(GameObject parentObject) {
			for (int i=0; i<f_sprites.Length; i++) {
				f_sprites[i].SetParent(parentObject);
			}
		}
		/// <summary>
		/// Only a running scale move is cancelled, since just the Shine and bubble branches start
		/// one.
		/// </summary>
		public void Idle() {
			if (f_sprites[SPRITE_EFFECT].IsScaleMoving()) {
				f_sprites[SPRITE_EFFECT].CancelMoveScale();
			}
			f_sprites[SPRITE_EFFECT].GetGameObject().SetActive(false);

			SetPhase((int)Phase.Idle);
			gameObject.SetActive(false);
		}
	}
}
