/*
 * Stores one row keyed by ID1 with codes, dates and amounts. RefKhachHang, RefNVLap and RefBuyer
 * supply their TenKH_V as TenKH, NVLapPhieu and NameBuyer. Each name is computed at read time and
 * stays null until its field is set.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowDonHangMua : IRow
    {
        /// <summary>
        /// [BsonId] makes ID1 the LiteDB document _id, so it must be unique within its collection.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string TenHD { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public DateTime NgayGiao { get; set; }
        public string MaKH { get; set; }
        public RowKhachHang RefKhachHang;
        public string TenKH => RefKhachHang?.TenKH_V;
        public string MaNVLap { get; set; }
        /// <summary>
        /// NVLapPhieu is declared before the RefNVLap field it reads, which C# allows. NameBuyer
        /// and RefBuyer follow the same order.
        /// </summary>
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public RowKhachHang RefNVLap;
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public string Buyer { get; set; }
        public string NameBuyer => RefBuyer?.TenKH_V;
        public RowKhachHang RefBuyer;
        public double TienHang { get; set; }
        public string ThueSuat { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCKMaster { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double TienCoc { get; set; }
        public string MaTien { get; set; }
        public double TyGia { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }
        public string LoaiCT { get; set; }
        public string NguoiLienHe { get; set; }
        public bool Huy { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
        public string MaKHTT { get; set; }
        /// <summary>
        /// NgayTT is nullable, so a missing payment date is null. NgayHuy and NgayDong are plain
        /// DateTime and read DateTime.MinValue when never set.
        /// </summary>
        public DateTime? NgayTT { get; set; }
        public string MaHopDong { get; set; }
        public string MaDA { get; set; }
        public string MaXe { get; set; }
        public string UserDong { get; set; }
        public DateTime NgayDong { get; set; }
    }
}
