/*
 * Draws a data class as a framed box of variable dots and method bars with the class name beneath,
 * and beside it a labelled column of bars, one per importable method, with an arrow.
 */
using System;

using SwiftVisLib;
using System.Drawing;

using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
    class DataClass
        : AbstractSmell
    {
        protected override void DoDraw(MovieClip clip, object smellInfo, int x, int y, int w, int h)
        {
            DataClassSmell d = (DataClassSmell)smellInfo;

            // The frame is inset 5 px, half as wide as the clip and three quarters as high; width
            // and height minus 1 keep the right and bottom edges inside the clip.
            MovieClip smallmc = clip.CreateSubMovieClip(5, 5, w / 2, h - h / 4);
            smallmc.Graphics.DrawRectangle(m_mainPen, 0, 0, smallmc.Width - 1, smallmc.Height - 1);

            int rowHeights = smallmc.Height,
                descColWidths = w / 4;

            // Variables and methods take the top two thirds of the box; the last third holds the
            // name. With h 80 the box is 60 high, these clips 40 and the name 20.
            MovieClip varsmc = smallmc.CreateSubMovieClip(0, 0, descColWidths, rowHeights - (rowHeights / 3));
            // The last column of variables, which the methods follow.
            MovieClip lastvarsmc = varsmc;

            // Above 162 variables, the dots split into a column of 162 and a second column for the
            // rest (200 gives 162 and 38). Form variables are not coloured apart here.
            if (d.Variables > 162)
            {
                SmallDots(varsmc, 162, Brushes.DarkRed, 1);

                MovieClip varSecondRowmc = smallmc.CreateSubMovieClip(0, 0, descColWidths, rowHeights - (rowHeights / 3));
                SmallDots(varSecondRowmc, d.Variables - 162, Brushes.DarkRed, 1);
                Render.After(varsmc, varSecondRowmc);
                lastvarsmc = varSecondRowmc;
            }
            else
            {
                SmallDots(varsmc, d.Variables - d.FormVariables, Brushes.DarkRed, 1);
                SmallDots(varsmc, d.FormVariables, Brushes.DarkBlue, 1);
            }


            MovieClip methodsmc = smallmc.CreateSubMovieClip(0, 0, descColWidths, rowHeights - (rowHeights / 3));

            // Above 25 methods only 25 bars are drawn, and "Overflow: N" is aligned far, to the
            // right and bottom, in the upper half of the methods clip.
            if (d.Methods > 25)
            {
                MovieClip actualmethodsmc = methodsmc.CreateSubMovieClip(0, 0, methodsmc.Width, methodsmc.Height);


                MovieClip overflowcutofflinemc = methodsmc.CreateSubMovieClip(0, 0, methodsmc.Width, methodsmc.Height / 2);
                overflowcutofflinemc.AlignedString("Overflow: " + d.Methods, Brushes.Black, StringAlignment.Far);
                Bars(actualmethodsmc, 25);

            }
            else Bars(methodsmc, d.Methods);


            // Below puts the name at the methods clip's Y plus its height, the two-thirds line of
            // the box.
            MovieClip namemc = clip.CreateSubMovieClip(0, 0, w / 2, rowHeights / 3);
            namemc.CenteredString(" " + d.Name, m_textBrush);

            // Bars count the entries of ExtractableMethods.
            MovieClip extmc = clip.CreateSubMovieClip(0, 5, w / 2, h - (h / 4));
            Bars(extmc, d.ExtractableMethods.Count);
            DrawArrow(extmc, 35, 15, 3, 15);

            // Label and bar column both sit at the box's X plus its width; the bars then go under
            // the label, at its Y of 5 plus h/4.
            MovieClip mcLabel = clip.CreateSubMovieClip(0, 5, w / 2, h / 4);
            mcLabel.LeftString("Importable methods:", Brushes.DarkGray);

            // varsmc stays at X 0 and is w/4 wide, so the methods start w/4 to its right, or w/2
            // after a second column of variables.
            Render.After(lastvarsmc, methodsmc);
            Render.Below(methodsmc, namemc);
            Render.After(smallmc, extmc);
            Render.After(smallmc, mcLabel);
            Render.Below(mcLabel, extmc);
        }

        /// <summary>
        /// The sample has 11 null entries, so 11 bars, and FormVariables keeps its default.
        /// </summary>
        protected override object Example(int x, int y, int w, int h)
        {
            DataClassSmell d = new DataClassSmell();
            d.Name = "DataClassNameHere";
            d.Variables = 37;
            d.Methods = 4;
            d.ExtractableMethods = new System.Collections.ArrayList(new string[11]);

            return d;
        }
    }
}
