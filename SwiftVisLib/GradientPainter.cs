using System.Drawing;
using System.Drawing.Drawing2D;

namespace SwiftVisLib
{
	/// <summary>
	/// Static helpers that paint onto a MovieClip's own Graphics, so results show only once that
	/// clip is rendered.
	/// </summary>
	public class GradientPainter
	{
	
		public static void FillGreenSphereAtOrigin(MovieClip mc)
		{
			Graphics g = mc.Graphics;
			GraphicsPath gp = new GraphicsPath();
			// The ellipse is centred on the origin, so the fill lands around the clip's top-left
			// corner unless the Graphics has been translated.
			gp.AddEllipse(-10, -10, 20, 20);
			PathGradientBrush pgb = new PathGradientBrush(gp);
			pgb.CenterColor = Color.White;
			pgb.SurroundColors = new Color[]{Color.DarkGreen};
			g.FillEllipse(pgb, -10, -10, 20, 20);
			pgb.Dispose();
			gp.Dispose();
		}

		public static LinearGradientBrush CreateLinearBrush(Rectangle rect)
		{
			return CreateLinearBrush(rect, 90);
		}

		public static LinearGradientBrush CreateLinearBrush(Rectangle rect, int angle)
		{
			return new LinearGradientBrush(rect,
				Color.White, Color.White, angle);
		}

		public static void Fill3DSphere(MovieClip mc,
			Color surround, Color center, int x, int y, int sx, int sy)
		{
			Graphics g = mc.Graphics;
			GraphicsPath gp = new GraphicsPath();
			// The path is a unit ellipse and the transform below stretches it to sx by sy at (x,
			// y); for example sx=40, sy=20, x=5, y=5 fills the box from (5,5) to (45,25).
			gp.AddEllipse(0, 0, 1, 1);
			PathGradientBrush pgb = new PathGradientBrush(gp);
			pgb.CenterColor = center;
			// The centre point sits outside the unit ellipse, pulling the highlight toward the
			// upper left to give the shaded-sphere look.
			pgb.CenterPoint = new PointF(-.5f, -.5f);
			pgb.SurroundColors = new Color[]{surround};
			// The container keeps the scaling transform from leaking into later drawing on this
			// Graphics.
			GraphicsContainer gc = g.BeginContainer();
			g.Transform = new Matrix(sx, 0, 0, sy, x, y);
			g.FillEllipse(pgb, 0, 0, 1, 1);
			g.EndContainer(gc);
			pgb.Dispose();
			gp.Dispose();
		}

		public static void LinearRectangleFill(MovieClip mc)
		{}

		public static void LinearRectangleFill(MovieClip mc, Color[] blendColors, float[] blendPositions, bool border)
		{
			// The brush spans the clip's buffer, which starts at (0,0) whatever the clip's X and Y are.
			using (LinearGradientBrush brush = CreateLinearBrush(new Rectangle(0, 0, mc.Width, mc.Height)))
				LinearRectangleFill(mc, brush, blendColors, blendPositions, border);
		}

		public static void LinearRectangleFill(MovieClip mc, LinearGradientBrush brush,
			Color[] blendColors, float[] blendPositions, bool border)
		{
			Graphics g = mc.Graphics;
			// Uses a rectangle at the origin because the clip's buffer starts at (0,0), whatever
			// the clip's X and Y are. The caller's brush fills it and stays the caller's to dispose.
			Rectangle r = new Rectangle(0, 0, mc.Width, mc.Height);
			ColorBlend cb = new ColorBlend();
			// ColorBlend needs Colors and Positions of equal length, with positions running from 0
			// to 1; otherwise setting InterpolationColors throws.
			cb.Colors = blendColors;
			cb.Positions = blendPositions;
			brush.InterpolationColors = cb;
			g.FillRectangle(brush, r);
			if (border)
			{
				Pen pen = new Pen(Color.FromArgb(0,60,116));
				// Width and height are one less so the right and bottom edges of the pen stay
				// inside the buffer.
				g.DrawRectangle(pen, new Rectangle(0, 0, r.Width - 1, r.Height - 1));
				pen.Dispose();
			}
		}

		public static void SetSigmaBellShapeExample(MovieClip mc)
		{
			GraphicsPath gp = new GraphicsPath();
			Graphics g = mc.Graphics;
			// The clip's buffer starts at (0,0), whatever the clip's X and Y are.
			Rectangle r = new Rectangle(0, 0, mc.Width, mc.Height);
			gp.AddRectangle(r);
			PathGradientBrush pgb = new PathGradientBrush(gp.PathPoints);
			pgb.CenterColor = Color.Red;
			Color[] colors = {Color.Blue};
			pgb.SurroundColors = colors;
			pgb.SetSigmaBellShape(0.5F,1.0F);
			g.FillRectangle(pgb, r);
			pgb.Dispose();
			gp.Dispose();
		}

	}
}
