/*
 * A serializable bag of per-grid settings that is configured by chaining the With… methods, each
 * of which changes this instance and returns it. StyleInfo is a single tab-separated string of
 * named style blocks in Name{Property:value;…} form. The static members filterMode and
 * DefaultRowSize are shared by every instance, while the other members belong to one grid.
 * ShowOnGroups is keyed by source column name, so registering the same source again replaces the
 * earlier entry instead of adding a second one.
 */
using TalriRo;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrineVo {
    /// <summary>
    /// Configure grid behaviour by adding values to this object.
    /// </summary>
    [Serializable]
    public class GridOptions {
        #region Style default
        /// <summary>
        /// Normal{BackColor:240, 247, 255;ForeColor:Black;Border:Flat,1,164, 198, 237,Both;} Alternate{Font:Tahoma,
        /// 10pt;BackColor:White;ForeColor:Black;} Fixed{Font:Arial, 9pt, style=Bold;BackColor:240,
        /// 247, 255;ForeColor:Black;TextAlign:CenterCenter;TextEffect:Flat;BackgroundImageLayout:Hide;}
        /// Highlight{BackColor:255, 231, 163;ForeColor:WindowText;Border:Flat,1,209, 130, 56,Both;}
        /// Focus{BackColor:255, 231, 163;Border:Flat,1,209,
        /// 130, 56,Both;} Editor{Font:Tahoma, 11.25pt;BackColor:255, 231, 163;Border:Flat,1,209,
        /// 130, 56,Both;} Search{BackColor:255,
        /// 231, 163;ForeColor:WindowText;Border:Flat,1,209, 130, 56,Both;} Frozen{BackColor:223,
        /// 235, 247;} FrozenAlternate{} NewRow{Display:Stack;BackColor:White;}
        /// EmptyArea{BackColor:240,
        /// 247, 255;} SelectedColumnHeader{Font:Arial, 9pt, style=Bold;BackColor:255, 231,
        /// 163;ForeColor:ControlText;}
        /// SelectedRowHeader{Font:Arial, 9pt,
        /// style=Bold;BackColor:255, 231, 163;ForeColor:ControlText;Border:Flat,1,209, 130, 56,Both;}
        /// GrandTotal{Font:Tahoma, 10pt,
        /// style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;Border:Flat,1,Control,Both;}
        /// Subtotal0{Font:Arial, 9pt,
        /// style=Bold;BackColor:White;ForeColor:Green;} Subtotal1{Font:Arial, 9pt,
        /// style=Bold;BackColor:White;ForeColor:Green;}
        /// Subtotal2{Font:Arial, 9pt,
        /// style=Bold;BackColor:White;ForeColor:Green;} Subtotal3{Font:Arial, 9pt,
        /// style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}
        /// Subtotal4{Font:Arial, 9pt,
        /// style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;} Subtotal5{Font:Arial, 9pt,
        /// style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}
        /// FilterEditor{Font:Tahoma,
        /// 10pt;BackColor:White;} Footer{Font:Arial, 9pt,
        /// style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;TextEffect:Flat;Border:Flat,
        /// 1,ControlDark,Both;BackgroundImageLayout:Hide;} FirstCustomStyle{}
        /// </summary>
        public const string StyleInfo = "Normal{BackColor:240, 247, 255;ForeColor:Black;Border:Flat,1,164, 198, 237,Both;}\t" +
    "Alternate{Font:Tahoma, 10pt;BackColor:White;ForeColor:Black;}\t" +
    "Fixed{Font:Arial, 9pt, style=Bold;BackColor:240, 247, 255;ForeColor:Black;TextAlign:CenterCenter;TextEffect:Flat;BackgroundImageLayout:Hide;}\t" +
    "Highlight{BackColor:255, 231, 163;ForeColor:WindowText;Border:Flat,1,209, 130, 56,Both;}\t" +
    "Focus{BackColor:255, 231, 163;Border:Flat,1,209, 130, 56,Both;}\t" +
    "Editor{Font:Tahoma, 11.25pt;BackColor:255, 231, 163;Border:Flat,1,209, 130, 56,Both;}\t" +
    "Search{BackColor:255, 231, 163;ForeColor:WindowText;Border:Flat,1,209, 130, 56,Both;}\t" +
    "Frozen{BackColor:223, 235, 247;}\t" +
    "FrozenAlternate{}\t" +
    "NewRow{Display:Stack;BackColor:White;}\t" +
    "EmptyArea{BackColor:240, 247, 255;}\t" +
    "SelectedColumnHeader{Font:Arial, 9pt, style=Bold;BackColor:255, 231, 163;ForeColor:ControlText;}\t" +
    "SelectedRowHeader{Font:Arial, 9pt, style=Bold;BackColor:255, 231, 163;ForeColor:ControlText;Border:Flat,1,209, 130, 56,Both;}\t" +
    "GrandTotal{Font:Tahoma, 10pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;Border:Flat,1,Control,Both;}\t" +
    "Subtotal0{Font:Arial, 9pt, style=Bold;BackColor:White;ForeColor:Green;}\t" +
    "Subtotal1{Font:Arial, 9pt, style=Bold;BackColor:White;ForeColor:Green;}\t" +
    "Subtotal2{Font:Arial, 9pt, style=Bold;BackColor:White;ForeColor:Green;}\t" +
    "Subtotal3{Font:Arial, 9pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}\t" +
    "Subtotal4{Font:Arial, 9pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}\t" +
    "Subtotal5{Font:Arial, 9pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}\t" +
    "FilterEditor{Font:Tahoma, 10pt;BackColor:White;}\t" +
    "Footer{Font:Arial, 9pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;TextEffect:Flat;Border:Flat,1,ControlDark,Both;BackgroundImageLayout:Hide;}\t" +
    "FirstCustomStyle{}\t";
        #endregion
        #region FilterOption
        /// <summary>
        /// Static, so one value is shared by every GridOptions in the process and by every grid
        /// that reads it; assigning it changes the filter mode for all of them, and it starts as
        /// Custom.
        /// </summary>
        public static AllowFiltering filterMode = AllowFiltering.Custom;
        #endregion

        /// <summary>
        /// A plain field with no initializer, so it stays null until a caller assigns it.
        /// </summary>
        public string GridName;

        #region DisableCacheOptions
        /// <summary>
        /// Enable/disable caching.
        /// </summary>
        public bool DisableCache { get; set; }
        /// <summary>
        /// Plain switches that no logic in this class reads; the bools default to false and
        /// ColColor to null.
        /// </summary>
        public bool AutoFormatMonthCol { get; set; }
        public bool AutoFormatNumCol { get; set; }
        public bool MergeAllCell { get; set; }
        public string ColColor { get; set; }
        #endregion

        /// <summary>
        /// Default column names, which can be overridden on each instance: "ID1", "ID2", and an
        /// empty TreeColumn.
        /// </summary>
        public string ColID { get; set; } = "ID1";
        public string ColID2 { get; set; } = "ID2";
        public string TreeColumn { get; set; } = "";
        /// <summary>
        /// Static, so changing it affects every grid that reads it, not just one instance.
        /// </summary>
        public static int DefaultRowSize = 28;

        /// <summary>
        /// Starts as an empty list rather than null, so readers can enumerate it without a null
        /// check; WithFilterColumns appends to it.
        /// </summary>
        public List<string> FilterColumns { get; set; } = new List<string>();

        #region SortOptions 
        /// <summary>
        /// hỗ trợ tự sắp xếp lại dòng trên lướt
        /// </summary>
        public string OrderBy { get; private set; } = null;
        /// <summary>
        /// Both setters are private, so after construction only WithOrder changes them; the
        /// defaults are OrderBy null (no column chosen) and SortOrder Asc.
        /// </summary>
        public GridSortOrder SortOrder { get; private set; } = GridSortOrder.Asc;
        #endregion

        #region ShowOnGroup (show dòng Tên nhóm nếu Nhóm đó có giấ trị data) 
        /// <summary>
        /// The key is the ColToGet column. For example, WithShowOnGroup("MenuTitle", "Position")
        /// stores { ColToSet = "MenuTitle", ColToGet = "Position", Level = 1 } under "Position".
        /// </summary>
        internal IDictionary<string, GridShowOnGroupOption> ShowOnGroups = new Dictionary<string, GridShowOnGroupOption>();
        internal IDictionary<Tuple<int, int>, GridShowOnGroupOption> ShowGroups = new Dictionary<Tuple<int, int>, GridShowOnGroupOption>(); 
        #endregion

        /// <summary>
        /// Internal, so code outside this assembly cannot create one and must work with an instance
        /// it is given, such as gMenu.Options in ModuleMenu.
        /// </summary>
        internal GridOptions() {
        }

        #region WithFilterColumns
        /// <summary>
        /// Thiết lập cột hiển thị dialog filter
        /// </summary>
        public GridOptions WithFilterColumns(params string[] cols) {
            // Appends without removing duplicates, so naming "A" in two calls leaves "A" in the
            // list twice; a call with no arguments adds nothing, and an explicit null array makes
            // List.AddRange throw ArgumentNullException.
            this.FilterColumns.AddRange(cols);
            return this;
        }
        #endregion
        #region Cấu hình cột hiển thị ở dòng tổng khi Tên nhóm có giá trị
        /// <summary>
        /// show trên dòng cột, giá trị dòng Tên nhóm nếu Nhóm đó như ColBy có giá trị data
        /// </summary>
        public GridOptions WithShowOnGroup(string colSet, string colGet, int level = 1) {
            // A null or empty name on either side makes the call a no-op, but it still returns
            // this so a chain can continue.
            if (string.IsNullOrEmpty(colSet) || string.IsNullOrEmpty(colGet)) {
                return this;
            }
            // Indexer assignment replaces any entry for the same colGet, even one with a different
            // colSet or level, so each source column has at most one target.
            this.ShowOnGroups[colGet] = new GridShowOnGroupOption {
                ColToSet = colSet,
                ColToGet = colGet,
                Level = level
            };
            return this;
        }

        /// <summary>
        /// Merges another map into ShowOnGroups; each value is stored as given under its key, and
        /// nothing checks that the value's ColToGet matches that key.
        /// </summary>
        public GridOptions WithShowOnGroups(IDictionary<string, GridShowOnGroupOption> dic) {
            if (dic == null) {
                return this;
            }
            foreach (var option in dic) {
                // Empty keys are skipped, and every other key overwrites any existing entry with
                // the same name.
                if (string.IsNullOrEmpty(option.Key)) {
                    continue;
                }
                this.ShowOnGroups[option.Key] = option.Value;
            }

            return this;
        }
        #endregion
        #region Sap xep
        /// <summary>
        /// Replaces both values together; passing a null col clears the order column while still
        /// setting SortOrder.
        /// </summary>
        public GridOptions WithOrder(string col, GridSortOrder order = GridSortOrder.Asc) {
            this.OrderBy = col;
            this.SortOrder = order;
            return this;
        }
        #endregion
    }
}
