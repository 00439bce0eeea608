/// <summary>
/// Sizes of the client's asset-side data that the packet structs embed.
/// </summary>
public static class AssetConstantClient
{
	/// <summary>
	/// Bytes of one traded item as sent in a packet: an sItemBase (2 + 2 + 4 + 4 + 4).
	/// </summary>
	public const int ITEM_TRADE_DATA_SIZE = 16;
}
