/// <summary>
/// Holds fixed asset name strings for effect, level, UI and sound assets.
/// </summary>
internal class StrDataManager
{
	public const string EffectAssetName = "Effect";
	public const string SceneAssetName = "Level";
	public const string UIAssetName = "UI";
	public const string SoundAssetName = "Sound";
}
