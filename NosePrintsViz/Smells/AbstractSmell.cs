/*
 * Base for smell glyphs drawn into MovieClip trees. Draw creates a card clip at x, y of size w by
 * h on the parent, paints a white rounded card with a dark blue border, substitutes Example data
 * when no smell data is given, and then hands the card to the subclass's DoDraw. The helpers
 * create one child clip per dot, square or bar, draw into each at 0, 0, and then call Render.Space
 * to lay the children out across the parent's width. SmellPlayGround.Draw calls Dispose right
 * after drawing each smell.
 */
using System;
using System.Drawing;
using System.Drawing.Extended;
using System.Collections;
using SwiftVisLib;
using NosePrintsScanner;

namespace NosePrintsViz.Smells
{
	/// <summary>
	/// Summary description for AbstractSmell.
	/// </summary>
	internal abstract class AbstractSmell
	{
		/// <summary>
		/// Only this brush and the lazily made arrow pen belong to the instance and are released in
		/// Dispose; the other brushes and pens are shared system objects.
		/// </summary>
		protected Brush m_backBrush = new SolidBrush(Color.FromArgb(255, 255, 255 ));
		protected Brush m_textBrush = Brushes.Black;
		protected Brush m_mainBrush = Brushes.DarkGreen;
		protected Pen m_mainPen = Pens.DarkGreen;
		public const int DOT_SPACING = 3;
		public const int DOT_SIZE = 10;
		public const int SMALLDOT_SPACING = 3;
		public const int SMALLDOT_SIZE = 3;
		public const int SQUARE_SPACING = 3;
		public const int SQUARE_SIZE = 8;
		public const int METHOD_SPACING = 3;
		public const int METHOD_WIDTH = 10;
		public const int METHOD_HEIGHT = 4;
		public const int BIGMETHOD_WIDTH = 20;
		public const int BIGMETHOD_HEIGHT = 8;

		/// <summary>
		/// Created by the first DrawArrow call and reused after that; Dispose releases it and sets
		/// it back to null.
		/// </summary>
		private Pen m_arrow = null;

		/// <summary>
		/// SmellPlayGround.Draw passes these as w and h, so the default card is 300 by 50.
		/// </summary>
		public virtual Size PreferredSize { get { return new Size( 300, 50 ); } }

		public void Draw( MovieClip parent, object smellInfo, int x, int y, int w, int h )
		{
			MovieClip clip = parent.CreateSubMovieClip( x, y, w, h );

			ExtendedGraphics ext = new ExtendedGraphics( clip.Graphics );
			// The width and height are w - 1 and h - 1 so the outline's last pixel column and row
			// stay inside a clip that is w by h pixels.
			ext.FillRoundRectangle( m_backBrush, 0, 0, w - 1, h - 1, 5 );
			ext.DrawRoundRectangle( Pens.DarkBlue, 0, 0, w - 1, h - 1, 5 );

			// SmellPlayGround.DoGraphics passes null, so cards drawn there show sample data. The
			// base Example returns null, so a subclass without an override gets null in DoDraw.
			if ( smellInfo == null )
				smellInfo = Example( x, y, w, h );

			DoDraw( clip, smellInfo, x, y, w, h );
		}

		protected virtual Object Example( int x, int y, int w, int h )
		{
			return null;
		}
	
		/// <summary>
		/// The clip is the card itself, so drawing uses local coordinates starting at 0, 0; x and y
		/// are only the card's place in its parent.
		/// </summary>
		protected abstract void DoDraw( MovieClip clip, object smellInfo, int x, int y, int w, int h );

		public void Dispose()
		{
			m_backBrush.Dispose();
			if ( m_arrow != null )
			{
				m_arrow.Dispose();
				m_arrow = null;
			}
		}

		protected void DrawSquare( MovieClip parent, Pen pen )
		{
			parent.Graphics.DrawRectangle( pen, 0, 0, parent.Width - 1, parent.Height - 1 );
		}

		protected void DrawBar( MovieClip parent, Brush brush )
		{
			parent.Graphics.FillRectangle( brush, 0, 0, parent.Width - 1, parent.Height - 1 );
		}

		/// <summary>
		/// Fills from the bottom up: in a clip 20 tall with height 5, the fill starts at y 16 and
		/// is 4 rows tall, covering rows 16 to 19.
		/// </summary>
		protected void DrawUnevenBar( MovieClip parent, Brush brush, int height )
		{
			parent.Graphics.FillRectangle( brush, 0, parent.Height - height + 1, parent.Width - 1, height - 1 );
		}

		protected void DrawRatioBar( MovieClip parent, Brush brush, int filled )
		{
			// Fills from the right edge leftward: in a 20-wide bar with filled 6, the fill covers
			// columns 15 to 19.
			parent.Graphics.FillRectangle( brush, parent.Width - filled + 1, 0, filled - 1, parent.Height - 1 );
		}

		protected void DrawDot( MovieClip parent, Brush brush )
		{
			parent.Graphics.FillEllipse( brush, 0, 0, parent.Width - 1, parent.Height - 1 );
		}

