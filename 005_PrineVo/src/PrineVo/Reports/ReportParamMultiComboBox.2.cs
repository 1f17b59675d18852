/*
 * Multi-select report parameter. BuildControl creates a SydaraMultiComboBox, fills it from
 * GetSource when that delegate is set, and preselects the stored Value. BuildParameters later
 * reads the chosen value back from that same control and returns it as a name, NVarChar type and
 * value triple. AddParam collects extra ReportParam entries in Parameters.
 */
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public class ReportParamMultiComboBox : ReportParamBase
    {
        public bool InsertRowNull { get; set; } = false;
        public int CodeWidth { get; set; } = 140;
        public Func<DataTable> GetSource { get; set; }
        public string StoreName { get; set; }
        protected override string Prefix { get { return "mcb"; } }
        public List<IReportParam> Parameters = new List<IReportParam>();
        public bool HasLangParam = false;
        /// <summary>
        /// The database type is fixed to NVarChar whatever the caller passes. Only the label and
        /// the insertRowNull flag are taken from the arguments.
        /// </summary>
        public ReportParamMultiComboBox(string name, string label = null, bool insertRowNull = false) : base(name, SqlDbType.NVarChar)
        {
            this.Label = label;
            this.InsertRowNull = insertRowNull;
        }

        public override ReportParamType ControlType
        {
            get { return ReportParamType.MultiCombo; }
        }

        public override Control BuildControl(bool horizontal = false)
        {
            var mcb = new SydaraMultiComboBox();
            mcb.Label = this.Label;
            mcb.Name = this.Name;
            mcb.BackColor = System.Drawing.Color.White;
            // The label width never drops below 150. For example, a LabelWidth of 100 gives 150,
            // while 200 stays 200.
            mcb.LabelWidth = Math.Max(150, this.LabelWidth);
            mcb.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Đồng nhất font nhãn — tránh phụ thuộc font form.
            mcb.Font = Controls.FlatGlobalLayout.DefaultLabelFont;
            mcb.LabelHorizontal = horizontal;
            mcb.AllowEdit = true;
            // GetSource is called once for each BuildControl call, so every built control gets the
            // table returned at that moment. When it is null, no DataSource is assigned.
            if (GetSource != null)
                mcb.DataSource = GetSource();

            // Value is converted with ToString before selection.
            if (this.Value != null)
                mcb.SelectedValue = this.Value.ToString();
            return mcb;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is SydaraMultiComboBox mcb)
            {
                // The order is name, DbType, then the selected value run through GetValue. Any
                // other control type goes to the base implementation.
                return new object[] { this.BuildParamName(this.Name), this.DbType, this.GetValue(mcb.SelectedValue) };
            }
            return base.BuildParameters(ctrl);
        }

        /// <summary>
        /// Returns this, so calls can be chained, as in AddParam(a, ...).AddParam(b, ...).
        /// </summary>
        public ReportParamMultiComboBox AddParam(string paramName, SqlDbType dbType, object value = null)
        {
            this.Parameters.Add(new ReportParam(paramName, dbType, value));
            return this;
        }
    }
}
