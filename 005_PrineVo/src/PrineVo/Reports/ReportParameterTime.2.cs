/*
 * Date-time report parameter. BuildControl creates a DateTimeEditor with a fixed Arial 9.75 font,
 * and no label or Value is applied to it. BuildParameters returns the parameter name and database
 * type with a null value when given that editor.
 */
using PrineVo.Controls;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public class ReportParameterTime : ReportParamBase
    {
        protected override string Prefix { get { return "ttp"; } }
        /// <summary>
        /// Set to the current time when the parameter object is constructed, not when the control
        /// is built.
        /// </summary>
        public DateTime value { get; set; } = DateTime.Now;

        public ReportParameterTime(string name, SqlDbType dbType) : base(name, dbType)
        {
        }

        public override ReportParamType ControlType
        {
            get { return ReportParamType.DateTime; }
        }

        public override Control BuildControl(bool horizontal = false)
        {
            // AutoSize lets the editor size itself. LabelHorizontal and LabelWidth are not applied
            // here, unlike the other parameter types.
            var ctd = new DateTimeEditor
            {
                Name = this.Name,
                AutoSize = true,
                BackColor = Color.White,
                Font = new Font("Arial", 9.75f)
            };
            return ctd;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is DateTimeEditor dtControl)
            {
                return new object[] { this.BuildParamName(this.Name), this.DbType, null };
            }
            return base.BuildParameters(ctrl);
        }
    }
}
