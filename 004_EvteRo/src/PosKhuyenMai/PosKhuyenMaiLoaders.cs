/*
 * Registers two VIP card sales reports, each filled from its own stored procedure and filtered by
 * a VIP card combo whose entries come from PosKhuyenMais.GetCodeName_TheVip. Double-clicking a row
 * in either report opens the same VIP card revenue detail form for that row's card, customer name
 * and address. AllBaoCaoKmLoaders holds no members.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_KhuyenMai;
using System;
using System.Windows.Forms;
using static TalriRo.Ada;
using static PrineVo.Ada;

namespace EvteRo.PosKhuyenMai
{
    class AllBaoCaoKmLoaders
    {
    }

    [MenuForm("lblS230_BCDoanhSoTheVip", "S07F_BCDoanhSoTheVip")]
    public class BcDoanhSoTheVipLoader : PrineVo.BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The revenue report subtotals TongTien and passes TenKH as a hidden parameter.
            report.WithStore("S07S_BCDoanhSoTheVip")
                .WithSystemParam(false, true, true, false)
            .WithSubTotalCols("TongTien")
            .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(), System.Data.SqlDbType.NVarChar)
            .AddHidden("TenKH", System.Data.SqlDbType.NVarChar)
            .WithDoubleClick(g =>
            {
                // The detail form receives the clicked row's card code, customer name and address.
                string CodeName = g.GetString("MaTheVip");
                string TenKH = g.GetString("TenKH");
                string DiaChi = g.GetString("DiaChi");
                MainUI.Show(new S07F_BCDoanhSoTheVipChiTiet(CodeName, TenKH, DiaChi), false);
            }
            );

        }
    }

    [MenuForm("lblS231_BCBanHangTheoTheVip", "S10F_BC_BanHangTheoTheVip")]
    public class BcBanHangTheVipLoader : PrineVo.BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The sales report groups rows by MaThe and subtotals quantity, revenue, both
            // discounts, invoice discount, VAT and total. The hidden Type parameter is always sent
            // as 1.
            report.WithStore("S10S_BC_BanHangTheoTheVip")
            .WithSystemParam(true, true, true, false)
            .WithGroupBy("MaThe")
           .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "TienCKHoaDon", "ThueGTGT", "TongTien")
           .WithShowOnGroup("TenHang", "TenThe", TalriRo.CoreColumns.groupDisplay.showRow)
            .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(), System.Data.SqlDbType.NVarChar)
            .ComboKhoHang()
           .ComboMaHang()
            .AddHidden("Type",System.Data.SqlDbType.Int,1)
            .WithDoubleClick(g =>
                         {
                             // This is the same drill-down as in the revenue report, reading the
                             // same three columns from the clicked row.
                             string CodeName = g.GetString("MaTheVip");
                             string TenKH = g.GetString("TenKH");
                             string DiaChi = g.GetString("DiaChi");
                             MainUI.Show(new S07F_BCDoanhSoTheVipChiTiet(CodeName, TenKH, DiaChi), false);
                         }
            );
        }

    }

}
