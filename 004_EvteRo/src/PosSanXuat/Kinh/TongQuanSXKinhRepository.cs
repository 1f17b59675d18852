/*
 * Loads the production overview with a single stored-procedure call. FetchAsync passes the date
 * range with time of day dropped and reads every returned result set into a DataTable in order. It
 * then maps them by position onto the eight properties of TongQuanSXKinhData. Result sets that are
 * missing become empty tables, so none of those properties is null. Cancellation is checked before
 * each result set is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Each property holds one result set, named by its position in the procedure's output.
    /// </summary>
    public sealed class TongQuanSXKinhData
    {
        public DataTable ChiSo { get; set; }
        public DataTable CongDoan { get; set; }
        public DataTable LenhChuY { get; set; }
        public DataTable VoCongDoan { get; set; }
        public DataTable NguyenNhan { get; set; }
        public DataTable SanLuong { get; set; }
        public DataTable KinhDu { get; set; }
        public DataTable NhatKy { get; set; }
    }

    public class TongQuanSXKinhRepository
    {
        // Trả về 8 result set theo đúng thứ tự.
        private const string ProcName = "S06S_SXK_TongQuan";

        public async Task<TongQuanSXKinhData> FetchAsync(DateTime tuNgay, DateTime denNgay,
            CancellationToken token)
        {
            // Tables are appended in result-set order, and their position alone decides which
            // property each fills.
            List<DataTable> tables = new List<DataTable>();

            // Parameters are passed as flat name, SqlDbType, value triples. `.Date` strips the
            // time, so 14:30 on a day becomes 00:00 on that same day.
            await PrineVo.Db.ExecuteReaderAsync(
                ProcName,
                new object[]
                {
                    "@TuNgay", SqlDbType.DateTime, tuNgay.Date,
                    "@DenNgay", SqlDbType.DateTime, denNgay.Date
                },
                reader =>
                {
                    // DataTable.Load consumes one result set and moves the reader to the next,
                    // closing it after the last, which ends this loop.
                    while (!reader.IsClosed)
                    {
                        // Cancellation throws OperationCanceledException between result sets, not
                        // while one is loading.
                        token.ThrowIfCancellationRequested();
                        DataTable table = new DataTable();
                        table.Load(reader);
                        tables.Add(table);
                    }
                    // The callback does its work synchronously and returns an already completed
                    // task.
                    return Task.CompletedTask;
                },
                token).ConfigureAwait(false);

            return new TongQuanSXKinhData
            {
                ChiSo = TableAt(tables, 0),
                CongDoan = TableAt(tables, 1),
                LenhChuY = TableAt(tables, 2),
                VoCongDoan = TableAt(tables, 3),
                NguyenNhan = TableAt(tables, 4),
                SanLuong = TableAt(tables, 5),
                KinhDu = TableAt(tables, 6),
                NhatKy = TableAt(tables, 7)
            };
        }

        /// <summary>
        /// Returns an empty table when fewer result sets arrived; for example, with only 5 sets,
        /// SanLuong, KinhDu and NhatKy are empty.
        /// </summary>
        private static DataTable TableAt(List<DataTable> tables, int index)
        {
            return index < tables.Count ? tables[index] : new DataTable();
        }
    }
}
