/*
 * Delegates for database events: a non-query run, a table about to be updated, and table update
 * progress keyed by a token.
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
