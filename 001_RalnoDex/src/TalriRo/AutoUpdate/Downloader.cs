/*
 * Downloads a queue of files one at a time on a thread-pool thread and reports progress only
 * through a state value that callers poll. Download creates a cleared stop event and queues
 * ProcDownload, which takes the head of the list and either skips or deletes an existing local
 * file. Otherwise it starts an async WebClient download and blocks on a per-file event until the
 * completion handler sets it. An error or cancellation in that handler also sets the stop event,
 * and CancelDownload sets both events from outside. Finished files are removed from the shared
 * list, so the count left over decides whether the final state is FINISHED or ERROR.
 */
using PrineVo;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace TalriRo.AutoUpdate
{
    /// <summary>
    /// IsCompleted treats every value other than NORMAl and RUNNING as final.
    /// </summary>
    public enum DownloadState
    {
        NORMAl,   //未启用
        RUNNING,  //下载中
        FINISHED, //下载完成
        CANCEL,   //下载取消
        ERROR     //下载错误
    }

    public class Downloader
    {
        /// <summary>
        /// The caller's list is used directly and drained from the front, so after a run it holds
        /// only the files that were not done.
        /// </summary>
        private List<DownloadFileInfo> downloadFileList = null;
        /// <summary>
        /// Stop signal polled before each file; set by CancelDownload, by a failed or cancelled
        /// transfer, and at the end of a fully successful run.
        /// </summary>
        private ManualResetEvent evtDownload = null;
        /// <summary>
        /// Per-file gate: reset before each transfer and set when it ends, which keeps the worker
        /// to one file at a time.
        /// </summary>
        private ManualResetEvent evtPerDownload = null;
        private WebClient clientDownload = null;

        /// <summary>
        /// True keeps files that already exist and counts them as done; false deletes them and
        /// fetches them again.
        /// </summary>
        private bool skipExists = true;

        private DownloadState state = DownloadState.NORMAl;
        public DownloadState State
        {
            get
            {
                return state;
            }
        }

        public bool IsCompleted
        {
            get
            {
                return (state != DownloadState.NORMAl && state != DownloadState.RUNNING);
            }
        }

        public Downloader(List<DownloadFileInfo> downloadFileListTemp, bool skipExists)
        {
            this.downloadFileList = downloadFileListTemp;
            this.skipExists = skipExists;
        }

        /// <summary>
        /// Setting both events wakes the worker from its per-file wait and then ends its loop;
        /// returns false if any step throws.
        /// </summary>
        public bool CancelDownload()
        {
            try
            {
                if (clientDownload != null)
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

        public void Download()
        {
            // Created signalled and then reset, so the worker starts with the stop flag cleared;
            // it must exist before the work item runs because the loop tests it at once.
            evtDownload = new ManualResetEvent(true);
            evtDownload.Reset();

            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcDownload));
        }

        private void ProcDownload(object o)
        {
            GlobalEnv.Network.SetTls();

            evtPerDownload = new ManualResetEvent(false);
            state = DownloadState.RUNNING;
            try
            {
                // A zero timeout polls without blocking; true means a stop was requested.
                while (!evtDownload.WaitOne(0, false))
                {
                    if (downloadFileList.Count == 0)
                    {
                        break;
                    }

                    // Always the head of the list, and it is removed at the bottom of the loop, so
                    // files are handled in list order.
                    DownloadFileInfo downloadFile = downloadFileList[0];
                    ShowCurrentDownloadFileName(downloadFile.FileName);

                    string fileName = downloadFile.FileName;

                    bool isExists = System.IO.File.Exists(fileName);
                    // With skipExists true and the file present, nothing is fetched, yet the entry
                    // is still removed below and counts as done.
                    if (isExists && skipExists)
                    {
                        //pass
                    }

                    else
                    {
                        if (isExists)
                        {
                            System.IO.File.Delete(fileName);
                        }

                        using (WebClient client = new WebClient())
                        {
                            client.Proxy = WebRequest.DefaultWebProxy;
                            client.Proxy.Credentials = CredentialCache.DefaultCredentials;

                            client.Credentials = CredentialCache.DefaultCredentials;
                            // On error or cancel the stop flag is set, so after the wait the
                            // worker breaks and leaves this file in the list.
                            client.DownloadFileCompleted += (object sender, AsyncCompletedEventArgs e) =>
                            {
                                try
                                {
                                    if (e.Error != null || e.Cancelled)
                                        evtDownload.Set();
                                    evtPerDownload.Set();
                                }
                                catch
                                {
                                }
                            };

                            // Reset before starting so a signal left over from the previous file
                            // cannot let the wait return early.
                            evtPerDownload.Reset();
                            client.DownloadFileAsync(new Uri(downloadFile.Url), fileName, downloadFile);

                            // Blocks the worker until the completion handler or CancelDownload
                            // sets the gate.
                            evtPerDownload.WaitOne();
                            // Breaking before Remove keeps the failed file in the list, so the
                            // check after the loop records ERROR.
                            if (evtDownload.WaitOne(0, false))
                                break;
                        }



                    }

                    downloadFileList.Remove(downloadFile);
                }
            }
            catch (Exception e)
            {
                // Any exception records ERROR, then the count check below sets the final state.
                DealWithDownloadErrors(e);
            }

            // Example: with three files and the second failing, one is removed and two remain, so
            // the state becomes ERROR.
            if (downloadFileList.Count > 0)
            {
                Exit(false);
            }
            else
            {
                // The count is always zero on this branch, so this records FINISHED.
                Exit(downloadFileList.Count == 0);
                evtDownload.Set();
            }
        }

        private delegate void ShowCurrentDownloadFileNameCallBack(string name);
        private void ShowCurrentDownloadFileName(string name)
        {
        }

        private delegate void SetProcessBarCallBack(int current, int total);

        private delegate void ExitCallBack(bool success);
        private void Exit(bool success)
        {
            state = success ? DownloadState.FINISHED : DownloadState.ERROR;
        }

        private void OnCancel(object sender, EventArgs e)
        {
            state = DownloadState.CANCEL;
        }

        private void DealWithDownloadErrors(Exception e)
        {
            if (e != null)
            {
            }
            state = DownloadState.ERROR;
        }
    }

    public class DownloadFileInfo
    {
        public string Url;
        public string FileName;
        public bool Skipped;
    }

}
