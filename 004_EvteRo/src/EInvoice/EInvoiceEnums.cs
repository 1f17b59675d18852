namespace EvteRo.EInvoice
{
    /// <summary>
    /// Loại dữ liệu nguồn của queue/kết quả phát hành MISA.
    /// </summary>
    public static class EInvoiceSourceTables
    {
        public const string HoaDonBan = "S04T_HOADONBAN_INFO";
    }

    /// <summary>
    /// Backed by short with explicit values, so adding members leaves existing numbers unchanged.
    /// </summary>
    public enum EInvoicePublishStatus : short
    {
        DangGui = 0,
        ChoPhatHanh = 1,
        DaPhatHanh = 2,
        LoiGui = 3,
        DaXoaNhap = 4,
        DaXoaBo = 5,
        /// <summary>The draft is gone from the portal; its slips are released to be issued again.</summary>
        PhieuXuatLai = 6
    }

    /// <summary>
    /// Starts at 1, so default(EInvoiceLineKind), which is 0, matches no member.
    /// </summary>
    public enum EInvoiceLineKind : short
    {
        HangHoa = 1,
        KhuyenMai = 2,
        ChietKhau = 3,
        GhiChu = 4
    }

    /// <summary>
    /// Quan hệ thay thế/điều chỉnh MISA.
    /// </summary>
    public enum EInvoiceReferenceType : short
    {
        /// <summary>
        /// Goc is 0, so an unset reference type means an original invoice.
        /// </summary>
        Goc = 0,
        ThayThe = 1,
        DieuChinh = 2
    }

    /// <summary>
    /// Các chế độ phát hành được adapter thống nhất hiểu.
    /// </summary>
    public static class EInvoiceIssueMode
    {
        /// <summary>
        /// Modes are upper-case string codes, not enum numbers.
        /// </summary>
        public const string Draft = "DRAFT";
        public const string Hsm = "HSM";
        public const string Mtt = "MTT";
        public const string Portal = "PORTAL";
    }
}
