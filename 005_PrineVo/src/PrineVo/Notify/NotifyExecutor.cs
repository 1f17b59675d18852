/*
 * Database side of notify events. EnsureTableExists creates sys_Notify when it is missing.
 * SyncTopics gives the current user a sys_CacheConsumer row at offset 0 for each EntityEventType.
 * InsertEvent appends one event row, with the event's Data stored as JSON. Each method is a
 * separate static call; InsertEvent needs sys_Notify to exist first.
 */
using TalriRo;
using NLog;
using System;
using System.Data;

namespace PrineVo.Notify
{
    class NotifyExecutor
    {
        /// <summary>
        /// Kiểm tra bảng đã được tạo chưa. Nếu chưa thì tạo
        /// </summary>
        internal static void EnsureTableExists()
        {
            // ID is an identity column, so each inserted event gets an increasing ID.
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
            Db.QueryNonQuery(sql);
        }

        /// <summary>
        /// Đảm bảo cache tương ứng với các topic đã được tạo
        /// </summary>
        internal static void SyncTopics()
        {
            // Topic IDs are the numeric values of the EntityEventType enum.
            var topics = Enum.GetValues(typeof(EntityEventType));
            // The NOT EXISTS guard keeps one row per user and topic, so running this again adds
            // nothing for topics already present.
            var sql = @"INSERT INTO dbo.sys_CacheConsumer(ClientID,TopicID,LastOffset)
SELECT @User,@TopicID,0 
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_CacheConsumer c WHERE c.ClientID=@User AND c.TopicID=@TopicID)";
            foreach (EntityEventType t in topics)
            {
                // An error on one topic is swallowed, and the loop goes on with the next topic.
                try
                {
                    Db.QueryNonQuery(sql, "@User", SqlDbType.NVarChar, CurrentUser.User
                    , "@TopicID", SqlDbType.BigInt, (long)t
                    );
                }
                catch { }
            }
        }

        /// <summary>
        /// Ghi sự kiện vào cache
        /// </summary>
        /// <param name="e"></param>
        internal static void InsertEvent(NotifyChungTuEvent e)
        {
            var sql = @"insert into sys_Notify(Topic, ID1,ID2,ActionType,Title, CreatedUser,CreatedTime,EventData)
 values(@Topic,@ID1,@ID2, @ActionType,@Title,@CreatedUser,@CreatedTime,@EventData)";
            // Topic and Action are stored as their enum numbers. A null Data gives a null
            // EventData; otherwise the dictionary is serialized with Json.NET.
            Db.QueryNonQuery(sql
                , "@Topic", SqlDbType.BigInt, (long)e.Topic
                , "@ID1", SqlDbType.NVarChar, e.ID1
                , "@ID2", SqlDbType.NVarChar, e.ID2
                , "@ActionType", SqlDbType.Int, (int)e.Action
                , "@Title", SqlDbType.NVarChar, e.Title
                , "@CreatedUser", SqlDbType.NVarChar, e.CreatedUser
                , "@CreatedTime", SqlDbType.DateTime, e.CreatedDate
                , "@EventData", SqlDbType.Text, e.Data == null ? null : Newtonsoft.Json.JsonConvert.SerializeObject(e.Data)
                );
        }
    }
}
