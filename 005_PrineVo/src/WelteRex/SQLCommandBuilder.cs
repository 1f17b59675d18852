/*
 * Generates parameterized SQL text for a DataTable's columns and attaches it to a SqlDataAdapter.
 * BuildAll chooses key columns, either given or inferred, then asks BuildCommand for an UPDATE and
 * stores it as the adapter's UpdateCommand. BuildCommand writes the statement, then adds
 * parameters bound to columns through SourceColumn, so the adapter fills their values from each
 * row.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace WelteRex {
    public static class SQLCommandBuilder {
        public static SqlDataAdapter BuildAll(SqlDataAdapter adapter, 
            SqlConnection connection, 
            DataTable data = null,
            string[] idColumns = null) {
                // With no table there are no columns to build from, so null is returned and the
                // adapter is not touched.
                if(data == null) return null;
                string[] allColumns = data.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToArray();
                if(idColumns == null) {
                    // Inferred keys are columns flagged AutoIncrement or Unique; with none, no
                    // WHERE clause could be formed, so this throws.
                    idColumns = data.Columns.Cast<DataColumn>()
                        .Where(col => col.AutoIncrement || col.Unique)
                        .Select(col => col.ColumnName)
                        .ToArray();
                    if(idColumns.Length == 0)
                        throw new Exception("No ID columns found in the table!");
                } else {
                    // Supplied names are matched without regard to case, so "id" passes for a
                    // column named "ID".
                    if(!idColumns.All(id => allColumns.Contains(id, StringComparer.CurrentCultureIgnoreCase)))
                        throw new ArgumentException("Provided ID columns do not exist in the table!");
                }
                adapter.UpdateCommand = BuildCommand(SqlCommandType.Update, connection, data.TableName, allColumns, idColumns);
                return adapter;
            }
        public static SqlCommand BuildCommand(SqlCommandType cmdtype, SqlConnection connection, string table, string[] allColumns, string[] idColumns) {
            if(allColumns == null || allColumns.Length == 0)
                throw new ArgumentNullException("allColumns", "allColumns cannot be null or empty!");
            if(idColumns == null || idColumns.Length == 0)
                throw new ArgumentNullException("idColumns", "idColumns cannot be null or empty!");
            string commandText = null;
            SqlCommand command;
            switch(cmdtype) {
            case SqlCommandType.Insert:
                // Key columns are left out of the inserted list; parameter names drop spaces, e.g.
                // "First Name" becomes @FirstName.
                string[] insertColumns = allColumns.Except(idColumns).ToArray();
                commandText = $"INSERT INTO [dbo].[{table}]\n" +
                              $"([{string.Join("], [", insertColumns)}])\n" +
                              $"VALUES (@{string.Join(", @", insertColumns.Select(s => s.Replace(" ", "")))})";
                break;
            // UPDATE sets every non-key column from current values and finds the row through @old
            // parameters holding the keys' original values, so an edited key still matches the
            // stored row.
            case SqlCommandType.Update:
                // Build WHERE clause for condition
                string[] whereClause = idColumns.Select(col => $"[{col}] = @old{col.Replace(" ", "")}").ToArray();
                // Build SET clause for condition
                string[] setClause = allColumns.Except(idColumns).Select(col => $"[{col}] = @{col.Replace(" ", "")}").ToArray();
                commandText = $"UPDATE [dbo].[{table}]\n" +
                              $"SET {string.Join(", ", setClause)}\n" +
                              $"WHERE {string.Join(" AND ", whereClause)}";
                break;
            case SqlCommandType.Delete:
                // DELETE matches on key columns only, using the plain parameter names.
                string[] whereDelClause = idColumns.Select(col => $"[{col}] = @{col.Replace(" ", "")}").ToArray();
                commandText = $"DELETE FROM [dbo].[{table}]\n" +
                              $"WHERE {string.Join(" AND ", whereDelClause)}";
                break;
            }
            command = new SqlCommand(commandText, connection);
            // A parameter is added for every column regardless of statement type; SourceColumn
            // lets the adapter copy that column's value from each row.
            for(int i = 0; i < allColumns.Length; i++) {
                string column = allColumns[i];
                var parameter = new SqlParameter {
                    ParameterName = $"@{column.Replace(" ", "")}",
                    SourceColumn = column
                };
                command.Parameters.Add(parameter);
                // Only UPDATE gets the second @old parameter, read from DataRowVersion.Original
                // for the WHERE clause.
                if(cmdtype == SqlCommandType.Update) {
                    parameter = new SqlParameter {
                        ParameterName = $"@old{column.Replace(" ", "")}",
                        SourceColumn = column,
                        SourceVersion = DataRowVersion.Original
                    };
                    command.Parameters.Add(parameter);
                }
            }
            return command;
        }
        public enum SqlCommandType {
            Update,
            Insert,
            Delete
        }
    }
}
