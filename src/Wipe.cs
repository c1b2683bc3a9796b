/*
 * Full-screen coloured plane for screen transitions. Play stores a type and depth and restarts the
 * Play phase. On the first tick the sprite is coloured, any running alpha tween is cancelled, and
 * the alpha is set or tweened by type. Later ticks wait for the tween to finish and then stop,
 * hiding the plane after a fade-in. Blanks stop at once at full alpha. Callers poll IsPlaying.
 */
using UnityEngine;

namespace Evlelia
{
	public class Wipe : Task
	{
		public enum Type
		{
			Unset = -1,
			WhiteBlank,
			WhiteFadeIn,
			WhiteFadeOut,
			BlackBlank,
			BlackFadeIn,
			BlackFadeOut,
			CustomColorBlank,
			CustomColorFadeIn,
			CustomColorFadeOut,
		};
		
		enum Phase
		{
			Play,
			Stop,
		}
		
		/// <summary>
		/// Tween length in ticks for both fade directions.
		/// </summary>
		const int WIPE_SPEED = 8;
		
		Sprite f_sprite = null;
		Wipe.Type f_type = Type.Unset;
		/// <summary>
		/// Used only by the CustomColor types; updated by SetColor.
		/// </summary>
		Color f_color = Color.white;
		
		public Wipe()
		{
		}
		
		public override void OnAwake()
		{
			base.OnAwake();
			
			SetPauseGroup(Base.PauseGroup.User30);
			
			CreatePlaneSprite();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			switch( (Phase)GetPhase() )
			{
			case Phase.Play:
				_Play();
				break;
			}
		}
		
		void _Play()
		{
			if( GetPhaseTime() == 0 )
			{
				f_sprite.gameObject.SetActive(true);
				
				if( f_type == Type.CustomColorFadeIn || f_type == Type.CustomColorFadeOut || f_type == Type.CustomColorBlank )
				{
					f_sprite.SetColor(f_color);
				}
				else
				{
					// Relies on enum order: values up to WhiteFadeOut (2) are white and the Black
					// types (3 to 5) are black; Unset (-1) also gets white but is hidden below.
					f_sprite.SetColor( (int)f_type <= (int)Type.WhiteFadeOut ? Color.white : Color.black );
				}
				
				// A new Play may start mid-fade, so the old tween is cancelled before the alpha is
				// reset.
				if( f_sprite.IsAlphaMoving() == true )
				{
					f_sprite.CancelMoveAlpha();
				}
					
				switch( f_type )
				{
				case Type.Unset:
					f_sprite.gameObject.SetActive(false);
					SetPhase((int)Phase.Stop);
					break;
					
				case Type.WhiteBlank:
				case Type.BlackBlank:
				case Type.CustomColorBlank:
					f_sprite.SetAlpha(255f);
					SetPhase((int)Phase.Stop);
					break;
					
				case Type.WhiteFadeIn:
				case Type.BlackFadeIn:
				case Type.CustomColorFadeIn:
					f_sprite.SetAlpha(255f);
					f_sprite.MoveAlpha(0f, WIPE_SPEED, MoveMode.Linear);
					break;
					
				case Type.WhiteFadeOut:
				case Type.BlackFadeOut:
				case Type.CustomColorFadeOut:
					f_sprite.SetAlpha(0f);
					f_sprite.MoveAlpha(255f, WIPE_SPEED, MoveMode.Linear);
					break;
					
				default:
					break;
				}
			}
			else
			{
				if( f_sprite.IsAlphaMoving() == false )
				{
					if( f_type == Type.WhiteFadeIn || f_type == Type.BlackFadeIn || f_type == Type.CustomColorFadeIn )
					{
						// After a fade-in the plane is hidden. After a fade-out it stays opaque,
						// covering the screen until another Play.
						f_sprite.gameObject.SetActive(false);
					}
					SetPhase((int)Phase.Stop);
				}
			}
		}
		
		void CreatePlaneSprite()
		{
			f_sprite = AddSprite ("Sprite", "Sprite");
			f_sprite.SetImage("plane_sprite");
			f_sprite.SetScale((Screen.width) * 0.5f, (Screen.height) * 0.5f, 1f);
			f_sprite.gameObject.SetActive(false);
		}
		
		public void Play( Wipe.Type type, float layer )
		{
			f_type = type;
			f_sprite.SetPosition(0f, 0f, layer);
			SetPhase((int)Phase.Play);
			// Resetting the tick makes a replay during Play start again from the first tick.
			SetPhaseTime(0);
		}
		
		public void Play( Wipe.Type type )
		{
			Play (type, ConstParams.LAYER_WIPE);
		}
		
		public void Stop()
		{
			// Only the tween is cancelled; the plane keeps its current alpha and visibility.
			if( IsPlaying() )
			{
				f_sprite.CancelMoveAlpha();
			}
			SetPhase((int)Phase.Stop);
		}
		
		public bool IsPlaying()
		{
			return GetPhase() == (int)Phase.Play;
		}
		
		public Wipe.Type GetPlayType()
		{
			return f_type;
		}
		
		public void SetPosition( Vector3 position )
		{
			f_sprite.SetPosition(position);
		}

		public void SetPosition( float x, float y, float z )
		{
			f_sprite.SetPosition(x, y, z);
		}
		
		public void SetColor( Color color )
		{
			// Applied now and kept for the next custom-colour Play.
			f_color = color;
			f_sprite.SetColor(color);
		}
	};
}
