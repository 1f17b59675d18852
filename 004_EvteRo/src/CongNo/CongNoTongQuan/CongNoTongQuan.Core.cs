/*
 * Loads the data for the debt overview report through the stored procedure S10S_TongQuanCongNo.
 * CongNoTongQuanRepository calls it in two modes. TongQuan returns four result sets: balance
 * changes, debt aging, indicators and top 10. HoaDon returns a summary plus detail rows for one
 * aging cell, which HoaDonFilter describes. Each result set is read in order into a DataTable, and
 * any set that is not returned becomes an empty table. TuoiNoNhom defines the aging buckets as day
 * ranges, and TuoiNoSummary indexes aging amounts by type and bucket code. The repository also has
 * a background pass that runs automatic deposit offsetting for each customer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Controls;

namespace EvteRo.CongNo.CongNoTongQuan
{
    /// <summary>Bộ lọc chi tiết HĐBH lấy từ một ô biểu đồ tuổi nợ.</summary>
    public sealed class HoaDonFilter
    {
        public string Title { get; set; }
        public string Loai { get; set; }
        public int? TuSoNgay { get; set; }
        public int? DenSoNgay { get; set; }
        public string TheoHan { get; set; }
        public string MaKH { get; set; } = string.Empty;
        public string TenDoiTuong { get; set; } = string.Empty;
        public string LoaiText
        {
            get
            {
                // The comparison ignores case, so "thu" also maps to "Phải thu". Any other value,
                // including null or empty, gets the combined receivable-plus-payable label.
                if (string.Equals(Loai, "Thu", StringComparison.OrdinalIgnoreCase)) return "Phải thu";
                if (string.Equals(Loai, "Tra", StringComparison.OrdinalIgnoreCase)) return "Phải trả";
                return "Phải thu + Phải trả";
            }
        }
    }

    /// <summary>
    /// Một nhóm tuổi nợ: mã nhóm trong dữ liệu SP và khoảng số ngày tương ứng.
    /// </summary>
    public sealed class TuoiNoNhom
    {
        /// <summary>
        /// These constants name the before-due bucket and the two oldest overdue buckets by their
        /// codes in the All list.
        /// </summary>
        public const string MaTruocHan = "TH";
        public const string MaKhoDoi = "QH4";
        public const string MaKhongTheDoi = "QH5";

        /// <summary>
        /// Bounds are day offsets where negative means days past due, and a null bound is
        /// open-ended. Together the ranges cover every integer without overlap: TH is 0 and up, QH1
        /// is -30..-1, and so on down to QH5 at -151 and below. Level picks a shade inside each
        /// palette, so TH and QH1 both use level 0 but in different palettes.
        /// </summary>
        public static readonly IReadOnlyList<TuoiNoNhom> All = new[]
        {
            new TuoiNoNhom("TH",  "Trước hạn",    false, 0,    null, 0),
            new TuoiNoNhom("QH1", "1 – 30 ngày",  true,  -30,  -1,   0),
            new TuoiNoNhom("QH2", "31 – 60 ngày", true,  -60,  -31,  1),
            new TuoiNoNhom("QH3", "61 – 90 ngày", true,  -90,  -61,  2),
            new TuoiNoNhom("QH4", "91 – 150 ngày", true, -150, -91,  3),
            new TuoiNoNhom("QH5", "Trên 150 ngày", true, null, -151, 4)
        };

        private TuoiNoNhom(string ma, string ten, bool quaHan, int? tuSoNgay, int? denSoNgay, int level)
        {
            Ma = ma; Ten = ten; QuaHan = quaHan; TuSoNgay = tuSoNgay; DenSoNgay = denSoNgay; Level = level;
        }

        public string Ma { get; }
        public string Ten { get; }
        public bool QuaHan { get; }
        public int? TuSoNgay { get; }
        public int? DenSoNgay { get; }
        public int Level { get; }
        /// <summary>
        /// Only overdue buckets get the "Quá hạn " prefix, for example "Quá hạn 1 – 30 ngày".
        /// </summary>
        public string TenDayDu => QuaHan ? "Quá hạn " + Ten : Ten;
        /// <summary>
        /// Overdue buckets take warning colours and the before-due bucket takes a primary shade,
        /// each indexed by Level.
        /// </summary>
        public Color Color => QuaHan ? OverviewColors.Warning(Level) : OverviewColors.PrimaryShade(Level);
        /// <summary>
        /// Returns the full name of the first bucket in All whose range contains soNgay. For
        /// example, -45 satisfies -60 &lt;= -45 &lt;= -31 and yields "Quá hạn 31 – 60 ngày", while
        /// 5 matches TH because DenSoNgay is null.
        /// </summary>
        public static string TenTheoSoNgay(int soNgay)
        {
            foreach (TuoiNoNhom nhom in All)
            {
                if ((!nhom.TuSoNgay.HasValue || soNgay >= nhom.TuSoNgay.Value) && (!nhom.DenSoNgay.HasValue || soNgay <= nhom.DenSoNgay.Value))
                    return nhom.TenDayDu;
            }
            return string.Empty;
        }
    }

    /// <summary>Tiền theo tuổi nợ, tra nhanh theo (loại, mã nhóm).</summary>
    public sealed class TuoiNoSummary
    {
        /// <summary>
        /// Keys are "Loai|Nhom" and are matched without regard to case, so "thu|th" finds the same
        /// entry as "Thu|TH".
        /// </summary>
        private readonly Dictionary<string, double> values = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

        public static TuoiNoSummary From(DataTable table)
        {
            TuoiNoSummary result = new TuoiNoSummary();
            // A null table gives an empty summary, so every Get call then returns 0.
            if (table == null) return result;
            foreach (DataRow r in table.Rows)
            {
                // If two rows share the same type and bucket, the later row overwrites the earlier
                // one instead of being added to it.
                result.values[OverviewRow.Text(r, "Loai") + "|" + OverviewRow.Text(r, "Nhom")] = OverviewRow.Num(r, "SoTien");
            }
            return result;
        }

        public double Get(string loai, string nhom)
        {
            double value;
            // A pair that is missing reads as 0, so a chart cell with no row shows no money rather
            // than failing.
            return values.TryGetValue(loai + "|" + nhom, out value) ? value : 0;
        }
    }

    /// <summary>Dữ liệu tổng quan công nợ: biến động, tuổi nợ, chỉ số và top 10.</summary>
    public sealed class CongNoTongQuanData
    {
        public DataTable BienDong { get; set; }
        public DataTable TuoiNo { get; set; }
        public DataTable ChiSo { get; set; }
        public DataTable Top10 { get; set; }
    }

    /// <summary>Một lần tải HĐBH chi tiết: tổng tiền và các dòng để hiển thị.</summary>
    public sealed class CongNoHoaDonData
    {
        public int SoHD { get; set; }
        public double TongConNo { get; set; }
        public DataTable Rows { get; set; }
    }

    /// <summary>
    /// Truy cập S10S_TongQuanCongNo qua Db; mỗi lần tải đọc hết các result set thành DataTable.
    /// </summary>
    public class CongNoTongQuanRepository
    {
        private const string ProcName = "S10S_TongQuanCongNo";
        public const int MaxHoaDonRows = 2000;

        /// <summary>
        /// Cấn trừ cọc tự động trước khi tải báo cáo, lần lượt cho từng khách.
        /// Một khách lỗi được bỏ qua (có log) thay vì làm fail cả lần tải.
        /// </summary>
        public Task<int> CanTruCocTuDongAsync(CancellationToken token)
        {
            // Chạy trên thread nền để không chặn thread UI.
            return Task.Run(() =>
            {
                // Chỉ cấn cho khách còn tiền cọc chưa cấn và còn HĐBH chưa hết nợ.
                List<string> candidates = Db.Query<string>(@"
SELECT DISTINCT pt.MaKH
FROM dbo.S10T_CongNoCT_PhaiThu pt WITH (NOLOCK)
WHERE pt.LoaiCT = 'TTH' AND pt.HetNo = 0 AND pt.TienConNo > 0 AND pt.ID1Ref IS NOT NULL
  AND ISNULL(pt.MaKH, '') <> ''
  AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu hd WITH (NOLOCK)
              WHERE hd.MaKH = pt.MaKH AND hd.LoaiCT = 'HDBH' AND hd.HetNo = 0 AND hd.TienConNo > 0)");
                // Counts only the customers whose procedure call threw; the caller receives this
                // count as the task result.
                int failed = 0;
                foreach (string maKh in candidates)
                {
                    // Cancellation is checked between customers and sits outside the try block. A
                    // cancel therefore ends the whole loop instead of being logged as a single
                    // failure.
                    token.ThrowIfCancellationRequested();
                    try
                    {
                        // The language defaults to "v" when the user has none, which matches the
                        // report fetches below.
                        Db.ProcNonQuery("S05S_CanTruCongNo_Auto",
                            "@MaKH", SqlDbType.NVarChar, maKh, "@lang", SqlDbType.VarChar, CurrentUser.Language ?? "v",
                            "@type", SqlDbType.SmallInt, 0);
                    }
                    catch (Exception ex)
                    {
                        failed++;
                        log.Warn("Cấn trừ cọc tự động lỗi. MaKH={0}: {1}", maKh, ex);
                    }
                }
                return failed;
            }, token);
        }

        /// <summary>Mode TongQuan: 4 result set (biến động, tuổi nợ, chỉ số, top 10).</summary>
        public async Task<CongNoTongQuanData> FetchTongQuanAsync(DateTime denNgay, CancellationToken token)
        {
            // Arguments are laid out as name, SQL type and value triples. Only the date part of
            // denNgay is sent.
            List<DataTable> tables = await ReadTablesAsync(new object[]
            {
                "@DenNgay", SqlDbType.DateTime, denNgay.Date,
                "@User", SqlDbType.NVarChar, CurrentUser.User ?? string.Empty,
                "@Mode", SqlDbType.NVarChar, "TongQuan",
                "@lang", SqlDbType.NVarChar, CurrentUser.Language ?? "v"
            }, token).ConfigureAwait(false);
            // Result sets that were not returned come back as empty tables through TableAt, so
            // these properties are never null.
            return new CongNoTongQuanData
            {
                BienDong = TableAt(tables, 0),
                TuoiNo = TableAt(tables, 1),
                ChiSo = TableAt(tables, 2),
                Top10 = TableAt(tables, 3)
            };
        }

        /// <summary>Mode HoaDon: result set 1 = tổng hợp theo bộ lọc,
        /// result set 2 = tối đa <see cref="MaxHoaDonRows"/> dòng chi tiết.</summary>
        public async Task<CongNoHoaDonData> FetchHoaDonAsync(DateTime denNgay, string loai, int? tuSoNgay, int? denSoNgay,
            string maKH, CancellationToken token)
        {
            List<DataTable> tables = await ReadTablesAsync(new object[]
            {
                "@DenNgay", SqlDbType.DateTime, denNgay.Date,
                "@User", SqlDbType.NVarChar, CurrentUser.User ?? string.Empty,
                "@Mode", SqlDbType.NVarChar, "HoaDon",
                "@Loai", SqlDbType.NVarChar, loai ?? string.Empty,
                "@TuSoNgay", SqlDbType.Int, tuSoNgay.HasValue ? (object)tuSoNgay.Value : DBNull.Value,
                "@DenSoNgay", SqlDbType.Int, denSoNgay.HasValue ? (object)denSoNgay.Value : DBNull.Value,
                "@MaKH", SqlDbType.NVarChar, maKH ?? string.Empty,
                "@Top", SqlDbType.Int, MaxHoaDonRows,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language ?? "v"
            }, token).ConfigureAwait(false);
            // If the summary set is missing or has no rows, first is null and both totals fall
            // back to 0. A DBNull TongConNo also becomes 0.
            DataTable summary = TableAt(tables, 0);
            DataRow first = summary.Rows.Count > 0 ? summary.Rows[0] : null;
            return new CongNoHoaDonData
            {
                SoHD = first == null ? 0 : Convert.ToInt32(first["SoHD"]),
                TongConNo = first == null || first["TongConNo"] == DBNull.Value ? 0 : Convert.ToDouble(first["TongConNo"]),
                Rows = TableAt(tables, 1)
            };
        }

        private static async Task<List<DataTable>> ReadTablesAsync(object[] args, CancellationToken token)
        {
            List<DataTable> tables = new List<DataTable>();
            await Db.ExecuteReaderAsync(ProcName, args, (SqlDataReader reader) =>
            {
                // DataTable.Load consumes one result set and moves the reader to the next one, and
                // the reader closes after the last set. So this loop adds one table per result
                // set, in procedure order.
                while (!reader.IsClosed)
                {
                    // Cancellation is checked again between result sets, so a long multi-set read
                    // can stop partway through.
                    token.ThrowIfCancellationRequested();
                    DataTable table = new DataTable();
                    table.Load(reader);
                    tables.Add(table);
                }
                return Task.CompletedTask;
            }, token).ConfigureAwait(false);
            return tables;
        }

        private static DataTable TableAt(List<DataTable> tables, int index)
        {
            // An index past the end returns a new empty DataTable, so callers can index fixed
            // positions without checking counts.
            return index < tables.Count ? tables[index] : new DataTable();
        }

        /// <summary>
        /// Used by the deposit offsetting pass to log a warning for each customer whose call
        /// failed.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
