using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SwiftVisLib;
using System.IO;
using NosePrintsScanner;
using NosePrintsViz.Smells;
using NosePrintsViz.Stacks;
using NosePrintsViz.DetailedViews;

namespace NosePrintsViz
{
	public class SmellPlayGround : System.Windows.Forms.UserControl
	{

		public MovieClip m_panelClip;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Loaded when the type initializes, from a media folder beside the executable. A missing
		/// file makes the type unusable.
		/// </summary>
		static private Image m_prevPage = Image.FromFile( InitPath() + "/media/previous_small.png" );
		static private Image m_nextPage = Image.FromFile( InitPath() + "/media/next_small.png" );
		private Brush m_backBrush;
		private Hashtable m_htView;
		private Hashtable m_metricTable = new Hashtable();
		public ArrayList m_stacks = new ArrayList();
		/// <summary>
		/// The main window's panel in which a clicked smell's detail view shows.
		/// </summary>
		public Control DetailPanel;
		private AbstractStack m_clickedStack;

		private int ENTITY_WIDTH = 400;
		private int ENTITY_HEIGHT = 66;
		private int ENTITY_SPACING_X = 10;
		private int ENTITY_SPACING_Y = 10;

		public SmellPlayGround()
		{
			InitializeComponent();

			// Double buffering with user paint; OnPaint renders the whole clip tree at once.
			DoubleBuffered = true;
			SetStyle( ControlStyles.UserPaint, true );
		}

		/// <summary>
		/// Must run before DoGraphics or painting, both of which use m_panelClip. A previous panel
		/// clip is disposed and replaced.
		/// </summary>
		public MovieClip Init( int width, int height )
		{
			Location = new Point( 0, 0 );
			Width = width;
			Height = height;
			if ( m_panelClip != null )
			{
				m_panelClip.Dispose();
			}
			m_panelClip = new MovieClip( 0, 0, new Size( width, height ) );
			m_panelClip.Attach( this );
			m_panelClip.MouseClick += new MouseEventHandler( PanelClip_MouseClick );
			m_panelClip.MouseDoubleClick += new MouseEventHandler( PanelClip_MouseDoubleClick );

			return m_panelClip;
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			m_panelClip.Render( e.Graphics );
		}

