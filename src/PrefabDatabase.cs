/*
 * Caches assets loaded from Resources or an AssetBundle in a list of PrefabInfo entries keyed by
 * short name and PrefabDatabaseType, with a use count per entry, and keeps split text files in a
 * separate TextInfo list. Synchronous loads register at once; asynchronous ones are queued by
 * LoadPrefabAsync and drained by the LoadPrefab coroutine, which Update starts while the queue is
 * non-empty. A repeated load of a registered entry raises its count, and UnloadPrefab lowers it
 * and drops the entry at zero. The per-category methods only fix the type and a default Resources
 * folder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Evlelia {
	public class PrefabDatabase : MonoBehaviour {
		// プレハブの種類
		public enum PrefabDatabaseType {
			None = 0,
			Image,
			Animation,
			Model,
			Menu,
			Font,
			Text,
			Texture,
			Object
		};
		
		/// <summary>
		/// One cached asset: name holds the last '/' segment used by the lookup methods, prefabName
		/// the name as passed to the load call, and count the number of loads not yet matched by an
		/// unload. path is only filled on queued entries.
		/// </summary>
		public class PrefabInfo {
			public PrefabInfo() {
			}
			public PrefabDatabaseType type;
			public Object prefab;
			public string name = string.Empty;
			public string path = string.Empty;
			public string prefabName = string.Empty;
			public int count;
		};
		/// <summary>
		/// One loaded text file; textLines holds its content as split by LoadText, and name the
		/// last '/' segment of the requested name.
		/// </summary>
		public class TextInfo {
			public TextInfo() {
			}
			public PrefabDatabaseType type;
			public TextAsset prefab;
			public string name = string.Empty;
			public string path = string.Empty;
			public List<string> textLines = new List<string>();
		};
		
		private List<PrefabInfo> f_prefabs = new List<PrefabInfo>();
		private List<TextInfo> f_texts = new List<TextInfo>();
		/// <summary>
		/// Requests waiting for the LoadPrefab coroutine; these entries carry the requested name
		/// and folder, not a loaded asset.
		/// </summary>
		private List<PrefabInfo> f_loadQueue = new List<PrefabInfo>();
		/// <summary>
		/// True while the LoadPrefab coroutine runs; Update checks it so that only one coroutine
		/// drains the queue at a time.
		/// </summary>
		private bool f_loading = false;
		
		private PrefabDatabase() {
		}
		/// <summary>
		/// Created by the static initializer on first use of the class; Awake then marks the object
		/// to survive scene loads.
		/// </summary>
		private static PrefabDatabase f_instance = new GameObject("PrefabDatabase").AddComponent("PrefabDatabase") as PrefabDatabase;

		
		// -------------------------------------------
		// インスタンスの取得
		// -------------------------------------------
		public static PrefabDatabase GetInstance() {
			return f_instance;
		}
		
		protected void Awake() {
			// Keeps the database object, and with it every cached entry, alive across scene
			// changes.
			DontDestroyOnLoad( gameObject );
		}
		protected void Start() {
			
		}
		
		// -------------------------------------------
		// 更新
		// -------------------------------------------
		protected void Update() {
			// The coroutine is started by name; once it runs it empties the queue itself, so this
			// check does nothing further until f_loading is reset.
			if( f_loadQueue.Count > 0 && !f_loading ) {
				StartCoroutine("LoadPrefab");
			}
		}
		
		// -------------------------------------------
		// 削除
		// -------------------------------------------
		protected void Destroy() {
		}
		
		// -------------------------------------------
		// プレハブの非同期読み込み
		// -------------------------------------------
		private IEnumerator LoadPrefab() {
			// Counts entries handled since the last yield; the coroutine gives up the frame after
			// every second entry. With five queued entries, two are registered in the frame the
			// coroutine starts, two in the next frame and the last one in the frame after that.
			int count = 0;
			f_loading = true;
			while( f_loadQueue.Count > 0 ) {
				// Entries are taken from the front, so they register in the order they were
				// queued, and entries added while the coroutine waits are picked up by the same
				// loop.
				PrefabInfo info = f_loadQueue[0];
				f_loadQueue.Remove(info);

				// For a requested name such as "ui/title", name becomes "title".
				string[] pathData = info.name.Split ('/');
				string name = pathData[pathData.Length-1];

				// プレハブの登録
				if( ExistsPrefab( info.name, info.type) == false ) {
					PrefabInfo prefabInfo = new PrefabInfo();
					prefabInfo.type = info.type;
					// This queued path casts the loaded asset to GameObject, so an asset of
					// another kind is stored as null and logged below.
					prefabInfo.prefab = Resources.Load(info.path+info.name) as GameObject;
					prefabInfo.name = name;
					prefabInfo.prefabName = info.name;
					// A new entry starts with one use.
					prefabInfo.count = 1;
					f_prefabs.Add ( prefabInfo );
					
					if( prefabInfo.prefab == null ) {
						Debug.LogError("Error not prefab name:"+name );
					}
				} else {
					// 存在する場合はカウントをふやす
					PrefabInfo prefabInfo = GetPrefabInfo( name, info.type );
					prefabInfo.count ++;
				}
				
				count++;
				if( count >= 2 ) {
					count = 0;
					yield return 0;
				}
			}
			// Cleared only once the loop finds the queue empty; Update may then start a new
			// coroutine for later requests.
			f_loading = false;
		}
		
		// -------------------------------------------
		// プレハブの非同期読み込み中か？
		// -------------------------------------------
		public bool IsLoading() {
			// Also true for requests queued but not yet picked up by Update, so a caller polling
			// this does not see false between the async call and the coroutine start.
			if( f_loading == false && f_loadQueue.Count == 0 ) return false;
			return true;
		}
		
		// -------------------------------------------
		// プレハブの読み込み
		// -------------------------------------------
		public void LoadPrefabSync( string prefabName, string path, PrefabDatabaseType prefabType ) {
			// Only the last '/' segment is kept for lookups: "menu/main" is stored under "main",
			// while Resources.Load gets the folder plus the full "menu/main".
			string[] pathData = prefabName.Split ('/');
			string name = pathData[pathData.Length-1];

			// プレハブの登録
			if( ExistsPrefab( prefabName, prefabType) == false ) {
				PrefabInfo prefabInfo = new PrefabInfo();
				prefabInfo.type = prefabType;
				// Path and name are joined directly, so path must end in '/'. A texture is loaded as
				// the Texture2D itself, anything else as a prefab.
				prefabInfo.prefab = Resources.Load(path+prefabName, prefabType == PrefabDatabaseType.Texture ? typeof(Texture2D) : typeof(GameObject));
				prefabInfo.name = name;
				prefabInfo.prefabName = prefabName;
				prefabInfo.count = 1;
				// A missing asset is only logged; the entry is still added with a null prefab and
				// a count of one.
				if( prefabInfo.prefab == null ) {
					Debug.LogError("Error not prefab name:"+name );
				}
				f_prefabs.Add ( prefabInfo );
			} else {
				// 存在する場合はカウントをふやす
				PrefabInfo prefabInfo = GetPrefabInfo( name, prefabType );
				prefabInfo.count ++;
			}
		}
		
		// -------------------------------------------
		// プレハブの読み込み
		// -------------------------------------------
		public void LoadPrefabSync( string[] prefabNames, string path, PrefabDatabaseType prefabType ) {
			// Loads each name in array order through the single-name overload with the same folder
			// and type.
			foreach( string prefabName in prefabNames ) {
				LoadPrefabSync( prefabName, path, prefabType );
			}
		}
		
		// -------------------------------------------
		// プレハブの非同期読み込み
		// -------------------------------------------
		public void LoadPrefabAsync( string prefabName, string path, PrefabDatabaseType prefabType ) {
			// Nothing is loaded here; the entry only records the request, and the asset is
			// registered on a later frame once Update starts LoadPrefab. Until then IsLoading
			// returns true and GetPrefab finds no new entry for it.
			PrefabInfo prefabInfo = new PrefabInfo();
			prefabInfo.type = prefabType;
			prefabInfo.name = prefabName;
			prefabInfo.path = path;
			f_loadQueue.Add( prefabInfo );
		}
		
		// -------------------------------------------
		// プレハブの読み込み
		// -------------------------------------------
		public void LoadPrefabAsync( string[] prefabNames, string path, PrefabDatabaseType prefabType ) {
			foreach( string prefabName in prefabNames ) {
				LoadPrefabAsync( prefabName, path, prefabType );
			}
		}
		
		// -------------------------------------------
		// AssetBundleからの読み込み
		// -------------------------------------------
		public void LoadPrefabAssetBundle( AssetBundle assetBundle, string prefabName, PrefabDatabaseType prefabType ) {
			// Same registration rules as LoadPrefabSync, but the asset comes from the given bundle
			// by prefabName and is always requested as a GameObject.
			string[] pathData = prefabName.Split ('/');
			string name = pathData[pathData.Length-1];

			// プレハブの登録
			if( ExistsPrefab( prefabName, prefabType ) == false ) {
				PrefabInfo prefabInfo = new PrefabInfo();
				prefabInfo.type = prefabType;
				prefabInfo.prefab = assetBundle.Load(prefabName,typeof(GameObject)) as GameObject;
				prefabInfo.name = name;
				prefabInfo.prefabName = prefabName;
				prefabInfo.count = 1;
				if( prefabInfo.prefab == null ) {
					Debug.LogError("Error not prefab name:"+name );
				}
				f_prefabs.Add ( prefabInfo );
			} else {
				// 存在する場合はカウントをふやす
				PrefabInfo prefabInfo = GetPrefabInfo( name, prefabType );
				prefabInfo.count ++;
			}
		}
		
		// -------------------------------------------
		// AssetBundleからの読み込み
		// -------------------------------------------
		public void LoadPrefabAssetBundle( AssetBundle assetBundle, string[] prefabNames, PrefabDatabaseType prefabType ) {
			foreach( string prefabName in prefabNames ) {
				LoadPrefabAssetBundle( assetBundle, prefabName, prefabType );
			}
		}
		
		// -------------------------------------------
		// プレハブの解放
		// -------------------------------------------
		public void UnloadPrefab( string prefabName, PrefabDatabaseType prefabType ) {
			// Matches on prefabName, the name as passed to the load call, together with the type.
			// Example: after two loads and one unload the count is one and the entry stays; the
			// second unload drops it. The break right after the removal keeps the enumerator from
			// moving on over the changed list, which would throw.
			foreach( PrefabInfo prefabInfo in f_prefabs ) {
				if( prefabInfo.prefabName == prefabName && prefabInfo.type == prefabType ) {
					prefabInfo.count--;
					if( prefabInfo.count == 0 ) {
						f_prefabs.Remove( prefabInfo );
						prefabInfo.prefab = null;
					}
					break;
				}
			}
			// Clears any null elements from the list, since the lookups read fields of every
			// element.
			f_prefabs.RemoveAll( ( PrefabInfo e ) => { return e == null; } );
		}
		
		// -------------------------------------------
		// プレハブの解放
		// -------------------------------------------
		public void UnloadPrefab( string[] prefabNames, PrefabDatabaseType prefabType ) {
			// Unloads each name in order; names with no matching entry are skipped.
			foreach( string prefabName in prefabNames ) {
				UnloadPrefab( prefabName, prefabType );
			}
		}
		
		// -------------------------------------------
		// プレハブの取得
		// -------------------------------------------
		public Object GetPrefab( string prefabName, PrefabDatabaseType prefabType ) {
			// Returns the first entry whose short name and type match; the same name under another
			// type is a separate entry. The result is null both for an unknown name and for an
			// entry whose load failed.
			foreach( PrefabInfo prefabInfo in f_prefabs ) {
				if( prefabInfo.name == prefabName && prefabInfo.type == prefabType ) {
					return prefabInfo.prefab;
				}
			}
			return null;
		}
		
		// -------------------------------------------
		// プレハブの情報を取得
		// -------------------------------------------
		public PrefabInfo GetPrefabInfo( string prefabName, PrefabDatabaseType prefabType ) {
			// Returns the entry itself, so changes to its count or prefab affect the cache
			// directly; null when nothing matches.
			foreach( PrefabInfo prefabInfo in f_prefabs ) {
				if( prefabInfo.name == prefabName && prefabInfo.type == prefabType ) {
					return prefabInfo;
				}
			}
			return null;
		}
		
		// -------------------------------------------
		// プレハブの存在
		// -------------------------------------------
		public bool ExistsPrefab( string prefabName, PrefabDatabaseType prefabType ) {
			// True when an entry with this short name and type is registered, whether or not its
			// asset actually loaded.
			foreach( PrefabInfo prefabInfo in f_prefabs ) {
				if( prefabInfo.name == prefabName && prefabInfo.type == prefabType ) {
					return true;
				}
			}
			return false;
		}

		// -------------------------------------------
		// プレハブの存在
		// -------------------------------------------
		public bool ExistsPrefab( string[] prefabNames, PrefabDatabaseType prefabType ) {
			// Stops at the first name that is not registered; an empty array gives true.
			foreach( string prefabName in prefabNames ) {
				if( ExistsPrefab( prefabName, prefabType ) == false ) return false;
			}
			return true;
		}

		// -------------------------------------------
		// Imageプレハブの読み込み
		// -------------------------------------------
		public void LoadImage( string imageName, string path="SpritePrefabs/image/" ) {
			// Fixes the Image type; the default folder can be replaced per call.
			LoadPrefabSync( imageName, path, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// Imageプレハブの読み込み
		// -------------------------------------------
		public void LoadImage( string[] imageNames, string path="SpritePrefabs/image/" ) {
			LoadPrefabSync( imageNames, path, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// Imageプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadImageAsync( string imageName, string path="SpritePrefabs/image/" ) {
			// Queued image loads are registered by LoadPrefab on later frames, two entries per
			// frame.
			LoadPrefabAsync( imageName, path, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// Imageプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadImageAsync( string[] imageNames, string path="SpritePrefabs/image/" ) {
			LoadPrefabAsync( imageNames, path, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// Imageプレハブの解放
		// -------------------------------------------
		public void UnloadImage( string imageName ) {
			// Lowers the count of the Image entry registered under this name, dropping it at zero.
			UnloadPrefab( imageName, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// Imageプレハブの解放
		// -------------------------------------------
		public void UnloadImage( string[] imageNames ) {
			UnloadPrefab( imageNames, PrefabDatabaseType.Image );
		}

		// -------------------------------------------
		// Imageプレハブの取得
		// -------------------------------------------
		public GameObject GetImage( string imageName ) {
			// The cast gives null when nothing is registered or the stored asset is not a
			// GameObject.
			return GetPrefab( imageName, PrefabDatabaseType.Image ) as GameObject;
		}
		
		// -------------------------------------------
		// Imageプレハブの存在
		// -------------------------------------------
		public bool ExistsImage( string imageName ) {
			return ExistsPrefab( imageName, PrefabDatabaseType.Image );
		}

		// -------------------------------------------
		// AssetBundleImageの読み込み
		// -------------------------------------------
		public void LoadAssetBundleImage( AssetBundle assetBundle, string imageName ) {
			// Bundle images share the Image type with Resources images, so for a name without '/'
			// an image already loaded from Resources is not read from the bundle; only its count
			// rises.
			LoadPrefabAssetBundle( assetBundle, imageName, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// AssetBundleImageの読み込み
		// -------------------------------------------
		public void LoadAssetBundleImage( AssetBundle assetBundle, string[] imageNames ) {
			LoadPrefabAssetBundle( assetBundle, imageNames, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// AssetBundleImageの解放
		// -------------------------------------------
		public void UnloadAssetBundleImage( string imageName ) {
			// Same as UnloadImage, since bundle and Resources images are kept under the same type.
			UnloadPrefab( imageName, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// AssetBundleImageの解放
		// -------------------------------------------
		public void UnloadAssetBundleImage( string[] imageNames ) {
			UnloadPrefab( imageNames, PrefabDatabaseType.Image );
		}
		
		// -------------------------------------------
		// Animationプレハブの読み込み
		// -------------------------------------------
		public void LoadAnimation( string animationName, string path="SpritePrefabs/animation/" ) {
			// Animation entries use "SpritePrefabs/animation/" by default and are returned as
			// GameObject by GetAnimation.
			LoadPrefabSync( animationName, path, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// Animationプレハブの読み込み
		// -------------------------------------------
		public void LoadAnimation( string[] animationNames, string path="SpritePrefabs/animation/" ) {
			LoadPrefabSync( animationNames, path, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// Animationプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadAnimationAsync( string animationName, string path="SpritePrefabs/animation/" ) {
			// Queued animation loads follow the same two-per-frame draining as other queued
			// requests.
			LoadPrefabAsync( animationName, path, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// Animationプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadAnimationAsync( string[] animationNames, string path="SpritePrefabs/animation/" ) {
			LoadPrefabAsync( animationNames, path, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// Animationプレハブの解放
		// -------------------------------------------
		public void UnloadAnimation( string animationName ) {
			UnloadPrefab( animationName, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// Animationプレハブの解放
		// -------------------------------------------
		public void UnloadAnimation( string[] animationName ) {
			UnloadPrefab( animationName, PrefabDatabaseType.Animation );
		}

		// -------------------------------------------
		// Animationプレハブの取得
		// -------------------------------------------
		public GameObject GetAnimation( string animationName ) {
			return GetPrefab( animationName, PrefabDatabaseType.Animation ) as GameObject;
		}
		
		// -------------------------------------------
		// Animationプレハブの存在
		// -------------------------------------------
		public bool ExistsAnimation( string animationName ) {
			return ExistsPrefab( animationName, PrefabDatabaseType.Animation );
		}

		// -------------------------------------------
		// AssetBundleAnimationの読み込み
		// -------------------------------------------
		public void LoadAssetBundleAnimation( AssetBundle assetBundle, string animationName ) {
			LoadPrefabAssetBundle( assetBundle, animationName, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// AssetBundleAnimationの読み込み
		// -------------------------------------------
		public void LoadAssetBundleAnimation( AssetBundle assetBundle, string[] animationNames ) {
			LoadPrefabAssetBundle( assetBundle, animationNames, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// AssetBundleAnimationの解放
		// -------------------------------------------
		public void UnloadAssetBundleAnimation( string animationName ) {
			UnloadPrefab( animationName, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// AssetBundleAnimationの解放
		// -------------------------------------------
		public void UnloadAssetBundleAnimation( string[] animationNames ) {
			UnloadPrefab( animationNames, PrefabDatabaseType.Animation );
		}
		
		// -------------------------------------------
		// Modelプレハブの読み込み
		// -------------------------------------------
		public void LoadModel( string modelName, string path="ModelPrefabs/model/" ) {
			// Model entries load synchronously from "ModelPrefabs/model/" unless a folder is
			// given.
			LoadPrefabSync( modelName, path, PrefabDatabaseType.Model );
		}
		
		// -------------------------------------------
		// Modelプレハブの読み込み
		// -------------------------------------------
		public void LoadModel( string[] modelNames, string path="ModelPrefabs/model/" ) {
			LoadPrefabSync( modelNames, path, PrefabDatabaseType.Model );
		}
		
		// -------------------------------------------
		// Modelプレハブの解放
		// -------------------------------------------
		public void UnloadModel( string modelName ) {
			UnloadPrefab( modelName, PrefabDatabaseType.Model );
		}
		
		// -------------------------------------------
		// Modelプレハブの解放
		// -------------------------------------------
		public void UnloadModel( string[] modelNames ) {
			UnloadPrefab( modelNames, PrefabDatabaseType.Model );
		}

		// -------------------------------------------
		// Modelプレハブの取得
		// -------------------------------------------
		public GameObject GetModel( string modelName ) {
			return GetPrefab( modelName, PrefabDatabaseType.Model ) as GameObject;
		}
		
		// -------------------------------------------
		// Modelプレハブの存在
		// -------------------------------------------
		public bool ExistsModel( string modelName ) {
			return ExistsPrefab( modelName, PrefabDatabaseType.Model );
		}

		// -------------------------------------------
		// AssetBundleModelの読み込み
		// -------------------------------------------
		public void LoadAssetBundleModel( AssetBundle assetBundle, string modelName ) {
			LoadPrefabAssetBundle( assetBundle, modelName, PrefabDatabaseType.Model );
		}
		
		// -------------------------------------------
		// AssetBundleModelの読み込み
		// -------------------------------------------
		public void LoadModel( AssetBundle assetBundle, string[] modelNames ) {
			// Despite its Resources-style name, this overload loads every name from the bundle, as
			// LoadAssetBundleModel does for one name.
			LoadPrefabAssetBundle( assetBundle, modelNames, PrefabDatabaseType.Model );
		}
		
		// -------------------------------------------
		// AssetBundleModelの解放
		// -------------------------------------------
		public void UnloadAssetBundleModel( string modelName ) {
			UnloadPrefab( modelName, PrefabDatabaseType.Model );
		}
		
		// -------------------------------------------
		// AssetBundleModelの解放
		// -------------------------------------------
		public void UnloadAssetBundleModel( string[] modelNames ) {
			UnloadPrefab( modelNames, PrefabDatabaseType.Model );
		}

		// -------------------------------------------
		// Menuプレハブの読み込み
		// -------------------------------------------
		public void LoadMenu( string menuName, string path="MenuPrefab/menu/" ) {
			// Menu entries use "MenuPrefab/menu/" by default.
			LoadPrefabSync( menuName, path, PrefabDatabaseType.Menu );
		}
		
		// -------------------------------------------
		// Menuプレハブの読み込み
		// -------------------------------------------
		public void LoadMenu( string[] menuNames, string path="MenuPrefab/menu/" ) {
			LoadPrefabSync( menuNames, path, PrefabDatabaseType.Menu );
		}
		
		// -------------------------------------------
		// Menuプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadMenuAsync( string menuName, string path="MenuPrefab/menu/" ) {
			LoadPrefabAsync( menuName, path, PrefabDatabaseType.Menu );
		}
		
		// -------------------------------------------
		// Menuプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadMenuAsync( string[] menuNames, string path="MenuPrefab/menu/" ) {
			LoadPrefabAsync( menuNames, path, PrefabDatabaseType.Menu );
		}
		
		// -------------------------------------------
		// Menuプレハブの解放
		// -------------------------------------------
		public void UnloadMenu( string menuName ) {
			UnloadPrefab( menuName, PrefabDatabaseType.Menu );
		}
		
		// -------------------------------------------
		// Menuプレハブの解放
		// -------------------------------------------
		public void UnloadMenu( string[] menuNames ) {
			UnloadPrefab( menuNames, PrefabDatabaseType.Menu );
		}

		// -------------------------------------------
		// Menuプレハブの取得
		// -------------------------------------------
		public GameObject GetMenu( string menuName ) {
			return GetPrefab( menuName, PrefabDatabaseType.Menu ) as GameObject;
		}
		
		// -------------------------------------------
		// Menuプレハブの存在
		// -------------------------------------------
		public bool ExistsMenu( string menuName ) {
			return ExistsPrefab( menuName, PrefabDatabaseType.Menu );
		}

		// -------------------------------------------
		// Menuプレハブの存在
		// -------------------------------------------
		public bool ExistsMenu( string[] menuNames ) {
			// True only when every menu name is registered.
			return ExistsPrefab( menuNames, PrefabDatabaseType.Menu );
		}

		// -------------------------------------------
		// Fontプレハブの読み込み
		// -------------------------------------------
		public void LoadFont( string fontName, string path="FontPrefabs/" ) {
			// Font entries are loaded as GameObject prefabs, so GetFont returns the prefab object
			// and not a font asset.
			LoadPrefabSync( fontName, path, PrefabDatabaseType.Font );
		}
		
		// -------------------------------------------
		// Fontプレハブの読み込み
		// -------------------------------------------
		public void LoadFont( string[] fontNames, string path="FontPrefabs/" ) {
			LoadPrefabSync( fontNames, path, PrefabDatabaseType.Font );
		}
		
		// -------------------------------------------
		// Fontプレハブの解放
		// -------------------------------------------
		public void UnloadFont( string fontName ) {
			UnloadPrefab( fontName, PrefabDatabaseType.Font );
		}
		
		// -------------------------------------------
		// Fontプレハブの解放
		// -------------------------------------------
		public void UnloadFont( string[] fontNames ) {
			UnloadPrefab( fontNames, PrefabDatabaseType.Font );
		}

		// -------------------------------------------
		// Fontプレハブの取得
		// -------------------------------------------
		public GameObject GetFont( string fontName ) {
			return GetPrefab( fontName, PrefabDatabaseType.Font ) as GameObject;
		}
		
		// -------------------------------------------
		// Fontプレハブの存在
		// -------------------------------------------
		public bool ExistsFont( string fontName ) {
			return ExistsPrefab( fontName, PrefabDatabaseType.Font );
		}

		// -------------------------------------------
		// テキストの読み込み
		// -------------------------------------------
		public void LoadText( string textName, string path="TextPrefabs/" ) {
			// Unlike the prefab loads, this keeps no count and does not check for an existing
			// entry, so each call adds a new TextInfo and the lookups return the first one added.
			string[] pathData = textName.Split ('/');
			string name = pathData[pathData.Length-1];

			// テキストの登録
			TextInfo textInfo = new TextInfo();
			textInfo.type = PrefabDatabaseType.Text;
			// A missing or non-text asset leaves prefab null, and reading prefab.text below then
			// throws a NullReferenceException.
			textInfo.prefab = Resources.Load(path+textName) as TextAsset;
			textInfo.name = name;
			
			string text = textInfo.prefab.text;
			System.Text.StringBuilder textLine = new System.Text.StringBuilder();
			// Splits on "\r\n", a lone '\r' or a lone '\n', each ending one line. Example:
			// "a\r\nb\n" gives "a", "b" and a final empty string, because the text after the last
			// break is always added; an empty file gives one empty line.
			for( int i=0; i<text.Length; i++ ) {
				if( text[i] == '\r' || text[i] == '\n' ) {
					textInfo.textLines.Add( textLine.ToString() );
					textLine.Remove( 0, textLine.Length );
					// Skips the '\n' of a "\r\n" pair so that the pair ends only one line.
					if( text[i] == '\r' && i+1 < text.Length && text[i+1] == '\n' ) i++;
				} else {
					textLine.Append( text[i] );
				}
			}
			textInfo.textLines.Add( textLine.ToString() );
			
			f_texts.Add ( textInfo );
		}
		
		// -------------------------------------------
		// テキストの読み込み
		// -------------------------------------------
		public void LoadText( string[] textNames, string path="TextPrefabs/" ) {
			foreach( string textName in textNames ) {
				LoadText( textName, path );
			}
		}
		
		// -------------------------------------------
		// テキストの解放
		// -------------------------------------------
		public void UnloadText( string textName ) {
			// Matches on the last '/' segment and removes only the first matching entry, so a text
			// loaded twice needs two unloads; the break keeps the loop from continuing over the
			// changed list.
			string[] pathData = textName.Split ('/');
			string name = pathData[pathData.Length-1];
			foreach( TextInfo textInfo in f_texts ) {
				if( textInfo.name == name && textInfo.type == PrefabDatabaseType.Text ) {
					f_texts.Remove( textInfo );
					break;
				}
			}
			f_texts.RemoveAll( ( TextInfo e ) => { return e == null; } );
		}
		
		// -------------------------------------------
		// テキストの解放
		// -------------------------------------------
		public void UnloadText( string[] textNames ) {
			foreach( string textName in textNames ) {
				UnloadText( textName );
			}
		}
		
		// -------------------------------------------
		// テキストの取得
		// -------------------------------------------
		public TextAsset GetText( string textName ) {
			// Expects the short name: a text loaded as "story/intro" is found as "intro".
			foreach( TextInfo textInfo in f_texts ) {
				if( textInfo.name == textName && textInfo.type == PrefabDatabaseType.Text ) {
					return textInfo.prefab;
				}
			}
			return null;
		}
		
		// -------------------------------------------
		// テキストの情報を取得
		// -------------------------------------------
		public TextInfo GetTextInfo( string textName ) {
			// Gives access to textLines, the split form of the same asset GetText returns.
			foreach( TextInfo textInfo in f_texts ) {
				if( textInfo.name == textName && textInfo.type == PrefabDatabaseType.Text ) {
					return textInfo;
				}
			}
			return null;
		}
		
		// -------------------------------------------
		// テキストの存在
		// -------------------------------------------
		public bool ExistsText( string textName ) {
			foreach( TextInfo textInfo in f_texts ) {
				if( textInfo.name == textName && textInfo.type == PrefabDatabaseType.Text ) {
					return true;
				}
			}
			return false;
		}

		// -------------------------------------------
		// Textureプレハブの読み込み
		// -------------------------------------------
		public void LoadTexture( string textureName, string path="TexturePrefab/texture/" ) {
			// Texture is the one type that LoadPrefabSync loads as Texture2D, which is why
			// GetTexture casts to Texture2D.
			LoadPrefabSync( textureName, path, PrefabDatabaseType.Texture );
		}
		
		// -------------------------------------------
		// Textureプレハブの読み込み
		// -------------------------------------------
		public void LoadTexture( string[] textureNames, string path="TexturePrefab/texture/" ) {
			LoadPrefabSync( textureNames, path, PrefabDatabaseType.Texture );
		}
		
		// -------------------------------------------
		// Textureプレハブの解放
		// -------------------------------------------
		public void UnloadTexture( string textureName ) {
			UnloadPrefab( textureName, PrefabDatabaseType.Texture );
		}
		
		// -------------------------------------------
		// Textureプレハブの解放
		// -------------------------------------------
		public void UnloadTexture( string[] textureNames ) {
			UnloadPrefab( textureNames, PrefabDatabaseType.Texture );
		}

		// -------------------------------------------
		// Textureプレハブの取得
		// -------------------------------------------
		public Texture2D GetTexture( string textureName ) {
			// Null when the name is unknown or its load failed.
			return GetPrefab( textureName, PrefabDatabaseType.Texture ) as Texture2D;
		}
		
		// -------------------------------------------
		// Textureプレハブの存在
		// -------------------------------------------
		public bool ExistsTexture( string textureName ) {
			return ExistsPrefab( textureName, PrefabDatabaseType.Texture );
		}

		// -------------------------------------------
		// Textureプレハブの存在
		// -------------------------------------------
		public bool ExistsTexture( string[] textureNames ) {
			return ExistsPrefab( textureNames, PrefabDatabaseType.Texture );
		}
		
		// -------------------------------------------
		// Objectプレハブの読み込み
		// -------------------------------------------
		public void LoadObject( string objectName, string path="ObjectPrefab/object/" ) {
			// Object entries keep the loaded GameObject, and GetObject returns it without a cast.
			LoadPrefabSync( objectName, path, PrefabDatabaseType.Object );
		}
		
		// -------------------------------------------
		// Objectプレハブの読み込み
		// -------------------------------------------
		public void LoadObject( string[] objectNames, string path="ObjectPrefab/object/" ) {
			LoadPrefabSync( objectNames, path, PrefabDatabaseType.Object );
		}
		
		// -------------------------------------------
		// Objectプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadObjectAsync( string objectName, string path="ObjectPrefab/object/" ) {
			// Queued Object loads are registered by LoadPrefab on later frames, two entries per
			// frame.
			LoadPrefabAsync( objectName, path, PrefabDatabaseType.Object );
		}
		
		// -------------------------------------------
		// Objectプレハブの非同期読み込み
		// -------------------------------------------
		public void LoadObjectAsync( string[] objectNames, string path="ObjectPrefab/object/" ) {
			LoadPrefabAsync( objectNames, path, PrefabDatabaseType.Object );
		}
		
		// -------------------------------------------
		// Objectプレハブの解放
		// -------------------------------------------
		public void UnloadObject( string objectName ) {
			UnloadPrefab( objectName, PrefabDatabaseType.Object );
		}
		
		// -------------------------------------------
		// Objectプレハブの解放
		// -------------------------------------------
		public void UnloadObject( string[] objectNames ) {
			UnloadPrefab( objectNames, PrefabDatabaseType.Object );
		}

		// -------------------------------------------
		// Objectプレハブの取得
		// -------------------------------------------
		public Object GetObject( string objectName ) {
			// Returned as UnityEngine.Object; callers cast it themselves.
			return GetPrefab( objectName, PrefabDatabaseType.Object );
		}
		
		// -------------------------------------------
		// Objectプレハブの存在
		// -------------------------------------------
		public bool ExistsObject( string objectName ) {
			return ExistsPrefab( objectName, PrefabDatabaseType.Object );
		}

		// -------------------------------------------
		// Objectプレハブの存在
		// -------------------------------------------
		public bool ExistsObject( string[] objectNames ) {
			return ExistsPrefab( objectNames, PrefabDatabaseType.Object );
		}
	}
}
