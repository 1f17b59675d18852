/*
 * Imports goods or customer records from an .xlsx workbook through a mapping screen. The user
 * picks a file and a sheet; the sheet is read into currentExcelTable, the active import template
 * proposes sheet-to-database column mappings, and each mapping edit in gColumns rebuilds the
 * preview shown in g. For goods, three price-list combos choose where the price columns go, and
 * missing price lists can be created first. F4 validates a copy of the preview and passes it to
 * the template's ImportRows with a progress callback. SelectComboSheet must run before each load
 * because it sets importTemplate and clears the shared mapping and Excel table.
 */
using Sydara.PosDanhMuc;
using TalriRo;
using PrineVo;
using PrineVo.ImportExport;
using static PrineVo.Views;
using EvteRo.Properties;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS503_NhapDuLieu")]
    public class S02F_ImportData : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Raw rows of the selected sheet. It is null until a sheet is loaded and is reset to null
        /// whenever SelectComboSheet runs, so the preview code can receive null.
        /// </summary>
        private DataTable currentExcelTable;
        /// <summary>
        /// Maps an Excel header to a database column. The case-insensitive comparer applies only
        /// until DoLoadData replaces the whole dictionary with the one BuildColumnMappings returns.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Choices for the DbColumn combo in gColumns. It is rebuilt from the template's empty
        /// table, and its first row is blank so a mapping can be cleared.
        /// </summary>
        private DataTable dtColumnNames;
        /// <summary>
        /// With no argument the form opens in goods mode, because radHangHoa starts checked.
        /// </summary>
        public S02F_ImportData() : this(false)
        {
        }

        private readonly ImportHangHoaTemplate hangHoaTemplate = new ImportHangHoaTemplate();
        private readonly ImportKhachHangTemplate khachHangTemplate = new ImportKhachHangTemplate();
        /// <summary>
        /// Points at one of the two readonly templates above and is chosen again by
        /// SelectComboSheet on every load.
        /// </summary>
        private ImportTableTemplate importTemplate;

        private IContainer components = null;
        private GroupBox GroupBox1;
        private GroupBox GroupBoxPrice;
        private RadioButton radKhachHang;
        private RadioButton radHangHoa;
        private SydaraTextBox txtDuongDan;
        private SydaraTextBox txtDocTuViTri;
        private AdaGrid g;
        private SydaraComboBox cboSheet;
        private Label lblGhiChu;
        private NormalButton btnBrowse;
        private NormalButton btnImportDuLieu;
        private NormalButton btnOpenFileExcel;
        private SydaraSearch txtTImKiem;
        private SydaraComboBox cboBGLe;
        private SydaraComboBox cboBGSi;
        private SydaraComboBox cboBGMua;
        private AdaGrid gColumns;
        private MetroFramework.Controls.MetroProgressBar pgrImportRows;
        private PictureBox lblLoading;
        private Label lblHeaderSubtitle;
        private Panel pnlNote;
        private IconPictureBox picInfoNote;
        private GroupBox grpColumnsMapping;
        private GroupBox grpPreview;

        /// <summary>
        /// Checking radKhachHang raises the CheckedChanged handlers of both radio buttons. Each
        /// handler calls btnImportDuLieu_Click, which returns at once because no file path has been
        /// entered yet.
        /// </summary>
        public S02F_ImportData(bool isKhachHang)
        {
            this.InitializeComponent();
            if (isKhachHang)
            {
                this.radKhachHang.Checked = true;
            }
        }
        /// <summary>
        /// Turns on editing in the preview grid and wires the mapping grid's DbColumn combo. Both
        /// fetch lambdas read dtColumnNames at call time, so they always use the list from the
        /// latest SelectComboSheet.
        /// </summary>
        private void S02F_ImportData_Load(object sender, EventArgs e)
        {
            this.g.AllowEditing = true;
            this.g.ExtendLastCol = false;
            this.gColumns.AfterEdit += GColumns_AfterEdit;
            this.gColumns.RegisterComboGrid("DbColumn",
                cbo => cbo.WithFetchTable(() => dtColumnNames),
                cboStart => cboStart.WithFetchTable(() => dtColumnNames),
                selectedRow =>
                {
                    // The selection callback receives only the chosen combo row, so the Excel
                    // header is taken from the current row of gColumns.
                    string sheetColumn = CoreCols.GetString("SheetColumn", this.gColumns);
                    string dbColumn = CoreCols.GetString("Code", selectedRow);

                    this.SetColumnMapping(sheetColumn, dbColumn);
                    // Writes the chosen code into the open editor so the cell shows the code
                    // rather than the name.
                    this.gColumns.EditorText = dbColumn;
                    this.RefreshPreviewData();
                });
            this.LoadCombo();
        }
        /// <summary>
        /// Lists every column of the template's empty table as a combo item, with Code and Name set
        /// to the same column name. For example, columns MaHang and TenHang produce three rows:
        /// blank, MaHang and TenHang.
        /// </summary>
        private void LoadColumnNames(DataTable dt)
        {
            this.dtColumnNames = new DataTable();
            this.dtColumnNames.AddColumn("Code");
            this.dtColumnNames.AddColumn("Name");
            var blank = this.dtColumnNames.NewRow();
            blank["Code"] = "";
            blank["Name"] = "";
            this.dtColumnNames.Rows.Add(blank);
            foreach (DataColumn item in dt.Columns)
            {
                var row = this.dtColumnNames.NewRow();
                row["Code"] = item.ColumnName;
                row["Name"] = item.ColumnName;
                this.dtColumnNames.Rows.Add(row);
            }
            // Marks the rows as unchanged so the combo holds a clean list rather than pending
            // inserts.
            this.dtColumnNames.AcceptChanges();
        }
        /// <summary>
        /// Each price-list combo is filtered to in-use lists of one LoaiBangGia, and the enum is
        /// cast to int inside the query text. aaInsertRowNull is set before LoadData, and the first
        /// item is selected only after the data has loaded.
        /// </summary>
        private void LoadCombo()
        {
            this.cboBGLe.aaInsertRowNull = true;
            this.cboBGSi.aaInsertRowNull = true;
            this.cboBGMua.aaInsertRowNull = true;
            this.cboBGLe.AddSQL("select Code=MaBG,Name=TenBG_V,MoTa from S00T_DMGiaBan_INFO where SuDung=1 and LoaiBG=" + ((int)LoaiBangGia.Le).ToString());
            this.cboBGSi.AddSQL("select Code=MaBG,Name=TenBG_V,MoTa from S00T_DMGiaBan_INFO where SuDung=1 and LoaiBG=" + ((int)LoaiBangGia.Si).ToString());
            this.cboBGMua.AddSQL("select Code=MaBG,Name=TenBG_V,MoTa from S00T_DMGiaBan_INFO where SuDung=1 and LoaiBG=" + ((int)LoaiBangGia.Mua).ToString());
            this.cboBGLe.LoadData(force: true);
            this.cboBGSi.LoadData(force: true);
            this.cboBGMua.LoadData(force: true);
            this.cboBGLe.Refresh();
            this.cboBGLe.SelectFirstItem();
            this.cboBGSi.SelectFirstItem();
            this.cboBGMua.SelectFirstItem();
        }
        /// <summary>
        /// If the dialog is cancelled, the path already in the box is kept. A blank path stops
        /// here, before any workbook is opened.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog
            {
                FilterIndex = 1,
                Filter = "*.xlsx|*.xlsx",
                RestoreDirectory = true
            };
            if (openFile.ShowDialog() == DialogResult.OK)
                this.txtDuongDan.Text = openFile.FileName;
            if (String.IsNullOrEmpty(this.txtDuongDan.Text.Trim()))
                return;

            // The reader is disposed right after the sheet list is bound to cboSheet, so no file
            // handle stays open.
            using (var r = new ValvaTix.XlsxReader(this.txtDuongDan.Text))
            {
                this.cboSheet.DataSource = r.GetTableSheet();
            }

            // Preselects the sheet named after the current mode, then runs the same load as the
            // "Lấy dữ liệu" button.
            this.SelectDefaultSheet(this.radHangHoa.Checked ? "HangHoa" : "KhachHang");

            this.btnImportDuLieu_Click(sender, e);
        }
        private void radHangHoa_CheckedChanged(object sender, EventArgs e)
        {
            this.btnImportDuLieu_Click(sender, e);
        }
        private void radKhachHang_CheckedChanged(object sender, EventArgs e)
        {
            this.btnImportDuLieu_Click(sender, e);
        }
        private void S02F_ImportData_KeyDown(object sender, KeyEventArgs e)
        {
            // F4 starts the import only when the preview grid holds a table with at least one row.
            if (e.KeyCode == Keys.F4 && (this.g.DataSource as DataTable)?.Rows.Count > 0)
                base.btnF4Click();
        }
        /// <summary>
        /// The guards run in this order: the file must exist, a sheet must be chosen, and in goods
        /// mode missing price lists can be created. After that the template is reset and the sheet
        /// is loaded.
        /// </summary>
        private void btnImportDuLieu_Click(object sender, EventArgs e)
        {

            if (!File.Exists(this.txtDuongDan.Text))
                return;
            if (this.cboSheet.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn Sheet cần import.");
                return;
            }

            if (this.radHangHoa.Checked && (!this.cboBGLe.HasData || !this.cboBGSi.HasData || !this.cboBGMua.HasData))
            {
                List<string> strings = new List<string>();
                if (!this.cboBGLe.HasData)
                    strings.Add("bảng giá lẻ");
                if (!this.cboBGSi.HasData)
                    strings.Add("bảng giá sỉ");
                if (!this.cboBGMua.HasData)
                    strings.Add("bảng giá mua");
                // The missing types are joined with a bare comma. If the retail and purchase lists
                // are missing, the question ends with "bảng giá lẻ,bảng giá mua".
                string mess = "Bạn có muốn tạo " + string.Join(",", strings);
                if (Msg.Question(mess) == DialogResult.Yes)
                {
                    this.DoCreateBangGia();
                    this.cboBGLe.LoadData(force: true);
                    this.cboBGSi.LoadData(force: true);
                    this.cboBGMua.LoadData(force: true);
                }
            }

            // Must run before DoLoadData, because it chooses importTemplate and clears the old
            // mapping and Excel table that the load fills again.
            this.SelectComboSheet();
            this.lblLoading.Visible = true;
            this.g.Redraw = false;
            try
            {
                // DoLoadData marshals its real work back to this thread with Invoke. The DoEvents
                // loop is what lets that Invoke be processed; a blocking wait here would leave the
                // worker's Invoke waiting on a thread that no longer pumps messages.
                var loadAction = new DoAction(this.DoLoadData);
                var asyncResult = loadAction.BeginInvoke(null, loadAction);
                while (!asyncResult.IsCompleted)
                    Application.DoEvents();
                // EndInvoke rethrows any exception raised during the load, and the catch below
                // reports it as a wrong file format.
                loadAction.EndInvoke(asyncResult);
                loadAction = null;
                asyncResult = null;
            }
            catch (Exception ex)
            {
                Msg.Warning("Định dạng file excel không đúng, vui lòng kiểm tra lại.", ex);
            }
            finally
            {
                this.g.Redraw = true;
                this.lblLoading.Visible = false;
                this.g.SetFormatGrid();
            }

            // In goods mode, each price combo stays visible only if the preview has the matching
            // column: GiaBan drives the wholesale combo, GiaLe the retail combo and GiaMua the
            // purchase combo. The group box is hidden when none of the three is shown.
            if (this.radHangHoa.Checked)
            {
                this.cboBGSi.Visible = this.g.Cols.Contains("GiaBan");
                this.cboBGLe.Visible = this.g.Cols.Contains("GiaLe");
                this.cboBGMua.Visible = this.g.Cols.Contains("GiaMua");

                this.GroupBoxPrice.Visible = this.cboBGSi.Visible || this.cboBGLe.Visible || this.cboBGMua.Visible;
                if(this.cboBGSi.Visible)
                    this.cboBGSi.SelectFirstItem();
                if (this.cboBGLe.Visible)
                    this.cboBGLe.SelectFirstItem();
                if (this.cboBGMua.Visible)
                    this.cboBGMua.SelectFirstItem();
            }

        }
        /// <summary>
        /// Resets the screen for the current mode. It sets the price-combo visibility, picks the
        /// template, names the grid layout after it, locks the Excel-header column, clears the
        /// state and shows the template's empty table until a sheet is read.
        /// </summary>
        private void SelectComboSheet()
        {
            this.cboBGLe.Visible = this.cboBGSi.Visible = this.cboBGMua.Visible = this.GroupBoxPrice.Visible = this.radHangHoa.Checked;
            this.importTemplate = this.radHangHoa.Checked ? this.hangHoaTemplate : this.khachHangTemplate;
            this.g.Options.GridName = this.importTemplate.GridName;
            this.g.Redraw = false;
            try
            {
                this.gColumns.Column("SheetColumn").AllowEdit(false);
                this.currentExcelTable = null;
                this.dicColumnsMap.Clear();
                DataTable dt = this.importTemplate.LoadEmpty();
                this.LoadColumnNames(dt);
                this.g.DataSource = dt;
                this.g.SetFormatGrid();
                this.ApplyHangHoaPriceColumns();
            }
            finally
            {
                this.g.Redraw = true;
            }

        }
        /// <summary>
        /// Reads the inputs first and then does the work through Invoke on the form's thread. The
        /// sheet index is one-based, so the first entry in cboSheet (SelectedIndex 0) reads sheet
        /// 1. It always returns true; failures surface as exceptions through EndInvoke.
        /// </summary>
        private bool DoLoadData()
        {
            string fileName = this.txtDuongDan.Text;
            int rowOffset = this.txtDocTuViTri.GetExcelRowOffset();
            int sheetIndex = this.cboSheet.SelectedIndex + 1;
            this.Invoke(new MethodInvoker(delegate
            {
                using (var r = new ValvaTix.XlsxReader(fileName))
                {
                    var reader = r.SheetReader(sheetIndex);
                    this.currentExcelTable = reader.ToDataTable(0);
                }
                // Replaces the dictionary with the template's proposal, so any mapping edits made
                // earlier are discarded on each reload.
                this.dicColumnsMap = this.importTemplate.BuildColumnMappings(this.currentExcelTable);
                //Load cột thứ tự cho cột excel
                var columnNames = new DataTable();
                columnNames.AddColumn("ExcelColumn");
                columnNames.AddColumn("SheetColumn");
                columnNames.AddColumn("DbColumn");
                columnNames.AddColumn("SampleData");
                // Builds one mapping row per Excel column in sheet order. Each row holds the
                // column letter, the header, up to three sample values and the proposed database
                // column, or a blank when no mapping was proposed.
                for (int i = 0; i < this.currentExcelTable.Columns.Count; i++)
                {
                    DataColumn cj = this.currentExcelTable.Columns[i];
                    var row = columnNames.NewRow();
                    row["ExcelColumn"] = this.GetExcelColumnName(i + 1);
                    row["SheetColumn"] = cj.ColumnName;
                    row["SampleData"] = this.GetSampleData(this.currentExcelTable, cj.ColumnName, 3);
                    row["DbColumn"] = this.dicColumnsMap.TryGetValue(cj.ColumnName, out string currentDbColumn)
                        ? currentDbColumn
                        : "";
                    columnNames.Rows.Add(row);
                }

                columnNames.AcceptChanges();
                this.gColumns.DataSource = columnNames;
                if (this.gColumns.Cols.Contains("ExcelColumn"))
                    this.gColumns.Column("ExcelColumn").Caption("Cột");
                this.gColumns.Column("SheetColumn").Caption("Cột excel");
                if (this.gColumns.Cols.Contains("SampleData"))
                    this.gColumns.Column("SampleData").Caption("Dữ liệu mẫu");
                this.gColumns.Column("DbColumn").Caption("Cột dữ liệu");
                // The preview caption shows the typed start row, or "5" when the box is blank.
                string rowOffsetText = this.txtDocTuViTri.Text.Trim();
                if(String.IsNullOrEmpty(rowOffsetText))
                {
                    rowOffsetText = "5";
                }
                this.grpPreview.Text = "   DỮ LIỆU PREVIEW (TỪ DÒNG " + rowOffsetText + ")";
                this.RefreshPreviewData();
            }));

            return true;
        }
        /// <summary>
        /// In goods mode, the user confirms which price lists receive prices. Answering No clears
        /// the three combos, so GetSelectedGia finds no lists, but the import still goes ahead.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            if (this.radHangHoa.Checked)
            {
                var gias = this.GetSelectedGia();
                if (gias.Count > 0)
                {
                    if (Msg.Question("Import giá vào bảng giá [" + string.Join(",", gias) + "]") != DialogResult.Yes)
                    {
                        this.cboBGSi.SelectedValue = "";
                        this.cboBGLe.SelectedValue = "";
                        this.cboBGMua.SelectedValue = "";
                    }
                }

            }
            this.pgrImportRows.Minimum = 0;
            // The maximum is the preview grid's row count, and the callback's current value is
            // written straight into Value.
            this.pgrImportRows.Maximum = this.g.Rows.Count;
            this.pgrImportRows.Value = 0;
            this.pgrImportRows.Visible = true;

            try
            {
                // Uses the same pump-while-waiting pattern as the load, because DoImport reports
                // progress through Invoke. The bar is hidden on success, on failure and in the
                // finally block.
                var importAction = new DoAction(this.DoImport);
                var asyncResult = importAction.BeginInvoke(null, importAction);
                while (!asyncResult.IsCompleted)
                    Application.DoEvents();
                if (importAction.EndInvoke(asyncResult))
                {
                    this.pgrImportRows.Visible = false;
                }
                importAction = null;
                asyncResult = null;
            }
            catch (Exception ex)
            {
                Msg.Warning("Định dạng file excel không đúng, vui lòng kiểm tra lại.", ex);
            }
            finally
            {
                this.pgrImportRows.Visible = false;
            }
        }
        /// <summary>
        /// Adds one active default price list for each missing type, valid from now for one year.
        /// The table is saved after each block, so the next GetMaBG check sees the code just
        /// stored. The counter is also incremented after each row, so the next type gets a new
        /// code.
        /// </summary>
        private void DoCreateBangGia()
        {
            var dtBG = Db.QueryReturnTable("select * from S00T_DMGiaBan_Info where Huy=0");
            if (!this.cboBGLe.HasData)
            {
                var newRow = dtBG.NewRow();
                dtBG.Rows.Add(newRow);
                //Bảng giá mới
                newRow["MaBG"] = this.GetMaBG();
                newRow["LoaiBG"] = (int)LoaiBangGia.Le;
                newRow["TenBG_V"] = "Bảng giá lẻ";
                newRow["Huy"] = 0;
                newRow["SuDung"] = 1;
                newRow["MaBGMacDinh"] = 1;
                newRow["TuNgay"] = DateTime.Now;
                newRow["DenNgay"] = DateTime.Now.AddYears(1);
                ModCounter.BangGia.IncreID2(Db.Executor());
            }
            Db.QueryUpdateTable("select * from S00T_DMGiaBan_Info", dtBG);
            if (!this.cboBGSi.HasData)
            {
                var newRow = dtBG.NewRow();
                dtBG.Rows.Add(newRow);
                //Bảng giá mới
                newRow["MaBG"] = this.GetMaBG();
                newRow["LoaiBG"] = (int)LoaiBangGia.Si;
                newRow["TenBG_V"] = "Bảng giá sỉ";
                newRow["Huy"] = 0;
                newRow["SuDung"] = 1;
                newRow["MaBGMacDinh"] = 1;
                newRow["TuNgay"] = DateTime.Now;
                newRow["DenNgay"] = DateTime.Now.AddYears(1);
                ModCounter.BangGia.IncreID2(Db.Executor());
            }
            Db.QueryUpdateTable("select * from S00T_DMGiaBan_Info", dtBG);
            if (!this.cboBGMua.HasData)
            {
                var newRow = dtBG.NewRow();
                dtBG.Rows.Add(newRow);
                //Bảng giá mới
                newRow["MaBG"] = this.GetMaBG();
                newRow["LoaiBG"] = (int)LoaiBangGia.Mua;
                newRow["TenBG_V"] = "Bảng giá mua";
                newRow["Huy"] = 0;
                newRow["SuDung"] = 1;
                newRow["MaBGMacDinh"] = 1;
                newRow["TuNgay"] = DateTime.Now;
                newRow["DenNgay"] = DateTime.Now.AddYears(1);
                ModCounter.BangGia.IncreID2(Db.Executor());
            }
            Db.QueryUpdateTable("select * from S00T_DMGiaBan_Info", dtBG);
        }
        /// <summary>
        /// Reads the counter and advances it past codes that already exist, returning the first
        /// free one. It does not advance the counter for the code it returns; DoCreateBangGia does
        /// that after using it.
        /// </summary>
        private string GetMaBG()
        {
            bool found = false;
            while (!found)
            {
                var mabg = ModCounter.BangGia.GetID2(Db.Executor());
                if (this.Exists(mabg))
                {
                    ModCounter.BangGia.IncreID2(Db.Executor());
                    continue;
                }
                found = true;
                return mabg;
            }

            return "";
        }
        private bool Exists(string mabg)
        {
            // Single quotes in the code are doubled before being placed in the query. The method
            // returns true only when the value the query returns equals mabg.
            string value = Fields.ToText(Db.QueryScalar("select top 1 MaBG from S00T_DMGiaBan_Info where MaBG = '" + mabg?.Replace("'", "''") + "'"));
            return StringUtils.IsEqual(mabg, value);
        }
        /// <summary>
        /// Keys the result by the selected price-list code, adding wholesale, then retail, then
        /// purchase. Dictionary.Add throws if two combos hold the same code.
        /// </summary>
        private Dictionary<string, PrineVo.LoaiBangGia> GetSelectedGia()
        {
            var gias = new Dictionary<string, PrineVo.LoaiBangGia>();
            if (!this.cboBGSi.IsEmpty)
                gias.Add(this.cboBGSi.SelectedValue, PrineVo.LoaiBangGia.Si);
            if (!this.cboBGLe.IsEmpty)
                gias.Add(this.cboBGLe.SelectedValue, PrineVo.LoaiBangGia.Le);
            if (!this.cboBGMua.IsEmpty)
                gias.Add(this.cboBGMua.SelectedValue, PrineVo.LoaiBangGia.Mua);

            return gias;
        }
        /// <summary>
        /// Thực hiện import từng dòng một trong excel vào phần mềm
        /// </summary>
        private bool DoImport()
        {
            // Imports from a copy, so later grid changes cannot alter the rows being written. With
            // no preview table it falls back to the template's empty table, which has no rows and
            // so fails validation.
            DataTable dt = this.g.Table?.Copy() ?? this.importTemplate.LoadEmpty();
            if (!this.ValidateImportData(dt))
            {
                return false;
            }

            // Only the goods template receives the price lists. The customer template imports
            // without them.
            if (this.importTemplate is ImportHangHoaTemplate hangHoaImporter)
            {
                hangHoaImporter.Gias = this.GetSelectedGia();
            }

            // Each progress value reaches the bar through Invoke, because this method runs off the
            // form's thread.
            this.importTemplate.ImportRows(dt, current => this.Invoke(new MethodInvoker(() =>
            {
                this.pgrImportRows.Value = current;
            })));
            Msg.SaveOk();
            return true;
        }
        /// <summary>
        /// First sets the name as given, then looks for a Code that matches it ignoring case and
        /// reassigns the exact spelling. For example, a sheet named "hanghoa" is selected for
        /// "HangHoa". With no match, the first assignment stands.
        /// </summary>
        private void SelectDefaultSheet(string sheetName)
        {
            this.cboSheet.SelectedValue = sheetName;
            var source = this.cboSheet.DataSource as DataTable;
            if (source == null)
            {
                return;
            }

            DataRow sheetRow = source.Rows.Cast<DataRow>().FirstOrDefault(row =>
                string.Equals(CoreCols.GetString("Code", row), sheetName, StringComparison.OrdinalIgnoreCase));
            if (sheetRow != null)
            {
                this.cboSheet.SelectedValue = CoreCols.GetString("Code", sheetRow);
            }
        }
        /// <summary>
        /// Two checks: the template's required code column must exist after mapping, and at least
        /// one row must hold a non-blank value in it. For example, ten rows with an empty code
        /// column fail the second check.
        /// </summary>
        private bool ValidateImportData(DataTable dt)
        {
            string requiredColumn = this.importTemplate.RequiredCodeColumn;
            string requiredColumnDisplayName = this.importTemplate.RequiredCodeDisplayName;
            if (!dt.Columns.Contains(requiredColumn))
            {
                Msg.Warning("Không tìm thấy cột " + requiredColumnDisplayName + " sau khi đối chiếu cột Excel. Vui lòng kiểm tra lại file import.");
                return false;
            }

            bool hasRequiredCodeValue = dt.Rows.Cast<DataRow>().Any(row => !string.IsNullOrWhiteSpace(CoreCols.GetString(requiredColumn, row)));
            if (!hasRequiredCodeValue)
            {
                Msg.Warning("Chưa map được cột " + requiredColumnDisplayName + " từ file Excel. Vui lòng kiểm tra bảng đối chiếu cột trước khi import.");
                return false;
            }

            return true;
        }
        private void GColumns_AfterEdit(object sender, RowColEventArgs e)
        {
            // Ignores edits in the header rows and in any column other than DbColumn. Typed edits
            // take this path, while combo picks also go through the callback set up at load; both
            // paths store the mapping the same way.
            if (e.Row < this.gColumns.Rows.Fixed || !CoreCols.Is(this.gColumns.Cols[e.Col].Name, "DbColumn"))
            {
                return;
            }

            string sheetColumn = CoreCols.GetString("SheetColumn", this.gColumns, e.Row);
            string dbColumn = CoreCols.GetString("DbColumn", this.gColumns, e.Row);
            this.SetColumnMapping(sheetColumn, dbColumn);
            this.RefreshPreviewData();
        }

        /// <summary>
        /// A blank header is ignored. A null or blank database column is stored as an empty string
        /// rather than removing the key, and CreatePreviewTable decides how to treat it.
        /// </summary>
        private void SetColumnMapping(string sheetColumn, string dbColumn)
        {
            if (string.IsNullOrWhiteSpace(sheetColumn))
            {
                return;
            }

            this.dicColumnsMap[sheetColumn] = (dbColumn ?? "").Trim();
        }

        private void RefreshPreviewData()
        {
            // importTemplate is null until the first SelectComboSheet, so a mapping event before
            // any load does nothing.
            if (this.importTemplate == null)
            {
                return;
            }

            // currentExcelTable can still be null here right after a mode change, and it is passed
            // to the template as it is.
            DataTable dt = this.importTemplate.CreatePreviewTable(this.currentExcelTable, this.dicColumnsMap);
            this.g.Redraw = false;
            try
            {
                this.g.DataSource = dt;
                this.g.SetFormatGrid();
                this.ApplyHangHoaPriceColumns();
            }
            finally
            {
                this.g.Redraw = true;
            }
        }

        /// <summary>
        /// Only in goods mode. It shows and captions each price column and moves it to position 7,
        /// 8 or 9 only when the column is hidden, so a column that is already visible keeps its
        /// place.
        /// </summary>
        private void ApplyHangHoaPriceColumns()
        {
            if (!this.radHangHoa.Checked)
            {
                return;
            }

            if (!this.g.Column("GiaBan").IsVisible)
            {
                this.g.Column("GiaBan")
                    .Display(true)
                    .Caption("Giá bán")
                    .Move(7);
            }

            if (!this.g.Column("GiaLe").IsVisible)
            {
                this.g.Column("GiaLe")
                    .Display(true)
                    .Caption("Giá lẻ")
                    .Move(8);
            }

            if (!this.g.Column("GiaMua").IsVisible)
            {
                this.g.Column("GiaMua")
                    .Display(true)
                    .Caption("Giá mua")
                    .Move(9);
            }
        }

        /// <summary>
        /// Collects the first maxSamples non-blank trimmed values, skipping empty cells. For
        /// example, values "A", "", " B ", "C", "D" with a limit of 3 give "A | B | C". A null
        /// table or an unknown column gives an empty string.
        /// </summary>
        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples)
        {
            if (dataTable == null || String.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
            {
                return "";
            }

            List<string> samples = new List<string>();
            foreach (DataRow dataRow in dataTable.Rows)
            {
                string sampleValue = dataRow[columnName]?.ToString()?.Trim();
                if (String.IsNullOrEmpty(sampleValue))
                {
                    continue;
                }

                samples.Add(sampleValue);
                if (samples.Count >= maxSamples)
                {
                    break;
                }
            }

            return string.Join(" | ", samples);
        }

        /// <summary>
        /// Converts a one-based index to Excel letters in bijective base 26. For 28: 27 % 26 = 1
        /// gives B and 27 / 26 = 1; then 0 % 26 = 0 gives A, so the result is "AB". For 26 the
        /// result is "Z", and 0 or a negative index gives "".
        /// </summary>
        private string GetExcelColumnName(int index)
        {
            if (index <= 0)
            {
                return "";
            }

            string name = "";
            while (index > 0)
            {
                index--;
                name = (char)('A' + (index % 26)) + name;
                index /= 26;
            }

            return name;
        }

        /// <summary>
        /// Copies the bundled sample workbook and opens it with the shell. Any exception from
        /// either step shows the same warning.
        /// </summary>
        private void btnOpenFileExcel_Click(object sender, EventArgs e)
        {
            try
            {
                var path = ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                Process.Start(path);
            }
            catch
            {
                Msg.Warning("Không mở được file excel mẫu");
            }
        }

        /// <summary>
        /// Changing the sheet reloads through PerformClick, so the same guards and reset as the
        /// button apply.
        /// </summary>
        private void CboSheet_aaItemSelected(object sender, EventArgs e)
        {
            this.btnImportDuLieu.PerformClick();
        }

        private void lblGhiChu_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer's component container before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and attaches every event handler. radHangHoa is set checked before its
        /// CheckedChanged handler is attached, so that default raises no load; the search box is
        /// bound to the preview grid g.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S02F_ImportData));
            this.GroupBox1 = new GroupBox();
            this.lblHeaderSubtitle = new Label();
            this.btnBrowse = new NormalButton();
            this.btnOpenFileExcel = new NormalButton();
            this.lblLoading = new PictureBox();
            this.btnImportDuLieu = new NormalButton();
            this.cboSheet = new SydaraComboBox();
            this.txtDocTuViTri = new SydaraTextBox();
            this.txtDuongDan = new SydaraTextBox();
            this.radHangHoa = new RadioButton();
            this.radKhachHang = new RadioButton();
            this.GroupBoxPrice = new GroupBox();
            this.cboBGLe = new SydaraComboBox();
            this.cboBGSi = new SydaraComboBox();
            this.cboBGMua = new SydaraComboBox();
            this.g = new AdaGrid();
            this.lblGhiChu = new Label();
            this.txtTImKiem = new SydaraSearch();
            this.gColumns = new AdaGrid();
            this.pgrImportRows = new MetroFramework.Controls.MetroProgressBar();
            this.pnlNote = new Panel();
            this.picInfoNote = new IconPictureBox();
            this.grpColumnsMapping = new GroupBox();
            this.grpPreview = new GroupBox();
            this.GroupBox1.SuspendLayout();
            ((ISupportInitialize)this.lblLoading).BeginInit();
            this.GroupBoxPrice.SuspendLayout();
            ((ISupportInitialize)this.g).BeginInit();
            ((ISupportInitialize)this.gColumns).BeginInit();
            this.pnlNote.SuspendLayout();
            ((ISupportInitialize)this.picInfoNote).BeginInit();
            this.grpColumnsMapping.SuspendLayout();
            this.grpPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.GroupBox1.Controls.Add(this.lblHeaderSubtitle);
            this.GroupBox1.Controls.Add(this.btnBrowse);
            this.GroupBox1.Controls.Add(this.btnOpenFileExcel);
            this.GroupBox1.Controls.Add(this.lblLoading);
            this.GroupBox1.Controls.Add(this.btnImportDuLieu);
            this.GroupBox1.Controls.Add(this.cboSheet);
            this.GroupBox1.Controls.Add(this.txtDocTuViTri);
            this.GroupBox1.Controls.Add(this.txtDuongDan);
            this.GroupBox1.Controls.Add(this.radHangHoa);
            this.GroupBox1.Controls.Add(this.radKhachHang);
            this.GroupBox1.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.GroupBox1.ForeColor = Color.FromArgb(0, 174, 219);
            this.GroupBox1.Location = new Point(10, 62);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new Size(1020, 140);
            this.GroupBox1.TabIndex = 0;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "1 TÙY CHỌN IMPORT";
            // 
            // lblHeaderSubtitle
            // 
            this.lblHeaderSubtitle.AutoSize = true;
            this.lblHeaderSubtitle.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblHeaderSubtitle.ForeColor = Color.FromArgb(120, 120, 120);
            this.lblHeaderSubtitle.Location = new Point(521, 25);
            this.lblHeaderSubtitle.Name = "lblHeaderSubtitle";
            this.lblHeaderSubtitle.Size = new Size(267, 20);
            this.lblHeaderSubtitle.TabIndex = 1510;
            this.lblHeaderSubtitle.Text = "Nhập dữ liệu từ file Excel vào hệ thống";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnBrowse.BackColor = Color.White;
            this.btnBrowse.BorderRadius = 5;
            this.btnBrowse.BorderSize = 1;
            this.btnBrowse.FlatAppearance.BorderColor = Color.FromArgb(83, 97, 212);
            this.btnBrowse.FlatStyle = FlatStyle.Flat;
            this.btnBrowse.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnBrowse.ForeColor = Color.Gray;
            this.btnBrowse.IconChar = IconChar.FolderOpen;
            this.btnBrowse.IconFont = IconFont.Auto;
            this.btnBrowse.IconSize = 20;
            this.btnBrowse.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnBrowse.Kind = ButtonKind.Normal;
            this.btnBrowse.Location = new Point(843, 54);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Padding = new Padding(1);
            this.btnBrowse.Size = new Size(162, 34);
            this.btnBrowse.TabIndex = 9;
            this.btnBrowse.Text = "Chọn file";
            this.btnBrowse.TextAlign = ContentAlignment.MiddleRight;
            this.btnBrowse.UseThemeColor = true;
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnOpenFileExcel
            // 
            this.btnOpenFileExcel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOpenFileExcel.BackColor = Color.White;
            this.btnOpenFileExcel.BorderRadius = 5;
            this.btnOpenFileExcel.BorderSize = 1;
            this.btnOpenFileExcel.FlatAppearance.BorderColor = Color.FromArgb(83, 97, 212);
            this.btnOpenFileExcel.FlatStyle = FlatStyle.Flat;
            this.btnOpenFileExcel.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnOpenFileExcel.ForeColor = Color.Gray;
            this.btnOpenFileExcel.IconChar = IconChar.Download;
            this.btnOpenFileExcel.IconFont = IconFont.Auto;
            this.btnOpenFileExcel.IconSize = 22;
            this.btnOpenFileExcel.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOpenFileExcel.Kind = ButtonKind.Normal;
            this.btnOpenFileExcel.Location = new Point(843, 17);
            this.btnOpenFileExcel.Name = "btnOpenFileExcel";
            this.btnOpenFileExcel.Padding = new Padding(1);
            this.btnOpenFileExcel.Size = new Size(162, 34);
            this.btnOpenFileExcel.TabIndex = 75;
            this.btnOpenFileExcel.Text = "Xem mẫu Excel";
            this.btnOpenFileExcel.TextAlign = ContentAlignment.MiddleRight;
            this.btnOpenFileExcel.UseThemeColor = true;
            this.btnOpenFileExcel.UseVisualStyleBackColor = false;
            this.btnOpenFileExcel.Click += new EventHandler(this.btnOpenFileExcel_Click);
            // 
            // lblLoading
            // 
            this.lblLoading.BackColor = Color.Transparent;
            this.lblLoading.ErrorImage = null;
            this.lblLoading.Image = Resources.loading_new;
            this.lblLoading.InitialImage = null;
            this.lblLoading.Location = new Point(756, 92);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new Size(35, 35);
            this.lblLoading.TabIndex = 1507;
            this.lblLoading.TabStop = false;
            this.lblLoading.Visible = false;
            // 
            // btnImportDuLieu
            // 
            this.btnImportDuLieu.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnImportDuLieu.BackColor = Color.White;
            this.btnImportDuLieu.BorderRadius = 5;
            this.btnImportDuLieu.BorderSize = 1;
            this.btnImportDuLieu.FlatAppearance.BorderColor = Color.FromArgb(83, 97, 212);
            this.btnImportDuLieu.FlatStyle = FlatStyle.Flat;
            this.btnImportDuLieu.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnImportDuLieu.ForeColor = Color.Gray;
            this.btnImportDuLieu.IconChar = IconChar.Upload;
            this.btnImportDuLieu.IconFont = IconFont.Auto;
            this.btnImportDuLieu.IconSize = 20;
            this.btnImportDuLieu.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnImportDuLieu.Kind = ButtonKind.Normal;
            this.btnImportDuLieu.Location = new Point(843, 92);
            this.btnImportDuLieu.Name = "btnImportDuLieu";
            this.btnImportDuLieu.Padding = new Padding(1);
            this.btnImportDuLieu.Size = new Size(162, 34);
            this.btnImportDuLieu.TabIndex = 74;
            this.btnImportDuLieu.Text = "Lấy dữ liệu";
            this.btnImportDuLieu.TextAlign = ContentAlignment.MiddleRight;
            this.btnImportDuLieu.UseThemeColor = true;
            this.btnImportDuLieu.UseVisualStyleBackColor = false;
            this.btnImportDuLieu.Click += new EventHandler(this.btnImportDuLieu_Click);
            // 
            // cboSheet
            // 
            this.cboSheet.aaCodeWidth = 260;
            this.cboSheet.aaLabel = "Chọn sheet import";
            this.cboSheet.aaLabelWidth = 250;
            this.cboSheet.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboSheet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboSheet.BackColor = Color.White;
            this.cboSheet.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboSheet.Label = "Chọn sheet import";
            this.cboSheet.Location = new Point(15, 98);
            this.cboSheet.Margin = new Padding(5, 5, 7, 5);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new Size(423, 30);
            this.cboSheet.TabIndex = 5;
            this.cboSheet.aaItemChanged += new EventHandler(this.CboSheet_aaItemSelected);
            // 
            // txtDocTuViTri
            // 
            this.txtDocTuViTri.aaForeColor = SystemColors.WindowText;
            this.txtDocTuViTri.aaLabelWidth = 154;
            this.txtDocTuViTri.aaMultiline = false;
            this.txtDocTuViTri.aaTextAlign = HorizontalAlignment.Left;
            this.txtDocTuViTri.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtDocTuViTri.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDocTuViTri.BackColor = Color.White;
            this.txtDocTuViTri.CharacterCasing = CharacterCasing.Normal;
            this.txtDocTuViTri.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtDocTuViTri.Label = "Vị trí cần import";
            this.txtDocTuViTri.Location = new Point(450, 97);
            this.txtDocTuViTri.MaxLength = 0;
            this.txtDocTuViTri.Name = "txtDocTuViTri";
            this.txtDocTuViTri.PasswordChar = '\0';
            this.txtDocTuViTri.Size = new Size(341, 31);
            this.txtDocTuViTri.TabIndex = 6;
            this.txtDocTuViTri.Tag = "N";
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaForeColor = SystemColors.WindowText;
            this.txtDuongDan.aaLabelWidth = 250;
            this.txtDuongDan.aaMultiline = false;
            this.txtDuongDan.aaTextAlign = HorizontalAlignment.Left;
            this.txtDuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDuongDan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = Color.White;
            this.txtDuongDan.CharacterCasing = CharacterCasing.Normal;
            this.txtDuongDan.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtDuongDan.Label = "Đường dẫn file import";
            this.txtDuongDan.Location = new Point(15, 60);
            this.txtDuongDan.MaxLength = 0;
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.PasswordChar = '\0';
            this.txtDuongDan.Size = new Size(776, 31);
            this.txtDuongDan.TabIndex = 3;
            // 
            // radHangHoa
            // 
            this.radHangHoa.AutoSize = true;
            this.radHangHoa.Checked = true;
            this.radHangHoa.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radHangHoa.Location = new Point(15, 25);
            this.radHangHoa.Name = "radHangHoa";
            this.radHangHoa.Size = new Size(188, 27);
            this.radHangHoa.TabIndex = 0;
            this.radHangHoa.TabStop = true;
            this.radHangHoa.Text = "Danh mục hàng hóa";
            this.radHangHoa.UseVisualStyleBackColor = true;
            this.radHangHoa.CheckedChanged += new EventHandler(this.radHangHoa_CheckedChanged);
            // 
            // radKhachHang
            // 
            this.radKhachHang.AutoSize = true;
            this.radKhachHang.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radKhachHang.Location = new Point(239, 25);
            this.radKhachHang.Name = "radKhachHang";
            this.radKhachHang.Size = new Size(204, 27);
            this.radKhachHang.TabIndex = 1;
            this.radKhachHang.Text = "Danh mục khách hàng";
            this.radKhachHang.UseVisualStyleBackColor = true;
            this.radKhachHang.CheckedChanged += new EventHandler(this.radKhachHang_CheckedChanged);
            // 
            // GroupBoxPrice
            // 
            this.GroupBoxPrice.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.GroupBoxPrice.Controls.Add(this.cboBGLe);
            this.GroupBoxPrice.Controls.Add(this.cboBGSi);
            this.GroupBoxPrice.Controls.Add(this.cboBGMua);
            this.GroupBoxPrice.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.GroupBoxPrice.ForeColor = Color.FromArgb(0, 174, 219);
            this.GroupBoxPrice.Location = new Point(1040, 62);
            this.GroupBoxPrice.Name = "GroupBoxPrice";
            this.GroupBoxPrice.Size = new Size(540, 140);
            this.GroupBoxPrice.TabIndex = 1508;
            this.GroupBoxPrice.TabStop = false;
            this.GroupBoxPrice.Text = "2 BẢNG GIÁ IMPORT";
            // 
            // cboBGLe
            // 
            this.cboBGLe.aaCodeWidth = 100;
            this.cboBGLe.aaLabel = "Bảng giá lẻ";
            this.cboBGLe.aaLabelWidth = 140;
            this.cboBGLe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboBGLe.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBGLe.BackColor = Color.White;
            this.cboBGLe.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBGLe.Label = "Bảng giá lẻ";
            this.cboBGLe.Location = new Point(15, 25);
            this.cboBGLe.Margin = new Padding(0);
            this.cboBGLe.Name = "cboBGLe";
            this.cboBGLe.Size = new Size(510, 26);
            this.cboBGLe.TabIndex = 75;
            this.cboBGLe.Visible = false;
            // 
            // cboBGSi
            // 
            this.cboBGSi.aaCodeWidth = 100;
            this.cboBGSi.aaLabel = "Bảng giá sỉ";
            this.cboBGSi.aaLabelWidth = 140;
            this.cboBGSi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboBGSi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBGSi.BackColor = Color.White;
            this.cboBGSi.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBGSi.Label = "Bảng giá sỉ";
            this.cboBGSi.Location = new Point(15, 60);
            this.cboBGSi.Margin = new Padding(0);
            this.cboBGSi.Name = "cboBGSi";
            this.cboBGSi.Size = new Size(510, 26);
            this.cboBGSi.TabIndex = 1502;
            this.cboBGSi.Visible = false;
            // 
            // cboBGMua
            // 
            this.cboBGMua.aaCodeWidth = 100;
            this.cboBGMua.aaLabel = "Bảng giá mua";
            this.cboBGMua.aaLabelWidth = 140;
            this.cboBGMua.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboBGMua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBGMua.BackColor = Color.White;
            this.cboBGMua.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cboBGMua.Label = "Bảng giá mua";
            this.cboBGMua.Location = new Point(15, 98);
            this.cboBGMua.Margin = new Padding(0);
            this.cboBGMua.Name = "cboBGMua";
            this.cboBGMua.Size = new Size(510, 26);
            this.cboBGMua.TabIndex = 1503;
            this.cboBGMua.Visible = false;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = AllowSortingEnum.MultiColumn;
            this.g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.g.AutoClipboard = true;
            this.g.BackColor = Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = DragModeEnum.AutomaticMove;
            this.g.DrawMode = DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new Font("Segoe UI", 10F);
            this.g.ForeColor = Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = KeyActionEnum.MoveAcross;
            this.g.Location = new Point(10, 25);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.AlwaysVisible;
            this.g.SelectionMode = SelectionModeEnum.RowRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = FilterIconVisibility.Always;
            this.g.ShowSortPosition = ShowSortPositionEnum.Right;
            this.g.Size = new Size(1050, 415);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 2;
            // 
            // lblGhiChu
            // 
            this.lblGhiChu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblGhiChu.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblGhiChu.ForeColor = Color.Red;
            this.lblGhiChu.Location = new Point(45, 10);
            this.lblGhiChu.Name = "lblGhiChu";
            this.lblGhiChu.Size = new Size(1515, 30);
            this.lblGhiChu.TabIndex = 71;
            this.lblGhiChu.Text = resources.GetString("lblGhiChu.Text");
            this.lblGhiChu.Click += new EventHandler(this.lblGhiChu_Click);
            // 
            // txtTImKiem
            // 
            this.txtTImKiem.CustomButton.Image = (Image)resources.GetObject("resource.Image");
            this.txtTImKiem.CustomButton.Location = new Point(446, 2);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new Size(21, 21);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.g = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new Point(10, 25);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.OnRemoteSearch = null;
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new Size(470, 26);
            this.txtTImKiem.TabIndex = 1501;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.txtTImKiem.WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);
            // 
            // gColumns
            // 
            this.gColumns.aaColNotNull = "";
            this.gColumns.AllowAddNew = true;
            this.gColumns.AllowDelete = true;
            this.gColumns.AllowFiltering = true;
            this.gColumns.AllowSorting = AllowSortingEnum.MultiColumn;
            this.gColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gColumns.AutoClipboard = true;
            this.gColumns.BackColor = Color.White;
            this.gColumns.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gColumns.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gColumns.DragMode = DragModeEnum.AutomaticMove;
            this.gColumns.DrawMode = DrawModeEnum.OwnerDraw;
            this.gColumns.EditorText = "";
            this.gColumns.ExtendLastCol = true;
            this.gColumns.Font = new Font("Segoe UI", 10F);
            this.gColumns.ForeColor = Color.Black;
            this.gColumns.HideGroupedColumns = true;
            this.gColumns.KeyActionEnter = KeyActionEnum.MoveAcross;
            this.gColumns.KeyActionTab = KeyActionEnum.MoveAcross;
            this.gColumns.Location = new Point(10, 60);
            this.gColumns.Name = "gColumns";
            this.gColumns.NewRowWatermark = "";
            this.gColumns.Rows.DefaultSize = 20;
            this.gColumns.ScrollOptions = ScrollFlags.ShowScrollTips | ScrollFlags.AlwaysVisible;
            this.gColumns.SelectionMode = SelectionModeEnum.RowRange;
            this.gColumns.ShowCellLabels = true;
            this.gColumns.ShowFilterIcon = FilterIconVisibility.Always;
            this.gColumns.ShowSortPosition = ShowSortPositionEnum.Right;
            this.gColumns.Size = new Size(470, 380);
            this.gColumns.StyleInfo = resources.GetString("gColumns.StyleInfo");
            this.gColumns.TabIndex = 1504;
            // 
            // pgrImportRows
            // 
            this.pgrImportRows.HideProgressText = false;
            this.pgrImportRows.Location = new Point(10, 211);
            this.pgrImportRows.MarqueeAnimationSpeed = 10;
            this.pgrImportRows.Name = "pgrImportRows";
            this.pgrImportRows.ProgressBarStyle = ProgressBarStyle.Blocks;
            this.pgrImportRows.Size = new Size(475, 25);
            this.pgrImportRows.TabIndex = 1505;
            this.pgrImportRows.Visible = false;
            // 
            // pnlNote
            // 
            this.pnlNote.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlNote.BackColor = Color.FromArgb(235, 244, 255);
            this.pnlNote.Controls.Add(this.picInfoNote);
            this.pnlNote.Controls.Add(this.lblGhiChu);
            this.pnlNote.Location = new Point(10, 210);
            this.pnlNote.Name = "pnlNote";
            this.pnlNote.Size = new Size(1570, 50);
            this.pnlNote.TabIndex = 1512;
            // 
            // picInfoNote
            // 
            this.picInfoNote.BackColor = Color.Transparent;
            this.picInfoNote.ForeColor = Color.FromArgb(26, 92, 246);
            this.picInfoNote.IconChar = IconChar.InfoCircle;
            this.picInfoNote.IconColor = Color.FromArgb(26, 92, 246);
            this.picInfoNote.IconFont = IconFont.Auto;
            this.picInfoNote.IconSize = 26;
            this.picInfoNote.Location = new Point(10, 12);
            this.picInfoNote.Name = "picInfoNote";
            this.picInfoNote.Size = new Size(26, 26);
            this.picInfoNote.TabIndex = 1513;
            this.picInfoNote.TabStop = false;
            // 
            // grpColumnsMapping
            // 
            this.grpColumnsMapping.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.grpColumnsMapping.Controls.Add(this.txtTImKiem);
            this.grpColumnsMapping.Controls.Add(this.gColumns);
            this.grpColumnsMapping.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.grpColumnsMapping.ForeColor = Color.FromArgb(0, 174, 219);
            this.grpColumnsMapping.Location = new Point(10, 270);
            this.grpColumnsMapping.Name = "grpColumnsMapping";
            this.grpColumnsMapping.Size = new Size(490, 450);
            this.grpColumnsMapping.TabIndex = 1514;
            this.grpColumnsMapping.TabStop = false;
            this.grpColumnsMapping.Text = "   ÁNH XẠ CỘT DỮ LIỆU";
            // 
            // grpPreview
            // 
            this.grpPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpPreview.Controls.Add(this.g);
            this.grpPreview.Font = new Font("Segoe UI", 10.2F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.grpPreview.ForeColor = Color.FromArgb(0, 174, 219);
            this.grpPreview.Location = new Point(510, 270);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.Size = new Size(1070, 450);
            this.grpPreview.TabIndex = 1515;
            this.grpPreview.TabStop = false;
            this.grpPreview.Text = "   DỮ LIỆU PREVIEW";
            // 
            // S02F_ImportData
            // 
            this.ClientSize = new Size(1590, 734);
            this.Controls.Add(this.pnlNote);
            this.Controls.Add(this.grpColumnsMapping);
            this.Controls.Add(this.grpPreview);
            this.Controls.Add(this.GroupBoxPrice);
            this.Controls.Add(this.pgrImportRows);
            this.Controls.Add(this.GroupBox1);
            this.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "S02F_ImportData";
            this.Padding = new Padding(12, 62, 12, 12);
            this.Text = "Nhập dữ liệu";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.S02F_ImportData_Load);
            this.KeyDown += new KeyEventHandler(this.S02F_ImportData_KeyDown);
            this.Controls.SetChildIndex(this.GroupBox1, 0);
            this.Controls.SetChildIndex(this.pgrImportRows, 0);
            this.Controls.SetChildIndex(this.GroupBoxPrice, 0);
            this.Controls.SetChildIndex(this.grpPreview, 0);
            this.Controls.SetChildIndex(this.grpColumnsMapping, 0);
            this.Controls.SetChildIndex(this.pnlNote, 0);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            ((ISupportInitialize)this.lblLoading).EndInit();
            this.GroupBoxPrice.ResumeLayout(false);
            ((ISupportInitialize)this.g).EndInit();
            ((ISupportInitialize)this.gColumns).EndInit();
            this.pnlNote.ResumeLayout(false);
            ((ISupportInitialize)this.picInfoNote).EndInit();
            this.grpColumnsMapping.ResumeLayout(false);
            this.grpPreview.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
