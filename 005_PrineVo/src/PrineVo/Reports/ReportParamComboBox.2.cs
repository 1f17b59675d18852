/*
 * Builds a dropdown filter for a report panel, as either a SearchComboBox or a SydaraComboBox, and
 * reads its selection back as a SQL parameter. Setup runs in order: BuildControl fills the
 * control's label, data source, fixed parameters and initial value; ControlAdded reapplies the
 * lookup type; BindControl, given every panel control by name, links dependent parameters and
 * checkbox-driven enabling. BuildParameters finally reads the selection, asking the no-selection
 * callbacks for a default when nothing is chosen.
 */
using Sydara.Lookups;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using MetroFramework.Controls;

namespace PrineVo.Reports
{
    /// <summary>
    /// A filter dropdown for Report Filter Panel.
    /// Creates either a SearchComboBox or an SydaraComboBox.
    /// </summary>
    public class ReportParamComboBox : ReportParamBase
    {
        private bool? _useSearchComboBox;
        public bool? UseSearchComboBox { get => _useSearchComboBox; set => _useSearchComboBox = value; }
        protected override string Prefix => "cbo";
        /// <summary>
        /// Fixed parameters sent with the data-source query, added through AddParam; BindParams
        /// instead carries controls whose current values feed the query.
        /// </summary>
        public List<IReportParam> Parameters = new List<IReportParam>();

        /// <summary>
        /// The lookup type to use for this combobox.
        /// When set, this flows to the underlying control's LookupKey property.
        /// </summary>
        public Type LookupKey { get; set; }

        /// <summary>
        /// Returns a DataTable for the combobox.
        /// </summary>
        public Func<DataTable> GetSource { get; set; }

        /// <summary>
        /// Callback fired when the user selects an item.
        /// </summary>
        public Action<DataRow> OnSelectedItem { get; set; }

        /// <summary>
        /// Returns a default value when the combobox has no selection yet.
        /// </summary>
        public Func<SydaraComboBox, string> OnNoSelection { get; set; }

        /// <summary>
        /// Same purpose as OnNoSelection, but for a standalone SearchComboBox.
        /// </summary>
        public Func<SearchComboBox, string> OnNoSelectionSearch { get; set; }

        /// <summary>
        /// Generic no-selection callback, used when the type-specific callback is not set.
        /// </summary>
        public Func<Control, string> OnNoSelectionControl { get; set; }

        /// <summary>
        /// When false, the built control selects its first item instead of offering an empty row.
        /// </summary>
        public bool InsertRowNull { get; set; } = true;

        public bool InitialEnabled { get; set; } = true;

        public string StoreName { get; set; }
        public bool HasLangParam = false;

        /// <summary>
        /// Names of other panel controls whose values are passed to this combo's query; resolved in
        /// BindControl.
        /// </summary>
        protected List<string> BindParams = new List<string>();
        /// <summary>
        /// Checkbox parameter names that must all be checked for this combo to be enabled.
        /// </summary>
        protected List<string> EnabledByCheckboxParams = new List<string>();

        public ReportParamComboBox(string name, string label = null, bool insertRowNull = true, Type lookupkey = null) : base(name, SqlDbType.NVarChar)
        {
            Label = label;
            InsertRowNull = insertRowNull;
            LookupKey = lookupkey;
        }

        /// <summary>
        /// The getter always returns ComboBox, so HasControl is always true for this type.
        /// </summary>
        public override ReportParamType ControlType { get => ReportParamType.ComboBox; }

        public ReportParamComboBox BindParam(params string[] source)
        {
            if (source.Count() > 0)
            {
                foreach (var item in source)
                {
                    this.BindParams.Add(item);
                }
            }
            return this;
        }

        public ReportParamComboBox BindEnabled(params string[] checkboxParamNames)
        {
            foreach (var name in checkboxParamNames)
            {
                EnabledByCheckboxParams.Add(name);
            }
            return this;
        }

        /// <summary>
        /// An explicit UseSearchComboBox always wins. Otherwise forms that are, or derive from,
        /// SydaraFormBangKe or SydaraFormBaoCao get a SearchComboBox, and a null form gets a
        /// SydaraComboBox.
        /// </summary>
        public virtual bool ShouldUseSearchComboBox()
        {
            if (UseSearchComboBox.HasValue)
                return UseSearchComboBox.Value;

            if (form != null)
            {
                if (form is SydaraFormBangKe || form is SydaraFormBaoCao)
                    return true;

                var formType = form.GetType();
                if (typeof(SydaraFormBangKe).IsAssignableFrom(formType) || typeof(SydaraFormBaoCao).IsAssignableFrom(formType))
                    return true;
            }
            return false;
        }
        public override Control BuildControl(bool horizontal = false)
        {
            if (ShouldUseSearchComboBox())
            {
                return BuildSearchComboBox(horizontal);
            }
            else
                return BuildSydaraComboBox(horizontal);
        }

