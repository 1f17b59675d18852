/*
 * Stores one row keyed by ID1 with codes, reason text and amounts. RefNV, RefNVLap, RefNVKD and
 * RefKhachHang supply TenNV, NVLapPhieu, TenNVKD and TenKH from their TenKH_V. Each name is
 * computed at access and is null until its field is assigned.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowThuChiTien : IRow
    {
        /// <summary>
        /// [BsonId] makes ID1 the LiteDB document _id, so it must be unique within its collection.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string LoaiPhieu { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaNV { get; set; }
        public RowKhachHang RefNV;
        public string TenNV => RefNV?.TenKH_V;
        public string MaNVLap { get; set; }
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public RowKhachHang RefNVLap;
        /// <summary>
        /// NVKD is the stored code behind TenNVKD but has no Ma prefix, unlike MaNV and MaNVLap. No
        /// code here links any stored code to its RowKhachHang field.
        /// </summary>
        public string NVKD { get; set; }
        public string TenNVKD => RefNVKD?.TenKH_V;
        public RowKhachHang RefNVKD;
        public string HinhThuc { get; set; }
        public string MaKH { get; set; }
        public string TenKH => RefKhachHang?.TenKH_V;
        public RowKhachHang RefKhachHang;
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public string NguoiNop { get; set; }
        public string NguoiLienHe { get; set; }
        public string LyDo { get; set; }
        public string ThueSuat { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        /// <summary>
        /// TongTien, TongThanhToan and TienPhanBo are independent stored numbers, and this class
        /// derives none of them from the others.
        /// </summary>
        public double TongThanhToan { get; set; }
        public double TienPhanBo { get; set; }
        public string ThuChi { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string TrangThaiCT { get; set; }
        public string LoaiCT { get; set; }
        public string MaTien { get; set; }
        public double TyGia { get; set; }
        public string MaHopDong { get; set; }
        public string MaDA { get; set; }
        public string MaXe { get; set; }
        public bool Huy { get; set; }
        public string UserHuy { get; set; }
        /// <summary>
        /// NgayHuy is non-nullable, so a row never cancelled holds DateTime.MinValue here.
        /// </summary>
        public DateTime NgayHuy { get; set; }
    }
}
