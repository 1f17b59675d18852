/*
 * Plain data records stored in LiteDB or filled from queries; a BsonId property is the LiteDB
 * document key, so an upsert replaces the record with the same key.
 */
using LiteDB;
using System;
using System.Collections.Concurrent;

namespace PrineVo
{
    [Serializable]
    public class I18nItem
    {
        [BsonId]
        public string Code { get; set; }
        public string Text { get; set; }
    }

    [Serializable]
    public class CodeNameItem
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string MaMau { get; set; }

        /// <summary>
        /// STT is a public field, not a property, unlike the other members.
        /// </summary>
        public long STT;
    }

    [Serializable]
    public class IDNameItem
    {
        public long ID { get; set; }
        public string Name { get; set; }
    }

    public class LocalTopic
    {
        [BsonId]
        public int TopicID { get; set; }
        public long LastOffset { get; set; }
    }

    [Serializable]
    public class RemoteTopic
    {
        [BsonId]
        public int TopicID { get; set; }
        public long LastOffset { get; set; }
        public long Total { get; set; }
    }

}
