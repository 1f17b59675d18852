/*
 * Downloads a list of files one after another on a thread-pool worker and exposes progress only
 * through State and IsCompleted. Download leaves the stop event unsignalled and queues
 * ProcDownload. ProcDownload takes the head of the list, starts an async WebClient transfer and
 * waits on a per-file event that the completion handler signals. An error, a cancellation or
 * CancelDownload sets the stop event and ends the loop. Items are removed from the caller's list
 * as they finish, and the state is FINISHED only when the list ends up empty.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

namespace TalriRo.AutoUpdate
{
    public class DbDownloader
    {
        public DownloadState State => state;
        /// <summary>
        /// Stays false between construction and the worker's start, because state is NORMAl until
        /// ProcDownload sets RUNNING.
        /// </summary>
        public bool IsCompleted => state != DownloadState.NORMAl && state != DownloadState.RUNNING;


        private delegate void ExitCallBack(bool success);

        private delegate void SetProcessBarCallBack(int current, int total);

        private delegate void ShowCurrentDownloadFileNameCallBack(string name);

        private List<DbDownloadFileInfo> downloadFileList = null;
        private ManualResetEvent evtDownload = null;
        private ManualResetEvent evtPerDownload = null;

        private WebClient clientDownload = null;

        private bool skipExists = true;

        private DownloadState state = DownloadState.NORMAl;

        public DbDownloader(List<DbDownloadFileInfo> downloadFileListTemp, bool skipExists)
        {
            downloadFileList = downloadFileListTemp;
            this.skipExists = skipExists;
        }

        /// <summary>
        /// Signals both events so the worker stops waiting and leaves its loop. Returns false when
        /// an event does not exist yet, that is, before Download or before the worker has created
        /// evtPerDownload.
        /// </summary>
        public bool CancelDownload()
        {
            try
            {
                if (clientDownload != null) clientDownload.CancelAsync();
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
            // Created signalled and reset at once, so it starts unsignalled, and the worker loop
            // runs while it stays that way.
            evtDownload = new ManualResetEvent(true);
            evtDownload.Reset();

            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcDownload));
        }

        private void ProcDownload(object o)
        {
            evtPerDownload = new ManualResetEvent(false);

            state = DownloadState.RUNNING;

            try
            {
                while (!evtDownload.WaitOne(0, false))
                {
                    if (downloadFileList.Count == 0)
                    {
                        break;
                    }

                    DbDownloadFileInfo downloadFile = downloadFileList[0];

                    ShowCurrentDownloadFileName(downloadFile.FileName);

                    string path = downloadFile.FileName;

                    bool exists = File.Exists(path);

                    // With skipExists true an existing file counts as done without a request;
                    // otherwise it is deleted and fetched again.
                    if (exists && skipExists)
                    {
                    }
                    else
                    {
                        if (exists)
                        {
                            File.Delete(path);
                        }

                        clientDownload = new WebClient();


                        clientDownload.Proxy = WebRequest.DefaultWebProxy;
                        clientDownload.Proxy.Credentials = CredentialCache.DefaultCredentials;
                        clientDownload.Credentials = CredentialCache.DefaultCredentials;

                        clientDownload.DownloadFileCompleted +=
                            new System.ComponentModel.AsyncCompletedEventHandler(delegate (object sender, System.ComponentModel.AsyncCompletedEventArgs e)
                            {
                                try
                                {
                                    // Only a failure or cancellation stops the whole batch; a
                                    // successful transfer just releases the worker for the next
                                    // file.
                                    if (e.Error != null || e.Cancelled)
                                        evtDownload.Set();
                                    evtPerDownload.Set();
                                }
                                catch
                                {
                                }
                            });

                        evtPerDownload.Reset();

                        clientDownload.DownloadFileAsync(new Uri(downloadFile.Url), path, downloadFile);

                        // Waits for the completion handler so the loop does not move on while the
                        // file is still being written.
                        evtPerDownload.WaitOne();
                        clientDownload.Dispose();
                        clientDownload = null;
                        if (evtDownload.WaitOne(0, false))
                            break;
                    }

                    // Reached only for skipped or completed files. A failed file stays at the head
                    // of the list, which makes the run end as ERROR.
                    downloadFileList.Remove(downloadFile);
                }
            }
            catch (Exception exception)
            {
                DealWithDownloadErrors(exception);
            }

            // Overrides an ERROR set by DealWithDownloadErrors, so the outcome depends only on
            // whether any items remain.
            if (downloadFileList.Count > 0)
            {
                Exit(false);
            }
            else
            {
                Exit(downloadFileList.Count == 0);
                evtDownload.Set();
            }
        }

        private void ShowCurrentDownloadFileName(string name)
        {
        }

        private void Exit(bool success)
        {
            state = success ? DownloadState.FINISHED : DownloadState.ERROR;
        }

        private void OnCancel(Object sender, EventArgs e)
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

    public class DbDownloadFileInfo
    {
        public string Url;
        public string FileName;
        public bool Skipped;
    }
}
