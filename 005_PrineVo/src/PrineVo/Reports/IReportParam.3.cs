/*
 * Contract for one report parameter: it builds its input control and later reads that control back
 * into SQL parameters.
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

        bool HasControl { get; }

        int Index { get; set; }

        Control BuildControl(bool horizontal = false);

        /// <summary>
        /// Expects the control that BuildControl returned.
        /// </summary>
        object[] BuildParameters(Control ctrl);
    }
}
