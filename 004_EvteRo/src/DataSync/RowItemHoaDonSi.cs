/*
 * Stores one line linked to a RowHoaDonSi through RefHoaDonSi, keyed by a numeric ID. The line
 * holds its own quantity, price, discount, unit, lot and free numeric and text fields. Header
 * values such as ID2, dates, MaKH, LoaiCT, MaCNBP and addresses are read from RefHoaDonSi at each
 * access. Names come from separate RowKhachHang, RowHangHoa, RowKho and RowDvt fields.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowItemHoaDonSi : IRow
    {
        /// <summary>
        /// The id is a long, unlike the string ID1 used as [BsonId] by the header rows.
        /// </summary>
        [BsonId]
        public long ID { get; set; }
        /// <summary>
        /// ID1 is stored on the line itself, while ID2 is read from RefHoaDonSi. The two are not
        /// kept in step by this class.
        /// </summary>
        public string ID1 { get; set; }
        public RowHoaDonSi RefHoaDonSi;
        public string ID2 => RefHoaDonSi?.ID2;
        public int IDItemReft { get; set; }

        /// <summary>
        /// SoCT and ID2 both return RefHoaDonSi.ID2, and both return null without a header.
        /// </summary>
        public string SoCT => RefHoaDonSi?.ID2;
        /// <summary>
        /// Without a header, NgayLap and NgayHT return DateTime.Now. Two reads of the same unlinked
        /// line can therefore differ, and the line looks freshly dated rather than undated.
        /// </summary>
        public DateTime NgayLap => RefHoaDonSi == null ? DateTime.Now : RefHoaDonSi.NgayLap;
        public DateTime NgayHT => RefHoaDonSi == null ? DateTime.Now : RefHoaDonSi.NgayHT;
        public string MaKH => RefHoaDonSi?.MaKH;
        public string LoaiCT => RefHoaDonSi?.LoaiCT;
        public string MaCNBP => RefHoaDonSi?.MaCNBP;
        public string DienThoai => RefHoaDonSi?.DienThoai;
        public string DiaChi => RefHoaDonSi?.DiaChi;
        public string DcGiaoHang => RefHoaDonSi?.DcGiaoHang;
        /// <summary>
        /// RefKhachHang is held on the line apart from the header's RefKhachHang. MaKH comes from
        /// the header, while TenKH, NhomKH and TenNhomKH come from this field, so they can disagree
        /// if different customers are assigned.
        /// </summary>
        public RowKhachHang RefKhachHang;
        public string NhomKH => RefKhachHang?.NhomKH;
        public string TenKH => RefKhachHang?.TenKH_V;
        public string TenNhomKH => RefKhachHang?.TenNhomKH;
        public string MaNVLap { get; set; }
        public RowKhachHang RefNVLap;
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public string MaNVKD { get; set; }
        public RowKhachHang RefNVKD;
        public string NVKinhDoanh => RefNVKD?.TenKH_V;
        public string NVGiaoHang { get; set; }
        public RowKhachHang RefNVGiaoHang;
        public string TenNVGiaoHang => RefNVGiaoHang?.TenKH_V;
        public string MaHang { get; set; }
        public RowHangHoa RefHangHoa;
        /// <summary>
        /// TenHang and NhomHang read through RefHangHoa. TenHang2 below is a separate stored
        /// string.
        /// </summary>
        public string TenHang => RefHangHoa?.TenHang_V;
        public string NhomHang => RefHangHoa?.NhomHang;
        public string TenHang2 { get; set; }
        public double SoLuong { get; set; }
        public double GiaBan { get; set; }
        public bool KhuyenMai { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double CK2 { get; set; }
        public double TienCK2 { get; set; }
        public double ThanhTien { get; set; }
        public string MaKho { get; set; }
        public RowKho RefKho;
        public string TenKho => RefKho?.TenKho_V;
        public bool STTien { get; set; }
        public bool STCK { get; set; }
        public bool Huy { get; set; }
        public string MaBienThe { get; set; }
        /// <summary>
        /// The line has two unit pairs, MaDVT with RefDVT and MaDVTCW with RefDVTCW, and each name
        /// is null until its RowDvt is set. SoLuongCW and HSQDCW are stored values; no code here
        /// converts SoLuong into them.
        /// </summary>
        public string MaDVT { get; set; }
        public RowDvt RefDVT;
        public string TenDVT => RefDVT?.TenDVT;
        public string MaDVTCW { get; set; }
        public RowDvt RefDVTCW;
        public string TenDVTCW => RefDVTCW?.TenDVT;
        public double SoLuongCW { get; set; }
        public double HSQDCW { get; set; }
        public double DoDai { get; set; }
        public double DoRong { get; set; }
        public double SoLuongM2 { get; set; }
        public double KhoiLuong { get; set; }
        public double TrongLuong { get; set; }
        public string CongThuc { get; set; }
        public double TienHang { get; set; }
        public string IdLot { get; set; }
        public string SoLot { get; set; }
        /// <summary>
        /// HanDung is non-nullable, so a line without a lot date holds DateTime.MinValue.
        /// </summary>
        public DateTime HanDung { get; set; }
        public string TenQuyCach { get; set; }
        public string ViTriKho { get; set; }
        public string LoaiGC { get; set; }
        public double DonGiaGC { get; set; }
        public double ThanhTienGC { get; set; }
        public double SoLuongGC { get; set; }
        public double ThanhTienDV { get; set; }
        public double Num1 { get; set; }
        public double Num2 { get; set; }
        public double Num3 { get; set; }
        public double Num4 { get; set; }
        public double Num5 { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string ID2Ref { get; set; }
        public string ID1Ref { get; set; }
        public string MaXe { get; set; }
        public string LineType { get; set; }
        public double DoDay { get; set; }
        public string MoHinhGia { get; set; }
        public double TyLeVAT { get; set; }
        public double TienVAT { get; set; }
        public double DonGiaDV { get; set; }
        public double SoLuongDV { get; set; }
        public double DonGiaNet { get; set; }
        public double ThanhTienCP { get; set; }
        public double DonGiaCP { get; set; }
        public double SoLuongCP { get; set; }
        public string SeriNo { get; set; }
        public int RowOrder { get; set; }
    }
}
