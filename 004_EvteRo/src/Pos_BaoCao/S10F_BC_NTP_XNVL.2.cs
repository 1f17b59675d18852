/*
 * A report form that lists finished-goods receipts against material issues and opens either
 * voucher from the grid. On load it sets up the warehouse and item lookups. F6 runs the stored
 * procedure S10S_BC_XNVL_NTP with the date range, warehouse, item and language, and binds the
 * result to grid g. Both voucher buttons start from the ID1PNTP value read from g, open a form
 * through MainUI.Show, and open nothing when that value is empty.
 */
using TalriRo;
using PrineVo;
using EvteRo.Pos_Kho;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_BaoCao
{
    [MenuForm("lblS419_BCNTP_XNVL")]
    public partial class S10F_BC_NTP_XNVL : SydaraFormBaoCao
    {
        public S10F_BC_NTP_XNVL()
        {
            InitializeComponent();
        }
        private void S10F_BC_TonKho_Load(object sender, EventArgs e)
        {
            LoadData();
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            DoDLVaoLuoi();
        }
        private void LoadData()
        {
            cboMaKho.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKho);
            // Only the warehouse lookup gets an empty row; the item lookup is left without one.
            cboMaKho.aaInsertRowNull = true;
            cboMaHang.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupHangHoa);
        }
        private DataTable GetList()
        {
            // Every parameter is sent as NVarChar, including both dates, which come from each
            // picker's SqlValue.
            return Db.FetchTable("S10S_BC_XNVL_NTP",
                  "@TuNgay", SqlDbType.NVarChar, dtpTuNgay.SqlValue,
                  "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                  "@MaKho", SqlDbType.NVarChar, cboMaKho.SelectedValue,
                  "@MaHang", SqlDbType.NVarChar, cboMaHang.SelectedValue,
                  "@lang", SqlDbType.NVarChar, lg
            );
        }
        private void DoDLVaoLuoi()
        {
            // Redraw stays off through binding and formatting, so the grid repaints once at the
            // end.
            g.Redraw = false;
            g.DataSource = GetList();
            // SetFormatGrid is called after binding, once the fetched table's columns are in the
            // grid.
            g.SetFormatGrid("");
            g.Redraw = true;
        }
        private void PrintBC()
        {

        }
        private void btnPNK_Click(object sender, EventArgs e)
        {
            var id1 = CoreCols.GetString("ID1PNTP", g);
            // A null or empty id returns before any form is created.
            if (string.IsNullOrEmpty(id1))
            {
                return;
            }
            var fm = S01F_PhieuNhapKho.NhapThanhPham(id1, false);
            MainUI.Show(fm, false);
        }

        private void btnPXK_Click(object sender, EventArgs e)
        {
            // This reads the same ID1PNTP column as the goods-receipt button and opens that
            // receipt's material issue, the voucher whose Field2 holds the receipt's number. An
            // empty id, or no such issue, opens nothing.
            var id1 = CoreCols.GetString("ID1PNTP", g);
            if (string.IsNullOrEmpty(id1))
            {
                return;
            }
            // The id is replaced by the one PosKhos.GetIDPhieuXuatNVLTP returns for the ID2 value
            // looked up from S01T_PhieuNXCKho_INFO for the receipt.
            id1 = PosKhos.GetIDPhieuXuatNVLTP(DataUtil.getDataColFrmID1("S01T_PhieuNXCKho_INFO", "ID2", id1));
            if (string.IsNullOrEmpty(id1))
            {
                return;
            }
            var fm = new S01F_PhieuXuatKho(id1, null, false);
            MainUI.Show(fm, false);
        }
    }
}
