/*
 * Holds a code and name pair plus any extra columns of its source row as strings keyed by column
 * name. FromTable builds one item per row from a DataTable that must have "Code" and "Name"
 * columns, and GetExtValue returns "" for a key that has no stored value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;

namespace PrineVo
{
    [Serializable]
    public class ComboItem
    {
        /// <summary>
        /// Code is null here, so IsEmpty is true. ComboItemList returns this same instance when no
        /// item is found.
        /// </summary>
        public static ComboItem Empty = new ComboItem();

        public static List<ComboItem> FromTable(DataTable dt)
        {
            // A null or row-less table gives an empty list, not null.
            if (dt == null || dt.Rows.Count <= 0)
                return new List<ComboItem>();

            List<ComboItem> items = new List<ComboItem>();
            foreach (DataRow dr in dt.Rows)
            {
                ComboItem item = new ComboItem
                {
                    Code = dr["Code"].ToText(),
                    Name = dr["Name"].ToText(),
                };
                // Extra columns are looked for only when there are more than two columns. Every
                // column that Match does not pair with Code or Name is copied into ExtValues as
                // text.
                if (dt.Columns.Count > 2)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (!dc.ColumnName.Match("Code", "Name"))
                        {
                            item.ExtValues[dc.ColumnName] = dr[dc.ColumnName].ToText();
                        }
                    }
                }
                items.Add(item);
            }

            return items;
        }

        public IDictionary<string, string> ExtValues = new Dictionary<string, string>();

        public bool IsEmpty
        {
            // Both null and "" count as empty.
            get { return string.IsNullOrEmpty(Code); }
        }

        public string GetExtValue(string key)
        {
            if (ExtValues.ContainsKey(key))
                return ExtValues[key];
            return "";
        }

        public string Code { get; set; }
        public string Name { get; set; }
    }
}
