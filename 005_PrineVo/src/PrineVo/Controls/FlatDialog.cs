/*
 * Glass or solid fill styles, plus dialog button styles with explicit values 0 to 7.
 */
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public enum FlatFillStyle
    {
        Glass,
        Solid
    }
    /// <summary>
    /// Xác định kiểu dialog
    /// </summary>
    public enum ButtonDialog
    {
        Normal = 0,
        IconButton = 1,
        Metro = 2,
        Confirm = 3,
        Cancel = 4,
        Delete = 5,
        Custom = 6,
        Tile = 7
    }
}
