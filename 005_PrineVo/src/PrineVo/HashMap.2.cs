/*
 * A string-keyed cache whose entries can carry an optional expiry given in seconds. Expired
 * entries are not swept; Get and TryGet remove them the first time they are read after the
 * deadline. Lists adds small list helpers: fixed-size chunking, and factories for string lists and
 * sets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Policy;
using System.Windows.Forms;
using static PrineVo.FormUI;
using Label = System.Windows.Forms.Label;
using ComboBox = System.Windows.Forms.ComboBox;
using ToolTip = System.Windows.Forms.ToolTip;
using Button = System.Windows.Forms.Button;
using TextBox = System.Windows.Forms.TextBox;

namespace PrineVo
{
    /// <summary>
    /// Cache một key string: string 
    /// </summary>
    public class HashMap<T> : IDisposable
    {
        public HashMap() { }
        private Dictionary<string, T> cache = new Dictionary<string, T>();
        /// <summary>
        /// Holds expiry times only for keys stored with a timeout; a key missing here never
        /// expires.
        /// </summary>
        private ConcurrentDictionary<string, DateTime> expirations = new ConcurrentDictionary<string, DateTime>();
        public Dictionary<string, T> Entries { get => cache; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is ignored, and both dictionaries are cleared in either case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Clear();
        }
        public void Clear()
        {
            cache.Clear();
            expirations.Clear();
        }
        /// <summary>
        /// A timeout of -1 leaves the key's stored expiry as it was, so a key that once had a
        /// timeout keeps its old deadline.
        /// </summary>
        public void  AddOrUpdate(string key, T cacheObject, int cacheTimeout )
        {
            cache[key] = cacheObject;
            if (cacheTimeout != -1)
            {
                DateTime exp = DateTime.Now.AddSeconds(cacheTimeout);
                expirations[key] =  exp;
            }
        }
        public void AddOrUpdate(string key, T cacheObject)
        {
             AddOrUpdate(key, cacheObject, -1);
        }
        public T Get(string key)
        {
            try
            {
                // An entry stays readable up to its deadline and is removed on the first read made
                // after it.
                if (expirations.TryGetValue(key, out DateTime exp))
                    if (exp < DateTime.Now)
                    {
                        expirations.TryRemove(key, out _);
                        cache.Remove(key);
                        // An expired key returns default(T), which cannot be told apart from a
                        // stored default value.
                        return default(T);
                    }
                cache.TryGetValue(key, out T value);
                return value;
            }
            catch
            {
                return default(T);
            }
        }
        
        public bool TryGet(string key, out T value)
        {
            try
            {
                if (expirations.TryGetValue(key, out DateTime exp))
                    if (exp < DateTime.Now)
                    {
                        expirations.TryRemove(key, out _);
                        value = default(T);
                        cache.Remove(key);
                        return false;
                    }
                // False is returned both for a key that was never stored and for one that has just
                // expired.
                return cache.TryGetValue(key, out value);
            }
            catch
            {
                value = default(T);
                return false;
            }
        }
        public bool IsEmpty { get => cache.Count <= 0; }

        /// <summary>
        /// Remove a key
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            // Also drops any stored expiry for the key.
            cache.Remove(key);
            expirations.TryRemove(key, out _);
        }
        /// <summary>
        /// Kiểm tra key có tồn tại
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Exists(string key)
        {
            // Uses Get, so an expired key is removed first, and a stored null value counts as
            // missing.
            return Get(key) != null;
        }
    }
    public static class Lists
    {
        public static List<List<T>> Partition<T>(this List<T> values, int chunkSize)
        {
            // Items are grouped by index divided by chunkSize. Example: five items in chunks of 2
            // give [a,b], [c,d], [e]. A chunkSize of zero throws DivideByZeroException on a
            // non-empty list.
            return values.Select((x, i) => new { Index = i, Value = x })
                  .GroupBy(x => x.Index / chunkSize)
                  .Select(x => x.Select(v => v.Value).ToList())
                  .ToList();
        }
        /// <summary>
        /// One shared instance, so anything added to it is seen by every caller that reads it.
        /// </summary>
        public static readonly List<string> EmptyList = new List<string>();
        public static List<string> New(params string[] items)
        {
            return new List<string>(items);
        }
        public static HashSet<string> NewSet()
        {
            return new HashSet<string>();
        }
         public static List<string> Of(params string[] items)
        {
            return items.ToList();
        }
        public static void Adds(this List<string> list, params string[] items)
        {
            foreach (string item in items)
            {
                list.Add(item);
            }
        }
    }
}
