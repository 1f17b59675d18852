/*
 * Serializable row for one group's access to a menu: the Allowed bits plus resolved visible and
 * enabled flags.
 */
using System;

namespace PrineVo.Sync
{
    [System.Serializable]
    public class RowAcl : IRow
    {
        public RowMenu RefMenu { get; set; }
        public long GroupID { get; set; }
        public int Allowed { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
    }
}
