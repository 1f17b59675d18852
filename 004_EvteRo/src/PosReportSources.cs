/*
 * Registers every report definition the POS reporting screens can open, keyed by a report key, in
 * SydaraReportStore. Init runs each group method in a fixed order. Each group builds its
 * definitions through AddReport and then chains settings onto the result: the stored procedure,
 * system parameters, filter controls, hidden constant parameters, subtotal and grouping columns,
 * and handlers for double-clicks, extra buttons, data finding and grid export. Keys must be unique
 * across all groups, because AddReport throws as soon as the store already holds one. A few
 * definitions read PosThietLap flags while they are being built, so their filter set is fixed by
 * the flag values in force when Init runs.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using PrineVo;
using PrineVo.Reports;
using TalriRo;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_KhuyenMai;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using WelteRex;
using PrineVo.Forms;
using PrineVo.Core.DataFuncs;
using EvteRo.Pos_VanChuyen;
using System.Windows.Forms;
using PrineVo.Core;
using C1.Win.C1FlexGrid;
using System.Data.SqlClient;

namespace EvteRo
{
    /// <summary>
    /// Static registry builder whose public entry point is Init. The group methods below are
    /// private and only add definitions to the shared SydaraReportStore.
    /// </summary>
    public static class PosReportSources
    {
        /// <summary>
        /// Creates one definition and stores it under key. reportName goes to ReportDef.New and is
        /// also the base of the default grid name, so "S04R_LoiNhuan" gets the grid
        /// "S04R_LoiNhuan.g". Uniqueness is checked only on key: several keys below share one
        /// reportName, such as "S10F_BC_NhapHangTheoThang" for three keys, and that is allowed.
        /// </summary>
        static ReportDef AddReport(string key, string reportName)
        {
            // Throws before anything is built, so a repeated key stops registration at that point.
            // The exception propagates out of Init and skips every group after it.
            if (SydaraReportStore.Get(key) != null)
                throw new Exception("Duplicated key " + key);

            // The key is attached to the definition itself as well as being used as the store key,
            // so the definition can report which key it was registered under.
            ReportDef report = ReportDef.New(reportName, "").WithReportKey(key);

            // The grid name is filled only when ReportDef.New left it empty. A later WithGrid in
            // the chain, as in S05R_BaoCaoDongTien, still sets its own value.
            if (string.IsNullOrEmpty(report.GridName))
            {
                report.WithGrid(reportName + ".g");
            }

            // The group methods chain their With…/Combo…/Add… calls onto the definition returned
            // here, so every setting after AddReport applies to the definition the store returned.
            return SydaraReportStore.Add(key, report);

        }

        /// <summary>
        /// Registration runs in this order. A key that is added twice, across groups or within one
        /// group, throws at its second AddReport, and the groups after it are never registered.
        /// </summary>
        public static void Init()
        {
            BaoCaoBanHang();
            BaoCaoMuaHang();
            BaoCaoCongNo();
            BaoCaoTonKho();
            BaoCaoThuChi();
            BaoCaoQuanTri();
            BaoCaoTheVip();
            BaoCaoGiaCong();
            BaoCaoVanTai();
        }

        /// <summary>
        /// Builds the S06R_ChiTietLSX definition on the AR_TopKhachHang store, with the same
        /// filters as lblS010_DSTopDoiTac: warehouse, item, item group and customer group, plus a
        /// "top" count. The count combo offers the codes 15, 30, 45, 60 and 100, which are sent as
        /// an Int parameter.
        /// </summary>
        static void BaoCaoSanXuat()
        {
            AddReport("S06R_ChiTietLSX", "S06R_ChiTietLSX").WithStore("AR_TopKhachHang")
                .WithSystemParam(true, true, true)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .AddComboInt("top", "Top khách hàng", () => DbFuncs.DtCodeName("15", "Top 15", "30", "Top 30", "45", "Top 45", "60", "Top 60", "100", "Toop 100"), System.Data.SqlDbType.Int);

        }

        /// <summary>
        /// Sales reports. Several keys point at the same stored procedure and differ only in a
        /// constant hidden "type"/"Type" value. For example, AR_RP_Detail is registered with Type
        /// 2, 1, 0 and 3, and S04R_ThongKeCV_TheoNV with type 0 and type 1. That constant is what
        /// tells the shared procedure which layout to return.
        /// </summary>
        static void BaoCaoBanHang()
        {
            // Profit report. It takes customer and item filters, and its hidden type is fixed at
            // 0.
            AddReport("S04R_LoiNhuan", "S04R_LoiNhuan").WithStore("S04R_LoiNhuan")
                .WithSystemParam(true, true, false)
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 0);
            // Summary view of S04R_ThongKeCV_TheoNV, with type 0. It pairs with
            // S04R_ChiTietCV_HDBH just below, which calls the same procedure with type 1.
            AddReport("S04R_ThongKeCV_HDBH", "S04R_ThongKeCV_HDBH").WithStore("S04R_ThongKeCV_TheoNV")
                .WithSystemParam(true, true, true, true)
                .ComboNhanVien("MaNV", "Nhân viên", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 0);
            // Detail view of the same staff procedure. The only difference from the entry above is
            // the hidden type, 1 instead of 0.
            AddReport("S04R_ChiTietCV_HDBH", "S04R_ChiTietCV_HDBH").WithStore("S04R_ThongKeCV_TheoNV")
                .WithSystemParam(true, true, true, true)
                .ComboNhanVien("MaNV", "Nhân viên", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 1);
            // Runs on S04S_MatHangKhongBanDuoc with type 1. The from-date picker is hidden, so
            // only the to-date is shown. The warehouse filter is a multi-choice combo, so it can
            // hold more than one warehouse.
            AddReport("S04R_DoanhThuTon", "S04R_DoanhThuTon").WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("DoanhThuTon", "SLDK", "TienDK")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 1)
                .WithVisibleFromDate(false);

            // The same procedure with type 0. S07R_TonKhoPivot and S01R_ThoiGianTonKho further
            // down use types 4 and 2 of it, so the type values must stay distinct for each layout.
            AddReport("S04R_MatHangKhongBanDuoc", "S04R_MatHangKhongBanDuoc").WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienTon", "SLDK", "TienDK", "SLNhap", "SLCWNhap", "TienNhap", "SLXuat", "SLCWXuat", "TienXuat", "SLTon", "SLDKCW", "SLCWTon")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 0);

            // The key and the report name differ here: the store key is lblS010_DSTopDoiTac, while
            // the report and its default grid are named AR_TopKhachHang. The "top" combo sends
            // codes 15 to 100 as an Int parameter.
            AddReport("lblS010_DSTopDoiTac", "AR_TopKhachHang").WithStore("AR_TopKhachHang")
                .WithSystemParam(true, true, true)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .AddComboInt("top", "Top khách hàng", () => DbFuncs.DtCodeName("15", "Top 15", "30", "Top 30", "45", "Top 45", "60", "Top 60", "100", "Toop 100"), System.Data.SqlDbType.Int);

            // Top-items counterpart of the report above, on AR_TopSanPham. The "top" codes here
            // run 30, 60, 90, 120 and 150 and are sent as an Int parameter.
            AddReport("lblS010_DSTopSanPham", "AR_TopSanPham").WithStore("AR_TopSanPham")
            .WithSystemParam(true, true, true)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
            .AddComboInt("top", "Top khách hàng", () => DbFuncs.DtCodeName("30", "Top 30", "60", "Top 60", "90", "Top 90", "120", "Top 120", "150", "Toop 150"), System.Data.SqlDbType.Int);

            // Stock by warehouse position. The position combo gets "MaKho" as its third argument,
            // where most combos pass "", naming the warehouse filter declared just before it. Two
            // unit-of-measure combos bind to separate parameters, MaDVT and MaDVTCW.
            AddReport("lblS421_BCTonKhoViTriKho", "S10S_BCTK_TheoViTriKho").WithStore("S10S_BCTK_TheoViTriKho")
            .WithSystemParam(false, true, true)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboViTriKho("MaViTri", "Vị trí kho", "MaKho")
            .ComboDVT("MaDVT", "Đơn vị tính", "")
            .ComboDVT("MaDVTCW", "Đơn vị tính CW", "");

            // Delivery log. Three employee combos bind to three distinct parameters (NVKD, NVLP,
            // NVGiaoHang), so each role is filtered on its own. The view-type combo takes
            // "cboTypeNKGH" as its third argument.
            AddReport("lblS233_NhatKyGiaoHang", "S10S_NhatKyGiaoHang").WithStore("S10S_NhatKyGiaoHang")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("TongTien", "TienCoc")
            .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboNhanVien("NVKD", "NV kinh doanh", "")
            .ComboNhanVien("NVLP", "NV lập phiếu", "")
            .ComboNhanVien("NVGiaoHang", "NV giao hàng", "")
            .ComboLoaiXem("Type", "Loại xem", "cboTypeNKGH");


            // Line-level sales with profit columns, on AR_RP_Detail with Type 2. It subtotals
            // quantity, revenue, gross profit and cost.
            AddReport("lblS211_BCChiTietHangPTLaiLo", "S10F_BC_ChiTietBanHangPTLaiLo").WithStore("AR_RP_Detail")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("SoLuong", "DoanhThu", "LaiGop", "TienVon")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboNhomHang("NhomHang", "nhóm hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddHidden("Type", System.Data.SqlDbType.Int, 2);

            // Daily revenue detail. It has no visible filters apart from the system parameters,
            // and its hidden Type is fixed at 1.
            AddReport("lblS226_BCChiTietDoanhThuNgay", "S10F_BC_ChiTietDoanhThuNgay").WithStore("S10S_BC_ChiTietDoanhThuNgay")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("TienThue", "TienCK", "PhaiThu", "CKHoaDon", "PhaiTra")
            .AddHidden("Type", System.Data.SqlDbType.Int, 1);

            // AR_RP_Detail with Type 1. Unlike the key registered just below on the same store,
            // TienVon (cost) is one of its subtotal columns.
            AddReport("lblS210_BCChiTietHangBan", "S10F_BC_ChiTietHangBanCoGiaVon").WithStore("AR_RP_Detail")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TienVon", "TongTien")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboNhomHang("NhomHang", "nhóm hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddHidden("Type", System.Data.SqlDbType.Int, 1);

            // AR_RP_Detail with Type 0. Its subtotal list is the same as the Type 1 entry above
            // without TienVon.
            AddReport("lblS210_BCChiTietHangBanKhongGiaVon", "S10F_BC_ChiTietHangBanKhongGiaVon").WithStore("AR_RP_Detail")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TongTien")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboNhomHang("NhomHang", "nhóm hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddHidden("Type", System.Data.SqlDbType.Int, 0)
            .ComboMaHang("MaHang", "Mã hàng", "");

            // Revenue per staff member who created the document. It passes only two
            // system-parameter flags and one employee filter.
            AddReport("lblS229_BCDoanhSoNVLap", "S10F_BC_DoanhSoNhanVienLapPhieu").WithStore("S10S_BC_DoanhSoNhanVienLapPhieu")
            .WithSystemParam(true, true)
            .WithSubTotalCols("TienHang", "TienCK", "TongTien")
            .ComboNhanVien("MaNV", "Nhân viên", "");

            // Revenue per sales employee. Only TongTien is subtotalled.
            AddReport("lblS215_BCDoanhSoNVKD", "S10F_BC_DoanhSoTheoNVKD").WithStore("S10S_BC_DoanhSoTheoNVKD")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("TongTien")
            .ComboNhanVien("MaNV", "Nhân viên", "");

            // Customer revenue summary. It filters on customer, customer group and item group, and
            // its hidden Type is fixed at 0.
            AddReport("lblS227_BCTongHopDoanhSoKH", "S10F_BC_TongHopDoanhSoKH").WithStore("S10S_TongHopDoanhSoKhachHang")
            .WithSystemParam(true, true)
            .WithSubTotalCols("SoTien")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng hóa", "")
            .AddHidden("Type", System.Data.SqlDbType.Int, 0);

            // Invoice summary. The system dates are switched off in WithSystemParam and added
            // explicitly as FromDate and ToDate instead. Rows are grouped by cashier name and then
            // by ID2. The hour/minute window is sent with TimKiemTheoGio false and all four time
            // parts 0.
            AddReport("lblS231_BCTongHopTheoHoaDon", "S10F_BCTongHopNhaHang").WithStore("S00S_BaoCaoTongHop")
            .WithSystemParam(false, false, true, false)
            .WithSubTotalCols("SoLuong", "ThanhTien", "CK", "CKTienHang", "CKHoaDon", "TienThue", "Total")
            .WithGroupBy("TenThuNgan", "ID2")
            .AddSystemDate("FromDate", true, false)
            .AddSystemDate("ToDate", false, true)
            .ComboNhanVien("MaNV", "Nhân viên", "")
            .AddHidden("TimKiemTheoGio", SqlDbType.BigInt, false)
            .AddHidden("GioTu", SqlDbType.Int, 0)
            .AddHidden("PhutTu", SqlDbType.Int, 0)
            .AddHidden("GioDen", SqlDbType.Int, 0)
            .AddHidden("PhutDen", SqlDbType.Int, 0);

            // Sales grouped by customer group and then by customer. WithShowOnGroup pairs TenHang
            // with TenNhom at level 1 and with TenKH at level 2. The Type combo chooses the unit
            // of measure: code 0 is labelled "ĐVT Cơ bản" and code 1 "ĐVT Xuất bán".
            AddReport("lblS212_BCBanHangNhomKH", "S10F_BC_BanHangNhomTheoKH").WithStore("S10S_BC_BanHangNhomTheoKH")
            .WithSystemParam(true, true, true)
            .WithGroupBy("NhomKH", "MaKH")
            .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "TienCKHoaDon", "ThueGTGT", "TongTien")
            .WithShowOnGroup("TenHang", "TenNhom", 1)
            .WithShowOnGroup("TenHang", "TenKH", 2)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboMaHang("MaHang", "Hàng hóa", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboNhomKH("MaNhom", "Nhóm khách hàng", "")
            .AddComboInt("Type", "Xem theo đơn vị tính", () => DbFuncs.DtCodeName("0", "ĐVT Cơ bản", "1", "ĐVT Xuất bán"), System.Data.SqlDbType.Int);

            // Daily revenue summary. It uses only the system parameters and subtotals five money
            // columns.
            AddReport("lblS225_BCTongHopDoanhThuNgay", "S10F_BC_TongHopDoanhThuNgay").WithStore("S10S_BC_TongHopDoanhThuNgay")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("TienHang", "TienThue", "TienCK", "PhaiThu", "PhaiTra");

            // Goods returned by customers, with the hidden Type fixed at 1. It filters on
            // customer, warehouse and item.
            AddReport("lblS213_THHangXuatTra", "S10F_BC_TongHopHangXuatTraTuKH").WithStore("S10S_BC_TongHopHangXuatTraTuKH")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("SoLuong", "TienVon", "DoanhThu", "ThueGTGT", "TongTien")
            .AddHidden("Type", System.Data.SqlDbType.Int, 1)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Hàng hóa", "");

            // Button handler that closes the sales order identified by ctx.ID1 through
            // PosBanHangs.AR_CloseOrder. It is attached to the order-number textbox of the
            // order-status report below.
            Action<ActionArgs> onClosePO = (ctx) =>
            {
                PosBanHangs.AR_CloseOrder(ctx.ID1);
            };

            // Sales-order status, grouped by ID2. On group rows NgayGiao is aggregated with Min,
            // so each group shows its earliest delivery date. The Type combo offers four layouts,
            // codes 0 to 3.
            AddReport("lblS215_BCTinhHinhTHDDH", "S10F_BC_TinhHinhTH_DonHangBan").WithStore("S10S_BC_TinhHinhTH_DonHangBan")
            .WithSystemParam(true, true, true, true)
            .WithGroupBy("ID2")
            .WithSubTotalCols("SLDat", "TienDat", "TienCoc", "SoLuongM2HDB", "SoLuongCWHDB", "SoLuongHDB", "SoLuongM2CL", "SoLuongCWCL", "SoLuongCL", "SoLuongM2", "SoLuongCW", "SoLuong")
            .WithAggCol("NgayGiao", AggregateEnum.Min)
            .WithShowOnGroup("TenHang", "TenHD", 1)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboMaHang("MaHang", "Hàng hóa", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .AddTextbox("MaDDH", "Số Đơn hàng", System.Data.SqlDbType.NVarChar, "").Event("Đóng đơn hàng", onClosePO)
            .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Chi tiết", "1", "Nhóm theo mã hàng", "2", "Nhóm theo yếu tố mặt hàng", "3", "Tổng hợp theo đơn"), System.Data.SqlDbType.Int);

            // AR_RP_Detail with type 3, grouped by NhomHang. On level-1 group rows TenHang is
            // paired with TenNhom.
            AddReport("lblS211_BCChiTietHangBanTheoNhomHang", "S10F_BCChiTietHangBanTheoNhomHang").WithStore("AR_RP_Detail")
            .WithSystemParam(true, true, true, true)
            .WithGroupBy("NhomHang")
            .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TongTien")
            .WithShowOnGroup("TenHang", "TenNhom", 1)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboNhomHang("NhomHang", "nhóm hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddHidden("type", SqlDbType.Int, 3);

            // Revenue by group per day. It uses two system-parameter flags and subtotals four
            // money columns.
            AddReport("lblS224_BCDoanhThuNhomTheoNgay", "S10F_BCDoanhThuNhomTheoNgay").WithStore("S10S_BCDoanhThuNhomTheoNgay")
            .WithSystemParam(true, true)
            .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien");

            // Sales journal on AR_RP_Master. Its hidden type is sent as a SmallInt with value 0,
            // while most other entries send type as Int.
            AddReport("lblS213_SoChiTietHangBan", "S10F_BC_NhatKyBanHang").WithStore("AR_RP_Master")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("TienHang", "Thue", "TienCK", "TongTien")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboNhanVien("MaNVLap", "Nhân viên lập", "")
            .ComboNhanVien("MaNVKD", "Nhân viên kinh doanh", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddHidden("type", SqlDbType.SmallInt, 0);

            // Per-invoice sales detail. Its export hook reshapes the table before it is exported,
            // so that each invoice number and date appear once per invoice and the invoice total
            // is added in a new column.
            AddReport("lblS228_BCChiTietHangBanTheoHoaDon", "S10F_BC_ChiTietHangBanTheoHoaDon").WithStore("S10S_BaoCaoChiTietHangBanTheoHoaDon")
            .WithSystemParam(true, true)
            .WithSubTotalCols("SoLuong", "TienCK", "TienCK2", "CKHoaDon", "TienThue", "ThanhTien")
            .ComboMaKH("MaKH", "Khách hàng", "")
            .WithGridExport(g =>
            {
                // An empty grid table makes the hook return null instead of building a table.
                if (g.Table.IsEmpty()) return null;
                // DataTable.Copy duplicates the schema and rows, so the blanking below changes
                // only the exported table and leaves the grid's table untouched.
                DataTable dt = g.Table.Copy();
                // New column that receives each invoice's total on the first row of its run.
                DataUtil.AddColumn(dt, "TongHoaDon", typeof(double));

                // Sums ThanhTien over every row whose SoHoaDon equals the given number. It returns
                // 0 when no row matches.
                Func<DataTable, string, double> sum = (dtExcel, SoHoaDon) =>
                {
                    double value = 0;
                    // Single quotes are doubled for the Select filter expression: the number O'1
                    // becomes the filter SoHoaDon = 'O''1'.
                    DataRow[] ss = dtExcel.Select("SoHoaDon = '" + SoHoaDon.Replace("'", "''") + "'");
                    if (ss.Length > 0)
                    {
                        foreach (DataRow row in ss)
                        {
                            value += row.GetDouble("ThanhTien");
                        }
                    }

                    return value;
                };
                // number always points at the first row of the invoice run being processed. Rows
                // of one invoice are expected to sit next to each other in the table.
                int number = 0;
                while (number < dt.Rows.Count)
                {
                    DataRow row = dt.Rows[number];
                    string SoHoaDon = row.GetString("SoHoaDon");
                    // The total is taken before the rows that follow are blanked, so all rows of
                    // the invoice still carry the number and are counted. Example: rows A(10),
                    // A(5), B(7) give TongHoaDon 15 on the first row and 7 on the B row, and the
                    // second A row keeps DBNull.
                    double sumValue = sum(dt, SoHoaDon);
                    row.SetValue("TongHoaDon", sumValue);
                    // The last row has no followers to blank, so the loop stops there.
                    bool endOfRows = number + 1 >= dt.Rows.Count;
                    if (endOfRows)
                        break;

                    bool foundNext = false;
                    // Scans forward from the row after the run's first row. Rows with the same
                    // number are blanked, and the first row with a different number becomes the
                    // start of the next run.
                    for (int i = number + 1; i < dt.Rows.Count; i++)
                    {
                        DataRow nextRow = dt.Rows[i];
                        if (SoHoaDon.Equals(nextRow.GetString("SoHoaDon")))
                        {
                            // Follower rows lose their date and invoice number so the export
                            // prints them once per invoice. The blanked SoHoaDon also stops these
                            // rows from starting a run of their own.
                            nextRow.SetValue("NgayHT", DBNull.Value);
                            nextRow.SetValue("SoHoaDon", "");
                        }
                        else
                        {
                            number = i;
                            foundNext = true;
                            break;
                        }
                    }
                    // If every remaining row belonged to the current invoice, there is no further
                    // run and the loop ends.
                    if (!foundNext)
                        break;
                }


                return dt;
            });

            // Revenue by group per year. The system parameters are all off, and the procedure gets
            // year numbers derived from the chosen dates: a from-date in any month of a year sends
            // that year as TuNam.
            AddReport("lblS226_BCDoanhThuNhomTheoNam", "S10F_BCDoanhThuNhomTheoNam").WithStore("S10S_BCDoanhThuNhomTheoNam")
                .WithSystemParam(false, false, false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddParam("TuNam", System.Data.SqlDbType.Int, (r => r.getTuNgay().Year))
                .AddParam("DenNam", System.Data.SqlDbType.Int, (r => r.getDenNgay().Year));

            // Revenue by group per month. Each date is split into month and year parameters, so a
            // range from March of one year to May of the next sends TuThang 3 and DenThang 5, each
            // with its own year.
            AddReport("lblS225_BCDoanhThuNhomTheoThang", "S10F_BCDoanhThuNhomTheoThang").WithStore("S10S_BCDoanhThuNhomTheoThang")
                .WithSystemParam(false, false, false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddParam("TuThang", System.Data.SqlDbType.Int, (r => r.getTuNgay().Month))
                .AddParam("TuNam", System.Data.SqlDbType.Int, (r => r.getTuNgay().Year))
                .AddParam("DenThang", System.Data.SqlDbType.Int, (r => r.getDenNgay().Month))
                .AddParam("DenNam", System.Data.SqlDbType.Int, (r => r.getDenNgay().Year));
        }

        /// <summary>
        /// Purchasing reports. Several of them share the month and order procedures with the
        /// management group, and the NVarChar SourceType they pass selects the data source.
        /// </summary>
        static void BaoCaoMuaHang()
        {
            // Purchase progress per sales order. The order number is typed into a free-text box
            // bound to ID2.
            AddReport("S04R_TienDoMuaHang_DHB", "S04R_TienDoMuaHang_DHB").WithStore("S04R_TienDoMuaHang_DHB")
                .WithSystemParam(true, true, true, true)
                .AddTextbox("ID2", "Số đơn hàng bán", SqlDbType.NVarChar, "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kinh doanh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                ;

            // Purchase forecast, shown as a tab (ReportShowMode.Tab). SoNgayBanTT takes 5, 10, 15,
            // 20 or 30 as an Int, the number of days of sales shown in its labels.
            AddReport("lblS305_DuBaoMuaHang", "AP_DuBaoNhapHang").WithStore("AP_DuBaoNhapHang")
                .WithSystemParam(true, true, true)
                .ViewMode(ReportShowMode.Tab)
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .AddComboInt("SoNgayBanTT", "Nhập hàng bán trong", () => DbFuncs.DtCodeName("5", "5 ngày", "10", "10 ngày", "15", "15 ngày", "20", "20 ngày", "30", "30 ngày"), System.Data.SqlDbType.Int);

            // Purchases grouped by supplier. The supplier combo binds to the parameter MaKH, and
            // TenHang is paired with TenKH on level-1 group rows.
            AddReport("lblS311_BCMuaHangNhomNCC", "S10F_BC_NhapMuaNhomTheoNCC").WithStore("S10S_BC_NhapMuaNhomTheoNCC")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "ChiPhi", "ThanhTien")
                .WithGroupBy("MaKH")
                .WithShowOnGroup("TenHang", "TenKH", 1)
                .AddHidden("Type", System.Data.SqlDbType.Int, 1)
                .ComboNCC("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "");

            // Purchase summary with the hidden Type fixed at 1. The supplier, warehouse and item
            // filters match the returns report below.
            AddReport("lblS310_BCTHHangNhapMua", "S10F_BC_TongHopHangNhapMua").WithStore("S10S_BC_TongHopHangNhapMua")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "ThanhTien", "ChiPhi", "TongTien")
                .AddHidden("Type", System.Data.SqlDbType.Int, 1)
                .ComboNCC("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "");

            // Goods returned to suppliers. Its hidden Type is 1 and it subtotals quantity and
            // amount.
            AddReport("lblS313_THHangXuatTra", "S10F_BC_TongHopHangXuatTraNCC").WithStore("S10S_BC_TongHopHangXuatTraNCC")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "ThanhTien")
                .AddHidden("Type", System.Data.SqlDbType.Int, 1)
                .ComboNCC("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "");

            // Purchase-order status, the purchasing mirror of the sales-order status report. It
            // picks the order from a contract combo bound to MaDDH rather than a textbox, and has
            // the same four Type layouts.
            AddReport("lblS314_BCTinhHinhTHDDH", "S10F_BC_TinhHinhTH_DonHangMua").WithStore("S10S_BC_TinhHinhTH_DonHangMua")
                .WithSystemParam(true, true, true, true)
                .WithGroupBy("ID2")
                .WithSubTotalCols("SLDat", "TienDat", "TienCoc", "SoLuongM2HDM", "SoLuongCWHDM", "SoLuongHDM", "SoLuongM2CL", "SoLuongCWCL", "SoLuongCL", "SoLuongM2", "SoLuongCW", "SoLuong")
                .WithAggCol("NgayGiao", AggregateEnum.Min)
                .WithShowOnGroup("TenHang", "TenHD", 1)
                .ComboNCC("MaKH", "Khách hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboHopDong("MaDDH", "Đơn hàng", "")
                .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Chi tiết", "1", "Nhóm theo mã hàng", "2", "Nhóm theo yếu tố mặt hàng", "3", "Tổng hợp theo đơn"), System.Data.SqlDbType.Int);

            // Purchase journal. SoPhieu and SoHoaDon are always sent as empty strings.
            AddReport("lblS312_BCSoChiTietMuaHang", "S10F_BC_NhatKyMuaHang").WithStore("S10S_BC_NhatKyMuaHang")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TienHang", "Thue", "ChiPhi", "TongTien")
                .ComboNCC("MaKH", "Khách hàng", "")
                .AddHidden("SoPhieu", System.Data.SqlDbType.NVarChar, "")
                .AddHidden("SoHoaDon", System.Data.SqlDbType.NVarChar, "");

            // Shares S10S_ReportColForMonth and the S10F_BC_NhapHangTheoThang report name with
            // lblS315 and lblS705. Here SourceType is a fixed NVarChar "6", while lblS705 lets the
            // user pick 1, 2 or 4 as an Int.
            AddReport("lblS316_BCTraNCCTT", "S10F_BC_NhapHangTheoThang").WithStore("S10S_ReportColForMonth")
            .WithSystemParam(true, true)
            .AddHidden("SourceType", System.Data.SqlDbType.NVarChar, "6")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboNCC("MaKH", "Khách hàng", "");


            // The same month procedure and report name as lblS316 above, with SourceType fixed at
            // "3".
            AddReport("lblS315_BCMuaHangTT", "S10F_BC_NhapHangTheoThang").WithStore("S10S_ReportColForMonth")
            .WithSystemParam(true, true)
            .AddHidden("SourceType", System.Data.SqlDbType.NVarChar, "3")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboNCC("MaKH", "Khách hàng", "");

            // Order query on S10S_ReportQueryOrder with SourceType "2". lblS708 in the management
            // group uses the same procedure with "1". Type is sent as NVarChar "1".
            AddReport("lblS317_DHMTT", "S10S_ReportQueryOrder").WithStore("S10S_ReportQueryOrder")
            .WithSystemParam(true, true)
            .AddHidden("SourceType", System.Data.SqlDbType.NVarChar, "2")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboNCC("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "1");
        }

        /// <summary>
        /// Receivable and payable reports. Two double-click handlers open detail screens for the
        /// clicked customer or supplier, using the date range of the hosting report form.
        /// </summary>
        static void BaoCaoCongNo()
        {
            // Double-click handler shared by four receivable reports. It relies on the grid being
            // hosted in a SydaraFormBaoCao, because the date pickers are read from that form. It
            // opens the receivable detail for the row's MaKH over the form's from-to range.
            Action<AdaGrid> ev = (g) =>
              {
                  SydaraFormBaoCao frm = g.FindForm() as SydaraFormBaoCao;
                  string maKH = g.GetString(Cols.MaKH);
                  MainUI.ShowChungTu(new S10F_BC_CongNoPhaiThuChiTiet(maKH, frm.dtpTuNgay.Value, frm.dtpDenNgay.Value));
              };

            // Payables by construction project. All system flags are false and both date pickers
            // are hidden, so only the customer and project filters remain.
            AddReport("S10F_BCCN_PhaiTra_CongTrinh", "S10F_BCCN_PhaiTra_CongTrinh").WithStore("S10S_BCCN_PhaiTra_CongTrinh")
            .WithSystemParam(false, false, false, false)
            .WithSubTotalCols("TienNo")
            .WithVisibleFromDate(false)
            .WithVisibleToDate(false)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboDuAn("MaDA", "Dự án", "");

            // Receivables grouped by MaNhom. TenKH is paired with TenNhom on level-1 group rows,
            // and a double-click opens the customer detail.
            AddReport("lblS222_CongNoPhaiThuNhomKH", "S10F_BC_CongNoPhaiThuTheoNhomKH").WithStore("S10S_BC_CongNoPhaiThuTheoNhomKH")
            .WithSystemParam(true, true, true)
            .WithGroupBy("MaNhom")
            .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
            .WithShowOnGroup("TenKH", "TenNhom", 1)
            .WithDoubleClick(ev)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboNhomKH("NhomKH", "Nhóm khách hàng", "");

            // Receivables per customer. Its type combo offers the single code 0.
            AddReport("lblS220_BCCongNoPhaiThuKH", "S10F_BC_CongNoPhaiThuChoKH").WithStore("S10S_BC_CongNoPhaiThuChoKH")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
            .WithDoubleClick(ev)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddComboInt("type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Tất cả"), System.Data.SqlDbType.Int);

            // Bad-debt report. The from-date is hidden, and the type combo again holds only code
            // 0.
            AddReport("S10F_BC_CongNoXau", "S10S_BC_CongNoXau").WithStore("S10S_BC_CongNoXau")
            .WithSystemParam(false, true, true, true)
            .WithSubTotalCols("DuDK")
            .WithVisibleFromDate(false)
            .WithDoubleClick(ev)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .AddComboInt("type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Tất cả"), System.Data.SqlDbType.Int);

            // Debt ratio report. It adds a free-text invoice filter and uses the shared
            // double-click detail.
            AddReport("S10F_BC_CongNoPhaiThu_TyLeNo", "S10F_BC_CongNoPhaiThu_TyLeNo").WithStore("S10S_BC_CongNoPhaiThu_TyLeNo")
            .WithSystemParam(true, true, false, false)
            .WithDoubleClick(ev)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .AddTextbox("SoHoaDon", "Số hóa đơn", SqlDbType.NVarChar, "")
            .AddComboInt("type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Tất cả"), System.Data.SqlDbType.Int);

            // Receivable ageing on S10S_BaoCaoTuoiNoPhaiThu, with Type "1". The sibling keys on
            // this procedure send Type "3" and "0". LoaiNgay is "0" in every ageing entry.
            AddReport("lblS225_BCTuoiNoTheoKH", "S10F_BC_TuoiNo_KhachHang").WithStore("S10S_BaoCaoTuoiNoPhaiThu")
            .WithSystemParam(true, true, true)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "1")
            .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");

            // The same receivable ageing procedure with Type "3".
            AddReport("lblS225_RPNoPT_DenHanQuaHan", "S10F_BC_PhaiThu_DenHan").WithStore("S10S_BaoCaoTuoiNoPhaiThu")
            .WithSystemParam(true, true, true)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "3")
            .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");

            // Payable ageing on S10S_BaoCaoTuoiNoPhaiTra, with Type "1". Its partner filter is a
            // customer combo bound to MaKH.
            AddReport("lblS322_BCTuoiNoTheoNCC", "S10F_BC_TuoiNo_NCC").WithStore("S10S_BaoCaoTuoiNoPhaiTra")
            .WithSystemParam(true, true, true)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "1")
            .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");

            // Payable ageing with Type "0".
            AddReport("lblS323_BCTuoiNoTheoHDM", "S10F_BC_TuoiNo_HDM").WithStore("S10S_BaoCaoTuoiNoPhaiTra")
            .WithSystemParam(true, true, true)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "0")
            .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");

            // Payable ageing with Type "3". It reuses the report name S10F_BC_PhaiThu_DenHan from
            // the receivable entry with Type "3", but filters through a supplier combo.
            AddReport("lblS323_RPNoPTr_DenHanQuaHan", "S10F_BC_PhaiThu_DenHan").WithStore("S10S_BaoCaoTuoiNoPhaiTra")
            .WithSystemParam(true, true, true)
            .ComboNCC("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "3")
            .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");

            // Receivable ageing with Type "0".
            AddReport("lblS225_RPTuoiNoTheoHDB", "S10F_BC_TuoiNo_HoaDonBan").WithStore("S10S_BaoCaoTuoiNoPhaiThu")
            .WithSystemParam(true, true, true)
            .ComboMaKH("MaKH", "Khách hàng", "")
            .AddHidden("Type", SqlDbType.NVarChar, "0")
            .AddHidden("LoaiNgay", SqlDbType.NVarChar, "0");

            // Receivable detail per item for sales orders, with Type fixed at "2". WithColor names
            // the data column "Color".
            AddReport("lblS226_CongNoPhaiThuChiTietHH_DHB", "S10F_BC_CongNoPhaiThuChiTietHH_DHB").WithStore("S10S_BC_CongNoPhaiThuChiTietHH_DHB")
                .WithSystemParam(true, true, true, true)
                .ComboMaKH("MaKH", "Khách hàng", "")
                .AddHidden("Type", System.Data.SqlDbType.NVarChar, "2")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .WithColor("Color");

            // Payable counterpart of the shared handler above. It needs the same SydaraFormBaoCao
            // host and opens the payable detail for the row's MaKH through MainUI.Show.
            Action<AdaGrid> onViewCongNoPhaiTra = (g) =>
            {
                SydaraFormBaoCao frm = g.FindForm() as SydaraFormBaoCao;
                string maKH = g.GetString(Cols.MaKH);
                MainUI.Show(new S10F_BC_CongNoPhaiTraChiTiet(maKH, frm.dtpTuNgay.Value, frm.dtpDenNgay.Value));
            };

            // Payables per supplier. After each data load the grid's MergeAllCell option is set to
            // true.
            AddReport("lblS320_BCCongNoPhaiTraChoNCC", "S10F_BC_CongNoPhaiTraChoNCC").WithStore("S10S_BC_CongNoPhaiTraChoNCC")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
            .WithDoubleClick(onViewCongNoPhaiTra)
            .ComboNCC("MaKH", "Nhà cung cấp", "")
            .WithOnDataLoaded((g, dt) =>
            {
                g.Options.MergeAllCell = true;
            });


            // Payables by document, with TypeBC fixed at 0. The combo HienthiHDdaTT has an empty
            // label, and its code 0 is labelled "Toàn bộ hóa đơn" and code 1 "HĐ đã thanh toán
            // xong".
            AddReport("lblS322_BCCongNoPhaiTraCTu", "S10F_BC_CongNoPhaiTraTheoChungTu").WithStore("S10S_BC_CongNoPhaiTra_TheoChungTu")
            .WithSystemParam(true, true, true)
            .WithSubTotalCols("SoTienHD", "DaThanhToan", "ConLai")
            .AddHidden("TypeBC", SqlDbType.Int, 0)

            .ComboNCC("MaKH", "Khách hàng", "")
            .AddTextbox("SoPhieuNhap", "Số chứng từ", System.Data.SqlDbType.NVarChar, "")
            .AddTextbox("SoHoaDon", "Số hóa đơn", System.Data.SqlDbType.NVarChar, "")
            .AddComboInt("HienthiHDdaTT", "", () => DbFuncs.DtCodeName("0", "Toàn bộ hóa đơn", "1", "HĐ đã thanh toán xong"), System.Data.SqlDbType.Int)
            ;
        }

        /// <summary>
        /// Inventory reports, together with the handlers they share. Those handlers open the stock
        /// card from a row, fill warehouse data into the find table, and create stock documents
        /// from selected or filtered rows.
        /// </summary>
        static void BaoCaoTonKho()
        {
            // Double-click handler for S01R_ThoiGianTonKho, lblS410 and lblS416. It opens the
            // stock card for the row's MaHang over the form's date range.
            Action<AdaGrid> onDoubleClick = (g) =>
            {
                SydaraFormBaoCao frm = g.FindForm() as SydaraFormBaoCao;
                string maHang = g.GetString(Cols.MaHang);
                // A multi-choice warehouse filter is not a SydaraComboBox, so in that case the
                // row's own MaKho is used.
                SydaraComboBox comboKho = frm.Controls.Find("MaKho", true).FirstOrDefault() as SydaraComboBox;
                // Starts from the row's own MaKho and only replaces it when a single-choice
                // warehouse combo is found.
                string maKho = g.GetString(Cols.MaKho);
                if (comboKho != null)
                {
                    maKho = comboKho.SelectedValue;
                }
                // The stock card is opened for one item and one warehouse, using the dates of the
                // hosting SydaraFormBaoCao.
                MainUI.Show(new S10F_BC_TheKho(maHang, frm.dtpTuNgay.Value, frm.dtpDenNgay.Value, maKho));
            };

            // S04S_MatHangKhongBanDuoc with type 4, filtered by department, item group and several
            // warehouses.
            AddReport("S07R_TonKhoPivot", "S07R_TonKhoPivot").WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SLKeHoachN", "SLDK", "SLKeHoachX")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 4);

            // Available-stock report on S10S_BC_TonKhoKhaDung. The from-date is hidden.
            AddReport("S07R_TonKhoKhaDung", "S07R_TonKhoKhaDung").WithStore("S10S_BC_TonKhoKhaDung")
                .WithSystemParam(false, true, true)
                .WithSubTotalCols("SLKeHoachN", "SLDK", "SLKeHoachX")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "").WithVisibleFromDate(false);

            // Min/max stock report. The type combo selects code 0, 1 or 2, and the row colour
            // comes from the "Color" column.
            AddReport("lblS413_BCSoLuongTonToiThieuToiDa", "S10F_BC_TonKhoToiThieuToiDa").WithStore("S10S_BC_SLTonToiThieu_ToiDa")
            .WithSystemParam(false, true, true)
             .WithColor("Color")
           .ComboKhoHang("MaKho", "Kho hàng", "")
           .ComboMaHang("MaHang", "Mã hàng", "")
           .AddComboInt("type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Tồn tối thiểu tối đa", "1", "Hàng dưới mức tối thiểu", "2", "Hàng trên mức tối đa"), System.Data.SqlDbType.Int);

            // Lot receipts. Before every load the warehouse filter defaults to
            // PosThietLap.GC_KHONL, which is read at load time and not at registration. Type "0"
            // selects receipts, and Lang is sent as null.
            AddReport("lblS421_BCNHTheoLotDate", "S10F_BC_NhapCT_lotDate").WithStore("S10S_BCChiTietNhapXuatTheoLot")
             .WithSystemParam(true, true)
             .WithOnBeforeLoad(report => report.WithDefaultValue("MaKho", PosThietLap.GC_KHONL))
             .ComboKhoHang("MaKho", "Kho hàng", "")
             .ComboMaHang("MaHang", "Mã hàng", "")
             .ComboNhomHang("NhomHang", "Nhóm hàng", "")
             .ComboMaKH("MaKH", "Khách hàng", "")
             .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
             .ComboLotDate("IdLot", "Số Lot", "")
             .AddHidden("Type", System.Data.SqlDbType.NVarChar, "0")
             .AddHidden("Lang", SqlDbType.NVarChar, null);

            // Lot issues on the same procedure as the entry above, with Type "1". The
            // default-warehouse hook and the filters are the same.
            AddReport("lblS422_BCXHTheoLotDate", "S10F_BC_XuatCT_lotDate").WithStore("S10S_BCChiTietNhapXuatTheoLot")
               .WithSystemParam(true, true)
               .WithOnBeforeLoad(report => report.WithDefaultValue("MaKho", PosThietLap.GC_KHONL))
             .ComboKhoHang("MaKho", "Kho hàng", "")
             .ComboMaHang("MaHang", "Mã hàng", "")
             .ComboNhomHang("NhomHang", "Nhóm hàng", "")
             .ComboMaKH("MaKH", "Khách hàng", "")
             .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
             .ComboLotDate("IdLot", "Số Lot", "")
             .AddHidden("Type", SqlDbType.NVarChar, "1")
             .AddHidden("Lang", SqlDbType.NVarChar, null);

            // Variant of the stock-card handler for grids that expose IGridData and forms that
            // expose IBaoCaoForm. It reads the form's TuNgay and DenNgay properties. It is used by
            // lblS407, lblS411 and lblS408.
            Action<IGridData> onDoubleClickBCTon = (g) =>
            {
                IBaoCaoForm frm = g.FindForm() as IBaoCaoForm;
                string maHang = CoreCols.GetString(Cols.MaHang, g);
                // Only a single-choice combo replaces the row's warehouse. With a multi-choice
                // filter the row's MaKho is kept.
                SydaraComboBox comboKho = frm.FindControl("MaKho") as SydaraComboBox;
                string maKho = CoreCols.GetString(Cols.MaKho, g);
                if (comboKho != null)
                {
                    maKho = comboKho.SelectedValue;
                }
                MainUI.Show(new S10F_BC_TheKho(maHang, frm.TuNgay, frm.DenNgay, maKho));
            };


            // Find hook. It adds MaKho and TenKho columns to the find table and fills its first
            // row from the form's warehouse control. When a warehouse control is present, dtFind
            // must already have at least one row. With no such control, the new columns stay
            // empty.
            Action<Form, DataTable> OnDtFind = (frm, dtFind) =>
            {
                DataUtil.AddColumn(dtFind, Cols.MaKho);
                DataUtil.AddColumn(dtFind, Cols.TenKho);

                Control control = frm.Controls.Find("MaKho", true)?.FirstOrDefault();
                if (control is SydaraComboBox comboKho)
                {
                    // A single-choice combo supplies the code and the display name separately.
                    dtFind.Rows[0][Cols.MaKho] = comboKho.SelectedValue;
                    dtFind.Rows[0][Cols.TenKho] = comboKho.SelectedName;
                }
                else if (control is SydaraMultiComboBox multiKho)
                {
                    // A multi-choice combo writes its SelectedValue into both the code and the
                    // name column.
                    dtFind.Rows[0][Cols.MaKho] = multiKho.SelectedValue;
                    dtFind.Rows[0][Cols.TenKho] = multiKho.SelectedValue;
                }

            };

            // Creates a goods-receipt document from the selected rows. The copied rows are handed
            // to the new form through its OnLoadPNK hook, with "SLTon" given as the quantity
            // column.
            Action<ActionArgs> OnCreatePNK = ctx =>
            {
                DataTable dtbSelect = ctx.SelectedRows.CopyToDataTable();
                // Nothing selected shows a message and opens no form.
                if (dtbSelect.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                    return;
                }
                S01F_PhieuNhapKho S01F_PhieuNhapKho = new S01F_PhieuNhapKho("", null, "PNK");
                // The hook is assigned before ShowForm, so the form already has it when it is
                // shown.
                S01F_PhieuNhapKho.OnLoadPNK = (f) => f.FromBaoCaoTon(dtbSelect, "SLTon");
                ctx.ShowForm(S01F_PhieuNhapKho);

            };

            // Stock-transfer variant. FromBaoCaoTon is called without naming a quantity column.
            Action<ActionArgs> OnCreatePCK = ctx =>
            {
                DataTable dtbSelect = ctx.SelectedRows.CopyToDataTable();
                if (dtbSelect.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                    return;
                }
                S01F_PhieuChuyenKho S01F_PhieuChuyenKho = new S01F_PhieuChuyenKho("");
                S01F_PhieuChuyenKho.OnLoadPCK = (f) => f.FromBaoCaoTon(dtbSelect);
                ctx.ShowForm(S01F_PhieuChuyenKho);
            };

            // Goods-issue variant. It passes "SLTon" as the quantity column, like the receipt.
            Action<ActionArgs> OnCreatePXK = ctx =>
            {
                DataTable dtbSelect = ctx.SelectedRows.CopyToDataTable();
                if (dtbSelect.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                    return;
                }
                S01F_PhieuXuatKho S01F_PhieuXuatKho = new S01F_PhieuXuatKho("", null);
                S01F_PhieuXuatKho.OnLoadPXK = (f) => f.FromBaoCaoTon(dtbSelect, "SLTon");
                ctx.ShowForm(S01F_PhieuXuatKho);
            };

            // Ignores the selection and takes every row of the grid's table with SLTon below zero,
            // then opens a receipt prefilled with them. From rows with SLTon -3, 5 and 0, only the
            // -3 row is taken.
            Action<ActionArgs> OnUpdateTonAmve0 = ctx =>
            {
                DataRow[] rowsAm = ctx.SelectedRow.Table.Select("SLTon < 0");
                // CopyToDataTable throws on an empty row set, so an empty filter result falls back
                // to an empty clone of the schema. The check below then shows the message.
                DataTable dtinput = rowsAm.Length > 0 ? rowsAm.CopyToDataTable() : ctx.SelectedRow.Table.Clone();
                if (dtinput.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                    return;
                }
                S01F_PhieuNhapKho S01F_PhieuNhapKho = new S01F_PhieuNhapKho("", null, "PNK");
                S01F_PhieuNhapKho.OnLoadPNK = (f) => f.FromBaoCaoTon(dtinput, "SLTon");
                ctx.ShowForm(S01F_PhieuNhapKho);
            };

            // The positive-stock counterpart. Rows with SLTon above zero go to a prefilled
            // goods-issue document.
            Action<ActionArgs> OnUpdateTonDuongve0 = ctx =>
            {
                DataRow[] rowsDuong = ctx.SelectedRow.Table.Select("SLTon > 0");
                DataTable dtinput = rowsDuong.Length > 0 ? rowsDuong.CopyToDataTable() : ctx.SelectedRow.Table.Clone();
                if (dtinput.Rows.Count < 1)
                {
                    Msg.Info("Chưa chọn dữ liệu , vui lòng kiểm tra lại");
                    return;
                }
                S01F_PhieuXuatKho S01F_PhieuXuatKho = new S01F_PhieuXuatKho("", null);
                S01F_PhieuXuatKho.OnLoadPXK = (f) => f.FromBaoCaoTon(dtinput, "SLTon");
                ctx.ShowForm(S01F_PhieuXuatKho);
            };

            // Stock movement report. It is kept in a variable because its warehouse and item
            // filters are appended after the chain, depending on a setting. The grouping parameter
            // is named "@NhomTheoKho", with the @ included, unlike the other keys.
            ReportDef reportNhapXuatTon = AddReport("lblS407_BCNhapXuatTon", "S10F_BC_NhapXuatTon").WithStore("S10S_BC_NhapXuatTon")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("TienTon", "SLDK", "TienDK", "SLNhap", "SLCWNhap", "TienNhap", "SLXuat", "SLCWXuat", "TienXuat", "SLTon", "SLDKCW", "SLCWTon")
            .WithGridDoubleClick(onDoubleClickBCTon)
            .WithOnDtFind(OnDtFind)
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .Event("Tạo phiếu nhập kho", OnCreatePNK)
            .Event("Tạo phiếu xuất kho", OnCreatePXK)
            .Event("Tạo phiếu chuyển kho", OnCreatePCK)
            .AddComboInt("@NhomTheoKho", "Nhóm theo", () => DbFuncs.DtCodeName("1", "Nhóm (group by) theo từng kho", "0", "Không nhóm theo kho"), System.Data.SqlDbType.Int)
            .AddComboInt("coCK", "Lấy", () => DbFuncs.DtCodeName("1", "Lấy trong phiếu chuyển kho", "0", "Không lấy trong phiếu chuyển kho"), System.Data.SqlDbType.Int);

            // BCTKNhomTheoKho is read once here, during registration. With it set, both filters
            // are multi-choice; otherwise they are single-choice combos.
            if (PosThietLap.BCTKNhomTheoKho)
            {
                reportNhapXuatTon.MultiComboKhoHang("MaKho", "Kho hàng", "")
                .MultiComboMaHang("MaHang", "Mã hàng", "");
            }
            else
            {
                reportNhapXuatTon.ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "");
            }

            // Stock movement grouped by TenNhom. On level-1 group rows TenHang is paired with
            // TenNhom and MaHang with MaNhom.
            AddReport("lblS411_NXTTheoNhomHang", "S10F_BC_NXT_TheoNhomHang").WithStore("S10S_BC_NhapXuatTon_TheoNhomHang")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("TienTon", "SLDK", "TienDK", "SLNhap", "TienNhap", "SLXuat", "TienXuat", "SLTon")
            .WithGroupBy("TenNhom")
            .WithShowOnGroup("TenHang", "TenNhom", 1)
            .WithShowOnGroup("MaHang", "MaNhom", 1)
            .WithGridDoubleClick(onDoubleClickBCTon)
            .WithOnDtFind(OnDtFind)
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .AddComboInt("coCK", "Lấy", () => DbFuncs.DtCodeName("1", "Lấy trong phiếu chuyển kho", "0", "Không lấy trong phiếu chuyển kho"), System.Data.SqlDbType.Int);


            // Stock-on-hand report, with the from-date hidden. Its buttons cover receipt, issue,
            // transfer, and the two actions that take negative or positive stock rows to a
            // document.
            ReportDef reportTonKho = AddReport("lblS408_BCTonKho", "S10F_BC_TonKho").WithStore("S10S_BC_TonKho")
           .WithSystemParam(false, true, true, true)
           .WithSubTotalCols("SLTon", "TienTon")
           .WithGridDoubleClick(onDoubleClickBCTon)
           .ComboBoPhan("MaBP", "Bộ phận", "")
           .ComboNhomHang("NhomHang", "Nhóm hàng", "")
           .MultiComboKhoHang("MaKho", "Kho hàng", "")
           .MultiComboMaHang("MaHang", "Mã hàng", "")
           .Event("Tạo phiếu nhập kho", OnCreatePNK)
            .Event("Tạo phiếu xuất kho", OnCreatePXK)
            .Event("Tạo phiếu chuyển kho", OnCreatePCK)
            .Event("Cập nhật tồn kho âm về 0", OnUpdateTonAmve0)
            .Event("Cập nhật tồn kho dương về 0", OnUpdateTonDuongve0)
            .WithOnDtFind(OnDtFind)
            .WithVisibleFromDate(false);

            // Button handler that opens the lot movement query for the current row's item and lot.
            // It does nothing when the current row has no data row behind it.
            Action<ActionArgs> onXemTonKholot = ctx =>
            {
                if (ctx.SelectedRow.GetDataRow(ctx.SelectedRow.Row) == null)
                {
                    return;
                }
                Form frm = ctx.SelectedRow.FindForm();
                DateTime denNgay = ((IBaoCaoForm)frm).DenNgay;
                TruyVanNhapXuatLotDate truynhapxuat = new TruyVanNhapXuatLotDate();
                truynhapxuat.MaHH = CoreCols.GetString("MaHang", ctx.SelectedRow);
                truynhapxuat.TenHH = CoreCols.GetString("TenHang", ctx.SelectedRow);
                truynhapxuat.SoLot = CoreCols.GetString("SoLot", ctx.SelectedRow);
                truynhapxuat.IdLot = CoreCols.GetString("IdLot", ctx.SelectedRow);
                truynhapxuat.HanDung = CoreCols.GetString("NgayHetHan", ctx.SelectedRow);
                // Both ends of the query range are set to the report's end date.
                truynhapxuat.TuNgay = denNgay;
                truynhapxuat.DenNgay = denNgay;
                // The report form becomes the owner of the new window.
                truynhapxuat.Owner = frm;
                truynhapxuat.Show();
            };

            // Button handler that runs S10S_KTGiaXuatLot in a transaction for the report's end
            // date and the current request language. Errors go to Msg.LogError. The report is then
            // reloaded through btnF6_Click, and the message is shown.
            Action<ActionArgs> EvCapnhatXuatgiaVon = ctx =>
            {
                DateTime denNgay = ((IBaoCaoForm)ctx.SelectedRow.FindForm()).DenNgay;
                Db.ExecTranError(db =>
                {
                    db.ExecProc_NonQuery("S10S_KTGiaXuatLot",
                        "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(denNgay),
                        "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
                }, ex => Msg.LogError(ex));

                ctx.btnF6_Click();
                Msg.Info("Đã xử lý thành công! vui lòng kiểm tra lại");
            };

            // Stock by lot, with multi-choice warehouse and item filters. It uses the two lot
            // buttons above and the shared find hook.
            AddReport("lblS413_BCTonKhoTheoLotDate", "R01_BCTK_Theolotdate").WithStore("S10S_BCTK_Theolotdate")
            .WithSystemParam(false, true, true)
            .WithSubTotalCols("SLDK", "TienDK")
            .ComboLotDate("IdLot", "Số Lot", "")
            .MultiComboKhoHang("MaKho", "Kho hàng", "")
            .MultiComboMaHang("MaHang", "Mã hàng", "")
            .Event("Xem chi tiết nhập xuất", onXemTonKholot)
            .Event("Kiểm tra giá xuất", EvCapnhatXuatgiaVon)
            .WithOnDtFind(OnDtFind)
            .WithVisibleFromDate(false);

            // S04S_MatHangKhongBanDuoc with type 2. ThoiGianTon is subtotalled, and a double-click
            // opens the stock card.
            AddReport("S01R_ThoiGianTonKho", "S01R_ThoiGianTonKho").WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SLTon", "TienTon", "ThoiGianTon")
                .WithDoubleClick(onDoubleClick)
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", System.Data.SqlDbType.Int, 2)
                .WithOnDtFind(OnDtFind)
                .WithVisibleFromDate(false);

            // Item ledger. With BCTKNhomTheoKho set, it also gets multi-choice filters and
            // grouping by MaKho. Otherwise it gets single-choice combos and no grouping.
            ReportDef reportSoCHiTietHH = AddReport("lblS410_SoChiTietHH", "S10F_BC_SoChiTietHangHoa").WithStore("S10S_BC_SoChiTietHangHoa")
            .WithSystemParam(true, true, true, true)
            .WithSubTotalCols("SLDK", "TienDK", "SLNhap", "TienNhap", "SLXuat", "TienXuat", "SLTon", "TienTon")
            .WithDoubleClick(onDoubleClick)
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .WithOnDtFind(OnDtFind);

            if (PosThietLap.BCTKNhomTheoKho)
            {
                reportSoCHiTietHH.MultiComboKhoHang("MaKho", "Kho hàng", "")
                             .MultiComboMaHang("MaHang", "Mã hàng", "")
                             .WithGroupBy("MaKho");
            }
            else
            {
                reportSoCHiTietHH.ComboKhoHang("MaKho", "Kho hàng", "")
                                .ComboMaHang("MaHang", "Mã hàng", "");
            }
            // Multi-dimension stock report. It always has warehouse, item, item group and
            // department filters and the GroupKho choice. The PosThietLap checks below each append
            // one more filter and/or grouping combo.
            ReportDef reportX = (AddReport("lblS408_BCTonKho_DaChieu", "S10F_BC_TonKho_DaChieu").WithStore("S10S_BC_TonKho_DaChieu")
            .WithSystemParam(false, true, true, true)
            .WithVisibleFromDate(false)
            .WithSubTotalCols("SLTon", "TienTon")
            .ComboBoPhan("MaBP", "Bộ phận", "")
            .WithOnDtFind(OnDtFind)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .AddComboInt("GroupKho", "Nhóm theo kho", () => DbFuncs.DtCodeName("1", "Nhóm theo kho", "0", "Không nhóm theo kho"), System.Data.SqlDbType.Int));

            // Size management adds a multi-choice size filter and a GroupSize combo with codes 1
            // and 0.
            if (PosThietLap.IsQLSizeItem)
            {
                reportX.MultiComboSize("MaSize", "mã size", "")
              .AddComboInt("GroupSize", "Nhóm theo size", () => DbFuncs.DtCodeName("1", "Nhóm theo size", "0", "Không nhóm theo size"), SqlDbType.Int);
            }

            // Colour management adds a multi-choice colour filter and a GroupMau combo.
            if (PosThietLap.IsQLColorItem)
            {
                reportX.MultiComboMau("MaMau", "mã màu", "")
               .AddComboInt("GroupMau", "Nhóm theo mã màu", () => DbFuncs.DtCodeName("1", "Nhóm theo mã màu", "0", "Không nhóm theo mã màu"), SqlDbType.Int);
            }

            // The lot grouping combo has three codes, 2, 1 and 0, whereas the other grouping
            // combos have two.
            if (PosThietLap.IsQLLotDate)
            {
                reportX.AddComboInt("GroupLot", "Nhóm theo số lô", () => DbFuncs.DtCodeName("2", "Chỉ nhóm theo số lô", "1", "Nhóm theo số lô / ngày nhập ", "0", "Không nhóm theo số lô"), System.Data.SqlDbType.Int);
            }
            // Serial tracking adds only a grouping combo, without a serial filter.
            if (PosThietLap.QLSerial)
            {
                reportX.AddComboInt("GroupSerial", "Nhóm theo serial", () => DbFuncs.DtCodeName("1", "Nhóm theo serial", "0", "Không nhóm theo serial"), System.Data.SqlDbType.Int);
            }

            // Project management adds the project filter and a GroupMaDa combo.
            if (PosThietLap.IsQLDuAn)
            {
                reportX.ComboDuAn("MaDA", "Dự án", "")
                    .AddComboInt("GroupMaDa", "Nhóm theo dự án", () => DbFuncs.DtCodeName("1", "Nhóm theo dự án", "0", "Không nhóm theo dự án"), SqlDbType.Int);
            }

            // Contract management adds the contract filter and a GroupMaHopDong combo.
            if (PosThietLap.QLHopDong)
            {
                reportX.ComboHopDong("MaHopDong", "Hợp đồng", "")
                    .AddComboInt("GroupMaHopDong", "Nhóm theo hợp đồng", () => DbFuncs.DtCodeName("1", "Nhóm theo hợp đồng", "0", "Không nhóm theo hợp đồng"), System.Data.SqlDbType.Int);
            }

            // Warehouse positions add only a GroupVitriKho combo.
            if (PosThietLap.QLViTriKho)
            {
                reportX.AddComboInt("GroupVitriKho", "Nhóm theo vị trí kho", () => DbFuncs.DtCodeName("1", "Nhóm theo vị trí kho", "0", "Không nhóm theo vị trí kho"), System.Data.SqlDbType.Int);
            }

            // Uses the same procedure as lblS408_BCTonKho_DaChieu, but GroupKho is fixed at 1 as a
            // hidden value and the grid groups by MaKho.
            AddReport("lblS416_BCTonKholDVTCW", "S10F_BC_TonKho_CW").WithStore("S10S_BC_TonKho_DaChieu")
            .WithSystemParam(false, true, true, true)
            .WithVisibleFromDate(false)
            .WithGroupBy("MaKho")
            .WithDoubleClick(onDoubleClick)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboNhomHang("NhomHang", "Nhóm hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .AddHidden("GroupKho", System.Data.SqlDbType.Int, 1)
            .WithOnDtFind(OnDtFind);

            // Monthly stock on S10S_BC_TonKhoTT2, filtered only by warehouse and item.
            AddReport("lblS707_BCTonKhoTT", "S10F_BC_TonKhoTheoThang").WithStore("S10S_BC_TonKhoTT2")
            .WithSystemParam(true, true)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "");

            // Stock in several units of measure. It subtotals SLTon and TienTon and uses the
            // shared find hook.
            AddReport("lblS415_BCTonKhoMultilDVT", "S10F_BC_TonKho_MultilDVT").WithStore("S10S_BC_TonKho_multilDVT")
           .WithSystemParam(false, true, true)
           .WithSubTotalCols("SLTon", "TienTon")
           .ComboKhoHang("MaKho", "Kho hàng", "")
           .ComboMaHang("MaHang", "Mã hàng", "")
           .ComboNhomHang("NhomHang", "Nhóm hàng", "")
           .WithOnDtFind(OnDtFind);

            // Multi-item stock card, with a multi-choice item filter and row colours from "Color".
            AddReport("lbl_S10F_BC_TheKho_Multil", "S10F_BC_TheKho_Multil").WithStore("S10S_BC_TheKho_Multil")
           .WithSystemParam(true, true, true, true)
           .MultiComboMaHang("MaHang", "Mã hàng", "")
           .ComboKhoHang("MaKho", "Kho hàng", "")
           .ComboBoPhan("MaBP", "Bộ phận", "")
           .WithColor("Color");
        }

        /// <summary>
        /// Income and expense reports.
        /// </summary>
        static void BaoCaoThuChi()
        {

            // Shares S10S_BC_THChiPhiCuaDN with lblS703. Here Type is a hidden SmallInt 4, while
            // lblS703 lets the user pick 0, 1 or 2 as an Int.
            AddReport("S05R_ChiTietCPDoanhNghiep", "S05R_ChiTietCPDoanhNghiep").WithStore("S10S_BC_THChiPhiCuaDN")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("ThanhTien")
                .ComboChiPhi("MaPhi", "Mã phí", "")
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .ComboDuAn("MaDA", "Dự án", "")
                .AddHidden("Type", System.Data.SqlDbType.SmallInt, 4);

            // Company cost summary. The Type combo selects no grouping, grouping by contract, or
            // grouping by project (codes 0, 1 and 2).
            AddReport("lblS703_THChiPhiDoanhNghiep", "S10F_BC_THChiPhiCuaDN").WithStore("S10S_BC_THChiPhiCuaDN")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("ThanhTien")
                .ComboChiPhi("MaPhi", "Mã phí", "")
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .ComboDuAn("MaDA", "Dự án", "")
                .AddComboInt("Type", "Nhóm theo", () => DbFuncs.DtCodeName("0", "Không Group", "1", "Group theo hợp đồng", "2", "Group theo dự án"), System.Data.SqlDbType.Int);

            // Cash-flow report. The grid set explicitly here has the same name AddReport would
            // give it by default.
            AddReport("S05R_BaoCaoDongTien", "S05R_BaoCaoDongTien").WithStore("S05R_BaoCaoDongTien")
                .WithSystemParam(true, true, true, true)
                .WithColor("Color")
                .WithGrid("S05R_BaoCaoDongTien.g")
                .ComboBoPhan("MaBP", "Bộ phận", "");

            // Fund balance report. The payment-method filter is multi-choice.
            AddReport("S05R_BaoCaoTongQuy", "S05R_BaoCaoTongQuy").WithStore("S05R_BaoCaoTongQuy")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SoDuDK", "PSTang", "PSGiam", "SoDuTK", "SoDuCK")
                .MultiComboHinhThucTT("HinhThuc", "Hình thức thanh toán", "");

        }

        static void BaoCaoGiaCong()
        {
        }

        /// <summary>
        /// Management reports.
        /// </summary>
        static void BaoCaoQuanTri()
        {
            // Business results report. It has no filters apart from the system parameters.
            AddReport("lblS702_BCKetQuaKD", "S10F_BC_KetQuaKinhDoanh").WithStore("S10S_BC_KetQuaKinhDoanh")
                .WithSystemParam(true, true, true);

            // Purchase plan by month. Only FromDate is added as a date. NhomHang is always "" and
            // SoThang is always 3.
            AddReport("lblS709_BCKHMH", "S10F_BC_KHMuaHang").WithStore("S00S_PurchaseSchemeByMonth")
                .WithSystemParam(false, false)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddSystemDate("FromDate", true, false)
                .AddHidden("NhomHang", SqlDbType.NVarChar, "")
                .AddHidden("SoThang", SqlDbType.Int, 3);

            // Costs grouped by MaPhongBan. The department combo binds to the parameter PhongBan.
            AddReport("lblS701_BCChiPhiTheoBP", "S10F_BC_ChiPhiNhomTheoPB").WithStore("S10S_BC_ChiPhiTheoPhongBan")
                .WithSystemParam(true, true, true)
                .WithGroupBy("MaPhongBan")
                .WithSubTotalCols("ThanhTien")
                .ComboBoPhan("PhongBan", "Phòng ban", "")
                .ComboChiPhi("MaPhi", "Chi phí", "");

            AddReport("lblS704_BKChungTuTheoMaPhi", "S10F_BC_BKChungTuTheoMaPhi").WithStore("S10S_BC_BKChungTuTheoMaPhi")
              .WithSystemParam(true, true, true)
              .ComboChiPhi("MaPhi", "Chi phí", "");
            // Birthday report on S10S_SinhNhatTrongThang. It has no filters apart from the system
            // parameters.
            AddReport("lbl_S10F_NhacNhoSinhNhat", "S10F_NhacNhoSinhNhat").WithStore("S10S_SinhNhatTrongThang")
                .WithSystemParam(true, true, false);

            // Month report on the shared S10S_ReportColForMonth procedure. Here the user picks
            // SourceType 1, 2 or 4 as an Int.
            AddReport("lblS705_BCBanHangTT", "S10F_BC_NhapHangTheoThang").WithStore("S10S_ReportColForMonth")
            .WithSystemParam(true, true)
             .AddComboInt("SourceType", "Chọn loại xem", () => DbFuncs.DtCodeName("1", "Báo cáo nhập hàng theo tháng", "2", "Báo cáo xuất hàng theo tháng", "4", "Báo cáo bán hàng theo tháng"), System.Data.SqlDbType.Int)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboMaKH("MaKH", "Khách hàng", "");

            // Order query with SourceType "1" on the procedure that lblS317 calls with "2".
            AddReport("lblS708_BCDHBTT", "S10S_ReportQueryOrder").WithStore("S10S_ReportQueryOrder")
            .WithSystemParam(true, true)
             .AddHidden("SourceType", System.Data.SqlDbType.NVarChar, "1")
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .ComboMaKH("MaKH", "Khách hàng", "")
             .AddHidden("Type", SqlDbType.NVarChar, "1");

        }

        /// <summary>
        /// VIP card reports. Both entries open the same VIP detail screen when a row is
        /// double-clicked.
        /// </summary>
        static void BaoCaoTheVip()
        {

            // The VIP combo lists cards through GetCodeName_TheVip(0), and TenKH is sent as an
            // empty string. A double-click passes the row's MaTheVip, TenKH and DiaChi to the
            // detail screen.
            AddReport("lblS230_BCDoanhSoTheVip", "S07F_BCDoanhSoTheVip").WithStore("S07S_BCDoanhSoTheVip")
                .WithSystemParam(false, true, true)
                .WithSubTotalCols("TongTien")
                .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(0), System.Data.SqlDbType.NVarChar)
                .AddHidden("TenKH", System.Data.SqlDbType.NVarChar, "")
                .WithDoubleClick((AdaGrid g) =>
                {
                    string maVip = g.GetString("MaTheVip");
                    string tenKH = g.GetString("TenKH");
                    string diaChi = g.GetString("DiaChi");
                    MainUI.Show(new S07F_BCDoanhSoTheVipChiTiet(maVip, tenKH, diaChi));
                });

            // Sales by VIP card, grouped by MaThe, with TenHang paired with TenThe on level-1
            // group rows. Type is fixed at 1.
            AddReport("lblS231_BCBanHangTheoTheVip", "S10F_BC_BanHangTheoTheVip").WithStore("S10S_BC_BanHangTheoTheVip")
            .WithSystemParam(true, true, true)
            .WithGroupBy("MaThe")
            .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "TienCKHoaDon", "ThueGTGT", "TongTien")
            .WithShowOnGroup("TenHang", "TenThe", 1)
            .AddCombo("MaTheVip", "Thẻ VIP", () => PosKhuyenMais.GetCodeName_TheVip(0), System.Data.SqlDbType.NVarChar)
            .ComboKhoHang("MaKho", "Kho hàng", "")
            .ComboMaHang("MaHang", "Mã hàng", "")
            .AddHidden("Type", SqlDbType.Int, 1)
            .WithDoubleClick((AdaGrid g) =>
            {
                string maVip = g.GetString("MaTheVip");
                string tenKH = g.GetString("TenKH");
                string diaChi = g.GetString("DiaChi");
                MainUI.Show(new S07F_BCDoanhSoTheVipChiTiet(maVip, tenKH, diaChi));
            })
         ;
        }

        /// <summary>
        /// Transport reports. Most of them share LG_BCChiPhi_PhatSinh or LG_BCSDNhienLieu and
        /// differ only in the NVarChar Type constant.
        /// </summary>
        static void BaoCaoVanTai()
        {

            // Button handler that calls Logistics.UpdateSoKMLuyKe without using anything from ctx.
            Action<ActionArgs> onUpdate = ctx =>
            {
                Logistics.UpdateSoKMLuyKe();
            };

            // Costs per vehicle, with Type "0" on LG_BCChiPhi_PhatSinh, grouped by MaXe. LoaiCT,
            // User and NVLP are always empty strings, and the dispatch-order combo is filled from
            // Logistics.GetCodeName_LenhDieuXe.
            AddReport("LGRP_CPTheoXe", "LGRP_CPTheoXe").WithStore("LG_BCChiPhi_PhatSinh")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoTien")
                .WithGroupBy("MaXe")
                .WithShowOnGroup("TenPhi", "MaXe", 1)
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "0")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // The same cost procedure with Type "1", grouped by SoLenhDX.
            AddReport("LGRP_CPTheoLDX", "LGRP_CPTheoLDX").WithStore("LG_BCChiPhi_PhatSinh")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoTien")
                .WithGroupBy("SoLenhDX")
                .WithShowOnGroup("TenPhi", "SoLenhDX", 1)
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "1")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // The same cost procedure with Type "2", grouped by MaPhi, with LoaiXe paired with
            // TenPhi on level-1 group rows.
            AddReport("LGRP_CPTheoMaPhi", "LGRP_CPTheoMaPhi").WithStore("LG_BCChiPhi_PhatSinh")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoTien")
                .WithGroupBy("MaPhi")
                .WithShowOnGroup("LoaiXe", "TenPhi", 1)
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "2")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // The same cost procedure with Type "3". It has no subtotals or grouping.
            AddReport("LGRP_BKCTChiPhi", "LGRP_BKCTChiPhi").WithStore("LG_BCChiPhi_PhatSinh")
                .WithSystemParam(true, true, true)
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "3")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // Fuel use on LG_BCSDNhienLieu with Type "0". It adds a driver filter and does not
            // send NVLP.
            AddReport("LGRP_SDNhienLieuTheoLDX", "LGRP_SDNhienLieuTheoLDX").WithStore("LG_BCSDNhienLieu")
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
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // LG_BCSDNhienLieu with Type "1". It subtotals DoanhThu, TongChiPhi and LaiLo.
            AddReport("LGRP_DoanhThuChiPhi_TheoXe", "LGRP_DoanhThuChiPhi_TheoXe").WithStore("LG_BCSDNhienLieu")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DoanhThu", "TongChiPhi", "LaiLo")
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "1")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // LG_BCSDNhienLieu with Type "2" and the same subtotals.
            AddReport("LGRP_DoanhThuChiPhi_TheoTaiXe", "LGRP_DoanhThuChiPhi_TheoTaiXe").WithStore("LG_BCSDNhienLieu")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DoanhThu", "TongChiPhi", "LaiLo")
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "2")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // LG_BCSDNhienLieu with Type "3" and the same subtotals.
            AddReport("LGRP_DoanhThuChiPhi_TheoLenhDX", "LGRP_DoanhThuChiPhi_TheoLenhDX").WithStore("LG_BCSDNhienLieu")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DoanhThu", "TongChiPhi", "LaiLo")
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "3")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // Debt summary. The partner-type combo gets its list from the method group
            // SysList.GetListLoaiDoiTuongCN rather than a lambda.
            AddReport("LGRP_CongNo_TongHop", "LGRP_CongNo_TongHop").WithStore("LGRP_CongNo_TongHop")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .ComboDoiTuong("MaKH", "Đối tượng", "")
                .AddCombo("LoaiDT", "Loại đối tượng", SysList.GetListLoaiDoiTuongCN, System.Data.SqlDbType.NVarChar)
                ;

            // Debt detail, filtered only by partner.
            AddReport("LGRP_CongNo_ChiTiet", "LGRP_CongNo_ChiTiet").WithStore("LGRP_CongNo_ChiTiet")
                .WithSystemParam(true, true, true)
                .ComboDoiTuong("MaKH", "Đối tượng", "")
                ;

            // LG_BCSDNhienLieu with Type "4". ID1LDX is a hidden empty string here instead of the
            // dispatch-order combo.
            AddReport("LGRP_BKVCXeNgoai", "LGRP_BKVCXeNgoai").WithStore("LG_BCSDNhienLieu")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("DoanhThu", "TongChiPhi", "LaiLo")
                .ComboLoaiXe("LoaiXe", "Loại xe", "")
                .ComboSoXe("SoXe", "Số xe", "")
                .ComboTaiXe("TaiXe", "Tài Xế", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhanVien("NVKD", "Nhân viên kD", "")
                .ComboChiNhanh("MaCN", "Chi nhánh", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.NVarChar, "4")
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
                .AddHidden("User", SqlDbType.NVarChar, "")
                .AddHidden("ID1LDX", SqlDbType.NVarChar, "")
                ;

            // Order status on LG_TinhHinhDonHang, with Type "0".
            AddReport("LGRP_TinhHinhDonHang", "LGRP_TinhHinhDonHang").WithStore("LG_TinhHinhDonHang")
                .WithSystemParam(true, true, true)
                .ComboDoiTuong("MaKH", "Đối tượng", "")
                .AddHidden("Type", SqlDbType.NVarChar, "0")
                ;

            // Vehicle documents. The Type combo offers codes 0 and 1.
            AddReport("LGRP_ThongKeGiayToHH", "LGRP_ThongKeGiayToHH").WithStore("LG_ThongKeGiayToHH")
                .WithSystemParam(false, true, true)
                .ComboSoXe("MaXe", "Số xe", "")
                .AddComboInt("Type", "Loại giấy tờ", () => DbFuncs.DtCodeName("0", "Tất cả", "1", "Giấy tờ sắp hết hạn"), System.Data.SqlDbType.Int)
                ;

            // Runs on FARP_KhauHaoTS. The vehicle combo binds to MaTS, and NguonTS and NhomTS are
            // always sent as empty strings.
            AddReport("LGRP_KhauHaoDauXe", "LGRP_KhauHaoDauXe").WithStore("FARP_KhauHaoTS")
                .WithSystemParam(true, true, true)
                .ComboSoXe("MaTS", "Số xe", "")
                .AddHidden("NguonTS", SqlDbType.NVarChar, "")
                .AddHidden("NhomTS", SqlDbType.NVarChar, "")
                ;

            // Per-vehicle analysis on LG_PhanTichTheoXe, with Type "0" and the same filter set as
            // the fuel reports.
            AddReport("LGRP_PhanTichTheoXe", "LGRP_PhanTichTheoXe").WithStore("LG_PhanTichTheoXe")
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
                .AddCombo("ID1LDX", "Lệnh điều xe", () => Logistics.GetCodeName_LenhDieuXe(), System.Data.SqlDbType.NVarChar)
                ;

            // Vehicle condition report. Its button runs the cumulative-kilometre update handler
            // defined at the top of this method.
            AddReport("LGRP_TinhTrangDauXe", "LGRP_TinhTrangDauXe").WithStore("LGRP_TinhTrangDauXe")
                .WithSystemParam(true, true, true)
                .AddHidden("Type", SqlDbType.NVarChar, "0")
                .Event("Cập nhật KM/SC lũy kế", onUpdate);
        }


    }
}
