// HierTree: used by PrineVo/Forms/SydaraDMTree.cs and SydaraDMTree.2.cs, the
// tree list screen of a parent/child catalogue.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace TalriRo
{
    /// <summary>
    /// A parent/child catalogue read from a table (one row per code, with the code of its parent):
    /// the query that reads it, the tree built from it, and the cycle check on it.
    /// </summary>
    public class HierTree
    {
        /// <summary>Top-level items (parent empty or not in the table), keyed by code.</summary>
        public Dictionary<string, HierTreeItem> Nodes { get; } = new Dictionary<string, HierTreeItem>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Every row of the table, as MaNhomCha (parent), MaNhom (code), TenNhom (caption).
        /// </summary>
        public static string BuildQuery(string tableName, string colParent, string colChild, string colCaption)
        {
            return $"select {colParent} as MaNhomCha, {colChild} as MaNhom, {colCaption} as TenNhom from {tableName}";
        }

        /// <summary>
        /// Only the codes that are the parent of another row (the groups), same columns as
        /// BuildQuery; the leaves are added on demand under the selected node.
        /// </summary>
        public static string BuildQueryNew(string tableName, string colParent, string colChild, string colCaption)
        {
            return BuildQuery(tableName, colParent, colChild, colCaption)
                + $" where {colChild} in (select {colParent} from {tableName} where {colParent} is not null)";
        }

        /// <summary>
        /// Builds the items from the rows. A code seen twice keeps its first row; rows caught in a
        /// cycle are reached from no top-level item and are left out (CheckCycles reports them).
        /// </summary>
        public static HierTree ParseTree(DataTable dt, string colParent, string colChild, string colCaption)
        {
            var tree = new HierTree();
            if (dt == null) return tree;

            var codes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var children = new Dictionary<string, List<DataRow>>(StringComparer.OrdinalIgnoreCase);
            var roots = new List<DataRow>();
            foreach (DataRow dr in dt.Rows)
            {
                string code = Text(dr, colChild);
                if (code.Length > 0) codes.Add(code);
            }
            foreach (DataRow dr in dt.Rows)
            {
                string code = Text(dr, colChild);
                if (code.Length == 0) continue;
                string parent = Text(dr, colParent);
                if (parent.Length == 0 || !codes.Contains(parent))
                {
                    roots.Add(dr);
                    continue;
                }
                if (!children.TryGetValue(parent, out var list))
                {
                    list = new List<DataRow>();
                    children[parent] = list;
                }
                list.Add(dr);
            }

            var top = new HierTreeItem();
            var added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow dr in roots)
            {
                string code = Text(dr, colChild);
                if (!added.Add(code)) continue;
                var item = top.Add(code, Text(dr, colCaption));
                tree.Nodes[code] = item;
                AddChildren(item, children, added, colChild, colCaption);
            }
            return tree;
        }

        static void AddChildren(HierTreeItem item, Dictionary<string, List<DataRow>> children, HashSet<string> added, string colChild, string colCaption)
        {
            if (!children.TryGetValue(item.Name, out var rows)) return;
            foreach (DataRow dr in rows)
            {
                string code = Text(dr, colChild);
                if (!added.Add(code)) continue;
                AddChildren(item.Add(code, Text(dr, colCaption)), children, added, colChild, colCaption);
            }
        }

        /// <summary>
        /// Fills the tree view with the items and their children; each node is keyed (Name) by its
        /// code and shows its caption.
        /// </summary>
        public static void BuildTree(TreeView tree, IEnumerable<HierTreeItem> items)
        {
            tree.BeginUpdate();
            try
            {
                tree.Nodes.Clear();
                foreach (var item in items) AddNode(tree.Nodes, item);
            }
            finally
            {
                tree.EndUpdate();
            }
        }

        static void AddNode(TreeNodeCollection nodes, HierTreeItem item)
        {
            var node = nodes.Add(item.Name, item.Caption);
            foreach (var child in item.Nodes) AddNode(node.Nodes, child);
        }

        /// <summary>
        /// The cycles in the parent links, each as the list of its codes in parent order; a row that
        /// is its own parent is a cycle of one code. Empty when there is none.
        /// </summary>
        public static List<List<string>> CheckCycles(DataTable dt, string colParent, string colChild)
        {
            var cycles = new List<List<string>>();
            if (dt == null) return cycles;

            var parentOf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow dr in dt.Rows)
            {
                string code = Text(dr, colChild);
                string parent = Text(dr, colParent);
                if (code.Length > 0 && parent.Length > 0 && !parentOf.ContainsKey(code))
                    parentOf[code] = parent;
            }

            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string start in parentOf.Keys)
            {
                if (done.Contains(start)) continue;
                var path = new List<string>();
                var onPath = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                string code = start;
                while (code != null && !done.Contains(code))
                {
                    if (onPath.TryGetValue(code, out int at))
                    {
                        cycles.Add(path.GetRange(at, path.Count - at));
                        break;
                    }
                    onPath[code] = path.Count;
                    path.Add(code);
                    code = parentOf.TryGetValue(code, out var parent) ? parent : null;
                }
                foreach (string c in path) done.Add(c);
            }
            return cycles;
        }

        static string Text(DataRow dr, string col)
        {
            if (string.IsNullOrEmpty(col) || !dr.Table.Columns.Contains(col) || dr.RowState == DataRowState.Deleted) return "";
            return Convert.ToString(dr[col]).Trim();
        }
    }
}
