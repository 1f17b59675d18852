/*
 * Loads the HR overview screen with one call to the S13S_TongQuanNhanSu stored procedure, copying
 * each returned result set in order into its own DataTable. Positions 0 to 5 map onto the six
 * TongQuanNhanSuData properties; missing sets become empty tables and extra ones are ignored.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    public sealed class TongQuanNhanSuData
    {
        public DataTable ChiSo { get; set; }
        public DataTable BoPhan { get; set; }
        public DataTable HopDong { get; set; }
        public DataTable ThamNien { get; set; }
        public DataTable BienDong { get; set; }
        public DataTable ViecCanXuLy { get; set; }
    }

    /// <summary>Một round-trip cho toàn bộ màn Tổng quan; server trả nhiều result set cùng kết nối.</summary>
    public class TongQuanNhanSuRepository
    {
        private const string ProcName = "S13S_TongQuanNhanSu";

        public async Task<TongQuanNhanSuData> FetchAsync(int nam, int thang, string maBP, CancellationToken token)
        {
            List<DataTable> tables = new List<DataTable>();
            await Db.ExecuteReaderAsync(ProcName, new object[]
            {
                "@Nam", SqlDbType.Int, nam, "@Thang", SqlDbType.Int, thang, "@MaBP", SqlDbType.NVarChar, maBP ?? string.Empty
            }, (SqlDataReader reader) =>
            {
                // DataTable.Load moves the reader on to the next result set and closes it after
                // the last one, so this loop reads every set. Cancellation is checked only between
                // sets.
                while (!reader.IsClosed)
                {
                    token.ThrowIfCancellationRequested();
                    DataTable table = new DataTable();
                    table.Load(reader);
                    tables.Add(table);
                }
                return Task.CompletedTask;
            }, token).ConfigureAwait(false);

            return new TongQuanNhanSuData
            {
                ChiSo = TableAt(tables, 0), BoPhan = TableAt(tables, 1), HopDong = TableAt(tables, 2),
                ThamNien = TableAt(tables, 3), BienDong = TableAt(tables, 4), ViecCanXuLy = TableAt(tables, 5)
            };
        }

        /// <summary>
        /// Returns an empty table for a missing position, so callers never get null.
        /// </summary>
        private static DataTable TableAt(List<DataTable> tables, int index) => index < tables.Count ? tables[index] : new DataTable();
    }
}
