using System.Data;
using System.Data.SqlClient;

namespace WelteRex
{
    /// <summary>
    /// Raised on complete Query
    /// </summary>
    /// <param name="token">Token id</param>
    /// <param name="query">Query executed</param>
    /// <param name="args">Arguments of query</param>
    public delegate void NonQueryExecutedEventHandler(long token, string query, SqlParameterCollection args);
    /// <summary>
    /// Raised before Update is called
    /// </summary>
    /// <param name="table">Table will be updated</param>
    public delegate void PreUpdateEventHandler(DataTable table);
    /// <summary>
    /// Raised on complete Query
    /// </summary>
    /// <param name="token">Token id</param>
    /// <param name="query"></param>
    /// <param name="table"></param>
    public delegate void TableUpdatedEventHandler(long token, string query, DataTable table);
    /// <summary>
    /// Raised on complete Query
    /// </summary>
    /// <param name="token">Token id</param>
    public delegate void TableCompletedEventHandler(long token);
}
