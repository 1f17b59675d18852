/*
 * Holds the user-facing license message texts as static read-only strings. NotRegister and
 * ChangedCompany are format strings whose {0} slot takes a contact, and they must be filled with
 * one argument. The trial title and message are shown as they stand.
 */
namespace TalriRo.Check
{
    public class CheckerMsg
    {
        public static readonly string NotRegister = "Thông tin đăng ký không đúng, vui lòng liên hệ [{0}] để được hỗ trợ.";
        public static readonly string ChangedCompany = "Bạn đã thay đổi thông tin đăng ký bản quyền, vui lòng liên hệ [{0}] để được hỗ trợ.";
        public static readonly string TrialTitle = "Quý khách đang sử dụng phiên bản miễn phí";

        /// <summary>
        /// The lines are joined with \r\n, so the text breaks as written in Windows text controls;
        /// keep that separator when editing.
        /// </summary>
        public static readonly string TrialMessage = "Quý khách đang sử dụng phiên bản miễn phí.\r\n" +
            "   Để nâng cấp lên phiên bản thương mại, Quý khách vui lòng liên hệ\r\n" +
            "\r\n" +
            " 0900.000.001(Mr.An) - 0900.000.002 (Mr.Bình)\r\n" +
            "\r\n" +
            "Hoặc liên hệ tại https://www.company.example, email tới support@company.example\r\n" +
            "\r\n" +
            "   Phiên bản thương mại:\r\n" +
            "  => Được ưu tiên hỗ trợ.\r\n" +
            "  => Hỗ trợ từ 8->22h cả T7 & CN\r\n" +
            "  => Được bảo hành dữ liệu khi xảy ra sự cố.\r\n" +
            "\r\n" +
            "   Cám ơn quý khách đã sử dụng Phần mềm Sydara!\r\n" +
            "     (Nhấp đúp chuột để đóng thông báo này)";
    }
}
