namespace PrineVo {
    /// <summary>
    /// Status codes are strings and do not follow workflow order: "1" means cancelled and "2" means
    /// paid. The fields are static and not readonly.
    /// </summary>
    public class TrangThaiHoaDonBan {
        /// <summary>
        /// giao dich trang thai chua thanh toan
        /// </summary>
        public static string ChuaThanhToan = "0";
        /// <summary>
        /// giao dich trang thai da thanh toan
        /// </summary>
        public static string DaThanhToan = "2";
        /// <summary>
        /// giao dich trang thai giao dich bi huy
        /// </summary>
        public static string GiaoDichBiHuy = "1";
        /// <summary>
        /// giao dich trang thai cho thanh toan (thu no sau - sau nay khach quay lai thanh toan)
        /// </summary>
        public static string ChoThanhToan = "4";
    }
}
