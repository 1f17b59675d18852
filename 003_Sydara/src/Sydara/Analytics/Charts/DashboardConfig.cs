/*
 * DashboardConfig lists a dashboard's filter fields and charts. DashboardContext maps argument
 * names to filter controls, and ChartConfig.OnParametersChanged reads those controls to update its
 * parameters.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Sydara.Analytics.Charts;
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using MetroFramework;

namespace Sydara.Analytics.Charts;

public class DashboardConfig
{
    public long ID { get; set; }
    public string Title { get; set; }
    public List<FieldItem> FilterFields { get; set; }
    public List<ChartConfig> Charts { get; set; }
}

public class DashboardContext
{
    // key: arg
    public Dictionary<string, Control> FilterFields { get; set; }
}
