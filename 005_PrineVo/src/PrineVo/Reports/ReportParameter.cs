/*
 * Defines three report parameter types on top of ReportParamBase. The checkbox and text box types
 * each build their own input control and read it back as a triple of parameter name, SqlDbType and
 * value. ReportParam has no control of its own; it carries either a fixed value or a delegate that
 * looks the value up from the ReportDef. When BuildParameters receives a control that is not the
 * expected type, the base class handles it.
 */
using PrineVo.Controls;
using PrineVo.Data;
using PrineVo.Messageboxes;
using WelteRex;
using PrineVo.Win32;
using FastReport;
using FastReport.Export.Pdf;
using NLog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;


namespace PrineVo.Reports
{
    public class ReportParameterCheckbox : ReportParamBase
    {
        protected override string Prefix => "chk";
        /// <summary>
        /// Only the value 1 starts the box checked; any other value leaves it unchecked.
        /// </summary>
        public int CheckedValue { get; set; } = 0;
        public ReportParameterCheckbox(string name, string label, SqlDbType dbType = SqlDbType.Int) : base(name, dbType, null) { Label = label;}
        public override ReportParamType ControlType => ReportParamType.Checkbox;
        public override Control BuildControl(bool horizontal = false)
        {
            AdaCheckBox c = new AdaCheckBox()
            {
                aaLabel = Label,
                Name = Name,
                AutoSize = true,
                Checked = CheckedValue == 1,
                BackColor = System.Drawing.Color.White,
                Font = Controls.FlatGlobalLayout.DefaultLabelFont, UseVisualStyleBackColor = true, AllowEdit = true,
            };
            return c;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            // A checked box is passed as the integer 1 and an unchecked one as 0, whatever DbType
            // is set to.
            if (ctrl is AdaCheckBox ch) return new object[] { BuildParamName(Name), DbType, ch.Checked ? 1 : 0 };
            return base.BuildParameters(ctrl);
        }
    }
    
    public class ReportParam : ReportParamBase
    {
        public string SourceControl;
        public Func<ReportDef, object> GetControl;
        public ReportParam(string name, SqlDbType dbType, object value = null) : base(name, dbType, value) { }
        /// <summary>
        /// This constructor leaves the value null and stores the delegate, which receives the
        /// ReportDef.
        /// </summary>
        public ReportParam(string name, SqlDbType dbType, Func<ReportDef, object> getControl) : base(name, dbType, null) { GetControl = getControl; }
        protected override string Prefix => "rpt";
    }

    public class ReportParamTextBox : ReportParamBase
    {
        protected override string Prefix => "txt";
        public ReportParamTextBox(string name, SqlDbType dbType) : base(name, dbType, null) { }
        public override ReportParamType ControlType => ReportParamType.Textbox;
        public override Control BuildControl(bool horizontal = false)
        {
            TextEditor c = new TextEditor();
            c.Label = Label;
            c.Name = Name;
            c.BackColor = System.Drawing.Color.White;
            c.aaLabelWidth = LabelWidth;
            c.AllowEdit = true;
            c.LabelHorizontal = horizontal;
            // A preset Value is shown using its ToString text; a null Value leaves the editor
            // empty.
            if (Value != null) c.Text = Value.ToString();
            return c;
        }
        public override object[] BuildParameters(Control ctrl)
        {
            // The raw text is passed without conversion, so an empty box yields an empty string
            // rather than null.
            if (ctrl is TextEditor txt) return new object[] { BuildParamName(Name), DbType, txt.Text };
            return base.BuildParameters(ctrl);
        }
    }
}
