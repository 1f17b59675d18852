/*
 * Service contract that exposes an ICache. Fetch takes a table, a key and an optional delegate
 * that returns a DataTable. Update takes a table and a key.
 */
using System;
using System.Data;
using PrineVo;

namespace TalriRo.Modules.DataCache
{
    public interface ICacheService
    {
        #region Public Operations

        ICache Cache { get; }
        DataTable Fetch(DbTable table, string key, Func<DataTable> fetcher = null);
        void Update(DbTable table, string key);
        #endregion
    }
}
