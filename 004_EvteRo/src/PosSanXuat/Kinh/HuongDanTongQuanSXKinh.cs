/*
 * Builds the content of the glass-production guide: an ordered list of eight steps that runs from
 * the sales invoice to packing, and a map of short badge texts that show how much work is waiting
 * at some of those steps. Each step carries a code (Ma), a colour, a purpose, where the work is
 * done, a menu name or a stage code, a done-when condition and a list of instructions. The badge
 * map uses the same codes as its keys, so a caller can pair each count with its step. Counts come
 * from two places: the first row of the ChiSo table, or the waiting plus in-progress quantities
 * summed over the CongDoan rows of one stage. A step with no positive count gets no entry, so an
 * empty map means there is nothing to point at.
 */
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>B7. *0: khi mo man hinh phai chi huong den cho can xu ly, khong chi bao bat thuong.</summary>
    internal static class HuongDanTongQuanSXKinh
    {
        /// <summary>Nhan buoc theo so viec cu the. Bo map == rong khi khong co so.</summary>
        public static Dictionary<string, string> NhanDangCho(TongQuanSXKinhData duLieu)
        {
            // The keys are case-insensitive so that they match the step codes however they are
            // cased; the stepper control uses the same comparer when it looks them up.
            var nhan = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // With no data the map comes back empty, and no step gets a badge.
            if (duLieu == null) return nhan;
            // Only the first indicator row is read. When the ChiSo table has no rows, null is what
            // is passed to OverviewRow.Num for the LENH, TEM and VO counts.
            var chiSo = duLieu.ChiSo.Rows.Count > 0 ? duLieu.ChiSo.Rows[0] : null;

            // Tong so tam dang cho va dang lam o mot cong doan
            Func<string, double> dSLTung = (string ma) =>
            {
                // Adds Cho plus Dang over every CongDoan row whose MaCD matches, ignoring case, so
                // several rows for one stage add up. For example, CAT rows (Cho 3, Dang 2) and
                // (Cho 1, Dang 0) give 6. A stage with no rows gives 0.
                double tong = 0;
                foreach (DataRow r in duLieu.CongDoan.Rows)
                    if (string.Equals(OverviewRow.Text(r, "MaCD"), ma, StringComparison.OrdinalIgnoreCase))
                        tong += OverviewRow.Num(r, "Cho") + OverviewRow.Num(r, "Dang");
                return tong;
            };

            // Adds a badge only when the count is positive, so a zero or negative count leaves
            // that step without one. Each key is written once below, so no badge overwrites
            // another.
            Action<string, double, string> them = (ma, so, chu) =>
            {
                // N0 formats the number with the current culture's group separator and no
                // decimals, rounding the value. So 12 and "tấm chờ cắt" become "12 tấm chờ cắt",
                // and 1234.6 becomes "1,235 …" under an en-US culture.
                if (so > 0) nhan[ma] = so.ToString("N0") + " " + chu;
            };

            // LENH, TEM and VO take their counts from the indicator row, while CAT, MAI, TOI and
            // DONGKIEN take theirs from the per-stage totals.
            them("LENH", OverviewRow.Num(chiSo, "SoLenhDangSX"), "lệnh đang chạy");
            them("TEM", OverviewRow.Num(chiSo, "TamChuaInTem"), "tấm chưa in tem");
            them("CAT", dSLTung("CAT"), "tấm chờ cắt");
            // The MAI step covers both grinding and drilling, and there is no separate KHOAN step,
            // so the two stage totals are merged into one badge: MAI 4 plus KHOAN 3 gives "7 tấm
            // chờ".
            them("MAI", dSLTung("MAI") + dSLTung("KHOAN"), "tấm chờ");
            them("TOI", dSLTung("TOI"), "tấm chờ tôi");
            // The rework count goes under key VO, so it appears on the breakage-handling step
            // rather than on the cutting step.
            them("VO", OverviewRow.Num(chiSo, "TamChuaCatLai"), "tấm làm lại");
            // No badge is ever added for HD, so the first step never shows one.
            them("DONGKIEN", dSLTung("DONGKIEN"), "tấm chờ");
            return nhan;
        }

        /// <summary>
        /// Builds a new list on every call. The list order is the display order, and the stepper
        /// numbers the steps 1 to 8 by position. Instruction texts refer to steps by number ("bước
        /// 2", "bước 3", "bước 4"), so reordering or inserting steps makes those references wrong.
        /// </summary>
        public static IList<BuocSXKinh> CacBuoc()
        {
            var ds = new List<BuocSXKinh>();

            // The step codes have to stay equal to the badge keys built in NhanDangCho; otherwise
            // a step loses its badge.
            ds.Add(new BuocSXKinh
            {
                Ma = "HD", Ten = "Nhận đơn — lập hóa đơn bán",
                MoTaNgan = "Kích thước, số tấm của khách",
                Mau = Color.FromArgb(71, 85, 105),
                MucDich = "Hóa đơn bán là đầu vào của sản xuất: mỗi dòng kính có dài × rộng trên hóa đơn sẽ thành các tấm cần làm.",
                NoiLam = "Bán hàng › Hóa đơn bán sỉ",
                Menu = "lblS202_HoaDonBanSi", NutMo = "Mở hóa đơn bán",
                XongKhi = "Hóa đơn đã lưu và có số HĐ để chọn ở bước 2.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Tạo hóa đơn cho khách", new[] { "Bấm Thêm, chọn khách hàng, ghi công trình và ngày giao (ngày giao dùng để báo trễ hạn trên Tổng quan)." }),
                    new HuongDanMuc("Nhập từng loại kính", new[] { "Mỗi dòng một loại kính: nhập Dài, Rộng và số tấm.", "- Dòng không có dài, rộng (phụ kiện, công lắp) sẽ không đưa vào sản xuất." }),
                    new HuongDanMuc("Lưu hóa đơn", new[] { "Kiểm tra lại kích thước rồi lưu." }),
                    HuongDanMuc.GhiChu("Trước khi bắt đầu (làm một lần)", new[] { "- Bật \"Sản xuất kính\" trong Thiết lập hệ thống.",
                        "- Khai báo Quy trình gia công kính (mài / khoan / tôi) và Nguyên nhân vỡ kính trong menu Sản xuất.",
                        "- Lệnh sản xuất lấy nguyên kích thước từ hóa đơn: sai ở đây là cắt sai ở xưởng." }),
                },
            });

            // This step sets Menu rather than MaCongDoan, as do the steps with codes HD, TEM, CAT
            // and VO.
            ds.Add(new BuocSXKinh
            {
                Ma = "LENH", Ten = "Lập lệnh sản xuất",
                MoTaNgan = "Mỗi tấm được cấp một mã riêng",
                Mau = Color.FromArgb(79, 70, 229),
                MucDich = "Lệnh biến hóa đơn thành danh sách tấm cần làm, mỗi tấm một mã và các công đoạn phải qua.",
                NoiLam = "Sản xuất › Lệnh sản xuất kính",
                Menu = "S06F_LenhSXKinh", NutMo = "Mở lệnh sản xuất",
                XongKhi = "Lệnh ở trạng thái Chờ sản xuất, bảng \"2. Tấm và công đoạn\" có đủ mã tấm.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Chọn hóa đơn bán", new[] { "Bấm Thêm (F3), chọn ô \"Hóa đơn bán\". Khách hàng, công trình, ngày giao tự điền." }),
                    new HuongDanMuc("Chọn quy trình cho từng dòng", new[] { "Cột \"Quy trình\" quyết định tấm có Mài / Khoan / Tôi hay không.", "- Để trống: mặc định mài + tôi." }),
                    new HuongDanMuc("Lưu lệnh (F4)", new[] { "Khi lưu, mỗi tấm được cấp mã tấm riêng." }),
                    HuongDanMuc.GhiChu("Lưu ý", new[] { "- Mỗi hóa đơn chỉ có một lệnh; muốn lập lại thì hủy lệnh cũ trước.",
                        "- Bấm nút \"Mô tả\" trên lệnh để xem hướng dẫn chi tiết của màn này." }),
                },
            });

            // The TEM badge comes from TamChuaInTem, which matches the done-when text about no
            // sheets remaining without a label.
            ds.Add(new BuocSXKinh
            {
                Ma = "TEM", Ten = "In lệnh và tem tấm",
                MoTaNgan = "Tem QR dán lên từng tấm",
                Mau = Color.FromArgb(8, 145, 178),
                MucDich = "Tem mang mã tấm để công nhân quét ở mọi công đoạn sau, không phải gõ tay.",
                NoiLam = "Sản xuất › In tem tấm kính",
                Menu = "S06F_InTemTamKinh", NutMo = "Mở in tem tấm",
                XongKhi = "Mọi tấm đã có tem (Tổng quan không còn \"tấm chưa in tem\").",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("In phiếu lệnh giao xưởng", new[] { "Trên lệnh sản xuất bấm \"In lệnh\" (A4, có bảng tấm để đánh dấu tay)." }),
                    new HuongDanMuc("In tem tấm", new[] { "Mở In tem tấm kính, lọc \"chưa in\", tick các lệnh cần in, bấm F9." }),
                    new HuongDanMuc("Dán tem", new[] { "Dán tem lên đúng tấm ngay sau khi cắt (đối chiếu kích thước in trên tem)." }),
                },
            });

            // The CAT badge counts the sheets waiting at or in progress in the CAT stage.
            ds.Add(new BuocSXKinh
            {
                Ma = "CAT", Ten = "Cắt kính — phiếu cắt",
                MoTaNgan = "Xuất phôi, nhập kính dư",
                Mau = Color.FromArgb(14, 165, 233),
                MucDich = "Phiếu cắt ghi lại phôi đã dùng, tấm đã cắt, kính dư và phế — kho phôi và kho kính dư tự cập nhật.",
                NoiLam = "Sản xuất › Phiếu cắt kính",
                Menu = "S06F_PhieuCatKinh", NutMo = "Mở phiếu cắt",
                XongKhi = "Phiếu đã \"Ghi kho\", các tấm chuyển Cắt xong và hiện ở ô Mài trên Tổng quan.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Tạo phiếu, chọn loại kính", new[] { "Một phiếu cắt cho một loại kính (mã phôi)." }),
                    new HuongDanMuc("Chọn tấm cần cắt", new[] { "Lấy các tấm chờ cắt của một hoặc nhiều lệnh." }),
                    new HuongDanMuc("Khai phôi đã dùng", new[] { "Phôi nguyên trong kho hoặc mẩu kính dư còn dùng được." }),
                    new HuongDanMuc("Ghi kính dư và phế", new[] { "Kính dư: nhập kích thước để lần sau dùng lại. Phế: ghi số kg." }),
                    new HuongDanMuc("Lưu rồi Ghi kho", new[] { "Lưu là nháp; cắt xong thật mới bấm \"Ghi kho\"." }),
                    HuongDanMuc.GhiChu("Lưu ý", new[] { "- Phiếu đã ghi kho không sửa được; sai thì Hủy phiếu rồi lập lại." }),
                },
            });

            // MAI, TOI and DONGKIEN all point at the same stage-confirmation screen. Instead of a
            // Menu they set MaCongDoan, which names the stage to open.
            ds.Add(new BuocSXKinh
            {
                Ma = "MAI", Ten = "Mài, khoan / khoét",
                MoTaNgan = "Quét mã tấm khi làm xong",
                Mau = Color.FromArgb(124, 58, 237),
                MucDich = "Ghi nhận tấm đã mài, khoan để biết tấm nào sẵn sàng vào lò tôi.",
                NoiLam = "Sản xuất › Xác nhận công đoạn kính",
                MaCongDoan = "MAI",
                NutMo = "Mở xác nhận Mài", XongKhi = "Tấm hết ở ô Mài / Khoan và sang ô Tôi trên Tổng quan.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Chọn công đoạn", new[] { "Chọn \"Mài\" (hoặc \"Khoan / khoét\"), chế độ \"Đang chờ\"." }),
                    new HuongDanMuc("Quét mã tấm", new[] { "Đặt con trỏ vào ô quét, quét tem rồi Enter — hoặc tick tấm trên lưới." }),
                    new HuongDanMuc("Xác nhận (F9)", new[] { "Các tấm đã chọn chuyển sang Xong." }),
                    HuongDanMuc.GhiChu("Lưu ý", new[] { "- Chỉ tấm có khoan trong quy trình mới cần bước Khoan.",
                        "- Bấm nhầm: chọn chế độ \"Đã xong\" rồi bỏ xác nhận." }),
                },
            });

            // The TOI badge counts only the TOI stage rows, which is the kiln stage that these
            // instructions describe.
            ds.Add(new BuocSXKinh
            {
                Ma = "TOI", Ten = "Tôi cường lực",
                MoTaNgan = "Chỉ khi đã xong mài, khoan",
                Mau = Color.FromArgb(217, 119, 6),
                MucDich = "Lò tôi là công đoạn đắt nhất và không làm lại được, nên chỉ đưa vào lò tấm đã gia công xong.",
                NoiLam = "Sản xuất › Xác nhận công đoạn kính",
                MaCongDoan = "TOI",
                NutMo = "Mở xác nhận Tôi", XongKhi = "Tấm sang ô Đóng kiện trên Tổng quan.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Gom tấm cho mẻ lò", new[] { "Bật \"Chỉ tấm sẵn sàng\" để chỉ thấy tấm đã xong mài, khoan." }),
                    new HuongDanMuc("Quét hoặc tick tấm ra lò", new[] { "Chọn công đoạn \"Tôi\", quét từng tấm khi ra lò." }),
                    new HuongDanMuc("Xác nhận (F9)", new[] { "Tấm đã tôi chuyển sang chờ Đóng kiện." }),
                    HuongDanMuc.GhiChu("Lưu ý", new[] { "- Kính đã tôi không cắt, mài, khoan lại được: phần mềm chặn tôi khi tấm chưa xong mài, khoan.",
                        "- Ô Tôi gắn nhãn \"Nút thắt\" trên Tổng quan nghĩa là lò đang tồn nhiều tấm nhất." }),
                },
            });

            // The rework instruction sends a replacement sheet back to "bước 4", which is only
            // true while CAT stays the fourth entry in this list.
            ds.Add(new BuocSXKinh
            {
                Ma = "VO", Ten = "Xử lý kính vỡ",
                MoTaNgan = "Chỉ khi có tấm vỡ",
                Mau = Color.FromArgb(220, 38, 38),
                MucDich = "Ghi tấm vỡ ngay tại công đoạn phát hiện để biết vỡ ở đâu, vì sao, và tạo tấm làm lại thay thế.",
                NoiLam = "Sản xuất › Phiếu vỡ kính",
                Menu = "S06F_PhieuVoKinh", NutMo = "Mở phiếu vỡ",
                XongKhi = "Tấm vỡ không còn trong lệnh; tấm làm lại có mã mới và nằm ở ô Cắt.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Quét mã tấm vỡ", new[] { "Thêm phiếu vỡ, quét tem tấm vỡ vào ô quét trên lưới." }),
                    new HuongDanMuc("Ghi công đoạn và nguyên nhân", new[] { "Chọn công đoạn phát hiện và nguyên nhân cho từng tấm." }),
                    new HuongDanMuc("Chọn \"Làm lại\" nếu cần tấm thay", new[] { "Phần mềm cấp tấm mới cùng kích thước, quay về bước 4 (Cắt)." }),
                    new HuongDanMuc("Lưu", new[] { "Phiếu có hiệu lực ngay khi lưu." }),
                    HuongDanMuc.GhiChu("Lưu ý", new[] { "- Nhớ in tem cho tấm làm lại (bước 3).", "- Tấm làm lại đã cắt thì không sửa / xóa phiếu vỡ được nữa." }),
                },
            });

            // DONGKIEN is the last step, so in the stepper the connector line ends at its circle.
            ds.Add(new BuocSXKinh
            {
                Ma = "DONGKIEN", Ten = "Đóng kiện và giao",
                MoTaNgan = "Lệnh tự Hoàn thành",
                Mau = Color.FromArgb(22, 163, 74),
                MucDich = "Xác nhận tấm đã đóng kiện để biết lệnh nào đủ hàng giao.",
                NoiLam = "Sản xuất › Xác nhận công đoạn kính",
                MaCongDoan = "DONGKIEN",
                NutMo = "Mở xác nhận Đóng kiện", XongKhi = "Lệnh chuyển Hoàn thành khi mọi tấm đã đóng kiện.",
                ThaoTac = new List<HuongDanMuc>
                {
                    new HuongDanMuc("Quét tấm khi đóng kiện", new[] { "Chọn công đoạn \"Đóng kiện\", quét từng tấm, F9." }),
                    new HuongDanMuc("Kiểm tra đủ hàng", new[] { "Trên Tổng quan, lệnh đạt 100% đóng kiện là đủ hàng để giao." }),
                    new HuongDanMuc("Giao hàng theo hóa đơn bán", new[] { "Giao và thu tiền theo hóa đơn bán đã lập ở bước 1, như quy trình bán hàng hiện tại." }),
                    HuongDanMuc.GhiChu("Mỗi sáng nên xem Tổng quan", new[] { "- Lệnh cần chú ý: lệnh quá hạn hoặc giao trong 2 ngày, đang kẹt ở công đoạn nào.",
                        "- Ô công đoạn có nhãn \"Nút thắt\": nơi cần dồn người, máy.",
                        "- Kính vỡ trong tháng: công đoạn và nguyên nhân vỡ nhiều nhất." }),
                },
            });

            // The caller receives a fresh, mutable list of eight steps.
            return ds;
        }
    }
}
