/*
 * Keeps a local LiteDB copy of the shared SQL table sys_Notify and raises a popup for new events
 * written by other users. Start passes to Utils.Run a step that creates the table if needed and
 * then polls once. Poll compares the remote max(ID) with a local high-water offset, fetches rows
 * above it, upserts them locally and saves the new offset. InsertEvent adds rows from audit
 * records, and FetchLatest turns the local copy back into a DataTable. NotifyEventItem is the row
 * shape for both stores and builds the display title.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using TalriRo;
using PrineVo.AuditLog;
using LiteDB;
using Microsoft.VisualBasic;
using NLog;

namespace PrineVo.Notify
{
    public class NotifyRunner
    {
        static NotifyRunner instance = new NotifyRunner();
        public static NotifyRunner Instance => instance;

        readonly Logger log = LogManager.GetLogger("NotifyRunner");
        /// <summary>
        /// Cached local high-water offset; 0 means not loaded, so GetLocal reads LiteDB again while
        /// the stored value is also 0.
        /// </summary>
        long lastOffset = 0;
        /// <summary>
        /// Greater than zero while a Poll is running; Poll and CanPoll both refuse to start a poll
        /// then.
        /// </summary>
        int pendingSync;
        public void Start()
        {
            Utils.Run(() =>
            {
                try
                {
                    // A failure here is only logged, and Poll below still runs.
                    EnsureTableExists();
                }
                catch (Exception ex)
                {
                    log.Error("Error while check notify: {0}", ex.Message);
                }

                Poll();

            });
        }

        LiteDatabase database;
        /// <summary>
        /// Opened on first use and then reused for every later call.
        /// </summary>
        LiteDatabase Database => database ??= LocalDbs.GetDatabase("sys_notify");

        public DataTable FetchLatest(DateTime start, DateTime end)
        {
            var col = Database.GetCollection<NotifyEventItem>();
            // Adding a day to end lets an end passed as midnight still match items created later
            // that day; rows come back newest ID first, each with its computed title.
            var list = col.Find(x => x.CreatedTime <= end.AddDays(1) && x.CreatedTime >= start).OrderByDescending(x => x.ID).Select(x => new { x.ID, x.ID2, x.CreatedUser, x.CreatedTime, Title = x.GetFullTitle() }).ToList();
            return DataUtil.ToDataTable(list);
        }


        /// <summary>
        /// Offset row of sys_Notify (TopicID, LastOffset = highest ID), read by SyncProcessor in
        /// the same query as the table offsets and handed back through Poll(offset).
        /// </summary>
        public static string OffsetSql => $"select TopicID={(int)EntityTableType.sys_Notify}, LastOffset=isnull(max(ID), 0) from sys_Notify WITH (NOLOCK)";

        /// <summary>
        /// False while a poll runs or when notices are off globally or for this user; Poll then
        /// does nothing.
        /// </summary>
        public bool CanPoll => pendingSync == 0 && ThamSoHeThong.NotifyEnabled && UserSetting.Instance.NhanThongBao;

        /// <summary>
        /// Xử lý thông báo 
        /// </summary>
        /// <param name="knownOffset">Remote max(ID) already read by the caller; read here when null.</param>
        public void Poll(long? knownOffset = null)
        {
            if (pendingSync > 0 || !ThamSoHeThong.NotifyEnabled || !UserSetting.Instance.NhanThongBao)
                return;

            try
            {
                // The increment is inside try, so the finally block undoes it on every path,
                // including the early return when the offsets match.
                Interlocked.Increment(ref pendingSync);

                // The caller can pass a max(ID) it has already read; otherwise it is queried here,
                // with 0 as the fallback for an empty table.
                long remoteOffset = knownOffset ?? Fields.ToLong(Db.QueryScalar("select max(ID) from sys_Notify"), 0);
                var offset = GetLocal();
                // Example: local 40 and remote 42 skips this return, and FetchEvents(40) returns
                // rows 41 and 42.
                if (offset == remoteOffset)
                    return;

                log.Info("Notify offset {0}/{1}", offset, remoteOffset);

                //Offset >lastOffset
                var list = FetchEvents(offset);
                // With no rows fetched the offset is not saved, so the next poll asks again from
                // the same point.
                if (list.Count > 0)
                {
                    var col = Database.GetCollection<NotifyEventItem>();
                    col.Upsert(list);

                    //show to notify
                    var notifyLast = list[list.Count - 1];
                    // Events written by the current user are stored but not shown.
                    if (notifyLast.CreatedUser != CurrentUser.User)
                    {
                        Views.Msg.Notify(notifyLast.GetFullTitle(), "Thông báo");
                    }

                    // The remote max read earlier is saved, not the highest fetched ID; a row
                    // refetched later is harmless because Upsert replaces by ID.
                    SaveLocal(remoteOffset);
                }
            }
            finally
            {
                Interlocked.Decrement(ref pendingSync);
            }
        }

        long GetLocal()
        {
            if (lastOffset > 0)
                return lastOffset;

            var col = Database.GetCollection<LocalTopic>();
            // Fixed document key 10, the same one SaveLocal writes.
            var item = col.FindById(10);
            lastOffset = item == null ? 0 : item.LastOffset;
            return lastOffset;
        }

        void SaveLocal(long offset)
        {
            // The cache is updated first so the next GetLocal skips the LiteDB read.
            lastOffset = offset;
            var col = Database.GetCollection<LocalTopic>();
            col.Upsert(new LocalTopic { TopicID = 10, LastOffset = offset });
        }

        List<NotifyEventItem> FetchEvents(long localOffset)
        {
            // Only rows newer than the local offset are read.
            var sql = @"select ID,Topic,ID1,ID2,Title,CreatedUser,ActionType,CreatedTime,EventData from sys_Notify
where ID > @LocalOffset";
            return Db.Query<NotifyEventItem>(sql, "@LocalOffset", SqlDbType.BigInt, localOffset);
        }



        static void EnsureTableExists()
        {
            // Checked twice: once through DbSchemas and again by IF NOT EXISTS inside the SQL.
            if (!DbSchemas.ExistsTable("sys_Notify"))
            {
                var sql = @"IF NOT EXISTS (SELECT * FROM sys.tables WHERE  name = 'sys_Notify')
BEGIN
    CREATE TABLE [dbo].[sys_Notify] (
        [ID]          BIGINT         IDENTITY (1, 1) NOT NULL,
        [Topic]       bigint  NULL,
        [ID1]         NVARCHAR (50)  NULL,
        [ID2]         NVARCHAR (50)  NULL,
        [ActionType]      int NULL,
        [Title]       NVARCHAR (255) NULL,
        [CreatedUser] NVARCHAR (50)  NULL,
        [CreatedTime] DATETIME       NULL,
        [EventData]        TEXT           NULL,
        CONSTRAINT [PK_sys_Notify] PRIMARY KEY CLUSTERED ([ID] ASC)
    );
END";

                Db.ExecNonQuery(sql);
            }
        }

        public static void InsertEvent(AuditTable e)
        {
            // A null executor makes the insert go through the shared Db.
            InsertEvent(e, null);
        }

        /// <summary>
        /// Same insert; with db given it runs on that executor, inside the caller's transaction.
        /// </summary>
        public static void InsertEvent(AuditTable e, WelteRex.DbExecutor db)
        {
            // Audit records without NotifyData produce no notification.
            if (e.NotifyData == null)
                return;

            var sql = @"insert into sys_Notify(Topic, ID1,ID2,ActionType,Title, CreatedUser,CreatedTime,EventData)
 values(@Topic,@ID1,@ID2, @ActionType,@Title,@CreatedUser,@CreatedTime,@EventData)";

            // Parameters are flat triples of name, SQL type and value. Title is stored empty, so
            // readers build it through GetFullTitle from the other columns.
            object[] args = {
                "@Topic", SqlDbType.BigInt, (long)e.EntityType,
                "@ID1", SqlDbType.NVarChar, e.ID1,
                "@ID2", SqlDbType.NVarChar, e.ID2,
                "@ActionType", SqlDbType.Int, (int)e.Action,
                "@Title", SqlDbType.NVarChar, "",
                "@CreatedUser", SqlDbType.NVarChar, CurrentUser.User,
                "@CreatedTime", SqlDbType.DateTime, e.CreatedDate,
                "@EventData", SqlDbType.Text, Newtonsoft.Json.JsonConvert.SerializeObject(e.NotifyData)
                };
            // With an executor given, the insert joins the caller's transaction instead of running
            // on its own.
            if (db != null)
                db.ExecNonQuery(sql, args);
            else
                Db.ExecNonQuery(sql, args);

        }
    }

    /// <summary>
    /// The same class maps SQL rows and local documents; BsonId on ID makes Upsert replace by the
    /// server ID.
    /// </summary>
    public class NotifyEventItem
    {
        [BsonId]
        public long ID { get; set; }
        public int Topic { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }

        public string Title { get; set; }
        public string CreatedUser { get; set; }
        public DateTime CreatedTime { get; set; }
        public string EventData { get; set; }

        public int ActionType { get; set; }

        public bool Seen { get; set; }

        /// <summary>
        /// A stored Title wins. Otherwise ActionType 0 and 1 pick the first two wordings and any
        /// other value the third. Topics 107 and 108 name ID1; any other topic names ID2 and may
        /// add details from EventData.
        /// </summary>
        public string GetFullTitle()
        {
            if (!string.IsNullOrEmpty(Title))
                return Title;

            string title = "";
            if (Topic == 107)
            {
                if (ActionType == 0)
                    title = "[" + CreatedUser + "] Tạo hàng hóa [" + ID1 + "]";
                else if (1 == ActionType)
                    title = "[" + CreatedUser + "] Sửa hàng hóa [" + ID1 + "]";
                else
                    title = "[" + CreatedUser + "] Xóa hàng hóa [" + ID1 + "]";

                return title;
            }
            else if (Topic == 108)
            {
                if (ActionType == 0)
                    title = "[" + CreatedUser + "] Tạo đối tượng KH/NCC/NV [" + ID1 + "]";
                else if (1 == ActionType)
                    title = "[" + CreatedUser + "] Sửa đối tượng KH/NCC/NV [" + ID1 + "]";
                else
                    title = "[" + CreatedUser + "] Xóa đối tượng KH/NCC/NV [" + ID1 + "]";

                return title;

            }
            else
            {
                var info = new Dictionary<string, string>();
                try
                {
                    // Malformed EventData is swallowed, leaving info empty so the title has no
                    // extras.
                    info = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(EventData);
                }
                catch
                {
                }


                if (ActionType == 0)
                    title = "[" + CreatedUser + "] Tạo [" + ID2 + "]";
                else if (1 == ActionType)
                    title = "[" + CreatedUser + "] Sửa [" + ID2 + "]";
                else
                    title = "[" + CreatedUser + "] Xóa [" + ID2 + "]";


                // Example: user u1, ID2 HD01, ActionType 1, EventData {"MaKH":"K1"} gives "[u1]
                // Sửa [HD01], khách: K1".
                if (info.TryGetValue("MaKH", out var makh) && makh != null)
                {
                    title = title + ", khách: " + makh;
                }

                if (info.TryGetValue("TongTien", out var tongtien) && tongtien != null)
                {
                    title = title + ", tiền: " + Strings.Format(Fields.ToDouble(tongtien), ThamSoHeThong.FormatNumThanhTien);
                }
                return title;
            }


        }
    }
}
