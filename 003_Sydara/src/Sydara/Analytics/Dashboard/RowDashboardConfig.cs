/*
 * Holds the list of filter fields configured for a dashboard.
 */
using PrineVo.Forms;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sydara.Analytics.Dashboard {
    [Serializable]
    public class RowDashboardConfig {

        public List<FieldItem> Filters {
            get; set;
        }
    }
}
