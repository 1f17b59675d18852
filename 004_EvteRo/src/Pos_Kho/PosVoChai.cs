using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;

namespace EvteRo.Pos_Common
{
    /// <summary>
    /// Returnable packaging ("vỏ", e.g. bottles and crates). An item whose packaging is declared in
    /// S00T_HangHoa_DongGoi (MaHang, MaVo, SoLuong per unit) carries its shells along: "Tạo mã
    /// vỏ" adds to a voucher one line per shell item with the quantity its goods need.
    /// </summary>
    public static class PosVoChai
    {
        public static void ProcessMaVo(DataTable dtItem) => ProcessMaVo(dtItem, "");

        /// <summary>
        /// Sums, per shell item, the shells needed by the goods lines of dtItem and writes them as
        /// shell lines: an existing line of that shell item gets the new quantity, otherwise a line
        /// is added. With a price list (maBG) the shell price is taken from it.
        /// </summary>
        public static void ProcessMaVo(DataTable dtItem, string maBG)
        {
            if (dtItem == null || !dtItem.Columns.Contains(Cols.MaHang) || !dtItem.Columns.Contains(Cols.SoLuong)) return;
            var lines = dtItem.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            var maHangs = lines.Select(r => Convert.ToString(r[Cols.MaHang])).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
            if (maHangs.Count == 0) return;

            // Packaging of the items on the voucher, with the shell's name and unit.
            DataTable dtDongGoi = Db.ReadTable(
@"SELECT d.MaHang, d.MaVo, ISNULL(d.SoLuong, 0) AS SoLuong, ISNULL(h.TenHang_V, '') AS TenVo,
    ISNULL(d.MaDVT, '') AS MaDVT, ISNULL(h.MaHang2, '') AS MaHang2
FROM dbo.S00T_HangHoa_DongGoi d WITH (NOLOCK) LEFT OUTER JOIN dbo.S00T_HangHoa h ON h.MaHang = d.MaVo
WHERE d.MaHang IN @Codes AND ISNULL(d.Huy, 0) = 0", new { Codes = maHangs });
            if (dtDongGoi == null || dtDongGoi.Rows.Count == 0) return;

            var canVo = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            var voRow = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow dg in dtDongGoi.Rows)
            {
                string maHang = Convert.ToString(dg["MaHang"]);
                string maVo = Convert.ToString(dg["MaVo"]);
                if (string.IsNullOrEmpty(maVo)) continue;
                double soLuong = lines.Where(r => string.Equals(Convert.ToString(r[Cols.MaHang]), maHang, StringComparison.OrdinalIgnoreCase))
                    .Sum(r => Fields.ToDouble(r[Cols.SoLuong]));
                canVo.TryGetValue(maVo, out double sum);
                canVo[maVo] = sum + soLuong * Fields.ToDouble(dg["SoLuong"]);
                voRow[maVo] = dg;
            }

            foreach (var vo in canVo)
            {
                DataRow line = lines.FirstOrDefault(r => string.Equals(Convert.ToString(r[Cols.MaHang]), vo.Key, StringComparison.OrdinalIgnoreCase));
                if (line == null)
                {
                    DataRow dg = voRow[vo.Key];
                    line = dtItem.NewRow();
                    SetIfColumn(line, Cols.MaHang, vo.Key);
                    SetIfColumn(line, Cols.MaBienThe, vo.Key);
                    SetIfColumn(line, Cols.MaHang2, dg["MaHang2"]);
                    SetIfColumn(line, Cols.TenHang, dg["TenVo"]);
                    SetIfColumn(line, Cols.MaDVT, dg["MaDVT"]);
                    double gia = GiaVo(maBG, vo.Key, Convert.ToString(dg["MaDVT"]));
                    if (gia > 0)
                    {
                        SetIfColumn(line, dtItem.Columns.Contains("GiaBan") ? "GiaBan" : "DonGia", gia);
                    }
                    dtItem.Rows.Add(line);
                }
                line[Cols.SoLuong] = vo.Value;
            }
        }

        /// <summary>
        /// Price of a shell item in a price list; 0 when there is no list or no price.
        /// </summary>
        static double GiaVo(string maBG, string maVo, string maDVT)
        {
            if (string.IsNullOrEmpty(maBG)) return 0;
            return Fields.ToDouble(Db.QueryScalar(
                "SELECT TOP(1) Gia1 FROM dbo.S00T_DMGiaBan_Item WITH (NOLOCK) WHERE MaBG = @MaBG AND MaHang = @MaHang AND (@MaDVT = '' OR MaDVT = @MaDVT) AND ISNULL(Huy, 0) = 0",
                "@MaBG", SqlDbType.NVarChar, maBG, "@MaHang", SqlDbType.NVarChar, maVo, "@MaDVT", SqlDbType.NVarChar, maDVT ?? ""));
        }

        static void SetIfColumn(DataRow row, string col, object value)
        {
            if (row.Table.Columns.Contains(col)) row[col] = value ?? DBNull.Value;
        }
    }
}
