/*
 * Plays a one-shot shine sprite. Play stores position and parent and restarts the Play phase. On
 * its first frame the sprite is shown with a random brightness image at full alpha and unit scale,
 * and alpha and scale both shrink to zero over 30. At phase time 30 it is hidden and the task
 * returns to Idle; IsPlaying lets callers poll.
 */
using UnityEngine;

namespace Evlelia {
	public class ShineEffect : Task {
		private const int SPRITE_SHINE = 0;
		private const int SPRITE_NUM   = 1;
		
		private enum Phase {
			Idle,
			Play,
		};
		
		private Sprite[] f_sprites = new Sprite[SPRITE_NUM];
		private Vector3 f_position = new Vector3();
		
		public ShineEffect() : base() {
		}
		
		public override void OnAwake() {
			base.OnAwake();
			
			for( int i = 0; i < f_sprites.Length; i++ ) {
				f_sprites[i] = AddSprite("Sprite", "sprite");
			}
			
			// 明度
			f_sprites[SPRITE_SHINE].SetImage("eff_brightness");
			f_sprites[SPRITE_SHINE].GetGameObject().SetActive(false);
		}
		
		public override void OnUpdate() {
			base.OnUpdate();
			
			
			if( GetPhase() == (int)Phase.Play ) {
				if( GetPhaseTime() == 0 ) {
						f_sprites[SPRITE_SHINE].GetGameObject().SetActive(true);
						// Integer Random.Range excludes its upper bound, so this picks
						// "brightness_1" or "brightness_2".
						f_sprites[SPRITE_SHINE].SetImageFromSpriteName("brightness_"+Random.Range(1, 3));
						f_sprites[SPRITE_SHINE].SetPosition(f_position);
						f_sprites[SPRITE_SHINE].SetAlpha(255f);
						f_sprites[SPRITE_SHINE].SetScale(1f, 1f, 1f);
						f_sprites[SPRITE_SHINE].MoveAlpha(0f, 30, MoveMode.Sub);
						f_sprites[SPRITE_SHINE].MoveScale(0f, 0f, 1f, 30, MoveMode.Sub);
						Work.ChangeObjectLayer(f_sprites[SPRITE_SHINE].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);
				} else if( GetPhaseTime() == 30 ) {
					f_sprites[SPRITE_SHINE].GetGameObject().SetActive(false);
					SetPhase((int)Phase.Idle);
				}
			}
		}
		
		public void Play(float x, float y, float z, GameObject parent=null) {
			f_position.x = x;
			f_position.y = y;
			f_position.z = z;
			f_sprites[SPRITE_SHINE].SetParent(parent == null ? Work.menuCamera.gameObject : parent);
			
			SetPhase((int)Phase.Play);
			// Resetting phase time makes a Play during playback restart from the first frame even
			// though the phase is already Play.
			SetPhaseTime(0);
		}
		
		public bool IsPlaying() {
			return (GetPhase() == (int)Phase.Play);
		}
}
}
