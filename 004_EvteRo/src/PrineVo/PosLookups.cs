/*
 * Registers combo-grid column layouts for POS lookups and keeps several combo keys as static
 * fields. Load registers the layouts by calling PosComboGrids. TruyVanDMClick separately wires a
 * combo's TruyVanDMClick event to open the catalogue menu for a given type.
 */
using PrineVo;
using PrineVo.Controls;
using System;

namespace PrineVo
{
    public class PosLookups
    {
        /// <summary>
        /// Shared key strings, so a registration below and a combo that refers to it use the same
        /// text.
        /// </summary>
        public static readonly string cboGridMaBo = "cboGridMaBo";
        public static readonly string cboLotDate = "cboLotDate";
        public static readonly string cboDSHoaDon = "cboDSHoaDon";
        public static readonly string cboHDSi = "cboHDSi";
        public static readonly string cboGridLotDateFromLenh = "cboGridLotDateFromLenh";
        public static void Load()
        {
            PosComboGrids();
        }
        private static void PosComboGrids()
        {
            // Headers takes only headers and widths, while Names below also takes the field names.
            // Each argument is a '|'-separated list, with widths in the same order as the headers;
            // for example 'Mã kho|Tên kho' goes with '160|400'.
            Controls.ComboGridProvider.Headers("Cbo_Nhom", "Mã nhóm|Tên nhóm", "150|250");
            Controls.ComboGridProvider.Headers("Cbo_DVT", "Mã ĐVT|Tên ĐVT", "150|150");
            Controls.ComboGridProvider.Headers("Cbo_Tinh", "Mã tỉnh|Tên tỉnh", "200|450");
            Controls.ComboGridProvider.Headers("Cbo_Kho", "Mã kho|Tên kho", "160|400");
            Controls.ComboGridProvider.Headers("Cbo_KH", "Mã khách hàng|Tên khách hàng", "200|450");
            ComboGridProvider.Names("cboChiNhanh", "Code|CompanyName|CompanyAddress|Tel|MST|SoTKNH|TenNganHang", "Mã|Tên CN|Địa chỉ|SĐT|MST|Số TKNH| Tên ngân hàng", "80|120|150|50|50|50|100");
            ComboGridProvider.Names("cboLichSuGiaBan", "MaHang|Name|GiaBan|MaHoaDon|MaPhieu|NgayCT|ID", "Mã hàng|Tên hàng hóa|Giá bán|Hóa đơn|Mã phiếu|Ngày lập|ID", "100|180|80|0|110|90|20");
            ComboGridProvider.Names("cboLichSuGiaBan", "MaHang|TenHang|DonGia|MaPhieu|SoPhieu|NgayLap|ID", "Mã hàng|Tên hàng hóa|Đơn giá|Số phiếu|Mã phiếu|Ngày Lập|ID", "100|180|80|0|110|90|20");
            ComboGridProvider.Names("cboDataHangHoa", "Code|Name|DVT", "Mã hàng|Tên hàng|DVT", "160|300|40");
            // This uses the static field as the key, so combos must look it up through
            // PosLookups.cboGridMaBo or the identical text.
            ComboGridProvider.Names(cboGridMaBo, "Code|Barcode|Name|DVT", "Mã hàng|BarCode|Tên hàng|ĐVT", "150|150|350|50");
            ComboGridProvider.Names(cboDSHoaDon, "MaPhieu2|LoaiCT|SoSeri|SoHoaDon|NgayHoaDon|TienHD|TienCL|MaPhieu", "Mã phiếu|Loại CT|Số seri|Số hoá đơn|Ngày hoá đơn|Tiền hoá đơn|Tiền nợ|Mã phiếu", "100|90|90|100|100|100|100|0");
            ComboGridProvider.Names(cboHDSi, "Code|Name|MaNVLap|MaNVKD|TongTien|SoSeri|SoHoaDon", "Mã phiếu|Ngày lập|N.Viên lập|N.Viên K.Doanh|Tổng tiền|Số Seri|Số HD", "150|50|100|100|100|100|100");
            ComboGridProvider.Names(cboGridLotDateFromLenh, "SoLot|SLN|SLX|LSCLai|DonGia|DoDai|DoRong|DoDay|IdLot", "Số lot|SLN|SLX|SLCLai|Đơn giá|Dài|Rộng|Cao", "180|80|80|80|80|120|70|70|70");
            ComboGridProvider.Names("cboMaKHTT", "Code|Name|TyLeTT|SoTienTT|NgayTT|GhiChu|SoTien|MaKHTT|DotTT", "Mã|Tên|Tỷ lệ TT|Số tiền TT|Ngày TT|Ghi chú", "100|180|50|100|80|200");
            ComboGridProvider.Names(cboLotDate, "IdLot|SoLot|DoDay|DoRong|DoDai", "Mã|Tên|Dày|Rộng|Dài", "200|200|140|140|140");
        }
        /// <summary>
        /// The type is captured and only passed to MenuProcessor.GetDmChung when the click happens,
        /// and the menu opens against the combo's form. Because it subscribes with +=, repeated
        /// calls on one combo add further handlers.
        /// </summary>
        public static void TruyVanDMClick(SydaraComboBox cbo, Type type)
        {
            cbo.TruyVanDMClick += (s, ev) =>
            {
                TalriRo.MainUI.OpenMenu(cbo.FindForm(), () => MenuProcessor.GetDmChung(type));
            };
        }
    }
}
