/*
 * LiteDB document keyed by Topic, storing the last offset read.
 */
using LiteDB;

namespace PrineVo.Notify
{
    public class NotifyConsumerMeta
    {
        [BsonId]
        public long Topic { get; set; }
        public long LastOffset { get; set; }
    }
}
