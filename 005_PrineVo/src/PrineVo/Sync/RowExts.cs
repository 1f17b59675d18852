/*
 * Finds the LiteDB LocalTopic record for an adapter's entity type, creating and saving one at
 * offset 0 when none exists.
 */
using LiteDB;
using NLog;
using System.Linq;

namespace PrineVo.Sync
{
    public static class RowExts
    {
        /// <summary>
        /// Get local topic,  create new if not exists
        /// </summary>
        /// <param name="adapter"></param>
        /// <returns></returns>
        public static LocalTopic GetLocal(this IRowAdapter adapter)
        {
            // The topic ID is the numeric value of the entity type enum.
            var topicId = (int)adapter.EntityType;
            var topic = SyncManager.Database.GetCollection<LocalTopic>().Find(x => x.TopicID == topicId).FirstOrDefault();
            if (topic == null)
            {
                topic = new LocalTopic { LastOffset = 0, TopicID = topicId };
                SyncManager.Upsert(topic);
            }
            return topic;
        }
    }
}
