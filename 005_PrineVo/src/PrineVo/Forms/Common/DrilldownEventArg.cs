/*
 * Event data that carries two strings, LoaiCT and ID1, both set after construction.
 */
using System;

namespace PrineVo.Forms.Common
{
    public class DrilldownEventArg : EventArgs
    {
        public string LoaiCT { get; set; }
        public string ID1 { get; set; }

        public DrilldownEventArg()
        {
        }
    }
}
