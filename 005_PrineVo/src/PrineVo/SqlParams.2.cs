/*
 * Collects named parameters for a stored procedure or SQL text in a dictionary keyed by name, with
 * fluent Add and update calls, and flattens them for execution. Add overwrites an entry with the
 * same name, so each name appears once. ToSqlArgs emits name, type and value triples in the
 * dictionary's enumeration order and turns null values into empty strings; its overload
 * substitutes one value for a matching name. SqlParam converts one entry into an ADO.NET
 * SqlParameter.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PrineVo
{
    public class SqlParams : System.IDisposable
    {
        public IEnumerable<SqlParam> Items => Parameters.Values;
        public System.Func<DataTable> FetchTable { get; set; }
        public string StoreName { get;  set; }
        /// <summary>
        /// Without a StoreName the object counts as empty, however many parameters it holds.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(StoreName);
        public bool IsSQL { get; set; }

        /// <summary>
        /// Clears the entries and drops the FetchTable delegate; the dictionary itself is kept, so
        /// Add still works afterwards.
        /// </summary>
        public void Dispose()
        {
            if (Parameters != null)
            {
                Parameters.Clear();
            }

            if (FetchTable != null)
            {
                FetchTable = null;
            }
        }

        public void Reset()
        {
            Parameters.Clear();
        }
        public SqlParams Add(string paramName, System.Data.SqlDbType sqlDbType, object value)
        {
            Parameters[paramName] = new SqlParam()
            {
                ParameterName = paramName,
                SQLType = sqlDbType,
                Value = value
            };
            return this;
        }
        /// <summary>
        /// UpdateParam and Update ignore names that were never added and do not create them; only
        /// Add creates entries.
        /// </summary>
        public SqlParams UpdateParam(string paramName, object value)
        {
            if (Parameters.ContainsKey(paramName))
            {
                Parameters[paramName].Value = value;
            }
            return this;
        }
        public object ParamValue(string paramName)
        {
            if (Parameters.ContainsKey(paramName))
            {
                return Parameters[paramName].Value;
            }
            return null;
        }
        public SqlParams Update(string paramName, object value)
        {
            if (Parameters.ContainsKey(paramName))
            {
                Parameters[paramName].Value = value;
            }
            return this;
        }
        private IDictionary<string, SqlParam> Parameters = new Dictionary<string, SqlParam>();

        public List<object> ToSqlArgs()
        {
            var result = new List<object>();
            foreach (var param in Parameters.Values)
            {
                result.Add(param.ParameterName);
                result.Add(param.SQLType);
                result.Add(param.Value == null ? "" : param.Value);
            }
            return result;
        }
        public List<object> ToSqlArgs(string field, object value)
        {
            var result = new List<object>();
            foreach (var param in Parameters.Values)
            {
                result.Add(param.ParameterName);
                result.Add(param.SQLType);
                // The field must be non-empty and match a parameter name exactly. For example,
                // field "@Id" with value 5 emits "@Id", its type and 5 for that entry, and the
                // substituted value is passed as is, even when it is null.
                if (param.ParameterName.Equals(field) && !string.IsNullOrEmpty(field))
                {
                    result.Add(value);
                }
                else
                {
                    result.Add(param.Value == null ? "" : param.Value);
                }

            }
            return result;
        }
    }

    public class SqlParam
    {
        public string ParameterName;
        public SqlDbType SQLType;
        public object Value;
        public SqlParameter ToSqlParam()
        {
            // Size is passed as 0, and Value is copied without the null-to-empty mapping that
            // ToSqlArgs applies.
            var parameter = new SqlParameter(ParameterName, SQLType, 0);
            parameter.Value = Value;
            return parameter;
        }
    }
}
