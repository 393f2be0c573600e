/*
 * Compresses the text of save game files before they are written and decompresses it after they
 * are read; set through SaveGameHandler.SetCompression.
 */
namespace Makinom
{
	public interface ICompressionHandler
	{
		/// <summary>
		/// Compresses a text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>The compressed text.</returns>
		string CompressString(string text);

		/// <summary>
		/// Decompresses a text compressed by CompressString.
		/// </summary>
		/// <param name="text">The compressed text.</param>
		/// <returns>The text.</returns>
		string DecompressString(string text);
	}
}
