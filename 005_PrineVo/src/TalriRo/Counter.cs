using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using PrineVo;
using WelteRex;

namespace TalriRo
{
    /// <summary>
    /// One document-number counter, a row of sys_Counter keyed by MaCongTo (= MaCounter).
    /// ID1 is the internal key of a voucher: the type code followed by a time stamp, unique on
    /// every call. ID2 is the number shown to users: KyHieu (or the type code), the year and month
    /// parts formatted with KyHieuNam / KyHieuThang, then the sequence zero-padded to DoDai digits.
    /// The sequence lives in sys_Counter.GiaTri, or per year in sys_Counter_Nam (ResetNam), per
    /// month in sys_Counter_Thang (ResetThang), per day in sys_Counter_Ngay (daily numbers).
    /// GiaTri is the last number handed out. A counter without a sys_Counter row has no automatic
    /// ID2: every ID2 method then returns "" and the user types the number.
    /// </summary>
    public class Counter
    {
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        static readonly object id1Lock = new object();
        static DateTime lastID1Stamp = DateTime.MinValue;
        const int MaxSkips = 1000;

        public Counter(string maCounter, string code)
        {
            MaCounter = maCounter ?? "";
            Code = code ?? "";
        }

        /// <summary>Counter key, sys_Counter.MaCongTo.</summary>
        public string MaCounter { get; set; }

        /// <summary>Voucher type code (LoaiCT) written on the vouchers this counter numbers.</summary>
        public string Code { get; set; }

        public override string ToString() => MaCounter;

        #region ID1

