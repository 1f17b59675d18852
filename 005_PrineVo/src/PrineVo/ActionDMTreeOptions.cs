using WelteRex;
using System;
using System.Data;

namespace PrineVo
{
    /// <summary>
    /// Column names and callbacks used when a catalog is shown as a tree, filled through the
    /// WithTree methods of ActionDMItem.
    /// </summary>
    public class ActionDMTreeOptions
    {
        /// <summary>
        /// tên cột ParentID
        /// </summary>
        public string ColParent { get; set; }
        /// <summary>
        /// Tên cột ChildID
        /// </summary>
        public string ColChild { get; set; }
        /// <summary>
        /// Tên cột Caption
        /// </summary>
        public string ColCaption { get; set; }
        /// <summary>
        /// Xử lý trước khi luu du lieu
        /// </summary>
        public Action<DataRow> OnBeforeSave { get; set; }
        public Func<AdaGrid, long> OnCountChild { get; set; }
        /// <summary>
        /// TH Movetreedrag
        /// </summary>
        public bool ReloadOnSelect { get; set; }
    }
}
