/*
 * Looks up display names for item and customer codes in batched database queries and returns a
 * case-insensitive code-to-name map. Both public methods pass their own SQL to Lookup, which drops
 * empty and duplicate codes, sends at most 1000 codes per query and keeps the first name seen per
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.QuanLyFile
{
    public static class QuanLyFileRepository
    {
        // Tra tên hàng/khách hàng theo danh sách mã.
        const int ChunkSize = 1000; // SQL Server giới hạn 2100 tham số/query

        public static Dictionary<string, string> TenHangHoa(IEnumerable<string> maHang)
        {
            return Lookup("select Ma = MaHang, Ten = TenHang_V from S00T_HangHoa with (nolock) where MaHang in @Ma", maHang);
        }

        public static Dictionary<string, string> TenKhachHang(IEnumerable<string> maKH)
        {
            return Lookup("select Ma = MaKH, Ten = TenKH_V from S00T_KhachHang with (nolock) where MaKH in @Ma", maKH);
        }

        static Dictionary<string, string> Lookup(string sql, IEnumerable<string> codes)
        {
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Codes "A", "a" and "" reduce to the single code "A".
            var list = codes.Where(x => !string.IsNullOrEmpty(x)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            // With 2500 codes this runs three queries, of 1000, 1000 and 500 codes.
            for (var i = 0; i < list.Count; i += ChunkSize)
            {
                var chunk = list.Skip(i).Take(ChunkSize).ToList();
                foreach (var r in PrineVo.Db.Query<MaTen>(sql, new { Ma = chunk }))
                    if (!string.IsNullOrEmpty(r.Ma) && !dict.ContainsKey(r.Ma)) dict[r.Ma] = r.Ten ?? "";
            }
            // Empty input gives an empty map without any query.
            return dict;
        }

        class MaTen
        {
            public string Ma { get; set; }
            public string Ten { get; set; }
        }
    }
}
