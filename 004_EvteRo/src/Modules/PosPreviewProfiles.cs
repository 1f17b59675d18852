/*
 * Builds and registers the preview layouts for sales, purchase and stock documents, doing the work
 * only once however often RegisterAll is called. Each layout is a PreviewProfile keyed by one or
 * more document-type codes and carries a display name, a grid layout name and header fields, plus
 * optionally an item stored procedure, a debt flag or extra tabs. The Default, MuaHang and Kho
 * factories add the fields shared by one document family. The private WithItems and WithDebt
 * extensions then adjust that same instance before it goes to PreviewProfiles.Register.
 */
using PrineVo.Forms.Preview;
using EvteRo.PosBanHang;

namespace EvteRo.Modules
{
    /// <summary>
    /// Preview structure for the sales/purchase/stock documents.
    /// </summary>
    public static class PosPreviewProfiles
    {
        /// <summary>
        /// Set before the first registration, so every later call to RegisterAll returns
        /// immediately.
        /// </summary>
        private static bool registered;

        public static void RegisterAll()
        {
            if (registered) return;
            registered = true;

            // -------- Selling (BanHang) ---------------------------------
            PreviewProfiles.Register(BanHang("Hóa đơn bán sỉ", "S04F_HoaDonBanSi.g", "HDBH", "HDBS", "HDS").WithDebt());
            // Like the wholesale line above, the retail invoice covers three codes and shows debt;
            // the service and repair invoices below do not.
            PreviewProfiles.Register(BanHang("Hóa đơn bán lẻ", "S04F_HoaDonBanLe.g", "HDBLe", "HDBL", "HDLE").WithDebt());
            PreviewProfiles.Register(BanHang("Hóa đơn dịch vụ", "S04F_HoaDonDichVu.g", "HDDV"));
            PreviewProfiles.Register(BanHang("Hóa đơn sửa chữa", "S04F_HoaDonSuaChua.g", "HDSC"));

            // -------- Sales order + delivery tab -------------------------
            var donDatHang = new PreviewProfile("DHB", "DDH")
            {
                TenLoaiCT = "Đơn đặt hàng", GridName = "S04F_DonDatHangBan.g",
                ItemStore = "S04S_GetDonDatHangBanItem", ItemTypeParam = 1,
                Payments = DonHangBanPreviewRepository.LoadPaymentsAsync, ShowPaymentRefColumn = true
            };
            // The sales order is built directly rather than through Default, so it has no
            // price-list field, uses item type 1 and adds a delivery date and a delivery-status
            // badge.
            donDatHang.Fields.Add(PreviewFields.KhachHang("Khách hàng:"));
            donDatHang.Fields.Add(PreviewFields.Kho("Kho xuất:"));
            donDatHang.Fields.Add(PreviewField.Text("Nhân viên:", "NVKinhDoanh", "NVLapPhieu", "TenNV", "MaNVKD"));
            donDatHang.Fields.Add(PreviewField.Date("Ngày giao:", "NgayGiao"));
            donDatHang.Fields.Add(PreviewField.Badge("Trạng thái GH:", "MauTrangThaiGH", "TenTrangThaiGH", "TrangThaiGH"));
            donDatHang.Fields.Add(PreviewFields.GhiChu("Ghi chú:"));
            // The delivered tab loads its rows through the repository; EntityType names HangHoa,
            // the same key that ShowGlobalEntity in PosViewProvider opens, with MaHang as the
            // column.
            donDatHang.Tabs.Add(new PreviewTab("Đã giao", DonHangBanPreviewRepository.LoadDeliveriesAsync,
                PreviewColumn.Center("STT", "STT", 36), PreviewColumn.Text("SoPhieu", "Số phiếu", 105),
                PreviewColumn.Date("NgayGiao", "Ngày giao", 80), PreviewColumn.Center("MaHang", "Mã hàng", 75),
                PreviewColumn.Fill("TenHang", "Tên hàng"), PreviewColumn.Quantity("SoLuong", "SL", 55, true))
            { EntityType = "HangHoa", EntityColumn = "MaHang" });
            PreviewProfiles.Register(donDatHang);

            // BanHang first sets the wholesale item store with type 0; WithItems then replaces the
            // store and, given no type argument, resets ItemTypeParam to null.
            PreviewProfiles.Register(BanHang("Phiếu trả hàng KH", "S04F_PhieuTraHangKH.g", "KHTraHang", "PTH")
                .WithItems("S04S_GetKHTraHangItem"));

            // -------- Purchasing (MuaHang) --------------------------------
            PreviewProfiles.Register(MuaHang("Hóa đơn mua hàng", "S03F_HoaDonMuaHang.g", "Kho nhập:", "HDMH", "HDM")
                .WithItems("S03S_GetDataItem_HoaDonMuaHang"));
            // Purchase and processing invoices share the grid layout and item store; only their
            // name and codes differ.
            PreviewProfiles.Register(MuaHang("Hóa đơn gia công", "S03F_HoaDonMuaHang.g", "Kho nhập:", "HDGC")
                .WithItems("S03S_GetDataItem_HoaDonMuaHang"));
            PreviewProfiles.Register(MuaHang("Đơn đặt hàng mua", "S03F_DonDatHangMua.g", "Kho nhập:", "DHM")
                .WithItems("S03S_GetDataItem_DonDatHangMua"));
            PreviewProfiles.Register(MuaHang("Phiếu trả hàng NCC", "S03F_PhieuTraHangNCC.g", "Kho xuất:", "TraHangNCC", "PTM")
                .WithItems("S03S_GetDataItem_PhieuTraHangNCC"));

            // -------- Stock (Kho) -----------------------------------------
            PreviewProfiles.Register(Kho("Phiếu nhập kho", "S01F_PhieuNhapKho.g", "Kho nhập:", "PNK")
                .WithItems("S01S_GetDataItem_PhieuNhapKho"));
            // Goods receipt and finished-goods receipt share layout and store, as do the two issue
            // forms below.
            PreviewProfiles.Register(Kho("Nhập thành phẩm", "S01F_PhieuNhapKho.g", "Kho nhập:", "NTP")
                .WithItems("S01S_GetDataItem_PhieuNhapKho"));
            PreviewProfiles.Register(Kho("Phiếu xuất kho", "S01F_PhieuXuatKho.g", "Kho xuất:", "PXK")
                .WithItems("S01S_GetDataItem_PhieuXuatKho"));
            PreviewProfiles.Register(Kho("Xuất thành phẩm", "S01F_PhieuXuatKho.g", "Kho xuất:", "XTP")
                .WithItems("S01S_GetDataItem_PhieuXuatKho"));

            // Stock transfers go through Default, so they show customer, issuing warehouse, staff,
            // optional price list and note, with no item type parameter.
            var phieuChuyenKho = Default("Phiếu chuyển kho", "S01F_PhieuChuyenKho.g", "PCK", "CKCM")
                .WithItems("S01S_GetDataItem_PhieuChuyenKho");
            PreviewProfiles.Register(phieuChuyenKho);
        }

