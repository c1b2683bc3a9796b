/*
 * Plays a finish caption burst made of three sprites. The caption pops in with an overshoot, a
 * star grows and fades, and a focus ring expands and fades. Play stores the caption type and
 * position, reparents the sprites and enters the Play phase. OnUpdate sets all three up on the
 * first tick, starts the star fade at 3 and the focus fade at 6. Past 22 it hides them, returns to
 * Idle and deactivates the object.
 */
using UnityEngine;

namespace Evlelia {
	public class CookTelopEffect : Task {
		private enum Phase {
			Idle,
			Play
		};

		public enum Type {
			None = -1,
			CookTelop1 = 0,
			CookTelop2,
			CookTelop3,
			CookTelop4,
			CookTelop5,
			Num,
		};


		private const int SPRITE_TELOP = 0;
		private const int SPRITE_STAR = 1;
		private const int SPRITE_FOCUS = 2;
		private const int SPRITE_NUM = 3;

		private static string[] ImageNames = {
			"telop_made",
			"eff_cook_made",
			"eff_cook_focus"
		};

		private Sprite[] f_sprites = new Sprite[SPRITE_NUM];
		private Type f_type = Type.None;
		private Vector3 f_position = new Vector3();

		public CookTelopEffect() : base() {
		}

		public override void OnAwake() {
			base.OnAwake();
			for (int i = 0; i < f_sprites.Length; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
				f_sprites[i].SetImage(ImageNames[i]);
				f_sprites[i].GetGameObject().SetActive(false);
			}
		}

		public override void OnUpdate() {
			base.OnUpdate();
			switch (GetPhase()) {
			case (int)Phase.Play:
				if (GetPhaseTime() == 0) {
					for (int i=0; i<f_sprites.Length; i++) {
						f_sprites[i].GetGameObject().SetActive(true);
					}
					// The zero-based type becomes a two-digit one-based suffix: CookTelop1 (0)
					// gives "telop_finish_01" and CookTelop5 (4) gives "telop_finish_05".
					f_sprites[SPRITE_TELOP].SetImageFromSpriteName("telop_finish_"+string.Format("{0:D2}",((int)f_type)+1));
					f_sprites[SPRITE_TELOP].SetPosition(f_position);
					f_sprites[SPRITE_TELOP].SetScale(0.8f, 0.8f, 1);
					f_sprites[SPRITE_TELOP].MoveScale(1.2f, 1.2f, 1, 10, MoveMode.OutBack);

					// The star and focus sit 0.01 and 0.02 further along z than the caption, so
					// each layer keeps its own depth.
					f_sprites[SPRITE_STAR].SetPosition(f_position.x, f_position.y, f_position.z+0.01f);
					f_sprites[SPRITE_STAR].SetScale(0.8f, 0.8f, 1);
					f_sprites[SPRITE_STAR].MoveScale(1.5f, 1.5f, 1, 7, MoveMode.Sub);

					f_sprites[SPRITE_FOCUS].SetImageFromSpriteName("eff_cook_focus_impct");
					f_sprites[SPRITE_FOCUS].SetPosition(f_position.x, f_position.y, f_position.z+0.02f);
					f_sprites[SPRITE_FOCUS].SetScale(0.8f, 0.8f, 1);
					f_sprites[SPRITE_FOCUS].MoveScale(3, 3, 1, 12, MoveMode.Sub);

				} else if (GetPhaseTime() == 3) {
					f_sprites[SPRITE_STAR].MoveAlpha(0, 4, MoveMode.Sub);

				} else if (GetPhaseTime() == 6) {
					f_sprites[SPRITE_FOCUS].MoveAlpha(0, 6, MoveMode.Sub);

				} else if (GetPhaseTime() > 22) {
					for (int i=0; i<f_sprites.Length; i++) {
						f_sprites[i].GetGameObject().SetActive(false);
						// Alpha is restored to 255 on hide because the star and focus end fully
						// faded, and the setup tick of the next Play does not reset alpha.
						f_sprites[i].SetAlpha(255);
					}
					SetPhase((int)Phase.Idle);
					gameObject.SetActive(false);
				}
				break;

			}
		}

		/// <summary>
		/// With no parent the sprites are placed under the menu camera.
		/// </summary>
		public void Play(Type type, float x, float y, float z, GameObject parent = null) {
			gameObject.SetActive(true);
			f_type = type;
			f_position.x = x;
			f_position.y = y;
			f_position.z = z;
			if(parent == null) {
				SetParent(Work.menuCamera.gameObject);
			} else {
				SetParent(parent);
			}
			SetPhase((int)Phase.Play);
		}

		public bool IsPlaying() {
			return (GetPhase() == (int)Phase.Play);
		}

		public void SetParent(GameObject parentObject) {
			for (int i=0; i<f_sprites.Length; i++) {
				f_sprites[i].SetParent(parentObject);
			}
		}
	}
}
