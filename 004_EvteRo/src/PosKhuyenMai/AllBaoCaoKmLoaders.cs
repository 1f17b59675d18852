/*
 * Three report loaders cover VIP-card sales, and each filters on a VIP card combo filled by
 * PosKhuyenMais.GetCodeName_TheVip. Double-clicking either summary report opens the detail report
 * through BcDoanhSoTheVipChiTietLoader.Show, passing the clicked row's MaTheVip. Double-clicking
 * the detail report opens the HDBLe voucher for the row's ID1. AllBaoCaoKmLoaders has no members.
 */
using TalriRo;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Reports;
using EvteRo.Pos_KhuyenMai;
using System.Data;

namespace EvteRo.PosKhuyenMai
{
    class AllBaoCaoKmLoaders
    {
    }

    [MenuForm("lblS230_BCDoanhSoTheVip", "S07F_BCDoanhSoTheVip")]
    public class BcDoanhSoTheVipLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S07S_BCDoanhSoTheVip")
                .WithSystemParam(false)
                .WithSubTotalCols("TongTien")
                .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(), SqlDbType.NVarChar)
                .AddHidden("TenKH", SqlDbType.NVarChar, "")
                .WithGridDoubleClick(BcDoanhSoTheVipChiTietLoader.Show);
        }
    }

    [MenuForm("lblS231_BCBanHangTheoTheVip", "S10F_BC_BanHangTheoTheVip")]
    public class BcBanHangTheVipLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Rows are grouped by MaThe with subtotals per group, and the procedure always
            // receives Type = 1.
            report.WithStore("S10S_BC_BanHangTheoTheVip")
                .WithSystemParam()
                .WithGroupBy("MaThe")
                .WithSubTotalCols("SoLuong",
                    "DoanhThu","ChietKhau","ChietKhau2","TienCKHoaDon",
                    "ThueGTGT", "TongTien")
                .WithShowOnGroup("TenHang","TenThe")
                .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(), SqlDbType.NVarChar)
                .ComboKhoHang()
                .ComboMaHang()
                .AddHidden("Type", SqlDbType.Int, 1)
                .WithGridDoubleClick(BcDoanhSoTheVipChiTietLoader.Show);
        }
    }

    [MenuForm("lblS231_BCBanHangTheoTheVipChitTiet", "S07F_BCDoanhSoTheVipChiTiet")]
    public class BcDoanhSoTheVipChiTietLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The detail report hides the from-date input and shows the selected card in its
            // filter summary.
            report.WithStore("S07S_BCDoanhSoTheVipChiTiet")
                .WithSystemParam(false)
                .WithVisibleFromDate(false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(), SqlDbType.NVarChar).WithSelectedFilterSummary("MaTheVip")
                .WithGridDoubleClick(g =>
                {
                    var qid = g.GetValueString("ID1");
                    // A row without an ID1 opens nothing, and a null ViewProvider.Instance is
                    // skipped through the ?. operator.
                    if (!string.IsNullOrEmpty(qid))
                    {
                        ViewProvider.Instance?.ShowChungTu("HDBLe", qid);
                    }
                });

        }

        /// <summary>
        /// Serves as the double-click handler for both summary reports. It creates a fresh detail
        /// loader and pre-sets MaTheVip before the form opens. A row of card V01 opens the detail
        /// with MaTheVip = V01, and a row without the column passes "".
        /// </summary>
        public static void Show(IGridData g)
        {
            var matheVip = g.GetValueString("MaTheVip", "");
            var loader = new BcDoanhSoTheVipChiTietLoader();
            MainUI.Show(loader.CreateForm(setParam =>
            {
                setParam.Invoke("MaTheVip", matheVip);
            }));

            
        }
    }
}
