/*
 * Keeps a fixed set of inactive copies of one image prefab under a single scene object, hands out
 * an inactive copy on request and takes copies back by deactivating them. CreateGraphicsPool must
 * succeed first; until then GetGraphics returns null and ResetGraphics does nothing.
 */
using UnityEngine;

namespace Evlelia{
	public class ObjectPool : Base {

		private GameObject[] f_graphics = null;

		private ObjectPool() {
		}
		/// <summary>
		/// Built by the static initializer on first use of the class; the private constructor keeps
		/// other code from calling new on it.
		/// </summary>
		private static ObjectPool f_instance = new GameObject("ObjectPool").AddComponent("ObjectPool") as ObjectPool;

		public static ObjectPool GetInstance() {
			return f_instance;
		}
		
		// -------------------------------------------
		// グラフィックプールの作成
		// -------------------------------------------
		public bool CreateGraphicsPool(int count, string objectName = "dummy") {
			// Any earlier pool is destroyed first, so a failed call leaves no pool at all.
			DeleteGraphicsPool();
			
			// 空オブジェクトを読み込む
			GameObject gameObject = pdb.GetImage( objectName );
			if( gameObject != null ) {
				f_graphics = new GameObject[count];
				for( int i=0; i<count; ++i ) {
					// Copies start at the pool's local position and rotation, become its children
					// and stay inactive until handed out.
					f_graphics[i] = Instantiate(gameObject,transform.localPosition,transform.rotation) as GameObject;
					f_graphics[i].transform.parent = transform;
					f_graphics[i].SetActive( false );
				}
				return true;
			}
			return false;
		}
		private void DeleteGraphicsPool() {
			if( f_graphics != null ) {
				for( int i=0; i<f_graphics.Length; ++i ) {
					Destroy( f_graphics[i] );
					f_graphics[i] = null;
				}
				f_graphics = null;
			}
		}
		
		// -------------------------------------------
		// グラフィックの取得
		// -------------------------------------------
		public GameObject GetGraphics() {
			if( f_graphics != null ) {
				for( int i=0; i<f_graphics.Length; ++i ) {
					// The copy is not activated here, so the caller must activate it or the next
					// call returns the same one.
					if( !f_graphics[i].activeSelf ) return f_graphics[i];
				}
			}
			return null;
		}
		
		// -------------------------------------------
		// グラフィックの回収
		// -------------------------------------------
		public void ResetGraphics( GameObject gameObject ) {
			if( f_graphics != null ) {
				for( int i=0; i<f_graphics.Length; ++i ) {
					// Objects that do not belong to this pool match no slot and are left
					// untouched.
					if( f_graphics[i] == gameObject ) {
						f_graphics[i].transform.parent = transform;
						f_graphics[i].layer = 8;
						f_graphics[i].SetActive( false );
					}
				}
			}
		}
	}
}
