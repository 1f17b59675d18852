using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// Lớp cơ sở cho tất cả loại tham số báo cáo.
    /// Mỗi loại tham số chứa đủ thông tin: tên, nhãn, kiểu, giá trị mặc định,
    /// và phương thức tạo control tương ứng để hiển thị trên FReportParam.
    /// </summary>
    public abstract class ReportParamBase : IReportParam
    {
        /// <summary>
        /// Cấu hình cho một tham số báo cáo.
        /// </summary>
        /// <param name="name">Tên tham số</param>
        /// <param name="dbType">Kiểu dữ liệu</param>
        /// <param name="value">Giá trị mặc định</param>
        public ReportParamBase(string name, SqlDbType dbType, object value = null)
        {
            // Prefix is an abstract property read here, during base construction, before any
            // derived constructor body runs, so an override must return a constant and must not
            // rely on derived fields. Example: prefix "cbo" and name "MaKho" give "cboMaKho".
            Name = name;
            ControlName = Prefix + name;
            DbType = dbType;
            Value = value;
        }

        /// <summary>
        /// Tiền tố tên điều khiển, ví dụ `cbo`, `dtp`, `btn`.
        /// </summary>
        protected abstract string Prefix { get; }

        /// <summary>
        /// Tên tham số.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tên điều khiển được tạo trên giao diện.
        /// </summary>
        public string ControlName { get; protected set; }

        /// <summary>
        /// Nhãn hiển thị trước control trên FReportParam.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Độ rộng của label.
        /// </summary>
        public int LabelWidth { get; set; } = 150;

        /// <summary>
        /// Kiểu định dạng nhập liệu cho các textbox.
        /// </summary>
        public AdaTxtFormat FormatType { get; set; }

        /// <summary>
        /// Giá trị mặc định của tham số.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Kiểu dữ liệu SQL của tham số.
        /// </summary>
        public SqlDbType DbType { get; set; }

        /// <summary>
        /// Kiểu control để hiển thị trên FReportParam.
        /// </summary>
        public virtual ReportParamType ControlType { get; set; } = ReportParamType.None;

        /// <summary>
        /// Xác định có bắt buộc phải nhập không.
        /// </summary>
        public bool IsRequired { get; set; }

        /// <summary>
        /// Có hiển thị control trên FReportParam hay không.
        /// </summary>
        public bool HasControl => ControlType != ReportParamType.None;

        /// <summary>
        /// Có hiển thị trước nút từ ngày/đến ngày hay không.
        /// </summary>
        public bool ShowBeforeDateRange { get; set; }

        /// <summary>
        /// Có hiển thị trước nút F6 hay không.
        /// </summary>
        public bool ShowBeforeBtnF6 { get; set; }

        /// <summary>
        /// Chiều rộng thanh toolbar.
        /// </summary>
        public int ToolbarWidth { get; set; }

        /// <summary>
        /// Thứ tự hiển thị của tham số.
        /// </summary>
        public virtual int Index { get; set; }

        /// <summary>
        /// Form chứa tham số báo cáo.
        /// </summary>
        public Form form;

        /// <summary>
        /// Xây dựng control để hiển thị trên FReportParam.
        /// </summary>
        /// <param name="horizontal">Xác định hiển thị theo chiều ngang hay không.</param>
        /// <returns>Control hiển thị, có thể null nếu không tạo được.</returns>
        public virtual Control BuildControl(bool horizontal = false) => null;

        /// <summary>
        /// Được gọi sau khi control được thêm vào giao diện.
        /// </summary>
        /// <param name="ctrl">Control vừa được thêm.</param>
        public virtual void ControlAdded(Control ctrl) { }

        /// <summary>
        /// Gán tham số phụ thuộc vào control khác khi dùng chung FReportParam.
        /// </summary>
        /// <param name="allControls">Từ điển tất cả control theo tên.</param>
        /// <param name="ctrl">Control đang được gán.</param>
        public virtual void BindControl(Dictionary<string, Control> allControls, Control ctrl) { }

        /// <summary>
        /// Lấy tham số để gọi stored procedure.
        /// </summary>
        /// <param name="ctrl">Control nguồn để lấy giá trị.</param>
        /// <returns>Mảng tham số chuẩn cho SP.</returns>
        public virtual object[] BuildParameters(Control ctrl)
        {
            // This is the fallback when no matching control is found. Value is sent as stored,
            // without passing through GetValue, so a null Value stays null.
            return new object[] { BuildParamName(Name), DbType, Value };
        }

        /// <summary>
        /// Đảm bảo tên tham số có dạng `@tham_so`.
        /// </summary>
        /// <param name="Name">Tên tham số ban đầu</param>
        /// <returns>Tên tham số có tiền tố '@'</returns>
        protected string BuildParamName(string Name)
        {
            // Name must not be null. Example: "TuNgay" becomes "@TuNgay", while "@TuNgay" is
            // returned unchanged, so an already prefixed name never gets a second '@'.
            return (Name.StartsWith("@")) ? Name : "@" + Name;
        }

        /// <summary>
        /// Chuyển đổi giá trị trước khi gửi vào SP.
        /// Nếu kiểu dữ liệu là UniqueIdentifier null, trả về chuỗi rỗng tránh truyền null vào SQL.
        /// </summary>
        /// <param name="val">Giá trị gửi vào tham số.</param>
        /// <returns>Giá trị phù hợp để gửi vào stored procedure.</returns>
        public virtual object GetValue(object val)
        {
            // Only UniqueIdentifier parameters are converted. Every other type, including a null
            // value, is returned untouched.
            if (SqlDbType.UniqueIdentifier.Equals(DbType))
            {
                // Null becomes an empty string, and so does a value whose ToString returns null.
                // Any other value is sent in its string form.
                return val == null ? "" : val.ToString() ?? "";
            }
            else
            {
                return val;
            }
        }
    }
}
