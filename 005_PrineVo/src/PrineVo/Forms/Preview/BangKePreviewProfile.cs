using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo.Forms.Preview
{
    /// <summary>
    /// Danh mục hồ sơ hiển thị chứng từ. Đăng ký bằng <see cref="Register"/> khi khởi động app;
    /// mọi LoaiCT chưa đăng ký rơi về <see cref="Default"/> (khung chung).
    /// </summary>
    public static class PreviewProfiles
    {
        /// <summary>
        /// Keys are trimmed and compared ignoring case, so " hdbh" finds a profile registered as
        /// "HDBH".
        /// </summary>
        private static readonly Dictionary<string, PreviewProfile> profiles =
            new Dictionary<string, PreviewProfile>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Built during type initialization and never added to the dictionary, so IsRegistered is
        /// false for it.
        /// </summary>
        public static readonly PreviewProfile Default = CreateDefault();

        /// <summary>Gọi lúc khởi động app — mỗi hồ sơ khai báo mọi LoaiCT nó áp dụng.</summary>
        public static void Register(PreviewProfile profile)
        {
            if (profile == null) return;
            // Register, IsRegistered and Get all take this same lock around the dictionary.
            lock (profiles)
            {
                foreach (var loaiCT in profile.LoaiCTs)
                {
                    if (string.IsNullOrWhiteSpace(loaiCT)) continue;
                    // A LoaiCT listed by a later profile replaces the earlier mapping.
                    profiles[loaiCT.Trim()] = profile;
                }
            }
        }

        /// <summary>Đã khai báo hồ sơ riêng cho LoaiCT này chưa? (Default không tính.)</summary>
        public static bool IsRegistered(string loaiCT)
        {
            if (string.IsNullOrWhiteSpace(loaiCT)) return false;
            lock (profiles)
            {
                return profiles.ContainsKey(loaiCT.Trim());
            }
        }

        public static PreviewProfile Get(string loaiCT)
        {
            if (!string.IsNullOrWhiteSpace(loaiCT))
            {
                lock (profiles)
                {
                    if (profiles.TryGetValue(loaiCT.Trim(), out var profile))
                        return profile;
                }
            }
            return Default;
        }

        /// <summary>
        /// Xác định loại chứng từ của một dòng: LoaiCT của dòng đã đăng ký thì giữ; không thì dùng
        /// defaultLoaiCT nếu đã đăng ký; LoaiCT của dòng không rỗng thì giữ nguyên; cuối cùng suy luận
        /// theo ID1/số chứng từ (HDS=HDBH, PNK...), không nhận ra được thì trả về defaultLoaiCT.
        /// </summary>
        public static string ResolveLoaiCT(System.Data.DataRow row, string defaultLoaiCT)
        {
            var loaiCT = GetRowValue(row, "LoaiCT", "loaiCT", "LoaiPhieu");
            // LoaiCT trả về đã có hồ sơ → giữ nguyên.
            if (IsRegistered(loaiCT)) return loaiCT;
            // A null or blank defaultLoaiCT is not registered, so Trim is never reached on null.
            if (IsRegistered(defaultLoaiCT)) return defaultLoaiCT.Trim();
            // Có mà không đăng ký riêng — giữ nguyên (vd PXK có thể chưa cần hồ sơ),
            // trả về đúng như cột LoaiCT gốc.
            if (!string.IsNullOrEmpty(loaiCT)) return loaiCT;
            // Chỉ đến đây khi LoaiCT gốc rỗng/không tồn tại cột → suy luận theo số chứng từ.
            var @id1 = GetRowValue(row, "ID1", "id1");
            var soCT = (GetRowValue(row, "SoChungTu", "soChungTu", "ID2", "SoHoaDon", "SoPhieu")).ToUpperInvariant();
            // ID1 and the document number are searched together, and the first match in this order
            // wins. ID1 "PNK0012" gives "PNK"; text holding both "HDS" and "PNK" gives "HDBH".
            var t = (@id1 + " " + soCT).ToUpperInvariant();
            if (t.Contains("HDS") || t.Contains("HDBH")) return "HDBH";
            // "HDBLe" is mixed case; profile lookups ignore case.
            if (t.Contains("HDL") || t.Contains("HDBLE")) return "HDBLe";
            if (t.Contains("PNK")) return "PNK";
            if (t.Contains("PXK")) return "PXK";
            if (t.Contains("HDM")) return "HDMH";
            if (t.Contains("DDH")) return "DDH";
            // A null defaultLoaiCT comes back as "".
            return defaultLoaiCT ?? string.Empty;
        }

        /// <summary>Giá trị (đã Trim) của cột đầu tiên tồn tại và khác DBNull; không có thì chuỗi rỗng.</summary>
        private static string GetRowValue(System.Data.DataRow row, params string[] colNames)
        {
            if (row == null || row.Table == null) return string.Empty;
            foreach (var col in colNames)
            {
                // A column that is missing or holds DBNull is skipped and the next name is tried.
                if (row.Table.Columns.Contains(col) && row[col] != DBNull.Value)
                    return row[col].ToString().Trim();
            }
            return string.Empty;
        }
        /// <summary>Hồ sơ mặc định — đúng khung chung mà mọi loại dùng trước đây.</summary>
        private static PreviewProfile CreateDefault()
        {
            var p = new PreviewProfile()
            {
                GridName = "S04F_HoaDonBanSi.g",
            };
            p.Fields.Add(PreviewFields.KhachHang("Khách hàng:"));
            p.Fields.Add(PreviewFields.Kho("Kho xuất:"));
            p.Fields.Add(PreviewFields.NhanVien("Nhân viên:"));
            p.Fields.Add(PreviewField.Text("Bảng giá:", "TenBG", "BangGia", "MaBG").Optional());
            p.Fields.Add(PreviewFields.GhiChu("Ghi chú:"));
            return p;
        }
    }

    /// <summary>Tập thẻ hay dùng — dùng lại thay vì ghép cột/loại lặp ở mọi hồ sơ.</summary>
    public static class PreviewFields
    {
        // Thứ tự ưu tiên cột mã/tên đối tượng: khách hàng, nhà cung cấp, rồi đối tượng chung.
        public static readonly string[] PartnerCodeColumns = new[] { "MaKH", "maKH", "MaNCC", "MaDoiTuong" };
        /// <summary>
        /// These arrays are shared by every field built from them; changing an element changes all
        /// of those fields.
        /// </summary>
        public static readonly string[] PartnerNameColumns = new[] { "TenKH", "tenKH", "TenNCC", "TenDoiTuong" };

        public static PreviewField KhachHang(string caption)
            => PreviewField.Link(caption, "KhachHang", PartnerCodeColumns, PartnerNameColumns);

        public static PreviewField Kho(string caption)
            => PreviewField.Text(caption, "TenKho", "KhoHang", "MaKho");

        public static PreviewField NhanVien(string caption)
            => PreviewField.Text(caption, "TenNV", "NhanVien", "NVLP", "MaNV");

        public static PreviewField GhiChu(string caption)
            => PreviewField.Note(caption, "GhiChu", "DienGiai", "LyDo");
    }
}
