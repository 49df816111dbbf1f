// Stand-in for the outside System.Drawing.Extended library, which can't be had: only the members
// that the viewer calls, written from its callers.
using System.Drawing.Drawing2D;

namespace System.Drawing.Extended
{
	public class ExtendedGraphics
	{
		private Graphics m_graphics;

		public ExtendedGraphics(Graphics graphics)
		{
			m_graphics = graphics;
		}

		public void FillRoundRectangle(Brush brush, float x, float y, float width, float height, float radius)
		{
			using (GraphicsPath path = RoundRectangle(x, y, width, height, radius))
				m_graphics.FillPath(brush, path);
		}

		public void DrawRoundRectangle(Pen pen, float x, float y, float width, float height, float radius)
		{
			using (GraphicsPath path = RoundRectangle(x, y, width, height, radius))
				m_graphics.DrawPath(pen, path);
		}

		/// <summary>
		/// A rectangle whose corners are quarter circles of the given radius.
		/// </summary>
		private static GraphicsPath RoundRectangle(float x, float y, float width, float height, float radius)
		{
			float d = radius * 2;
			GraphicsPath path = new GraphicsPath();
			path.AddArc(x, y, d, d, 180, 90);
			path.AddArc(x + width - d, y, d, d, 270, 90);
			path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
			path.AddArc(x, y + height - d, d, d, 90, 90);
			path.CloseFigure();
			return path;
		}
	}
}
