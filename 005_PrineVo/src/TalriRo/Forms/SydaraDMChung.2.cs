/*
 * A catalog editor form that shows one button per catalog item and edits the chosen item's table
 * in grid g. The constructors fill dicAllItem, and on Load LoadDanhMuc turns each enabled item
 * into a button. A click sets activeBtn and OnLoadDanhMuc queries that item's table into g,
 * recording each row's original key in oldRowMap. Save, delete, refresh, the context menu and
 * new-row defaults all look up the item again through dicAllButtons[activeBtn.Name], so they do
 * nothing until a button has been clicked. After saving, the form re-clicks the active button to
 * reload from the database.
 */
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Menus;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static PrineVo.SydaraFormEdit;


namespace TalriRo.Forms
{
    public partial class SydaraDMChung : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Khởi tạo có sẵn danh mục
        /// </summary>
        public SydaraDMChung(DmChungLoader loader = null)
        {
            InitializeComponent();
            DisableEntity = true;
            if (loader != null)
            {
                // Assignment by indexer means a repeated key keeps the last value instead of
                // throwing.
                foreach (var ac in loader.Items)
                {
                    dicAllItem[ac.Key] = ac.Value;
                }
                // MenuName is only taken from a loader; the dictionary constructor leaves it
                // unset.
                MenuName = loader.MenuName;
            }
        }



        /// <summary>
        /// Khởi tạo có sẵn danh mục
        /// </summary>
        public SydaraDMChung(IDictionary<string, ActionDMItem> items)
        {
            InitializeComponent();
            DisableEntity = true;
            if (items != null)
            {
                foreach (var ac in items)
                {
                    dicAllItem[ac.Key] = ac.Value;
                }
            }
        }

        /// <summary>
        /// Catalog items to offer, keyed by the caller's keys; LoadDanhMuc reads only the values.
        /// </summary>
        IDictionary<string, ActionDMItem> dicAllItem = new Dictionary<string, ActionDMItem>();
        /// <summary>
        /// Maps a button name ("btn_" + item.Name) back to its item; two items with the same Name
        /// share one entry, and the later one wins.
        /// </summary>
        IDictionary<string, ActionDMItem> dicAllButtons = new Dictionary<string, ActionDMItem>();
        /// <summary>
        /// The last clicked catalog button; null until the first click.
        /// </summary>
        Control activeBtn;


        /// <summary>
        /// The button is flpTables.Width - 8 wide so it fits the flow panel, and it is registered
        /// in dicAllButtons under its name before being returned.
        /// </summary>
        Control BuildButton(ActionDMItem item)
        {
            var btn = new ModernListButton
            {
                Location = new Point(3, 3),
                Name = "btn_" + item.Name,
                Size = new Size(flpTables.Width - 8, 40),
                Text = item.Text,
                ShowChevron = false,
                TextAlign = ContentAlignment.MiddleCenter,
                ImageAlign = ContentAlignment.MiddleCenter,
                Padding = new Padding(0),
                Cursor = Cursors.Hand,
                Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold),
                IconChar = IconChar.Bookmark
            };

            dicAllButtons[btn.Name] = item;

