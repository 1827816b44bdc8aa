/*
 * Identifiers for individual sound effect cues, each prefixed SE_.
 */
namespace Dorrimex.Sound
{
    public enum SfxEnum
    {
        SE_Click,
        SE_Break,
        SE_Tip,
        SE_Win
    }
}
