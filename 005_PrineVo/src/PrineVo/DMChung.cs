using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Forms;

namespace PrineVo
{
    /// <summary>
    /// Registry of the shared catalogs (danh mục chung), filled at start-up by the modules'
    /// BKDanhMuc-style loaders. Of registers into the common group, AR/IV/LG/GL into the group of
    /// the module (receivables, inventory, logistics, general ledger), Single registers a catalog
    /// shown alone in its own screen and Tree one shown as a tree. Registering a name again
    /// replaces the earlier item; each method returns the item so the caller can chain its With…
    /// settings. Show / ShowTree build the screen of a registered catalog.
    /// </summary>
    public static class DMChung
    {
        public const string GroupCommon = "";
        public const string GroupAR = "AR";
        public const string GroupIV = "IV";
        public const string GroupLG = "LG";
        public const string GroupGL = "GL";

        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        static readonly ConcurrentDictionary<string, ConcurrentDictionary<string, ActionDMItem>> groups =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, ActionDMItem>>(StringComparer.OrdinalIgnoreCase);
        static readonly ConcurrentDictionary<string, ActionDMItem> singles =
            new ConcurrentDictionary<string, ActionDMItem>(StringComparer.OrdinalIgnoreCase);
        static readonly ConcurrentDictionary<string, ActionDMItem> trees =
            new ConcurrentDictionary<string, ActionDMItem>(StringComparer.OrdinalIgnoreCase);

        static ActionDMItem NewItem(string name, string tableName, string title)
        {
            // Same defaults as DmChungLoader.Of: the grid layout is stored under "<name>.g".
            return new ActionDMItem { Name = name, TableName = tableName, GridView = name + ".g", Text = title };
        }

        static ActionDMItem AddToGroup(string group, string name, string tableName, string title)
        {
            var item = NewItem(name, tableName, title);
            groups.GetOrAdd(group ?? "", g => new ConcurrentDictionary<string, ActionDMItem>(StringComparer.OrdinalIgnoreCase))[name] = item;
            return item;
        }

        /// <summary>Common catalog whose table has the catalog's name.</summary>
        public static ActionDMItem Of(string name, string title) => AddToGroup(GroupCommon, name, name, title);

        public static ActionDMItem Of(string name, string tableName, string title) => AddToGroup(GroupCommon, name, tableName, title);

        public static ActionDMItem AR(string name, string tableName, string title) => AddToGroup(GroupAR, name, tableName, title);

        public static ActionDMItem IV(string name, string tableName, string title) => AddToGroup(GroupIV, name, tableName, title);

        public static ActionDMItem LG(string name, string tableName, string title) => AddToGroup(GroupLG, name, tableName, title);

        public static ActionDMItem GL(string name, string tableName, string title) => AddToGroup(GroupGL, name, tableName, title);

        /// <summary>Catalog with its own single-grid screen (SydaraDMSingle).</summary>
        public static ActionDMItem Single(string name, string tableName, string title)
        {
            var item = NewItem(name, tableName, title);
            singles[name] = item;
            return item;
        }

        /// <summary>Catalog edited as a tree (SydaraDMTree).</summary>
        public static ActionDMItem Tree(string name, string tableName, string title = "")
        {
            var item = NewItem(name, tableName, title);
            trees[name] = item;
            return item;
        }

        /// <summary>The single catalog registered under name, or null.</summary>
        public static ActionDMItem GetSingle(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return singles.TryGetValue(name, out var item) ? item : null;
        }

        /// <summary>The catalogs of one group ("" common, AR, IV, LG, GL), keyed by name.</summary>
        public static IDictionary<string, ActionDMItem> Group(string group)
        {
            if (groups.TryGetValue(group ?? "", out var items))
                return items.ToDictionary(p => p.Key, p => p.Value);
            return new Dictionary<string, ActionDMItem>();
        }

        /// <summary>
        /// Screen of the catalog registered under name: a Single item first, then an item of any
        /// group, each opened alone in SydaraDMSingle; a Tree item opens as a tree. Null when the
        /// name was never registered.
        /// </summary>
        public static Form Show(string name)
        {
            var item = GetSingle(name) ?? FindInGroups(name);
            if (item != null) return new TalriRo.Forms.SydaraDMSingle(item);
            if (!string.IsNullOrEmpty(name) && trees.ContainsKey(name)) return ShowTree(name);
            log.Warn("DMChung.Show: catalog {0} is not registered", name);
            return null;
        }

        /// <summary>Tree screen of the catalog registered with Tree; null when unknown.</summary>
        public static Form ShowTree(string name)
        {
            if (string.IsNullOrEmpty(name) || !trees.TryGetValue(name, out var item))
            {
                log.Warn("DMChung.ShowTree: tree catalog {0} is not registered", name);
                return null;
            }
            var form = new SydaraDMTree(new ItemTreeLoader(item));
            form.Name = item.Name;
            return form;
        }

        static ActionDMItem FindInGroups(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            foreach (var g in groups.Values)
            {
                if (g.TryGetValue(name, out var item)) return item;
            }
            return null;
        }

        /// <summary>Hands one registered tree item to SydaraDMTree.</summary>
        sealed class ItemTreeLoader : DmTreeLoader
        {
            readonly ActionDMItem item;
            public ItemTreeLoader(ActionDMItem item) { this.item = item; }
            protected override ActionDMItem Item => item;
        }
    }
}
