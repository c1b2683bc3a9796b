/*
 * Plays one short, self-timed screen effect, chosen from Type and started with Play. Play creates
 * the child sprites the type needs and an optional menu sprite, stores the position and the
 * caller's param, attaches everything to a parent, and moves the phase from Idle to Play. From
 * then on OnUpdate runs a per-type script keyed on GetPhaseTime(). Phase time 0 builds the images,
 * and later times start tweens, swap frames or move sprites. Most scripts call Exit at a fixed
 * time. BestScore never exits by itself and stays until it is stopped from outside.
 */
using UnityEngine;

namespace Evlelia
{
//==============================================================================
//==============================================================================
//エフェクタスク
//==============================================================================
//==============================================================================
public class Effect : Task
{
  //静的メンバ
  //-------------------------------
  private static readonly int          PARAM_MAX = 20;

	//スプライトの数は種類ごとに決まっている
	private static int[] SpriteNumbers = 
	{
    1, //Seaweed
    2, //BallBom
    1, //BallExp
    1, //SmokeBurnGriddle
    1, //SmokeBurnTopping
    1, //BadItem
    1, //BonusPerfect
    1, //BonusNoMiss
    1, //BonusTime
    1, //BonusNoBurn
    1, //BonusTopping
    1, //BonusAmount
    1, //AngryLeft
    1, //AngryRight
    1, //BestScore
    0, //StartTelop (使わず)
	};


  //動的メンバ
  //-------------------------------
  private MenuSprite[]                 f_menuSprites           ; // メニュースプライト情報ポインタ
  /// <summary>
  /// Sized by SpriteNumbers for the played type. Index 0 is the main image. Only BallBom uses index
  /// 1, for its smoke. The array stays null until Play runs.
  /// </summary>
  private Sprite[]                     f_sprites               ; // スプライト情報ポインタ
  private Type                         f_type       = Type.None; // 種類
  private Vector3                      f_position              ; // 位置
  /// <summary>
  /// Slot 0 always holds the param given to Play. Bonus and Angry effects reuse slots 1 and 2 as
  /// per-frame counters, starting from the array's zeroed values.
  /// </summary>
  private int[]                        f_params     = new int[PARAM_MAX]; // パラメータ

  //メソッド
  //-------------------------------
  //---------------------------------
  //生成と削除
  //---------------------------------
	//生成時処理
	public override void OnAwake()
  {
    base.OnAwake();
  }

	//破棄時処理
	public override void OnDestroy()
  {
    base.OnDestroy();
  }
  
