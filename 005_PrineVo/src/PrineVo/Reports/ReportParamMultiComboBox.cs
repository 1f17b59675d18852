/*
 * Defines a report parameter that is shown as a multi-select combo box and passed to the report as
 * an NVarChar value. BuildControl creates the combo, fills it from GetSource when one is set, and
 * preselects Value. BuildParameters reads the selection back from that same combo type and hands
 * any other control to the base class. AddParam collects extra parameters in Parameters and
 * returns the instance, so setup calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using NLog;
using PrineVo.Controls;

namespace PrineVo.Reports
{
    public class ReportParamMultiComboBox : ReportParamBase
    {
        public string StoreName { get; set; }
        public Func<DataTable> GetSource { get; set; }

        protected override string Prefix
        {
            get { return "mcb"; }
        }
        public List<IReportParam> Parameters = new List<IReportParam>();
        public bool InsertRowNull { get; set; } = false;
        public int CodeWidth { get; set; } = 140;
        public bool HasLangParam = false;
        /// <summary>
        /// The database type is always NVarChar and the base starts with a null value; label and
        /// insertRowNull are only stored here.
        /// </summary>
        public ReportParamMultiComboBox(string name, string label = null, bool insertRowNull = false)
           : base(name, SqlDbType.NVarChar, null)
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
            SydaraMultiComboBox aa = new SydaraMultiComboBox();
            aa.Label = Label;
            aa.Name = Name;
            aa.BackColor = System.Drawing.Color.White;
            // The label is never narrower than 150: a LabelWidth of 100 gives 150, while 200 stays
            // 200.
            aa.LabelWidth = Math.Max(150, LabelWidth);
            aa.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aa.Font = FlatGlobalLayout.DefaultLabelFont;
            aa.LabelHorizontal = horizontal;
            aa.AllowEdit = true;
            
            // GetSource is called again on every BuildControl, so each new combo gets the table
            // returned at that moment; with no delegate the combo gets no data source.
            if (GetSource != null)
                aa.DataSource = this.GetSource();

            // The data source is assigned before the selection; a null Value leaves the combo
            // without a preset selection.
            if (Value != null)
                aa.SelectedValue = Value.ToString();
            return aa;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            // Only the combo type made by BuildControl is read here; the array holds the parameter
            // name, DbType and the selection after passing through GetValue.
            SydaraMultiComboBox combo = ctrl as SydaraMultiComboBox;
            if (combo != null)
                return new object[] { BuildParamName(Name), DbType, GetValue(combo.SelectedValue) };
            else
                return base.BuildParameters(ctrl);
        }
        /// <summary>
        /// Returning this lets calls chain, e.g. AddParam("a", ...).AddParam("b", ...).
        /// </summary>
        public ReportParamMultiComboBox AddParam(string paramName, System.Data.SqlDbType dbType, object value = null)
        {
            this.Parameters.Add(new ReportParam(paramName, dbType, value));
            return this;
        }

    }
}
