/*
 * Builds the lookup tables behind the country, region, province and district pickers. Country and
 * region lists are fixed code/name pairs, while provinces and districts are read from the S00T
 * tables. GetTreeTinhThanh labels each province's region as "code - name". GetDMQuanHuyen accepts
 * either a plain province code or a value containing " - ", which it treats as a region.
 */
using PrineVo;
using System.Data;

namespace EvteRo
{
    public  static class LogisDanhMuc
    {
        /// <summary>
        /// Lấy data quốc gia
        /// </summary>
        /// <returns></returns>
        public static DataTable GetDMQuocGia()
        {
            return DbFuncs.DtCodeName("VN", "Việt Nam");
        }

        /// <summary>
        /// Lấy khu vực
        /// </summary>
        /// <returns></returns>
        public static DataTable GetDMKhuVuc()
        {
            // Arguments alternate code, name, giving seven regions whose codes match the CASE
            // branches in GetTreeTinhThanh.
            return DbFuncs.DtCodeName("BTB", "Bắc Trung Bộ", "DNB", "Đông Nam Bộ", "HCM", "Hồ Chí Minh", "HN", "Hà Nội", "MB", "Miễn Bắc", "NTB-TN", "Nam Trung Bộ - Tây Nguyên", "TNB", "Tây Nam Bộ");
        }

        /// <summary>
        /// Lấy tỉnh thành
        /// </summary>
        /// <returns></returns>
        public static  DataTable GetTreeTinhThanh()
        {
            DataTable dt;
            string sql;

            // Rows are sorted by region and then province, so provinces stay grouped under their
            // region label. A region code with no WHEN branch leaves the CASE NULL, and under SQL
            // Server's default null concatenation this makes L1Code NULL as well.
            sql = "SELECT L1Code=KhuVuc + ' - ' + CASE \r\n" +
                "WHEN KhuVuc = 'BTB' THEN N'Bắc Trung Bộ'\r\n" +
                "WHEN KhuVuc = 'BTB' THEN N'Bắc Trung Bộ'\r\n" +
                "WHEN KhuVuc = 'DNB' THEN N'Đông Nam Bộ'\r\n" +
                "WHEN KhuVuc = 'HCM' THEN N'Hồ Chí Minh'\r\n" +
                "WHEN KhuVuc = 'HN' THEN N'Hà Nội'\r\n" +
                "WHEN KhuVuc = 'MB' THEN N'Miễn Bắc'\r\n" +
                "WHEN KhuVuc = 'NTB-TN' THEN N'Nam Trung Bộ - Tây Nguyên'\r\n" +
                "WHEN KhuVuc = 'TNB' THEN N'Tây Nam Bộ' END,\r\n" +
                "Code=MaTinh +' - ' +TenTinh_V,MaTinh\r\n" +
                "FROM dbo.S00T_TinhThanh\r\n" + 
                "ORDER BY KhuVuc, MaTinh";

            dt = Db.QueryReturnTable(sql);

            return dt;
        }

        /// <summary>
        /// Lấy data quận huyện
        /// </summary>
        /// <returns></returns>
        public static DataTable GetDMQuanHuyen(string maTinh)
        {
            string kv;
            DataTable dtQuanHuyen;

            // A null or empty code returns every district; the @MaTinh parameter is passed but the
            // query never uses it.
            if (string.IsNullOrEmpty(maTinh))
            {
                dtQuanHuyen = Db.QueryReturnTable("select * from S00T_QuanHuyen order by MaHuyen",
                    "@MaTinh", SqlDbType.NVarChar, maTinh);
            }
            else
            {
                if (maTinh.Contains(" - "))
                {
                    // Cuts at the first " - ", so "NTB-TN - Nam Trung Bộ - Tây Nguyên" gives
                    // "NTB-TN". A value shaped like the Code column ("MaTinh - TenTinh_V") also
                    // lands in this branch.
                    kv = maTinh.Substring(0, maTinh.IndexOf(" - "));
                    // Joins to provinces to filter by region. isnull lets provinces with a NULL
                    // region match an empty code.
                    dtQuanHuyen = Db.QueryReturnTable("select qh.* FROM S00T_QuanHuyen qh\r\n" +
                        "INNER JOIN dbo.S00T_TinhThanh tt ON qh.MaTinh = tt.MaTinh\r\n" +
                        "WHERE isnull(tt.KhuVuc,'')=@KhuVuc ORDER by qh.MaTinh,qh.MaHuyen", "@KhuVuc", SqlDbType.NVarChar, kv);
                }
                else
                {
                    dtQuanHuyen = Db.QueryReturnTable("select * from S00T_QuanHuyen where isnull(MaTinh,'')=@MaTinh order by MaHuyen",
                 "@MaTinh", SqlDbType.NVarChar, maTinh);
                }
            }
            return dtQuanHuyen;
        }

    }
}
