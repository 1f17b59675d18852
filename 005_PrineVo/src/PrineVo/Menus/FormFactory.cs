using PrineVo.Controls;
using PrineVo.Controls.Panels;
using static PrineVo.Views;
using FastReport.Data;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;


namespace PrineVo.Menus
{
    public class FormFactory
    {

        public static Logger logger = LogManager.GetCurrentClassLogger();

        private static readonly List<string> ignoreNames = new List<string>
            { "btnESC", "btnRefresh", "btnDeleteRow" };

        private static Type typePanel = typeof(System.Windows.Forms.Panel);
        private static Type typeTabControl = typeof(System.Windows.Forms.TabControl);
        private static Type typeTabPage = typeof(System.Windows.Forms.TabPage);
        private static Type typeGrid = typeof(System.Windows.Forms.DataGridView);

        public static readonly HashSet<Type> ignoreControls = new HashSet<Type>
        {
                typePanel,typeof(SydaraPanel), typeof(MetroFramework.Controls.MetroPanel),
                typeof(GroupBox),
                typeof(SydaraSearch),
                typeof(MetroFramework.Controls.MetroSetPanel),
                typeTabControl, typeof(AdaGrid),
                typeof(MetroFramework.Controls.MetroTabControl),
                typeof(TabPage),
                typeof(MetroFramework.Controls.MetroTabPage),
                typeof(MetroFramework.Controls.MetroSetTabPage),
                typeof(ToolStrip),
                typeof(MetroFramework.Controls.MetroGrid),
                typeof(MetroFramework.Controls.MetroScrollBar),
                typeof(FlowLayoutPanel),typeGrid };

        /// <summary>
        /// Containers, grids, tool strips and scroll bars are excluded by exact type and by
        /// subclass. Their children are still walked, because callers recurse regardless of this
        /// result.
        /// </summary>
        public static bool IsIgnore(Control ctr)
        {
            if (ctr == null || ignoreNames.Contains(ctr.Name))
                return true;
            Type type = ctr.GetType();

            if (ignoreControls.Contains(type))
                return true;
            // Combos whose names carry these prefixes are excluded, so they never receive ACL
            // rows.
            if (ctr is SydaraComboBox && (ctr.Name.StartsWith("grid_cbo_") || ctr.Name.StartsWith("cboGrid")))
            {
                return true;
            }
            return typePanel.IsAssignableFrom(type) || typeTabControl.IsAssignableFrom(type) || typeTabPage.IsAssignableFrom(type) || typeGrid.IsAssignableFrom(type);
        }


