/*
 * Draws the key to the symbols used by the smell renderers: class, method, variable and a sample
 * frequency of 37. Each entry is a symbol in a 24 px strip followed by its text, and the entries
 * are stacked top to bottom, each a quarter of the clip high.
 */
using SwiftVisLib;

using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
    class Legend
        : AbstractSmell
    {
        protected override void DoDraw(MovieClip clip, object smellInfo, int x, int y, int w, int h)
        {
            int spacing = 24;

            // Each delegate draws only its own symbol into the strip RenderLabel passes it.
            MovieClip mcClass = RenderLabel(delegate(MovieClip mc) { Klasses(mc, 1); }, clip, "Class", spacing, w / 4, h / 4);
            MovieClip mcFunction = RenderLabel(delegate(MovieClip mc) { Bars(mc, 1); }, clip, "Method", spacing, w / 4, h / 4);
            MovieClip mcVariable = RenderLabel(delegate(MovieClip mc) { LargeDots(mc, 1); }, clip, "Variable", spacing, w / 4, h / 4);
            MovieClip mcFrequency = RenderLabel(delegate(MovieClip mc) { Frequency(mc, 37); }, clip, "Frequency", spacing, w / 4, h / 4);

            Render.Below(mcClass, mcFunction);
            Render.Below(mcFunction, mcVariable);
            Render.Below(mcVariable, mcFrequency);
        }

        delegate void RenderFunc(MovieClip clip);

        /// <summary>
        /// Builds a w by h entry: the symbol strip is sw wide and the label gets the remaining w -
        /// sw, placed right after the strip.
        /// </summary>
        private MovieClip RenderLabel(RenderFunc func, MovieClip clip, string label, int sw, int w, int h)
        {
            MovieClip lc = clip.CreateSubMovieClip(0, 0, w, h),
                      sc = lc.CreateSubMovieClip(0, 0, sw, h);

            func(sc);

            MovieClip mcLabel = lc.CreateSubMovieClip(0, 0, w - sw, h);
            mcLabel.LeftString(label, m_textBrush);


            Render.After(sc, mcLabel);

            return lc;
        }

        /// <summary>
        /// The key has no metric behind it, so the sample is null.
        /// </summary>
        protected override object Example(int x, int y, int w, int h)
        {
            return null;
        }
    }
}
