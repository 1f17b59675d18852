/*
 * Supplies the user-guide sections for the glass cutting slip screen, returned in display order as
 * HuongDanMuc items. The steps follow the slip from start to end: pick one glass type, declare
 * source sheets and offcuts, move pending sheets in, record leftovers and scrap, save a draft,
 * then post to stock. The notes match SXK_ListPhieuCat.OnDelete, where a draft slip is deleted
 * outright and a posted one is cancelled.
 */
using PrineVo.Controls;
using System.Collections.Generic;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>Nội dung màn "Hướng dẫn sử dụng" của Phiếu cắt kính.</summary>
    internal static class HuongDanPhieuCatKinh
    {
        public static IList<HuongDanMuc> NoiDung()
        {
            var muc = new List<HuongDanMuc>();

            muc.Add(new HuongDanMuc("Tạo phiếu, chọn loại kính", new[]
            {
                "Bấm Thêm (F3), chọn \"Loại kính (mã phôi) *\". Mỗi phiếu chỉ cắt một loại kính.",
                "- Nhập ngày cắt, thợ cắt, máy / bàn cắt.",
                "- Chọn \"Kho xuất phôi\" (kho lấy tấm phôi) và \"Kho kính dư\" (kho cất phần dư)."
            }));

            // This is the second section, and the last line of the stock-posting section points
            // back to it as bước 2. Inserting or reordering sections ahead of it would make that
            // reference wrong.
            muc.Add(new HuongDanMuc("Khai báo nguồn cắt (bảng 1)", new[]
            {
                "Lấy kính từ đâu thì khai ở đây:",
                "- Tấm phôi mới: bấm \"+ Tấm phôi\", nhập dài, rộng, số tấm (kiện / lô nếu có).",
                "- Mẩu dư cũ: chọn ở ô \"Mẩu kính dư trong kho\" rồi bấm \"+ Mẩu dư\".",
                "- Chọn nhầm: chọn dòng rồi bấm \"Bỏ dòng\"."
            }));

            muc.Add(new HuongDanMuc("Chọn tấm cần cắt", new[]
            {
                "Khung \"Tấm chờ cắt\" liệt kê các tấm chưa cắt của lệnh sản xuất (hoặc hóa đơn bán, tùy thiết lập).",
                "- Tick các tấm cắt từ nguồn trên, bấm \"Đưa tấm đã tick vào phiếu\": tấm chuyển xuống bảng 2.",
                "- Không thấy tấm vừa lập lệnh: bấm \"Tải lại\"."
            }));

            // The area line states the rule shown on screen: finished m² plus leftover m² must not
            // exceed the source m².
            muc.Add(new HuongDanMuc("Ghi kính dư và phế", new[]
            {
                "- Phần còn dùng được: bấm \"+ Kính dư\" ở bảng 2, nhập dài, rộng, vị trí để.",
                "- Phần bỏ đi: nhập số kg ở ô \"Phế (kg)\".",
                "- Xem khung \"Tổng hợp diện tích\": m² thành phẩm + kính dư không được lớn hơn m² nguồn."
            }));

            muc.Add(new HuongDanMuc("Lưu (F4): phiếu nháp", new[]
            {
                "Lưu chỉ là nháp: chưa trừ kho, vẫn sửa / xóa được. Dùng khi đang cắt dở hoặc cần kiểm tra lại."
            }));

            muc.Add(new HuongDanMuc("Ghi kho khi cắt xong", new[]
            {
                "Bấm \"Ghi kho\" khi đã cắt thật:",
                "- Tấm trong bảng 2 chuyển \"Đã cắt\" (lệnh sản xuất tự xác nhận công đoạn Cắt).",
                "- Phần mềm tự lập phiếu xuất kho phôi và phiếu nhập kho kính dư.",
                "- \"In phiếu\" để lưu hồ sơ; \"In tem kính dư\" để dán tem lên từng mẩu dư (lần sau chọn lại ở bước 2)."
            }));

            // The closing notes use the GhiChu factory instead of the section constructor.
            muc.Add(HuongDanMuc.GhiChu("Lưu ý", new[]
            {
                "- Đã ghi kho thì không sửa được: bấm \"Hủy phiếu\" rồi lập phiếu mới. Hủy sẽ trả lại kho và đưa tấm về \"Chờ cắt\".",
                "- Không hủy được khi tấm đã làm công đoạn sau cắt (mài, tôi...) hoặc mẩu dư của phiếu đã được cắt ở phiếu khác.",
                "- Kính vỡ khi cắt: lập \"Phiếu vỡ kính\" để ghi nhận và cắt lại tấm mới."
            }));

            return muc;
        }
    }
}
