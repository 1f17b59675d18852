/*
 * Keeps a registry of cache services, caches query results in one service named "Data" under a key
 * built from the SQL text and its arguments, and invalidates cached tables when they change. Each
 * invalidated table is also published through MessageBroker so subscribers can react to the
 * change. The static constructor puts Data into the registry, so Init and Clear reach it along
 * with any service added later through Register. FetchTable is the read path, and UpdateDataCache,
 * InvalidateTable and UpdateGridView are the change paths.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TalriRo;
using TalriRo.Message;
using TalriRo.Modules.DataCache;
using static PrineVo.Views;

namespace PrineVo
{
    public static class CacheManager
    {
        static CacheManager()
        {
            // Static field initializers run before this body, so caches and Data both exist here
            // and Data is the first registered service.
            caches.Add(Data);
        }

        private static readonly List<ICacheService> caches = new List<ICacheService>();

        private static readonly ICacheService Data = new CacheService("Data");
        public static readonly MemoryCache CodeName = new MemoryCache();

        public static void RemoveCacheFolder()
        {
            Utils.File.DeleteFolder(Path.Combine(GlobalEnv.BaseDir, "LocalCache"));
        }

        /// <summary>
        /// Refresh all cache
        /// </summary>
        public static void Refresh()
        {
            // Clears only CodeName and the Data cache, not services added through Register; Clear
            // walks every registered service instead.
            CodeName.Clear();
            Data.Cache.Clear();
        }

        public static void Register(ICacheService cacheService)
        {
            if (cacheService != null) 
                caches.Add(cacheService);
        }

        /// <summary>
        /// Each service is initialized on its own, and a failure is logged and skipped so one
        /// broken cache does not stop the rest.
        /// </summary>
        public static void Init()
        {
            foreach (var cache in caches)
            {
                try
                {
                    cache.Cache.InitCache();
                }
                catch(Exception ex)
                {
                    Msg.LogError(ex);
                }
            }
        }

        public static void Clear()
        {
            foreach (var cache in caches)
            {
                try
                {
                    cache.Cache.Clear();
                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                }
            }
        }

        public static void UpdateGridView(string grid)
        {
            Data.Update(DbTable.sys_GridView, grid);
        }

        public static DataTable FetchTable(DbTable table, string sql, params object[] args)
        {
            // The key is the SQL text followed by the arguments joined with commas; for example,
            // sql "select X" with args "@a", SqlDbType.Int, 5 gives the key "select X@a,Int,5".
            string sqlKey = sql;
            if (args != null && args.Length > 0)
            {
                sqlKey += string.Join(",", args);
            }

            // The test is on the lowered, untrimmed text: text starting with "select" runs as a
            // query, and anything else is run as a stored procedure name.
            if (sql.ToLower().StartsWith("select"))
                return Data.Fetch(table, sqlKey, () => Db.QueryReturnTable(sql, args));

            return Data.Fetch(table, sqlKey, () => Db.ProcReturnTable(sql, args));
        }

        /// <summary>
        /// Cập nhật request.UpdateDic sang cache
        /// </summary>
        public static void UpdateDataCache(Dictionary<string, long> dic)
        {
            Utils.TryRun(() =>
            {
                InternalUpdateDataCache(dic);
            });
        }

        /// <summary>
        /// Maps a changed table to a related table whose cached data must also be dropped; for
        /// example, a change to S00T_NhomHang also invalidates S00T_HangHoa.
        /// </summary>
        private static Dictionary<DbTable, DbTable> Relates = new Dictionary<DbTable, DbTable>
        {
            {DbTable.S00T_NhomHang , DbTable.S00T_HangHoa},
            {DbTable.S00T_DMGiaBan_Info , DbTable.S00T_HangHoa},
            {DbTable.S00T_DonViTinh , DbTable.S00T_HangHoa},
            {DbTable.S00T_BoPhan , DbTable.S00T_KhachHang},
            {DbTable.S00T_DSDiaChi , DbTable.S00T_KhachHang},
            {DbTable.S00T_DSLienHe , DbTable.S00T_KhachHang},
            {DbTable.S00T_KhachHang_BG , DbTable.S00T_KhachHang},
            {DbTable.S00T_NhomKH , DbTable.S00T_KhachHang},
        };

        /// <summary>
        /// Keys are table names, and the long values are not read here. A set is used so each table
        /// is invalidated and published once, even when several keys lead to it.
        /// </summary>
        private static void InternalUpdateDataCache(Dictionary<string, long> dic)
        {
            if (dic == null || dic.Count <= 0)
                return;

            var set = new HashSet<DbTable>();
            foreach (var s in dic)
            {
                var table = s.Key;
                // Every key with the S00T_ prefix adds DbTable.NA as well.
                if (table.StartsWith("S00T_"))
                {
                    set.Add(DbTable.NA);
                }

                // The prefix test also catches longer names that begin with S00T_HangHoa, so
                // S00T_HangHoa is added even when the full key is not an enum member.
                if (table.StartsWith("S00T_HangHoa"))
                {
                    set.Add(DbTable.S00T_HangHoa);
                }

                try
                {
                    // Enum.Parse throws for names that are not DbTable members, and the empty
                    // catch skips only the parse and the Relates lookup; the prefix rules above
                    // have already been applied.
                    var tbl = (DbTable)Enum.Parse(typeof (DbTable), table);
                    set.Add(tbl);

                    if (Relates.ContainsKey(tbl))
                    {
                        set.Add(Relates[tbl]);
                    }
                    
                }
                catch
                {
                    
                }
            }

            foreach (var s in set)
            {
                // The cache entries are dropped before publishing, so a subscriber that reloads on
                // the message reads fresh data.
                Data.Cache.Invalidate(s);

                MessageBroker.Default.Publish(s, s);

            }
        }

        /// <summary>
        /// Handles a single table directly, without the prefix rules or the Relates expansion.
        /// </summary>
        public static void InvalidateTable(DbTable dbTable)
        {
            Data.Cache.Invalidate(dbTable);

            MessageBroker.Default.Publish(dbTable, dbTable);
        }
    }
}
