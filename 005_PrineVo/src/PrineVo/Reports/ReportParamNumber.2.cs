/*
 * Numeric report parameter. BuildControl creates a right-aligned SydaraNumber that takes its
 * label, width and FormatType from the base settings and is prefilled from Value. BuildParameters
 * sends that control's Text with the database type given to the constructor.
 */
using PrineVo.Controls;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public class ReportParamNumber : ReportParamBase
    {
        protected override string Prefix { get { return "txt"; } }

        public ReportParamNumber(string name, SqlDbType dbType) : base(name, dbType)
        {
        }

        public override ReportParamType ControlType
        {
            get { return ReportParamType.Textbox; }
        }

        public override Control BuildControl(bool horizontal = false)
        {
            var an = new SydaraNumber();
            an.Label = this.Label;
            an.Name = this.Name;
            an.BackColor = Color.White;
            an.aaLabelWidth = this.LabelWidth;
            an.LabelHorizontal = horizontal;
            an.FormatType = this.FormatType;
            an.AllowEdit = true;
            an.aaTextAlign = HorizontalAlignment.Right;
            // When Value is null, the control keeps its own initial text.
            if (Value != null)
                an.Text = Value.ToString();
            return an;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is SydaraNumber numControl)
            {
                // Text is passed as a string without parsing, so the formatted display text is
                // what gets sent.
                return new object[] { this.BuildParamName(this.Name), this.DbType, numControl.Text };
            }
            return base.BuildParameters(ctrl);
        }
    }
}
