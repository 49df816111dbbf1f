/*
 * Draws one row for a primitive-typed variable: type, name and location count, then each operation
 * with its count, then an "Occurs in:" label over one class symbol per class in Klasses.
 */
using System;
using System.Text;

using SwiftVisLib;
using System.Drawing;

using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
    class PrimitiveObession
        : AbstractSmell
    {
        #region AbstractSmell implementation

        protected override void DoDraw(MovieClip clip, object smellInfo, int x, int y, int w, int h)
        {
            PrimitiveObessionSmell p = (PrimitiveObessionSmell)smellInfo;

            MovieClip namemc = clip.CreateSubMovieClip(0, 0, w / 3, h);
            namemc.LeftString(p.Type + " " + p.Name + " (" + p.Locations + ")", m_textBrush);

            // The widths w/3, 5w/12 and w/4 add up to w; for w 120 they are 40, 50 and 30.
            MovieClip countsmc = clip.CreateSubMovieClip(0, 0, (5 * w / 12), h);
            StringBuilder sb = new StringBuilder();
            // Builds text such as "Split (14) + (17) ", in the key order the dictionary
            // enumerates.
            foreach (string s in p.OperationCounts.Keys)
                sb.Append(s + " (" + p.OperationCounts[s] + ") ");

            countsmc.LeftString(sb.ToString(), m_textBrush);

            MovieClip mcLabel = clip.CreateSubMovieClip(0, 0, w / 4, h / 4);
            mcLabel.LeftString("Occurs in:", Brushes.DarkGray);

            MovieClip bymcKlasses = clip.CreateSubMovieClip(0, 0, w / 4, h - (h / 4));
            Klasses(bymcKlasses, p.Klasses.Count);


            Render.After(namemc, countsmc);
            Render.After(countsmc, mcLabel);
            Render.After(countsmc, bymcKlasses);

            Render.Below(mcLabel, bymcKlasses);
        }

        /// <summary>
        /// Three Klasses entries give three class symbols.
        /// </summary>
        protected override object Example(int x, int y, int w, int h)
        {
            PrimitiveObessionSmell p = new PrimitiveObessionSmell();
            p.Name = "name";
            p.Type = "string";
            p.Locations = 34;
            p.OperationCounts["Split"] = 14;
            p.OperationCounts["+"] = 17;

            p.Klasses["0"] = "0";
            p.Klasses["1"] = "1";
            p.Klasses["2"] = "2";

            return p;
        }

        #endregion
    }
}
