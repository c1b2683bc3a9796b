/*
 * Runs one takoyaki on the griddle as a per-frame phase machine. Outside code calls the public
 * Make*, Burn, Jump, Lift, Fall and MoveTray methods to pick a phase, and OnUpdate sends each
 * frame to the matching private handler, which uses phase time 0 as its entry frame. f_time is the
 * cooking clock in frames: within this class it only advances during the oil phase, and otherwise
 * it comes from SetMakeTime. UpdateRoll adds up rotation, and every 720 degrees it raises f_level
 * and calls MakePick. The handlers compare f_level and f_time against the timing tables to decide
 * when the ball counts as done and when it burns. Idle resets everything and deactivates the
 * object until MakeOil activates it again.
 */
using UnityEngine;

using Evlelia;

namespace Evlelia
{
	/// <summary>
	/// たこ焼きクラス
	/// </summary>
	public class Ball : Task
	{
		//================================================================
		//
		//    定  数
		//    
		//================================================================

		//==============================
		// [ インスタンス定数 ]
		//==============================

		/// <summary>段階</summary>
		public enum Level
		{
			/// <summary>
			/// Unset is -1, so Dough, StillMore, ThisSide and Best are 0 to 3. The handlers use
			/// (int)f_level - 1 as a row of PickTimes, so StillMore reads row 0 and Best reads row
			/// 2. MakePick's sprite table uses the raw value as its column.
			/// </summary>
			Unset = -1,
			Dough,
			StillMore,
			ThisSide,
			Best,
			Num,
		};

		/// <summary>フェーズ</summary>
		enum Phase
		{
			/// <summary>
			/// These values are passed to SetPhase as ints. Idle must stay 0, because OnUpdate
			/// treats any phase above Idle as active. Wait has no case in OnUpdate, so a waiting
			/// ball does no per-frame work.
			/// </summary>
			Idle = 0,
			Oil,
			Dough,
			Octopus,
			Pick,
			Tray,
			Topping,
			Burn,
			Jump,
			Bom,
			Lift,
			Fall,
			Wait,
		};






		//================================================================
		//
		//    変  数
		//    
		//================================================================

		//==============================
		// [ インスタンス変数 ]
		//==============================

		enum DoughType
		{
			/// <summary>
			/// _Dough picks a random value from 0 to 2, using Num as the exclusive bound. That
			/// value then indexes the three-entry sprite name arrays in _Octopus, _Pick and
			/// MakePick.
			/// </summary>
			Image1 = 0,
			Image2,
			Image3,
			Num,
		};
		DoughType		f_doughType;					// 生地の形

		/// <summary>
		/// Nine sprite layers indexed by the SPRITE_* constants and filled by CreateSprite. Index 0
		/// (oil) is the only layer whose z is never shifted by f_parentOffset.
		/// </summary>
		private Sprite[]	f_sprites = new Sprite[SPRITE_MAX];
		private Level	f_level = Level.Unset;

		SmokeEffect		f_smokeEffect;
		CookBestEffect f_cookBestEffect;
		/// <summary>
		/// A pool of three effect tasks. PlayBallEffect uses the first one that is not playing and
		/// silently drops the request when all three are busy.
		/// </summary>
		BallEffect[]	f_ballEffects = new BallEffect[3];
		/// <summary>
		/// The target object for the Tray phase's move, stored by MoveTray. Null makes _Tray move
		/// the sprites to the origin of their current parent.
		/// </summary>
		UnityEngine.GameObject f_tempParentObject = null;
		/// <summary>
		/// Set to no * 0.01 by SetParent and subtracted from the z of every layer except oil, so
		/// balls on different trays stack at different depths.
		/// </summary>
		float			f_parentOffset = 0.0f;
		/// <summary>
		/// Computed once by Fall and applied on every frame of _Fall.
		/// </summary>
		Vector2		f_fallVector = new Vector2();

		/// <summary>
		/// The touch index that holds the ball during Lift. UpdateLift sets it through Lift.
		/// </summary>
		int				f_touchNo = ConstParams.UNSET;
		/// <summary>
		/// Cooking clock in frames, compared against the BALL_* and PickTimes thresholds.
		/// UpdateRoll and _Burn reset it to 0.
		/// </summary>
		int				f_time = 0;
		/// <summary>
		/// The current z rotation in degrees, shared by the ball and octopus sprites. UpdateRoll
		/// wraps it once it passes 720.
		/// </summary>
		int				f_angle = 0;
		/// <summary>
		/// Absolute rotation added up since the last level-up. It is cleared on every frame before
		/// the ball is done, so early rolling never counts.
		/// </summary>
		int				f_totalAngle = 0;
		/// <summary>
		/// The interval in frames between puffs during Topping, drawn again after each puff.
		/// </summary>
		int				f_smokeTime = 0;
		string			f_currentSpriteName = string.Empty;

		/// <summary>
		/// Per-touch frame counters for how long a finger has held still on the ball. They are
		/// cleared when Topping begins and in Reset.
		/// </summary>
		int[]			f_touchTimes = new int[SystemWork.TOUCH_MAX];
		/// <summary>
		/// The griddle hole the ball sits in. _Tray clears it once the ball leaves for a tray.
		/// </summary>
		int				f_holeNo = ConstParams.UNSET;
		int				f_trayNo = ConstParams.UNSET;
		int				f_effectID = ConstParams.UNSET;
		/// <summary>
		/// Whether the current level has cooked long enough. Each cooking handler recomputes it on
		/// every frame, and CanNextMake exposes it.
		/// </summary>
		bool			f_nextMade = false;
		bool			f_doughEnded = false;	// 生地を注ぎ終ったか？
		/// <summary>
		/// Chooses _Tray's path: a hop up followed by a slide to the tray object, or a single
		/// slide.
		/// </summary>
		bool			f_trayJumped = true;
		/// <summary>
		/// The index of this ball's hole, passed to Work.game.SetTempTrayInfo when the ball moves
		/// to a tray.
		/// </summary>
		int				f_index = ConstParams.UNSET;
		/// <summary>
		/// The activeInHierarchy state of the ball sprite, cached by OnUpdate after the handler
		/// runs. Handlers therefore read the previous frame's value and skip their visual effects
		/// while the ball is hidden.
		/// </summary>
		bool			f_objectActivity = false;

		// 0: 油引きの手間(オイルの量が一定以上必要)
		// 1: 生地の手間
		// 2: たこの手間
		// 3: ピックの手間
		// 4: ソースを掛けた
		// 5: マヨネーズを掛けた
		// 6: 粗削り節 
		// 7: 海苔を引いた
		int[]			f_params = new int[8];

		#region sprite index #固定なので直に書く
		// 0 油 
		// 1 生地
		// 2 たこ
		// 3 ソース
		// 4 海苔
		// 5 鰹節/鰻
		// 6 マヨネーズ
		// 7 鰹節
		// 8 海苔
		#endregion

		const int		SPRITE_OIL					= 0;
		const int		SPRITE_BALL					= 1;
		const int		SPRITE_OCTOPUS				= 2;
		const int		SPRITE_SAUCE				= 3;
		const int		SPRITE_SEAWEED_01			= 4;
		const int		SPRITE_DRIEBONITO_01		= 5;
		const int		SPRITE_MAYONNAISE			= 6;
		const int		SPRITE_DRIEBONITO_02		= 7;
		const int		SPRITE_SEAWEED_02			= 8;
		/// <summary>
		/// Sets the size of f_sprites; every loop over the layers depends on it.
		/// </summary>
		const int		SPRITE_MAX					= 9;

		//==============================
		// [ ボールが動くタイミング ]
		//==============================

		static readonly int			BALL_NEXTLEVEL_TIME_0		= 3 * SystemWork.FPS;
		static readonly int			BALL_NEXTLEVEL_TIME_1		= 2 * SystemWork.FPS;
		static readonly int			BALL_NEXTLEVEL_TIME_2		= 2 * SystemWork.FPS;
		static readonly int			BALL_NEXTLEVEL_TIME_3		= 0;
		static readonly int			BALL_WAIT_TIME_0			= 35 * SystemWork.FPS;
		static readonly int			BALL_WAIT_TIME_1			= 25 * SystemWork.FPS;
		static readonly int			BALL_WAIT_TIME_2			= 25 * SystemWork.FPS;
		static readonly int			BALL_WAIT_TIME_3			= 15 * SystemWork.FPS;
		static readonly int			BALL_WAIT_TIME_4			= 5 * SystemWork.FPS;	// 焦げてから消え始めるまでの時間
		/// <summary>
		/// Equal to FPS, so FPS + HALF_TIME is a two-second period in frames.
		/// </summary>
		static readonly int			HALF_TIME					= SystemWork.FPS;

