// Loaders of management reports named by the reports menu (ModuleBaoCao) and the purchases
// menu: business result, purchase plan, birthdays, goods in/out, stock, sales orders and
// purchase orders by month, and the two listings of the management area (business-result
// listing, analysis by party). Each follows its entry in PosReportSources.BaoCaoQuanTri /
// BaoCaoMuaHang / BaoCaoTonKho, or its registration in Pos_DanhMuc/BKDanhMuc.cs.
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;

namespace EvteRo.BaoCao
{
    [MenuForm("lblS702_BCKetQuaKD", "S10F_BC_KetQuaKinhDoanh")]
    public class BcKetQuaKinhDoanLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_KetQuaKinhDoanh")
                .WithSystemParam(true, true, true);
        }
    }

    /// <summary>
    /// Purchase plan over the next months from the chosen month, per warehouse and item.
    /// </summary>
    [MenuForm("lblS709_BCKHMH", "S10F_BC_KHMuaHang")]
    public class BcKeHoachMuaHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S00S_PurchaseSchemeByMonth")
                .WithSystemParam(false, false)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddSystemDate("FromDate", true, false)
                .AddHidden("NhomHang", SqlDbType.NVarChar, "")
                .AddHidden("SoThang", SqlDbType.Int, 3);
        }
    }

    /// <summary>
    /// Customers whose birthday falls in the chosen range.
    /// </summary>
    [MenuForm("lbl_S10F_NhacNhoSinhNhat", "S10F_NhacNhoSinhNhat")]
    public class BcSinNhatLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_SinhNhatTrongThang")
                .WithSystemParam(true, true, false);
        }
    }

    /// <summary>
    /// Quantities per month in columns (S10S_ReportColForMonth). SourceType: 1 goods received,
    /// 2 goods issued, 3 purchases, 4 sales, 6 returns to suppliers.
    /// </summary>
    [MenuForm("lblS705_BCBanHangTT", "S10F_BC_NhapHangTheoThang")]
    public class BcNhapHangTheoThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_ReportColForMonth")
                .WithSystemParam(true, true)
                .AddComboInt("SourceType", "Chọn loại xem", 1, () => DbFuncs.DtCodeName("1", "Báo cáo nhập hàng theo tháng", "2", "Báo cáo xuất hàng theo tháng", "4", "Báo cáo bán hàng theo tháng"))
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboMaKH("MaKH", "Khách hàng", "");
        }
    }

    [MenuForm("lblS315_BCMuaHangTT", "S10F_BC_MuaHangTheoThang")]
    public class BcMuaHangTheoThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_ReportColForMonth")
                .WithSystemParam(true, true)
                .AddHidden("SourceType", SqlDbType.NVarChar, "3")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNCC("MaKH", "Khách hàng", "");
        }
    }

    [MenuForm("lblS707_BCTonKhoTT", "S10F_BC_TonKhoTheoThang")]
    public class BcTonTheoThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_TonKhoTT2")
                .WithSystemParam(true, true)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "");
        }
    }

    /// <summary>
    /// Orders per month (S10S_ReportQueryOrder). SourceType 1 sales orders, 2 purchase orders.
    /// </summary>
    public abstract class BcDonHangTheoThangLoaderBase : BaoCaoLoader
    {
        protected abstract string SourceType { get; }

        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_ReportQueryOrder")
                .WithSystemParam(true, true)
                .AddHidden("SourceType", SqlDbType.NVarChar, SourceType)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "");
            if (SourceType == "2")
                report.ComboNCC("MaKH", "Khách hàng", "");
            else
                report.ComboMaKH("MaKH", "Khách hàng", "");
            report.AddHidden("Type", SqlDbType.NVarChar, "1");
        }
    }

    [MenuForm("lblS708_BCDHBTT", "S10F_BC_DonHangBanTheoThang")]
    public class BcDonHangBanTheoThangLoader : BcDonHangTheoThangLoaderBase
    {
        protected override string SourceType => "1";
    }

    [MenuForm("lblS317_DHMTT", "S10F_BC_DonMuaTheoThang")]
    public class BcDonMuaTheoThangLoader : BcDonHangTheoThangLoaderBase
    {
        protected override string SourceType => "2";
    }

    /// <summary>
    /// Business-result listing (S10S_BC_KetQuaKinhDoanh_New). New/edit opens the formula setup
    /// of the result lines (S10T_BCKQKD), as does its event button.
    /// </summary>
    [MenuForm("S10F_BK_KetQuaKinhDoanh", "S10F_BK_KetQuaKinhDoanh")]
    public class BcKHKDLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_KetQuaKinhDoanh_New")
                .WithSystemParam(true, true, true, false);
        }

        protected override Form OnNewForm(ActionArgs ctx) => null;

        protected override Form OnEditForm(ActionArgs ctx) => null;

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        public override void OnNew(ActionArgs ctx) => ShowCongThuc(ctx);

        public override void OnEdit(ActionArgs ctx) => ShowCongThuc(ctx);

        public override void OnCopy(ActionArgs ctx) => ShowCongThuc(ctx);

        public override void WithEvents()
        {
            Event("Thiết lập công thức", ShowCongThuc);
        }

        internal static void ShowCongThuc(ActionArgs ctx)
        {
            ActionDMItem di = DmSingleLoader.SingleItem("S10T_BCKQKD", "S10T_BCKQKD", "Thiết lập công thức")
                .WithGrid("S10T_BCKQKD.g")
                .WithSQL("select * from S10T_BCKQKD");
            ctx.ShowDMSingle(di);
        }
    }

    /// <summary>
    /// Analysis by party and indicator; the kind of party comes from the system list
    /// cboPhanTichDoiTuong. The formulas are the same as the business-result listing's.
    /// </summary>
    [MenuForm("S10F_BC_PhanTichDoiTuong", "S10F_BC_PhanTichDoiTuong")]
    public class BcPhanTichDoiTuongLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_PhanTichDoiTuong")
                .AddCombo("LoaiDT", "Phân tích theo", () => SysList.GetList("cboPhanTichDoiTuong"), SqlDbType.NVarChar)
                .WithSystemParam(true, true, true, false);
        }

        protected override Form OnNewForm(ActionArgs ctx) => null;

        protected override Form OnEditForm(ActionArgs ctx) => null;

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        public override void OnNew(ActionArgs ctx) => BcKHKDLoader.ShowCongThuc(ctx);

        public override void OnEdit(ActionArgs ctx) => BcKHKDLoader.ShowCongThuc(ctx);

        public override void OnCopy(ActionArgs ctx) => BcKHKDLoader.ShowCongThuc(ctx);

        public override void WithEvents()
        {
            Event("Thiết lập công thức", BcKHKDLoader.ShowCongThuc);
        }
    }
}

namespace TalriRo
{
    /// <summary>
    /// "Báo cáo tổng hợp": the overall summary that the home overview widget opens with "Xem tất
    /// cả" (Home_TongHop, no parameters).
    /// </summary>
    [MenuForm("lblS705_BaoCaoTongHop", "FrmBCTongHop")]
    public class FrmBCTongHop : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("Home_TongHop")
                .WithSystemParam()
                .WithVisibleFromDate(false)
                .WithVisibleToDate(false);
        }
    }

    /// <summary>
    /// "Tổng hợp doanh thu": revenue per day with goods, tax, discount, receivable and payable.
    /// </summary>
    [MenuForm("lblS705_BaoCaoTongHopDoanhThu", "FrmBCDSTH")]
    public class FrmBCDSTH : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_TongHopDoanhThuNgay")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "PhaiThu", "PhaiTra");
        }
    }
}
