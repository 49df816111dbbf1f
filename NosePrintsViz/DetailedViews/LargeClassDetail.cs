/*
 * Shows a large-class metric's MethodCounts, one instruction count per method, in a single list
 * that the constructor creates and ShowDetail refills.
 */
using NosePrintsScanner;

using System.Data;

namespace NosePrintsViz.DetailedViews
{
    class LargeClassDetail
        : AbstractDetailedView
    {
        private DataTable counts;

        public LargeClassDetail()
            : base()
        {
            counts = AddList("Instructions per method", 0);
        }

        public override void ShowDetail(AbstractSmellMetric metric)
        {
            ShowList(counts, ((LargeClassSmell)metric).MethodCounts);
        }
    }
}
