/*
 * Enums for report parameter controls, lookup lists, how a report is shown and the outcome of
 * queueing a print job.
 */
namespace PrineVo.Reports
{
    public enum ReportParamType
    {
        None, Report, ComboBox, DateTime, Textbox,
        Checkbox,
        MultiCombo
    }

    public enum LookupType
    {
        NhanVien, NhaCC, DoiTuong, BoPhan,
        KhachHang,
        Kho, NhomHang,
        HangHoa,

        DuAn, HopDong
    }

    public enum ReportShowMode
    {
        Gridview, Hide, PrintPreview
    }

    internal enum PrintEnqueueResult
    {
        Accepted, Duplicate, QueueFull, Stopped
    }
}
