/*
 * Builds the window and feeds the playground its data from the command line. The fill panel holds
 * the playground, a 150-pixel detail panel sits at the bottom, and a menu item opens a new review
 * window each time. The client area leaves the playground 1000 by 800 plus room for both. With no
 * arguments the playground draws its samples. Otherwise the first argument names the folder, which
 * is created if absent, and any further arguments are assemblies scanned into it first. Each smell
 * file found there is loaded and ordered, then passed on under its smell name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NosePrintsScanner;

namespace NosePrintsViz
{
	/// <summary>
	/// The playground over the detail panel, under a menu that opens the review list.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// The files that CollectSmells writes, one a smell it registers.
		/// </summary>
		private static readonly string[] SmellNames = { "DataClass", "MiddleMan", "Primitive", "LongParameterList",
			"LargeClass", "RefusedBequest", "FeatureEnvy", "LongMethod", "DataClumps", "MessageChain" };

		internal SmellPlayGround PlayGround = new SmellPlayGround();

		public MainForm( string[] args )
		{
			Text = "NosePrints";
			Panel view = new Panel();
			view.Dock = DockStyle.Fill;
			view.Controls.Add( PlayGround );
			Panel detail = new Panel();
			detail.Dock = DockStyle.Bottom;
			detail.Height = 150;
			MenuStrip menu = new MenuStrip();
			menu.Items.Add( "To Review", null, delegate { new ToReview().Show(); } );
			Controls.Add( view );
			Controls.Add( detail );
			Controls.Add( menu );
			MainMenuStrip = menu;
			ClientSize = new Size( 1000, 800 + detail.Height + menu.Height );

			PlayGround.DetailPanel = detail;
			PlayGround.Init( 1000, 800 );
			if ( args.Length == 0 )
			{
				PlayGround.DoGraphics();
				return;
			}
			DirectoryInfo folder = Directory.CreateDirectory( args[0] );
			if ( args.Length > 1 )
			{
				string[] assemblies = new string[args.Length - 1];
				Array.Copy( args, 1, assemblies, 0, assemblies.Length );
				new CollectSmells().CollectScanners( folder, assemblies );
			}
			Hashtable smells = new Hashtable();
			foreach ( string name in SmellNames )
			{
				string file = Path.Combine( folder.FullName, name + ".xml" );
				// A missing file just leaves that smell name out of the table instead of failing.
				if ( File.Exists( file ) )
				{
					smells[name] = AbstractSmellMetric.OrderBy( (Hashtable)AbstractSmellMetric.LoadAnalysis( file, name ) );
				}
			}
			PlayGround.DoGraphics( smells );
		}
	}
}
