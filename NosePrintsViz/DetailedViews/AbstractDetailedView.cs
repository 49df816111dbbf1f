using System.Collections;
using System.Windows.Forms;
using System.Data;

using NosePrintsScanner;

namespace NosePrintsViz.DetailedViews
{
    public abstract partial class AbstractDetailedView
        : UserControl
    {
        protected AbstractDetailedView()
            : base()
        {
            InitializeComponent();

            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Binds the table and makes the grid fill its cell; the blank new-row line is hidden
        /// because users may not add rows.
        /// </summary>
        protected void PrepareDataGridView(DataGridView dview, DataTable dt)
        {
            dview.DataSource = dt;

            dview.Dock = DockStyle.Fill;
            dview.AutoSize = true;
            dview.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dview.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Puts a grid of one titled column in the given column of tableLayoutPanel1 and gives back
        /// the table behind it.
        /// </summary>
        protected DataTable AddList(string title, int column)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(title, typeof(string));
            DataGridView dview = new DataGridView();
            PrepareDataGridView(dview, dt);
            tableLayoutPanel1.Controls.Add(dview, column, 0);
            return dt;
        }

        /// <summary>
        /// The factory reuses one view per metric type, so the previous metric's rows are dropped
        /// before the items are listed, one a row.
        /// </summary>
        protected static void ShowList(DataTable dt, IEnumerable items)
        {
            dt.Clear();
            foreach (object item in items)
            {
                dt.Rows.Add(new object[] { item });
            }
        }

        public abstract void ShowDetail(AbstractSmellMetric metric);
    }
}
