/*
 * Holds one receivable-debt row keyed by ID1, with the amount already paid and the amount still
 * owed.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowCNPhaiThu : IRow
    {
        [BsonId]
        public string ID1 { get; set; }
        public double TienDaTra { get; set; }
        public double TienConNo { get; set; }

    }
}
