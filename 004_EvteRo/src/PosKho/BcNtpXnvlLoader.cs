/*
 * Builds a report screen on the S10S_BC_XNVL_NTP store with system parameters, warehouse and goods
 * combo filters, and two buttons acting on the current grid row. Both buttons read the row's
 * ID1PNTP. One opens the finished-goods receipt for it, and the other looks up and opens the
 * material issue voucher linked to that receipt.
 */
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Kho;

namespace EvteRo.PosKho;

[MenuForm("lblS419_BCNTP_XNVL", "S10F_BC_NTP_XNVL")]
public class BcNtpXnvlLoader : BaoCaoLoader
{
    protected override void ReportDef(ReportDef report)
    {
        report.WithStore("S10S_BC_XNVL_NTP").WithSystemParam()
            .AddCombo("MaKho", "Kho hàng", cbo =>
            {
                cbo.LookupKey = typeof(LookupKho);
                cbo.InsertRowNull = true;
            })
            .AddCombo("MaHang", "Hàng hóa", cbo =>
            {
                cbo.LookupKey = typeof(LookupHangHoa);
                cbo.InsertRowNull = true;
            })
            .WithButton("btnPhieuNhapTP", "Phiếu nhập", ctx =>
            {
                // With no grid, the null-conditional gives null, so the empty check below skips
                // and no form opens.
                string id1 = ctx.Grid?.GetValueString("ID1PNTP");
                if (!string.IsNullOrEmpty(id1))
                {
                    MainUI.Show(S01F_PhieuNhapKho.NhapThanhPham(id1));
                }
            }, FontAwesome.Sharp.IconChar.TruckRampBox)
            .WithButton("btnPhieuXuatNVL", "Phiếu xuất", ctx =>
            {
                // Reads the same receipt column as the first button, not an issue id.
                string id1 = ctx.Grid?.GetValueString("ID1PNTP");
                if (!string.IsNullOrEmpty(id1))
                {
                    // The row names the receipt; its material issue is the voucher whose Field2
                    // holds the receipt's number, and with none nothing opens.
                    string id1PX = PosKhos.GetIDPhieuXuatNVLTP(DataUtil.getDataColFrmID1("S01T_PhieuNXCKho_INFO", "ID2", id1));
                    if (!string.IsNullOrEmpty(id1PX))
                        MainUI.Show(new S01F_PhieuXuatKho(id1PX));
                }
            }, FontAwesome.Sharp.IconChar.ArrowRightFromBracket);
    }
}
