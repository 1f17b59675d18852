/*
 * Board cell context: identifiers ID1 and ID2, the NgayLap date, and a VcType string.
 */
using C1.Win.C1FlexGrid;
using System;

namespace PrineVo.Panels
{
    public interface IBoardCellContext
    {
        string ID1 { get; set; }
        string ID2 { get; set; }
        DateTime NgayLap { get; set; }
        string VcType { get; set; }
    }
}
