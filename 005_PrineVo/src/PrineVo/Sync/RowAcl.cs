/*
 * Access-control row linking a menu to a user group, with its allow flag and visible and enabled
 * states, versioned through IRow.
 */
using System;

namespace PrineVo.Sync {
    [Serializable]
    public class RowAcl : IRow {
        public RowMenu RefMenu {
            get; set;
        }
        public long GroupID {
            get; set;
        }

        /// <summary>
        /// 0=Deny, 1=Allow
        /// </summary>
        public int Allowed { get; set; }
        public bool Visible { get; set; }
        public bool Enabled { get; set; }
    }
}
