/*
 * Static helpers that load single assets or arrays of assets from Resources by joining a folder
 * prefix and a name, with no caching or use counts. Array overloads return one slot per name in
 * the same order, with null where an asset is missing or of another type, except LoadBinary, which
 * joins bytes. UnloadUnused asks Resources to free assets that nothing references.
 */
using UnityEngine;

namespace Evlelia {
	public class ResourceLoader : Object {
		public ResourceLoader() {
		}
		public static TextAsset LoadText( string name, string path="TextPrefabs/" ) {
			// The folder and name are joined with no separator, so a custom folder needs its
			// trailing '/'.
			return Resources.Load(path+name) as TextAsset;
		}
		public static TextAsset[] LoadText( string[] names, string path="TextPrefabs/" ) {
			// Example: names {"a", "b"} with "a" missing give {null, b's asset}; the array length
			// always equals names.Length.
			TextAsset[] textAssets = new TextAsset[names.Length];
			int index = 0;
			foreach( string name in names ) {
				textAssets[ index++ ] = LoadText(name,path);
			}
			return textAssets;
		}
		public static Texture2D LoadTexture2D( string name, string path="Textures/" ) {
			// Null when the asset is missing or is not a Texture2D.
			return Resources.Load(path+name) as Texture2D;
		}
		public static Texture2D[] LoadTexture2D( string[] names, string path="Textures/" ) {
			Texture2D[] textures = new Texture2D[names.Length];
			int index = 0;
			foreach( string name in names ) {
				textures[ index++ ] = LoadTexture2D(name,path);
			}
			return textures;
		}
		public static AudioClip LoadAudioClip( string name, string path="SoundPrefabs/" ) {
			return Resources.Load(path+name) as AudioClip;
		}
		public static AudioClip[] LoadAudioClip( string[] names, string path="SoundPrefabs/" ) {
			AudioClip[] audios = new AudioClip[names.Length];
			int index = 0;
			foreach( string name in names ) {
				audios[ index++ ] = LoadAudioClip(name,path);
			}
			return audios;
		}
		public static SsAnimation LoadAnimation( string name, string path="SpritePrefabs/animation/" ) {
			return Resources.Load(path+name) as SsAnimation;
		}
		/// <summary>
		/// This default has its trailing slash, so "x" resolves to "SpritePrefabs/animation/x",
		/// like the single-name overload.
		/// </summary>
		public static SsAnimation[] LoadAnimation( string[] names, string path="SpritePrefabs/animation/" ) {
			SsAnimation[] animations = new SsAnimation[names.Length];
			int index = 0;
			foreach( string name in names ) {
				animations[ index++ ] = LoadAnimation( name, path );
			}
			return animations;
		}
		public static TextAsset LoadBinary( string name, string path="BinaryPrefabs/" ){
			return Resources.Load(path+name) as TextAsset;
		}
		public static byte[] LoadBinary( string[] names, string path="BinaryPrefabs/" ) {
			// Each listed name is loaded in order and the bytes are joined into one array.
			System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
			foreach( string name in names ) {
				// Each part is read as a TextAsset's raw bytes; a missing part leaves binaryAssets
				// null, reading its bytes then throws, and no partial array is returned.
				TextAsset binaryAssets = Resources.Load(path+name,typeof(TextAsset)) as TextAsset;
				bytes.AddRange( binaryAssets.bytes );
			}
			return bytes.ToArray();
		}
		public static PhysicMaterial LoadPhysicMaterial( string name, string path="Materials/" ) {
			return Resources.Load(path+name) as PhysicMaterial;
		}
		public static PhysicMaterial[] LoadPhysicMaterial( string[] names, string path="Materials/" ) {
			PhysicMaterial[] materials = new PhysicMaterial[names.Length];
			int index = 0;
			foreach( string name in names ) {
				materials[ index++ ] = LoadPhysicMaterial(name,path);
			}
			return materials;
		}
		public static void UnloadUnused() {
			// Resources.UnloadUnusedAssets frees only assets that nothing still references, so
			// assets held elsewhere stay loaded.
			Resources.UnloadUnusedAssets();
		}
	}
}
