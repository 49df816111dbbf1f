/*
 * Shows a grid bound to the shared SavedSmells table.
 */
using System.Windows.Forms;

namespace NosePrintsViz
{
  public partial class ToReview : Form
  {
    public ToReview()
    {
      InitializeComponent();
      dataGridView1.DataSource = Data.SavedSmells;
    }
  }
}
