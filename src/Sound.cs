/*
 * Plays clips on one AudioSource attached to this task's GameObject and fades its volume linearly,
 * frame by frame, in OnLateUpdate. OnAwake adds the source and Reset gives it defaults. Play, Stop
 * and PlayOneShot then drive it. The f_fade fields are shared state: Play and Stop set them, and
 * the frame loop advances and clears them. Each play also renames the task to its first name plus
 * the clip name.
 */
using UnityEngine;

namespace Evlelia
{
    /* サウンドオブジェクトクラス */
    public class Sound : Task
	{
		public enum FadeMode
		{
			None,
			In,
			Out,
		}
		
        private FadeMode f_fadeMode;			//フェード方法
        private float f_fadeStartVolume;		//フェード開始ボリューム
        private float f_fadeEndVolume;			//フェード終了ボリューム
        private float f_fadeTime;				//フェードタイム( 秒 )
        private float f_lapsedTime;				//経過タイム( 秒 )
		private string f_originalName;			//ソースの名前の保存
		private bool f_forcePaused;				//一時停止//for save data
	
        public override void OnAwake()
        {
			base.OnAwake();
			
			SetPauseGroup( PauseGroup.System );
			
	  		//AudioSource追加
	  		this.gameObject.AddComponent( "AudioSource" );
			// Must come after AddComponent, since Reset writes straight to the AudioSource.
			this.Reset();
        }

        public override void OnLateUpdate()
        {
            base.OnLateUpdate();
			switch( this.f_fadeMode )
			{
				case FadeMode.In:
					if( ( this.f_lapsedTime += Time.deltaTime ) < this.f_fadeTime )
					{
						// Linear ramp: start 0, end 0.8, 2 s fade, 0.5 s elapsed gives 0 +
						// 0.8/2*0.5 = 0.2.
						this.SetVolume( this.f_fadeStartVolume + ( this.f_fadeEndVolume - this.f_fadeStartVolume ) / this.f_fadeTime * this.f_lapsedTime );
					}
					else
					{
						this.SetVolume( this.f_fadeEndVolume );
						this.f_fadeMode = FadeMode.None;
					}
					break;
				case FadeMode.Out:
					if( ( this.f_lapsedTime += Time.deltaTime ) < this.f_fadeTime )
					{
						// Start 1, end 0, 2 s fade, 1.5 s elapsed gives 1 - 1/2*1.5 = 0.25.
						this.SetVolume( this.f_fadeStartVolume - ( this.f_fadeStartVolume - this.f_fadeEndVolume ) / this.f_fadeTime * this.f_lapsedTime );
					}
					else
					{
						this.Stop( 0 );
						// Restores the pre-fade level after stopping, so the next Play does not
						// start silent.
						this.SetVolume( this.f_fadeStartVolume );
						this.f_fadeMode = FadeMode.None;
					}
					break;
			}
        }
		
        public override void OnPause( bool paused )
        {
        }

        public void SetVolume( float volume )
        {
            this.audio.volume = volume;
        }
	
		public float GetVolume()
		{
			return this.audio.volume;
		}

		public void SetPitch( float pitch )
		{
            this.audio.pitch = pitch;
		}
		
		public float GetPitch()
		{
			return this.audio.pitch;
		}
		
        public void PlayOneShot( AudioClip audioClip )
        {
			this.audio.clip = null;
			this.audio.loop = false;
            this.audio.PlayOneShot( audioClip );
			// audioClip must not be null, because its name is read after playing.
			this.ChangeName(audioClip.name);
        }
		
        public void Play( AudioClip audioClip, float fadeTime = 0, bool loop = true )
        {
			float volume = this.GetVolume();
			// During a fade the current volume is a midway value, so the level the fade started
			// from or heads toward is kept instead.
			if( this.f_fadeMode == FadeMode.Out )
			{
				volume = this.f_fadeStartVolume;
			}
			else if( this.f_fadeMode == FadeMode.In )
			{
				volume = this.f_fadeEndVolume;
			}
	        if( fadeTime > 0.0f )
	        {
				this.f_fadeMode 		= FadeMode.In;
				this.f_fadeStartVolume	= 0.0f;
				// The fade-in target is the volume intended before this call, and it starts
				// from silence.
				this.f_fadeEndVolume	= volume;
				this.f_lapsedTime		= 0.0f;
				this.f_fadeTime 		= fadeTime;
				this.SetVolume( 0.0f );
			}
			else if( this.f_fadeMode != FadeMode.None )
			{
				this.f_fadeMode = FadeMode.None;
				this.SetVolume( volume );
			}
			this.audio.clip = audioClip;
            this.audio.loop = loop;
            this.audio.Play();
			this.ChangeName(audioClip.name);
        }
		

		private void ChangeName(string name)
		{
            // The first name is saved once, so later plays replace the suffix rather than append:
            // "se_#1 click" becomes "se_#1 hit".
            if (this.f_originalName == null) {
                this.f_originalName = this.GetName();
            }
            this.SetName(this.f_originalName + " " + name);
		}

        public void Stop( float fadeTime = 0 )
        {
	        if( fadeTime > 0.0f )
	        {
				this.f_fadeMode 		= FadeMode.Out;
				// A fade-out starts from whatever volume is set now.
				this.f_fadeStartVolume	= this.GetVolume();
				this.f_fadeEndVolume	= 0.0f;
				this.f_lapsedTime		= 0.0f;
				this.f_fadeTime 		= fadeTime;
	        }
	        else
	        {
	            this.audio.Stop();
	        }
        }
		
		public bool IsPlaying()
		{
			return this.audio.isPlaying;
		}
		
        public void SetPriority( int priority )
        {
            this.audio.priority = priority;
        }
		
		public int GetPriority()
		{
			return this.audio.priority;
		}

        public void Reset()
        {
			//Unityのデフォルト値みたいなもんを入れておく
            this.audio.clip     = (AudioClip)null;
            this.audio.volume   = 1.0f;
            this.audio.pitch    = 1.0f;
            this.audio.loop     = false;
            // A panLevel of 0 makes the source play as fully 2D sound.
            this.audio.panLevel = 0.0f;
            this.audio.priority = 0;
            this.audio.pan = 0.0f;
			// 2D設定
            Camera ca = Utility.GetMainCamera();
			// Without a main camera, the distances keep the AudioSource's own values.
			if( ca != null)
			{
            	this.audio.minDistance = ca.nearClipPlane;		//0.0fでなく0.3fにする
            	this.audio.maxDistance = ca.farClipPlane;		//50.0fでなく1000.0fにしておけば大抵大丈夫
			}
        }

    }
}
