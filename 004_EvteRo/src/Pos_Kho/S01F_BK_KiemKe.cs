/*
 * Loads an editable grid that compares a counted quantity TonTT with TonLT per item and warehouse,
 * then turns the differences into stock vouchers. btnF6_Click copies the filter values into fields
 * and binds the grid to a stored procedure chosen by the catch-weight or lot-date setting. Counts
 * come from typing into the grid, where g_AfterEdit recomputes ChenhLech, or from a
 * comma-separated text import. Rows flagged DaKiemKe with a positive ChenhLech feed a new
 * S01F_PhieuNhapKho form, and rows with a negative ChenhLech feed S01F_PhieuXuatKho with the sign
 * flipped. Printing, import and both voucher actions read the fields and grid table that the last
 * F6 load set.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using ValvaTix;
using EvteRo.DataSync;
using EvteRo.Pos_Kho;
using C1.Win.C1FlexGrid;
using MetroFramework.Controls;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS406_KiemKeKho", "")]
    public class S01F_BK_KiemKe : SydaraFormBaoCao
    {
        /// <summary>
        /// Filter values captured by btnF6_Click. GetList, PrintBC and the voucher builders read
        /// these fields, not the live filter controls, so output matches the last load even if the
        /// filters were changed since.
        /// </summary>
        private DateTime dDenNgay;
        private string strMaKho;
        private string strMaHang;
        private string strNhomHang;
        private string strTenKho;
        private Panel panImport;
        private Button btnThucHien;
        private Button btnBrowse;
        private SydaraTextBox txtDuongDan;
        private OpenFileDialog OpenFileDialog1;
        public MetroLink btnPNK;
        public MetroLink btnPXK;
        public MetroLink btnF7;
        private CheckBox chkCheckKiemKe;
        private IContainer components = null;

        public S01F_BK_KiemKe()
        {
            this.InitializeComponent();
        }

        private void S01F_BK_KiemKe_Load(object sender, EventArgs e)
        {
            this.LoadData();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            XlsxExporter.WithFile("S01F_BK_KiemKe.xlsx").ExportBaoCao(this, null);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }

        protected override void BuildFilterDefinition(ReportDef report)
        {
            // The from-date is hidden, so only the end date (dtpDenNgay) and the three combos
            // reach GetList.
            report.WithVisibleFromDate(false)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .ComboNhomHang("NhomHang", "Nhóm hàng", "", true)
                .ComboMaHang("MaHang", "Hàng hoá", "", true);
        }

        protected override void btnF6_Click(object sender, EventArgs e)
        {
            this.dDenNgay = dtpDenNgay.Value;
            this.strMaKho = GetFilterString("MaKho");
            this.strMaHang = GetFilterString("MaHang");
            this.strNhomHang = GetFilterString("NhomHang");
            // If the warehouse combo is not found, strTenKho becomes empty, and that empty name is
            // written into the TenKho of every voucher row.
            var cboMaKho = FilterManager?.FindControl("cboMaKho") as SydaraComboBox;
            this.strTenKho = cboMaKho?.aaValueName ?? "";

            // Redraw stays off while the new table is bound and FormatGrid configures its columns,
            // so the grid paints once. FormatGrid must run after binding because it works on the
            // columns of the new table.
            g.Redraw = false;
            this.g.DataSource = this.GetList();
            this.FormatGrid();
            g.Redraw = true;
        }

        private void LoadData()
        {
            dtpDenNgay.Value = DateTime.Now;
            // The warehouse is preselected only when PQDataKho is off and a GC_KHONL code is
            // configured.
            if (!ThamSoHeThong.PQDataKho && !string.IsNullOrEmpty(PosThietLap.GC_KHONL))
            {
                var cboKho = FilterManager?.FindControl("cboMaKho") as SydaraComboBox;
                if (cboKho != null)
                {
                    cboKho.SelectedValue = PosThietLap.GC_KHONL;
                }
            }
        }


        /// <summary>
        /// The SQL text is built with single quotes doubled and null treated as empty, so a code
        /// O'K is sent as 'O''K'.
        /// </summary>
        public DataTable GetInfoKhoHang(string maKho)
        {
            using (var conn = new DbExecutor())
                return conn.ExecQuery_ReturnTable("exec S00S_LayThongKhoHang '" + (maKho ?? "").Replace("'", "''") + "','" + lg + "'");
        }

        private DataTable GetList()
        {
            // Catch weight wins over lot date: if both flags are true, the CW procedure is used
            // and lot date is ignored.
            var proc = "S01S_PhieuKiemKe";
            if (PosThietLap.IsQLCatchWeight == true)
                proc = "S01S_PhieuKiemKeCW";
            else if (PosThietLap.IsQLLotDate == true)
                proc = "S01S_PhieuKiemKeLotDate";

            using (var conn = new DbExecutor())
                return conn.ExecProc_ReturnTable(proc,
                    "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(this.dDenNgay),
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@NhomHang", SqlDbType.NVarChar, strNhomHang,
                    "@lang", SqlDbType.NVarChar, lg);
        }

        private void FormatGrid()
        {
            // The CW subtotal columns are added only in catch-weight mode, the same condition that
            // picks the CW procedure in GetList.
            if (PosThietLap.IsQLCatchWeight == true)
                this.g.WithSubTotalCols(new string[]
                {
                    "TonLTCW",
                    "TonTTCW",
                    "ChenhLechCW",
                    "TonLT",
                    "TonTT",
                    "ChenhLech"
                });
            else
                this.g.WithSubTotalCols(new string[]
                {
                    "TonLT",
                    "TonTT",
                    "ChenhLech"
                });
            this.g.SetFormatGrid("", 0);
            // Editing is enabled so counts can be typed into the grid. g_AfterEdit keeps the
            // difference columns in step.
            g.AllowEditing = true;
        }

        private void PrintBC()
        {
            DataSet dataSet = new DataSet();
            // The grid table is copied so the report gets a snapshot. dtFind carries one row with
            // the end date, the warehouse code and its name, using the first row of GetInfoKhoHang
            // or an empty name if none is returned.
            DataTable dataTable = g.Table.Copy();
            dataTable.TableName = "dtInfo";
            DataTable infoKhoHang = GetInfoKhoHang(strMaKho);
            DataTable dtFind = new DataTable();
            dtFind.AddColumn( "DenNgay", Type.GetType("System.DateTime"));
            dtFind.AddColumn( "MaKho", null);
            dtFind.AddColumn( "TenKho", null);
            DataRow dataRow = dtFind.NewRow();
            dataRow["DenNgay"] = this.dDenNgay;
            dataRow["MaKho"] = strMaKho;
            dataRow["TenKho"] = ((infoKhoHang.Rows.Count <= 0) ? "" : infoKhoHang.Rows[0]["TenKho"]);
            dtFind.Rows.Add(dataRow);
            dtFind.TableName = "dtFind";
            dataSet.Tables.Add(dataTable);
            dataSet.Tables.Add(dtFind);
            frmReport.ShowReport(this, dataSet, "S01F_BK_KiemKe");
        }

        private DataTable GetData_PNK()
        {
            // The returned table supplies the column layout that lnkPhieuNhapKho_LinkClicked
            // creates rows from with NewRow and then fills.
            return Db.FetchTable("S01S_GetDataItem_PhieuNhapKho",
                "@ID1", SqlDbType.NVarChar, "Nothing1234",
                "@lang", SqlDbType.NVarChar, lg);
        }

        private DataTable GetData_PXK()
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuXuatKho",
                "@ID1", SqlDbType.NVarChar, "Nothing1234",
                "@lang", SqlDbType.NVarChar, lg);
        }



        private void lnkPhieuNhapKho_LinkClicked()
        {
            DataTable rawData = g.Table;
            DataTable getData_PNK = this.GetData_PNK();
            var nguonv = rawData.GetColumns();
            var destv = nguonv;


            foreach (DataRow row in rawData.Rows)
            {
                // Only counted rows with a non-null positive difference qualify. Example: TonLT
                // 10, TonTT 12 gives ChenhLech 2, and the row becomes a receipt line with SoLuong
                // 2.
                if (!DBNull.Value.Equals(row["ChenhLech"])
                    && TalriRo.Fields.ToDouble(row["ChenhLech"], 0.0) > 0.0
                    && TalriRo.Fields.ToBool(row["DaKiemKe"], false))
                {
                    DataRow dataRow = getData_PNK.NewRow();
                    // CopyRow copies the grid table's columns first, so the assignments below
                    // overwrite whatever it copied for those fields.
                    row.CopyRow(dataRow, destv);
                    dataRow["MaBienThe"] = row["MaBienThe"];
                    dataRow["MaKho"] = strMaKho;
                    dataRow["TenKho"] = strTenKho;
                    dataRow["SoLuong"] = row["ChenhLech"];
                    if (PosThietLap.IsQLCatchWeight == true)
                        dataRow["SoLuongCW"] = row["ChenhLechCW"];

                    // Cost, amount, note and the other flags are reset after the copy so that grid
                    // values do not carry into the new voucher.
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.GiaVon, dataRow, 0);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.ThanhTien, dataRow, 0);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, dataRow, "");
                    TalriRo.CoreCols.SetValue("LoaiNX", dataRow, 0);
                    TalriRo.CoreCols.SetValue("STTien", dataRow, 0);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, dataRow, 0);
                    getData_PNK.Rows.Add(dataRow);
                }
            }


            // The form is built from the prepared table and owned by this form before it is shown.
            var fMain = S01F_PhieuNhapKho.NhapKho(getData_PNK);
            fMain.Owner = this;

            MainUI.ShowChungTu(fMain, null);
        }

        private void lnkPhieuXuatKho_LinkClicked()
        {
            DataTable rawData = g.Table;
            DataTable getData_PXK = this.GetData_PXK();
            var nguonv = rawData.GetColumns();
            var destv = nguonv;

            // Caches TenHang_V per MaHang, so SyncHangHoa is queried once per item code even when
            // several rows share it.
            var dicTenHang = new System.Collections.Generic.Dictionary<string, string>();
            foreach (DataRow row in rawData.Rows)
            {
                // Mirror of the receipt filter: counted rows with a non-null negative difference.
                if (!DBNull.Value.Equals(row["ChenhLech"]) &&
                    TalriRo.Fields.ToBool(row["DaKiemKe"], false) &&
                    TalriRo.Fields.ToDouble(row["ChenhLech"], 0.0) < 0.0)
                {
                    DataRow dataRow = getData_PXK.NewRow();
                    row.CopyRow(dataRow, destv);

                    var mh = TalriRo.CoreCols.GetString("MaHang", row);
                    if (!dicTenHang.ContainsKey(mh))
                        dicTenHang[mh] = SyncHangHoa.Self.FindById(mh)?.TenHang_V ?? "";

                    // A looked-up name is used only when the copied row has no TenHang.
                    if (string.IsNullOrEmpty( TalriRo.CoreCols.GetString("TenHang", dataRow)) && dicTenHang.ContainsKey(mh))
                        dataRow["TenHang"] = dicTenHang[mh];

                    dataRow["MaBienThe"] = row["MaBienThe"];
                    // The grid's DVT column feeds MaDVT, which CopyRow does not fill under that
                    // name.
                    dataRow["MaDVT"] = row["DVT"];
                    dataRow["MaKho"] = strMaKho;
                    dataRow["TenKho"] = strTenKho;
                    // The shortfall is negated to a positive quantity. Example: TonLT 10, TonTT 7
                    // gives ChenhLech -3, so SoLuong is 3. ChenhLechCW is treated the same way in
                    // catch-weight mode.
                    dataRow["SoLuong"] = -1.0 * TalriRo.Fields.ToDouble(row["ChenhLech"], 0.0);
                    if (PosThietLap.IsQLCatchWeight == true)
                        dataRow["SoLuongCW"] = -1.0 * TalriRo.Fields.ToDouble(row["ChenhLechCW"], 0.0);

                    TalriRo.CoreCols.SetValue(TalriRo.Cols.GiaVon, dataRow, 0);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.ThanhTien, dataRow, 0);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.GhiChu, dataRow, "");
                    TalriRo.CoreCols.SetValue("LoaiNX", dataRow, 0);
                    TalriRo.CoreCols.SetValue("STTien", dataRow, 0);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, dataRow, 0);
                    // Runs after the earlier GhiChu reset, so if both address the same column,
                    // this note is the value kept.
                    TalriRo.CoreCols.SetValue("GhiChu", dataRow, "Kiểm kê kho");
                    getData_PXK.Rows.Add(dataRow);
                }
            }

            var fMain = new S01F_PhieuXuatKho(null, getData_PXK, false);
            fMain.Owner = this;

            MainUI.ShowChungTu(fMain, null);
        }

        private void btnPNK_Click(object sender, EventArgs e)
        {
            this.lnkPhieuNhapKho_LinkClicked();
        }

        private void btnPXK_Click(object sender, EventArgs e)
        {
            this.lnkPhieuXuatKho_LinkClicked();
        }
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            // Row 0 is the header and -1 means no row, so neither is recomputed.
            if (g.Row <= 0)
                return;

            string str = g.Cols[g.Col].Name;
            // Only an edit to TonTT or TonTTCW triggers a recomputation of its own difference.
            // Example: TonTT 8 with TonLT 10 sets ChenhLech to -2.
            if (StringUtils.IsEqual("TonTT", str))
            {
                object value = (object)(TalriRo.CoreCols.GetDouble("TonTT", g) - TalriRo.CoreCols.GetDouble("TonLT", g));
                g.SetValue("ChenhLech", value);
            }

            if (!StringUtils.IsEqual("TonTTCW", str))
                return;

            g.SetValue("ChenhLechCW", TalriRo.CoreCols.GetDouble("TonTTCW", g) - TalriRo.CoreCols.GetDouble("TonLTCW", g));
        }

        private void LnkImport_Click(object sender, EventArgs e)
        {
            // With no table loaded, an F6 load runs first so that imported codes have rows to
            // match against.
            if (g.Table == null)
                btnF6_Click(null, null);

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = false;
            openFileDialog.Filter = "Text files (*.txt)|*.txt";
            if (openFileDialog.ShowDialog() == DialogResult.Cancel)
                return;

            btnThucHien_Click(openFileDialog.FileName);
        }

        /// <summary>
        /// Each line is split on commas. Lines with fewer than two fields are skipped, and a
        /// quantity that cannot be parsed becomes 0. An empty path returns before any file access.
        /// </summary>
        private void btnThucHien_Click(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            DataTable dataTable = new DataTable();
            dataTable.AddColumn( "MaHang", null);
            dataTable.AddColumn( "SoLuong", typeof(double));
            foreach (string readAllLine in File.ReadAllLines(fileName))
            {
                string[] strArray = readAllLine.Split(',');
                if (strArray.Length >= 2)
                {
                    DataRow dataRow = dataTable.NewRow();
                    dataRow["MaHang"] = strArray[0].Trim();
                    dataRow["SoLuong"] = TalriRo.Fields.ToDouble(strArray[1].Trim(), 0.0);
                    dataTable.Rows.Add(dataRow);
                }
            }

            DataTable table = this.g.Table;
            foreach (DataRow row in dataTable.Rows)
            {
                // Codes are matched with quotes escaped. Only the first matching row is updated,
                // and codes not in the grid are ignored.
                DataRow[] dataRowArray = table.Select(string.Format("MaHang = '{0}'", Convert.ToString(row["MaHang"]).Replace("'", "''")));
                if (dataRowArray.Length != 0)
                {
                    int index = table.Rows.IndexOf(dataRowArray[0]);
                    // Imported quantities are added to TonTT rather than replacing it, so repeated
                    // codes accumulate. Example: TonTT 0, lines of 5 and 3, TonLT 10 gives TonTT 8
                    // and ChenhLech -2. CW columns are not touched by the import.
                    table.Rows[index]["TonTT"] = TalriRo.Fields.ToDouble(table.Rows[index]["TonTT"], 0.0) + TalriRo.Fields.ToDouble(row["SoLuong"], 0.0);
                    table.Rows[index]["ChenhLech"] = TalriRo.Fields.ToDouble(table.Rows[index]["TonTT"], 0.0) - TalriRo.Fields.ToDouble(table.Rows[index]["TonLT"], 0.0);
                    // The row is flagged as counted so the voucher builders pick it up.
                    table.Rows[index]["DaKiemKe"] = true;
                }
            }
        }

        private void chkCheckKiemKe_CheckedChanged(object sender, EventArgs e)
        {
            // Sets DaKiemKe on the grid rows to the checkbox state, which decides which rows the
            // voucher builders include.
            this.g.MassChange("DaKiemKe", this.chkCheckKiemKe.Checked, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It wires AfterEdit to g_AfterEdit, the btnPNK, btnPXK and btnF7 clicks
        /// to the voucher builders and the import, the checkbox to the DaKiemKe mass change, and
        /// Load to LoadData. panImport starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S01F_BK_KiemKe));
            this.panImport = new Panel();
            this.btnThucHien = new Button();
            this.btnBrowse = new Button();
            this.txtDuongDan = new SydaraTextBox();
            this.OpenFileDialog1 = new OpenFileDialog();
            this.btnPNK = new MetroLink();
            this.btnPXK = new MetroLink();
            this.btnF7 = new MetroLink();
            this.chkCheckKiemKe = new CheckBox();
            ((ISupportInitialize)this.g).BeginInit();
            this.panImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.AllowEditing = true;
            this.g.Location = new Point(1, 82);
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new Size(1216, 376);
            this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Location = new Point(6, 84);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // panImport
            // 
            this.panImport.BorderStyle = BorderStyle.FixedSingle;
            this.panImport.Controls.Add(this.btnThucHien);
            this.panImport.Controls.Add(this.btnBrowse);
            this.panImport.Controls.Add(this.txtDuongDan);
            this.panImport.Location = new Point(367, 108);
            this.panImport.Name = "panImport";
            this.panImport.Size = new Size(483, 94);
            this.panImport.TabIndex = 80;
            this.panImport.Visible = false;
            // 
            // btnThucHien
            // 
            this.btnThucHien.Location = new Point(0, 61);
            this.btnThucHien.Name = "btnThucHien";
            this.btnThucHien.Size = new Size(75, 25);
            this.btnThucHien.TabIndex = 3;
            this.btnThucHien.Text = "Thực hiện";
            this.btnThucHien.UseVisualStyleBackColor = true;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(419, 21);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(59, 25);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaForeColor = Color.Gray;
            this.txtDuongDan.aaLabelWidth = 90;
            this.txtDuongDan.AllowEdit = false;
            this.txtDuongDan.aaTextAlign = HorizontalAlignment.Left;
            this.txtDuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDuongDan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = Color.FromArgb(228, 237, 247);
            this.txtDuongDan.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtDuongDan.Label = "Đường dẫn";
            this.txtDuongDan.Location = new Point(5, 22);
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.AllowEdit = true;
            this.txtDuongDan.Size = new Size(411, 25);
            this.txtDuongDan.TabIndex = 1;
            this.txtDuongDan.Tag = "N";
            // 
            // OpenFileDialog1
            // 
            this.OpenFileDialog1.FileName = "OpenFileDialog1";
            // 
            // btnPNK
            // 
            this.btnPNK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPNK.Image = ((Image)(resources.GetObject("btnPNK.Image")));
            this.btnPNK.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnPNK.ImageSize = 32;
            this.btnPNK.Location = new Point(317, 9);
            this.btnPNK.Name = "btnPNK";
            this.btnPNK.NoFocusImage = ((Image)(resources.GetObject("btnPNK.NoFocusImage")));
            this.btnPNK.Size = new Size(124, 36);
            this.btnPNK.TabIndex = 105;
            this.btnPNK.Text = "Lập phiếu nhập";
            this.btnPNK.TextAlign = ContentAlignment.MiddleRight;
            this.btnPNK.UseSelectable = true;
            this.btnPNK.UseStyleColors = true;
            this.btnPNK.Click += new EventHandler(this.btnPNK_Click);
            // 
            // btnPXK
            // 
            this.btnPXK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPXK.Image = ((Image)(resources.GetObject("btnPXK.Image")));
            this.btnPXK.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnPXK.ImageSize = 32;
            this.btnPXK.Location = new Point(459, 9);
            this.btnPXK.Name = "btnPXK";
            this.btnPXK.NoFocusImage = ((Image)(resources.GetObject("btnPXK.NoFocusImage")));
            this.btnPXK.Size = new Size(124, 36);
            this.btnPXK.TabIndex = 105;
            this.btnPXK.Text = "Lập phiếu xuất";
            this.btnPXK.TextAlign = ContentAlignment.MiddleRight;
            this.btnPXK.UseSelectable = true;
            this.btnPXK.UseStyleColors = true;
            this.btnPXK.Click += new EventHandler(this.btnPXK_Click);
            // 
            // btnF7
            // 
            this.btnF7.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnF7.Image = ((Image)(resources.GetObject("btnF7.Image")));
            this.btnF7.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnF7.ImageSize = 32;
            this.btnF7.Location = new Point(608, 9);
            this.btnF7.Name = "btnF7";
            this.btnF7.NoFocusImage = ((Image)(resources.GetObject("btnF7.NoFocusImage")));
            this.btnF7.Size = new Size(87, 36);
            this.btnF7.TabIndex = 105;
            this.btnF7.Text = "Import";
            this.btnF7.TextAlign = ContentAlignment.MiddleRight;
            this.btnF7.UseSelectable = true;
            this.btnF7.UseStyleColors = true;
            this.btnF7.Click += new EventHandler(this.LnkImport_Click);
            // 
            // chkCheckKiemKe
            // 
            this.chkCheckKiemKe.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkCheckKiemKe.AutoSize = true;
            this.chkCheckKiemKe.Location = new Point(1079, 5);
            this.chkCheckKiemKe.Name = "chkCheckKiemKe";
            this.chkCheckKiemKe.Size = new Size(106, 19);
            this.chkCheckKiemKe.TabIndex = 7;
            this.chkCheckKiemKe.Text = "Check kiểm kê";
            this.chkCheckKiemKe.UseVisualStyleBackColor = true;
            this.chkCheckKiemKe.CheckedChanged += new EventHandler(this.chkCheckKiemKe_CheckedChanged);
            // 
            // S01F_BK_KiemKe
            // 
            this.AutoScaleDimensions = new SizeF(9F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1216, 486);
            this.Controls.Add(this.chkCheckKiemKe);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnPXK);
            this.Controls.Add(this.btnPNK);
            this.Controls.Add(this.panImport);
            this.Name = "S01F_BK_KiemKe";
            this.Text = "KIỂM KÊ";
            this.Load += new EventHandler(this.S01F_BK_KiemKe_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.panImport, 0);
            this.Controls.SetChildIndex(this.btnPNK, 0);
            this.Controls.SetChildIndex(this.btnPXK, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((ISupportInitialize)this.g).EndInit();
            this.panImport.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
