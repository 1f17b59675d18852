/*
 * Base for report exporters. LoadReport adds the company table to the report data, loads the
 * FastReport template for the given report type and prepares it. It then writes the report as xlsx
 * or pdf into TempFolder and returns exportFile with FileName set to the written path.
 */
using TalriRo;
using PrineVo;
using NLog;
using System;
using System.Data;
using System.IO;

namespace RalnoDex.AutoEmailReport
{
    public abstract class ReportBaseService
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        protected string lg => CurrentUser.Language;
        public string TempFolder { get; set; }

        protected DataTable GetDataCompany(DataTable dtCompanySrc=null)
        {
            if (dtCompanySrc == null)
            {
                var dtCompany = DbFuncs.GetCompanyInfo();
                dtCompany.TableName = "dtCompany";
                return dtCompany;
            }
            else
            {
                // A DataTable can belong to only one DataSet, so a copy is renamed and returned,
                // leaving the caller's table untouched.
                var dtCompany = dtCompanySrc.Copy();
                dtCompany.TableName = "dtCompany";
                return dtCompany;
            }
        }

        protected ExportFile LoadReport(ExportFile exportFile, DataSet dataSet, string loaiBaoCao)
        {
            var dtCompany = GetDataCompany();

            // When the DataSet already has a dtCompany table, the freshly fetched one is dropped,
            // since adding a second table with that name would throw.
            if (!dataSet.Tables.Contains(dtCompany.TableName))
            {
                dataSet.Tables.Add(dtCompany);
            }

            if (string.IsNullOrEmpty(TempFolder))
                TempFolder = Path.Combine(Directory.GetCurrentDirectory(), "LocalCache");

            var reportItem = ReportUtils.GetReportItem(loaiBaoCao);
            logger.Info("Load report setting for loaibaocao:{0}", loaiBaoCao);

            // An unknown report, or one without a code, yields an empty ExportFile and writes no
            // file.
            if (reportItem == null || string.IsNullOrEmpty(reportItem.Code))
                return new ExportFile();

            using (FastReport.Report report = new FastReport.Report())
            {
                report.Load(reportItem.GetReportFile());
                report.RegisterData(dataSet);
                report.Prepare();
                // FileMode.Create overwrites any existing file with the same report name and
                // timestamp.
                var os = Path.Combine(TempFolder, reportItem.Name + "_" + DateUtils.BackupFileDateTime + (exportFile.ViewExcel ? ".xlsx" : ".pdf"));
                using (FileStream fs = new FileStream(os, FileMode.Create))
                {
                    if (exportFile.ViewExcel)
                    {
                        using (var excelExport = new FastReport.Export.OoXML.Excel2007Export())
                            report.Export(excelExport, fs);
                    }
                    else
                    {
                        using (var pdfExport = new FastReport.Export.Pdf.PDFExport())
                            report.Export(pdfExport, fs);
                    }
                }
                exportFile.FileName = os;
                return exportFile;
            }

        }
    }
}
