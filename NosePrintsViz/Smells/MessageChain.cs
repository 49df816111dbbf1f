/*
 * Draws a message chain: dots for its length with its frequency beside them, the chain text
 * beneath, and on the right an "Occurs in:" label over one class symbol per class it occurs in.
 */
using System;

using NosePrintsScanner;

using SwiftVisLib;
using System.Drawing;

namespace NosePrintsViz.Smells
{
    class MessageChain
        : AbstractSmell
    {
        #region AbstractSmell implementation

        protected override void DoDraw(MovieClip clip, object smellInfo, int x, int y, int w, int h)
        {
            MessageChainSmell m = (MessageChainSmell)smellInfo;

            // Each link takes 13 px plus 3 px margin: length 7 gives 94 px.
            int dotXSize = (m.Length * 13) + 3;

            MovieClip namemc = clip.CreateSubMovieClip(0, 0, dotXSize, h / 2);
            LargeDots(namemc, m.Length);

            MovieClip chainidmc = clip.CreateSubMovieClip(0, 0, w / 4, h / 2);
            chainidmc.LeftString("(" + m.Frequency + ")", m_textBrush);

            // The chain text takes three quarters of the width; the class column fills the last
            // quarter after it.
            MovieClip chainmc = clip.CreateSubMovieClip(0, 0, w - (w / 4), h / 2);
            chainmc.LeftString(m.Chain, m_textBrush);

            MovieClip mcLabel = clip.CreateSubMovieClip(0, 0, w / 4, h / 4);
            mcLabel.LeftString("Occurs in:", Brushes.DarkGray);

            MovieClip bymcKlasses = clip.CreateSubMovieClip(0, 0, w / 4, h - (h / 4));
            Klasses(bymcKlasses, m.Klasses.Count);


            Render.After(namemc, chainidmc);
            Render.After(chainmc, bymcKlasses);
            Render.After(chainmc, mcLabel);

            // Both rows are h/2 high, so the text starts at the dots' Y plus h/2.
            Render.Below(namemc, chainmc);
            Render.Below(mcLabel, bymcKlasses);
        }

        /// <summary>
        /// One Klasses entry gives a single class symbol.
        /// </summary>
        protected override object Example(int x, int y, int w, int h)
        {
            MessageChainSmell m = new MessageChainSmell();
            m.Chain = "xmlnode.NextSibling.ChildNodes[i].FirstChild.InnerText.ToString()";
            m.Frequency = 2;
            m.Klasses["0"] = 0;
            m.Length = 7;

            return m;
        }

        #endregion
    }
}
