// Stand-in for C1.Win.C1FlexGrid (outside grid library): the enums the program uses.
using System;

namespace C1.Win.C1FlexGrid
{
    public enum TextAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, GeneralTop, GeneralCenter, GeneralBottom }
    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut, MoveNone }
    public enum AggregateEnum { None, Clear, Sum, Percent, Count, Average, Max, Min, Std, Var, StdPop, VarPop }
    public enum AggregatePositionEnum { AboveData, BelowData }
    public enum SubtotalPositionEnum { AboveData, BelowData }
    public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox, MultiRange }
    public enum DragModeEnum { Manual, Automatic, AutomaticCopy, AutomaticMove, AutomaticRow, Control, Computed, KeepDragging, Auto }
    public enum DropModeEnum { None, Manual, Automatic }
    public enum AllowSortingEnum { None, SingleColumn, MultiColumn, GroupedColumns }
    public enum AllowResizingEnum { None, Columns, Rows, Both, ColumnsUniform, RowsUniform, BothUniform }
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll, FixedOnly, Spill, Nodes, Custom }
    public enum AllowDraggingEnum { None, Columns, Rows, Both }
    public enum AllowFreezingEnum { None, Columns, Rows, Both }
    public enum FocusRectEnum { None, Light, Heavy, Solid, Raised, Inset }
    public enum HitTestTypeEnum { None, Cell, ColumnHeader, RowHeader, TopLeftCell, ColumnResize, RowResize, ColumnFreeze, RowFreeze, OutlineBar, OutlineTree, Checkbox, EditButton, FilterIcon }
    public enum DrawModeEnum { Normal, OwnerDraw }
    public enum AutoSearchEnum { None, FromTop, FromCursor }
    public enum CellStyleEnum { Normal, Alternate, Fixed, Highlight, Focus, Editor, Search, Frozen, NewRow, EmptyArea, GrandTotal, Subtotal0, Subtotal1, Subtotal2, Subtotal3, Subtotal4, Subtotal5, FilterEditor, SelectedColumnHeader, SelectedRowHeader }
    public enum ShowSortPositionEnum { None, Always, Bottom, Top, Number, Right, WhenMultiSorting, Outline, EnableSort, Edge, Both, Save, Position, WithColors, WhenSorted, Underline, Subtle, Rank, Raised, PrecededBySortOrder, Overlap, OnlyMultiColumn, Numbers, Never, MouseOver, Interactive, Flat, Filtered, DotNext, Counter, Column, ColorOnly }
    public enum FilterIconVisibility { Auto, Always, Never, Row, Visible, ShowActiveFilter, Hidden, FilteredAndHover, Selected, OnFocus, HideEmpty, FilteredOnly, ColumnMenu, Column, OnSortedOrFiltered, OnSortFilterColumn, FocusRow, FilteredColumns, AlwaysVisible, OnHover }
    public enum VisualStyle { Custom, System, Office2007Blue, Office2007Silver, Office2007Black, Office2010Blue, Office2010Silver, Office2010Black }

    [Flags]
    public enum ScrollFlags
    {
        None = 0, DelayedScroll = 1, AlwaysVisible = 2, ScrollByRowColumn = 4, ShowScrollTips = 8,
        KeepFocusRectIntoView = 16, LowRes = 32, ShowOwnScrollbars = 64, ShowFocusCell = 128, SmoothBothDirections = 256,
        ShowHiddenMarks = 512, ShowBoth = 1024, Buttons = 2048, ShowScrollLastRow = 4096, Inertial = 8192,
        TopToBottom = 1 << 14, Smooth = 1 << 15, ShowWhenNeeded = 1 << 16, ShowVertical = 1 << 17, ShowScrollLimits = 1 << 18,
        ShowScrollBars = 1 << 19, ShowOwner = 1 << 20, ShowHorizontal = 1 << 21, LeftToRight = 1 << 22, KeepRange = 1 << 23,
        KeepInView = 1 << 24, KeepFocusRectInView = 1 << 25, Extended = 1 << 26, Both = 1 << 27, AlwaysVisibleFocusCell = 1 << 28,
        CantFocus = 1 << 29, HasUiaProvider = 1 << 30, Scrollbars = ShowScrollBars
    }

    /// <summary>Line style of a cell border (CellStyle.Border.Style).</summary>
    public enum BorderStyleEnum { None, Flat, Double, Raised, Inset, Groove, Fillet, Dotted }
    public enum BorderDirEnum { Both, Horizontal, Vertical }

    [Flags]
    public enum SortFlags { None = 0, Ascending = 1, Descending = 2, AsDisplayed = 4, IgnoreCase = 8, UseColSort = 16 }

    [Flags]
    public enum TreeStyleFlags { None = 0, Lines = 1, Symbols = 2, ButtonBar = 4, Leaf = 8, CompleteLeaf = 16, Simple = Lines | Symbols, Complete = Lines | Symbols | ButtonBar }

    [Flags]
    public enum ClearFlags { Content = 1, Style = 2, UserData = 4, All = 7 }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    public enum BorderStyleEnum { None, FixedSingle, Fixed3D, Light3D, Flat, Sunken, Raised, Groove, XpThemes }
}
