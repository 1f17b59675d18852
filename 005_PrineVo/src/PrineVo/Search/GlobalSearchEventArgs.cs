/*
 * Immutable payloads for search notifications: a batch of results, a completion summary with a
 * count and a more-available flag, an appended page of results, and a failure. Every one of them
 * records the query it belongs to, so a handler can tell which search it came from.
 */
using System;
using System.Collections.Generic;

namespace PrineVo.Search
{
    public sealed class GlobalSearchBatchEventArgs : EventArgs
    {
        public IReadOnlyList<GlobalSearchResult> Results { get; }
        public bool IsFirstBatch { get; }
        public string Query { get; }

        /// <summary>
        /// Keeps the caller's list reference as given; nothing here copies the list or rejects
        /// null.
        /// </summary>
        public GlobalSearchBatchEventArgs(IReadOnlyList<GlobalSearchResult> results, bool isFirstBatch, string query)
        {
            Results = results;
            IsFirstBatch = isFirstBatch;
            Query = query;
        }
    }

    public sealed class GlobalSearchCompletedEventArgs : EventArgs
    {
        public string Query { get; }
        public int TotalCount { get; }
        public bool CanLoadMore { get; }

        /// <summary>
        /// TotalCount and CanLoadMore are stored without checks, and nothing here ties them to any
        /// result list.
        /// </summary>
        public GlobalSearchCompletedEventArgs(string query, int totalCount, bool canLoadMore)
        {
            Query = query;
            TotalCount = totalCount;
            CanLoadMore = canLoadMore;
        }
    }

    public sealed class GlobalSearchLoadMoreEventArgs : EventArgs
    {
        public string Query { get; }
        public IReadOnlyList<GlobalSearchResult> Results { get; }
        public bool CanLoadMore { get; }

        public GlobalSearchLoadMoreEventArgs(string query, IReadOnlyList<GlobalSearchResult> results, bool canLoadMore)
        {
            Query = query;
            Results = results;
            CanLoadMore = canLoadMore;
        }
    }

    public sealed class GlobalSearchErrorEventArgs : EventArgs
    {
        public string Query { get; }
        public Exception Exception { get; }

        /// <summary>
        /// Neither argument is checked, so Exception may be null if the caller passes null.
        /// </summary>
        public GlobalSearchErrorEventArgs(string query, Exception exception)
        {
            Query = query;
            Exception = exception;
        }
    }
}
