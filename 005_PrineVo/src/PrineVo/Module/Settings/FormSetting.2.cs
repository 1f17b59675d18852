/*
 * A settings panel for one menu and form that switches pnlMain between three sub-panels: form
 * controls, print templates (MauIn) and combo grids. A caller first calls a WithXxx method, which
 * stores the menu and form names, passes them to the sub-panels and checks a radio. The radio's
 * CheckedChanged runs OnSelectMenu, which fills the header from sys_ModuleMenu and the I18n title,
 * then shows the chosen panel. The header saves the menu's display title through I18nProvider and
 * moves the menu to another module by updating sys_ModuleMenu. MenuForm hosts a fresh FormSetting
 * for each menu it shows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.Module.Settings
{
    [ToolboxItem(false)]
    public partial class FormSetting : UserControl
    {
        /// <summary>
        /// This may be empty on entry; OnSelectMenu and btnMoveMenu_Click then fill it from the
        /// sys_ModuleMenu row found by FormName.
        /// </summary>
        private string MenuName;
        private string FormName;
        /// <summary>
        /// This is true while OnSelectMenu fills the fields, so text set by code does not enable
        /// the save button and nested selections return at once.
        /// </summary>
        private bool IsLoading;

        public enum LoadType
        {
            NA, Form, MauIn, Grid
        }

        /// <summary>
        /// The sub-panels are created once per FormSetting and are added to pnlMain only when first
        /// shown. LoadPanel finds them by Name, so the three names must differ.
        /// </summary>
        FormsConfig.FormSettingControl pnlFormControls = new FormsConfig.FormSettingControl() { Name = "pnlFormControls" };
        FormsConfig.FormSettingCombo pnlComboGrids = new FormsConfig.FormSettingCombo() { Name = "pnlComboGrids" };
        FormsConfig.FormSettinReportFile pnlReportFiles = new FormsConfig.FormSettinReportFile() { Name = "pnlReportFiles" };

        public FormSetting()
        {
            InitializeComponent();
        }

        public void WithControls(Form form, string menuName, string formName)
        {
            WithMenu(form, menuName, formName);
            // Setting Checked raises CheckedChanged only when the value changes. The Designer
            // leaves every radio unchecked, so on a new FormSetting the first check loads the
            // panel.
            radControls.Checked = true;
        }

        public void WithMauIn(Form form, string menuName, string formName)
        {
            WithMenu(form, menuName, formName);
            radReportFiles.Checked = true;
        }

        /// <summary>
        /// The panel now shown, by its radio.
        /// </summary>
        public LoadType SelectedLoad => radReportFiles.Checked ? LoadType.MauIn : radComboGrids.Checked ? LoadType.Grid : radControls.Checked ? LoadType.Form : LoadType.NA;

        /// <summary>
        /// Sets the menu and form, then shows the given panel (the controls panel for Form or NA).
        /// </summary>
        public void WithMenu(Form form, string menuName, string formName, LoadType load)
        {
            WithMenu(form, menuName, formName);
            if (load == LoadType.MauIn) radReportFiles.Checked = true;
            else if (load == LoadType.Grid) radComboGrids.Checked = true;
            else radControls.Checked = true;
        }

        /// <summary>
        /// The names must be set before any radio is checked, because the CheckedChanged handler
        /// reads MenuName and FormName through OnSelectMenu.
        /// </summary>
        private void WithMenu(Form form, string menuName, string formName)
        {
            this.MenuName = menuName;
            this.FormName = formName;
            this.pnlFormControls.MenuName = MenuName;
            this.pnlFormControls.FormName = formName;
            this.pnlReportFiles.FormName = formName;
            this.pnlComboGrids.WithComboGrids(form);
        }

        private void FrmMenuForm_Load(object sender, EventArgs e)
        {
            // The menu and form names are shown read-only; only the title box is editable.
            txtMenuName.AllowEdit = false;
            txtFormName.AllowEdit = false;
        }

        private void txtMenuTitle_aaTextChanged(object sender, EventArgs e)
        {
            if (IsLoading) return;
            btnSaveMenuTitle.Enabled = true;
        }

        private void btnSaveMenuTitle_Click(object sender, EventArgs e)
        {
            OnSaveMenuTitle();
        }

        public void OnSelectMenu(Control panel)
        {
            if (IsLoading) return;
            IsLoading = true;
            // Saving stays disabled until the user edits the title after this load.
            btnSaveMenuTitle.Enabled = false;
            try
            {
                txtMenuName.Text = MenuName;
                txtFormName.Text = FormName;

                // LoadFormMeta gives null when no sys_ModuleMenu row has this FormName. The
                // fallback row carries the current MenuName, so an empty name stays empty.
                var row = LoadFormMeta();
                if (row == null)
                {
                    row = new Sync.RowMenu { MenuName = MenuName };
                }

                // Example: WithControls(form, "", "frmA") takes MenuName from the row whose
                // FormName is frmA.
                if (string.IsNullOrEmpty(MenuName))
                {
                    MenuName = row.MenuName;
                    txtMenuName.Text = MenuName;
                }

                txtMenuTitle.Text = I18n.GetTileText(MenuName, "");
                this.LoadPanel(panel);
            }
            finally
            {
                // Resetting in finally keeps an exception from leaving the panel ignoring every
                // later selection and edit.
                IsLoading = false;
            }
        }

        private Sync.RowMenu LoadFormMeta()
        {
            string commandText = @"SELECT m.OriginModuleID,m.ModuleID,m.MenuName,m.FormName,m.FormID,m.MenuID
FROM sys_ModuleMenu m WHERE m.FormName=@FormName";
            return Db.QueryFirstOrDefault<Sync.RowMenu>(commandText, "@FormName", SqlDbType.NVarChar, FormName);
        }

        private void OnSaveMenuTitle()
        {
            if (IsLoading) return;
            string menuName = txtMenuName.Text;
            // The title is trimmed, so a title of only spaces counts as empty and is refused with
            // a warning.
            string t = txtMenuTitle.Text.Trim();

            if (string.IsNullOrEmpty(t))
            {
                Views.Msg.Warning("Tên hiển thị không được để trống", null);
                return;
            }

            // The title is stored under "Main." plus the name in the read-only menu box, which
            // OnSelectMenu filled.
            I18nProvider.Save("Main." + menuName, t);
            Views.Msg.SaveOk(null);
        }

        private void btnMoveModule_Click(object sender, EventArgs e)
        {
            // Shows the module picker and its OK button. The picker lists LoadAccessibleModules,
            // showing Name and using Code as the value.
            btnMoveMenu.Visible = true;
            cboNewModule.Visible = true;
            btnMoveMenu.Enabled = true;

            cboNewModule.DisplayColumnName = "Name";
            cboNewModule.ValueColumnName = "Code";
            cboNewModule.DataSource = Menus.ModuleRegistry.LoadAccessibleModules();
            cboNewModule.ShowName = false;
        }

        private void btnMoveMenu_Click(object sender, EventArgs e)
        {
            // Nothing is done when no module is chosen.
            if (cboNewModule.IsEmpty) return;

            if (string.IsNullOrEmpty(MenuName))
            {
                var row = LoadFormMeta();
                if (row == null)
                {
                    Views.Msg.Warning("Không tìm thấy menu", null);
                    return;
                }
                MenuName = row.MenuName;
            }

            // When the chosen module is the menu's current one, the method returns before writing
            // and leaves the picker visible.
            var menuInfo = Menus.ModuleRegistry.GetMenu(MenuName);
            int oldModuleId = (int)menuInfo.Module;
            int newModuleId = Menus.ModuleRegistry.ModuleID(cboNewModule.SelectedName);
            if (oldModuleId == newModuleId) return;

            string commandText = "update sys_ModuleMenu set ModuleID=@ModuleID where MenuName=@MenuName";
            // Every sys_ModuleMenu row with this MenuName gets the new ModuleID.
            Db.ExecNonQuery(commandText, "@ModuleID", SqlDbType.BigInt, newModuleId, "@MenuName", SqlDbType.NVarChar, MenuName);
            Views.Msg.SaveOk(null);
            btnMoveMenu.Visible = false;
            cboNewModule.Visible = false;
        }

        private void LoadPanel(Control panel)
        {
            // Hides every other child so that only the chosen panel shows.
            foreach (Control item in pnlMain.Controls)
            {
                if (item != panel)
                {
                    item.Visible = false;
                }
            }

            // The panel is docked and added only once, checked by its Name; later calls just show
            // it again.
            if (!pnlMain.Controls.ContainsKey(panel.Name))
            {
                panel.Dock = DockStyle.Fill;
                pnlMain.Controls.Add(panel);
            }
            panel.Visible = true;
        }

        private void radControls_CheckedChanged(object sender, EventArgs e)
        {
            OnSelectMenu(pnlFormControls);
        }

        private void radReportFiles_CheckedChanged(object sender, EventArgs e)
        {
            OnSelectMenu(pnlReportFiles);
        }

        private void radComboGrids_CheckedChanged(object sender, EventArgs e)
        {
            OnSelectMenu(pnlComboGrids);
        }
    }

    /// <summary>
    /// Window form of the settings panel <see cref="FormSetting"/>, as ModuleMenu embeds it: each
    /// menu chosen gets a fresh panel, opened on the tab the user had open before.
    /// </summary>
    public class MenuForm : Form
    {
        /// <summary>
        /// This is replaced on each WithMenu; the old panel is removed and disposed along with the
        /// sub-panels it holds.
        /// </summary>
        private FormSetting setting;

        /// <param name="embedded">Shown inside another window: no border of its own.</param>
        public MenuForm(bool embedded)
        {
            if (embedded) FormBorderStyle = FormBorderStyle.None;
        }

        /// <summary>
        /// The tab open now (Form until a menu is shown).
        /// </summary>
        public FormSetting.LoadType SelectTabForm => setting == null ? FormSetting.LoadType.Form : setting.SelectedLoad;

        public void WithMenu(Form form, string menuName, string formName, FormSetting.LoadType load)
        {
            // Layout is suspended while the old panel is swapped for the new one, and resumed in
            // finally even if loading throws.
            SuspendLayout();
            try
            {
                if (setting != null)
                {
                    Controls.Remove(setting);
                    setting.Dispose();
                }
                setting = new FormSetting { Dock = DockStyle.Fill };
                Controls.Add(setting);
                setting.WithMenu(form, menuName, formName, load);
            }
            finally { ResumeLayout(); }
        }
    }
}
