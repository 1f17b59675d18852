/*
 * Shows one catalog table, described by an ActionDMItem, in a FlatGrid and saves edits back to the
 * database. Users edit either inline in the grid or, when the item defines an edit panel, through
 * side-panel fields built from its parameters. The Load handler sets grid options, combo editors
 * and the menu, and builds the panel if there is one. GetList then loads the rows and records each
 * row's ID by row position. SaveData checks IDs and changed referenced keys against that record,
 * fills generated IDs and counters inside one transaction, calls UpdateTable and reloads.
 * SavePanel validates the panel input in a detached scratch row, applies it to the table, calls
 * SaveData and undoes the row if the save fails; panelRow and suppressPanelSync keep grid
 * selection events from overwriting the panel during reloads.
 */
using WelteRex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using FontAwesome.Sharp;

using PrineVo;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Reports;
using static PrineVo.Views;

namespace TalriRo.Forms
{
    /// <summary>
    /// A null item makes the Load handler close the form at once, so every other method may read
    /// act without a null check.
    /// </summary>
    public class SydaraDMSingle : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Holds the table's query, save command, ID column, counters, defaults, locks and optional
        /// edit panel.
        /// </summary>
        private ActionDMItem act;
        public FlatGrid g;

        /// <summary>
        /// DisableEntity is set before InitializeComponent runs. The form Name comes from the item
        /// only when one is given.
        /// </summary>
        public SydaraDMSingle(ActionDMItem act = null)
        {
            this.DisableEntity = true;
            this.InitializeComponent();
            this.act = act;
            if (act != null)
                this.Name = act.Name;
        }

        /// <summary>
        /// The item comes from the loader. MenuName, when set, replaces the item's Name as the key
        /// for the window title in the Load handler.
        /// </summary>
        public SydaraDMSingle(DmSingleLoader loader)
        {
            this.DisableEntity = true;
            this.InitializeComponent();
            this.act = loader.GetItem();
            // A loader without a menu attribute has no form name: "" as Windows reads it (Mono keeps null).
            this.Name = loader.FormName ?? "";
            this.MenuName = loader.MenuName;
        }

