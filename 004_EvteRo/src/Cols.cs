/*
 * Holds the column-name strings that the importer and other code use to read and write DataRow
 * cells, so each column name is spelled in one place. Almost every field's value is its own
 * identifier, so changing a value renames that column for every user of the field. The exceptions
 * are Id, Id1 and Id2, which repeat ID, ID1 and ID2; MoHinhgia, which repeats MoHinhGia; and the
 * last four fields, which hold sheet header texts with spaces and diacritics.
 */
namespace EvteRo
{ 
    public static partial class Cols
    {
        /// <summary>
        /// Like most fields here these are static readonly, so their values are read at run time
        /// and cannot serve as switch case labels or attribute arguments.
        /// </summary>
        public static readonly string TrangThaiCT = "TrangThaiCT";

        public static readonly string LoaiCT = "LoaiCT";

        public static readonly string LoaiNX = "LoaiNX";
        
        /// <summary>
        /// FormImport reads the Code and Name columns of the unit list through string literals, not
        /// through these fields, so changing these values does not change that lookup.
        /// </summary>
        public static readonly string ID = "ID";

        public static readonly string Code = "Code";

        public static readonly string Name = "Name";

        /// <summary>
        /// IDItemReft, ID1Ref/ID2Ref and ID1Reft/ID2Reft are different strings, so each names its
        /// own column, and a lookup with one spelling never finds a column named with another.
        /// </summary>
        public static readonly string IDItemReft = "IDItemReft";

        /// <summary>
        /// FormImport writes its own ID1 property into this column of every row it imports.
        /// </summary>
        public static readonly string ID1 = "ID1";

        public static readonly string ID2 = "ID2";

        /// <summary>
        /// SoLuong, GiaVon, DonGia, DVT and GiaBan are the only const fields here. Their values are
        /// copied into calling assemblies at compile time, so a changed value reaches those
        /// assemblies only after they are rebuilt. These five are also the only ones usable where
        /// C# requires a constant.
        /// </summary>
        public const string SoLuong = "SoLuong";

        public static readonly string TrongLuong = "TrongLuong";

        public static readonly string SoLuongCW = "SoLuongCW";

        public static readonly string SoLuongM = "SoLuongM";

        public static readonly string SoLuongM2 = "SoLuongM2";

        public static readonly string SoLuongM3 = "SoLuongM3";

        /// <summary>
        /// SLCLai and LSCLai further down are distinct strings and name separate columns.
        /// </summary>
        public static readonly string SLCLai = "SLCLai";

        public static readonly string SLXuat = "SLXuat";

        public static readonly string SLTonToiThieu = "SLTonToiThieu";

        public static readonly string MinQty = "MinQty";

        public static readonly string SoLot = "SoLot";

        public static readonly string HanDung = "HanDung";

        public static readonly string IdLot = "IdLot";

        /// <summary>
        /// The importer drops a sheet row only when both MaHang and MaBienThe are empty. When
        /// MaHang is empty it uses MaBienThe as the item code, and it then writes the chosen code
        /// into both columns.
        /// </summary>
        public static readonly string MaBienThe = "MaBienThe";

        /// <summary>
        /// The importer compares this code, trimmed and upper-cased, with both MaHang and MaHang2
        /// of the item table. The filter is built from string literals, not from these fields.
        /// </summary>
        public static readonly string MaHang = "MaHang";

        /// <summary>
        /// On an imported row this value is copied from the matched item, not from the sheet.
        /// </summary>
        public static readonly string MaHang2 = "MaHang2";

        public static readonly string MaBarCode = "MaBarCode";

        public static readonly string MaNVL = "MaNVL";

        public static readonly string MaTP = "MaTP";

        /// <summary>
        /// An imported row keeps the sheet's MaKho when it is non-empty; otherwise it takes the
        /// matched item's WarehouseID.
        /// </summary>
        public static readonly string MaKho = "MaKho";

        public static readonly string ViTriKho = "ViTriKho";

        public static readonly string TenKho = "TenKho";

        public static readonly string ID1Ref = "ID1Ref";
        
        public static readonly string ID2Ref = "ID2Ref";
        
