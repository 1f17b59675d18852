using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PrineVo.Forms;

namespace Sydara.Analytics.Dashboard {
    /// <summary>
    /// One dashboard row of sys_Dashboard; its charts are the sys_Chart rows whose FormID is ID.
    /// Config holds the RowDashboardConfig (filter fields) as JSON.
    /// </summary>
    [Serializable]
    public class RowDashboard {

        public long ID {
            get; set;
        }

        public string Title {
            get; set;
        }

        public string Config {
            get; set;
        }

        /// <summary>
        /// Reads Config; an empty Config gives no filters. Filters is never null.
        /// </summary>
        public RowDashboardConfig GetConfig() {
            RowDashboardConfig config = null;
            if (!string.IsNullOrWhiteSpace(Config)) {
                config = JsonConvert.DeserializeObject<RowDashboardConfig>(Config);
            }
            config ??= new RowDashboardConfig();
            config.Filters ??= new List<FieldItem>();
            return config;
        }
    }
}
