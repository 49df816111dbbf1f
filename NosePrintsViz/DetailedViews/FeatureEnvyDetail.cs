/*
 * Shows a feature-envy metric in two lists that the constructor creates: the Family members, and
 * the names of the foreign classes.
 */
using NosePrintsScanner;

using System.Data;

namespace NosePrintsViz.DetailedViews
{
    class FeatureEnvyDetail
        : AbstractDetailedView
    {
        private DataTable family;
        private DataTable foreign;

        public FeatureEnvyDetail()
            : base()
        {
            family = AddList("Family", 0);
            foreign = AddList("Foreign classes", 1);
        }

        public override void ShowDetail(AbstractSmellMetric metric)
        {
            FeatureEnvySmell m = (FeatureEnvySmell)metric;
            ShowList(family, m.Family);
            // Only the class names go in. Foreign maps each name to the members read from it, and
            // those member lists are not shown here.
            ShowList(foreign, m.Foreign.Keys);
        }
    }
}
