/*
 * Kinds of content a dialogue shows beside its text. Each value is the data type its entries are
 * selected from, so a value casts to that DataType.
 */
namespace Makinom
{
	public enum ContentType
	{
		Portrait = (int)DataType.PortraitType
	}
}
