/*
 * Draws refused bequest with a title "Name : Parent" in the top quarter above a gray rule. Below
 * it is one 30 by 12 cell per override: an entry equal to "R" becomes a filled bar, and any other
 * string is written centered in its cell.
 */
using System;
using System.Collections;
using NosePrintsScanner;
using SwiftVisLib;
using System.Drawing;

namespace NosePrintsViz.Smells
{
	/// <summary>
	/// Summary description for RefusedBequest.
	/// </summary>
	internal class RefusedBequest : AbstractSmell
	{
		protected override void DoDraw( MovieClip clip, object smellInfo, int x, int y, int w, int h )
		{
			RefusedBequestSmell metric = (RefusedBequestSmell)smellInfo;
			MovieClip title = clip.CreateSubMovieClip( 0, 0, w, h / 4 );
			title.LeftString( metric.Name + " : " + metric.Parent, m_textBrush );
			// The rule sits at y = h / 4, the title's bottom edge, across the full card width.
			clip.Graphics.DrawLine( Pens.DarkGray, 0, title.Height, title.Width, title.Height );
			MovieClip overrides = clip.CreateSubMovieClip( 0, 0, w, h - h / 4 );
			for ( int ii = 0; ii < metric.Overrides.Count; ++ii )
			{				
				MovieClip over = overrides.CreateSubMovieClip( 0, 0, 30, 12 );
				if ( (string)metric.Overrides[ii] == "R" )
					DrawBar( over, m_mainBrush );
				else
					over.CenteredString( (string)metric.Overrides[ii], m_textBrush );
			}
			Render.Space( 2, 3, overrides.Children, overrides.Width );
			Render.Below( title, overrides );
		}

		protected override Object Example( int x, int y, int w, int h )
		{
			RefusedBequestSmell metric = new RefusedBequestSmell();
			metric.Name = "ChildClass";
			metric.Parent = "ParentClass";
			// Twelve entries, four of them "R", so the sample shows four solid bars and eight text
			// cells.
			metric.Overrides = new ArrayList( new string[] { "R", "throw", "null", "R", "0", "throw", "null", "R", "0", "null", "R", "throw" } );
			return metric;
		}
	}
}
