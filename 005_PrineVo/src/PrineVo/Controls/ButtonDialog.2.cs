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
        Custom, Tile
    }
}
