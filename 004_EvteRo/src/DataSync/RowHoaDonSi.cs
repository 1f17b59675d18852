/*
 * Stores one row keyed by ID1 with totals and codes, and derives display values at read time.
 * RefKhachHang, RefNVKD, RefNVLap and RefNVGiaoHang supply names and customer group. RefCNPhaiThu
 * supplies paid and owed amounts, and RefSysList supplies status name and colour. RowItemHoaDonSi
 * reads several of this row's values through its RefHoaDonSi field.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowHoaDonSi : IRow
    {
        /// <summary>
        /// [BsonId] makes ID1 the LiteDB document _id, so it must be unique within its collection.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaKH { get; set; }
        public string MaKH2 { get; set; }
        public RowKhachHang RefKhachHang;
        public string TenKH => RefKhachHang?.TenKH_V;
        public string MaNVKD { get; set; }
        public RowKhachHang RefNVKD;
        public string TenNVKD => RefNVKD?.TenKH_V;
        public string MaNVLap { get; set; }
        public RowKhachHang RefNVLap;
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public string NVGiaoHang { get; set; }
        public RowKhachHang RefNVGiaoHang;
        public string TenNVGiaoHang => RefNVGiaoHang?.TenKH_V;
        public string DiaChi { get; set; }
        public string DcGiaoHang { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public double TienHang { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCKMaster { get; set; }
        public double TienChuyenNo { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double ChiPhi { get; set; }
        public double NoCu { get; set; }
        public double TyGia { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }
        public string ThueSuat { get; set; }
        public bool SiLe { get; set; }
        public bool Huy { get; set; }
        public string LoaiCT { get; set; }
        public string SoHoaDon { get; set; }
        public string SoSeri { get; set; }
        public string MaKHTT { get; set; }
        public string MaTien { get; set; }
        public DateTime NgayHoaDon { get; set; }
        public DateTime? NgayTT { get; set; }
        public RowCNPhaiThu RefCNPhaiThu;
        /// <summary>
        /// TienDaTra and TienConNo read 0 while RefCNPhaiThu is null, so an unlinked row shows
        /// nothing paid and nothing owed.
        /// </summary>
        public double TienDaTra => RefCNPhaiThu == null ? 0 : RefCNPhaiThu.TienDaTra;
        public double TienConNo => RefCNPhaiThu == null ? 0 : RefCNPhaiThu.TienConNo;
        public string ColorTienNo => RefCNPhaiThu == null ? "" : TalriRo.Fields.ToDouble(RefCNPhaiThu.TienConNo) > 0 ? "Orange" : "";
        public RowSysList RefSysList;
        public string TrangThaiCTColor => RefSysList?.MaMau;
        public string TenTrangThai => RefSysList?.ListName;
        /// <summary>
        /// NhomKH comes from RefKhachHang. TenNhomKH goes one step further through that customer's
        /// RefNhomKH, so both links must be set for it to be non-null.
        /// </summary>
        public string NhomKH => RefKhachHang?.NhomKH;
        public string TenNhomKH => RefKhachHang?.TenNhomKH;
    }
}
