/*
 * Downloads a queue of files one at a time on a thread-pool thread and records the outcome in a
 * state field that callers poll. Download queues ProcDownload, which takes the head of the list,
 * starts an async WebClient download and blocks on evtPerDownload until the completion handler
 * signals it. evtDownload is the stop flag: an error, a cancellation or CancelDownload sets it,
 * and the loop ends. Each finished or skipped entry is removed from the list, so the final state
 * is FINISHED when the list is empty and ERROR otherwise.
 */
using TalriRo.AutoUpdate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace PrineVo.AutoUpdate
{
    public class DbDownloader
    {
        private List<DbDownloadFileInfo> downloadFileList = null;
        private delegate void ExitCallBack(Boolean success);
        private delegate void SetProcessBarCallBack(int current, int total);
        private delegate void ShowCurrentDownloadFileNameCallBack(string name);

        private ManualResetEvent evtDownload = null;
        private ManualResetEvent evtPerDownload = null;
        private WebClient clientDownload = null;
        /// <summary>
        /// When true, a file already on disk is kept and not fetched again; when false, it is
        /// deleted and downloaded anew.
        /// </summary>
        private bool skipExists = true;
        private DownloadState state = DownloadState.NORMAl;

        public DownloadState State { get { return state; } }
        /// <summary>
        /// True for any state other than NORMAl and RUNNING, so it also reads true after a failed
        /// or cancelled run.
        /// </summary>
        public bool IsCompleted { get { return state != DownloadState.NORMAl && state != DownloadState.RUNNING; } }

        /// <summary>
        /// Hàm khởi tạo full tham số.
        /// Ðược sử dụng khi download nhiều file.
        /// </summary>
        /// <param name="downloadFileListTemp">danh sách file download</param>
        /// <param name="skipExists">flag thể hiện đã tồn tại một file chưa</param>
        public DbDownloader(List<DbDownloadFileInfo> downloadFileListTemp, bool skipExists)
        {
            this.downloadFileList = downloadFileListTemp;
            this.skipExists = skipExists;
        }

        /// <summary>
        /// Func really start the download using a thread pool pattern 
        /// </summary>
        public void Download()
        {
            // Created signalled and then Reset, so it is unsignalled before the worker starts; the
            // worker loops only while it stays unsignalled.
            this.evtDownload = new ManualResetEvent(true);
            this.evtDownload.Reset();
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcDownload));
        }

        /// <summary>
        /// Returns false if called before the worker thread has created evtPerDownload.
        /// </summary>
        public bool CancelDownload()
        {
            try
            {
                if(clientDownload != null)
                    clientDownload.CancelAsync();

                evtDownload.Set();
                evtPerDownload.Set();
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void ProcDownload(object o)
        {
            this.evtPerDownload = new ManualResetEvent(false);
            // RUNNING is set here on the worker, not in Download, so State can still read NORMAl
            // briefly after Download returns.
            this.state = DownloadState.RUNNING;
            try
            {
                // WaitOne(0) polls the stop flag without blocking.
                while (!this.evtDownload.WaitOne(0, false))
                {
                    if (this.downloadFileList.Count == 0)
                    {
                        break;
                    }

                    // Always the first entry; the Remove at the end of the loop body advances the
                    // queue.
                    DbDownloadFileInfo info = downloadFileList[0];
                    ShowCurrentDownloadFileName(info.FileName);

                    String file = info.FileName;

                    Boolean exists = File.Exists(file);
                    if (exists && skipExists)
                    {
                    }
                    else
                    {
                        if (exists)
                        {
                            File.Delete(file);
                        }

                        clientDownload = new WebClient();
                        clientDownload.Proxy = WebRequest.DefaultWebProxy;
                        clientDownload.Proxy.Credentials = CredentialCache.DefaultCredentials;
                        clientDownload.Credentials = CredentialCache.DefaultCredentials;

                        //handle the on file download completed event
                        clientDownload.DownloadFileCompleted += delegate(object sender, AsyncCompletedEventArgs e) 
                        {
                            try
                            { 
                                // On error or cancel, the stop flag is raised so no further file
                                // starts; evtPerDownload is set in every case to release the
                                // waiting worker.
                                if (e.Error != null || e.Cancelled)
                                    this.evtDownload.Set();
                                this.evtPerDownload.Set();
                            }
                            catch(Exception ee)
                            {

                            }
                        };

                        // Reset before starting, so the WaitOne below waits for this file's
                        // completion and not for a signal left from the previous file.
                        this.evtPerDownload.Reset();
                        clientDownload.DownloadFileAsync(new Uri(info.Url), file, info);
                        this.evtPerDownload.WaitOne();
                        clientDownload.Dispose();
                        clientDownload = null;
                        // Breaking here skips the Remove, so the failed or cancelled file stays in
                        // the list and the run ends as ERROR.
                        if (this.evtDownload.WaitOne(0, false))
                            break;
                    }

                    downloadFileList.Remove(info);
                }
            }
            catch (Exception e)
            {
                DealWithDownloadErrors(e);
            }

            // Example: three files, cancelled during the second; the first was removed, two
            // remain, so Exit(false) sets ERROR.
            if (this.downloadFileList.Count > 0)
            {
                Exit(false);
            }
            else
            {
                Exit(this.downloadFileList.Count == 0);
                this.evtDownload.Set();
            }
        }

        private void ShowCurrentDownloadFileName(string name)
        {
        }

        private void Exit(Boolean success)
        {
            this.state = success ? DownloadState.FINISHED : DownloadState.ERROR;
        }

        private void OnCancel(object sender, EventArgs e)
        {
            state = DownloadState.CANCEL;
        }

        private void DealWithDownloadErrors(Exception e)
        {
            state = DownloadState.ERROR;
        }
    }
}
