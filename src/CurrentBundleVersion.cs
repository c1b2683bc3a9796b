// バージョンの仕様は Semantic Versioning 2.0.0を使用する。
// http://semver.org/
public static class CurrentBundleVersion {
	// AssetBundle用バージョン
	// バージョン変更の時は、バンドルは全て再作成してアップデートすること
	public static readonly string version = "1.1.0";
}
