/*
 * Names the states a download reports; AutoUpdateService returns NORMAl whenever no download has
 * been started.
 */
using TalriRo;
using static TalriRo.Utils;
using PrineVo;
using PrineVo.AutoUpdate;
using static PrineVo.Views;
using NLog;
using Newtonsoft.Json;
using RestSharp;

namespace PrineVo.AutoUpdate
{
    public enum DownloadState
    {
        NORMAl,
        RUNNING,
        FINISHED,
        CANCEL,
        ERROR
    }
}
