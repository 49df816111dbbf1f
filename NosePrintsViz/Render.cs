/*
 * Drawing and layout helpers for SwiftVisLib clips: text drawn inside a clip's own rectangle, and
 * placement that flows clips into rows or puts one clip right of or below another.
 */
using System.Collections.Generic;

using System.Drawing.Extended;
using SwiftVisLib;
using System.Drawing;
using System.Collections;

namespace NosePrintsViz
{
    static class Render
    {
        /// <summary>
        /// The alignment is applied both across and down; the rectangle is the clip's own buffer,
        /// which Render scales when it draws the clip.
        /// </summary>
        public static void AlignedString(MovieClip mc, string s, Brush brush, System.Drawing.StringAlignment align, float size)
        {
            using (StringFormat format = new StringFormat())
            using (Font font = new Font("Times", size))
            {
                format.Alignment = align;
                format.LineAlignment = align;

                mc.Graphics.DrawString(s, font, brush, new Rectangle(0, 0, mc.Width, mc.Height), format);
            }
        }

        public static void AlignedString(MovieClip mc, string s, Brush brush, System.Drawing.StringAlignment align)
        {
            AlignedString(mc, s, brush, align, 12);
        }

        /// <summary>
        /// Starts the flow one spacing in from the top-left corner.
        /// </summary>
        public static void Space(int x_spacing, int y_spacing, ICollection clips, int ContainerWidth)
        {
            int x = x_spacing, y = y_spacing;
            Space(x, y, x_spacing, y_spacing, clips, ContainerWidth);
        }

        /// <summary>
        /// Flows left to right and wraps when a clip would pass ContainerWidth. With width 100,
        /// clips 40 wide and x_spacing 2: X 2, then 44 (44+40=84 fits), then 86 overflows, so it
        /// wraps to X 2. The next row drops by the wrapping clip's own height plus y_spacing, and a
        /// first clip wider than the container wraps before it is placed.
        /// </summary>
        public static void Space(int x, int y, int x_spacing, int y_spacing, ICollection clips, int ContainerWidth)
        {
            foreach (MovieClip c in clips)
            {
                if (!(x + c.Width <= ContainerWidth))
                {
                    x = x_spacing;
                    y += c.Height + y_spacing;
                }

                c.X = x;
                c.Y = y;

                x += c.Width + x_spacing;
            }
        }

        /// <summary>
        /// Sets only X; Y is left as it was, and Below likewise sets only Y.
        /// </summary>
        public static void After(MovieClip before, MovieClip after)
        {
            after.X = before.X + before.Width;
        }

        public static void Below(MovieClip top, MovieClip below)
        {
            below.Y = top.Y + top.Height;
        }
    }
}
