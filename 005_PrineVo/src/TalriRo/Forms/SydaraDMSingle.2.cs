/*
 * Shows one catalog table in an editable grid configured by an ActionDMItem, and writes the whole
 * grid back through one Db.ExecTran call. Load applies the item's grid settings, calls GetList to
 * query the table, then switches to edit state through BtnF2_Click. GetList also records each
 * row's ID by row position in oldRowMap, and SaveData reads it to refuse a changed ID whose old
 * value is still referenced, when ShouldCheckRef is set. SaveData runs from the save button,
 * quietly after an edit leaves an existing row Modified, and after a delete, and reloads through
 * GetList on success. Adding a row fills defaults, audit columns and counter IDs; deleting either
 * flags the row through the Huy columns or removes it and saves.
 */
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Forms;


namespace TalriRo.Forms
{
    public class SydaraDMSingle : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Configuration for the whole form: queries, key column, locks, defaults and ID
        /// generators. Load closes the form when it is null.
        /// </summary>
        private ActionDMItem act;
        /// <summary>
        /// ID of each loaded row keyed by its position in the table, e.g. row 3 loaded with ID K01
        /// maps 3 to K01. GetList overwrites entries on each load and never removes them; SaveData
        /// compares a modified row's current ID with the entry at the same position.
        /// </summary>
        private Dictionary<int, string> oldRowMap = new Dictionary<int, string>();

        /// <summary>
        /// The form takes the item's name; a null item leaves the designer name and makes Load
        /// close the form.
        /// </summary>
        public SydaraDMSingle(ActionDMItem act = null)
        {
            DisableEntity = true;
            InitializeComponent();
            this.act = act;

            if (act != null) this.Name = act.Name;
        }

        /// <summary>
        /// Takes the item, form name and menu name from the loader; a non-empty MenuName is used
        /// instead of the item name when Load builds the title.
        /// </summary>
        public SydaraDMSingle(DmSingleLoader loader)
        {
            DisableEntity = true;
            InitializeComponent();
            act = loader.GetItem();

            this.Name = loader.FormName;
            MenuName = loader.MenuName;
        }

        //General
        private void S00F_DMChung_Load(object sender, EventArgs e)
        {
            // Starts hidden, but HideControl below shows it again when act.VisibleCtr is true.
            btnF3.Visible = false;

            if (act == null) { Close(); return; }

            // Title lookup key is MenuName when set, else the item name; the resulting text also
            // fills lblTenDM unless the item has its own TenDM.
            string mn = string.IsNullOrEmpty(MenuName) ? act.Name : MenuName;
            string tileText = I18n.GetTileText(mn, act.Text);
            Text = tileText;
            lblTenDM.Text = StringUtils.IsNullOrEmpty(act.TenDM) ? tileText : act.TenDM;

            if (!string.IsNullOrEmpty(act.ColID))
            {
                g.Options.ColID = act.ColID;
            }

            // Falls back to the item name plus ".g", so an item named DMKho with no GridView gets
            // grid name DMKho.g.
            g.Options.GridName = string.IsNullOrEmpty(act.GridView) ? act.Name + ".g" : act.GridView;

            // SoLuong is always registered as the product of SoLuongQD and HSDVTCB, before the
            // item's own expressions; entries with an empty key are skipped.
            g.Options.ColExpression(act.GridView, "SoLuong", "SoLuongQD*HSDVTCB");

            if (act.SystemExprs.Count > 0)
            {
                foreach (KeyValuePair<string, string> keyValuePair in act.SystemExprs)
                {
                    if (!string.IsNullOrEmpty(keyValuePair.Key))
                        g.Options.ColExpression(act.GridView, keyValuePair.Key, keyValuePair.Value);
                }
            }

            foreach (var keyValuePair in act.ComboEditors)
            {
                g.RegisterComboEditor(keyValuePair.Key, keyValuePair.Value);
            }
            
            // Starts with save off; BtnF2_Click at the end of Load then switches to edit state, so
            // the grid opens editable.
            EnableButton(true, true, false, true);
            HideControl(act.VisibleCtr);

            GetList();



            // The menu arguments are passed as a lambda, so the grid and owner are bound whenever
            // the menu code calls it.
            UIBuilder.LoadMenuMore(this, ctmMenuMore, act.Events.Values,
                () => ActionArgs.grid(g).Owner(this).Build());

            // Subscribed in code after the first load; AfterAddRow is wired in the designer
            // instead.
            g.AfterEdit += G_AfterEdit;

            BtnF2_Click(null, null);
        }