        public static void DoApplyPermission(Control form, string menuName)
        {
            if (form == null) return;
            var dicDbFormControl = ModuleFactory.GetFormControls(GlobalRequest.Request.GroupID, (string.IsNullOrEmpty(menuName) ? form.Name : menuName));
            if (dicDbFormControl == null) return;
            // The form's own entry is dropped first, so it is neither applied as a control nor
            // later treated as a stale key and deleted from sys_ModuleControl.
            dicDbFormControl.Remove(form.Name);

            IDictionary<string, Control> dicControls = FormFactory.GetControls(form, new Dictionary<string, Control>());
            IDictionary<string, ToolStripMenuItem> dicTlsItems = FormFactory.GetToolStripItems(form);

            var dicMissedFormControl = new Dictionary<string, Control>();
            var dicMissedTls = new Dictionary<string, ToolStripMenuItem>();

            foreach (var pair in dicControls)
            {
                var ctrl = pair.Value;
                dicDbFormControl.TryGetValue(pair.Key, out var item);

                if (item != null)
                {
                    // Permissions may be applied from a worker thread. Invoke runs the update on
                    // the control's UI thread.
                    if (ctrl.InvokeRequired)
                    {
                        ctrl.Invoke(new MethodInvoker(() => { SetPermission(item, ctrl); }));
                    }
                    else
                    {
                        SetPermission(item, ctrl);
                    }
                    // Matched keys are removed so that, after both loops, the dictionary holds
                    // only database entries with no live control or menu item; these become the
                    // rows to delete.
                    dicDbFormControl.Remove(pair.Key);
                }
                else
                {
                    dicMissedFormControl.Add(pair.Key, pair.Value);
                }
            }
            foreach (var pair in dicTlsItems)
            {
                var tsm = pair.Value;
                dicDbFormControl.TryGetValue(pair.Key, out var item);
                if (item != null)
                {
                    SetPermissionToolstrip(dicDbFormControl, item, tsm);
                    dicDbFormControl.Remove(pair.Key);
                }
                else
                {
                    dicMissedTls.Add(pair.Key, pair.Value);
                }
            }
            // The database is synced only when a menu name is given. Without one, permissions are
            // still looked up by form.Name, but nothing is written back.
            if (!string.IsNullOrEmpty(menuName) && (dicMissedFormControl.Count > 0 || dicMissedTls.Count > 0 || dicDbFormControl.Count > 0))
            {
                TalriRo.Utils.TryRun((() => DoUpdateForm(menuName, form, dicMissedFormControl, dicMissedTls, dicDbFormControl.Keys.ToList())));
            }
        }
        /// <summary>
        /// Performs the same matching as DoApplyPermission but applies nothing. It only records new
        /// controls and deletes stale ones, and it requires a menu name.
        /// </summary>
        public static void SyncFormControl(Form form, string menuName)
        {
            if (form == null || string.IsNullOrEmpty(menuName)) return;
            var dicDbFormControl = ModuleFactory.GetFormControls(GlobalRequest.Request.GroupID, (string.IsNullOrEmpty(menuName) ? form.Name : menuName));
            if (dicDbFormControl == null) return;
            dicDbFormControl.Remove(form.Name);

            IDictionary<string, Control> dicControls = FormFactory.GetControls(form, new Dictionary<string, Control>());
            IDictionary<string, ToolStripMenuItem> dicTlsItems = FormFactory.GetToolStripItems(form);

            var dicMissedFormControl = new Dictionary<string, Control>();
            var dicMissedTls = new Dictionary<string, ToolStripMenuItem>();

            foreach (var pair in dicControls)
            {
                if (dicDbFormControl.ContainsKey(pair.Key))
                {
                    dicDbFormControl.Remove(pair.Key);

                }
                else
                {
                    dicMissedFormControl.Add(pair.Key, pair.Value);
                }
            }
            foreach (var pair in dicTlsItems)
            {
                if (dicDbFormControl.ContainsKey(pair.Key))
                {
                    dicDbFormControl.Remove(pair.Key);
                }
                else
                {
                    dicMissedTls.Add(pair.Key, pair.Value);
                }

            }
            if (!string.IsNullOrEmpty(menuName) && (dicMissedFormControl.Count > 0 || dicMissedTls.Count > 0 || dicDbFormControl.Count > 0))
            {
                TalriRo.Utils.TryRun((() => DoUpdateForm(menuName, form, dicMissedFormControl, dicMissedTls, dicDbFormControl.Keys.ToList())));
            }
        }

        private static void SetPermissionToolstrip(IDictionary<string, RowAclControl> items, RowAclControl item, ToolStripMenuItem tsm)
        {
            // Caption, visibility and enabled state are applied only when the names match. Child
            // items below are processed either way.
            if (StringUtils.IsEqual(tsm.Name, item.Name))
            {
                tsm.Text = item.Title;
                tsm.Visible = item.Visible;
                tsm.Enabled = item.Enabled;
            }

            // Only direct drop-down children with their own ACL entry recurse. These children stay
            // in the dictionary here, because GetToolStripItems also lists them under their own
            // names.
            for (var i = 0; i < tsm.DropDownItems.Count; i++)
            {
                if (tsm.DropDownItems[i] is ToolStripMenuItem child && items.TryGetValue(child.Name, out var childItem))
                {
                    SetPermissionToolstrip(items, childItem, (ToolStripMenuItem)tsm.DropDownItems[i]);
                }
            }
        }
        private static void SetPermission(RowAclControl item, Control ctrl)
        {
            // If the stored title equals the control name, no caption has been set for it yet, so
            // the control keeps its current text.
            var title = ctrl.Name.Equals(item.Title) ? ctrl.Text : item.Title;
            bool isSuper = GlobalRequest.Request.IsSuper;
            // Permissions can only hide, never reveal. A control the form already hid stays
            // hidden, and a super user keeps whatever is currently visible.
            if (ctrl.Visible)
            {
                ctrl.Visible = item.Visible || isSuper;
            }

            // Enabled follows the same one-way rule as Visible.
            if (ctrl.Enabled)
            {
                ctrl.Enabled = item.Enabled || isSuper;
            }
            if (ctrl is SydaraNumber adaNumber)
            {
                adaNumber.Label = title;
                if (item.HasDefault && string.IsNullOrEmpty(adaNumber.Text))
                {
                    adaNumber.Text = item.DefaultValue;
                }

                if (item.HasFormat)
                {
                    adaNumber.WithCustomFormat(item.Format);
                }
            }
            else if (ctrl is SydaraComboBox adaCombo)
            {
                adaCombo.aaLabel = title;
                if (item.HasDefault && adaCombo.IsEmpty)
                {
                    adaCombo.SelectedValue = item.DefaultValue;
                }
            }
            else if (ctrl is AdaCheckBox cbx)
            {
                cbx.aaLabel = title;
                if (item.HasDefault)
                {
                    // Unlike the other controls, a checkbox default overwrites the current state
                    // even when the box was already set.
                    cbx.Checked = TalriRo.Fields.ToBool(item.DefaultValue, false);
                }
            }
            else if (ctrl is AdaDateTimePicker par)
            {
                par.Label = title;
            }
            else if (ctrl is AdaAutoCompleteTextBox adt)
            {
                adt.Label = title;
                if (item.HasDefault && adt.IsEmpty)
                {
                    adt.Text = item.DefaultValue;
                }
            }
            else if (ctrl is SydaraTextBox atb)
            {
                atb.Label = title;
            }
            else if (ctrl is Label)
            {
                ctrl.Text = title;
            }
            else if (ctrl is Button bt)
            {
                bt.Text = title;
            }
            else if (ctrl is IconButton ib)
            {
                ib.Text = title;
            }
            else if (ctrl is LinkLabel lnk)
            {
                lnk.Text = title;
                // A link label is always shown once it has an entry, which overrides the
                // visibility rule above.
                lnk.Visible = true;
            }

            else if (ctrl is Panel)
            {
                if (ctrl is MetroFramework.Controls.MetroSetTile mtl)
                {
                    mtl.Text = title;
                }
            }
            else if (ctrl is GroupBox gb)
            {
                gb.Text = title;
                // A group box is forced visible and enabled after the general rules, so a stored
                // hidden or disabled flag has no lasting effect on it.
                gb.Visible = true;
                gb.Enabled = true;
            }
            else if (ctrl is RadioButton rb)
            {
                rb.Text = title;
            }
        }


