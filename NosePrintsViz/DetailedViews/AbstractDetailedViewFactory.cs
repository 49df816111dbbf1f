/*
 * Maps each scanned metric to the WinForms panel that lists its details, creating at most one
 * panel per metric type and handing the same panel back for every later metric of that type.
 * GetDetailedView checks the static cache and only calls Fetch on a miss. Fetch compares exact
 * runtime types, so a subclass of a listed metric gets no panel. An unmapped type throws without
 * touching the cache, so a later call for it runs Fetch again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NosePrintsScanner;

namespace NosePrintsViz.DetailedViews
{
    public static class AbstractDetailedViewFactory
    {
        private static Dictionary<Type, AbstractDetailedView> m_cache = new Dictionary<Type, AbstractDetailedView>();

        public static AbstractDetailedView GetDetailedView(AbstractSmellMetric metric)
        {
            Type t = metric.GetType();
            if (!m_cache.ContainsKey(t))
            {
                AbstractDetailedView view = Fetch(t);
                if (view == null)
                {
                    throw new Exception("Detailed view of " + t.Name + " is not implemented");
                }

                m_cache[t] = view;
            }

            // The cached panel is shared, so each ShowDetail call must replace the rows left by
            // the previous metric.
            return m_cache[t];
        }

        private static AbstractDetailedView Fetch(Type t)
        {
            if (t == typeof(MessageChainSmell))
            {
                return new MessageChainDetail();
            }
            else if (t == typeof(FeatureEnvySmell))
            {
                return new FeatureEnvyDetail();
            }
            else if (t == typeof(DataClassSmell))
            {
                return new DataClassDetail();
            }
            else if (t == typeof(LargeClassSmell))
            {
                return new LargeClassDetail();
            }
            else if (t == typeof(MiddleManSmell))
            {
                return new MiddleManDetail();
            }

            return null;
        }
    }
}