		/// <summary>
		/// Row (int)f_level - 1 holds {burn after, done after}. For example, ThisSide (2) reads row
		/// 1: the ball counts as done once f_time passes 2 seconds and burns once it passes 25
		/// seconds. Best's done time is 0.
		/// </summary>
		static int[ , ]			PickTimes =
		{
			{ BALL_WAIT_TIME_1,	BALL_NEXTLEVEL_TIME_1 },
			{ BALL_WAIT_TIME_2,	BALL_NEXTLEVEL_TIME_2 },
			{ BALL_WAIT_TIME_3,	BALL_NEXTLEVEL_TIME_3 },
		};

		//================================================================
		//
		//    コールバック関数
		//    
		//================================================================

		/// <summary>タスクが最初に呼ばれるときの情報を取得する関数</summary>
		public override void OnAwake()
		{
			base.OnAwake();
            // The sprites are built here at awake time, before OnStart creates the effect tasks.
            CreateSprite();
		}

		/// <summary>タスク開始時に呼ばれる関数</summary>
		public override void OnStart()
		{
			base.OnStart();
			// Reset and Idle use these effect tasks, so neither may run before OnStart has created
			// them.
			f_smokeEffect = AddTask( "SmokeEffect", "smokeEffect" ) as SmokeEffect;
           f_cookBestEffect = AddTask("CookBestEffect", "cookBestEffect") as CookBestEffect;
			for( int i = 0; i < f_ballEffects.Length; i++ )
			{
				f_ballEffects[i] = AddTask( "BallEffect", "ballEffect_" + i ) as BallEffect;
				// Pooled effects start hidden until PlayBallEffect activates one.
				f_ballEffects[i].GetGameObject().SetActive( false );
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// Idle and Wait have no handler, so nothing happens in those phases apart from the
			// shine check below.
			switch( (Phase)GetPhase() )
			{
			case Phase.Oil:		_Oil();			break;
			case Phase.Dough:	_Dough();		break;
			case Phase.Octopus:	_Octopus();		break;
			case Phase.Pick:		_Pick();		break;
			case Phase.Tray:		_Tray();		break;
			case Phase.Topping:	_Topping();		break;
			case Phase.Burn:		_Burn();		break;
			case Phase.Jump:		_Jump();		break;
			case Phase.Bom:		_Bom();		break;
			case Phase.Lift:		_Lift();		break;
			case Phase.Fall:		_Fall();		break;
			}

			if( GetPhase() > (int)Phase.Idle )
			{
				// Cached after the handler has run, so during the next frame's handler this holds
				// this frame's state.
				f_objectActivity = f_sprites[SPRITE_BALL].GetGameObject().activeInHierarchy;

				if( GetPhase() == (int)Phase.Pick || GetPhase() == (int)Phase.Topping )
				{
					// 焼き上がりの輝き演出
					 if( f_level == Level.Best && f_objectActivity )
					{
						// A shine plays on phase frames where time % 26 == 22 or time % 16 == 10,
						// but only while f_time is within its third second (second == 2). Each
						// shine gets a random offset from -60 to 59 on both axes.
						if( GetPhaseTime() % 26 == 22 || GetPhaseTime() % 16 == 10 )
						{
							int		second = f_time / SystemWork.FPS;
							if( second == 2 )
							{
								PlayBallEffect( BallEffect.Type.Shine,
												Random.Range( 0, 120 ) - 60,
												Random.Range( 0, 120 ) - 60,
												-5.0f,
												f_sprites[SPRITE_BALL].GetParent() );
							}
						}
					}
				}
			}
		}

		/// <summary>タスク消滅時に呼ばれる関数</summary>
		public override void OnDestroy()
		{
			base.OnDestroy();
		}






		//================================================================
		//
		//    動作関数
		//    
		//================================================================

		/// <summary>油のフェーズ</summary>
		void _Oil()
		{
			// On entry the oil layer becomes visible but fully transparent. UpdateOil then raises
			// f_params[0].
			if( GetPhaseTime() == 0 )
			{
				f_sprites[SPRITE_OIL].SetVisible( true );
				f_sprites[SPRITE_OIL].SetAlpha( 0 );
			}

			// UpdateOil adds 2 per fast stroke and stops once the count passes 5, so the count
			// goes 2, 4, 6. At 6 the oil turns solid at alpha 204, and the clock runs while it
			// stays solid.
			if( f_params[0] > 5 )
			{
				f_sprites[SPRITE_OIL].SetAlpha( 255 * 0.8f );
				f_sprites[SPRITE_OIL].SetImageFromSpriteName( "make_01_02" );

				f_time = Mathf.Clamp( f_time + 1, 0, SystemWork.FPS * 35 );
			}
			else if( f_params[0] != 0 )
			{
				// Partial oil fades in linearly. A count of 2 gives alpha 85 and a count of 4
				// gives alpha 170.
				f_sprites[0].SetAlpha( 255 * ((f_params[0] * (1.0f/6.0f))) );
			}
		}

		/// <summary>生地を入れるフェーズ</summary>
		void _Dough()
		{
			// On entry the clock and level restart, and the dough gets a random shape and a random
			// angle. The "c" sprite grows from zero scale over 10 frames. At phase time 10 it is
			// swapped for the settled "a" sprite and pouring ends.
			if( GetPhaseTime() == 0 )
			{
				// 生地の種類設定
				soundPlayer.PlaySeOneShot("se_dough");
				f_time = 0;
				f_level = Level.Dough;
				f_doughType = ( DoughType )Random.Range( 0, (int)DoughType.Num );
				f_angle = Random.Range( 0, 360 );
				f_doughEnded = false;

				string		spriteName = string.Empty;
				switch( f_doughType )
				{
				case DoughType.Image1:	spriteName = "make_02_01c";	break;
				case DoughType.Image2:	spriteName = "make_02_02c";	break;
				case DoughType.Image3:	spriteName = "make_02_03c";	break;
				}
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( spriteName );
				f_sprites[SPRITE_BALL].SetVisible( true );
				f_sprites[SPRITE_BALL].SetScale( 0.0f, 0.0f, 1.0f );
				f_sprites[SPRITE_BALL].MoveScale( 1.0f, 1.0f, 1.0f, 10, MoveMode.Sub );
				f_sprites[SPRITE_BALL].SetRotation( 0, 0, f_angle );
				f_params[1] = 1;
				// エフェクト
				f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
									0, 0, -0.015f,
									f_sprites[SPRITE_BALL].GetParent() );
				
			}
			else if( GetPhaseTime() == 10 )
			{
				// From here on, IsDoughPouring returns false.
				f_doughEnded = true;

				string		spriteName = string.Empty;
				switch( f_doughType )
				{
				case DoughType.Image1:	spriteName = "make_02_01a";	break;
				case DoughType.Image2:	spriteName = "make_02_02a";	break;
				case DoughType.Image3:	spriteName = "make_02_03a";	break;
				}
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( spriteName );
			}
			else if( GetPhaseTime() > 10 )
			{
				// 一定時間を越えたら焦げる
				if( f_time > BALL_WAIT_TIME_0 )
				{
					Burn();
				}

				// 生地の焼き管理
				else
				{
					// 完全に焼けたら
					f_nextMade = ( f_time >= BALL_NEXTLEVEL_TIME_0 );

					if( f_nextMade )
					{
						// デバッグ用
						if( ConstParams.DEBUG_AUTO )
						{
							UpdateRoll( 0 );
						}

						// Effects are skipped on the threshold frame itself. time counts frames
						// since the ball was done, and second groups them into 10-second bands:
						// smoke plays every 2 s, then every 1.5 s, then every 1 s.
						if( f_time != BALL_NEXTLEVEL_TIME_0 && f_objectActivity )
						{
							int		time = f_time - BALL_NEXTLEVEL_TIME_0;
							int		second = time / SystemWork.FPS;

							// 0-10秒
							if( second < 10 )
							{
								if( ( time % ( SystemWork.FPS * 2 ) ) == 0 )
								{
									f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
														0, 0, -1.0f,
														f_sprites[SPRITE_BALL].GetParent() );
								}
								// Random.Range(0, 6) returns 0 to 5, so this modulus is 10 to 15
								// (then 5 to 10 in the later bands). It is never zero. The bubble
								// type is 2 to 5, placed at an offset from -36 to 36.
								if( ( time % ( 20 + ( Random.Range( 0, 6 ) - 10 ) ) ) == 0 )
								{
									int		x = 36 - Random.Range( 0, 73 );
									int		y = 36 - Random.Range( 0, 73 );
									PlayBallEffect( (BallEffect.Type)( 2 + Random.Range( 0, 4 ) ),
													x, y, -1.5f,
													f_sprites[SPRITE_BALL].GetParent() );
								}
							}

							// 11-20秒
							else if( second < 20 )
							{
								if( ( time % ( SystemWork.FPS + HALF_TIME ) ) == 0 )
								{
									f_smokeEffect.Play( SmokeEffect.Type.Smoke2,
														0, 0, -1.0f,
														f_sprites[SPRITE_BALL].GetParent() );
								}
								if( ( time % ( 15 + ( Random.Range( 0, 6 ) - 10 ) ) ) == 0 )
								{
									int		x = 36 - Random.Range( 0, 73 );
									int		y = 36 - Random.Range( 0, 73 );
									PlayBallEffect( (BallEffect.Type)( 2 + Random.Range( 0, 4 ) ),
													x, y, -1.5f,
													f_sprites[SPRITE_BALL].GetParent() );
								}
							}

							// 21-30秒
							else if( second < 30 )
							{
								if( ( time % ( SystemWork.FPS ) ) == 0 )
								{
									f_smokeEffect.Play( SmokeEffect.Type.Smoke3,
														0, 0, -1.0f,
														f_sprites[SPRITE_BALL].GetParent() );
								}
								if( ( time % ( 10 + ( Random.Range( 0, 6 ) - 5 ) ) ) == 0 )
								{
									int		x = 36 - Random.Range( 0, 73 );
									int		y = 36 - Random.Range( 0, 73 );
									PlayBallEffect( (BallEffect.Type)( 2 + Random.Range( 0, 4 ) ),
													x, y, -1.5f,
													f_sprites[SPRITE_BALL].GetParent() );
								}
							}
						}
					}
					else
					{
						// Before the ball is done, rolling progress is discarded on every frame.
						f_totalAngle = 0;
					}
				}
			}
		}

