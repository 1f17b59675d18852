/*
 * Holds the inputs, the item table that CalculateHoaDon appends invoice lines to, and an optional
 * hook run on each new line.
 */
using System;
using System.Data;

namespace EvteRo.PosAll.AutoFill
{
    /// <summary>
    /// Shared mutable state for auto-fill invoice calculation
    /// </summary>
    public class AutoFillContext
    {
        public string ID1 { get; set; }
        public DataTable dtInfo { get; set; }
        public DataTable dtItem { get; set; }
        public DataTable dtHangHoa { get; set; }
        public double TongTien { get; set; }
        /// <summary>
        /// Caps how many lines a split may have and bounds the random quantity.
        /// </summary>
        public int MaxItem { get; set; } = 5;
        public Action<DataRow, DataRow> FillAction { get; set; }
    }
}
