using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// A single SQL parameter specification.
    /// </summary>
    public class SqlParam
    {
        public string ParameterName;
        public SqlDbType SQLType;
        public object Value;

        /// <summary>
        /// Convert to native SqlParameter instance.
        /// </summary>
        public SqlParameter ToSqlParam()
        {
            // Value is passed through unchanged, so null is not converted here.
            var param = new SqlParameter(this.ParameterName, this.SQLType)
            {
                Value = this.Value,
            };
            return param;
        }
    }

    /// <summary>
    /// Builder for SQL parameterized query context.
    /// Stores stored proc name, parameters, and optional data-fetch delegate.
    /// </summary>
    public class SqlParams : IDisposable
    {
        private IDictionary<string, SqlParam> Parameters = new Dictionary<string, SqlParam>();

        /// <summary>
        /// SQL parameter specifications.
        /// </summary>
        public IEnumerable<SqlParam> Items => Parameters.Values;

        /// <summary>
        /// Delegate to fetch data from SQL store. Set at creation time for ad-hoc sources.
        /// </summary>
        public Func<DataTable> FetchTable { get; set; }

        /// <summary>
        /// Stored procedure name.
        /// If empty, IsEmpty = true.
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// Flag for executing StoreName as SQL text instead of stored proc.
        /// </summary>
        public bool IsSQL { get; set; }

        /// <summary>
        /// A null StoreName and an empty one both count as empty.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(this.StoreName);

        /// <summary>
        /// Dispose: clears parameters dictionary.
        /// </summary>
        public void Dispose()
        {
            if (Parameters != null)
            {
                // Parameters is never reassigned, so after clearing, the instance still accepts
                // further Add calls.
                Parameters.Clear();
            }

            if (FetchTable != null)
            {
                FetchTable = null;
            }
        }

        /// <summary>
        /// Reset: clears parameters dictionary.
        /// </summary>
        public void Reset()
        {
            Parameters.Clear();
        }

        /// <summary>
        /// Create independent copy sharing same layout.
        /// </summary>
        public SqlParams Snapshot()
        {
            var clone = new SqlParams
            {
                FetchTable = FetchTable,
                StoreName = StoreName,
                IsSQL = IsSQL,
            };

            foreach (var item in this.Parameters)
            {
                // Each SqlParam is copied, so updating a value on the clone leaves this instance
                // untouched. The Value objects themselves and FetchTable are shared.
                clone.Parameters[item.Key] = new SqlParam
                {
                    ParameterName = item.Value.ParameterName,
                    SQLType = item.Value.SQLType,
                    Value = item.Value.Value,
                };
            }

            return clone;
        }

        /// <summary>
        /// Add or override parameter.
        /// </summary>
        public SqlParams Add(string paramName, SqlDbType sqlDbType, object value)
        {
            // Adding a name that already exists replaces its type and value instead of adding a
            // second entry. Names are matched case-sensitively by the default dictionary comparer.
            this.Parameters[paramName] = new SqlParam
            {
                ParameterName = paramName,
                SQLType = sqlDbType,
                Value = value
            };

            return this;
        }

        /// <summary>
        /// Update value of existing parameter by name.
        /// </summary>
        public SqlParams UpdateParam(string paramName, object value)
        {
            // An unknown name is ignored, not added; use Add to create a parameter.
            if (Parameters.ContainsKey(paramName))
            {
                Parameters[paramName].Value = value;
            }
            return this;
        }

        public object ParamValue(string paramName)
        {
            // Returns null both for a missing name and for a parameter whose value is null.
            if (Parameters.ContainsKey(paramName))
            {
                return Parameters[paramName].Value;
            }

            return null;
        }

        /// <summary>
        /// Update value of existing parameter.
        /// </summary>
        public SqlParams Update(string paramName, object value)
        {
            // Behaves the same as UpdateParam.
            if (Parameters.ContainsKey(paramName))
            {
                Parameters[paramName].Value = value;
            }

            return this;
        }

        // ---- Conversion helpers ----

        /// <summary>
        /// Convert to list: [name, dataType, value, name, dataType, value, ...].
        /// </summary>
        public List<object> ToSqlArgs()
        {
            var sqlArgs = new List<object>();

            foreach (var item in this.Parameters.Values)
            {
                sqlArgs.Add(item.ParameterName);
                sqlArgs.Add(item.SQLType);
                // Emits three entries per parameter, and a null value becomes an empty string
                // rather than DBNull. For example, one "@A" Int parameter holding null gives
                // ["@A", Int, ""].
                sqlArgs.Add(item.Value == null ? "" : item.Value);
            }

            return sqlArgs;
        }

        /// <summary>
        /// Convert to list, overriding value for a specific field.
        /// </summary>
        public List<object> ToSqlArgs(string field, object value)
        {
            var sqlArgs = new List<object>();

            foreach (var item in this.Parameters.Values)
            {
                sqlArgs.Add(item.ParameterName);
                sqlArgs.Add(item.SQLType);

                // The name comparison is exact and case-sensitive. The override value is passed as
                // given, even when it is null.
                if (item.ParameterName.Equals(field) && !string.IsNullOrEmpty(field))
                {
                    sqlArgs.Add(value);
                }
                else
                {
                    sqlArgs.Add(item.Value == null ? "" : item.Value);
                }
            }

            return sqlArgs;
        }
    }
}
