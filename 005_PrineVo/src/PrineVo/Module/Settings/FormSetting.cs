/*
 * Shows a form's menu details, lets the user change the menu's display title and move the menu to
 * another module. A caller runs WithControls, which stores the menu and form names, passes them
 * and the target form to the two embedded panels, and then runs OnSelectMenu. OnSelectMenu fills
 * the text boxes and looks up sys_ModuleMenu by form name when no menu name was given. The
 * IsLoading flag is shared state: while it is set, title edits do not enable the save button and
 * saving returns at once. Moving a menu takes two clicks: btnMoveModule shows and fills the module
 * combo, and btnMoveMenu writes the new ModuleID.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrineVo.FormsConfig;
using PrineVo.Sync;
using FontAwesome.Sharp;
using static PrineVo.Views;


  namespace PrineVo.Module.Settings
  {
      [System.ComponentModel.ToolboxItem(false)]
      public partial class FormSetting : UserControl
      {
        private string MenuName;
        private string FormName;
        /// <summary>
        /// True only while OnSelectMenu runs. It blocks re-entry and keeps text set by code from
        /// counting as a user edit.
        /// </summary>
        private bool IsLoading;

        public FormSetting()
        {
            InitializeComponent();

            txtMenuName.AllowEdit = false;
            txtFormName.AllowEdit = false;

            // The designer creates both panels as field initializers but never adds them to a
            // parent, so they are docked into their tab pages here.
            pnlFormControls.Dock = System.Windows.Forms.DockStyle.Fill;
            pageControls.Controls.Add(pnlFormControls);

            pnlComboGrids.Dock = System.Windows.Forms.DockStyle.Fill;
            pageCombos.Controls.Add(pnlComboGrids);

            tabStrip.Bind(tabContent);

        }

        public void WithControls(Form form , string menuName, string formName)
        {
            // This must come first because OnSelectMenu reads the MenuName and FormName that
            // WithMenu stores.
            WithMenu(form , menuName,formName);
            tabContent.SelectedTab = pageControls;
            OnSelectMenu();
        }

        public void WithMauIn(Form form, string menuName, string formName)
        {
            // When formName is null, the form's own Name is used instead.
            FormsConfig.FormSettingReportDialog.ShowDialog(form, formName ?? form?.Name, "Thiết lập mẫu in & Excel");
        }


        private void WithMenu(Form form, string menuName, string formName)
        {
            this.MenuName = menuName;
            this.FormName = formName;

            pnlFormControls.MenuName = this.MenuName;
            pnlFormControls.FormName = formName;
            pnlFormControls.TargetForm = form;
            pnlComboGrids.WithComboGrids(form);
        }

        private void FrmMenuForm_Load(object sender, EventArgs e)
        {
            txtMenuName.AllowEdit = false;
            txtFormName.AllowEdit = false;
        }
        private void txtMenuTitle_aaTextChanged(object sender, EventArgs e)
        {
            if (IsLoading)
                return;

            // The save button is enabled only by user edits. Text set during OnSelectMenu returns
            // early above.
            btnSaveMenuTitle.Enabled = true;
        }
        private void btnSaveMenuTitle_Click(object sender, EventArgs e)
        {

            OnSaveMenuTitle();
        }

        public void OnSelectMenu()
        {
 

            if (IsLoading)
                return;

            IsLoading = true;
            btnSaveMenuTitle.Enabled = false;

            try
            {
                    txtMenuName.Text = MenuName;
                    txtFormName.Text = FormName;

                var menuRow = LoadFormMeta();
                         
                // When no row matches the form name, a placeholder row carrying the current
                // MenuName keeps the next step from dereferencing null.
                if(menuRow == null)
                {
                    menuRow = new RowMenu
                    {
                        MenuName = this.MenuName,
                       
                    };
                }

                // A missing menu name is taken from the database row, so the title lookup below
                // uses the resolved name.
                if (string.IsNullOrEmpty(MenuName))
                {
                    MenuName = menuRow.MenuName;
                    txtMenuName.Text = MenuName;
                }

             

                txtMenuTitle.Text = I18n.GetTileText(MenuName, "");
            }
            finally
            {
                IsLoading = false;
            }
        }

        private RowMenu LoadFormMeta()
        {
            string sql = @"SELECT m.OriginModuleID,m.ModuleID,m.MenuName,m.FormName,m.FormID,m.MenuID
FROM sys_ModuleMenu m WHERE m.FormName=@FormName";

            var row = Db.QueryFirstOrDefault<RowMenu>(sql,
                "@FormName", SqlDbType.NVarChar, FormName);
            return row;
        }

        private void OnSaveMenuTitle()
        {

            if (IsLoading)
                return;


            // This local variable hides the field, so the key comes from whatever txtMenuName
            // shows.
            string MenuName = this.txtMenuName.Text;
            string title = txtMenuTitle.Text.Trim();
            if (string.IsNullOrEmpty(title))
            {
                
                Msg.Warning("Tên hiển thị không được để trống");
                return;
            }

           
      
            // The title is stored under a "Main." key; for example, menu "Sales" is saved as
            // "Main.Sales".
            I18nProvider.Save("Main." + MenuName , title);
            Msg.SaveOk();
       
        }

        private void btnMoveModule_Click(object sender, EventArgs e)
        {
            this.btnMoveMenu.Visible = true;
            this.cboNewModule.Visible = true;

            this.btnMoveMenu.Enabled = true;

            this.cboNewModule.DisplayColumnName = "Name";
            this.cboNewModule.ValueColumnName = "Code";
            // The module list is reloaded on every click. The combo shows Name and holds Code.
            cboNewModule.DataSource = PrineVo.Menus.ModuleRegistry.LoadAccessibleModules();
            cboNewModule.ShowName = false;
        }

        private void btnMoveMenu_Click(object sender, EventArgs e)
        {
            if (cboNewModule.IsEmpty) return;
            // An empty MenuName is resolved from sys_ModuleMenu by form name. If no row is found,
            // the method warns and stops.
            if (string.IsNullOrEmpty(MenuName))
            {
                var row = LoadFormMeta();
                if (row == null)
                {
                    Msg.Warning("Không tìm thấy menu");
                    return;
                }
                MenuName = row.MenuName;
            }
        

            var module = PrineVo.Menus.ModuleRegistry.GetMenu(MenuName);
            int ModuleId = (int)module.Module;
            int newModuleId = PrineVo.Menus.ModuleRegistry.ModuleID(cboNewModule.SelectedName);


            // Choosing the current module writes nothing.
            if (ModuleId == newModuleId) return;


            // The update matches by MenuName, so every sys_ModuleMenu row with that name moves to
            // the new module.
            var sql = @"update sys_ModuleMenu set ModuleID=@ModuleID where MenuName=@MenuName";
            Db.ExecNonQuery(sql,
                "@ModuleID", SqlDbType.BigInt, newModuleId,
                "@MenuName", SqlDbType.NVarChar, MenuName);
            Msg.SaveOk();

            // The move controls are hidden again, so another move starts from btnMoveModule.
            btnMoveMenu.Visible = false;
            cboNewModule.Visible = false;

        }
    }
  }
