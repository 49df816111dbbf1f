/*
 * Draws a data clump card: a box holding the clump's parameter text, its frequency beside it, and
 * an "Occurs in:" label above one outlined square per class it occurs in.
 */
using System;
using System.Collections;
using NosePrintsScanner;
using SwiftVisLib;
using System.Drawing;

namespace NosePrintsViz.Smells
{
	/// <summary>
	/// Summary description for DataClumps.
	/// </summary>
	internal class DataClumps : AbstractSmell
	{
		protected override void DoDraw( MovieClip clip, object smellInfo, int x, int y, int w, int h )
		{
			DataClumpsSmell metric = (DataClumpsSmell)smellInfo;
			MovieClip clumpClip = clip.CreateSubMovieClip( 5, 5, w / 2, h / 2 );
			clumpClip.LeftString( "(... " + metric.Clumps + " ...)", m_textBrush );
			DrawSquare( clumpClip, m_mainPen );
			MovieClip freqClip = clip.CreateSubMovieClip( 5, 5, w / 8, h / 2 );
			Frequency( freqClip, metric.Frequency );
			// Three eighths of the card width: with w = 300, that is 75 + 37 = 112.
			int width = w / 4 + w / 8;
			MovieClip labelClip = clip.CreateSubMovieClip( 0, 0, width, h / 4 );
			labelClip.LeftString( "Occurs in:", Brushes.DarkGray );
			MovieClip klassesClip = clip.CreateSubMovieClip( 0, 0, width, h - h / 4 );
			Klasses( klassesClip, metric.Klasses.Count );
			// The creation positions are placeholders; these Render calls arrange the clips
			// relative to each other.
			Render.After( clumpClip, freqClip );
			Render.After( freqClip, labelClip );
			Render.After( freqClip, klassesClip );
			Render.Below( labelClip, klassesClip );
		}

		protected override Object Example( int x, int y, int w, int h )
		{
			DataClumpsSmell metric = new DataClumpsSmell();
			metric.Frequency = 34;
			// This list holds 8 null entries; only its Count is read, so the sample draws 8
			// squares.
			metric.Klasses = new ArrayList( new string[8] );
			metric.Clumps = "int r, int g, int b";
			return metric;
		}
	}
}
