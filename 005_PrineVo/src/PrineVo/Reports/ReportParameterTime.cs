/*
 * Defines a date/time report parameter that uses a DateTimeEditor. The editor is never preset from
 * Value. If the editor is left empty when parameters are built, the value property is used
 * instead.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace PrineVo.Reports
{
    public class ReportParameterTime : ReportParamBase
    {
        protected override string Prefix
        {
            get { return "ttp"; }
        }

        /// <summary>
        /// This fallback is set when the parameter object is created, not when parameters are
        /// built, so an object that is kept and reused sends its creation time.
        /// </summary>
        public DateTime value { get; set; } = DateTime.Now;
         
        public ReportParameterTime(string name, SqlDbType dbType)
            : base(name, dbType, null)
        {

        }

        public override ReportParamType ControlType
        {
            get { return ReportParamType.DateTime; }
        }

        public override Control BuildControl(bool horizontal = false)
        {
            DateTimeEditor aa = new DateTimeEditor();
            aa.Name = Name;
            aa.AutoSize = true;
            aa.BackColor = System.Drawing.Color.White;
            // Unlike the other parameter controls, the font here is fixed in code rather than
            // taken from the layout defaults.
            aa.Font =  new System.Drawing.Font("Arial", 9.75F);
           
            return aa;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            DateTimeEditor combo = ctrl as DateTimeEditor;
            // An empty editor yields the value property; otherwise the editor's own Value is sent.
            if (combo != null)
                return new object[] { BuildParamName(Name), DbType, combo.IsEmpty ? value : combo.Value };
            else
                return base.BuildParameters(ctrl);
        }
    }
}
