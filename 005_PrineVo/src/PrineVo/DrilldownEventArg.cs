/*
 * Event data carrying the LoaiCT and ID1 of a drill-down.
 */
namespace PrineVo
{
    public class DrilldownEventArg : System.EventArgs
    {
        public string LoaiCT { get; set; }
        public string ID1 { get; set; }
    }
}