        public static readonly string Status = "Status";

        /// <summary>
        /// The importer reads the price from the first of DonGia, GiaBan and GiaVon that the target
        /// table has as a column, then writes that one value into all three. For example, if the
        /// target has DonGia and the sheet's DonGia is 120, then DonGia, GiaBan and GiaVon all
        /// become 120.
        /// </summary>
        public const string GiaVon = "GiaVon";

        public const string DonGia = "DonGia";

        public static readonly string DonGiaDa = "DonGiaDa";

        public static readonly string DonGiaGiaCong = "DonGiaGiaCong";

        public static readonly string DonGiaDanhBong = "DonGiaDanhBong";

        public static readonly string ThanhTienDa = "ThanhTienDa";

        public static readonly string ThanhTienGiaCong = "ThanhTienGiaCong";

        public static readonly string ThanhTienDanhBong = "ThanhTienDanhBong";

        /// <summary>
        /// The importer keeps a nonzero ThanhTien or TienHang from the sheet and computes it with
        /// PosExp only when the value is 0.
        /// </summary>
        public static readonly string ThanhTien = "ThanhTien";

        /// <summary>
        /// The importer takes the unit from MaDVT and falls back to TenDVT. It stores that code in
        /// MaDVT.
        /// </summary>
        public static readonly string MaDVT = "MaDVT";

        public static readonly string MaDVTCW = "MaDVTCW";

        /// <summary>
        /// On import, DVT and TenDVT both receive the unit's Name from the unit list, or the code
        /// itself when no entry matches.
        /// </summary>
        public static readonly string TenDVT = "TenDVT";

        /// <summary>
        /// The importer's item filter also compares against DVT and TenDVT through literals, so
        /// changing these values would not change that filter.
        /// </summary>
        public const string DVT = "DVT";

        public static readonly string MaNhom = "MaNhom";

        public static readonly string MaNhomCha = "MaNhomCha";

        public static readonly string MaBoPhan = "MaBoPhan";

        /// <summary>
        /// Every imported row gets 0 here.
        /// </summary>
        public static readonly string Huy = "Huy";

        public static readonly string ThuChi = "ThuChi";

        public static readonly string MaNVKD = "MaNVKD";

        public static readonly string ThueSuat = "ThueSuat";

        public static readonly string DienThoai = "DienThoai";

        public static readonly string DiaChi = "DiaChi";

        public static readonly string DebtLimitDay = "DebtLimitDay";

        public static readonly string DcGiaoHang = "DcGiaoHang";

        public static readonly string NguoiLienHe = "NguoiLienHe";

        public static readonly string MaKH = "MaKH";

        public static readonly string MaDA = "MaDA";

        public static readonly string NguoiNop = "NguoiNop";

        public static readonly string TienCocDonHang = "TienCocDonHang";

        public static readonly string TienCoc = "TienCoc";

        public static readonly string TienHang = "TienHang";

        public static readonly string TienCK = "TienCK";

        public static readonly string TienCK2 = "TienCK2";

        public static readonly string GhiChu = "GhiChu";

        public static readonly string TenHang2 = "TenHang2";

        /// <summary>
        /// The importer fills this from the matched item's TenHang_V only when the sheet leaves it
        /// empty.
        /// </summary>
        public static readonly string TenHang = "TenHang";

        public static readonly string KhuyenMai = "KhuyenMai";

        public const string GiaBan = "GiaBan";

        public static readonly string UpdateCK = "UpdateCK";

        public static readonly string UpdateGia = "UpdateGia";

        public static readonly string TuGiaTri = "TuGiaTri";

        public static readonly string DenGiaTri = "DenGiaTri";

        public static readonly string ColApDungGT = "ColApDungGT";

        public static readonly string CK = "CK";

        public static readonly string CK2 = "CK2";

        public static readonly string STCK = "STCK";

        public static readonly string TyLeVAT = "TyLeVAT";

        public static readonly string TienVAT = "TienVAT";

        public static readonly string MaBG = "MaBG";

        public static readonly string NgayLap = "NgayLap";

        public static readonly string NgayHT = "NgayHT";

        public static readonly string NoCu = "NoCu";

