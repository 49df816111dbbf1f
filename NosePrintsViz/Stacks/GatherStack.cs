/*
 * Draws a metric stack as a rounded card with the current metric inside, adding, when there is
 * more than one metric, outlines behind it and a previous/next bar. The two button images load
 * from the media folder beside the executable when the type is first used.
 */
using System;

using SwiftVisLib;
using System.Drawing.Extended;
using System.Drawing;

using System.IO;
using System.Windows.Forms;

using NosePrintsViz.Smells;

namespace NosePrintsViz.Stacks
{
    class GatherStack
        : AbstractStack
    {
        private static Image m_prevImg = Image.FromFile(InitPath() + "/media/previous3.png");
        private static Image m_nextImg = Image.FromFile(InitPath() + "/media/next3.png");

        public override void DoDraw(MovieClip clip, AbstractSmell render)
        {
            m_render = render;

            MovieClip stackmc = clip.CreateSubMovieClip(0, 0, 400, 66);

            int i = 0;

            ExtendedGraphics g = new ExtendedGraphics(stackmc.Graphics);

            // A single metric gets no card, outlines or buttons and is drawn at offset 0.
            if (m_smellstack.Count > 1)
            {
                g.FillRoundRectangle(Brushes.LightGray, 0f, 1f, 350, 49f, 5.0f);
                g.DrawRoundRectangle(Pens.SteelBlue, 0f, 1f, 349f, 48f, 5.0f);

                // Outlines start at X 2 and step by 3 while below the count: 2 metrics leave i at
                // 2, 3 or 4 end at 5, 5 to 7 end at 8.
                i = 2;
                while (i < m_smellstack.Count)
                {
                    g.DrawRoundRectangle(Pens.SteelBlue, i, 1f, 100, 48, 5f);
                    i += 3;
                }

                // The bar runs under the card, with 16 px buttons at both ends.
                MovieClip barmc = stackmc.CreateSubMovieClip(0, 50, 350, 16);
                MovieClip previousmc = barmc.CreateSubMovieClip(0, 0, 16, 16);
                MovieClip nextmc = barmc.CreateSubMovieClip(334, 0, 16, 16);

                // Tags the bar with this stack and the buttons with "prev" and "next" through
                // their Object property.
                barmc.Object = this;
                previousmc.Object = "prev";
                nextmc.Object = "next";

                previousmc.Graphics.DrawImage(m_prevImg, 0, 0, m_prevImg.Width, m_prevImg.Height);
                nextmc.Graphics.DrawImage(m_nextImg, 0, 0, m_nextImg.Width, m_nextImg.Height);

            }

            StackClip = stackmc;
            stackmc.Object = this;

            // The final i is the metric's X offset, and is kept for Prev and Next.
            render.Draw(stackmc, Top(), i, 0, 350, 50);

            m_lastOffset = i;
        }

        static string InitPath()
        {
            return Path.GetDirectoryName(Application.ExecutablePath);
        }
    }
}