  //---------------------------------
  //ゲームループ
  //---------------------------------
	//更新処理
	public override void OnUpdate()
  {
    base.OnUpdate();
    // Before Play sets the phase nothing has been created, so no script may run while the effect
    // is Idle.
    if( GetPhase() == (int)Phase.Idle ) {
      return ;
    }
    switch( f_type ){
      case Type.Seaweed: {
        if( GetPhaseTime() == 0 ) {
          f_sprites[0].SetImage( "item_t_seaweed" );
          f_sprites[0].SetImageFromSpriteName( "effect_seaweed_01" );
					f_sprites[0].SetPosition( f_position );
          SetSpriteLayer();
        }
        else if( GetPhaseTime() >= (2*SystemWork.FPS) ) {
          // The fade starts 2*FPS phase-time units after start, and alpha drops by 25 each tick.
          // At t=10 the alpha is 5, and at t=11 it would be -20, so Exit is called then instead of
          // setting a negative alpha.
          int t = GetPhaseTime() - (2*SystemWork.FPS);
          int a = 255 - 25*t;
          if( a < 0 ) {
            Exit();
          }
          else {
            //最後にExitするのではく、エフェクトは透明になった時点でExit
            f_sprites[0].SetAlpha( a );
          }
        }
      } break;

      case Type.BallBom: {
        if( GetPhaseTime() == 0 ){
					f_sprites[0].SetImage( "eff_cook_star" );
					f_sprites[0].SetImageFromSpriteName( "eff_cook_str01" );
					// The star and the smoke sit at z offsets of -0.01 and -0.02 from the effect
					// position, so the two sprites never share a depth.
					f_sprites[0].SetPosition( f_position.x, f_position.y, f_position.z - 0.01f );
					f_sprites[1].SetImage( "eff_cook_smoke" );
					f_sprites[1].SetImageFromSpriteName( "eff_cook_smk_01" );
					f_sprites[1].SetPosition( f_position.x, f_position.y, f_position.z - 0.02f );
					f_sprites[1].SetVisible( false );
          SetSpriteLayer();
        }
        else {
					// From ticks 1 to 7 the star alternates between frame 02 on even ticks and
					// frame 03 on odd ticks. From tick 8 on it keeps its last frame.
					if( GetPhaseTime()%2 == 0 ) {
            if( GetPhaseTime() < 8 ) {
                f_sprites[0].SetImageFromSpriteName( "eff_cook_str02" );
            }
          }
          else {
            if( GetPhaseTime() < 8 ) {
                f_sprites[0].SetImageFromSpriteName( "eff_cook_str03" );
            }
          }
					if( GetPhaseTime() == 14 ) {
						f_sprites[1].SetVisible( false );
            Exit();
          }
					else if(GetPhaseTime() >= 4 && GetPhaseTime()%2 == 0) {
            // The smoke appears at tick 4 and advances one frame every two ticks: tick 4 gives
            // smk_01 and tick 12 gives smk_05. The Exit at tick 14 takes priority over this
            // branch, so no sixth frame is ever requested.
            f_sprites[1].SetImageFromSpriteName( "eff_cook_smk_0" + ((GetPhaseTime()-4)/2+1) );
						f_sprites[1].SetVisible( true );
          }
        }
      } break;
      
      case Type.BallEXP: {
        if(GetPhaseTime() == 0) {
          f_sprites[0].SetImage( "eff_cook_nofinish" );
					f_sprites[0].SetPosition( f_position );
					f_sprites[0].SetScale(0.8f,0.8f, 1);
          SetSpriteLayer();
        }
        else if(GetPhaseTime() == 2) {
          // The fade begins at tick 2, and Exit comes at tick 8, the 10-2 in the condition.
          f_sprites[0].MoveAlpha( 0, 5, MoveMode.Sub);
        }
        else if(GetPhaseTime() == (10-2) ) {
          Exit();
        }
      } break;
      
      case Type.SmokeBurnGriddle:
      case Type.SmokeBurnTopping: {
        if(GetPhaseTime() == 00) {
          f_sprites[0].SetImage( "eff_event_smoke" );
          f_sprites[0].SetImageFromSpriteName( "eff_event_smoke_03" );
					f_sprites[0].SetPosition( f_position );
					f_sprites[0].SetScale(0.7f,0.7f, 1);
          SetSpriteLayer();
        }
        else if(GetPhaseTime() == 1) {
          // From tick 1 the smoke grows from 0.7 to 1.1 while fading to 0, both over FPS ticks.
          // Exit runs on the first tick greater than FPS+1.
          f_sprites[0].MoveScale(1.1f,1.1f, 1, SystemWork.FPS, MoveMode.Sub);
          f_sprites[0].MoveAlpha( 0, SystemWork.FPS, MoveMode.Sub);
        }
        else if(GetPhaseTime() > (SystemWork.FPS +1) ) {
          Exit();
        }
      } break;
      
      case Type.BadItem: {
        if( GetPhaseTime() == 0 ) {
          f_sprites[0].SetImage( "eff_failed" );
					f_sprites[0].SetPosition( f_position );
          f_sprites[0].SetAlpha( 255.0f );
					// The param scales the x axis, so its sign flips the image. With the default
					// param of -1, the x scale goes from -1.0 to -1.1 and the image is mirrored.
					f_sprites[0].SetScale( 1.0f*f_params[0], 1.0f, 1 ) ;
          f_sprites[0].MoveScale( 1.1f*f_params[0], 1.1f, 1, 10, MoveMode.Sub ) ;
          SetSpriteLayer();
        }
        else if( GetPhaseTime() == 10 ) {
          // Ticks 10 to 20 shrink the image to nothing while it fades. Exit at tick 20 matches the
          // end of this 10-tick tween.
          f_sprites[0].MoveScale( 0.0f, 0.0f, 1, 10, MoveMode.Sub ) ;
          f_sprites[0].MoveAlpha( 0.0f,  10, MoveMode.Sub ) ;
        }
        else if( GetPhaseTime() == 20 ) {
          Exit();
        }
      } break;
      
      case Type.BonusPerfect: 
      case Type.BonusNoMiss:
      case Type.BonusTime:
      case Type.BonusNoBurn:
      case Type.BonusTopping:
      case Type.BonusAmount:
      {
        if( GetPhaseTime() == 0 ) {
					f_sprites[0].SetImage( "dialog_bonus_balloon" );
					f_sprites[0].SetImageFromSpriteName( "result_bonus_base_01" );
					f_sprites[0].SetPosition( f_position );
					f_sprites[0].SetScale( 0, 0, 1 );
          f_sprites[0].SetAlpha( 0 );
          f_sprites[0].MoveScale( 1, 1, 1, 15, MoveMode.Sub );
          f_sprites[0].MoveAlpha( 255, 15, MoveMode.Sub );

          string[]  imageSprite = {
                                   "perfect",
                                   "nomiss",
                                   "time",
                                   "noburn",
                                   "topping",
                                   "amount" 
                                     } ;
          f_menuSprites[0].SetMenu( "dialog_bonus" );

          // The index counts from BonusPerfect, so the strings must stay in the same order as the
          // Bonus enum values. For example, BonusTime gives 8-6=2, which selects "time" and the
          // sprite "result_bonus_time".
          f_menuSprites[0].ChangeSprite( "text_bonus", "result_bonus_" + imageSprite[ (int)f_type-(int)Type.BonusPerfect ] );
          f_menuSprites[0].SetPosition( f_position.x, f_position.y, f_position.z - 0.01f );
          f_menuSprites[0].SetVisible( false ) ;
          SetSpriteLayer();
        }
        else if( GetPhaseTime() == 15 ) {
          // The text and the number stay hidden until tick 15, when the balloon's 15-tick grow and
          // fade-in end. The number shown is the Play param.
          f_menuSprites[0].SetVisible( true );
          f_menuSprites[0].SetNumberValue( "number_00_ss_brown_0", f_params[0], MenuSprite.AlignmentType.Center, false );
        }
        else if( GetPhaseTime() == 30 ) {
          f_sprites[0].SetImageFromSpriteName( "result_bonus_base_02" );
          f_menuSprites[0].SetVisible( false );
        }
				else if( GetPhaseTime() == 32 ) {
          f_sprites[0].SetImageFromSpriteName( "result_bonus_base_03" );
				}
        
        // This check is separate from the chain above, so the movement below also runs on tick 0.
        // That move overrides the position set during setup.
        if( GetPhaseTime() == 34 ) {
          f_sprites[0].SetVisible( false );
          Exit();
        }
        else {
          // Slot 1 works as an angle in degrees that rises 10 per tick, starting at 10 on tick 0.
          // The balloon also rises 3 units per tick, which adds up to 102 over ticks 0 to 33.
          f_params[1] += 10;//AMPインクリメント
					f_position.y += 3f;//上方向へ移動
					//左右へ移動
					
					float add = Mathf.Cos((f_params[1]%360)*Mathf.PI/180)*10f;
					f_sprites[0].SetPosition( f_position.x + add, f_position.y, f_position.z );
					f_menuSprites[0].SetPosition( f_position.x + add, f_position.y, f_position.z - 0.01f );
        }
      } break;
      
      case Type.AngryLeft:
      case Type.AngryRight: {
        if( GetPhaseTime() == 0 ) {
		  // Row 0 is used for AngryLeft and row 1 for AngryRight. The column is the Play param, so
		  // the param must be between 0 and 13.
		  float[,] offset = 
          { 
            {  86, 146,  19, 157,  68,  85, 146, 200, 157, 157, 900, -103, 146, 146 },
            {  69, 129,   2, 140,  51,  68, 129, 183, 140, 140, 900, -120, 129 ,129 },
          };
          f_sprites[0].SetImage( "eff_guest_anger" );
			string  surfaceName;
            if( f_type == Type.AngryLeft ) {
              surfaceName = "guest_angryeffect_l" ;
              // The x position is fixed per side. Only y comes from the table, measured from the
              // base value of -54.
              f_position.x = -250f ;
              f_position.y = -54f + offset[ 0, f_params[0] ] ;              
            }
            else {
              surfaceName = "guest_angryeffect_r" ;
              f_position.x = 260f ;
              f_position.y = -54f + offset[ 1, f_params[0] ] ;
            }
          f_sprites[0].SetImageFromSpriteName( surfaceName ) ;
          f_sprites[0].SetPosition( f_position );
          f_sprites[0].MoveAlpha( 0, 20, MoveMode.Sub);
          f_params[1] = 0; // 減分用カウント
          f_params[2] = 0; // 減分カウント
          SetSpriteLayer();
        }
        if( GetPhaseTime() == 20 ) {
          Exit();
        }
        else {
          // The sprite is drawn at the stored position plus the counters, and only then are the
          // counters advanced. Tick k therefore draws at (±2k, 3k), so tick 19 on the left draws
          // at (+38, +57) while the 20-tick fade finishes.
          f_sprites[0].SetPosition( f_position.x + f_params[1] , f_position.y +  f_params[2], f_position.z ) ;
          if( f_type == Type.AngryLeft ) {
            f_params[1] += 2 ; 
            f_params[2] += 3 ;
          }
          else {
            f_params[1] -= 2 ; 
            f_params[2] += 3 ;
          }
        }
                
      } break;
      
      case Type.BestScore: {
        if( GetPhaseTime() == 0 ) {
          f_menuSprites[0].SetMenu( "dialog_NewBestScore" );
          f_menuSprites[0].SetPosition( f_position );
          f_menuSprites[0].SetAlpha( 0 );
          f_menuSprites[0].SetScale( 0, 0, 1 );

          f_menuSprites[0].MoveAlpha( 255 , 15 , MoveMode.Sub ) ;
          f_menuSprites[0].MoveScale( 1, 1 , 1 , 15 , MoveMode.Sub ) ;
          
          // The whole menu fades in, but these named children have their fade cancelled. They stay
          // at the alpha of 0 they were given just before.
          f_menuSprites[0].CancelMoveAlpha("number_00_s_olive_0");
          f_menuSprites[0].CancelMoveAlpha("0");
          f_menuSprites[0].CancelMoveAlpha("1");
          f_menuSprites[0].CancelMoveAlpha("2");
          f_menuSprites[0].CancelMoveAlpha("3");
          f_menuSprites[0].CancelMoveAlpha("4");
          f_menuSprites[0].CancelMoveAlpha("5");
          SetSpriteLayer();
        }
        // At tick 15 the grow-in has ended, so the digits are made opaque and filled with the Play
        // param, aligned to the right. No Exit is called in this case.
        if( GetPhaseTime() == 15 ) {
          f_menuSprites[0].SetAlpha("number_00_s_olive_0", 255 );
          f_menuSprites[0].SetAlpha("0", 255 );
          f_menuSprites[0].SetAlpha("1", 255 );
          f_menuSprites[0].SetAlpha("2", 255 );
          f_menuSprites[0].SetAlpha("3", 255 );
          f_menuSprites[0].SetAlpha("4", 255 );
          f_menuSprites[0].SetAlpha("5", 255 );
          f_menuSprites[0].SetNumberValue( "number_00_s_olive_0", f_params[0], MenuSprite.AlignmentType.Right , false ) ;
        }
      } break;
      case Type.StartTelop: {
        if( GetPhaseTime() == 0 ) {
          f_menuSprites[0].SetMenu( "icon_gamestart" );
          f_menuSprites[0].SetPosition( f_position );
          f_menuSprites[0].SetScale( 0, 0, 1 );
          // The menu pops to a 473 by 228 scale with OutBack easing over 10 ticks and fades in
          // over 5. At tick 30 it shrinks and fades over 5 ticks, and Exit comes on the first tick
          // after 35.
          f_menuSprites[0].MoveScale(473, 228, 1, 10, MoveMode.OutBack);
          f_menuSprites[0].SetAlpha( 0 );
          f_menuSprites[0].MoveAlpha( 255, 5, MoveMode.Sub);
        }
        else if((GetPhaseTime() == 30)) {
          f_menuSprites[0].MoveScale( 0, 0, 1, 5, MoveMode.Sub);
          f_menuSprites[0].MoveAlpha( 0, 5, MoveMode.Sub);
        }
        else if( GetPhaseTime() > 35){
          Exit();
        }
      } break;
    }
  }

