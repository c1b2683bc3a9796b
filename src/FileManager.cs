/*
 * Persists three kinds of save data (system, game and Bakatako data) as AES-encrypted JSON,
 * keeping each in two files: a primary in a Documents directory and a backup in Library/Caches,
 * both resolved relative to the parent of Application.persistentDataPath. Saving serializes the
 * entity with JsonFx, encrypts it into hex text holding the IV and then the ciphertext, converts
 * that hex back to bytes and writes the same bytes to both files. Loading reverses the chain on
 * the primary file and falls back to the backup when the primary is missing, empty or fails to
 * decode. A successful backup load is saved again at once, so both files are rewritten from it.
 * SaveFile and LoadFile share the static stream fields, so each call closes whatever is left in
 * them before opening its own.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using System.IO;
using System.Text;
using JsonFx.Json;

namespace Evlelia{
	/// <summary>
	/// ファイルマネージャークラス：.
	/// </summary>
	public class FileManager : UnityEngine.Object{

		/// <summary>
		/// Each data kind has a primary file name, a backup file name and a key string whose UTF-8
		/// bytes become the AES key; that byte count must be a valid AES key size (16, 24 or 32),
		/// otherwise setting aes.Key throws and the save or load lands in its catch.
		/// </summary>
		public const string SYSTEM_DATA_FILE_NAME		= "SystemData.bin";		//! システムデータファイル名.
		public const string SYSTEM_DATA_FILE_NAME_CACHE	= "mvSGSMDvSnLrZmBn";	//! システムデータ予備ファイル名.
		public const string SYSTEM_DATA_FILE_KEY		= "PLACEHOLDER_KEY1";	//! システムデータファイル暗号化キー.

		/// <summary>
		/// Game data uses its own pair of files and its own key, separate from the system data.
		/// </summary>
		public const string GAME_DATA_FILE_NAME			= "GameData.bin";		//! ゲームデータファイル名.
		public const string GAME_DATA_FILE_NAME_CACHE	= "JEeXNyiHYbGERDCW";	//! ゲームデータ予備ファイル名.
		public const string GAME_DATA_FILE_KEY			= "PLACEHOLDER_KEY2";	//! ゲームデータファイル暗号化キー.

		public const string BAKATAKO_DATA_FILE_NAME			= "BakaData.bin";		//! バカ多機能データファイル名.
		public const string BAKATAKO_DATA_FILE_NAME_CACHE	= "NFeUUParLaFzKpGc";	//! バカ多機能データ予備ファイル名.
		public const string BAKATAKO_DATA_FILE_KEY			= "PLACEHOLDER_KEY3";	//! バカ多機能データファイル暗号化キー.

		/// <summary>
		/// Both directory constants start and end with a slash because GetUserDir and GetCacheDir
		/// append them to a path, and callers then append the file name with no separator.
		/// </summary>
		public const string USER_DIR_PATH		= "/Documents/";		//! ドキュメントパス.
		public const string CACHE_DIR_PATH		= "/Library/Caches/";	//! キャッシュパス.

		/// <summary>
		/// While a call is working these fields hold its open streams, and they are set back to
		/// null after closing; if an exception interrupts a call, the stream stays here until the
		/// next SaveFile or LoadFile closes it.
		/// </summary>
		private static System.IO.BinaryReader f_binaryReader;	//! ファイル読み込みストリーム.
		private static System.IO.BinaryWriter f_binaryWriter;	//! ファイル書き込みストリーム.
		private static System.IO.FileStream f_fileStream = null;	//! ファイルストリーム.

		/**
		 * ファイル保存.
		 * @param[in]	dirPath		: ディレクトリパス.
		 * @param[in]	fileName	: ファイル名.
		 * @param[in]	fileData	: ファイルデータ.
		 */
		public static void SaveFile(string dirPath, string fileName, byte[] fileData){
			// Every exception (directory creation, opening, writing) is swallowed, so callers get
			// no signal that a write failed.
			try{
				// ディレクトリが無ければ作成する.
				if(!Directory.Exists(dirPath)){
					Directory.CreateDirectory(dirPath);
				}

				// Close anything an interrupted earlier call left in the shared fields before
				// reusing them.
				if(f_fileStream != null){
					f_fileStream.Close();
					f_fileStream = null;
				}
				if(f_binaryWriter != null){
					f_binaryWriter.Close();
					f_binaryWriter = null;
				}

				// dirPath must end with a separator because the name is concatenated directly;
				// GetUserDir and GetCacheDir supply the trailing slash.
				string filePath = dirPath + fileName;
				
				// ファイル書き込みストリーム取得.
				f_fileStream = new FileStream(filePath, FileMode.OpenOrCreate);
				// FileMode.OpenOrCreate does not truncate an existing file, so writing fewer bytes
				// than it held would leave its old tail in place; SaveUserFile and SaveCacheFile
				// delete the file first so the write starts from zero length.
				f_binaryWriter = new BinaryWriter(f_fileStream);

				// ファイル書き込み.
				f_binaryWriter.Write(fileData);

				// ファイルストリーム解放.
				f_binaryWriter.Close();
				f_binaryWriter = null;
				f_fileStream.Close();
				f_fileStream = null;

			}catch(System.Exception){
			}
		}

		/**
		 * ファイル読み込み.
		 * @return		ファイルデータ.
		 */
		public static byte[] LoadFile(string dirPath, string fileName){
			// Returns null in three cases: the file is missing, reading throws, or the file is
			// empty; callers test only for null.
			string filePath = dirPath + fileName;
			byte[] fileData = null;

			try{
				if(f_fileStream != null){
					f_fileStream.Close();
					f_fileStream = null;
				}
				if(f_binaryReader != null){
					f_binaryReader.Close();
					f_binaryReader = null;
				}

				// ファイルが存在する場合.
				if(File.Exists(filePath)){
					// ファイル読み込みストリーム取得.
					f_fileStream = new FileStream(filePath, FileMode.Open);
					// The whole file is read in one ReadBytes call, sized by the stream length
					// cast to int.
					f_binaryReader = new BinaryReader(f_fileStream);
				
					// ファイル読み込み.
					fileData = f_binaryReader.ReadBytes((int)(f_binaryReader.BaseStream.Length));

					// ファイルストリーム解放.
					f_binaryReader.Close();
					f_binaryReader = null;
					f_fileStream.Close();
					f_fileStream = null;
				}

			}catch(System.Exception){
				return null;
			}
			// An empty file is reported as null, so a zero-length save looks the same as a missing
			// one and sends the Load*Data methods to their backup fallback.
			if(fileData != null && fileData.Length == 0){
				fileData = null;
			}
			return fileData;
		}

		/**
		 * ユーザーファイル保存.
		 * @param[in]	fileName	: ファイル名.
		*/
		public static void SaveUserFile(string fileName, byte[] fileData){
			// 書込みが失敗する場合があるので一度削除しておく.
			FileManager.DeleteUserFile(fileName);
			// Because the file was deleted just before, OpenOrCreate creates it fresh and the file
			// ends up holding exactly fileData.
			FileManager.SaveFile(GetUserDir(), fileName, fileData);
		}

		/**
		 * ユーザーファイル読み込み.
		 * @param[in]	fileName	: ファイル名.
		 * @return		ファイルデータ(見つからなかった場合はnull).
		 */
		public static byte[] LoadUserFile(string fileName){
			return FileManager.LoadFile(GetUserDir(), fileName);
		}
		
		/**
		 * ユーザーファイル削除.
		 * @param[in]	fileName	: ファイル名.
		 */
		public static void DeleteUserFile(string fileName){
			// Deletion happens only when the file exists, so a first save with no earlier file
			// goes ahead normally.
			string filePath = GetUserDir() + fileName;

			// 見つからなかったら終了.
			if(File.Exists(filePath)){
				File.Delete(filePath);
			}
		}

		/**
		 * キャッシュファイル保存.
		 * @param[in]	fileName	: ファイル名.
		 */
		public static void SaveCacheFile(string fileName, byte[] fileData){
			// 書込みが失敗する場合があるので一度削除しておく.
			FileManager.DeleteCacheFile(fileName);
			// Same delete-then-write order as SaveUserFile, in the cache directory.
			FileManager.SaveFile(GetCacheDir(), fileName, fileData);
		}

		/**
		 * キャッシュファイル読み込み.
		 * @param[in]	fileName	: ファイル名.
		 * @return		ファイルデータ(見つからなかった場合はnull).
		 */
		public static byte[] LoadCacheFile(string fileName){
			return FileManager.LoadFile(GetCacheDir(), fileName);
		}
		
		/**
		 * キャッシュファイル削除.
		 * @param[in]	fileName	: ファイル名.
		 */
		public static void DeleteCacheFile(string fileName){
			string filePath = GetCacheDir() + fileName;

			// 見つからなかったら終了.
			if(File.Exists(filePath)){
				File.Delete(filePath);
			}
		}

		/**
		 * キャッシュファイル存在確認.
		 * @param[in]	fileName	: ファイル名.
		 * @return		存在する場合true.
		 */
		public static bool ExistsCacheFile(string fileName){
			string filePath = GetCacheDir() + fileName;

			if(File.Exists(filePath)){
				return true;
			}
			return false;
		}

		/**
		 * キャッシュファイル修正.
		 * @param[in]	fileName	: ファイル名.
		 * @param[in]	fileRenama	: 変更ファイル名.
		 */
		public static void RenameChachFile(string fileName, string fileRenama){
			// Renames a file inside the cache directory, replacing any file already at the new
			// name.
			string beforeFilePath = GetCacheDir() + fileName;
			string afterFilePath = GetCacheDir() + fileRenama;

			// File.Move throws if the destination exists, so the target is removed first; a
			// missing source still throws out of this method, because nothing here catches it.
			if(File.Exists(afterFilePath)){
				File.Delete(afterFilePath);
			}

			File.Move(beforeFilePath, afterFilePath);
		}
		
		
		//=========================================================================
		// システムデータ管理
		//=========================================================================
		/**
		 * システムデータを保存.
		 * @param[in]	entity	: システムデータエンティティ.
		 * @return		なし.
		 */
		public static void SaveSystemData(SaveSystemDataEntity entity){
			// データ更新がされていたらファイルを保存する.
			if(entity.updated == true){
				// The flag is cleared before serializing, so the stored JSON carries updated =
				// false and a freshly loaded entity is not treated as dirty; repeated calls then
				// skip unchanged data.
				entity.updated = false;

				string jsonData = null;
				string hexData = null;
				byte[] binaryData = null;
				// errorFlg keeps the two file writes outside the try, so nothing is written unless
				// serialization and encryption both succeeded.
				bool errorFlg = false;
				
				try {
					// システムデータをjsonエンコード.
					jsonData = JsonWriter.Serialize(entity);

					// システムデータを暗号化.
					hexData = FileManager.EncryptionAES(SYSTEM_DATA_FILE_KEY, jsonData);
					// EncryptionAES returns hex, which is turned back into raw bytes so the file
					// holds the 16 IV bytes followed by the ciphertext.
					binaryData = FileManager.HexToBinary(hexData);

				}catch(Exception){
					errorFlg = true;
				}

				if(errorFlg == false){
					// システムデータバイナリを書き込み保存.
					FileManager.SaveUserFile(SYSTEM_DATA_FILE_NAME, binaryData);
					// The same bytes go to the backup; SaveFile swallows its own errors, so a
					// failed primary write does not stop this one.
					FileManager.SaveCacheFile(SYSTEM_DATA_FILE_NAME_CACHE, binaryData);

				}

			}
		}

		/**
		 * システムデータを読み込み.
		 * @param		なし.
		 * @return		システムデータ.
		 */
		public static SaveSystemDataEntity LoadSystemData(){
			// The primary file comes first; null here means it is missing, empty or unreadable.
			byte[] binaryData = FileManager.LoadUserFile(SYSTEM_DATA_FILE_NAME);

			if(binaryData == null){
				return LoadSystemDataCache();
			}
			string hexData = null;
			string jsonData = null;
			SaveSystemDataEntity entity = null;

			try {
				// システムデータを読み込み.
				hexData = FileManager.BinaryToHex(binaryData);
	
				// システムデータを複合化.
				jsonData = FileManager.DecryptionAES(SYSTEM_DATA_FILE_KEY, hexData);
	
				// システムデータをデータを構造体にデコードする.
				entity = JsonReader.Deserialize<SaveSystemDataEntity>(jsonData);
	
			}catch(Exception){
				// Any decode failure (bad hex, a decryption error, malformed JSON) falls back to
				// the backup copy instead of returning null.
				return LoadSystemDataCache();
			}

			return entity;
		}

		/**
		 * システムデータ予備を読み込み.
		 * @param		なし.
		 * @return		システムデータ.
		 */
		public static SaveSystemDataEntity LoadSystemDataCache(){
			// Backup-only path that returns null when the backup is absent, empty or undecodable,
			// so a null from LoadSystemData means neither copy was usable.
			byte[] binaryData = FileManager.LoadCacheFile(SYSTEM_DATA_FILE_NAME_CACHE);

			if(binaryData == null){
				return null;
			}
			string hexData = null;
			string jsonData = null;
			SaveSystemDataEntity entity = null;

			try {
				// システムデータを読み込み.
				hexData = FileManager.BinaryToHex(binaryData);

				// システムデータを復号化.
				jsonData = FileManager.DecryptionAES(SYSTEM_DATA_FILE_KEY, hexData);

				// システムデータをデータを構造体にデコードする.
				entity = JsonReader.Deserialize<SaveSystemDataEntity>(jsonData);

				// セーブをする.
				entity.updated = true;
				// updated is forced to true because SaveSystemData writes only entities marked
				// updated; the save then rewrites the primary and the backup from this entity. If
				// Deserialize yields null, setting the property throws and the method returns
				// null.
				FileManager.SaveSystemData(entity);

			}catch(Exception){
				return null;
			}

			return entity;
		}

		//=========================================================================
		// ゲームデータ管理
		//=========================================================================
		/**
		 * ゲームデータを保存.
		 * @param[in]	entity	: ゲームデータエンティティ.
		 * @return		なし.
		 */
		public static void SaveGameData(SaveGameDataEntity entity){
			// Unlike SaveSystemData there is no updated check, so every call encrypts and writes
			// both files.
			string jsonData = null;
			string hexData = null;
			byte[] binaryData = null;
			bool errorFlg = false;
					
			try {
				// システムデータをjsonエンコード.
				jsonData = JsonWriter.Serialize(entity);

				// システムデータを暗号化.
				hexData = FileManager.EncryptionAES(GAME_DATA_FILE_KEY, jsonData);
				binaryData = FileManager.HexToBinary(hexData);

			}catch(Exception){
				errorFlg = true;
			}

			if(errorFlg == false){
				// ゲームデータバイナリを書き込み保存.
				FileManager.SaveUserFile(GAME_DATA_FILE_NAME, binaryData);
				FileManager.SaveCacheFile(GAME_DATA_FILE_NAME_CACHE, binaryData);
			}
		}

		/**
		 * ゲームデータを読み込み.
		 * @param		なし.
		 * @return		ゲームデータ.
		 */
		public static SaveGameDataEntity LoadGameData(){
			// Same primary-then-backup scheme as LoadSystemData, with the game data files and key.
			byte[] binaryData = FileManager.LoadUserFile(GAME_DATA_FILE_NAME);

			if(binaryData == null){
				return LoadGameDataCache();
			}
			string hexData = null;
			string jsonData = null;
			SaveGameDataEntity entity = null;

			try {
				// システムデータを読み込み.
				hexData = FileManager.BinaryToHex(binaryData);

				// システムデータを複合化.
				jsonData = FileManager.DecryptionAES(GAME_DATA_FILE_KEY, hexData);

				// システムデータをデータを構造体にデコードする.
				entity = JsonReader.Deserialize<SaveGameDataEntity>(jsonData);

			}catch(Exception){
				return LoadGameDataCache();
			}

			return entity;
		}

		/**
		 * ゲームデータを読み込み.
		 * @param		なし.
		 * @return		ゲームデータ.
		 */
		public static SaveGameDataEntity LoadGameDataCache(){
			// On success the recovered entity is passed to SaveGameData, which writes it to both
			// the primary and the backup.
			byte[] binaryData = FileManager.LoadCacheFile(GAME_DATA_FILE_NAME_CACHE);

			if(binaryData == null){
				return null;
			}
			string hexData = null;
			string jsonData = null;
			SaveGameDataEntity entity = null;
					
			try {
				// システムデータを読み込み.
				hexData = FileManager.BinaryToHex(binaryData);

				// システムデータを複合化.
				jsonData = FileManager.DecryptionAES(GAME_DATA_FILE_KEY, hexData);

				// システムデータをデータを構造体にデコードする.
				entity = JsonReader.Deserialize<SaveGameDataEntity>(jsonData);

				// セーブをする.
				FileManager.SaveGameData(entity);

			}catch(Exception){
				return null;
			}

			return entity;
		}

		//=========================================================================
		// その他関数
		//=========================================================================
		
		/**
		 * ユーザーディレクトリパス取得.
		 * @param		なし.
		 * @return		ディレクトリパス.
		 */
		public static string GetUserDir(){
			// Appending "/.." and "/Documents/" gives a Documents directory beside the persistent
			// data directory; the ".." segment is left unresolved and the path ends with a slash,
			// e.g. P becomes P/../Documents/.
			string dirPath = Application.persistentDataPath;
			dirPath += "/..";
			dirPath += USER_DIR_PATH;

			return dirPath;
		}

		/**
		 * キャッシュディレクトリパス取得.
		 * @param		なし.
		 * @return		ディレクトリパス.
		 */
		public static string GetCacheDir(){
			// Same construction ending in /Library/Caches/, a Library directory beside the
			// persistent data path.
			string dirPath = Application.persistentDataPath;
			dirPath += "/..";
			dirPath += CACHE_DIR_PATH;

			return dirPath;
		}

		/**
		 * データを暗号化.
		 * @param[in]	key		: キー.
		 * @param[in]	data	: データ.
		 * @return		暗号化したデータ.
		 */
		public static string EncryptionAES(string key, string data) {
			// Produces hex text of a fresh random IV followed by the CBC/PKCS7 ciphertext of the
			// UTF-8 data; DecryptionAES expects exactly this layout.
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.Key = Encoding.UTF8.GetBytes(key);					// キーを格納.
			aes.Mode = CipherMode.CBC;								// 暗号利用モードをCBCに設定.
			aes.Padding = PaddingMode.PKCS7;						// 埋め合わせをPKCS7に設定.
			// A new IV on each call makes the output differ for the same input, which is why the
			// IV is stored with the ciphertext.
			aes.GenerateIV();										// IVをランダムに初期化.
			
			byte[] binaryData = Encoding.UTF8.GetBytes(data);
			
			// 暗号化ストリーム.
			MemoryStream memStream = new MemoryStream();
			CryptoStream cryptStream = new CryptoStream(memStream, aes.CreateEncryptor(), CryptoStreamMode.Write);
			cryptStream.Write(binaryData, 0, binaryData.Length);	// 暗号化したデータを書き込む.
			// FlushFinalBlock writes the last padded block, without which the ciphertext would be
			// incomplete. For example, 20 bytes of JSON pad to 32 bytes of ciphertext, so the
			// result is (16 + 32) * 2 = 96 hex characters.
			cryptStream.FlushFinalBlock();
			
			// 暗号化作成したIVとデータを合わせる.
			string HexIV = BinaryToHex(aes.IV);
			// The IV hex comes first, 32 characters for 16 bytes, and the ciphertext hex follows.
			string encodeData = HexIV + BinaryToHex(memStream.ToArray());

			// 解放.
			aes = null;
			memStream = null;
			cryptStream = null;

			return encodeData;
		}
		
		/**
		 * データを復号化.
		 * @param[in]	key		: キー.
		 * @param[in]	data	: データ.
		 * @return		復号化したデータ.
		 */
		public static string DecryptionAES(string key, string data){
			// No IV is assigned, so the provider's own IV is used; the stored IV is not read as an
			// IV here but decrypted as the first CBC block.
			AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
			aes.Key = Encoding.UTF8.GetBytes(key);					// キーを格納.
			aes.Mode = CipherMode.CBC;								// 暗号利用モードをCBCに設定.
			aes.Padding = PaddingMode.PKCS7;						// 埋め合わせをPKCS7に設定.
					
			byte[] binaryData = HexToBinary(data);					// バイナリに変換.
			
			// 復号化streamに暗号化したデータをダミーで流し込んで、IVだけ先に取り出します。
			MemoryStream memStream = new MemoryStream(binaryData);
			// In CBC each plaintext block is its decrypted ciphertext block XORed with the
			// previous ciphertext block. Decrypting the stored IV as block 0 yields 16 unusable
			// bytes, but block 1 is then XORed with the real IV and comes out correct, as do all
			// later blocks.
			CryptoStream cryptStream = new CryptoStream(memStream, aes.CreateDecryptor(), CryptoStreamMode.Read);

			// Those 16 unusable bytes are read and dropped so the reader starts at the real
			// plaintext; the count must equal the 16-byte AES block size.
			for(int i=0; i<16; i++){
				cryptStream.ReadByte();		// ダミーでデータを1byteを読み込む（16byte分でIVの取得するため）
			}
			// StreamReader decodes the rest of the plaintext (UTF-8 by default, matching
			// EncryptionAES); a padding error shows up as an exception during this read, which the
			// Load*Data callers catch.
			StreamReader sr = new StreamReader(cryptStream);
			string res = sr.ReadToEnd();
			
			// 解放.
			aes = null;
			binaryData = null;
			memStream = null;
			cryptStream = null;
			sr = null;
			
			return res;
		}
		
		/**
		 * バイナリを16進数の文字列に変換.
		 * @param[in]	binary	: バイナリ.
		 * @return		16進数の文字列.
		 */
		public static string BinaryToHex(byte[] binary){
			// BitConverter gives dash-separated upper-case pairs such as "0A-FF"; removing the
			// dashes leaves "0AFF", two characters per byte.
			return BitConverter.ToString(binary).Replace("-", string.Empty);
		}
 
		/**
		 * 16進数の文字列をバイナリに変換.
		 * @param[in]	hex		: 16進数の文字列.
		 * @return		バイナリ.
		 */
		public static byte[] HexToBinary(string hex){
			// The length is hex.Length / 2, so an odd trailing character is ignored; each pair is
			// parsed in base 16, e.g. "0AFF" becomes {0x0A, 0xFF}, and a non-hex pair throws
			// FormatException.
			byte[] binary = new byte[hex.Length / 2];
			int curIndex = 0;
			for (int i = 0; i < binary.Length; i++){
				binary[i] = System.Convert.ToByte(hex.Substring(curIndex, 2), 16);
				curIndex += 2;
			}
 
			return binary;
		}

		//=========================================================================
		// バカ多機能を管理
		//=========================================================================
		/**
		 * バカ多機能を保存.
		 * @param[in]	entity	: バカ多機能エンティティ.
		 * @return		なし.
		 */
		public static void SaveBakatakoData(SaveBakatakoDataEntity entity){
			// Same pipeline as SaveGameData with the Bakatako file names and key, and it writes on
			// every call.
			string jsonData = null;
			string hexData = null;
			byte[] binaryData = null;
			bool errorFlg = false;

			try {
				// バカ多機能データをjsonエンコード.
				jsonData = JsonWriter.Serialize(entity);
				
				// バカ多機能データを暗号化.
				hexData = FileManager.EncryptionAES(BAKATAKO_DATA_FILE_KEY, jsonData);
				binaryData = FileManager.HexToBinary(hexData);

			}catch(Exception){
				errorFlg = true;
			}

			if(errorFlg == false){
				// バカ多機能バイナリを書き込み保存.
				FileManager.SaveUserFile(BAKATAKO_DATA_FILE_NAME, binaryData);
				FileManager.SaveCacheFile(BAKATAKO_DATA_FILE_NAME_CACHE, binaryData);
			}
		}

		/**
		 * バカ多機能を読み込み.
		 * @param		なし.
		 * @return		バカ多機能.
		 */
		public static SaveBakatakoDataEntity LoadBakatakoData(){
			// Primary first, then the backup, as in LoadGameData.
			byte[] binaryData = FileManager.LoadUserFile(BAKATAKO_DATA_FILE_NAME);

			if(binaryData == null){
				return LoadBakatakoDataCache();
			}

			string hexData = null;
			string jsonData = null;
			SaveBakatakoDataEntity entity = null;

			try {
				// バカ多機能データを読み込み.
				hexData = FileManager.BinaryToHex(binaryData);

				// バカ多機能データを複合化.
				jsonData = FileManager.DecryptionAES(BAKATAKO_DATA_FILE_KEY, hexData);

				// バカ多機能データをデータを構造体にデコードする.
				entity = JsonReader.Deserialize<SaveBakatakoDataEntity>(jsonData);

			}catch(Exception){
				return LoadBakatakoDataCache();
			}

			return entity;
		}

		/**
		 * バカ多機能を読み込み.
		 * @param		なし.
		 * @return		バカ多機能.
		 */
		public static SaveBakatakoDataEntity LoadBakatakoDataCache(){
			// The recovered entity is saved again through SaveBakatakoData, so both files are
			// rewritten from the backup copy.
			byte[] binaryData = FileManager.LoadCacheFile(BAKATAKO_DATA_FILE_NAME_CACHE);

			if(binaryData == null){
				return null;
			}

			string hexData = null;
			string jsonData = null;
			SaveBakatakoDataEntity entity = null;
					
			try {
				// バカ多機能データを読み込み.
				hexData = FileManager.BinaryToHex(binaryData);

				// バカ多機能データを複合化.
				jsonData = FileManager.DecryptionAES(BAKATAKO_DATA_FILE_KEY, hexData);

				// バカ多機能データをデータを構造体にデコードする.
				entity = JsonReader.Deserialize<SaveBakatakoDataEntity>(jsonData);

				// セーブをする.
				FileManager.SaveBakatakoData(entity);

			}catch(Exception){
				return null;
			}

			return entity;
		}
	}
}
