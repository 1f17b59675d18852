/*
 * Creates a VIP card or a customer record keyed by phone number. Each method first queries by that
 * key and returns the existing code instead of creating a duplicate. Otherwise it adds a row to
 * the fetched table and saves it with QueryUpdateTable. Optional columns are filled only when the
 * table schema has them.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.BanHang.BanLeV2
{
    internal static class KhachHangTheVipService
    {
        /// <summary>
        /// An existing card triggers a warning and returns its code without changing it. A new card
        /// expires one year from now, starts with a conversion factor of 1 and gets diemKhoiTao as
        /// its opening points.
        /// </summary>
        public static string TaoTheVip(string tenKh, string sdt, string diaChi, string loaiThe, DateTime? sinhNhat, double diemKhoiTao)
        {
            DataTable dt = Db.QueryReturnTable("select * from S07T_TheVip where MaThe=@MaThe",
                new object[] { "@MaThe", SqlDbType.NVarChar, sdt });

            if (dt.Rows.Count > 0)
            {
                Msg.Warning("Đã tồn tại thẻ VIP với mã [" + sdt + "]", null);
                return CoreCols.GetString("MaThe", dt.Rows[0]);
            }

            DataRow r = dt.NewRow();
            dt.Rows.Add(r);
            r["MaThe"] = sdt;
            r["TenThe_V"] = sdt;
            r["TenKH"] = tenKh;
            r["DiaChi"] = diaChi ?? string.Empty;
            r["DienThoai"] = sdt;
            r["NgayPhatHanh"] = DateTime.Now;
            r["NgayHetHan"] = DateTime.Now.AddYears(1);
            r["HeSoQuyDoiDiem"] = 1;
            r["DiemTichLuy"] = diemKhoiTao;
            r["SuDung"] = 1;
            r["NgayTao"] = DateTime.Now;
            if (!string.IsNullOrEmpty(loaiThe) && dt.Columns.Contains("LoaiThe")) r["LoaiThe"] = loaiThe;
            if (sinhNhat != null && dt.Columns.Contains("SinhNhat")) r["SinhNhat"] = sinhNhat.Value;
            Db.QueryUpdateTable("select * from S07T_TheVip", dt);
            Msg.Info("Tạo thẻ VIP [" + sdt + "] cho khách [" + tenKh + "] thành công", "");
            return sdt;
        }

        /// <summary>
        /// An existing customer returns its code silently, without updating any field. A new
        /// customer gets LoaiKH 4. The name falls back to the phone number, and the birthday falls
        /// back to the current date when sinhNhat is null.
        /// </summary>
        public static string TaoKhachHang(
            string tenKh,
            string sdt,
            string diaChi,
            string email,
            DateTime? sinhNhat,
            string nhomKH,
            string moTa = null)
        {
            DataTable dt = Db.QueryReturnTable("select * from S00T_KhachHang where MaKH=@MaKH",
                new object[] { "@MaKH", SqlDbType.NVarChar, sdt });
            if (dt.Rows.Count > 0)
            {
                return CoreCols.GetString("MaKH", dt.Rows[0]);
            }

            DataRow r = dt.NewRow();
            dt.Rows.Add(r);
            r["MaKH"] = sdt;
            r["TenKH_V"] = string.IsNullOrEmpty(tenKh) ? sdt : tenKh;
            r["DiaChi"] = diaChi ?? string.Empty;
            r["DienThoai"] = sdt;
            r["LoaiKH"] = 4;
            r["IsKH"] = 1;
            r["SinhNhat"] = sinhNhat ?? DateTime.Now;
            r["SuDung"] = 1;
            r["NgayTao"] = DateTime.Now;
            if (!string.IsNullOrEmpty(email) && dt.Columns.Contains("Email")) r["Email"] = email;
            if (!string.IsNullOrEmpty(nhomKH) && dt.Columns.Contains("NhomKH")) r["NhomKH"] = nhomKH;
            if (!string.IsNullOrEmpty(moTa) && dt.Columns.Contains("MoTa")) r["MoTa"] = moTa;
            Db.QueryUpdateTable("select * from S00T_KhachHang", dt);
            return sdt;
        }
    }
}
