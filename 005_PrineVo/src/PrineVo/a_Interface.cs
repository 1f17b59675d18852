using System;
using System.Windows.Forms;

using WelteRex;

namespace PrineVo
{
    public interface ILogTraceOwner
    {
        string LogTraceId { get; }
    }

    /// <summary>
    /// IBangKeForm and IChungTuForm extend this. IBaoCaoForm is not an IMenuName and declares its
    /// own read-only MenuName instead.
    /// </summary>
    public interface IMenuName
    {
        string MenuName { get; set; }
    }

    public interface IFormLoader
    {
        Form CreateForm();
    }

    public interface ITextEditor
    {
        string Label { get; set; }
        PrineVo.Forms.FieldItem Field { get; set; }
        PrineVo.Forms.RowFieldSetting Setting { get; set; }
        bool AllowEdit { get; set; }
        object GetValue();
        void SetValue(object value);

        void OnFormAction(FormEntityEventArgs e);
        void OnNewItem(FormEntityEventArgs e);
        void OnViewItem(FormEntityEventArgs e);
        void OnEditItem(FormEntityEventArgs e);
    }

    /// <summary>
    /// Phục vụ render báo cáo
    /// </summary>
    public interface IBaoCaoForm
    {
        ReportFilterManager FilterManager { get; }
        IGridData Grid { get; }
        string MenuName { get; }

        /// <summary>
        /// Plain DateTime values, unlike IBangKeForm, which exposes the date range editors
        /// themselves.
        /// </summary>
        DateTime TuNgay { get; }
        DateTime DenNgay { get; }

        // Lấy giá trị filter
        object GetFilterValue(string paramName);
        string GetFilterString(string paramName); // Trả về giá trị SQL-safe cho WHERE
        string GetFilterText(string paramName);   // Trả về text hiển thị (display)
        decimal GetSummaryValue(string name);

        // Tìm control trên form báo cáo
        Control FindControl(string controlName);

        // Mở form chứng từ
        void ShowChungTu(string loaiCT, string id1);

        // Reload data báo cáo
        void ReloadData();
    }
}
