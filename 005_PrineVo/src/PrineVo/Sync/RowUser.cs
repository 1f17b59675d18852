/*
 * A serializable IRow holding one user's values. UserID is marked as the LiteDB document id, and
 * the other properties are plain values kept as they stand.
 */
using LiteDB;
using Newtonsoft.Json;
using System;

namespace PrineVo.Sync
{
    [Serializable]
    public class RowUser : IRow
    {
        [BsonIdAttribute]
        public string UserID { get; set; }
        public string UserName { get; set; }
        public long GroupID { get; set; }
        public string EmpID { get; set; }
        public string MaCNBP { get; set; }
        public bool LaQuanLy { get; set; }
        public string QLBoPhan { get; set; }
        public string PQKho { get; set; }
        public string KhoNX { get; set; }
        public string KhoQL { get; set; }
    }
}
