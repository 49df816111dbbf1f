/*
 * Base for stacks of smell metrics: holds a copied list, a cursor into it, and the clip and
 * renderer that DoDraw stores. Prev and Next move the cursor within the list and redraw the
 * current metric in StackClip at the offset left by DoDraw, so DoDraw must run before either is
 * called.
 */
using System;
using System.Collections.Generic;

using SwiftVisLib;
using System.Drawing;
using System.Collections;

using NosePrintsViz.Smells;

using NosePrintsScanner;

namespace NosePrintsViz.Stacks
{
    abstract class AbstractStack
    {
        public void Init(ICollection<AbstractSmellMetric> list)
        {
            m_smellstack = new List<AbstractSmellMetric>(list);
        }

        /// <summary>
        /// Each element is cast to AbstractSmellMetric; any other element throws
        /// InvalidCastException.
        /// </summary>
        public void Init(ICollection list)
        {
            m_smellstack = new List<AbstractSmellMetric>();
            foreach (AbstractSmellMetric m in list) m_smellstack.Add(m);
        }

        public abstract void DoDraw(MovieClip clip, AbstractSmell render);

        protected List<AbstractSmellMetric> m_smellstack;

        public MovieClip StackClip;
        protected AbstractSmell m_render;

        int m_counter = 0;
        protected int m_lastOffset = 0;

        /// <summary>
        /// Created on first use and reused, with a filled arrowhead cap 5 wide and 3 high at the
        /// line's end.
        /// </summary>
        private Pen m_arrow = null;

        protected void DrawArrow(MovieClip parent, Point ptBase, Point ptPoint)
        {
            if (m_arrow == null)
            {
                m_arrow = new Pen(Color.Black);
                m_arrow.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(5, 3, true);
            }

            parent.Graphics.DrawLine(m_arrow, ptBase, ptPoint);
        }

        protected void DrawArrow(MovieClip parent, int x1, int y1, int x2, int y2)
        {
            DrawArrow(parent, new Point(x1, y1), new Point(x2, y2));
        }

        /// <summary>
        /// The cursor stops at 0 rather than going negative; the metric is redrawn in a 350 by 50
        /// area.
        /// </summary>
        internal void Prev()
        {
            --m_counter;
            if (!(m_counter > 0))
            {
                m_counter = 0;
            }

            m_render.Draw(StackClip, Top(), m_lastOffset, 0, 350, 50);
        }

        /// <summary>
        /// On an empty list the List indexer throws ArgumentOutOfRangeException.
        /// </summary>
        internal AbstractSmellMetric Top()
        {
            return m_smellstack[m_counter];
        }

        /// <summary>
        /// The cursor stops at the last index, or 0 for an empty list.
        /// </summary>
        internal void Next()
        {
            ++m_counter;
            if (!(m_counter < m_smellstack.Count))
            {
                m_counter = (m_smellstack.Count == 0) ? 0 : m_smellstack.Count - 1;
            }

            m_render.Draw(StackClip, Top(), m_lastOffset, 0, 350, 50);
        }
    }
}