            return btn;
        }

        private void S00F_DMChung_Load(object sender, EventArgs e)
        {
            LoadDanhMuc();
            EnableControl(true);
        }

        /// <summary>
        /// IsEnable is not consulted; this always gives the browse state: grid read-only, F4 and F5
        /// disabled, F2, F3 and F7 enabled.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            EnableButton(true, true, false, true, true, true);
        }


        void LoadDanhMuc()
        {
            // An item's menu literal is "lbl" + Name, so item "Kho" checks "lblKho". The item is
            // hidden only when the module has that menu and it is disabled.
            var moduleDm = ModuleRegistry.Module(ModuleType.lblCN2DanhMuc);
            var literalMenu = new Dictionary<string, string>();
            
            foreach (var item in dicAllItem.Values)
            {
                var enabled = true;
                var literalId = "lbl" + item.Name;
                if (moduleDm.Contains(literalId))
                {
                    // A known menu with FormID <= 0, or an unknown one, is queued so UpdateMenu
                    // can register it, for example "lblKho" -> "Kho".
                    enabled = moduleDm.GetMenu(literalId).Enabled;
                    if (moduleDm.GetMenu(literalId).FormID <= 0)
                    {
                        literalMenu[literalId] = item.Name;
                    }
                }
                else
                {
                    literalMenu[literalId] = item.Name;
                }

                if (!enabled)
                    continue;
                var btn = BuildButton(item);
                btn.Tag = "n";
                flpTables.Controls.Add(btn);

                // Each iteration captures its own btn, so the handler marks that button active
                // before OnLoadDanhMuc runs under UIBlock.Block.
                btn.Click += (ss, ee) =>
                {
                    activeBtn = btn;
                    UIBlock.Block(this, OnLoadDanhMuc);
                };
            }


            if (literalMenu.Count > 0)
            {
                ModuleRegistry.UpdateMenu(ModuleType.lblCN2DanhMuc, literalMenu);
            }
        }

        /// <summary>
        /// Loads the active item's table into g and configures the grid for it; runs each time a
        /// catalog button is clicked or re-clicked.
        /// </summary>
        void OnLoadDanhMuc()
        {
            var actionItem = dicAllButtons[activeBtn.Name];

            var tileText = I18n.GetTileText(actionItem.Name, actionItem.Text);
            this.Name = actionItem.Name;
            this.Text = tileText;
            lblTenDM.Text = tileText;

            // The required column falls back from ColNotNull to ColID, then to the table's first
            // column. With ColNotNull empty and ColID "MaKho" it becomes "MaKho"; with both empty
            // and columns (Ma, Ten) it becomes "Ma".
            var acNotnull = actionItem.ColNotNull;
            if (string.IsNullOrEmpty(acNotnull))
            {
                acNotnull = actionItem.ColID;
            }

            var dt = actionItem.QueryTable();
            if (string.IsNullOrEmpty(acNotnull))
            {
                acNotnull = dt.GetColumns().FirstOrDefault();
            }

            g.aaColNotNull = acNotnull;

            // When the item has no ColID, the grid keeps whatever ColID it already had.
            if (!string.IsNullOrEmpty(actionItem.ColID))
            {
                g.Options.ColID = actionItem.ColID;
            }


            foreach (var pair in actionItem.ComboEditors)
            {
                g.RegisterComboEditor(pair.Key, pair.Value);
            }
            foreach (var pair in actionItem.ComboList)
            {
                g.RegisterComboGrid(pair.Key, pair.Value);
            }

            // Redraw stays off while rebinding; finally turns it back on even if binding or
            // formatting throws.
            g.Redraw = false;
            try
            {
                // Each row index is mapped to its key as loaded, so BtnF4 can tell whether a
                // modified row's key was changed.
                foreach (DataRow row in dt.Rows)
                {
                    oldRowMap[dt.Rows.IndexOf(row)] = CoreCols.GetString(actionItem.ColID, row);
                }

                g.DataSource = dt;
                // Without a GridView, the layout name is derived from the item, for example
                // "Kho.g".
                g.Options.GridName = string.IsNullOrEmpty(actionItem.GridView) ? actionItem.Name + ".g" : actionItem.GridView;
                g.SetFormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }

            RefreshButton(flpTables, activeBtn);
            EnableButton(true, true, false, true, true, true);
        }




        /// <summary>
        /// Marks only the active button as selected and repaints; any error is logged rather than
        /// thrown.
        /// </summary>
        public static void RefreshButton(Control control, Control active)
        {
            try
            {
                foreach (ModernListButton ctl in control.Controls.OfType<ModernListButton>())
                {
                    ctl.IsSelected = ctl == active;
                }

                control.Invalidate();
            }
            catch (Exception ex)
            {
                log.Error("Refreshbtn {0}", ex.Message, ex);
            }
        }




        /// <summary>
        /// Save validates every accessible row's key first, and the first failure aborts the whole
        /// save with nothing written.
        /// </summary>
        private void BtnF4_Click(object sender, EventArgs e)
        {

            if (activeBtn == null)
                return;

            var actionItem = dicAllButtons[activeBtn.Name];
            var dt = g.Table;

            try
            {
                if (!string.IsNullOrEmpty(actionItem.ColID))
                {
                    foreach (System.Data.DataRow r in dt.Rows)
                    {
                        if (!r.CanAccess())
                            continue;
                        var mess = "";
                        var keyValue = CoreCols.GetString(actionItem.ColID, r);
                        if (!DataUtil.ValidateID(keyValue, ref mess))
                        {
                            Msg.Warning(mess);
                            return;
                        }

                        // For a modified row whose key differs from oldRowMap, references to the
                        // old key are looked up in columns "ColID;ColCheckExists". For example, if
                        // row 2 changed from "K01" to "K02" and "K01" is still referenced, the
                        // save stops with a warning.
                        if (actionItem.ShouldCheckRef && r.RowState == DataRowState.Modified)
                        {
                            var rowIndex = dt.Rows.IndexOf(r);
                            if (oldRowMap.ContainsKey(rowIndex) && !keyValue.Is(oldRowMap[rowIndex]))
                            {
                                var colRefExists = actionItem.ColID + ";" + actionItem.ColCheckExists;
                                if (DataUtil.CheckExistData(actionItem.TableName, colRefExists, oldRowMap[rowIndex]) > 0)
                                {
                                    Msg.Warning(oldRowMap[rowIndex] + " đang được tham chiếu, không được chỉnh sửa thành: " + keyValue);
                                    return;
                                }
                            }
                        }

                    }
                }
                // Rows are written in one transaction; any exception goes to Msg.SaveError, and no
                // reload happens in that case.
                g.aaDeleteRowNull();
                Db.ExecTran((db) =>
                   {
                       db.UpdateTable(actionItem.QuerySave, dt);
                   });
                Msg.SaveOk();
                ((Button)activeBtn).PerformClick();
                
                EnableButton(true, true, false, true, true, true);
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }

        }

        /// <summary>
        /// Enters edit mode: F2 off, the grid editable (AllowEditing is !Sua), and F4/F5 enabled.
        /// </summary>
        private void BtnF2_Click(object sender, EventArgs e)
        {
            EnableButton(false, true, true, true, true, true);
        }

        /// <summary>
        /// Deletes the current row by its ColID key after confirmation; nothing happens without a
        /// selected row above index 0, an active item or a non-empty key.
        /// </summary>
        private void BtnF5_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0)
                return;

            if (activeBtn == null)
                return;

            var actionItem = dicAllButtons[activeBtn.Name];
            var keyValue = "";
            if (!string.IsNullOrEmpty(actionItem.ColID))
            {
                keyValue = CoreCols.GetString(actionItem.ColID, g);
            }

            if (string.IsNullOrEmpty(keyValue))
                return;

            if (Msg.Question("Bạn có chắc muốn hủy: " + keyValue + "?") != System.Windows.Forms.DialogResult.Yes)
                return;
            // A referenced key is soft-cancelled through Huy, NgayHuy and UserHuy when the grid
            // has a Huy column; otherwise the delete is refused. An unreferenced row is removed
            // outright.
            if (actionItem.ShouldCheckRef && DataUtil.CheckExistData(actionItem.TableName, actionItem.ColCheckExists, keyValue) > 0)
            {
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                }
                else
                {
                    Msg.Warning(keyValue + " đang được tham chiếu trong chứng từ, không được xóa!");
                    return;
                }
            }
            else
            {
                g.Rows.Remove(g.Row);
            }

            // The change is saved at once through F4 only when that button is visible and enabled;
            // Msg.DeleteOk still follows in either case.
            if (btnF4.Visible && btnF4.Enabled)
                btnF4.PerformClick();

            Msg.DeleteOk();

        }



        /// <summary>
        /// Reloads the current catalog by re-clicking its button.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (activeBtn as Button is { } btn)
            {
                btn?.PerformClick();
            }
        }


        /// <summary>
        /// Import works on the current grid table; OnDone rebinds g to the resulting table and
        /// reformats it, returning true.
        /// </summary>
        private void btnF7_Click(object sender, EventArgs e)
        {
            var form = new SydaraFormImport(g, g.Table);
            form.OnDone = tbl =>
            {
                try
                {
                    g.Redraw = false;
                    g.DataSource = tbl;
                }
                finally
                {
                    g.Redraw = true;
                    g.SetFormatGrid();
                }
                return true;
            };
            Views.ShowFloating(btnF3, form);
        }

        /// <summary>
        /// Xoa and Export do not set any control here. F5 follows Luu, and the grid is editable
        /// exactly when Sua is false. Permissions for the active item are applied after these
        /// flags.
        /// </summary>
        void EnableButton(bool Sua, bool Them, bool Luu, bool Xoa, bool Import = false, bool Export = true)
        {
            btnF2.Enabled = Sua;
            btnF3.Enabled = Them;
            btnF4.Enabled = Luu;
            btnF5.Enabled = Luu;
            btnF7.Enabled = Import;
            this.g.AllowEditing = !Sua;

            if (activeBtn != null)
            {
                var actionItem = dicAllButtons[activeBtn.Name];
                this.ApplyPermission("lbl" + actionItem?.Name);
            }
        }

        Dictionary<int, String> oldRowMap = new Dictionary<int, string>();

        /// <summary>
        /// Shows the active item's ButtonEvents as a context menu on btnMoRong; the menu is built
        /// even when the list is empty.
        /// </summary>
        private void btnMoRong_Click(object sender, EventArgs e)
        {
            if (activeBtn == null)
                return;
            var actionItem = dicAllButtons[activeBtn.Name];
            if (actionItem == null)
                return;
            var listMenu = new List<ButtonEvent>();
            if (actionItem.ButtonEvents.Count > 0)
            {
                listMenu.AddRange(actionItem.ButtonEvents);
            }
            var ctm = PrineVo.Forms.UIBuilder.AttachContextMenu(this, components, "ctm_" + btnMoRong.Name, listMenu);
            UIForms.ShowContextMenu(btnMoRong, ctm);
        }



        private void btnF8_Click(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Fills a newly added row: default values and counter IDs are written only into cells that
        /// are still empty.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            if (g.Row <= 0)
                return;

            if (activeBtn == null)
                return;

            var actionItem = dicAllButtons[activeBtn.Name];

            if (actionItem.DefaultValues.Count > 0)
            {
                foreach (var defV in actionItem.DefaultValues)
                {
                    if (!string.IsNullOrEmpty(defV.Key) && string.IsNullOrEmpty(CoreCols.GetString(defV.Key, g)))
                    {
                        CoreCols.SetValue(defV.Key, g, defV.Value);
                    }
                }
            }

            // For each counter column, the row takes ModCounter.GetID2 and then the counter is
            // advanced, so the next new row gets the following ID.
            if (actionItem.Counter.Count > 0)
            {
                foreach (var defV in actionItem.Counter)
                {
                    if (!string.IsNullOrEmpty(defV.Key) && string.IsNullOrEmpty(CoreCols.GetString(defV.Key, g)))
                    {
                        CoreCols.SetValue(defV.Key, g, ModCounter.GetID2(defV.Value));
                        ModCounter.IncreID2(defV.Value);
                    }
                }

            }
        }
    }
}
