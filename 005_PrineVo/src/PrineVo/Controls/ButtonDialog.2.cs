namespace PrineVo.Controls
{
    /// <summary>
    /// Visual style of a dialog button.
    /// </summary>
    public enum ButtonDialog
    {
        Normal, IconButton,
        Metro,
        Confirm, Cancel, Delete,
        Custom, Tile,
        // None: a button with no dialog role, the same as Normal
        None = Normal, Success
    }
}
