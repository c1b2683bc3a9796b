/*
 * Manages the effects in a fixed pool of EFFECT_MAX slots. Each slot holds one child Effect task
 * or null. PlayEffect fills the first free slot and returns that slot's index as a handle, which
 * the stop, query and hit methods then use. Each of these methods first calls RemoveEmpty, which
 * clears slots whose effect has exited. Because of that, a handle becomes invalid once its effect
 * finishes, and a later PlayEffect may reuse the same slot for another effect.
 */
using UnityEngine;

namespace Evlelia
{
//==============================================================================
//==============================================================================
//エフェクトマネージャ
//==============================================================================
//==============================================================================
public class EffectManager : Task
{
  //静的メンバ
  //-------------------------------
  public static readonly int EFFECT_MAX = 80 ;

  //動的メンバ
  //-------------------------------
  private Effect[] f_effects = new Effect[EFFECT_MAX];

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
  
  //エフェクトタスク削除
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
  }
  
  //---------------------------------
  //制御
  //---------------------------------
  //エフェクト消滅チェック 
  private void RemoveEmpty()
  {
    // This clears a slot only after its effect reports IsExited. An effect that never exits, such
    // as BestScore, keeps its slot until a Stop call frees it.
    for( int i = 0; i < f_effects.Length; i ++ ) {
			if( ( f_effects[i] != null )&&( f_effects[i].IsExited() ) ) {
				f_effects[i] = null ;
			}
		}
  }
  
  //---------------------------------
  //開始と終了
  //---------------------------------
  private void Enable()
  {
  }
  private void Disable()
  {
  }

  //---------------------------------
  //エフェクト
  //---------------------------------
  //エフェクト再生  
  public int PlayEffect( Effect.Type effectType , float x , float y , float z , GameObject parent = null, int param = -1 )
  {
    RemoveEmpty();
    // The search picks the lowest free index. The task name includes the index and the type, so
    // each live slot gets its own name.
    for( int i = 0; i < f_effects.Length; i ++ ) {
			//空いているハンドルか終了しているエフェクトを検索
      if( ( f_effects[i] == null )||( ( f_effects[i] != null )&&( f_effects[i].IsExited() ) ) ) {
				//空いているハンドルにエフェクトを作成
        f_effects[i] = AddTask("Effect", "effect_" + i + "_" + effectType) as Effect;
        f_effects[i].Play( effectType , x , y , z, parent, param  );
        return i;
      }
    }
    // When all 80 slots are busy, the effect is not played and the caller gets UNSET instead of a
    // handle.
    return ConstParams.UNSET;
  }

  //エフェクト終了
  public void StopEffect(int effectID = ConstParams.UNSET )
  {
    RemoveEmpty();
    // Passing UNSET stops every effect. An index outside 0 to 79 is ignored.
    if( effectID == ConstParams.UNSET ) {
      for( int i = 0; i < f_effects.Length; i ++ ) {
        if( ( f_effects[i] != null ) ) {
          f_effects[i].Exit();
          f_effects[i] = null; 
        }
      }
    }
    else if( (effectID >= 0 )&&( effectID <  f_effects.Length ) ) {
      if( ( f_effects[effectID] != null ) ) {
        f_effects[effectID].Exit();
        f_effects[effectID] = null; 
      }
    }
  }
  //エフェクト終了２
  public void StopEffect( Effect.Type effectType ) 
  {
    RemoveEmpty();
    for( int i = 0; i < f_effects.Length; i ++ ) {
      // Every effect of the given type is stopped, not just the first one found.
      if( ( f_effects[i] != null )&&( f_effects[i].GetType() == effectType ) ) {
        f_effects[i].Exit();
        f_effects[i] = null;
      }
    }
  }

  //エフェクト再生中か判定
  public bool IsPlaying( int effectID = ConstParams.UNSET )
  {
    RemoveEmpty();
    // With UNSET this reports whether any effect is live. With an index it reports only that slot,
    // which reads as false once its effect has exited.
    if( effectID == ConstParams.UNSET ) {
      for( int i = 0; i < f_effects.Length; i ++ ) {
				//どれか１個でも存在すればtrue
        if( ( f_effects[i] != null )) {
					return true;
        }
      }
    }
    else if( (effectID >= 0 )&&( effectID <  f_effects.Length ) ) {
      if( ( f_effects[effectID] != null ) ) {
				return true;
      }
    }
    return false;
  }

  //エフェクト取得
  public Effect GetEffect(int effectID )
  {
    RemoveEmpty();
    if( ( effectID >= 0 )&&( effectID <  f_effects.Length ) ) {
      return f_effects[effectID];
    }
		else {
			return null ;
		}
  }

  //エフェクトヒット判定
  public bool HitEffect( Effect.Type effectType , Vector3 position )
  {
    RemoveEmpty();
    //エフェクトがなければ何もしない
    for( int i = 0; i < f_effects.Length; i ++ ) {
      if( ( f_effects[i] != null )&&( f_effects[i].GetType() == effectType ) ) {
        Vector3 center  = f_effects[i].GetPosition();
        Vector3 size    = f_effects[i].GetSize();
        //海草の判定は大き目に
        if( effectType == Effect.Type.Seaweed ) {
          size.x = 120;
          size.y = 120;
        }
        // The hit box is centred on the effect and is 30 units smaller than its size on each axis.
        // Seaweed always uses 120, which gives 90. For a seaweed at (100, 50), a hit needs 55 ≤ x
        // < 145 and 5 ≤ y < 95.
        float   width  = ( size.x - 30 ) ;
        float   height = ( size.y - 30 ) ;

        float   left = center.x - width/2 ;
        float   top  = center.y - height/2 ;
        if( ( left <= position.x )&&( position.x < ( left + width ) )&&
            ( top <= position.y )&&( position.y < ( top + height ) ) ) {
          return true;
        }
      }
    }
    return false; 
  }

	public void ShowEffect()
	{
		for( int i = 0; i < f_effects.Length; i ++ ) {
			if( f_effects[i] != null ) {
				f_effects[i].Show();
			}
		}
	}

	public void HideEffect()
	{
		for( int i = 0; i < f_effects.Length; i ++ ) {
			if( f_effects[i] != null ) {
				f_effects[i].Hide();
			}
		}
	}
  
}
}
