/*
 * Shows a stock count for one warehouse as of a chosen date, comparing book stock (TonLT) with
 * counted stock (TonTT) in the editable grid g, and turns the differences into stock vouchers. On
 * load, LoadData sets up the filter combos. btnF6_Click copies the filters into fields, runs the
 * stored procedure and binds its result to g. The user can then type counts or import them from a
 * text file, and each change updates ChenhLech. Printing and both voucher builders read those
 * fields, so they reflect the last loaded filter rather than the current combo values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using PrineVo.Sync;
using ValvaTix;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;
using FastReport;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS406_KiemKeKho")]
    public partial class S01F_BK_KiemKe : SydaraFormBaoCao
    {
        #region Define

        #region Fields

        /// <summary>
        /// Cut-off date copied from dtpDenNgay by btnF6_Click and passed to both the procedure and
        /// the report header.
        /// </summary>
        private DateTime dDenNgay;

        /// <summary>
        /// Warehouse code of the last load; it is written onto every voucher row and used for the
        /// printed warehouse name.
        /// </summary>
        private string strMaKho;

        private string strMaHang;

        private string strNhomHang;

        /// <summary>
        /// Display name of the warehouse, copied onto voucher rows alongside strMaKho.
        /// </summary>
        private string strTenKho;

        #endregion Fields

        #endregion Define

        public S01F_BK_KiemKe()
        {
            InitializeComponent();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            XlsxExporter.WithFile("S01F_BK_KiemKe.xlsx").ExportBaoCao(this);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Snapshots every filter before querying, so later print and voucher actions match the
        /// grid even if the combos change afterwards. Redraw is turned off while the grid is
        /// rebound, and FormatGrid runs after binding because it styles the bound columns.
        /// </summary>
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            this.dDenNgay = dtpDenNgay.Value;
            this.strMaKho = cboMaKho.SelectedValue;
            this.strMaHang = cboMaHang.SelectedValue;
            this.strNhomHang = cboNhomHang.SelectedValue;
            this.strTenKho = cboMaKho.aaValueName;
            g.Redraw = false;
            g.DataSource = GetList();
            FormatGrid();
            g.Redraw = true;
        }

        /// <summary>
        /// Defaults the date to now. Only when ThamSoHeThong.PQDataKho is false is the warehouse
        /// preselected from PosThietLap.GC_KHONL.
        /// </summary>
        private void LoadData()
        {
            dtpDenNgay.Value = DateTime.Now;
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaKho.aaInsertRowNull = true;
            if (!ThamSoHeThong.PQDataKho)
            {
                cboMaKho.SelectedValue = PosThietLap.GC_KHONL;
            }
            cboMaHang.LookupKey = typeof(LookupHangHoa);
            cboNhomHang.aaInsertRowNull = true;
            cboNhomHang.LookupKey = typeof(LookupNhomHang);
        }

        /// <summary>
        /// Builds an exec string by hand, so single quotes in the code are doubled to keep it
        /// inside the literal; for example O'Ha becomes O''Ha. A null code is sent as an empty
        /// string. PrintBC reads TenKho from the first row of the result.
        /// </summary>
        public DataTable GetInfoKhoHang(string maKho)
        {
            using (var ex = new DbExecutor())
            {
                var safeMaKho = (maKho ?? "").Replace("'", "''");
                return ex.ExecQuery_ReturnTable("exec S00S_LayThongKhoHang '" + safeMaKho + "','" + lg + "'");
            }
        }

        /// <summary>
        /// Picks the procedure from the settings, and catch-weight wins if lot/date is also
        /// enabled. All parameters go as NVarChar, with the date converted by DateUtils.SqlValue.
        /// </summary>
        private DataTable GetList()
        {
            var procName = "S01S_PhieuKiemKe";
            if (PosThietLap.IsQLCatchWeight) procName = "S01S_PhieuKiemKeCW";
            else if (PosThietLap.IsQLLotDate) procName = "S01S_PhieuKiemKeLotDate";
            using (var ex = new DbExecutor())
            {
                return ex.ExecProc_ReturnTable(procName,
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@NhomHang", SqlDbType.NVarChar, strNhomHang,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        private void FormatGrid()
        {
            // In catch-weight mode, the CW columns are subtotalled as well as the plain ones.
            if (PosThietLap.IsQLCatchWeight) g.WithSubTotalCols("TonLTCW", "TonTTCW", "ChenhLechCW", "TonLT", "TonTT", "ChenhLech");
            else g.WithSubTotalCols("TonLT", "TonTT", "ChenhLech");
            g.SetFormatGrid("", 0);
            g.AllowEditing = true;
        }

        /// <summary>
        /// Builds a two-table DataSet for the report. dtInfo is a copy of the grid table, so the
        /// report does not hold the grid's own table. dtFind is a single header row.
        /// </summary>
        private void PrintBC()
        {
            var dataSet = new DataSet();
            //tabel 1
            var dtInfo = g.Table.Copy();
            dtInfo.TableName = "dtInfo";
            //tabel 2
            DataTable tableDetailHang = GetInfoKhoHang(strMaKho);
            var dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "MaKho", null);
            DataUtil.AddColumn(dtFind, "TenKho", null);
            DataRow r = dtFind.NewRow();
            r["DenNgay"] = dDenNgay;
            r["MaKho"] = strMaKho;
            // Falls back to an empty name when the warehouse lookup returns no rows.
            r["TenKho"] = tableDetailHang.Rows.Count > 0 ? tableDetailHang.Rows[0]["TenKho"] : "";

            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            dataSet.Tables.Add(dtInfo);
            dataSet.Tables.Add(dtFind);
            frmReport.ShowReport(this, dataSet, "S01F_BK_KiemKe");
        }


        #region Lập phiếu nhập, xuất

        /// <summary>
        /// The returned table provides the column layout for the receipt rows created in
        /// lnkPhieuNhapKho_LinkClicked.
        /// </summary>
        private DataTable GetData_PNK()
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuNhapKho", "@ID1", SqlDbType.NVarChar, "Nothing1234", "@lang", SqlDbType.NVarChar, lg);
        }

        private DataTable GetData_PXK()
        {
            return Db.FetchTable("S01S_GetDataItem_PhieuXuatKho", "@ID1", SqlDbType.NVarChar, "Nothing1234", "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// Creates one receipt line for each counted row (DaKiemKe true) with a positive, non-null
        /// ChenhLech. For example, TonLT 10 and TonTT 12 give ChenhLech 2 and a receipt quantity of
        /// 2. Rows with zero or negative difference are skipped, and cost, amount and the other
        /// voucher fields are reset to zero or empty.
        /// </summary>
        private void lnkPhieuNhapKho_LinkClicked()
        {
            var tableList = g.Table;
            var tableChungTu = GetData_PNK();
            var arrayColumn = DataUtil.GetColumns(this.g.Table);
            var arrayColumnClone = arrayColumn;
            foreach (DataRow row in tableList.Rows)
            {
                if (!DBNull.Value.Equals(row["ChenhLech"]) && row["ChenhLech"].ToDouble() > 0 && row["DaKiemKe"].ToBool())
                {
                    DataRow rowNhap = tableChungTu.NewRow();
                    // Copies the values of the grid's columns into the new row before the
                    // voucher-specific fields overwrite them.
                    DataUtil.CopyRow(row, rowNhap, arrayColumnClone);
                    rowNhap[ACSql.MaBienThe] = row[ACSql.MaBienThe];
                    rowNhap[ACSql.MaKho] = this.strMaKho;
                    rowNhap[ACSql.TenKho] = this.strTenKho;

                    rowNhap[ACSql.SoLuong] = row["ChenhLech"];
                    if (PosThietLap.IsQLCatchWeight)
                        rowNhap[ACSql.SoLuongCW] = row["ChenhLechCW"];
                    ACSql.GiaVon.SetValue(rowNhap, 0);
                    ACSql.ThanhTien.SetValue(rowNhap, 0);
                    ACSql.GhiChu.SetValue(rowNhap, "");
                    ACSql.LoaiNX.SetValue(rowNhap, 0);
                    ACSql.STTien.SetValue(rowNhap, 0);
                    ACSql.Huy.SetValue(rowNhap, 0);

                    tableChungTu.Rows.Add(rowNhap);
                }
            }
            var pnk = S01F_PhieuNhapKho.NhapKho(tableChungTu);
            pnk.Owner = this;
            MainUI.ShowChungTu(pnk);
        }

        /// <summary>
        /// Mirrors the receipt builder for negative differences, flipping the sign. For example,
        /// ChenhLech -3 becomes an issue quantity of 3.
        /// </summary>
        private void lnkPhieuXuatKho_LinkClicked()
        {
            var tableList = g.Table;
            var tableChungTu = GetData_PXK();
            var arrayColumn = DataUtil.GetColumns(this.g.Table);
            var arrayColumnClone = arrayColumn;
            var cachDict = new Dictionary<string, string>();
            var dFill = cboMaHang.DataSource;
            foreach (DataRow row in tableList.Rows)
            {
                if (!DBNull.Value.Equals(row["ChenhLech"]) && row["DaKiemKe"].ToBool() && row["ChenhLech"].ToDouble() < 0)
                {
                    DataRow rowXuat = tableChungTu.NewRow();
                    DataUtil.CopyRow(row, rowXuat, arrayColumnClone);
                    var maHang = ACSql.MaHang.GetString(row);
                    // Caches product names per code, so FindById runs once per distinct MaHang. A
                    // missing product is cached as an empty name.
                    if (!cachDict.ContainsKey(maHang))
                    {
                        cachDict[maHang] = SyncHangHoa.Self.FindById(maHang)?.TenHang_V ?? "";
                    }
                    // Fills TenHang only when the copied row left it empty.
                    if (string.IsNullOrEmpty(ACSql.TenHang.GetString(rowXuat)) && cachDict.ContainsKey(maHang))
                    {
                        rowXuat[ACSql.TenHang] = cachDict[maHang];
                    }
                    rowXuat[ACSql.MaBienThe] = row[ACSql.MaBienThe];
                    rowXuat[ACSql.MaDVT] = row["DVT"];
                    rowXuat[ACSql.MaKho] = this.strMaKho;
                    rowXuat[ACSql.TenKho] = this.strTenKho;

                    rowXuat[ACSql.SoLuong] = -1 * row["ChenhLech"].ToDouble();
                    if (PosThietLap.IsQLCatchWeight)
                        rowXuat[ACSql.SoLuongCW] = -1 * row["ChenhLechCW"].ToDouble();
                    ACSql.GiaVon.SetValue(rowXuat, 0);
                    ACSql.ThanhTien.SetValue(rowXuat, 0);
                    ACSql.GhiChu.SetValue(rowXuat, "");
                    ACSql.LoaiNX.SetValue(rowXuat, 0);
                    ACSql.STTien.SetValue(rowXuat, 0);
                    ACSql.Huy.SetValue(rowXuat, 0);
                    // This assignment overrides the empty GhiChu set a few lines above, so each
                    // issue line carries this note.
                    ACSql.GhiChu.SetValue(rowXuat, "Kiểm kê kho");

                    tableChungTu.Rows.Add(rowXuat);
                }
            }
            var pxk = new S01F_PhieuXuatKho(null, tableChungTu, false);
            pxk.Owner = this;
            MainUI.ShowChungTu(pxk);
        }
        #endregion
        #region Event handler

        private void btnPNK_Click(object sender, EventArgs e)
        {
            lnkPhieuNhapKho_LinkClicked();
        }
        private void btnPXK_Click(object sender, EventArgs e)
        {
            lnkPhieuXuatKho_LinkClicked();
        }

        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Row 0 is skipped as the header. Only edits to TonTT or TonTTCW trigger a
            // recalculation of counted minus book; for example, TonTT 8 with TonLT 10 gives
            // ChenhLech -2.
            if (g.Row > 0)
            {
                string strColName = g.Cols[g.Col].Name;
                if (StringUtils.IsEqual("TonTT", strColName))
                    g.SetValue("ChenhLech", ACSql.TonTT.GetDouble(g) - ACSql.TonLT.GetDouble(g));
                if (StringUtils.IsEqual("TonTTCW", strColName))
                    g.SetValue("ChenhLechCW", ACSql.TonTTCW.GetDouble(g) - ACSql.TonLTCW.GetDouble(g));
            }
        }

        /// <summary>
        /// If nothing is loaded yet, runs the F6 load first so the import has grid rows to match
        /// against. Cancelling the dialog changes nothing.
        /// </summary>
        private void LnkImport_Click(object sender, EventArgs e)
        {
            if (g.Table == null)
            {
                btnF6_Click(null, null);
            }
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.FilterIndex = 1;
            fileDialog.RestoreDirectory = false;
            fileDialog.Filter = "Text files (*.txt)|*.txt";
            if (fileDialog.ShowDialog() == DialogResult.Cancel)
            {
                // Do nothing
            }
            else btnThucHien_Click(fileDialog.FileName);
        }

        /// <summary>
        /// Reads a comma-separated text file of code and quantity. Lines with fewer than two fields
        /// are dropped, extra fields are ignored, and quantities are parsed with 0.0 passed as the
        /// fallback.
        /// </summary>
        private void btnThucHien_Click(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}
			string[] array = System.IO.File.ReadAllLines(fileName);
			DataTable dataTable = new DataTable();
			DataUtil.AddColumn(dataTable, ACSql.MaHang, null);
			DataUtil.AddColumn(dataTable, ACSql.SoLuong, typeof(double));
			string[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				string[] array3 = array2[i].Split(new char[]
				{
					','
				});
				if (array3.Length >= 2)
				{
					DataRow dataRow = dataTable.NewRow();
					dataRow["MaHang"] = array3[0].Trim();
					dataRow["SoLuong"] = Fields.ToDouble(array3[1].Trim(), 0.0);
					dataTable.Rows.Add(dataRow);
				}
			}
			DataTable dataTableGrid = this.g.Table;
			foreach (DataRow dataRowImport in dataTable.Rows)
			{
				// Quotes in the code are doubled so the Select filter stays well formed. Codes
				// with no grid row are skipped silently, and only the first matching row is
				// updated.
				string filter = string.Format("MaHang = '{0}'", dataRowImport["MaHang"].ToString().Replace("'", "''"));
				DataRow[] array4 = dataTableGrid.Select(filter);
				bool flag = array4.Length != 0;
				if (flag)
				{
					int index = dataTableGrid.Rows.IndexOf(array4[0]);
					DataRow dataRow2 = dataTableGrid.Rows[index];
					// Adds the imported quantity to the existing count instead of replacing it, so
					// duplicate lines or repeated imports accumulate. For example, TonTT 5 with
					// line A01,3 gives 8; with TonLT 10, ChenhLech becomes -2 and the row is
					// marked DaKiemKe.
					object obj = Fields.ToDouble(dataRow2["TonTT"], 0.0) + Fields.ToDouble(dataRowImport["SoLuong"], 0.0);
					dataRow2["TonTT"] = obj;
					dataTableGrid.Rows[index]["ChenhLech"] = Fields.ToDouble(dataTableGrid.Rows[index]["TonTT"], 0.0) - Fields.ToDouble(dataTableGrid.Rows[index]["TonLT"], 0.0);
					dataTableGrid.Rows[index]["DaKiemKe"] = true;
				}
			}
		}
		/// <summary>
		/// Applies the checkbox state to DaKiemKe through MassChange. That column decides which
		/// rows the two voucher builders include.
		/// </summary>
		private void chkCheckKiemKe_CheckedChanged(object sender, EventArgs e)
        {
            g.MassChange("DaKiemKe", chkCheckKiemKe.Checked);
        }

        #endregion Event handler

        /// <summary>
        /// Runs LoadData when the form loads, so the combos have their lookups before any F6 load.
        /// </summary>
        private void S01F_BK_KiemKe_Load(object sender, EventArgs e)
        {
            LoadData();
        }
    }
}