		/// <summary>
		/// Groups metrics by stack property plus smell type, then lays out one stack per group over
		/// pages.
		/// </summary>
		public void DoGraphics( Hashtable view )
		{
			m_htView = view;
			m_metricTable = new Hashtable();
			m_stacks = new ArrayList();

			Hashtable renderers = new Hashtable();

			if ( m_backBrush != null )
			{
				m_backBrush.Dispose();
			}
			m_backBrush = new SolidBrush( Color.FromArgb( 60, 60, 60 ) );

			foreach ( String smellType in view.Keys )
			{
				AbstractSmell s = SmellFactory.GetSmellRender( smellType );

				ArrayList metrics = (ArrayList)view[smellType];
				foreach( AbstractSmellMetric metricInfo in metrics )
				{
					// The same stack property under two smell types yields two separate stacks.
					String stackProp = metricInfo.GetStackProperty() + "." + smellType;
					if ( !m_metricTable.ContainsKey( stackProp ) )
					{
						m_metricTable[stackProp] = new ArrayList();
					}

					ArrayList list = (ArrayList)m_metricTable[stackProp];
					list.Add( metricInfo );

					// One renderer per smell type, shared by all of that type's groups.
					renderers[stackProp] = s;
				}
			}

			// Loop and create graphics
			int totalNumItemsOnPage = m_metricTable.Keys.Count;
			int numPagesNeeded = CalcPagesNeeded( totalNumItemsOnPage );
			int itemsPerPage = ItemsPerPage();

			// The 32 pixels left at the bottom hold the page buttons.
			MovieClip slider = m_panelClip.CreateSubMovieClip( 0, 0, Width, Height - 32 );
			int current = 0;

			foreach( String entry in m_metricTable.Keys )
			{

				// When a page is full, the last child of the panel, the current page, is spaced. A
				// new hidden page is then started, so only the first page shows.
				if ( current >= itemsPerPage )
				{
					Render.Space( ENTITY_SPACING_X, ENTITY_SPACING_Y, m_panelClip.Children[m_panelClip.Children.Count - 1].Children, Width );
					current = 0;
					slider = m_panelClip.CreateSubMovieClip( 0, 0, Width, Height - 32 );
					slider.Visible = false;
				}

				++current;

				ArrayList metricsList = AbstractSmellMetric.OrderBy( (ArrayList)m_metricTable[entry] );

				AbstractSmell smell = (AbstractSmell)renderers[entry];

				GatherStack s = new GatherStack();
				s.Init( metricsList );
				s.DoDraw( slider, smell );

				m_stacks.Add( s );
			}

			// The loop spaces a page only when it starts the next one, so the final page is spaced
			// here.
			Render.Space( ENTITY_SPACING_X, ENTITY_SPACING_Y, m_panelClip.Children[m_panelClip.Children.Count - 1].Children, Width );

			m_panelClip.Graphics.DrawLine( System.Drawing.Pens.Black, 0, 0, m_panelClip.Width, 0 );
			m_panelClip.Graphics.DrawLine( System.Drawing.Pens.Black, 0, m_panelClip.Height - 32, m_panelClip.Width, m_panelClip.Height - 32 );

			MovieClip prev = m_panelClip.CreateSubMovieClip( 0, m_panelClip.Height - m_prevPage.Height, m_prevPage.Width, m_prevPage.Height );
			MovieClip next = m_panelClip.CreateSubMovieClip( m_panelClip.Width - m_nextPage.Width, m_panelClip.Height - m_nextPage.Height, m_nextPage.Width, m_nextPage.Height );

			prev.Graphics.DrawImage( m_prevPage, 0, 0, m_prevPage.Width, m_prevPage.Height );
			next.Graphics.DrawImage( m_nextPage, 0, 0, m_nextPage.Width, m_nextPage.Height );

			prev.Object = "prevPage";
			next.Object = "nextPage";
			Listen( m_panelClip );
		}

		/// <summary>
		/// Each clip raises its own mouse events, so every clip of the tree gets the panel's
		/// handlers; each is taken off first, so that a clip met again keeps one of each. Prev and
		/// Next draw the smell into new clips of the stack's clip, the button bar's parent.
		/// </summary>
		private void Listen( MovieClip clip )
		{
			clip.MouseClick -= new MouseEventHandler( PanelClip_MouseClick );
			clip.MouseClick += new MouseEventHandler( PanelClip_MouseClick );
			clip.MouseDoubleClick -= new MouseEventHandler( PanelClip_MouseDoubleClick );
			clip.MouseDoubleClick += new MouseEventHandler( PanelClip_MouseDoubleClick );
			foreach ( MovieClip child in clip.Children )
			{
				Listen( child );
			}
		}

		/// <summary>
		/// The clicked clip, or the nearest of its parents that holds a tag or a stack, decides: a
		/// page button turns the page, a stack button steps its stack, and a smell shows its
		/// stack's top metric in DetailPanel.
		/// </summary>
		private void PanelClip_MouseClick( object sender, MouseEventArgs e )
		{
			MovieClip mc = (MovieClip)sender;
			while ( mc.Parent != null && mc.Object == null )
			{
				mc = mc.Parent;
			}
			m_clickedStack = mc.Object as AbstractStack;
			string tag = mc.Object as string;
			if ( m_clickedStack != null )
			{
				ShowDetail( m_clickedStack.Top() );
			}
			else if ( tag == "prev" )
			{
				((AbstractStack)mc.Parent.Object).Prev();
				Listen( mc.Parent.Parent );
			}
			else if ( tag == "next" )
			{
				((AbstractStack)mc.Parent.Object).Next();
				Listen( mc.Parent.Parent );
			}
			else if ( tag == "prevPage" || tag == "nextPage" )
			{
				TurnPage( tag == "nextPage" ? 1 : -1 );
			}
			Invalidate();
		}

