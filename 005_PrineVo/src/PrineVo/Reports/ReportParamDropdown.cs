using PrineVo.Controls;
using System;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// Tham số kiểu Dropdown Button, hiển thị dữ liệu từ source function.
    /// Sử dụng ReportDropdownButton để hiển thị giá trị và trả về khi change.
    /// </summary>
    public class ReportParamDropdown : ReportParamBase
    {
        protected override string Prefix => "btn";

        /// <summary>
        /// Tạo tham số Dropdown mới.
        /// </summary>
        public ReportParamDropdown(string name, string label, object defaultValue, Func<DataTable> getSource, SqlDbType dbType = SqlDbType.Int)
            : base(name, dbType, defaultValue)
        {
            Label = label;
            GetSource = getSource;
            ControlType = ReportParamType.Dropdown;
        }

        /// <summary>
        /// Kiểu control của tham số Dropdown.
        /// </summary>
        public override ReportParamType ControlType => ReportParamType.Dropdown;

        /// <summary>
        /// Hàm gọi nguồn dữ liệu (DataTable).
        /// </summary>
        public Func<DataTable> GetSource { get; set; }

        /// <summary>
        /// Tên store hoặc câu SQL để tải dữ liệu.
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// Hành động sẽ thực hiện khi user chọn item trong list.
        /// </summary>
        public Action<DataRow> OnSelectedItem { get; set; }

        public override Control BuildControl(bool horizontal = false)
        {
            // The control is named with the prefix, for example "btnLoai", whereas combobox and
            // date picker controls carry the bare Name.
            var btn = new ReportDropdownButton
            {
                Name = ControlName
            };
            DataTable table = null;
            if (GetSource != null)
            {
                // Any exception from the source is discarded, and the button is built without
                // data.
                try { table = GetSource(); } catch { }
            }
            if (table != null)
            {
                btn.SetDataSource(table, Value != null ? Convert.ToString(Value) : null);
            }
            btn.ValueChanged += (s, e) =>
            {
                // The choice is written back to Value, so the base fallback in BuildParameters
                // sends the latest selection.
                Value = btn.SelectedValue;
            };

            return btn;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            var btn = ctrl as ReportDropdownButton;
            if (btn != null)
            {
                // SelectedValue is sent as is, without passing through GetValue. DbType defaults
                // to Int.
                return new object[] { BuildParamName(Name), DbType, btn.SelectedValue };
            }
            return base.BuildParameters(ctrl);
        }
    }
}
