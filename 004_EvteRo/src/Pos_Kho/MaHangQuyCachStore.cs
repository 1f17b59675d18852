using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Controls.Grid;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Conversion units of the items on one stock voucher, read once per item from
    /// S00T_HangHoa_DVT. With IV_BinDVTQuyDoi_TenQuyCach on, the quantity of the current line is
    /// written into TenQuyCach in the item's larger units, e.g. 50 with a carton of 24 gives
    /// "2 Thùng + 2".
    /// </summary>
    public class MaHangQuyCachStore
    {
        class DvtQuyDoi
        {
            public string TenDVT;
            public double HeSoQD;
        }

        readonly Dictionary<string, List<DvtQuyDoi>> cache = new Dictionary<string, List<DvtQuyDoi>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Conversion units of an item (not the base unit), largest first.
        /// </summary>
        List<DvtQuyDoi> Get(string maHang)
        {
            if (cache.TryGetValue(maHang, out var list)) return list;
            DataTable dt = Db.QueryReturnTable(
@"SELECT d.MaDVT, ISNULL(dvt.TenDVT, d.MaDVT) AS TenDVT, ISNULL(d.HeSoQD, 0) AS HeSoQD FROM dbo.S00T_HangHoa_DVT d WITH (NOLOCK)
LEFT OUTER JOIN dbo.S00T_DonViTinh dvt ON d.MaDVT = dvt.MaDVT
WHERE d.MaHang = @MaHang AND ISNULL(d.CoBan, 0) = 0",
                "@MaHang", SqlDbType.NVarChar, maHang);
            list = new List<DvtQuyDoi>();
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    double heSo = Fields.ToDouble(row["HeSoQD"]);
                    if (heSo > 1) list.Add(new DvtQuyDoi { TenDVT = Convert.ToString(row["TenDVT"]), HeSoQD = heSo });
                }
            }
            list = list.OrderByDescending(x => x.HeSoQD).ToList();
            cache[maHang] = list;
            return list;
        }

        /// <summary>
        /// Writes the quantity of the grid's current line, broken down into the item's conversion
        /// units, into TenQuyCach. Lines without an item, without a quantity or whose item has no
        /// conversion unit are left as they are.
        /// </summary>
        public void BindDvtQuyDoi(FlatGrid g)
        {
            if (!PosThietLap.IV_BinDVTQuyDoi_TenQuyCach || g == null || g.Row < 0) return;
            string maHang = Convert.ToString(g[g.Row, Cols.MaHang]);
            double soLuong = Fields.ToDouble(g[g.Row, Cols.SoLuong]);
            if (string.IsNullOrEmpty(maHang) || soLuong <= 0) return;
            List<DvtQuyDoi> units = Get(maHang);
            if (units.Count == 0) return;

            var parts = new List<string>();
            double conLai = soLuong;
            foreach (var unit in units)
            {
                double n = Math.Floor(conLai / unit.HeSoQD);
                if (n <= 0) continue;
                parts.Add(n.ToString("#,##0") + " " + unit.TenDVT);
                conLai -= n * unit.HeSoQD;
            }
            if (conLai > 0) parts.Add(conLai.ToString("#,##0.###"));
            g[g.Row, "TenQuyCach"] = string.Join(" + ", parts);
        }
    }
}
