// Stand-in for Unity: UnityEngine.TextGenerator, only what UI.Text.cachedTextGenerator reports.
namespace UnityEngine
{
    public sealed class TextGenerator
    {
        /// <summary>The font size the last layout used (best fit: fontSize clamped to min..max).</summary>
        public int fontSizeUsedForBestFit { get; internal set; }
    }
}