        /// <summary>
        /// A new ID1: the type code (or the counter key) followed by yyMMddHHmmssfff. Stamps handed
        /// out by this process strictly increase, so two calls never return the same value.
        /// </summary>
        public string GetID1(DbExecutor db = null)
        {
            DateTime stamp;
            lock (id1Lock)
            {
                stamp = DateTime.Now;
                if (stamp <= lastID1Stamp) stamp = lastID1Stamp.AddMilliseconds(1);
                lastID1Stamp = stamp;
            }
            string prefix = string.IsNullOrEmpty(Code) ? MaCounter : Code;
            return prefix + stamp.ToString("yyMMddHHmmssfff", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// ID1 values are time stamps, not a stored sequence, so there is nothing in the database to
        /// advance; this only makes sure the next GetID1 of this process moves past the present
        /// instant.
        /// </summary>
        public void IncreID1(DbExecutor db = null)
        {
            lock (id1Lock)
            {
                var now = DateTime.Now;
                if (now > lastID1Stamp) lastID1Stamp = now;
            }
        }

        public string GetAndIncreID1(DbExecutor db = null)
        {
            return GetID1(db);
        }

        #endregion

        #region ID2

        /// <summary>Next ID2 for today's date, without taking it.</summary>
        public string GetID2(DbExecutor db = null, bool checkUsed = true)
        {
            return GetID2(DateTime.Now, db, checkUsed);
        }

        /// <summary>
        /// Next ID2 for the given date, without taking it. With checkUsed, numbers already present
        /// in the counter's table (DoiTuong, column CotSo or ID2) are passed over.
        /// </summary>
        public string GetID2(DateTime date, DbExecutor db = null, bool checkUsed = true)
        {
            return Use(db, ex =>
            {
                var cfg = CounterConfig.Read(ex, MaCounter, Code);
                if (cfg == null) return "";
                long n = cfg.ReadLast(ex, date) + 1;
                if (checkUsed)
                {
                    for (int i = 0; i < MaxSkips && cfg.IsUsed(ex, cfg.Format(date, n)); i++) n++;
                }
                return cfg.Format(date, n);
            });
        }

        /// <summary>Takes the next ID2 for today's date and advances the counter.</summary>
        public string GetAndIncreID2(DbExecutor db = null, bool checkUsed = true)
        {
            return GetAndIncreID2(DateTime.Now, db, checkUsed);
        }

        /// <summary>
        /// Takes the next ID2 for the given date: the counter is advanced first (inside the caller's
        /// transaction when db has one, which holds the row lock until commit), and with checkUsed a
        /// number already present in the table is skipped by advancing again.
        /// </summary>
        public string GetAndIncreID2(DateTime date, DbExecutor db = null, bool checkUsed = true)
        {
            // A given db without a transaction is the form's preview (FormEditEntity.LoadIDs runs the
            // form's FetchIdAction on a plain executor): the number is shown, the save's transaction takes it.
            if (db != null && db.Transaction == null) return GetID2(date, db, checkUsed);
            return Use(db, ex =>
            {
                var cfg = CounterConfig.Read(ex, MaCounter, Code);
                if (cfg == null) return "";
                for (int i = 0; ; i++)
                {
                    long n = cfg.Increase(ex, date);
                    string id2 = cfg.Format(date, n);
                    if (!checkUsed || i >= MaxSkips || !cfg.IsUsed(ex, id2)) return id2;
                    log.Warn("[{0}] {1} already used, taking the next number", MaCounter, id2);
                }
            });
        }

        public void IncreID2(DbExecutor db = null)
        {
            IncreID2(DateTime.Now, db);
        }

        /// <summary>Advances the counter of the given date's period by one.</summary>
        public void IncreID2(DateTime date, DbExecutor db = null)
        {
            Use(db, ex =>
            {
                var cfg = CounterConfig.Read(ex, MaCounter, Code);
                if (cfg != null) cfg.Increase(ex, date);
                return "";
            });
        }

        /// <summary>
        /// Runs before a save transaction: when the next number (for today's date if byDate, or
        /// for the present moment otherwise) is already used in the table, the counter is moved
        /// forward past the used numbers so that the save takes a free one at once. currentID2 is
        /// the number the form shows; it is passed over as well when it is already taken.
        /// </summary>
        public void EnsureNextID2Unused(bool byDate, DateTime date, string currentID2)
        {
            var when = byDate ? date : DateTime.Now;
            Use(null, ex =>
            {
                var cfg = CounterConfig.Read(ex, MaCounter, Code);
                if (cfg == null) return "";
                long last = cfg.ReadLast(ex, when);
                long n = last + 1;
                for (int i = 0; i < MaxSkips && cfg.IsUsed(ex, cfg.Format(when, n)); i++) n++;
                if (n - 1 > last)
                {
                    log.Info("[{0}] numbers {1}..{2} already used, counter moved to {2}", MaCounter, last + 1, n - 1);
                    cfg.SetLast(ex, when, n - 1);
                }
                return "";
            });
        }

        /// <summary>
        /// Daily number: KyHieu + yyMMdd + sequence, from sys_Counter_Ngay. With increase the number
        /// is taken, otherwise only read.
        /// </summary>
        public string GetCounterNgay(DateTime date, DbExecutor db = null, bool increase = false)
        {
            return Use(db, ex =>
            {
                var cfg = CounterConfig.Read(ex, MaCounter, Code);
                if (cfg == null) return "";
                cfg.Period = CounterPeriod.Day;
                long n = increase ? cfg.Increase(ex, date) : cfg.ReadLast(ex, date) + 1;
                return cfg.Format(date, n);
            });
        }

        #endregion

        static string Use(DbExecutor db, Func<DbExecutor, string> action)
        {
            if (db != null && !db.IsDisposed) return action(db);
            using (var ex = new DbExecutor())
            {
                return action(ex);
            }
        }
    }

    internal enum CounterPeriod { None, Year, Month, Day }

    /// <summary>The sys_Counter row of one counter and the SQL over its sequence tables.</summary>
    internal class CounterConfig
    {
        static readonly Regex SafeName = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");

        public string MaCongTo;
        public string KyHieu;
        public string KyHieuNam;
        public string KyHieuThang;
        public int DoDai;
        public string DoiTuong;
        public string CotSo;
        public CounterPeriod Period;

        public static CounterConfig Read(DbExecutor db, string maCounter, string code)
        {
            if (string.IsNullOrEmpty(maCounter)) return null;
            DataTable dt = db.ExecQuery_ReturnTable("select top(1) * from sys_Counter where MaCongTo = @MaCongTo",
                "@MaCongTo", SqlDbType.NVarChar, maCounter);
            if (dt == null || dt.Rows.Count == 0) return null;
            DataRow r = dt.Rows[0];
            var cfg = new CounterConfig
            {
                MaCongTo = maCounter,
                KyHieu = Text(r, "KyHieu", null) ?? code ?? "",
                KyHieuNam = Text(r, "KyHieuNam", ""),
                KyHieuThang = Text(r, "KyHieuThang", ""),
                DoDai = r.Table.Columns.Contains("DoDai") ? r["DoDai"].ToInt(0) : 0,
                DoiTuong = Text(r, "DoiTuong", ""),
                CotSo = Text(r, "CotSo", ""),
            };
            if (cfg.DoDai <= 0) cfg.DoDai = 5;
            if (Flag(r, "ResetThang")) cfg.Period = CounterPeriod.Month;
            else if (Flag(r, "ResetNam")) cfg.Period = CounterPeriod.Year;
            return cfg;
        }

        static string Text(DataRow r, string col, string def)
        {
            if (!r.Table.Columns.Contains(col) || r[col] == DBNull.Value) return def;
            return r[col].ToText().Trim();
        }

        static bool Flag(DataRow r, string col)
        {
            return r.Table.Columns.Contains(col) && r[col].ToBool();
        }

        public string Format(DateTime date, long n)
        {
            string year = "", month = "";
            try
            {
                if (!string.IsNullOrEmpty(KyHieuNam)) year = date.ToString(KyHieuNam, CultureInfo.InvariantCulture);
                if (!string.IsNullOrEmpty(KyHieuThang)) month = date.ToString(KyHieuThang, CultureInfo.InvariantCulture);
            }
            catch (FormatException) { }
            if (Period == CounterPeriod.Day) return KyHieu + date.ToString("yyMMdd", CultureInfo.InvariantCulture) + n.ToString().PadLeft(DoDai, '0');
            return KyHieu + year + month + n.ToString().PadLeft(DoDai, '0');
        }

        /// <summary>Table, key condition and key arguments of the sequence row for a date.</summary>
        void Key(DateTime date, out string table, out string where, out object[] args)
        {
            switch (Period)
            {
                case CounterPeriod.Month:
                    table = "sys_Counter_Thang";
                    where = "MaCongTo = @MaCongTo and Nam = @Nam and Thang = @Thang";
                    args = new object[] { "@MaCongTo", SqlDbType.NVarChar, MaCongTo, "@Nam", SqlDbType.Int, date.Year, "@Thang", SqlDbType.Int, date.Month };
                    break;
                case CounterPeriod.Year:
                    table = "sys_Counter_Nam";
                    where = "MaCongTo = @MaCongTo and Nam = @Nam";
                    args = new object[] { "@MaCongTo", SqlDbType.NVarChar, MaCongTo, "@Nam", SqlDbType.Int, date.Year };
                    break;
                case CounterPeriod.Day:
                    table = "sys_Counter_Ngay";
                    where = "MaCongTo = @MaCongTo and Ngay = @Ngay";
                    args = new object[] { "@MaCongTo", SqlDbType.NVarChar, MaCongTo, "@Ngay", SqlDbType.Date, date.Date };
                    break;
                default:
                    table = "sys_Counter";
                    where = "MaCongTo = @MaCongTo";
                    args = new object[] { "@MaCongTo", SqlDbType.NVarChar, MaCongTo };
                    break;
            }
        }

        public long ReadLast(DbExecutor db, DateTime date)
        {
            Key(date, out var table, out var where, out var args);
            return db.ExecQuery_Scalar("select GiaTri from " + table + " where " + where, args).ToLong(0);
        }

        /// <summary>Adds one to the period's sequence (creating the row at 1) and returns it.</summary>
        public long Increase(DbExecutor db, DateTime date)
        {
            Key(date, out var table, out var where, out var args);
            int n = db.ExecNonQuery("update " + table + " set GiaTri = isnull(GiaTri, 0) + 1 where " + where, args);
            if (n == 0) Insert(db, date, 1);
            return db.ExecQuery_Scalar("select GiaTri from " + table + " where " + where, args).ToLong(0);
        }

        public void SetLast(DbExecutor db, DateTime date, long value)
        {
            Key(date, out var table, out var where, out var args);
            var all = new object[args.Length + 3];
            args.CopyTo(all, 0);
            all[args.Length] = "@GiaTri"; all[args.Length + 1] = SqlDbType.BigInt; all[args.Length + 2] = value;
            int n = db.ExecNonQuery("update " + table + " set GiaTri = @GiaTri where " + where, all);
            if (n == 0) Insert(db, date, value);
        }

        void Insert(DbExecutor db, DateTime date, long value)
        {
            switch (Period)
            {
                case CounterPeriod.Month:
                    db.ExecNonQuery("insert into sys_Counter_Thang(MaCongTo, Nam, Thang, GiaTri) values(@MaCongTo, @Nam, @Thang, @GiaTri)",
                        "@MaCongTo", SqlDbType.NVarChar, MaCongTo, "@Nam", SqlDbType.Int, date.Year, "@Thang", SqlDbType.Int, date.Month,
                        "@GiaTri", SqlDbType.BigInt, value);
                    break;
                case CounterPeriod.Year:
                    db.ExecNonQuery("insert into sys_Counter_Nam(MaCongTo, Nam, GiaTri) values(@MaCongTo, @Nam, @GiaTri)",
                        "@MaCongTo", SqlDbType.NVarChar, MaCongTo, "@Nam", SqlDbType.Int, date.Year, "@GiaTri", SqlDbType.BigInt, value);
                    break;
                case CounterPeriod.Day:
                    db.ExecNonQuery("insert into sys_Counter_Ngay(MaCongTo, Ngay, GiaTri) values(@MaCongTo, @Ngay, @GiaTri)",
                        "@MaCongTo", SqlDbType.NVarChar, MaCongTo, "@Ngay", SqlDbType.Date, date.Date, "@GiaTri", SqlDbType.BigInt, value);
                    break;
                default:
                    // The sys_Counter row exists (Read found it); GiaTri was only NULL-safe updated.
                    break;
            }
        }

        /// <summary>
        /// True when the number is already stored in the counter's table. A counter without a
        /// table, or whose table lacks the number column, never reports a number as used.
        /// </summary>
        public bool IsUsed(DbExecutor db, string id2)
        {
            if (string.IsNullOrEmpty(DoiTuong) || !SafeName.IsMatch(DoiTuong)) return false;
            string col = string.IsNullOrEmpty(CotSo) ? "ID2" : CotSo;
            if (!SafeName.IsMatch(col) || col.Contains(".")) return false;
            try
            {
                return db.ExecQuery_Scalar("select top(1) 1 from " + DoiTuong + " where " + col + " = @So",
                    "@So", SqlDbType.NVarChar, id2).ToInt(0) == 1;
            }
            catch (Exception)
            {
                // The table or the column does not exist: nothing to compare with.
                return false;
            }
        }
    }
}
