/*
 * Defines the LiteDB document classes of the DataSync namespace: approvals, goods, sales and
 * purchase orders, cash vouchers, customer and supplier returns, purchase and sales invoices, and
 * the shared partner record EntityKhachHang. Each class implements IRow and keys its document on a
 * [BsonId] string (ID1, MaHang or MaKH). The codes the class stores, such as MaKH or MaNVLap, sit
 * beside reference members. Read-only display members like TenKH, TenNVKD or GiaLe read through
 * those references and return null or 0 when the reference is absent. Customers, suppliers,
 * employees and buyers all share the EntityKhachHang shape.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;


namespace EvteRo.DataSync
{
    #region Table

    /// <summary>
    /// Bảng Bảng ủy quyền
    /// </summary>
    [Serializable()]
    public class EntityAprrover : IRow
    {

        #region khởi tạo
        /// <summary>
        /// Empty, so a new instance has null strings and DateTime.MinValue dates until its
        /// properties are set.
        /// </summary>
        public EntityAprrover()
        {

        }
        #endregion

        #region Các thuộc tính
        /// <summary>
        /// Phiếu thay chon
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        /// <summary>
        /// Chi tiết tay chọn
        /// </summary>
        public string ID2 { get; set; }

        /// <summary>
        /// LoaiPhieu is free text, and nothing here restricts its values.
        /// </summary>
        public string LoaiPhieu { get; set; }
        /// <summary>
        /// Ngay lập
        /// </summary>
        public DateTime NgayLap { get; set; }
        /// <summary>
        /// Ngày hạch toán
        /// </summary>
        public DateTime NgayHT { get; set; }
        /// <summary>
        ///Người hủy
        /// </summary>
        public string UserHuy { get; set; }
        /// <summary>
        /// NgayHuy is a non-nullable DateTime, so a row that was never cancelled holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime NgayHuy { get; set; }


        #endregion
    }

    /// <summary>
    /// Bảng tương ứng với SysHangHoa 
    /// </summary>

    [Serializable()]
    public class EntityHangHoa : IRow
    {
        #region Các thuộc tính
        /// <summary>
        /// Mã hàng
        /// </summary>
        [BsonId]
        public string MaHang { get; set; }
        /// <summary>
        /// Mã vạch
        /// </summary>
        public string MaHang2 { get; set; }
        /// <summary>
        /// Tên hàng
        /// </summary>
        public string TenHang_V { get; set; }
        /// <summary>
        /// DVT holds the unit code as text, separate from RefDvt. Nothing here keeps the two in
        /// step.
        /// </summary>
        public string DVT { get; set; }
        /// <summary>
        /// Tham chiếu nhóm hàng
        /// </summary>
        [BsonRef("entityNhomHang")]
        public RowNhomHang RefNhom { get; set; }
        /// <summary>
        /// Tham chiếu DVT
        /// </summary>
        [BsonRef("entityDvt")]
        public RowDvt RefDvt { get; set; }
        /// <summary>
        /// Tên đơn vị
        /// </summary>
        public string TenDVT
        {
            // With [BsonRef], LiteDB stores only the referenced unit's id and collection name.
            // Unless the query Includes RefDvt, the loaded unit has only its id, so this returns
            // null, as it also does when RefDvt itself is null.
            get { return this.RefDvt?.TenDVT; }
        }
        /// <summary>
        /// Nhóm hàng
        /// </summary>
        public string NhomHang { get; set; }
        /// <summary>
        /// Tên nhóm hàng
        /// </summary>
        public string TenNhomHang
        {
            // NhomHang is the stored group code. TenNhomHang only has a value once RefNhom has
            // been loaded through Include.
            get { return this.RefNhom?.TenNhom; }
        }
        /// <summary>
        /// The three price references carry no [BsonRef], so each price item is mapped as a
        /// document embedded in the goods record rather than as a link.
        /// </summary>
        public RowGiaItem RefGiaSi { get; set; }
        public double GiaSi
        {
            get
            {
                // A missing price reads as 0. For example, RefGiaSi null gives GiaSi 0, while a
                // price item with Gia1 = 12500 gives 12500. An unset price therefore looks the
                // same as a zero price.
                return this.RefGiaSi == null ? 0 : this.RefGiaSi.Gia1;
            }

        }
        public RowGiaItem RefGiaLe { get; set; }
        public double GiaLe
        {
            get
            {
                // The retail price follows the same rule: Gia1 of RefGiaLe, or 0 without it.
                return this.RefGiaLe == null ? 0 : this.RefGiaLe.Gia1;
            }

        }
        public RowGiaItem RefGiaMua { get; set; }
        public double GiaMua
        {
            get
            {
                // The purchase price follows the same rule through RefGiaMua.
                return this.RefGiaMua == null ? 0 : this.RefGiaMua.Gia1;
            }

        }

        /// <summary>
        /// 0- Hang thuong, 2- Hang mua de ban
        /// </summary>
        public int LoaiHH { get; set; }
        /// <summary>
        /// 0-Hien thi, 1-An
        /// </summary>
        public int SuDung { get; set; }
        /// <summary>
        /// MoTa and the size, pricing-model and formula strings below are stored as plain text with
        /// no parsing here.
        /// </summary>
        public string MoTa { get; set; }
        /// <summary>
        /// Kho mac dinh
        /// </summary>
        public string WarehouseID { get; set; }
        /// <summary>
        /// Đơn vị tính chuẩn
        /// </summary>
        public string MaDVTCW { get; set; }
        /// <summary>
        /// Hệ số quy đổi đơn vị tính chuẩn
        /// </summary>
        public double HSQDCW { get; set; }
        /// <summary>
        /// Chiều dài
        /// </summary>
        public string ChieuDai { get; set; }
        /// <summary>
        /// Chiều rộng
        /// </summary>
        public string ChieuRong { get; set; }
        /// <summary>
        ///  theo DM
        /// </summary>
        public string MoHinhGia { get; set; }
        /// <summary>
        /// CongThuc is only a stored string, and nothing in this class evaluates it.
        /// </summary>
        public string CongThuc { get; set; }

        #endregion
    }

    #endregion
    #region Phiếu đặt hàng bán



    /// <summary>
    /// Bảng phiếu bán
    /// </summary>

    [Serializable()]
    public class EntityDonHangBan : IRow
    {
        /// <summary>
        /// These references are public fields, not properties. LiteDB's default mapper skips fields
        /// unless it is set to include them, so TenKH, TenNVKD and NVLapPhieu only have values when
        /// code assigns these fields.
        /// </summary>
        public EntityKhachHang RefKhachHang;
        public EntityKhachHang RefNVLap;
        public EntityKhachHang RefNVKD;

        #region Thuộc tính

        /// <summary>
        /// ID1 becomes the LiteDB _id, so inserting a second order with the same ID1 fails. ID2 is
        /// stored as an ordinary field.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public DateTime NgayGiao { get; set; }
        public string MaKH { get; set; }
        /// <summary>
        /// Computed on every read. It is null whenever RefKhachHang is unset, even if MaKH has a
        /// value.
        /// </summary>
        public string TenKH
        {
            get { return this.RefKhachHang?.TenKH_V; }
        }

        public string MaNVKD { get; set; }
        /// <summary>
        /// MaNVKD is the stored salesperson code. The name comes only from RefNVKD.
        /// </summary>
        public string TenNVKD
        {
            get { return this.RefNVKD?.TenKH_V; }
        }

        public string MaNVLap { get; set; }
        /// <summary>
        /// The clerk is also an EntityKhachHang, so employees and customers share one record type,
        /// told apart by its role flags.
        /// </summary>
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }



        public string NVGiaoHang { get; set; }
        public string DiaChi { get; set; }
        public string DcGiaoHang { get; set; }
        public string NguoiLienHe { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// Amounts are stored independently: no code here derives TongTien from TienHang, TienThue
        /// or the discount fields, so whoever fills them keeps them consistent.
        /// </summary>
        public double TienHang { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCoc { get; set; }
        public double TienCKMaster { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        public double TyGia { get; set; }
        /// <summary>
        /// ID1Ref and ID2Ref are plain strings naming a related voucher's keys. No reference
        /// attribute links them, so loading does not follow them.
        /// </summary>
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }

        /// <summary>
        /// ThueSuat is a string, so any tax calculation has to parse it first.
        /// </summary>
        public string ThueSuat { get; set; }
        /// <summary>
        /// Cancellation is only a flag, and the order stays in the collection when Huy is true.
        /// </summary>
        public bool Huy { get; set; }
        public bool AutoGHang { get; set; }
        public string LoaiCT { get; set; }
        public string MaKHTT { get; set; }
        public string MaTien { get; set; }
        public string TenHD { get; set; }
        /// <summary>
        /// NgayTT, like NgayGiao, is DateTime.MinValue when it was never set.
        /// </summary>
        public DateTime NgayTT { get; set; }
       
        #endregion
    }
    /// <summary>
    /// Bảng đơn hàng mua
    /// </summary>

    [Serializable()]
    public class EntityDonHangMua : IRow
    {

        public EntityKhachHang RefKhachHang;
        public EntityKhachHang RefNVLap;
        /// <summary>
        /// RefBuyer feeds NameBuyer, while Buyer holds the buyer's code as text.
        /// </summary>
        public EntityKhachHang RefBuyer;
        #region Thuộc tính
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string TenHD { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public DateTime NgayGiao { get; set; }
        public string MaKH { get; set; }
        public string TenKH
        {
            get { return this.RefKhachHang?.TenKH_V; }
        }

        public string MaNVLap { get; set; }
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }


        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }


        /// <summary>
        /// Buyer is a code kept apart from RefBuyer. Setting one does not change the other.
        /// </summary>
        public string Buyer { get; set; }

        public string NameBuyer
        {
            get { return this.RefBuyer?.TenKH_V; }
        }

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
        /// NgayKHTT and the closing date below are non-nullable, so "not set" appears as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime NgayKHTT { get; set; }
        public string MaHopDong { get; set; }
        public string MaDA { get; set; }

        public string MaXe { get; set; }

        /// <summary>
        /// Closing is recorded like cancellation, with a user code and a date, and neither is
        /// filled in by this class.
        /// </summary>
        public string UserDong { get; set; }
        public DateTime NgayDong { get; set; }

        #endregion
    }

    #endregion

    #region Phiếu thu chi
    /// <summary>
    /// Bảng phiếu thu chi
    /// </summary>
    [Serializable()]
    public class EntityThuChiTien : IRow
    {
        #region khởi tạo
        /// <summary>
        /// These are fields declared inside the constructor region. With no constructor written,
        /// the default one leaves all four references null.
        /// </summary>
        public EntityKhachHang RefNV;
        public EntityKhachHang RefNVLap;
        public EntityKhachHang RefNVKD;
        public EntityKhachHang RefKhachHang;


        #endregion

        #region Thuộc tính
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string LoaiPhieu { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaNV { get; set; }
        /// <summary>
        /// Single-line form of the same null-propagating lookup. It gives null when RefNV is
        /// missing.
        /// </summary>
        public string TenNV { get { return this.RefNV?.TenKH_V; } }

        public string MaNVLap { get; set; }
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }
        /// <summary>
        /// Here the salesperson code is NVKD rather than MaNVKD as in the order classes. TenNVKD
        /// still reads RefNVKD.
        /// </summary>
        public string NVKD { get; set; }
        public string TenNVKD
        {
            get { return this.RefNVKD?.TenKH_V; }
        }


        public string HinhThuc { get; set; }
        public string MaKH { get; set; }
        public string TenKH { get { return this.RefKhachHang?.TenKH_V; } }

        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public string NguoiNop { get; set; }
        public string NguoiLienHe { get; set; }
        public string LyDo { get; set; }
        public string ThueSuat { get; set; }
        public double TienThue { get; set; }
        /// <summary>
        /// TongTien, TongThanhToan and TienPhanBo are separate stored values, and nothing here
        /// checks one against another.
        /// </summary>
        public double TongTien { get; set; }
        public double TongThanhToan { get; set; }
        public double TienPhanBo { get; set; }
        /// <summary>
        /// ThuChi is a free string marking the voucher's direction, and no enum or check limits it
        /// here.
        /// </summary>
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
        public DateTime NgayHuy { get; set; }
        #endregion
    }
    #endregion

    #region Phiếu trả khách hàng
    /// <summary>
    /// Bảng phiếu trả khách hàng
    /// </summary>
    [Serializable()]
    public class EntityPhieuTraKH : IRow
    {
        /// <summary>
        /// Same reference pattern as the sales order: clerk, salesperson and customer, each
        /// resolved through TenKH_V.
        /// </summary>
        public EntityKhachHang RefNVLap;
        public EntityKhachHang RefNVKD;
        public EntityKhachHang RefKhachHang;

        #region Thuộc tính

        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaNVLap { get; set; }
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }

        public string MaNVKD { get; set; }
        public string TenNVKD
        {
            get { return this.RefNVKD?.TenKH_V; }
        }

        public string MaKH { get; set; }
        public string TenKH
        {
            get { return this.RefKhachHang?.TenKH_V; }
        }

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
        /// <summary>
        /// Invoice number, date and series are stored as given. NgayHoaDon is DateTime.MinValue
        /// when absent.
        /// </summary>
        public string SoHoaDon { get; set; }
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

        #endregion
    }

    #endregion

    #region Phiếu trả Nhà cung cấp
    /// <summary>
    /// Bảng phiếu trả nhà cung cấp
    /// </summary>
    [Serializable()]
    public class EntityPhieuTraNCC : IRow
    {
        /// <summary>
        /// Only the clerk and the partner are referenced. The partner still uses MaKH and
        /// EntityKhachHang, so a supplier is the same record type as a customer.
        /// </summary>
        public EntityKhachHang RefNVLap;
        public EntityKhachHang RefKhachHang;
        #region Thuộc tính

        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaNVLap { get; set; }
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }

        public string MaKH { get; set; }
        public string TenKH
        {
            get { return this.RefKhachHang?.TenKH_V; }
        }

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

        #endregion
    }

    #endregion

    #region Hóa đơn mua
    /// <summary>
    /// Bảng hóa đơn mua
    /// </summary>

    [Serializable()]
    public class EntityHoaDonMua : IRow
    {
        /// <summary>
        /// Same three-reference layout as EntityDonHangMua, with RefBuyer behind NameBuyer.
        /// </summary>
        public EntityKhachHang RefKhachHang;
        public EntityKhachHang RefNVLap;
        public EntityKhachHang RefBuyer;


        #region Thuộc tính
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaKH { get; set; }
        public string TenKH
        {
            get { return this.RefKhachHang?.TenKH_V; }
        }

        public string Buyer { get; set; }

        public string NameBuyer
        {
            get { return this.RefBuyer?.TenKH_V; }
        }

        public string MaNVLap { get; set; }
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }



        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public double TienHang { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCKMaster { get; set; }
        public double CK { get; set; }
        public double TienCK { get; set; }
        /// <summary>
        /// ChiPhi is an extra cost amount stored alongside the totals. It is not added into
        /// TongTien here.
        /// </summary>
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

        public DateTime NgayKHTT { get; set; }
        public string MaTien { get; set; }
        public DateTime NgayHoaDon { get; set; }
        public string MaHopDong { get; set; }
        public string MaDA { get; set; }

        public string MaXe { get; set; }
        /// <summary>
        /// DonDatHang is a plain string holding the order's key, not a LiteDB reference.
        /// </summary>
        public string DonDatHang { get; set; }
        public string NguoiLienHe { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }

        #endregion
    }

    #endregion

    #region Hóa đơn bán

    /// <summary>
    /// Bảng phiếu bán
    /// </summary>

    [Serializable()]
    public class EntityHoaDonSi : IRow
    {

        /// <summary>
        /// Four partner references, including the delivery person used by TenNVGiaoHang.
        /// </summary>
        public EntityKhachHang RefKhachHang;
        public EntityKhachHang RefNVLap;
        public EntityKhachHang RefNVKD;
        public EntityKhachHang RefNVGiaoHang;

        /// <summary>
        /// This receivable row is a public field assigned by the caller. The computed members in
        /// the region below fall back to 0 or "" when it is null.
        /// </summary>
        public RowCNPhaiThu RefCNPhaiThu;


        /// <summary>
        /// The RefSysList row supplies the colour and display name for the TrangThaiCT status code.
        /// </summary>
        public RowSysList RefSysList;


        #region Thuộc tính
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaKH { get; set; }
        /// <summary>
        /// MaKH2 is a second customer code kept as text. TenKH still reads only RefKhachHang.
        /// </summary>
        public string MaKH2 { get; set; }
        public string TenKH
        {
            get { return this.RefKhachHang?.TenKH_V; }
        }

        public string MaNVKD { get; set; }
        public string TenNVKD
        {
            get { return this.RefNVKD?.TenKH_V; }
        }

        public string MaNVLap { get; set; }
        public string NVLapPhieu
        {
            get { return this.RefNVLap?.TenKH_V; }
        }


        public string NVGiaoHang { get; set; }

        public string TenNVGiaoHang
        {
            get { return this.RefNVGiaoHang?.TenKH_V; }
        }

        public string DiaChi { get; set; }
        public string DcGiaoHang { get; set; }
        public string DienThoai { get; set; }
        public string GhiChu { get; set; }
        public double TienHang { get; set; }
        public double TienThue { get; set; }
        public double TongTien { get; set; }
        public double TienCKMaster { get; set; }
        /// <summary>
        /// TienChuyenNo is stored independently of TienConNo, which comes from the receivable row.
        /// </summary>
        public double TienChuyenNo { get; set; }
        public double CK { get; set; }

        public double TienCK { get; set; }
        public double ChiPhi { get; set; }
        /// <summary>
        /// Nợ phát sinh trước khi lập HD
        /// </summary>
        public double NoCu { get; set; }
        /// <summary>
        /// TyGia has no default other than 0, so a caller converting amounts must handle a zero
        /// rate.
        /// </summary>
        public double TyGia { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaKho { get; set; }
        public string TrangThaiCT { get; set; }
        public string ThueSuat { get; set; }
        /// <summary>
        /// Chi tiết theo số lượng cho bán lẻ
        /// </summary>
        public bool SiLe { get; set; }

        public bool Huy { get; set; }
        public string LoaiCT { get; set; }


        public string SoHoaDon { get; set; }
        public string SoSeri { get; set; }
        public string MaKHTT { get; set; }
        public string MaTien { get; set; }
        public DateTime NgayHoaDon { get; set; }
        public DateTime NgayKHTT { get; set; }

        #endregion

        #region tính toán
        /// <summary>
        /// Số tiền đã trả
        /// </summary>
        public double TienDaTra
        {
            get
            {
                // Reads 0 without a receivable row, so an invoice whose RefCNPhaiThu was never
                // attached shows nothing paid.
                return this.RefCNPhaiThu == null ? 0 : this.RefCNPhaiThu.TienDaTra;
            }
        }

        public double TienConNo
        {
            get
            {
                // Also 0 without a receivable row, so such an invoice shows no outstanding debt
                // either.
                return this.RefCNPhaiThu == null ? 0 : this.RefCNPhaiThu.TienConNo;
            }
        }
        public string ColorTienNo
        {
            get
            {
                return this.RefCNPhaiThu == null ? "" : Fields.ToDouble(this.RefCNPhaiThu.TienConNo) > 0 ? "Orange" : "";
            }
        }

        public string TrangThaiCTColor
        {
            get
            {
                // Null when no status row is attached, unlike the money members, which fall back
                // to 0.
                return this.RefSysList?.MaMau;
            }

        }
        public string TenTrangThai
        {
            get
            {
                return this.RefSysList?.ListName;
            }

        }
        public string NhomKH
        {
            get
            {
                // Reads the group code through the customer reference, so it is null when
                // RefKhachHang is missing.
                return this.RefKhachHang?.NhomKH;
            }

        }
        public string TenNhomKH
        {
            get
            {
                // Goes two levels deep, through RefKhachHang and then its RefNhomKH, and is null
                // if either one is missing or not loaded.
                return this.RefKhachHang?.TenNhomKH;
            }

        }
        #endregion
    }
    #endregion

    #region Khách hàng

    /// <summary>
    /// Bảng danh sách khách hàng
    /// </summary>
    [Serializable()]
    public class EntityKhachHang : IRow
    {
        #region Thuộc tính
        /// <summary>
        /// Mã khách hàng đồng thời là BsonId
        /// </summary>
        [BsonId]
        public string MaKH { get; set; }
        /// <summary>
        /// TenKH_V is the name that every other entity's customer or staff name property reads
        /// through its EntityKhachHang reference.
        /// </summary>
        public string TenKH_V { get; set; }
        /// <summary>
        /// SuDung is a bool here, while EntityHangHoa stores its SuDung as an int code.
        /// </summary>
        public bool SuDung { get; set; }
        public DateTime NgayTao { get; set; }
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string MST { get; set; }
        public string LoaiKH { get; set; }
        /// <summary>
        /// NhomKH is the stored group code. RefNhomKH is the [BsonRef] link, saved as id and
        /// collection, so TenNhomKH is null unless the query Includes it.
        /// </summary>
        public string NhomKH { get; set; }
        /// <summary>
        /// Tham chiếu đến nhóm khách hàng
        /// </summary>
        [BsonRef("entityNhomKhachHang")]
        public EntityNhomKhachHang RefNhomKH { get; set; }

        /// <summary>
        /// Tên nhóm khách hàng
        /// </summary>
        public string TenNhomKH { get { return this.RefNhomKH?.TenNhom_V; } }
        public string MaBoPhan { get; set; }
        public string MoTa { get; set; }
        /// <summary>
        /// SinhNhat and NgayTao are non-nullable, so an unknown date is DateTime.MinValue.
        /// </summary>
        public DateTime SinhNhat { get; set; }
        public double ChiTieuDoanhSo { get; set; }
        
        public string MaBG { get; set; }
        /// <summary>
        /// Kiểm tra có được phép bán khi quá hạn mức công nợ
        /// </summary>
        public bool CheckDebtLimit { get; set; }
        /// <summary>
        /// Hạn mức công nợ
        /// </summary>
        public double DebtLimitAmt { get; set; }
        /// <summary>
        /// Thời gian tính hạn mức công nợ
        /// </summary>
        public int DebtLimitDay { get; set; }
        /// <summary>
        /// OrderDeadline is an integer with no unit stated here, and it is 0 when unset.
        /// </summary>
        public int OrderDeadline { get; set; }
        /// <summary>
        /// The role flags are independent booleans that all default to false, so one record can be
        /// customer, supplier and employee at once.
        /// </summary>
        public bool IsKH { get; set; }

        /// <summary>
        /// Là nhà cung cấp
        /// </summary>
        public bool IsNCC { get; set; }
        /// <summary>
        /// Là nhân viên
        /// </summary>
        public bool IsNV { get; set; }


        /// <summary>
        /// Là nhân viên phu trách bán hàng
        /// </summary>
        public bool IsNVBH { get; set; }
        /// <summary>
        /// Là tài khoản ngân hàng
        /// </summary>
        public bool IsNH { get; set; }

        /// <summary>
        /// Là quả lý bán hàng....
        /// </summary>
        public bool IsQLBanHang { get; set; }

        /// <summary>
        /// xoá
        /// </summary>
        public bool Huy { get; set; }
        /// <summary>
        /// Là tài xế
        /// </summary>
        public bool IsTaiXe { get; set; }


        /// <summary>
        /// UserHuy, Huy and NgayHuy are separate properties, and nothing here sets one when another
        /// changes.
        /// </summary>
        public string UserHuy { get; set; }

        /// <summary>
        /// Mã khách hàng thanh toán
        /// </summary>
        public string MaKHTT { get; set; }
        /// <summary>
        /// Phuorn thucs thanh toan
        /// </summary>
        public string PmtMethodID { get; set; }
        /// <summary>
        /// Ngày hủy
        /// </summary>
        public DateTime NgayHuy { get; set; }

        /// <summary>
        /// Số CMTND
        /// </summary>
        public string SoCMND { get; set; }

        /// <summary>
        /// Ngày cấp
        /// </summary>
        public DateTime NgayCap { get; set; }

        /// <summary>
        /// Người tạo ra khách hàng
        /// </summary>
        public string NguoiTao { get; set; }
        /// <summary>
        /// Nơi cấp
        /// </summary>
        public string NoiCap { get; set; }

        #endregion
    }

    #endregion

}
