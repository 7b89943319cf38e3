/*
 * Kinds of asset, numbered from 0 in declared order.
 */
namespace Sy
{
	public enum AssetType
	{
		Bundle,
		Zip,
		Raw,
		Audio,
	}
}
