/*
 * Defines a numeric report parameter. BuildControl creates a right-aligned number box that uses
 * the parameter's label, width and FormatType and is seeded with Value. BuildParameters later
 * reads that box's Text back as the parameter value, using the DbType given to the constructor;
 * any other control type goes to the base class.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using NLog;

namespace PrineVo.Reports
{
    public class ReportParamNumber : ReportParamBase
    {
        protected override string Prefix
        {
            get { return "txt"; }
        }

        /// <summary>
        /// The caller chooses the database type; the starting value is null.
        /// </summary>
        public ReportParamNumber(string name, SqlDbType dbType)
            : base(name, dbType, null)
        {

        }
        public override ReportParamType ControlType
        {
            get { return ReportParamType.Textbox; }
        }

        public override Control BuildControl(bool horizontal = false)
        {
            SydaraNumber aa = new SydaraNumber();
            aa.Label = Label;
            aa.Name = Name;
            aa.BackColor = System.Drawing.Color.White;
           
            aa.aaLabelWidth = LabelWidth;
            aa.LabelHorizontal = horizontal;
            aa.FormatType = FormatType;
            aa.AllowEdit = true;
            aa.aaTextAlign = HorizontalAlignment.Right;
            // A null Value leaves the box empty; otherwise its string form becomes the text.
            if (Value != null)
                aa.Text = Value.ToString();
            return aa;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            SydaraNumber combo = ctrl as SydaraNumber;
            // The text is passed on exactly as typed, without parsing, next to DbType.
            if (combo != null)
                return new object[] { BuildParamName(Name), DbType, (combo.Text) };
            else
                return base.BuildParameters(ctrl);
        }
    }
}
