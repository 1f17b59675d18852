/*
 * Defines three report parameter kinds, a number box, a time editor and a multi-select combo box,
 * each of which builds its input control. Each kind also turns its control's current value into an
 * array of parameter name, SQL type and value. Every BuildParameters recognises only the control
 * type its own BuildControl creates and otherwise defers to the base implementation. The combo box
 * can also fill itself from a data-source delegate and keeps a list of extra parameters added
 * through AddParam.
 */
using PrineVo.FlatControls;
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using PrineVo.Controls;

namespace PrineVo.Reports
{
    public class ReportParamNumber : ReportParamBase
    {
        protected override string Prefix => "txt";

        public ReportParamNumber(string name, SqlDbType dbType) : base(name, dbType) { }

        public override ReportParamType ControlType => ReportParamType.Textbox;

        public override Control BuildControl(bool horizontal = false)
        {
            var ctrl = new SydaraNumber
            {
                Label = Label,
                Name = Name,
                BackColor = System.Drawing.Color.White,
                aaLabelWidth = this.LabelWidth,
                LabelHorizontal = horizontal,
                FormatType = FormatType,
                AllowEdit = true,
                aaTextAlign = HorizontalAlignment.Right,
            };

            // A stored Value becomes the starting text; with no Value, the box starts empty.
            if (Value != null)
                ctrl.Text = Value.ToString();

            return ctrl;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is SydaraNumber ctrlNum)
                return new object[] { BuildParamName(Name), DbType, ctrlNum.Text };
            return base.BuildParameters(ctrl);
        }
    }

    public class ReportParameterTime : ReportParamBase
    {
        protected override string Prefix => "ttp";
        /// <summary>
        /// Fallback sent when the editor is empty; it holds the clock time at which this parameter
        /// was constructed, not the time of the query.
        /// </summary>
        public DateTime value { get; set; } = DateTime.Now;

        public ReportParameterTime(string name, SqlDbType dbType) : base(name, dbType) { }

        public override ReportParamType ControlType => ReportParamType.DateTime;

        public override Control BuildControl(bool horizontal = false)
        {
            var ctrl = new DateTimeEditor
            {
                Name = Name,
                AutoSize = true,
                BackColor = Color.White,
                Font = new Font("Arial", 9.75F),
            };
            return ctrl;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is DateTimeEditor ctrlDate)
                return new object[] { BuildParamName(Name), DbType, ctrlDate.IsEmpty ? value : ctrlDate.Value };
            return base.BuildParameters(ctrl);
        }
    }

    public class ReportParamMultiComboBox : ReportParamBase
    {
        public string StoreName { get; set; }

        /// <summary>
        /// Nguồn load dữ liệu lên.
        /// </summary>
        public Func<DataTable> GetSource { get; set; }

        protected override string Prefix => "mcb";

        public List<IReportParam> Parameters = new List<IReportParam>();

        /// <summary>
        /// Thêm dòng trống. Mặc định false.
        /// </summary>
        public bool InsertRowNull { get; set; } = false;

        /// <summary>
        /// Chiều rộng của cột Code. Mặc định 140.
        /// </summary>
        public int CodeWidth { get; set; } = 140;

        public bool HasLangParam = false;

        public ReportParamMultiComboBox(string name, string label = null, bool insertRowNull = false) : base(name, SqlDbType.NVarChar)
        {
            this.Label = label;
            this.InsertRowNull = insertRowNull;
        }

        public override ReportParamType ControlType => ReportParamType.MultiCombo;

        public override Control BuildControl(bool horizontal = false)
        {
            // LabelWidth is raised to at least 150, so 100 gives 150 and 200 stays 200.
            var ctrl = new SydaraMultiComboBox
            {
                Label = Label,
                Name = Name,
                BackColor = System.Drawing.Color.White,
                LabelWidth = Math.Max(150, LabelWidth),
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Font = FlatGlobalLayout.DefaultLabelFont,
                LabelHorizontal = horizontal,
                AllowEdit = true,
            };

            // GetSource runs each time a control is built, so every rebuild reloads the list.
            if (GetSource != null)
                ctrl.DataSource = GetSource();
            // The selection is set after the data source is assigned, so it is matched against the
            // loaded items.
            if (Value != null)
                ctrl.SelectedValue = Value.ToString();
            return ctrl;
        }

        public override object[] BuildParameters(Control ctrl)
        {
            if (ctrl is SydaraMultiComboBox comboBox)
                return new object[] { BuildParamName(Name), DbType, GetValue(comboBox.SelectedValue) };
            return base.BuildParameters(ctrl);
        }

        public ReportParamMultiComboBox AddParam(string paramName, SqlDbType dbType, object value = null)
        {
            // Appends a plain ReportParam and returns this instance for chaining, as in
            // AddParam("a", t).AddParam("b", t). Duplicate names are not checked.
            Parameters.Add(new ReportParam(paramName, dbType, value));
            return this;
        }
    }
}
