/*
 * A key-value cache with optional per-key expiry, kept in a second dictionary beside the values.
 * Expiry is checked lazily: Get, TryGet and the methods built on them remove an entry only when it
 * is read after its time. Because of that, Entries and IsEmpty can still show expired items. Lists
 * adds small helpers for creating, appending to and chunking lists.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
namespace PrineVo
{

    public class HashMap<T> : IDisposable
    {
        private readonly ConcurrentDictionary<string, T> cache = new ConcurrentDictionary<string, T>();
        public HashMap() { }
        /// <summary>
        /// Holds expiry times only for keys stored with a timeout; a key absent here never expires.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> expirations = new ConcurrentDictionary<string, DateTime>();

        public IDictionary<string, T> Entries { get => cache; }

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

        protected virtual void Dispose(bool disposing) { Clear(); }

        public void Clear() { cache.Clear(); expirations.Clear(); }

        public void AddOrUpdate(string key, T cacheObject, int cacheTimeout)
        {
            // Null keys are ignored, since ConcurrentDictionary rejects them.
            if (key == null) return;
            cache[key] = cacheObject;
            // The timeout is in seconds from now. -1 means no expiry and removes any earlier one,
            // while 0 expires the entry as soon as the clock passes the stored time.
            if (cacheTimeout != -1) expirations[key] = DateTime.Now.AddSeconds(cacheTimeout);
            else expirations.TryRemove(key, out _);
        }

        public void AddOrUpdate(string key, T cacheObject) { AddOrUpdate(key, cacheObject, -1); }

        public T Get(string key)
        {
            if (key == null) return default(T);
            try
            {
                if (expirations.TryGetValue(key, out DateTime expTime))
                {
                    // Compares against local time. An expired entry is removed from both
                    // dictionaries on this read.
                    if (expTime < DateTime.Now) { expirations.TryRemove(key, out _); cache.TryRemove(key, out _); return default(T); }
                }
                cache.TryGetValue(key, out T value); return value;
            }
            catch { return default(T); }
        }

        public bool TryGet(string key, out T value)
        {
            if (key == null) { value = default(T); return false; }
            try
            {
                if (expirations.TryGetValue(key, out DateTime expTime))
                {
                    if (expTime < DateTime.Now) { expirations.TryRemove(key, out _); cache.TryRemove(key, out _); value = default(T); return false; }
                }
                return cache.TryGetValue(key, out value);
            }
            catch { value = default(T); return false; }
        }

        // Lock-free path for read-heavy cache access. Concurrent misses can compute
        // the same deterministic value, while the cache itself remains fully concurrent.
        public T GetOrAdd(string key, Func<string, T> valueFactory, int cacheTimeout = -1)
        {
            if (key == null) return default(T);
            // An expired key counts as a miss, so the factory runs again and the new value is
            // stored with the new timeout.
            if (TryGet(key, out T cached)) return cached;
            T created = valueFactory(key);
            AddOrUpdate(key, created, cacheTimeout);
            return created;
        }
        public bool IsEmpty
        {
            get => cache.IsEmpty;
        }
        public void Remove(string key) { if (key == null) return; expirations.TryRemove(key, out _); cache.TryRemove(key, out _); }

        public bool Exists(string key) { return TryGet(key, out _); }
    }

    public static class Lists
    {
        public readonly static List<string> EmptyList = new List<string>();
        public static List<List<T>> Partition<T>(this List<T> values, int chunkSize)
        {
            // Pairs each item with its index and groups by index / chunkSize, so 5 items with
            // chunkSize 2 give [0,1], [2,3], [4]. A chunkSize of zero throws DivideByZeroException
            // when the grouping runs.
            return values.Select((x, i) => new { Index = i, Value = x }).GroupBy(x => x.Index / chunkSize).Select(x => x.Select(v => v.Value).ToList()).ToList();
        }

        /// <summary>
        /// New and Of both return a new list holding the given items in order.
        /// </summary>
        public static List<string> New(params string[] items) => new List<string>(items);
        public static HashSet<string> NewSet() => new HashSet<string>();
        public static List<string> Of(params string[] items) => items.ToList();
        public static void Adds(this List<string> list, params string[] items)
        {
            foreach (var item in items) { list.Add(item); }
        }
    }
}
