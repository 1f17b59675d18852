// Loaders of receivable reports named by the debts menu (ModuleCongNo): bad debts, debt
// ratio by month, ageing by customer and by sales invoice, due/overdue receivables and the
// receivable detail by sales invoice. Each follows its sibling entry in PosReportSources.
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.CongNo
{
    /// <summary>
    /// Bad debts: balances as of the to-date only, so the from-date is hidden.
    /// </summary>
    [MenuForm("S10F_BC_CongNoXau", "S10F_BC_CongNoXau")]
    public class BcCongNoXauLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoXau")
                .WithSystemParam(false, true, true, true)
                .WithSubTotalCols("DuDK")
                .WithVisibleFromDate(false)
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddComboInt("type", "Chọn loại xem", 0, () => DbFuncs.DtCodeName("0", "Tất cả"));
        }
    }

    /// <summary>
    /// Debt ratio per month, optionally for one invoice number.
    /// </summary>
    [MenuForm("S10F_BC_CongNoPhaiThu_TyLeNo", "S10F_BC_CongNoPhaiThu_TyLeNo")]
    public class BcCongNoThuTheoTyLeNoLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiThu_TyLeNo")
                .WithSystemParam(true, true, false, false)
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, "")
                .AddComboInt("type", "Chọn loại xem", 0, () => DbFuncs.DtCodeName("0", "Tất cả"));
        }
    }

    /// <summary>
    /// Shared ageing of receivables (S10S_BaoCaoTuoiNoPhaiThu). Type picks the view: 0 by sales
    /// invoice, 1 by customer, 3 due and overdue.
    /// </summary>
    public abstract class BcTuoiNoPhaiThuLoaderBase : BaoCaoLoader
    {
        protected abstract string LoaiXem { get; }

        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BaoCaoTuoiNoPhaiThu")
                .WithSystemParam(true, true, true)
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .AddHidden("Type", SqlDbType.NVarChar, LoaiXem)
                .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");
        }
    }

    [MenuForm("lblS225_BCTuoiNoTheoKH", "S10F_BC_TuoiNo_KhachHang")]
    public class BcTuoiNoKhLoader : BcTuoiNoPhaiThuLoaderBase
    {
        protected override string LoaiXem => "1";
    }

    [MenuForm("lblS225_RPTuoiNoTheoHDB", "S10F_BC_TuoiNo_HoaDonBan")]
    public class BcTuoiNoHoaDonBanLoader : BcTuoiNoPhaiThuLoaderBase
    {
        protected override string LoaiXem => "0";
    }

    [MenuForm("lblS225_RPNoPT_DenHanQuaHan", "S10F_BC_PhaiThu_DenHan")]
    public class BcCongNoPhaiThuDenHanLoader : BcTuoiNoPhaiThuLoaderBase
    {
        protected override string LoaiXem => "3";
    }

    /// <summary>
    /// Receivables listed per sales invoice, with what was paid and what is left on each; the
    /// same procedure as the by-document report, asked for the invoice detail (TypeBC 1).
    /// Double-click opens the invoice.
    /// </summary>
    [MenuForm("lblS200_BCCNPhaiThuChiTietHD", "S10F_BC_CongNoPhaiThuChiTietHD")]
    public class BcPhaiThuChiTietHoaDonBanLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiThu_TheoChungTu")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDouble)
                .AddHidden("TypeBC", SqlDbType.Int, 1)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .AddTextbox("SoPhieuNhap", "Số chứng từ", SqlDbType.NVarChar, "")
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, "")
                .AddComboInt("HienthiHDdaTT", "Xem theo", 0, () => DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong"));
        }
    }
}
