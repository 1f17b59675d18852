/*
 * Keeps a local LiteDB copy of the rows in the shared SQL table sys_Notify and shows a popup for
 * the newest one. InsertEvent writes an audit event into the SQL table. Start checks that the
 * table exists and then calls Poll. Poll compares the largest server ID with a stored local
 * offset, pulls every newer row, upserts those rows locally keyed by ID and records the new
 * offset. FetchLatest reads the local copy back for display, and NotifyEventItem.GetFullTitle
 * turns a row into the text that is shown. The offset is held both in the lastOffset field and in
 * a LocalTopic document, so GetLocal and SaveLocal must use the same document ID.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using System.Threading;
using LiteDB;
using PrineVo.AuditLog;

namespace PrineVo.Notify
{
    public class NotifyRunner
    {
        private readonly NLog.Logger log =NLog.LogManager.GetLogger("NotifyRunner");

        /// <summary>
        /// Single instance created with the type. The offset cache and the pendingSync counter are
        /// per instance, so they are shared only by callers that go through Instance.
        /// </summary>
        public static NotifyRunner Instance=>instance;
        static NotifyRunner instance=new NotifyRunner();

        /// <summary>
        /// Cached local offset. A value of 0 is treated as not yet read, so GetLocal reads the
        /// LiteDB document again on every call while the stored value is 0.
        /// </summary>
        private long lastOffset = 0;
        LiteDatabase database;
        /// <summary>
        /// Opens the local store on first use, so creating the singleton does not open the
        /// database.
        /// </summary>
        private LiteDatabase Database
        {
            get
            {
                if(database == null)
                    database = LocalDbs.GetDatabase("sys_notify");
                return database;
            }
        }
        /// <summary>
        /// Number of Poll runs in progress; Poll does nothing while it is above zero.
        /// </summary>
        int pendingSync;
        public void Start()
        {
             // A failed table check is only logged, and Poll still runs afterwards.
             TalriRo.Utils.Run(() =>
            {
                try
                {
                    EnsureTableExists();
                }
                catch(Exception ex)
                {
                    log.Error("Error while check notify: {0}", ex.Message);
                }
                Poll();
            }); 
        }

        /// <summary>
        /// Returns local rows whose CreatedTime lies between start and one day past end, with the
        /// highest ID first. If end is midnight of a day, rows up to midnight of the next day are
        /// included, so a date-only end covers that whole day.
        /// </summary>
        public DataTable FetchLatest(DateTime start, DateTime end)
        {
            var table = Database.GetCollection<NotifyEventItem>();
            var items = table.Find(x => x.CreatedTime <= end.AddDays(1) && x.CreatedTime >= start, 0, int.MaxValue);

            var q = items.OrderByDescending(x => x.ID).Select(x => new ab<long, string, string, DateTime, string>
                    (x.ID, x.ID2, x.CreatedUser, x.CreatedTime, x.GetFullTitle())).ToList();

            return DataUtil.ToDataTable(q);
        }

        /// <summary>
        /// Pulls new server rows into the local store. It returns at once when a poll is already
        /// running, when ThamSoHeThong.NotifyEnabled is false or when
        /// UserSetting.Instance.NhanThongBao is false.
        /// </summary>
        public void Poll()
        {
            if(pendingSync > 0 || !ThamSoHeThong.NotifyEnabled)
                return;
            if(!UserSetting.Instance.NhanThongBao)
                return;

            try
            {
                Interlocked.Increment(ref pendingSync);
                // The server's max ID is the high-water mark, and ToLong gets 0 as its fallback.
                // When this value equals the local offset there is nothing new to fetch.
                var serverOffset = TalriRo.Fields.ToLong(Db.QueryScalar("select max(ID) from sys_Notify"), 0);
                var localOffset = GetLocal();
                if(localOffset == serverOffset) return;

                log.Info("Notify offset {0}/{1}", localOffset, serverOffset);

                var items = FetchEvents(localOffset);
                if(items.Count > 0)
                {
                    var table = Database.GetCollection<NotifyEventItem>();
                    // Upserting by the BsonId ID means a row fetched again overwrites its stored
                    // copy instead of adding a duplicate.
                    table.Upsert(items);

                    // Only the last row of the batch, in the order the query returned them, raises
                    // a popup, and only when another user created it. All other rows are stored
                    // without a message.
                    var lastItem = items[items.Count - 1];

                    if(lastItem.CreatedUser != CurrentUser.User)
                        Views.Msg.Notify(lastItem.GetFullTitle(), "Thông báo");

                    // The value saved is serverOffset as read before the fetch, not an ID taken
                    // from the fetched rows. It is saved only when at least one row came back.
                    SaveLocal(serverOffset);
                    
                }
            }
            finally
            {
                // Runs on every exit, including the early return when the offsets match, so the
                // counter goes back down.
                Interlocked.Decrement(ref pendingSync);
            }
        }

        /// <summary>
        /// Returns the cached offset if it is above zero. Otherwise it loads the offset from the
        /// LocalTopic document with ID 10 and treats a missing document as 0, which means fetch
        /// everything.
        /// </summary>
        private long GetLocal()
        {
            if(lastOffset > 0)
                return lastOffset;

            var topic = Database.GetCollection<LocalTopic>();
            var value = topic.FindById(10);
            lastOffset = value is null ? 0 : value.LastOffset;
            return lastOffset;
        }
        /// <summary>
        /// Updates the cache and stores the offset under the same ID 10 that GetLocal reads.
        /// </summary>
        private void SaveLocal(long offset)
        {
            lastOffset = offset;
            var topic = Database.GetCollection<LocalTopic>();
            topic.Upsert(new LocalTopic() { TopicID = 10, LastOffset = offset });
        }

        /// <summary>
        /// Reads every server row whose ID is strictly greater than localOffset; with an offset of
        /// 0 this is the whole table.
        /// </summary>
        private List<NotifyEventItem> FetchEvents(long localOffset)
        {
            string sql = @"select ID,Topic,ID1,ID2,Title,CreatedUser,ActionType,CreatedTime,EventData from sys_Notify
where ID > @LocalOffset";
            var data = Db.Query<NotifyEventItem>(sql, "@LocalOffset", SqlDbType.BigInt, localOffset);
            return data;
        }

        private static void EnsureTableExists()
        {
            // Returns early when the schema check finds the table. The SQL itself also guards with
            // IF NOT EXISTS, so running it against an existing table creates nothing.
            if(DbSchemas.ExistsTable("sys_Notify")) return;
            
             string sql = @"IF NOT EXISTS (SELECT * FROM sys.tables WHERE  name = 'sys_Notify')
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

        /// <summary>
        /// Writes one audit event as a notification row and skips events without NotifyData. Title
        /// is stored empty so that GetFullTitle builds the text. EventData holds NotifyData
        /// serialized to JSON, which GetFullTitle later reads as a string dictionary. CreatedUser
        /// is taken from CurrentUser.User, not from the event.
        /// </summary>
        public static void InsertEvent(AuditTable e)
        {
            if(e.NotifyData == null)
            return;
            var sql = @"insert into sys_Notify(Topic, ID1,ID2,ActionType,Title, CreatedUser,CreatedTime,EventData)
 values(@Topic,@ID1,@ID2, @ActionType,@Title,@CreatedUser,@CreatedTime,@EventData)";
            Db.ExecNonQuery(sql
                , "@Topic", SqlDbType.BigInt, (long)e.EntityType
                 , "@ID1", SqlDbType.NVarChar, e.ID1
                , "@ID2", SqlDbType.NVarChar, e.ID2
                , "@ActionType", SqlDbType.Int, (int)e.Action
                , "@Title", SqlDbType.NVarChar, ""
                , "@CreatedUser", SqlDbType.NVarChar, CurrentUser.User
                , "@CreatedTime", SqlDbType.DateTime, e.CreatedDate
                , "@EventData", SqlDbType.Text, JsonConvert.SerializeObject(e.NotifyData));
        }
    }

    /// <summary>
    /// Row shape used both for the SQL query result and for the LiteDB collection. ID is the server
    /// identity value and also serves as the local document key.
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
        public bool Seen { get; set; } //trạng thái đã coi thông báo hay chưa

        /// <summary>
        /// Builds the display text for a row. A non-empty stored Title is returned as is. For the
        /// HangHoa and KhachHang topics the text names ID1, and any ActionType other than Add or
        /// Edit gets the delete wording.
        /// </summary>
        public string GetFullTitle()
        {
            if(!string.IsNullOrEmpty(this.Title)) return this.Title;

            string ms = "";

            if(this.Topic == (int)EntityType.HangHoa)
            {
                if(this.ActionType == (int)AuditType.Add)
                    ms = $"[{this.CreatedUser}] Tạo hàng hóa [{this.ID1}]";
                else if((int)AuditType.Edit == this.ActionType)
                    ms = $"[{this.CreatedUser}] Sửa hàng hóa [{this.ID1}]";
                else
                    ms = $"[{this.CreatedUser}] Xóa hàng hóa [{this.ID1}]";

                return ms;
            }
            else if(this.Topic == (int)EntityType.KhachHang)
            {
                if(this.ActionType == (int)AuditType.Add)
                    ms = $"[{this.CreatedUser}] Tạo đối tượng KH/NCC/NV [{this.ID1}]";
                else if((int)AuditType.Edit == this.ActionType)
                    ms = $"[{this.CreatedUser}] Sửa đối tượng KH/NCC/NV [{this.ID1}]";
                else
                    ms = $"[{this.CreatedUser}] Xóa đối tượng KH/NCC/NV [{this.ID1}]";

                return ms;
            }

            // Other topics use ID2 plus optional fields from the EventData JSON. If the JSON is
            // missing or cannot be read as a string map, the exception is swallowed and the empty
            // dictionary stays, so only the base text is returned.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            try
            {
                dic = JsonConvert.DeserializeObject<Dictionary<string, string>>(this.EventData);
            }
            catch { }

            if(this.ActionType == (int)AuditType.Add)
                ms = $"[{this.CreatedUser}] Tạo [{this.ID2}]";
            else if((int)AuditType.Edit == this.ActionType)
                ms = $"[{this.CreatedUser}] Sửa [{this.ID2}]";
            else
                ms = $"[{this.CreatedUser}] Xóa [{this.ID2}]";

            // Example: an Add row with EventData {"MaKH":"K01","TongTien":"1500"} gets the base
            // text, then ", khách: K01", then ", tiền: " with 1500 formatted by
            // FormatNumThanhTien. A TongTien that does not parse is formatted as 0.
            string c;
            dic.TryGetValue("MaKH", out c);
            if(c != null)
                ms += $", khách: {c}";

            string t;
            dic.TryGetValue("TongTien", out t);
            if(t != null)
                ms += $", tiền: {Microsoft.VisualBasic.Strings.Format(TalriRo.Fields.ToDouble(t, 0), ThamSoHeThong.FormatNumThanhTien)}";

            return ms;
        }
    }


}
