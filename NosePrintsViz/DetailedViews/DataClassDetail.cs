/*
 * Shows a data-class metric's ExtractableMethods in one list titled "Importable methods". The
 * constructor creates the list once and ShowDetail refills it for each metric.
 */
using NosePrintsScanner;

using System.Data;

namespace NosePrintsViz.DetailedViews
{
    class DataClassDetail
        : AbstractDetailedView
    {
        private DataTable methods;

        public DataClassDetail()
            : base()
        {
            methods = AddList("Importable methods", 0);
        }

        public override void ShowDetail(AbstractSmellMetric metric)
        {
            // The cast throws InvalidCastException for any metric that is not a DataClassSmell.
            ShowList(methods, ((DataClassSmell)metric).ExtractableMethods);
        }
    }
}
