/*
 * Holds one sys_ChartSerie row whose ChartID matches RowChart.ID. LoadAll copies it into a
 * ChartSerieItem, mapping ColumnBy to Column and AggregateBy to Aggregate, and keeps the other
 * fields under the same names.
 */
using Sydara.Analytics.Charts;
using C1.Win.C1FlexGrid;
using System;
using System.Windows.Forms;

namespace Sydara.Analytics.Dashboard {
    [Serializable]
    public class RowChartSerie {

        public long ID {
            get; set;
        }

        public long ChartID {
            get; set;
        }

        public string Title {
            get; set;
        }

        public bool XAxis {
            get; set;
        }

        public string ColumnBy {
            get; set;
        }

        public AggregateEnum AggregateBy {
            get; set;
        }

        public string GroupBy {
            get; set;
        }

        public ChartSerieType SerieType {
            get; set;
        }

        public string CustomFormat {
            get; set;
        }

        public string Config {
            get; set;
        }
    }
}
