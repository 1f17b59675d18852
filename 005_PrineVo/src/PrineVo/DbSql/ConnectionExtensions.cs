/*
 * EnsureOpen opens an IDbConnection only when it is not already open, and returns the connection
 * so calls can be chained.
 */
using System;
using System.Data;
using Dapper;

namespace PrineVo.DbSql
{
    public static class ConnectionExtensions
    {
        public static IDbConnection EnsureOpen(this IDbConnection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            if(connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            return connection;
        }

        public static void SetCommandTimeout(this IDbConnection connection, int? timeout)
        {
        }
    }
}
