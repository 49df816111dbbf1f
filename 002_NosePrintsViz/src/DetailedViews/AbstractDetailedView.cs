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

        public abstract void ShowDetail(AbstractSmellMetric metric);
    }
}
