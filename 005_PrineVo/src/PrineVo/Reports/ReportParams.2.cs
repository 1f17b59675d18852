/*
 * Defines three report parameter kinds on top of ReportParamBase: a general one that can hold a
 * delegate reading a value from a ReportDef, a checkbox parameter and a text box parameter. The
 * checkbox and text box kinds each build their own input control, then take that control back to
 * turn its state into an array of parameter name, SQL type and value. A control of any other type
 * is handed to the base implementation instead.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls;

namespace PrineVo.Reports
{
    /// <summary>
    /// Tham số báo cáo, có thể lấy giá trị từ Control qua Func.
    /// </summary>
    public class ReportParam : ReportParamBase
    {
        public string SourceControl;
        public Func<ReportDef, object> GetControl;

        public ReportParam(string name, SqlDbType dbType, Object value = null) : base(name, dbType, value)
        {

        }
        /// <summary>
        /// Gives the base a null value and keeps the delegate, so any value must come from calling
        /// GetControl with a ReportDef.
        /// </summary>
        public ReportParam(string name, SqlDbType dbType, Func<ReportDef, object> getControl)
            : base(name, dbType, null)
        {
            this.GetControl = getControl;
        }
        protected override string Prefix => "rpt";

    }

    // ============================================
    // THAM SỐ DẠNG CHECKBOX
    // ============================================

    public class ReportParameterCheckbox : ReportParamBase
    {
        protected override string Prefix => "chk";

        /// <summary>
        /// A value of 1 makes the built checkbox start ticked; 0, the default, and any other value
        /// leave it unticked.
        /// </summary>
        public int CheckedValue { get; set; } = 0;

        public ReportParameterCheckbox(string name, string label, SqlDbType dbType = SqlDbType.Int)
            : base(name, dbType, null)
        {
            this.Label = label;
        }

        public override ReportParamType ControlType => ReportParamType.Checkbox;

        public override Control BuildControl(bool horizontal = false)
        {
            var chk = new AdaCheckBox
            {
                aaLabel = this.Label,
                Name = this.Name,
                AutoSize = true,
                Checked = (this.CheckedValue == 1),
                BackColor = Color.White,
                Font = FlatGlobalLayout.DefaultLabelFont,
                UseVisualStyleBackColor = true,
                AllowEdit = true
            };

            return chk;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is AdaCheckBox chkbox)
            {
                // The value is always the int 1 or 0, whatever DbType was given; a ticked box
                // yields { BuildParamName(Name), DbType, 1 }.
                return new object[] { BuildParamName(this.Name), this.DbType, chkbox.Checked ? 1 : 0 };
            }
            // Reached when ctrl is not an AdaCheckBox.
            return base.BuildParameters(ctrl);
        }
    }



    public class ReportParamTextBox : ReportParamBase
    {
        protected override string Prefix => "txt";

        public ReportParamTextBox(string name, SqlDbType dbType) : base(name, dbType, null)
        {

        }

        public override ReportParamType ControlType => ReportParamType.Textbox;

        public override Control BuildControl(bool horizontal = false)
        {
            var txt = new SydaraTextBox();

            txt.Label = this.Label;
            txt.Name = this.Name;
            txt.BackColor = Color.White;
            txt.aaLabelWidth = this.LabelWidth;
            txt.AllowEdit = true;
            // The caller's horizontal flag is passed straight to the text box's label layout.
            txt.LabelHorizontal = horizontal;
            
            // A null Value leaves the box's default text; otherwise ToString is used, so a value
            // of 5 shows as "5".
            if (this.Value != null)
            {
                txt.Text = this.Value.ToString();
            }
            return txt;
        }
        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is SydaraTextBox chkbox)
            {
                // The raw Text goes out as a string whatever DbType is; an empty box gives an
                // empty string, not null.
                return new object[] { BuildParamName(this.Name), this.DbType, chkbox.Text };
            }
            return base.BuildParameters(ctrl);
        }
    }
}
