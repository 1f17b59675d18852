/*
 * Lets a user edit the control records of one form or menu, stored in sys_ModuleControl, and each
 * control's extra settings, stored in sys_ModuleControlExt. On load it fills the three panel combo
 * boxes with enum values. It then reads the controls, splits them by name prefix into a buttons
 * grid and an inputs grid, and loads the field settings into dicFields. Selecting a row in either
 * grid copies that control's values into the side panel and sets selectedControlID, which the
 * single save writes back. Editing a grid enables the bulk save, which writes both grid tables and
 * their titles and then reloads everything.
 */
using TalriRo;
using TalriRo.Routines;
using WelteRex;
using PrineVo.Forms;
using PrineVo.Sync;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using static PrineVo.Views;

namespace PrineVo.FormsConfig
{
    public partial class FormSettingControl : UserControl
    {
        /// <summary>
        /// When non-empty, MenuName takes precedence over FormName in GetControls. FormName is
        /// still the key for every i18n lookup and save, whichever one is set.
        /// </summary>
        public string MenuName { set; get; }
        public string FormName { set; get; }
        /// <summary>
        /// Field settings keyed by control name. LoadFormSetting replaces this on every load, and
        /// the selection handlers add blank entries for names it lacks.
        /// </summary>
        Dictionary<string, RowFieldSetting> dicFields = new Dictionary<string, RowFieldSetting>();
        /// <summary>
        /// ControlID of the row last selected in either grid. SaveControlExt returns without saving
        /// while this is zero or negative.
        /// </summary>
        long selectedControlID;

        public FormSettingControl()
        {
            InitializeComponent();
        }

        #region Control event
        private void FormSettingControl_Load(object sender, System.EventArgs e)
        {
            txtSearchControl.g = gButtons;
            // The selection handlers later set each combo's Text from an enum's ToString, so those
            // texts match the names of these listed values.
            var menu_topic = new List<FieldCategory>() { FieldCategory.topLeft, FieldCategory.topRight, FieldCategory.bottomLeft, FieldCategory.bottomRight };
            this.cboGroup.DataSource = menu_topic;

            var menu_topic2 = new List<FieldInputType>() { FieldInputType.text, FieldInputType.number, FieldInputType.checkbox, FieldInputType.combobox, FieldInputType.dropdown, FieldInputType.multi_combobox, FieldInputType.date, FieldInputType.datetime, FieldInputType.button };
            this.cboInputType.DataSource = menu_topic2;

            var menu_topic3 = new List<FieldWidth>() { FieldWidth.half, FieldWidth.full, FieldWidth.oneThird, FieldWidth.twoThird, FieldWidth.custom };
            this.cboWidth.DataSource = menu_topic3;

            this.LoadFormControl();

            Utils.Run(() =>
            {
                // Removes label and link records that have HasAcl=0. It is handed to Utils.Run
                // only after LoadFormControl has filled the grids, so any 'lnk' rows already
                // copied into the inputs grid stay there until the next load.
                Db.ExecNonQuery("delete from sys_ModuleControl where HasAcl=0 and (ControlName like 'lbl%' or ControlName like 'lnk%')");
            });
        }

        /// <summary>
        /// Starting an edit in either grid enables the bulk save button. OnSaveFormControl disables
        /// it again.
        /// </summary>
        private void gButtons_StartEdit(object sender, RowColEventArgs e)
        {
            btnSaveFormControl.Enabled = true;
        }

        private void gInputs_StartEdit(object sender, RowColEventArgs e)
        {
            btnSaveFormControl.Enabled = true;
        }

        private void btnSaveFormControl_Click(object sender, EventArgs e)
        {
            OnSaveFormControl();
        }

        #endregion

        #region Load
        /// <summary>
        /// One query result is split by setting RowFilter on its shared DefaultView twice, and
        /// ToTable copies the rows visible at that moment. For example, 'btnSave' and 'tlsPrint' go
        /// to gButtons, 'txtCode' goes to gInputs, and 'lblCode' appears in neither grid.
        /// </summary>
        public void LoadFormControl()
        {
            var dt = this.GetControls();

            // Buttons
            dt.DefaultView.RowFilter = "ControlName like 'btn%' or ControlName like 'tls%'";
            var dtButtons = dt.DefaultView.ToTable();
            // Puts the copied rows in the Unchanged state, so only later grid edits count as
            // changes to the table.
            dtButtons.AcceptChanges();

            // Inputs
            dt.DefaultView.RowFilter = "ControlName not like 'btn%' and ControlName not like 'tls%' and ControlName not like 'lbl%'";
            var dtInputs = dt.DefaultView.ToTable();
            dtInputs.AcceptChanges();

            gButtons.Redraw = false;
            gButtons.DataSource = dtButtons;
            gButtons.Options.HideColumns("ControlID", "ModuleID", "FormID");
            gButtons.FormatGridView();
            gButtons.Column("Enabled").Width(60).AllowEdit(true).Caption("View");
            gButtons.Column("HasAcl").Caption("Phân quyền").Width(60);
            gButtons.Column("ControlName").Caption("Control").Width(150).AllowEdit(true);
            gButtons.Column("Title").Caption("Tên control").Width(230);

            gInputs.Redraw = false;
            gInputs.DataSource = dtInputs;
            gInputs.Options.HideColumns("ControlID", "ModuleID", "FormID");
            gInputs.FormatGridView();
            gInputs.Column("Enabled").Width(60).AllowEdit(true).Caption("View");
            gInputs.Column("HasAcl").Caption("Phân quyền").Width(60);
            gInputs.Column("ControlName").Caption("Control").Width(150).AllowEdit(true);
            gInputs.Column("Title").Caption("Tên control").Width(230);

            // Runs after the grids are bound, so dicFields is refreshed on every reload, including
            // the reloads after each save.
            this.LoadFormSetting();
        }

