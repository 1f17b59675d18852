/*
 * Context for a board cell: two IDs, a date and a type string.
 */
using System.Windows.Forms;

namespace PrineVo.Panels
{
    public interface IBoardCellContext
    {
        string ID1 { get; set; }
        string ID2 { get; set; }

        System.DateTime NgayLap { get; set; }

        string VcType { get; set; }
    }
}