        protected virtual Control BuildSearchComboBox(bool horizontal)
        {
            SearchComboBox c = new SearchComboBox();
            // An explicit label wins; otherwise the label from the lookup registry entry for
            // LookupKey, else null.
            var label = !string.IsNullOrWhiteSpace(Label) ? Label : LookupKey != null ? LookupRegistry.GetDefinition(LookupKey)?.Label : null;
            c.aaLabel = label;
            c.Name = Name;
            c.BackColor = Color.White;
            // Label width never falls below 150.
            c.aaLabelWidth = Math.Max(150, LabelWidth);
            c.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            c.Font = Controls.FlatGlobalLayout.DefaultLabelFont;
            c.AllowEdit = true;
            c.LabelHorizontal = horizontal;
            c.aaInsertRowNull = this.InsertRowNull;

            if (LookupKey != null)
            {
                c.LookupKey = LookupKey;
            }

            if (GetSource != null)
            {
                c.WithFetchTable(GetSource);
            }

            if (!string.IsNullOrEmpty(StoreName))
            {
                // Text containing a space or starting with "select" in any case is run as SQL;
                // anything else is treated as a stored procedure name, so "select * from Kho" is
                // SQL and "sp_Kho" is a procedure.
                if (StoreName.Contains(" ") || StoreName.ToLower().StartsWith("select"))
                {
                    c.AddSQL(StoreName);
                }
                else
                {
                    c.AddStore(StoreName);
                }

                foreach (var p in Parameters)
                {
                    // Each fixed parameter gets an "@" prefix here when it lacks one.
                    c.AddParams(BuildParamName(p.Name), p.DbType, p.Value);
                }
                if (HasLangParam)
                {
                    c.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            }

            if (Value != null)
            {
                c.SelectedValue = Value.ToString();
            }

            if (!this.InsertRowNull)
            {
                c.SelectFirstItem();
            }

            if (OnSelectedItem != null)
            {
                c.OnSelectedItem = this.OnSelectedItem;
            }

            if (!InitialEnabled)
            {
                c.Enabled = false;
            }
            if (EnabledByCheckboxParams.Count > 0)
            {
                // Any checkbox dependency starts the control disabled; WireCheckboxEnabled sets
                // the real state once the checkboxes are found.
                c.Enabled = false; // Initial state, will be updated by WireCheckboxEnabled
            }

            return c;
        }

        /// <summary>
        /// Mirrors BuildSearchComboBox step for step, adding only a fixed code width of 140.
        /// </summary>
        protected virtual Control BuildSydaraComboBox(bool horizontal)
        {
            SydaraComboBox c = new SydaraComboBox();
            var label = !string.IsNullOrWhiteSpace(Label) ? Label : LookupKey != null ? LookupRegistry.GetDefinition(LookupKey)?.Label : null;
            c.aaLabel = label;
            c.Name = Name;
            c.BackColor = Color.White;
            c.aaCodeWidth = 140;
            c.aaLabelWidth = Math.Max(150, LabelWidth);
            c.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            c.Font = Controls.FlatGlobalLayout.DefaultLabelFont;
            c.AllowEdit = true;
            c.LabelHorizontal = horizontal;
            c.aaInsertRowNull = this.InsertRowNull;

            if (LookupKey != null)
            {
                c.LookupKey = LookupKey;
            }

            if (GetSource != null)
            {
                c.WithFetchTable(GetSource);
            }

            if (!string.IsNullOrEmpty(StoreName))
            {
                if (StoreName.Contains(" ") || StoreName.ToLower().StartsWith("select"))
                {
                    c.AddSQL(StoreName);
                }
                else
                {
                    c.AddStore(StoreName);
                }

                foreach (var p in Parameters)
                {
                    c.AddParams(BuildParamName(p.Name), p.DbType, p.Value);
                }
                if (HasLangParam)
                {
                    c.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            }

            if (Value != null)
            {
                c.SelectedValue = Value.ToString();
            }

            if (!this.InsertRowNull)
            {
                c.SelectFirstItem();
            }

            if (OnSelectedItem != null)
            {
                c.OnSelectedItem = this.OnSelectedItem;
            }

            if (!InitialEnabled)
            {
                c.Enabled = false;
            }
            if (EnabledByCheckboxParams.Count > 0)
            {
                c.Enabled = false; // Initial state, will be updated by WireCheckboxEnabled
            }

            return c;
        }

        /// <summary>
        /// Called after the UI control is added to a panel/form.
        /// This is where we set control-specific properties that need the actual control.
        /// </summary>
        public override void ControlAdded(Control ctrl)
        {
            base.ControlAdded(ctrl);

            // The lookup type is set again once the control sits in its container.
            if (ctrl is SydaraComboBox c && LookupKey != null)
            {
                c.LookupKey = LookupKey;
            }
            else if (ctrl is SearchComboBox s && LookupKey != null)
            {
                s.LookupKey = LookupKey;
            }
        }

        /// <summary>
        /// Binds parent-combobox dependencies using AddParams.
        /// </summary>
        public override void BindControl(Dictionary<string, Control> allControls, Control ctrl)
        {
            if (ctrl is SydaraComboBox c)
            {
                // Bind controls that this combobox depends on
                foreach (var name in BindParams)
                {
                    // Names not present in the panel are skipped without error; a found control is
                    // passed as the parameter value under the bare name, without an "@" prefix.
                    allControls.TryGetValue(name, out Control ctrl2);
                    if (ctrl2 != null)
                    {
                        c.AddParams(name, SqlDbType.NVarChar, ctrl2);
                    }
                }

                // Wire checkbox-enabled logic
                WireCheckboxEnabled(allControls, c);
            }
            else if (ctrl is SearchComboBox sc)
            {
                foreach (var name in BindParams)
                {
                    allControls.TryGetValue(name, out Control ctrl2);
                    if (ctrl2 != null)
                    {
                        sc.AddParams(name, SqlDbType.NVarChar, ctrl2);
                    }
                }
                WireCheckboxEnabled(allControls, sc);
            }
        }

        /// <summary>
        /// Each name is looked up first as "chk" plus the name and then as given; entries that are
        /// not CheckBox controls are ignored. If none are found, the combo keeps the disabled state
        /// set when it was built.
        /// </summary>
        private void WireCheckboxEnabled(Dictionary<string, Control> allControls, Control targetCtrl)
        {
            if (EnabledByCheckboxParams.Count > 0)
            {
                var checkboxControls = new List<CheckBox>();
                foreach (var checkboxName in EnabledByCheckboxParams)
                {
                    allControls.TryGetValue("chk" + checkboxName, out Control checkboxCtrl);
                    if (checkboxCtrl == null) allControls.TryGetValue(checkboxName, out checkboxCtrl);
                    if (checkboxCtrl is CheckBox cb)
                    {
                        checkboxControls.Add(cb);
                    }
                }

                if (checkboxControls.Count > 0)
                {
                    // The combo is enabled only while every listed checkbox is checked; with two
                    // boxes and one unchecked it is disabled.
                    EventHandler handler = (s, e) =>
                    {
                        var allChecked = checkboxControls.All(cb => cb.Checked);
                        targetCtrl.Enabled = allChecked;
                    };

                    foreach (var cb in checkboxControls)
                    {
                        cb.CheckedChanged += handler;
                    }

                    // Initial check
                    targetCtrl.Enabled = checkboxControls.All(cb => cb.Checked);
                }
            }
        }

        public override object[] BuildParameters(Control ctrl)
        {
            // Accepts either the combo itself or a container whose first child of that type is
            // used.
            var searchCtrl = ctrl as SearchComboBox ?? ctrl?.Controls.OfType<SearchComboBox>().FirstOrDefault();
            if (searchCtrl != null)
            {
                var val = searchCtrl.SelectedValue;
                // On an empty selection the type-specific callback is preferred and the generic
                // OnNoSelectionControl is used only when that one is not set; a null result is
                // sent as "".
                if (OnNoSelectionSearch != null && string.IsNullOrEmpty(val))
                {
                    val = OnNoSelectionSearch(searchCtrl);
                }
                else if (OnNoSelectionControl != null && string.IsNullOrEmpty(val))
                {
                    val = OnNoSelectionControl(searchCtrl);
                }
                return new object[] { BuildParamName(Name), DbType, val == null ? "" : GetValue(val) };
            }

            var c = ctrl as SydaraComboBox ?? ctrl?.Controls.OfType<SydaraComboBox>().FirstOrDefault();
            if (c != null)
            {
                var val = c.SelectedValue;
                if (OnNoSelection != null && string.IsNullOrEmpty(val))
                {
                    val = OnNoSelection(c);
                }
                else if (OnNoSelectionControl != null && string.IsNullOrEmpty(val))
                {
                    val = OnNoSelectionControl(c);
                }
                return new object[] { BuildParamName(Name), DbType, val == null ? "" : GetValue(val) };
            }

            // With no combo found, the stored Value is sent.
            return base.BuildParameters(ctrl);
        }

        public bool IsNoneParam;
        public ReportParamComboBox AddParam(string paramName, SqlDbType dbType, object value = null)
        {
            // When IsNoneParam is set, added parameters are dropped.
            if (IsNoneParam) return this;
            this.Parameters.Add(new ReportParam(paramName, dbType, value));
            return this;
        }
    }
}
