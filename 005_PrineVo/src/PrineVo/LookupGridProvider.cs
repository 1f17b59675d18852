/*
 * Builds lookup grid column lists from a class whose members carry LookupColumnAttribute, from a
 * fixed Code/Name pair, or from a DataTable's columns. Lists built by reflection are kept in a
 * static cache keyed by lookup ID, so GetByName finds only grids that Get has already built.
 */
using TalriRo;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PrineVo
{
	public class LookupGridProvider
	{
		private static readonly Dictionary<string, List<LookupColumnItem>> Cache = new();
		public static List<LookupColumnItem> Get(Type type)
		{
			LookupAttribute la = type.GetCustomAttribute<LookupAttribute>();
			if (la == null) return new List<LookupColumnItem>();

			// Two types that share one ID also share one cached column list, whichever is built
			// first.
			string id = string.IsNullOrEmpty(la.ID) ? type.Name : la.ID;

			Cache.TryGetValue(id, out List<LookupColumnItem> columns);
			// An empty cached list counts as a miss, so a type with no marked members is scanned
			// again on each call.
			if (columns != null && columns.Count > 0)
				return columns;

			columns = new List<LookupColumnItem>();
			var fields = TypeLoader.GetFields(type, typeof(LookupColumnAttribute));
			int displayIndex = 0;
			foreach (var kv in fields)
			{
				LookupColumnAttribute column = (LookupColumnAttribute)kv.Value;
				LookupColumnItem item = new(kv.Key, column);
				// Display positions follow the order in which TypeLoader.GetFields returns the
				// members.
				item.DisplayIndex = displayIndex++;
				// The translation is looked up by column name, with the attribute's title passed
				// as the second argument.
				item.Title = I18n.Get(item.ColName, item.Title);
				columns.Add(item);
			}
			Cache[id] = columns;
			return columns;
		}

		/// <summary>
		/// Returns null, not an empty list, when Get has not cached that ID yet.
		/// </summary>
		public static List<LookupColumnItem> GetByName(string GridName)
		{
			Cache.TryGetValue(GridName, out List<LookupColumnItem> columns);
			return columns;
		}

		public static List<LookupColumnItem> GetDefaultCodeName()
		{
			List<LookupColumnItem> list = new List<LookupColumnItem>()
			{
					new LookupColumnItem() { DisplayIndex = 0, ColName = "Code", Title = "Mã", ColSize = 160, Visible = true },
					new LookupColumnItem() { DisplayIndex = 1, ColName = "Name", Title = "Tên", ColSize = 300, Visible = true }
				};
			return list;
		}

		public static List<LookupColumnItem> GetFromTable(System.Data.DataTable _DataSource)
		{
			List<LookupColumnItem> list = new List<LookupColumnItem>();
			int i = 0;
			foreach (System.Data.DataColumn dataColumn in _DataSource.Columns)
			{
				string colName = I18n.Get(dataColumn.ColumnName, "");
				// An untranslated column gets the Vietnamese "Mã" or "Tên" only when CoreCols
				// matches it as code or name; any other column keeps no title.
				if (string.IsNullOrEmpty(colName))
				{
					if (CoreCols.Is("code", dataColumn.ColumnName))
						colName = "Mã";
					else if (CoreCols.Is("name", dataColumn.ColumnName))
						colName = "Tên";
				}
				LookupColumnItem l = new LookupColumnItem()
				{
					DisplayIndex = i++,
					ColName = dataColumn.ColumnName,
					Title = colName,
					ColSize = 120,
					Visible = true,
				};
				list.Add(l);
			}
			return list;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class LookupAttribute : Attribute
	{
		public string ID { get; private set; }

		public LookupAttribute() { }
		public LookupAttribute(string id)
		{
			ID = id;
		}
	}
}
