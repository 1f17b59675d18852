/*
 * Declares the contract for a report parameter. A parameter carries a name, label, SQL type,
 * required flag and control type, builds its own WinForms input control, and turns that control
 * back into parameter values. Alongside the contract are enums for report display modes, lookup
 * targets, print queue outcomes and parameter control types.
 */
using System;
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

        System.Data.SqlDbType DbType { get; set; }

        bool IsRequired { get; set; }

        ReportParamType ControlType { get; set; }

        bool HasControl { get; }
        int Index { get; set; }

        Control BuildControl(bool horizontal = false);

        object[] BuildParameters(Control ctrl);
    }

    public enum ReportShowMode
    {
        Gridview,
        Hide,
        PrintPreview
    }

    public enum LookupType
    {
        NhanVien, NhaCC, DoiTuong, BoPhan, KhachHang, Kho, NhomHang, HangHoa, DuAn, HopDong
    }

    /// <summary>
    /// Internal, so only code in this assembly sees these print queue outcomes.
    /// </summary>
    internal enum PrintEnqueueResult
    {
        Accepted,
        Duplicate,
        QueueFull,
        Stopped
    }

    public enum ReportParamType
    {
        None, Report, ComboBox, DateTime, Textbox, Checkbox, MultiCombo
    }
}
