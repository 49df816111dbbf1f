using System.Drawing;
using System.Drawing.Imaging;
using SwiftVisLib;

namespace SwiftVisExample
{
	/// <summary>
	/// Builds a small clip tree, paints it with GradientPainter, brings the sphere in front of the
	/// band drawn after it, and saves the rendered root as a PNG at the path it is given.
	/// </summary>
	static class Example
	{
		static void Main(string[] args)
		{
			MovieClip root = new MovieClip(0, 0, new Size(300, 200));
			root.Graphics.Clear(Color.White);

			MovieClip sphere = root.CreateSubMovieClip(20, 30, 100, 100);
			GradientPainter.Fill3DSphere(sphere, Color.DarkGreen, Color.White, 0, 0, 100, 100);

			MovieClip band = root.CreateSubMovieClip(10, 10, 280, 60);
			GradientPainter.LinearRectangleFill(band, new Color[] { Color.Navy, Color.SkyBlue, Color.Navy },
				new float[] { 0f, 0.5f, 1f }, true);
			band.CenteredString("SwiftVisLib");

			MovieClip bell = root.CreateSubMovieClip(150, 90, 130, 100);
			GradientPainter.SetSigmaBellShapeExample(bell);

			sphere.MoveToFront();

			using (Bitmap bitmap = new Bitmap(root.Width, root.Height))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					root.Render(g);
				}
				bitmap.Save(args[0], ImageFormat.Png);
			}
		}
	}
}
