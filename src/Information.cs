/*
 * Shows a dated notice at most once per day. On the first HttpConnect frame, IsInformationDay
 * records today in system data and the task exits if the notice was already handled today;
 * otherwise it builds its sprites and a coroutine downloads a text list. When the text arrives,
 * GetInformation picks a page matching today, Open shows it in an InformationObject, and Wait
 * closes it on the close button. The task exits instead when no entry matches or nothing arrives
 * within 150 of phase time. The back key stays disabled from OnAwake until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System;

namespace Evlelia {
	
	public class Information : Task {
		
		/// <summary>
		/// シーンのステップ
		/// </summary>
		private enum Phase {
			HttpConnect,	///< HTTP通信
			Open,			///< 表示
			Wait,			///< 待機中
			Close,			///< 閉じる
		};
		
		private const int MENU_BUTTON      = 0;
		private const int MENU_WINDOW      = 1;
		private const int MENU_MAX         = 2;
		private static string[] MenuNames = {
			"button_infomation",
		};
		
		private string f_informationText = null;
		
		private WWW f_www;
		
		private string f_informationURL = null;
		
		/// <summary>
		/// Today as Year * 10000 + Month * 100 + Day, so dates compare as plain integers; month 3
		/// and day 7 add 307.
		/// </summary>
		private int f_nowtime = 0;
		
		private const int SPRITE_FADE = 0;
		private const int SPRITE_MAX  = 1;
		
		private MenuSprite[]  f_menuSprites = new MenuSprite[ MENU_MAX ];
		private Sprite[]      f_sprites     = new Sprite[     SPRITE_MAX ];

		private InformationObject f_infoObject = null;

		private bool f_touched = false;
		private int f_touchCounter = 0;
		private bool f_stopWWW = false;

		private GameScreen f_gameScreen;

		private static string INFO_TEXT = "http://info-server.example/kurutako_info/information.txt";
		private static string INFO_BASE = "http://info-server.example/kurutako_info/";
		private static string INFO_INDEX = "/index.html";
		/// <summary>
		/// 初期化
		/// </summary>
		public override void OnAwake() {
			base.OnAwake();
			
			pdb.LoadMenu( MenuNames, "MenuPrefabs/title/");
			System.DateTime dt = System.DateTime.Now;
			f_nowtime = dt.Year * 10000 + dt.Month * 100 + dt.Day;

			Work.backKeyEnabled = false;
		}
		
		/// <summary>
		/// 更新
		/// </summary>
		public override void OnUpdate() {
			base.OnUpdate();
			
			switch( (Phase)GetPhase() ) {
			case Phase.HttpConnect:
				_HttpConnect();
				break;
			case Phase.Open:
				_Open();
				break;
			case Phase.Wait:
				_Wait();
				break;
			case Phase.Close:
				_Close();
				break;
			}
		}
		
		/// <summary>
		/// 破棄
		/// </summary>
		public override void OnDestroy () {
			base.OnDestroy();
			
			pdb.UnloadMenu(MenuNames);

			Work.backKeyEnabled = true;
		}

		public override void OnSuspend() {
			base.OnSuspend();
			// Touch state is reset on both suspend and resume.
			f_touched = false;
			f_touchCounter = 0;
		}
		public override void OnResume() {
			base.OnResume();
			f_touched = false;
			f_touchCounter = 0;
		}

		private void _HttpConnect() {
			// The date is recorded by IsInformationDay before any download, so a failed or
			// timed-out fetch still counts as today's attempt.
			if( GetPhaseTime() == 0 ) {
				if ( IsInformationDay() == true ) {
					CreateSprite();
					StartCoroutine( CheckInformation( INFO_TEXT ) );
				} else {
					Exit();
				}
			} else if( f_informationText != null ) {
				f_informationURL = GetInformation();
				if ( f_informationURL == null ) {
					Exit();
				} else {
					SetPhase( (int)Phase.Open );
				}
			} else if ( GetPhaseTime() >= 150 ) {
				f_stopWWW = true;
				Exit();
			}
		}
		
		/// <summary>
		/// 表示
		/// </summary>
		private void _Open() {
			if ( GetPhaseTime() == 0 ) {
				soundPlayer.PlaySeOneShot("se_turn");
				f_infoObject = AddTask( "InformationObject", "informationObject" ) as InformationObject;
				f_infoObject.Initialize();
				// Margins centre the page within a 640x1136 layout, splitting extra viewport space
				// evenly per side; a viewport 750 wide gives leftSpace 55 and side margins of 105.
				var leftSpace = (GameScreen.GetViewportSize().x - 640f) * 0.5f;
				var topSpace = (GameScreen.GetViewportSize().y - 1136f) * 0.5f;

				f_infoObject.SetMargins(50 + (int)(leftSpace), 208 + (int)(topSpace), 50 + (int)(leftSpace), 208 + (int)(topSpace), false);
				f_infoObject.SetURL( f_informationURL );
				f_infoObject.SetVisibility( true );
				SetPhase( (int)Phase.Wait );
			}
		}

		/// <summary>
		/// 待機中
		/// </summary>
		private void _Wait() {
			if ( GetPhaseTime() == 0 ) {
				f_menuSprites[1].EnableButton( "button_info_close" );
			}
			
			if( f_menuSprites[1].IsButtonDecided( "button_info_close" ) == true ) {
				SetPhase( (int)Phase.Close );
			}
		}
		
		/// <summary>
		/// 閉じる
		/// </summary>
		private void _Close() {
			// Hides the page and ends the task in the same frame.
			f_infoObject.SetVisibility( false );
			Exit();
		}

		/// <summary>
		/// Waits for the download, then stores its text for _HttpConnect to poll.
		/// </summary>
		public IEnumerator CheckInformation( string url ) {
			f_www = new WWW(url);
			if ( f_stopWWW == true ) {
				yield break;
			}
			yield return f_www;
			
			f_informationText = f_www.text;
		}
		
		// ランダムなインフォメーションを取得
		private string GetInformation() {
			// Entries are separated by ':'; entries of one character or fewer, or with '/' as the
			// first or second character, are skipped. Tokens split on whitespace: token 0 is the
			// start date and token 1 the end date, both "Y/M/D", and later tokens are page names.
			// int.Parse throws on a non-numeric date part.
			var infoText = System.Text.RegularExpressions.Regex.Split(f_informationText, ":" );
			
			foreach ( string info in infoText ) {
				if ( info.Length <= 1 ) {
					continue;
				}
				if ( info[0] == '/' || info[1] == '/' ) {
					continue;
				}
				string[] splitStr = info.Split( (char[])null );
				
				bool eventDay = false;
				int startTime = 0;
				int endTime = 0;
				int num = 0;
				int eventNumber = 0;
				for ( int i = 0; i < splitStr.Length; ++ i ) {
					if ( splitStr[i].Length < 1 ) {
						continue;
					}
					
					if ( i == 0) {
						string[] slush = splitStr[i].Split( '/' );
						if ( slush.Length != 3 ) {
							continue;
						}
						
						startTime = int.Parse( slush[0] ) * 10000 + int.Parse( slush[1] )*100 + int.Parse( slush[2] );
					} else if ( i == 1) {
						string[] slush = splitStr[i].Split( '/' );
						if ( slush.Length != 3 ) {
							continue;
						}
						endTime = int.Parse( slush[0] ) * 10000 + int.Parse( slush[1] )*100 + int.Parse( slush[2] );
					}
					
					// Counts every non-empty token, including the two dates, so num - 2 is the
					// number of non-empty tokens that follow them.
					num ++;
				}
				// The range is inclusive at both ends; an entry whose dates did not parse keeps 0
				// for both and never matches.
				if ( startTime <= f_nowtime && endTime >= f_nowtime ) {
					eventDay = true;
					// The integer overload of Random.Range excludes its upper bound.
					eventNumber = UnityEngine.Random.Range( 0, num - 2 );
				}
				
				if ( eventDay ) {
					num = 0;
					
					
					for ( int i = 2; i < splitStr.Length; ++ i ) {
						if ( splitStr[i].Length < 1 ) {
							continue;
						}
						if ( num == eventNumber ) {
							// Returns the chosen name wrapped in the base address and index path;
							// the first matching entry wins.
							return INFO_BASE + splitStr[i] + INFO_INDEX;
						}
						num ++;
					}		
				}
				
			}
			return null;
		}
		
		private bool IsInformationDay() {
			// Returns true only on the first call for a given date and saves that date
			// immediately.
			if( Work.systemData.informationDate == f_nowtime ){
					return false;
			} else {
					Work.systemData.updated           = true;
					Work.systemData.informationDate   = f_nowtime;
					Work.Save( Work.SaveType.System   );
					return true;
			}
		}
		
		/// <summary>
		/// スプライトの生成
		/// </summary>
		private void CreateSprite() {
			Work.loading.Open();
			for( int i = 0; i < f_menuSprites.Length; ++i ) {
				f_menuSprites[i] = AddMenuSprite( "MenuSprite", "menuSprite" );
			}
			for( int i = 0; i < f_sprites.Length; ++i ) {
				f_sprites[i] = AddSprite( "Sprite", "sprite" );
			}

			f_menuSprites[ MENU_WINDOW ].SetMenu( "button_infomation" );
			
			f_menuSprites[ MENU_WINDOW ].SetButtonSound( "button_info_close",  "se_select",   MenuSprite.ButtonEventType.Touched );
			f_menuSprites[ MENU_WINDOW ].SetButtonSound( "button_info_close",  "se_decision", MenuSprite.ButtonEventType.Decided );
			float topSpace = (GameScreen.GetViewportSize().y - 1136f) * 0.5f;
			// The close window is offset vertically by half the extra viewport height, like the
			// page margins in _Open.
			f_menuSprites[ MENU_WINDOW ].SetPosition( 270, 408+topSpace, ConstParams.LAYER_AD_BANNER );
			f_menuSprites[ MENU_WINDOW ].SetScale( 1.0f, 1.0f, 1.0f );

			f_sprites[ SPRITE_FADE ].SetImage( "plane_sprite" );
			
			f_sprites[ SPRITE_FADE ].SetPosition( 0.0f, 0.0f, ConstParams.LAYER_AD_BANNER+1 );
			f_sprites[ SPRITE_FADE ].SetScale( Work.menuCamera.rect.width, Work.menuCamera.rect.height, 1.0f );
			f_sprites[ SPRITE_FADE ].SetColor(Utility.ToColor(0,0,0));
			f_sprites[ SPRITE_FADE ].SetAlpha(128);
			f_sprites[ SPRITE_FADE ].SetVisible( false );
		}

		/// <summary>
		/// Analyticsに雑多な情報を送る
		/// </summary>
		public void SendInfoAnalytics(string url) {
			// Reports a session start and the given address as an app view to the analytics
			// manager.
			Work.googleAnalyticsManager.analytics.TrackSession( true );
			Work.googleAnalyticsManager.analytics.TrackAppview( url );	
		}
	};
};
