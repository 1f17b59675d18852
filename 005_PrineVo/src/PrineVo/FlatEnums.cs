namespace PrineVo
{
    public enum FlatAggregate
    {
        None = 0,
        Clear = 1,
        Sum = 2,
        Percent = 3,
        Count = 4,
        Average = 5,
        Max = 6,
        Min = 7,
        Std = 8,
        Var = 9,
        CountDistinct = 10,
        StdPop = 11,
        VarPop = 12,
    }

    public enum FlatComboMoveDirection
    {
        None = 0,
        Next = 1,
        Previous = 2,
        Up = 3,
        Down = 4,
    }

    /// <summary>
    /// AdaGrid is zero and so the default for an unassigned field.
    /// </summary>
    public enum FlatGridStyleMode
    {
        AdaGrid = 0,
        Theme = 1,
    }

    public enum FlatMergeMode
    {
        None = 0,
        Free = 1,
        RestrictRows = 2,
        RestrictCols = 3,
        RestrictAll = 4,
        Nodes = 5,
        FixedOnly = 6,
        Spill = 7,
        Custom = 8,
    }

    public enum FlatNumberMaskKey
    {
        Char = 0,
        Backspace = 1,
        Delete = 2,
    }

    public enum FlatRowDensity
    {
        /// <summary>
        /// Normal is zero, so an unassigned density is Normal.
        /// </summary>
        Normal = 0,
        Compact = 1,
        Tall = 2,
        Custom = 3,
    }

    public enum FlatSubtotalPosition
    {
        /// <summary>
        /// AboveData is zero, so subtotals default to above the data.
        /// </summary>
        AboveData = 0,
        BelowData = 1,
        /// <summary>No subtotal row; group rows carry only their caption.</summary>
        None = 2,
        /// <summary>Subtotal values are shown on the group header row itself.</summary>
        Top = 3,
        /// <summary>Subtotal values are drawn at the left of the group header row.</summary>
        Left = 4,
        TopOfGroup = Top,
        Above = AboveData,
        Below = BelowData,
        Bottom = BelowData,
        AfterData = BelowData,
    }
}