		protected void DrawEmptyDot( MovieClip parent, Pen pen )
		{
			parent.Graphics.DrawEllipse( pen, 0, 0, parent.Width - 1, parent.Height - 1 );
		}

		protected void Frequency( MovieClip parent, int count )
		{
			parent.LeftString( "(" + count + ")", m_textBrush );
		}

		protected void DrawArrow( MovieClip parent, Point ptBase, Point ptPoint )
		{
			if( null == m_arrow )
			{
				m_arrow = new Pen( Color.Black );
				// A filled head 5 wide and 3 high is set as the end cap, so the arrow head is
				// drawn at ptPoint.
				m_arrow.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap( 
					5, 3, true );
			}
			parent.Graphics.DrawLine( m_arrow, ptBase, ptPoint );
		}

		protected void DrawArrow( MovieClip parent, int x1, int y1, int x2, int y2 )
		{
			DrawArrow( parent, new Point( x1, y1 ), new Point( x2, y2 ) );
		}

		protected void LargeDots( MovieClip dots, int length )
		{
			// Dots of size 10 with spacing 3.
			Dots( dots, m_mainBrush, length, DOT_SIZE, SMALLDOT_SPACING );
		}

		protected void SmallDots( MovieClip dots, int length, Brush brush )
		{
			Dots( dots, brush, length, SMALLDOT_SIZE, SMALLDOT_SPACING );
		}

		protected void SmallDots( MovieClip dots, int length )
		{
			SmallDots( dots, length, m_mainBrush );
		}

		protected void SmallDots( MovieClip dots, int length, Brush brush, int spacing )
		{
			Dots( dots, brush, length, SMALLDOT_SIZE, spacing );
		}

		/// <summary>
		/// Each dot is created at 0, 0 and only placed by the final Render.Space call. That call
		/// lays out every child of dots, not just the new ones, so calling this twice on one clip
		/// produces a single flow of both sets of dots.
		/// </summary>
		protected void Dots( MovieClip dots, Brush brush, int length, int dot_size, int dot_spacing )
		{
			for ( int ii = 0; ii < length; ++ii )
			{
				MovieClip dot = dots.CreateSubMovieClip( 0, 0, dot_size, dot_size );
				DrawDot( dot, brush );
			}
			Render.Space( dot_spacing, dot_spacing, dots.Children, dots.Width );
		}

		protected void Klasses( MovieClip where, int count )
		{
			Klasses( where, count, SQUARE_SIZE, SQUARE_SPACING );
		}

		protected void Klasses( MovieClip where, int count, int size, int spacing )
		{
			for ( int ii = 0; ii < count; ++ii )
			{
				MovieClip klass = where.CreateSubMovieClip( 0, 0, size, size );
				DrawSquare( klass, m_mainPen );
			}
			Render.Space( spacing, spacing, where.Children, where.Width );
		}

		/// <summary>
		/// Each bar is 2 pixels wide and spans the full height; it is filled from the bottom by its
		/// count, and the bars are packed with no spacing.
		/// </summary>
		protected void UnevenBars( MovieClip bars, IList counts )
		{
			for ( int ii = 0; ii < counts.Count; ++ii )
			{
				MovieClip bar = bars.CreateSubMovieClip( 0, 0, 2, bars.Height );
				DrawUnevenBar( bar, m_mainBrush, (int)counts[ii] );
			}
			Render.Space( 0, 0, bars.Children, bars.Width );
		}

		protected void RatioBars( MovieClip bars, Hashtable counts )
		{
			for ( int ii = 0; ii < counts.Count; ++ii )
			{
				// Each ratio bar is a 20 by 8 outlined box, filled from the right by its count.
				MovieClip bar = bars.CreateSubMovieClip( 0, 0, BIGMETHOD_WIDTH, BIGMETHOD_HEIGHT );
				DrawRatioBar( bar, m_mainBrush, (int)counts[ii] );
				DrawSquare( bar, m_mainPen );
			}
			Render.Space( METHOD_SPACING, METHOD_SPACING, bars.Children, bars.Width );
		}

		/// <summary>
		/// Filled 10 by 4 bars, spaced 3 apart; TransparentBars draws the same boxes as outlines
		/// only.
		/// </summary>
		protected void Bars( MovieClip where, int count )
		{
			for ( int ii = 0; ii < count; ++ii )
			{
				MovieClip bar = where.CreateSubMovieClip( 0, 0, METHOD_WIDTH, METHOD_HEIGHT );
				DrawBar( bar, m_mainBrush );
			}
			Render.Space( METHOD_SPACING, METHOD_SPACING, where.Children, where.Width );
		}

		protected void TransparentBars( MovieClip where, int count )
		{
			for ( int ii = 0; ii < count; ++ii )
			{
				MovieClip bar = where.CreateSubMovieClip( 0, 0, METHOD_WIDTH, METHOD_HEIGHT );
				DrawSquare( bar, m_mainPen );
			}
			Render.Space( METHOD_SPACING, METHOD_SPACING, where.Children, where.Width );
		}
	}
}