        /// <summary>
        /// The order matters: grid options and combo editors are set before GetList binds data, and
        /// the panel is built before GetList so PrepareNewInPanel has fields to fill. AfterEdit is
        /// attached only after the first load, so loading never triggers a save.
        /// </summary>
        private void S00F_DMChung_Load(object sender, EventArgs e)
        {
            this.btnF3.Visible = false;
            if (this.act == null)
            {
                Close();
                return;
            }
            // The title key is MenuName when set, otherwise the item's Name; I18n.GetTileText
            // receives it together with act.Text.
            string text = string.IsNullOrEmpty(MenuName) ? this.act.Name : MenuName;
            this.Text = I18n.GetTileText(text, this.act.Text);
            lblTenDM.Text = StringUtils.IsNullOrEmpty(this.act.TenDM) ? this.Text : this.act.TenDM;
            if (!string.IsNullOrEmpty(this.act.ColID))
                g.Options.ColID = this.act.ColID;
            // Without a GridView the layout name is derived from the item name, e.g. Name "DMKho"
            // gives "DMKho.g".
            g.Options.GridName = string.IsNullOrEmpty(this.act.GridView) ? (this.act.Name + ".g") : this.act.GridView;
            // Every grid gets the SoLuong = SoLuongQD*HSDVTCB expression. SystemExprs then add
            // more expressions, and entries with an empty key are skipped.
            g.Options.ColExpression(this.act.GridView, "SoLuong", "SoLuongQD*HSDVTCB");
            if (this.act.SystemExprs.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in this.act.SystemExprs)
                {
                    if (!string.IsNullOrEmpty(kvp.Key))
                        g.Options.ColExpression(this.act.GridView, kvp.Key, kvp.Value);
                }
            }
            foreach (KeyValuePair<string, string> kvp in this.act.ComboEditors)
            {
                g.RegisterComboEditor(kvp.Key, kvp.Value);
            }
            foreach (var kvp in this.act.ComboList)
            {
                g.RegisterComboGrid(kvp.Key, kvp.Value);
            }
            // Save stays disabled here. The BtnF2_Click call at the end of this handler switches
            // to edit mode, which enables save and import.
            this.EnableButton(true, true, false, true);
            this.HideControl(this.act.VisibleCtr);
            SetupEditPanel();
            this.GetList();
            // The ActionArgs builder is passed as a lambda, not as a built value.
            UIBuilder.LoadMenuMore(this, ctmMenuMore, act.Events.Values, () => ActionArgs.grid(g).Owner(this).Build());
            g.AfterEdit += G_AfterEdit;
            this.BtnF2_Click(null, null);
        }

        /// <summary>
        /// Inline edits are committed by calling SaveData in quiet mode, so validation failures
        /// give no warning.
        /// </summary>
        private void G_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // A negative row index means no data row was edited.
            if (e.Row < 0) return;
            DataRow dataRow = g.GetDataRow(e.Row);
            if (dataRow == null || dataRow.RowState != DataRowState.Modified)
                return;
            if (g.Table != null && g.Table.GetChanges(DataRowState.Added) != null)
                return;
            // Inline edits save at once, in quiet mode. Only rows in Modified state qualify, and
            // nothing is saved while a new grid row is pending, so it waits for the save button.
            // A failed save still shows its error and leaves the row pending.
            SaveData(true);
        }

        /// <summary>
        /// The parameter decides whether add, save, delete and import are visible. The edit button
        /// is always hidden, and export is left as it is.
        /// </summary>
        private void HideControl(bool Visible)
        {
            this.btnF2.Visible = false;
            this.btnF3.Visible = Visible;
            this.btnF4.Visible = Visible;
            this.btnF5.Visible = Visible;
            this.btnF7.Visible = Visible;
        }

        /// <summary>
        /// The BeforeSelect hook runs first. Redraw is off and suppressPanelSync is on while the
        /// grid is rebound, so selection events raised by the rebind cannot push rows into the
        /// panel; finally restores both even if the query throws.
        /// </summary>
        private void GetList()
        {
            act.BeforeSelect?.Invoke();
            g.Redraw = false;
            suppressPanelSync = true;
            bool flag = false;
            try
            {
                object obj = null;
                if (obj == null)
                    obj = act.QueryTable();
                else
                    flag = true;
                // The not-null column is ColNotNull, else ColID, else the table's first column. It
                // is stored on the grid as aaColNotNull.
                var idcol = act.ColNotNull;
                if (string.IsNullOrEmpty(idcol))
                    idcol = act.ColID;
                if (obj is DataTable dt)
                {
                    if (string.IsNullOrEmpty(idcol))
                    {
                        idcol = DataUtil.GetColumns(dt).FirstOrDefault();
                    }
                    g.aaColNotNull = idcol;
                    // Records each row's ColID value under its row index. SaveData compares
                    // against this to detect changed keys; results that are not a DataTable leave
                    // the map untouched.
                    foreach (DataRow row in dt.Rows)
                    {
                        this.oldRowMap[dt.Rows.IndexOf(row)] = CoreCols.GetString(this.act.ColID, row);
                    }
                }
                g.DataSource = obj;
                ApplyGridLayout();
            }
            finally
            {
                g.Redraw = true;
                suppressPanelSync = false;
                log.Info("[{0}] Loaded, inCache={1} ", this.act.Name, flag);
            }
            // Runs after the finally block, so each successful load leaves the panel on a blank
            // new row.
            PrepareNewInPanel();
        }

        /// <summary>
        /// Shared by the initial load and import. When the panel is the only editor the grid
        /// selects whole rows. FormatGridView runs again after the AfterLoad hook so the format is
        /// reapplied after the hook's changes.
        /// </summary>
        private void ApplyGridLayout()
        {
            g.SetFormatGrid();
            if (HasEditPanel && !GridEditable)
                g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            if (act.AfterLoad != null)
            {
                act.AfterLoad(g);
                g.FormatGridView();
            }
        }

        /// <summary>
        /// F4 saves the panel when the grid is read-only. Otherwise it commits the grid's pending
        /// changes with warnings shown.
        /// </summary>
        private void BtnF4_Click(object sender, EventArgs e)
        {
            if (HasEditPanel && !GridEditable)
                SavePanel();
            else
                SaveData(false);
        }

        /// <summary>
        /// Phase one checks the rows and runs only when ColID is set. Rows that fail CanAccess are
        /// skipped, and the first failure returns false before any database write. quiet hides
        /// these warnings, but errors caught below are always shown.
        /// </summary>
        private bool SaveData(bool quiet)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.act.ColID))
                {
                    string err = "";
                    DataTable table = this.g.Table;
                    foreach (DataRow row in table.Rows)
                    {
                        if (DataUtil.CanAccess(row))
                        {
                            string stringValue = CoreCols.GetString(this.act.ColID, row);
                            // Date and DateTimeOffset ID columns skip ValidateID.
                            bool isDateTime = row.Table.Columns.Contains(this.act.ColID) && (row.Table.Columns[this.act.ColID].DataType == typeof(DateTime) || row.Table.Columns[this.act.ColID].DataType == typeof(DateTimeOffset));
                            if (this.act.ValidateID && !isDateTime && !DataUtil.ValidateID(stringValue, ref err))
                            {
                                if (!quiet) Msg.Warning(err);
                                return false;
                            }
                            // Only rows in Modified state are checked whose ColID differs from the
                            // loaded value. Example: a row loaded as "K01" and edited to "K02" is
                            // blocked when CheckExistData counts any reference to "K01" in
                            // TableName over ColID plus ColCheckExists.
                            if (this.act.ShouldCheckRef && row.RowState == DataRowState.Modified)
                            {
                                // Uses the row position as the key, the same key GetList used.
                                int key = table.Rows.IndexOf(row);
                                if (this.oldRowMap.ContainsKey(key) && !CoreCols.Is(stringValue, this.oldRowMap[key]))
                                {
                                    string cols = this.act.ColID + ";" + this.act.ColCheckExists;
                                    if (DataUtil.CheckExistData(this.act.TableName, cols, this.oldRowMap[key]) > 0L)
                                    {
                                        if (!quiet) Msg.Warning(this.oldRowMap[key] + " đang được tham chiếu, không được chỉnh sửa thành: " + stringValue);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
                this.g.aaDeleteRowNull();
                // GenID and Counter fill only empty cells, and both run before UpdateTable inside
                // the same ExecTran delegate.
                Db.ExecTran(delegate (DbExecutor db)
                {
                    foreach (DataRow row2 in g.Table.Rows)
                    {
                        if (DataUtil.CanAccess(row2))
                        {
                            if (this.act.GenID.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> item in this.act.GenID)
                                {
                                    // Empty GenID columns get DbFuncs.GetNextId of the configured
                                    // value.
                                    if (!string.IsNullOrEmpty(item.Key) && string.IsNullOrEmpty(CoreCols.GetString(item.Key, row2)))
                                        CoreCols.SetValue(item.Key, row2, DbFuncs.GetNextId(item.Value));
                                }
                            }
                            if (this.act.Counter.Count > 0)
                            {
                                foreach (KeyValuePair<string, string> item2 in this.act.Counter)
                                {
                                    if (!string.IsNullOrEmpty(item2.Key) && string.IsNullOrEmpty(CoreCols.GetString(item2.Key, row2)))
                                    {
                                        // Reads the counter with the transaction's executor and
                                        // then increments it, so the next empty row in this loop
                                        // gets the following number.
                                        CoreCols.SetValue(item2.Key, row2, ModCounter.GetID2(item2.Value, db));
                                        ModCounter.IncreID2(item2.Value, db);
                                    }
                                }
                            }
                        }
                    }
                    db.UpdateTable(this.act.QuerySave, g.Table);
                });
                // On success the grid reloads from the database and buttons return to edit mode.
                // The reload also resets the panel through PrepareNewInPanel.
                if (!quiet) Msg.SaveOk();
                this.GetList();
                this.EnableButton(true, true, false, true);
                this.BtnF2_Click(null, null);
                return true;
            }
            catch (Exception ex)
            {
                this.LogError(ex);
                Msg.SaveError(ex);
            }
            return false;
        }

        /// <summary>
        /// Edit mode: edit off; add, save, delete and import on; export keeps its default (on).
        /// </summary>
        private void BtnF2_Click(object sender, EventArgs e)
        {
            this.EnableButton(false, true, true, true, true);
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. O'Hara becomes
        /// O''Hara; a null value becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Needs a current row with a non-empty ColID value and a Yes answer. A referenced row is
        /// marked Huy when that column exists, and refused otherwise. An unreferenced row is also
        /// only marked when Huy exists, and is removed only when it does not.
        /// </summary>
        private void BtnF5_Click(object sender, EventArgs e)
        {
            if (this.g.Row < 0)
            {
                return;
            }
            string text = "";
            if (!string.IsNullOrEmpty(this.act.ColID))
            {
                text = CoreCols.GetString(this.act.ColID, this.g);
            }
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            if (Msg.Question("Bạn có chắc muốn xóa: " + text + "?", "") != DialogResult.Yes)
            {
                return;
            }
            if (this.act.ShouldCheckRef && DataUtil.CheckExistData(this.act.TableName, this.act.ColCheckExists, text) > 0L)
            {
                if (!g.Cols.Contains("Huy"))
                {
                    Msg.Warning(text + " đang được tham chiếu trong chứng từ, không được xóa!");
                    return;
                }
                // The grid cells are set first. The UPDATE then writes the flag directly with the
                // server's GETDATE(), and GetList reloads the rows.
                CoreCols.SetValue("Huy", this.g, true);
                CoreCols.SetValue("NgayHuy", this.g, DateTime.Now);
                CoreCols.SetValue("UserHuy", this.g, CurrentUser.User);
                if (!string.IsNullOrEmpty(this.act.ColID))
                {
                    Db.ExecNonQuery(string.Format("UPDATE {0} SET Huy = 1, UserHuy = '{1}', NgayHuy = GETDATE() where {2} = '{3}'", new object[]
					{
						this.act.TableName,
						SqlText(CurrentUser.User),
						this.act.ColID,
						SqlText(g.GetValue(this.act.ColID))
					}));
                    this.GetList();
                }
            }
            else if (g.Cols.Contains("Huy"))
            {
                CoreCols.SetValue("Huy", this.g, true);
                CoreCols.SetValue("NgayHuy", this.g, DateTime.Now);
                CoreCols.SetValue("UserHuy", this.g, CurrentUser.User);
                if (!string.IsNullOrEmpty(this.act.ColID))
                {
                    Db.ExecNonQuery(string.Format("UPDATE {0} SET Huy = 1, UserHuy = '{1}', NgayHuy = GETDATE() where {2} = '{3}'", new object[]
					{
						this.act.TableName,
						SqlText(CurrentUser.User),
						this.act.ColID,
						SqlText(g.GetValue(this.act.ColID))
					}));
                    this.GetList();
                }
            }
            else
            {
                // A bound row is only marked Deleted and leaves the database at the next
                // UpdateTable. An unbound grid row is removed from the grid directly.
                DataRow dataRow = g.GetDataRow(g.Row);
                if (dataRow != null)
                    dataRow.Delete();
                else if (g.Row >= 0 && g.Row < g.Rows.Count)
                    g.Rows.RemoveAt(g.Row);
            }
            // Commits the deletion, and any other pending grid edits, only while save is visible
            // and enabled.
            if (this.btnF4.Visible && this.btnF4.Enabled)
            {
                this.SaveData(false);
            }
            Msg.DeleteOk();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetList();
        }


        /// <summary>
        /// The import wizard prefers aaColNotNull and then ColID as key columns. Its result
        /// replaces the grid's data source and is not saved here; the user saves it with F4.
        /// </summary>
        private void btnF7_Click(object sender, EventArgs e)
        {
            var dlg = new DorvoTixStepper(g, g.Table)
            {
                FormName = this.act.Name,
                VisibleTargetColumnsOnly = true,
                PreferredPrimaryColumns = new[] { g.aaColNotNull, this.act.ColID }
            };
            dlg.OnSingleTableDone = (tbl) =>
            {
                try
                {
                    g.Redraw = false;
                    g.DataSource = tbl;
                    ApplyGridLayout();
                }
                finally
                {
                    g.Redraw = true;
                }
                return true;
            };
            dlg.ShowDialog();
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }

        /// <summary>
        /// Grid editing needs both save enabled and GridEditable. AllowAddNew is only ever switched
        /// off here. Column locks from LockFieldGrid and row locks from LockRowGv are reapplied on
        /// every call.
        /// </summary>
        private void EnableButton(bool Sua, bool Them, bool Luu, bool Xoa, bool Import = false, bool Export = true)
        {
            btnF2.Enabled = Sua;
            btnF3.Enabled = Them;
            btnF4.Enabled = Luu;
            btnF5.Enabled = Xoa;
            btnF7.Enabled = Import;
            btnF8.Enabled = Export;
            g.AllowEditing = Luu && GridEditable;
            if (!GridEditable) g.AllowAddNew = false;
            if (this.act.LockFieldGrid != null)
            {
                foreach (string colname in this.act.LockFieldGrid)
                {
                    g.Column(colname).AllowEdit(false);
                }
            }
            if (this.act.LockRowGv != null && this.act.LockRowGv.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in this.act.LockRowGv)
                {
                    g.LockRow(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Users flagged NeedUpgrade get the upgrade message instead of the extra menu.
        /// </summary>
        private void btnMoRong_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade)
            {
                Msg.NeedUpgrade();
                return;
            }
            UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);

        }

        /// <summary>
        /// Needed besides SelectionChanged: after PrepareNewInPanel sets panelRow to null, clicking
        /// the row that is still selected raises no selection change but must load it again.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            LoadCurrentRowToPanel();
        }

        /// <summary>
        /// Fills new grid rows: defaults and audit columns only where the cell is empty. A counter
        /// is read and incremented at once with a null executor, outside SaveData's transaction.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            if (this.act.DefaultValues.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in this.act.DefaultValues)
                {
                    if (!string.IsNullOrEmpty(item.Key) && string.IsNullOrEmpty(CoreCols.GetString(item.Key, this.g)))
                        CoreCols.SetValue(item.Key, this.g, item.Value);
                }
            }
            if (g.Cols.Contains("NguoiTao") && string.IsNullOrEmpty(CoreCols.GetString("NguoiTao", this.g)))
                CoreCols.SetValue("NguoiTao", this.g, CurrentUser.User);
            // A NgayTao equal to DateTime.MinValue counts as unset.
            if (g.Cols.Contains("NgayTao") && CoreCols.GetDateTime("NgayTao", this.g) == DateTime.MinValue)
                CoreCols.SetValue("NgayTao", this.g, DateTime.Now);
            if (g.Cols.Contains("MaCNBP") && string.IsNullOrEmpty(CoreCols.GetString("MaCNBP", this.g)))
                CoreCols.SetValue("MaCNBP", this.g, CurrentUser.MaCNBP);
            if (this.act.Counter.Count > 0)
            {
                foreach (KeyValuePair<string, string> item in this.act.Counter)
                {
                    if (!string.IsNullOrEmpty(item.Key) && string.IsNullOrEmpty(CoreCols.GetString(item.Key, this.g)))
                    {
                        CoreCols.SetValue(item.Key, this.g, ModCounter.GetID2(item.Value, null));
                        ModCounter.IncreID2(item.Value, null);
                    }
                }
            }
        }

        #region  single form
        /// <summary>
        /// Appended to required field labels; LabelOf strips it again for messages.
        /// </summary>
        private const string RequiredMark = " *";
        /// <summary>
        /// The table row the panel is editing; null means the panel is in new-row mode.
        /// </summary>
        private DataRow panelRow = null;

        /// <summary>
        /// True while the grid is rebound or its selection is cleared on purpose;
        /// LoadCurrentRowToPanel ignores selection events while it is set.
        /// </summary>
        private bool suppressPanelSync = false;

        /// <summary>
        /// Row index to ColID value at load time, filled by GetList and read by SaveData.
        /// </summary>
        private Dictionary<int, string> oldRowMap = new Dictionary<int, string>();


        /// <summary>
        /// Null when there is no item or it defines no panel. Without a panel the grid is always
        /// editable.
        /// </summary>
        private DmEditPanel EditDef => act?.EditPanel;

        private bool HasEditPanel => EditDef != null;
        private bool GridEditable => EditDef == null || EditDef.AllowGridEdit;
        /// <summary>
        /// Without a panel definition the panel stays hidden and nothing else here runs.
        /// </summary>
        private void SetupEditPanel()
        {
            if (!HasEditPanel)
            {
                pnlEdit.Visible = false;
                return;
            }
            // Căn pnlEdit bên phải grid; thu nhỏ grid vừa khít
            int gridRight = g.Right;
            pnlEdit.Width = EditDef.Width;
            pnlEdit.Left = gridRight - pnlEdit.Width;
            pnlEdit.Top = g.Top;
            pnlEdit.Height = g.Height;
            // Example: grid Left 3 and Right 1193 with panel width 400 put the panel at 793 and
            // shrink the grid to 793 - 3 - 6 = 784.
            g.Width = pnlEdit.Left - g.Left - 6;
            pnlEdit.Visible = true;

            btnEditNew.Visible = GridEditable;
            btnEditSave.Visible = GridEditable;
            lblEditHint.Visible = !GridEditable;

            if (!string.IsNullOrEmpty(EditDef.Note))
            {
                lblEditNote.Text = EditDef.Note;
                lblEditNote.Visible = true;
            }
            else
                pnlEditFields.Height = btnEditCancel.Top - pnlEditFields.Top - 6; // không có ghi chú
            BuildPanelFields();
            LockCounterFields();
            // Counter fields are locked again once the form is shown. SetupEditPanel runs once per
            // Load, so this handler is added once.
            this.Shown += (s, e) => LockCounterFields();

            if (!GridEditable)
            {
                // Grid chỉ chọn; nút [Thêm] chuyển sang bên trái toolbar (cạnh Hủy/Import/Export)
                g.AllowAddNew = false;
                MoveAddButtonToToolbar();
            }

            // Selection in the grid drives what the panel shows.
            g.SelectionChanged += G_SelectionChanged;
        }

        /// <summary>
        /// Frees room on the toolbar for the add button. Example: an add button 73 px wide gives a
        /// gap of 83, so Refresh, Import and Export shift left 83 px and the add button sits 83 px
        /// left of delete.
        /// </summary>
        private void MoveAddButtonToToolbar()
        {
            int gap = btnF3.Width + 10;
            foreach (var ctrl in new Control[] { btnRefresh, btnF7, btnF8 })
                ctrl.Left -= gap;
            btnF3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF3.Height = btnF5.Height;
            btnF3.Top = btnF5.Top;
            btnF3.Left = btnF5.Left - gap;
            btnF3.BringToFront();
        }

        /// <summary>
        /// Lays fields out in rows 52 px tall on a 60 px pitch. Half-width fields pair side by
        /// side, and a full-width field closes an unpaired half. Example: client width 398 gives pw
        /// 382 and half 187; half A goes at (8,2), half B at (203,2), and a full-width C at (8,62).
        /// </summary>
        private void BuildPanelFields()
        {
            var pw = pnlEditFields.ClientSize.Width - 16; // trừ viền cuộn dọc
            int half = (pw - 8) / 2;
            int topY = 2;
            Control pendingHalf = null;
            var byName = new Dictionary<string, Control>();
            pnlEditFields.SuspendLayout();
            try
            {
                foreach (IReportParam param in EditDef.Parameters)
                {
                    ReportParamBase p = param as ReportParamBase;
                    if (p == null || !param.HasControl)
                        continue;
                    p.form = this;
                    // The EndsWith check keeps the mark from being added twice to the same
                    // parameter.
                    if (p.IsRequired && !string.IsNullOrEmpty(p.Label) && !p.Label.EndsWith(RequiredMark))
                        p.Label += RequiredMark;
                    Control ctrl = param.BuildControl(true);
                    if (ctrl == null) continue;
                    ctrl.Name = param.ControlName;
                    ctrl.BackColor = Color.White;
                    bool isHalf = EditDef.HalfWidth.Any(c => CoreCols.Is(c, param.Name));
                    if (isHalf && pendingHalf != null)
                    {
                        ctrl.Bounds = new Rectangle(8 + half + 8, pendingHalf.Top, half, 52);
                        ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        pendingHalf = null;
                        topY += 60;
                    }
                    else
                    {
                        if (pendingHalf != null) { pendingHalf = null; topY += 60; }
                        if (isHalf)
                        {
                            ctrl.Bounds = new Rectangle(8, topY, half, 52);
                            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                            pendingHalf = ctrl;
                        }
                        else
                        {
                            ctrl.Bounds = new Rectangle(8, topY, pw, 52);
                            ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                            topY += 60;
                        }
                    }
                    ctrl.Visible = true;
                    pnlEditFields.Controls.Add(ctrl);
                    p.ControlAdded(ctrl);
                    byName[param.Name] = ctrl;
                }
                // Binding runs in a second pass, after all controls exist, so a parameter can look
                // up the other controls in byName.
                foreach (IReportParam param in EditDef.Parameters)
                {
                    ReportParamBase p = param as ReportParamBase;
                    if (p != null && byName.ContainsKey(param.Name))
                        p.BindControl(byName, byName[param.Name]);
                }
            }
            finally
            {
                pnlEditFields.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Counter columns are filled by the counter, never typed. Text editors become read-only,
        /// and other controls are disabled.
        /// </summary>
        private void LockCounterFields()
        {
            foreach (string col in act.Counter.Keys)
            {
                Control ctrl = FindPanelControl(col);
                if (ctrl is ITextEditor te) te.AllowEdit = false;
                else if (ctrl != null) ctrl.Enabled = false;
            }
        }

        /// <summary>
        /// Only while the visible panel has focus: Esc cancels, and Enter in the last field saves.
        /// Returning true consumes the key; all other keys go to the base form.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            if (HasEditPanel && pnlEdit.Visible && pnlEdit.ContainsFocus)
            {
                if (keyData == Keys.Escape) { CancelPanel(); return true; }
                if (keyData == Keys.Return && IsLastFieldFocused()) { SavePanel(); return true; }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// "Last" follows parameter order among those with a found control, not screen position.
        /// </summary>
        private bool IsLastFieldFocused()
        {
            Control last = EditDef.Parameters
                .Where(p => p.HasControl)
                .Select(p => FindPanelControl(p.Name))
                .LastOrDefault(c => c != null);
            return last != null && last.ContainsFocus;
        }

        private void G_SelectionChanged(object sender, EventArgs e)
        {
            LoadCurrentRowToPanel();
        }

        /// <summary>
        /// Does nothing for the row the panel already shows, so re-selecting it keeps the user's
        /// unsaved input.
        /// </summary>
        private void LoadCurrentRowToPanel()
        {
            if (!HasEditPanel || suppressPanelSync) return;
            DataRow row = CurrentDataRow();
            if (row == null || ReferenceEquals(row, panelRow)) return;
            panelRow = row;
            UIForms.SetRowToControl(pnlEditFields, row);
            UpdatePanelTitle();
        }

        /// <summary>
        /// Returns null for an out-of-range index, an unbound row, or a row that fails CanAccess.
        /// </summary>
        private DataRow CurrentDataRow()
        {
            if (g.Row < 0 || g.Row >= g.Rows.Count) return null;
            DataRow row = g.GetDataRow(g.Row);
            return (row != null && DataUtil.CanAccess(row)) ? row : null;
        }

        /// <summary>
        /// Switches the panel to new-row mode. In select-only mode the grid selection is cleared
        /// while sync is suppressed, so the cleared selection does not reload a row.
        /// </summary>
        private void PrepareNewInPanel()
        {
            if (!HasEditPanel) return;
            panelRow = null;
            if (!GridEditable && g.Row >= 0)
            {
                suppressPanelSync = true;
                try { g.ClearSelection(); g.CurrentCell = null; }
                finally { suppressPanelSync = false; }
            }
            DataTable table = g.Table;
            if (table != null)
            {
                // The blank row stays detached; it only carries defaults into the controls.
                DataRow blank = table.NewRow();
                ApplyNewRowDefaults(blank);
                UIForms.SetRowToControl(pnlEditFields, blank);
            }
            UpdatePanelTitle();
            // Focuses the top-left visible, enabled and editable field.
            Control first = pnlEditFields.Controls.Cast<Control>()
                .Where(c => c.Visible && c.Enabled && (!(c is ITextEditor te) || te.AllowEdit))
                .OrderBy(c => c.Top).ThenBy(c => c.Left).FirstOrDefault();
            first?.Focus();
        }

        /// <summary>
        /// While editing, the panel is refilled from the row, dropping typed changes, and counters
        /// are relocked. Otherwise it goes back to a blank new row.
        /// </summary>
        private void CancelPanel()
        {
            if (panelRow != null && DataUtil.CanAccess(panelRow))
            {
                UIForms.SetRowToControl(pnlEditFields, panelRow);
                LockCounterFields();
            }
            else PrepareNewInPanel();
        }

        private void UpdatePanelTitle()
        {
            bool isNew = panelRow == null;
            lblEditMode.Text = isNew ? "Thêm mới" : "Đang sửa";
            lblEditMode.BackColor = isNew ? ModeNewBack : ModeEditBack;
            lblEditMode.ForeColor = isNew ? ModeNewFore : ModeEditFore;
            lblEditTitle.Left = lblEditMode.Right + 6;
            lblEditTitle.Width = pnlEdit.ClientSize.Width - lblEditTitle.Left - 6;
            // The mode badge's width moves the title, which fills the panel's width up to a 6 px
            // margin.
            lblEditTitle.Text = isNew ? (EditDef.Title ?? "") : RowCaption(panelRow);
        }

        private string RowCaption(DataRow row)
        {
            // ?? skips only nulls, so an empty first counter key or empty ColNotNull stops the
            // chain and gives an empty caption.
            string key = act.Counter.Keys.FirstOrDefault() ?? act.ColNotNull ?? act.ColID;
            return string.IsNullOrEmpty(key) ? "" : CoreCols.GetString(key, row);
        }

        /// <summary>
        /// Counter values here are only a preview: GetID2 is read without IncreID2, and SavePanel
        /// clears them before saving.
        /// </summary>
        private void ApplyNewRowDefaults(DataRow row)
        {
            foreach (var kvp in act.DefaultValues)
                TrySetValue(row, kvp.Key, kvp.Value);
            TrySetValue(row, "NguoiTao", CurrentUser.User);
            TrySetValue(row, "NgayTao", DateTime.Now);
            TrySetValue(row, "MaCNBP", CurrentUser.MaCNBP);
            foreach (var kvp in act.Counter)
                TrySetValue(row, kvp.Key, ModCounter.GetID2(kvp.Value, null));
        }

        // ---------- Nút của panel & toolbar ----------

        private void btnEditNew_Click(object sender, EventArgs e)
        {
            PrepareNewInPanel();
        }

        private void btnEditCancel_Click(object sender, EventArgs e)
        {
            CancelPanel();
        }

        private void BtnF3_Click(object sender, EventArgs e)
        {
            PrepareNewInPanel();
        }

        private void btnEditSave_Click(object sender, EventArgs e)
        {
            SavePanel();
        }

        /// <summary>
        /// Builds a detached scratch row: defaults for a new row, or a copy of panelRow's writable
        /// columns. It then reads the panel, checks required fields and runs OnValidate, which gets
        /// null as the original row for a new one. The first error is shown and its control
        /// focused.
        /// </summary>
        private void SavePanel()
        {
            DataTable table = g.Table;
            if (!HasEditPanel || table == null) return;
            bool isNew = panelRow == null;
            DataRow values = table.NewRow();
            Control focusCtrl;
            string err;
            if (isNew)
            {
                ApplyNewRowDefaults(values);
            }
            else
            {
                foreach (DataColumn col in table.Columns)
                    TrySetValue(values, col.ColumnName, panelRow[col]);
            }
            err = ReadPanelValues(values, out focusCtrl);
            if (string.IsNullOrEmpty(err)) err = CheckRequired(values, out focusCtrl);
            if (string.IsNullOrEmpty(err) && EditDef.OnValidate != null)
                err = EditDef.OnValidate(values, panelRow);
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                focusCtrl?.Focus();
                return;
            }
            DataRow target;
            if (isNew)
            {
                // Clearing counters lets SaveData assign the real number inside its transaction,
                // because it fills only empty counter cells.
                foreach (string col in act.Counter.Keys)
                    TrySetValue(values, col, DBNull.Value);
                table.Rows.Add(values);
                target = values;
            }
            else
            {
                target = panelRow;
                foreach (DataColumn col in table.Columns)
                {
                    // Copies only changed writable columns, so an untouched row stays Unchanged
                    // and a no-op save just resets the panel.
                    if (IsWritable(col) && !Equals(target[col], values[col]))
                        target[col] = values[col];
                }
                if (target.RowState == DataRowState.Unchanged)
                {
                    PrepareNewInPanel();
                    return;
                }
            }
            // On failure a new row is removed if still in the table and an edited row rolls back.
            // On success SaveData has already reloaded the grid.
            if (!SaveData(quiet: false))
            {
                if (isNew) { if (target.RowState != DataRowState.Detached) table.Rows.Remove(target); }
                else target.RejectChanges();
            }
        }

        /// <summary>Đổ giá trị các control lên DataRow; ngày/số sai kiểu → trả thông báo lỗi (và focusCtrl).</summary>
        private string ReadPanelValues(DataRow values, out Control focusCtrl)
        {
            // Stops at the first value the column rejects. Parameters without a panel control or
            // without a matching column are skipped.
            focusCtrl = null;
            foreach (IReportParam param in EditDef.Parameters.Where(p => p.HasControl))
            {
                Control ctrl = FindPanelControl(param.Name);
                if (ctrl == null || !values.Table.Columns.Contains(param.Name)) continue;
                if (!TrySetValue(values, param.Name, UIForms.GetValue(ctrl)))
                {
                    focusCtrl = ctrl;
                    return "Giá trị không hợp lệ: " + LabelOf(param.Name);
                }
            }
            return "";
        }

        /// <summary>Kiểm tra bắt buộc: tham số <c>IsRequired</c> + ColNotNull.</summary>
        private string CheckRequired(DataRow values, out Control focusCtrl)
        {
            // Required means parameters flagged IsRequired plus ColNotNull when not already
            // listed. Null, DBNull and whitespace-only values count as missing, and columns absent
            // from the table are skipped.
            focusCtrl = null;
            var required = EditDef.Parameters
                .Where(p => (p as ReportParamBase)?.IsRequired == true)
                .Select(p => p.Name)
                .ToList();
            if (!string.IsNullOrEmpty(act.ColNotNull)
                && !required.Any(n => CoreCols.Is(n, act.ColNotNull)))
                required.Add(act.ColNotNull);
            foreach (string colName in required)
            {
                if (!values.Table.Columns.Contains(colName)) continue;
                object v = values[colName];
                if (v == null || v == DBNull.Value || string.IsNullOrWhiteSpace(v.ToString()))
                {
                    focusCtrl = FindPanelControl(colName);
                    return "Chưa nhập " + LabelOf(colName);
                }
            }
            return "";
        }

        /// <summary>
        /// Matches the parameter by name with CoreCols.Is, then searches only pnlEditFields' direct
        /// children for its ControlName.
        /// </summary>
        private Control FindPanelControl(string paramName)
        {
            IReportParam param = EditDef?.Parameters.FirstOrDefault(p => CoreCols.Is(p.Name, paramName));
            return param == null ? null
                : pnlEditFields.Controls.Find(param.ControlName, false).FirstOrDefault();
        }

        private string LabelOf(string paramName)
        {
            IReportParam param = EditDef?.Parameters.FirstOrDefault(p => CoreCols.Is(p.Name, paramName));
            // Falls back to the parameter name and strips the required mark, e.g. "Mã *" becomes
            // "Mã".
            string lbl = string.IsNullOrEmpty(param?.Label) ? paramName : param.Label;
            return lbl.EndsWith(RequiredMark) ? lbl.Substring(0, lbl.Length - RequiredMark.Length) : lbl;
        }

        private static bool IsWritable(DataColumn col)
        {
            // Expression and read-only columns cannot be assigned; they are left as they are.
            return !col.ReadOnly && string.IsNullOrEmpty(col.Expression);
        }

        /// <summary>
        /// Missing or unwritable columns count as success, so callers skip them silently. Null, or
        /// a blank string for a non-string column, becomes DBNull: "  " in a decimal column gives
        /// DBNull, while a string column keeps it. A rejected value is logged and returns false.
        /// </summary>
        private static bool TrySetValue(DataRow row, string colName, object value)
        {
            if (!row.Table.Columns.Contains(colName)) return true;
            DataColumn col = row.Table.Columns[colName];
            if (!IsWritable(col)) return true;
            if (value == null || (value is string s && string.IsNullOrWhiteSpace(s) && col.DataType != typeof(string)))
                value = DBNull.Value;
            try { row[col] = value; return true; }
            catch (Exception ex)
            {
                log.Warn("[DMSingle] Cannot set {0} = {1}: {2}", colName, value, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Badge colours for new and edit mode; the new-mode pair matches the designer's starting
        /// colours for lblEditMode.
        /// </summary>
        private static readonly Color ModeNewBack = Color.FromArgb(234, 243, 222);
        private static readonly Color ModeNewFore = Color.FromArgb(59, 109, 17);
        private static readonly Color ModeEditBack = Color.FromArgb(250, 238, 218);
        private static readonly Color ModeEditFore = Color.FromArgb(133, 79, 11);
        #endregion
        #region Designer

        /// <summary>
        /// Disposes the designer's component container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: creates the grid, search box, extra menu, import and export buttons and
        /// edit panel, and wires click and load events. AfterEdit and SelectionChanged are attached
        /// later in code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraDMSingle));
            this.g = new PrineVo.FlatGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.cboRef = new PrineVo.SydaraComboBox();
            this.lblTenDM = new System.Windows.Forms.Label();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsMoreDrillDown = new FontAwesome.Sharp.IconMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnMoRong = new FontAwesome.Sharp.IconButton();
            this.btnF7 = new FontAwesome.Sharp.IconButton();
            this.btnF8 = new FontAwesome.Sharp.IconButton();
            this.pnlEdit = new System.Windows.Forms.Panel();
            this.lblEditTitle = new System.Windows.Forms.Label();
            this.pnlEditFields = new System.Windows.Forms.Panel();
            this.lblEditNote = new System.Windows.Forms.Label();
            this.btnEditNew = new FontAwesome.Sharp.SecondaryButton();
            this.btnEditSave = new FontAwesome.Sharp.NormalButton();
            this.btnEditCancel = new FontAwesome.Sharp.SecondaryButton();
            this.lblEditMode = new System.Windows.Forms.Label();
            this.lblEditHint = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuMore.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlEdit.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnESC.Location = new System.Drawing.Point(1117, 10);
            // --
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnF4.Location = new System.Drawing.Point(932, 10);
            this.btnF4.Size = new System.Drawing.Size(62, 34);
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.BtnF4_Click);
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnF5.Location = new System.Drawing.Point(860, 10);
            this.btnF5.Size = new System.Drawing.Size(62, 34);
            this.btnF5.UseVisualStyleBackColor = false;
            this.btnF5.Click += new System.EventHandler(this.BtnF5_Click);
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnF2.Location = new System.Drawing.Point(770, 10);
            this.btnF2.Size = new System.Drawing.Size(65, 34);
            this.btnF2.UseVisualStyleBackColor = false;
            this.btnF2.Visible = false;
            this.btnF2.Click += new System.EventHandler(this.BtnF2_Click);
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnF3.Location = new System.Drawing.Point(641, 96);
            this.btnF3.Size = new System.Drawing.Size(73, 32);
            this.btnF3.Click += new System.EventHandler(this.BtnF3_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnRefresh.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnRefresh.Location = new System.Drawing.Point(755, 10);
            this.btnRefresh.Size = new System.Drawing.Size(95, 34);
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1203, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.ExtendLastCol = true;
            this.g.Location = new System.Drawing.Point(3, 96);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.Size = new System.Drawing.Size(1190, 510);
            this.g.TabIndex = 102;
            this.g.AfterAddRow += new System.EventHandler<PrineVo.FlatEditEventArgs>(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // txtTimKiem
            // 
            // 
            // 
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(355, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.FlatGrid = g;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(3, 3);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.Name = "txtTimKiem";
            this.txtTimKiem.OnRemoteSearch = null;
            this.txtTimKiem.PasswordChar = '\0';
            this.txtTimKiem.PromptText = "Tìm kiếm";
            this.txtTimKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTimKiem.SelectedText = "";
            this.txtTimKiem.SelectionLength = 0;
            this.txtTimKiem.SelectionStart = 0;
            this.txtTimKiem.ShortcutsEnabled = true;
            this.txtTimKiem.ShowButton = true;
            this.txtTimKiem.Size = new System.Drawing.Size(383, 30);
            this.txtTimKiem.TabIndex = 103;
            this.txtTimKiem.Tag = "N";
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // cboRef
            // 
            this.cboRef.aaCodeWidth = 150;
            this.cboRef.aaLabel = "Ref";
            this.cboRef.aaLabelWidth = 44;
            this.cboRef.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboRef.BackColor = System.Drawing.Color.White;
            this.cboRef.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRef.Label = "Ref";
            this.cboRef.Location = new System.Drawing.Point(375, 176);
            this.cboRef.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboRef.Name = "cboRef";
            this.cboRef.Size = new System.Drawing.Size(395, 25);
            this.cboRef.TabIndex = 104;
            this.cboRef.Tag = "N";
            this.cboRef.Visible = false;
            // 
            // lblTenDM
            // 
            this.lblTenDM.AutoSize = true;
            this.lblTenDM.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTenDM.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblTenDM.Location = new System.Drawing.Point(392, 3);
            this.lblTenDM.Name = "lblTenDM";
            this.lblTenDM.Size = new System.Drawing.Size(102, 25);
            this.lblTenDM.TabIndex = 105;
            this.lblTenDM.Text = "Danh mục";
            this.lblTenDM.Visible = false;
            // 
            // ctmMenuMore
            // 
            this.ctmMenuMore.BackColor = System.Drawing.Color.White;
            this.ctmMenuMore.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuMore.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMoreDrillDown});
            this.ctmMenuMore.Name = "ctmMenuBottom";
            this.ctmMenuMore.Size = new System.Drawing.Size(115, 32);
            // 
            // tlsMoreDrillDown
            // 
            this.tlsMoreDrillDown.IconChar = FontAwesome.Sharp.IconChar.CaretDown;
            this.tlsMoreDrillDown.IconColor = System.Drawing.Color.Black;
            this.tlsMoreDrillDown.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsMoreDrillDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMoreDrillDown.Name = "tlsMoreDrillDown";
            this.tlsMoreDrillDown.Size = new System.Drawing.Size(114, 28);
            this.tlsMoreDrillDown.Tag = "n";
            this.tlsMoreDrillDown.Text = "Xem";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.lblTenDM);
            this.panel1.Controls.Add(this.txtTimKiem);
            this.panel1.Location = new System.Drawing.Point(4, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1189, 36);
            this.panel1.TabIndex = 1514;
            // 
            // btnMoRong
            // 
            this.btnMoRong.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoRong.ContextMenuStrip = this.ctmMenuMore;
            this.btnMoRong.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnMoRong.ForeColor = System.Drawing.Color.Gray;
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.CaretSquareRight;
            this.btnMoRong.IconColor = System.Drawing.Color.Black;
            this.btnMoRong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnMoRong.IconSize = 22;
            this.btnMoRong.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnMoRong.Location = new System.Drawing.Point(1006, 10);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnMoRong.Size = new System.Drawing.Size(103, 34);
            this.btnMoRong.TabIndex = 1515;
            this.btnMoRong.Text = "Mở rộng";
            this.btnMoRong.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnMoRong.UseVisualStyleBackColor = true;
            this.btnMoRong.Click += new System.EventHandler(this.btnMoRong_Click);
            // 
            // btnF7
            // 
            this.btnF7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF7.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnF7.ForeColor = System.Drawing.Color.Gray;
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconColor = System.Drawing.Color.Black;
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 22;
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF7.Location = new System.Drawing.Point(657, 10);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF7.Size = new System.Drawing.Size(88, 34);
            this.btnF7.TabIndex = 1516;
            this.btnF7.Text = "Import";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseVisualStyleBackColor = true;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconColor = System.Drawing.Color.Black;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF8.Location = new System.Drawing.Point(560, 10);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF8.Size = new System.Drawing.Size(87, 34);
            this.btnF8.TabIndex = 1517;
            this.btnF8.Text = "Export";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseVisualStyleBackColor = true;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // pnlEdit
            // 
            this.pnlEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEdit.BackColor = System.Drawing.Color.White;
            this.pnlEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlEdit.Controls.Add(this.lblEditHint);
            this.pnlEdit.Controls.Add(this.btnEditCancel);
            this.pnlEdit.Controls.Add(this.btnEditSave);
            this.pnlEdit.Controls.Add(this.btnEditNew);
            this.pnlEdit.Controls.Add(this.lblEditNote);
            this.pnlEdit.Controls.Add(this.pnlEditFields);
            this.pnlEdit.Controls.Add(this.lblEditTitle);
            this.pnlEdit.Controls.Add(this.lblEditMode);
            this.pnlEdit.Location = new System.Drawing.Point(793, 96);
            this.pnlEdit.Name = "pnlEdit";
            this.pnlEdit.Size = new System.Drawing.Size(400, 510);
            this.pnlEdit.TabIndex = 1518;
            this.pnlEdit.Visible = false;
            // 
            // lblEditTitle
            // 
            this.lblEditTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEditTitle.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEditTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(44)))), ((int)(((byte)(42)))));
            this.lblEditTitle.Location = new System.Drawing.Point(96, 6);
            this.lblEditTitle.Name = "lblEditTitle";
            this.lblEditTitle.Size = new System.Drawing.Size(296, 26);
            this.lblEditTitle.TabIndex = 0;
            this.lblEditTitle.Text = "công nợ đầu kỳ";
            this.lblEditTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlEditFields
            // 
            this.pnlEditFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlEditFields.AutoScroll = true;
            this.pnlEditFields.BackColor = System.Drawing.Color.White;
            this.pnlEditFields.Location = new System.Drawing.Point(0, 38);
            this.pnlEditFields.Name = "pnlEditFields";
            this.pnlEditFields.Size = new System.Drawing.Size(398, 374);
            this.pnlEditFields.TabIndex = 1;
            // 
            // lblEditNote
            // 
            this.lblEditNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEditNote.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEditNote.ForeColor = System.Drawing.Color.Gray;
            this.lblEditNote.Location = new System.Drawing.Point(6, 416);
            this.lblEditNote.Name = "lblEditNote";
            this.lblEditNote.Size = new System.Drawing.Size(386, 44);
            this.lblEditNote.TabIndex = 2;
            this.lblEditNote.Visible = false;
            // 
            // btnEditNew
            // 
            this.btnEditNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditNew.IconChar = FontAwesome.Sharp.IconChar.Add;
            this.btnEditNew.IconColor = System.Drawing.Color.Black;
            this.btnEditNew.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnEditNew.IconSize = 20;
            this.btnEditNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEditNew.Location = new System.Drawing.Point(86, 466);
            this.btnEditNew.Name = "btnEditNew";
            this.btnEditNew.Size = new System.Drawing.Size(105, 34);
            this.btnEditNew.TabIndex = 4;
            this.btnEditNew.Text = "Thêm mới";
            this.btnEditNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEditNew.UseVisualStyleBackColor = false;
            this.btnEditNew.Click += new System.EventHandler(this.btnEditNew_Click);
            // 
            // btnEditSave
            // 
            this.btnEditSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditSave.IconChar = FontAwesome.Sharp.IconChar.FloppyDisk;
            this.btnEditSave.IconColor = System.Drawing.Color.Black;
            this.btnEditSave.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnEditSave.IconSize = 20;
            this.btnEditSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEditSave.Location = new System.Drawing.Point(196, 466);
            this.btnEditSave.Name = "btnEditSave";
            this.btnEditSave.Size = new System.Drawing.Size(95, 34);
            this.btnEditSave.TabIndex = 3;
            this.btnEditSave.Text = "Lưu";
            this.btnEditSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEditSave.UseVisualStyleBackColor = false;
            this.btnEditSave.Click += new System.EventHandler(this.btnEditSave_Click);
            // 
            // btnEditCancel
            // 
            this.btnEditCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditCancel.IconChar = FontAwesome.Sharp.IconChar.Close;
            this.btnEditCancel.IconColor = System.Drawing.Color.Black;
            this.btnEditCancel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnEditCancel.IconSize = 20;
            this.btnEditCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnEditCancel.Location = new System.Drawing.Point(297, 466);
            this.btnEditCancel.Name = "btnEditCancel";
            this.btnEditCancel.Size = new System.Drawing.Size(95, 34);
            this.btnEditCancel.TabIndex = 5;
            this.btnEditCancel.Text = "Huỷ";
            this.btnEditCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnEditCancel.UseVisualStyleBackColor = false;
            this.btnEditCancel.Click += new System.EventHandler(this.btnEditCancel_Click);
            // 
            // lblEditMode
            // 
            this.lblEditMode.AutoSize = true;
            this.lblEditMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(243)))), ((int)(((byte)(222)))));
            this.lblEditMode.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEditMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(109)))), ((int)(((byte)(17)))));
            this.lblEditMode.Location = new System.Drawing.Point(8, 8);
            this.lblEditMode.Name = "lblEditMode";
            this.lblEditMode.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            this.lblEditMode.Size = new System.Drawing.Size(82, 27);
            this.lblEditMode.TabIndex = 6;
            this.lblEditMode.Text = "Thêm mới";
            // 
            // lblEditHint
            // 
            this.lblEditHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEditHint.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEditHint.ForeColor = System.Drawing.Color.Gray;
            this.lblEditHint.Location = new System.Drawing.Point(6, 466);
            this.lblEditHint.Name = "lblEditHint";
            this.lblEditHint.Size = new System.Drawing.Size(285, 34);
            this.lblEditHint.TabIndex = 7;
            this.lblEditHint.Text = "F4 lưu · Esc huỷ · Enter ở ô cuối để lưu";
            this.lblEditHint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SydaraDMSingle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1195, 608);
            this.Controls.Add(this.pnlEdit);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnMoRong);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.g);
            this.Controls.Add(this.cboRef);
            this.Name = "SydaraDMSingle";
            this.Text = "SydaraDMSingle";
            this.Load += new System.EventHandler(this.S00F_DMChung_Load);
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.cboRef, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnMoRong, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            this.Controls.SetChildIndex(this.btnF8, 0);
            this.Controls.SetChildIndex(this.pnlEdit, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuMore.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlEdit.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion



        /// <summary>
        /// Search box tied to the grid through its FlatGrid property.
        /// </summary>
        private SydaraSearch txtTimKiem;
        /// <summary>
        /// Hidden reference combo; only the designer sets it up.
        /// </summary>
        private SydaraComboBox cboRef;
        private Panel panel1;
        protected FontAwesome.Sharp.IconButton btnMoRong;
        /// <summary>
        /// Filled from the item's events by UIBuilder.LoadMenuMore and opened by btnMoRong.
        /// </summary>
        public ContextMenuStrip ctmMenuMore;
        public FontAwesome.Sharp.IconMenuItem tlsMoreDrillDown;
        private Label lblTenDM;
        protected FontAwesome.Sharp.IconButton btnF7;
        protected FontAwesome.Sharp.IconButton btnF8;
        /// <summary>
        /// Side edit panel; SetupEditPanel sizes it and shows it only when the item defines one.
        /// </summary>
        private Panel pnlEdit;
        private Label lblEditTitle;
        /// <summary>
        /// Holds the fields built by BuildPanelFields; FindPanelControl searches only its direct
        /// children.
        /// </summary>
        private Panel pnlEditFields;
        private Label lblEditNote;
        private FontAwesome.Sharp.SecondaryButton btnEditNew;
        private FontAwesome.Sharp.NormalButton btnEditSave;
        private FontAwesome.Sharp.SecondaryButton btnEditCancel;
        /// <summary>
        /// Badge showing new or edit mode, restyled by UpdatePanelTitle.
        /// </summary>
        private Label lblEditMode;
        private Label lblEditHint;

        private System.ComponentModel.IContainer components = null;
    }


}
