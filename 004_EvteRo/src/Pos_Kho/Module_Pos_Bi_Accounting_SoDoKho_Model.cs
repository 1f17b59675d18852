using PrineVo;
using System.Collections.Generic;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Model dữ liệu sơ đồ vị trí kho.
    /// </summary>
    internal sealed class SoDoKhoData
    {
        /// <summary>
        /// Days holds the list of rows in the map (MaDay below names a position's row). Each row is
        /// a code-name pair.
        /// </summary>
        public List<CodeNameItem> Days { get; set; }
        public List<SoDoKhoViTriItem> Positions { get; set; }
        /// <summary>
        /// Id of the chosen position in Positions.
        /// </summary>
        public string SelectedPositionId { get; set; }
    }

    /// <summary>
    /// Thông tin chi tiết vị trí + tồn kho hiện tại.
    /// </summary>
    internal sealed class SoDoKhoViTriDetail
    {
        public string MaViTri { get; set; }
        public string TenViTri { get; set; }
        public string MaDay { get; set; }
        public string MaTang { get; set; }
        public string MaKe { get; set; }
        public string GhiChu { get; set; }
        /// <summary>
        /// SLTon is current stock and SLTonToiDa the maximum for this position.
        /// </summary>
        public double SLTon { get; set; }
        public double SLTonToiDa { get; set; }
    }
}