        /// <summary>
        /// The menu path returns the controls of every FormID linked to MenuName. The form path
        /// joins on FormName. Both leave Title empty in SQL and then fill it from the remote texts
        /// by ControlName.
        /// </summary>
        DataTable GetControls()
        {
            DataTable tblControls;

            if (!string.IsNullOrEmpty(this.MenuName))
            {
                var query = @"WITH menu AS (SELECT DISTINCT FormID, FormName FROM sys_ModuleMenu WHERE MenuName=@MenuName)
, formControls AS (
 SELECT * FROM sys_ModuleControl WHERE FormID IN (SELECT FormID FROM sys_ModuleMenu WHERE MenuName=@MenuName)
)
SELECT c.ControlID,c.ModuleID,c.FormID,c.Enabled,
    c.HasAcl,c.ControlName,Title=''
FROM formControls c
  LEFT JOIN menu m ON c.FormID=m.FormID 
ORDER BY c.HasAcl desc";
                tblControls = Db.QueryReturnTable(query, "@MenuName", SqlDbType.NVarChar, this.MenuName);
            }
            else
            {
                var query = @"SELECT c.ControlID,c.ModuleID,c.FormID,c.Enabled,
    c.HasAcl,c.ControlName,Title=''
FROM sys_ModuleControl c
  INNER JOIN sys_ModuleMenu m ON c.FormID = m.FormID
WHERE m.FormName = @FormName
ORDER BY c.HasAcl desc";
                tblControls = Db.QueryReturnTable(query, "@FormName", SqlDbType.NVarChar, this.FormName);
            }

            var remoteI18ns = I18nProvider.GetRemoteTexts(FormName);
            foreach (DataRow r in tblControls.Rows)
            {
                var controlName = CoreCols.GetString("ControlName", r);
                string title;
                remoteI18ns.TryGetValue(controlName, out title);
                r["Title"] = title;
            }
            // Keeps the Title fill from counting as row changes before the table is bound.
            tblControls.AcceptChanges();
            return tblControls;
        }

        void LoadFormSetting()
        {
            // Titles from the local texts replace the repository titles only when they are
            // non-empty. Otherwise the repository title stays.
            this.dicFields = new RemoteFormControlRepository().GetFields(MenuName, FormName);
            var localI18ns = I18nProvider.GetTexts(FormName);
            foreach (var field in this.dicFields)
            {
                string title;
                localI18ns.TryGetValue(field.Key, out title);
                if (!string.IsNullOrEmpty(title))
                {
                    field.Value.Title = title;
                }
            }
        }

        #endregion

        #region Save
        /// <summary>
        /// Each grid runs aaDeleteRowNull before its table is read. Titles from both grids go into
        /// one dictionary, and rows with an empty ControlName are skipped. When a name appears in
        /// both grids, the inputs grid is read second, so its title wins.
        /// </summary>
        void OnSaveFormControl()
        {
            this.gButtons.aaDeleteRowNull();
            var dtButtons = this.gButtons.Table;

            var dicTitles = new Dictionary<string, string>();
            if (dtButtons != null)
            {
                foreach (DataRow r in dtButtons.Rows)
                {
                    var controlName = CoreCols.GetString("ControlName", r);
                    if (string.IsNullOrEmpty(controlName))
                        continue;
                    dicTitles[controlName] = CoreCols.GetString("Title", r);
                }
                // Each grid table is written back through its own ExecTran call, separate from the
                // other grid's.
                Db.ExecTran(db =>
                {
                    db.UpdateTable("select * from sys_ModuleControl", dtButtons);
                });
            }

            this.gInputs.aaDeleteRowNull();
            var dtInputs = this.gInputs.Table;
            if (dtInputs != null)
            {
                foreach (DataRow r in dtInputs.Rows)
                {
                    var controlName = CoreCols.GetString("ControlName", r);
                    if (string.IsNullOrEmpty(controlName))
                        continue;
                    dicTitles[controlName] = CoreCols.GetString("Title", r);
                }
                Db.ExecTran(db =>
                {
                    db.UpdateTable("select * from sys_ModuleControl", dtInputs);
                });
            }
            I18nProvider.Save(FormName, dicTitles);
            btnSaveFormControl.Enabled = false;
            Msg.SaveOk();
            // The reload rebuilds both grid tables and dicFields from the stored data.
            this.LoadFormControl();
        }

        #endregion

