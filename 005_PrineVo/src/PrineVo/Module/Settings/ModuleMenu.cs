/*
 * A settings window where the user picks a module in a combo box and browses that module's menus
 * in a grid grouped by position; the form for the selected menu appears in a MenuForm embedded in
 * pnlWrapper. On load the combo is filled while IsLoading is set, then the embedded form is
 * created, and then the grid is built once by an explicit OnSelectModule call. Later changes in
 * the combo rebuild the grid. Each selection change or click in the grid calls OnSelectMenu, which
 * passes the current row's menu and form names to the embedded form.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Menus;
using C1.Win.C1FlexGrid;
using MetroFramework.Forms;
using PrineVo;
using PrineVo.Controls;

namespace PrineVo.Module.Settings {
    public class ModuleMenu : MetroForm {
        /// <summary>
        /// Set while the module list is being loaded.
        /// </summary>
        private bool IsLoading;
        private MenuForm mnfDetail;
        private SydaraComboBox cboModule;
        private Label lblLine;
        private AdaGrid gMenu;
        private Panel pnlWrapper;
        private FontAwesome.Sharp.NormalButton btnClose;
        private IContainer components = null;
        public ModuleMenu() {
            this.InitializeComponent();
        }

        private void FrmMenuForm_Load(object sender, EventArgs e) {
            // While IsLoading is true OnSelectModule returns at once, so an item change raised
            // while the combo is filled does not build the grid before mnfDetail exists.
            this.IsLoading = true;
            this.cboModule.DisplayColumnName = "Name";
            this.cboModule.ValueColumnName = "Code";
            this.cboModule.DataSource = ModuleRegistry.LoadAccessibleModules();
            this.cboModule.ShowName = false;
            this.cboModule.SelectFirstItem();
            this.IsLoading = false;

            this.mnfDetail = new MenuForm(true) {
                TopLevel = false,
                Text = "",
                Location = new Point(0, 0),
                Size = this.pnlWrapper.Size,
                Visible = true
            };
            this.pnlWrapper.Controls.Add(this.mnfDetail);
            this.mnfDetail.Dock = DockStyle.Fill;
            // Called explicitly because the guarded change events during loading did nothing; this
            // is the first time the grid is filled.
            this.OnSelectModule();
        }

        private void cboModule_Load(object sender, EventArgs e) {

        }

        private void cboModule_aaItemChanged(object sender, EventArgs e) {
            this.OnSelectModule();
        }

        private void gForm_Click(object sender, EventArgs e) {
            this.OnSelectMenu();
        }

        private void gMenu_AfterSelChange(object sender, RangeEventArgs e) {
            this.OnSelectMenu();
        }

        private void OnSelectModule() {
            if (this.IsLoading) {
                return;
            }
            var sqlScript = @"SELECT m.MenuName,MenuTitle=replace(isnull(lm.I18nCaption,m.MenuName),CHAR(13) +
CHAR(10),''),FormName=f.ControlName,FormID=f.ControlID,m.MenuID
FROM sys_ModuleControl f
  inner join sys_ModuleMenu m on f.ControlID=m.FormID and m.Enabled=1
  left join sys_I18n lm on m.MenuName=lm.I18nCode 
WHERE f.FormID=0 and m.ModuleID = @modID
group by m.MenuName, isnull(lm.I18nCaption,m.MenuName), f.ControlName, f.ControlID,m.MenuID
 order by isnull(lm.I18nCaption,m.MenuName)";

            var module = ModuleRegistry.Module(this.cboModule.SelectedName);
            var data = Db.QueryReturnTable(sqlScript, "@modID", SqlDbType.NVarChar, module.ModuleID);
            // Rows for menus the module does not contain are checked against the registry and
            // deleted when the registry menu is empty. A row survives if the module contains it or
            // the registry has a non-empty menu for it.
            var rows = data.AsEnumerable().Where(row => !module.Contains(row.GetString("MenuName")));
            // ToList takes a snapshot first, so deleting rows does not change the table while the
            // query is still being enumerated over it.
            foreach (var row in rows.ToList()) {
                var menu = ModuleRegistry.GetMenu(row.GetString("MenuName"));
                if (menu.IsEmpty == false) {
                    continue;
                }
                row.Delete();
            }
            // Commits the deletions, so the loop below over data.Rows never reaches a row in the
            // Deleted state, whose values would throw when read.
            data.AcceptChanges();
            // The Position column is moved to ordinal 0 so that it comes first, ahead of the query
            // columns.
            data.AddColumn("Position", null).SetOrdinal(0);
            foreach (DataRow row in data.Rows) {
                var menuName = row.GetString("MenuName");
                var menu = module.GetMenu(menuName);
                // Menus the module knows get the module's title for their position, and all other
                // rows are grouped under "Top"; a non-empty module menu also replaces the
                // translated caption with its own Title.
                if (menu != null) {
                    row["Position"] = module.PositionTitle(menu.Position);
                } else {
                    row["Position"] = "Top";
                }
                if (menu != null && menu.IsEmpty == false) {
                    row.SetValue("MenuTitle", menu.Title);    
                }
            }
            var dv = data.DefaultView;
            // ToTable copies the rows in this sort order, so the grid receives groups in
            // descending Position text with titles A–Z inside each group.
            dv.Sort = "Position desc,MenuTitle asc";

            // Redraw stays off while grouping, hiding, data and format are applied, so the grid
            // repaints once at the end.
            this.gMenu.Redraw = false;
            this.gMenu.AllowEditing = false;
            this.gMenu.ColumnOptions.GroupBy("Position").TreeOn("MenuTitle");
            this.gMenu.ColumnOptions.HideColumns("Position", "MenuName","FormName","FormID","MenuID");
            // Writes under the key "Position" every time, so selecting modules repeatedly
            // overwrites one ShowOnGroups entry instead of adding more.
            this.gMenu.Options.WithShowOnGroup("MenuTitle", "Position");
            this.gMenu.DataSource = dv.ToTable();
            this.gMenu.FormatGridView();
            // Captions and widths are set after DataSource and FormatGridView, when the columns
            // exist.
            this.gMenu.Column("MenuName").Display(false).Caption("Menu").Width(100);
            this.gMenu.Column("MenuTitle").Caption("Tên menu").Width(150);
            this.gMenu.Redraw = true;
        }

        private void OnSelectMenu() {
            // Reads the current row's FormName and MenuName, and passes the embedded form's own
            // SelectTabForm value back to it unchanged.
            var formName = this.gMenu.GetString("FormName");
            this.mnfDetail.WithMenu(null, this.gMenu.GetString("MenuName"), formName, this.mnfDetail.SelectTabForm);
        }

        private void btnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Disposes the designer container only when disposing, then lets the base form release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout with the combo on top, the menu grid at left and pnlWrapper at right;
        /// this is also where the combo and grid events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent() {
            this.cboModule = new SydaraComboBox();
            this.lblLine = new Label();
            this.gMenu = new AdaGrid();
            this.pnlWrapper = new Panel();
            this.btnClose = new FontAwesome.Sharp.NormalButton();
            ((ISupportInitialize)(this.gMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // cboModule
            // 
            this.cboModule.aaCodeWidth = 500;
            this.cboModule.aaLabel = "Phân hệ";
            this.cboModule.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboModule.BackColor = Color.White;
            this.cboModule.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboModule.Label = "Phân hệ";
            this.cboModule.Location = new Point(2, 54);
            this.cboModule.Margin = new Padding(5, 5, 7, 5);
            this.cboModule.Name = "cboModule";
            this.cboModule.Size = new Size(390, 25);
            this.cboModule.TabIndex = 1;
            this.cboModule.aaItemChanged += new EventHandler(this.cboModule_aaItemChanged);
            this.cboModule.Load += new EventHandler(this.cboModule_Load);
            // 
            // lblLine
            // 
            this.lblLine.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblLine.BackColor = Color.LightBlue;
            this.lblLine.Location = new Point(0, 43);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new Size(9875, 1);
            this.lblLine.TabIndex = 9999;
            // 
            // gMenu
            // 
            this.gMenu.aaColNotNull = "";
            this.gMenu.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.gMenu.AutoClipboard = true;
            this.gMenu.BackColor = Color.White;
            this.gMenu.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gMenu.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gMenu.DragMode = DragModeEnum.AutomaticMove;
            this.gMenu.EditorText = "";
            this.gMenu.ExtendLastCol = true;
            this.gMenu.Font = new Font("Arial", 10F);
            this.gMenu.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.gMenu.KeyActionTab = KeyActionEnum.MoveAcross;
            this.gMenu.Location = new Point(3, 88);
            this.gMenu.Margin = new Padding(3, 4, 3, 4);
            this.gMenu.Name = "gMenu";
            this.gMenu.ScrollOptions = ScrollFlags.DelayedScroll | ScrollFlags.ShowScrollTips;
            this.gMenu.SelectionMode = SelectionModeEnum.RowRange;
            this.gMenu.ShowCellLabels = true;
            this.gMenu.Size = new Size(390, 626);
            this.gMenu.TabIndex = 10001;
            this.gMenu.AfterSelChange += new RangeEventHandler(this.gMenu_AfterSelChange);
            this.gMenu.Click += new EventHandler(this.gForm_Click);
            // 
            // pnlWrapper
            // 
            this.pnlWrapper.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlWrapper.Location = new Point(395, 46);
            this.pnlWrapper.Name = "pnlWrapper";
            this.pnlWrapper.Size = new Size(842, 668);
            this.pnlWrapper.TabIndex = 10002;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Kind = FontAwesome.Sharp.ButtonKind.BtnEsc;
            this.btnClose.Location = new Point(1162, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(72, 33);
            this.btnClose.TabIndex = 10003;
            this.btnClose.Text = "Đóng";
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // ModuleMenu
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1240, 717);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pnlWrapper);
            this.Controls.Add(this.gMenu);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.cboModule);
            this.KeyPreview = true;
            this.Name = "ModuleMenu";
            this.ShowInTaskbar = false;
            this.Text = "Thiết lập Form";
            this.Load += new EventHandler(this.FrmMenuForm_Load);
            ((ISupportInitialize)(this.gMenu)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
