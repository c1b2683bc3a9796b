/*
 * Root task that sets up the shared Work state, cameras, wipe and loading overlay, then drives the
 * app's screens as a phase machine. OnStart applies per-OS volume offsets, loads saved data and
 * resources, and enters Title. Each screen phase creates its child task on first update, polls
 * IsExited, reads the exit code to pick the next phase, then clears its reference so the next
 * entry builds a fresh task. f_screenType and f_guestType carry state from Game or Result into the
 * next StageSelect. Escape opens an exit dialog that pauses other groups and returns to the prior
 * phase.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Evlelia {
	public class Main : Task {
		private enum Phase {
			Title,
			StageSelect,
			Game,
			Result,
			Help,
			Setting,
			ExitConfirm,
		}
		
		/// <summary>
		/// LoadSound registers all of these in one batch; Credit's "se_turn", "se_select" and
		/// "se_decision" come from this list.
		/// </summary>
		private static string[] SoundNames = {
			"bgm_main",
			"se_select", "se_decision", "se_yaki", "se_octopus", "se_sprinkle", "se_bad", "se_whistle", "se_move", "se_oil", "se_scorch",
			"se_dough", "se_mayonnaise", "se_sauce", "se_score", "se_count", "se_count1", "se_count2", "se_count3", "se_count_start", "se_play_angry",
			"se_clear", "se_turn",
			"jingle_good", "jingle_angry", "jingle_quickly", "jingle_score",
		};

		private Title f_title;
		private StageSelect f_stageSelect;
        private Result f_result;
		private StageSelect.ScreenType f_screenType;
		private YesNoDialog f_confirmDialog;
		/// <summary>
		/// Holds whether the Default group was already paused before the exit dialog, so closing
		/// the dialog restores that state instead of forcing it off.
		/// </summary>
		private bool f_defaultPause;
		/// <summary>
		/// Stays Unset except when Game or Result exits to the guest screen; StageSelect resets it
		/// to Unset when it exits.
		/// </summary>
		private Guest.Type f_guestType = Guest.Type.Unset;
	
		public Main() : base() {
		}
		
		public override void OnAwake() {
			base.OnAwake();
			
			//総合管理クラスの初期化
			Work.Init();

			// menuCamera must be set here before SetCamera, the touch pointer and
			// CalcViewportSize, which all read it.
			Work.menuCamera = GameObject.Find("Camera").GetComponent<Camera>();
			Work.nendAdIcon = NendUnityPlugin.Common.NendUtils.GetIconComponent("NendAdIconObject");
			Work.googleAnalyticsManager = GameObject.Find("GoogleAnalyticsManager").GetComponent<CGoogleAnalytics>();

			SetCamera();
			
			// 画像のロードを先に
			pdb.LoadImage("plane_sprite", "SpritePrefabs/image/");

			// The wipe starts as WhiteBlank so the screen is covered at launch; OnUpdate queries
			// Work.wipe every frame, so it must exist before the first update.
			Work.wipe = AddTask("Wipe", "wipe", false) as Wipe;
			Work.wipe.Play(Wipe.Type.WhiteBlank);
			Work.wipe.SetColor(ConstParams.COLOR_BG);
			
			// たまにローディング
			Work.loading = AddTask("Loading", "loading", false) as Loading;
			
			// タッチ用カメラ
			touchPointer.SetTargetCamera(Work.menuCamera);
			GameScreen.CalcViewportSize(Work.menuCamera);
			
			// 戻るキーを操作不能に
			Work.backKeyEnabled = false;
		}
		
		public override void OnStart() {
			base.OnStart();

			// The orthographic size 568 is half of the 1136 height passed to the viewport call on
			// the next line.
			Work.cameras[1].SetOrthographicSize(568.0f);
			Work.cameras[1].SetNormalizedViewPortRect(0.0f, 0.0f, 640.0f, 1136.0f);
			
			// The exit dialog is also put in User10, and only Default and User01 are paused while
			// it shows, so Main and the dialog keep updating.
			SetPauseGroup(Base.PauseGroup.User10);

			// Only Android and iOS get volume offsets; other platforms keep the player's defaults.
			if (Utility.GetOperationSystem() == Utility.OperationSystem.Android) {
				soundPlayer.SetBgmVolumeOffset(0.55f);
				soundPlayer.SetSeVolumeOffset(0.75f);
				soundPlayer.SetVoiceVolumeOffset(0.75f);
			} else if (Utility.GetOperationSystem() == Utility.OperationSystem.iOS) {
				soundPlayer.SetBgmVolumeOffset(0.25f);
				soundPlayer.SetSeVolumeOffset(0.45f);
				soundPlayer.SetVoiceVolumeOffset(0.45f);
			}
			
			// 読み込み系
			Work.Load();
			// Reads the system data filled by Work.Load on the line above, so that call must come
			// first.
			soundPlayer.SetMasterVolume(Work.systemData.soundVolume);
			// A Unity coroutine runs synchronously up to its first yield, so each of these four
			// does all its loading inside this call and then ends one frame later.
			StartCoroutine("CreateManager");
			StartCoroutine("LoadExcelData");
			StartCoroutine("LoadSound");
			StartCoroutine("LoadAdInterstitial");

			// GameServiceManager起動
			Work.gameServiceManager = AddTask("GameServicesManager", "gameServiceManager", false) as GameServicesManager;
			Work.gameServiceManager.Connection();
			
			pdb.LoadMenu("menu_dialog_00", "MenuPrefabs/common/");

			// アプリ起動
			Work.googleAnalyticsManager.analytics.TrackAppview("Startup");

			SetPhase((int)Phase.Title);

		}
		
		IEnumerator CreateManager()
		{
			// 管理タスク
			Work.effectManager = AddTask("EffectManager", "effectManager", false) as EffectManager;
			Work.tutorialManager = AddTask("TutorialManager", "tutorialManager", false) as TutorialManager;

			yield return 0;
		}
		
		IEnumerator LoadExcelData()
		{
			GuestDataManager.Load();
			AchievementManager.Load();
			yield return 0;
		}
		
		IEnumerator LoadSound()
		{
			SystemWork.soundPlayer.AddAudioClip(ResourceLoader.LoadAudioClip(SoundNames, "SoundPrefabs/"));
			yield return 0;
		}

		IEnumerator LoadAdInterstitial()
		{
			// The interstitial load is skipped when the ad plugin has no instance.
			if(NendUnityPlugin.AD.NendAdInterstitial.Instance != null)
				NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(ConstParams.INTERSTITIAL_AD_API_KEY, ConstParams.INTERSTITIAL_AD_SPOT_ID);
			yield return 0;
		}

		public override void OnUpdate() {
			base.OnUpdate();
			
			switch( (Phase)GetPhase() ) {
			case Phase.Title:
				_Title();
				break;
			case Phase.StageSelect:
				_StageSelect();
				break;				
			case Phase.Game:
				_Game();
				break;
			case Phase.Result:
				_Result();
				break;
			case Phase.Help:
				_Help();
				break;
			case Phase.Setting:
				_Setting();
				break;
			case Phase.ExitConfirm:
				_ExitConfirm();
				break;
			}

			// Escape is honoured only when the back key is enabled and no wipe is playing or left
			// covering the screen (any fade-out or blank type), so the dialog never opens over a
			// transition.
			if( Input.GetKey(KeyCode.Escape) && Work.backKeyEnabled &&
				!Work.wipe.IsPlaying() &&Work.wipe.GetPlayType() != Wipe.Type.WhiteFadeOut && Work.wipe.GetPlayType() != Wipe.Type.BlackFadeOut && 
				Work.wipe.GetPlayType() != Wipe.Type.CustomColorFadeOut && Work.wipe.GetPlayType() != Wipe.Type.WhiteBlank && 
				Work.wipe.GetPlayType() != Wipe.Type.BlackBlank && Work.wipe.GetPlayType() != Wipe.Type.CustomColorBlank )
			{
				SetPhase((int)Phase.ExitConfirm);
			}

			if( Work.gameServiceManager.IsPlayerActive() ) {
				// Fetches achievements once the player is active and the cache is null or empty;
				// while the fetch returns nothing it is retried every frame.
				if( Work.achievementMetaData == null || (Work.achievementMetaData != null && Work.achievementMetaData.Count == 0 ) ) {
					Debug.Log(">>>>>>>>>>>>>>> GET ACHIEVEMENT");
					Work.achievementMetaData = Work.gameServiceManager.GetAchievement();
				}
			}
		}
		
		public override void OnDestroy() {
			base.OnDestroy();
			
			// カメラ削除
			foreach( var c in Work.cameras ) {
				if( c != null ) {
					c.Exit();
				}
			}
			
			Work.cameras = null;
		}
		
		public override void OnResume() {
			Work.googleAnalyticsManager.analytics.TrackSession(true);
		}
		
		public override void OnSuspend() {
			Work.googleAnalyticsManager.analytics.TrackSession(false);
		}
		
		void _Title() {
			if( f_title == null ) {
				f_title = AddTask("Title", "title") as Title;
				// Returning from stage select opens the title with the ColorFade option; other
				// entries use WhiteFade.
				f_title.Open( (GetLastPhase() == (int)Phase.StageSelect) ? Title.OpenOption.ColorFade : Title.OpenOption.WhiteFade );
			} else {
				if( f_title.IsExited() ) {
					f_title = null;
					SetPhase((int)Phase.StageSelect);
				}
			}
		}
				
		void _StageSelect() {
			if( f_stageSelect == null ) {
				f_stageSelect = AddTask("StageSelect", "stageSelect") as StageSelect;
				f_stageSelect.Open(f_screenType, f_guestType);
				Work.ShowAd();
			} else {
				if( f_stageSelect.IsExited() ) {
					Work.HideAd();
					f_screenType = f_stageSelect.GetScreenType();
					f_guestType = Guest.Type.Unset;
					// The screen type read above is replaced with None on both branches, so
					// StageSelect reopens on its default screen unless Game or Result sets Guest
					// before then.
					switch ((StageSelect.ExitCode)f_stageSelect.GetExitCode()) {
					case StageSelect.ExitCode.Title:
						f_screenType = StageSelect.ScreenType.None;
						SetPhase((int)Phase.Title);
						break;
					default:
						f_screenType = StageSelect.ScreenType.None;
						SetPhase((int)Phase.Game);
						break;
					}
					f_stageSelect = null;
				}
			}
		}
		
		void _Game() {
			if( Work.game == null ) {
				// Work.game is shared so other code can reach the running game; it is cleared once
				// the game exits.
				Work.game = AddTask("Game", "game") as Game;
			} else {
				if( Work.game.IsExited() ) {
					// An exit code not listed leaves the phase at Game, and with Work.game cleared
					// the next update starts a new Game.
					switch( (Game.ExitCode)Work.game.GetExitCode() ) {
					case Game.ExitCode.Result:
						SetPhase((int)Phase.Result);
						break;
					case Game.ExitCode.Menu:
						SetPhase((int)Phase.StageSelect);
						break;
					case Game.ExitCode.Guest:
						f_screenType = StageSelect.ScreenType.Guest;
						f_guestType = Work.guestType;
						SetPhase((int)Phase.StageSelect);
						break;
					}
					Work.game = null;
				}
			}
		}

        void _Result()
        {
            if (f_result == null) {
                f_result = AddTask("Result", "result") as Result;
            } else {
                if (f_result.IsExited()) {
                    switch ((Result.ExitCode)f_result.GetExitCode()) {
                        case Result.ExitCode.Menu:
							// In Shop mode returning to the menu reopens StageSelect on the guest
							// screen.
							if (Work.gameMode == ConstParams.GameMode.Shop) {
								f_screenType = StageSelect.ScreenType.Guest;
							}
                            SetPhase((int)Phase.StageSelect);
                            break;
                        case Result.ExitCode.Retry:
                            SetPhase((int)Phase.Game);
                            break;
                        case Result.ExitCode.Next:
							// Advances Work.guestType to the next enum value, then re-enters Game
							// with it.
							Work.guestType = Work.guestType + 1;
                            SetPhase((int)Phase.Game);
                            break;
						case Result.ExitCode.Guest:
							f_screenType = StageSelect.ScreenType.Guest;
							f_guestType = Work.guestType;
							SetPhase((int)Phase.StageSelect);
							break;
                    }
                    f_result = null;
                }
            }
        }
		
		/// <summary>
		/// Help and Setting have no screen of their own and go straight back to StageSelect.
		/// </summary>
		void _Help() {
			SetPhase((int)Phase.StageSelect);
		}
		
		void _Setting() {
			SetPhase((int)Phase.StageSelect);
		}

		void _ExitConfirm() {
			if( f_confirmDialog == null ) {
				f_confirmDialog = AddTask("YesNoDialog", "yesNoDialog") as YesNoDialog;
				f_confirmDialog.Open(YesNoDialog.Type.ExitApp);
				f_confirmDialog.SetPauseGroup(Base.PauseGroup.User10);
				// Saves the Default pause state before pausing Default and User01 under the
				// dialog.
				f_defaultPause = Base.CheckPause(Base.PauseGroup.Default);
				Base.Pause(Base.PauseGroup.Default, true);
				Base.Pause(Base.PauseGroup.User01, true);
			} else {
				// Yes quits the app; No only closes the dialog, and a later update sees IsClosed,
				// restores the pause states, returns to the prior phase and disposes of the
				// dialog.
				if( f_confirmDialog.IsMenuDecided() ) {
					if( f_confirmDialog.GetSelectedMenu() == YesNoDialog.MenuItem.Yes ) {
						Application.Quit();
					} else {
						f_confirmDialog.Close();
					}
				} else if( f_confirmDialog.IsClosed() ) {
					Base.Pause(Base.PauseGroup.Default, f_defaultPause);
					Base.Pause(Base.PauseGroup.User01, false);
					ReturnLastPhase();
					f_confirmDialog.Exit();
					f_confirmDialog = null;
				}
			}

		}

		void _ExitApp() {
			Application.Quit();
		}
		
		void SetCamera() {
			// カメラのレイヤー指定
			if( Work.cameras == null ) {
				// The array gets two slots only when none exists, and just slot 1 is filled here;
				// OnDestroy skips null slots.
				Work.cameras = new GameCamera[2];
			}

			Work.cameras[1] = Work.menuCamera.gameObject.GetComponent<GameCamera>();
			
			Work.cameras[1].SetDepth(3.0f);

		}
	}
}
