/*
 * Stores one row keyed by ID1 with totals, invoice and document codes. RefNVLap and RefKhachHang
 * supply NVLapPhieu and TenKH from their TenKH_V at read time, and each name is null until its
 * field is set.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowPhieuTraNCC : IRow
    {
        /// <summary>
        /// [BsonId] makes ID1 the LiteDB document _id, so it must be unique within its collection.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaNVLap { get; set; }
        /// <summary>
        /// NVLapPhieu is declared before the RefNVLap field it reads, which C# allows. TenKH and
        /// RefKhachHang follow the same order.
        /// </summary>
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public RowKhachHang RefNVLap;
        public string MaKH { get; set; }
        public string TenKH => RefKhachHang?.TenKH_V;
        public RowKhachHang RefKhachHang;
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public double TienHang { get; set; }
        public string ThueSuat { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCKMaster { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }
        public string LoaiCT { get; set; }
        public string SoHoaDon { get; set; }
        /// <summary>
        /// NgayHoaDon and NgayHuy are non-nullable, so an unset date reads DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime NgayHoaDon { get; set; }
        public string SoSeri { get; set; }
        public string MaTien { get; set; }
        public double TyGia { get; set; }
        public string MaHopDong { get; set; }
        public string MaDA { get; set; }
        public string MaXe { get; set; }
        public bool Huy { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
    }
}
