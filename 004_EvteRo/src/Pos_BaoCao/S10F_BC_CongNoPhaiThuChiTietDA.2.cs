/*
 * Shows one customer's receivable ledger for a single contract over a date range. GetList loads
 * movement rows into grid g from a stored procedure, LayTienDK fetches the opening balance from a
 * scalar SQL function, and DoDLVaoLuoi combines them into the remaining amount shown in tlstxt1.
 * The form opens blank or with customer, contract and dates preset through the second constructor,
 * and Load then calls BtnF6Click. Export, print and drill-down return early on an empty grid, and
 * print also reads the balances in txtDK and tlstxt1, so the filters need a successful load first.
 */
#region NameSpaces
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FastReport;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using EvteRo.Lookup.Handlers;
using ValvaTix;
using EvteRo.Pos_ThuChi;
#endregion

namespace EvteRo.Pos_BaoCao
{
    public partial class S10F_BC_CongNoPhaiThuChiTietDA : SydaraFormBaoCao
    {
        #region Constructors

        public S10F_BC_CongNoPhaiThuChiTietDA()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Only stores the presets; Load applies them once the designer controls exist.
        /// </summary>
        public S10F_BC_CongNoPhaiThuChiTietDA(string strMaKH_, string strMaHopDong_, DateTime dTuNgay_, DateTime dDenNgay_)
        {
            this.InitializeComponent();
            strMaKH = strMaKH_;
            strMaHopDong = strMaHopDong_;
            dTuNgay = dTuNgay_;
            dDenNgay = dDenNgay_;
        }

        #endregion

        #region Fields

        private DateTime dTuNgay;
        private DateTime dDenNgay;
        private string strMaKH;
        private string strMaHopDong;

        #endregion

        #region Methods

        private void S10F_BC_CongNoPhaiThuChiTietDA_Load(object sender, EventArgs e)
        {
            // PSTang and PSGiam are the increase and decrease columns that DoDLVaoLuoi also sums.
            g.WithSubTotalCols("PSTang", "PSGiam");

            tlslbl4.Visible = true;
            tlslbl1.Visible = true;
            tlslbl1.Text = "Mã Khách hàng: ";
            tlslbl2.Text = "Tên khách hàng";
            tlslbl2.Visible = true;
            tlslbl3.Visible = true;
            tlslbl3.Text = "Số tiền còn lại phải thu";
            tlstxt1.Visible = true;

            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboHopDong.LookupKey = typeof(LookupHopDong);

            // All four presets hinge on the customer code alone: if it is null or empty, the
            // contract and dates passed in are ignored as well.
            if (!string.IsNullOrEmpty(strMaKH))
            {
                cboMaKH.SelectedValue = strMaKH;
                cboHopDong.SelectedValue = strMaHopDong;
                dtpTuNgay.aaValue = dTuNgay;
                dtpDenNgay.aaValue = dDenNgay;
            }

            BtnF6Click();
        }

