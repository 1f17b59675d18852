using System;

namespace PrineVo.Panels
{
    /// <summary>
    /// Metadata của cell BoardPanel. Thuần dữ liệu.
    /// </summary>
    public interface IBoardCellContext
    {
        string ID1 { get; set; }
        string ID2 { get; set; }
        /// <summary>
        /// NgayLap is a non-nullable DateTime; when unset it holds DateTime.MinValue.
        /// </summary>
        DateTime NgayLap { get; set; }
        string VcType { get; set; }
    }
}