        private static long GetFormId(string menuName)
        {
            var idNameItem = Db.QueryFirst<IDNameItem>("SELECT ID=m.FormID FROM sys_ModuleMenu m WHERE m.MenuName = @MenuName",
                      "@MenuName", SqlDbType.NVarChar, menuName);
            return idNameItem == null ? 0 : idNameItem.ID;
        }
        private static void DoUpdateForm(string menuName, Control form, IDictionary<string, Control> dicMissedControl, IDictionary<string, ToolStripMenuItem> dicMissedTls, List<string> keysToRemove)
        {
            if (string.IsNullOrEmpty(menuName)) return;
            var moduleId = ModuleRegistry.ModuleID(TalriRo.SidebarManager.CurrentModule);
            // Nothing is written when the current sidebar module has no registered ID.
            if (moduleId <= 0) return;
            var formName = form.Name;
            // Points the menu at its form. The form's row in sys_ModuleControl is the one with
            // FormID = 0, and its ControlID becomes the menu's FormID.
            var text = @"update sys_ModuleMenu set 
FormName=@Form,FormID=(SELECT ControlID FROM sys_ModuleControl WHERE ControlName=@Form and FormID=0)
where MenuName=@Menu";
            Db.QueryNonQuery(text, "@Menu", SqlDbType.NVarChar, menuName, "@Form", SqlDbType.NVarChar, formName);

            // Reads back the FormID just written. The result is 0 when the menu row is missing or
            // no form row matched, and new control rows are then stored under FormID 0.
            var formId = GetFormId(menuName);
            logger.Info("Updating form {0} formId {1}", formName, formId);
            var tbl_ctrl = Db.QueryReturnTable(@"select c.ControlID,c.ModuleID,c.FormID,c.ControlName,c.Enabled,c.HasAcl
from sys_ModuleControl c 
where FormID in (select FormID from sys_ModuleMenu where MenuName = @MenuName)"
                , "@MenuName", SqlDbType.NVarChar, menuName);
            var tbl_i18n = Db.QueryReturnTable("select * from sys_I18n WITH(NOLOCK) where I18nForm=@Form", "@Form", SqlDbType.NVarChar, formName);
            foreach (var pair in dicMissedControl)
            {
                var ctrl = pair.Value;
                var row_ctrl = DataUtil.SelectOne(tbl_ctrl, $"ControlName='{pair.Key}'");
                // A Tag of "n", in any case, opts a control out of access control. Labels and
                // panels never carry ACL, whatever their tag.
                var hasAcl = ctrl.Tag == null || !"n".Equals(ctrl.Tag.ToString().ToLower());
                if (ctrl is Label || ctrl is Panel)
                    hasAcl = false;
                if (row_ctrl == null)
                {
                    row_ctrl = tbl_ctrl.NewRow();
                    row_ctrl["ModuleID"] = moduleId;
                    row_ctrl["FormID"] = formId;
                    row_ctrl["ControlName"] = ctrl.Name;
                    row_ctrl["Enabled"] = true;
                    row_ctrl["HasAcl"] = hasAcl;
                    tbl_ctrl.Rows.Add(row_ctrl);
                }
                else if (hasAcl != TalriRo.CoreCols.GetBool("HasAcl", row_ctrl, false))
                {
                    row_ctrl["HasAcl"] = hasAcl;
                }

                var row_i18n = DataUtil.SelectOne(tbl_i18n, $"I18nCode='{pair.Key}'");
                if (row_i18n == null)
                {
                    row_i18n = tbl_i18n.NewRow();
                    row_i18n["I18nForm"] = formName;
                    row_i18n["I18nCode"] = pair.Key;
                    tbl_i18n.Rows.Add(row_i18n);
                }
                var text2 = ctrl.Text;
                // Custom controls show their caption through Label rather than Text, so the
                // translation row stores the Label.
                if (ctrl is ISydaraControl iac)
                {
                    text2 = iac.Label;
                }
                row_i18n["I18nCaption"] = text2;
            }
            foreach (var pair in dicMissedTls)
            {
                var ctrl = pair.Value;
                var row = DataUtil.SelectOne(tbl_ctrl, $"ControlName='{pair.Key}'");
                if (row == null)
                {
                    row = tbl_ctrl.NewRow();
                    row["ModuleID"] = moduleId;
                    row["FormID"] = formId;
                    row["ControlName"] = ctrl.Name;
                    row["Enabled"] = true;
                    // Menu items are always registered with ACL on. Their Tag is not consulted
                    // here.
                    row["HasAcl"] = true;
                    tbl_ctrl.Rows.Add(row);
                }
                var row_i18n = DataUtil.SelectOne(tbl_i18n, $"I18nCode='{pair.Key}'");
                if (row_i18n == null)
                {
                    row_i18n = tbl_i18n.NewRow();
                    row_i18n["I18nForm"] = formName;
                    row_i18n["I18nCode"] = pair.Key;
                    tbl_i18n.Rows.Add(row_i18n);
                }
                var text2 = ctrl.Text;
                if (ctrl is ISydaraControl iac)
                {
                    text2 = iac.Label;
                }
                row_i18n["I18nCaption"] = text2;
            }
            foreach (var key in keysToRemove)
            {
                var item = DataUtil.SelectOne(tbl_ctrl, $"ControlName='{key}'");
                if (item != null)
                    tbl_ctrl.Rows.Remove(item);
            }
            try
            {
                // GetChanges covers only the rows added, modified or deleted above. Each table is
                // saved in its own try, so a failed control update does not block the i18n update.
                Db.QueryUpdateTable("select * from sys_ModuleControl", tbl_ctrl.GetChanges());
            }
            catch (Exception ex)
            {
                Msg.LogError("[{0}.{1}.{2}] Update control failed: {3}", menuName, formName, formId, ex.Message);
            }
            try
            {
                Db.QueryUpdateTable("select * from sys_I18n", tbl_i18n.GetChanges());
            }
            catch (Exception ex)
            {
                Msg.LogError("[{0}.{1}.{2}] Update i18n failed: {3}", menuName, formName, formId, ex.Message);
            }
            // Removes every blank caption in sys_I18n, not just this form's, so controls with
            // empty text leave no translation row.
            Db.QueryNonQuery("delete from sys_I18n where isnull(I18nCaption,'')=''");
        }
        public static IEnumerable<AdaGrid> GetGrids(Control form)
        {
            // Grids are found by reflection over the form class's fields. Grids created at runtime
            // and not stored in a field are not returned.
            return (from field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where((FieldInfo field) => typeof(AdaGrid).IsAssignableFrom(field.FieldType)).Select((FieldInfo field) => new { field = field, component = (AdaGrid)field.GetValue(form) })
                    where field.component != null
                    select field.component);
        }
        private static IEnumerable<ContextMenuStrip> GetMenuStrips(Control form)
        {
            return from field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where((FieldInfo field) => typeof(ContextMenuStrip).IsAssignableFrom(field.FieldType)).Select((FieldInfo field) => new { field = field, component = (ContextMenuStrip)field.GetValue(form) })
                   where field.component != null
                   select field.component;
        }
        /// <summary>
        /// Returns the combos held in the form's fields plus those held in the fields of each grid
        /// field.
        /// </summary>
        public static IEnumerable<SydaraComboBox> GetCombos(Control form)
        {
            List<SydaraComboBox> cboes = (from field in
                                           form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where((FieldInfo field) => typeof(SydaraComboBox).IsAssignableFrom(field.FieldType)).Select((FieldInfo field) => new { field = field, component = (SydaraComboBox)field.GetValue(form) })
                                           where field.component != null
                                           select field.component).ToList();
            List<AdaGrid> grids = (from field in
                                   form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where((FieldInfo field) => typeof(AdaGrid).IsAssignableFrom(field.FieldType)).Select((FieldInfo field) => new { field = field, component = (AdaGrid)field.GetValue(form) })
                                   where field.component != null
                                   select field.component).ToList();

            foreach (var grid in grids)
            {
                var gridCbes = (from field in
                                     grid.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where((FieldInfo field) => typeof(SydaraComboBox).IsAssignableFrom(field.FieldType)).Select((FieldInfo field) => new { field = field, component = (SydaraComboBox)field.GetValue(grid) })
                                where field.component != null
                                select field.component).ToList();
                cboes.AddRange(gridCbes);
            }
            return cboes;
        }


