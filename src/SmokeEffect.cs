/*
 * Plays a smoke puff from a task that stays inactive between uses. Play activates it and stores
 * type, position and parent. The first frame picks the image by type at 0.7 scale, the second
 * starts a growth over FPS, and halfway through the fade begins. It ends after 2*FPS+1 frames, or
 * early if the sprite drops out of the active hierarchy. Idle stops it at once.
 */
using UnityEngine;

namespace Evlelia
{
public class SmokeEffect : Task
{
	public enum Type
	{
		None = -1,
		Smoke1,
		Smoke2,
		Smoke3,
		Smoke4,
		Smoke5,
		Num,
	};
	
	private const int SPRITE_SMOKE = 0;
	private const int SPRITE_NUM = 1; ///< スプライトの数
	
	private enum Phase
	{
		Idle,
		Play,
	};
	
	private Sprite[] f_sprites = new Sprite[SPRITE_NUM];
	private Type f_type = Type.None;
	private Vector3 f_position = new Vector3(); ///< 座標
	
	public SmokeEffect() : base()
	{
	}
	
	public override void OnAwake()
	{
		base.OnAwake();
		
		for( int i = 0; i < f_sprites.Length; i++ ) {
			f_sprites[i] = AddSprite("Sprite", "sprite");
		}
		
		// 煙
		f_sprites[SPRITE_SMOKE].SetImage("eff_smoke");
		f_sprites[SPRITE_SMOKE].GetGameObject().SetActive(false);
		
		// 邪魔
		gameObject.SetActive(false);
		
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		if( GetPhase() == (int)Phase.Play ) {
			if( GetPhaseTime() == 0 ) {
				f_sprites[SPRITE_SMOKE].GetGameObject().SetActive(true);
				// Smoke1 to Smoke3 use the first image; every other value, including Smoke4 and
				// Smoke5, uses the second.
				if( f_type == Type.Smoke1 || f_type == Type.Smoke2 || f_type == Type.Smoke3 ) {
					f_sprites[SPRITE_SMOKE].SetImageFromSpriteName("make_eff_smoke01");
				} else {
					f_sprites[SPRITE_SMOKE].SetImageFromSpriteName("make_eff_smoke02");
				}
				f_sprites[SPRITE_SMOKE].SetPosition(f_position);
				f_sprites[SPRITE_SMOKE].SetScale(0.7f, 0.7f, 1f);
				f_sprites[SPRITE_SMOKE].SetAlpha(255f);
				Work.ChangeObjectLayer(f_sprites[SPRITE_SMOKE].GetGameObject(), ConstParams.CAMERA_LAYER_MENU);
				
			} else if( GetPhaseTime() == 1 ) {
				float scale = 1.1f;
				if( f_type == Type.Smoke1 || f_type == Type.Smoke2 || f_type == Type.Smoke3 ) {
					// Target scale grows with type: Smoke1 (0) gives 1.1, Smoke2 gives 1.2, Smoke3
					// gives 1.3; all other types keep 1.1.
					scale = 1 + (((int)f_type+1) * 0.1f); 
				}
				f_sprites[SPRITE_SMOKE].MoveScale(scale, scale, 1f, SystemWork.FPS, MoveMode.Sub);
			} else if( GetPhaseTime() == (SystemWork.FPS/2 + 1) ) {
				f_sprites[SPRITE_SMOKE].MoveAlpha(0f, SystemWork.FPS, MoveMode.Sub);
			}
			
			// 終わり
			if( GetPhaseTime() > SystemWork.FPS * 2 + 1 ) {
				f_sprites[SPRITE_SMOKE].GetGameObject().SetActive(false);
				SetPhase((int)Phase.Idle);
			} else if( !f_sprites[SPRITE_SMOKE].GetGameObject().activeInHierarchy ) {
				f_sprites[SPRITE_SMOKE].GetGameObject().SetActive(false);
				if( f_sprites[SPRITE_SMOKE].IsScaleMoving() ) {
					f_sprites[SPRITE_SMOKE].CancelMoveScale();
				}
				if( f_sprites[SPRITE_SMOKE].IsAlphaMoving() ) {
					f_sprites[SPRITE_SMOKE].CancelMoveAlpha();
				}
				f_sprites[SPRITE_SMOKE].SetScale(1f, 1f, 1f);
				f_sprites[SPRITE_SMOKE].SetAlpha(255f);
				SetPhase((int)Phase.Idle);
				gameObject.SetActive(false);
			}
		}
	}
	
	public void Play(Type type, float x, float y, float z, GameObject parent=null)
	{
		// The task object is inactive between plays, so it is activated before the phase is set.
		gameObject.SetActive(true);
		
		f_type = type;
		f_position.x = x;
		f_position.y = y;
		f_position.z = z;
		
		if( parent == null ) {
			SetParent(Work.menuCamera.gameObject);
		} else {
			SetParent(parent);
		}
		
		SetPhase((int)Phase.Play);
		SetPhaseTime(0);
	}
	
	public bool IsPlaying()
	{
		return (GetPhase() == (int)Phase.Play);
	}

	/// <summary>
	/// Reparents the sprites, not the task's own object.
	/// </summary>
	public void SetParent(GameObject parentObject)
	{
		for( int i = 0; i < f_sprites.Length; i++ ) {
			f_sprites[i].SetParent(parentObject);
		}
	}
	
	/// <summary>
	/// Stops immediately: cancels running animations, hides the sprite and deactivates the task,
	/// without resetting scale or alpha.
	/// </summary>
	public void Idle()
	{
		if( f_sprites[SPRITE_SMOKE].IsScaleMoving() ) {
			f_sprites[SPRITE_SMOKE].CancelMoveScale();
		}
		if( f_sprites[SPRITE_SMOKE].IsAlphaMoving() ) {
			f_sprites[SPRITE_SMOKE].CancelMoveAlpha();
		}
		f_sprites[SPRITE_SMOKE].GetGameObject().SetActive(false);
		SetPhase((int)Phase.Idle);
		
		gameObject.SetActive(false);
	}
}
}