        public static readonly string MaHopDong = "MaHopDong";

        public static readonly string MaTheVip = "MaTheVip";

        public static readonly string TenKH = "TenKH";

        public static readonly string DoDai = "DoDai";

        public static readonly string DoRong = "DoRong";

        public static readonly string MoHinhGia = "MoHinhGia";

        /// <summary>
        /// When an imported row has a CongThuc, taken from the sheet or else from the item, SoLuong
        /// is recomputed from it by PosExp.Evaluate. This overwrites any quantity given in the
        /// sheet.
        /// </summary>
        public static readonly string CongThuc = "CongThuc";

        public static readonly string DoDay = "DoDay";

        /// <summary>
        /// The importer takes this from the matched item when the sheet's value is 0.
        /// </summary>
        public static readonly string HSQDCW = "HSQDCW";

        public static readonly string DonGiaVC = "DonGiaVC";

        public static readonly string ThanhTienVC = "ThanhTienVC";

        public static readonly string ThanhTienGC = "ThanhTienGC";

        public static readonly string MaTuyenGH = "MaTuyenGH";

        public static readonly string DonGiaXN = "DonGiaXN";

        public static readonly string LoaiXe = "LoaiXe";

        public static readonly string SoXe = "SoXe";

        public static readonly string SoMooc = "SoMooc";

        public static readonly string XeNgoai = "XeNgoai";

        public static readonly string NhaXe = "NhaXe";

        public static readonly string TaiXe = "TaiXe";

        public static readonly string PhuXe = "PhuXe";

        public static readonly string ApGiaDHVC = "ApGiaDHVC";

        public static readonly string MaPhi = "MaPhi";

        public static readonly string NgayDi = "NgayDi";

        public static readonly string NgayVe = "NgayVe";

        public static readonly string SoCont = "SoCont";

        public static readonly string SoSeal = "SoSeal";

        public static readonly string SoToKhai = "SoToKhai";

        public static readonly string TienDauDM = "TienDauDM";

        public static readonly string BangGiaVC = "BangGiaVC";

        public static readonly string LoaiDHVC = "LoaiDHVC";

        public static readonly string TenMau = "TenMau";

        public static readonly string TenSize = "TenSize";

        public static readonly string Mau = "Mau";

        public static readonly string Size = "Size";

        public static readonly string MaMau = "MaMau";

        public static readonly string MaSize = "MaSize";

        public static readonly string DonGiaNet = "DonGiaNet";

        public static readonly string GiaBanSi = "GiaBanSi";

        public static readonly string GiaTruoc = "GiaTruoc";

        public static readonly string KhongApLaiGiaVon = "KhongApLaiGiaVon";

        public static readonly string MoTa = "MoTa";

        public static readonly string QuiCach = "QuiCach";

        /// <summary>
        /// The importer zeroes this column through the literal "STTien", not through this field.
        /// </summary>
        public static readonly string STTien = "STTien";

        public static readonly string TenQuyCach = "TenQuyCach";

        public static readonly string ThanhTienCP = "ThanhTienCP";

        public static readonly string ThanhTienDV = "ThanhTienDV";

        public static readonly string CKGiaBan = "CKGiaBan";

        public static readonly string Cao = "Cao";

        public static readonly string ChiPhi = "ChiPhi";

        public static readonly string Dai = "Dai";

        public static readonly string DienGiai = "DienGiai";

        public static readonly string DonGiaGC = "DonGiaGC";

        public static readonly string DonGiaTX = "DonGiaTX";

        public static readonly string Field1 = "Field1";

        public static readonly string Field2 = "Field2";

        public static readonly string Field4 = "Field4";

        public static readonly string GiaBanLe = "GiaBanLe";

        public static readonly string HSDVTCB = "HSDVTCB";

        public static readonly string ID1Reft = "ID1Reft";

        public static readonly string ID2Reft = "ID2Reft";

        public static readonly string KhoNhap = "KhoNhap";

        public static readonly string KhoiLuongM = "KhoiLuongM";

        public static readonly string KhoiLuongM2 = "KhoiLuongM2";

        public static readonly string KhoiLuongM3 = "KhoiLuongM3";

