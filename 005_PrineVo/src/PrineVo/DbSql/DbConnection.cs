/*
 * Extension helpers: EnsureOpen opens a connection only when it is not already open and returns it
 * for chaining, and SetData stores a value in the Data of the innermost exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace PrineVo.DbSql
{
    public static class ConnectionExtensions
    {
        public static IDbConnection EnsureOpen(this IDbConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            return connection;
        }

        public static void SetCommandTimeout(this IDbConnection connection, int? timeout)
        {
        }
    }

    public static class ExceptionExtensions
    {
        public static void SetData(this Exception exception, string property, object value)
        {
            exception.GetBaseException().Data[property] = value;
        }
    }
}
