/*
 * Indexes code and name rows from a DataTable by code, so lookups can be done by exact code, by
 * prefix, or by a longer scanned text that begins with a code. LoadTable replaces the contents and
 * the column names on each call, and FromTable loads with the default "Code" and "Name" columns. A
 * code that is not found gives "", null or ComboItem.Empty, depending on the method.
 */
using System.Collections.Generic;
using System.Data;
using TalriRo;

namespace PrineVo
{
    public class ComboItemList
    {
        public IDictionary<string, ComboItem> Items = new Dictionary<string, ComboItem>();

        public string ColCode = "Code";
        public string ColName = "Name";

        public void LoadTable(DataTable dt, string colCode = "Code", string colName = "Name")
        {
            ColCode = colCode;
            ColName = colName;
            // The list is cleared before the null check, so loading a null or empty table leaves
            // the list empty.
            Items.Clear();
            if (dt == null || dt.Rows.Count <= 0)
                return;



            foreach (DataRow dr in dt.Rows)
            {
                ComboItem item = new ComboItem
                {
                    Code = dr[colCode].ToText(),
                    Name = dr[colName].ToText(),
                };
                // Columns other than the chosen code and name columns go into ExtValues, in the
                // same way as ComboItem.FromTable.
                if (dt.Columns.Count > 2)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (!dc.ColumnName.Match(colCode, colName))
                        {
                            item.ExtValues[dc.ColumnName] = dr[dc.ColumnName].ToText();
                        }
                    }
                }
                // Rows with the same code overwrite each other, so the last such row is the one
                // kept.
                Items[item.Code] = item;
            }
        }

        public static ComboItemList FromTable(DataTable dt)
        {
            ComboItemList list = new ComboItemList();
            list.LoadTable(dt);
            return list;
        }

        public bool IsEmpty
        {
            get
            {
                return Items.Count <= 0;
            }
        }

        public string GetValue(string code)
        {
            return Items.ContainsKey(code) ? Items[code].Name : "";
        }

        /// <summary>
        /// Lấy giá trị phụ theo key (key = column name from db)
        /// </summary>
        public string GetExtValue(string code, string key)
        {
            // A code that is absent, or an item stored as null, both give "".
            if (!Items.ContainsKey(code))
                return "";

            var item = Items[code];
            if (item == null)
                return "";

            return item.GetExtValue(key);
        }

        public ComboItem GetItem(string code)
        {
            return Items.ContainsKey(code) ? Items[code] : null;
        }

        public ComboItem IndexOf(string code)
        {
            // Unlike GetItem, this checks for a null or empty code first and returns null without
            // looking in the dictionary.
            if (string.IsNullOrEmpty(code) || !Items.ContainsKey(code))
                return null;
            return Items[code];
        }

        /// <summary>
        /// Trả về code đầu tiên bắt đầu bằng s, thường dùng cho ma barcode
        /// </summary>
        public string CodeStartWith(string s)
        {
            if(string.IsNullOrEmpty(s))
                return string.Empty;
            // Returns the first key that starts with s in the dictionary's enumeration order; for
            // example, with keys "8931" and "89312", s = "893" matches whichever key is enumerated
            // first.
            foreach (var pairse in Items)
            {
                if (pairse.Key.StartsWith(s))
                {
                    return pairse.Key;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Trả về item đầu tiên có s bắt đầu bằng code
        /// </summary>
        public ComboItem StartsWith(string s)
        {
            if (string.IsNullOrEmpty(s))
                return ComboItem.Empty;
            // The direction is reversed here: the scanned text must begin with the code. For
            // example, s = "8931234567" matches the item whose code is "8931".
            foreach (var pairse in Items)
            {
                if (s.StartsWith(pairse.Key))
                {
                    return pairse.Value;
                }
            }
            return ComboItem.Empty;
        }

        /// <summary>
        /// Trả về item đầu tiên có code = s
        /// </summary>
        public ComboItem Eq(string s)
        {
            if (string.IsNullOrEmpty(s))
                return ComboItem.Empty;
            // Compares s with every key using IsEqual in a linear scan, instead of a direct
            // dictionary lookup, and returns ComboItem.Empty when nothing matches.
            foreach (var pairse in Items)
            {
                if (s.IsEqual(pairse.Key))
                {
                    return pairse.Value;
                }
            }
            return ComboItem.Empty;
        }
    }
}
