/*
 * Reads SQL Server column metadata for a table and caches it by table name. GetColumns queries
 * INFORMATION_SCHEMA only when the cache has no entry, stores the ordered list, and returns a
 * name-keyed dictionary of ColumnMeta that answers identity and string-type checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Design;
using System.Linq;
using System.Security.AccessControl;

namespace PrineVo.DbSql
{
    public class ColumnProvider
    {
        private static HashMap<List<ColumnMeta>> Cache = new HashMap<List<ColumnMeta>>();
        public static Dictionary<string, ColumnMeta> GetColumns(string tableName)
        {
            var lstCols = Cache.Get(tableName);
            // An empty result is not treated as cached, so a table with no columns found is
            // queried again on every call.
            if (lstCols == null || lstCols.Count <= 0)
            {
                // When the name exists in several schemas, only one is used: dbo first, otherwise
                // the alphabetically first. IdentityColumn is filled only on the identity column's
                // own row and is null elsewhere.
                var sql = @"select c.COLUMN_NAME as Name
    , case when c.IS_NULLABLE='YES' then 1 else 0 end as IsNullable,ic.name as IdentityColumn
    , DataType=c.data_type
from INFORMATION_SCHEMA.COLUMNS c
left join sys.identity_columns ic on ic.object_id=object_id(quotename(c.TABLE_SCHEMA)+'.'+quotename(c.TABLE_NAME)) and c.COLUMN_NAME = ic.name
 where c.TABLE_NAME=@TableName
   and c.TABLE_SCHEMA=(select top 1 t.TABLE_SCHEMA from INFORMATION_SCHEMA.TABLES t where t.TABLE_NAME=@TableName
       order by case when t.TABLE_SCHEMA='dbo' then 0 else 1 end, t.TABLE_SCHEMA)
  order by c.ORDINAL_POSITION";

                lstCols = Db.Query<ColumnMeta>(sql, "@TableName", SqlDbType.NVarChar, tableName);
                Cache.AddOrUpdate(tableName, lstCols);
            }

            return lstCols.ToDictionary(k=>k.Name,v=>v);
        }
    }

    [Serializable]
    public class ColumnMeta
    {
        public string Name { get; set; }
        public bool IsNullable { get; set; }
        public string IdentityColumn { get; set; }
        public string DataType { get; set; }

        public bool IsIdentity()
        {
            // True only on the identity column's row, because IdentityColumn is null on every
            // other row.
            return Equals(Name, IdentityColumn);
        }
        public bool IsStringType()
        {
            // Matches char, varchar, nchar, nvarchar, text and ntext by substring.
            return DataType.Contains("char") || DataType.Contains("text");
        }
    }
}
