/*
 * Plays a timed highlight made of two focus rings and a flashing overlay, with all timing in
 * multiples of SystemWork.FPS. Play stores the position, reparents the three sprites and enters
 * the Play phase. OnUpdate then lays the sprites out and fades ring 1 in while shrinking it. For
 * one FPS span it shows ring 2 and flashes the overlay, then fades ring 1 out while growing it. At
 * FPS*4 it hides everything and deactivates. Stop and Idle end a run early.
 */
using UnityEngine;

namespace Evlelia {
	public class CookBestEffect : Task {
		private enum Phase {
			Idle,
			Play
		};

		private const int SPRITE_RING_1 = 0;
		private const int SPRITE_RING_2 = 1;
		private const int SPRITE_FADE = 2;
		private const int SPRITE_NUM = 3;

		/// <summary>
		/// The array is indexed by the SPRITE_ constants. Both rings load the same image and pick
		/// different sprite names in OnAwake.
		/// </summary>
		private static string[] ImageNames = {
			"eff_cook_focus",
			"eff_cook_focus",
			"eff_cook_white"
		};

		private Sprite[] f_sprites = new Sprite[SPRITE_NUM];
		private Vector3 f_position = new Vector3();

		public CookBestEffect() : base() {
		}

		public override void OnAwake() {
			base.OnAwake();
			for (int i = 0; i < f_sprites.Length; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
				f_sprites[i].SetImage(ImageNames[i]);
				Work.ChangeObjectLayer(f_sprites[i].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);
				f_sprites[i].GetGameObject().SetActive(false);
			}
			f_sprites[SPRITE_RING_1].SetImageFromSpriteName("eff_cook_focus_bake");
			f_sprites[SPRITE_RING_2].SetImageFromSpriteName("eff_cook_focus_best");
			gameObject.SetActive(false);
		}

		public override void OnUpdate() {
			base.OnUpdate();
			switch (GetPhase()) {
			case (int)Phase.Play:
				if (GetPhaseTime() == 0) {
					for (int i=0; i<f_sprites.Length; i++) {
						f_sprites[i].GetGameObject().SetActive(true);
					}
					f_sprites[SPRITE_RING_1].SetPosition(f_position);
					f_sprites[SPRITE_RING_1].SetScale(1.1f, 1.1f, 1);
					f_sprites[SPRITE_RING_1].SetAlpha(0);

					// Ring 2 and the overlay sit 0.01 and 0.02 lower in z than ring 1, so the
					// three sprites never share a depth.
					f_sprites[SPRITE_RING_2].SetPosition(f_position.x, f_position.y, f_position.z-0.01f);
					f_sprites[SPRITE_RING_2].SetScale(0.9f, 0.9f, 1);
					f_sprites[SPRITE_RING_2].SetVisible(false);

					f_sprites[SPRITE_FADE].SetPosition(f_position.x, f_position.y, f_position.z-0.02f);
					f_sprites[SPRITE_FADE].SetScale(0.9f, 0.9f, 1);
					f_sprites[SPRITE_FADE].SetAlpha(0);

				} else if (GetPhaseTime() == SystemWork.FPS) {
					f_sprites[SPRITE_RING_1].MoveAlpha(255, SystemWork.FPS, MoveMode.Sub);
					f_sprites[SPRITE_RING_1].MoveScale(0.9f, 0.9f, 1, SystemWork.FPS, MoveMode.Sub);

				} else if ((GetPhaseTime() >= SystemWork.FPS*2) && (GetPhaseTime() < SystemWork.FPS*3)) {
					f_sprites[SPRITE_RING_2].SetVisible(true);
					if (GetPhaseTime()%10 == 0) {
						f_sprites[SPRITE_FADE].SetAlpha(0);
						f_sprites[SPRITE_FADE].MoveAlpha(128, 5, MoveMode.Sub);

					} else if (GetPhaseTime()%10 == 5) {
						f_sprites[SPRITE_FADE].SetAlpha(128);
						f_sprites[SPRITE_FADE].MoveAlpha(0, 5, MoveMode.Sub);

					}
				} else if (GetPhaseTime() == SystemWork.FPS*3) {
					f_sprites[SPRITE_RING_1].MoveAlpha(0, SystemWork.FPS/2, MoveMode.Sub);
					f_sprites[SPRITE_RING_1].MoveScale(1.1f, 1.1f, 1, SystemWork.FPS/2, MoveMode.Sub);
					f_sprites[SPRITE_RING_2].SetVisible(false);
					f_sprites[SPRITE_FADE].SetVisible(false);
				}

				// This end check is separate from the chain above. By FPS*4, ring 1's FPS/2
				// fade-out and scale-up have had FPS/2 further ticks to run.
				if (GetPhaseTime() == SystemWork.FPS*4) {
					for (int i=0; i<f_sprites.Length; i++) {
						f_sprites[i].GetGameObject().SetActive(false);
					}
					SetPhase((int)Phase.Idle);
					gameObject.SetActive(false);
				}
				break;

			}
		}

		public void Play(float x, float y, float z, GameObject parent = null) {
			gameObject.SetActive(true);
			f_position.x = x;
			f_position.y = y;
			f_position.z = z;
			SetParent((parent == null) ? Work.menuCamera.gameObject : parent);
			SetPhase((int)Phase.Play);
		}

		public bool IsPlaying() {
			return (GetPhase() == (int)Phase.Play);
		}

		/// <summary>
		/// Stop cancels scale and alpha moves on whichever sprites are active, then hides all
		/// three. Idle, by contrast, cancels only the moves OnUpdate starts on ring 1 and the
		/// overlay.
		/// </summary>
		public void Stop() {
			for (int i=0; i<f_sprites.Length; i++) {
				if (f_sprites[i].GetGameObject().activeSelf) {
					if (f_sprites[i].IsScaleMoving()) {
						f_sprites[i].CancelMoveScale();
					}
					if (f_sprites[i].IsAlphaMoving()) {
						f_sprites[i].CancelMoveAlpha();
					}
				}
				f_sprites[i].GetGameObject().SetActive(false);
			}
			SetPhase((int)Phase.Idle);
			gameObject.SetActive(false);
		}

		public void SetParent(GameObject parentObject) {
			if (f_sprites != null) {
				for (int i=0; i<f_sprites.Length; i++) {
					f_sprites[i].SetParent(parentObject);
				}
			}
		}
		public void Idle() {
			if (f_sprites[SPRITE_RING_1].IsAlphaMoving()) {
				f_sprites[SPRITE_RING_1].CancelMoveAlpha();
			}
			if (f_sprites[SPRITE_RING_1].IsScaleMoving()) {
				f_sprites[SPRITE_RING_1].CancelMoveScale();
			}
			if (f_sprites[SPRITE_FADE].IsAlphaMoving()) {
				f_sprites[SPRITE_FADE].CancelMoveAlpha();
			}
			for (int i=0; i<f_sprites.Length; i++) {
				f_sprites[i].GetGameObject().SetActive(false);
			}

			SetPhase((int)Phase.Idle);
			gameObject.SetActive(false);
		}
	}
}
