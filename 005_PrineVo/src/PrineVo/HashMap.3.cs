using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using NLog;

namespace PrineVo
{
    #region Main Class
    /// <summary>
    /// A simple cache supporting absolute cache expiration.
    /// </summary>
    public class HashMap<T> : IDisposable
    {
        #region Private Fields / Constructor

        /// <summary>
        /// The values live in a plain Dictionary, while expirations live in a concurrent one.
        /// Access to the values themselves is therefore not synchronized.
        /// </summary>
        Dictionary<string, T> cache = new Dictionary<string, T>();
        ConcurrentDictionary<string, DateTime> expirations = new ConcurrentDictionary<string, DateTime>();
        #endregion

        #region Public Properties

        /// <summary>
        /// This exposes the live dictionary, so expired entries stay visible here until a Get,
        /// TryGet or Remove call drops them.
        /// </summary>
        public Dictionary<string, T> Entries => cache;
        #endregion
        #region IDisposable implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of this object handler.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            Clear();
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Removes all entries including expired entries from the Cache.
        /// </summary>
        public void Clear()
        {
            cache.Clear();
            expirations.Clear();
        }

        /// <summary>
        /// Adds or updates a value in the cache.
        /// </summary>
        /// <param name="key">Case sensitive key for the data</param>
        /// <param name="cacheObject">Item to be cached</param>
        /// <param name="cacheTimeout">Timeout in seconds</param>
        public void AddOrUpdate(string key, T cacheObject, int cacheTimeout)
        {
            // The value is replaced before any expiry update, so with a timeout of -1 an existing
            // expiry remains in force.
            cache[key] = cacheObject;

            // A timeout of -1 leaves any previous expiry untouched, and a new key stays until
            // removed. Zero or a negative timeout other than -1 sets an expiry that has already
            // passed, or passes almost immediately.
            if (cacheTimeout != -1)
            {
                // Expiry uses local wall-clock time, so clock changes move it. For example, a
                // timeout of 60 expires one minute after the call.
                var expTime = DateTime.Now.AddSeconds(cacheTimeout);
                expirations[key] = expTime;
            }
        }

        /// <summary>
        /// Adds or updates a value in the cache while keeping an existing
        /// expiration time intact.
        /// </summary>
        /// <param name="key">Key for the cached object to update</param>
        /// <param name="cacheObject">The cache object</param>
        public void AddOrUpdate(string key, T cacheObject)
        {
            AddOrUpdate(key, cacheObject, -1);
        }

        /// <summary>
        /// Returns a cached object, or the default value when it is
        /// missing or has expired.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public T Get(string key)
        {
            try
            {
                T item;
                // Expiry is enforced only lazily: an expired entry is removed the first time it is
                // read.
                if (expirations.TryGetValue(key, out var expire))
                {
                    if (expire < DateTime.Now)
                    {
                        expirations.TryRemove(key, out expire);
                        cache.Remove(key);
                        return default;
                    }
                }

                // A missing key yields default(T), the same result as an expired one.
                cache.TryGetValue(key, out item);
                return item;
            }
            catch
            {
                return default(T);
            }
        }
        /// <summary>
        /// Same lazy expiry as Get, but it tells a missing or expired key apart from a stored
        /// default value.
        /// </summary>
        public bool TryGet(string key, out T value)
        {
            try
            {
                if (expirations.TryGetValue(key, out var expire))
                {
                    if (expire < DateTime.Now)
                    {
                        expirations.TryRemove(key, out expire);
                        value = default(T);
                        cache.Remove(key);
                        return false;
                    }
                }
                return cache.TryGetValue(key, out value);
            }
            catch
            {
                value = default(T);
                return false;
            }
        }

        /// <summary>
        /// Returns true if the list is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // This counts expired entries that have not been read since expiring.
                return cache.Count <= 0;
            }
        }

        /// <summary>
        /// Removes an individual cached item by Key.
        /// </summary>
        /// <param name="key">The key of the cached to item to explicitly remove.</param>
        public void Remove(string key)
        {
            cache.Remove(key);
            expirations.TryRemove(key, out _);
        }

        /// <summary>
        /// Checks for the existence of a cached item based
        /// on the speciifed key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Exists(string key)
        {
            // A stored null counts as absent.
            return Get(key) != null;
        }

        #endregion


    }
    #endregion

}
