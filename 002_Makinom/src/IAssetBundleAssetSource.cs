/*
 * Contract for an asset named inside an asset bundle, with a settable asset name and bundle
 * settings.
 */
namespace Makinom
{
	public interface IAssetBundleAssetSource
	{
		string AssetName { get; set; }
		AssetBundleSettings AssetBundle { get; set; }
	}
}
