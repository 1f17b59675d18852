/*
 * Shows detailed sales for one VIP card. Load fills the card combo, selects the code passed to the
 * constructor and calls BtnF6Click. The btnF6_Click override runs S07S_BCDoanhSoTheVipChiTiet with
 * the combo's card, the end date and the language, and binds the result to g. Double-clicking a
 * row opens its document.
 */
using System;
using System.Data.SqlClient;
using C1.Win.C1FlexGrid;
using PrineVo;
using WelteRex;
using System.Data;
using EvteRo.Pos_KhuyenMai;

namespace EvteRo.Pos_BaoCao
{
    [MenuForm("lblS231_BCBanHangTheoTheVipChitTiet")]
    public partial class S07F_BCDoanhSoTheVipChiTiet : PrineVo.SydaraFormBaoCao
    {
        /// <summary>
        /// With no arguments all three values are empty, so no card is preselected and the header
        /// reads " -  - ".
        /// </summary>
        public S07F_BCDoanhSoTheVipChiTiet() : this("", "", "")
        {
        }
        string strMaTheVip, strTenKH, strDiaChi;
        public S07F_BCDoanhSoTheVipChiTiet(string MaTheVip, string TenKH, string DiaChi)
        {
            InitializeComponent();
            this.strMaTheVip = MaTheVip;
            this.strTenKH = TenKH;
            this.strDiaChi = DiaChi;
        }
        private void S07F_BCDoanhSoTheVipChiTiet_Load(object sender, EventArgs e)
        {
            this.g.WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien");
            this.tlslbl4.Visible = true;
            cboTheVip.WithFetchTable(() => PosKhuyenMais.GetCodeName_TheVip(defauLevel: 0));
            cboTheVip.SelectedValue = strMaTheVip;
            this.tlslbl4.Text = strMaTheVip + " - " + strTenKH + " - " + strDiaChi;
            BtnF6Click();

        }
        protected override void btnF6_Click(object sender, EventArgs e)
        {
            // Only the code is re-read from the combo; the name and address in the header keep
            // their constructor values.
            strMaTheVip = cboTheVip.SelectedValue;
            DataTable dt = Db.FetchTable("S07S_BCDoanhSoTheVipChiTiet",
                          "@MaTheVip", SqlDbType.NVarChar, strMaTheVip,
                          "@DenNgay", SqlDbType.NVarChar, dtpDenNgay.SqlValue,
                          "@lang", SqlDbType.NVarChar, this.lg);
            // Painting is paused while the table is bound and formatted, so the grid repaints
            // once.
            g.Redraw = false;
            g.DataSource = dt;
            g.SetFormatGrid("", 0);
            g.Redraw = true;
            this.tlslbl4.Text = strMaTheVip + " - " + strTenKH + " - " + strDiaChi;
        }
        private void g_DoubleClick(object sender, EventArgs e)
        {
            string ID1 = g.ID1;
            // A row with no ID1 opens nothing; otherwise ID1 is opened as an "HDBLe" document.
            if (string.IsNullOrEmpty(ID1))
            {
                return;
            }
            ShowChungTu("HDBLe", ID1);
        }
    }
}
