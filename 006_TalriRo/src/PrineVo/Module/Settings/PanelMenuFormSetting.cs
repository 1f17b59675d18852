/*
 * Lets the user pick a module, lists that module's enabled menus in a grid grouped by position,
 * and shows a settings editor for the form behind the selected menu. Load fills the module combo
 * and then clears IsLoading. Choosing a module runs OnSelectModule, which queries and filters the
 * menu rows, rebuilds the grid and then calls OnSelectMenu. A grid selection change posts
 * OnSelectMenu to the message loop. That method builds a fresh FormSetting and a new instance of
 * the menu's form type. Exactly one target form is alive at a time, and it is disposed on every
 * switch and when the handle is destroyed.
 */
using TalriRo;
using TalriRo.HeThong;
using PrineVo.Menus;
using static PrineVo.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Module.Settings
{
    [ToolboxItem(false)]
    public class PanelMenuFormSetting : UserControl
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gate that stays true until Load has filled the combo. While it is true, both
        /// OnSelectModule and OnSelectMenu return at once, so the item change raised by
        /// SelectFirstItem runs no query before the detail control exists.
        /// </summary>
        private bool IsLoading = true;
        /// <summary>
        /// Detail host that RecreateDetail replaces on each menu switch. OnSelectMenu does nothing
        /// while it is null.
        /// </summary>
        private FormSetting mnfDetail = null;
        // Form của menu đang được thiết lập.
        // Dispose khi switch menu hoặc panel bị dispose để tránh leak.
        private Form targetForm = null;
        /// <summary>
        /// Name of the menu whose form is currently shown. It is reset to null on any failure, so
        /// selecting the same menu again retries instead of being skipped.
        /// </summary>
        private string currentMenu = null;
        public PanelMenuFormSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The grid is loaded by the explicit OnSelectModule call at the end, because the item
        /// change raised during SelectFirstItem was ignored while IsLoading was still true.
        /// </summary>
        private void FrmMenuForm_Load(object sender, EventArgs e)
        {
            cboModule.DisplayColumnName = "Name";
            cboModule.ValueColumnName = "Code";
            cboModule.WithFetchTable(() => ModuleRegistry.LoadAccessibleModules());
            cboModule.ShowName = false;
            cboModule.SelectFirstItem();
            IsLoading = false;
            RecreateDetail();
            OnSelectModule();
        }

        /// <summary>Cleanup form đang thiết lập khi handle của panel bị hủy.</summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            DisposeTargetForm();
            base.OnHandleDestroyed(e);
        }

        private void cboModule_aaItemChanged(object sender, EventArgs e)
        {
            OnSelectModule();
        }

        /// <summary>
        /// BeginInvoke throws when the control has no window handle, so selection changes raised
        /// before the handle exists are dropped.
        /// </summary>
        private void gMenu_SelectionChanged(object sender, EventArgs e)
        {
            // Defer to next message-loop tick để row hiện tại của grid đã được cập nhật.
            if (IsHandleCreated)
                BeginInvoke(new Action(OnSelectMenu));
        }

        private void OnSelectModule()
        {
            if (IsLoading) return;
            // Mỗi menu = 1 row (group by theo menu và form).
            const string sql = @"SELECT m.MenuName,MenuTitle=replace(isnull(lm.I18nCaption,m.MenuName),CHAR(13) +
CHAR(10),''),FormName=f.ControlName,FormID=f.ControlID,m.MenuID
FROM sys_ModuleControl f
  inner join sys_ModuleMenu m on f.ControlID=m.FormID and m.Enabled=1
  left join sys_I18n lm on m.MenuName=lm.I18nCode
