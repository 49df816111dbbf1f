/*
 * Exercises the MovieClip library without a window. Drawing tests render the root into a fresh
 * bitmap through PixelAt and read single pixels. The input test attaches the root to a bare
 * Control and invokes its protected mouse handlers by reflection, so the clips' event routing runs
 * as if a mouse had acted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SwiftVisLib;
using Xunit;

namespace NosePrints.Tests
{
	public class SwiftVisLibTests
	{
		[Fact]
		public void ClipsRenderInDepthOrderAndHiddenOnesNotAtAll()
		{
			MovieClip root = new MovieClip(0, 0, new Size(40, 40));
			root.Graphics.Clear(Color.White);
			MovieClip red = root.CreateSubMovieClip(0, 0, 30, 30);
			red.Graphics.Clear(Color.Red);
			MovieClip blue = root.CreateSubMovieClip(10, 10, 30, 30);
			blue.Graphics.Clear(Color.Blue);

			// Red covers 0 to 30 and blue 10 to 40, so (20,20) lies in both. Blue, created later,
			// is drawn on top.
			Assert.Equal(Color.Blue.ToArgb(), PixelAt(root, 20, 20));
			red.MoveToFront();
			Assert.Equal(Color.Red.ToArgb(), PixelAt(root, 20, 20));
			// RestorePosition puts red back at its earlier depth, so blue wins again.
			red.RestorePosition();
			Assert.Equal(Color.Blue.ToArgb(), PixelAt(root, 20, 20));
			blue.MoveToBack();
			Assert.Equal(Color.Red.ToArgb(), PixelAt(root, 20, 20));
			red.Visible = false;
			Assert.Equal(Color.Blue.ToArgb(), PixelAt(root, 20, 20));
			// (5,5) is covered only by the hidden red clip, so the root's white shows through.
			Assert.Equal(Color.White.ToArgb(), PixelAt(root, 5, 5));
			// A clip made without a size can still be placed.
			new MovieClip().X = 5;
		}

		[Fact]
		public void CentredTextOfAScaledClipLandsInTheMiddleOfItsScaledArea()
		{
			MovieClip root = new MovieClip(0, 0, new Size(100, 40));
			root.Graphics.Clear(Color.White);
			MovieClip label = root.CreateSubMovieClip(0, 0, 50, 20);
			// Scaled twice, the 50 by 20 label covers the whole 100 by 40 root. Its centre is at
			// (50,20), which the window x 40 to 60, y 10 to 30 surrounds; unscaled, the text would
			// sit near (25,10), outside it.
			label.Xscale = 2;
			label.Yscale = 2;
			label.CenteredString("W", Brushes.Black);
			bool inked = false;
			for (int x = 40; x < 60; x++)
				for (int y = 10; y < 30; y++)
					inked |= Color.FromArgb(PixelAt(root, x, y)).R < 128;
			Assert.True(inked);
		}

		[Fact]
		public void MouseInputReachesTheClipUnderThePointer()
		{
			Control control = new Control();
			MovieClip root = new MovieClip(0, 0, new Size(100, 100));
			root.Attach(control);
			MovieClip left = root.CreateSubMovieClip(0, 0, 60, 100);
			// Left spans x 0 to 60 and right 50 to 100, so they overlap between 50 and 60.
			MovieClip right = root.CreateSubMovieClip(50, 0, 50, 100);
			List<string> seen = new List<string>();
			// Neither root handler appears in the expected list: input reaches the clip under the
			// pointer and not its parent as well.
			root.MouseDown += delegate(object s, MouseEventArgs e) { seen.Add("down root"); };
			root.MouseClick += delegate(object s, MouseEventArgs e) { seen.Add("click root"); };
			left.MouseDown += delegate(object s, MouseEventArgs e) { seen.Add("down " + Name(s, left)); };
			left.MouseUp += delegate(object s, MouseEventArgs e) { seen.Add("up " + Name(s, left)); };
			left.MouseClick += delegate(object s, MouseEventArgs e) { seen.Add("click " + Name(s, left)); };
			left.MouseDoubleClick += delegate(object s, MouseEventArgs e) { seen.Add("double " + Name(s, left)); };
			right.MouseClick += delegate(object s, MouseEventArgs e) { seen.Add("click right"); };
			right.MouseMove += delegate(object s, MouseEventArgs e) { seen.Add("move right"); };
			left.MouseDrag += delegate(object s, MovieClip.MouseMoveEventArgs e) { seen.Add("drag left " + e.DeltaX); };
			left.MouseRelease += delegate(object s, MovieClip.MouseMoveEventArgs e) { seen.Add("release left " + e.DeltaX); };
			left.MouseLeave += delegate(object s, MouseEventArgs e) { seen.Add("leave left"); };

			// A click with no press before it, as from the keyboard, has no point and reaches no clip.
			Raise(control, "OnClick", 20, 10);
			Raise(control, "OnMouseDown", 10, 10);
			// The press at x 10 then the move to 20 gives "drag left 10". The release at 25 gives
			// "release left 5", measured from the last move.
			Raise(control, "OnMouseMove", 20, 10);
			Raise(control, "OnMouseUp", 25, 10);
			Raise(control, "OnClick", 25, 10);
			Raise(control, "OnDoubleClick", 25, 10);
			// Where the two overlap, the clip drawn on top takes the click.
			Raise(control, "OnMouseDown", 55, 10);
			Raise(control, "OnMouseUp", 55, 10);
			Raise(control, "OnClick", 55, 10);
			// Now left takes the press, click and release at 55, recorded in the order they were
			// raised.
			left.MoveToFront();
			Raise(control, "OnMouseDown", 55, 10);
			Raise(control, "OnClick", 55, 10);
			Raise(control, "OnMouseUp", 55, 10);
			// Moving to 70 with the button up leaves left, giving "leave left", and then reaches
			// right as "move right" with no drag.
			Raise(control, "OnMouseMove", 70, 10);
			Assert.Equal(new[] { "down left", "drag left 10", "release left 5", "up left", "click left", "double left",
				"click right", "down left", "click left", "up left", "leave left", "move right" }, seen);
		}

		[Fact]
		public void GradientFillsColourTheClipsOwnBuffer()
		{
			MovieClip root = new MovieClip(0, 0, new Size(100, 60));
			MovieClip band = root.CreateSubMovieClip(0, 0, 100, 20);
			// With false as the last argument, the test expects the colours to run top to bottom:
			// red near row 1 and blue near row 18.
			GradientPainter.LinearRectangleFill(band, new Color[] { Color.Red, Color.Blue }, new float[] { 0f, 1f }, false);
			Color top = Color.FromArgb(PixelAt(root, 50, 1));
			Color bottom = Color.FromArgb(PixelAt(root, 50, 18));
			Assert.True(top.R > 200 && top.B < 50, top.ToString());
			Assert.True(bottom.B > 200 && bottom.R < 50, bottom.ToString());

			// An offset clip is filled all over: blue at its edge, red half way to its centre.
			MovieClip bell = root.CreateSubMovieClip(60, 20, 40, 40);
			GradientPainter.SetSigmaBellShapeExample(bell);
			// (61,21) is the bell's local (1,1) at its edge. (70,40) is local (10,20), half way
			// from the left edge to the centre (20,20).
			Assert.Equal(Color.Blue.ToArgb(), PixelAt(root, 61, 21));
			Assert.True(Color.FromArgb(PixelAt(root, 70, 40)).R > 200);
		}

		private static string Name(object sender, MovieClip left)
		{
			return sender == left ? "left" : "other";
		}

		private static int PixelAt(MovieClip root, int x, int y)
		{
			// The whole tree is rendered into a new bitmap on each call, so every read reflects
			// the current depth and visibility.
			using (Bitmap bitmap = new Bitmap(root.Width, root.Height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					root.Render(g);
				}
				return bitmap.GetPixel(x, y).ToArgb();
			}
		}

		private static void Raise(Control control, string method, int x, int y)
		{
			// The click handlers take EventArgs, but they are still given these MouseEventArgs, so
			// the point travels with them.
			MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
			// The overload is chosen by parameter type. Names ending in "Click", OnDoubleClick
			// included, take EventArgs; the rest take MouseEventArgs.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
				new[] { method.EndsWith("Click") ? typeof(EventArgs) : typeof(MouseEventArgs) }, null).Invoke(control, new object[] { e });
		}
	}
}
