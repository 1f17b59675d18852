/*
 * Stores one row keyed by ID1, holding codes, dates and amounts, plus RowKhachHang and RowSysList
 * fields that supply names and status display. Those display properties are read at each access
 * and return null until their field is assigned.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowDonHangBan : IRow
    {
        /// <summary>
        /// [BsonId] makes ID1 the LiteDB document _id, so ID1 must be unique within the collection
        /// that holds these rows.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public DateTime NgayGiao { get; set; }
        public string MaKH { get; set; }
        /// <summary>
        /// RefKhachHang, RefNVKD and RefNVLap are public fields, not properties. TenKH, TenNVKD and
        /// NVLapPhieu each read TenKH_V from their own field.
        /// </summary>
        public RowKhachHang RefKhachHang;
        public string TenKH => RefKhachHang?.TenKH_V;
        public string MaNVKD { get; set; }
        public RowKhachHang RefNVKD;
        public string TenNVKD => RefNVKD?.TenKH_V;
        public string MaNVLap { get; set; }
        public RowKhachHang RefNVLap;
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public string NVGiaoHang { get; set; }
        public string DiaChi { get; set; }
        public string DcGiaoHang { get; set; }
        public string NguoiLienHe { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public double TienHang { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCoc { get; set; }
        public double TienCKMaster { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double TyGia { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }
        public string ThueSuat { get; set; }
        public bool Huy { get; set; }
        public bool AutoGHang { get; set; }
        public string LoaiCT { get; set; }
        public string MaKHTT { get; set; }
        public string MaTien { get; set; }
        public string TenHD { get; set; }
        /// <summary>
        /// NgayTT is a plain DateTime here, so an unset value reads DateTime.MinValue. The purchase
        /// and invoice rows declare NgayTT as DateTime? instead.
        /// </summary>
        public DateTime NgayTT { get; set; }
        /// <summary>
        /// TrangThaiCTColor and TenTrangThai take MaMau and ListName from whichever RowSysList is
        /// assigned here. They do not read the TrangThaiCT string.
        /// </summary>
        public RowSysList RefSysList;
        public string TrangThaiCTColor => RefSysList?.MaMau;
        public string TenTrangThai => RefSysList?.ListName;
    }
}