        /// <summary>
        /// Quietly saves when an edit leaves an existing row Modified. Fixed rows are ignored, and
        /// newly added rows stay in Added state, so they are not saved here but by the save button
        /// or a later save.
        /// </summary>
        private void G_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < g.Rows.Fixed) return;

            if (g.Rows[e.Row].DataSource is DataRowView drw)
            {
                if (drw.Row.RowState == DataRowState.Modified)
                {
                    SaveData(true);
                }
            }
        }

        /// <summary>
        /// btnF2 is always hidden; the parameter shows or hides add, save, delete and import
        /// together.
        /// </summary>
        private void HideControl(bool Visible)
        {
            btnF2.Visible = false; // Chinh sua hiện không còn sử dụng, thay bằng focus grid
            btnF3.Visible = Visible;
            btnF4.Visible = Visible;
            btnF5.Visible = Visible;
            btnF7.Visible = Visible;
        }

        //Button refresh click
        private void GetList()
        {
            // Optional hook run before every query.
            act.BeforeSelect?.Invoke();

            g.Redraw = false;
            bool inCache = false;
            try
            {
                object data = null;

                if (data == null)
                {
                    data = act.QueryTable();
                }
                else
                {
                    inCache = true;
                }

                // Column the grid treats as required: ColNotNull, else ColID, else the table's
                // first column.
                string colNotNull = act.ColNotNull;
                if (string.IsNullOrEmpty(colNotNull)) colNotNull = act.ColID;
                if (data is DataTable data1)
                {
                    if (string.IsNullOrEmpty(colNotNull)) colNotNull = DataUtil.GetColumns(data1).FirstOrDefault();
                    g.aaColNotNull = colNotNull; // Auto load name when enter

                    // Records each row's ID at load so SaveData can tell when a key was changed.
                    foreach (DataRow rr in data1.Rows)
                    {
                        oldRowMap[data1.Rows.IndexOf(rr)] = CoreCols.GetString(act.ColID, rr);
                    }
                }
                
                // Binding happens with Redraw off; the finally restores it and logs even if the
                // query throws.
                g.DataSource = data;
                g.SetFormatGrid();
            }
            finally
            {
                g.Redraw = true;
                log.Info("[{0}] Loaded, inCache={1} ", act.Name, inCache);
            }
        }

        //Ghi
        private void BtnF4_Click(object sender, EventArgs e)
        {
            SaveData(false);
        }

        // Hàm trả về true/false để sau này có thể xử lý tiếp tục (event)
        private bool SaveData(bool quiet)
        {
            string mess;
            try
            {
                // Key checks run only when ColID is set, and only over rows DataUtil.CanAccess
                // accepts; the first failing row stops the save before anything is written.
                if (!string.IsNullOrEmpty(act.ColID))
                {
                    mess = "";
                    DataTable tblG = g.Table;

                    foreach (DataRow dataRow in tblG.Rows)
                    {
                        if (DataUtil.CanAccess(dataRow))
                        {
                            string _newId = CoreCols.GetString(act.ColID, dataRow);
                            if (!DataUtil.ValidateID(_newId, ref mess))
                            {
                                if (!quiet) Views.Msg.Warning(mess);
                                return false;
                            }

                            // Thay đổi code là thay đổi PK thì phải chú ý
                            if (act.ShouldCheckRef && dataRow.RowState == DataRowState.Modified)
                            {
                                // Position in the table, matching the keys GetList stored in
                                // oldRowMap.
                                int clientIndex = tblG.Rows.IndexOf(dataRow);

                                if (oldRowMap.ContainsKey(clientIndex) && !CoreCols.Is(_newId, oldRowMap[clientIndex]))
                                {
                                    // Mã đã thay đổi; Check kiểm tra phần mã cũ có dữ liệu không?
                                    string where = $"{act.ColID};{act.ColCheckExists}";
                                    // Looks for data under the old ID using the key column and
                                    // ColCheckExists joined by a semicolon; any hit blocks the
                                    // rename, e.g. changing K01 to K02 fails while K01 is
                                    // referenced.
                                    if (DataUtil.CheckExistData(act.TableName, where, oldRowMap[clientIndex]) > 0)
                                    {
                                        if (!quiet) Views.Msg.Warning(oldRowMap[clientIndex] + " đang được tham chiếu, không được chỉnh sửa thành: " + _newId);
                                        return false;
                                    }
                                }
                            }

                        }
                    }
                }

                g.aaDeleteRowNull();

                // ID generation and the table update both use the db passed in here. Only blank
                // columns are filled, so existing IDs and counters assigned when the row was added
                // are kept.
                Db.ExecTran(db =>
                {
                    foreach (DataRow dataRow in g.Table.Rows)
                    {
                        if (DataUtil.CanAccess(dataRow))
                        {
                            if (act.GenID.Count > 0)
                            {
                                foreach (var keyValuePair in act.GenID)
                                {
                                    if (!string.IsNullOrEmpty(keyValuePair.Key) && string.IsNullOrEmpty(CoreCols.GetString(keyValuePair.Key, dataRow)))
                                        CoreCols.SetValue(keyValuePair.Key, dataRow, DbFuncs.GetNextId(keyValuePair.Value));
                                }
                            }

                            if (act.Counter.Count > 0)
                            {
                                foreach (var keyValuePair in act.Counter)
                                {
                                    if (!string.IsNullOrEmpty(keyValuePair.Key) && string.IsNullOrEmpty(CoreCols.GetString(keyValuePair.Key, dataRow)))
                                    {
                                        // Reads then increments the counter on the transaction's
                                        // db; values already filled by g_AfterAddRow are left as
                                        // they are.
                                        CoreCols.SetValue(keyValuePair.Key, dataRow, ModCounter.GetID2(keyValuePair.Value, db));
                                        ModCounter.IncreID2(keyValuePair.Value, db);
                                    }
                                }
                            }
                        }
                    }

                    db.UpdateTable(act.QuerySave, g.Table);
                });


                if (!quiet) Views.Msg.SaveOk();

                // Reloads from the database so the grid and oldRowMap reflect the saved state,
                // then returns to edit state.
                GetList();

                EnableButton(true, true, false, true);
                BtnF2_Click(null, null);

                return true;
            }
            catch (Exception ex)
            {
                Views.Msg.SaveError(ex);
                return false;
            }
        }

        /// <summary>
        /// Edit state: editing, save and import on, btnF2 itself disabled.
        /// </summary>
        private void BtnF2_Click(object sender, EventArgs e)
        {
            EnableButton(false, true, true, true, true);
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal, e.g. O'Hara becomes O''Hara.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }

        //Xoa
        private void BtnF5_Click(object sender, EventArgs e)
        {
            // Nothing is deleted when the cursor is on row 0 or on no row.
            if (g.Row <= 0) { return; }

            string value = "";
            if (!string.IsNullOrEmpty(act.ColID))
            {
                value = CoreCols.GetString(act.ColID, g);
            }

            // Without a key value there is nothing to confirm or look up, so a row with a blank ID
            // is not deleted here.
            if (string.IsNullOrEmpty(value)) { return; }

            if (Views.Msg.Question("Bạn có chắc muốn xóa: " + value + "?") != DialogResult.Yes) return;

            // Referenced rows can only be cancelled through the Huy columns; unreferenced rows are
            // cancelled too when the grid has Huy, and removed outright only when it does not.
            if (act.ShouldCheckRef && DataUtil.CheckExistData(act.TableName, act.ColCheckExists, value) > 0)
            {
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        // Writes the cancel flag straight to the table outside SaveData, then
                        // reloads; the grid values set above show only until that reload.
                        Db.ExecNonQuery($"UPDATE {act.TableName} SET Huy = 1, UserHuy = '{SqlText(CurrentUser.User)}', NgayHuy = GETDATE() where {act.ColID} = '{SqlText(g.GetValue(act.ColID))}'");
                        GetList();
                    }
                }
                else
                {
                    Views.Msg.Warning(value + " đang được tham chiếu trong chứng từ, không được xóa!");
                    return;
                }
            }
            else
            {
                if (g.Cols.Contains("Huy"))
                {
                    CoreCols.SetValue("Huy", g, true);
                    CoreCols.SetValue("NgayHuy", g, DateTime.Now);
                    CoreCols.SetValue("UserHuy", g, CurrentUser.User);
                    if (!string.IsNullOrEmpty(act.ColID))
                    {
                        Db.ExecNonQuery($"UPDATE {act.TableName} SET Huy = 1, UserHuy = '{SqlText(CurrentUser.User)}', NgayHuy = GETDATE() where {act.ColID} = '{SqlText(g.GetValue(act.ColID))}'");
                        GetList();
                    }
                }
                else
                {
                    // Only the grid row is removed here; the database change comes from the save
                    // below.
                    g.Rows.Remove(g.Row);
                }
            }

            // Saves through the save button when it is usable, which shows its own success message
            // before DeleteOk.
            if (btnF4.Visible && btnF4.Enabled)
            {
                btnF4.PerformClick();
            }

            Views.Msg.DeleteOk();
        }

        //Làm mới
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetList();
        }

        private void btnF7_Click(object sender, EventArgs e)
        {
            // On completion the imported table replaces the grid's data source; nothing is written
            // to the database until a save.
            var frmImport = new SydaraFormImport(g, g.Table);
            frmImport.OnDone = tbl =>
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
            Views.ShowFloating(txtTimKiem, frmImport, true );
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            PrineVo.ImportExport.ExportUtils.ExportXlsx(g);
        }

        /// <summary>
        /// Positional flags for the edit, add, save, delete, import and export buttons.
        /// AllowEditing follows the save flag, and locked columns and rows are reapplied after it
        /// on every call.
        /// </summary>
        private void EnableButton(bool Sua, bool Them, bool Luu, bool Xoa, bool Import = false, bool Export = true)
        {
            btnF2.Enabled = Sua;
            btnF3.Enabled = Them;
            btnF4.Enabled = Luu;
            btnF5.Enabled = Xoa;
            btnF7.Enabled = Import;
            btnF8.Enabled = Export;

            g.AllowEditing = Luu;
            
            if (act.LockFieldGrid != null) 
            {
                foreach(string ss in act.LockFieldGrid)
                    g.Column(ss).AllowEdit(false);
            }

            if (act.LockRowGv!= null && act.LockRowGv.Count > 0)
            { 
                foreach(KeyValuePair<string, string> pair in act.LockRowGv)
                { 
                    g.LockRow(pair.Key, pair.Value);
                }
            }

        }

        #region Private-old

        /// <summary>
        /// Trial users who are not super users get the upgrade prompt instead of the menu.
        /// </summary>
        private void btnMoRong_Click(object sender, EventArgs e)
        {
            if (CurrentUser.IsTrial && !CurrentUser.IsSuper)
            {
                Views.Msg.NeedUpgrade();
                return;
            }

            UIForms.ShowContextMenu(btnMoRong, ctmMenuMore);
        }

        #endregion

        private void g_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Fills a new row with item defaults, creator, creation time, branch code and counter IDs,
        /// each only when the cell is still blank (or MinValue for NgayTao). Counters are read and
        /// incremented here without a transaction, so a new row takes its number at add time and
        /// SaveData keeps it.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            if (act.DefaultValues.Count > 0)
            {
                foreach (KeyValuePair<string, string> keyValuePair in act.DefaultValues)
                {
                    if (!string.IsNullOrEmpty(keyValuePair.Key) && string.IsNullOrEmpty(CoreCols.GetString(keyValuePair.Key, g)))
                    {
                        CoreCols.SetValue(keyValuePair.Key, g, keyValuePair.Value);
                    }
                }
            }

            if (g.Cols.Contains("NguoiTao"))
            {
                if (string.IsNullOrEmpty(CoreCols.GetString("NguoiTao", g)))
                {
                    CoreCols.SetValue("NguoiTao", g, CurrentUser.User);
                }
            }

            if (g.Cols.Contains("NgayTao"))
            {
                if (CoreCols.GetDateTime("NgayTao", g) == DateTime.MinValue)
                {
                    CoreCols.SetValue("NgayTao", g, DateTime.Now);
                }
            }

            if (g.Cols.Contains("MaCNBP"))
            {
                if (string.IsNullOrEmpty(CoreCols.GetString("MaCNBP", g)))
                {
                    CoreCols.SetValue("MaCNBP", g, CurrentUser.MaCNBP);
                }
            }

            if (act.Counter.Count > 0)
            {
                foreach (var keyValuePair in act.Counter)
                {
                    if (!string.IsNullOrEmpty(keyValuePair.Key) && string.IsNullOrEmpty(CoreCols.GetString(keyValuePair.Key, g)))
                    {
                        CoreCols.SetValue(keyValuePair.Key, g, ModCounter.GetID2(keyValuePair.Value));
                        ModCounter.IncreID2(keyValuePair.Value);
                    }
                }
            }
        }

        #region Form Designer

        protected FontAwesome.Sharp.IconButton btnMoRong;

        protected FontAwesome.Sharp.IconButton btnF7;

        protected FontAwesome.Sharp.IconButton btnF8;

        /// <summary>
        /// Grid bound to the catalog table; every handler in the form reads or writes through it.
        /// </summary>
        private PrineVo.AdaGrid g;

        /// <summary>
        /// Search box wired to g in InitializeComponent; the import form is also shown floating
        /// from it.
        /// </summary>
        private SydaraSearch txtTimKiem;

        private SydaraComboBox cboRef;

        private System.Windows.Forms.Label lblTenDM;

        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        public FontAwesome.Sharp.IconMenuItem tlsMoreDrillDown;

        private System.Windows.Forms.Panel panel1;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also wires the button, AfterAddRow and Load handlers, while
        /// AfterEdit is wired in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraDMSingle));
            this.g = new PrineVo.AdaGrid();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.cboRef = new PrineVo.SydaraComboBox();
            this.lblTenDM = new System.Windows.Forms.Label();
            this.ctmMenuMore = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsMoreDrillDown = new FontAwesome.Sharp.IconMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnMoRong = new FontAwesome.Sharp.IconButton();
            this.btnF7 = new FontAwesome.Sharp.IconButton();
            this.btnF8 = new FontAwesome.Sharp.IconButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuMore.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Flip = FontAwesome.Sharp.FlipOrientation.Normal;
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.btnESC.Location = new System.Drawing.Point(1117, 10);
            // 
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
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(3, 96);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips | C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.g.Size = new System.Drawing.Size(1190, 510);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 102;
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(355, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.g = this.g;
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
            // SydaraDMSingle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1195, 608);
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
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuMore.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
