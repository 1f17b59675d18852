// Loaders of payable reports named by the debts menu (ModuleCongNo): payables per
// supplier, by document, ageing by supplier and by purchase invoice, due/overdue payables.
// Each follows its sibling entry in PosReportSources.
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.CongNo
{
    /// <summary>
    /// Opening balance, increases, decreases and closing balance per supplier. Double-click opens
    /// the payable detail of the row's supplier.
    /// </summary>
    [MenuForm("lblS320_BCCongNoPhaiTraChoNCC", "S10F_BC_CongNoPhaiTraChoNCC")]
    public class BcCongNoPhaiTraNccLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiTraChoNCC")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiTraChiTiet)
                .ComboNCC("MaKH", "Nhà cung cấp", "", true);
        }
    }

    /// <summary>
    /// Payables per document with invoice amount, paid and remaining.
    /// </summary>
    [MenuForm("lblS322_BCCongNoPhaiTraCTu", "S10F_BC_CongNoPhaiTraTheoChungTu")]
    public class BcPhaiTraChungTuLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiTra_TheoChungTu")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect)
                .AddHidden("TypeBC", SqlDbType.Int, 0)
                .ComboNCC("MaKH", "Khách hàng", "", true)
                .AddTextbox("SoPhieuNhap", "Số chứng từ", SqlDbType.NVarChar, "")
                .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, "")
                .AddComboInt("HienthiHDdaTT", "", 0, () => DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong"));
        }
    }

    /// <summary>
    /// Shared ageing of payables (S10S_BaoCaoTuoiNoPhaiTra). Type: 0 by purchase invoice, 1 by
    /// supplier, 3 due and overdue.
    /// </summary>
    public abstract class BcTuoiNoPhaiTraLoaderBase : BaoCaoLoader
    {
        protected abstract string LoaiXem { get; }

        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BaoCaoTuoiNoPhaiTra")
                .WithSystemParam(true, true, true)
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiTraChiTiet)
                .ComboNCC("MaKH", "Nhà cung cấp", "", true)
                .AddHidden("Type", SqlDbType.NVarChar, LoaiXem)
                .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");
        }
    }

    [MenuForm("lblS322_BCTuoiNoTheoNCC", "S10F_BC_TuoiNo_NCC")]
    public class BcTuoiNoNccLoader : BcTuoiNoPhaiTraLoaderBase
    {
        protected override string LoaiXem => "1";
    }

    [MenuForm("lblS323_BCTuoiNoTheoHDM", "S10F_BC_TuoiNo_HDM")]
    public class BcTuoiNoHoaDonMuaLoader : BcTuoiNoPhaiTraLoaderBase
    {
        protected override string LoaiXem => "0";
    }

    [MenuForm("lblS323_RPNoPTr_DenHanQuaHan", "S10F_BC_PhaiTra_DenHan")]
    public class BcPhaiTraDenHanLoader : BcTuoiNoPhaiTraLoaderBase
    {
        protected override string LoaiXem => "3";
    }
}
