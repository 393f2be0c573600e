/*
 * Declares three save game types: PlayerPrefs, File and Custom.
 */
namespace Makinom
{
    public enum SaveGameType
    {
        PlayerPrefs,
        File,
        Custom
    }
}
