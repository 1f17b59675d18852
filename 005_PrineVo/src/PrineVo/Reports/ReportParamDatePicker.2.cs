/*
 * Defines a date filter parameter that either shows a DateEditor or, when flagged as the report's
 * from-date or to-date, has no control of its own. Each flag setter recomputes the control type,
 * and BuildParameters reads the editor's value when given one, otherwise the stored value.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MetroFramework.Controls;

namespace PrineVo.Reports
{
    public class ReportParamDatePicker : ReportParamBase
    {
        private bool _IsFromDateParam = false;
        private bool _IsToDateParam = false;
        public bool IsFromDateParam
        {
            get => _IsFromDateParam;
            set { _IsFromDateParam = value; SetControlType(); }
        }
        public bool IsToDateParam
        {
            get => _IsToDateParam;
            set { _IsToDateParam = value; SetControlType(); }
        }

        /// <summary>
        /// Either flag set gives None, so the parameter is excluded from HasControl and gets no
        /// editor; both flags false gives DateTime.
        /// </summary>
        private void SetControlType()
        {
            if (_IsFromDateParam || _IsToDateParam)
            {
                this.ControlType = ReportParamType.None;
            }
            else
            {
                this.ControlType = ReportParamType.DateTime;
            }
        }
        protected override string Prefix => "dtp";
        public ReportParamDatePicker(string name) : base(name, SqlDbType.NVarChar)
        {
        }

        public override Control BuildControl(bool horizontal = false)
        {
            // Returns no control unless ControlType is DateTime.
            if (ControlType != ReportParamType.DateTime) return null;

            return new DateEditor
            {
                Label = this.Label,
                Name = this.Name,
                BackColor = System.Drawing.Color.White,
                aaLabelWidth = LabelWidth,
                LabelHorizontal = horizontal,
                AllowEdit = true
            };
        }
        public override object[] BuildParameters(Control ctrl)
        {
            var c = ctrl as DateEditor;
            if (c != null)
            {
                // The editor's value is sent under the NVarChar type given in the constructor.
                return new object[] { BuildParamName(Name), DbType, c.Value };
            }
            return base.BuildParameters(ctrl);
        }
    }
}