  //---------------------------------
  //レイヤー設定
  //---------------------------------
  //子スプライトオブジェクトのレイヤーを変更
  private void SetSpriteLayer(int layer)
  {
    //タスクのスプライトのレイヤー
    if( f_sprites != null ) {
      for( int i = 0; i < f_sprites.Length; i ++ ) {
        // Unity's GetComponentsInChildren also returns the object's own Transform, so the root
        // moves to the new layer too. With default arguments it skips inactive children, which
        // keep their old layer.
        Transform[]  childs = f_sprites[i].GetGameObject().transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs) {
          child.gameObject.layer = layer ; 
        }
      }
    }
    if( f_menuSprites != null ) {
      for( int i = 0; i < f_menuSprites.Length; i ++ ) {
        Transform[]  childs = f_menuSprites[i].GetGameObject().transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs) {
          child.gameObject.layer = layer ; 
        }
      }
    }  
  }
  private void SetSpriteLayer()
  {
    // Every script except StartTelop calls this on tick 0, so its sprites render on the menu
    // camera's layer.
    SetSpriteLayer( ConstParams.CAMERA_LAYER_MENU ) ;
  }
  
  //---------------------------------
  //再生
  //---------------------------------
  //エフェクトを再生
  public void Play( Type type , float x , float y , float  z , GameObject parent = null, int param = -1 )
  {
    f_type = type;
    f_position.x = x;
    f_position.y = y;
    f_position.z = z;
    f_params[0] = param;

		// SpriteNumbers is indexed by the enum value, so its entries must follow Type's order.
		// StartTelop gets an empty array, and its script uses only the menu sprite.
		f_sprites = new Sprite[SpriteNumbers[(int)type]];
		for( int i = 0; i < f_sprites.Length; i ++ ) {
			f_sprites[i] = AddSprite("Sprite", "sprite");
		}
    // Only these types create a menu sprite. Every other type leaves f_menuSprites null, and its
    // script never touches it.
    if( ( type == Type.BonusPerfect ) || ( type == Type.BonusNoMiss ) || ( type == Type.BonusTime ) || ( type == Type.BonusNoBurn ) 
        || ( type == Type.BonusTopping ) || ( type == Type.BonusAmount ) ||( type ==  Type.BestScore ) || ( type == Type.StartTelop) )
    {

      f_menuSprites = new MenuSprite[1];
      f_menuSprites[0] = AddMenuSprite( 
                                        "MenuSprite" , // 名前
                                        "menuSprite" // ソースファイル名
                                      ) ;
    }
    //親のオブジェクトが指定されていない場合はメニューカメラ
    if( parent == null ) {
      // Parenting runs after both arrays are filled, because SetParent only moves sprites that
      // already exist.
      SetParent( Work.menuCamera.gameObject );
    }
    else {
      SetParent( parent );
    }
    // The phase is set last, so the first OnUpdate after Play sees phase time 0 with every sprite
    // already created.
    SetPhase( (int)Phase.Play );
  }

  //---------------------------------
  //取得・設定
  //---------------------------------
  //実行中チェック
  public bool IsPlaying( )
	{
		return ( GetPhase() == (int)Phase.Play );
  }

  //タイプ取得
  public Type GetType()
  {
    return f_type;
  }

  //位置取得
  public Vector3 GetPosition()
  {
    return f_position;
  }
  //x座標取得
  public float GetPositionX()
  {
    return GetPosition().x ;
  }
  //y座標取得
  public float GetPositionY()
  {
    return GetPosition().y; 
  }

  //サイズ取得
  public Vector3 GetSize()
  {
    // The size is taken from the first sprite only. It is zero when Play has not yet created any
    // sprites.
    if( f_sprites != null &&  f_sprites[0] != null ) {
      return f_sprites[0].GetSize();
    }
    return Vector3.zero;
  }
  //幅取得
  public float GetWidth()
  {
    return GetSize().x;
  }
  //高さ取得
  public float GetHeight()
  {
    return GetSize().y;
  }

  public void SetParent( GameObject parentObject )
  {
	// This does nothing for sprites created later, which is why Play calls it only after creating
	// them.
	if( f_sprites != null ) {
		for( int i = 0; i < f_sprites.Length; i ++ ) {
			f_sprites[i].SetParent( parentObject );
		}
	}
	if( f_menuSprites != null ) {
		for( int i = 0; i < f_menuSprites.Length; i ++ ) {
			f_menuSprites[i].SetParent( parentObject );
		}
	}
  }

  public void Show()
  {
    if( f_sprites != null ) {
			for( int i = 0; i < f_sprites.Length; i ++ ) {
				if( f_sprites[i] != null ) {
					f_sprites[i].SetVisible( true );
				}
			}
		}
    if( f_menuSprites != null ) {
			for( int i = 0; i < f_menuSprites.Length; i ++ ) {
				if( f_menuSprites[i] != null ) {
					f_menuSprites[i].SetVisible( true );
				}
			}
		}
  }
  
  public void Hide()
  {
    if( f_sprites != null ) {
			for( int i = 0; i < f_sprites.Length; i ++ ) {
				if( f_sprites[i] != null ) {
					f_sprites[i].SetVisible( false );
				}
			}
		}
    if( f_menuSprites != null ) {
			for( int i = 0; i < f_menuSprites.Length; i ++ ) {
				if( f_menuSprites[i] != null ) {
					f_menuSprites[i].SetVisible( false );
				}
			}
		}
  }
  
  
  //列挙
  //---------------------------------
  //フェイズ
  //---------------------------------
  private enum Phase {
    Idle ,
    Play ,
  }

  //--------------------
  //エフェクトタイプ
  //--------------------
  public enum Type {
    None = -1,   // なし

    Seaweed ,     // 海草
    BallBom ,     // 鉄球爆発
    BallEXP ,     // 鉄球経験値獲得
    SmokeBurnGriddle,  // 鉄板表面の焦げ
    SmokeBurnTopping , // 売切台の焦げ
    BadItem ,     // 客
    BonusPerfect ,//パーフェクトボーナス
		BonusNoMiss, //ノーミス
		BonusTime , //タイムボーナス
		BonusNoBurn, //焦がしてないボーナス
		BonusTopping, //売り切れボーナス
		BonusAmount,//客数ボーナス
    AngryLeft ,
    AngryRight ,
		BestScore, //ベストスコア表示
		StartTelop,//スタート表示
    Num  ,
  }
}
}