        /// <summary>
        /// Example: BanHang("Hóa đơn dịch vụ", ..., "HDDV") yields Default's five fields, ItemStore
        /// S04S_GetHoaDonBanSiItem and ItemTypeParam 0.
        /// </summary>
        private static PreviewProfile BanHang(string ten, string gridName, params string[] loaiCTs)
        {
            return Default(ten, gridName, loaiCTs).WithItems("S04S_GetHoaDonBanSiItem", 0);
        }

        /// <summary>
        /// Shared sales layout; the warehouse caption is fixed to the issuing side and the
        /// price-list field is optional.
        /// </summary>
        private static PreviewProfile Default(string ten, string gridName, params string[] loaiCTs)
        {
            var profile = new PreviewProfile(loaiCTs) { TenLoaiCT = ten, GridName = gridName };
            profile.Fields.Add(PreviewFields.KhachHang("Khách hàng:"));
            profile.Fields.Add(PreviewFields.Kho("Kho xuất:"));
            profile.Fields.Add(PreviewFields.NhanVien("Nhân viên:"));
            profile.Fields.Add(PreviewField.Text("Bảng giá:", "TenBG", "BangGia", "MaBG").Optional());
            profile.Fields.Add(PreviewFields.GhiChu("Ghi chú:"));
            return profile;
        }

        private static PreviewProfile MuaHang(string ten, string gridName, string khoCaption, params string[] loaiCTs)
        {
            // Purchase documents reuse the customer field under a supplier caption and take the
            // warehouse caption from the caller.
            var profile = new PreviewProfile(loaiCTs) { TenLoaiCT = ten, GridName = gridName };
            profile.Fields.Add(PreviewFields.KhachHang("Nhà cung cấp:"));
            profile.Fields.Add(PreviewFields.Kho(khoCaption));
            profile.Fields.Add(PreviewFields.NhanVien("Nhân viên:"));
            profile.Fields.Add(PreviewFields.GhiChu("Ghi chú:"));
            return profile;
        }

        // Stock (Kho) — the partner (khách hàng) is optional there
        private static PreviewProfile Kho(string ten, string gridName, string khoCaption, params string[] loaiCTs)
        {
            var profile = new PreviewProfile(loaiCTs) { TenLoaiCT = ten, GridName = gridName };
            profile.Fields.Add(PreviewFields.Kho(khoCaption));
            profile.Fields.Add(PreviewFields.KhachHang("Đối tác:").Optional());
            // Here the staff and note fields are relabelled as creator and reason.
            profile.Fields.Add(PreviewFields.NhanVien("Người lập:"));
            profile.Fields.Add(PreviewFields.GhiChu("Lý do:"));
            return profile;
        }

        /// <summary>
        /// Changes the profile passed in and returns it so calls chain; leaving out typeParam
        /// stores null and overwrites any earlier value.
        /// </summary>
        private static PreviewProfile WithItems(this PreviewProfile profile, string store, int? typeParam = null)
        {
            profile.ItemStore = store;
            profile.ItemTypeParam = typeParam;
            return profile;
        }

        private static PreviewProfile WithDebt(this PreviewProfile profile)
        {
            // Only the two invoice profiles above call this.
            profile.ShowDebt = true;
            return profile;
        }
    }
}
