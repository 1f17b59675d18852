/*
 * Lets the user pick a module and shows that module's enabled menus in a grid grouped by position,
 * next to a docked FormSetting panel. Load fills the module combo, creates the panel, then builds
 * the grid once. Later combo changes rebuild the grid through OnSelectModule. Grid clicks and
 * selection changes go to OnSelectMenu, whose body is empty.
 */
using C1.Win.C1FlexGrid;
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PrineVo.Module.Settings
{
    [ToolboxItem(false)]
    public partial class PanelMenuFormSetting : UserControl
    {
        /// <summary>
        /// True from construction until Load has filled the combo, so item-changed events raised
        /// before then skip the grid query.
        /// </summary>
        private bool IsLoading;
        private FormSetting mnfDetail;

        public PanelMenuFormSetting()
        {
            IsLoading = true;
            InitializeComponent();
        }
        private void FrmMenuForm_Load(object sender, EventArgs e)
        {
            cboModule.DisplayColumnName = "Name";
            cboModule.ValueColumnName = "Code";
            cboModule.WithFetchTable(() => ModuleRegistry.LoadAccessibleModules());
            cboModule.ShowName = false;
            cboModule.SelectFirstItem();
            IsLoading = false;

            //Setting Wrapper 
            mnfDetail = new Module.Settings.FormSetting { Text = "", Location = new Point(0, 0), Size = pnlWrapper.Size, Visible = true };
            pnlWrapper.Controls.Add(mnfDetail);
            mnfDetail.Dock = System.Windows.Forms.DockStyle.Fill;

            // Called explicitly because the guard suppressed any rebuild while the combo was being
            // filled.
            OnSelectModule();
        }

        //--------------------------------------------------------
        private void cboModule_Load(object sender, EventArgs e)
        {
        }
        private void cboModule_aaItemChanged(object sender, EventArgs e)
        {
            OnSelectModule();
        }
        private void gForm_Click(object sender, EventArgs e)
        {
            OnSelectMenu();
        }
        private void gMenu_AfterSelChange(object sender, RangeEventArgs e)
        {
            OnSelectMenu();
        }
        //--------------------------------------------------------

        private void OnSelectModule()
        {
            // Keeps OnSelectModule from running while the combo is still empty during construction
            // and load.
            if (IsLoading) return;

            string sql =
            @"SELECT m.MenuName,MenuTitle=replace(isnull(lm.I18nCaption,m.MenuName),CHAR(13) +
CHAR(10),''),FormName=f.ControlName,FormID=f.ControlID,m.MenuID
FROM sys_ModuleControl f
  inner join sys_ModuleMenu m on f.ControlID=m.FormID and m.Enabled=1
  left join sys_I18n lm on m.MenuName=lm.I18nCode 
WHERE f.FormID=0 and m.ModuleID = @modID
group by m.MenuName, isnull(lm.I18nCaption,m.MenuName), f.ControlName, f.ControlID,m.MenuID
 order by isnull(lm.I18nCaption,m.MenuName)";

            var module = ModuleRegistry.Module(cboModule.SelectedValue);

            DataTable dt = Db.QueryReturnTable(sql, "@modID", SqlDbType.NVarChar, module.ModuleID);
            // A row whose MenuName the selected module does not contain is kept only when the
            // registry still knows that menu; otherwise it is deleted.
            foreach (DataRow row in from r in dt.AsEnumerable()
                                    where !module.Contains(CoreCols.GetString("MenuName", r))
                                    select r)
            {
                MenuInfo mnu = ModuleRegistry.GetMenu(CoreCols.GetString("MenuName", row));
                if (!mnu.IsEmpty) continue;

                row.Delete();
            }
            // Delete only marks rows as deleted. AcceptChanges removes them, so the loop below
            // never reads a deleted row, which would throw.
            dt.AcceptChanges();

            // Position is inserted as the first column and filled per row. Menus the module cannot
            // resolve fall back to "Top".
            DataColumn colPosition = DataUtil.AddColumn(dt, "Position");
            colPosition.SetOrdinal(0);

            foreach (DataRow row in dt.Rows)
            {
                string menu = CoreCols.GetString("MenuName", row);
                MenuInfo detail = module.GetMenu(menu);
                if (detail != null)
                {
                    row["Position"] = module.PositionTitle(detail.Position);
                }
                else
                {
                    row["Position"] = "Top";
                }

                // The module's own title replaces the SQL caption only when it returned a
                // non-empty menu.
                if (detail != null && !detail.IsEmpty)
                {
                    CoreCols.SetValue("MenuTitle", row, detail.Title);
                }
            }

            DataView v = dt.DefaultView;
            // Sorts by Position descending, then title. ToTable below copies the rows in this
            // order, so the grid groups follow it.
            v.Sort = "Position desc,MenuTitle asc";

            // Redraw stays off while grouping, columns and data source change, and is turned back
            // on at the end.
            gMenu.Redraw = false;
            gMenu.AllowEditing = false;
            gMenu.GroupBy("Position")
                .TreeOn("MenuTitle");
            gMenu.Options.HideColumns("Position", "MenuName", "FormName", "FormID", "MenuID");
            gMenu.WithShowOnGroup("MenuTitle", "Position", Aggregate.Count);
            gMenu.DataSource = v.ToTable();
            gMenu.FormatGridView();
            gMenu.Column("MenuName").Display(false).Caption("Menu").Width(100);
            gMenu.Column("MenuTitle").Caption("Tên menu").Width(150);
            gMenu.Redraw = true;
        }

        private void OnSelectMenu()
        {
        }

        private void btnClose_Click(object sender, EventArgs e)
        {

        }
    }
}
