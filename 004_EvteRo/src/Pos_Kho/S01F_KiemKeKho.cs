/*
 * Stock-count screen. The user chooses warehouse, item-group and item filters plus an end date,
 * and a background task loads theoretical against counted stock into the grid. Counted quantities
 * can then be typed into the grid or added from a text file, and each change recomputes the row
 * difference and the footer subtotals. Rows marked as counted become lines of an inbound document
 * when their difference is positive, or of an outbound document when it is negative. The date,
 * warehouse code and warehouse name saved by the last successful load are used for printing, Excel
 * export and the generated documents, whatever the filter panel shows now.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using PrineVo.Controls.Loading;
using PrineVo.Reports;
using EvteRo.DataSync;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS406_KiemKeKho", "S01F_BK_KiemKe")]
    public class S01F_KiemKeKho : MetroFramework.Forms.MetroForm, IMenuName
    {
        private const string FormName = "S01F_BK_KiemKe";
        private const string GridName = "S01F_BK_KiemKe.g";

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Owns the date picker, search box, filter button and filter panel passed in the
        /// constructor, and returns the chosen filter values by parameter name.
        /// </summary>
        private PrineVo.ReportFilterManager filterManager;
        /// <summary>
        /// Set once EnsureFilterReady has built the filter, so the filter is never set up twice.
        /// </summary>
        private bool filterReady;
        /// <summary>
        /// True while btnF6_Click is awaiting the background load. A second F6 press during that
        /// time is ignored.
        /// </summary>
        private bool loadingData;

        // Đến ngày của bộ lọc hiện tại — in ấn / export
        private DateTime denNgay = DateTime.MinValue;
        /// <summary>
        /// Set only after a load succeeds. If a load fails, the values from the previous load stay.
        /// </summary>
        private string maKho = "", tenKho = "";

        private PrineVo.FlatGrid g;
        private PrineVo.Controls.Grid.FlatGridFooter gFooter;
        private System.Windows.Forms.Label lblHeaderLine;
        private System.Windows.Forms.FlowLayoutPanel pnTop;
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.NormalButton btnF9;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.NormalButton btnTaoPXK;
        private FontAwesome.Sharp.NormalButton btnTaoPNK;
        private FontAwesome.Sharp.NormalButton btnNhapFile;
        private System.Windows.Forms.FlowLayoutPanel pnlDateRangeFilter;
        private FontAwesome.Sharp.IconButton btnDieuKienLoc;
        private PrineVo.SydaraSearch txtTimKiem;
        private PrineVo.SydaraDateRangePickerEditor dtpNgay;
        private FontAwesome.Sharp.NormalButton btnF6;
        private PrineVo.AdaCheckBox chkDaKiemKe;
        private PrineVo.FlatSettingMenuStrip ctmFrmTemplate;
        private System.ComponentModel.IContainer components = null;

        public string MenuName { get; set; }

        private string Lang => CurrentUser.Language;

        public S01F_KiemKeKho()
        {
            InitializeComponent();

            Name = FormName;

            btnDieuKienLoc.Text = I18n.Msg.Btn_FilterConditions;
            ctmFrmTemplate.Form = this;
            ctmFrmTemplate.FlatGrid = g;
            txtTimKiem.FlatGrid = g;
            g.AfterEdit += g_AfterEdit;

            // Created after InitializeComponent, because it needs the controls that method
            // creates.
            filterManager = new ReportFilterManager(this, pnlDateRangeFilter, btnF6, btnDieuKienLoc, txtTimKiem, dtpNgay);
        }

        // Hộp lọc: kho hàng, nhóm hàng, mã hàng (+ đến ngày)
        private readonly ReportDef filterDef = new ReportDef();

        private void S01F_KiemKeKho_Load(object sender, EventArgs e)
        {
            // The designer surface runs Load too. This stops theme, filter and permission setup
            // from running there.
            if (DesignMode) return;

            FlatGlobalLayout.ApplyThemeColorToControl(this);
            ctmFrmTemplate.MenuName = MenuName;
            // If no MenuName is set, the form name is used as the key for the title text.
            Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? FormName : MenuName, Text);
            // Only the end of the date range is shown and used. GetTonKiemKe receives dtpNgay.End
            // alone.
            dtpNgay.HideStart();
            dtpNgay.SetEndValue(DateTime.Now);

            // tìm trong lưới
            txtTimKiem.TextChanged += (s, ev) =>
            {
                // Subtotals follow the search, so the footer totals only the rows that match.
                g.SetSearchHighlight(txtTimKiem.Text);
                g.LoadSubTotals();      // dòng tổng tính lại theo hàng đang tìm
                gFooter.Invalidate();
            };

            // dựng bộ lọc kho/nhóm/mã hàng
            EnsureFilterReady();

            // Applied last, so it acts on the controls exactly as Load has set them up.
            PrineVo.UIForms.ApplyPermission(this, MenuName);
        }

        private void EnsureFilterReady()
        {
            // Called from Load and again from the filter button, so a second call must do nothing.
            if (filterReady) return;

            // When PQDataKho is true the warehouse combo starts empty. Otherwise it starts at
            // GC_KHONL, or empty if that is null.
            var maKhoMacDinh = ThamSoHeThong.PQDataKho ? "" : (PosThietLap.GC_KHONL ?? "");
            filterDef.WithVisibleFromDate(false)
                .ComboKhoHang("MaKho", "Kho hàng", maKhoMacDinh, true)
                .ComboNhomHang("NhomHang", "Nhóm hàng", "", true)
                .ComboMaHang("MaHang", "Hàng hoá", "", true);
            filterManager.SetupControls(filterDef);
            filterReady = true;
        }

        private void btnDieuKienLoc_Click(object sender, EventArgs e)
        {
            EnsureFilterReady();
            filterManager.ToggleFilterPanel();
        }

        private async void btnF6_Click(object sender, EventArgs e)
        {
            // Stops overlapping loads. The F6 shortcut also checks that btnF6 is enabled, and it
            // is disabled during a load.
            if (loadingData) return;
            filterManager.CloseFilterPanel();

            // All filter values are read here on the UI thread, before Task.Run, because the
            // background lambda must not touch the controls.
            var ngay = dtpNgay.End;
            var kho = filterManager.GetParameterString("MaKho");
            var ten = filterManager.GetParameterText("MaKho");
            var maHang = filterManager.GetParameterString("MaHang");
            var nhomHang = filterManager.GetParameterString("NhomHang");
            var lang = Lang;

            loadingData = true;
            btnF6.Enabled = false;
            g.ShowLoading("Đang tải dữ liệu...");

            try
            {
                // chạy nền, không khoá UI
                var table = await System.Threading.Tasks.Task.Run(() =>
                    KiemKeKhoData.GetTonKiemKe(ngay, kho, maHang, nhomHang, lang));
                // Stops the load from binding to the grid of a form that was closed while the
                // query ran.
                if (IsDisposed) return;   // form đóng giữa lúc đang tải
                BindData(table);
                // These are stored after BindData, so a load that throws leaves the earlier print
                // and export parameters in place.
                denNgay = ngay;
                maKho = kho;
                tenKho = ten;
            }
            catch (Exception ex)
            {
                log.Error("Load kiểm kê kho: {0}", ex.Message, ex);
                Views.Msg.Error(ex.Message);
            }
            finally
            {
                // Cleared in finally so the form can load again after an error. Controls are only
                // touched if the form still exists.
                loadingData = false;
                if (!IsDisposed)
                {
                    g.HideLoading();
                    btnF6.Enabled = true;
                }
            }
        }

        // Gán DataSource, cột có dòng tổng và khoá cột trong một lần tắt vẽ lại lưới
        private void BindData(DataTable table)
        {
            // RedrawScope turns grid redraw back on in Dispose, even if binding or formatting
            // throws.
            using (new RedrawScope(g))
            {
                g.DataSource = table;

                // With catch weight enabled, the CW quantity columns are added to the subtotals
                // next to the normal ones.
                if (PosThietLap.IsQLCatchWeight)
                    g.WithSubTotalCols("TonLTCW", "TonTTCW", "ChenhLechCW",
                        "TonLT", "TonTT", "ChenhLech");
                else
                    g.WithSubTotalCols("TonLT", "TonTT", "ChenhLech");

                g.SetFormatGrid(GridName);

                // tồn lý thuyết và chênh lệch chỉ đọc — khoá sau SetFormatGrid
                LockColumns("TonLT", "TonLTCW", "ChenhLech", "ChenhLechCW");
            }

            // bind lại không kéo theo bộ đã chọn của lần lọc trước
            chkDaKiemKe.CheckedChanged -= chkDaKiemKe_CheckedChanged;
            // The handler is removed for this assignment. Otherwise, if the box was checked, this
            // change would call MassChange and write false to DaKiemKe on every newly loaded row.
            chkDaKiemKe.Checked = false;
            chkDaKiemKe.CheckedChanged += chkDaKiemKe_CheckedChanged;
            gFooter.Invalidate();
        }

        // khoá cột theo tên, bỏ qua cột không có trong lưới
        private void LockColumns(params string[] colNames)
        {
            // Skipping missing names lets one list serve grids with or without the CW columns.
            foreach (var c in colNames)
                if (g.Columns.Contains(c)) g.Columns[c].ReadOnly = true;
        }

        // người kiểm kê nhập TonTT trong lưới → chênh lệch chạy tính lại luôn
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // Only edits to counted quantity change the difference. Edits to any other column
            // leave totals alone.
            if (!StringUtils.IsEqual("TonTT", e.ColName) && !StringUtils.IsEqual("TonTTCW", e.ColName))
                return;

            var row = g.GetDataRow(e.Row);
            if (row == null) return;

            TinhChenhLech(row);
            g.LoadSubTotals();
            gFooter.Invalidate();
        }

        /// <summary>
        /// Sets difference = counted − theoretical, for example TonTT 8 and TonLT 10 give ChenhLech
        /// −2. The CW difference is written only if all three CW columns exist.
        /// </summary>
        private static void TinhChenhLech(DataRow row)
        {
            DataTable tb = row.Table;
            if (tb.Columns.Contains("ChenhLech"))
                row["ChenhLech"] = Fields.ToDouble(row["TonTT"]) - Fields.ToDouble(row["TonLT"]);
            if (tb.Columns.Contains("ChenhLechCW") && tb.Columns.Contains("TonTTCW") && tb.Columns.Contains("TonLTCW"))
                row["ChenhLechCW"] = Fields.ToDouble(row["TonTTCW"]) - Fields.ToDouble(row["TonLTCW"]);
        }

        // ----- đánh dấu đã kiểm kê -----

        private void chkDaKiemKe_CheckedChanged(object sender, EventArgs e)
        {
            // Before the first load there are no rows to mark.
            if (g.Table == null) return;

            // Writes the checkbox state to DaKiemKe on the grid's rows. Only rows with DaKiemKe
            // true are used to build documents.
            g.MassChange("DaKiemKe", chkDaKiemKe.Checked, false);
            g.Invalidate();   // vẽ lại lưới
        }

        // ----- nhập file -----

        private void btnNhapFile_Click(object sender, EventArgs e)
        {
            // Imported quantities are added to rows that already exist, so there must be loaded
            // data first.
            if (g.Table == null)
            {
                Views.Msg.Warning("Hãy lọc dữ liệu kiểm kê (F6) trước khi nhập file.");
                return;
            }

            using (var open = new OpenFileDialog { Filter = "Text files (*.txt)|*.txt", FilterIndex = 1, RestoreDirectory = false })
            {
                if (open.ShowDialog(this) != DialogResult.OK) return;

                // Errors from reading or parsing the file are logged and shown. Rows already
                // changed before the error stay changed.
                try { NhapFileKiemKe(open.FileName); }
                catch (Exception ex)
                {
                    log.Error("Nhập file kiểm kê: {0}", ex.Message, ex);
                    Views.Msg.Error(ex.Message);
                }
            }
        }

        // Mỗi dòng file: mã hàng,số lượng. Số lượng theo file cộng vào tồn thực;
        // mã xuất hiện nhiều lần trong file thì cộng dồn.
        private void NhapFileKiemKe(string fileName)
        {
            // Item codes are matched ignoring case, and repeated codes are added up. For example,
            // "A01,3" and "a01,2" give A01 = 5. A line with no comma or a blank code is skipped,
            // and fields after the second are ignored.
            var soLuongFile = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in File.ReadAllLines(fileName))
            {
                var parts = line.Split(',');
                if (parts.Length < 2) continue;
                var ma = parts[0].Trim();
                if (ma.Length == 0) continue;
                soLuongFile.TryGetValue(ma, out var daCo);
                // If the code is not in the dictionary yet, daCo is 0, so the first quantity is
                // stored as it is.
                soLuongFile[ma] = daCo + Fields.ToDouble(parts[1].Trim());
            }

            var dongCapNhat = new HashSet<DataRow>();
            foreach (DataRow row in g.Table.Rows)
            {
                // Rows that fail CanAccess are never changed by an import.
                if (!DataUtil.CanAccess(row)) continue;
                var maHang = CoreCols.GetString("MaHang", row);
                if (soLuongFile.TryGetValue(maHang, out var soLuong))
                {
                    // Removing the code means that when a code appears on several grid rows, only
                    // the first accessible row gets the quantity.
                    soLuongFile.Remove(maHang);
                    // The file adds to the counted quantity rather than replacing it. For example,
                    // TonTT 4 plus a file quantity of 5 gives 9, and a second import of the same
                    // file gives 14.
                    row["TonTT"] = Fields.ToDouble(row["TonTT"]) + soLuong;
                    row["DaKiemKe"] = true;
                    dongCapNhat.Add(row);
                }
            }

            // A second pass over the grid's visible rows, because EvalAll needs the grid row. The
            // HashSet links each grid row back to the data rows changed above.
            for (int r = 0; r < g.Rows.Count; r++)
            {
                var row = g.GetDataRow(r);
                if (row != null && dongCapNhat.Contains(row))
                {
                    g.EvalAll(g.Rows[r], "TonTT");
                    TinhChenhLech(row);
                }
            }
            g.LoadSubTotals();
            g.Invalidate();
            gFooter.Invalidate();

            // The count covers only rows that matched. File codes that are not in the grid are
            // dropped without any message.
            Views.Msg.Info(string.Format("Đã cập nhật {0} mặt hàng từ file.", dongCapNhat.Count), "");
        }

        // Dòng đã kiểm kê: chênh lệch dương → phiếu nhập, âm → phiếu xuất
        private IEnumerable<DataRow> DongDaKiemKe(Func<double, bool> chenhLech)
        {
            // Commits the cell being edited, so a value that is still being typed is included in
            // the document.
            g.EndEdit();
            // ToList evaluates the query now. Rows with a zero or null difference are never
            // included, since the two buttons pass cl > 0 and cl < 0.
            return g.Table.Rows.Cast<DataRow>()
                .Where(r => DataUtil.CanAccess(r) && !Convert.IsDBNull(r["ChenhLech"])
                    && Fields.ToBool(r["DaKiemKe"]) && chenhLech(Fields.ToDouble(r["ChenhLech"])))
                .ToList();
        }

        private void btnTaoPNK_Click(object sender, EventArgs e)
        {
            if (g.Table == null) return;

            var rows = DongDaKiemKe(cl => cl > 0);

            var tb = KiemKeKhoData.GetEmptyPhieuNhapItems(Lang);
            var cols = DataUtil.GetColumns(g.Table);
            foreach (var row in rows)
            {
                var nr = tb.NewRow();
                // Copies the columns that the grid table and the document table share. The lines
                // after this overwrite the fields that must differ.
                DataUtil.CopyRow(row, nr, cols);
                nr["MaBienThe"] = row["MaBienThe"];
                nr["MaKho"] = maKho;
                nr["TenKho"] = tenKho;
                // A positive difference is used as the inbound quantity as it is. For example,
                // ChenhLech 3 gives SoLuong 3.
                nr["SoLuong"] = row["ChenhLech"];
                if (PosThietLap.IsQLCatchWeight)
                    nr["SoLuongCW"] = row["ChenhLechCW"];
                // Runs after CopyRow so that price, amount and note values copied from the grid
                // are cleared.
                ResetGiaTri(nr);
                tb.Rows.Add(nr);
            }

            var frm = Pos_Kho.S01F_PhieuNhapKho.NhapKho(tb);
            frm.Owner = this;
            MainUI.ShowChungTu(frm);
        }

        private void btnTaoPXK_Click(object sender, EventArgs e)
        {
            if (g.Table == null) return;

            var rows = DongDaKiemKe(cl => cl < 0);

            var tb = KiemKeKhoData.GetEmptyPhieuXuatItems(Lang);
            var cols = DataUtil.GetColumns(g.Table);
            // Caches names for this click only, so each item with a missing name is looked up
            // once. An item that is not found gets an empty name.
            var tenHang = new Dictionary<string, string>();
            foreach (var row in rows)
            {
                var nr = tb.NewRow();
                DataUtil.CopyRow(row, nr, cols);

                // tên hàng trống thì lấy từ danh mục hàng hoá
                string ma = CoreCols.GetString("MaHang", row);
                if (string.IsNullOrEmpty(CoreCols.GetString("TenHang", nr)))
                {
                    if (!tenHang.TryGetValue(ma, out string tenHangV))
                        tenHangV = (tenHang[ma] = SyncHangHoa.Self.FindById(ma)?.TenHang_V ?? "");
                    nr["TenHang"] = tenHangV;
                }
                nr["MaBienThe"] = row["MaBienThe"];
                nr["MaDVT"] = row["DVT"];
                nr["MaKho"] = maKho;
                nr["TenKho"] = tenKho;
                // An outbound quantity is positive, so the negative difference is flipped. For
                // example, ChenhLech −3 gives SoLuong 3.
                nr["SoLuong"] = -Fields.ToDouble(row["ChenhLech"]);
                if (PosThietLap.IsQLCatchWeight)
                    nr["SoLuongCW"] = -Fields.ToDouble(row["ChenhLechCW"]);
                ResetGiaTri(nr);
                // Set after ResetGiaTri, which would otherwise blank the note.
                CoreCols.SetValue("GhiChu", nr, "Kiểm kê kho");
                tb.Rows.Add(nr);
            }

            var frm = new Pos_Kho.S01F_PhieuXuatKho(null, tb);
            frm.Owner = this;
            MainUI.ShowChungTu(frm);
        }

        /// <summary>
        /// Sets GiaVon, ThanhTien, LoaiNX, STTien and Huy to 0 and GhiChu to empty on a document
        /// line built by copying a grid row.
        /// </summary>
        private static void ResetGiaTri(DataRow row)
        {
            CoreCols.SetValue(Cols.GiaVon, row, 0);
            CoreCols.SetValue(Cols.ThanhTien, row, 0);
            CoreCols.SetValue(Cols.GhiChu, row, "");
            CoreCols.SetValue("LoaiNX", row, 0);
            CoreCols.SetValue("STTien", row, 0);
            CoreCols.SetValue(Cols.Huy, row, 0);
        }

        // ----- in ấn / export -----

        private void btnF9_Click(object sender, EventArgs e)
        {
            if (g.Table == null) return;

            g.EndEdit();
            // The report gets a copy of the rows as committed by EndEdit, in a table named dtInfo.
            // Parameters go in a one-row table named dtFind.
            DataTable dtInfo = g.Table.Copy();
            dtInfo.TableName = "dtInfo";

            // bảng chứa tham số cho báo cáo
            var dtFind = new DataTable("dtFind");
            DataUtil.AddColumn(dtFind, "DenNgay", typeof(DateTime));
            DataUtil.AddColumn(dtFind, "MaKho");
            DataUtil.AddColumn(dtFind, "TenKho");
            var drow = dtFind.NewRow();
            // Saved by the last successful load, not read from the date picker now. It is
            // DateTime.MinValue until the first load.
            drow["DenNgay"] = denNgay;
            drow["MaKho"] = maKho;
            drow["TenKho"] = tenKho;
            dtFind.Rows.Add(drow);

            var ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            frmReport.ShowReport(this, ds, FormName);
        }

        private void btnF8_Click(object sender, EventArgs e)
        {
            if (g.Table == null) return;
            g.EndEdit();

            try
            {
                var writer = ValvaTix.XlsxExporter.WithFile("S01F_BK_KiemKe.xlsx");
                // denNgay is passed as both ends of the company header period.
                writer.ExportCompany(denNgay, denNgay);

                writer.ExportItems(g);

                writer.Save(ValvaTix.XlsxPageSize.A4, true);
            }
            catch (Exception ex)
            {
                log.Error("Xuất Excel kiểm kê: {0}", ex.Message, ex);
                Views.Msg.Error(ex.Message);
            }
        }

        private void btnESC_Click(object sender, EventArgs e) => Close();

        /// <summary>
        /// KeyPreview is true, so these keys reach the form before the focused control.
        /// </summary>
        private void S01F_KiemKeKho_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                Views.ShowHelp(this);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // While a cell is being edited, Escape does not close the form.
                if (!g.IsCurrentCellInEditMode) Close();
            }
            else if (e.KeyCode == Keys.F6 && btnF6.Visible && btnF6.Enabled)
            {
                // A shortcut works only when its button is visible and enabled, so hidden or
                // disabled buttons block their keys as well.
                btnF6.PerformClick();
            }
            else if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled)
            {
                btnF8.PerformClick();
            }
            else if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled)
            {
                btnF9.PerformClick();
            }
        }

        /// <summary>
        /// Standard designer disposal of the components container, which holds ctmFrmTemplate.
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
        /// Designer layout. The grid allows editing but not adding or deleting rows, is linked to
        /// gFooter for totals, and the form has KeyPreview on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.g = new PrineVo.FlatGrid();
            this.gFooter = new PrineVo.Controls.Grid.FlatGridFooter();
            this.lblHeaderLine = new System.Windows.Forms.Label();
            this.pnTop = new System.Windows.Forms.FlowLayoutPanel();
            this.btnESC = new FontAwesome.Sharp.SecondaryButton();
            this.btnF9 = new FontAwesome.Sharp.NormalButton();
            this.btnF8 = new FontAwesome.Sharp.NormalButton();
            this.btnTaoPXK = new FontAwesome.Sharp.NormalButton();
            this.btnTaoPNK = new FontAwesome.Sharp.NormalButton();
            this.btnNhapFile = new FontAwesome.Sharp.NormalButton();
            this.pnlDateRangeFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.btnDieuKienLoc = new FontAwesome.Sharp.IconButton();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.dtpNgay = new PrineVo.SydaraDateRangePickerEditor();
            this.btnF6 = new FontAwesome.Sharp.NormalButton();
            this.chkDaKiemKe = new PrineVo.AdaCheckBox();
            this.ctmFrmTemplate = new PrineVo.FlatSettingMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnTop.SuspendLayout();
            this.pnlDateRangeFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.AllowUserToAddRows = false;
            this.g.AllowUserToDeleteRows = false;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.ExtendLastCol = true;
            this.g.Footer = this.gFooter;
            this.g.Location = new System.Drawing.Point(2, 85);
            this.g.MultiSelect = true;
            this.g.Name = "g";
            this.g.ReadOnly = false;
            this.g.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.g.Size = new System.Drawing.Size(1212, 371);
            this.g.TabIndex = 79;
            // 
            // gFooter
            // 
            this.gFooter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gFooter.Location = new System.Drawing.Point(2, 456);
            this.gFooter.Name = "gFooter";
            this.gFooter.Size = new System.Drawing.Size(1212, 28);
            this.gFooter.TabIndex = 80;
            // 
            // lblHeaderLine
            // 
            this.lblHeaderLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHeaderLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblHeaderLine.Location = new System.Drawing.Point(-4, 46);
            this.lblHeaderLine.Name = "lblHeaderLine";
            this.lblHeaderLine.Size = new System.Drawing.Size(1226, 1);
            this.lblHeaderLine.TabIndex = 98;
            this.lblHeaderLine.Tag = "N";
            // 
            // pnTop
            // 
            this.pnTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnTop.BackColor = System.Drawing.Color.White;
            this.pnTop.Controls.Add(this.btnESC);
            this.pnTop.Controls.Add(this.btnF9);
            this.pnTop.Controls.Add(this.btnF8);
            this.pnTop.Controls.Add(this.btnTaoPXK);
            this.pnTop.Controls.Add(this.btnTaoPNK);
            this.pnTop.Controls.Add(this.btnNhapFile);
            this.pnTop.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnTop.Location = new System.Drawing.Point(403, 2);
            this.pnTop.Margin = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnTop.Name = "pnTop";
            this.pnTop.Padding = new System.Windows.Forms.Padding(1, 2, 1, 1);
            this.pnTop.Size = new System.Drawing.Size(811, 42);
            this.pnTop.TabIndex = 100;
            // 
            // btnESC
            // 
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.BorderRadius = 5;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowLeft;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 22;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnESC.Kind = FontAwesome.Sharp.ButtonKind.Close;
            this.btnESC.Location = new System.Drawing.Point(737, 5);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1);
            this.btnESC.Size = new System.Drawing.Size(71, 34);
            this.btnESC.TabIndex = 10;
            this.btnESC.Text = "Đóng";
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseThemeColor = true;
            this.btnESC.UseVisualStyleBackColor = false;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // btnF9
            // 
            this.btnF9.BackColor = System.Drawing.Color.White;
            this.btnF9.BorderRadius = 5;
            this.btnF9.BorderSize = 1;
            this.btnF9.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF9.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF9.ForeColor = System.Drawing.Color.Gray;
            this.btnF9.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnF9.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF9.IconSize = 22;
            this.btnF9.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF9.Kind = FontAwesome.Sharp.ButtonKind.Print;
            this.btnF9.Location = new System.Drawing.Point(630, 5);
            this.btnF9.Name = "btnF9";
            this.btnF9.Padding = new System.Windows.Forms.Padding(1);
            this.btnF9.Size = new System.Drawing.Size(101, 34);
            this.btnF9.TabIndex = 9;
            this.btnF9.Text = "In ấn(F9)";
            this.btnF9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF9.UseThemeColor = true;
            this.btnF9.UseVisualStyleBackColor = false;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnF8
            // 
            this.btnF8.BackColor = System.Drawing.Color.White;
            this.btnF8.BorderRadius = 5;
            this.btnF8.BorderSize = 1;
            this.btnF8.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF8.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF8.Kind = FontAwesome.Sharp.ButtonKind.Export;
            this.btnF8.Location = new System.Drawing.Point(519, 5);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1);
            this.btnF8.Size = new System.Drawing.Size(105, 34);
            this.btnF8.TabIndex = 8;
            this.btnF8.Text = "Export(F8)";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseThemeColor = true;
            this.btnF8.UseVisualStyleBackColor = false;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnTaoPXK
            // 
            this.btnTaoPXK.BackColor = System.Drawing.Color.White;
            this.btnTaoPXK.BorderRadius = 5;
            this.btnTaoPXK.BorderSize = 1;
            this.btnTaoPXK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnTaoPXK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaoPXK.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTaoPXK.ForeColor = System.Drawing.Color.Gray;
            this.btnTaoPXK.IconChar = FontAwesome.Sharp.IconChar.ArrowRightFromBracket;
            this.btnTaoPXK.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaoPXK.IconSize = 22;
            this.btnTaoPXK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoPXK.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnTaoPXK.Location = new System.Drawing.Point(368, 5);
            this.btnTaoPXK.Name = "btnTaoPXK";
            this.btnTaoPXK.Padding = new System.Windows.Forms.Padding(1);
            this.btnTaoPXK.Size = new System.Drawing.Size(145, 34);
            this.btnTaoPXK.TabIndex = 7;
            this.btnTaoPXK.Text = "Tạo phiếu xuất";
            this.btnTaoPXK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoPXK.UseThemeColor = true;
            this.btnTaoPXK.UseVisualStyleBackColor = false;
            this.btnTaoPXK.Click += new System.EventHandler(this.btnTaoPXK_Click);
            // 
            // btnTaoPNK
            // 
            this.btnTaoPNK.BackColor = System.Drawing.Color.White;
            this.btnTaoPNK.BorderRadius = 5;
            this.btnTaoPNK.BorderSize = 1;
            this.btnTaoPNK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnTaoPNK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaoPNK.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTaoPNK.ForeColor = System.Drawing.Color.Gray;
            this.btnTaoPNK.IconChar = FontAwesome.Sharp.IconChar.TruckRampBox;
            this.btnTaoPNK.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaoPNK.IconSize = 22;
            this.btnTaoPNK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoPNK.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnTaoPNK.Location = new System.Drawing.Point(217, 5);
            this.btnTaoPNK.Name = "btnTaoPNK";
            this.btnTaoPNK.Padding = new System.Windows.Forms.Padding(1);
            this.btnTaoPNK.Size = new System.Drawing.Size(145, 34);
            this.btnTaoPNK.TabIndex = 6;
            this.btnTaoPNK.Text = "Tạo phiếu nhập";
            this.btnTaoPNK.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoPNK.UseThemeColor = true;
            this.btnTaoPNK.UseVisualStyleBackColor = false;
            this.btnTaoPNK.Click += new System.EventHandler(this.btnTaoPNK_Click);
            // 
            // btnNhapFile
            // 
            this.btnNhapFile.BackColor = System.Drawing.Color.White;
            this.btnNhapFile.BorderRadius = 5;
            this.btnNhapFile.BorderSize = 1;
            this.btnNhapFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnNhapFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNhapFile.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNhapFile.ForeColor = System.Drawing.Color.Gray;
            this.btnNhapFile.IconChar = FontAwesome.Sharp.IconChar.FileImport;
            this.btnNhapFile.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNhapFile.IconSize = 22;
            this.btnNhapFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNhapFile.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnNhapFile.Location = new System.Drawing.Point(86, 5);
            this.btnNhapFile.Name = "btnNhapFile";
            this.btnNhapFile.Padding = new System.Windows.Forms.Padding(1);
            this.btnNhapFile.Size = new System.Drawing.Size(125, 34);
            this.btnNhapFile.TabIndex = 5;
            this.btnNhapFile.Text = "Nhập file";
            this.btnNhapFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNhapFile.UseThemeColor = true;
            this.btnNhapFile.UseVisualStyleBackColor = false;
            this.btnNhapFile.Click += new System.EventHandler(this.btnNhapFile_Click);
            // 
            // pnlDateRangeFilter
            // 
            this.pnlDateRangeFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlDateRangeFilter.Controls.Add(this.btnDieuKienLoc);
            this.pnlDateRangeFilter.Controls.Add(this.txtTimKiem);
            this.pnlDateRangeFilter.Controls.Add(this.dtpNgay);
            this.pnlDateRangeFilter.Controls.Add(this.btnF6);
            this.pnlDateRangeFilter.Controls.Add(this.chkDaKiemKe);
            this.pnlDateRangeFilter.Location = new System.Drawing.Point(2, 47);
            this.pnlDateRangeFilter.Name = "pnlDateRangeFilter";
            this.pnlDateRangeFilter.Size = new System.Drawing.Size(1212, 35);
            this.pnlDateRangeFilter.TabIndex = 101;
            // 
            // btnDieuKienLoc
            // 
            this.btnDieuKienLoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDieuKienLoc.ForeColor = System.Drawing.Color.Gray;
            this.btnDieuKienLoc.IconChar = FontAwesome.Sharp.IconChar.Filter;
            this.btnDieuKienLoc.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnDieuKienLoc.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnDieuKienLoc.IconSize = 14;
            this.btnDieuKienLoc.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDieuKienLoc.Location = new System.Drawing.Point(3, 3);
            this.btnDieuKienLoc.Name = "btnDieuKienLoc";
            this.btnDieuKienLoc.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnDieuKienLoc.Size = new System.Drawing.Size(115, 29);
            this.btnDieuKienLoc.TabIndex = 1;
            this.btnDieuKienLoc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDieuKienLoc.UseVisualStyleBackColor = true;
            this.btnDieuKienLoc.Click += new System.EventHandler(this.btnDieuKienLoc_Click);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = null;
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(225, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(124, 3);
            this.txtTimKiem.MaximumSize = new System.Drawing.Size(300, 27);
            this.txtTimKiem.MaxLength = 32767;
            this.txtTimKiem.MinimumSize = new System.Drawing.Size(150, 26);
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
            this.txtTimKiem.Size = new System.Drawing.Size(251, 27);
            this.txtTimKiem.TabIndex = 2;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // dtpNgay
            // 
            this.dtpNgay.aaLabelWidth = 109;
            this.dtpNgay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgay.BackColor = System.Drawing.Color.White;
            this.dtpNgay.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgay.Label = "Đến ngày";
            this.dtpNgay.Location = new System.Drawing.Point(381, 5);
            this.dtpNgay.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.SelectionMode = "DHT";
            this.dtpNgay.Size = new System.Drawing.Size(290, 28);
            this.dtpNgay.TabIndex = 3;
            // 
            // btnF6
            // 
            this.btnF6.BackColor = System.Drawing.Color.White;
            this.btnF6.BorderRadius = 5;
            this.btnF6.BorderSize = 1;
            this.btnF6.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnF6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF6.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF6.ForeColor = System.Drawing.Color.Gray;
            this.btnF6.IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass;
            this.btnF6.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF6.IconSize = 22;
            this.btnF6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF6.Kind = FontAwesome.Sharp.ButtonKind.Filter;
            this.btnF6.Location = new System.Drawing.Point(677, 3);
            this.btnF6.Name = "btnF6";
            this.btnF6.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF6.Size = new System.Drawing.Size(110, 29);
            this.btnF6.TabIndex = 4;
            this.btnF6.Text = "Lọc dữ liệu";
            this.btnF6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF6.UseThemeColor = true;
            this.btnF6.UseVisualStyleBackColor = false;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // chkDaKiemKe
            // 
            this.chkDaKiemKe.AutoSize = true;
            this.chkDaKiemKe.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkDaKiemKe.Location = new System.Drawing.Point(793, 8);
            this.chkDaKiemKe.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.chkDaKiemKe.Name = "chkDaKiemKe";
            this.chkDaKiemKe.Size = new System.Drawing.Size(180, 21);
            this.chkDaKiemKe.TabIndex = 5;
            this.chkDaKiemKe.Text = "Đánh dấu đã kiểm kê";
            this.chkDaKiemKe.UseVisualStyleBackColor = true;
            this.chkDaKiemKe.CheckedChanged += new System.EventHandler(this.chkDaKiemKe_CheckedChanged);
            // 
            // S01F_KiemKeKho
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.ContextMenuStrip = this.ctmFrmTemplate;
            this.Controls.Add(this.pnlDateRangeFilter);
            this.Controls.Add(this.lblHeaderLine);
            this.Controls.Add(this.pnTop);
            this.Controls.Add(this.gFooter);
            this.Controls.Add(this.g);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.75F);
            this.KeyPreview = true;
            this.Name = "S01F_KiemKeKho";
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Kiểm kê kho";
            this.Load += new System.EventHandler(this.S01F_KiemKeKho_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.S01F_KiemKeKho_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnTop.ResumeLayout(false);
            this.pnlDateRangeFilter.ResumeLayout(false);
            this.pnlDateRangeFilter.PerformLayout();
            this.ResumeLayout(false);
        }

        // tắt vẽ lại lưới trong phạm vi using
        private sealed class RedrawScope : IDisposable
        {
            /// <summary>
            /// Turns off redraw for the grid given to the constructor, and Dispose turns it back
            /// on. It should be used in a using block.
            /// </summary>
            private readonly PrineVo.FlatGrid grid;

            public RedrawScope(PrineVo.FlatGrid grid)
            {
                this.grid = grid;
                grid.Redraw = false;
            }

            public void Dispose()
            {
                grid.Redraw = true;
            }
        }
    }
}
