/*
 * Plain serializable records: a cache entry keyed for LiteDB with a value of any type, a code with
 * its count, and per-topic offset, total and id-range figures.
 */
using LiteDB;
using System;

namespace PrineVo
{
    [Serializable]
    public class CacheEntry
    {
        /// <summary>
        /// As the LiteDB document id, Key allows one stored entry per key.
        /// </summary>
        [BsonId]
        public string Key { get; set; }
        public object Value { get; set; }
    }

    [Serializable]
    public class CodeCountItem
    {
        public string Code { get; set; }
        public long Count { get; set; }
    }

    [Serializable]
    public class RemoteItem
    {
        public int TopicID { get; set; }
        public long LastOffset { get; set; }
        public int Total { get; set; }
        public long MinId { get; set; }
        public long MaxId { get; set; }
    }
}
