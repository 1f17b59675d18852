/*
 * Stores one row keyed by ID1 with codes, invoice numbers, dates and amounts. RefKhachHang,
 * RefBuyer and RefNVLap supply TenKH, NameBuyer and NVLapPhieu from their TenKH_V. Each name is
 * null until its field is assigned.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowHoaDonMua : IRow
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
        public RowKhachHang RefKhachHang;
        public string TenKH => RefKhachHang?.TenKH_V;
        public string Buyer { get; set; }
        public string NameBuyer => RefBuyer?.TenKH_V;
        public RowKhachHang RefBuyer;
        public string MaNVLap { get; set; }
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public RowKhachHang RefNVLap;
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// TienHang, TienThue, ChiPhi, TienCK and TongTien are independent stored numbers. No
        /// property here derives one from the others, so the caller keeps them consistent.
        /// </summary>
        public double TienHang { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCKMaster { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double ChiPhi { get; set; }
        public double TyGia { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }
        public string LoaiCT { get; set; }
        public string ThueSuat { get; set; }
        public bool Huy { get; set; }
        public string SoHoaDon { get; set; }
        public string SoSeri { get; set; }
        public string MaKHTT { get; set; }
        /// <summary>
        /// NgayTT is nullable. NgayHoaDon and NgayHuy are plain DateTime and read DateTime.MinValue
        /// when unset.
        /// </summary>
        public DateTime? NgayTT { get; set; }
        public string MaTien { get; set; }
        public DateTime NgayHoaDon { get; set; }
        public string MaHopDong { get; set; }
        public string MaDA { get; set; }
        public string MaXe { get; set; }
        public string DonDatHang { get; set; }
        public string NguoiLienHe { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
    }
}
