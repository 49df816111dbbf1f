/*
 * Shows a middle-man metric in two lists made by the constructor: delegating methods from
 * EmptyFeatures and working ones from WorkingFeatures. The Clients list is not displayed here.
 */
using NosePrintsScanner;

using System.Data;

namespace NosePrintsViz.DetailedViews
{
    class MiddleManDetail
        : AbstractDetailedView
    {
        private DataTable empty;
        private DataTable working;

        public MiddleManDetail()
            : base()
        {
            empty = AddList("Delegating methods", 0);
            working = AddList("Working methods", 1);
        }

        public override void ShowDetail(AbstractSmellMetric metric)
        {
            MiddleManSmell m = (MiddleManSmell)metric;
            ShowList(empty, m.EmptyFeatures);
            ShowList(working, m.WorkingFeatures);
        }
    }
}
