/*
 * Fetches an archive of Excel report templates for the current application type and unpacks it
 * under the startup directory, at most once per application-type version. A marker file holds the
 * version last installed, and SkipExcel compares it with the current version, treating any read
 * failure as not installed. DownloadExcel builds the archive name from the type, downloads it
 * through Downloader and waits for the result, then extracts it, writes the marker and deletes the
 * archive.
 */
using static PrineVo.Views;

using System;
using System.IO;
using System.Windows.Forms;

namespace TalriRo.AutoUpdate
{
    internal class UpdateReportService
    {
        /// <summary>
        /// True only when the marker file's text equals the current version exactly; a missing file
        /// or read error gives false, so a download is attempted.
        /// </summary>
        public bool SkipExcel
        {
            get
            {
                try
                {
                    string currentAppTypeVersion = AppTypes.AppTypeVersion;
                    return currentAppTypeVersion.Equals(Utils.File.ReadString(PIDEXCELFILE));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same version test as SkipExcel, made against the report marker file.
        /// </summary>
        public bool SkipReport
        {
            get
            {
                try
                {
                    string currentAppTypeVersion = AppTypes.AppTypeVersion;
                    return currentAppTypeVersion.Equals(Utils.File.ReadString(PIDREPORTFILE));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Swallows every exception, so the caller never sees a failure.
        /// </summary>
        public void DownloadReport()
        {
            try
            {
                DownloadExcel();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marker files hold the version string of the templates last installed.
        /// </summary>
        private static string PIDEXCELFILE = Path.Combine(Application.StartupPath, "ExcelTemplate.last");
        private static string PIDREPORTFILE = Path.Combine(Application.StartupPath, "FastTemplate.last");

        private void DownloadExcel()
        {
            if (SkipExcel)
            {
                return;
            }

            string dirFiles = Path.Combine(Application.StartupPath, "Updates");
            // Example: type "Abc" gives "abc.7z", saved as Updates\abc.7z and requested from
            // BaseDownloadUrl + "/excel/abc.7z".
            string excelFile = (AppTypes.Type + ".7z").ToLower();
            string zipFile = Path.Combine(dirFiles, excelFile);

            try
            {
                string url = PrineVo.CurrentUser.Api.BaseDownloadUrl + "/excel/" + excelFile;
                Utils.File.CreateDirectory(dirFiles);

                Download(url, zipFile);

                // A missing archive throws here and goes to the catch below; an empty one returns
                // before extracting or writing the marker, so the next call tries again.
                if (new FileInfo(zipFile).Length == 0)
                {
                    return;
                }

                string dirReports = Path.Combine(Application.StartupPath, "BaoCao", "Excels_Updated");
                string dirReportsBak = Path.Combine(Application.StartupPath, "BaoCao", "Excels");

                ZipUtils.Unzip(zipFile, dirReports);

                try
                {
                    // The marker is written only after extraction; if writing fails, the next run
                    // downloads again.
                    File.WriteAllText(PIDEXCELFILE, AppTypes.AppTypeVersion);
                }
                catch
                {

                }

                Utils.File.Delete(zipFile);
            }
            catch (Exception e)
            {
                // The partial archive is removed before logging so a later attempt starts from
                // nothing.
                Utils.File.Delete(zipFile);
                //网络异常，下载文件失败
                Msg.LogError(e);
            }
        }

        private void Download(string url, string dest)
        {
            System.Collections.Generic.List<DownloadFileInfo> downloadFileInfos = new System.Collections.Generic.List<DownloadFileInfo>()
            {
                new DownloadFileInfo()
                {
                    Url = url,
                    FileName = dest
                }
            };

            // False makes the downloader replace any archive already at the destination.
            Downloader downloader = new Downloader(downloadFileInfos, false);
            downloader.Download();

            // Loops until the worker records FINISHED or ERROR; the result is judged afterwards by
            // the archive file, not by the state.
            while (!downloader.IsCompleted)
            {

            }
        }


    }
}