        /// <summary>
        /// A Tag of "n" skips a top-level item together with its drop-down. Only one level of
        /// sub-items is collected, and a later duplicate name overwrites an earlier one.
        /// </summary>
        public static IDictionary<string, ToolStripMenuItem> GetToolStripItems(Control form)
        {
            var res = new Dictionary<string, ToolStripMenuItem>();
            foreach (var context in FormFactory.GetMenuStrips(form))
            {
                // The flat context and setting strips are left out of permission handling.
                if (!(context is FlatContextMenuStrip || context is FlatSettingMenuStrip) && context is ContextMenuStrip cms)
                {
                    for (var i = 0; i < cms.Items.Count; i++)
                    {
                        var item = (ToolStripMenuItem)cms.Items[i];
                        if (item.Tag != null && item.Tag.ToString().ToLower().Equals("n"))
                            continue;

                        res[item.Name] = item;
                        foreach (var si in item.DropDownItems)
                        {
                            res[((ToolStripMenuItem)si).Name] = (ToolStripMenuItem)si;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Walks the control tree without honouring the "n" tag. Unnamed controls and attachment
        /// uploaders end the walk for their whole subtree.
        /// </summary>
        public static IDictionary<string, Control> GetAllControls(Control ctrl, IDictionary<string, Control> res)
        {
            if (string.IsNullOrEmpty(ctrl.Name) || ctrl is PrineVo.Controls.Attachment.AttachmentUploader)
                return res;
            var ignore = IsIgnore(ctrl);
            if (!ignore)
            {
                res[ctrl.Name] = ctrl;
            }
            // Custom controls are treated as leaves; only a slider's Items are walked further.
            if (ctrl is ISydaraControl adaCtrl)
            {
                if (ctrl is SydaraSlider asl)
                {
                    foreach (Control item in asl.Items)
                    {
                        GetAllControls(item, res);
                    }

                }
                return res;
            }
            else
            {
                if (ctrl.HasChildren)
                {
                    foreach (Control item in ctrl.Controls)
                    {
                        GetAllControls(item, res);
                    }
                }
                return res;
            }
        }
        public static IDictionary<string, Control> GetControls(Control ctrl, IDictionary<string, Control> res)
        {
            // Unlike GetAllControls, a Tag of "n" here prunes the control and everything beneath
            // it.
            if (ctrl == null || string.IsNullOrEmpty(ctrl.Name) || (ctrl.Tag != null && TalriRo.CoreCols.Is("n", ctrl.Tag.ToString())))
                return res;
            if (ctrl is PrineVo.Controls.Attachment.AttachmentUploader)
                return res;
            if (!IsIgnore(ctrl))
            {
                res[ctrl.Name] = ctrl;
            }
            // Children of custom controls are internal parts and are not listed, except the items
            // of a slider.
            if (ctrl is ISydaraControl)
            {
                if (ctrl is SydaraSlider asl)
                {
                    foreach (Control item in asl.Items)
                    {
                        GetControls(item, res);
                    }

                }
                return res;
            }
            else
            {
                if (ctrl.HasChildren)
                {
                    foreach (Control item in ctrl.Controls)
                    {
                        GetControls(item, res);
                    }
                }
                return res;
            }
        }
    }
}
