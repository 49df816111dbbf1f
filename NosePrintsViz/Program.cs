using System;
using System.Windows.Forms;

namespace NosePrintsViz
{
	static class Program
	{
		/// <summary>
		/// No argument shows the sample gallery; FOLDER shows the smells scanned into it; FOLDER
		/// ASSEMBLY... scans the assemblies into FOLDER first.
		/// </summary>
		[STAThread]
		static void Main( string[] args )
		{
			Application.Run( new MainForm( args ) );
		}
	}
}
