/*
 * Static WinForms helpers that translate control captions, apply per-user permissions, switch
 * editing on and off, and move values between controls and DataRows. For captions, GetDataLanguage
 * reads a form's cached sys_AclForm rows, aaSet_Control finds each row's control anywhere in the
 * tree and SetControlText writes the caption, while GetFormControl prepares an editable table from
 * GetControlI18nMap that SaveFormSetting stores in one transaction before invalidating the cache.
 * SetControl runs the caption pass and then the permission pass, which reads rows for UserID
 * through GetDataPermission and hands each one to the private SetPermission. The binding helpers
 * pair a control with a column by dropping the first three characters of the control's name. Each
 * walk treats a Tag containing "N" or "n" in its own way: some skip only the control, and
 * GetControlMap skips its whole subtree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo.Controls;
using PrineVo.Controls.Panel.Model;
using PrineVo.Forms;
using PrineVo;
using MetroFramework.Controls;
using MetroFramework.Interfaces;
using static TalriRo.Permission.PermissionFactory;
using Fields = TalriRo.Fields;

namespace PrineVo
{
    public static class UISetting
    {
        /// <summary>
        /// Read again from GlobalRequest.Request on every access; aaSetPermission uses it to choose
        /// which user's permission rows to load.
        /// </summary>
        private static string UserID => GlobalRequest.Request.User;

        /// <summary>
        /// Current language, compared by GlobalEnv.Languages.IsDefaultLang in aaSet_Control and
        /// SetControlText to choose a branch.
        /// </summary>
        private static string lang => GlobalRequest.Request.Language;

        #region Hàm cho phép đổi ngôn ngữ

        /// <summary>
        /// Edits dtItem in place so that it holds exactly one row per translatable control of the
        /// form. Stale rows are dropped, a row for the form itself is made sure of, rows for
        /// containers, grids and labels are removed, and rows are added for captioned controls that
        /// have none. Rows that already exist keep their stored caption.
        /// </summary>
        public static void GetFormControl(DataTable dtItem, string formName, Form form)
        {
            // The map's keys are control names. A row whose ControlName is neither the form name
            // nor a key belongs to a control the form no longer has.
            var map = GetControlI18nMap(form);
            var defaultLange = GlobalRequest.Request.DefaultLange;
            // Stale rows are gathered first and removed afterwards, because removing rows from
            // dtItem.Rows while enumerating it would throw InvalidOperationException.
            var listClean = new List<DataRow>();
            foreach (DataRow dr in dtItem.Rows)
            {
                var controlName = Fields.ToText(dr["ControlName"]);
                if (!formName.Equals(controlName) && !map.ContainsKey(controlName))
                    listClean.Add(dr);
            }

            foreach (var dr in listClean)
            {
                dtItem.Rows.Remove(dr);
            }

            // The form's own row is matched by its name. When it is missing, its caption comes
            // from form.Text with I18n.Msg.F1Text removed, because aaSet_Control appends that
            // suffix to maximized top-level forms and it must not be saved as part of the caption.
            var form0 = DataUtil.SelectOne(dtItem, "ControlName='" + formName + "'");
            if (form0 == null)
            {
                form0 = dtItem.NewRow();
                form0["FormName"] = formName;
                form0["ControlName"] = formName;
                form0["ControlCaption"] = form.Text.Replace(I18n.Msg.F1Text, "");
                dtItem.Rows.Add(form0);
            }


            foreach (var item in map)
            {
                var control = item.Value;
                var dr = DataUtil.SelectOne(dtItem, "ControlName='" + control.Name + "'");
                // Panels, picture boxes, group boxes, tab controls, grids and labels never keep a
                // row here, so any row already stored for one of them is removed.
                if (control as Panel != null || control as PictureBox != null || control as GroupBox != null || control as TabControl != null || control as AdaGrid != null || control as Label != null)
                {
                    if (dr != null)
                    {
                        dtItem.Rows.Remove(dr);
                    }
                }
                else if (dr == null)
                {
                    var caption = control.Text;
                    // Sydara controls show their caption through Label rather than Text.
                    var sydaraControl = control as ISydaraControl;
                    if (sydaraControl != null)
                    {
                        caption = sydaraControl.Label;
                    }

                    // Controls with no caption or no name get no row. An unnamed control could not
                    // be found again by Controls.Find anyway.
                    if (string.IsNullOrEmpty(caption) || string.IsNullOrEmpty(control.Name)) continue;
                    dr = dtItem.NewRow();
                    dr["FormName"] = formName;
                    dr["ControlName"] = control.Name;
                    dr["ControlCaption"] = caption;
                    dtItem.Rows.Add(dr);
                }
            }
        }

        /// <summary>
        /// Walks a menu item and all its submenus with one row. Only the item whose name
        /// StringUtils.IsEqual matches the row's ControlName is changed, and only while it is
        /// Visible. The recursion runs whether or not the current item matched, so a row can reach
        /// an item at any depth.
        /// </summary>
        private static void SetControlToolStripMenuItem(DataRow dr, ToolStripMenuItem tsm)
        {
            string ctrlName = Fields.ToRowText(dr, "ControlName");
            if (StringUtils.IsEqual(tsm.Name, ctrlName))
            {
                if (tsm.Visible)
                {
                    tsm.Text = Fields.ToText(dr["ControlCaption"]);
                }
            }

            for (int i = 0; i < tsm.DropDownItems.Count; i++)
            {
                if (tsm.DropDownItems[i] is ToolStripMenuItem)
                    SetControlToolStripMenuItem(dr, (ToolStripMenuItem)tsm.DropDownItems[i]);
            }
        }

        /// <summary>
        /// Walks the control tree and collects translatable controls by Name. Grids and hidden
        /// Sydara combo boxes or date pickers are skipped together with their children. If the
        /// root itself is skipped and res is null, the result is null. A control whose Tag is "n"
        /// (any case) is left out, but its children are still walked. Duplicate names keep the last
        /// control visited.
        /// </summary>
        public static IDictionary<string, Control> GetControlI18nMap(Control ctrl, IDictionary<string, Control> res = null)
        {
            if (ctrl is AdaGrid || (ctrl is SydaraComboBox && !ctrl.Visible) || (ctrl is AdaDateTimePicker && !ctrl.Visible))
            {
                return res;
            }
            if (res == null)
            {
                res = new Dictionary<string, Control>();
            }
            // Only a Tag equal to "n" counts here, after lowering its case. Enable_Control instead
            // tests whether the Tag contains an "n" anywhere.
            var tagCtrl = ctrl.Tag == null ? "" : ctrl.Tag.ToString().ToLower();
            if (!tagCtrl.Equals("n"))
            {
                res[ctrl.Name] = ctrl;
            }

            // Children of a Sydara control are its own parts and are never collected.
            if (ctrl is ISydaraControl)
            {
                return res;
            }
            if (ctrl.HasChildren)
            {
                foreach (Control child in ctrl.Controls)
                {
                    GetControlI18nMap(child, res);
                }
            }
            return res;
        }

        /// <summary>
        /// Served through CacheManager under DbTable.sys_AclForm, so edits only show after
        /// SaveFormSetting invalidates that cache entry. The form name is passed as an NVarChar
        /// parameter rather than joined into the SQL text.
        /// </summary>
        public static DataTable GetDataLanguage(string formName)
        {
            return
                CacheManager.FetchTable(DbTable.sys_AclForm,
                    "select * from sys_AclForm where FormName = @FormName", "@FormName", SqlDbType.NVarChar, formName);
        }
        
        /// <summary>
        /// Stores the edited caption rows of one form. Missing ModuleID and ParentID values are
        /// filled from the first row and blank-caption rows are deleted. Then, in one transaction,
        /// stored blank rows are removed, the table's changes are written and sys_SyncFromAclForm
        /// runs for the current language. Any failure rolls back and rethrows.
        /// </summary>
        public static void SaveFormSetting(DataTable dt, string formName)
        {
            // The first row supplies defaults for the others. If row 0 has ModuleID 12 and
            // ParentID "3", a later row with ModuleID 0 gets 12, and a later row with ParentID "0"
            // or empty gets "3". An empty table yields 0 and "0".
            var modId = dt.Rows.Count > 0 ? Fields.ToLong(dt.Rows[0]["ModuleID"]) : 0;
            var parentId = dt.Rows.Count > 0 ? Fields.ToText(dt.Rows[0]["ParentID"]) : $"{0}";

            var lstDR = new List<DataRow>();
            foreach (DataRow dr in dt.Rows)
            {
                // Reading fields of a deleted or detached row throws
                // DeletedRowInaccessibleException, so such rows are passed over.
                if(dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                    continue;
                dr["ModuleID"] = dr["ModuleID"];
                if (CoreCols.GetLong("ModuleID", dr) <= 0)
                {
                    dr["ModuleID"] = modId;
                }

                var parentDr = CoreCols.GetString("ParentID", dr);
                if ($"{0}".Equals(parentDr) || string.IsNullOrEmpty(parentDr))
                {
                    dr["ParentID"] = parentId;
                }

                // Rows with an empty caption are deleted from the table, so UpdateTable deletes
                // their stored copies. The delete statement inside the transaction clears stored
                // rows whose caption is already empty.
                var controlCaption = CoreCols.GetString("ControlCaption", dr);
                if (string.IsNullOrEmpty(controlCaption))
                {
                    lstDR.Add(dr);
                }
            }

            // Deletion waits until the loop ends, because Delete on a row still in the Added state
            // removes it from dt.Rows, which would break the enumeration.
            if (lstDR.Count > 0)
            {
                foreach (var dr in lstDR)
                {
                    dr.Delete();
                }
            }

            using (var db = new DbExecutor())
            {
                try
                {
                    db.BeginTransaction();
                    db.ExecNonQuery("delete from sys_AclForm where FormName=@FormName and isnull(ControlCaption,'')=''", "@FormName", SqlDbType.NVarChar, formName);
                    // Writes the table's inserted, changed and deleted rows, including the
                    // blank-caption rows just marked as deleted.
                    db.UpdateTable("Select * from sys_AclForm", dt);
                    // Runs within the same transaction, so a failure in the procedure also undoes
                    // the table changes.
                    db.ExecProc_NonQuery("sys_SyncFromAclForm", "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
                    db.Commit();
                }
                catch (Exception)
                {
                    db.Rollback();
                    throw;
                }

            }
            // Reached only after Commit, because the catch block rethrows. A failed save therefore
            // leaves the cached rows as they were.
            CacheManager.InvalidateTable(DbTable.sys_AclForm);
        }

        /// <summary>
        /// Captions are applied before permissions. One try block covers both calls, so an
        /// exception in the caption pass is logged and the permission pass is skipped.
        /// </summary>
        public static void SetControl(Control frm, string name = null)
        {
            try
            {
                aaSet_Control(frm, name);
                aaSetPermission(frm, name);
            }
            catch (Exception e)
            {
                Views.Msg.LogError(e);
            }
        }

        /// <summary>
        /// Looks up each caption row's control by name among all descendants. Controls.Find
        /// searches with searchAllChildren set to true, and only the first match is used. When no
        /// descendant matches and the row names the form itself, the row sets the window title.
        /// formName defaults to frm.Name, and the name argument lets one set of rows serve a form
        /// with a different Name.
        /// </summary>
        public static void aaSet_Control(Control frm, string name = null)
        {
            string formName = string.IsNullOrEmpty(name) ? frm.Name : name;
            DataTable dt = GetDataLanguage(formName);
            foreach (DataRow dr in dt.Rows)
            {
                var ctrlName = Fields.ToRowText(dr, "ControlName");
                var ctrlCaption = Fields.ToRowText(dr, "ControlCaption");
                var defCtrl = ctrlCaption;
                var ctrls = frm.Controls.Find(ctrlName, true);
                if (ctrls.Length > 0)
                {
                    // A blank stored caption leaves the control's designer text untouched.
                    if (string.IsNullOrEmpty(defCtrl)) continue;
                    SetControlText(dr, ctrls[0]);
                }
                else if (formName.Equals(ctrlName) && frm is Form)
                {
                    var defaultLange = GlobalEnv.Languages.IsDefaultLang(lang);
                    if (defaultLange)
                    {
                        // In the default language the stored caption replaces the title only when
                        // StringUtils.RemoveVietnamese returns a different string for it.
                        // Otherwise the current title is kept.
                        frm.Text = StringUtils.RemoveVietnamese(defCtrl).Equals(defCtrl) ? frm.Text : defCtrl;
                        // The F1Text suffix is added only to maximized top-level forms that are
                        // not SydaraFormBaoCao or SydaraFormBangKe. GetFormControl strips it again
                        // when it reads form.Text.
                        if (((Form)frm).WindowState == FormWindowState.Maximized && !(frm is SydaraFormBaoCao) && !(frm is SydaraFormBangKe))
                        {
                            if (((Form)frm).TopLevel)
                            {
                                frm.Text += I18n.Msg.F1Text;
                            }
                        }
                    }
                    else
                    {
                        frm.Text = ctrlCaption;
                        if (((Form)frm).WindowState == FormWindowState.Maximized && !(frm is SydaraFormBaoCao) && !(frm is SydaraFormBangKe))
                        {
                            if (((Form)frm).TopLevel)
                            {
                                frm.Text += I18n.Msg.F1Text;
                            }
                        }
                    }
                    // For a document form that is not new and has an ID, the ID follows the title.
                    // A maximized top-level form with caption "Invoice" and strID1 "42" ends up
                    // titled "Invoice" + F1Text + " - 42".
                    if (frm is SydaraFormChungTu frmCt)
                    {
                        if (!string.IsNullOrEmpty(frmCt.strID1) && !frmCt.IsNewForm)
                        {
                            frmCt.Text += " - " + frmCt.strID1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Định dạng giá trị số cho Ada text box
        /// </summary>
        /// <param name="isSoLuong">false: thành tiền</param>
        /// <param name="ctrls"></param>
        public static void SetFormatNumTxt(bool isSoLuong, params SydaraTextBox[] ctrls)
        {
            // Only text boxes with aaOnlyNumber set receive the format string. Any exception, such
            // as a null entry in ctrls, is swallowed, and the remaining boxes are then left
            // unformatted.
            try
            {
                var strFormat = isSoLuong ? ThamSoHeThong.FormatNumSoLuong : ThamSoHeThong.FormatNumThanhTien;

                foreach (var ctrl in ctrls)
                {
                    if (ctrl.aaOnlyNumber)
                        ctrl.aaCustomFormat = strFormat;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies one caption row to one control. When formName is given, matchName is forced to
        /// true and the control is accepted whatever its name. aaSet_Control never passes formName,
        /// so names are compared after lowering both sides.
        /// </summary>
        private static void SetControlText(DataRow dr, Control ctrl, string formName = null)
        {
            if(ctrl is WaitLoading)
                return;
            var checkGroup = ctrl.Tag == null ? "" : ctrl.Tag.ToString();

            var defaultLange = GlobalEnv.Languages.IsDefaultLang(lang);
            var ctrlName = Fields.ToRowText(dr, "ControlName").ToLower();
            // Example: a control named "btnSave" matches a row with ControlName "BTNSAVE", because
            // both sides are lowered before comparing.
            var matchName = string.IsNullOrEmpty(formName) ? ctrl.Name.ToLower().Equals(ctrlName) : true;
            var caption = Fields.ToRowText(dr, "ControlCaption");
            var defaultCaption = Fields.ToRowText(dr, "ControlCaption");
            if (ctrl is ISydaraControl)
            {
                if (matchName)
                {
                    if (ctrl is SydaraTextBox ada)
                        ada.aaLabel = defaultLange ? defaultCaption : caption;
                    else if (ctrl is SydaraComboBox cbb)
                        cbb.aaLabel = defaultLange ? defaultCaption : caption;
                    else if (ctrl is AdaCheckBox ctr)
                        ctr.aaLabel = defaultLange ? defaultCaption : caption;
                    else if (ctrl is AdaDateTimePicker dtp)
                        dtp.aaLabel = defaultLange ? defaultCaption : caption;
                    else if (ctrl is AdaAutoCompleteTextBox acb)
                        acb.aaLabel = defaultLange ? defaultCaption : caption;
                }
                // Sydara controls are finished here, and only their aaLabel is changed.
                return;
            }

            if (ctrl is Label lbl && matchName)
            {
                lbl.Text = defaultLange ? defaultCaption : caption;
            }
            else if (ctrl is System.Windows.Forms.Button btn && matchName)
            {
                btn.Text = defaultLange ? defaultCaption : caption;
            }
            else if (ctrl is LiveTileItem tile && matchName)
            {
                tile.Text = defaultLange ? defaultCaption : caption;
            }
            else if (ctrl is LinkLabel link && matchName)
            {
                link.Text = defaultLange ? defaultCaption : caption;
            }
            else if (ctrl is Panel)
            {
            }
            else if (ctrl is GroupBox gbr && matchName)
            {
                gbr.Text = defaultLange ? defaultCaption : caption;
            }
            else if (ctrl is PictureBox)
            {
            }
            else if (ctrl is MenuStrip ctl)
            {
                for (int i = 0; i < ctl.Items.Count; i++)
                {
                    if (ctl.Items[i] is ToolStripMenuItem)
                        SetControlToolStripMenuItem(dr, (ToolStripMenuItem)ctl.Items[i]);
                }
            }
            else if (ctrl is RadioButton && matchName)
            {
                var rdb = (RadioButton)ctrl;
                rdb.Text = defaultLange ? defaultCaption : caption;
            }
        }

        /// <summary>
        /// Applies one permission row to a control and then to its descendants. The effective flag
        /// is IsVisible &amp;&amp; IsEnabled, so IsVisible true with IsEnabled false gives false.
        /// Names are compared case-insensitively, so within the subtree only a control with the
        /// row's name, or any menu strip, is changed.
        /// </summary>
        private static void SetPermission(DataRow dr, Control ctrl)
        {
            if (ctrl is WaitLoading)
                return;
            var ctrlName = Fields.ToRowText(dr, "ControlName");
            var isVisible = Fields.ToRowBool(dr, "IsVisible");
            var isEdit = Fields.ToRowBool(dr, "IsEnabled");
            isEdit = isVisible && isEdit;

            var matchName = ctrl.Name.ToLower().Equals(ctrlName.ToLower());
            // Labels, link labels and radio buttons are disabled rather than hidden.
            if (ctrl is Label lbl && matchName)
            {
                lbl.Enabled = isEdit;
            }
            else if (ctrl is System.Windows.Forms.Button btn && matchName)
            {
                // Buttons from the Metro and MetroSet libraries are hidden, while plain buttons
                // are disabled. Either change is made only while the button is Enabled, so a
                // button that is already disabled is neither hidden nor changed.
                if (btn is IMetroControl)
                {
                    if (btn.Enabled)
                    {
                        btn.Visible = isEdit;
                    }
                }
                else if (btn is MetroSet_UI.Interfaces.iControl)
                {
                    if (btn.Enabled)
                    {
                        btn.Visible = isEdit;
                    }
                }
                else
                {
                    if (btn.Enabled)
                    {
                        btn.Enabled = isEdit;
                    }
                }
            }
            else if (ctrl is LiveTileItem tile && matchName)
            {
                // As with buttons, a tile that is already disabled keeps its visibility.
                if (tile.Enabled)
                {
                    tile.Visible = isEdit;
                }
            }
            else if (ctrl is MetroSet_UI.Controls.MetroSetTile tileP && matchName)
            {
                // MetroSetTile is shown or hidden regardless of its Enabled state.
                tileP.Visible = isEdit;
            }
            else if (ctrl is LinkLabel link && matchName)
            {
                link.Enabled = isEdit;
            }
            else if (ctrl is SydaraTextBox ada && matchName)
            {
                // A SydaraTextBox is hidden rather than disabled.
                ada.Visible = isEdit;
            }
            else if (ctrl is MenuStrip ctl)
            {
                for (int i = 0; i < ctl.Items.Count; i++)
                {
                    if (ctl.Items[i] is ToolStripMenuItem)
                        SetEnableToolStripMenuItem(dr, (ToolStripMenuItem)ctl.Items[i]);
                }
            }
            else if (ctrl is RadioButton && matchName)
            {
                var rdb = (RadioButton)ctrl;
                rdb.Enabled = isEdit;
            }
            // Children of Sydara controls are not walked.
            if (ctrl is ISydaraControl)
            {
                return;
            }
            // Every child is visited with the same row. Only a descendant whose name also matches,
            // or a menu strip, is changed.
            foreach (Control child in ctrl.Controls)
            {
                SetPermission(dr, child);
            }
        }

        /// <summary>
        /// Sets a matching menu item's Enabled to IsVisible &amp;&amp; IsEnabled, but only while
        /// the item is enabled. The pass can therefore disable items but never re-enable them. It
        /// recurses through every ToolStripMenuItem in DropDownItems.
        /// </summary>
        private static void SetEnableToolStripMenuItem(DataRow dr, ToolStripMenuItem MenuItem)
        {
            string ControlName = Fields.ToText(dr["ControlName"]);
            if (MenuItem != null && MenuItem.Name.ToLower().Equals(ControlName.ToLower()))
            {
                if (MenuItem.Enabled)
                {
                    bool IsVisible = Fields.ToRowBool(dr, "IsVisible");
                    bool IsEnabled = Fields.ToRowBool(dr, "IsEnabled");
                    IsEnabled = IsVisible && IsEnabled;
                    MenuItem.Enabled = IsEnabled;
                }
            }
            for (int i = 0; i < MenuItem.DropDownItems.Count; i++)
            {
                if (MenuItem.DropDownItems[i] is ToolStripMenuItem) SetEnableToolStripMenuItem(dr, (ToolStripMenuItem)MenuItem.DropDownItems[i]);
            }
        }

        /// <summary>
        /// Loads the user's permission rows for the form through
        /// PermissionFactory.GetDataPermission and applies each row to the first descendant with
        /// that name. If there is none, the row is applied to the form itself when the names match.
        /// The fallback compares against frm.Name, not the name argument.
        /// </summary>
        public static void aaSetPermission(Control frm, string name = null)
        {
            if (frm == null) return;
            var formName = string.IsNullOrEmpty(name) ? frm.Name : name;
            DataTable dt = GetDataPermission(UserID, formName);

            foreach (DataRow dr in dt.Rows)
            {
                var controlName = Fields.ToRowText(dr, "ControlName");
                var ctrls = frm.Controls.Find(controlName, true);
                if (ctrls.Length > 0)
                {
                    SetPermission(dr, ctrls[0]);
                }
                else if (frm.Name.Equals(controlName))
                {
                    SetPermission(dr, frm);
                }
            }

            // Only attachment uploaders that are direct children of the form are found, because
            // OfType runs on frm.Controls without recursion. Each one receives the form as a
            // SydaraFormChungTu or as a SydaraFormEdit.
            if (frm is PrineVo.Forms.SydaraFormChungTu || frm is SydaraFormEdit)
            {
                var cmp = frm.Controls.OfType<Controls.Attachment.AttachmentUploader>();
                if (cmp != null)
                {
                    var frmQc = frm as SydaraFormChungTu;
                    if (frmQc != null)
                    {
                        foreach (var item in cmp)
                        {
                            item.SetPermission(frmQc);
                        }
                    }
                    else
                    {
                        var frmSua = frm as SydaraFormEdit;
                        if (frmSua != null)
                        {
                            foreach (var item in cmp)
                            {
                                item.SetPermission(frmSua);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same row loop as aaSetPermission with a table the caller supplies, and skips
        /// the attachment step. A null form or table does nothing.
        /// </summary>
        public static void SetPermission(Control frm, DataTable dtPermission)
        {
            if (frm == null || dtPermission == null) return;
            var formName = frm.Name;

            foreach (DataRow dr in dtPermission.Rows)
            {
                var controlName = Fields.ToRowText(dr, "ControlName");
                var ctrls = frm.Controls.Find(controlName, true);
                if (ctrls.Length > 0)
                {
                    SetPermission(dr, ctrls[0]);
                }
                else if (frm.Name.Equals(controlName))
                {
                    SetPermission(dr, frm);
                }
            }
        }

        /// <summary>
        /// Opened with Show, so the language window is modeless and the call returns at once.
        /// </summary>
        public static void ShowFrmLangSetting(Form f, string name = null)
        {
            frmLanguage frmIn = new frmLanguage(f, name);
            frmIn.Show();
        }

        /// <summary>
        /// Also modeless; the form and optional name go straight to FrmMauIn.
        /// </summary>
        public static void ShowFrmAddMauIn(Form f, string name = null)
        {
            FrmMauIn frmIn = new FrmMauIn(f, name);
            frmIn.Show();
        }
        
        /// <summary>
        /// Opens the grid settings dialog modally under a grid name. If the caller gives no name,
        /// the name is the form name plus the name of the first AdaGrid among the form's direct
        /// children, for example "frmA" and "gvMain" give "frmA.gvMain". When the form has no such
        /// grid, First throws and the name falls back to "frmA.g".
        /// </summary>
        public static void ShowFrmGridSetting(Form f, string gridName = null)
        {
            var frm = new FrmGridViewSetting();
            var name = gridName;
            try
            {
                var grid = f.Controls.OfType<AdaGrid>().First();
                if (grid != null && string.IsNullOrEmpty(name))
                {
                    name = f.Name + "." + grid.Name;
                }
            }
            catch (Exception)
            {
                if (string.IsNullOrEmpty(name))
                {
                    name = f.Name + ".g";
                }
            }
            frm.GridName = name;
            frm.ShowDialog();
        }

        #endregion

        #region Cho phép không cho chỉnh sửa trên form chứng từ

        /// <summary>
        /// Switches editing on or off for a control tree. A Tag containing "n" in any case leaves
        /// the control itself unchanged, but its children are still walked. Each recursive call has
        /// its own try block, so an exception in one child is logged and its siblings are still
        /// processed.
        /// </summary>
        public static void Enable_Control(bool Enable, Control ctrl)
        {
            try
            {
                if (ctrl is WaitLoading) return;
                var tag = ctrl.Tag == null ? "" : ctrl.Tag.ToString();
                var isControl = tag.ToLower().Contains("n");//Navigator control
                if (!isControl)
                {
                    if (ctrl is ISydaraControl)
                    {
                        if (ctrl is SydaraTextBox ada)
                        {
                            // A text box marked aaReadOnly stays read-only even when Enable is
                            // true. With aaReadOnly false and Enable false, ReadOnly becomes true.
                            ada.ReadOnly = ada.aaReadOnly || !Enable;
                        }
                        else if (ctrl is AdaDateTimePicker adt)
                        {
                            adt.ReadOnly = !Enable;
                        }
                        else if (ctrl is SydaraComboBox cbb)
                        {
                            cbb.ReadOnly =  !Enable;
                        }
                        else ctrl.Enabled = Enable;
                        // Sydara controls and check boxes end the walk, so their children are
                        // untouched.
                        return;
                    }

                    // A plain CheckBox is switched through Enabled, and its children are not
                    // walked.
                    if (ctrl is CheckBox)
                    {
                        ctrl.Enabled = Enable;
                        return;
                    }
                }

                foreach (Control child in ctrl.Controls)
                {
                    Enable_Control(Enable, child);
                }
            }
            catch (Exception ex)
            {
                Views.Msg.LogError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Tải lại dữ liệu trên control
        /// </summary>
        /// <param name="ctrl"></param>
        public static void RefreshDataOnControl(Control ctrl)
        {
            var tag = ctrl.Tag == null ? "" : Convert.ToString(ctrl.Tag);
            var isControl = DataUtil.KiemTraKyTuTrongChuoi("N", tag); //Navigator control
            if (!isControl)
            {
                if (ctrl is ISydaraControl)
                {
                    if (ctrl is SydaraTextBox txt)
                    {
                        txt.Text = txt.aaOnlyNumber ? "0" : "";
                    }
                    else if (ctrl is SydaraComboBox adc)
                    {
                        adc.SelectedValue = "";
                    }
                    else if (ctrl is AdaCheckBox adb)
                    {
                        adb.Checked = false;
                    }
                    else if (ctrl is AdaDateTimePicker adt)
                    {
                        adt.Value = DateTime.Now;
                    }
                    else if (ctrl is AdaAutoCompleteTextBox att)
                    {
                        att.aaValueCode = att.aaValueName = att.aaText = "";
                    }
                }
                else if (ctrl is CheckBox cb)
                {
                    cb.Checked = false;
                }
            }

            foreach (Control child in ctrl.Controls)
            {
                RefreshDataOnControl(child);
            }
        }

        /// <summary>
        /// Copies control values into dr, taking the column name from the control's name without
        /// its first three characters. For example, "txtCustomerName" fills column "CustomerName".
        /// A name of three characters or fewer yields an empty column name, since Substring throws
        /// for shorter names and the error is ignored, so that control is skipped while its
        /// children are still walked.
        /// </summary>
        public static void GetDataFromControl(ref DataRow dr, Control ctrl)
        {
            string ColName = "";
            try
            {
                ColName = ctrl.Name.Substring(3, ctrl.Name.Length - 3);
            }
            catch
            {
            }
            if (!string.IsNullOrEmpty(ColName) && dr.Table.Columns.Contains(ColName))
            {
                var tag = ctrl.Tag == null ? "" : ctrl.Tag.ToString();
                var isControl = DataUtil.KiemTraKyTuTrongChuoi("N", tag); //Navigator control
                if (ctrl is ISydaraControl && !isControl)
                {
                    string key = ColName;
                    if (ctrl is SydaraTextBox ada)
                    {
                        bool isNumber = (typeof(double) == dr.Table.Columns[key].DataType || typeof(float) == dr.Table.Columns[key].DataType)
                            || typeof(Int32) == dr.Table.Columns[key].DataType
                            || typeof(decimal) == dr.Table.Columns[key].DataType || typeof(Int64) == dr.Table.Columns[key].DataType;
                        // An empty text box bound to a double, float, decimal, Int32 or Int64 column
                        // leaves the row value unchanged, which avoids a conversion error on "".
                        if (ada.IsEmpty)
                        {
                            if (!isNumber)
                            {
                                dr[key] = ada.Text;
                            }
                        }
                        else {
                            dr[key] = ada.Text;
                        }
                    }
                    else if (ctrl is SydaraComboBox cbb)
                    {
                        // True whenever aaValueCode is not null or empty, whitespace included. The
                        // value written is SelectedValue, not aaValueCode.
                        bool isV = !string.IsNullOrWhiteSpace(cbb.aaValueCode)||!string.IsNullOrEmpty(cbb.aaValueCode);
                        if (isV)
                        {
                            dr[key] = cbb.SelectedValue;
                        }
                        else if(cbb.aaAllowNull)
                        {
                            // An empty combo writes DBNull only when aaAllowNull is set. Otherwise
                            // the row keeps its previous value.
                            dr[key] = DBNull.Value;
                        }
                    }
                    else if (ctrl is AdaCheckBox cbo)
                    {
                        dr[key] = cbo.Checked;
                    }
                    else if (ctrl is AdaDateTimePicker dtp)
                    {
                        dr[key] = dtp.Value;
                    }
                    else if (ctrl is AdaAutoCompleteTextBox act)
                    {
                        dr[key] = act.aaText;
                    }
                }
                else if (ctrl is CheckBox && !isControl)
                {
                    CheckBox chk = (CheckBox)ctrl;
                    dr[ColName] = chk.Checked;
                }
                else if (ctrl is PictureBox)
                {
                    string key = ColName;
                    var pic = (PictureBox)ctrl;
                    var data = pic.Tag == null ? "" : pic.Tag as string;
                    if (!string.IsNullOrEmpty(data) && dr.Table.Columns.Contains(key))
                    {
                        dr[key] = data;
                    }
                }
                else if (ctrl is ComboBox cb)
                {
                    // A plain ComboBox stores SelectedValue when it is non-empty and otherwise its
                    // typed Text.
                    dr[ColName] = string.IsNullOrEmpty((cb.SelectedValue ?? "").ToString()) ? cb.Text : cb.SelectedValue;
                }
            }

            // Children are always walked, including children of Sydara controls and of skipped
            // controls.
            foreach (Control child in ctrl.Controls)
            {
                GetDataFromControl(ref dr, child);
            }
        }

        /// <summary>
        /// Fills controls from dr. The control-to-column map is built by GetControlMap only when
        /// none is passed, and it is returned so callers can reuse it for later rows without
        /// walking the tree again. Each entry is looked up with Controls.Find among descendants, so
        /// the root control itself is never filled, and a missing control or a failing conversion
        /// only skips that entry.
        /// </summary>
        public static IDictionary<string, string> SetDataToControl(DataRow dr, Control control, IDictionary<string, string> map = null)
        {
            if (control == null || dr == null || control is WaitLoading)
            {
                return map;
            }

            if (map == null)
            {
                map = GetControlMap(control, new Dictionary<string, string>(), DataUtil.GetColumns(dr.Table));
            }
            foreach (var c in map)
            {
                try
                {
                    var ctrl = control.Controls.Find(c.Key, true).First();
                    var key = c.Value;
                    var isNull = DBNull.Value.Equals(dr[key]);
                    // Editors implementing ITextEditor are tested first, so one that is also a
                    // Sydara control still receives the raw value through SetValue.
                    if (ctrl is ITextEditor editor)
                    {
                        // The editors (text, number, combo boxes of a dynamic view) take the value
                        // themselves, as UIForms.SetRowToControl gives it.
                        editor.SetValue(dr[key]);
                    }
                    else if (ctrl is ISydaraControl)
                    {
                        if (ctrl is SydaraTextBox ada)
                        {
                            // A null value shows "0" in a numeric text box and "" in any other
                            // text box.
                            ada.Text = ada.aaOnlyNumber ? (isNull ? $"{0}" : Convert.ToString(dr[key])) : (isNull ? "" : Convert.ToString(dr[key]));
                        }
                        else if (ctrl is AdaCheckBox adb)
                        {
                            adb.Checked = !isNull && Fields.ToBool(dr[key]);
                        }
                        else if (ctrl is AdaDateTimePicker adt)
                        {
                            // A null date is shown as a fixed early default date, because the
                            // picker cannot hold DBNull.
                            adt.Value = isNull ? new DateTime(1900, 1, 1) : Fields.ToDateTime(dr[key]);
                        }
                        else if (ctrl is AdaAutoCompleteTextBox atx)
                        {
                            atx.aaValueCode = isNull ? "" : Fields.ToText(dr[key]);
                        }
                        else if (ctrl is SydaraComboBox adc)
                        {
                            adc.aaValueCode = isNull ? "" : Fields.ToText(dr[key]);
                        }
                    }
                    else if (ctrl is CheckBox chk)
                    {
                        chk.Checked = !isNull && Fields.ToBool(dr[key]);
                    }
                    else if (ctrl is ComboBox)
                    {
                        var cb = (ComboBox)ctrl;
                        // Without a ValueMember the combo has no values to select, so the text is
                        // set directly. Otherwise the value is selected.
                        if (string.IsNullOrEmpty(cb.ValueMember))
                        {
                            cb.Text = isNull ? "" : Fields.ToText(dr[key]);
                        }
                        else
                        {
                            cb.SelectedValue = isNull ? "" : Fields.ToText(dr[key]);
                        }
                    }
                    else if (ctrl is TextBox txt)
                    {
                        txt.Text = isNull ? "" : Fields.ToText(dr[key]);
                    }
                    else if (ctrl is Label lbl)
                    {
                        lbl.Text = isNull ? "" : Fields.ToText(dr[key]);
                    }
                }
                catch
                {
                    continue;
                }
            }

            return map;
        }

        /// <summary>
        /// Sets one descendant named key from a string. An empty value unchecks check boxes and
        /// gives date pickers the same early default as SetDataToControl, while text controls
        /// receive the value unchanged. Any failure, including no control with that name, is
        /// silently ignored.
        /// </summary>
        public static void BindDataControl(Control control, string key, string value)
        {
            try
            {
                var ctrl = control.Controls.Find(key, true).First();
                string val = value;
                var isNull = string.IsNullOrEmpty(value);
                if (ctrl is ISydaraControl)
                {
                    if (ctrl is SydaraTextBox ada)
                    {
                        ada.Text = value;
                    }
                    else if (ctrl is AdaCheckBox adb)
                    {
                        adb.Checked = !isNull && Fields.ToBool(value);
                    }
                    else if (ctrl is AdaDateTimePicker adt)
                    {
                        adt.Value = isNull ? new DateTime(1900, 1, 1) : Fields.ToDateTime(value);
                    }
                    else if (ctrl is AdaAutoCompleteTextBox atx)
                    {
                        atx.aaValueCode = value;
                    } 
                    else if (ctrl is SydaraComboBox atc)
                    {
                        atc.aaValueCode = value;
                    }
                }
                else if (ctrl is CheckBox chk)
                {
                    chk.Checked = !isNull && Fields.ToBool(value);
                }
                else if (ctrl is ComboBox)
                {
                    var cb = (ComboBox)ctrl;
                    if (string.IsNullOrEmpty(cb.ValueMember))
                    {
                        cb.Text = value;
                    }
                    else
                    {
                        cb.SelectedValue = value;
                    }
                }
                else if (ctrl is TextBox txt)
                {
                    txt.Text = value;
                }
                else if (ctrl is Label lbl)
                {
                    lbl.Text = value;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Maps control names to column names by the same three-character rule: "txtAmount" pairs
        /// with a column "Amount", and the comparison is case-sensitive. A Tag that
        /// StringUtils.Match finds "N" in excludes the control and its whole subtree, unlike the
        /// other walks. Duplicate control names keep the last column matched.
        /// </summary>
        public static IDictionary<string, string> GetControlMap(Control ctrl, IDictionary<string, string> res,
            List<string> cols)
        {
            if (ctrl != null && ctrl.Tag != null && StringUtils.Match("N", ctrl.Tag.ToString()))
            {
                return res;
            }
            foreach (var c in cols)
            {
                // Kiểm tra colName có = control.Name trừ đi 3 ký tự đầu
                if (!string.IsNullOrEmpty(ctrl.Name) && ctrl.Name.Length > 3 && ctrl.Name.Substring(3).Equals(c))
                {
                    res[ctrl.Name] = c;
                }

            }
            if (ctrl.HasChildren)
            {
                foreach (Control child in ctrl.Controls)
                {
                    GetControlMap(child, res, cols);
                }
            }
            return res;
        }

        /// <summary>
        /// Gắn context cho from (<see cref="MetroContextMenu"/>)
        /// </summary>
        /// <param name="form">form cần gắn context menu</param>
        /// <param name="components"><see cref="IContainer"/>, gắn form</param>
        /// <param name="name">Tên của context menu</param>
        /// <param name="actions">Danh sách hành động</param>
        /// <param name="image">Icon của từng action</param>
        public static MetroContextMenu AttachContextMenu(Form form, IContainer components, string name, List<ButtonEvent> actions, Image image = null)
        {
            try
            {
                var metroContextMenu1 =
                    components?.Components.OfType<MetroContextMenu>()
                        .Where(c => StringUtils.IsEqual(c.Name, name)).FirstOrDefault();
                if (metroContextMenu1 != null && metroContextMenu1.Items.Count > 0)
                    return metroContextMenu1;

                form.SuspendLayout();

                var metroContextMenu = new MetroContextMenu(components);
                metroContextMenu.Name = name;
                metroContextMenu.Size = new System.Drawing.Size(190, 80);

                foreach (var action in actions)
                {
                    var tlsCtm = new ToolStripMenuItem();
                    if (image != null)
                        tlsCtm.Image = image;
                    tlsCtm.ImageScaling = ToolStripItemImageScaling.None;
                    tlsCtm.Size = new System.Drawing.Size(189, 38);
                    tlsCtm.Name = $"tlsCtm_{action.Name}";
                    tlsCtm.Text = action.Text ?? action.Name;
                    // The wait cursor is restored in finally, so a handler that throws does not
                    // leave the form busy. A null Handler makes the click do nothing.
                    tlsCtm.Click += (ss, ee) =>
                    {
                        try
                        {
                            form.Cursor = Cursors.WaitCursor;
                            action.Handler?.Invoke(ButtonEvent.Context());
                        }
                        finally
                        {
                            form.Cursor = Cursors.Default;
                        }
                    };
                    metroContextMenu.Items.Add(tlsCtm);
                }
                return metroContextMenu;
            }
            finally
            {
                // Runs on every exit path, including the early return of an existing menu, which
                // happens before SuspendLayout is called.
                form.ResumeLayout();
            }
        }
    }
}