        #region Control event
        /// <summary>
        /// Writes the side panel to the single control given by selectedControlID. It reuses that
        /// control's first sys_ModuleControlExt row, or adds a new row when none exists.
        /// </summary>
        void SaveControlExt()
        {
            if (selectedControlID <= 0)
                return;

            var dt = Db.QueryReturnTable("select * from sys_ModuleControlExt where ControlID=@ControlID", "@ControlID", SqlDbType.BigInt, selectedControlID);
            if (dt.Rows.Count <= 0)
            {
                dt.Rows.Add(dt.NewRow());
            }
            var r = dt.Rows[0];
            // When parsing fails, labelWidth is 0. For example, "120" stores 120, while "abc" or
            // an empty box stores 0.
            int.TryParse(txtLabelWidth.Text, out int labelWidth);
            r["ControlID"] = selectedControlID;
            r["DefaultValue"] = txtDefaultValue.Text;
            r["Format"] = this.txtFormat.Text;
            r["LabelWidth"] = labelWidth;
            // The three combo texts are stored as strings, which are the enum names shown in the
            // lists.
            r["Category"] = cboGroup.Text;
            r["Input"] = cboInputType.Text;
            r["Width"] = cboWidth.Text;
            // The ext row and the Enabled and HasAcl flags of sys_ModuleControl are written inside
            // the same ExecTran call.
            Db.ExecTran(db =>
            {
                db.UpdateTable("select * from sys_ModuleControlExt", dt);
                db.ExecNonQuery(@"update sys_ModuleControl set Enabled=@Enabled, HasAcl=@HasAcl
where ControlID=@ControlID",
"@Enabled", SqlDbType.Bit, this.togEnabled.Checked, "@HasAcl", SqlDbType.Bit, this.togHasAcl.Checked, "@ControlID", SqlDbType.BigInt, selectedControlID);
            });
            // The title is saved under the key FormName + "." + control name. For example, form
            // 'Orders' with control 'txtCode' gives 'Orders.txtCode'.
            I18nProvider.Save(this.FormName + "." + this.txtControlName.Text, txtTitle.Text);
            this.LoadFormControl();
            Msg.SaveOk();
        }

        private void btnSaveSingle_Click(object sender, EventArgs e)
        {
            SaveControlExt();
        }

        #endregion

        /// <summary>
        /// Fills the panel from the current gButtons row and that control's RowFieldSetting. For a
        /// name not yet in dicFields, a blank setting is stored with the ControlID taken from the
        /// grid row.
        /// </summary>
        private void gButtons_AfterSelChange(object sender, RangeEventArgs e)
        {
            var controlName = CoreCols.GetString("ControlName", gButtons);

            this.dicFields.TryGetValue(controlName, out var rf);
            togEnabled.Checked = CoreCols.GetBool("Enabled", gButtons);
            togHasAcl.Checked = CoreCols.GetBool("HasAcl", gButtons);
            txtTitle.Text = CoreCols.GetString("Title", gButtons);

            if (rf == null)
            {
                rf = new RowFieldSetting();
                this.dicFields[controlName] = rf;
                rf.ControlID = CoreCols.GetLong("ControlID", gButtons);
            }
            // For a control already in dicFields, the ControlID comes from the loaded setting, not
            // from the grid row.
            this.selectedControlID = rf.ControlID;
            txtControlName.Text = controlName;
            txtLabelWidth.Text = rf.LabelWidth.ToString() ?? "";
            txtDefaultValue.Text = rf.DefaultValue;
            txtFormat.Text = rf.Format;
            cboGroup.Text = rf.Category.ToString() ?? "";
            cboInputType.Text = rf.Input.ToString() ?? "";
            cboWidth.Text = rf.Width.ToString() ?? "";
        }

        /// <summary>
        /// Works the same way as gButtons_AfterSelChange, but for gInputs. Both handlers write the
        /// same panel fields and selectedControlID, so whichever grid was selected last decides the
        /// control that btnSaveSingle saves.
        /// </summary>
        private void gInputs_AfterSelChange(object sender, RangeEventArgs e)
        {
            var controlName = CoreCols.GetString("ControlName", gInputs);
            this.dicFields.TryGetValue(controlName, out var rf);
            togEnabled.Checked = CoreCols.GetBool("Enabled", gInputs);
            togHasAcl.Checked = CoreCols.GetBool("HasAcl", gInputs);
            txtTitle.Text = CoreCols.GetString("Title", gInputs);

            if (rf == null)
            {
                rf = new RowFieldSetting();
                this.dicFields[controlName] = rf;
                rf.ControlID = CoreCols.GetLong("ControlID", gInputs);
            }
            this.selectedControlID = rf.ControlID;
            txtControlName.Text = controlName;
            txtLabelWidth.Text = rf.LabelWidth.ToString() ?? "";
            txtDefaultValue.Text = rf.DefaultValue;
            txtFormat.Text = rf.Format;
            cboGroup.Text = rf.Category.ToString() ?? "";
            cboInputType.Text = rf.Input.ToString() ?? "";
            cboWidth.Text = rf.Width.ToString() ?? "";
        }
    }
}
