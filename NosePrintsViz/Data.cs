/*
 * Keeps one process-wide table of saved smells, with a single string column named Smell, created
 * once by the static constructor.
 */
using System.Data;

namespace NosePrintsViz {
	/// <summary>
	/// Summary description for Data.
	/// </summary>
	internal class Data {
		static Data() {
			InitializeData();
		}

		private static void InitializeData() {
			SavedSmells = new DataTable( "SavedSmells" );
			SavedSmells.Columns.Add( "Smell", typeof( string ) );
		}

		static public DataTable SavedSmells;
	}
}
