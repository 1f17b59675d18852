/*
 * Reads column metadata for a SQL Server table and turns values into typed SqlParameters that
 * match those columns. GetColumns runs one catalog query per table name, keeps the resulting list
 * in a static cache and returns a name-keyed dictionary of ColumnMeta. Each ColumnMeta builds
 * parameters through CreateParameter. CreateParameter picks SqlDbType, size, precision and scale
 * from the column's declared type and the runtime type of the value. It falls back to ToSqlDbType
 * only for null values, which have no runtime type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrineVo.DbSql
{
    public class ColumnProvider
    {
        /// <summary>
        /// Keyed by the table name exactly as passed to GetColumns; entries are written with
        /// AddOrUpdate and this class never removes them.
        /// </summary>
        static HashMap<List<ColumnMeta>> Cache = new HashMap<List<ColumnMeta>>();
        public static Dictionary<string, ColumnMeta> GetColumns(string tableName)
        {

            List<ColumnMeta> columnInfoList = Cache.Get(tableName);
            // An empty cached list counts as a miss, so a table name that matches no columns is
            // queried again on every call rather than being served as empty.
            if (columnInfoList == null || !(columnInfoList.Count > 0))
            {
                // Matched on table name in one schema: dbo, then the first by name. IdentityColumn is
                // non-null only for the identity column, which IsIdentity relies on.
                string sql = @"select c.COLUMN_NAME as Name
    , case when c.IS_NULLABLE='YES' then 1 else 0 end as IsNullable,ic.name as IdentityColumn
    , DataType=c.data_type
    , MaxLength=c.CHARACTER_MAXIMUM_LENGTH
    , Precision=c.NUMERIC_PRECISION, Scale=c.NUMERIC_SCALE
from INFORMATION_SCHEMA.COLUMNS c
left join sys.identity_columns ic on ic.object_id=object_id(quotename(c.TABLE_SCHEMA)+'.'+quotename(c.TABLE_NAME)) and c.COLUMN_NAME = ic.name
 where c.TABLE_NAME=@TableName
   and c.TABLE_SCHEMA=(select top 1 t.TABLE_SCHEMA from INFORMATION_SCHEMA.TABLES t where t.TABLE_NAME=@TableName
       order by case when t.TABLE_SCHEMA='dbo' then 0 else 1 end, t.TABLE_SCHEMA)
  order by c.ORDINAL_POSITION";

                columnInfoList = Db.Query<ColumnMeta>(sql, "@TableName", SqlDbType.NVarChar, tableName);
                Cache.AddOrUpdate(tableName, columnInfoList);
            }

            // Keys are the column names as the query returns them, and a new dictionary is built
            // on every call, cache hits included.
            return columnInfoList.ToDictionary(k => k.Name, v => v);
        }
    }

    [Serializable]
    public class ColumnMeta
    {
        public string Name { get; set; }
        public bool IsNullable { get; set; }
        public string IdentityColumn { get; set; }
        public string DataType { get; set; }
        public int? MaxLength { get; set; }
        public byte? Precision { get; set; }
        public int? Scale { get; set; }
        /// <summary>
        /// A null value is sent as DBNull.Value. Only string, decimal and null or DBNull values get
        /// explicit typing; any other value keeps the type SqlParameter infers from it.
        /// </summary>
        public SqlParameter CreateParameter(string name, object value)
        {
            var param = new SqlParameter(name, value ?? System.DBNull.Value);

            string type = (DataType ?? "").ToLowerInvariant();
            if (value is string)
            {
                // A value counts as Unicode unless the declared type is a char or text type
                // without an n prefix, so a string bound to an int column is also Unicode.
                // Example: varchar(50) gives VarChar size 8000, nvarchar(50) gives NVarChar 4000,
                // nvarchar(max) with MaxLength -1 gives size -1, and text gives VarChar -1 through
                // the EndsWith check.
                bool isUnicode = !(type.Contains("char") || type.Contains("text")) || type.StartsWith("n");
                param.SqlDbType = isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar;
                var n = isUnicode ? 4000 : 8000;
                // A null MaxLength makes both comparisons false, so the size stays at the type's
                // ceiling n.
                param.Size = MaxLength == -1 || MaxLength > n || type.EndsWith("text") ? -1 : n;
            }
            else if (value is decimal)
            {
                param.SqlDbType = SqlDbType.Decimal;
                param.Precision = 38;
                // Precision is fixed at 38 and the scale is at least 10: a column scale of 2 gives
                // 10, while a scale of 18 stays 18.
                param.Scale = (byte)Math.Max(10, Scale ?? 0);
            }
            else if(value == null || value == DBNull.Value)
            {
                // Text, ntext and unrecognised type names map to null here, which leaves SqlDbType
                // unset.
                SqlDbType? toSqlDbType = ToSqlDbType(type);
                if(toSqlDbType != null)
                {
                    param.SqlDbType = toSqlDbType.Value;
                    if (toSqlDbType == SqlDbType.NVarChar)
                    {
                        param.Size = MaxLength == -1 || MaxLength > 4000 ? -1 : 4000;
                    }
                    else if (toSqlDbType == SqlDbType.VarChar)
                    {
                        param.Size = MaxLength == -1 || MaxLength > 8000 ? -1 : 8000;
                    }
                    else if (toSqlDbType == SqlDbType.VarBinary)
                    {
                        // Binary and image columns always get size -1, whatever MaxLength says.
                        param.Size = -1;
                    }
                    else if (toSqlDbType == SqlDbType.Decimal)
                    {
                        param.Precision = 38;
                        param.Scale = (byte)Math.Max(10, Scale ?? 0);
                    }
                }
            }
            return param;
        }

        /// <summary>
        /// Expects the lower-cased name produced in CreateParameter, matched exactly; fixed-length
        /// nchar and char map to the variable-length NVarChar and VarChar.
        /// </summary>
        static SqlDbType? ToSqlDbType(string type)
        {
            switch (type)
            {
                case "nvarchar":
                case "nchar":
                    return SqlDbType.NVarChar;

                case "varchar":
                case "char":
                    return SqlDbType.VarChar;

                case "ntext":
                case "text":
                    return null;

                case "decimal":
                case "numeric":
                    return SqlDbType.Decimal;

                case "datetime":
                    return SqlDbType.DateTime;

                case "smalldatetime":
                    return SqlDbType.SmallDateTime;

                case "date":
                    return SqlDbType.Date;

                case "datetime2":
                    return SqlDbType.DateTime2;

                case "uniqueidentifier":
                    return SqlDbType.UniqueIdentifier;

                case "bit":
                    return SqlDbType.Bit;

                case "int":
                    return SqlDbType.Int;

                case "bigint":
                    return SqlDbType.BigInt;

                case "smallint":
                    return SqlDbType.SmallInt;

                case "tinyint":
                    return SqlDbType.TinyInt;

                case "float":
                    return SqlDbType.Float;

                case "real":
                    return SqlDbType.Real;

                case "money":
                    return SqlDbType.Money;

                case "varbinary":
                case "binary":
                case "image":
                    return SqlDbType.VarBinary;
            }
            return null;
        }

        public bool IsIdentity()
        {
            // The query fills IdentityColumn with the column's own name only for the identity
            // column and leaves it null for the others, so equality with Name marks that column.
            return Equals(Name, IdentityColumn);
        }

        public bool IsStringType()
        {
            // Matches substrings of the declared type, so char, nchar, varchar, nvarchar, text and
            // ntext all count.
            return DataType.Contains("char") || DataType.Contains("text");
        }
    }
}
