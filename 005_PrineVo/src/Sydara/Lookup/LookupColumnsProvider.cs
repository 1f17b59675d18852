/*
 * Builds the column lists that lookup grids display. Get reads a type's Lookup and LookupColumn
 * attributes and stores the result in a static dictionary keyed by the lookup ID, or by the type
 * name when the ID is empty. GetByName reads that same dictionary, so it returns null for a key
 * until Get has filled it. GetDefaultCodeName and GetFromTable build fresh lists, either for a
 * fixed Code/Name pair or for every column of a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TalriRo;
using PrineVo;
using System.Data;

namespace Sydara.Lookup
{
    public class LookupColumnsProvider
    {
        private static readonly Dictionary<string, List<LookupColumnItem>> Cache = new Dictionary<string, List<LookupColumnItem>>();


        public static List<LookupColumnItem> Get(Type type)
        {
            var clAttr = type.GetCustomAttribute<LookupAttribute>();
            if (clAttr == null) return new List<LookupColumnItem>();

            // Two classes with the same ID share one cache entry, so whichever is read first
            // decides the columns for both.
            var key = string.IsNullOrEmpty(clAttr.ID) ? type.Name : clAttr.ID;

            Cache.TryGetValue(key, out List<LookupColumnItem> lst);

            // An empty list is not treated as a cache hit, so a type marked Lookup but with no
            // LookupColumn attributes is re-read on each call.
            if (lst != null && lst.Count > 0) return lst;


            lst = new List<LookupColumnItem>();
            var attrs = type.GetCustomAttributes<LookupColumnAttribute>();
            var i = 0;
            foreach (var attr in attrs)
            {
                var col = new LookupColumnItem(attr);
                // DisplayIndex follows the order in which reflection returns the attributes,
                // starting at 0.
                col.DisplayIndex = i++;
                col.Title = I18n.Get(col.ColName, col.Title);

                lst.Add(col);
            }

            Cache[key] = lst;
            return lst;
        }


        public static List<LookupColumnItem> GetByName(string GridName)
        {
            Cache.TryGetValue(GridName, out List<LookupColumnItem> lst);
            return lst;

        }

        public static List<LookupColumnItem> GetDefaultCodeName()
        {
            var result = new List<LookupColumnItem>() {
                    new LookupColumnItem() {
                        DisplayIndex = 0,
                        ColName = "Code",
                        Title = "Mã",
                        ColSize = 160,
                        Visible = true,
                    },
                    new LookupColumnItem() {
                        DisplayIndex = 1,
                        ColName = "Name",
                        Title = "Tên",
                        ColSize = 300,
                        Visible = true,
                    },

                };
            return result;
        }


        public static List<LookupColumnItem> GetFromTable(DataTable _DataSource)
        {
            var lst = new List<LookupColumnItem>();

            var i = 0;
            foreach (DataColumn attr in _DataSource.Columns)
            {
                var title = I18n.Get(attr.ColumnName, "");
                // A translation takes precedence. Otherwise, columns that CoreCols matches as code
                // or name get default captions, and all other columns keep an empty title.
                if (string.IsNullOrEmpty(title))
                {
                    if (CoreCols.Is("code", attr.ColumnName))
                    {
                        title = "Mã";
                    }

                    else if (CoreCols.Is("name", attr.ColumnName))
                    {
                        title = "Tên";
                    }


                }

                var col = new LookupColumnItem
                {
                    DisplayIndex = i++,
                    ColName = attr.ColumnName,
                    Title = title,
                    ColSize = 120,
                    Visible = true,
                };

                lst.Add(col);
            }

            return lst;

        }

    }
}
