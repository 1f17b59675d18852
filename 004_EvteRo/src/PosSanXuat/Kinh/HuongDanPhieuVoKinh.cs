/*
 * Supplies the user-guide sections for the glass breakage slip screen, in display order. The flow
 * starts with creating the slip and adding broken sheets by scanned or typed code. It continues
 * with choosing a cause and the redo flag, and ends with saving and printing the report. The undo
 * behaviour in the notes is the same one SXK_ListPhieuVo.OnDelete warns about before deleting.
 */
using PrineVo.Controls;
using System.Collections.Generic;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>Nội dung màn "Hướng dẫn sử dụng" của Phiếu vỡ kính.</summary>
    internal static class HuongDanPhieuVoKinh
    {
        public static IList<HuongDanMuc> NoiDung()
        {
            var muc = new List<HuongDanMuc>();

            muc.Add(new HuongDanMuc("Tạo phiếu", new[]
            {
                "Bấm Thêm (F3), rồi điền:",
                "- \"Công đoạn vỡ\": vỡ ở khâu nào (cắt, mài, tôi...).",
                "- \"Người phát hiện\" và \"Người chịu TN\" (nếu có).",
                "- Tick \"Trong định mức hao hụt\" nếu vỡ nằm trong mức hao hụt cho phép."
            }));

            muc.Add(new HuongDanMuc("Thêm tấm vỡ", new[]
            {
                "Quét tem QR trên tấm (hoặc gõ mã tấm, vd T2611-0001) vào ô \"Quét / gõ mã tấm vỡ\" rồi Enter.",
                "- Hoặc chọn ở cột \"Mã tấm\" trên lưới.",
                "- Lệnh SX, khách hàng, kích thước và các công đoạn tấm đã qua tự điền."
            }));

            muc.Add(new HuongDanMuc("Ghi nguyên nhân, chọn làm lại", new[]
            {
                "- Chọn nguyên nhân ở cột \"Mã NN\".",
                "- Cột \"Làm lại\" được tick sẵn: khi lưu, phần mềm tạo tấm mới cùng lệnh để cắt lại.",
                "- Bỏ tick nếu không cắt lại tấm đó (vd khách đổi đơn)."
            }));

            // Saving takes effect at once here, whereas the cutting slip guide describes saving as
            // only a draft.
            muc.Add(new HuongDanMuc("Lưu (F4): có hiệu lực ngay", new[]
            {
                "- Tấm vỡ không còn tính vào tiến độ lệnh.",
                "- Tấm làm lại có mã mới (cột \"Tấm làm lại\"), ở trạng thái \"Chờ cắt\" và hiện trong \"Tấm chờ cắt\" của phiếu cắt.",
                "- In tem cho tấm làm lại ở màn \"In tem tấm kính\"."
            }));

            muc.Add(new HuongDanMuc("In biên bản", new[]
            {
                "Bấm \"In ấn (F9)\" để in biên bản kính vỡ cho người liên quan ký."
            }));

            // The last note names the cause catalog by the same title DmSxkNguyenNhanVoLoader
            // gives its form, so renaming one means updating the other.
            muc.Add(HuongDanMuc.GhiChu("Lưu ý", new[]
            {
                "- Phiếu vỡ không trừ kho: phôi đã trừ khi ghi kho phiếu cắt.",
                "- Sửa / xóa phiếu sẽ hoàn tác: tấm vỡ trở lại sản xuất, tấm làm lại chưa cắt bị xóa.",
                "- Tấm làm lại đã cắt hoặc đã vỡ thì không sửa / xóa phiếu được nữa.",
                "- Danh mục nguyên nhân: \"Nguyên nhân vỡ kính\"; tổng hợp: \"Danh sách phiếu vỡ kính\"."
            }));

            return muc;
        }
    }
}
