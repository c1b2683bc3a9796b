/*
 * Shows a cooking-result caption sprite that fades in, holds, fades out and then hides. Play
 * stores the result type and position, reparents the sprite and enters the Play phase. On the
 * first tick OnUpdate picks the caption image from the type. It starts the fade-out at time 10,
 * and past 15 it hides the sprite, returns to Idle and deactivates the object.
 */
using UnityEngine;

namespace Evlelia {
	public class CookBallEffect : Task {
		private enum Phase {
			Idle,
			Play
		};

		public enum Type {
			None = -1,
			CookBallNormal = 0,	// 普通
			CookBallPerfect,	// 完璧
			CookBallRare,		// 絶品
			CookBallScorch,		// 焦げ
			CookBallBurn,		// 炭
			Num,
		};


		private const int SPRITE_TELOP = 0;
		private const int SPRITE_NUM = 1;

		private Sprite[] f_sprites = new Sprite[SPRITE_NUM];
		private Type f_type = Type.None;
		private Vector3 f_position = new Vector3();

		public CookBallEffect() : base() {
		}

		public override void OnAwake() {
			base.OnAwake();
			for (int i = 0; i < f_sprites.Length; i++) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}
			f_sprites[SPRITE_TELOP].SetImage("telop_cook");
			f_sprites[SPRITE_TELOP].GetGameObject().SetActive(false);
		}

		public override void OnUpdate() {
			base.OnUpdate();
			switch (GetPhase()) {
			case (int)Phase.Play:
				if (GetPhaseTime() == 0) {
					// The array is indexed by the type, so f_type must be 0 to 4; for example,
					// CookBallRare (2) yields "eff_cook_rare_j".
					string[] names = new string[]{"nomal", "perfect", "rare", "scorch", "burn"};
					f_sprites[SPRITE_TELOP].GetGameObject().SetActive(true);
					f_sprites[SPRITE_TELOP].SetImageFromSpriteName("eff_cook_"+names[(int)f_type]+"_j");
					f_sprites[SPRITE_TELOP].SetPosition(f_position);
					f_sprites[SPRITE_TELOP].SetAlpha(0);
					// The caption starts at alpha 0 and rises toward 255 under the 5 argument. At
					// time 10 it is set to full alpha before fading back toward 0.
					f_sprites[SPRITE_TELOP].MoveAlpha(255, 5, MoveMode.Sub);
					Work.ChangeObjectLayer(f_sprites[SPRITE_TELOP].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);

				} else if (GetPhaseTime() == 10) {
					f_sprites[SPRITE_TELOP].SetAlpha(255);
					f_sprites[SPRITE_TELOP].MoveAlpha(0, 5, MoveMode.Sub);

				} else if (GetPhaseTime() > 15) {
					f_sprites[SPRITE_TELOP].GetGameObject().SetActive(false);
					SetPhase((int)Phase.Idle);
					gameObject.SetActive(false);
				}
				break;

			}
		}

		/// <summary>
		/// With no parent the caption is placed under the menu camera.
		/// </summary>
		public void Play(Type type, float x, float y, float z, GameObject parent = null) {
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
	}
}
