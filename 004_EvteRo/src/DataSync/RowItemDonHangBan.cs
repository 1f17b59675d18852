/*
 * Holds one sales-order line as a LiteDB document. It mixes stored line values with read-only
 * properties that pull order, customer, staff, goods, warehouse, unit and quantity-summary values
 * through the public Ref* fields. Code outside this class must assign those references before the
 * derived properties are read. Until then, each derived property falls back to null, DateTime.Now
 * or 0, depending on its type.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;
using static TalriRo.Cols;
namespace EvteRo.DataSync {
    /// <summary>
    /// [BsonId] on ID makes the long ID this line's LiteDB document key, while ID1 is a separate
    /// stored string.
    /// </summary>
    [Serializable]
    public class RowItemDonHangBan : IRow {
        [BsonId]
        public long ID { get; set; }
        public string ID1 { get; set; }
        /// <summary>
        /// ID2, SoCT and SoHD all return the header's ID2, so the three always read the same value.
        /// </summary>
        public string ID2 { get => RefDHB?.ID2; }
        public string SoCT { get => RefDHB?.ID2; }
        public string SoHD { get => RefDHB?.ID2; }
        public string MaKH { get => RefDHB?.MaKH; }
        public string DiaChi { get => RefDHB?.DiaChi; }
        public string DienThoai { get => RefDHB?.DienThoai; }
        /// <summary>
        /// With no header attached, each of the three dates returns the clock at read time, so two
        /// reads can differ.
        /// </summary>
        public DateTime NgayLap { get => RefDHB == null ? DateTime.Now : RefDHB.NgayLap; }
        public DateTime NgayHT { get => RefDHB == null ? DateTime.Now : RefDHB.NgayHT; }
        public DateTime NgayGiao { get => RefDHB == null ? DateTime.Now : RefDHB.NgayGiao; }
        public string LoaiCT { get => RefDHB?.LoaiCT; }
        public string MaCNBP { get => RefDHB?.MaCNBP; }
        public string DcGiaoHang { get => RefDHB?.DcGiaoHang; }
        /// <summary>
        /// Customer group and names come from RefKhachHang, which is set independently of the
        /// header's MaKH; nothing here checks that the two agree.
        /// </summary>
        public string NhomKH { get => RefKhachHang?.NhomKH; }
        public string TenKH { get => RefKhachHang?.TenKH_V; }
        public string TenNhomKH { get => RefKhachHang?.TenNhomKH; }
        public string MaNVLap { get; set; }
        /// <summary>
        /// The staff name getters read RefNVLap, RefNVKD and RefNVGiaoHang, not the stored codes
        /// MaNVLap, MaNVKD and NVGiaoHang, so changing a code does not change the shown name until
        /// the reference is replaced.
        /// </summary>
        public string NVLapPhieu { get => RefNVLap?.TenKH_V; }
        public string MaNVKD { get; set; }
        public string NVKinhDoanh { get => RefNVKD?.TenKH_V; }
        public string NVGiaoHang { get; set; }
        public string TenNVGiaoHang { get => RefNVGiaoHang?.TenKH_V; }
        public string MaHang { get; set; }
        public string TenHang { get => RefHangHoa?.TenHang_V; }
        public string NhomHang { get => RefHangHoa?.NhomHang; }
        public string TenHang2 { get; set; }
        public double SoLuong { get; set; }
        public double DonGia { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double CK2 { get; set; }
        public double TienCK2 { get; set; }
        public double ThanhTien { get; set; }
        public string MaKho { get; set; }
        public string TenKho { get => RefKho?.TenKho_V; }
        public bool STTien { get; set; }
        public bool STCK { get; set; }
        public bool Huy { get; set; }
        public string MaBienThe { get; set; }
        public string MaDVT { get; set; }
        public string TenDVT { get => RefDVT?.TenDVT; }
        public string MaDVTCW { get; set; }
        public string TenDVTCW { get => RefDVTCW?.TenDVT; }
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
        public double SoLuongD { get; set; }
        public double SoLuongCWD { get; set; }
        public double SoLuongM2D { get; set; }
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string ID2Ref { get; set; }
        public int IDItemReft { get; set; }
        public string ID1Ref { get; set; }
        public string MaXe { get; set; }
        public string LineType { get; set; }
        /// <summary>
        /// These reference fields are plain public fields, not properties. Each derived getter
        /// above and below reads one of them and falls back when it is null.
        /// </summary>
        public RowDonHangBan RefDHB;
        public RowKhachHang RefKhachHang;
        public RowKhachHang RefNVLap;
        public RowKhachHang RefNVKD;
        public RowKhachHang RefNVGiaoHang;
        public RowHangHoa RefHangHoa;
        public RowKho RefKho;
        public RowDvt RefDVT;
        public RowDvt RefDVTCW;
        public RowSLDonHangBan RefSLDHB;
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
        public bool GHang { get; set; }
        public double SLGHang { get; set; }
        public double SLCWGHang { get; set; }
        /// <summary>
        /// All remaining, invoiced and related quantities read through RefSLDHB and return 0 when
        /// no summary row is attached.
        /// </summary>
        public double SoLuongCL { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongCL; }
        public double SoLuongCWCL { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongCWCL; }
        public double SoLuongM2CL { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongM2CL; }
        public double SoLuongHDB { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongHDB; }
        public double SoLuongCWHDB { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongCWHDB; }
        public double SoLuongM2HDB { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongM2HDB; }
        public double SoLuongDHM { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongDHM; }
        public double SoLuongCWDHM { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongCWDHM; }
        public double SoLuongM2DHM { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongM2DHM; }
        public double SoLuongHDM { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongHDM; }
        public double SoLuongCWHDM { get => RefSLDHB == null ? 0 : RefSLDHB.SoLuongCWHDM; }
        /// <summary>
        /// Returns "Red" only when a summary exists and its remaining quantity SoLuongCL is above
        /// zero. For example, SoLuongCL 2 gives "Red", while 0 or -1 gives "" and no summary also
        /// gives "".
        /// </summary>
        public string Color { get => RefSLDHB == null ? "" : RefSLDHB.SoLuongCL > 0 ? "Red" : ""; }
    }
}
