/*
 * Decodes parameter flag bits, names the columns of parameter settings, and builds a tree of named
 * items. HierTreeItem keeps its children in a SortedSet ordered by Name. Add reuses an existing
 * child that CoreCols.Is matches before creating one. FindParent searches depth-first from the
 * current node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using MetroFramework.Controls;

namespace TalriRo {
    public static class tblsys_Param {
        /// <summary>
        /// Bit 1 marks a language parameter, bit 2 a from-date and bit 4 a to-date; for example 5
        /// has language and to-date but no from-date.
        /// </summary>
        public static bool HasLang(int num) => ((num & 1) == 1);
        public static bool HasFromDate(int num) => ((num & 2) == 2);
        public static bool HasToDate(int num) => ((num & 4) == 4);
        /// <summary>
        /// Column names read from parameter rows; each value equals its field name.
        /// </summary>
        public static readonly string  ModuleName = "ModuleName";
        public static readonly string  ParamType = "ParamType";
        public static readonly string  ParamTypeValue = "ParamTypeValue";
        public static readonly string  ParamDefaultValue = "ParamDefaultValue";
        public static readonly string  ParamSqlDbType = "ParamSqlDbType";
        public static readonly string  ParamSystemVar = "ParamSystemVar";
        public static readonly string  ParamName = "ParamName";
        public static readonly string  ParamTitle = "ParamTitle";
        public static readonly string  BindTo = "BindTo";
        public static readonly string  ParamID = "ParamID";
        public static readonly string  StoreName = "StoreName";
        public static readonly string  GridViewName = "GridViewName";
        public static readonly string  GridGrantTotal = "GridGrantTotal";
        public static readonly string  GridGrantTotalSumOn = "GridGrantTotalSumOn";
        public static readonly string  ShowMode = "ShowMode";
    }
 
    public class HierTreeItem : IComparable<HierTreeItem> {
        public string Name { get; set; }
        public string Caption { get; set; }
        /// <summary>
        /// Set only by Add, so a node built directly, such as a root, has a null Parent.
        /// </summary>
        public HierTreeItem Parent { get; private set; }
        public bool IsEmpty { get => Nodes.Count <= 0; }

        public HierTreeItem FindParent(string parent) {
            // Checks the current node first, skipping unnamed nodes, then each child's subtree in
            // sort order, returning the first match found.
            if (!string.IsNullOrEmpty(Name) && CoreCols.Is(Name, parent))
                return this;
            else if ( Nodes.Count <= 0)
                return null;
            foreach (HierTreeItem item in Nodes) {
                HierTreeItem rItem = item.FindParent(parent);
                if (rItem != null)
                    return rItem;
            }
            return null;
        }
        public HierTreeItem Add(string name , string caption ) {
            // Adding an already matched name returns the existing node, so its first caption is
            // kept.
            HierTreeItem rItem = Nodes.Count <= 0 ? null :
                Nodes.Where(n => CoreCols.Is(n.Name, name)).FirstOrDefault();
            if (rItem != null)
                return rItem;
            rItem = new HierTreeItem() { Name = name, Caption = caption, Parent = this };
            Nodes.Add(rItem);
            return rItem;
        }

        public int CompareTo(HierTreeItem other) {
            if (other == null) return 1;
            // Orders siblings by Name using culture-sensitive string.CompareTo.
            return Name.CompareTo(other.Name);
        }
        /// <summary>
        /// The SortedSet treats items that compare equal as the same element.
        /// </summary>
        public SortedSet<HierTreeItem> Nodes { get; private set; } = new SortedSet<HierTreeItem>();
    }
}
