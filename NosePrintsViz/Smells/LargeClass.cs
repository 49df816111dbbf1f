/*
 * Draws a large class card. A bounding box on the left holds one 2-pixel-tall bar per method, with
 * lengths taken from normalized method counts, and below them dots for the variables: dark red for
 * ordinary ones and dark blue for form ones. The class name is centered in the remaining strip on
 * the right.
 */
using System;
using System.Drawing;
using System.Collections;
using SwiftVisLib;
using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
	/// <summary>
	/// Summary description for LargeClass.
	/// </summary>
	internal class LargeClass : AbstractSmell
	{
		protected override void DoDraw( MovieClip clip, object smellInfo, int x, int y, int w, int h )
		{
			LargeClassSmell metric = (LargeClassSmell)smellInfo;
			// Leaves 3/8 of the width for the name: with w = 300 and h = 50, the box is 188 by 38.
			MovieClip bounding = clip.CreateSubMovieClip( 5, 5, w - w / 4 - w / 8, h - h / 4 );
			DrawSquare( bounding, m_mainPen );
			MovieClip bars = bounding.CreateSubMovieClip( 0, 0, bounding.Width, bounding.Height / 2 );
			// Each count becomes (count - min) / max * h + METHOD_HEIGHT. With counts 2 and 10 and
			// h of 25, that gives 4 and 24. The smallest count always gets METHOD_HEIGHT pixels,
			// and so do all counts when the largest is 0. An empty list comes back unchanged.
			ArrayList counts = Normalize( metric.MethodCounts, h / 2 );
			for ( int ii = 0; ii < counts.Count; ++ii )
			{
				MovieClip bar = bars.CreateSubMovieClip( 0, 0, (int)counts[ii], 2 );
				DrawBar( bar, m_mainBrush );
			}
			Render.Space( 1, 1, bars.Children, bars.Width );
			MovieClip dots = bounding.CreateSubMovieClip( 0, 0, bounding.Width, bounding.Height / 2 );
			// Both calls use the same clip, and Dots re-spaces all of its children, so the blue
			// dots continue after the red ones. The sample's values give 20 red dots, then 17
			// blue.
			SmallDots( dots, metric.Variables - metric.FormVariables, Brushes.DarkRed, 1 );
			SmallDots( dots, metric.FormVariables, Brushes.DarkBlue, 1 );

			MovieClip name = clip.CreateSubMovieClip( 0, 0, w / 4 + w / 8, h );
			name.CenteredString( " " + metric.Name, m_textBrush );

			Render.After( dots, name );
			Render.Below( dots, bars );
		}

		private ArrayList Normalize( ArrayList counts, int h )
		{
			if ( counts.Count == 0 )
				return counts;
			double max = Max( counts );
			double min = Min( counts );
			ArrayList newCounts = new ArrayList();
			for ( int ii = 0; ii < counts.Count; ++ii )
			{
				// Divides by max rather than by the range, so when min is above 0 the largest
				// count gets less than the full h. With counts 5 and 10 and h = 25, 10 becomes 0.5
				// × 25 = 12, plus 4, which gives 16.
				double normed = max == 0 ? 0 : ( (int) counts[ii] - min ) / max;
				newCounts.Add( (int)( normed * h ) + METHOD_HEIGHT );
			}
			return newCounts;
		}

		/// <summary>
		/// Reads list[0] without a check; Normalize returns early on an empty list before calling
		/// this or Min.
		/// </summary>
		private int Max( IList list )
		{
			int max = (int)list[0];
			foreach ( int indiv in list )
				if ( indiv > max )
					max = indiv;
			return max;
		}

		private int Min( IList list )
		{
			int min = (int)list[0];
			foreach ( int indiv in list )
				if ( indiv < min )
					min = indiv;
			return min;
		}

		protected override Object Example( int x, int y, int w, int h )
		{
			Random r = new Random();
			LargeClassSmell metric = new LargeClassSmell();
			metric.Variables = 37;
			metric.FormVariables = 17;
			ArrayList methodCounts = new ArrayList( 25 );
			for ( int ii = 0; ii < 25; ++ii )
				methodCounts.Add( r.Next() % (h / 2) );
			metric.MethodCounts = methodCounts;
			return metric;
		}
	}
}