		/// <summary>たこを入れるフェーズ</summary>
		void _Octopus()
		{
			if( GetPhaseTime() == 0 )
			{
				string[]		spriteNames1 =
				{
					"make_03_01a",
					"make_03_01b",
					"make_03_01c",
				};
				string[]		spriteNames2 =
				{
					"make_03_01d",
					"make_03_01e",
					"make_03_01f",
				};
				// Both names are indexed by dough type, or by a random 0 to 2 for the octopus, so
				// each array must keep three entries.
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( spriteNames1[(int)f_doughType] );
				f_sprites[SPRITE_BALL].SetScale( 1.0f, 1.0f, 1.0f );
				f_sprites[SPRITE_BALL].SetRotation( 0, 0, f_angle );
				f_sprites[SPRITE_OCTOPUS].SetImageFromSpriteName( spriteNames2[Random.Range( 0, 3 )] );
				f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
				f_sprites[SPRITE_OCTOPUS].SetRotation( 0, 0, f_angle );
				f_sprites[SPRITE_OCTOPUS].SetScale( 1.0f, 1.0f, 1.0f );
				f_sprites[SPRITE_OCTOPUS].SetVisible( true );

				PlayBallEffect( BallEffect.Type.Splash,
								0, 0, -1.0f,
								f_sprites[SPRITE_BALL].GetParent() );
				soundPlayer.PlaySeOneShot("se_octopus");
				f_params[2] = 1;
			}

			// 生地の焼き管理
			if( f_time > BALL_WAIT_TIME_0 )
			{
				// たこの位置を戻す
				f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
				// 一定時間を越えたら焦げる
				Burn();
			}
			else
			{
				// Strictly greater, so the threshold frame itself does not count here. Burning
				// works as in _Dough, but it also puts the octopus back in place first.
				f_nextMade = ( f_time > BALL_NEXTLEVEL_TIME_0 );

				if( f_nextMade )
				{
					// デバッグ用
					if( ConstParams.DEBUG_AUTO )
					{
						UpdateRoll( 0 );
					}

					if( f_objectActivity )
					{
						// With > in f_nextMade, this branch cannot see f_time equal to the
						// threshold. The else branch handles every done frame.
						if( f_time == BALL_NEXTLEVEL_TIME_0 )
						{
							// デフォルト
							f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
												0, 0, -0.015f,
												f_sprites[SPRITE_BALL].GetParent() );
						}
						else
						{
							int		time = f_time - BALL_NEXTLEVEL_TIME_0;
							int		second = time / SystemWork.FPS;

							// 0-10秒
							if( second < 10 )
							{
								// The octopus bobs 4 units on every 10th frame, then 2 units every
								// 8th frame, then 4 units every 4th frame. It jiggles faster as
								// the ball nears burning.
								if( ( f_time % 10 ) == 0 )
								{
									f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, -4, 0 );
								}
								else
								{
									f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
								}
								if( ( time % ( SystemWork.FPS * 2 )) == 0 )
								{
									f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
														0, 0, -2.0f,
														f_sprites[SPRITE_BALL].GetParent() );
								}
								// The bubble interval is 15 to 20 frames here, then 10 to 15, then
								// 5 to 10. Offsets span -72 to 72, twice the range used in _Dough.
								if( ( time % ( 20 + ( Random.Range( 0, 6 ) - 5 ) ) ) == 0 )
								{
									int		x = 72 - Random.Range( 0, 145 );
									int		y = 72 - Random.Range( 0, 145 );
									PlayBallEffect( (BallEffect.Type)( 2 + Random.Range( 0, 4 ) ),
													x, y, -1.0f,
													f_sprites[SPRITE_BALL].GetParent() );
								}
							}

							// 11-20秒
							else if( second < 20 )
							{
								if( ( f_time % 8 ) == 0 )
								{
									f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, -2, 0 );
								}
								else
								{
									f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
								}
								if( ( time % ( SystemWork.FPS + HALF_TIME ) ) == 0 )
								{
									f_smokeEffect.Play( SmokeEffect.Type.Smoke2,
														0, 0, -2.0f,
														f_sprites[SPRITE_BALL].GetParent() );
								}
								if( ( time % ( 15 + ( Random.Range( 0, 6 ) - 5 ) ) ) == 0 && f_currentSpriteName != "make_03_04" )
								{
									int		x = 72 - Random.Range( 0, 145 );
									int		y = 72 - Random.Range( 0, 145 );
									PlayBallEffect( (BallEffect.Type)( 2 + Random.Range( 0, 4 ) ),
													x, y, -1.0f,
													f_sprites[SPRITE_BALL].GetParent() );
								}
							}

							// 21-30秒
							else if( second < 30 )
							{
								if( ( f_time % 4 ) == 0 )
								{
									f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, -4, 0 );
								}
								else
								{
									f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
								}
								if( ( time % ( SystemWork.FPS ) ) == 0 )
								{
									f_smokeEffect.Play( SmokeEffect.Type.Smoke3,
														0, 0, -2.0f,
														f_sprites[SPRITE_BALL].GetParent() );
								}
								if( ( time % ( 10 + ( Random.Range( 0, 6 ) - 5 ) ) ) == 0 && f_currentSpriteName != "make_03_04" )
								{
									int		x = 72 - Random.Range( 0, 145 );
									int		y = 72 - Random.Range( 0, 145 );
									PlayBallEffect( (BallEffect.Type)( 2 + Random.Range( 0, 4 ) ),
													x, y, -1.0f,
													f_sprites[SPRITE_BALL].GetParent() );
								}
							}
						}
					}
				}
				else
				{
					// As in _Dough, rolling before the ball is done is discarded.
					f_totalAngle = 0;
				}
			}
		}






		//================================================================
		//
		//    Phase動作関数
		//    
		//================================================================

		/// <summary>ピック（たこやきをひっくり返す）してるとき</summary>
		void _Pick()
		{
			// MakePick also sets phase time to 0, so this entry branch runs again whenever
			// MakePick is called while the ball is already in Pick.
			if( GetPhaseTime() == 0 )
			{
				if( f_level == Level.Best )
				{
					// The best-cooked effect starts only when the clock reads exactly 1 on entry.
					if( f_time == 1 )
					{
						f_cookBestEffect.Play( 0.0f, 0.0f, -0.1f, f_sprites[SPRITE_BALL].GetParent() );
					}
				}
				else
				{
					// At lower levels, leftover bubble effects are stopped.
					for( int i = 0; i < f_ballEffects.Length; i++ )
					{
						f_ballEffects[i].Idle();
					}
				}



			}
			else
			{
				// ひっくり返した直後の画像
				if( GetPhaseTime() == 1 && f_level == Level.StillMore )
				{
					string[]		spriteNames =
					{
						"make_04_01",
						"make_04_05",
						"make_04_06",
					};
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( spriteNames[(int)f_doughType] );
				}

				// Levels below StillMore skip the done and burn timing because they have no
				// PickTimes row.
				if( (int)f_level >= (int)Level.StillMore )
				{
					// 一定時間を越えたら焦げる
					if( f_time > PickTimes[(int)f_level -1, 0] )
					{
						Burn();
					}
					else
					{
						// With Best's done time of 0, a Best ball counts as done as soon as f_time
						// is above 0.
						f_nextMade = ( f_time > PickTimes[(int)f_level -1, 1] );
						if( f_nextMade && f_objectActivity )
						{
							// One smoke puff plays exactly one second after the ball is done.
							if( f_time == PickTimes[(int)f_level -1, 1] + SystemWork.FPS )
							{
								// 焼き上がったときのエフェクト
								f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
													0, 0, -0.015f,
													f_sprites[SPRITE_BALL].GetParent() );
							}
							else if( f_time > PickTimes[(int)f_level -1, 1] )
							{
								// 焼き上がった後 焦げに近づいていく
								int		time = PickTimes[(int)f_level -1, 0] - PickTimes[(int)f_level -1, 1] + SystemWork.FPS;
								int		step = time / 5;

								// 焦げる時間が近づくほど大きく揺れる
								for( int i = 4; i >= 0; i-- )
								{
									// Searching from band 4 down, the loop picks the highest band
									// already reached, then breaks. No band applies until f_time
									// passes done time + FPS.
									if( f_time > PickTimes[(int)f_level -1, 1] + SystemWork.FPS + ( step * i ) )
									{
										// The smoke interval shrinks from 2 s in band 0 to 1.2 s
										// in band 4.
										if( ( f_time % ( SystemWork.FPS * 2 - (int)( SystemWork.FPS * 0.2f * i ) ) ) == 0 )
										{
											f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
																0, 0, -2.0f,
																f_sprites[SPRITE_BALL].GetParent() );
										}

										// The shake is a vertical offset of x - y: from -2 to 2 in
										// bands 0 and 1, from -4 to 4 in bands 2 and 3, and from
										// -6 to 6 in band 4. Bands 0 and 2 move only on even
										// frames.
										int		x = 0;
										int		y = 0;
										bool		flag = false;
										if( i == 0 )
										{
											x = Random.Range( 0, 5 );
											y = 2;
											if( ( f_time % 2 ) == 0 )
											{
												flag = true;
											}
										}
										else if( i == 1 )
										{
											x = Random.Range( 0, 5 );
											y = 2;
											flag = true;
										}
										else if( i == 2 )
										{
											x = Random.Range( 0, 9 );
											y = 4;
											if( ( f_time % 2 ) == 0 )
											{
												flag = true;
											}
										}
										else if( i == 3 )
										{
											x = Random.Range( 0, 9 );
											y = 4;
											flag = true;
										}
										else if( i == 4 )
										{
											x = Random.Range( 0, 13 );
											y = 6;
											flag = true;
										}
										if( flag )
										{
											f_sprites[SPRITE_BALL].SetPosition( 0, x - y, -0.02f - f_parentOffset );
										}
										break;
									}
								}
							}
						}
						else
						{
							// 焼き上がる前の湯気
							if( f_objectActivity && f_time % ( 2 * SystemWork.FPS ) == 0 )
							{
								// Steam puffs every 2 s while the ball is still cooking at this
								// level, and rolling progress is discarded.
								f_smokeEffect.Play( SmokeEffect.Type.Smoke4,
													0, 0, -1.0f,
													f_sprites[SPRITE_BALL].GetParent() );
							}
							f_totalAngle = 0;
						}
					}
				}
			}

			// The picture for a Best ball follows the clock in seconds, matching the table in
			// MakePick. It changes at 1, 2 and 11 seconds.
			if( f_level == Level.Best )
			{
				int		second = f_time / SystemWork.FPS;
				if( second < 1 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_09" );
				}
				else if( second < 2 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_10" );
				}
				else if( second < 3 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_03" );
				}
				else if( second < 11 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_03" );
				}
				else
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_12" );
				}

				// デバッグ用
				if( ConstParams.DEBUG_AUTO && second >= 2 )
				{
					// With DEBUG_AUTO, a Best ball that has been done for 2 seconds sends itself
					// to the first empty tray.
					int		trayNo = Work.game.GetEmptyTrayNo();
					if( trayNo >= 0 )
					{
						MoveTray( trayNo,
								  true,
								  Work.game.GetTrayObject( trayNo ) );
					}
				}
			}
			else if( ConstParams.DEBUG_AUTO )
			{
				// デバッグ用
				UpdateRoll( 0 );
			}
		}

		/// <summary>お皿に入れようとしてる途中</summary>
		void _Tray()
		{
			// The sprite shown while moving follows the same second boundaries as the Best
			// pictures: under 1, under 2, under 6 (two branches share a picture), under 11, and
			// later.
			if( GetPhaseTime() == 0 )
			{
				if (f_cookBestEffect.IsPlaying())
					f_cookBestEffect.Stop();

				int		second = f_time / SystemWork.FPS;
				if( second < 1 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "dough_01" );
				}
				else if( second < 2 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "dough_02" );
				}
				else if( second < 3 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "dough" );
				}
				else if( second < 6 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "dough" );
				}
				else if( second < 11 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "dough_03" );
				}
				else
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "dough_04" );
				}

				// 移動準備
				if( f_trayJumped )
				{
					// Jumped path: every layer is pulled 60 units toward the camera and rises 50
					// over 5 frames. At phase time 5 it slides to f_tempParentObject, so this path
					// needs a tray object.
					for( int i = 0; i < f_sprites.Length; i++ )
					{
						Vector3		v = f_sprites[i].GetGameObject().transform.localPosition;
						f_sprites[i].SetPosition( v.x, v.y, v.z - 60 );
						f_sprites[i].MovePosition( v.x, v.y + 50.0f, v.z - 60, 5, MoveMode.Sub );
					}
				}
				else
				{
					// Direct path: a 10-frame slide to the tray object's position, or to 0,0 under
					// the current parent when the object is null. After a drop from Lift, that
					// parent is already the tray.
					for( int i = 0; i < f_sprites.Length; i++ )
					{
						Vector3		v = f_sprites[i].GetGameObject().transform.localPosition;
						f_sprites[i].SetPosition( v.x, v.y, v.z - 60 );
						if( f_tempParentObject == null )
						{
							f_sprites[i].MovePosition( 0, 0, v.z - 60, 10, MoveMode.Sub );
						}
						else
						{
							f_sprites[i].MovePosition( f_tempParentObject.transform.position.x,
													   f_tempParentObject.transform.position.y, v.z - 60, 10, MoveMode.Sub );
						}
					}
				}
				f_sprites[SPRITE_OIL].SetVisible( false );
				soundPlayer.PlaySeOneShot("se_move");
			}
			else if( GetPhaseTime() == 5 )
			{
				// The ball no longer occupies a griddle hole.
				f_holeNo = ConstParams.UNSET;

				// お皿をジャンプさせる場合
				if( f_trayJumped )
				{
					for( int i = 0; i < f_sprites.Length; i++ )
					{
						Vector3		v = f_sprites[i].GetGameObject().transform.localPosition;
						// MoveMode.Add is used for the second leg, which starts after the 5-frame
						// hop.
						f_sprites[i].MovePosition( f_tempParentObject.transform.position.x,
												   f_tempParentObject.transform.position.y,
												   v.z,
												   10, MoveMode.Add );
					}
				}
			}
			else if( GetPhaseTime() > 5 )
			{
				// The move counts as finished when the ball sprite stops moving. Reparenting
				// resets the offset to 0 and restacks the layers before the depth is set.
				if( f_sprites[SPRITE_BALL].IsPositionMoving() == false )
				{
					if( f_tempParentObject != null )
					{
						SetParent( f_tempParentObject );
					}
					else
					{
						SetParent( f_sprites[SPRITE_BALL].GetParent().gameObject );
					}
					// The tray number shifts depth, so tray 3 gives z = -0.02 - 0.003 = -0.023.
					f_sprites[SPRITE_BALL].SetPosition( 0, 0, -0.02f - f_trayNo * 0.001f - f_parentOffset );

					SetPhase( (int)Phase.Topping );
				}
			}
		}

		/// <summary>　トッピングされてるときのモーション</summary>
		void _Topping()
		{
			if( GetPhaseTime() == 0 )
			{
				// The first interval is random, from 2 to 5 seconds.
				f_smokeTime = SystemWork.FPS * ( Random.Range( 0, 4 ) + 2 );

				for( int i = 0; i < f_touchTimes.Length; i++ )
				{
					f_touchTimes[i] = 0;
				}
			}

			if( f_objectActivity )
			{
				// Guards the modulo below against a zero interval.
				if( f_smokeTime == 0 )
				{
					f_smokeTime = SystemWork.FPS;
				}
				// The test uses total phase time, not time since the last puff, so it also fires
				// at phase time 0. Example: with an interval of 3F, a puff plays at 3F. If the new
				// interval is 2F, the next puff plays at 4F, only one second later.
				if( ( GetPhaseTime() % f_smokeTime ) == 0 )
				{
					f_smokeEffect.Play( SmokeEffect.Type.Smoke5,
										0, 0, -10.0f,
										f_sprites[SPRITE_BALL].GetParent() );
					f_smokeTime = SystemWork.FPS * ( Random.Range( 0, 4 ) + 2 );
				}
			}
		}

		/// <summary>たこやきが焦げたとき</summary>
		void _Burn()
		{
			if( GetPhaseTime() == 0 )
			{
				// 焦げた色にする
				Color		col = Utility.ToColor( 165, 150, 150 );
				// The octopus is tinted only while it is shown, because its layer may already be
				// hidden after the flip.
				f_sprites[SPRITE_BALL].SetColor( col );
				if( f_sprites[SPRITE_OCTOPUS].IsVisible() )
				{
					f_sprites[SPRITE_OCTOPUS].SetColor( col );
				}

				if( f_objectActivity )
				{
					// 煙
					Work.effectManager.PlayEffect( Effect.Type.SmokeBurnGriddle,
													0, 0, -2.0f,
													f_sprites[SPRITE_BALL].GetParent().gameObject,
													-1 );
				}
				// The global burn count rises once per burn, on entry. The clock restarts here.
				Work.burnBallCount++;
				f_time = 0;
				soundPlayer.PlaySeOneShot("se_scorch");
			}

			if( GetPhaseTime()	> BALL_WAIT_TIME_4 )
			{
				// After the 5-second wait, alpha drops by 25 per frame: 230, 205, … 5 on the 10th
				// frame. On the 11th frame it goes negative and the ball goes Idle.
				int		a = 255 - ( ( GetPhaseTime() - BALL_WAIT_TIME_4 ) * 25 );
				if( a <= 0 )
				{
					a = 0;

					// 消す
					Idle();
				}
				else
				{
					f_sprites[SPRITE_BALL].SetAlpha( a );
					if( f_sprites[SPRITE_OCTOPUS].IsVisible() )
					{
						f_sprites[SPRITE_OCTOPUS].SetAlpha( a );
					}
				}
			}
		}

		//-----
		/// <summary>たこやきをジャンプ（安定したとき）させる</summary>
		void _Jump()
		{
			if( GetPhaseTime() == 0 )
			{
				if (f_cookBestEffect.IsPlaying())
					f_cookBestEffect.Stop();

				soundPlayer.PlaySeOneShot("se_move");
			}

			// The per-frame rise is 16 - (int)(1.98 × t): 16, 15, 13 and so on down to 1 at t = 8,
			// then negative. Starting from y 0, the ball climbs 80 units before falling back.
			float		y = ( 16 - (int)( 1.98f * GetPhaseTime() ) );
			y = f_sprites[SPRITE_BALL].GetPosition().y+ y;
			f_sprites[SPRITE_BALL].SetPosition( 0, y, -0.02f - f_parentOffset );
			// Landing snaps the ball to 0, squashes it slightly and re-enters Pick. Smoke plays
			// only if the ball was already done.
			if( y <= 0 )
			{
				f_sprites[SPRITE_BALL].SetPosition( 0, 0, -0.02f - f_parentOffset );
				f_sprites[SPRITE_BALL].MoveScale( 0.98f, 0.98f, 1.0f, 5, MoveMode.Sub );

				// 次へ
				MakePick();
				// エフェクト
				if( f_nextMade && f_objectActivity )
				{
					f_smokeEffect.Play( SmokeEffect.Type.Smoke1,
										0, 0, -0.015f,
										f_sprites[SPRITE_BALL].GetParent() );
				}
			}
		}

		//-----
		/// <summary>ボムになる場合</summary>
		void _Bom()
		{
			if( GetPhaseTime() == 0 )
			{
				// ボムエフェクト
				Work.effectManager.PlayEffect( Effect.Type.BallBom,
												0, 0, -10.0f,
												f_sprites[SPRITE_BALL].GetParent().gameObject,
												-1 );
			}
			else if( GetPhaseTime() == 6 )
			{
				// ボムエフェクトが終わったら消す
				Idle();
			}
		}

		//-----
		/// <summary>たこやきを持ちあげる</summary>
		void _Lift()
		{
			if( GetPhaseTime() == 0 )
			{
				// The tray slot is cleared while the ball is held.
				f_trayNo = ConstParams.UNSET;
				soundPlayer.PlaySeOneShot("se_oil");
			}

			// While the finger is down, the layers track the touch, held 80 units above it. They
			// bob by ±10 on a sine whose phase advances 10 degrees per frame, a 36-frame cycle.
			if( touchPointer.GetTouchStatus( f_touchNo ) != TouchStatus.None )
			{
				Vector3		v1 = f_sprites[SPRITE_BALL].GetParent().gameObject.transform.position;
				Vector3		v2 = touchPointer.GetTouchPosition( f_touchNo );
				float		x = v2.x - v1.x;
				float		y = v2.y + 80 +  Mathf.Sin( GetPhaseTime() * 10 % 360 * Mathf.PI / 180.0f ) * 10 - v1.y;

				for( int i = 0; i < f_sprites.Length; i++ )
				{
					// Lifted layers sit about 5 units in front, with the same stacking order as
					// CreateSprite.
					float		z = ( i + 1 ) * -0.01f - 5;
					if( i != 0 )
					{
						z -= f_parentOffset;
					}
					f_sprites[i].SetPosition( x, y, z );
				}
			}
			else
			{
				// 指を離したときの速度チェック
				Vector2		v = touchPointer.GetLastTouchPoint( f_touchNo ) - touchPointer.GetTouchPoint( f_touchNo );
				// The release speed is the length of the last frame's drag vector, which decides
				// between placing the ball on a tray and throwing it.
				float		speed = Mathf.Sqrt( v.x * v.x + v.y * v.y );
				int			trayNo = ConstParams.UNSET;


					// お皿に入れる
					if( speed < 20 )
					{
						Vector3		ball = f_sprites[SPRITE_BALL].GetGlobalPosition();
						Rect			rect1 = new Rect( ball.x, ball.y, 200, 200 );
						Rect			rect2 = new Rect( 0, 0, 200, 200 );
						// Only empty trays are tested, using 200×200 rects at the ball and tray
						// positions. The first overlap wins.
						for( int i = 0; i < Game.TRAY_PUT_MAX; i++ )
						{
							if( Work.game.GetTrayBallIndex( i ) == ConstParams.UNSET )
							{
								Vector3		trayV = Work.game.GetTrayObject( i ).transform.position;
								rect2.x = trayV.x;
								rect2.y = trayV.y;
								if( Utility.HitTest( rect1, rect2 ) )
								{
									trayNo = i;
									break;
								}
							}
						}
					}
					// お皿に入れる
					if( trayNo != ConstParams.UNSET )
					{
						// The ball is reparented without a position reset, so f_parentOffset
						// becomes trayNo × 0.01 and the null tray object makes _Tray slide to the
						// tray's origin.
						f_trayNo = trayNo;
						SetParent( Work.game.GetTrayObject( trayNo ), trayNo, false );
						MoveTray( trayNo, false );
					}
					else
					{
						// A fast release or a miss throws the ball. The angle is Atan2(dx, dy), so
						// it is measured from the y axis, and the absolute drag components serve
						// as speeds.
						Fall( Mathf.Atan2( touchPointer.GetTouchPoint( f_touchNo ).x - touchPointer.GetLastTouchPoint( f_touchNo ).x,
										   touchPointer.GetTouchPoint( f_touchNo ).y - touchPointer.GetLastTouchPoint( f_touchNo ).y ),
							  Mathf.Abs( v.x ), Mathf.Abs( v.y ) );
					}
			}
		}

		//-----
		/// <summary>たこやきが落ちてるとき</summary>
		void _Fall()
		{
			if( GetPhaseTime() == 0 )
			{
				soundPlayer.PlaySeOneShot("se_move");
			}

			Vector3		v = f_sprites[SPRITE_BALL].GetPosition();

			// 移動
			v.x -= f_fallVector.x;
			// The same falling curve as _Jump, plus the throw velocity.
			v.y += ( 16 - (int)( 1.98f * GetPhaseTime() ) ) + f_fallVector.y;

			for( int i = 0; i < f_sprites.Length; i++ )
			{
				// During the fall the layers are 10 units forward and spaced 0.02 apart.
				float		z = ( i + i ) * -0.01f - 10;
				if( i != 0 )
				{
					z -= f_parentOffset;
				}
				f_sprites[i].SetPosition( v.x, v.y, z );
			}

			// 画面外に消えたら破壊
			float		width = Work.menuCamera.rect.width * 0.5f;
			float		height = Work.menuCamera.rect.height * 0.5f;
			// The ball is removed once its global position leaves a box of half the menu camera
			// rect's width and height plus 150 on each side.
			v = f_sprites[SPRITE_BALL].GetGlobalPosition();
			if( v.x <= -width-150	||
				v.y <= -height-150	||
				v.x >= width+150	||
				v.y >= height+150 )
			{
				Kill();
			}
		}





		//================================================================
		//
		//    [ プライベート関数 ]
		//    
		//================================================================

		/// <summary>スプライト作成</summary>
		void CreateSprite()
		{
			// Each layer gets its atlas. The oil and ball layers share the dough atlas.
			for( int i = 0; i < f_sprites.Length; i++ )
			{
				f_sprites[i] = AddSprite( "Sprite", "sprite" );
			}
			f_sprites[SPRITE_OIL].SetImage( "item_dough" );
			f_sprites[SPRITE_BALL].SetImage( "item_dough" );
			f_sprites[SPRITE_OCTOPUS].SetImage( "item_t_tako" );
			f_sprites[SPRITE_SAUCE].SetImage( "item_t_sauce" );
			f_sprites[SPRITE_MAYONNAISE].SetImage( "item_t_mayonnaise" );
			f_sprites[SPRITE_SEAWEED_01].SetImage( "item_t_seaweed" );
			f_sprites[SPRITE_SEAWEED_02].SetImage( "item_t_seaweed" );

			// 通常モードの通常客でハードのときは鰻
			if (Work.gameMode == ConstParams.GameMode.Shop && Work.guestType == Guest.Type.Bakabon	// the eel guest, as in HaveItem and OrderBall
				&& Work.gameLevel == ConstParams.GameLevel.Hard)
			{
				// In the eel case, only the first topping layer changes. DrawDriebonito checks the
				// same three conditions before picking a random bonito picture.
				f_sprites[SPRITE_DRIEBONITO_01].SetImage("item_t_eel");
			}
			else
			{
				f_sprites[SPRITE_DRIEBONITO_01].SetImage("item_t_driedbonito_topping");
				f_sprites[SPRITE_DRIEBONITO_02].SetImage("item_t_driedbonito_anim");
			}

			f_sprites[SPRITE_OIL].SetImageFromSpriteName( "make_01_01" );
			for( int i = 0; i < f_sprites.Length; i++ )
			{
				// Higher layers sit nearer the camera, at -0.01 steps. Oil stays at -0.01, and the
				// others subtract f_parentOffset, which is 0 at awake.
				float		z = ( i + 1 ) * -0.01f;
				if( i != 0 )
				{
					z -= f_parentOffset;
				}
				f_sprites[i].SetPosition( 0, 0, z );
				f_sprites[i].SetVisible( false );

				// レイヤー変更
				Transform[]		transforms = f_sprites[i].GetGameObject().transform.GetComponentsInChildren<Transform>();
				for( int j = 0; j < transforms.Length; j++ )
				{
					// Every child transform goes to the menu camera's layer so the sprites draw
					// there.
					transforms[j].gameObject.layer = ConstParams.CAMERA_LAYER_MENU;
				}
			}
		}

		/// <summary>リセット</summary>
		void Reset()
		{
			// Reset leaves f_trayJumped and f_tempParentObject as they are. MoveTray sets both
			// before each Tray phase.
			f_time = 0;
			f_level = Level.Unset;
			f_doughType = DoughType.Image1;
			f_touchNo = ConstParams.UNSET;
			f_holeNo = ConstParams.UNSET;
			f_trayNo = ConstParams.UNSET;
			f_nextMade = false;
			f_angle = 0;
			f_totalAngle = 0;
			f_currentSpriteName = string.Empty;
			f_effectID = ConstParams.UNSET;
			f_doughEnded = false;
			f_parentOffset = 0.0f;

			// Moves, tint and parent are undone, so a pooled ball starts clean under this object.
			for( int i = 0; i < f_sprites.Length; i++ )
			{
				f_sprites[i].SetVisible( false );
				f_sprites[i].CancelMovePosition();
				f_sprites[i].CancelMoveScale();
				f_sprites[i].SetParent( this.gameObject );
				f_sprites[i].SetPosition( 0, 0, ( i + 1 ) * -0.01f );
				f_sprites[i].SetPositionOffset( 0, 0, 0 );
				f_sprites[i].SetColor( Color.white );
				f_sprites[i].SetAlpha( 255 );
			}

			for( int i = 0; i < f_params.Length; i++ )
			{
				f_params[i] = 0;
			}

			for( int i = 0; i < f_touchTimes.Length; i++ )
			{
				f_touchTimes[i] = 0;
			}

			// The effects come back under this object after they may have followed a tray parent.
			f_smokeEffect.SetParent( this.gameObject );
			f_smokeEffect.Idle();

			for( int i = 0; i < f_ballEffects.Length; i++ )
			{
				f_ballEffects[i].SetParent( this.gameObject );
				f_ballEffects[i].Idle();
			}

			f_cookBestEffect.SetParent(this.gameObject);
			f_cookBestEffect.Idle();
		}

		private void PlayBallEffect( BallEffect.Type type, float x, float y, float z, UnityEngine.GameObject parent )
		{
			// The first free slot wins. When all are busy, the request is dropped.
			for( int i = 0; i < f_ballEffects.Length; i++ )
			{
				if( f_ballEffects[i].IsPlaying() == false )
				{
					f_ballEffects[i].Play( type, x, y, z, parent );
					break;
				}
			}
		}





		//================================================================
		//
		//    モーション関数
		//    
		//================================================================

		/// <summary>表示する</summary>
		public void Show()
		{
			// Only the sprite GameObjects are toggled. The effects and the task keep running.
			for( int i = 0; i < f_sprites.Length; i++ )
			{
				f_sprites[i].GetGameObject().SetActive( true );
			}
		}

		/// <summary>隠す</summary>
		public void Hide()
		{
			for( int i = 0; i < f_sprites.Length; i++ )
			{
				f_sprites[i].GetGameObject().SetActive( false );
			}
		}

		/// <summary>ボールを取得可能な状態にする</summary>
		public void Idle()
		{
			// Resets state, goes to phase 0 and deactivates the object. MakeOil is what activates
			// it again.
			Reset();
			SetPhase( (int)Phase.Idle );
			this.gameObject.SetActive( false );
		}

		/// <summary>待機状態なら、true</summary>
		public bool IsIdle()
		{
			return( GetPhase() == (int)Phase.Idle );
		}
	
		public void Wait()
		{
			// Parks the ball in a phase that OnUpdate does not handle.
			SetPhase( (int)Phase.Wait );
		}

		/// <summary>油が引かれた状態にする</summary>
		public void MakeOil()
		{
			// The object must be active again before the oil phase can run.
			this.gameObject.SetActive( true );
			SetPhase( (int)Phase.Oil );
		}

		/// <summary>油が引かれた状態なら、true</summary>
		public bool IsMakeOil()
		{
			return( GetPhase() == (int)Phase.Oil );
		}

		/// <summary>生地が入って焼いてる状態にする</summary>
		public void MakeDough()
		{
			SetPhase( (int)Phase.Dough );
		}

		/// <summary>生地が入ってる状態なら、true</summary>
		public bool IsMakeDough()
		{
			return( GetPhase() == (int)Phase.Dough );
		}

		/// <summary>たこが入ってる状態にする</summary>
		public void MakeOctopus()
		{
			SetPhase( (int)Phase.Octopus );
		}

		/// <summary>たこが入ってる状態なら、true</summary>
		public bool IsMakeOctopus()
		{
			return( GetPhase() == (int)Phase.Octopus );
		}

		/// <summary>ピックされる状態にする</summary>
		public void MakePick()
		{
			// Rotation is cleared and the pick step is recorded once in f_params[3].
			f_angle = 0;
			if( f_params[3] == 0 )
			{
				f_params[3] = 1;
			}

			// StillMore and ThisSide images are set twice, and the switch below decides. For
			// ThisSide with dough type Image2, the result is "make_04_07", the same as the table's
			// column 2.
			if( f_level == Level.StillMore )
			{
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_03_04" );
				f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
				f_sprites[SPRITE_OCTOPUS].SetVisible( false );
			}
			else if( f_level == Level.Best )
			{
				int		second = f_time / SystemWork.FPS;
				if( second < 1 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_09" );
				}
				else if( second < 2 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_10" );
				}
				else if( second < 3 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_03" );
				}
				else if( second < 11 )
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_03" );
				}
				else
				{
					f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_04_12" );
				}
			}
			else
			{
				// Rows are dough types and columns are levels. A Dough-level ball gets
				// "make_03_04".
				string[,]		spriteNames =
				{
					{ "make_03_04",	"make_04_01",	"make_04_02",	"make_04_09" },
					{ "make_03_04",	"make_04_05",	"make_04_07",	"make_04_09" },
					{ "make_03_04",	"make_04_06",	"make_04_08",	"make_04_09" },
				};
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( spriteNames[(int)f_doughType, (int)f_level] );
			}
			f_sprites[SPRITE_BALL].SetRotation( 0, 0, 0 );
			switch( f_level )
			{
			case Level.StillMore:
				f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
				f_sprites[SPRITE_OCTOPUS].SetVisible( false );
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_03_04" );
				break;
			case Level.ThisSide:
				string[]		cookNames =
				{
					"make_04_02",
					"make_04_07",
					"make_04_08",
				};
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( cookNames[(int)f_doughType] );
				break;
			default:
				break;
			}
			f_sprites[SPRITE_BALL].SetScale( 1.0f, 1.0f, 1.0f );
			// Phase time is forced to 0 so that _Pick's entry logic runs even when the phase is
			// unchanged.
			SetPhase( (int)Phase.Pick );
			SetPhaseTime( 0 );
		}

		/// <summary>ピックができる状態なら、true</summary>
		public bool IsMakePick()
		{
			return( GetPhase() == (int)Phase.Pick );
		}

		/// <summary>たこやきをお皿に移動させる</summary>
		public void MoveTray( int trayNo, bool jumped = true, UnityEngine.GameObject trayObject = null )
		{
			// The game is told which hole index is heading to which tray before the move begins.
			Work.game.SetTempTrayInfo( trayNo, f_index );
			f_trayNo = trayNo;
			f_trayJumped = jumped;
			f_tempParentObject = trayObject;
			SetPhase( (int)Phase.Tray );
		}

		/// <summary>たこやきをお皿に移動させる状態なら、true</summary>
		public bool IsMoveTray()
		{
			return( GetPhase() == (int)Phase.Tray );
		}

		/// <summary>たこやきに対するトッピング</summary>
		public void Topping()
		{
			SetPhase( (int)Phase.Topping );
		}

		/// <summary>たこやきがトッピングできる状態なら、true</summary>
		public bool IsTopping()
		{
			return( GetPhase() == (int)Phase.Topping );
		}

		/// <summary>たこやきを焦がす</summary>
		public void Burn()
		{
			SetPhase( (int)Phase.Burn );
		}

		/// <summary>たこやきが焦げてるなら、true</summary>
		public bool IsBurning()
		{
			return( GetPhase() == (int)Phase.Burn );
		}

		//-----
		/// <summary>たこやきをジャンプさせる</summary>
		public void Jump()
		{
			SetPhase( (int)Phase.Jump );
		}

		/// <summary>たこやきがジャンプしてるなら、true</summary>
		public bool IsJumping()
		{
			return( GetPhase() == (int)Phase.Jump );
		}

		//-----
		/// <summary>焼いてる状態のたこやきをボムにする</summary>
		public void Bom()
		{
			SetPhase( (int)Phase.Bom );
		}

		/// <summary>たこやきがボムになってるなら、true</summary>
		public bool IsBom()
		{
			return( GetPhase() == (int)Phase.Bom );
		}

		//-----
		/// <summary>たこやきを掴む</summary>
		public void Lift( int touchNo )
		{
			f_touchNo = touchNo;
			SetPhase( (int)Phase.Lift );
		}

		/// <summary>たこやきを掴んでるなら、true</summary>
		public bool IsLift()
		{
			return( GetPhase() == (int)Phase.Lift );
		}

		//-----
		/// <summary>たこやきを落とす</summary>
		public void Fall( float angle, float speedX, float speedY )
		{
			// The horizontal component is negated for angles of 0 or more. _Fall subtracts x, so
			// this sign decides which side the ball flies to.
			f_fallVector.x = Mathf.Cos( angle ) * speedX * (angle >= 0 ? -1 : 1);
			f_fallVector.y = Mathf.Sin( angle ) * speedY;

			SetPhase( (int)Phase.Fall );
		}

		/// <summary>たこやきが落ちてるなら、true</summary>
		public bool IsFalling()
		{
			return( GetPhase() == (int)Phase.Fall );
		}

		/// <summary>終了(消す)</summary>
		public void Kill()
		{
			// Removing a ball is the same as returning it to Idle.
			Idle();
		}






		//================================================================
		//
		//    取得・設定系関数
		//    
		//================================================================

		/// <summary>設置する穴を設定する</summary>
		public void SetHoleNo( int holeNo )
		{
			f_holeNo = holeNo;
		}

		/// <summary>設置している穴を取得する</summary>
		public int GetHoleNo()
		{
			return( f_holeNo );
		}

		/// <summary>設置する皿を取得する</summary>
		public int GetTrayNo()
		{
			return( f_trayNo );
		}

		/// <summary>作成時間を設定する</summary>
		public void SetMakeTime( int time )
		{
			f_time = time;
		}

		/// <summary>作成時間を取得する</summary>
		public int GetMakeTime()
		{
			return( f_time );
		}

		/// <summary>ソース</summary>
		public void DrawSauce()
		{
			// Each topping applies once. A second call does nothing because its f_params slot is
			// already 1.
			if( f_params[4] == 0 )
			{
				f_params[4] = 1;
				soundPlayer.PlaySe( "se_sauce" );
				int		r = Random.Range( 0, 3 );
				// r is 0 to 2, so the name is "sauce_01" to "sauce_03".
				string		path = "sauce_" + string.Format( "{0:D2}", r + 1 );
				f_sprites[SPRITE_SAUCE].SetImageFromSpriteName( path );
				f_sprites[SPRITE_SAUCE].SetVisible( true );
			}
		}

		/// <summary>マヨネーズ</summary>
		public void DrawMayonnaise()
		{
			if( f_params[5] == 0 )
			{
				f_params[5] = 1;
				soundPlayer.PlaySe("se_mayonnaise");
				f_sprites[SPRITE_MAYONNAISE].SetVisible( true );
			}
		}

		/// <summary>鰹節</summary>
		public void DrawDriebonito()
		{
			if( f_params[6] == 0 )
			{
				f_params[6] = 1;
				f_sprites[SPRITE_DRIEBONITO_01].SetVisible( true );
				f_sprites[SPRITE_DRIEBONITO_02].SetVisible( true );

				if( Work.gameMode != ConstParams.GameMode.Shop	||
					Work.guestType != Guest.Type.Bakabon		||
					Work.gameLevel != ConstParams.GameLevel.Hard )
				{
					int		r = Random.Range( 0, 3 );
					string	path = "driedbonito_" + string.Format( "{0:D2}", r + 1 );
					f_sprites[SPRITE_DRIEBONITO_01].SetImageFromSpriteName(path);
				}

				soundPlayer.PlaySe("se_sprinkle");
			}
		}

		/// <summary>海苔</summary>
		public void DrawSeaweed()
		{
			if( f_params[7] == 0 )
			{
				f_params[7] = 1;
				f_sprites[SPRITE_SEAWEED_01].SetVisible( true );
				f_sprites[SPRITE_SEAWEED_02].SetVisible( true );
				f_sprites[SPRITE_SEAWEED_01].SetImageFromSpriteName( "seaweed" );
				f_sprites[SPRITE_SEAWEED_02].SetImageFromSpriteName( "effect_seaweed_02" );
			}
		}

		//-----
		/// <summary>項目の数を取得</summary>
		public int GetParamCount( ConstParams.ItemType itemType )
		{
			// The item type's int value indexes f_params directly. Values outside 0 to 7 throw
			// IndexOutOfRangeException.
			return( f_params[(int)itemType] );
		}

		/// <summary>油引き図の更新</summary>
		public void UpdateOil( int touchNo )
		{
			// Strokes are counted only until the oil is complete, at a count above 5.
			if( f_params[0] <= 5 )
			{
				// 指の移動速度チェック
				Vector2		v = touchPointer.GetLastTouchPoint( touchNo ) - touchPointer.GetTouchPoint( touchNo );
				float		speed = Mathf.Sqrt( v.x * v.x + v.y * v.y );

				if( speed >= 6 )
				{
					if ( speed >= 40) soundPlayer.PlaySeOneShot("se_oil");

					// Only strokes of 6 units or more per frame count, and 40 or more also plays a
					// sound.
					f_params[0] += 2;

					// The count takes the values 2, 4 and 6, so the smoke plays only at 4, and
					// only if none is already playing.
					if( f_params[0] % 4 == 0 && false == f_smokeEffect.IsPlaying() )
					{
						// 白いやつ
						f_smokeEffect.Play( SmokeEffect.Type.Smoke4,
											0, 0, -10.0f,
											f_sprites[SPRITE_BALL].GetParent() );
					}
				}
			}
		}

		//-----
		/// <summary>たこやき回転の更新</summary>
		public void UpdateRoll( int touchNo )
		{
			Vector3		v = f_sprites[SPRITE_BALL].GetGlobalPosition();
			// The slider angle is truncated, then tripled. For example, 25.7 becomes 75.
			int			p = (int)Work.GetSliderAngle( v.x, v.y, touchNo ) * 3;

			// A large roll (90 degrees or more either way in one frame) plays a sound.
			if( p >= 90 || p <= -90 )
			{
				soundPlayer.PlaySe("se_oil");
			}


			// デバッグ用
			if( ConstParams.DEBUG_AUTO )
			{
				p = 50;
			}

			f_angle += p;
			// Wraps by 1440, so 750 becomes -690.
			if( f_angle > 720 )
			{
				f_angle -= 1440;
			}
			// Progress adds the absolute value, so rolling back and forth still counts.
			if( p > 0 )
			{
				f_totalAngle += p;
			}
			else
			{
				f_totalAngle -= p;
			}

			f_sprites[SPRITE_BALL].SetRotation( 0, 0, f_angle );
			f_sprites[SPRITE_OCTOPUS].SetRotation( 0, 0, f_angle );
			// At Dough level the flipped picture appears at 540 degrees, and the octopus is
			// hidden, before the level actually changes.
			if( f_level == Level.Dough && f_totalAngle >= 540 )
			{
				f_sprites[SPRITE_BALL].SetImageFromSpriteName( "make_03_04" );
				f_sprites[SPRITE_OCTOPUS].SetPositionOffset( 0, 0, 0 );
				f_sprites[SPRITE_OCTOPUS].SetVisible( false );
			}
			// At 720 degrees the clock and progress reset, and the level rises by one, clamped to
			// Best. At 30 degrees per frame that takes 24 frames.
			if( f_totalAngle >= 720 )
			{
				f_time = 0;
				f_totalAngle = 0;
				// Reaching Best also sets off Jump, whose landing calls MakePick again.
				f_level =(Level) Mathf.Clamp( (int)f_level + 1, 0, (int)Level.Best );

				MakePick();
				if( f_level == Level.Best )
				{
					Jump();
				}
			}
		}

		//-----
		/// <summary>持ち上げ判定の更新</summary>
		public void UpdateLift( int touchNo )
		{
			// Lifting is disabled in TimeAttack mode.
			if( Work.gameMode != ConstParams.GameMode.TimeAttack )
			{
				if( Work.game.CanBallLift( touchNo ) )
				{
					Vector2		v = touchPointer.GetLastTouchPoint( touchNo ) - touchPointer.GetTouchPoint( touchNo );
					float		speed = Mathf.Sqrt( v.x * v.x + v.y * v.y );

					if( speed < 5 )
					{
						// Only still frames (under 5 units of drag) count. Faster frames neither
						// count nor clear, and the counter resets only when the game refuses the
						// lift.
						f_touchTimes[touchNo] += 1;
						// The ball is lifted once the counter exceeds FPS / 5 frames.
						if( f_touchTimes[touchNo] > SystemWork.FPS / 5 )
						{
							Lift( touchNo );
						}
					}
				}
				else
				{
					f_touchTimes[touchNo] = 0;
				}
			}
		}

		//-----
		/// <summary>つかんでる指番号を取得</summary>
		public int GetTouchNo()
		{
			return( f_touchNo );
		}

		//-----
		/// <summary>次へ行けるか？</summary>
		public bool CanNextMake()
		{
			return( f_nextMade );
		}

		//-----
		/// <summary>焼き段階を取得</summary>
		public Level GetLevel()
		{
			return( f_level );
		}

		//-----
		/// <summary>親を設定する</summary>
		public void SetParent( UnityEngine.GameObject gameObject, int no, bool positionReset=true )
		{
			// Example: no = 2 gives an offset of 0.02, so when positions are reset layer 1 sits at
			// -0.04 while oil stays at -0.01.
			f_parentOffset = no * 0.01f;
			for( int i = 0; i < f_sprites.Length; i++ )
			{
				f_sprites[i].SetParent( gameObject );
				if( positionReset )
				{
					// Restacks the layers as in CreateSprite, relative to the new parent.
					float		z = ( i + 1 ) * -0.01f;
					if( i != 0 )
					{
						z -= f_parentOffset;
					}
					f_sprites[i].SetPosition( 0, 0, z );
				}
			}
		}
		public void SetParent( UnityEngine.GameObject gameObject )
		{
			// Number 0 means no depth offset, and positions are always reset.
			SetParent( gameObject, 0, true );
		}

		//-----
		/// <summary>親を取得</summary>
		public UnityEngine.GameObject GetParent()
		{
			return( f_sprites[SPRITE_BALL].GetParent() );
		}

		//-----
		/// <summary>生地を注いでいる途中なら、true</summary>
		public bool IsDoughPouring()
		{
			// True whenever f_doughEnded is false, which includes every phase before Dough and its
			// first 10 frames.
			return( f_doughEnded == false );
		}

		//-----
		/// <summary>穴のindexを設定</summary>
		public void SetIndex( int index )
		{
			// MoveTray hands this index to SetTempTrayInfo.
			f_index = index;
		}
	}
}
