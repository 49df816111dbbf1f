/*
 * Each clip owns an off-screen bitmap with a Graphics drawn onto it, plus child clips ranked by
 * depth. Render paints the buffer under the clip's scale, then each child in depth order, shifted
 * by the child's X and Y. Attach routes a control's mouse events into handlers that find the clip
 * under the pointer with GetChildFromPoint. That search walks the tree from the top of the drawing
 * order down while building one matrix, and the event is raised on the clip it finds. The handlers
 * share the pressed state, the last MouseDown arguments and the previous pointer position, which
 * supplies the drag and release deltas.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace SwiftVisLib
{
	/// <summary>
	/// A drawing surface with its own bitmap buffer, nested children, depth ordering and mouse
	/// routing; the clip passed to Attach takes the control's mouse input and raises each event on
	/// the clip under the pointer.
	/// </summary>
	public class MovieClip : Component
	{
		/// <summary>
		/// Sorts by ascending depth, so lower depths come first and are drawn first, underneath
		/// higher ones.
		/// </summary>
		protected class DepthSorter : IComparer
		{
			public int Compare(object x, object y)
			{
				MovieClip mx = (MovieClip)x;
				MovieClip my = (MovieClip)y;
				return mx.depth - my.depth; 
			}
		}

	
		public delegate void MouseMoveEventHandler(object sender, MouseMoveEventArgs e);
		protected delegate void PerformFunc(MovieClip mc);
		
		public class MouseMoveEventArgs
		{
			public int X;
			public int Y;
			public int DeltaX;
			public int DeltaY;
			/// <summary>
			/// The deltas are the move since the previous mouse event; x = 15 with last_x = 10
			/// gives DeltaX = 5.
			/// </summary>
			public MouseMoveEventArgs(int x, int y, int last_x, int last_y)
			{
				X = x;
				Y = y;
				DeltaX = x - last_x;
				DeltaY = y - last_y;
			}
		}
		

		public event System.Windows.Forms.MouseEventHandler MouseClick;
		public event System.Windows.Forms.MouseEventHandler MouseDoubleClick;
		public event System.Windows.Forms.MouseEventHandler MouseDown;
		public event MouseMoveEventHandler MouseRelease;
		public event System.Windows.Forms.MouseEventHandler MouseUp;
		public event MouseMoveEventHandler MouseDrag;
		public event System.Windows.Forms.MouseEventHandler MouseLeave;
		public event System.Windows.Forms.MouseEventHandler MouseMove;

		/// <summary>
		/// CreateSubMovieClip sets this to the child count plus one; MoveToBack sets 0 and
		/// MoveToFront sets int.MaxValue.
		/// </summary>
		protected int depth;
		Image m_buffer;
		MovieClipList m_children;
		Region m_clipRegion;
		bool m_didDrag;
		/// <summary>
		/// Saved by MouseDown so Click and DoubleClick, which carry no position, can be hit-tested
		/// at the press point.
		/// </summary>
		MouseEventArgs m_eventArgForClick;
		Graphics m_graphics;
		bool m_isMouseDown;
		bool m_isVisible = true;
		int m_lastDepth;
		/// <summary>
		/// The clip that last took a MouseMove, so it can get MouseLeave when another clip takes
		/// over.
		/// </summary>
		MovieClip m_lastMCHover;
		object m_object;
		protected MovieClip m_parent;
		/// <summary>
		/// Stays -1 until the first mouse event of the root clip.
		/// </summary>
		int m_prevMouseX;
		int m_prevMouseY;
		Rectangle m_rect;
		Control m_rootControl;
		float m_xscale;
		float m_yscale;
		
		/// <summary>
		/// Creates no buffer and no Graphics, so Graphics stays null until one is assigned.
		/// </summary>
		public MovieClip()
		{
			m_xscale = 1.0f;
			m_yscale = 1.0f;
			m_isMouseDown = false;
			m_didDrag = false;
			m_prevMouseX = -1;
			m_prevMouseY = -1;
			m_clipRegion = new Region();
			m_children = new MovieClipList();
			m_rect = new Rectangle();
		}

		/// <summary>
		/// The buffer has the clip's size, and a zero width or height makes the Bitmap constructor
		/// throw.
		/// </summary>
		public MovieClip(int x, int y, Size sz) : this()
		{
			m_rect.X = x;
			m_rect.Y = y;
			m_rect.Width = sz.Width;
			m_rect.Height = sz.Height;
			m_clipRegion = new Region(m_rect);
			m_buffer = new Bitmap(m_rect.Width, m_rect.Height);
			m_graphics = Graphics.FromImage(m_buffer);
			m_graphics.SmoothingMode = SmoothingMode.AntiAlias;
		}

		public MovieClipList Children
		{
			get
			{
				return m_children;
			}
			set
			{
				m_children = value;
			}
		}
		
		public Graphics Graphics
		{
			get
			{
				return m_graphics;
			}
			set
			{
				m_graphics = value;
			}
		}
		
		/// <summary>
		/// Only changes the rectangle used for hit testing; the buffer keeps the size it was
		/// created with.
		/// </summary>
		public int Height
		{
			get
			{
				return m_rect.Height;
			}
			set
			{
				m_rect.Height = value;
			}
		}

		public bool Visible
		{
			get
			{
				return m_isVisible;
			}
			set
			{
				m_isVisible = value;
			}
		}
		
		public object Object
		{
			get
			{
				return m_object;
			}
			set
			{
				m_object = value;
			}
		}
		
		public MovieClip Parent
		{
			get
			{
				return m_parent;
			}
		}
		
		public Rectangle Rect
		{
			get
			{
				return m_rect;
			}
			set
			{
				m_rect = value;
			}
		}
		
		public int Width
		{
			get
			{
				return m_rect.Width;
			}
			set
			{
				m_rect.Width = value;
			}
		}

		public int X
		{
			get
			{
				return m_rect.X;
			}
			set
			{
				m_rect.X = value;
				Update();
			}
		}

		public float Xscale
		{
			get
			{
				return m_xscale;
			}
			set
			{
				m_xscale = value;
				Update();
			}
		}
		
		public int Y
		{
			get
			{
				return m_rect.Y;
			}
			set
			{
				m_rect.Y = value;
				Update();
			}
		}
		public float Yscale
		{
			get
			{
				return m_yscale;
			}
			set
			{
				m_yscale = value;
				Update();
			}
		}
		
		public void AlignedString(String s, Brush brush, StringAlignment align)
		{
			using (StringFormat sf = new StringFormat())
			using (Font f = new Font("Times",8))
			{
				sf.Alignment = align;
				sf.LineAlignment = align;
				// The text box is the buffer's own size; Render applies the scale when drawing it.
				Graphics.DrawString(s, f, brush,new Rectangle(0,0,Width,Height), sf);
			}
		}
		
		/// <summary>
		/// Hit testing starts at this clip, so its Rect is tested in the control's coordinates.
		/// Each call adds another set of handlers.
		/// </summary>
		public void Attach(Control parent)
		{
			// Maintain reference for transformations
			m_rootControl = parent;
			parent.Click += new EventHandler(Handle_MouseClick);
			parent.DoubleClick += new EventHandler(Handle_MouseDoubleClick);
			parent.MouseDown += new MouseEventHandler(Handle_MouseDown);
			parent.MouseUp += new MouseEventHandler(Handle_MouseUp);
			parent.MouseMove += new MouseEventHandler(Handle_MouseMove);
		}
		
		public void CenteredString(String s)
		{
			CenteredString(s, Brushes.White);
		}

		public void CenteredString(String s, Brush brush)
		{
			AlignedString(s, brush, StringAlignment.Center);
		}



		/// <summary>
		/// The third child created gets depth 3. m_parent is set before TransformRegion because
		/// that method walks the parent chain.
		/// </summary>
		public MovieClip CreateSubMovieClip(int x, int y, int width, int height)
		{
			MovieClip mc = new MovieClip(x, y, new Size(width, height));
			mc.m_parent = this;
			mc.depth = Children.Count+1;
			TransformRegion(mc);
			Children.Add(mc);
			return mc;
		}
		
		
		protected override void Dispose(bool disposing)
		{
			if (m_graphics != null) m_graphics.Dispose();
			if (m_buffer != null) m_buffer.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Starts from an identity matrix with this clip's own scale.
		/// </summary>
		protected MovieClip GetChildFromPoint(Point p)
		{
			using (Matrix mat = new Matrix())
				return GetChildFromPoint(p, mat, Xscale, Yscale);
		}
		
		/// <summary>
		/// The translation keeps the scaled clip anchored at its own top-left. With X = 100, sx =
		/// 0.5 and width 40, the left edge maps to 100*0.5 + 50 = 100 and the right edge to 140*0.5
		/// + 50 = 120.
		/// </summary>
		protected MovieClip GetChildFromPoint(Point p, Matrix mat, float sx, float sy)
		{
			if (!m_isVisible)
				return null;
			
			// Apply scaling to translation factors
			if (sx != 1)
			{
				if (sx < 1)
				{
					mat.Translate(X * (1 - sx),0);
				}
				else
				{
					mat.Translate(-X * (sx - 1),0);
				}
			}
			if (sy != 1)
			{
				if (sy < 1)
				{
					mat.Translate(0,Y * (1 - sy));
				}
				else
				{
					mat.Translate(0,-Y * (sy - 1));
				}
			}
			
			// Apply scaling to matrix for point testing
			mat.Scale(sx, sy);
			
			if (HitTest(p, mat))
			{
				// Child rectangles are relative to this clip's buffer, so this clip's offset is
				// added before testing them.
				mat.Translate(X, Y);
				// Children are tested from the top of the drawing order down, so with overlapping
				// clips the one drawn on top wins.
				ArrayList order = GetDrawingOrder();
				order.Reverse();
				foreach (MovieClip mc in order)
				{
					// pass along the scaling factors
					MovieClip clip = mc.GetChildFromPoint(p, mat, mc.Xscale, mc.Yscale);
					if (clip != null)
					{
						return clip;
					}
				}
				mat.Translate(-X, -Y);
				return this;
			}
			return null;
		}
		
		/// <summary>
		/// Sorts a copy, so Children keeps its insertion order. ArrayList.Sort is not stable, so
		/// clips with equal depth may come out in either order.
		/// </summary>
		protected ArrayList GetDrawingOrder()
		{
			ArrayList children = new ArrayList(Children);
			children.Sort(new DepthSorter());
			return children;
		}
		
		/// <summary>
		/// Walks up from the argument rather than from this clip: the nearest parent comes first
		/// and the root comes last.
		/// </summary>
		public MovieClipList GetParents(MovieClip mc)
		{
			MovieClipList parents = new MovieClipList();
			
			while(mc.m_parent != null)
			{
				parents.Add(mc.m_parent);
				mc = mc.m_parent;
			}
			return parents;
		}

		/// <summary>
		/// Returns null when mc has no parent.
		/// </summary>
		public MovieClip GetTopParent(MovieClip mc)
		{
			MovieClipList parents = GetParents(mc);
			if (parents.Count > 0)
			{
				return parents[parents.Count-1];
			}
			return null;
		}

		/// <summary>
		/// Returns the ancestor just below the root, or null when mc is the root or a direct child
		/// of it.
		/// </summary>
		public MovieClip GetTopContainer(MovieClip mc)
		{
			MovieClipList parents = GetParents(mc);
			if (parents.Count > 1)
			{
				return parents[parents.Count-2];
			}
			return null;
		}
		
		protected void Handle_MouseClick(Object sender, EventArgs args)
		{
			// Holds the arguments saved by the last MouseDown; a Click with no earlier MouseDown,
			// such as one from the keyboard, has no point and goes to no clip.
			MouseEventArgs e = m_eventArgForClick;
			if (e == null)
				return;
			Point p = new Point(e.X, e.Y);
			MovieClip mc = GetChildFromPoint(p);
			if (mc != null)
			{
				mc.SendMouseDelegate(mc.MouseClick, mc, e);
			}
		}
		
		void Handle_MouseDoubleClick(Object sender, EventArgs args)
		{
			MouseEventArgs e = m_eventArgForClick;
			if (e == null)
				return;
			MovieClip mc = GetChildFromPoint(new Point(e.X, e.Y));
			if (mc != null)
			{
				mc.SendMouseDelegate(mc.MouseDoubleClick, mc, e);
			}
		}
		
		void Handle_MouseDown(Object sender, MouseEventArgs e)
		{
			m_isMouseDown = true;
			m_prevMouseX = e.X;
			m_prevMouseY = e.Y;
			m_eventArgForClick = e;
			Point p = new Point(e.X, e.Y);
			MovieClip mc = GetChildFromPoint(p);
			if (mc != null)
			{
				mc.SendMouseDelegate(mc.MouseDown, mc, e);
			}
		}
		
		/// <summary>
		/// Drag events go to the clip under the pointer, not to the one that was pressed. When the
		/// pointer is over no clip, no events fire, including MouseLeave, but the previous position
		/// is still updated.
		/// </summary>
		protected void Handle_MouseMove(Object sender, MouseEventArgs e)
		{
			Point p = new Point(e.X, e.Y);
			MovieClip mc = GetChildFromPoint(p);
			if (mc != null)
			{
				if (m_isMouseDown)
				{
					m_didDrag = true;
					mc.SendMouseMoveDelegate(mc.MouseDrag,mc,
						new MouseMoveEventArgs(e.X, e.Y, m_prevMouseX, m_prevMouseY));
				}
				
				if (mc != m_lastMCHover && m_lastMCHover != null)
				{
					m_lastMCHover.SendMouseDelegate(m_lastMCHover.MouseLeave, m_lastMCHover, e);
				}
				
				m_lastMCHover = mc;
				
				mc.SendMouseDelegate(mc.MouseMove, mc, e);
			}
			m_prevMouseX = e.X;
			m_prevMouseY = e.Y;
		}
		
		/// <summary>
		/// When released over no clip, m_didDrag stays set until a later release over a clip.
		/// </summary>
		void Handle_MouseUp(Object sender, MouseEventArgs e)
		{
			m_isMouseDown = false;
			Point p = new Point(e.X, e.Y);
			MovieClip mc = GetChildFromPoint(p);
			if (mc != null)
			{
				// The release carries the movement since the previous mouse event.
				if (m_didDrag)
				{
					mc.SendMouseMoveDelegate(mc.MouseRelease,mc,
						new MouseMoveEventArgs(e.X, e.Y, m_prevMouseX, m_prevMouseY));
					m_didDrag = false;
				}
				mc.SendMouseDelegate(mc.MouseUp, mc, e);
			}
			m_prevMouseX = e.X;
			m_prevMouseY = e.Y;
		}
		
		/// <summary>
		/// The rectangle is in the parent's coordinates, and mat carries it into the control's
		/// coordinates.
		/// </summary>
		public bool HitTest(Point mousePosition, Matrix mat)
		{
			using (Region r = new Region(m_rect))
			{
				r.Transform(mat);
				return r.IsVisible(mousePosition);
			}
		}
		
		public void LeftString(String s, Brush brush)
		{
			AlignedString(s, brush, StringAlignment.Near);
		}

		/// <summary>
		/// A depth of 0 puts the clip below the children made by CreateSubMovieClip, which start at
		/// 1. The old depth is saved only on a real change, so a second call keeps it.
		/// </summary>
		public void MoveToBack()
		{
			if (depth != 0)
			{
				m_lastDepth = depth;
				depth = 0;
			}
		}
		
		public void MoveToFront()
		{
			if (depth != int.MaxValue)
			{
				m_lastDepth = depth;
				depth = int.MaxValue;
			}
		}
		
		/// <summary>
		/// Drawn at the origin at its pixel size; the caller's transform places and scales it.
		/// </summary>
		protected void Paint(Graphics g)
		{
			g.DrawImage(m_buffer, 0, 0, m_buffer.Width, m_buffer.Height);
		}
		
		/// <summary>
		/// Pre-order: the function runs on this clip before any of its descendants.
		/// </summary>
		protected void PerformOnDescendants(PerformFunc func)
		{
			func(this);
			foreach(MovieClip mc in Children)
			{
				mc.PerformOnDescendants(func);
			}
		}

		/// <summary>
		/// The casts truncate toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
		/// </summary>
		protected Rectangle RectFromFloat(RectangleF rectF)
		{
			return new Rectangle((int)rectF.X, (int)rectF.Y, (int)rectF.Width, (int)rectF.Height);
		}
		
		/// <summary>
		/// The container restores the caller's transform afterwards, and each child's translation
		/// is undone before the next child.
		/// </summary>
		public void Render(Graphics g)
		{
			if (!m_isVisible)
				return;

			GraphicsContainer gc = g.BeginContainer();
			g.ScaleTransform(m_xscale, m_yscale);
			Paint(g);
			foreach(MovieClip mc in GetDrawingOrder())
			{
				g.TranslateTransform(mc.X, mc.Y);
				mc.Render(g);
				g.TranslateTransform(-mc.X, -mc.Y);
			}
			g.EndContainer(gc);
		}
		
		protected void Reset(MovieClip mc)
		{
			mc.m_clipRegion = new Region(mc.Rect);
		}
		
		/// <summary>
		/// Returns to the depth saved by the last MoveToBack or MoveToFront, or to 0 if neither was
		/// called.
		/// </summary>
		public void RestorePosition()
		{
			depth = m_lastDepth;
		}
	
		protected void SendMouseDelegate(System.Windows.Forms.MouseEventHandler del, object sender, MouseEventArgs e)
		{
			if (del != null)
			{
				del(sender, e);
			}
		}
		
		protected void SendMouseMoveDelegate(MouseMoveEventHandler del, object sender, MouseMoveEventArgs e)
		{
			if (del != null)
			{
				del(sender, e);
			}
		}
		
		/// <summary>
		/// Walks the parents nearest first, adding each one's scale and offset to a single matrix
		/// and applying that matrix to the child's clip region at every level.
		/// </summary>
		protected void TransformRegion(MovieClip mc)
		{
			MovieClipList parents = GetParents(mc);
			Matrix mMat = new Matrix();
			
			foreach(MovieClip mcParent in parents)
			{
				mMat.Scale(mcParent.Xscale, mcParent.Yscale);
				mMat.Translate(mcParent.X, mcParent.Y);
				mc.m_clipRegion.Transform(mMat);
			}
		}
		
		public void Update()
		{
			// Rebuilding the Graphics throws away any transform or clipping a caller set on it,
			// and the old Graphics object can no longer be used. A clip made without a size has
			// no buffer to draw on.
			if (m_buffer == null)
				return;
			m_graphics.Dispose();
			m_graphics = Graphics.FromImage(m_buffer);
			m_graphics.SmoothingMode = SmoothingMode.AntiAlias;
		}
	}
}
