/*
 * Checks whether an entity code already exists in S00T_KhachHang and builds the dialog title, text
 * and button captions for the kind of clash found. KiemTra reads the first row with the trimmed
 * code and sorts it into four cases by two facts: whether the row's LoaiKH matches the kind being
 * edited, per LaCungLoai, and whether the row is still in use. Texts come from I18n.Get with
 * Vietnamese defaults, and TenLoai and TenCacLoai supply the kind names placed in them. The result
 * only describes the choice, and acting on it is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WelteRex;
using PrineVo;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Kết quả kiểm tra trùng mã đối tượng.
    /// </summary>
    public sealed class KetQuaTrungMa
    {
        public LoaiTrungMa Loai { get; set; }
        public string MaKH { get; set; }
        public string TenKH { get; set; }
        public int LoaiKH { get; set; }
        public string TieuDe { get; set; }
        public string NoiDung { get; set; }
        public string NutDongY { get; set; }
        public string NutHuy { get; set; }
        public bool CoTheThemVaiTro { get; set; }
    }

    /// <summary>
    /// Kiểm tra mã đối tượng trùng trong bảng S00T_KhachHang.
    /// Bảng chung của cả KH, NCC và NV nên cần biết loại và trạng thái SuDung.
    /// </summary>
    public static class DoiTuongTrungMa
    {
        /// <summary>
        /// Row shape for the lookup; the query turns null LoaiKH and SuDung into 0 and false.
        /// </summary>
        private sealed class DoiTuongTonTai
        {
            public string MaKH { get; set; }
            public string TenKH_V { get; set; }
            public int LoaiKH { get; set; }
            public bool SuDung { get; set; }
        }

        public static KetQuaTrungMa KiemTra(string maKH, DoiTuong doiTuongHienTai)
        {
            // Null means no clash, and it is returned both for a blank code and when no row
            // matches.
            if (string.IsNullOrWhiteSpace(maKH)) return null;
            var dt = Db.QueryFirstOrDefault<DoiTuongTonTai>(@"select top 1 MaKH, TenKH_V, LoaiKH = isnull(LoaiKH, 0), SuDung = convert(bit, isnull(SuDung, 0))
from dbo.S00T_KhachHang
where MaKH = @MaKH", "@MaKH", SqlDbType.NVarChar, maKH.Trim());
            if (dt == null) return null;
            var result = new KetQuaTrungMa { MaKH = dt.MaKH, TenKH = dt.TenKH_V, LoaiKH = dt.LoaiKH };

            bool cungLoai = LaCungLoai(doiTuongHienTai, dt.LoaiKH);
            string tenLoai = TenLoai(doiTuongHienTai);
            // The lowercase name goes inside sentences, while the capitalised name is used in the
            // role-grant text.
            string tenLoaiThuong = tenLoai.ToLower();
            // Same kind but no longer in use, so the dialog offers to restore the old record.
            if (cungLoai && !dt.SuDung)
            {
                result.Loai = LoaiTrungMa.CungLoaiNgungSuDung;
                result.TieuDe = string.Format(I18n.Get("msg.trungMa.cungLoaiNgung.title", "Mã {0} đã tồn tại trong lịch sử"), tenLoaiThuong);
                result.NoiDung = string.Format(I18n.Get("msg.trungMa.cungLoaiNgung.text", "Mã [{0}] đã từng được sử dụng cho {1} \"{2}\" nhưng hiện đang ở trạng thái Đã ngừng sử dụng (Đã xóa).\r\n\r\nBạn có muốn khôi phục lại {1} này và cập nhật thông tin mới không?"), dt.MaKH, tenLoaiThuong, dt.TenKH_V);
                result.NutDongY = I18n.Get("msg.trungMa.btnKhoiPhuc", "Khôi phục & Mở");
                result.NutHuy = I18n.Get("msg.trungMa.btnNhapMaKhac", "Hủy - Nhập mã khác");
                return result;
            }
            // Same kind and in use, so the dialog offers to view the existing record or enter
            // another code.
            if (cungLoai)
            {
                result.Loai = LoaiTrungMa.CungLoaiDangDung;
                result.TieuDe = string.Format(I18n.Get("msg.trungMa.cungLoai.title", "Trùng mã {0}"), tenLoaiThuong);
                result.NoiDung = string.Format(I18n.Get("msg.trungMa.cungLoai.text", "Mã [{0}] đã tồn tại và đang được sử dụng cho {1} \"{2}\". Vui lòng kiểm tra lại trên danh sách hoặc nhập mã khác."), dt.MaKH, tenLoaiThuong, dt.TenKH_V);
                result.NutDongY = string.Format(I18n.Get("msg.trungMa.btnXem", "Xem {0} này"), tenLoaiThuong);
                result.NutHuy = I18n.Get("msg.trungMa.btnNhapMaKhacNgan", "Nhập mã khác");
                return result;
            }

            // From here the row belongs to another kind, and its role names are listed from its
            // own LoaiKH.
            string tenLoaiTonTai = TenCacLoai(dt.LoaiKH);
            if (dt.SuDung)
            {
                result.Loai = LoaiTrungMa.KhacLoaiDangDung;
                result.CoTheThemVaiTro = doiTuongHienTai != DoiTuong.DOITUONG;
                result.TieuDe = I18n.Get("msg.trungMa.khacLoai.title", "Mã đối tượng đã tồn tại");
                result.NoiDung = string.Format(I18n.Get("msg.trungMa.khacLoai.text", "Mã [{0}] hiện đang được dùng cho {1}: [{2}].\r\n\r\nHệ thống quản lý chung mã giữa Khách hàng, Nhà cung cấp và Nhân viên. Vui lòng nhập một mã khác."), dt.MaKH, tenLoaiTonTai, dt.TenKH_V);
                // When a role can be added, the text gains a question and both buttons are set;
                // otherwise only the confirm caption is set and NutHuy stays null.
                if (result.CoTheThemVaiTro)
                {
                    result.NoiDung += "\r\n\r\n" + string.Format(I18n.Get("msg.trungMa.khacLoai.themVaiTro", "Bạn có muốn cấp thêm vai trò {0} cho đối tượng này không?"), tenLoai);
                    result.NutDongY = string.Format(I18n.Get("msg.trungMa.btnThemVaiTro", "Cấp vai trò {0}"), tenLoai);
                    result.NutHuy = I18n.Get("msg.trungMa.btnDoiMa", "Đổi mã");
                }
                else
                    result.NutDongY = I18n.Get("msg.trungMa.btnDongYDoiMa", "Đồng ý / Đổi mã");
                return result;
            }
            // Another kind and not in use, so the code cannot be reused; only a confirm caption is
            // given and NutHuy stays null.
            result.Loai = LoaiTrungMa.KhacLoaiNgungSuDung;
            result.TieuDe = I18n.Get("msg.trungMa.khacLoaiNgung.title", "Mã đối tượng đã tồn tại trong lưu trữ");
            result.NoiDung = string.Format(I18n.Get("msg.trungMa.khacLoaiNgung.text", "Mã [{0}] đã từng được sử dụng cho {1}: [{2}] (hiện đã xóa / ngừng sử dụng).\r\n\r\nĐể đảm bảo tính toàn vẹn dữ liệu cho các chứng từ cũ, mã này không thể tái sử dụng cho {3} mới. Vui lòng chọn mã khác."), dt.MaKH, tenLoaiTonTai, dt.TenKH_V, tenLoaiThuong);
            result.NutDongY = I18n.Get("msg.trungMa.btnDongYDoiMa", "Đồng ý / Đổi mã");
            return result;
        }

        /// <summary>
        /// Only the three named kinds are checked against LoaiKH, and any other value counts as the
        /// same kind, so KiemTra gives it only the same-kind cases.
        /// </summary>
        public static bool LaCungLoai(DoiTuong doiTuongHienTai, int loaiKH)
        {
            switch (doiTuongHienTai)
            {
                case DoiTuong.KHACHHANG: return LoaiDoiTuong.IsKhachHang(loaiKH);
                case DoiTuong.NHACUNGCAP: return LoaiDoiTuong.IsNhaCungCap(loaiKH);
                case DoiTuong.NHANVIEN: return LoaiDoiTuong.IsNhanVien(loaiKH);
                default: return true;
            }
        }

        public static string TenLoai(DoiTuong doiTuong)
        {
            switch (doiTuong)
            {
                case DoiTuong.KHACHHANG: return I18n.Get("msg.trungMa.loai.khachHang", "Khách hàng");
                case DoiTuong.NHACUNGCAP: return I18n.Get("msg.trungMa.loai.nhaCungCap", "Nhà cung cấp");
                case DoiTuong.NHANVIEN: return I18n.Get("msg.trungMa.loai.nhanVien", "Nhân viên");
                default: return I18n.Get("msg.trungMa.loai.doiTuong", "Đối tượng");
            }
        }

        /// <summary>
        /// Lists every role whose check passes, in the order employee, supplier, customer, joined
        /// by " / ", e.g. "Nhân viên / Khách hàng"; with none it falls back to the generic name.
        /// </summary>
        private static string TenCacLoai(int loaiKH)
        {
            var tens = new List<string>();
            if (LoaiDoiTuong.IsNhanVien(loaiKH)) tens.Add(TenLoai(DoiTuong.NHANVIEN));
            if (LoaiDoiTuong.IsNhaCungCap(loaiKH)) tens.Add(TenLoai(DoiTuong.NHACUNGCAP));
            if (LoaiDoiTuong.IsKhachHang(loaiKH)) tens.Add(TenLoai(DoiTuong.KHACHHANG));
            return tens.Count == 0 ? TenLoai(DoiTuong.DOITUONG) : string.Join(" / ", tens);
        }
    }
}
