/*
 * Plain property bag holding an ID1 key, user and employee IDs, a timestamp and a LanIn value.
 */
using System;

namespace PrineVo.Module.Reports
{
    public class ReportAudit
    {
        public string ID1 { get; set; }
        public string UserID { get; set; }
        public string EmpID { get; set; }
        public DateTime NgayGio { get; set; }
        public int LanIn { get; set; }
    }
}
