/*
 * Holds one sys_Chart row as read by DashboardProcessor.LoadAll. FormID matches the owning
 * dashboard's ID, and BindFilters holds '|'-separated filter names. Most fields are copied
 * directly into a ChartConfig.
 */
using Sydara.Analytics.Charts;
using System;
using System.Windows.Forms;

namespace Sydara.Analytics.Dashboard {
    [Serializable]
    public class RowChart {

        public long ID {
            get; set;
        }

        public string Name {
            get; set;
        }

        public long FormID {
            get; set;
        }

        public int Position {
            get; set;
        }

        public string Title {
            get; set;
        }

        public ChartType ChartType {
            get; set;
        }

        public DockStyle Legend {
            get; set;
        }
        public ChartZoomStyle Zoom {
            get; set;
        }

        public string BindFilters {
            get; set;
        }

        public string Query {
            get; set;
        }

        public string Config {
            get; set;
        }
    }
}