WHERE f.FormID=0 and m.ModuleID = @modID
group by m.MenuName, isnull(lm.I18nCaption,m.MenuName), f.ControlName, f.ControlID,m.MenuID
 order by isnull(lm.I18nCaption,m.MenuName)";
            // An unknown module code leaves the grid as it was.
            var mod = ModuleRegistry.Module(cboModule.SelectedValue);
            if (mod is null) return;

            DataTable dtModuleForm;
            try
            {
                dtModuleForm = Db.QueryReturnTable(sql, "@modID", SqlDbType.NVarChar, mod.ModuleID);
            }
            catch (Exception ex)
            {
                log.ErrorException($"Load menu phân hệ {mod.ModuleID}", ex);
                Msg.Error("Không tải được danh sách menu: " + ex.Message, null);
                return;
            }

            // A row whose menu the module does not contain is kept only when the registry knows a
            // non-empty menu with that name. Every other such row is marked deleted.
            var rowNotInModules = dtModuleForm.AsEnumerable()
                    .Where(row => !mod.Contains(CoreCols.GetString("MenuName", row)))
                    .ToList();
            foreach (var r in rowNotInModules)
            {
                var mnu = ModuleRegistry.GetMenu(CoreCols.GetString("MenuName", r));
                if (mnu != null && !mnu.IsEmpty) continue;
                r.Delete();
            }
            // Physically removes the deleted rows, so the loop below never reads a deleted row,
            // which would throw.
            dtModuleForm.AcceptChanges();

            // Cột "Position" hiển thị vị trí của từng menu trong phân hệ.
            // Menu không có trong phân hệ → "Top".
            DataColumn pos = dtModuleForm.AddColumn("Position");
            // Moves Position to the first column so it can drive the grouping.
            pos.SetOrdinal(0);
            foreach (DataRow r in dtModuleForm.Rows)
            {
                var name = CoreCols.GetString("MenuName", r);
                var menu = mod.GetMenu(name);
                if (menu != null)
                {
                    r["Position"] = mod.PositionTitle(menu.Position);
                    if (!menu.IsEmpty)
                        CoreCols.SetValue("MenuTitle", r, menu.Title);
                }
                else
                    r["Position"] = "Top";
            }

            DataView dv = dtModuleForm.DefaultView;
            // Sorts as text, Position descending and then title ascending. ToTable below copies
            // the rows in this order, so the grid gets a sorted copy rather than the view.
            dv.Sort = "Position desc,MenuTitle asc";
            // Tắt vẽ lại trong lúc cấu hình grid để giảm flicker.
            gMenu.Redraw = false;
            try
            {
                gMenu.AllowEditing = false;
                gMenu.AllowAddNew = false;
                gMenu.AllowDelete = false;
                gMenu.GroupBy("Position").TreeOn("MenuTitle");
                gMenu.Options.HideColumns("Position", "MenuName", "FormName", "FormID", "MenuID");
                gMenu.WithShowOnGroup("MenuTitle", "Position", 1);
                gMenu.DataSource = dv.ToTable();
                gMenu.FormatGridView();
                gMenu.Column("MenuName").Display(false).Caption("Menu").Width(100);
                gMenu.Column("MenuTitle").Caption("Tên menu").Width(150);
                foreach (var col in new[] { "FormName", "FormID", "MenuID" })
                    gMenu.Column(col).Display(false);
            }
            finally
            {
                gMenu.Redraw = true;
            }
            // Shows the first row's form, unless that menu is already the one displayed.
            OnSelectMenu();
        }

        private void OnSelectMenu()
        {
            if (IsLoading || mnfDetail is null) return;
            // Không có row nào được chọn (grid trống) → giữ form cũ.
            string menuName = gMenu.Rows.Count > 0 ? CoreCols.GetString("MenuName", gMenu) : null;
            string formName = gMenu.Rows.Count > 0 ? CoreCols.GetString("FormName", gMenu) : null;
            if (string.IsNullOrEmpty(menuName) || string.IsNullOrEmpty(formName)) return;
            if (menuName == currentMenu) return; // Skip same-menu re-entry

            var menu = ModuleRegistry.GetMenu(menuName);
            var formType = menu?.MenuFormType;
            // A menu with no form type, or one that does not derive from Form, hides the detail
            // panel and clears currentMenu.
            if (formType is null || !typeof(Form).IsAssignableFrom(formType))
            {
                currentMenu = null;
                mnfDetail.Visible = false;
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                // The old form is disposed and the detail host rebuilt before the new form is
                // created. The new form therefore never shares a host with controls left over from
                // the previous one.
                DisposeTargetForm();
                RecreateDetail();
                // Needs a public parameterless constructor. Any exception from creating the form
                // or from WithControls is logged, the detail panel is hidden and the user is shown
                // the message.
                targetForm = (Form)Activator.CreateInstance(formType);
                mnfDetail.WithControls(targetForm, menuName, formName);
                mnfDetail.Visible = true;
                currentMenu = menuName;
            }
            catch (Exception ex)
            {
                log.ErrorException("Mở thiết lập form " + formName, ex);
                currentMenu = null;
                mnfDetail.Visible = false;
                Msg.Error($"Không mở được thiết lập của form [{formName}]: {ex.Message}", null);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Removes and disposes the previous FormSetting, then adds a new hidden one docked to fill
        /// pnlWrapper. Layout is suspended so the swap causes one layout pass.
        /// </summary>
        private void RecreateDetail()
        {
            pnlWrapper.SuspendLayout();
            try
            {
                if (mnfDetail != null)
                {
                    pnlWrapper.Controls.Remove(mnfDetail);
                    mnfDetail.Dispose();
                }
                mnfDetail = new FormSetting { Text = "", Dock = DockStyle.Fill, Visible = false };
                pnlWrapper.Controls.Add(mnfDetail);
            }
            finally { pnlWrapper.ResumeLayout(); }
        }

        /// <summary>
        /// Can be called twice: the field is nulled after disposal, so a second call does nothing.
        /// A dispose failure is logged and not rethrown.
        /// </summary>
        private void DisposeTargetForm()
        {
            if (targetForm != null)
            {
                try { targetForm.Dispose(); }
                catch (Exception ex) { log.ErrorException("Dispose form thiết lập", ex); }
                targetForm = null;
            }
        }

        /// <summary>
        /// Releases only the designer container. The target form is disposed earlier, through
        /// OnHandleDestroyed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// In the layout, crdMenu (module combo over the menu grid) docks left, pnlGap is a
        /// 12-pixel spacer, and crdChiTiet fills the rest, holding the scrollable pnlWrapper that
        /// hosts the detail control.
        /// </summary>
        private FlatGrid gMenu;
        private Panel pnlGapMenu;
        private SydaraComboBox cboModule;
        private SettingCard crdMenu;
        private Panel pnlGap;
        private Panel pnlWrapper;
        private SettingCard crdChiTiet;
        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            gMenu = new FlatGrid();
            pnlGapMenu = new Panel();
            cboModule = new SydaraComboBox();
            crdMenu = new SettingCard();
            pnlGap = new Panel();
            pnlWrapper = new Panel();
            crdChiTiet = new SettingCard();
            pnlGapMenu.SuspendLayout();
            crdMenu.SuspendLayout();
            pnlGap.SuspendLayout();
            pnlWrapper.SuspendLayout();
            crdChiTiet.SuspendLayout();
            SuspendLayout();
            // 
            // gMenu
            // 
            gMenu.aaColNotNull = "";
            gMenu.Dock = DockStyle.Fill;
            gMenu.ExtendLastCol = true;
            gMenu.Name = "gMenu";
            gMenu.Size = new System.Drawing.Size(400, 400);
            gMenu.TabIndex = 1;
            gMenu.SelectionChanged += new EventHandler(gMenu_SelectionChanged);
            // 
            // pnlGapMenu
            // 
            pnlGapMenu.Dock = DockStyle.Top;
            pnlGapMenu.Name = "pnlGapMenu";
            pnlGapMenu.Size = new System.Drawing.Size(10, 10);
            pnlGapMenu.TabIndex = 2;
            // 
            // cboModule
            // 
            cboModule.aaCodeWidth = 500;
            cboModule.aaLabel = "Phân hệ";
            cboModule.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboModule.BackColor = System.Drawing.Color.White;
            cboModule.Dock = DockStyle.Top;
            cboModule.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            cboModule.Label = "Phân hệ";
            cboModule.Name = "cboModule";
            cboModule.Size = new System.Drawing.Size(300, 31);
            cboModule.TabIndex = 3;
            cboModule.aaItemChanged += cboModule_aaItemChanged;
            // 
            // crdMenu
            // 
            crdMenu.Controls.Add(gMenu);
            crdMenu.Controls.Add(pnlGapMenu);
            crdMenu.Controls.Add(cboModule);
            crdMenu.Dock = DockStyle.Left;
            crdMenu.Name = "crdMenu";
            crdMenu.Padding = new Padding(16, 14, 16, 16);
            crdMenu.Size = new System.Drawing.Size(340, 500);
            crdMenu.TabIndex = 4;
            crdMenu.Title = "Menu";
            // 
            // pnlGap
            // 
            pnlGap.Dock = DockStyle.Left;
            pnlGap.Name = "pnlGap";
            pnlGap.Size = new System.Drawing.Size(12, 10);
            pnlGap.TabIndex = 5;
            // 
            // pnlWrapper
            // 
            pnlWrapper.AutoScroll = true;
            pnlWrapper.BackColor = System.Drawing.Color.White;
            pnlWrapper.Dock = DockStyle.Fill;
            pnlWrapper.Name = "pnlWrapper";
            pnlWrapper.Size = new System.Drawing.Size(300, 42);
            pnlWrapper.TabIndex = 6;
            // 
            // crdChiTiet
            // 
            crdChiTiet.Controls.Add(pnlWrapper);
            crdChiTiet.Dock = DockStyle.Fill;
            crdChiTiet.Name = "crdChiTiet";
            crdChiTiet.Padding = new Padding(16, 14, 16, 16);
            crdChiTiet.Size = new System.Drawing.Size(300, 500);
            crdChiTiet.TabIndex = 7;
            crdChiTiet.Title = "Thiết lập form";
            // 
            // PanelMenuFormSetting
            // 
            BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            Controls.Add(crdChiTiet);
            Controls.Add(pnlGap);
            Controls.Add(crdMenu);
            Font = new System.Drawing.Font("Segoe UI", 9.75F);
            Name = "PanelMenuFormSetting";
            Padding = new Padding(12, 12, 12, 12);
            Size = new System.Drawing.Size(1266, 760);
            Load += FrmMenuForm_Load;
            crdChiTiet.ResumeLayout(false);
            pnlWrapper.ResumeLayout(false);
            pnlGap.ResumeLayout(false);
            crdMenu.ResumeLayout(false);
            pnlGapMenu.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
