/*
 * Panel for message chains that lists, in the right-hand column of the base layout, every class
 * key of the chain's Klasses, one per row.
 */
using System.Windows.Forms;

using NosePrintsScanner;

using System.Data;

namespace NosePrintsViz.DetailedViews
{
    class MessageChainDetail
        : AbstractDetailedView
    {
        /// <summary>
        /// Field initializers run before the base constructor, so klasses and dt already exist
        /// here; SetColumn before Add puts the grid in column 1.
        /// </summary>
        public MessageChainDetail()
            : base()
        {
            dt.Columns.Add("Classes", typeof(string) );
            PrepareDataGridView(klasses, dt);

            this.tableLayoutPanel1.SetColumn(this.klasses, 1);
            this.tableLayoutPanel1.Controls.Add(klasses);
        }

        private DataGridView klasses = new DataGridView();

        private DataTable dt = new DataTable();

        /// <summary>
        /// A metric of any other type fails the cast with InvalidCastException.
        /// </summary>
        public override void ShowDetail(AbstractSmellMetric metric)
        {
            MessageChainSmell m = (MessageChainSmell)metric;

            dt.Clear();

            foreach (string k in m.Klasses.Keys)
            {
                dt.Rows.Add(new object[] { k });
            }
        }
    }
}
