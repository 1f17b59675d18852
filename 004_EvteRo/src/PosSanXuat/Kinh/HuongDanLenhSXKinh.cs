/*
 * Supplies the user-guide sections for the glass production order screen as an ordered list of
 * HuongDanMuc, each a title plus text lines. The wording restates rules that LenhSXKinhService
 * applies: grinding plus tempering by default, drilling decided by the processing name, the Cắt →
 * Mài/Khoan → Tôi → Đóng kiện order, and completion once every sheet is packed. Changes to those
 * rules should be mirrored here.
 */
using PrineVo.Controls;
using System.Collections.Generic;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>Nội dung màn "Hướng dẫn sử dụng" của phân hệ Lệnh sản xuất kính.</summary>
    internal static class HuongDanLenhSXKinh
    {
        public static IList<HuongDanMuc> NoiDung()
        {
            // A new list is built on every call, so a caller that edits the returned list does not
            // change later results.
            var muc = new List<HuongDanMuc>();

            muc.Add(new HuongDanMuc("Chọn hóa đơn bán", new[]
            {
                "Bấm Thêm (F3), chọn ô \"Hóa đơn bán *\".",
                "- Chỉ lấy các dòng kính có dài và rộng.",
                "- Khách hàng, công trình, ngày giao tự điền theo hóa đơn, sửa lại nếu cần.",
                "- Mỗi hóa đơn chỉ có một lệnh; muốn lập lại thì hủy lệnh cũ trước."
            }));

            // The Quy trình line describes CongDoanTheoQuyTrinh. Explicit flags win, and a blank
            // process means grinding and tempering, with drilling when the processing code or name
            // contains khoan or khoét.
            muc.Add(new HuongDanMuc("Kiểm tra chi tiết từ hóa đơn", new[]
            {
                "- Số tấm lấy theo số lượng tấm trên hóa đơn, sửa được.",
                "- Cột \"Quy trình\": chọn quy trình gia công kính để tự đánh dấu Mài / Khoan / Tôi. Để trống thì mặc định mài + tôi, có khoan khi loại gia công có khoan / khoét.",
                "- Dòng không sản xuất: chọn dòng rồi bấm \"Bỏ dòng đang chọn\"."
            }));

            muc.Add(new HuongDanMuc("Lưu lệnh (F4)", new[]
            {
                "Khi lưu, mỗi tấm được cấp một mã tấm riêng và hiện ở bảng \"2. Tấm và công đoạn\". Lệnh ở trạng thái Chờ sản xuất."
            }));

            muc.Add(new HuongDanMuc("In lệnh và tem tấm", new[]
            {
                "- \"In lệnh\": phiếu lệnh A4 giao cho xưởng.",
                "- \"In tem tấm\": tem QR theo mã tấm để dán lên kính. Chọn nhiều tấm thì in các tấm đã chọn, không chọn thì in cả lệnh."
            }));

            muc.Add(new HuongDanMuc("Xác nhận công đoạn", new[]
            {
                "Ở chế độ xem, chọn tấm và công đoạn rồi bấm \"Xong (tấm đã chọn)\"; bấm \"Bỏ xác nhận\" nếu bấm nhầm.",
                "- Hoặc nhấp đúp ô công đoạn của tấm để đổi Chờ / Xong. Rê chuột lên ô để xem gợi ý (vd vì sao chưa tôi được).",
                "- Ở xưởng có thể dùng màn \"Xác nhận công đoạn kính\" để quét mã tấm.",
                "- Lệnh tự chuyển Đang sản xuất, và Hoàn thành khi mọi tấm đã đóng kiện."
            }));

            // The closing notes are built with the GhiChu factory instead of the constructor used
            // for the steps above.
            muc.Add(HuongDanMuc.GhiChu("Lưu ý", new[]
            {
                "- Thứ tự: Cắt → Mài, Khoan / khoét → Tôi → Đóng kiện. Kính đã tôi không gia công lại được nên phải xong mài, khoan trước khi tôi.",
                "- Ô \"—\" là công đoạn tấm đó không cần làm.",
                "- Không giảm được số tấm khi tấm đó đã làm công đoạn.",
                "- Lệnh đã hủy không sửa được; tấm của lệnh hủy vẫn giữ để tra cứu."
            }));

            return muc;
        }
    }
}
