/*
 * Reads and writes price lists stored as header rows in S00T_DMGiaBan_Info and per-item, per-unit
 * price rows in S00T_DMGiaBan_Item. Reads return DataTables built from SQL text or stored
 * procedures, and StreamItemsV2 delivers the item query in batches. Writes take one of two routes.
 * SaveGia1 handles a row whose key columns are unchanged, as judged by ChiDoiGia1. BulkSaveItems
 * handles all other edits: it deletes removed rows, bulk-copies the rest into a temp table and
 * updates or inserts them on the caller's DbExecutor. Item writes that change data queue a sync
 * when SyncManager.AllowSyncAdapter is on, and SaveMacDinh and Delete adjust the MaBGMacDinh
 * default flag per LoaiBG.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using NLog;
using TalriRo;
using WelteRex;
using WelteRex;
using PrineVo;
using PrineVo.Sync;
using PrineVo.FormExtensions;
using static PrineVo.StringUtils;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Holds no state apart from the logger. Methods that take a DbExecutor run their main SQL on
    /// it, so they share the caller's connection and any transaction; the rest use the static Db
    /// helper.
    /// </summary>
    public static class BangGiaRepository
    {
        /// <summary>
        /// Used only by InsertMissingItems, to record the errors it swallows.
        /// </summary>
        static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns uncancelled headers. With a null suDung, active and inactive lists are both
        /// returned; true keeps only SuDung = 1, and false keeps SuDung 0 or NULL.
        /// </summary>
        public static DataTable LoadAllBangGia(bool? suDung = null)
        {
            string query = @"
SELECT MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh, TuNgay, DenNgay
FROM dbo.S00T_DMGiaBan_Info WITH (NOLOCK)
WHERE ISNULL(Huy, 0) = 0";

            if (suDung.HasValue)
            {
                query += suDung.Value
                    ? " AND ISNULL(SuDung, 0) = 1"
                    : " AND ISNULL(SuDung, 0) = 0";
            }

            // Appended after the optional filter so the WHERE clause stays complete. Lists are
            // grouped by type, with the default list first in each type and the rest ordered by
            // name.
            query += " ORDER BY LoaiBG, MaBGMacDinh DESC, TenBG_V";
            return Db.FetchTable(query);
        }

        /// <summary>
        /// Picks the active, uncancelled list flagged as default for the type. The enum goes in as
        /// its integer value, and TOP 1 returns a single code even when several lists carry the
        /// flag.
        /// </summary>
        public static string GetMaBGMacDinh(LoaiBangGia loaiBG)
        {
            object value = Db.QueryScalar(
                @"Select top 1 MaBG from S00T_DMGiaBan_Info
                where LoaiBG = @LoaiBG and SuDung = 1 and isnull(Huy,0) = 0 and isnull(MaBGMacDinh,0) = 1",
                "@LoaiBG", SqlDbType.NVarChar, (int)loaiBG);

            return Fields.ToText(value);
        }

        /// <summary>
        /// Returns every header column for maBG, or an empty table when no header has that code.
        /// </summary>
        public static DataTable LoadInfo(string maBG)
        {
            return Db.FetchTable("select * from dbo.S00T_DMGiaBan_Info where MaBG=@MaBG",
                "@MaBG", SqlDbType.NVarChar, maBG);
        }

        /// <summary>
        /// Joins items to S00T_HangHoa on MaHangPrimary when it is set and on MaHang otherwise, so
        /// a row shows the name of its primary goods. The left join keeps items that have no goods
        /// row and leaves their TenHang null.
        /// </summary>
        public static DataTable LoadItems(string maBG, string lg)
        {
            return Db.FetchTable(@"SELECT TenHang=b.TenHang_V,a.*
FROM [S00T_DMGiaBan_Item] a
left outer join dbo.S00T_HangHoa b on isnull(a.MaHangPrimary,a.MaHang)=b.MaHang
WHERE MaBG=@MaBG",
                "@MaBG", SqlDbType.NVarChar, maBG, "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// {0} receives either "TOP 0 " or an empty string. GiaGoc is Gia1 cast to float, with NULL
        /// read as 0. CoBan is 1 when the row's unit equals the goods' DVT or is marked CoBan in
        /// S00T_HangHoa_DVT. Rows are sorted by item and then CoBan DESC. For example, if item X
        /// has rows in units U1 (not base) and U2 (base), U2 comes first.
        /// </summary>
        private const string SqlItemsV2 = @"SELECT {0}TenHang = b.TenHang_V, a.*,
    GiaGoc = CAST(ISNULL(a.Gia1, 0) AS float),
    MaNhom = ISNULL(b.NhomHang, ''),
    CoBan = CAST(CASE WHEN a.MaDVT = b.DVT OR EXISTS (
        SELECT 1 FROM dbo.S00T_HangHoa_DVT d WITH (NOLOCK)
        WHERE d.MaHang = ISNULL(a.MaHangPrimary, a.MaHang) AND d.MaDVT = a.MaDVT AND ISNULL(d.CoBan, 0) = 1)
        THEN 1 ELSE 0 END AS bit)
FROM dbo.S00T_DMGiaBan_Item a
LEFT OUTER JOIN dbo.S00T_HangHoa b WITH (NOLOCK) ON ISNULL(a.MaHangPrimary, a.MaHang) = b.MaHang
WHERE a.MaBG = @MaBG
ORDER BY a.MaHang, CoBan DESC, a.MaDVT";

        /// <summary>
        /// When chiCauTruc is true, the TOP 0 prefix returns the full column schema with no rows.
        /// </summary>
        public static DataTable LoadItemsV2(string maBG, bool chiCauTruc)
        {
            return Db.FetchTable(string.Format(SqlItemsV2, chiCauTruc ? "TOP 0 " : ""),
                "@MaBG", SqlDbType.NVarChar, maBG);
        }

        /// <summary>
        /// Runs the full V2 query on its own executor, which is disposed when streaming ends. 200
        /// and 2000 are passed as StreamTable's batch arguments, onBatch receives each table it
        /// produces, and token is forwarded for cancellation.
        /// </summary>
        public static void StreamItemsV2(string maBG, Action<DataTable> onBatch, System.Threading.CancellationToken token)
        {
            using (DbExecutor db = Db.Executor())
            {
                db.StreamTable(string.Format(SqlItemsV2, ""), 200, 2000, onBatch, token,
                    "@MaBG", SqlDbType.NVarChar, maBG);
            }
        }

        /// <summary>
        /// Uses the same header query as LoadInfo but goes through QueryReturnTable; it reads the
        /// source list of a copy.
        /// </summary>
        public static DataTable LoadInfoForCopy(string maBGNguon)
        {
            return Db.QueryReturnTable(
                "select * from dbo.S00T_DMGiaBan_Info where MaBG=@MaBG",
                "@MaBG", SqlDbType.NVarChar, maBGNguon);
        }

        /// <summary>
        /// Reads the source list's items through the S0S_GetDataItem_BangGia procedure, passing the
        /// language code.
        /// </summary>
        public static DataTable LoadItemsForCopy(string maBGNguon, string lg)
        {
            return Db.ProcReturnTable("S0S_GetDataItem_BangGia",
                "@MaBG", SqlDbType.NVarChar, maBGNguon, "@lang", SqlDbType.NVarChar, lg);
        }

        public static DataTable LayHangHoaKhongTrongBG(string maBG, string lg)
        {
            return Db.FetchTable("S00S_LayDSHH_KhongTrongBG",
                "@MaBG", SqlDbType.NVarChar, maBG, "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// Does nothing for a null or empty maBG. The procedure's result is captured with INSERT
        /// ... EXEC, so the #TempMissing columns must match its result set in count and order. Each
        /// captured row becomes an item with Gia1 0 and Huy 0, and TenHang and Gia2–Gia5 are
        /// dropped.
        /// </summary>
        public static void InsertMissingItems(string maBG, string lg)
        {
            if (string.IsNullOrEmpty(maBG)) return;

            try
            {
                // Dùng bảng #TempMissing để tránh lỗi INSERT INTO SP
                string query = @"
                        CREATE TABLE #TempMissing (
                            MaBG NVARCHAR(50),
                            MaHang NVARCHAR(50),
                            TenHang NVARCHAR(250),
                            MaDVT NVARCHAR(50),
                            Gia1 DECIMAL(18,4),
                            Gia2 DECIMAL(18,4),
                            Gia3 DECIMAL(18,4),
                            Gia4 DECIMAL(18,4),
                            Gia5 DECIMAL(18,4),
                            Huy BIT,
                            MaHangPrimary NVARCHAR(50)
                        );

                        INSERT INTO #TempMissing
                        EXEC dbo.S00S_LayDSHH_KhongTrongBG @MaBG, @lang;

                        INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1, Huy, MaHangPrimary)
                        SELECT MaBG, MaHang, MaDVT, 0, 0, MaHangPrimary
                        FROM #TempMissing;

                        DROP TABLE #TempMissing;";

                // All statements go in one batch so #TempMissing exists for the whole sequence.
                Db.ExecNonQuery(query,
                    "@MaBG", SqlDbType.NVarChar, maBG,
                    "@lang", SqlDbType.NVarChar, lg);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller cannot tell whether any
                // rows were added.
                log.Error("PreEdit insert missing error: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// A null maDVT is sent as "", and the ISNULL in the WHERE clause lets "" match rows whose
        /// MaDVT is NULL or empty. Nothing is inserted when the key is missing: the method returns
        /// 0 and queues no sync.
        /// </summary>
        public static int SaveGia1(string maBG, string maHang, string maDVT, double gia1)
        {
            int rows = Db.ExecNonQuery(
                "update S00T_DMGiaBan_Item set Gia1 = @Gia1 where MaBG = @MaBG and MaHang = @MaHang and ISNULL(MaDVT, '') = @MaDVT",
                "@Gia1", SqlDbType.Decimal, gia1,
                "@MaBG", SqlDbType.NVarChar, maBG,
                "@MaHang", SqlDbType.NVarChar, maHang,
                "@MaDVT", SqlDbType.NVarChar, maDVT ?? "");

            if (rows > 0 && SyncManager.AllowSyncAdapter)
            {
                SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
            }
            return rows;
        }

        /// <summary>
        /// Trả về true nếu dòng chỉ đổi Gia1 (lưu riêng qua SaveGia1). Đổi
        /// MaBG/MaHang/MaDVT/Huy/MaHangPrimary → lưu qua BulkSaveItems.
        /// </summary>
        public static bool ChiDoiGia1(DataRow row)
        {
            // Any state other than Modified (Added, Unchanged, Deleted, Detached) returns true.
            if (row.RowState != DataRowState.Modified) return true;
            string[] keys = { "MaBG", "MaHang", "MaDVT", "Huy", "MaHangPrimary" };
            foreach (string k in keys)
            {
                // Key columns missing from the table are skipped, and the decision rests on the
                // keys that are present.
                if (!row.Table.Columns.Contains(k)) continue;
                // Equals compares the boxed Original and Current values, and DBNull equals DBNull.
                // A change only in Gia1 or in non-key columns therefore leaves the result true.
                if (!Equals(row[k, DataRowVersion.Original], row[k, DataRowVersion.Current])) return false;
            }
            return true;
        }

        /// <summary>
        /// Loops until it finds an unused code. Each candidate from GetID2 is checked with Exists,
        /// and a taken code makes IncreID2 advance the counter. For example, if C1 exists, the
        /// counter is increased and a free C2 is returned. Exists runs through Db rather than the
        /// passed db.
        /// </summary>
        public static string GetNewMaBG(DbExecutor db, Counter counter)
        {
            while (true)
            {
                string newMaBG = counter.GetID2(db, true);
                if (!Exists(newMaBG)) return newMaBG;
                counter.IncreID2(db);
            }
        }

        /// <summary>
        /// Matches headers regardless of Huy, so cancelled lists still count as existing. The
        /// returned code is compared with StringUtils.IsEqual.
        /// </summary>
        public static bool Exists(string mabg)
        {
            var maBGValue = Db.QueryScalar("select top 1 MaBG from S00T_DMGiaBan_Info where MaBG = @MaBG",
                "@MaBG", SqlDbType.NVarChar, mabg);
            string id = Fields.ToText(maBGValue);

            return StringUtils.IsEqual(mabg, id);
        }

        /// <summary>
        /// Lists of type HangNhap are left untouched. When macDinh is true, the flag is cleared on
        /// every other list of the type, and this list's own flag is not written here. When it is
        /// false and CountBG reports at most one list of the type, this list is forced back to
        /// being the default.
        /// </summary>
        public static void SaveMacDinh(DbExecutor db, LoaiBangGia loaiBG, string maBG, bool macDinh)
        {
            if (loaiBG == LoaiBangGia.HangNhap)
                return;

            if (macDinh)
            {
                string sql = "Update S00T_DMGiaBan_Info set MaBGMacDinh = 0 where LoaiBG = @LoaiBG and MaBG <> @MaBG";
                db.ExecNonQuery(sql, "@MaBG", SqlDbType.NVarChar, maBG, "@LoaiBG", SqlDbType.NVarChar, (int)loaiBG);
            }
            else if (DanhMucs.CountBG((int)loaiBG) <= 1)
            {
                string sql = "Update S00T_DMGiaBan_Info set MaBGMacDinh = 1 where LoaiBG = @LoaiBG and MaBG = @MaBG";
                db.ExecNonQuery(sql, "@MaBG", SqlDbType.NVarChar, maBG, "@LoaiBG", SqlDbType.NVarChar, (int)loaiBG);
            }
        }

        /// <summary>
        /// Steps run in this order: delete removed rows, build a typed table of the remaining
        /// changed rows, bulk-copy it into a temp table, update matching rows, insert new ones,
        /// queue a sync, and drop the temp table. The returned list has one entry per upserted row
        /// and is empty when no row qualified. progress may be null.
        /// </summary>
        public static List<BangGiaGiaItem> BulkSaveItems(DbExecutor db, DataTable changed, string defaultMaBG, Action<string> progress)
        {
            var dirtyItems = new List<BangGiaGiaItem>();

            // 0. Xoá các dòng đã bị xoá trên lưới
            progress?.Invoke("Bắt đầu lưu bảng giá...");
            // Values of deleted rows can only be read through DataRowVersion.Original, which is
            // why the original values are used below.
            DataRow[] deleted = changed.Select(null, null, DataViewRowState.Deleted);
            if (deleted != null && deleted.Length > 0)
            {
                foreach (var row in deleted)
                {
                    var maHang = Convert.ToString(row["MaHang", DataRowVersion.Original]);
                    if (string.IsNullOrEmpty(maHang)) continue;
                    var maDVT = row.Table.Columns.Contains("MaDVT") ? Convert.ToString(row["MaDVT", DataRowVersion.Original]) : "";
                    // MaBG falls back to defaultMaBG when the column is missing or holds an empty
                    // value.
                    var maBG = row.Table.Columns.Contains("MaBG") ? Convert.ToString(row["MaBG", DataRowVersion.Original]) : defaultMaBG;
                    if (string.IsNullOrEmpty(maBG)) maBG = defaultMaBG;
                    string delSql = "DELETE FROM dbo.S00T_DMGiaBan_Item WHERE MaBG = @MaBG AND MaHang = @MaHang AND ISNULL(MaDVT, '') = @MaDVT";
                    db.ExecNonQuery(delSql,
                        "@MaBG", SqlDbType.NVarChar, maBG,
                        "@MaHang", SqlDbType.NVarChar, maHang,
                        "@MaDVT", SqlDbType.NVarChar, maDVT ?? "");
                }
            }

            // 1. Build in-memory table of changed rows
            var dt = new DataTable();
            dt.Columns.Add("MaBG", typeof(string));
            dt.Columns.Add("MaHang", typeof(string));
            dt.Columns.Add("MaDVT", typeof(string));
            dt.Columns.Add("Gia1", typeof(decimal));
            dt.Columns.Add("Huy", typeof(bool));
            dt.Columns.Add("MaHangPrimary", typeof(string));

            foreach (DataRow row in changed.Rows)
            {
                // Reading Current values of a deleted row throws, so deleted rows are skipped;
                // they were handled above.
                if (row.RowState == DataRowState.Deleted) continue;
                var maHang = Convert.ToString(row["MaHang"]);
                if (string.IsNullOrEmpty(maHang)) continue;

                var maBG = row.Table.Columns.Contains("MaBG") ? Convert.ToString(row["MaBG"]) : "";
                if (string.IsNullOrEmpty(maBG)) maBG = defaultMaBG;

                // Each missing column or DBNull value gets a default: MaDVT becomes "", Gia1
                // becomes 0, Huy becomes false, and MaHangPrimary becomes MaHang.
                var maDVT = row.Table.Columns.Contains("MaDVT") && row["MaDVT"] != DBNull.Value ? Convert.ToString(row["MaDVT"]) : "";
                var gia1 = row.Table.Columns.Contains("Gia1") && row["Gia1"] != DBNull.Value ? Convert.ToDecimal(row["Gia1"]) : 0m;
                var huy = row.Table.Columns.Contains("Huy") && row["Huy"] != DBNull.Value ? Convert.ToBoolean(row["Huy"]) : false;
                var primary = row.Table.Columns.Contains("MaHangPrimary") && row["MaHangPrimary"] != DBNull.Value ? Convert.ToString(row["MaHangPrimary"]) : maHang;

                DataRow dr = dt.NewRow();
                dr["MaBG"] = maBG;
                dr["MaHang"] = maHang;
                dr["MaDVT"] = maDVT;
                dr["Gia1"] = gia1;
                dr["Huy"] = huy;
                // An empty MaHangPrimary also falls back to MaHang. For example, MaHang "A" with
                // MaHangPrimary "" is stored as "A".
                dr["MaHangPrimary"] = string.IsNullOrEmpty(primary) ? maHang : primary;
                dt.Rows.Add(dr);
            }

            if (dt.Rows.Count > 0)
            {
                // 2. Upload data into temp table
                progress?.Invoke($"Đang tải {dt.Rows.Count:N0} dòng vào máy chủ...");
                // Any temp table left from an earlier call on this connection is dropped first. A
                // # table is session-scoped, so the bulk copy below must use db.Connection and
                // db.Transaction to see it.
                db.ExecNonQuery(@"
IF OBJECT_ID('tempdb..#Temp_BangGia_Item') IS NOT NULL DROP TABLE #Temp_BangGia_Item;
CREATE TABLE #Temp_BangGia_Item (
    MaBG NVARCHAR(50),
    MaHang NVARCHAR(50),
    MaDVT NVARCHAR(50),
    Gia1 DECIMAL(18,4),
    Huy BIT,
    MaHangPrimary NVARCHAR(50)
);");

                using (var bulk = new SqlBulkCopy(db.Connection, SqlBulkCopyOptions.Default, db.Transaction))
                {
                    bulk.DestinationTableName = "#Temp_BangGia_Item";
                    // Rows are sent in batches of 5000, and the executor's timeout is reused when
                    // one is set.
                    bulk.BatchSize = 5000;
                    if (db.CommandTimeout.HasValue)
                        bulk.BulkCopyTimeout = db.CommandTimeout.Value;

                    // Columns are mapped by name, so their order in dt does not matter.
                    bulk.ColumnMappings.Add("MaBG", "MaBG");
                    bulk.ColumnMappings.Add("MaHang", "MaHang");
                    bulk.ColumnMappings.Add("MaDVT", "MaDVT");
                    bulk.ColumnMappings.Add("Gia1", "Gia1");
                    bulk.ColumnMappings.Add("Huy", "Huy");
                    bulk.ColumnMappings.Add("MaHangPrimary", "MaHangPrimary");

                    bulk.WriteToServer(dt);
                }

                // 3. Set-based update / insert
                progress?.Invoke("Đang áp dụng thay đổi vào bảng giá...");
                // Rows match on MaBG, MaHang and MaDVT, with NULL and '' treated as equal. For
                // example, a target MaDVT of NULL matches a source MaDVT of "". The UPDATE runs
                // before the INSERT, and the INSERT adds only keys that have no target row.
                string sqlMerge = @"
-- Cập nhật các dòng đã tồn tại
UPDATE target WITH (ROWLOCK)
SET
    target.Gia1 = src.Gia1,
    target.Huy = src.Huy,
    target.MaHangPrimary = ISNULL(src.MaHangPrimary, target.MaHangPrimary)
FROM dbo.S00T_DMGiaBan_Item target
INNER JOIN #Temp_BangGia_Item src
    ON target.MaBG = src.MaBG
   AND target.MaHang = src.MaHang
   AND ISNULL(target.MaDVT, '') = ISNULL(src.MaDVT, '');

-- Thêm mới các dòng chưa có
INSERT INTO dbo.S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1, Huy, MaHangPrimary)
SELECT src.MaBG, src.MaHang, src.MaDVT, src.Gia1, src.Huy, src.MaHangPrimary
FROM #Temp_BangGia_Item src
WHERE NOT EXISTS (
    SELECT 1
    FROM dbo.S00T_DMGiaBan_Item target WITH (NOLOCK)
    WHERE target.MaBG = src.MaBG
      AND target.MaHang = src.MaHang
      AND ISNULL(target.MaDVT, '') = ISNULL(src.MaDVT, '')
);";

                db.ExecNonQuery(sqlMerge);

                if (SyncManager.AllowSyncAdapter)
                {
                    SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
                }

                // Drop the temp table once the merge has succeeded
                db.ExecNonQuery("IF OBJECT_ID('tempdb..#Temp_BangGia_Item') IS NOT NULL DROP TABLE #Temp_BangGia_Item;");

                // The returned items are built from dt after the server work succeeds. An
                // exception earlier propagates, and no list is returned.
                foreach (DataRow dr in dt.Rows)
                {
                    dirtyItems.Add(new BangGiaGiaItem
                    {
                        MaHang = Convert.ToString(dr["MaHang"]),
                        MaDVT = Convert.ToString(dr["MaDVT"]),
                        Gia1 = Convert.ToDecimal(dr["Gia1"])
                    });
                }
            }

            // The count covers upserted rows only; deletions are not counted, so it shows 0 when
            // only deletions were made.
            progress?.Invoke($"Đã lưu {dt.Rows.Count:N0} dòng thành công lúc {DateTime.Now:HH:mm:ss}.");
            return dirtyItems;
        }
        public static bool CanDelete(LoaiBangGia loaiBG)
        {
            // Deletion is allowed only when CountBG reports at least two lists of the type.
            return DanhMucs.CountBG((int)loaiBG) >= 2;
        }

        public static void Delete(string maBG, LoaiBangGia loaiBG)
        {
            // This value is sent as Int here, unlike the NVarChar parameter used in
            // GetMaBGMacDinh.
            int loai = (int)loaiBG;
            Db.ExecTran(
                (db) =>
                {
                    // Items and header are only flagged Huy = 1, not deleted. The header also
                    // loses SuDung and its default flag before a replacement is chosen.
                    db.ExecNonQuery(@"Update S00T_DMGiaBan_Item set Huy = 1 where MaBG=@MaBG",
                        "@MaBG", SqlDbType.NVarChar, maBG);
                    db.ExecNonQuery(@"Update S00T_DMGiaBan_Info set Huy = 1,SuDung = 0,MaBGMacDinh = 0 where MaBG=@MaBG",
                        "@MaBG", SqlDbType.NVarChar, maBG);
                    // A remaining default of the type stays the default; without one, the newest
                    // (the highest MaBG in text order) of the active, uncancelled lists of the same
                    // type, excluding the one being cancelled, becomes it.
                    object mostNew = db.ExecQuery_Scalar(@"SELECT top(1) MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = @LoaiBG AND ISNULL(Huy,0) = 0 AND SuDung = 1 and MaBG <> @MaBG ORDER BY ISNULL(MaBGMacDinh,0) DESC, MaBG DESC",
                        "@LoaiBG", SqlDbType.Int, loai, "@MaBG", SqlDbType.NVarChar, maBG);
                    string id = Fields.ToText(mostNew);
                    // The chosen list is re-activated and flagged as default. If it was already
                    // the default, its values stay the same.
                    db.ExecNonQuery(@"Update S00T_DMGiaBan_Info set Huy = 0,SuDung = 1,MaBGMacDinh = 1 where MaBG=@MaBG",
                        "@MaBG", SqlDbType.NVarChar, id);
                    // Called inside the transaction lambda with the cancelled code.
                    FormEntity.DispatchDelete(EntityTableType.S00T_DMGiaBan_Info, maBG);
                });
        }

        public static DataTable LoadHangHoaNhom()
        {
            // Reads every goods row without a Huy filter. NOLOCK allows uncommitted data to be
            // read.
            return Db.FetchTable("select MaHang, MaNhom = NhomHang, DVT from dbo.S00T_HangHoa WITH (NOLOCK)");
        }

        public static DataTable LoadHangHoaDVTCoBan()
        {
            // Returns item and unit pairs whose unit is marked CoBan.
            return Db.FetchTable("select MaHang, MaDVT from dbo.S00T_HangHoa_DVT WITH (NOLOCK) where isnull(CoBan,0) = 1");
        }

        public static DataTable LoadGiaBangGia(string maBG)
        {
            // Returns only uncancelled items of the list, with Gia1 exposed as Gia.
            return Db.FetchTable(@"select MaHang, MaDVT, Gia = Gia1 from dbo.S00T_DMGiaBan_Item WITH (NOLOCK) where MaBG = @MaBG and isnull(Huy,0) = 0",
                "@MaBG", SqlDbType.NVarChar, maBG);
        }

        /// <summary>
        /// Finds the latest positive DonGia per variant and unit in S10T_SoHangHoa. ROW_NUMBER
        /// orders rows by NgayLap DESC and then ID DESC, and STT = 1 keeps the newest. For example,
        /// two rows on the same date with IDs 10 and 12 yield row 12's price. The enum value 0, 1
        /// or 2 selects which LoaiCT codes are scanned; other values match no rows.
        /// </summary>
        public static DataTable LoadGiaGanNhat(LoaiBangGia loaiBG)
        {
            using (var db = Db.Executor())
            {
                // The ledger scan runs on its own executor with a 600-second timeout.
                db.CommandTimeout = 600;
                return db.FetchTable(@"SELECT MaHang = MaBienThe, MaDVT, Gia = DonGia
FROM (
    SELECT s.MaBienThe, s.MaDVT, s.DonGia,
        STT = ROW_NUMBER() OVER (PARTITION BY s.MaBienThe, s.MaDVT ORDER BY s.NgayLap DESC, s.ID DESC)
    FROM dbo.S10T_SoHangHoa s WITH (NOLOCK)
    WHERE s.DonGia > 0
      AND ((@LoaiBG = 0 AND s.LoaiCT = 'HDBH')
        OR (@LoaiBG = 1 AND s.LoaiCT = 'HDBLe')
        OR (@LoaiBG = 2 AND s.LoaiCT IN ('HDMH', 'PNK')))
) x
WHERE STT = 1",
                    "@LoaiBG", SqlDbType.Int, (int)loaiBG);
            }
        }

        public static DataTable LoadNhomHang()
        {
            // Returns uncancelled groups with their MaNhomCha parent code, sorted by TenNhom_V.
            return Db.FetchTable("select MaNhom, TenNhom = TenNhom_V, MaNhomCha from dbo.S00T_NhomHang WITH (NOLOCK) where isnull(Huy,0) = 0 order by TenNhom_V");
        }
    }
}
