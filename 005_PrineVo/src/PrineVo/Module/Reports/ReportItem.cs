/*
 * A serializable report entry whose report file is looked up from its Code through
 * ReportFiles.GetReportFile.
 */
using System;
using PrineVo.Reports;

namespace PrineVo.Module.Reports
{
    [Serializable]
    public class ReportItem
    {
        public long ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string LoaiBaoCao { get; set; }
        public int STT { get; set; }

        public string GetReportFile()
        {
            return ReportFiles.GetReportFile(Code);
        }
    }
}
