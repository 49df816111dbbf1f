/*
 * Draws a long method as one vertical line per source line, one pixel column each. Unmarked lines
 * are light gray, and lines whose MarkIndices value is 1, 2 or 3 are blue, light blue or olive.
 * The method's name and length are centered on top.
 */
using System;
using System.Drawing;
using System.Collections;
using SwiftVisLib;
using NosePrintsScanner;

namespace NosePrintsViz.Smells {
	/// <summary>
	/// Summary description for LongMethod.
	/// </summary>
	internal class LongMethod : AbstractSmell {
		protected override void DoDraw(MovieClip clip, object smellInfo, int x, int y, int w, int h) {
			LongMethodSmell metric = (LongMethodSmell)smellInfo;
			MovieClip boundings = clip.CreateSubMovieClip(0, 0, w, h);
			// Capping at w keeps one column per line inside the card; a 342-line method in a
			// 300-wide card shows only its first 300 lines.
			int length = Math.Min(metric.Length, w);
			for (int ii = 0; ii < length; ++ii) {
				// MarkIndices is keyed by line index. A marked line whose value is not 1, 2 or 3
				// draws nothing, leaving its column blank.
				if (!metric.MarkIndices.Contains(ii))
					boundings.Graphics.DrawLine(Pens.LightGray, ii, 0, ii, h);
				else if ((int)metric.MarkIndices[ii] == 1)
					boundings.Graphics.DrawLine(m_blue, ii, 0, ii, h);
				else if ((int)metric.MarkIndices[ii] == 2)
					boundings.Graphics.DrawLine(m_brightblue, ii, 0, ii, h);
				else if ((int)metric.MarkIndices[ii] == 3)
					boundings.Graphics.DrawLine(m_olive, ii, 0, ii, h);
			}
			Render.Space(0, 0, boundings.Children, boundings.Width);
			boundings.CenteredString(metric.Name + " : " + metric.Length, m_textBrush);
		}

		protected override object Example(int x, int y, int w, int h) {
			LongMethodSmell metric = new LongMethodSmell();
			metric.Length = 342;
			metric.Name = "ClAutomation.ParseLatLon";
			// The sample has no marks, so every column is gray.
			metric.MarkIndices = new Hashtable();
			return metric;
		}

		private Pen m_blue = new Pen(Color.FromArgb(0, 0, 255));
		private Pen m_brightblue = new Pen(Color.FromArgb(173, 216, 255));
		private Pen m_olive = new Pen(Color.FromArgb(85, 107, 47));
	}
}
