using System;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// Tham số kiểu DatePicker, hiển thị trên FReportParam dưới dạng DateEditor.
    /// </summary>
    public class ReportParamDatePicker : ReportParamBase
    {
        /// <summary>
        /// Tạo tham số DatePicker mới.
        /// </summary>
        /// <param name="name">Tên tham số gửi vào SP</param>
        public ReportParamDatePicker(string name) : base(name, System.Data.SqlDbType.NVarChar, null)
        {
            SetControlType();
        }

        /// <summary>
        /// Tiền tố tên điều khiển DatePicker.
        /// </summary>
        protected override string Prefix => "dtp";
        /// <summary>
        /// Đánh dấu đây là FromDate parameter
        /// </summary>
        private bool _IsFromDateParam = false;
        /// <summary>
        /// Đánh dấu đây là ToDate parameter
        /// </summary>
        private bool _IsToDateParam = false;

        /// <summary>
        /// ControlType is set by the constructor and recomputed by these setters. The
        /// picker is shown only while both flags are false.
        /// </summary>
        public bool IsFromDateParam
        {
            get => _IsFromDateParam;
            set
            {
                _IsFromDateParam = value;
                SetControlType();
            }
        }

        public bool IsToDateParam
        {
            get => _IsToDateParam;
            set
            {
                _IsToDateParam = value;
                SetControlType();
            }
        }

        private void SetControlType()
        {
            if (_IsFromDateParam || _IsToDateParam)
            {
                ControlType = ReportParamType.None; // Hidden, use DateRange instead
            }
            else
            {
                ControlType = ReportParamType.DateTime;
            }
        }

        public override Control BuildControl(bool horizontal = false)
        {
            // A hidden from/to date yields no control here.
            if (ControlType != ReportParamType.DateTime) return null;

            // The editor is named with the bare Name, not ControlName. LabelWidth is used without
            // the 150 minimum that comboboxes apply.
            var dtp = new DateEditor
            {
                Label = Label,
                Name = Name,
                BackColor = System.Drawing.Color.White,
                aaLabelWidth= LabelWidth,
                LabelHorizontal = horizontal,
                AllowEdit = true
            };
            // The date given with the parameter (AddCustomDate) is shown and sent; otherwise the
            // editor showed its designer date while its value stayed empty (0001-01-01).
            if (Value is DateTime date) dtp.Value = date;
            return dtp;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is DateEditor dtp)
            {
                // The editor value is sent as is, without passing through GetValue.
                return new object[] { BuildParamName(Name), DbType, dtp.Value };
            }
            return base.BuildParameters(ctrl);
        }
    }
}
