/*
 * Maps a WinForms form's named controls to field settings, to data rows and to a control and
 * caption registry in the database. GetControls and GetAllControls walk the control tree into a
 * name-keyed dictionary, using IsIgnore to leave containers and grids out of the map while still
 * descending into them. ApplyPermission pairs each name with a RowFieldSetting to set visibility,
 * enablement and captions, and SyncFormControl compares the same names with the stored settings
 * and hands the difference to DoUpdateForm for writing. Values move between controls and a DataRow
 * or object by a naming rule: an optional "fld" prefix is stripped, then three more characters,
 * and the rest is the column or member name. OnFormAction routes a form-mode event to enabling,
 * binding, reading or permission steps, and the context menu helpers apply one shared font,
 * padding and icon size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using NLog;
using FastMember;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;

using C1.Win.C1FlexGrid;
using PrineVo.Controls.Panels;
using PrineVo.Controls.Grid;

using PrineVo.Sync;
using Dapper;
using System.Security;
using PrineVo.Forms;
using PrineVo.Controls.Attachment;

namespace PrineVo
{
    /// <summary>
    /// Holds no state apart from the logger and the lookup sets below; every member is static, and
    /// several are extension methods on Form, Button or ContextMenuStrip.
    /// </summary>
    public static class UIForms
    {
        public static readonly Logger log = LogManager.GetLogger("UIForms");
        private static readonly Type typePanel = typeof(Panel);
        private static readonly Type typeTabControl = typeof(TabControl);
        private static readonly Type typeTabPage = typeof(TabPage);
        private static readonly Type typeGrid = typeof(DataGridView);

        /// <summary>
        /// Exact runtime types that IsIgnore skips. The lookup is by exact type, so subclasses of
        /// these only count if the IsAssignableFrom checks at the end of IsIgnore catch them.
        /// </summary>
        public static readonly HashSet<Type> ignoreControls = new HashSet<Type>
        {
            typePanel, 
            typeof(SydaraPanel),
            typeof(MetroFramework.Controls.MetroPanel),
            typeof(GroupBox), 
            typeof(SydaraSearch), 
            typeof(MetroFramework.Controls.MetroSetPanel), 
            typeTabControl,
            typeof(AdaGrid), 
            typeof(PrineVo.Controls.FlatTabControl),
            typeof(MetroTabControl),
            typeof(TabPage),
            typeof(MetroTabPage),
            typeof(MetroSetTabPage),
            typeof(ToolStrip),
            typeof(MetroGrid),
            typeof(MetroFramework.Controls.MetroScrollBar),
            typeof(FlowLayoutPanel),
            typeGrid
        };
        /// <summary>
        /// Control names that are never collected, whatever their type; List.Contains compares them
        /// case-sensitively.
        /// </summary>
        private static readonly List<string> ignoreNames = new List<string>
        { 
            "btnESC", "btnRefresh", "btnDeleteRow"
        };
       
        /// <summary>
        /// True for null, listed names, editors flagged IgnoreFormMode, listed exact types,
        /// grid-hosted combo editors, and anything deriving from Panel, TabControl, TabPage or
        /// DataGridView. An ignored control is only left out of the map itself; GetControls and
        /// GetAllControls still descend into its children, so fields inside a panel are found.
        /// </summary>
        public static bool IsIgnore(Control ctr)
        {
            if (ctr == null || ignoreNames.Contains(ctr.Name)) return true;
            if (ctr is BaseEditor ba && ba.IgnoreFormMode)
            {
                return true;
            }
            var type = ctr.GetType();
            if (ignoreControls.Contains(type)) return true;
            // Grid-hosted combo editors are recognised by the name prefix "grid_cbo_" or
            // "cboGrid", matched case-sensitively.
            if ((ctr is SydaraComboBox || ctr is FlatGridComboEditor) &&
                ( ctr.Name.StartsWith("grid_cbo_") || ctr.Name.StartsWith("cboGrid") ))
            {
                //derive from SydaraComboBox
                return true;
            }
            // Catches subclasses of the base container types that the exact-type set misses, such
            // as a custom class derived from Panel that is not listed above.
            return typePanel.IsAssignableFrom(type) ||
                   typeTabControl.IsAssignableFrom(type) ||
                   typeTabPage.IsAssignableFrom(type) ||
                   typeGrid.IsAssignableFrom(type);
        }

        /// <summary>
        /// Returns True if the control is a label or a container (panel, group box).
        /// These controls are bindable but should NOT be synced to FormFlds
        /// because they don't represent user-editable data fields.
        /// </summary>
        public static bool IsLabelOrContainer(string name, Control ctrl = null)
        {
            // A control type match decides first; otherwise the name prefix decides, compared
            // case-insensitively, so "LblTotal" and "lblTotal" both count. A null name is treated
            // as empty and gives false unless ctrl matches.
            if (ctrl is Label || ctrl is GroupBox || ctrl is Panel) return true;
            var n = name ?? string.Empty;
            return n.StartsWith("lbl", StringComparison.OrdinalIgnoreCase)
                || n.StartsWith("pnl", StringComparison.OrdinalIgnoreCase)
                || n.StartsWith("grp", StringComparison.OrdinalIgnoreCase)
                || n.StartsWith("flp", StringComparison.OrdinalIgnoreCase); // skip FlowLayoutPanel like flpActivity
        }

        /// <summary>
        /// Loads the stored settings for the form and menu, collects its controls, then applies the
        /// settings; the elapsed time is logged even if a step throws. Forms whose name contains
        /// "GroupAcl" are left untouched.
        /// </summary>
        public static void ApplyPermission(this Form form, string menuName = null)
        {
            if (form == null || form.Name.Contains("GroupAcl")) return;

            var sw = new Stopwatch();
            sw.Start();
            try
            {
                var dicFieldSettings = PrineVo.Sync.FormFieldProvider.GetFields(form, menuName);
                // The caller supplies a plain Dictionary, so this map uses the default
                // case-sensitive comparer; the case-insensitive comparer in GetControls only
                // applies when null is passed.
                var dicFormControl = GetControls(form, new Dictionary<string, Control>());

                DoApplyPermission(form, dicFormControl, dicFieldSettings);
            }
            finally
            {
                sw.Stop();
                log.Info("Done set permission in {0} seconds", sw.Elapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// Every collected control gets a setting: the stored one, or a fallback that keeps it
        /// visible and enabled and uses its current label or text as the title. This means a
        /// control that is absent from the store still goes through SetPermission. Tool strip items
        /// are only touched when a stored setting exists for them.
        /// </summary>
        public static void DoApplyPermission(
            Control form,
            IDictionary<string, Control> dicFormControl,
            IDictionary<string, RowFieldSetting> dicFieldSettings)
        {
            //fixup remove self control
            dicFormControl.Remove(form.Name);
            // GetControls adds a root that is not a Form under its own name, so removing that
            // entry above keeps the settings from being applied to the container itself.
            var items = TypeLoader.GetToolStripItems(form);
            
            foreach (var kv in dicFormControl)
            {
                dicFieldSettings.TryGetValue(kv.Key, out RowFieldSetting field);

                var ctrl = kv.Value;
                if (field == null)
                {
                    //fallback
                    field = new RowFieldSetting()
                    {
                        Name = kv.Key,
                        Title = ((kv.Value as ITextEditor) != null) ? ((ITextEditor)kv.Value).Label : kv.Value.Text,
                        Visible = true,
                        Enabled = true
                    };
                }
                // Settings are applied on the control's UI thread. Invoke blocks until the work is
                // done, so the loop keeps its order.
                if (ctrl.InvokeRequired)
                {
                    ctrl.Invoke(new MethodInvoker(() =>
                    {
                        SetPermission(field, ctrl);
                    }));
                }
                else
                {
                    SetPermission(field, ctrl);
                }
            }
            // Only the items that TypeLoader returns are iterated here. Nested menu items are
            // reached through SetPermissionToolstrip's recursion, and only when their parent has a
            // setting.
            foreach (var kv in items)
            {
                var tsm = kv.Value;
                dicFieldSettings.TryGetValue(kv.Key, out RowFieldSetting item);
                if(item!=null)
                    SetPermissionToolstrip(form,dicFieldSettings,item, tsm);
            }
        }
        /// <summary>
        /// Sync form controls with the FormFld table in database.
        /// Missing controls will be added to the database.
        /// Phantom fields (in DB but not on form) will be removed.
        /// </summary>
        public static void SyncFormControl(Form form, string menuName)
        {
            if (form == null || string.IsNullOrEmpty(menuName)) return;

            // The settings are loaded and then consumed: each key matched to a control or tool
            // strip item is removed, so whatever remains at the end is the set of stored names
            // with no counterpart on the form.
            var dicFieldSettings = FormFieldProvider.GetFields(form, menuName);
            if (dicFieldSettings == null) return;
            dicFieldSettings.Remove(form.Name);

            // Step 1: Get all actual form controls
            var controls = GetControls(form, new Dictionary<string, Control>());
            var tsm = TypeLoader.GetToolStripItems(form);

            // Step 2: Build set of keys that exist on form
            var dicMissedFormControl = new Dictionary<string, Control>();
            var dicMissedTls = new Dictionary<string, ToolStripMenuItem>();
                        // Unmatched labels and containers are not queued for insert, but matched
                        // ones still remove their stored key, so their stored rows survive. For
                        // example, with stored {txtName, lblName, txtOld} and form {txtName,
                        // lblName, txtNew}, txtNew is queued as missing and txtOld is left for
                        // removal.
                        foreach (var kv in controls)
            {
                if (dicFieldSettings.ContainsKey(kv.Key))
                {
                    dicFieldSettings.Remove(kv.Key);
                }
                else if (!IsLabelOrContainer(kv.Key, kv.Value))
                {
                    dicMissedFormControl.Add(kv.Key, kv.Value);
                }
            }
            foreach (var kvTsm in tsm)
            {
                if (dicFieldSettings.ContainsKey(kvTsm.Key))
                {
                    dicFieldSettings.Remove(kvTsm.Key);
                }
                else
                {
                    dicMissedTls.Add(kvTsm.Key, kvTsm.Value);
                }
            }

            // Step 3: Update database
            if (!string.IsNullOrEmpty(menuName) && (dicMissedFormControl.Count > 0 || dicMissedTls.Count > 0 || dicFieldSettings.Count > 0))
            {
                // The database work only runs when there is something to add or remove, and it
                // runs inside Utils.TryRun.
                Utils.TryRun(() => DoUpdateForm(menuName, form, dicMissedFormControl, dicMissedTls, dicFieldSettings.Keys.ToList()));
            }
        }


        /// <summary>
        /// Applies a setting to a menu item when the names match by StringUtils.IsEqual, keeping
        /// the current text if the title is empty. It then recurses into drop-down menu items that
        /// have their own setting. Sub-items without a setting, and drop-down entries that are not
        /// menu items, are left as they are.
        /// </summary>
        private static void SetPermissionToolstrip(Control form,
            IDictionary<string, RowFieldSetting> items,
            RowFieldSetting item,
            ToolStripMenuItem tsm)
        {
            if (item != null && StringUtils.IsEqual(tsm.Name, item.Name))
            {
                tsm.Text = string.IsNullOrEmpty(item.Title) ? tsm.Text : item.Title;
                tsm.Visible = item.Visible;
                tsm.Enabled = item.Enabled;

            }
            for (var i = 0; i < tsm.DropDownItems.Count; i++)
            {
                if (tsm.DropDownItems[i] is ToolStripMenuItem menu)
                {
                    items.TryGetValue(menu.Name, out RowFieldSetting c);
                    if (c != null)
                    {
                        SetPermissionToolstrip(form,items,c, menu);
                    }
                }
            }
        }

        /// <summary>
        /// Group boxes are always forced visible and enabled, which keeps their child controls from
        /// being hidden along with them. For other controls a null setting means visible and
        /// enabled. Editors (ITextEditor) get AllowEdit and a caption; other controls get Enabled
        /// and, except for text-entry types, Text.
        /// </summary>
        public static void SetPermission(RowFieldSetting item, Control ctrl)
        {


            if (ctrl is GroupBox group)
            {
                group.Visible = true;
                group.Enabled = true;
            }
            else
            {
                if (item == null)
                {
                    item = new RowFieldSetting
                    {
                        Visible = true,
                        Enabled = true,
                        Name = ctrl.Name
                    };
                }
                var enable = item.Enabled;
                // Visibility is only ever reduced here: a control that is already hidden stays
                // hidden even if the setting says visible.
                if (ctrl.Visible)
                {
                    ctrl.Visible = item.Visible;
                }
                if (ctrl is ITextEditor ed)
                {
                    // Editing is allowed only when all four of these hold: the setting enables it;
                    // the bound field is editable, or no field is bound; the form's entity is not
                    // in view mode, or there is no entity; and the control is not the txtID2 box
                    // on an auto-ID entity. For example, Enabled=true with an editable field but
                    // the entity in view mode gives AllowEdit=false.
                    var editable = ed.Field == null || string.IsNullOrEmpty(ed.Field.Name) || ed.Field.Editable;
                    var f = ctrl.FindForm() as FormExtensions.IFormEdit;
                    var isSaving = f?.Entity == null || !f.Entity.IsViewMode;
                    var isAutoId = f?.Entity?.IsAutoID == true && string.Equals(ctrl.Name, "txtID2", StringComparison.OrdinalIgnoreCase);
                    ed.AllowEdit = enable && editable && isSaving && !isAutoId;


                    // The stored title is used unless it is empty or Toggle.IsLegacyStateCaption
                    // flags it for this control, in which case the editor's current label stays.
                    // Required fields get " *" appended once, and the EndsWith check stops
                    // repeated calls from stacking asterisks, so "Name *" stays "Name *".
                    var lbl = string.IsNullOrEmpty(item.Title) || MetroFramework.Controls.Toggle.IsLegacyStateCaption(ctrl, item.Title) ? ed.Label : item.Title;
                    if (ed.Field != null && ed.Field.Required)
                    {
                        if (!string.IsNullOrEmpty(lbl) && !lbl.EndsWith(" *"))
                            lbl = lbl + " *";
                    }
                    ed.Label = lbl;

                    // A custom number format from the setting applies only to these two number
                    // editor types; other editors ignore Format.
                    if (ctrl is SydaraNumber an && item.HasFormat)
                    {
                        an.WithCustomFormat(item.Format);
                    }
                    else if (ctrl is LabelNumber ln && item.HasFormat)
                    {
                        ln.WithCustomFormat(item.Format);
                    }
                }
                else
                {
                    ctrl.Enabled = enable;
                    // Text-entry controls keep their content, because their Text holds user data
                    // rather than a caption. Other controls take the stored title when there is
                    // one.
                    if (!(ctrl is DateTimePicker ||
                          ctrl is NumericUpDown ||
                          ctrl is TextBoxBase))
                    {
                        // Any exception from setting Text is swallowed, so the remaining controls
                        // still receive their settings.
                        try
                        {
                            var txt = string.IsNullOrEmpty(item.Title) ? ctrl.Text : item.Title;
            
                            ctrl.Text = txt;
                        }
                        catch
                        {

                        }
                    }
                    // Link labels are forced visible after the setting is applied, overriding a
                    // Visible=false set above.
                    if (ctrl is LinkLabel lnk)
                    {
                        lnk.Visible = (true);
                    }
                }
            }


        }

        /// <summary>
        /// Applies a fixed default value to a control when the control is empty.
        /// Only acts if item.HasDefault is true and the control is empty.
        /// Called when form enters NewItem/New mode.
        /// </summary>
        public static void ApplyDefaultValue(RowFieldSetting item, Control ctrl)
        {
            if (item == null || !item.HasDefault) return;
            if (ctrl is SydaraNumber an)
            {
                if (string.IsNullOrEmpty(an.Text)) an.Text = item.DefaultValue;
            }
            else if (ctrl is SydaraComboBox cbo)
            {
                if (cbo.IsEmpty) cbo.SelectedValue = item.DefaultValue;
            }
            else if (ctrl is AdaCheckBox chk)
            {
                // Unlike the other branches, the check box is set whatever its current state, with
                // false passed to ToBool as the fallback.
                chk.Checked = item.DefaultValue.ToBool(false);
            }
            else if (ctrl is AdaAutoCompleteTextBox ac)
            {
                if (ac.IsEmpty) ac.Text = item.DefaultValue;
            }
        }

        /// <summary>
        /// Resolves the form's database id from the menu name. It returns 0 when no menu row
        /// matches, which DoUpdateForm treats as nothing to update.
        /// </summary>
        private static long GetFormId(string menuName)
        {
            var row = Db.QueryFirst<IDNameItem>("SELECT ID=m.FormID FROM sys_ModuleMenu m WHERE m.MenuName = @MenuName",
                "@MenuName", SqlDbType.NVarChar, menuName);
            return row == null ? 0 : row.ID;
        }

        /// <summary>
        /// Loads the form's control rows and its i18n rows into DataTables, adds or adjusts rows
        /// for missing controls and tool strip items, marks phantom controls as deleted, then
        /// writes both tables back. It stops without logging if the menu, the current sidebar
        /// module or the form id cannot be resolved. The two writes are independent, so a failed
        /// control update is logged and the i18n update still runs.
        /// </summary>
        private static void DoUpdateForm(string menuName,
            Control form,
            IDictionary<string, Control> dicMissedControl,
            IDictionary<string, ToolStripMenuItem> dicMissedTls,
            List<string> keysToRemove)
        {
            if (string.IsNullOrEmpty(menuName)) return;
            // New rows are stamped with whichever module is current in the sidebar at call time,
            // not with one derived from menuName.
            var module = Menus.ModuleRegistry.ModuleID(SidebarManager.CurrentModule);
            if (module == null) return;
            var moduleId = module.ModuleID;
            if (moduleId <= 0) return;
            var formName = form.Name;

            var formId = GetFormId(menuName);

            if (formId <= 0) return;
            log.Info("Updating form {0} formId {1}", formName, formId);

            var dtControl = Db.QueryReturnTable(
                @"select c.ControlID,c.ModuleID,c.FormID,c.ControlName,c.Enabled,c.HasAcl
from sys_ModuleControl c 
where FormID = @FormID", "@FormID", SqlDbType.BigInt, formId);
            // I18n rows are keyed by the form name rather than the form id, with I18nCode holding
            // the control name.
            var dtI18n = Db.QueryReturnTable("select * from sys_I18n WITH(NOLOCK) where I18nForm=@Form", "@Form", SqlDbType.NVarChar, formName);
            
            foreach (var item in dicMissedControl)
            {
                var control = item.Value;
                // Names are embedded in a DataTable filter expression, so single quotes are
                // doubled to keep the expression valid; for example, O'Neil becomes 'O''Neil'.
                DataRow dr = DataUtil.SelectOne(dtControl, "ControlName='" + item.Key.Replace("'", "''") + "'");
                var hasAcl = true;
                // A Tag of "n" in any case, or a Label or Panel control, turns the ACL flag off;
                // every other control is ACL-controlled.
                if (control.Tag != null && "n".Equals(control.Tag.ToString().ToLower()))
                {
                    hasAcl = false;
                }
                if (control is Label || control is Panel)
                {
                    hasAcl = false; //just have ACL for Body control only
                }

                // An existing row keeps its Enabled value. Only HasAcl is corrected when it
                // differs, so a change of tag or control type is picked up on the next sync.
                if (dr == null)
                {
                    dr = dtControl.NewRow();
                    dr["ModuleID"] = moduleId;
                    dr["FormID"] = formId;
                    dr["ControlName"] = control.Name;
                    dr["Enabled"] = true;
                    dr["HasAcl"] = hasAcl;
                    dtControl.Rows.Add(dr);
                }
                else
                {
                    //clear acl for currently control - as it's wrong at the first time
                    var curAcl = CoreCols.GetBool("HasAcl", dr, false);
                    if (hasAcl != curAcl)
                    {
                        dr["HasAcl"] = hasAcl;
                    }
                }

                var drLang = DataUtil.SelectOne(dtI18n, "I18nCode='" + item.Key.Replace("'", "''") + "'");
                if (drLang == null)
                {
                    drLang = dtI18n.NewRow();
                    drLang["I18nForm"] = formName;
                    drLang["I18nCode"] = item.Key;
                    dtI18n.Rows.Add(drLang);
                }

                // The caption comes from the editor label for an ITextEditor and from Text
                // otherwise. An existing caption for the same code is overwritten.
                string title = control.Text;
                if (control is ITextEditor editor)
                {
                    title = editor.Label;
                }
                drLang["I18nCaption"] = title;
            }
            // Tool strip items are created with HasAcl true. Unlike controls, an existing row for
            // an item is left unchanged, and only its caption is refreshed.
            foreach (var item in dicMissedTls)
            {
                var control = item.Value;
                DataRow dr = DataUtil.SelectOne(dtControl, "ControlName='" + item.Key.Replace("'", "''") + "'");

                if (dr == null)
                {
                    dr = dtControl.NewRow();
                    dr["ModuleID"] = moduleId;
                    dr["FormID"] = formId;
                    dr["ControlName"] = control.Name;
                    dr["Enabled"] = true;
                    dr["HasAcl"] = true;
                    dtControl.Rows.Add(dr);
                }

                var drLang = DataUtil.SelectOne(dtI18n, "I18nCode='" + item.Key.Replace("'", "''") + "'");
                if (drLang == null)
                {
                    drLang = dtI18n.NewRow();
                    drLang["I18nForm"] = formName;
                    drLang["I18nCode"] = item.Key;
                    dtI18n.Rows.Add(drLang);
                }
                string title = control.Text;
                if (control is ITextEditor editor)
                {
                    title = editor.Label;
                }
                drLang["I18nCaption"] = title;
            }

            // Remove phantom fields (in DB but not on form)
            foreach (var key in keysToRemove)
            {
                // Delete only marks the loaded row; it is removed from the database when the table
                // is written back below.
                DataRow dr = DataUtil.SelectOne(dtControl, "ControlName='" + key.Replace("'", "''") + "'");
                if (dr != null)
                {
                    dr.Delete();
                }
            }

            try
            {
                // The SELECT names sys_ModuleControl as the target for the pending changes in the
                // in-memory table, which holds only this form's rows.
                Db.QueryUpdateTable("select * from sys_ModuleControl", dtControl);
            }
            catch (Exception e)
            {                
                log.Error("[{0}.{1}.{2}] Update control failed: {3}", menuName, formName, formId,e.Message);
            }
            try
            {
                // Only the changed i18n rows are passed, through GetChanges, whereas the control
                // table is passed whole.
                Db.QueryUpdateTable("select * from sys_I18n", dtI18n.GetChanges());
            }
            catch (Exception e)
            {
                log.Error("[{0}.{1}.{2}] Update i18n failed: {3}", menuName, formName, formId, e.Message);
            }
        }

        /// <summary>
        /// Recursively collects named controls into res, keyed by Name; a later control with the
        /// same name overwrites an earlier one. Editors are leaves: their inner children are not
        /// walked, except slider items, which become separate entries. Unlike GetControls, it does
        /// not stop at controls tagged "n" or at StatusLabel. The data methods in this class build
        /// their maps with it.
        /// </summary>
        public static IDictionary<string, Control> GetAllControls(Control ctrl,
            IDictionary<string, Control> res)
        {
            // The case-insensitive comparer applies only when the caller passes null; the callers
            // in this class pass a plain Dictionary, which is case-sensitive.
            if (res == null) res = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
            if (ctrl == null || ctrl is AttachmentUploader) return res;

            var ignore = IsIgnore(ctrl);
            // Form roots are never added, but ignored containers are still descended into below.
            if (!ignore && !(ctrl is Form))
            {
                if (!string.IsNullOrEmpty(ctrl.Name))
                    res[ctrl.Name] = ctrl;
            }

            if (ctrl is ITextEditor)
            {
                if (ctrl is SydaraSlider slider)
                {
                    foreach (var c in slider.Items)
                    {
                        GetAllControls(c, res);
                    }
                }
                return res;
            }
            if (!ctrl.HasChildren) return res;
            foreach (Control c in ctrl.Controls)
            {
                GetAllControls(c, res);
            }

            return res;
        }

        /// <summary>
        /// Performs the same walk as GetAllControls and is used for permissions and sync. A control
        /// whose Tag matches "n" through CoreCols.Is is skipped together with its whole subtree,
        /// and StatusLabel and AttachmentUploader are excluded.
        /// </summary>
        public static IDictionary<string, Control> GetControls(Control ctrl,
            IDictionary<string, Control> res)
        {
            if (res == null) res = new Dictionary<string, Control>(StringComparer.OrdinalIgnoreCase);
            if (ctrl == null ||
                ctrl.Tag != null && TalriRo.CoreCols.Is("n", ctrl.Tag.ToString()))
                return res;
            if (ctrl is AttachmentUploader || ctrl is PrineVo.Controls.StatusLabel) return res;

            var ignore = IsIgnore(ctrl);
            if (!ignore && !(ctrl is Form))
            {
                if (!string.IsNullOrEmpty(ctrl.Name))
                    res[ctrl.Name] = ctrl;
            }

            if (ctrl is ITextEditor)
            {
                if (ctrl is SydaraSlider slider)
                {
                    foreach (var c in slider.Items)
                    {
                        GetControls(c, res);
                    }
                }
                return res;
            }

            if (!ctrl.HasChildren) return res;
            
            foreach (Control c in ctrl.Controls)
            {
                GetControls(c, res);
            }

            return res;
        }

        /// <summary>
        /// Turns a control on or off: editors through OnEditItem with EditItem or ViewItem mode,
        /// and other controls through Enabled. When the Tag contains "n", the control itself is
        /// left alone and the call moves on to its children instead. Exceptions are logged, not
        /// rethrown.
        /// </summary>
        public static void Enable_Control(bool Enable, Form form, Control control = null)
        {
            if (control == null) return;
            var ctr = control;
            try
            {
                var tag = ctr.Tag == null ? "" : ctr.Tag.ToString();
                // Contains matches the letter anywhere after lowercasing, so any tag text that
                // includes it, such as "noacl", counts.
                var skip = tag.ToLower().Contains("n");
                if (!skip)
                {
                    if (ctr is ITextEditor)
                    {
                        ((ITextEditor)ctr).OnEditItem(
                                     new FormEntityEventArgs
                                     {
                                         Mode = Enable ? FormEntityMode.EditItem : FormEntityMode.ViewItem
                                     });
                    }
                    else
                        ctr.Enabled = Enable;
                }
                else
                {
                    foreach (Control item in ctr.Controls)
                    {
                        Enable_Control(Enable, form, item);
                    }
                }
            }
            catch (Exception x)
            {
                log.Error("Enable_Control {0}", x.Message, x);
            }
        }

        //for clear data (used in NewItem)
        public static void RefreshDataOnControl(Control control)
        {

            var dict = GetAllControls(control, new Dictionary<string, Control>());

            var items = dict.Values;

            // Only the first matching type branch runs for each control, so the order of these
            // checks decides how a control that matches several types is reset.
            foreach (var item in items)
            {
                if (item is ITextEditor)
                {
                    if (item is SydaraNumber num) num.NumValue = 0;
                    else if (item is LabelNumber num2) num2.NumValue = 0;
                    else if (item is TextEditor txt) txt.Text = "";
                    else if (item is SydaraComboBox cbo) cbo.SelectedValue = "";
                    else if (item is AdaCheckBox check) check.Checked = false;
                    else if (item is DateEditor dtPicker)
                    {
                        // Date editors flagged SkipInitValue are set to their MinDate; all other
                        // date editors start at the current time.
                        if (dtPicker.SkipInitValue)
                        {
                            dtPicker.Value = dtPicker.MinDate;
                        }
                        else
                        {
                            dtPicker.Value = DateTime.Now;
                        }
                    }
                    else if (item is AdaAutoCompleteTextBox aaTxt)
                    {
                        aaTxt.aaValueCode = "";
                        aaTxt.aaValueName = "";
                        aaTxt.Text = "";
                    }
                }
                else if (item is CheckBox check2)
                {
                    // Plain check boxes outside the editor family are also cleared; other plain
                    // controls keep their values.
                    check2.Checked = false;
                }
            }
        }

        /// <summary>
        /// Copies each collected control's value into the row column derived from its name, and
        /// skips names that do not map to an existing column. For example, "fldtxtAmount" becomes
        /// "txtAmount" and then column "Amount", and "txtAmount" maps to "Amount" too.
        /// </summary>
        public static void GetDataFromControl(Control control, DataRow row)
        {

            var collectionComponent = GetAllControls(control, new Dictionary<string, Control>());

            foreach (var entry in collectionComponent.Where(entry => entry.Key.Length > 3))
            {
                var key = entry.Key;
                if(key.StartsWith("fld"))
                {
                    key = key.Substring(3);
                }


                // Dropping three more characters removes a type prefix such as "txt" or "cbo"; a
                // name of three characters or fewer at this point gives null.
                var fldName = key.Length > 3 ? key.Substring(3) : null;
                if (!row.Table.Columns.Contains(fldName)) continue;
                row[fldName] = GetValue(entry.Value);
            }
        }

        // Variant of GetDataFromControl working on a prepared control map.
        // When isComputed(fieldName) returns true, the column is skipped (preserves
        // the value that was loaded from the DB).
        // The optional onComputedSkipped callback is invoked for each skipped column.
        public static void GetValueFromControls(DataRow row,
            IDictionary<string, Control> map,
            Func<string, bool> isComputed = null,
            Action<string, object> onComputedSkipped = null)
        {
            if (row == null || map == null) return;
            foreach (var entry in map.Where(e => e.Key.Length > 3))
            {
                var key = entry.Key;
                if (key.StartsWith("fld")) key = key.Substring(3);
                var fldName = key.Length > 3 ? key.Substring(3) : null;
                if (!row.Table.Columns.Contains(fldName)) continue;
                // The computed check runs after the column lookup, so onComputedSkipped only sees
                // names that exist in the row; the control's value is still read and passed to it.
                if (isComputed != null && isComputed(fldName))
                {
                    if (onComputedSkipped != null) onComputedSkipped(fldName, GetValue(entry.Value));
                    continue;
                }
                row[fldName] = GetValue(entry.Value);
            }
        }

        /// <summary>
        /// Applies the same naming rule to a single control and is used by the PrepareSave mode. It
        /// writes into the event's drInfo row and does nothing when that row is null.
        /// </summary>
        public static void GetValueFromControl(Control control, FormEntityEventArgs e)
        {
            if (control == null || e.drInfo == null) return;
            var row = e.drInfo;
            var key = control.Name;
            if (key.StartsWith("fld"))
            {
                key = key.Substring(3);
            }
            var fldName = key.Length > 3 ? key.Substring(3) : null;
            if (!row.Table.Columns.Contains(fldName))
                return;
            row[fldName] = GetValue(control);
        }

        /// <summary>
        /// Writes value into source under field.Name: into a DataRow column, or into an object
        /// member through FastMember. Names that are not found are ignored.
        /// </summary>
        public static void GetControlValue(object source, FieldItem field, object value)
        {
            if (source == null) return;
            if (source is DataRow row)
            {
                if (!row.Table.Columns.Contains(field.Name))
                    return;
                row[field.Name] = value;
            }
            else
            {
                //FastMember
                var obj = ObjectAccessor.Create(source, false);
                if (!obj.Contains(field.Name))
                    return;
                obj[field.Name] = value;
            }
        }

        /// <summary>
        /// Reads a control's value by type in a fixed order, and the first matching branch wins;
        /// the combo types are therefore checked before the general ITextEditor case. Combos return
        /// an empty string instead of null, check boxes, radio buttons and toggles return a bool,
        /// and unrecognised controls return DBNull.Value, which sets the column to null.
        /// </summary>
        public static object GetValue(Control ctrl)
        {
            if (ctrl is SearchComboBox searchCombo)
            {
                return searchCombo.SelectedValue?? "";
            }

            if (ctrl is SydaraComboBox ac)
            {
                return ac.SelectedValue ?? "";
            }
            if (ctrl is ITextEditor editor)
            {                
                return editor.GetValue();
            }
            if (ctrl is TextBox tb)
            {
                return tb.Text;
            }
            if (ctrl is CheckBox cb)
            {
                return cb.Checked;
            }
            if (ctrl is RadioButton rdo)
            {
                return rdo.Checked;
            }
            // A picture box yields the string in its Tag. An empty Tag or one that is not a string
            // falls through to the later checks and ends as DBNull.
            if (ctrl is PictureBox pic)
            {
                string rs = pic.Tag == null ? "" : (pic.Tag as string);
                if (!string.IsNullOrEmpty(rs))
                    return rs;
            }
            if (ctrl is ComboBox cbo)
            {
                // When no value is selected, the typed text is returned instead, so a free-text
                // combo still yields a value.
                return string.IsNullOrEmpty(cbo.SelectedValue?.ToString() ?? "") ? cbo.Text : cbo.SelectedValue;
            }
            if (ctrl is Toggle tog)
            {
                return tog.Checked;
            }
            return DBNull.Value;
        }

        /// <summary>
        /// Does the reverse of GetDataFromControl: each collected control whose name maps to a
        /// column receives that column's value through SetFieldToControl, which handles moving to
        /// the UI thread.
        /// </summary>
        public static void SetRowToControl(Control control, DataRow row)
        {
            if (control == null || row == null) return;
            var dict = GetAllControls(control, new Dictionary<string, Control>());
            foreach (var c in dict)
            {
                var fldName = c.Key;
                if (fldName.StartsWith("fld"))
                {
                    fldName = fldName.Substring(3);
                }
                if (fldName.Length <= 3) continue;  //NOTE: item name should start with fld
                var key = fldName.Substring(3);

                if (!row.Table.Columns.Contains(key))
                    continue;

                SetFieldToControl(c.Value, row[key]);
            }
        }

        /// <summary>
        /// Binds a single control from either a DataRow or any other object, using the same naming
        /// rule. For objects, FastMember looks up a member with the derived name, and the control
        /// is left untouched when there is no such member.
        /// </summary>
        public static void SetSourceToControl(Control control, object source)
        {
            var src = source;
            if (control == null || src == null) return;
            if (source is DataRow row)
            {
                var fldName = control.Name;
                if (fldName.StartsWith("fld"))
                {
                    fldName = fldName.Substring(3);
                }
                if (fldName.Length <= 3) return;  //NOTE: item name should start with fld
                var key = fldName.Substring(3);

                if (!row.Table.Columns.Contains(key))
                    return;

                SetFieldToControl(control, row[key]);
            }
            else
            {
                //FastMember
                var obj = ObjectAccessor.Create(source, false);
                var fldName = control.Name;
                if (fldName.StartsWith("fld"))
                {
                    fldName = fldName.Substring(3);
                }
                if (fldName.Length <= 3) return;  //NOTE: item name should start with fld
                var key = fldName.Substring(3);

                if (!obj.Contains(key))
                    return;

                SetFieldToControl(control, obj[key]);
            }
        }

        /// <summary>
        /// Marshals to the control's UI thread when called from another thread; Invoke waits until
        /// the binding has finished.
        /// </summary>
        public static void SetFieldToControl(Control control, object value)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(new MethodInvoker(() =>
                {
                    DoBindFieldToControl(control, value);
                }));
            }
            else
            {
                DoBindFieldToControl(control, value);
            }            
        }

        /// <summary>
        /// Pushes a value into a control by type. Null or empty text means unchecked for check
        /// boxes, radio buttons and toggles, and empty text for text controls; DBNull also ends up
        /// as empty text, since its ToString is empty. A combo box with a ValueMember gets the
        /// value as its SelectedValue string, and otherwise as its Text. Unknown control types are
        /// left unchanged.
        /// </summary>
        private static void DoBindFieldToControl(Control ctrl, object value)
        {
            if (ctrl is ITextEditor editor)
            {
                editor.SetValue(value);
            }
            else if (ctrl is CheckBox cb)
            {
                var noValue = value == null || string.IsNullOrEmpty(value.ToString());
                cb.Checked = noValue ? false : value.ToBool(false);
            }
            else if (ctrl is RadioButton rdo)
            {

                var noValue = value == null || string.IsNullOrEmpty(value.ToString());
                rdo.Checked = noValue ? false : value.ToBool(false);
            }
            else if (ctrl is Toggle tog)
            {
                var noValue = value == null || string.IsNullOrEmpty(value.ToString());
                tog.Checked = noValue ? false : value.ToBool(false);
            }
            else if (ctrl is ComboBox cbo)
            {
                if (string.IsNullOrEmpty(cbo.ValueMember))
                {
                    cbo.Text = value != null ? (value.ToString()) : "";
                }
                else
                {
                    cbo.SelectedValue = value != null ? (value.ToString()) : "";
                }
            }
            else if (ctrl is TextBox tb)
            {
                tb.Text = value != null ? (value.ToString()) : "";
            }
            else if (ctrl is Label lbl)
            {
                lbl.Text = value != null ? (value.ToString()) : "";
            }
        }
        /// <summary>
        /// Applies one font, a white background and a 20-pixel image size to the menu, then styles
        /// each top-level item, with sub-menus handled through StyleModernMenuItem's recursion.
        /// </summary>
        public static void StyleModernContextMenu(this ContextMenuStrip ctm)
        {
            if (ctm == null) return;
            ctm.Font = new Font("Segoe UI", 9.75f);
            ctm.BackColor = Color.White;
            ctm.ShowImageMargin = true;
            ctm.ImageScalingSize = new Size(20, 20);

            foreach (ToolStripItem item in ctm.Items)
            {
                StyleModernMenuItem(item);
            }
        }

        /// <summary>
        /// Separators only get a vertical margin. Other items get the font and padding, icon menu
        /// items are capped at size 20 to match the menu's image scaling, and sub-menus are styled
        /// recursively.
        /// </summary>
        public static void StyleModernMenuItem(ToolStripItem item)
        {
            if (item == null) return;

            if (item is ToolStripSeparator separator)
            {
                separator.Margin = new Padding(0, 3, 0, 3);
                return;
            }

            item.Font = new Font("Segoe UI", 9.75f);
            item.Padding = new Padding(6, 7, 6, 7);

            if (item is IconMenuItem iconItem)
            {
                if (iconItem.IconSize > 20)
                    iconItem.IconSize = 20;
            }

            if (item is ToolStripMenuItem menuItem)
            {
                foreach (ToolStripItem child in menuItem.DropDownItems)
                {
                    StyleModernMenuItem(child);
                }
            }
        }

        /// <summary>
        /// Styles the menu and opens it just below the button's bottom-left corner: the point (0,
        /// Height) is in button coordinates and is converted to screen coordinates.
        /// </summary>
        public static void ShowContextMenu(this Button btnSender, ContextMenuStrip ctm)
        {
            if (ctm == null) return;
            StyleModernContextMenu(ctm);
            var ptl = new Point(0, btnSender.Height);
            ptl = btnSender.PointToScreen(ptl);
            ctm.Show(ptl);
        }
        /// <summary>
        /// Buttons ignore the form mode and only get permission settings. Other controls are
        /// enabled according to the setting in New and Edit mode, disabled in View mode, and loaded
        /// from e.drInfo in all three of those modes. PrepareSave reads them back into the row, and
        /// SetI18n does nothing here.
        /// </summary>
        public static void OnFormAction(Control c, RowFieldSetting setting, FormEntityEventArgs e)
        {
            if (c is NormalButton || c is SecondaryButton || c is IconButton || c is Button)
            {
                SetPermission(setting, c);
            }
            else
            {
                // A missing setting counts as enabled.
                var enable = setting == null || setting.Enabled;
                switch (e.Mode)
                {
                    case FormEntityMode.NewItem:
                    case FormEntityMode.EditItem:
                        DoEnableControl(c, enable);
                        SetSourceToControl(c, e.drInfo);
                        break;
                    case FormEntityMode.ViewItem:
                        DoEnableControl(c, false);
                        SetSourceToControl(c, e.drInfo);
                        break;
                    case FormEntityMode.PrepareSave:
                        GetValueFromControl(c, e);
                        break;
                    case FormEntityMode.SetI18n:
                        break;
                    case FormEntityMode.SetPermission:
                        SetPermission(setting, c);
                        break;
                }
            }
        }

        /// <summary>
        /// A NormalButton whose Kind is not None is never changed, and neither is any control whose
        /// lowercased Tag contains "n". Such controls therefore keep their enabled state across
        /// mode switches.
        /// </summary>
        public static void DoEnableControl(Control ctrl, bool enable)
        {
            if (ctrl is NormalButton && ((NormalButton)ctrl).Kind != ButtonKind.None)
                return; //explicitly allow button with icon

            var tag = ctrl.Tag == null ? "" : ctrl.Tag.ToString().ToLower();
            var skip = tag.Contains("n");
            if (skip) return;

            ctrl.Enabled = enable;
        }
    }
}
