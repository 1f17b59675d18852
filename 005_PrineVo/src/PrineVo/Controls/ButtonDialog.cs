/*
 * Dialog button styles; Normal is 0, so it is the default.
 */
namespace PrineVo.Controls
{
    public enum ButtonDialog
    {
        Normal, IconButton, Metro, Confirm, Cancel, Delete, Custom, Tile
    }
}