		/// <summary>
		/// A double-click follows the click on the same smell, whose stack the click kept.
		/// </summary>
		private void PanelClip_MouseDoubleClick( object sender, MouseEventArgs e )
		{
			if ( m_clickedStack != null )
			{
				AbstractSmellMetric metric = m_clickedStack.Top();
				Data.SavedSmells.Rows.Add( new object[] { metric.GetType().Name + " " + metric.GetStackProperty() } );
			}
		}

		private void ShowDetail( AbstractSmellMetric metric )
		{
			DetailPanel.Controls.Clear();
			AbstractDetailedView view;
			try
			{
				view = AbstractDetailedViewFactory.GetDetailedView( metric );
			}
			catch ( Exception ex )
			{
				Label message = new Label();
				message.Text = ex.Message;
				message.Dock = DockStyle.Fill;
				DetailPanel.Controls.Add( message );
				return;
			}
			view.ShowDetail( metric );
			DetailPanel.Controls.Add( view );
		}

		/// <summary>
		/// The pages are the panel's untagged children; the visible one is hidden and the one
		/// step after it shown, staying put at either end.
		/// </summary>
		private void TurnPage( int step )
		{
			ArrayList pages = new ArrayList();
			foreach ( MovieClip c in m_panelClip.Children )
			{
				if ( c.Object == null ) pages.Add( c );
			}
			int current = 0;
			while ( !((MovieClip)pages[current]).Visible ) ++current;
			int shown = Math.Max( 0, Math.Min( pages.Count - 1, current + step ) );
			((MovieClip)pages[current]).Visible = false;
			((MovieClip)pages[shown]).Visible = true;
		}

		/*
		 * 
		 * helpers
		 * 
		 */
		private static string InitPath()
		{
			return Path.GetDirectoryName( Application.ExecutablePath );
		}

		/// <summary>
		/// Integer division rounds down: 30 items at 24 per page gives 1.
		/// </summary>
		private int CalcPagesNeeded( int count )
		{
			return count / ItemsPerPage();
		}

		/// <summary>
		/// The whole columns that fit across Width times the whole rows that fit down the page above
		/// the 32 pixel button strip, as Render.Space lays them: after the first spacing, each entry
		/// takes its size plus one spacing. At 1000 by 800, that is 1000 / 410 = 2 columns times
		/// 768 / 76 = 10 rows, which gives 20.
		/// </summary>
		private int ItemsPerPage()
		{
			int columns = Width / (ENTITY_WIDTH + ENTITY_SPACING_X);
			int rows = (Height - 32) / (ENTITY_HEIGHT + ENTITY_SPACING_Y);

			return columns * rows;
		}

		/// <summary>
		/// Sample gallery: each renderer draws with null data, so its Example supplies the content.
		/// </summary>
		public void DoGraphics()
		{
			m_panelClip.Graphics.FillRectangle( Brushes.Black, m_panelClip.Rect );

			if ( m_backBrush != null )
			{
				m_backBrush.Dispose();
			}
			m_backBrush = new SolidBrush( Color.FromArgb( 60, 60, 60 ) );

			Draw( new MessageChain() );
			Draw( new DataClumps() );
			Draw( new PrimitiveObession() );
			Draw( new DataClass() );
			Draw( new LargeClass() );
			Draw( new RefusedBequest() );
			Draw( new LongMethod() );
			Draw( new LongParameterList() );
			Draw( new MiddleMan() );
			Draw( new FeatureEnvy() );

			Draw( new Legend() );
			Render.Space( 10, 10, m_panelClip.Children, Width );
		}

		/// <summary>
		/// Each renderer is disposed right after drawing and is not reused.
		/// </summary>
		private void Draw( AbstractSmell smell )
		{
			smell.Draw( m_panelClip, null, 0, 0, smell.PreferredSize.Width, smell.PreferredSize.Height );
			smell.Dispose();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}

			// Released whatever the disposing flag is.
			if ( m_backBrush != null )
			{
				m_backBrush.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
