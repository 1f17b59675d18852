/*
 * Declares callbacks for an executed non-query, a table about to update, and completed or updated
 * tables.
 */
using System.Data;
using System.Data.SqlClient;

namespace WelteRex
{
    public delegate void NonQueryExecutedEventHandler(long token, string query, SqlParameterCollection args);

    public delegate void PreUpdateEventHandler(DataTable table);

    public delegate void TableCompletedEventHandler(long token);

    public delegate void TableUpdatedEventHandler(long token, string query, DataTable table);
}
