// Transport reports (LGRP_*) named by the transport menu (ModuleVanTai);
// each follows its entry in PosReportSources.BaoCaoVanTai (procedure, hidden Type, filters,
// subtotal and grouping columns).
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using EvteRo.Pos_VanChuyen;

namespace EvteRo.VanChuyen
{
    /// <summary>
    /// Costs incurred (LG_BCChiPhi_PhatSinh). Type: 0 by vehicle, 1 by dispatch order, 2 by cost
    /// code, 3 cost detail listing.
    /// </summary>
    public abstract class BcLGRPChiPhiLoaderBase : BaoCaoLoader
    {
        /// <summary>
        /// Passed unchanged as the hidden Type parameter of LG_BCChiPhi_PhatSinh; each subclass
        /// returns a single digit as a string, sent as NVarChar. Example: BcLGRP_CPTheoXeLoader
        /// returns "0", so its form sends Type = "0".
        /// </summary>
        protected abstract string LoaiXem { get; }

        /// <summary>
        /// Builds the definition in a fixed order: procedure and system parameters first, then the
        /// subclass's grouping through WithGroup, then the visible combos, the hidden values and
        /// the dispatch-order combo.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            // Each builder call returns a ReportDef, which lets the setup chain;
            // BcLGRP_ThongKeGiayToHHLoader is the one loader here that passes false as the first
            // flag.
            report
                .WithStore("LG_BCChiPhi_PhatSinh")
                .WithSystemParam(true, true, true);
            // Called on report between the two chains; overrides add only subtotal, grouping and
            // show-on-group settings.
            WithGroup(report);
            report
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, LoaiXem)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), SqlDbType.NVarChar);
        }

        /// <summary>
        /// Subtotals and grouping; the detail listing has none.
        /// </summary>
        protected virtual void WithGroup(ReportDef report)
        {
        }
    }

    [MenuForm("LGRP_CPTheoXe", "LGRP_CPTheoXe")]
    public class BcLGRP_CPTheoXeLoader : BcLGRPChiPhiLoaderBase
    {
        protected override string LoaiXem => "0";

        protected override void WithGroup(ReportDef report)
        {
            // Sets SoTien as the subtotal column and MaXe as the grouping column; WithShowOnGroup
            // gets TenPhi, MaXe and 1.
            report.WithSubTotalCols("SoTien").WithGroupBy("MaXe").WithShowOnGroup("TenPhi", "MaXe", 1);
        }
    }

    [MenuForm("LGRP_CPTheoLDX", "LGRP_CPTheoLDX")]
    public class BcLGRP_CPTheoLDXLoader : BcLGRPChiPhiLoaderBase
    {
        protected override string LoaiXem => "1";

        protected override void WithGroup(ReportDef report)
        {
            // Same shape as the by-vehicle view, with SoLenhDX in place of MaXe for both grouping
            // and show-on-group.
            report.WithSubTotalCols("SoTien").WithGroupBy("SoLenhDX").WithShowOnGroup("TenPhi", "SoLenhDX", 1);
        }
    }

    [MenuForm("LGRP_CPTheoMaPhi", "LGRP_CPTheoMaPhi")]
    public class BcLGRP_CPTheoMaPhiLoader : BcLGRPChiPhiLoaderBase
    {
        protected override string LoaiXem => "2";

        protected override void WithGroup(ReportDef report)
        {
            // Here the show-on-group arguments are LoaiXe and TenPhi, not the grouping column,
            // unlike the other two grouped views.
            report.WithSubTotalCols("SoTien").WithGroupBy("MaPhi").WithShowOnGroup("LoaiXe", "TenPhi", 1);
        }
    }

    [MenuForm("LGRP_BKCTChiPhi", "LGRP_BKCTChiPhi")]
    public class BcLGRP_BKCTChiPhiLoader : BcLGRPChiPhiLoaderBase
    {
        /// <summary>
        /// Sends Type "3" and inherits the empty WithGroup, so no subtotal or grouping column is
        /// set.
        /// </summary>
        protected override string LoaiXem => "3";
    }

    /// <summary>
    /// Fuel use and revenue/cost (LG_BCSDNhienLieu). Type: 0 fuel by dispatch order, 1 revenue
    /// and cost by vehicle, 2 by driver, 3 by dispatch order, 4 outside vehicles.
    /// </summary>
    public abstract class BcLGRPNhienLieuLoaderBase : BaoCaoLoader
    {
        /// <summary>
        /// Passed as the hidden Type parameter of LG_BCSDNhienLieu; the subclasses return "0" to
        /// "4".
        /// </summary>
        protected abstract string LoaiXem { get; }

        /// <summary>
        /// The fuel report has no subtotals; the revenue/cost views sum revenue, cost and margin.
        /// </summary>
        protected virtual bool CoTongCong => true;

        /// <summary>
        /// Outside vehicles have no dispatch order, so the combo is replaced by an empty hidden
        /// value there.
        /// </summary>
        protected virtual bool CoLenhDieuXe => true;

        /// <summary>
        /// Subtotals are set only when CoTongCong is true. An ID1LDX parameter is always added,
        /// either as a combo or as an empty hidden value, so every subclass's form includes an
        /// ID1LDX parameter.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LG_BCSDNhienLieu")
                .WithSystemParam(true, true, true);
            // Only BcLGRP_SDNhienLieuTheoLDXLoader turns this off; the other four views subtotal
            // DoanhThu, TongChiPhi and LaiLo.
            if (CoTongCong)
                report.WithSubTotalCols("DoanhThu", "TongChiPhi", "LaiLo");
            report
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, LoaiXem)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "");
            // Both branches use the name ID1LDX, so only where the value comes from changes.
            // Example: BcLGRP_BKVCXeNgoaiLoader sets CoLenhDieuXe to false, so ID1LDX is sent as
            // an empty string.
            if (CoLenhDieuXe)
                report.AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), SqlDbType.NVarChar);
            else
                report.AddHidden("ID1LDX", SqlDbType.NVarChar, "");
        }
    }

    [MenuForm("LGRP_SDNhienLieuTheoLDX", "LGRP_SDNhienLieuTheoLDX")]
    public class BcLGRP_SDNhienLieuTheoLDXLoader : BcLGRPNhienLieuLoaderBase
    {
        protected override string LoaiXem => "0";
        /// <summary>
        /// Drops the subtotals but keeps the ID1LDX combo, because CoLenhDieuXe stays true.
        /// </summary>
        protected override bool CoTongCong => false;
    }

    [MenuForm("LGRP_DoanhThuChiPhi_TheoXe", "LGRP_DoanhThuChiPhi_TheoXe")]
    public class BcLGRP_DoanhThuChiPhi_TheoXeLoader : BcLGRPNhienLieuLoaderBase
    {
        protected override string LoaiXem => "1";
    }

    [MenuForm("LGRP_DoanhThuChiPhi_TheoTaiXe", "LGRP_DoanhThuChiPhi_TheoTaiXe")]
    public class BcLGRP_DoanhThuChiPhi_TheoTaiXeLoader : BcLGRPNhienLieuLoaderBase
    {
        protected override string LoaiXem => "2";
    }

    [MenuForm("LGRP_DoanhThuChiPhi_TheoLenhDX", "LGRP_DoanhThuChiPhi_TheoLenhDX")]
    public class BcLGRP_DoanhThuChiPhi_TheoLenhDXLoader : BcLGRPNhienLieuLoaderBase
    {
        protected override string LoaiXem => "3";
    }

    [MenuForm("LGRP_BKVCXeNgoai", "LGRP_BKVCXeNgoai")]
    public class BcLGRP_BKVCXeNgoaiLoader : BcLGRPNhienLieuLoaderBase
    {
        /// <summary>
        /// Keeps CoTongCong true, so the three columns are still subtotalled while the
        /// dispatch-order combo is replaced by an empty hidden value.
        /// </summary>
        protected override string LoaiXem => "4";
        protected override bool CoLenhDieuXe => false;
    }

    /// <summary>
    /// Transport debts per party: balances and movements, filtered by party type.
    /// </summary>
    [MenuForm("LGRP_CongNo_TongHop", "LGRP_CongNo_TongHop")]
    public class BcLGRP_CongNo_TongHopLoader : BaoCaoLoader
    {
        /// <summary>
        /// Sums four columns, and the LoaiDT list comes from SysList.GetListLoaiDoiTuongCN. Unlike
        /// the LG_BC* loaders above, no hidden Type parameter is added.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LGRP_CongNo_TongHop")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .ComboDoiTuong("MaKH", "Đối tượng", "")
                .AddCombo("LoaiDT", "Loại đối tượng", () => SysList.GetListLoaiDoiTuongCN(), SqlDbType.NVarChar);
        }
    }

    [MenuForm("LGRP_CongNo_ChiTiet", "LGRP_CongNo_ChiTiet")]
    public class BcLGRP_CongNo_ChiTietLoader : BaoCaoLoader
    {
        /// <summary>
        /// Uses only the MaKH filter and sets no subtotal columns.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LGRP_CongNo_ChiTiet")
                .WithSystemParam(true, true, true)
                .ComboDoiTuong("MaKH", "Đối tượng", "");
        }
    }

    [MenuForm("LGRP_TinhHinhDonHang", "LGRP_TinhHinhDonHang")]
    public class BcLGRP_TinhHinhDonHangLoader : BaoCaoLoader
    {
        /// <summary>
        /// The procedure name, LG_TinhHinhDonHang, differs from the menu name, and Type is fixed at
        /// "0".
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LG_TinhHinhDonHang")
                .WithSystemParam(true, true, true)
                .ComboDoiTuong("MaKH", "Đối tượng", "")
                .AddHidden("Type", SqlDbType.NVarChar, "0");
        }
    }

    /// <summary>
    /// Vehicle papers, all of them or only those about to expire; no from-date.
    /// </summary>
    [MenuForm("LGRP_ThongKeGiayToHH", "LGRP_ThongKeGiayToHH")]
    public class BcLGRP_ThongKeGiayToHHLoader : BaoCaoLoader
    {
        /// <summary>
        /// Here Type is a visible int combo with default 0, built from two code/name pairs with
        /// codes "0" and "1", instead of a hidden string. Choosing the second entry sends 1.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LG_ThongKeGiayToHH")
                .WithSystemParam(false, true, true)
                .ComboSoXe("MaXe", "Số xe", "")
                .AddComboInt("Type", "Loại giấy tờ", 0, () => DbFuncs.DtCodeName("0", "Tất cả", "1", "Giấy tờ sắp hết hạn"));
        }
    }

    /// <summary>
    /// Depreciation of vehicles, read from the fixed-asset depreciation report.
    /// </summary>
    [MenuForm("LGRP_KhauHaoDauXe", "LGRP_KhauHaoDauXe")]
    public class BcLGRP_KhauHaoDauXeLoader : BaoCaoLoader
    {
        /// <summary>
        /// Reuses the fixed-asset procedure FARP_KhauHaoTS. The vehicle combo is bound to MaTS, and
        /// NguonTS and NhomTS are sent empty.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("FARP_KhauHaoTS")
                .WithSystemParam(true, true, true)
                .ComboSoXe("MaTS", "Số xe", "")
                .AddHidden("NguonTS", SqlDbType.NVarChar, "")
                .AddHidden("NhomTS", SqlDbType.NVarChar, "");
        }
    }

    [MenuForm("LGRP_PhanTichTheoXe", "LGRP_PhanTichTheoXe")]
    public class BcLGRP_PhanTichTheoXeLoader : BaoCaoLoader
    {
        /// <summary>
        /// Uses the same combos as the fuel loaders but its own procedure. Type is fixed at "0",
        /// and the dispatch-order combo is always shown.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("LG_PhanTichTheoXe")
                .WithSystemParam(true, true, true)
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "0")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), SqlDbType.NVarChar);
        }
    }

    /// <summary>
    /// Vehicle condition, with a button that recomputes the cumulative kilometres.
    /// </summary>
    [MenuForm("LGRP_TinhTrangDauXe", "LGRP_TinhTrangDauXe")]
    public class BcLGRP_TinhTrangDauXeLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Sends only the system parameters and Type "0"; there are no filter combos.
            report
                .WithStore("LGRP_TinhTrangDauXe")
                .WithSystemParam(true, true, true)
                .AddHidden("Type", SqlDbType.NVarChar, "0");
        }

        /// <summary>
        /// The handler ignores ctx and calls Logistics.UpdateSoKMLuyKe with no arguments, so none
        /// of the form's filter values are passed to it.
        /// </summary>
        public override void WithEvents()
        {
            Event("Cập nhật KM/SC lũy kế", ctx => Logistics.UpdateSoKMLuyKe());
        }
    }
}
