/*
 * Party row keyed by MaKH that stores contact, tax, debt-limit and role-flag values. It is the
 * type behind every RowKhachHang field in this document's other rows, which read its TenKH_V for
 * TenKH, NVLapPhieu, TenNVKD, NameBuyer and similar names. RowHoaDonSi and RowItemHoaDonSi also
 * read NhomKH and TenNhomKH from it.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowKhachHang : IRow
    {
        /// <summary>
        /// [BsonId] makes MaKH the LiteDB document _id, so each MaKH can appear only once in its
        /// collection.
        /// </summary>
        [BsonId]
        public string MaKH { get; set; }
        public string TenKH_V { get; set; }
        public bool SuDung { get; set; }
        public DateTime NgayTao { get; set; }
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string MST { get; set; }
        public string LoaiKH { get; set; }
        public string NhomKH { get; set; }
        public RowNhomKhachHang RefNhomKH { get; set; }
        /// <summary>
        /// TenNhomKH stays null until RefNhomKH is assigned, even when NhomKH holds a group code.
        /// </summary>
        public string TenNhomKH => RefNhomKH?.TenNhom_V;
        public string MaBoPhan { get; set; }
        public string MoTa { get; set; }
        public DateTime SinhNhat { get; set; }
        public double ChiTieuDoanhSo { get; set; }
        public string MaBG { get; set; }
        /// <summary>
        /// CheckDebtLimit, DebtLimitAmt and DebtLimitDay are only stored here. None of the rows
        /// shown compares them with RowHoaDonSi's owed amounts.
        /// </summary>
        public bool CheckDebtLimit { get; set; }
        public double DebtLimitAmt { get; set; }
        public int DebtLimitDay { get; set; }
        public int OrderDeadline { get; set; }
        public bool IsKH { get; set; }
        public bool IsNCC { get; set; }
        public bool IsNV { get; set; }
        public bool IsNVBH { get; set; }
        public bool IsNH { get; set; }
        public bool IsQLBanHang { get; set; }
        public bool Huy { get; set; }
        public bool IsTaiXe { get; set; }
        public string UserHuy { get; set; }
        public string MaKHTT { get; set; }
        public string PmtMethodID { get; set; }
        public DateTime NgayHuy { get; set; }
        public string SoCMND { get; set; }
        public DateTime NgayCap { get; set; }
        public string NguoiTao { get; set; }
        public string NoiCap { get; set; }
    }
}