        public static readonly string LSCLai = "LSCLai";

        public static readonly string MaCNBP = "MaCNBP";

        public static readonly string MaKhoN = "MaKhoN";

        public static readonly string MaKhoX = "MaKhoX";

        public static readonly string MaNVLap = "MaNVLap";

        public static readonly string MaPhieu2 = "MaPhieu2";

        public static readonly string MaTien = "MaTien";

        public static readonly string MaXe = "MaXe";

        public static readonly string NVKD = "NVKD";

        public static readonly string NVLP = "NVLP";

        public static readonly string NgayGiao = "NgayGiao";

        public static readonly string NgayXuatKho = "NgayXuatKho";

        public static readonly string NgayXuatXuong = "NgayXuatXuong";

        public static readonly string Nhom = "Nhom";

        public static readonly string NoiDungGiayTo = "NoiDungGiayTo";

        public static readonly string Num1 = "Num1";

        public static readonly string Num2 = "Num2";

        public static readonly string Num3 = "Num3";

        public static readonly string Num4 = "Num4";

        public static readonly string Num5 = "Num5";

        public static readonly string QuyCach = "QuyCach";

        public static readonly string QuyTrinhSX = "QuyTrinhSX";

        public static readonly string SLN = "SLN";

        public static readonly string SLX = "SLX";

        public static readonly string SalesChannelID = "SalesChannelID";

        public static readonly string SalesOriginID = "SalesOriginID";

        public static readonly string SalesSegmentID = "SalesSegmentID";

        public static readonly string SalesSupervisorID = "SalesSupervisorID";

        public static readonly string SoCauKien = "SoCauKien";

        public static readonly string SoLuongCG = "SoLuongCG";

        public static readonly string SoLuongDaSX = "SoLuongDaSX";

        public static readonly string SoLuongGC = "SoLuongGC";

        public static readonly string SoNgayTT = "SoNgayTT";

        public static readonly string TenHD = "TenHD";

        public static readonly string TenKH_V = "TenKH_V";

        public static readonly string TenNVGH = "TenNVGH";

        public static readonly string TenNVKD = "TenNVKD";

        public static readonly string TenNVLap = "TenNVLap";

        public static readonly string TienBangChu = "TienBangChu";

        public static readonly string TienCKInfo = "TienCKInfo";

        public static readonly string TienCKMaster = "TienCKMaster";

        public static readonly string TienPhaiThu = "TienPhaiThu";

        public static readonly string TienPhaiThuBangChu = "TienPhaiThuBangChu";

        public static readonly string TienPhaiTra2BangChu = "TienPhaiTra2BangChu";

        public static readonly string TienThue = "TienThue";

        public static readonly string TongTien = "TongTien";

        public static readonly string TongTienBangChu = "TongTienBangChu";

        public static readonly string TongTienCoNoCu = "TongTienCoNoCu";

        public static readonly string TongTienCoNoCuBangChu = "TongTienCoNoCuBangChu";

        public static readonly string TongTienPhaiTra = "TongTienPhaiTra";

        public static readonly string TongTienPhaiTra2 = "TongTienPhaiTra2";

        public static readonly string TyGia = "TyGia";

        public static readonly string TyleThue = "TyleThue";

        /// <summary>
        /// Holds the same text as MoHinhGia, so code using either field reads the same column.
        /// </summary>
        public static readonly string MoHinhgia = "MoHinhGia";

        /// <summary>
        /// Id, Id1 and Id2 spell the key columns ID, ID1 and ID2 (DataTable column lookups ignore
        /// case).
        /// </summary>
        public static readonly string Id = "ID";

        public static readonly string Id1 = "ID1";

        public static readonly string Id2 = "ID2";

        /// <summary>
        /// Header texts of the quotation / settlement sheets (compared with Is, which ignores case
        /// and surrounding spaces).
        /// </summary>
        public static readonly string ĐộDai = "Độ Dài";

        public static readonly string ĐộRong = "Độ Rộng";

        public static readonly string ĐộDay = "Độ Dày";

        public static readonly string ĐơnViTính = "Đơn Vị Tính";
    }
}
