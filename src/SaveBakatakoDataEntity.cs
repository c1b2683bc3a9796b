/*
 * Holds save data for the Bakatako game as one initialized flag, which both construction and Init
 * leave false.
 */
using UnityEngine;
using JsonFx;
using JsonFx.Json;
 
namespace Evlelia {
/*-------------------------------------------------------
 * バカタコ追いかけっこのSaveData格納クラス
 *-------------------------------------------------------*/
public class SaveBakatakoDataEntity{
        /// <summary>
        /// Calling Init again clears this back to false, discarding any earlier value.
        /// </summary>
        public bool initialized = false;
 
        // コンストラクタ
        // 各パラメータを初期化する
        public SaveBakatakoDataEntity()
        {
                Init();
        }
 
        // 説明         :
        //              : 各パラメータを初期化する
        public void Init()
        {
                initialized = false;
        }
}
 
 
} // namespace Evlelia
