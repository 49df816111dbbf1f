using System;
using System.Collections;
using NosePrintsScanner;
using SwiftVisLib;
using System.Drawing;

namespace NosePrintsViz.Smells
{
	/// <summary>
	/// The name over the methods, delegating ones hollow and working ones filled, and the client
	/// classes under a label to the right.
	/// </summary>
	internal class MiddleMan : AbstractSmell
	{
		protected override void DoDraw( MovieClip clip, object smellInfo, int x, int y, int w, int h )
		{
			MiddleManSmell metric = (MiddleManSmell)smellInfo;
			MovieClip name = clip.CreateSubMovieClip( 5, 5, w / 2, h / 4 );
			name.LeftString( metric.Name, m_textBrush );
			// Both calls space the same clip, so the hollow and the filled bars form one run.
			MovieClip methods = clip.CreateSubMovieClip( 5, 0, w / 2, h - h / 4 - 5 );
			TransparentBars( methods, metric.EmptyFeatures.Count );
			Bars( methods, metric.WorkingFeatures.Count );
			MovieClip labelClip = clip.CreateSubMovieClip( 0, 5, w / 4 + w / 8, h / 4 );
			labelClip.LeftString( "Clients:", Brushes.DarkGray );
			MovieClip klassesClip = clip.CreateSubMovieClip( 0, 0, w / 4 + w / 8, h - h / 4 );
			Klasses( klassesClip, metric.Clients.Count );
			Render.Below( name, methods );
			Render.After( methods, labelClip );
			Render.After( methods, klassesClip );
			Render.Below( labelClip, klassesClip );
		}

		protected override Object Example( int x, int y, int w, int h )
		{
			MiddleManSmell metric = new MiddleManSmell();
			metric.Name = "MiddleManClass";
			// Only the counts are drawn: 9 delegating methods, 2 working ones and 5 clients.
			metric.EmptyFeatures = new ArrayList( new string[9] );
			metric.WorkingFeatures = new ArrayList( new string[2] );
			metric.Clients = new ArrayList( new string[5] );
			return metric;
		}
	}
}
