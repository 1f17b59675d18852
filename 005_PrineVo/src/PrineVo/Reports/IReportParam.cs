/*
 * Contract for one report parameter: its name, label, SQL type, required flag, control kind and
 * toolbar placement, plus building its input control and reading parameter values back from a
 * control.
 */
using System.Data;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public interface IReportParam
    {
        object Value { get; set; }
        string Name { get; set; }
        string ControlName { get; }
        string Label { get; set; }
        int LabelWidth { get; set; }

        SqlDbType DbType { get; set; }
        bool IsRequired { get; set; }
        ReportParamType ControlType { get; set; }
        bool ShowBeforeDateRange { get; set; }
        bool ShowBeforeBtnF6 { get; set; }
        int ToolbarWidth { get; set; }
        bool HasControl { get; }

        int Index { get; set; }
        /// <summary>
        /// horizontal defaults to false, so callers may omit the argument.
        /// </summary>
        Control BuildControl(bool horizontal = false);
        object[] BuildParameters(Control ctrl);
    }
}
