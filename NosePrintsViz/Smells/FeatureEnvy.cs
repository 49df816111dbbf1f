/*
 * Draws feature envy as three parts side by side. On the left is the parent's name over a box of
 * small dots, one per Family entry. In the middle is a box with the class name centered. On the
 * right is a grid of 14 by 14 squares, one per FeatureAffinity entry, each holding up to 9 dark
 * red dots.
 */
using System;
using System.Drawing;
using SwiftVisLib;
using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
	/// <summary>
	/// Summary description for FeatureEnvy.
	/// </summary>
	internal class FeatureEnvy : AbstractSmell
	{
		protected override void DoDraw( MovieClip clip, object smellInfo, int x, int y, int w, int h )
		{
			FeatureEnvySmell metric = (FeatureEnvySmell)smellInfo;
			MovieClip from = clip.CreateSubMovieClip( 0, 0, w / 3, h );
			MovieClip fromCenter = from.CreateSubMovieClip( 3, 3, w / 4, h - h / 3 - 3 );
			MovieClip fromDots = fromCenter.CreateSubMovieClip( 0, 0, fromCenter.Width, fromCenter.Height );
			MovieClip fromLabel = clip.CreateSubMovieClip( 3, 0, w, h / 3 );
			fromLabel.LeftString( metric.Parent, m_textBrush );
			SmallDots( fromDots, metric.Family.Count );
			DrawSquare( fromCenter, m_mainPen );
			Render.Below( fromCenter, fromLabel );

			MovieClip name = clip.CreateSubMovieClip( 0, h / 4, w / 3, h / 2 );
			DrawSquare( name, m_mainPen );
			name.CenteredString( metric.Name, m_textBrush );

			MovieClip affinity = clip.CreateSubMovieClip( 0, 1, w / 3, h );
			foreach ( int refer in metric.FeatureAffinity )
			{
				int chunk = refer;
				MovieClip parent = affinity.CreateSubMovieClip( 0, 0, 14, 14 );
				// Counts above 9 are capped so the dots fit inside a square, and the square is
				// outlined in red instead. A count of 12 draws 9 dots in a red square.
				if ( chunk > 9 )
				{
					chunk = 9;
					DrawSquare( parent, Pens.Red );
				}
				else
				{
					DrawSquare( parent, m_mainPen );
				}
				SmallDots( parent, chunk, Brushes.DarkRed, 1 );
			}
			Render.Space( 3, 1, affinity.Children, affinity.Width );
			Render.After( from, name );
			Render.After( name, affinity );
		}

		protected override Object Example( int x, int y, int w, int h )
		{
			Random r = new Random();
			FeatureEnvySmell metric = new FeatureEnvySmell();
			metric.Name = "EnviousClass";
			// Random.Next is non-negative and almost always far above 9, so the sample shows
			// mostly capped red squares.
			for ( int ii = 0; ii < 37; ++ii )
				metric.FeatureAffinity.Add( r.Next() );
			return metric;
		}
	}
}
