/*
 * Drives an as-you-type global search for a WinForms screen. UpdateQuery restarts a debounce
 * timer, the timer tick fetches the first page through GlobalSearchRepository.SearchAsync, and
 * LoadMore fetches further pages at a growing offset. Results and state changes reach listeners
 * only through events, raised from timer ticks and from awaited continuations. A version counter,
 * bumped by UpdateQuery, Cancel and Dispose, is used together with a check of the captured query
 * against currentQuery to drop stale responses and batches. nextOffset, canLoadMore and both
 * in-progress flags are shared by the first-page path and the load-more path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace PrineVo.Search
{
    public sealed class GlobalSearchController :IDisposable
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly GlobalSearchRepository repository;
        /// <summary>
        /// Uses the WinForms timer, so Tick runs on the thread that pumps the form's messages.
        /// </summary>
        private readonly System.Windows.Forms.Timer debounceTimer;
        private readonly int pageSize;

        /// <summary>
        /// Token source for the current first-page search. The finally block also compares against
        /// it to tell whether its own run is still the latest.
        /// </summary>
        private CancellationTokenSource searchCts;
        /// <summary>
        /// Incremented on each new query, on Cancel and on Dispose. Async work captures the value
        /// and discards its results once the captured value no longer matches.
        /// </summary>
        private int searchVersion;
        private string currentQuery = string.Empty;
        /// <summary>
        /// Offset of the next page that LoadMore will request. It is set to pageSize when a
        /// first-page search starts and moves forward only after a successful load.
        /// </summary>
        private int nextOffset;
        private bool searchInProgress;
        private bool loadMoreInProgress;
        private bool canLoadMore;
        private bool isDisposed;

        public event EventHandler<string> SearchRequested;

        public event EventHandler<GlobalSearchBatchEventArgs> BatchReceived;

        public event EventHandler<GlobalSearchCompletedEventArgs> SearchCompleted;

        public event EventHandler<GlobalSearchErrorEventArgs> SearchFailed;

        public event EventHandler<GlobalSearchLoadMoreEventArgs> LoadMoreCompleted;

        public event EventHandler<GlobalSearchErrorEventArgs> LoadMoreFailed;

        public event EventHandler QueryCleared;

        public event EventHandler<bool> BusyStateChanged;

        public bool CanLoadMore=>this.canLoadMore;
        public bool IsSearching=>this.searchInProgress;
        public bool IsLoadingMore=>this.loadMoreInProgress;
        public bool IsBusy=>this.searchInProgress||this.loadMoreInProgress;
        public string CurrentQuery=>this.currentQuery;
        public int PageSize=>this.pageSize;

        /// <summary>
        /// Clamps the settings: a pageSize below 1 becomes 1 and a debounce interval below 50 ms
        /// becomes 50. For example, new GlobalSearchController(null, 10, 0) waits 50 ms and fetches
        /// one result per page.
        /// </summary>
        public GlobalSearchController(GlobalSearchRepository repository=null,int debounceIntervalMs=250,int pageSize=5)
        {
            this.repository=repository??new GlobalSearchRepository();
            this.pageSize=Math.Max(1,pageSize);
            this.debounceTimer=new System.Windows.Forms.Timer{Interval=Math.Max(50,debounceIntervalMs)};
            this.debounceTimer.Tick+=DebounceTimer_Tick;
        }

        /// <summary>
        /// Called on each text change. It first stops any pending tick, invalidates running work
        /// and cancels the active search, so results for older text can no longer be delivered.
        /// </summary>
        public void UpdateQuery(string rawQuery)
        {
            this.debounceTimer.Stop();
            this.searchVersion++;
            this.currentQuery=(rawQuery??string.Empty).Trim();
            this.canLoadMore=false;
            this.CancelActiveSearch();

            // A query shorter than two characters after trimming never reaches the repository; the
            // controller reports idle and raises QueryCleared instead. For example, " a " trims to
            // "a" and clears the results.
            if(this.currentQuery.Length<2)
            {
                this.canLoadMore=false;
                this.searchInProgress=false;
                this.loadMoreInProgress=false;
                this.BusyStateChanged?.Invoke(this,false);
                this.QueryCleared?.Invoke(this,EventArgs.Empty);
                return;
            }

            // SearchRequested fires right away, before the debounce delay ends; the actual search
            // starts on the timer tick.
            this.SearchRequested?.Invoke(this,this.currentQuery);
            this.debounceTimer.Start();
        }

        /// <summary>
        /// Starts fetching the next page without awaiting it and returns whether it started. It
        /// returns false when no further page is known, when any request is running, when the
        /// controller is disposed or when the query is too short.
        /// </summary>
        public bool LoadMore()
        {
            if(!this.canLoadMore||this.searchInProgress||this.loadMoreInProgress||this.isDisposed)
                return false;

            string query=this.currentQuery;
            if(string.IsNullOrEmpty(query)||query.Length<2)
                return false;

            _=this.LoadMoreInternalAsync(query);
            return true;
        }

        /// <summary>
        /// Stops pending and running work and reports idle, but keeps the query and the offset;
        /// Reset also clears both.
        /// </summary>
        public void Cancel()
        {
            this.debounceTimer.Stop();
            this.searchVersion++;
            this.CancelActiveSearch();
            this.searchInProgress=false;
            this.loadMoreInProgress=false;
            this.BusyStateChanged?.Invoke(this,false);
        }

        public void Reset()
        {
            this.Cancel();
            this.currentQuery=string.Empty;
            this.nextOffset=0;
            this.canLoadMore=false;
            this.QueryCleared?.Invoke(this,EventArgs.Empty);
        }

        /// <summary>
        /// Exceptions from cancelling or disposing the token source are swallowed. searchCts is set
        /// to null only when both steps succeed.
        /// </summary>
        private void CancelActiveSearch()
        {
            try
            {
                if(this.searchCts!=null)
                {
                    this.searchCts.Cancel();
                    this.searchCts.Dispose();
                    this.searchCts=null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fetches the first page for the text captured at tick time. Batches and the final result
        /// are dropped when the controller is disposed, the token is cancelled, the version has
        /// moved on or the query text has changed.
        /// </summary>
        private async void DebounceTimer_Tick(object sender,EventArgs e)
        {
            this.debounceTimer.Stop();
            string query=this.currentQuery;

            if(string.IsNullOrEmpty(query)||query.Length<2)
                return;

            this.CancelActiveSearch();
            CancellationTokenSource cts=new CancellationTokenSource();
            this.searchCts=cts;
            this.searchInProgress=true;
            this.BusyStateChanged?.Invoke(this,true);
            int version=this.searchVersion;

            try
            {
                // Set before the await so that a later LoadMore continues right after the first
                // page.
                this.nextOffset=this.pageSize;
                this.canLoadMore=false;
                bool replacedPreviousResults=false;

                Progress<IReadOnlyList<GlobalSearchResult>> progress
                 =new Progress<IReadOnlyList<GlobalSearchResult>>(resultGroup =>
                {
                    if(this.isDisposed||cts.IsCancellationRequested||version!=this.searchVersion)
                        return;
                    if(!string.Equals(query,this.currentQuery,StringComparison.Ordinal))
                        return;

                    // The first non-empty batch is flagged to replace what is shown, and every
                    // later batch is appended. Empty batches that arrive before it leave the old
                    // results in place. Example: batches of 0, 3 and 2 items arrive as no-replace,
                    // replace and append.
                    bool replaceCurrentResults=!replacedPreviousResults&&resultGroup!=null&&resultGroup.Count>0;
                    if(replaceCurrentResults)
                        replacedPreviousResults=true;

                    this.BatchReceived?.Invoke(this,new GlobalSearchBatchEventArgs(resultGroup,replaceCurrentResults,query));
                });

                IReadOnlyList<GlobalSearchResult> results=await this.repository.SearchAsync(query
                 ,progress
                 ,skip:0
                 ,take:this.pageSize
                 ,cts.Token);

                if(this.isDisposed||cts.IsCancellationRequested||version!=this.searchVersion)
                    return;
                if(!string.Equals(query,this.currentQuery,StringComparison.Ordinal))
                    return;

                // A full page is taken to mean more rows may exist. With pageSize 5, five results
                // enable LoadMore and four disable it.
                this.canLoadMore=results.Count>=this.pageSize;
                this.SearchCompleted?.Invoke(this,new GlobalSearchCompletedEventArgs(query,results.Count,this.canLoadMore));
            }
            catch(OperationCanceledException)
            {
                // Ignore cancelled search from a previous query.
            }
            catch(Exception ex)
            {
                Logger.Error("Global search failed: {0}",ex.Message,ex);
                if(this.isDisposed||cts.IsCancellationRequested||version!=this.searchVersion)
                    return;
                if(!string.Equals(query,this.currentQuery,StringComparison.Ordinal))
                    return;

                this.SearchFailed?.Invoke(this,new GlobalSearchErrorEventArgs(query,ex));
            }
            finally
            {
                // Only the run whose token source is still current clears the busy flag. If a
                // newer tick or a cancel has replaced or cleared searchCts, that state belongs to
                // the newer work.
                if(ReferenceEquals(this.searchCts,cts))
                {
                    this.searchInProgress=false;
                    if(!this.isDisposed)
                    {
                        this.BusyStateChanged?.Invoke(this,false);

                        // If the query changed while this request was running, fire the newest one now.
                        string activeQuery=this.currentQuery;
                        // Restarts the debounce when the current text is long enough and differs
                        // from the text this run searched, so the newest text gets searched.
                        if(activeQuery.Length>=2 && !string.Equals(query,activeQuery,StringComparison.Ordinal))
                        {
                            this.debounceTimer.Stop();
                            this.debounceTimer.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the page at the offset captured at start. It has no cancellation token, so only
        /// the version and query checks keep its results from reaching listeners after a new query.
        /// </summary>
        private async System.Threading.Tasks.Task LoadMoreInternalAsync(string query)
        {
            this.loadMoreInProgress=true;
            this.BusyStateChanged?.Invoke(this,true);
            int version=this.searchVersion;
            int requestedOffset=this.nextOffset;

            try
            {
                Progress<IReadOnlyList<GlobalSearchResult>> progress
                 =new Progress<IReadOnlyList<GlobalSearchResult>>(resultGroup =>
                {
                    if(this.isDisposed||version!=this.searchVersion)
                        return;
                    if(!string.Equals(query,this.currentQuery,StringComparison.Ordinal))
                        return;

                    this.BatchReceived?.Invoke(this,new GlobalSearchBatchEventArgs(resultGroup,false,query));
                });

                IReadOnlyList<GlobalSearchResult> results=await this.repository.SearchAsync(query,progress,requestedOffset,this.pageSize);

                if(this.isDisposed||version!=this.searchVersion)
                    return;
                if(!string.Equals(query,this.currentQuery,StringComparison.Ordinal))
                    return;

                // Example: with pageSize 5, a request starting at offset 5 succeeds and nextOffset
                // becomes 10.
                this.nextOffset+=this.pageSize;
                this.canLoadMore=results.Count>=this.pageSize;
                this.LoadMoreCompleted?.Invoke(this,new GlobalSearchLoadMoreEventArgs(query,results,this.canLoadMore));
            }
            catch(Exception ex)
            {
                Logger.Error("Global search load more failed: {0}",ex.Message,ex);
                // A failed page turns LoadMore off even when the failure is then dropped as stale,
                // and nextOffset stays where it was.
                this.canLoadMore=false;

                if(this.isDisposed||version!=this.searchVersion)
                    return;
                if(!string.Equals(query,this.currentQuery,StringComparison.Ordinal))
                    return;

                this.LoadMoreFailed?.Invoke(this,new GlobalSearchErrorEventArgs(query,ex));
            }
            finally
            {
                // Clears the flag without the token-ownership check that the first-page path uses.
                this.loadMoreInProgress=false;
                if(!this.isDisposed)
                {
                    this.BusyStateChanged?.Invoke(this,false);
                }
            }
        }

        /// <summary>
        /// A second call does nothing. Bumping the version makes pending batches and continuations
        /// drop their results, and disposing the timer stops any further ticks.
        /// </summary>
        public void Dispose()
        {
            if(this.isDisposed)
                return;

            this.isDisposed=true;
            this.searchVersion++;
            this.CancelActiveSearch();
            this.debounceTimer.Stop();
            this.debounceTimer.Dispose();
        }
    }
}
