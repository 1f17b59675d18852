/*
 * Describes how a grid's columns are laid out and stored: a record keyed by ID holding one view
 * setting per column, plus a sync adapter bound to that record type.
 */
using System;
using System.Collections.Generic;
using LiteDB;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json;


namespace PrineVo.Sync
{
    [Serializable]
    public class ComboGrid : IRow
    {
        /// <summary>
        /// BsonId makes this string the LiteDB document id for the stored grid record.
        /// </summary>
        [BsonId]
        public string ID { get; set; }
        public List<ComboColView> Columns { get; set; }
    }

    [Serializable]
    public class ComboColView
    {
        public int DisplayIndex { get; set; }
        public string ColName { get; set; }
        public string Title { get; set; }
        public string Format { get; set; }
        public int ColSize { get; set; }
        public bool Visible { get; set; }
    }

    /// <summary>
    /// Синхронизация таблиц
    /// </summary>
    public class SyncGrid : SyncAdapter<ComboGrid>
    {
        public SyncGrid() : base("sys_ModuleGrid", "ControlID")
        {

        }

        public override string GetSyncSql(SyncContext ctx)
        {
            return "";
        }
        /// <summary>
        /// Shared instance created once when the type is first used; the public constructor still
        /// lets callers build others.
        /// </summary>
        public static SyncGrid Self { get; } = new SyncGrid();
    }
}