        protected override void OnBtnF8Click()
        {
            if (g.IsEmpty)
                return;

            // The lambda adds TenKH and TienDK to the export table but fills them only on the
            // first row. TienDK comes from a fresh database query, not from txtDK.
            XlsxExporter.WithFile(Name + ".xlsx").ExportBaoCao(this, dt =>
                {
                    DataUtil.AddColumn(dt, "TenKH", null);
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));

                    CoreCols.SetValue("TenKH", dt.Rows[0], cboMaKH.aaValueName);
                    CoreCols.SetValue("TienDK", dt.Rows[0], LayTienDK());
                });
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Both the customer and the contract must be chosen; otherwise a warning is shown and the
        /// grid keeps its previous data.
        /// </summary>
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            if (cboMaKH.IsEmpty || cboHopDong.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn khách hàng hoặc hợp đồng");
                cboMaKH.Focus();
            }
            else
                DoDLVaoLuoi();
        }

        private DataTable GetList()
        {
            // Dates go to the procedure as their SqlValue strings; the customer and contract are
            // the combos' selected values.
            DataTable dt = Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet_HopDong",
                "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue,
                "@MaHopDong", SqlDbType.NVarChar, cboHopDong.SelectedValue,
                "@lang", SqlDbType.NVarChar, lg);

            return dt;
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal in LayTienDK; a
        /// null value becomes an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns the opening balance as of the from-date for this customer and contract, or 0
        /// when the function returns no row.
        /// </summary>
        private double LayTienDK()
        {
            string sSQL = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong('" + SqlText(cboMaKH.SelectedValue) + "','" + SqlText(cboHopDong.SelectedValue) + "','" + SqlText(dtpTuNgay.SqlValue) + "')";
            DataTable dt = Db.QueryReturnTable(sSQL);

            if (dt.Rows.Count > 0)
                return Fields.ToDouble(dt.Rows[0][0]);
            else
                return 0;
        }

        private void DoDLVaoLuoi()
        {
            // The opening balance passes through txtDK.Text and is parsed back when the remaining
            // amount is computed.
            txtDK.Text = Convert.ToString(LayTienDK());

            double dblPSTang = 0, dblPSGiam = 0;
            DataTable dtPS = GetList();

            if (dtPS.Rows.Count > 0)
            {
                dblPSTang = DataUtil.Sum_Col(dtPS, "PSTang");
                dblPSGiam = DataUtil.Sum_Col(dtPS, "PSGiam");
            }

            // Opening 1,000,000 plus increases 500,000 minus decreases 300,000 gives 1,200,000
            // still to collect; an empty result leaves both sums at 0, so the opening balance
            // stands alone.
            var dblSoTien = Fields.ToDouble(txtDK.Text) + dblPSTang - dblPSGiam;
            tlstxt1.Text = StringUtils.FormatCurrency(dblSoTien);

            // Disabled only when the balance is exactly zero; a negative balance still enables it.
            btnTaoPhieuThu.Enabled = dblSoTien != 0;

            //Load lưới ghi sổ 
            g.Redraw = false;
            // Binding and formatting happen while redraw is off, so the grid repaints once with
            // merged cells.
            g.DataSource = dtPS;
            g.Options.MergeAllCell = true;
            g.SetFormatGrid();
            g.Redraw = true;

            tlslbl1.Text = "Mã khách hàng: " + cboMaKH.SelectedValue;
            tlslbl4.Text = "Mã HĐ: " + cboHopDong.SelectedValue;
            tlslbl2.Text = "Tên khách hàng: " + cboMaKH.SelectedName;
        }

        private void PrintBC()
        {
            if (g.IsEmpty)
                return;

            DataSet ds = new DataSet();

            // The grid's rows become the report's dtInfo table, and the first row of the find
            // table carries the balances and the customer and contract identity.
            DataTable dtInfo = g.Table.Copy();
            dtInfo.TableName = "dtInfo";

            DataTable dtFind = GetDtFind();

            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
            DataUtil.AddColumn(dtFind, "MaKH", null);
            DataUtil.AddColumn(dtFind, "MaHopDong", null);
            DataUtil.AddColumn(dtFind, "TenKH", null);

            DataRow drFind = dtFind.Rows[0];
            drFind["TienDK"] = Convert.ToDecimal(txtDK.Text);
            // TienCK is parsed from the formatted currency text in tlstxt1.
            drFind["TienCK"] = Convert.ToDecimal(tlstxt1.Text);
            drFind["MaKH"] = cboMaKH.SelectedValue;
            drFind["MaHopDong"] = cboHopDong.SelectedValue;
            drFind["TenKH"] = cboMaKH.SelectedName;

            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);

            ShowReport(ds);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.IsEmpty)
                return;

            // LoaiCT and ID1 from the current row pick the source voucher to open.
            string loaiCT = CoreCols.GetString(Cols.LoaiCT, g);
            string id1 = CoreCols.GetString(Cols.ID1, g);

            ShowChungTu(loaiCT, id1);
        }

        #endregion

        /// <summary>
        /// Picking a contract fills the customer from that contract's row, but only when no
        /// customer is chosen yet; an existing choice is kept even if it differs.
        /// </summary>
        private void cboHopDong_aaItemChanged(object sender, EventArgs e)
        {
            DataRow row = cboHopDong.SelectedRow;
            if (row != null)
            {
                string code = CoreCols.GetString(Cols.MaKH, row);
                if(cboMaKH.IsEmpty)
                    cboMaKH.SelectedValue = code;
            }
        }

        private void BtnTaoPhieuThu_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(btnTaoPhieuThu, ctmTaoPhieuThu);
        }

        private void PnlFilter_Load(object sender, EventArgs e)
        {

        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Both receipt kinds receive the grid and the customer combo.
            PosThuChis.TaoPTTienMat_Click(g, cboMaKH);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            PosThuChis.TaoPTNganHang_Click(g, cboMaKH);
        }
    }
}
