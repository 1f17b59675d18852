using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace PrineVo
{
    /// <summary>
    /// One named, typed parameter; size 0 leaves the length to be taken from the value.
    /// </summary>
    class SqlParam
    {
        public string ParameterName;
        public SqlDbType SQLType;
        public object Value;

        public SqlParameter ToSqlParam()
        {
            var param = new SqlParameter(ParameterName, SQLType, 0)
            {
                Value = Value
            };
            return param;
        }
    }

    /// <summary>
    /// Sử dụng cho Excel
    /// </summary>
    public class SqlParams : IDisposable
    {
        public Func<DataTable> FetchTable { get; set; }
        public string StoreName { get; set; }
        public bool IsSQL { get; set; }
        public bool IsEmpty => string.IsNullOrEmpty(StoreName);
        /// <summary>
        /// Keyed by name, so Add with an existing name replaces it and keeps a single entry.
        /// </summary>
        IDictionary<string, SqlParam> Parameters = new Dictionary<string, SqlParam>();

        /// <summary>
        /// Clears the parameters and drops the fetch delegate.
        /// </summary>
        public void Dispose()
        {
            if (Parameters != null) Parameters.Clear();
            if (FetchTable != null) FetchTable = null;
        }

        public void Reset() => Parameters.Clear();

        public SqlParams Add(string paramName, SqlDbType sqlDbType, object value)
        {
            Parameters[paramName] = new SqlParam() { ParameterName = paramName, SQLType = sqlDbType, Value = value };
            return this;
        }

        /// <summary>
        /// Unknown names are ignored, never added.
        /// </summary>
        public SqlParams UpdateParam(string paramName, object value)
        {
            if (Parameters.ContainsKey(paramName))
                Parameters[paramName].Value = value;
            return this;
        }

        /// <summary>
        /// Returns null both for an unknown name and for a stored null.
        /// </summary>
        public object ParamValue(string paramName)
        {
            if (Parameters.ContainsKey(paramName))
                return Parameters[paramName].Value;
            return null;
        }

        public SqlParams Update(string paramName, object value)
        {
            if (Parameters.ContainsKey(paramName))
                Parameters[paramName].Value = value;
            return this;
        }

        /// <summary>
        /// Hỗ trợ add thêm tham số để tạo mẫu báo cáo cho từng khách hàng tuỳ chỉnh.
        /// <para>Hỗ trợ 99% tạo báo cáo không cần thay đổi gì.</para>
        /// </summary>
        /// <returns></returns>
        public List<object> ToSqlArgs()
        {
            // Flat triples of name, type and value per parameter; a null value becomes an empty
            // string.
            var args = new List<object>();

            foreach (var item in Parameters.Values)
            {
                args.Add(item.ParameterName);
                args.Add(item.SQLType);
                args.Add(item.Value == null ? "" : item.Value);
            }
            return args;
        }

        /// <summary>
        /// Hỗ trợ add thêm tham số cho ToSqlArgs
        /// </summary>
        /// <param name="field">Tên tham số</param>
        /// <param name="value">Giá trị muốn change</param>
        /// <returns></returns>
        public List<object> ToSqlArgs(string field, object value)
        {
            var args = new List<object>();

            foreach (var item in Parameters.Values)
            {
                args.Add(item.ParameterName);
                args.Add(item.SQLType);
                // Only the matching parameter takes the override, passed as given even when null;
                // other nulls still become an empty string. An empty field overrides nothing.
                if (item.ParameterName.Equals(field) && !string.IsNullOrEmpty(field))
                {
                    args.Add(value);
                }
                else
                {
                    args.Add(item.Value == null ? "" : item.Value);
                }
            }

            return args;
        }
    }
}
