/*
 * Central audio task that owns fixed banks of Sound child tasks for BGM, sound effects and voice,
 * and finds clips by name in its own list. A channel's volume is master × category volume ×
 * category offset, and BGM is also multiplied by a system factor of 0 or 1. The banks are null
 * until OnStart fills them. Channel 0 of SE and voice is for one-shots, and Unset picks the first
 * idle channel from 1. OnSuspend mutes the master volume for a fixed number of frames, and
 * OnLateUpdate counts them down and restores the saved level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Evlelia
{
    public class SoundPlayer : Task
    {
        /// <summary>
        /// Num sizes the bank: two BGM channels, 0 and 1.
        /// </summary>
        public enum BgmChannel {
			Play0 = 0,
            Play1   ,
            Num     ,
        };
        /// <summary>
        /// Num is 4, so Play0 is array slot 1, one past OneShot.
        /// </summary>
        public enum SeChannel {
			Unset = -1,	//再生中じゃないチャンネルで1から順に再生する
            OneShot = 0,
            Play0   ,
            Play1   ,
            Play2   ,
            Num     ,
        };
        /// <summary>
        /// Two slots: OneShot at 0 and Play0 at 1.
        /// </summary>
        public enum VoiceChannel {
			Unset = -1,	//再生中じゃないチャンネルで1から順に再生する
            OneShot = 0,
            Play0   ,
            Num     ,
        };

        /// <summary>
        /// Counted in OnLateUpdate calls, so this is frames, not seconds.
        /// </summary>
        private const int FORCE_MUTE_TIME = 60;
        
        /// <summary>
        /// Positive while the suspend mute is still running.
        /// </summary>
        private int f_forceMuteTime;

        /// <summary>
        /// Searched linearly by name; list order decides which clip wins when names collide.
        /// </summary>
        private List<AudioClip> f_audioClips = new List<AudioClip>();

        private Sound[] f_bgm   = new Sound[ (int)BgmChannel.Num ];
        private Sound[] f_se    = new Sound[ (int)SeChannel.Num ];
        private Sound[] f_voice = new Sound[ (int)VoiceChannel.Num ];

        private float f_masterVolume        = 1.0f;
        private float f_bgmVolume           = 1.0f;
        private float f_bgmVolumeOffset     = 1.0f;
        private float f_seVolume            = 1.0f;
        private float f_seVolumeOffset      = 1.0f;
        private float f_voiceVolume         = 1.0f;
        private float f_voiceVolumeOffset   = 1.0f;
		
		//bgmを連続再生させてると途中で再生していた音が停止しなくなってすげー大きくなる不具合用
		private float f_systemVolume		= 1.0f;		//0か1で指定. 他はだめ.

        /// <summary>
        /// The master volume saved at suspend and put back when the mute runs out.
        /// </summary>
        private float f_returnVolume = 1.0f;

        public override void OnStart()
        {
			base.OnStart();
			
			for( int i = 0; i < this.f_bgm.Length; ++i )
			{
				// Each channel is its own Sound task named by bank and index, such as "se_#2",
				// which Sound later extends with the clip name.
				this.f_bgm[ i ] = this.AddTask( "Sound" ) as Sound;
				this.f_bgm[ i ].SetName( "bgm_#" + i );
			}
			for( int i = 0; i < this.f_se.Length; ++i )
			{
				this.f_se[ i ] = this.AddTask( "Sound" ) as Sound;
				this.f_se[ i ].SetName( "se_#" + i );
			}
			for( int i = 0; i < this.f_voice.Length; ++i )
			{
				this.f_voice[ i ] = this.AddTask( "Sound" ) as Sound;
				this.f_voice[ i ].SetName( "voice_#" + i );
			}

			SetPauseGroup( PauseGroup.System );
        }
		
        public override void OnUpdate()
        {
			/* bgm二重再生対応策 */
			//止まりたいときは音楽を聞いてるか指定(止まる)
			if( this.f_systemVolume == 1.0f && UtilityPlugin.IsMusicPlaying() )
			{
				//Bgmの音量を0にする
				this.f_systemVolume = 0f;
				this.SetBgmVolume( this.f_bgmVolume );
			}
			//止まりたくないときは音楽を聞いてないか指定(止まらない)
			if( this.f_systemVolume == 0.0f && !UtilityPlugin.IsMusicPlaying() )
			{
				//Bgmの音量を1にする
				this.f_systemVolume = 1f;
				this.SetBgmVolume( this.f_bgmVolume );
			}
		}
		
		public override void OnLateUpdate()
		{
            base.OnLateUpdate();
			if( this.f_forceMuteTime > 0 )
			{
				// Decrements once per frame; 60 frames after the last suspend, the saved level
				// returns.
				if( --this.f_forceMuteTime <= 0 )
				{
					this.SetMasterVolume( this.f_returnVolume );
				}
			}
		}

		public override void OnSuspend()
		{
			base.OnSuspend();
			// Saved only when no mute is running, otherwise a second suspend within the window
			// would save the 0 set by the first.
			if( this.f_forceMuteTime == 0 )
			{
				this.f_returnVolume = this.GetMasterVolume();
			}
			this.SetMasterVolume( 0 );
			this.f_forceMuteTime = FORCE_MUTE_TIME;
			
		}
		
		public override void OnResume()
		{
			base.OnResume();
		}

        public void AddAudioClip( AudioClip audioClip )
        {
			if( audioClip != null )
			{
				// Drops destroyed clips, which compare equal to null, before adding. Duplicates
				// are not checked.
				this.f_audioClips.RemoveAll( e => e == null );
				this.f_audioClips.Add( audioClip );
			}
			else
			{
				Debug.LogError( "AudioPlayer#AddAudioClip() ERROR..." );
			}
        }

        public void AddAudioClip( AudioClip[] audioClips )
        {
			if( audioClips != null )
			{
				foreach( AudioClip ac in audioClips )
				{
					this.AddAudioClip( ac );
				}
			}
			else
			{
				Debug.LogError( "AudioPlayer#AddAudioClip() ERROR..." );
			}
        }

        public void RemoveAudioClipByName( string acName )
        {
            foreach(AudioClip ac in this.f_audioClips) {
                // Substring test: the first clip whose name appears inside acName matches, so
                // "bgm_title" also matches a clip named "bgm". The break ends the loop right after
                // Remove, so the list is not enumerated after it changes.
                if( acName.IndexOf( ac.name ) >= 0) {
                    this.f_audioClips.Remove(ac);
                    Resources.UnloadAsset(ac);
                    break;
                }
            }
			this.f_audioClips.RemoveAll( e => e == null );
        }
        
        public void RemoveAudioClipByName( string[] acNames )
        {
            foreach( string acn in acNames ) {
				this.RemoveAudioClipByName(acn);
			}
		}
		
        protected void RemoveAllAudioClip()
        {
			// Only empties the list; unlike RemoveAudioClipByName it does not unload the assets.
			this.f_audioClips.Clear();
        }

        protected AudioClip GetAudioClip( string name )
        {
            foreach( AudioClip ac in this.f_audioClips )
            {
                // Accepts the exact name or the name with the "(Clone)" suffix Unity gives
                // instantiated copies. The first match in list order wins, and null means no
                // match.
                if( ac.name == ( name + "(Clone)" ) )
                {
                    return ac;
                }
                if( ac.name == name )
                {
                    return ac;
                }
            }
            return null;
        }

        public bool HasAudioClip( string name )
        {
            foreach( AudioClip ac in this.f_audioClips )
            {
                if( ac.name == ( name + "(Clone)" ) )
                {
                    // The null test catches clips that have been destroyed but are still listed.
                    return ac != null;
                }
                if( ac.name == name )
                {
                    return ac != null;
                }
            }
            return false;
        }
        
        public BgmChannel PlayBgm( string name, float fadeTime = 0, bool loop = true, BgmChannel channel = BgmChannel.Play0 )
        {
			// The channel indexes the bank directly, so it must be Play0 or Play1.
			Sound bgm = this.f_bgm[ (int)channel ];
			Debug.Log( "PlayBGM!" );
			if( bgm != null )
			{
				bgm.Play( this.GetAudioClip( name ), fadeTime, loop );
                // Product of all factors: master 0.8, BGM 0.5, offset 1 and system 1 give 0.4.
                bgm.SetVolume( this.f_masterVolume * this.f_bgmVolume * this.f_bgmVolumeOffset * f_systemVolume );
			}

            return channel;
        }

        public void StopBgm( BgmChannel channel = BgmChannel.Play0, float fadeTime = 0 )
        {
            this.f_bgm[ (int)channel ].Stop( fadeTime );
        }

        public void StopBgmAll( float fadeTime = 0 )
        {
            for( int i = 0; i < this.f_bgm.Length; ++i )
            {
                this.f_bgm[ i ].Stop( fadeTime );
            }
        }

        public void SetBgmVolume( float volume )
        {
			// Clamped to 0..1, then applied to both BGM channels, playing or not.
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
        	this.f_bgmVolume = volume;
            for( int i = 0; i < this.f_bgm.Length; ++i )
            {
                this.f_bgm[ i ].SetVolume( this.f_bgmVolume * this.f_masterVolume * this.f_bgmVolumeOffset * f_systemVolume );
            }
        }
        
        public void SetBgmVolumeOffset( float volume )
        {
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
			this.f_bgmVolumeOffset = volume;
            for( int i = 0; i < this.f_bgm.Length; ++i )
            {
                this.f_bgm[ i ].SetVolume( this.f_bgmVolume * this.f_masterVolume * this.f_bgmVolumeOffset * f_systemVolume );
            }
        }

   		public bool IsBgmPlaying( BgmChannel channel = BgmChannel.Play0 )
        {
            return this.f_bgm[ (int)channel ].IsPlaying();
        }

		public void SetBgmPitch( BgmChannel channel, float pitch )
		{
			this.f_bgm[ (int)channel ].SetPitch( pitch );
		}
		
        public void PlaySeOneShot( string name )
        {
            /* OneShotチャンネルは、ワンショット再生だけ */
			Sound se = this.f_se[ (int)SeChannel.OneShot ];
            se.PlayOneShot( this.GetAudioClip( name ) );
            se.SetVolume( this.f_masterVolume * this.f_seVolume * this.f_seVolumeOffset );
        }

        public SeChannel PlaySe( string name, float fadeTime = 0, bool loop = false, SeChannel channel = SeChannel.Unset )
        {
			Sound se = null;
			if( channel == SeChannel.Unset )
			{
				// Starts at 1 so the one-shot channel is never picked. If every channel is busy,
				// se stays null, nothing plays, and Unset is returned.
				for( int i = 1; i < this.f_se.Length; ++i )
				{
					if( !this.f_se[ i ].IsPlaying() )
					{
						se = this.f_se[ i ];
						channel = (SeChannel)i;
						break;
					}
				}
			}
			else
			{
				se = this.f_se[ (int)channel ];
			}
			if( se != null )
			{
				// Sound effects do not use the BGM system factor.
				se.Play( this.GetAudioClip( name ), fadeTime, loop );
                // Uses master volume, SE volume and the offset set by SetSeVolumeOffset.
                se.SetVolume( this.f_masterVolume * this.f_seVolume * this.f_seVolumeOffset );
            }
			
            return channel;
        }

        public void StopSe( SeChannel channel, float fadeTime = 0 )
        {
			// Unset names no channel, so it is ignored.
			if( channel != SeChannel.Unset )
			{
            	this.f_se[ (int)channel ].Stop( fadeTime );
			}
        }
        
        public void StopSeAll( float fadeTime = 0 )
        {
            for( int i = 0; i < this.f_se.Length; ++i )
            {
                this.f_se[ i ].Stop( fadeTime );
            }
        }
        
        public void SetSeVolume( float volume )
        {
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
			this.f_seVolume = volume;
            for( int i = 0; i < this.f_se.Length; ++i )
            {
                this.f_se[ i ].SetVolume( this.f_seVolume * this.f_seVolumeOffset * this.f_masterVolume);
            }
        }
        
        public void SetSeVolumeOffset( float volume )
        {
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
			this.f_seVolumeOffset = volume;
            for( int i = 0; i < this.f_se.Length; ++i )
            {
                this.f_se[ i ].SetVolume( this.f_seVolume * this.f_seVolumeOffset * this.f_masterVolume );
            }
        }

        public bool IsSePlaying( SeChannel channel )
        {
			if( channel != SeChannel.Unset )
			{
            	return this.f_se[ (int)channel ].IsPlaying();
			}
			return false;
        }

		public void SetSePitch( SeChannel channel, float pitch )
		{
			Sound se = null;
			// Unset applies the pitch to the first idle channel, the same one PlaySe with Unset
			// would pick at that moment.
			if( channel == SeChannel.Unset )
			{
				for( int i = 1; i < this.f_se.Length; ++i )
				{
					if( !this.f_se[ i ].IsPlaying() )
					{
						se = this.f_se[ i ];
						channel = (SeChannel)i;
						break;
					}
				}
			}
			else
			{
				se = this.f_se[ (int)channel ];
			}
			if( se != null )
			{
				se.SetPitch( pitch );
			}
		}

        public void PlayVoiceOneShot( string name )
        {
            /* OneShotチャンネルは、ワンショット再生だけ */
			Sound voice = this.f_voice[ (int)VoiceChannel.OneShot ];
            voice.PlayOneShot( this.GetAudioClip( name ) );
            voice.SetVolume( this.f_masterVolume * this.f_voiceVolume * this.f_voiceVolumeOffset );
        }

        public VoiceChannel PlayVoice( string name, float fadeTime = 0, bool loop = false, VoiceChannel channel = VoiceChannel.Unset )
        {
			Sound voice = null;
			if( channel == VoiceChannel.Unset )
			{
				// With only Play0 after OneShot, the search checks slot 1 alone.
				for( int i = 1; i < this.f_voice.Length; ++i )
				{
					if( !this.f_voice[ i ].IsPlaying() )
					{
						voice = this.f_voice[ i ];
						channel = (VoiceChannel)i;
						break;
					}
				}
			}
			else
			{
				voice = this.f_voice[ (int)(channel) ];
			}
			if( voice != null )
			{
				voice.Play( this.GetAudioClip( name ), fadeTime, loop );
                voice.SetVolume( this.f_masterVolume * this.f_voiceVolume * this.f_voiceVolumeOffset );
            }
			
            return channel;
        }

        public void StopVoice( VoiceChannel channel, float fadeTime = 0 )
        {
			if( channel != VoiceChannel.Unset )
			{
            	this.f_voice[ (int)channel ].Stop( fadeTime );
			}
        }
        
        public void StopVoiceAll( float fadeTime = 0 )
        {
            for( int i = 0; i < this.f_voice.Length; ++i )
            {
                this.f_voice[ i ].Stop( fadeTime );
            }
        }
        
        public void SetVoiceVolume( float volume )
        {
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
			this.f_voiceVolume = volume;
            for( int i = 0; i < this.f_voice.Length; ++i )
            {
                this.f_voice[ i ].SetVolume( this.f_voiceVolume * this.f_voiceVolumeOffset * this.f_masterVolume );
            }
        }
        
        public void SetVoiceVolumeOffset( float volume )
        {
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
			this.f_voiceVolumeOffset = volume;
            for( int i = 0; i < this.f_voice.Length; ++i )
            {
                this.f_voice[ i ].SetVolume( this.f_voiceVolume * this.f_voiceVolumeOffset * this.f_masterVolume );
            }
        }

        public bool IsVoicePlaying( VoiceChannel channel )
        {
			if( channel != VoiceChannel.Unset )
			{
            	return this.f_voice[ (int)channel ].IsPlaying();
			}
			return false;
        }

		public void SetVoicePitch( VoiceChannel channel, float pitch )
		{
			// No Unset check here, so the channel must be OneShot or Play0.
			this.f_voice[ (int)channel ].SetPitch( pitch );
		}
		
        /// <summary>
        /// Recomputes every channel. SE and voice keep their offsets here, and BGM keeps its
        /// offset and the system mute factor.
        /// </summary>
        public void SetMasterVolume( float volume )
        {
			if( volume < 0 ) volume = 0;
			if( volume > 1 ) volume = 1;
            this.f_masterVolume = volume;

            for( int i = 0; i < this.f_bgm.Length; ++i )
            {
                // Null checks let this run before OnStart has created the channels.
                if( this.f_bgm[ i ] != null )
                {
                    this.f_bgm[ i ].SetVolume( this.f_bgmVolume * this.f_masterVolume * this.f_bgmVolumeOffset * f_systemVolume );
                }
            }
            for( int i = 0; i < this.f_se.Length; ++i )
            {
                if( this.f_se[ i ] != null )
                {
                    this.f_se[ i ].SetVolume( this.f_seVolume * this.f_seVolumeOffset * this.f_masterVolume );
                }
            }
            for( int i = 0; i < this.f_voice.Length; ++i )
            {
                if( this.f_voice[ i ] != null )
                {
                    this.f_voice[ i ].SetVolume( this.f_voiceVolume * this.f_voiceVolumeOffset * this.f_masterVolume );
                }
            }
        }

        public float GetMasterVolume()
        {
            // During the suspend mute this reports the saved level, not the 0 actually applied.
            return (this.f_forceMuteTime > 0) ? this.f_returnVolume : this.f_masterVolume;
        }
    }
}
