/*
 * Contract for exporting a list of report settings to files under a temporary folder, driven by
 * email report settings.
 */
using System;
using System.Collections.Generic;

namespace RalnoDex.AutoEmailReport
{
    public interface IReportService
    {
        String TempFolder { get; set; }
        List<ReportSetting> GetDefaultReports { get; }

        List<ExportFile> DoExport(EmailReportSetting config, List<ReportSetting> reports);
    }
}
