/*
 * Shows sales detail for one VIP card. The constructor stores the card code, customer name and
 * address. BuildFilterDefinition starts the "TheVip" filter combo on that card. Load sets up the
 * grid and a header label. F6 reads the chosen card back, calls Db.FetchTable with the card, end
 * date and language, binds the result to the grid, and refreshes the label. Double-clicking a row
 * opens its document by ID1.
 */
using System;
using System.Data;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_KhuyenMai;

namespace EvteRo.Pos_BaoCao
{
    [MenuForm("lblS231_BCBanHangTheoTheVipChitTiet")]
    public partial class S07F_BCDoanhSoTheVipChiTiet : SydaraFormBaoCao
    {
        private string strMaTheVip;
        private string strTenKH;
        private string strDiaChi;
        /// <summary>
        /// Chains with empty strings so the three fields are never null; the header label then
        /// reads " -  - ".
        /// </summary>
        public S07F_BCDoanhSoTheVipChiTiet() : this("", "", "")
        {
        }
        public S07F_BCDoanhSoTheVipChiTiet(string MaTheVip, string TenKH, string DiaChi)
        {
            InitializeComponent();
            strMaTheVip = MaTheVip;
            strTenKH = TenKH;
            strDiaChi = DiaChi;
        }

        protected override void BuildFilterDefinition(ReportDef report)
        {
            report.AddCombo("TheVip", "Thẻ VIP", cbo =>
            {
                // GetSource is given a lambda, so the card list is fetched when the combo calls
                // it, not while the filter is being defined.
                cbo.GetSource = () => PosKhuyenMais.GetCodeName_TheVip();
                cbo.Value = strMaTheVip;
            });
        }

        private void S07F_BCDoanhSoTheVipChiTiet_Load(object sender, EventArgs e)
        {
            // These four columns get subtotals on every later bind, because this runs before any
            // F6 load.
            g.WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien");
            tlslbl4.Visible = true;
            tlslbl4.Text = strMaTheVip + " - " + strTenKH + " - " + strDiaChi;

        }

        /// <summary>
        /// F6 — Xem (button mặc định của SydaraFormBaoCao).
        /// </summary>
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // The user may have picked another card in the filter, so the field is overwritten
            // here and the label below shows the current choice.
            strMaTheVip = GetFilterString("TheVip");
            var src = Db.FetchTable("S07S_BCDoanhSoTheVipChiTiet",
                "@MaTheVip", System.Data.SqlDbType.NVarChar, strMaTheVip,
                "@DenNgay", System.Data.SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                "@lang", System.Data.SqlDbType.NVarChar, lg);

            // Drawing stays off while binding and formatting, so the grid is painted once at the
            // end.
            g.Redraw = false;
            g.DataSource = src;
            g.SetFormatGrid();
            g.Redraw = true;

            tlslbl4.Text = strMaTheVip + " - " + strTenKH + " - " + strDiaChi;
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            var id = g.ID1;
            // An empty ID1, for example when no row is current, returns without opening anything.
            if (string.IsNullOrEmpty(id)) return;
            ShowChungTu("HDBLe", id);
        }
    }
}
