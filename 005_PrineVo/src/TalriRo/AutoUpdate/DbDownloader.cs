/*
 * Downloads a list of files one after another on a thread-pool thread, exposing progress only
 * through State. Download resets evtDownload and queues ProcDownload. ProcDownload takes the head
 * of the list, may skip a file already on disk, starts WebClient.DownloadFileAsync and waits on
 * evtPerDownload until the completion callback releases it. The callback turns cancellation or an
 * error into CANCEL or ERROR, which ends the loop, and CancelDownload sets both events to stop it.
 * Items leave the list as they finish, so whatever remains decides the final state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.ComponentModel;
using System.IO;


namespace TalriRo.AutoUpdate
{

    /// <summary>
    /// NORMAl, RUNNING and SUCCESS take 0, 1 and 2; CANCEL and ERROR are fixed at 3 and 4.
    /// </summary>
    public enum DownloadState
    {
        NORMAl, //Mac dinh
        RUNNING,//Dang downloading
        SUCCESS,//Thanh cong
        ERROR = 4,  //Loi
        CANCEL = 3, //Cancel
    }

    /// <summary>
    /// Dùng để tải ồ ạt vài file cùng lúc
    /// </summary>
    public class DbDownloader
    {
        /// <summary>
        /// Trạng thái của quá trình download
        /// NORMAl, //Mac dinh
        /// RUNNING,//Dang downloading
        /// SUCCESS,//Thanh cong
        /// ERROR,  //Loi
        /// CANCEL, //Cancel
        /// </summary>
        /// 
        public DownloadState State { get { return state; } }

        /// <summary>
        /// True once the run has reached SUCCESS, ERROR or CANCEL.
        /// </summary>
        public bool IsCompleted { get { return state != DownloadState.NORMAl && state != DownloadState.RUNNING; } }

       
        /// <summary>
        /// Keeps the caller's list itself; ProcDownload removes entries from it as they finish.
        /// </summary>
        public DbDownloader(List<DbDownloadFileInfo> downloadFileListTemp, bool skipExists)
        {
            downloadFileList = downloadFileListTemp;
            this.skipExists = skipExists;
        }

        List<DbDownloadFileInfo> downloadFileList = null;

        /// <summary>
        /// Signalled means stop: CancelDownload sets it, and so does the end of a run that emptied
        /// the list; the loop checks it before each file.
        /// </summary>
        ManualResetEvent evtDownload = null;
        /// <summary>
        /// Released by the completion callback or by CancelDownload to end the wait on the current
        /// file.
        /// </summary>
        ManualResetEvent evtPerDownload = null;
        /// <summary>
        /// Held in a field so CancelDownload can cancel the transfer in flight; null between files.
        /// </summary>
        WebClient clientDownload = null;

        bool skipExists = true;

        DownloadState state = DownloadState.NORMAl;

        /// <summary>
        /// Hủy tải file
        /// </summary>
       
        public bool CancelDownload()
        {
            // If called before Download, evtDownload is null, Set throws and the method returns
            // false.
            try
            {
                if (clientDownload != null)
                    clientDownload.CancelAsync();

                evtDownload.Set();
                evtPerDownload.Set();
                return true;
            }
            catch { return false; }

        }

        /// <summary>
        /// Bắt đầu tải file, chức năng chính của lớp này
        /// </summary>

        public void Download()
        {

            // Created signalled and reset at once, so it is unsignalled before the worker is
            // queued.
            evtDownload = new ManualResetEvent(true);
            evtDownload.Reset();
            // Returns immediately; callers learn the outcome by polling IsCompleted or State.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcDownload));
        }

        private void ProcDownload(object o)
        {
            // Created on the worker thread, so a CancelDownload issued before this point finds it
            // null.
            evtPerDownload = new ManualResetEvent(false);
            state = DownloadState.RUNNING;

            try
            {
                // WaitOne(0) polls without blocking; the loop runs until the stop event is set or
                // the list is empty.
                while (!evtDownload.WaitOne(0, false))
                {
                    if (downloadFileList.Count == 0)
                    {
                        break;
                    }

                    //Cac Param
                    var downloadFileInfo = downloadFileList[0];
                    string localFile = downloadFileInfo.FileName;

                    //Download File
                    ShowCurrentDownloadFileName(localFile);

                    // With skipExists an existing file counts as done and is removed from the list
                    // without a request.
                    bool fileExists = File.Exists(localFile);
                    if (fileExists && skipExists)
                    {
                        //Tự động Bỏ qua không tải file này.
                    }
                    else
                    {
                        if (fileExists)
                        {
                            //Neu tải lại thì xóa file cũ
                            File.Delete(localFile);
                        }


                        clientDownload = new WebClient();

                        clientDownload.Proxy = WebRequest.DefaultWebProxy;
                        clientDownload.Proxy.Credentials = CredentialCache.DefaultCredentials;
                        clientDownload.Credentials = CredentialCache.DefaultCredentials;



                        // On completion maps cancellation to CANCEL and an error to ERROR, then
                        // releases the worker waiting on evtPerDownload.
                        clientDownload.DownloadFileCompleted += new AsyncCompletedEventHandler((sender, e) =>
                        {
                            try
                            {
                                if (e.Cancelled)
                                    OnCancel(sender, e);
                                else if (e.Error != null)
                                    DealWithDownloadErrors(e.Error);
                                evtPerDownload.Set();
                            }
                            catch
                            {
                            }
                        });

                        evtPerDownload.Reset();
                        // The file info is passed as the user token of the async call.
                        clientDownload.DownloadFileAsync(new Uri(downloadFileInfo.Url), localFile, downloadFileInfo);
                        evtPerDownload.WaitOne();
                        clientDownload.Dispose();
                        clientDownload = null;
                        // Stops at the first failed or cancelled file, leaving it and every later
                        // item in the list.
                        if (state == DownloadState.ERROR || state == DownloadState.CANCEL)
                            break;

                    }
                    // Reached only after a skip or a transfer that neither failed nor was
                    // cancelled.
                    downloadFileList.Remove(downloadFileInfo);

                }
            }
            catch (Exception ex)
            {
                DealWithDownloadErrors(ex);
            }
            // Leftover items mean failure, but a run already marked CANCEL keeps that state. An
            // empty list means every file was done: the run becomes SUCCESS and evtDownload is
            // set.
            if (downloadFileList.Count > 0)
            {

                if (state != DownloadState.CANCEL)
                    Exit(false);

            }
            else
            {
                Exit(downloadFileList.Count == 0);
                evtDownload.Set();
            }
        }
        void ShowCurrentDownloadFileName(string name)
        {
        }

        private delegate void ExitCallBack(bool success);
        /// <summary>
        /// The final state is only ever SUCCESS or ERROR from here.
        /// </summary>
        private void Exit(bool success)
        {
            state = success ? DownloadState.SUCCESS : DownloadState.ERROR;
        }

        private delegate void SetProcessBarCallBack(int current, int total);

        private void OnCancel(object sender, EventArgs e)
        {
            state = DownloadState.CANCEL;
        }

        /// <summary>
        /// The exception itself is not kept; only the state changes.
        /// </summary>
        private void DealWithDownloadErrors(Exception e)
        {
            if (e != null)
            {
            }
            state = DownloadState.ERROR;
        }

        private delegate void ShowCurrentDownloadFileNameCallBack(string name);
    }

    /// <summary>
    /// Lớp Thông tin Download
    /// </summary>
   

    public class DbDownloadFileInfo
    {
        public string Url;
        /// <summary>
        /// Full local path the file is written to.
        /// </summary>
        public string FileName;
        public bool Skipped = false;
    }

}
