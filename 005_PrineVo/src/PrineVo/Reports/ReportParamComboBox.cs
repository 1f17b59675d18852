using Sydara.Lookups;
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// Tham số kiểu ComboBox, hiển thị trên FReportParam dưới dạng SydaraComboBox hoặc SearchComboBox.
    /// </summary>
    public class ReportParamComboBox : ReportParamBase
    {
        /// <summary>
        /// Tạo tham số ComboBox mới.
        /// </summary>
        /// <param name="name">Tên tham số gửi vào SP</param>
        /// <param name="label">Nhãn hiển thị trên giao diện. Nếu null hoặc rỗng, sẽ dùng Label của LookupRegistry theo LookupKey.</param>
        /// <param name="insertRowNull">Có thêm dòng rỗng ở đầu danh sách hay không</param>
        /// <param name="lookupkey">Loại lookup tương ứng của <see cref="LookupRegistry"/> để tải nguồn dữ liệu.</param>
        public ReportParamComboBox(string name, string label =null, bool insertRowNull = true,Type lookupkey=null) : base(name, SqlDbType.NVarChar, null)
        {
            Label = label;
            InsertRowNull = insertRowNull;
            this.LookupKey = lookupkey;
        }

        /// <summary>
        /// Tiền tố của tên điều khiển ComboBox.
        /// </summary>
        protected override string Prefix => "cbo";
        /// <summary>
        /// Kiểu control của tham số ComboBox.
        /// </summary>
        public override ReportParamType ControlType => ReportParamType.ComboBox;
        /// <summary>
        /// Khi bật, AddParam sẽ không thêm tham số nào.
        /// </summary>
        public bool IsNoneParam;
        /// <summary>
        /// Tên store hoặc câu SQL để tải dữ liệu.
        /// </summary>
        public string StoreName { get; set; }
        /// <summary>
        /// Khóa lookup dùng để tải nguồn dữ liệu.
        /// </summary>
        public Type LookupKey { get; set; }
        /// <summary>
        /// Có thêm dòng rỗng ở đầu combobox hay không.
        /// </summary>
        public bool InsertRowNull { get; set; } = true;
        /// <summary>
        /// Trạng thái enable ban đầu của combobox. Nếu false, combobox bị disable khi tạo.
        /// </summary>
        public bool InitialEnabled { get; set; } = true;
        /// <summary>
        /// Danh sách tham số bổ sung truyền cho request lấy dữ liệu cho combobox.
        /// </summary>
        public List<IReportParam> Parameters =new List<IReportParam>();
        /// <summary>
        /// Có sử dụng tham số ngôn ngữ khi tải dữ liệu hay không.
        /// </summary>
        public bool HasLangParam = false;
        /// <summary>
        /// Có dùng SearchComboBox.
        /// </summary>
        public bool? UseSearchComboBox { get; set; }
        /// <summary>
        /// Danh sách cặp (tham số đích, cột nguồn) được điền khi user chọn item.
        /// </summary>
        protected List<KeyValuePair<string, string>> FillOnSelectTargets = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Khi user chọn item, điền giá trị cột nguồn vào combobox của tham số đích nếu combobox đó đang trống.
        /// </summary>
        /// <param name="targetParam">Tên control của tham số đích.</param>
        /// <param name="sourceColumn">Tên cột nguồn; mặc định trùng với targetParam.</param>
        /// <returns>Chính tham số này.</returns>
        public ReportParamComboBox FillOnSelect(string targetParam, string sourceColumn = null)
        {
            // A blank target name is ignored. Targets are not de-duplicated, so registering the
            // same one twice fills it twice. The key is looked up in the control dictionary given
            // to BindControl.
            if (!string.IsNullOrWhiteSpace(targetParam))
                FillOnSelectTargets.Add(new KeyValuePair<string, string>(
                    targetParam,
                    string.IsNullOrWhiteSpace(sourceColumn) ? targetParam : sourceColumn));
            return this;
        }

        private void WireFillOnSelect(Dictionary<string, Control> allControls, Control ctrl)
        {
            // With no targets, the selection handler is left untouched.
            if (FillOnSelectTargets.Count == 0) return;
            Action<DataRow> fill = row =>
            {
                if (row == null) return;
                foreach (KeyValuePair<string, string> map in FillOnSelectTargets)
                {
                    // Each target is skipped on its own when the row lacks the column, the control
                    // is not in the dictionary, or the cell text is empty, so one unmatched
                    // mapping does not stop the others.
                    if (!row.Table.Columns.Contains(map.Value)) continue;
                    if (!allControls.TryGetValue(map.Key, out Control target)) continue;
                    string text = Convert.ToString(row[map.Value]);
                    if (string.IsNullOrEmpty(text)) continue;
                    // Only an empty target is filled, so a value the user already picked is never
                    // overwritten. Controls of other types are ignored.
                    if (target is SearchComboBox sar && sar.IsEmpty) sar.SelectedValue = text;
                    else if (target is SydaraComboBox acb && acb.IsEmpty) acb.SelectedValue = text;
                }
            };
            if (ctrl is SearchComboBox sc)
            {
                // The existing handler, including an OnSelectedItem assigned in BuildControl, runs
                // first and the fill runs second. Each call wraps the handler again, so binding
                // the same control twice fills twice.
                var previous = sc.OnSelectedItem;
                sc.OnSelectedItem = row =>
                {
                    previous?.Invoke(row);
                    fill(row);
                };
            }
            else if (ctrl is SydaraComboBox ac)
            {
                var previous = ac.OnSelectedItem;
                ac.OnSelectedItem = row =>
                {
                    previous?.Invoke(row);
                    fill(row);
                };
            }
        }
        /// <summary>
        /// Hàm gọi nguồn dữ liệu (DataTable) cho combobox.
        /// </summary>
        public Func<System.Data.DataTable> GetSource { get; set; }
        /// <summary>
        /// Hành động sẽ thực hiện khi user chọn item trong list.
        /// </summary>
        public Action<DataRow> OnSelectedItem { get; set; }
        /// <summary>
        /// Hàm xác định giá trị khi user không chọn bất kỳ item nào trên SydaraComboBox.
        /// </summary>
        public Func<SydaraComboBox, string> OnNoSelection { get; set; }
        /// <summary>
        /// Used only for SearchComboBox when nothing is selected. It takes priority over
        /// OnNoSelectionControl, which serves both combobox kinds.
        /// </summary>
        public Func<SearchComboBox, string> OnNoSelectionSearch { get; set; }
        public Func<Control, string> OnNoSelectionControl { get; set; }
        protected List<string> BindParams = new List<string>();
        /// <summary>
        /// Gắn các control cùng tên làm tham số khi tải dữ liệu cho combobox.
        /// </summary>
        /// <param name="source">Tên các control/tham số nguồn.</param>
        /// <returns>Chính tham số này.</returns>
        public ReportParamComboBox BindParam(params string[] source)
        {
            // Names are kept in order, duplicates included. Each must match a key of the control
            // dictionary passed to BindControl. It is also used as the query parameter name
            // exactly as written, without the '@' that BuildParamName adds.
            if (source.Count() > 0)
            {
                foreach (var item in source)
                {
                    BindParams.Add(item);
                }
            }
            return this;
        }
        protected List<string> EnabledByCheckboxParams = new List<string>();
        /// <summary>
        /// ComboBox này chỉ được enable khi TẤT CẢ checkboxParamNames được đánh dấu.
        /// Mặc định sẽ bị Disable ban đầu nếu có bind checkbox.
        /// </summary>
        public ReportParamComboBox BindEnabled(params string[] checkboxParamNames)
        {
            // Names may be given with or without the "chk" prefix, because WireCheckboxEnabled
            // tries the prefixed form first.
            foreach (var paramName in checkboxParamNames)
            {
                EnabledByCheckboxParams.Add(paramName);
            }
            return this;
        }

        public override Control BuildControl(bool horizontal = false)
        {
            if (ShouldUseSearchComboBox())
            {
                return BuildSearchComboBox(horizontal);
            }
            return BuildSydaraComboBox(horizontal);
        }

        /// <summary>
        /// Xác định loại combobox sử dụng cho form hiện tại.
        /// Ưu tiên giá trị khởi tạo tường minh, sau đó mặc định là SearchComboBox cho Bảng kê/Báo cáo.
        /// </summary>
        /// <returns>True: dùng SearchComboBox, False: dùng SydaraComboBox.</returns>
        public virtual bool ShouldUseSearchComboBox()
        {
            // An explicit UseSearchComboBox always wins. Otherwise form must be assigned before
            // BuildControl; while it is null, SydaraComboBox is used.
            if (UseSearchComboBox.HasValue) return UseSearchComboBox.Value;
            if (form != null)
            {
                if (form is IBangKeForm || form is IBaoCaoForm) return true;
                var formType = form.GetType();
                if (typeof(IBangKeForm).IsAssignableFrom(formType) || typeof(IBaoCaoForm).IsAssignableFrom(formType)) return true;
            }
            return false;
        }

        protected virtual Control BuildSearchComboBox(bool horizontal)
        {
            var cbo = new SearchComboBox();
            // The label falls back to the registry label for LookupKey. With neither, the combobox
            // has no label.
            string effectiveLabel = !string.IsNullOrWhiteSpace(Label) ? Label : LookupKey != null ? LookupRegistry.GetDefinition(LookupKey)?.Label : "";
            cbo.aaLabel = effectiveLabel;
            cbo.Name = Name;
            cbo.BackColor = System.Drawing.Color.White;
            // Label width never drops below 150: a LabelWidth of 120 gives 150, and 200 stays 200.
            cbo.aaLabelWidth = Math.Max(150, LabelWidth);
            cbo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cbo.Font = FlatGlobalLayout.DefaultLabelFont;
            cbo.AllowEdit = true;
            cbo.LabelHorizontal = horizontal;
            cbo.aaInsertRowNull = InsertRowNull;
            if (LookupKey != null)
                cbo.LookupKey = LookupKey;
            // GetSource and StoreName are independent, and both are applied when both are set.
            if (GetSource != null) cbo.WithFetchTable(GetSource);
            if (!string.IsNullOrEmpty(StoreName))
            {
                // Text that contains a space or starts with "select" in any case is run as SQL;
                // anything else is treated as a stored procedure name. Example: "sp_DmKho" is a
                // procedure, while "exec sp_DmKho 1" is SQL.
                if (StoreName.Contains(" ") || StoreName.ToLower().StartsWith("select"))
                    cbo.AddSQL(StoreName);
                else
                    cbo.AddStore(StoreName);
                // Extra parameters and @lang are attached only when StoreName is set. With
                // GetSource alone, they are not used.
                foreach (var item in Parameters)
                {
                    cbo.AddParams(BuildParamName(item.Name), item.DbType, item.Value);
                }
                if (HasLangParam)
                {
                    cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            }
            // The preset value is applied before SelectFirstItem, which runs only when no blank
            // row is inserted.
            if (Value != null)
                cbo.SelectedValue = Value.ToString();
            if (!InsertRowNull)
            {
                cbo.SelectFirstItem();
            }
            // This handler is assigned before BindControl runs, so WireFillOnSelect chains onto it
            // instead of replacing it.
            if (OnSelectedItem != null)
            {
                cbo.OnSelectedItem = OnSelectedItem;
            }
            if (!InitialEnabled)
            {
                cbo.Enabled = false;
            }
            // A checkbox-bound combobox always starts disabled, and WireCheckboxEnabled later sets
            // its real state.
            if (EnabledByCheckboxParams.Count > 0)
            {
                cbo.Enabled = false;
            }
            return cbo;
        }
        protected virtual Control BuildSydaraComboBox(bool horizontal)
        {
            SydaraComboBox cbo = new SydaraComboBox();

            string effectiveLabel = !string.IsNullOrWhiteSpace(Label) ? Label : LookupKey != null ? LookupRegistry.GetDefinition(LookupKey)?.Label : "";
            cbo.aaLabel = effectiveLabel;
            cbo.Name = Name;
            cbo.BackColor = System.Drawing.Color.White;
            // Only the SydaraComboBox gets a fixed code column width of 140.
            cbo.aaCodeWidth = 140;
            cbo.aaLabelWidth = Math.Max(150, LabelWidth);
            cbo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cbo.Font = FlatGlobalLayout.DefaultLabelFont;
            cbo.AllowEdit = true;
            cbo.LabelHorizontal = horizontal;
            cbo.aaInsertRowNull = InsertRowNull;
            if (LookupKey != null)
                cbo.LookupKey = LookupKey;
            if (GetSource != null) cbo.WithFetchTable(GetSource);
            if (!string.IsNullOrEmpty(StoreName))
            {
                if (StoreName.Contains(" ") || StoreName.ToLower().StartsWith("select"))
                    cbo.AddSQL(StoreName);
                else
                    cbo.AddStore(StoreName);
                foreach (var item in Parameters)
                {
                    cbo.AddParams(BuildParamName(item.Name), item.DbType, item.Value);
                }
                if (HasLangParam)
                {
                    cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            }
            if (Value != null)
                cbo.SelectedValue = Value.ToString();
            if (!InsertRowNull)
            {
                cbo.SelectFirstItem();
            }
            if (OnSelectedItem != null)
            {
                cbo.OnSelectedItem = OnSelectedItem;
            }
            if (!InitialEnabled)
            {
                cbo.Enabled = false;
            }
            if (EnabledByCheckboxParams.Count > 0)
            {
                cbo.Enabled = false;
            }
            return cbo;
        }

        public override void ControlAdded(Control ctrl)
        {
            base.ControlAdded(ctrl);
            // LookupKey is applied again once the control is on the form.
            if (ctrl is SydaraComboBox cbx && LookupKey != null)
            {
                cbx.LookupKey = LookupKey;
            }
            else if (ctrl is SearchComboBox searchCbx && LookupKey != null)
            {
                searchCbx.LookupKey = LookupKey;
            }
        }

        public override void BindControl(Dictionary<string, Control> allControls, Control ctrl)
        {
            // The bound value passed is the Control object itself, not its current text. Names
            // missing from the dictionary are skipped.
            if (ctrl is SydaraComboBox cbo)
            {
                foreach (var item in BindParams)
                {
                    allControls.TryGetValue(item, out Control val);
                    if (val != null)
                    {
                        cbo.AddParams(item, SqlDbType.NVarChar, val);
                    }
                }
                WireCheckboxEnabled(allControls, cbo);
            }
            else if (ctrl is SearchComboBox searchCbo)
            {
                foreach (var item in BindParams)
                {
                    allControls.TryGetValue(item, out Control val);
                    if (val != null)
                    {
                        searchCbo.AddParams(item, SqlDbType.NVarChar, val);
                    }
                }
                WireCheckboxEnabled(allControls, searchCbo);
            }
            // This runs for every control type after the checkbox wiring, but it does nothing
            // unless the control is one of the two combobox kinds.
            WireFillOnSelect(allControls, ctrl);
        }

        /// <summary>
        /// Wires EnabledByCheckboxParams: the ComboBox is only enabled when ALL specified
        /// checkbox controls are checked.
        /// </summary>
        private void WireCheckboxEnabled(Dictionary<string, Control> allControls, Control targetCtrl)
        {
            if (EnabledByCheckboxParams.Count > 0)
            {
                var checkboxControls = new List<CheckBox>();
                foreach (var paramName in EnabledByCheckboxParams)
                {
                    // A name that resolves to no CheckBox is dropped without notice.
                    allControls.TryGetValue("chk" + paramName, out Control chkCtrl);
                    if (chkCtrl == null) allControls.TryGetValue(paramName, out chkCtrl); // Try without chk prefix
                    if (chkCtrl is CheckBox cb)
                    {
                        checkboxControls.Add(cb);
                    }
                }
                // If no name resolves to a CheckBox, nothing is wired and the combobox keeps the
                // disabled state set in BuildControl.
                if (checkboxControls.Count > 0)
                {
                    Action syncEnabledState = new Action(() =>
                    {
                        // Every listed checkbox must be checked; unchecking any one of them
                        // disables the combobox.
                        bool allChecked = checkboxControls.All(c => c.Checked);
                        targetCtrl.Enabled = allChecked;
                    });
                    EventHandler onCheckedChanged = (s, e) =>
                    {
                        syncEnabledState();
                    };
                    foreach (var cb in checkboxControls)
                    {
                        cb.CheckedChanged += onCheckedChanged;
                    }
                    // Sync once now, so the initial state matches the current checks instead of
                    // the blanket disable from BuildControl.
                    syncEnabledState();
                }
            }
        }

        public override object[] BuildParameters(Control ctrl)
        {
            // Accepts either the combobox itself or a container, in which case its first
            // SearchComboBox child is used. SearchComboBox is checked before SydaraComboBox.
            var cbo = ctrl as SearchComboBox ?? ctrl?.Controls.OfType<SearchComboBox>().FirstOrDefault();
            if (cbo != null)
            {
                string selectedStr = cbo.SelectedValue;
                if (OnNoSelectionSearch != null && string.IsNullOrEmpty(selectedStr))
                {
                    selectedStr = OnNoSelectionSearch(cbo);
                }
                else if (OnNoSelectionControl != null && string.IsNullOrEmpty(selectedStr))
                {
                    selectedStr = OnNoSelectionControl(cbo);
                }
                // A null result, whether from the control or from a callback, is sent as an empty
                // string. With the constructor's NVarChar type, GetValue passes the string through
                // unchanged.
                return new object[] { BuildParamName(Name), DbType, selectedStr == null ? "" : GetValue(selectedStr) };
            }
            SydaraComboBox cbx = ctrl as SydaraComboBox;
            if (cbx == null && ctrl is Control parent)
            {
                cbx = parent.Controls.OfType<SydaraComboBox>().FirstOrDefault();
            }
            if (cbx != null)
            {
                string selectedStr = cbx.SelectedValue;
                if (OnNoSelection != null && string.IsNullOrEmpty(selectedStr))
                {
                    selectedStr = OnNoSelection(cbx);
                }
                else if (OnNoSelectionControl != null && string.IsNullOrEmpty(selectedStr))
                {
                    selectedStr = OnNoSelectionControl(cbx);
                }
                return new object[] { BuildParamName(Name), DbType, selectedStr == null ? "" : GetValue(selectedStr) };
            }
            // When neither combobox kind is found, the base sends Value, which is null unless it
            // was set after construction.
            return base.BuildParameters(ctrl);
        }
        /// <summary>
        /// Thêm tham số cho các store/sql dùng cho combobox
        /// </summary>
        /// <param name="paramName">Tên tham số</param>
        /// <param name="dbType">Kiểu dữ liệu</param>
        /// <param name="value">Giá trị</param>
        public ReportParamComboBox AddParam(string paramName, SqlDbType dbType, object value = null)
        {
            // Only calls made after IsNoneParam is set are ignored; parameters added earlier stay.
            if (!IsNoneParam)
            {
                this.Parameters.Add(new ReportParam(paramName, dbType, value));
            }
            return this;
        }
    }
}
