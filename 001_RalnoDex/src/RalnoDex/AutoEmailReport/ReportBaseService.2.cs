/*
 * Base for report services that render one report to a PDF or XLSX file in a temp folder.
 * LoadReport adds a company table named dtCompany to the caller's DataSet and looks up the report
 * item for the given code. It then loads and prepares the report with that data and writes it to a
 * file named after the report plus a timestamp. The ExportFile passed in comes back with FileName
 * set.
 */
using TalriRo;
using static TalriRo.Utils;
using PrineVo;
using PrineVo.Module.Reports;
using FastReport;
using FastReport.Export.OoXML;
using FastReport.Export.Pdf;
using FastReport.Utils;
using NLog;
using System;
using System.IO;
using System.Data;

namespace RalnoDex.AutoEmailReport
{
    public abstract class ReportBaseService
    {
        protected string lg { get { return CurrentUser.Language; } }
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        public string TempFolder
        {
            set;
            get;
        }

        /// <summary>
        /// Returns a table named dtCompany, either loaded from the database or copied from the
        /// given table. Copying leaves the source's name and DataSet membership untouched.
        /// </summary>
        protected DataTable GetDataCompany(DataTable dtCompanySrc=null)
        {
            if (dtCompanySrc==null)
            {
                var dataTable = DbFuncs.GetCompanyInfo();
                dataTable.TableName = "dtCompany";
                return dataTable;
            }
            else
            {
                var table = dtCompanySrc.Copy();
                table.TableName = "dtCompany";
                return table;            
            }
        }
        protected ExportFile LoadReport(ExportFile exportFile, DataSet dataSet, string loaiBaoCao)
        {
            // Always loads fresh from the database. The table is added only when the DataSet lacks
            // a dtCompany table, since a duplicate table name would throw.
            var table = GetDataCompany();
            if (!dataSet.Tables.Contains(table.TableName)){
                dataSet.Tables.Add(table);
            }
    

            // When TempFolder was never set, it falls back to LocalCache under the current working
            // directory and keeps that value in the property.
            if (string.IsNullOrEmpty(TempFolder))
            {
                TempFolder = Path.Combine(Directory.GetCurrentDirectory(), "LocalCache");
            }

            Report _Report = new Report();
            ReportItem option = ReportUtils.GetReportItem(loaiBaoCao);

            logger.Info("Load report setting for loaibaocao:{0}", loaiBaoCao);

            // Without a report item or code, nothing is written and a new empty ExportFile is
            // returned, not the one passed in, so its FileName is unset.
            if (option == null || string.IsNullOrEmpty(option.Code))
            {
                return new ExportFile();
            }
            _Report.Load(option.GetReportFile());
            _Report.RegisterData(dataSet);
            _Report.Prepare();

            if (exportFile.ViewExcel == false) // Mặc định export PDF
            {
                // The timestamp separates successive exports. Any existing file with the same name
                // is deleted first because FileMode.CreateNew throws if the file exists.
                var fileName = Path.Combine(TempFolder, option.Name + "_" + DateUtils.BackupFileDateTime + ".pdf");

                TalriRo.Utils.File.Delete(fileName);

                FileStream fs = new FileStream(fileName, FileMode.CreateNew);
                PDFExport exportPdf = new PDFExport();
                _Report.Export(exportPdf, fs);
                fs.Close();
                _Report.Dispose();

                exportFile.FileName = fileName;
                return exportFile;
            }
            else
            {
                // Same steps as the PDF branch, using Excel2007Export and an .xlsx extension.
                var fileName = Path.Combine(TempFolder, option.Name + "_" + DateUtils.BackupFileDateTime + ".xlsx");
                TalriRo.Utils.File.Delete(fileName);
                FileStream fs = new FileStream(fileName, FileMode.CreateNew);
                Excel2007Export exportExcel = new Excel2007Export();
                _Report.Export(exportExcel, fs);
                fs.Close();
                _Report.Dispose();

                exportFile.FileName = fileName;
                return exportFile;
            }
        }
    }
}
