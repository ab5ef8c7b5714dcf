// Stand-in for Unity: UnityEngine.TextGenerator, only what UI.Text.cachedTextGenerator reports.
namespace UnityEngine
{
    public sealed class TextGenerator
    {
        /// <summary>The font size the last layout used: fontSize (nothing turns best fit on).</summary>
        public int fontSizeUsedForBestFit { get; internal set; }
    }
}
