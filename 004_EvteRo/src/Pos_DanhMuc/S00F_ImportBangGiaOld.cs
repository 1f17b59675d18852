/*
 * Imports item prices from an .xlsx sheet into a chosen price list and saves them to
 * S00T_DMGiaBan_Item. The user works in order: Browse fills the sheet list, Import reads the
 * chosen sheet into dtItem and shows it in grid g, and F4 checks the rows, merges their prices
 * into dtUpdate and writes the changes in one transaction. CheckDataBeforeSave, UpdateData and the
 * save step write a shared Status column on each dtItem row, and FormatGrid turns that column into
 * row colours. The row checks only run once fCoImport has been set by a successful import.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using ValvaTix;
using FastReport;
using System.Drawing;
using EvteRo.Lookup.Handlers;
using PrineVo.ImportExport;
using PrineVo.Sync;
using static PrineVo.Views;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;

namespace EvteRo.Pos_DanhMuc
{
    public class S00F_ImportBangGiaOld : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Rows read from the Excel sheet plus an added Status column, bound to g. Status values: 0
        /// just loaded, -1 duplicate code, -2 unknown item or unit, 1 inserted, 2 updated, 3 saved.
        /// </summary>
        private DataTable dtItem;
        /// <summary>
        /// Existing item rows of the selected price list, fetched on each F4. UpdateData edits or
        /// adds rows here, and GetChanges picks out what gets written.
        /// </summary>
        private DataTable dtUpdate;
        /// <summary>
        /// 0 until btnImportDuLieu_Click finishes, then 1; CheckDataBeforeSave skips all per-row
        /// checks while it is 0.
        /// </summary>
        private int fCoImport;

        /// <summary>
        /// Chains to the main constructor with an empty price list code.
        /// </summary>
        public S00F_ImportBangGiaOld() : this("") { }

        public string MaBG { get; set; }

        public S00F_ImportBangGiaOld(string mabg) : base()
        {
            InitializeComponent();
            fCoImport = 0;

            Mode = Status_Form.Edit;
            txtTimKiem.g = g;
            // Kept until Load, where it preselects the price list combo.
            MaBG = mabg;
        }

        private void S00F_ImportBangGia_Load(object sender, EventArgs e)
        {
            btnF4Text = "Cập nhật giá";
            // The lookup source is set before the preselected value is assigned.
            cboMaBGOld.LookupKey = typeof(LookupBangGiaImport);
            cboMaBGOld.SelectedValue = MaBG;
        }
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = "*.xlsx|*.xlsx";
            openFile.RestoreDirectory = true;
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                txtDuongDan.Text = openFile.FileName;
            }

            // A cancelled dialog leaves the previous path in the box, so cancelling re-reads the
            // last chosen file; the method only stops when no file has been chosen yet.
            if (string.IsNullOrEmpty(txtDuongDan.Text.Trim()))
            {
                return;
            }

            {
                string fileName = txtDuongDan.Text;
                // The workbook is read inside UIBlock.Block, and the sheet combo is filled through
                // Invoke so the control is touched on the form's thread.
                UIBlock.Block(this, () =>
                {
                    DataTable dt;
                    using (var reader = new XlsxReader(fileName))
                    {
                        dt = reader.GetTableSheet();
                    }

                    this.Invoke(new MethodInvoker(() =>
                    {
                        cboSheet.DataSource = dt;
                        // A sheet whose Code is BangGia is preselected when the workbook has one;
                        // otherwise the combo keeps its default.
                        if (DataUtil.SelectOne(dt, "Code='BangGia'") != null)
                        {
                            cboSheet.SelectedValue = "BangGia";
                        }
                    }));
                });
            }
        }

        private void btnImportDuLieu_Click(object sender, EventArgs e)
        {
            if (cboSheet.IsEmpty == true)
            {
                Msg.Warning("Bạn chưa chọn sheet Excel cần import.");
                return;
            }

            DataTable dt = null;
            using (var reader = new XlsxReader(txtDuongDan.Text))
            {
                // The sheet index passed is one more than the combo's zero-based index, so the
                // first listed sheet is read as sheet 1.
                XlsxSheetReader sheetReader = reader.SheetReader(cboSheet.SelectedIndex + 1);
                // The starting row comes from the position box, so header lines above it can be
                // skipped.
                dt = sheetReader.ToDataTable(txtDocTuViTri.GetExcelRowOffset());
            }

            g.RemoveEmptyRows(dt);

            dt.TableName = "TableImport";

            // Every row starts at Status 0, which FormatGrid paints white.
            DataUtil.AddColumn(dt, "Status", typeof(int));
            for (int i = 0, loopTo = dt.Rows.Count - 1; i <= loopTo; i++)
                dt.Rows[i]["Status"] = 0;

            g.Redraw = false;

            // The grid is bound to a copy, and later Status writes go to that copy, which is the
            // table the grid shows.
            dtItem = dt.Copy();
            g.DataSource = dtItem;

            if (g.Cols.Contains("STT"))
                g.Cols["STT"].AllowEditing = false;
            FormatGrid();
            g.Redraw = true;
            fCoImport = 1;
        }
        protected override void btnF4_Click(object sender, System.EventArgs e)
        {
            // A null dtItem means nothing was imported; a missing MaHang column means the sheet
            // does not have the expected layout.
            if (dtItem == null || dtItem.Columns.Contains("MaHang") == false)
            {
                string text = "File excel không đúng định dạng, đề nghị chọn file khác.";
                Msg.Warning(text);
                return;
            }

            try
            {
                g.aaDeleteRowNull();
                // The filter 1=1 matches every row, so any grid filter is cleared and the checks
                // and save see all rows.
                dtItem.DefaultView.RowFilter = "1=1";
                //kiểm tra trưuớc khi lưu
                string result = CheckDataBeforeSave();
                // On a failed check, the grid is rebound and recoloured so the rows marked -1 and
                // -2 show up before returning.
                if (!string.IsNullOrEmpty(result))
                {
                    Msg.Warning(result);

                    g.DataSource = dtItem;
                    FormatGrid();

                    SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
                    return;

                }

                //update vào properties 
                dtUpdate = Db.FetchTable("S0S_GetDataItem_BangGia", new object[] { "@MaBG", SqlDbType.NVarChar, cboMaBGOld.SelectedValue, "@lang", SqlDbType.NVarChar, lg });

                // UpdateData matches against dtUpdate, so the fetch above has to come first.
                UpdateData();

                this.Cursor = Cursors.WaitCursor;

                try
                {
                    // GetChanges holds only the rows UpdateData added or changed; it is null when
                    // nothing changed, and then nothing is written.
                    DataTable dtChanges = dtUpdate.GetChanges();
                    if (dtChanges != null)
                    {
                        string sqlQuery = "select * from S00T_DMGiaBan_Item";
                        Db.UpdateTran(sqlQuery, dtChanges);
                    }

                    Msg.SaveOk();
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }

                // After a successful save, every row is set to 3 and overwrites the 1 and 2 marks,
                // so the whole grid turns lemon.
                for (int i = 0, loopTo = dtItem.Rows.Count - 1; i <= loopTo; i++)
                    dtItem.Rows[i]["Status"] = 3;
                g.Redraw = false;
                g.DataSource = dtItem;
                FormatGrid();
                g.Redraw = true;
                SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }
        }


        /// <summary>
        /// Kiểm tra trước khi lưu
        /// </summary>
        private string CheckDataBeforeSave()
        {
            // Returns an empty string when everything passes. Each row error replaces result
            // rather than adding to it, so the text holds the last row error found, but it is
            // still non-empty whenever any row fails.
            string result = "";
            if (cboMaBGOld.IsEmpty == true)
            {
                result = "Chưa chọn mã bảng giá.\r\n";
            }

            if (g.IsEmpty == true)
            {
                result = result + "Chưa nhập hàng hoá và giá.\r\n";
            }
            
            if (fCoImport == 1)
            {
                foreach (DataRow row in dtItem.Rows)
                {
                    string maHang = Fields.ToText(row["MaHang"], "");
                    string maDVT = Fields.ToText(row["DVT"], ""); // DVT trong file Excel so voi tbl.MaDVT

                    // Counts rows that share both MaHang and DVT and marks each one as -1; single
                    // quotes are doubled for the filter, so O'Ha becomes O''Ha.
                    if (dtItem.Select($"MaHang='{maHang.Replace("'", "''")}' and DVT='{maDVT.Replace("'", "''")}'").Length >= 2)
                    {
                        row["Status"] = -1;
                        result = maHang + ": Trùng mã\r\n";
                    }
                    // This runs after the duplicate check, so a row that is both duplicate and
                    // unknown ends at -2 and shows red.
                    if (DanhMucs.KiemTraHangHoaDaTonTaiTrongCT(maHang, maDVT) == 0)
                    {
                        result = maHang + ": Mã hàng hoặc ĐVT không tồn tại\r\n";
                        row["Status"] = -2;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reapplies the saved grid layout, then paints each data row from its Status: 3 lemon, -1
        /// pale green, -2 red, and anything else white, including 0, 1 and 2. These colours match
        /// the legend labels.
        /// </summary>
        private void FormatGrid()
        {
            g.Redraw = false;
            g.Row = -1;
            g.SetFormatGrid("S00F_ImportBangGia.g", 5);
            // Only rows below the fixed header rows are painted.
            int frow = g.Rows.Fixed;
            int TRow = g.Rows.Count - 1;
            for (int row = frow, loopTo = TRow; row <= loopTo; row++)
            {
                if (Operators.ConditionalCompareObjectEqual(g[row, "Status"], 3, false))
                {
                    // Đã cập nhật giá
                    var style1 = g.Styles.Add("st");
                    style1.BackColor = Color.LemonChiffon;
                    int fcol = g.Cols.Fixed;
                    int Tcol = g.Cols.Count - 1;
                    for (int col = fcol, loopTo1 = Tcol; col <= loopTo1; col++)
                        g.SetCellStyle(row, col, style1);
                }
                else if (Operators.ConditionalCompareObjectEqual(g[row, "Status"], -1, false))
                {
                    // Trùng mã
                    var style2 = g.Styles.Add("st1");
                    style2.BackColor = Color.PaleGreen;
                    int fcol = g.Cols.Fixed;
                    int Tcol = g.Cols.Count - 1;
                    for (int col = fcol, loopTo2 = Tcol; col <= loopTo2; col++)
                        g.SetCellStyle(row, col, style2);
                }
                else if (Operators.ConditionalCompareObjectEqual(g[row, "Status"], -2, false))
                {
                    // Không Có hàng hoạc ĐVT không tồn tại
                    var style2 = g.Styles.Add("st2");
                    style2.BackColor = Color.Red;
                    int fcol = g.Cols.Fixed;
                    int Tcol = g.Cols.Count - 1;
                    for (int col = fcol, loopTo2 = Tcol; col <= loopTo2; col++)
                        g.SetCellStyle(row, col, style2);
                }
                else
                {
                    // Return to normal
                    var style3 = g.Styles.Add("st3");
                    style3.BackColor = Color.White;
                    int fcol = g.Cols.Fixed;
                    int Tcol = g.Cols.Count - 1;
                    for (int col = fcol, loopTo3 = Tcol; col <= loopTo3; col++)
                        g.SetCellStyle(row, col, style3);
                }
            }

            // Status only drives colours, so it is hidden after painting.
            g.Cols["Status"].Visible = false;
            g.Redraw = true;
        }

        /// <summary>
        /// For each row with a MaHang, looks up the dtUpdate row with the same MaHang and with
        /// MaDVT equal to the sheet's DVT. When one is found, the first match gets Gia1 to Gia5
        /// overwritten and the row is marked 2. Otherwise a new row is added under the selected
        /// price list and the row is marked 1.
        /// </summary>
        private void UpdateData()
        {
            foreach (DataRow row in dtItem.Rows)
            {
                string maHang = Fields.ToText(row["MaHang"], "");
                if (string.IsNullOrEmpty(maHang))
                {
                    continue;
                }

                var properties = dtUpdate.Select(string.Format("MaHang = '{0}' and MaDVT='{1}'", maHang.Replace("'", "''"), Fields.ToText(row["DVT"], "").Replace("'", "''")));
                    
                // The sheet's GiaBan column feeds Gia1, and Gia2 to Gia5 map across by name.
                double price = CoreCols.GetDouble("GiaBan", row);
                double price1 = CoreCols.GetDouble("Gia2", row);
                double price2 = CoreCols.GetDouble("Gia3", row);
                double price3 = CoreCols.GetDouble("Gia4", row);
                double price4 = CoreCols.GetDouble("Gia5", row);
                if (properties.Length == 0)
                {
                    // Them moi khi nao co hang moi (chua trung voi nao)
                    var item = dtUpdate.NewRow();
                    item["MaBG"] = cboMaBGOld.SelectedValue;
                    item["MaHang"] = row["MaHang"];
                    item["TenHang"] = row["TenHang"];
                    item["MaDVT"] = row["DVT"];
                    item["Gia1"] = price;
                    item["Gia2"] = price1;
                    item["Gia3"] = price2;
                    item["Gia4"] = price3;
                    item["Gia5"] = price4;
                    dtUpdate.Rows.Add(item);
                    row["Status"] = 1; // Inserted
                }
                else
                {
                    // Update property
                    properties[0]["Gia1"] = price;
                    properties[0]["Gia2"] = price1;
                    properties[0]["Gia3"] = price2;
                    properties[0]["Gia4"] = price3;
                    properties[0]["Gia5"] = price4;
                    row["Status"] = 2; //Updated
                }
            }
        }

        private void btnOpenFileExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the returned template path with the shell; any failure, including a
                // missing template, only shows a warning.
                string clonedFilePath = ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                Process.Start(clonedFilePath);
            }
            catch
            {
                Msg.Warning("Không mở được file excel mẫu");
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private PrineVo.AdaGrid g;
        private System.Windows.Forms.ToolTip ToolTip1;
        private PrineVo.Controls.FlatPanel pnlCard;
        private PrineVo.Controls.FlatPanel pnlLegend;
        private PrineVo.Controls.FlatPanel pnlInfo;
        private System.Windows.Forms.ComboBox cboDVT;
        private PrineVo.SydaraComboBox cboMaBGOld;
        private PrineVo.SydaraComboBox cboSheet;
        private PrineVo.SydaraTextBox txtDocTuViTri;
        private PrineVo.SydaraTextBox txtDuongDan;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Label Label1;
        private System.Windows.Forms.Label Label5;
        private System.Windows.Forms.Label Label6;
        private System.Windows.Forms.Label Label3;
        private System.Windows.Forms.Label Label4;
        private System.Windows.Forms.Label Label7;
        private System.Windows.Forms.Label Label8;
        private PrineVo.SydaraSearch txtTimKiem;
        private PrineVo.Controls.FlatButton btnBrowse;
        private PrineVo.Controls.FlatButton btnImportDuLieu;
        private PrineVo.Controls.FlatButton btnOpenFileExcel;
        private System.Windows.Forms.Label lblGhiChu;

        /// <summary>
        /// Disposes the designer container along with the form.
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
        /// Designer layout. It wires the Load event and the Click handlers of Browse, Import and
        /// the sample-file button, and it builds the legend whose swatch colours match the ones
        /// FormatGrid uses.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_ImportBangGiaOld));
            this.g = new PrineVo.AdaGrid();
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlCard = new PrineVo.Controls.FlatPanel();
            this.pnlLegend = new PrineVo.Controls.FlatPanel();
            this.pnlInfo = new PrineVo.Controls.FlatPanel();
            this.Label3 = new System.Windows.Forms.Label();
            this.Label5 = new System.Windows.Forms.Label();
            this.Label7 = new System.Windows.Forms.Label();
            this.cboDVT = new System.Windows.Forms.ComboBox();
            this.cboMaBGOld = new PrineVo.SydaraComboBox();
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.txtDocTuViTri = new PrineVo.SydaraTextBox();
            this.txtDuongDan = new PrineVo.SydaraTextBox();
            this.Label8 = new System.Windows.Forms.Label();
            this.Label6 = new System.Windows.Forms.Label();
            this.Label4 = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.txtTimKiem = new PrineVo.SydaraSearch();
            this.btnBrowse = new PrineVo.Controls.FlatButton();
            this.btnImportDuLieu = new PrineVo.Controls.FlatButton();
            this.btnOpenFileExcel = new PrineVo.Controls.FlatButton();
            this.lblGhiChu = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlCard.SuspendLayout();
            this.pnlLegend.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticCopy;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(12, 250);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Right;
            this.g.Size = new System.Drawing.Size(1256, 336);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 9;
            // 
            // pnlCard
            // 
            this.pnlCard.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCard.BackColor = System.Drawing.Color.White;
            this.pnlCard.Controls.Add(this.txtDuongDan);
            this.pnlCard.Controls.Add(this.btnBrowse);
            this.pnlCard.Controls.Add(this.cboSheet);
            this.pnlCard.Controls.Add(this.txtDocTuViTri);
            this.pnlCard.Controls.Add(this.cboMaBGOld);
            this.pnlCard.Controls.Add(this.btnImportDuLieu);
            this.pnlCard.Controls.Add(this.txtTimKiem);
            this.pnlCard.Controls.Add(this.cboDVT);
            this.pnlCard.Controls.Add(this.pnlLegend);
            this.pnlCard.Controls.Add(this.pnlInfo);
            this.pnlCard.Customizeable = true;
            this.pnlCard.FlatBorderRadius = 10;
            this.pnlCard.Location = new System.Drawing.Point(12, 54);
            this.pnlCard.Name = "pnlCard";
            this.pnlCard.Size = new System.Drawing.Size(1256, 186);
            this.pnlCard.TabIndex = 0;
            this.pnlCard.UseBackColorStyle = false;
            // 
            // pnlLegend
            // 
            this.pnlLegend.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(250)))), ((int)(((byte)(252)))), ((int)(((byte)(253)))));
            this.pnlLegend.Controls.Add(this.Label1);
            this.pnlLegend.Controls.Add(this.Label2);
            this.pnlLegend.Controls.Add(this.Label4);
            this.pnlLegend.Controls.Add(this.Label3);
            this.pnlLegend.Controls.Add(this.Label6);
            this.pnlLegend.Controls.Add(this.Label5);
            this.pnlLegend.Controls.Add(this.Label8);
            this.pnlLegend.Controls.Add(this.Label7);
            this.pnlLegend.Customizeable = false;
            this.pnlLegend.FlatBorderRadius = 8;
            this.pnlLegend.Location = new System.Drawing.Point(636, 16);
            this.pnlLegend.Name = "pnlLegend";
            this.pnlLegend.Size = new System.Drawing.Size(300, 154);
            this.pnlLegend.TabIndex = 8;
            this.pnlLegend.UseBackColorStyle = false;
            // 
            // pnlInfo
            // 
            this.pnlInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlInfo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(240)))), ((int)(((byte)(250)))));
            this.pnlInfo.Controls.Add(this.btnOpenFileExcel);
            this.pnlInfo.Controls.Add(this.lblGhiChu);
            this.pnlInfo.Customizeable = true;
            this.pnlInfo.FlatBorderRadius = 8;
            this.pnlInfo.Location = new System.Drawing.Point(948, 16);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(296, 154);
            this.pnlInfo.TabIndex = 9;
            this.pnlInfo.UseBackColorStyle = false;
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Label3.Location = new System.Drawing.Point(60, 47);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(163, 17);
            this.Label3.TabIndex = 3;
            this.Label3.Text = "Trạng thái đã cập nhật giá";
            this.ToolTip1.SetToolTip(this.Label3, "Đã cập nhật giá thành công");
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Label5.Location = new System.Drawing.Point(60, 84);
            this.Label5.Name = "Label5";
            this.Label5.Size = new System.Drawing.Size(96, 17);
            this.Label5.TabIndex = 5;
            this.Label5.Text = "Lỗi 1: Trùng mã";
            this.ToolTip1.SetToolTip(this.Label5, "Mã hàng trong file Import tồn tại ít nhất 2 lần");
            // 
            // Label7
            // 
            this.Label7.AutoSize = true;
            this.Label7.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Label7.Location = new System.Drawing.Point(60, 121);
            this.Label7.Name = "Label7";
            this.Label7.Size = new System.Drawing.Size(154, 17);
            this.Label7.TabIndex = 7;
            this.Label7.Text = "Lỗi 2: Không có Mã Hàng";
            this.ToolTip1.SetToolTip(this.Label7, "Mã hàng chưa được tạo trong hồ sơ sản phẩm");
            // 
            // cboDVT
            // 
            this.cboDVT.FormattingEnabled = true;
            this.cboDVT.Location = new System.Drawing.Point(562, 209);
            this.cboDVT.Name = "cboDVT";
            this.cboDVT.Size = new System.Drawing.Size(121, 24);
            this.cboDVT.TabIndex = 72;
            this.cboDVT.Tag = "N";
            this.cboDVT.Visible = false;
            // 
            // cboMaBGOld
            // 
            this.cboMaBGOld.aaCodeWidth = 120;
            this.cboMaBGOld.aaLabel = "Chọn bảng giá";
            this.cboMaBGOld.aaLabelWidth = 100;
            this.cboMaBGOld.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBGOld.DisableEdit = false;
            this.cboMaBGOld.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaBGOld.Label = "Chọn bảng giá";
            this.cboMaBGOld.Location = new System.Drawing.Point(20, 100);
            this.cboMaBGOld.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaBGOld.Name = "cboMaBGOld";
            this.cboMaBGOld.Size = new System.Drawing.Size(370, 30);
            this.cboMaBGOld.TabIndex = 4;
            this.cboMaBGOld.Tag = "N";
            // 
            // cboSheet
            // 
            this.cboSheet.aaCodeWidth = 120;
            this.cboSheet.aaLabel = "Chọn Sheet";
            this.cboSheet.aaLabelWidth = 90;
            this.cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSheet.DisableEdit = false;
            this.cboSheet.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboSheet.Label = "Chọn Sheet";
            this.cboSheet.Location = new System.Drawing.Point(20, 58);
            this.cboSheet.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(300, 30);
            this.cboSheet.TabIndex = 1;
            this.cboSheet.Tag = "N";
            // 
            // txtDocTuViTri
            // 
            this.txtDocTuViTri.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDocTuViTri.AllowEdit = true;
            this.txtDocTuViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDocTuViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDocTuViTri.BackColor = System.Drawing.Color.White;
            this.txtDocTuViTri.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDocTuViTri.Label = "Vị trí cần";
            this.txtDocTuViTri.aaLabelWidth = 75;
            this.txtDocTuViTri.Location = new System.Drawing.Point(330, 58);
            this.txtDocTuViTri.Name = "txtDocTuViTri";
            this.txtDocTuViTri.AllowEdit = true;
            this.txtDocTuViTri.Size = new System.Drawing.Size(250, 30);
            this.txtDocTuViTri.TabIndex = 2;
            this.txtDocTuViTri.Tag = "N";
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDuongDan.AllowEdit = true;
            this.txtDuongDan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDuongDan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = System.Drawing.Color.White;
            this.txtDuongDan.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDuongDan.Label = "Chọn file";
            this.txtDuongDan.aaLabelWidth = 90;
            this.txtDuongDan.Location = new System.Drawing.Point(20, 16);
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.AllowEdit = true;
            this.txtDuongDan.Size = new System.Drawing.Size(475, 30);
            this.txtDuongDan.TabIndex = 84;
            this.txtDuongDan.TabStop = false;
            this.txtDuongDan.Tag = "N";
            // 
            // Label8
            // 
            this.Label8.BackColor = System.Drawing.Color.Red;
            this.Label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label8.Location = new System.Drawing.Point(14, 120);
            this.Label8.Name = "Label8";
            this.Label8.Size = new System.Drawing.Size(38, 18);
            this.Label8.TabIndex = 6;
            // 
            // Label6
            // 
            this.Label6.BackColor = System.Drawing.Color.PaleGreen;
            this.Label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label6.Location = new System.Drawing.Point(14, 83);
            this.Label6.Name = "Label6";
            this.Label6.Size = new System.Drawing.Size(38, 18);
            this.Label6.TabIndex = 4;
            // 
            // Label4
            // 
            this.Label4.BackColor = System.Drawing.Color.LemonChiffon;
            this.Label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label4.Location = new System.Drawing.Point(14, 46);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(38, 18);
            this.Label4.TabIndex = 2;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Label2.Location = new System.Drawing.Point(60, 10);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(174, 17);
            this.Label2.TabIndex = 1;
            this.Label2.Text = "Trạng thái dữ liệu vừa Import";
            // 
            // Label1
            // 
            this.Label1.BackColor = System.Drawing.Color.White;
            this.Label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Label1.Location = new System.Drawing.Point(14, 9);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(38, 18);
            this.Label1.TabIndex = 0;
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(318, 1);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Label = "Tìm kiếm";
            this.txtTimKiem.Lines = new string[0];
            this.txtTimKiem.Location = new System.Drawing.Point(20, 144);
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
            this.txtTimKiem.Size = new System.Drawing.Size(560, 26);
            this.txtTimKiem.TabIndex = 7;
            this.txtTimKiem.TabStop = false;
            this.txtTimKiem.UseSelectable = true;
            this.txtTimKiem.WaterMark = "Tìm kiếm";
            this.txtTimKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTimKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // btnBrowse
            // 
            this.btnBrowse.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnBrowse.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnBrowse.IconChar = FontAwesome.Sharp.IconChar.FolderOpen;
            this.btnBrowse.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBrowse.IconSize = 20;
            this.btnBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBrowse.UseThemeColor = false;
            this.btnBrowse.Location = new System.Drawing.Point(505, 15);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 32);
            this.btnBrowse.TabIndex = 92;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnImportDuLieu
            // 
            this.btnImportDuLieu.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(99)))), ((int)(((byte)(235)))));
            this.btnImportDuLieu.FillStyle = PrineVo.Controls.FlatFillStyle.Solid;
            this.btnImportDuLieu.FlatAppearance.BorderSize = 0;
            this.btnImportDuLieu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImportDuLieu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular);
            this.btnImportDuLieu.ForeColor = System.Drawing.Color.White;
            this.btnImportDuLieu.IconChar = FontAwesome.Sharp.IconChar.CloudArrowUp;
            this.btnImportDuLieu.IconColor = System.Drawing.Color.White;
            this.btnImportDuLieu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImportDuLieu.IconSize = 22;
            this.btnImportDuLieu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImportDuLieu.UseThemeColor = false;
            this.btnImportDuLieu.Location = new System.Drawing.Point(405, 98);
            this.btnImportDuLieu.Name = "btnImportDuLieu";
            this.btnImportDuLieu.Size = new System.Drawing.Size(175, 34);
            this.btnImportDuLieu.TabIndex = 93;
            this.btnImportDuLieu.Text = "Import dữ liệu";
            this.btnImportDuLieu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImportDuLieu.UseVisualStyleBackColor = false;
            this.btnImportDuLieu.Click += new System.EventHandler(this.btnImportDuLieu_Click);
            // 
            // btnOpenFileExcel
            // 
            this.btnOpenFileExcel.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenFileExcel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(115)))), ((int)(((byte)(70)))));
            this.btnOpenFileExcel.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnOpenFileExcel.FlatAppearance.BorderSize = 0;
            this.btnOpenFileExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFileExcel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnOpenFileExcel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(115)))), ((int)(((byte)(70)))));
            this.btnOpenFileExcel.IconChar = FontAwesome.Sharp.IconChar.FileExcel;
            this.btnOpenFileExcel.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(115)))), ((int)(((byte)(70)))));
            this.btnOpenFileExcel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnOpenFileExcel.IconSize = 20;
            this.btnOpenFileExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenFileExcel.UseThemeColor = false;
            this.btnOpenFileExcel.Location = new System.Drawing.Point(14, 10);
            this.btnOpenFileExcel.Name = "btnOpenFileExcel";
            this.btnOpenFileExcel.Size = new System.Drawing.Size(268, 30);
            this.btnOpenFileExcel.TabIndex = 0;
            this.btnOpenFileExcel.Text = "Xem file excel mẫu";
            this.btnOpenFileExcel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOpenFileExcel.UseVisualStyleBackColor = false;
            this.btnOpenFileExcel.Click += new System.EventHandler(this.btnOpenFileExcel_Click);
            // 
            // lblGhiChu
            // 
            this.lblGhiChu.BackColor = System.Drawing.Color.Transparent;
            this.lblGhiChu.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.lblGhiChu.ForeColor = System.Drawing.Color.Red;
            this.lblGhiChu.Location = new System.Drawing.Point(10, 46);
            this.lblGhiChu.Name = "lblGhiChu";
            this.lblGhiChu.Size = new System.Drawing.Size(276, 100);
            this.lblGhiChu.TabIndex = 1;
            this.lblGhiChu.Text = resources.GetString("lblGhiChu.Text");
            // 
            // S00F_ImportBangGiaOld
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.ClientSize = new System.Drawing.Size(1280, 598);
            this.Controls.Add(this.pnlCard);
            this.Controls.Add(this.g);
            this.Name = "S00F_ImportBangGia";
            this.Text = "Import Bảng Giá";
            this.Load += new System.EventHandler(this.S00F_ImportBangGia_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlCard, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlCard.ResumeLayout(false);
            this.pnlLegend.ResumeLayout(false);
            this.pnlLegend.PerformLayout();
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
