/*
 * Links a WinForms form's controls and menu items to per-field settings and to data records.
 * ApplyPermission gathers named controls with GetControls, loads settings through
 * FormFieldProvider and hands both to DoApplyPermission. That method applies visibility,
 * editability and captions, and marshals to the UI thread when needed. SyncFormControl compares
 * the same control map with the stored settings and writes missing or stale entries to
 * sys_ModuleControl and sys_I18n. The data helpers map a control to a column by dropping an
 * optional "fld" prefix and then three more characters, so "txtName" binds to column "Name".
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Sync;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using PrineVo.Sync;
using MetroFramework.Controls;
using NLog;

namespace PrineVo
{
    public static class UIForms
    {
        /// <summary>
        /// Shared by every helper here; ApplyPermission logs its timing through it and DoUpdateForm
        /// logs save failures through it.
        /// </summary>
        public static readonly Logger log = LogManager.GetLogger("UIForms");
        /// <summary>
        /// Kept as Type objects so IsIgnore can test subclasses with IsAssignableFrom and not only
        /// exact types.
        /// </summary>
        private static readonly Type typePanel = typeof(Panel);
        private static readonly Type typeTabControl = typeof(TabControl);
        private static readonly Type typeTabPage = typeof(TabPage);
        private static readonly Type typeGrid = typeof(DataGridView);

        /// <summary>
        /// Containers and grids matched by exact runtime type. GetControls and GetAllControls never
        /// add them to their maps, but they still walk into their children, so fields inside panels
        /// and tabs are still found.
        /// </summary>
        public static readonly HashSet<Type> ignoreControls = new HashSet<Type> {
            typePanel, typeof(SydaraPanel), typeof(MetroPanel), typeof(GroupBox), typeof(SydaraSearch), typeof(MetroSetPanel),
            typeTabControl, typeof(AdaGrid), typeof(MetroTabControl), typeof(TabPage), typeof(MetroTabPage), typeof(MetroSetTabPage),
            typeof(ToolStrip), typeof(MetroGrid), typeof(MetroScrollBar), typeof(FlowLayoutPanel), typeGrid
        };

        /// <summary>
        /// Control names that are never permission-managed or bound, whatever their type.
        /// </summary>
        private static readonly List<string> ignoreNames = new List<string>
        {
            "btnESC", "btnRefresh", "btnDeleteRow"
        };

        /// <summary>
        /// Returns true for null controls, listed names, exact container types, grid-embedded combo
        /// boxes and any subclass of Panel, TabControl, TabPage or DataGridView. The subclass test
        /// catches containers missing from ignoreControls. For example, a custom class derived from
        /// Panel is ignored even though its exact type is not in the set.
        /// </summary>
        public static bool IsIgnore(Control ctr)
        {
            if (ctr == null || ignoreNames.Contains(ctr.Name))
            {
                return true;
            }

            Type type = ctr.GetType();
            if (ignoreControls.Contains(type))
            {
                return true;
            }

            // Combo boxes named with "grid_cbo_" or "cboGrid" belong to grid editing, so they are
            // kept out of the field map.
            if (ctr is SydaraComboBox cboCheck && (ctr.Name.StartsWith("grid_cbo_") || ctr.Name.StartsWith("cboGrid")))
            {
                return true;
            }

            if (typePanel.IsAssignableFrom(type) || typeTabControl.IsAssignableFrom(type) || typeTabPage.IsAssignableFrom(type) || typeGrid.IsAssignableFrom(type))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Extension entry point: loads field settings for the form, or for menuName when given,
        /// then applies them to every collected control and menu item.
        /// </summary>
        public static void ApplyPermission(this Form form, string menuName = null)
        {
            // Forms whose name contains "GroupAcl" are left untouched, so the permission rules
            // never lock that form's own controls.
            if (form == null || form.Name.Contains("GroupAcl"))
            {
                return;
            }

            Stopwatch watch = new Stopwatch();
            watch.Start();
            // The finally block logs the elapsed time even when loading or applying the settings
            // throws.
            try
            {
                var dicFieldSettings = FormFieldProvider.GetFields(form, menuName);
                IDictionary<string, Control> dicFormControl = GetControls(form, new Dictionary<string, Control>());
                DoApplyPermission(form, dicFormControl, dicFieldSettings);
            }
            finally
            {
                watch.Stop();
                log.Info("Done set permission in {0} seconds", watch.Elapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// Every control in dicFormControl is processed, including those with no stored setting.
        /// Menu items are changed only when a setting exists for their name.
        /// </summary>
        public static void DoApplyPermission(Control form, IDictionary<string, Control> dicFormControl, IDictionary<string, RowFieldSetting> dicFieldSettings)
        {
            // GetControls also adds the root form itself when it is not ignored, so it is removed
            // here to keep the form's own Text and visibility from being rewritten.
            dicFormControl.Remove(form.Name);
            IDictionary<string, ToolStripMenuItem> dicMenuItems = TypeLoader.GetToolStripItems(form);

            foreach (var kvp in dicFormControl)
            {
                dicFieldSettings.TryGetValue(kvp.Key, out RowFieldSetting item);
                var ctrl = kvp.Value;
                // A control with no stored setting gets a default that is visible and enabled and
                // titled with its current text, so SetPermission leaves it effectively unchanged.
                if (item == null)
                {
                    item = new RowFieldSetting
                    {
                        Name = kvp.Key,
                        Title = kvp.Value.Text,
                        Visible = true,
                        Enabled = true
                    };
                }
                // Control properties must be set on the thread that created the control. Invoke
                // runs SetPermission there synchronously and then moves on to the next entry.
                if (ctrl.InvokeRequired)
                {
                    ctrl.Invoke(new MethodInvoker(() => SetPermission(item, ctrl)));
                    continue;
                }
                SetPermission(item, ctrl);
            }


            // Only top-level menu items from TypeLoader are visited here. Nested drop-down items
            // are reached through SetPermissionToolstrip's recursion.
            foreach (var kvp in dicMenuItems)
            {
                var toolStripMenuItem = kvp.Value;
                dicFieldSettings.TryGetValue(kvp.Key, out RowFieldSetting item);
                if (item != null)
                {
                    SetPermissionToolstrip(form, dicFieldSettings, item, toolStripMenuItem);
                }
            }
        }
        /// <summary>
        /// Compares the settings stored for menuName with the controls and menu items actually on
        /// the form. Names the settings lack are collected as missing, and settings with no
        /// matching control are left as keys to delete. DoUpdateForm is called only when there is a
        /// difference.
        /// </summary>
        public static void SyncFormControl(Form form, string menuName)
        {
            if (form == null || string.IsNullOrEmpty(menuName))
            {
                return;
            }
            var dicFieldSettings = FormFieldProvider.GetFields(form, menuName);
            if (dicFieldSettings == null)
            {
                return;
            }
            // Entries are removed from the returned settings dictionary as they are matched. After
            // both loops, the keys left over are settings whose control no longer exists on the
            // form.
            dicFieldSettings.Remove(form.Name);
            IDictionary<string, Control> dicFormControl = GetControls(form, new Dictionary<string, Control>());
            IDictionary<string, ToolStripMenuItem> dicMenuItems = TypeLoader.GetToolStripItems(form);

            IDictionary<string, Control> dicMissedFormControl = new Dictionary<string, Control>();
            IDictionary<string, ToolStripMenuItem> dicMissedTls = new Dictionary<string, ToolStripMenuItem>();

            foreach (var kvp in dicFormControl)
            {
                if (dicFieldSettings.ContainsKey(kvp.Key))
                {
                    dicFieldSettings.Remove(kvp.Key);
                    continue;
                }
                dicMissedFormControl.Add(kvp.Key, kvp.Value);
            }

            foreach (var kvp in dicMenuItems)
            {
                if (dicFieldSettings.ContainsKey(kvp.Key))
                {
                    dicFieldSettings.Remove(kvp.Key);
                    continue;
                }
                dicMissedTls.Add(kvp.Key, kvp.Value);
            }

            // Example: a form with controls txtA and txtB and stored settings for txtA and txtC
            // gives a missing set of {txtB} and a remaining key of txtC. DoUpdateForm then adds
            // txtB and deletes txtC.
            if (!string.IsNullOrEmpty(menuName) &&
                ((dicMissedFormControl.Count > 0 || dicMissedTls.Count > 0) || dicFieldSettings.Count > 0))
            {
                // Utils.TryRun wraps the database work so that a failure while syncing is handled
                // inside it.
                Utils.TryRun(() => DoUpdateForm(menuName, form, dicMissedFormControl, dicMissedTls, dicFieldSettings.Keys.ToList()));
            }
        }


        /// <summary>
        /// Recurses through the drop-down tree. An item is changed only when its setting's name
        /// equals its own name and the current user is not a super user. Super users still go
        /// through the recursion, but nothing is modified.
        /// </summary>
        private static void SetPermissionToolstrip(Control form, IDictionary<string, RowFieldSetting> items, RowFieldSetting item, ToolStripMenuItem tsm)
        {
            if (item != null && StringUtils.IsEqual(tsm.Name, item.Name) && !CurrentUser.IsSuper)
            {
                // An empty title keeps the designer text, so only explicitly set titles rename a
                // menu item.
                tsm.Text = string.IsNullOrEmpty(item.Title) ? tsm.Text : item.Title;
                tsm.Visible = item.Visible;
                tsm.Enabled = item.Enabled;
            }
            // Only child menu items that have a setting are visited. Children without one, and
            // everything beneath them, keep their current state.
            for (int i = 0; i < tsm.DropDownItems.Count; i++)
            {
                if (tsm.DropDownItems[i] is ToolStripMenuItem currMenu)
                {
                    items.TryGetValue(currMenu.Name, out RowFieldSetting currItem);
                    if (currItem != null)
                    {
                        SetPermissionToolstrip(form, items, currItem, currMenu);
                    }
                }
            }
        }
        /// <summary>
        /// Applies a field setting to one control. Super users always get visible and editable
        /// controls. Visibility can only be turned off here, never on, and plain controls are only
        /// ever disabled, never re-enabled.
        /// </summary>
        public static void SetPermission(RowFieldSetting item, Control ctrl)
        {
            // Group boxes always stay visible and enabled so that the controls inside them, which
            // get their own settings, are not hidden with them.
            if (ctrl is GroupBox grp)
            {
                grp.Visible = true;
                grp.Enabled = true;
                return;
            }
            if (item == null)
            {
                item = new RowFieldSetting() { Visible = true, Enabled = true, Name = ctrl.Name };
            }
            bool isAdmin = CurrentUser.IsSuper;
            var enabled = isAdmin || item.Enabled;
            // A control that is already hidden stays hidden. For a visible control, the setting
            // can hide it unless the user is a super user.
            if (ctrl.Visible)
            {
                ctrl.Visible = isAdmin || item.Visible;
            }
            var edit = ctrl as ITextEditor;
            // Text editors are locked with AllowEdit instead of Enabled, and their caption is the
            // Label property rather than Text. They return early, so the Enabled and Text handling
            // below never touches them.
            if (edit != null)
            {
                edit.AllowEdit = enabled;
                string text = string.IsNullOrEmpty(item.Title) ? edit.Label : item.Title;
                edit.Label = text;
                // A number editor picks up a custom display format only when the setting defines
                // one.
                if (ctrl is SydaraNumber an && item.HasFormat)
                {
                    an.WithCustomFormat(item.Format);
                }
                return;
            }

            if (!enabled)
            {
                ctrl.Enabled = false;
            }
            string caption = string.IsNullOrEmpty(item.Title) ? ctrl.Text : item.Title;
            ctrl.Text = caption;
            // This runs after the visibility step, so link labels end up visible whatever the
            // setting says.
            if (ctrl is LinkLabel lnk)
            {
                lnk.Visible = true;
            }
        }

        /// <summary>
        /// Fills a control with the setting's default only when the setting has one. Numbers,
        /// combos and auto-complete boxes are filled only when empty, so user-entered values are
        /// kept. Check boxes are always overwritten.
        /// </summary>
        public static void ApplyDefaultValue(RowFieldSetting item, Control ctrl)
        {
            if (item == null || !item.HasDefault)
            {
                return;
            }
            if (ctrl is SydaraNumber an)
            {
                if (string.IsNullOrEmpty(an.Text))
                {
                    an.Text = item.DefaultValue;
                }
                return;
            }
            if (ctrl is SydaraComboBox cb)
            {
                if (cb.IsEmpty)
                {
                    cb.SelectedValue = item.DefaultValue;
                }
                return;
            }
            if (ctrl is AdaCheckBox chk)
            {
                // ToBool(false) falls back to unchecked when the default text is not a recognised
                // boolean.
                chk.Checked = item.DefaultValue.ToBool(false);
                return;
            }
            if (ctrl is AdaAutoCompleteTextBox ta)
            {
                if (ta.IsEmpty)
                {
                    ta.Text = item.DefaultValue;
                }
            }
        }
        /// <summary>
        /// Looks up the FormID that sys_ModuleMenu stores for the menu name. Returns 0 when there
        /// is no row, and DoUpdateForm treats that as a reason to stop.
        /// </summary>
        private static long GetFormId(string menuName)
        {
            var rec = Db.QueryFirst<IDNameItem>("SELECT ID=m.FormID FROM sys_ModuleMenu m WHERE m.MenuName = @MenuName",
                "@MenuName", SqlDbType.NVarChar, menuName);
            return rec?.ID ?? 0;
        }
        /// <summary>
        /// Writes registration rows for newly found controls and menu items and deletes rows for
        /// stale names. It needs a current module with a positive ID and a form ID greater than
        /// zero, and does nothing otherwise.
        /// </summary>
        private static void DoUpdateForm(string menuName, Control form, IDictionary<string, Control> dicMissedControl,
            IDictionary<string, ToolStripMenuItem> dicMissedTls, List<string> keysToRemove)
        {
            if (string.IsNullOrEmpty(menuName))
            {
                return;
            }
            var module = Menus.ModuleRegistry.ModuleID(SidebarManager.CurrentModule);
            if (module == null)
            {
                return;
            }
            int moduleId = module.ModuleID;
            if (moduleId <= 0)
            {
                return;
            }
            string formName = form.Name;
            long formId = GetFormId(menuName);
            if (formId <= 0)
            {
                return;
            }
            log.Info("Updating form {0} formId {1}", formName, formId);
            // Loads every control row already registered for this form. Rows are then added,
            // changed or marked deleted in this table and saved together at the end.
            DataTable dt = Db.QueryReturnTable(@"select c.ControlID,c.ModuleID,c.FormID,c.ControlName,c.Enabled,c.HasAcl
from sys_ModuleControl c 
where FormID = @FormID", SqlDbType.BigInt, formId);

            // Caption rows are keyed by form name and code, and existing ones are updated in
            // place.
            DataTable dtI18N = Db.QueryReturnTable("select * from sys_I18n WITH(NOLOCK) where I18nForm=@Form", "@Form", SqlDbType.NVarChar, formName);

            foreach (var kvp in dicMissedControl)
            {
                var ctrl = kvp.Value;
                DataRow row = DataUtil.SelectOne(dt, "ControlName='" + kvp.Key + "'");
                // A control takes part in access control unless its Tag is "n" in any letter case.
                // For example, Tag "N" gives false and a null Tag gives true.
                bool hasAcl = ctrl.Tag == null || !"n".Equals(ctrl.Tag.ToString().ToLower());
                // Labels and panels are registered without access control whatever their Tag says.
                if (ctrl is Label || (ctrl is Panel))
                {
                    hasAcl = false;
                }
                if (row == null)
                {
                    row = dt.NewRow();
                    row["ModuleID"] = moduleId;
                    row["FormID"] = formId;
                    row["ControlName"] = ctrl.Name;
                    row["Enabled"] = true;
                    row["HasAcl"] = hasAcl;
                    dt.Rows.Add(row);
                }
                else if (hasAcl != CoreCols.GetBool("HasAcl", row, false))
                {
                    row["HasAcl"] = hasAcl;
                }

                DataRow rowI18n = DataUtil.SelectOne(dtI18N, "I18nCode='" + kvp.Key + "'");
                if (rowI18n == null)
                {
                    rowI18n = dtI18N.NewRow();
                    rowI18n["I18nForm"] = formName;
                    rowI18n["I18nCode"] = kvp.Key;
                    dtI18N.Rows.Add(rowI18n);
                }
                // Editors store their visible caption in Label, so that is what goes into the
                // caption row.
                string text = ctrl.Text;
                if (ctrl is ITextEditor edit)
                {
                    text = edit.Label;
                }
                rowI18n["I18nCaption"] = text;
            }

            // Menu items always register with HasAcl true. Existing rows are left as they are, and
            // only their caption is refreshed.
            foreach (var kvp in dicMissedTls)
            {
                var ctrl = kvp.Value;
                DataRow row = DataUtil.SelectOne(dt, "ControlName='" + kvp.Key + "'");
                if (row == null)
                {
                    row = dt.NewRow();
                    row["ModuleID"] = moduleId;
                    row["FormID"] = formId;
                    row["ControlName"] = ctrl.Name;
                    row["Enabled"] = true;
                    row["HasAcl"] = true;
                    dt.Rows.Add(row);
                }

                DataRow rowI18n = DataUtil.SelectOne(dtI18N, "I18nCode='" + kvp.Key + "'");
                if (rowI18n == null)
                {
                    rowI18n = dtI18N.NewRow();
                    rowI18n["I18nForm"] = formName;
                    rowI18n["I18nCode"] = kvp.Key;
                    dtI18N.Rows.Add(rowI18n);
                }
                string text = ctrl.Text;
                if (ctrl is ITextEditor edit)
                {
                    text = edit.Label;
                }
                rowI18n["I18nCaption"] = text;
            }

            // Delete only marks each row. The deletion reaches the database when the table is
            // saved below.
            foreach (string key in keysToRemove)
            {
                DataRow row = DataUtil.SelectOne(dt, "ControlName='" + key + "'");
                if (row != null)
                {
                    row.Delete();
                }
            }
            try
            {
                // The select text supplies the table shape for the update. Save failures are
                // logged and not rethrown, so the caption save below still runs.
                Db.QueryUpdateTable("select * from sys_ModuleControl", dt);
            }
            catch (Exception ex)
            {
                log.Error("[{0}.{1}.{2}] Update control failed: {3}", menuName, formName, formId, ex.Message);
            }

            try
            {
                // Only added and changed caption rows are sent, taken from GetChanges.
                Db.QueryUpdateTable("select * from sys_I18n", dtI18N.GetChanges());
            }
            catch (Exception ex)
            {
                log.Error("[{0}.{1}.{2}] Update i18n failed: {3}", menuName, formName, formId, ex.Message);
            }
        }

        /// <summary>
        /// Collects named controls for data binding, keyed by name. Later controls with the same
        /// name overwrite earlier ones. A case-insensitive dictionary is created only when res is
        /// null; the callers here pass their own plain Dictionary, which is case-sensitive.
        /// </summary>
        public static IDictionary<string, Control> GetAllControls(Control ctrl, IDictionary<string, Control> res)
        {
            if (res == null)
            {
                res = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
            }
            // A nameless control or an attachment uploader stops the walk, so none of their
            // children are collected either.
            if (string.IsNullOrEmpty(ctrl.Name) || ctrl is PrineVo.Controls.Attachment.AttachmentUploader)
            {
                return res;
            }

            // Forms are walked but never added, so a form passed as the root contributes only its
            // children.
            if (!IsIgnore(ctrl) && !(ctrl is Form))
            {
                res[ctrl.Name] = ctrl;
            }

            // Text editors are treated as leaf fields, and their inner child controls are skipped.
            // A slider is the exception: the controls in its Items list are collected as separate
            // fields.
            if (ctrl is ITextEditor)
            {
                if (ctrl is SydaraSlider sl)
                {
                    foreach (Control c in sl.Items)
                    {
                        GetAllControls(c, res);
                    }
                }
                return res;
            }

            if (ctrl.HasChildren)
            {
                foreach (Control c in ctrl.Controls)
                {
                    GetAllControls(c, res);
                }
            }
            return res;
        }

        /// <summary>
        /// Same walk as GetAllControls, used for permissions. It also stops at any control whose
        /// Tag CoreCols.Is matches against "n", skipping that control and its whole subtree, and it
        /// does not exclude forms.
        /// </summary>
        public static IDictionary<string, Control> GetControls(Control ctrl, IDictionary<string, Control> res)
        {
            if (ctrl == null || string.IsNullOrEmpty(ctrl.Name) || (ctrl.Tag != null && CoreCols.Is("n", ctrl.Tag.ToString())))
            {
                return res;
            }

            if (ctrl is PrineVo.Controls.Attachment.AttachmentUploader)
            {
                return res;
            }

            if (!IsIgnore(ctrl))
            {
                res[ctrl.Name] = ctrl;
            }

            if (ctrl is ITextEditor)
            {
                if (ctrl is SydaraSlider sl)
                {
                    foreach (Control c in sl.Items)
                    {
                        GetControls(c, res);
                    }
                }
                return res;
            }

            if (ctrl.HasChildren)
            {
                foreach (Control c in ctrl.Controls)
                {
                    GetControls(c, res);
                }
            }
            return res;
        }

        /// <summary>
        /// Enables or disables one control for editing. If the control's Tag contains an "n", the
        /// control itself is left alone and its children are handled instead. Errors are logged and
        /// not thrown.
        /// </summary>
        public static void Enable_Control(bool Enable, Form form, Control control = null)
        {
            if (control == null)
            {
                return;
            }
            var ctrl = control;
            try
            {
                string tag = ctrl.Tag == null ? "" : ctrl.Tag.ToString();
                // Any "n" in the lower-cased tag counts, so a tag such as "none" or "n" both route
                // to the child loop.
                var noAcl = tag.ToLower().Contains("n");
                if (!noAcl)
                {
                    // Text editors switch between edit and view mode through OnEditItem instead of
                    // through Enabled, so they keep their own look when read-only.
                    if (ctrl is ITextEditor)
                    {
                        ((ITextEditor)ctrl).OnEditItem(new FormEntityEventArgs() { Mode = Enable ? FormEntityMode.EditItem : FormEntityMode.ViewItem });
                    }
                    else
                    {
                        ctrl.Enabled = Enable;
                    }
                    return;
                }
                foreach (Control s in ctrl.Controls)
                {
                    Enable_Control(Enable, form, s);
                }
            }
            catch (Exception ex)
            {
                log.Error("Enable_Control {0}", ex.Message, ex);
            }
        }
        /// <summary>
        /// Clears every bound field under the given control to an empty state. Editor types not
        /// listed in the switch keep their values, and plain check boxes outside ITextEditor are
        /// unchecked separately.
        /// </summary>
        public static void RefreshDataOnControl(Control control)
        {
            var map = GetAllControls(control, new Dictionary<string, Control>());
            foreach (Control ctr in map.Values)
            {
                if (ctr is ITextEditor)
                {
                    switch (ctr)
                    {
                        case SydaraNumber num:
                            num.NumValue = 0;
                            break;
                        case SydaraTextBox text:
                            text.Text = "";
                            break;
                        case SydaraComboBox acb:
                            acb.SelectedValue = "";
                            break;
                        case AdaCheckBox chb:
                            chb.Checked = false;
                            break;
                        case DateEditor dt:
                            // Date editors marked SkipInitValue reset to their MinDate. All others
                            // reset to the current date and time.
                            if (dt.SkipInitValue)
                            {
                                dt.Value = dt.MinDate;
                            }
                            else
                            {
                                dt.Value = DateTime.Now;
                            }
                            break;
                        case AdaAutoCompleteTextBox textBoxAutoComplete:
                            // The auto-complete box holds a code, a name and the shown text, and
                            // all three are cleared so no stale selection remains.
                            textBoxAutoComplete.aaValueCode = "";
                            textBoxAutoComplete.aaValueName = "";
                            textBoxAutoComplete.Text = "";
                            break;
                    }
                    continue;
                }
                if (ctr is CheckBox ckb)
                {
                    ckb.Checked = false;
                }
            }

        }
        /// <summary>
        /// Copies each bound control's value into the matching column of row. Controls whose
        /// derived name is not a column are skipped.
        /// </summary>
        public static void GetDataFromControl(Control control, DataRow row)
        {
            IDictionary<string, Control> map = GetAllControls(control, new Dictionary<string, Control>());

            // Keys of three characters or fewer cannot yield a column name, so they are filtered
            // out first.
            foreach (KeyValuePair<string, Control> entry in map.Where(entry => entry.Key.Length > 3))
            {
                string fieldname = entry.Key;
                if (fieldname.StartsWith("fld"))
                {
                    fieldname = fieldname.Substring(3);
                }
                // Example: "fldtxtPrice" loses "fld" to give "txtPrice" and then three more
                // characters to give "Price". A name such as "fldabc" shrinks to "abc" and yields
                // null.
                string name = fieldname.Length <= 3 ? null : fieldname.Substring(3);
                if (!row.Table.Columns.Contains(name))
                {
                    continue;
                }
                row[name] = GetValue(entry.Value);
            }
        }

        /// <summary>
        /// Same copy as GetDataFromControl, but for a control map the caller has already built, and
        /// it returns at once when row is null.
        /// </summary>
        public static void GetValueFromControls(DataRow row, IDictionary<string, Control> map)
        {
            if (row == null)
            {
                return;
            }

            foreach (KeyValuePair<string, Control> entry in map.Where(entry => entry.Key.Length > 3))
            {
                string fieldname = entry.Key;
                if (fieldname.StartsWith("fld"))
                {
                    fieldname = fieldname.Substring(3);
                }
                string name = fieldname.Length <= 3 ? null : fieldname.Substring(3);
                if (!row.Table.Columns.Contains(name))
                {
                    continue;
                }
                row[name] = GetValue(entry.Value);
            }
        }
        /// <summary>
        /// Writes a single control's value into e.drInfo during a save, using the same
        /// prefix-stripping rule for the column name.
        /// </summary>
        public static void GetValueFromControl(Control control, FormEntityEventArgs e)
        {
            if (control == null || e.drInfo == null)
            {
                return;
            }

            DataRow row = e.drInfo;
            string fieldname = control.Name;
            if (fieldname.StartsWith("fld"))
            {
                fieldname = fieldname.Substring(3);
            }
            string name = fieldname.Length <= 3 ? null : fieldname.Substring(3);
            if (!row.Table.Columns.Contains(name))
            {
                return;
            }
            row[name] = GetValue(control);
        }

        /// <summary>
        /// Sets field.Name on either a DataRow column or an object member read through FastMember.
        /// Missing columns or members are ignored.
        /// </summary>
        public static void GetControlValue(object source, FieldItem field, object value)
        {
            if (source == null)
            {
                return;
            }

            if (source is DataRow row)
            {
                if (!row.Table.Columns.Contains(field.Name))
                {
                    return;
                }
                row[field.Name] = value;
                return;
            }
            var ac = FastMember.ObjectAccessor.Create(source);
            if (!ac.Contains(field.Name))
            {
                return;
            }
            ac[field.Name] = value;
        }
        /// <summary>
        /// Reads a control's value for storage. The order of checks matters: search and Sydara
        /// combos come before the generic ITextEditor branch, so they return SelectedValue, with ""
        /// when nothing is selected.
        /// </summary>
        public static object GetValue(Control ctrl)
        {
            if (ctrl is SearchComboBox scb)
            {
                return scb.SelectedValue ?? "";
            }
            if (ctrl is SydaraComboBox acb)
            {
                return acb.SelectedValue ?? "";
            }
            if (ctrl is ITextEditor nc)
            {
                return nc.GetValue();
            }

            if (ctrl is TextBox tb)
            {
                return tb.Text;
            }
            if (ctrl is CheckBox chk)
            {
                return chk.Checked;
            }
            if (ctrl is RadioButton rb)
            {
                return rb.Checked;
            }

            // A picture box returns its Tag only when the Tag is a non-empty string. Otherwise it
            // falls through and ends as DBNull.
            if (ctrl is PictureBox pb)
            {
                string value = pb.Tag == null ? "" : pb.Tag as string;
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            if (ctrl is ComboBox cbo)
            {
                // A combo with no selected value falls back to its typed text. For example, a
                // free-text entry "abc" with no list match returns "abc".
                return string.IsNullOrEmpty(cbo.SelectedValue?.ToString() ?? "") ? cbo.Text : cbo.SelectedValue;
            }

            if (ctrl is Toggle tgl)
            {
                return tgl.Checked;
            }

            // Unrecognised controls yield DBNull so that the target column is stored as a database
            // null.
            return DBNull.Value;
        }

        /// <summary>
        /// Pushes row values into every bound control under control, using the same name-to-column
        /// rule as the reading helpers.
        /// </summary>
        public static void SetRowToControl(Control control, DataRow row)
        {
            if (control == null || row == null)
            {
                return;
            }

            IDictionary<string, Control> map = GetAllControls(control, new Dictionary<string, Control>());

            foreach (KeyValuePair<string, Control> entry in map)
            {
                string fieldname = entry.Key;
                if (fieldname.StartsWith("fld"))
                {
                    fieldname = fieldname.Substring(3);
                }

                if (fieldname.Length <= 3)
                {
                    continue;
                }
                string name = fieldname.Substring(3);
                if (!row.Table.Columns.Contains(name))
                {
                    continue;
                }
                SetFieldToControl(entry.Value, row[name]);
            }
        }
        /// <summary>
        /// Binds one control from either a DataRow column or a same-named member of any other
        /// object, read through FastMember.
        /// </summary>
        public static void SetSourceToControl(Control control, object source)
        {
            object row = source;
            if (control == null || row == null)
            {
                return;
            }

            if (source is DataRow row1)
            {
                string fieldname = control.Name;
                if (fieldname.StartsWith("fld"))
                {
                    fieldname = fieldname.Substring(3);
                }

                if (fieldname.Length <= 3)
                {
                    return;
                }
                string name = fieldname.Substring(3);
                if (!row1.Table.Columns.Contains(name))
                {
                    return;
                }
                SetFieldToControl(control, row1[name]);
                return;
            }

            var obj = FastMember.ObjectAccessor.Create(source);
            string field = control.Name;
            if (field.StartsWith("fld"))
            {
                field = field.Substring(3);
            }

            if (field.Length <= 3)
            {
                return;
            }
            string name1 = field.Substring(3);
            if (!obj.Contains(name1))
            {
                return;
            }
            SetFieldToControl(control, obj[name1]);
        }

    

        /// <summary>
        /// Marshals to the control's UI thread when called from another thread, then binds the
        /// value synchronously.
        /// </summary>
        public static void SetFieldToControl(Control control, object value)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(() => DoBindFieldToControl(control, value)));
                return;
            }
            DoBindFieldToControl(control, value);
        }
        /// <summary>
        /// Writes a value into a control by type. The first matching branch wins, and types not
        /// listed are left unchanged.
        /// </summary>
        private static void DoBindFieldToControl(Control ctrl, object value)
        {
            if (ctrl is ITextEditor editor)
            {
                editor.SetValue(value);
                return;
            }
            if (ctrl is CheckBox checkBox)
            {
                // Null or empty values uncheck the box. Anything else goes through ToBool with
                // false as the fallback.
                bool isNull = value == null || string.IsNullOrEmpty(value.ToString());
                checkBox.Checked = !isNull && value.ToBool(false);
                return;
            }

            if (ctrl is RadioButton radioButton)
            {
                bool isNull = value == null || string.IsNullOrEmpty(value.ToString());
                radioButton.Checked = !isNull && value.ToBool(false);
                return;
            }

            if (ctrl is Toggle customCheck)
            {
                bool isNull = value == null || string.IsNullOrEmpty(value.ToString());
                customCheck.Checked = !isNull && value.ToBool(false);
                return;
            }

            if (ctrl is ComboBox combo)
            {
                // A combo without a ValueMember has nothing to match a value against, so the value
                // is shown as text. Otherwise it selects the item whose value equals the string
                // form.
                if (string.IsNullOrEmpty(combo.ValueMember))
                {
                    combo.Text = value?.ToString() ?? "";
                    return;
                }
                combo.SelectedValue = value?.ToString() ?? "";
                return;
            }

            if (ctrl is TextBox text)
            {
                text.Text = value?.ToString() ?? "";
                return;
            }

            if (ctrl is Label lbl)
            {
                lbl.Text = value?.ToString() ?? "";
                return;
            }
        }
        /// <summary>
        /// Opens the menu at the button's lower-left corner in screen coordinates, so it drops down
        /// just below the button.
        /// </summary>
        public static void ShowContextMenu(this Button btnSender, ContextMenuStrip ctm)
        {
            Point ptLowerLeft = new Point(0, btnSender.Height);
            ptLowerLeft = btnSender.PointToScreen(ptLowerLeft);
            ctm.Show(ptLowerLeft);
        }

        /// <summary>
        /// Handles one form-mode event for one control. Buttons only ever get permission settings.
        /// Other controls are enabled and loaded for new or edit, locked and loaded for view, read
        /// back for PrepareSave, or given permissions for SetPermission.
        /// </summary>
        public static void OnFormAction(Control c, RowFieldSetting setting, FormEntityEventArgs e)
        {
            if (c is FontAwesome.Sharp.NormalButton || c is FontAwesome.Sharp.SecondaryButton || c is FontAwesome.Sharp.IconButton || c is Button)
            {
                SetPermission(setting, c);
                return;
            }

            // A missing setting counts as enabled, and super users are always enabled.
            bool enabled = CurrentUser.IsSuper || setting == null || setting.Enabled;
            switch (e.Mode)
            {
                case FormEntityMode.NewItem:
                case FormEntityMode.EditItem:
                    DoEnableControl(c, enabled);
                    SetSourceToControl(c, e.drInfo);
                    break;
                case FormEntityMode.ViewItem:
                    DoEnableControl(c, false);
                    SetSourceToControl(c, e.drInfo);
                    break;
                case FormEntityMode.PrepareSave:
                    GetValueFromControl(c, e);
                    break;
                case FormEntityMode.SetPermission:
                    SetPermission(setting, c);
                    break;
            }
        }
        /// <summary>
        /// Sets Enabled unless the control opts out. Icon buttons whose Kind is not 0 are left
        /// alone, and so is any control whose lower-cased Tag contains "n".
        /// </summary>
        public static void DoEnableControl(Control ctrl, bool enable)
        {
            if (ctrl is FontAwesome.Sharp.NormalButton nb && nb.Kind != 0)
            {
                return;
            }
            string tag = ctrl.Tag == null ? "" : ctrl.Tag.ToString().ToLower();
            bool noAcl = tag.Contains("n");
            if (noAcl)
            {
                return;
            }

            ctrl.Enabled = enable;
        }
    }
}
