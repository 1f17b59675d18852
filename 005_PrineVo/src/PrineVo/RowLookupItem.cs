/*
 * Defines the lookup row stored with LiteDB, an ID plus its column layouts, and SyncGrid, a
 * SyncAdapter over it built with "sys_ModuleGrid" and "ControlID".
 */
using System.Collections.Generic;
using Sydara.Lookup;
using PrineVo.Sync;
using LiteDB;

namespace PrineVo
{
    public class SyncGrid : SyncAdapter<RowLookupItem>
    {
        /// <summary>
        /// Shared instance; the public constructor still allows others.
        /// </summary>
        public static SyncGrid Self { get; } = new SyncGrid();

        public SyncGrid() : base("sys_ModuleGrid", "ControlID")
        {

        }

        protected override void DoSync()
        {

        }

        public override string GetSyncSql(SyncContext ctx)
        {
            return "";
        }
    }

    [System.Serializable]
    public class RowLookupItem : IRow
    {
        [BsonId]
        public string ID { get; set; }
        public List<LookupColumnItem> Columns { get; set; }
    }

    [System.Serializable]
    public class LookupColumnItem
    {
        public LookupColumnItem()
        {

        }
        /// <summary>
        /// Copies position, name, title, format, width and visibility straight from the attribute.
        /// </summary>
        public LookupColumnItem(LookupColumnAttribute attr)
        {
            DisplayIndex = attr.Index;
            ColName = attr.Name;
            Title = attr.Title;
            Format = attr.Format;
            ColSize = attr.Size;
            Visible = attr.Visible;
        }
        /// <summary>
        /// As above; a column whose attribute names none takes the property's name.
        /// </summary>
        public LookupColumnItem(System.Reflection.PropertyInfo prop, LookupColumnAttribute attr) : this(attr)
        {
            if (string.IsNullOrEmpty(ColName)) ColName = prop?.Name;
        }
        public int DisplayIndex { get; set; }
        public string ColName { get; set; }
        public string Title { get; set; }
        public string Format { get; set; }
        public int ColSize { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// The same copy from a column declared on a lookup class (Sydara.Lookup.LookupColumnAttribute).
        /// </summary>
        public LookupColumnItem(Sydara.Lookup.LookupColumnAttribute attr)
        {
            DisplayIndex = attr.Index;
            ColName = attr.Name;
            Title = attr.Title;
            Format = attr.Format;
            ColSize = attr.Size;
            Visible = attr.Visible;
        }
    }
}
