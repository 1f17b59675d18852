/*
 * LiteDB document whose Name serves as the document id, plus two strings.
 */
using LiteDB;

namespace PrineVo
{
    public class EntityMetaTable
    {
        [BsonId]
        public string Name { get; set; }
        
        public string dtInfo { get; set; }
        public string dtItem { get; set; }
    }
}
