/*
 * Helpers for moving data between typed lists, DataTables, delimited strings and the database,
 * plus a routine that spells a whole amount as words from a digit table. Most row loops first call
 * CanAccess, so Deleted and Detached rows are left out of sums, joins and lookups. Several helpers
 * read RowState (GetChanges, GetIDDel, GetColChanges, HasChanged), so they only see edits made
 * after the last AcceptChanges; ToDataTable and ToTable call AcceptChanges before returning.
 * Database work goes through Db: scalar lookups, catalog scans and a voucher cancel that runs
 * inside Db.ExecTran. Most failures are caught, sent to the shared log through LogError, and
 * turned into an empty string, zero, false or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using C1.Win.C1FlexGrid;
using NLog;
using WelteRex;
using System.ComponentModel;
using TalriRo;
using static PrineVo.Views;

namespace PrineVo
{
	/// <summary>
	/// Holds no instance state; the only shared members are the logger and the user property, so
	/// every method can be called from any form without setup.
	/// </summary>
	public static class DataUtil
	{


		/// <summary>
		/// Every catch block that calls LogError writes here, under the logger name "DataUtil".
		/// </summary>
		public static readonly NLog.Logger log = LogManager.GetLogger("DataUtil");

		/// <summary>
		/// Helpers call this and then return a default value, so the caller sees an empty result
		/// rather than the exception.
		/// </summary>
		public static void LogError(Exception ex)
		{
			log.Error("Error: {1}", ex.Message, ex);
		}
		/// <summary>
		/// Read on each access, so DeleteVoucher records the user who is logged in at the moment of
		/// the call.
		/// </summary>
		static string user { get { return CurrentUser.User; } }

		/// <summary>
		/// Convert data to datatable
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="list"></param>
		/// <param name="skips">go rid these fields to coping</param>
		/// <returns></returns>              
		public static DataTable ToDataTable<T>(IEnumerable<T> list, params string[] skips)
		{

			// A null list gives null, but an empty list gives a table that has all its columns and
			// no rows.
			if (list == null) return null;
			// Properties come from typeof(T), the static type, so members that exist only on a
			// derived runtime type are not copied.
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(T));
			List<PropertyDescriptor> propList = new List<PropertyDescriptor>();
			DataTable table = new DataTable();
			#region property
			foreach (PropertyDescriptor prop in properties)
			{
				// Any property whose name starts with "Ref" is dropped whatever skips holds, e.g.
				// RefOrder never becomes a column.
				if (prop.Name.StartsWith("Ref")) continue;
				// The match against skips is exact and case-sensitive, because it uses array
				// Contains.
				if (skips.Contains(prop.Name)) continue;//take out fields like ref_movie_id

				propList.Add(prop);
				Type type = prop.PropertyType;
				// DataColumn cannot take a Nullable<T> type, so an int? property becomes an int
				// column and its null values are stored as DBNull below.
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
				{
					type = Nullable.GetUnderlyingType(type);
				}
				table.Columns.Add(prop.Name, type);
			}
			#endregion
			foreach (T item in list)
			{

				DataRow row = table.NewRow();
				foreach (PropertyDescriptor prop in propList)
				{
					var col = prop.GetValue(item);
					// A DataRow rejects a plain null value, so missing values are written as
					// DBNull.Value.
					row[prop.Name] = col != null ? col : DBNull.Value;
				}
				table.Rows.Add(row);
			}

			// Marks every row Unchanged, so GetChanges, HasChanged and GetIDDel report nothing for
			// this table until it is edited.
			table.AcceptChanges();
			return table;
		}

		/// <summary>
		/// Builds a table whose column columns[i] holds property fields[i] of each item; fields
		/// must have at least as many entries as columns, and each entry must be a property name of
		/// T.
		/// </summary>
		public static DataTable ToTable<T>(IEnumerable<T> list, List<string> fields, List<string> columns)
		{
			if (list == null) return null;

			//properties of T
			var properties = TypeDescriptor.GetProperties(typeof(T));
			Dictionary<string, PropertyDescriptor> mapProperties = new Dictionary<string, PropertyDescriptor>();
			foreach (PropertyDescriptor prop in properties)
			{
				// Keyed by the exact property name, so a name in fields that is not a property of
				// T throws KeyNotFoundException in the loop below.
				mapProperties[prop.Name] = prop;
			}
			//key is column,value is propertyname
			Dictionary<string, PropertyDescriptor> fieldWith = new Dictionary<string, PropertyDescriptor>();


			//datatable of fields and columns name
			DataTable table = new DataTable();


			#region property
			for (int i = 0; i < columns.Count; i++)
			{
				// Added with no type, so every column is a string column and each value is stored
				// as its text, e.g. an int 5 becomes "5".
				table.Columns.Add(columns[i]);
				// A repeated column name throws from Columns.Add before this line runs, so each
				// entry of fieldWith matches one column.
				fieldWith[columns[i]] = mapProperties[fields[i]];
			}
			#endregion

			//add row values
			foreach (T item in list)
			{
				DataRow row = table.NewRow();
				foreach (var key in fieldWith)
				{
					Object val = key.Value.GetValue(item);
					row[key.Key] = val ?? DBNull.Value;
				}
				table.Rows.Add(row);
			}
			table.AcceptChanges();
			return table;
		}

		/// <summary>
		/// Returns a copy that keeps only the named columns, in the order given, and drops rows
		/// that are Deleted or Detached; names the table does not have are ignored.
		/// </summary>
		public static DataTable CopyDataCol(DataTable originalTable, params string[] columnNames)
		{
			// Tạo datatable clone duy nhất các cột chỉ có trong columnNames 
			DataTable clonedTable = originalTable.Copy();
			// Names are gathered first and removed in a second loop, because removing from Columns
			// while enumerating it throws.
			List<string> columnsToRemove = new List<string>();

			// Lưu ý: Sử dụng clonedTable.Columns thay vì originalTable.Columns
			foreach (DataColumn column in clonedTable.Columns)
			{
				if (!columnNames.Contains(column.ColumnName))
				{
					columnsToRemove.Add(column.ColumnName);
				}
			}

			// Xóa các cột không cần thiết từ clonedTable
			foreach (var columnName in columnsToRemove)
			{
				clonedTable.Columns.Remove(columnName);
			}

			// Sắp xếp lại các cột theo thứ tự trong columnNames
			var columnOrder = new Dictionary<string, int>();
			// Only names the table holds take a position, e.g. {"B","X","A"} with X absent gives B
			// at 0 and A at 1.
			int order = 0;
			for (int i = 0; i < columnNames.Length; i++)
			{
				if (clonedTable.Columns.Contains(columnNames[i]))
				{
					columnOrder[columnNames[i]] = order++;
				}
			}

			// The ordinals are set from 0 upward, and each SetOrdinal shifts the columns after it,
			// so the final order follows columnNames.
			foreach (var columnName in columnOrder)
			{
				clonedTable.Columns[columnName.Key].SetOrdinal(columnName.Value);
			}

			// xóa bỏ các row đã bị xóa hoặc tách khỏi bảng
			List<DataRow> rowsToRemove = new List<DataRow>();
			// Copy keeps each row's RowState, so rows already deleted in the source are still
			// present here; removing them means the copy holds no record of those deletions.
			foreach (DataRow dataRow in clonedTable.Rows)
			{
				if (!dataRow.CanAccess())
				{
					rowsToRemove.Add(dataRow);
				}
			}

			foreach (var dataRow in rowsToRemove)
			{
				clonedTable.Rows.Remove(dataRow);
			}
			return clonedTable;
		}

		public static void ChangeColumnOrder(DataTable dataTable, string columnName, int newOrdinal)
		{
			if (dataTable.Columns.Contains(columnName))
			{
				DataColumn column = dataTable.Columns[columnName];
				column.SetOrdinal(newOrdinal);
			}
		}
		/// <summary>
		/// If dt is null or has no rows, dtScr itself is returned, not a copy; otherwise dtScr's
		/// rows are merged into dt.
		/// </summary>
		public static DataTable Merge(DataTable dt, DataTable dtScr)
		{
			// An empty dt is replaced rather than merged, so its columns are not carried into the
			// result.
			if (dt == null || dt.Rows.Count <= 0) return dtScr;
			try
			{
				dt.Merge(dtScr);
				return dt;
			}
			catch
			{
				return dt;
			}
		}
		/// <summary>
		/// Splits, trims, upper-cases and de-duplicates, e.g. " a;b ; A;;c" gives ["A","B","C"]; a
		/// part made only of spaces passes RemoveEmptyEntries and comes out as "".
		/// </summary>
		public static string[] StringtoArray(this string data, string ktuphancach = ";")
		{
			string separator = string.IsNullOrEmpty(ktuphancach) ? ";" : ktuphancach;
			// Distinct keeps the first occurrence, so the output order follows the first
			// appearance of each value in data.
			return data.Split(new string[] { separator }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim().ToUpper()).Distinct().ToArray();
		}

		/// <summary>
		/// Chép dữ liệu từ table này sang table khác, nếu đã tồn tại rồi thì cũng ghi đè lên, nếu có 1 số cột khác thì sẽ thêm mới 
		/// </summary>
		/// <param name="self"></param>
		/// <param name="tableSource"></param>
		public static void AppendTable(this DataTable self, DataTable tableSource)
		{
			//**Copy columns from table Y to X if it doesn't exist**
			foreach (DataColumn column in tableSource.Columns)
			{
				// Columns are matched by name only; a column that self already has keeps its own
				// type even when the source column's type differs.
				if (!self.Columns.Contains(column.ColumnName))
				{
					self.Columns.Add(column.ColumnName, column.DataType);
				}
			}
			// Only row 0 of tableSource is used below, so self is treated as a single-record
			// table.
			if (tableSource.Rows.Count <= 0) return;
			if (self.Rows.Count <= 0)
			{
				// ImportRow copies the values and the row state of the source row into the empty
				// table.
				self.ImportRow(tableSource.Rows[0]);
				return;
			}
			foreach (DataColumn column in tableSource.Columns)
			{
				if (self.Columns.Contains(column.ColumnName))
				{
					// Only row 0 of self is overwritten; a value that cannot be converted to
					// self's column type throws here.
					self.Rows[0][column.ColumnName] = tableSource.Rows[0][column.ColumnName];
				}
			}
		}

		/// <summary>
		/// pageIndex starts at zero; with 25 rows and pageSize 10, page 2 gives start 20 and end
		/// min(30, 25) = 25, so 5 rows, and page 3 starts at 30 and returns an empty array.
		/// </summary>
		public static DataRow[] GetPageRows(this DataTable table, int pageIndex, int pageSize)
		{
			int start = pageIndex * pageSize;
			int end = Math.Min(start + pageSize, table.Rows.Count);

			// Rows are not checked with CanAccess, so Deleted rows count toward paging and are
			// returned.
			if (start >= table.Rows.Count) return Array.Empty<DataRow>();
			if (pageIndex < 0) return Array.Empty<DataRow>();
			return table.Rows.Cast<DataRow>().Skip(start).Take(end - start).ToArray();
		}


		public static List<Dictionary<string, object>> TableToList(this DataTable dt)
		{
			// Each live row becomes a name-to-value dictionary; DBNull values are left out, so the
			// dictionaries of different rows can have different key sets.
			var rowsdt = dt.AsEnumerable().Where(r => CanAccess(r)).Select(r => r.Table.Columns.Cast<DataColumn>().Select(c => new KeyValuePair<string, object>(c.ColumnName, r[c.Ordinal])).Where(kvp => kvp.Value != null && kvp.Value != DBNull.Value).ToDictionary(z => z.Key, z => z.Value)).ToList();

			return rowsdt;
		}

		/// <summary>
		/// Trả về danh sách chuỗi trong dấu nháy, phân cách theo delimiter
		/// 
		/// </summary>
		/// <param name="items"></param>
		/// <param name="delimiter"></param>
		/// <returns></returns>
		public static string GetValueList(this IEnumerable<string> items, string delimiter = ",")
		{
			// SortedSet sorts the values and drops duplicates, e.g. ["b","a","b"] gives "'a','b'",
			// and no usable items give "".
			SortedSet<string> lstvals = new SortedSet<string>();
			foreach (var item in items)
			{
				if (!string.IsNullOrEmpty(item))
				{
					// Single quotes are doubled for SQL literal quoting, so O'Neil becomes
					// 'O''Neil'.
					lstvals.Add("'" + item.Replace("'", "''") + "'");
				}
			}
			return string.Join(delimiter, lstvals);
		}

		/// <summary>
		/// dùng trong các where in mã hàng, mã kh v.v
		/// nếu 1 mã có ' ' sẽ bỏ dòng đó đi
		/// </summary>
		/// <param name="dtItem"></param>
		/// <param name="fieldToJoin"></param>
		/// <param name="delimiter"></param>
		/// <returns></returns>
		public static string GetValueList(this DataTable dtItem, string fieldToJoin, string delimiter = ",")
		{
			// The same quoted, sorted and de-duplicated list as the string overload, but taken
			// from one column of the live rows.
			SortedSet<string> lstvals = new SortedSet<string>();
			foreach (DataRow dr in dtItem.Rows)
			{
				if (!CanAccess(dr))
				{
					continue;
				}
				// Only values that come out empty from Fields.ToText are skipped; DBNull is read
				// as "".
				string str = Fields.ToText(dr[fieldToJoin], "");
				if (!string.IsNullOrEmpty(str))
				{

					lstvals.Add("'" + str.Replace("'", "''") + "'");
				}
			}
			return string.Join(delimiter, lstvals);
		}

		///// <summary>
		///// join string theo fieldtojoin cách nhau bởi dấu ngăn cách
		///// </summary>
		///// <param name="dtItem"></param>
		///// <param name="fieldToJoin"></param>
		///// <param name="delimiter"></param>
		///// <returns></returns>
		public static string Join(this DataTable dtItem, string fieldToJoin, string delimiter = ",")
		{
			// Same as GetValueList without the quotes: live rows, non-empty text, sorted and
			// de-duplicated, and "" when nothing is left.
			SortedSet<string> lstvals = new SortedSet<string>();
			foreach (DataRow dr in dtItem.Rows)
			{
				if (!CanAccess(dr))
				{
					continue;
				}
				string str = Fields.ToText(dr[fieldToJoin], "");
				if (string.IsNullOrEmpty(str)) continue;
				lstvals.Add(str);
			}
			if (lstvals.Count > 0)
			{
				return string.Join(delimiter, lstvals);
			}
			return "";
		}

		/// <summary>
		/// Returns, for each column, a pipe list of 1-based row numbers paired with values; for
		/// rows (A,5),(B,7) in columns Code and Qty it gives Code "1|A|2|B" and Qty "1|5|2|7".
		/// </summary>
		public static Dictionary<string, string> BuildParams(this DataTable dt)
		{
			if (dt == null || dt.Rows.Count < 1) return new Dictionary<string, string>();
			Dictionary<string, LinkedList<string>> tmp = new Dictionary<string, LinkedList<string>>();
			foreach (DataColumn col in dt.Columns)
			{
				tmp[col.ColumnName] = new LinkedList<string>();
			}
			// The counter starts at 1 and rises once per row, so the same number tags the value of
			// one row in every column string.
			int index = 1;
			foreach (DataRow dr in dt.Rows)
			{
				foreach (DataColumn col in dt.Columns)
				{
					tmp[col.ColumnName].AddLast((index).ToString() ?? "");
					tmp[col.ColumnName].AddLast(dr[col.ColumnName]?.ToString() ?? "");
				}
				index++;
			}
			Dictionary<string, string> results = new Dictionary<string, string>();
			foreach (var key in tmp)
			{
				results[key.Key] = string.Join("|", key.Value);
			}
			return results;
		}
		/// <summary>
		/// Distinct non-empty values of column, joined with "|", with no sorting applied; a null or
		/// empty table gives "".
		/// </summary>
		public static string WhereAllValue(this DataTable dt, string column = "Code")
		{
			if (dt == null || !(dt.Rows.Count > 0)) return "";

			HashSet<string> ids = new HashSet<string>();
			foreach (DataRow dataRow in dt.Rows)
			{
				// An exception on any row, such as a missing column or a Deleted row whose values
				// cannot be read, is swallowed and that row adds nothing.
				try
				{
					string Code = dataRow[column].ToString();

					if (!string.IsNullOrEmpty(Code))
					{
						ids.Add(Code);
					}
				}
				catch { }
			}
			return string.Join("|", ids);
		}

		/// <summary>
		/// Values are cast with Field&lt;T&gt;, which throws when the stored type does not fit T;
		/// for a reference or nullable T, DBNull appears once as null.
		/// </summary>
		public static HashSet<T> DistinctList<T>(this DataTable table, string col)
		{
			return new HashSet<T>(table.AsEnumerable().Select(row => row.Field<T>(col)));
		}
		public static HashSet<string> DistinctList(this DataTable table, string col)
		{
			// Reads through CoreCols.GetString and drops empty strings, so null and blank values
			// never appear in the set.
			return new HashSet<string>(table.AsEnumerable().Select(row => CoreCols.GetString(col, row)).Where(s => !string.IsNullOrEmpty(s)));
		}
		/// <summary>
		/// Returns row 0 and appends a blank row first if the table is empty; that new row is in
		/// the Added state, so it shows up as a change.
		/// </summary>
		public static DataRow FirstRow(this DataTable table)
		{
			if (table == null) return null;
			// This changes the caller's table even though the method only looks like a getter.
			if (table.Rows.Count <= 0) table.Rows.Add(table.NewRow());
			return table.Rows[0];
		}

		/// <summary>
		/// Reading current values of a Deleted row throws, so loops in this class test this before
		/// they read a row.
		/// </summary>
		public static bool CanAccess(this DataRow row)
		{
			return row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached;
		}

		/// <summary>
		/// Deleted rows are not counted here; only new or edited rows qualify.
		/// </summary>
		public static bool HasChange(this DataRow row)
		{
			return row != null && (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified);
		}



		/// <summary>
		/// Sums a grid column over data rows only, skipping the fixed header rows, the footer rows
		/// and node rows; any exception gives 0 and drops the partial sum.
		/// </summary>
		public static double SumGrid(this AdaGrid g, string colName)
		{
			try
			{
				// Starts below the fixed header rows, e.g. with Fixed 1, Count 12 and one footer
				// description the loop covers rows 1 to 10.
				int r = g.Rows.Fixed;
				double s = 0d;
				int irowFooters = 0;
				if (g.Footers != null && g.Footers.Descriptions != null)
				{
					irowFooters = g.Footers.Descriptions.Count;
				}
				// Footer rows are assumed to be the last Footers.Descriptions.Count rows of the
				// grid.
				int mRowIndex = g.Rows.Count - irowFooters;

				while (r < mRowIndex)
				{
					// Node rows are skipped so that group rows are not added on top of the rows
					// beneath them.
					if (!g.Rows[r].IsNode)
					{
						s = s + CoreCols.GetDouble(colName, g, r);
					}
					r++;
				}

				// The sum is returned without rounding, unlike Sum_Col.
				return s;

			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// A null table, no rows or an unknown column gives 0; an empty expr sums every live row,
		/// and a non-empty expr is a filter passed to DataTable.Compute.
		/// </summary>
		public static double Sum_Col(this DataTable dt, string ColName, string expr = "")
		{
			double sum = 0;
			if (dt == null || dt.Rows.Count <= 0 || !dt.Columns.Contains(ColName))
			{
				return sum;
			}

			//Xem như là tính tổng tất cả và tất cả là expr
			if (string.IsNullOrEmpty(expr))
				try
				{
					//tinh tong tat ca
					foreach (DataRow dr in dt.Rows)
					{
						if (dr.CanAccess()) sum = sum + Fields.ToDouble(dr[ColName], 0.0);
					}
				}
				catch (Exception ex)
				{
					LogError(ex);
				}
			else
				try
				{
					sum = Fields.ToDouble(dt.Compute("Sum(" + ColName + ")", expr), 0);
				}
				catch (Exception ex)
				{
					LogError(ex);
				}
			// Negative sums are returned unrounded, e.g. with RoundNumber 0 the sum -2.5 stays
			// -2.5 while 2.5 becomes 3.
			if (sum < 0)
			{
				return sum;
			}
			// Rounds to ThamSoHeThong.RoundNumber decimal places, with midpoint values rounded
			// away from zero.
			return Math.Round(sum, ThamSoHeThong.RoundNumber, MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// Sums by column position over live rows; with no null or column guard, a null table
		/// throws inside the try and 0 is returned after logging.
		/// </summary>
		public static double Sum_Col(this DataTable dt, int ColIndex)
		{
			double sum = 0;
			try
			{
				foreach (DataRow dr in dt.Rows)
				{
					if (dr.CanAccess()) sum = sum + Fields.ToDouble(dr[ColIndex], 0.0);
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
			if (sum < 0)
			{
				return sum;
			}
			return Math.Round(sum, ThamSoHeThong.RoundNumber, MidpointRounding.AwayFromZero);
		}




		public static bool IsEmpty(this DataTable dt)
		{
			return dt == null || dt.Rows.Count <= 0;
		}

		/// <summary>
		/// Lấy các bản ghi có trạng thái là added hoặc modified ,lưu vào list
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>

		public static List<Dictionary<string, object>> GetChanges(DataTable dt)
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			if (dt == null)
			{
				return list;
			}

			// One dictionary is added for every row, including Unchanged and Deleted rows, which
			// give empty dictionaries, so list index i matches dt.Rows index i.
			foreach (DataRow row in dt.Rows)
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				if (row.RowState == DataRowState.Modified)
				{
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						// Compares boxed values with Equals, so only the columns that were edited
						// are kept, e.g. Qty changed from 5 to 7 gives {"Qty": 7}.
						if (!row[i, DataRowVersion.Current].Equals(row[i, DataRowVersion.Original]))
						{
							dict[dt.Columns[i].ColumnName] = row[dt.Columns[i].ColumnName];
						}
					}
				}
				else if (row.RowState == DataRowState.Added)
				{
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						// A new row has no original version, so every non-DBNull column is
						// reported.
						if (row[dt.Columns[i].ColumnName] != DBNull.Value)
						{
							dict[dt.Columns[i].ColumnName] = row[dt.Columns[i].ColumnName];
						}
					}
				}
				list.Add(dict);
			}
			return list;
		}



		/// <summary>
		/// Returns the raw values of the live rows in row order, skipping DBNull and keeping
		/// duplicates.
		/// </summary>
		public static List<object> GetColumnValues(this DataTable dt, string columnName)
		{
			List<object> list = new List<object>();
			if (dt == null)
			{
				return list;
			}
			foreach (DataRow dataRow in dt.Rows)
			{
				if (!dataRow.CanAccess()) { continue; }
				object obj = dataRow[columnName];
				if (!DBNull.Value.Equals(obj))
				{
					list.Add(obj);
				}
			}
			return list;
		}


		/// <summary>
		/// Collects the original ID of each deleted row, and of each modified row whose ID was
		/// blanked, as a comma list; e.g. ID 12 deleted and ID 15 cleared gives "12,15". The table
		/// needs an "ID" column.
		/// </summary>
		public static string GetIDDel(this DataTable dt)
		{
			HashSet<string> lstid = new HashSet<string>();
			DataTable tblChange = dt.GetChanges();
			if (tblChange == null)
			{
				return "";
			}
			//show for Datatable changes 
			foreach (DataRow row in tblChange.Rows)
			{

				// The current ID can be read only on Modified rows; Deleted rows have only an
				// original version, so they are handled on their own with DataRowVersion.Original.
				if (row.RowState == DataRowState.Modified && string.IsNullOrEmpty(row["ID", DataRowVersion.Current].ToString()) == true)
				{
					lstid.Add(row["ID", DataRowVersion.Original].ToString());
				}
				if (row.RowState == DataRowState.Deleted)
				{
					lstid.Add(row["ID", DataRowVersion.Original].ToString());
				}

			}
			return string.Join(",", lstid);

		}

		/// <summary>
		/// Lists the columns that hold a value in at least one changed row; columns named in
		/// colnotset are skipped.
		/// </summary>
		public static string GetColNotNull(this DataTable dt, string colnotset = "")
		{
			if (dt == null) return "";

			HashSet<string> lstitem = new HashSet<string>();
			DataTable tblChange = dt.GetChanges();
			if (tblChange == null)
			{
				return "";
			}
			foreach (DataRow row in dt.GetChanges().Rows)
			{
				for (int j = 0; j < dt.Columns.Count; j++)
				{
					// colnotset is matched as a substring, so colnotset "CodeName" also skips a
					// column named "Code".
					if (!string.IsNullOrEmpty(colnotset) && colnotset.Contains(dt.Columns[j].ColumnName)) { continue; }
					if (row[j] == DBNull.Value)
					{
						continue;
					}
					// Each of the three branches adds the column, so every non-DBNull value in a
					// changed row lists its column.
					Type type = row[j].GetType();
					if ((type == typeof(string)) && !StringUtils.IsNullOrEmpty(row[j].ToString()))
					{
						lstitem.Add(dt.Columns[j].ColumnName);
					}
					else if ((type == typeof(float) || type == typeof(int) || type == typeof(double)) && Fields.ToDouble(row[j], 0) > 0)
					{
						lstitem.Add(dt.Columns[j].ColumnName);
					}
					else
					{
						lstitem.Add(dt.Columns[j].ColumnName);
					}
				}
			}
			return string.Join(",", lstitem);


		}



		/// <summary>
		/// The select list of a table to write back: the key, then every column not named in
		/// exclude (",Col1,Col2," as the callers write it), comma-joined.
		/// </summary>
		public static string GetColsInfo(DataTable dt, string exclude, string key)
		{
			return string.Join(",", ColsToWrite(dt, exclude, key, false));
		}

		/// <summary>
		/// As GetColsInfo, but only the columns that a changed row alters: a value in an added row,
		/// a value differing from the original in a modified row. The key is always listed.
		/// </summary>
		public static string GetColChanges(DataTable dt, string exclude, string key)
		{
			return string.Join(",", ColsToWrite(dt, exclude, key, true));
		}

		/// <summary>
		/// The key comes first when it is non-empty; a null table returns just the key, and the key
		/// column is not listed a second time.
		/// </summary>
		static List<string> ColsToWrite(DataTable dt, string exclude, string key, bool changedOnly)
		{
			List<string> cols = new List<string>();
			if (!string.IsNullOrEmpty(key)) cols.Add(key);
			if (dt == null) return cols;
			// Trimming the commas and wrapping the rest in commas makes "Col1,Col2" and
			// ",Col1,Col2," both become ",col1,col2,".
			string skip = "," + (exclude ?? "").Trim(',').ToLower() + ",";
			foreach (DataColumn col in dt.Columns)
			{
				// A name is skipped only on an exact match between commas, ignoring case, so
				// excluding Col1 also excludes COL1 but leaves Col10 in.
				if (StringUtils.IsEqual(col.ColumnName, key) || skip.Contains("," + col.ColumnName.ToLower() + ",")) continue;
				// In changed-only mode a column is listed only if at least one row alters it, as
				// decided by IsColChanged.
				if (changedOnly && !IsColChanged(dt, col)) continue;
				cols.Add(col.ColumnName);
			}
			return cols;
		}

		/// <summary>
		/// Scans the rows until the first one that alters col; Unchanged and Deleted rows are never
		/// counted.
		/// </summary>
		static bool IsColChanged(DataTable dt, DataColumn col)
		{
			foreach (DataRow row in dt.Rows)
			{
				// In a new row, any non-DBNull value counts as a change.
				if (row.RowState == DataRowState.Added && row[col] != DBNull.Value) return true;
				// Static object.Equals compares the boxed original and current values and handles
				// nulls, so a value edited back to its original does not count.
				if (row.RowState == DataRowState.Modified && !Equals(row[col, DataRowVersion.Original], row[col, DataRowVersion.Current])) return true;
			}
			return false;
		}

		/// <summary>
		/// Only string-typed columns, minus the one named "STT" (compared through
		/// StringUtils.IsEqual).
		/// </summary>
		public static List<string> GetFilterColumns(this DataTable dt)
		{
			if (dt == null)
			{
				return new List<string>();
			}
			List<string> list = new List<string>();
			foreach (DataColumn dataColumn in dt.Columns)
			{
				if (!StringUtils.IsEqual("STT", dataColumn.ColumnName) && dataColumn.DataType == typeof(string))
				{
					list.Add(dataColumn.ColumnName);
				}
			}
			return list;
		}



		public static List<string> GetColumnNames(this DataTable dt)
		{
			if (dt == null)
			{
				return new List<string>();
			}
			List<string> list = new List<string>();
			foreach (DataColumn dataColumn in dt.Columns)
			{
				if (!StringUtils.IsEqual("STT", dataColumn.ColumnName))
				{
					list.Add(dataColumn.ColumnName);
				}
			}
			return list;
		}

		/// <summary>
		/// A null table gives a new DataColumn that belongs to no table; an existing column is
		/// returned unchanged even if t names another type, and no t gives a string column.
		/// </summary>
		public static DataColumn AddColumn(this DataTable dt, string colName, Type t = null)
		{
			DataColumn res;
			if (dt == null)
			{
				res = new DataColumn();
			}
			else
			{
				// Looking up the column by name first makes repeated calls return the same column
				// instead of throwing DuplicateNameException.
				if (dt.Columns.Contains(colName))
				{
					res = dt.Columns[colName];
				}
				else if (null == t)
				{
					res = dt.Columns.Add(colName);
				}
				else
				{
					res = dt.Columns.Add(colName, t);
				}
			}
			return res;
		}

		public static void RenameColumn(this DataTable dt, string OldColumnName, string NewColumnName)
		{
			if (dt == null || StringUtils.IsNullOrEmpty(OldColumnName)) return;
			if (dt.Columns.Contains(OldColumnName))
			{
				dt.Columns[OldColumnName].ColumnName = NewColumnName;
			}
		}


		/// <summary>
		/// Adds the column only when it is missing; dfValue becomes the DefaultValue, converted to
		/// the column type, and is ignored for types other than bool, int, double and string.
		/// </summary>
		public static void AddColumnDf(this DataTable dt, string colName, Type t = null, object dfValue = null)
		{
			if (dt == null)
			{
				return;
			}
			if (dt.Columns.Contains(colName))
			{
				return;
			}
			var column = new DataColumn();
			column.ColumnName = colName;
			if (null != t)
			{
				column.DataType = t;
			}
			// With no t the DataType stays string, so dfValue goes through ToText.
			if (dfValue != null)
			{
				if (column.DataType == typeof(bool)) column.DefaultValue = dfValue.ToBool(false);
				else if (column.DataType == typeof(int)) column.DefaultValue = dfValue.ToInt(0);
				else if (column.DataType == typeof(double)) column.DefaultValue = dfValue.ToDouble(0);
				else if (column.DataType == typeof(string)) column.DefaultValue = dfValue.ToText("");
			}
			dt.Columns.Add(column);
		}

		public static void RemoveColumn(this DataTable dt, params string[] colNames)
		{
			if (dt == null || colNames.Length <= 0)
			{
				return;
			}
			foreach (string col in colNames)
			{
				if (dt.Columns.Contains(col)) dt.Columns.Remove(col);
			}
		}


		/// <summary>
		/// Stops at the first live row whose cell matches strID according to CoreCols.Is; an empty
		/// table gives lastRow -1, the loop never runs and the result is false.
		/// </summary>
		public static bool KiemTraTrungMa(DataTable dt, int ColIndex, string strID)
		{
			bool flag = false;
			int num = 0;
			// A cell holding DBNull is compared as "", because DBNull.ToString is empty.
			int lastRow = checked(dt.Rows.Count - 1);
			int rowIndex = num;
			while (rowIndex <= lastRow)
			{
				if (dt.Rows[rowIndex].CanAccess() && CoreCols.Is(strID, dt.Rows[rowIndex][ColIndex].ToString()))
				{
					flag = true;
					break;
				}
				rowIndex = checked(rowIndex + 1);
			}
			return flag;
		}

		public static bool KiemTraTrungMa(DataTable dt, string ColName, string strID)
		{
			bool flag = false;
			int num = 0;
			int lastRow = checked(dt.Rows.Count - 1);
			int rowIndex = num;
			while (rowIndex <= lastRow)
			{
				if (dt.Rows[rowIndex].CanAccess() && CoreCols.Is(strID, dt.Rows[rowIndex][ColName].ToString()))
				{
					flag = true;
					break;
				}
				rowIndex = checked(rowIndex + 1);
			}
			return flag;
		}




		/// <summary>
		/// Column names in table order, minus the names in colRemove; List.Remove is exact and
		/// case-sensitive and removes one copy, and unknown names are ignored.
		/// </summary>
		public static List<string> GetColumns(this DataTable dt, params string[] colRemove)
		{
			List<string> res = new List<string>();
			if (dt == null)
			{
				return res;
			}
			foreach (DataColumn dataColumn in dt.Columns)
			{
				res.Add(dataColumn.ColumnName);
			}
			if (colRemove.Length != 0)
			{
				foreach (string item in colRemove)
				{
					// The names in colRemove are removed from the result list only; the table
					// keeps its columns.
					res.Remove(item);
				}
			}
			return res;
		}

		public static List<string> GetColumns(this DataRow dt, params string[] colRemove)
		{
			List<string> res = new List<string>();
			if (dt == null)
			{
				return res;
			}
			foreach (DataColumn dataColumn in dt.Table.Columns)
			{
				res.Add(dataColumn.ColumnName);
			}
			if (colRemove.Length != 0)
			{
				foreach (string item in colRemove)
				{
					res.Remove(item);
				}
			}
			return res;
		}

		/// <summary>
		/// Clone copies the full schema, so the new table has every source column even when cols
		/// names only a few; the columns not copied keep their defaults.
		/// </summary>
		public static DataTable CopyColumns(DataTable source, params string[] cols)
		{
			// All copied rows are added as new rows, so the copy reports every row as Added
			// whatever the source row states were.
			DataTable newtable = source.Clone();
			// With no names given, every column value is copied.
			if (cols.Length == 0)
			{
				foreach (DataRow dataRow in source.Rows)
				{
					DataRow drTaget = newtable.NewRow();
					foreach (DataColumn dataColumn in source.Columns)
					{
						drTaget[dataColumn.ColumnName] = dataRow[dataColumn.ColumnName];
					}
					newtable.Rows.Add(drTaget);
				}
			}
			else
			{
				// Only the named columns are filled; a name missing from the source throws.
				foreach (DataRow dataRow in source.Rows)
				{
					DataRow drTaget = newtable.NewRow();
					foreach (string dataColumn in cols)
					{
						drTaget[dataColumn] = dataRow[dataColumn];
					}
					newtable.Rows.Add(drTaget);
				}
			}
			return newtable;
		}

		/// <summary>
		/// False for a null table or a table with no changes; true when only some rows are changed;
		/// when every row is changed, compares each row's text with its original version.
		/// </summary>
		public static bool HasChanged(this DataTable dt)
		{
			if (dt == null || dt.GetChanges() == null)
			{
				return false;
			}
			DataTable tbchanges = dt.GetChanges();
			// GetChanges returns only the Added, Modified and Deleted rows, so a count below the
			// table's means at least one row is untouched.
			if (tbchanges.Rows.Count != dt.Rows.Count)
			{
				return true;
			}
			//check values
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				DataRow rowFirstTb = dt.Rows[i];
				DataRow rowSecondTb = tbchanges.Rows[i];
				foreach (DataColumn column in dt.Columns)
				{
					// Rows with no original version are compared with themselves, so a table whose
					// rows are all new and never accepted reports false here.
					if (!Fields.ToText(rowFirstTb[column.ColumnName], "").Equals(Fields.ToText(rowSecondTb.HasVersion(DataRowVersion.Original) ? rowSecondTb[column.ColumnName, DataRowVersion.Original] : rowSecondTb[column.ColumnName], "")))
					{
						return true;
					}
				}
			}
			return false;
		}

		public static bool CheckStateEdit(string id1, string id2, string loaict, string userid)
		{

			// All four inputs are sent as NVarChar; the call returns the output parameter's value
			// as a string.
			string scalar = Db.ProcNonQuery_OutParam("sys_CheckStateEdit", "@exists",
				"@LoaiCT", SqlDbType.NVarChar, loaict,
				"@ID1", SqlDbType.NVarChar, id1,
				"@ID2", SqlDbType.NVarChar, id2,
				"@UserID", SqlDbType.NVarChar, userid,
				"@exists", SqlDbType.Bit, ParameterDirection.Output
			);
			return Fields.ToBool(scalar, false);

		}

		/// <summary>
		/// Hàm xóa hoá đơn bán hàng
		/// </summary>
		/// <param name="tblInfo"></param>
		/// <param name="tblItem"></param>
		/// <param name="ID1"></param>
		public static void DeleteVoucher(string tblInfo, string tblItem, string ID1, Action onOk = null, Action<DbExecutor> inTran = null)
		{
			// Nothing runs without a header table name and an ID1; tblItem may be empty.
			if (string.IsNullOrEmpty(tblInfo) || string.IsNullOrEmpty(ID1)) return;
			// Header, item lines and link rows are marked Huy = 1 and not deleted, all through the
			// same db handle inside Db.ExecTran; errors go to Msg.DeleteError and success goes to
			// Msg.DeleteOk and then onOk.
			Db.ExecTran(
				 delegate (DbExecutor db)
				 {
					 string statement = "Update " + tblInfo + " set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where ID1=@ID1";
					 // The cancel time is passed as text from DateUtils.SqlValueTime(DateTime.Now)
					 // on the local clock, and the user comes from CurrentUser at this moment.
					 db.ExecNonQuery(statement, "@ID1", SqlDbType.NVarChar, ID1, "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now), "@UserHuy", SqlDbType.NVarChar, user);
					 if (!StringUtils.IsNullOrEmpty(tblItem))
					 {
						 string itemStatement = "Update " + tblItem + " set Huy = 1 where ID1=@ID1";
						 db.ExecNonQuery(itemStatement, "@ID1", SqlDbType.NVarChar, ID1);
					 }
					 //Huỷ chứng từ bị xuất hiện trong link chứng từ
					 string str = " UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1";
					 // Rows in S00T_LinkChungTu whose TID1 equals this ID1 are also marked Huy.
					 db.ExecNonQuery(str, "@ID1", SqlDbType.NVarChar, ID1);
					 // inTran gets the same db as the statements above, so extra work done in it
					 // belongs to the same ExecTran call.
					 inTran?.Invoke(db);
				 }, (Exception ex) => { Msg.DeleteError(ex); }, () =>
				 {
					 Msg.DeleteOk(ID1);
					 onOk?.Invoke();
				 }
			 );
		}

		/// <summary>
		/// Hard-deletes the rows with this ID1 from each table in Tables, one Db.ExecNonQuery call
		/// per table and outside ExecTran; an empty ID1 or no tables does nothing.
		/// </summary>
		public static void DeleteSoSach(string ID1, params string[] Tables)
		{
			if (string.IsNullOrEmpty(ID1))
			{
				return;
			}
			foreach (string table in Tables)
			{
				// The table name goes into the statement text as given; only ID1 is bound as a
				// parameter.
				Db.ExecNonQuery("Delete " + table + " where ID1=@ID1" , "@ID1", SqlDbType.NVarChar, ID1);
			}
		}

		/// <summary>
		/// Returns the first match of a DataTable.Select filter, or null when nothing matches; a
		/// filter that cannot be parsed is logged and also gives null.
		/// </summary>
		public static DataRow SelectOne(this DataTable mDt, string exp)
		{
			try
			{
				// Select with only a filter returns current rows, so Deleted rows are not matched.
				DataRow[] noteCode = mDt.Select(exp);
				return noteCode.Length != 0 ? noteCode[0] : null;
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}

		}
		public static string SelectOneReturnString(this DataTable mDt, string exp, string field)
		{
			try
			{
				// A null row from SelectOne is passed on to CoreCols.GetString; any exception
				// gives "".
				DataRow noteCode = SelectOne(mDt, exp);
				return CoreCols.GetString(field, noteCode);


			}
			catch
			{
				return "";
			}
		}
		public static double SelectOneReturnFloat(this DataTable mDt, string exp, string field)
		{
			try
			{
				DataRow noteCode = SelectOne(mDt, exp);
				return CoreCols.GetDouble(field, noteCode);
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Tim kiếm trên table các bản ghi phù hợp với điều kiện lọc
		/// </summary>
		/// <param name="mDt"></param>
		/// <param name="filter"></param>
		/// <returns></returns>
		public static DataRow[] Find(this DataTable mDt, string filter)
		{
			// A filter with no match returns an empty array, while a filter that throws returns
			// null, so callers must handle both.
			try
			{
				return mDt.Select(filter);
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}


		}


		/// <summary>
		/// A null table gives false; an empty colNames list gives true.
		/// </summary>
		public static bool IsAllColumnExist(this DataTable mDt, params string[] colNames)
		{

			if (mDt == null) return false;

			bool boColValid = true;
			try
			{

				if (mDt != null && mDt.Columns != null)
				{ //check valid columns name
					foreach (string name in colNames)
					{
						if (!mDt.Columns.Contains(name))
						{
							boColValid = false;
							break;
						}
					}
				}

				else
				{ boColValid = false; }
			}
			catch (Exception ex)
			{
				LogError(ex);
				return false;
			}
			return boColValid;


		}

		public static DataRow SelectByText(this DataTable dt, string field, string textToFind)
		{
			DataRow result;
			try
			{
				// Builds field = 'text' with textToFind placed inside the quotes as given; a
				// filter Select cannot parse is logged and gives null.
				DataRow[] filteredRows = dt.Select(field + " = '" + textToFind + "'");
				if (filteredRows.Length == 0)
				{
					result = null;
				}
				else
				{
					result = filteredRows[0];
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
				result = null;
			}
			return result;
		}
		public static DataRow SelectOne(this DataTable dt, string field, object obj)
		{
			try
			{
				// obj goes in through its ToString with no quotes, so numbers work as literals,
				// e.g. "ID = 5", while a string value must already carry its quotes, e.g. "'A01'".
				DataRow[] foundRows = dt.Select(string.Format("{0} = {1}", field, obj));
				if (foundRows.Length == 0)
				{
					return null;
				}
				return foundRows[0];
			}
			catch (Exception ex)
			{
				LogError(ex);
				return null;
			}
		}

		/// <summary>
		/// Same as Join but with ";" as the default separator: live rows, sorted, de-duplicated and
		/// non-empty.
		/// </summary>
		public static string JoinValue(this DataTable dtItem, string fieldToJoin, string delimiter = ";")
		{
			SortedSet<string> lstvals = new SortedSet<string>();
			foreach (DataRow dr in dtItem.Rows)
			{
				if (!dr.CanAccess())
				{
					continue;
				}
				string str = Fields.ToText(dr[fieldToJoin], "");
				if (!string.IsNullOrEmpty(str))
				{
					lstvals.Add(str);
				}
			}
			return string.Join(delimiter, lstvals);
		}


		/// <summary>
		/// Delete detaches an Added row and shrinks Rows, but only marks other rows Deleted, so the
		/// index handling below has to deal with both cases.
		/// </summary>
		public static void RemoveRows(this DataTable dtItem)
		{
			if (dtItem == null) return;
			int mcolCount = dtItem.Rows.Count - 1;
			// The upper bound is fixed from the starting row count, and the body moves i by hand
			// after each delete.
			for (int i = 0; i <= mcolCount; i = checked(i + 1))
			{
				if (dtItem.Rows[i].CanAccess())
				{
					// The index is stepped back right after a delete, so the same position is
					// visited again when the row there was removed.
					dtItem.Rows[i].Delete();
					i = checked(i - 1);
					if (dtItem.Rows.Count != 0)
					{
						int num = checked(i + 1);
						int num2 = checked(dtItem.Rows.Count - 1);
						// Moves i to the last Deleted or Detached row found after it, so rows
						// already marked are stepped over; with three Unchanged rows, all three
						// end up Deleted and the loop exits at i = 2.
						for (int j = num; j <= num2; j = checked(j + 1))
						{
							if (dtItem.Rows[j].RowState == DataRowState.Deleted | dtItem.Rows[j].RowState == DataRowState.Detached) i = j;
						}
						// Once i points at the last row, nothing is left to visit.
						if (i == checked(dtItem.Rows.Count - 1)) break;
					}
					else
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Deletes the live rows whose col is DBNull or blank; an unknown column does nothing.
		/// </summary>
		public static void RemoveRowSpace(this DataTable dtItem, string col)
		{
			if (dtItem == null || !dtItem.Columns.Contains(col)) return;
			// Going backwards keeps the indexes still to be visited valid when Delete removes an
			// Added row outright.
			for (int i = dtItem.Rows.Count - 1; i >= 0; i--)
			{
				if (dtItem.Rows[i].CanAccess() && (DBNull.Value.Equals(dtItem.Rows[i][col]) || StringUtils.IsNullOrEmpty(Fields.ToText(dtItem.Rows[i][col], ""))))
				{
					dtItem.Rows[i].Delete();
				}
			}
		}

		/// <summary>
		/// Deletes rows where col is DBNull or its text equals valCol exactly; it loops backwards
		/// for the same reason as RemoveRowSpace.
		/// </summary>
		public static void RemoveRow(this DataTable dtItem, string col, string valCol)
		{
			if (dtItem == null) return;
			for (int i = dtItem.Rows.Count - 1; i >= 0; i--)
			{
				if (DBNull.Value.Equals(dtItem.Rows[i][col]) || Fields.ToText(dtItem.Rows[i][col], "") == valCol)
				{
					dtItem.Rows[i].Delete();
				}
			}
		}

		/// <summary>
		/// For a USD currency the amount is spelled by the SQL function dbo.fuDocSoThanhChu after
		/// NumUtils.RoundSoTien; otherwise DocSoRaChu2 spells it locally.
		/// </summary>
		public static string TranslateToText(object num)
		{
			double tien = Fields.ToDouble(num, 0);
			// The comparison with "USD" is exact and case-sensitive.
			if (ThamSoHeThong.DongTienNguyenTe == "USD")
			{
				string sqlDocSo = string.Format("SELECT dbo.fuDocSoThanhChu({0},'USD')", NumUtils.RoundSoTien(tien));
				return Db.QueryScalar(sqlDocSo).ToString();
			}
			else
			{
				// The sign is dropped and fractions are rounded up, e.g. -1234.2 becomes 1235
				// before it is spelled.
				tien = Math.Ceiling(Math.Abs(tien));
				return DocSoRaChu2(tien);
			}


		}
		/// <summary>
		/// Spells a whole number of up to 12 digits from its decimal text; longer text gives "",
		/// and text holding anything other than digits (a sign, a decimal point, an exponent) makes
		/// int.Parse throw, so callers pass a non-negative whole number.
		/// </summary>
		public static string DocSoRaChu2(double num)
		{
			// Word for each digit, indexed by the digit's value 0 to 9.
			string[] so = new string[] { "Không", "Một", "Hai", "Ba", "Bốn", "Năm", "Sáu", "Bảy", "Tám", "Chín" };
			// Chuyển số thành chuỗi
			string str = num.ToString() ?? "";
			string retstr;
			// The limit counts characters of num.ToString(), so 12 digits is the largest amount
			// spelled.
			if (str.Length > 12)
			{
				retstr = "";
			}
			else
			{
				retstr = "";
				// Chuyển chuỗi thành mảng
				int[] mangso = new int[checked(str.Length - 1 + 1)];
				int j = 0;
				int m = checked(str.Length - 1);
				int i = j;
				while (i <= m)
				{
					// One array entry per character, most significant digit first.
					mangso[i] = int.Parse(str.Substring(i, 1));
					i = checked(i + 1);
				}
				// Each case reads the digits in groups of three from the left as hundreds, tens
				// and units, and adds the scale literal after each group that is not all zeros;
				// case 1 alone turns 0 into so[0].
				switch (mangso.Length)
				{
					case 1:
						{
							retstr = so[mangso[0]];
							break;
						}

					case 2:
						{
							// A tens digit of 1 uses " Mười", any other uses the digit word plus "
							// Mươi"; this form starts with a space, so two-digit results begin
							// with one.
							retstr = ((mangso[0] != 1) ? (retstr + " " + so[mangso[0]] + " Mươi") : (retstr + " Mười"));
							if (mangso[1] != 0)
							{
								// A units digit of 1 becomes " Mốt" only after a tens digit other
								// than 1, e.g. 21 gives " Hai Mươi Mốt", while 11 uses so[1].
								retstr = ((mangso[1] != 1) ? (retstr + " " + so[mangso[1]]) : ((mangso[0] == 1) ? (retstr + " " + so[mangso[1]]) : (retstr + " Mốt")));
							}
							break;
						}

					// Three digits: the hundreds word, then " Lẻ" when the tens digit is 0 and the
					// units digit is not, e.g. 105 gives "Một Trăm Lẻ Năm".
					case 3:
						{
							retstr = retstr + so[mangso[0]] + " Trăm";
							if (mangso[1] == 0 && mangso[2] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[1] != 0)
							{
								retstr = ((mangso[1] != 1) ? (retstr + " " + so[mangso[1]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[2] != 0)
							{
								// After a tens digit of 0 or 1, a units 1 keeps its digit word, so
								// 101 ends in so[1] and not " Mốt".
								retstr = ((mangso[2] != 1) ? (retstr + " " + so[mangso[2]]) : ((mangso[1] == 1 || mangso[1] == 0) ? (retstr + " " + so[mangso[2]]) : (retstr + " Mốt")));
							}
							break;
						}

					// Four digits: the lead digit with " Nghìn", then the last three as a hundreds
					// group, e.g. 1005 gives "Một Nghìn Không Trăm Lẻ Năm".
					case 4:
						{
							retstr = retstr + so[mangso[0]] + " Nghìn";
							// The hundreds word is written even for a hundreds digit 0 when the
							// group is non-zero, and left out when the whole group is 000.
							if (mangso[1] != 0 || mangso[2] != 0 || mangso[3] != 0)
							{
								retstr = retstr + " " + so[mangso[1]] + " Trăm";
							}
							if (mangso[2] == 0 && mangso[3] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[2] != 0)
							{
								retstr = ((mangso[2] != 1) ? (retstr + " " + so[mangso[2]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[3] != 0)
							{
								retstr = ((mangso[3] != 1) ? (retstr + " " + so[mangso[3]]) : ((mangso[2] == 1 || mangso[2] == 0) ? (retstr + " " + so[mangso[3]]) : (retstr + " Mốt")));
							}
							break;
						}

					// Five and six digits build the leading two- or three-digit group the same way
					// as cases 2 and 3, then add " Nghìn" and the last three digits.
					case 5:
						{
							string thousandsText = ((mangso[0] != 1) ? (retstr + " " + so[mangso[0]] + " Mươi") : (retstr + " Mười"));
							if (mangso[1] != 0)
							{
								thousandsText = ((mangso[1] != 1) ? (thousandsText + " " + so[mangso[1]]) : ((mangso[0] == 1) ? (thousandsText + " " + so[mangso[1]]) : (thousandsText + " Mốt")));
							}
							retstr = thousandsText + " Nghìn";
							if (mangso[2] != 0 || mangso[3] != 0 || mangso[4] != 0)
							{
								retstr = retstr + " " + so[mangso[2]] + " Trăm";
							}
							if (mangso[3] == 0 && mangso[4] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[3] != 0)
							{
								retstr = ((mangso[3] != 1) ? (retstr + " " + so[mangso[3]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[4] != 0)
							{
								retstr = ((mangso[4] != 1) ? (retstr + " " + so[mangso[4]]) : ((mangso[3] == 1 || mangso[3] == 0) ? (retstr + " " + so[mangso[4]]) : (retstr + " Mốt")));
							}
							break;
						}

					// The leading group is spelled into thousandsText before " Nghìn" is added,
					// and the last three digits follow.
					case 6:
						{
							string thousandsText = retstr + so[mangso[0]] + " Trăm";
							if (mangso[1] == 0 && mangso[2] != 0)
							{
								thousandsText += " Lẻ";
							}
							else if (mangso[1] != 0)
							{
								thousandsText = ((mangso[1] != 1) ? (thousandsText + " " + so[mangso[1]] + " Mươi") : (thousandsText + " Mười"));
							}
							if (mangso[2] != 0)
							{
								thousandsText = ((mangso[2] != 1) ? (thousandsText + " " + so[mangso[2]]) : ((mangso[1] == 1 || mangso[1] == 0) ? (thousandsText + " " + so[mangso[2]]) : (thousandsText + " Mốt")));
							}
							retstr = thousandsText + " Nghìn";
							if (mangso[3] != 0 || mangso[4] != 0 || mangso[5] != 0)
							{
								retstr = retstr + " " + so[mangso[3]] + " Trăm";
							}
							if (mangso[4] == 0 && mangso[5] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[4] != 0)
							{
								retstr = ((mangso[4] != 1) ? (retstr + " " + so[mangso[4]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[5] != 0)
							{
								retstr = ((mangso[5] != 1) ? (retstr + " " + so[mangso[5]]) : ((mangso[4] == 1 || mangso[4] == 0) ? (retstr + " " + so[mangso[5]]) : (retstr + " Mốt")));
							}
							break;
						}

					// Seven to nine digits add " Triệu" after the leading group; the middle group
					// gets " Nghìn" only when it is not 000, e.g. 1000000 gives "Một Triệu".
					case 7:
						{
							retstr = retstr + so[mangso[0]] + " Triệu";
							if (mangso[1] != 0 || mangso[2] != 0 || mangso[3] != 0)
							{
								retstr = retstr + " " + so[mangso[1]] + " Trăm";
							}
							if (mangso[2] == 0 && mangso[3] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[2] != 0)
							{
								retstr = ((mangso[2] != 1) ? (retstr + " " + so[mangso[2]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[3] != 0)
							{
								retstr = ((mangso[3] != 1) ? (retstr + " " + so[mangso[3]]) : ((mangso[2] == 1 || mangso[2] == 0) ? (retstr + " " + so[mangso[3]]) : (retstr + " Mốt")));
							}
							// This check keeps the middle scale word out when the three digits of
							// that group are all zero.
							if (mangso[1] != 0 || mangso[2] != 0 || mangso[3] != 0)
							{
								retstr += " Nghìn";
							}
							if (mangso[4] != 0 || mangso[5] != 0 || mangso[6] != 0)
							{
								retstr = retstr + " " + so[mangso[4]] + " Trăm";
							}
							if (mangso[5] == 0 && mangso[6] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[5] != 0)
							{
								retstr = ((mangso[5] != 1) ? (retstr + " " + so[mangso[5]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[6] != 0)
							{
								retstr = ((mangso[6] != 1) ? (retstr + " " + so[mangso[6]]) : ((mangso[5] == 1 || mangso[5] == 0) ? (retstr + " " + so[mangso[6]]) : (retstr + " Mốt")));
							}
							break;
						}

					case 8:
						{
							string millionsText = ((mangso[0] != 1) ? (retstr + " " + so[mangso[0]] + " Mươi") : (retstr + " Mười"));
							if (mangso[1] != 0)
							{
								millionsText = ((mangso[1] != 1) ? (millionsText + " " + so[mangso[1]]) : ((mangso[0] == 1) ? (millionsText + " " + so[mangso[1]]) : (millionsText + " Mốt")));
							}
							retstr = millionsText + " Triệu";
							if (mangso[2] != 0 || mangso[3] != 0 || mangso[4] != 0)
							{
								retstr = retstr + " " + so[mangso[2]] + " Trăm";
							}
							if (mangso[3] == 0 && mangso[4] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[3] != 0)
							{
								retstr = ((mangso[3] != 1) ? (retstr + " " + so[mangso[3]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[4] != 0)
							{
								retstr = ((mangso[4] != 1) ? (retstr + " " + so[mangso[4]]) : ((mangso[3] == 1 || mangso[3] == 0) ? (retstr + " " + so[mangso[4]]) : (retstr + " Mốt")));
							}
							if (mangso[2] != 0 || mangso[3] != 0 || mangso[4] != 0)
							{
								retstr += " Nghìn";
							}
							if (mangso[5] != 0 || mangso[6] != 0 || mangso[7] != 0)
							{
								retstr = retstr + " " + so[mangso[5]] + " Trăm";
							}
							if (mangso[6] == 0 && mangso[7] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[6] != 0)
							{
								retstr = ((mangso[6] != 1) ? (retstr + " " + so[mangso[6]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[7] != 0)
							{
								retstr = ((mangso[7] != 1) ? (retstr + " " + so[mangso[7]]) : ((mangso[6] == 1 || mangso[6] == 0) ? (retstr + " " + so[mangso[7]]) : (retstr + " Mốt")));
							}
							break;
						}

					case 9:
						{
							string millionsText = retstr + so[mangso[0]] + " Trăm";
							if (mangso[1] == 0 && mangso[2] != 0)
							{
								millionsText += " Lẻ";
							}
							else if (mangso[1] != 0)
							{
								millionsText = ((mangso[1] != 1) ? (millionsText + " " + so[mangso[1]] + " Mươi") : (millionsText + " Mười"));
							}
							if (mangso[2] != 0)
							{
								millionsText = ((mangso[2] != 1) ? (millionsText + " " + so[mangso[2]]) : ((mangso[1] == 1 || mangso[1] == 0) ? (millionsText + " " + so[mangso[2]]) : (millionsText + " Mốt")));
							}
							retstr = millionsText + " Triệu";
							if (mangso[3] != 0 || mangso[4] != 0 || mangso[5] != 0)
							{
								retstr = retstr + " " + so[mangso[3]] + " Trăm";
							}
							if (mangso[4] == 0 && mangso[5] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[4] != 0)
							{
								retstr = ((mangso[4] != 1) ? (retstr + " " + so[mangso[4]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[5] != 0)
							{
								retstr = ((mangso[5] != 1) ? (retstr + " " + so[mangso[5]]) : ((mangso[4] == 1 || mangso[4] == 0) ? (retstr + " " + so[mangso[5]]) : (retstr + " Mốt")));
							}
							if (mangso[3] != 0 || mangso[4] != 0 || mangso[5] != 0)
							{
								retstr += " Nghìn";
							}
							if (mangso[6] != 0 || mangso[7] != 0 || mangso[8] != 0)
							{
								retstr = retstr + " " + so[mangso[6]] + " Trăm";
							}
							if (mangso[7] == 0 && mangso[8] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[7] != 0)
							{
								retstr = ((mangso[7] != 1) ? (retstr + " " + so[mangso[7]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[8] != 0)
							{
								retstr = ((mangso[8] != 1) ? (retstr + " " + so[mangso[8]]) : ((mangso[7] == 1 || mangso[7] == 0) ? (retstr + " " + so[mangso[8]]) : (retstr + " Mốt")));
							}
							break;
						}

					// Ten to twelve digits lead with " Tỷ" and then spell three groups in turn
					// with " Triệu", " Nghìn" and no scale word.
					case 10:
						{
							// This literal ends with a space, so when the next group is non-zero
							// it is preceded by two spaces.
							retstr = retstr + so[mangso[0]] + " Tỷ ";
							if (mangso[1] != 0 || mangso[2] != 0 || mangso[3] != 0)
							{
								retstr = retstr + " " + so[mangso[1]] + " Trăm";
							}
							if (mangso[2] == 0 && mangso[3] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[2] != 0)
							{
								retstr = ((mangso[2] != 1) ? (retstr + " " + so[mangso[2]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[3] != 0)
							{
								retstr = ((mangso[3] != 1) ? (retstr + " " + so[mangso[3]]) : ((mangso[2] == 1 || mangso[2] == 0) ? (retstr + " " + so[mangso[3]]) : (retstr + " Mốt")));
							}
							if (mangso[1] != 0 || mangso[2] != 0 || mangso[3] != 0)
							{
								retstr += " Triệu";
							}
							if (mangso[4] != 0 || mangso[5] != 0 || mangso[6] != 0)
							{
								retstr = retstr + " " + so[mangso[4]] + " Trăm";
							}
							if (mangso[5] == 0 && mangso[6] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[5] != 0)
							{
								retstr = ((mangso[5] != 1) ? (retstr + " " + so[mangso[5]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[6] != 0)
							{
								retstr = ((mangso[6] != 1) ? (retstr + " " + so[mangso[6]]) : ((mangso[5] == 1 || mangso[5] == 0) ? (retstr + " " + so[mangso[6]]) : (retstr + " Mốt")));
							}
							if (mangso[4] != 0 || mangso[5] != 0 || mangso[6] != 0)
							{
								retstr += " Nghìn";
							}
							if (mangso[7] != 0 || mangso[8] != 0 || mangso[9] != 0)
							{
								retstr = retstr + " " + so[mangso[7]] + " Trăm";
							}
							if (mangso[8] == 0 && mangso[9] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[8] != 0)
							{
								retstr = ((mangso[8] != 1) ? (retstr + " " + so[mangso[8]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[9] != 0)
							{
								retstr = ((mangso[9] != 1) ? (retstr + " " + so[mangso[9]]) : ((mangso[8] == 1 || mangso[8] == 0) ? (retstr + " " + so[mangso[9]]) : (retstr + " Mốt")));
							}
							break;
						}

					case 11:
						{
							string billionsText = ((mangso[0] != 1) ? (retstr + " " + so[mangso[0]] + " Mươi") : (retstr + " Mười"));
							if (mangso[1] != 0)
							{
								billionsText = ((mangso[1] != 1) ? (billionsText + " " + so[mangso[1]]) : ((mangso[0] == 1) ? (billionsText + " " + so[mangso[1]]) : (billionsText + " Mốt")));
							}
							retstr = billionsText + " Tỷ";

							if (mangso[2] != 0 || mangso[3] != 0 || mangso[4] != 0)
							{
								retstr = retstr + " " + so[mangso[2]] + " Trăm";
							}
							if (mangso[3] == 0 && mangso[4] != 0)
							{
								retstr = retstr + " Lẻ";
							}
							else if (mangso[3] != 0)
							{
								retstr = ((mangso[3] != 1) ? (retstr + " " + so[mangso[3]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[4] != 0)
							{
								retstr = ((mangso[4] != 1) ? (retstr + " " + so[mangso[4]]) : ((mangso[3] == 1 || mangso[3] == 0) ? (retstr + " " + so[mangso[4]]) : (retstr + " Mốt")));
							}
							if (mangso[2] != 0 || mangso[3] != 0 || mangso[4] != 0)
							{
								retstr += " Triệu";
							}
							if (mangso[5] != 0 || mangso[6] != 0 || mangso[7] != 0)
							{
								retstr = retstr + " " + so[mangso[5]] + " Trăm";
							}
							if (mangso[6] == 0 && mangso[7] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[6] != 0)
							{
								retstr = ((mangso[6] != 1) ? (retstr + " " + so[mangso[6]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[7] != 0)
							{
								retstr = ((mangso[7] != 1) ? (retstr + " " + so[mangso[7]]) : ((mangso[6] == 1 || mangso[6] == 0) ? (retstr + " " + so[mangso[7]]) : (retstr + " Mốt")));
							}
							if (mangso[5] != 0 || mangso[6] != 0 || mangso[7] != 0)
							{
								retstr += " Nghìn";
							}
							if (mangso[8] != 0 || mangso[9] != 0 || mangso[10] != 0)
							{
								retstr = retstr + " " + so[mangso[8]] + " Trăm";
							}
							if (mangso[9] == 0 && mangso[10] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[9] != 0)
							{
								retstr = ((mangso[9] != 1) ? (retstr + " " + so[mangso[9]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[10] != 0)
							{
								retstr = ((mangso[10] != 1) ? (retstr + " " + so[mangso[10]]) : ((mangso[9] == 1 || mangso[9] == 0) ? (retstr + " " + so[mangso[10]]) : (retstr + " Mốt")));
							}
							break;
						}

					case 12:
						{
							string billionsText = retstr + so[mangso[0]] + " Trăm";

							if (mangso[1] == 0 && mangso[2] != 0)
							{
								billionsText += " Lẻ";
							}
							else if (mangso[1] != 0)
							{
								billionsText = ((mangso[1] != 1) ? (billionsText + " " + so[mangso[1]] + " Mươi") : (billionsText + " Mười"));
							}
							if (mangso[2] != 0)
							{
								billionsText = ((mangso[2] != 1) ? (billionsText + " " + so[mangso[2]]) : ((mangso[1] == 1 || mangso[1] == 0) ? (billionsText + " " + so[mangso[2]]) : (billionsText + " Mốt")));
							}
							retstr = billionsText + " Tỷ";
							if (mangso[3] != 0 || mangso[4] != 0 || mangso[5] != 0)
							{
								retstr = retstr + " " + so[mangso[3]] + " Trăm";
							}
							if (mangso[4] == 0 && mangso[5] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[4] != 0)
							{
								retstr = ((mangso[4] != 1) ? (retstr + " " + so[mangso[4]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[5] != 0)
							{
								retstr = ((mangso[5] != 1) ? (retstr + " " + so[mangso[5]]) : ((mangso[4] == 1 || mangso[4] == 0) ? (retstr + " " + so[mangso[5]]) : (retstr + " Mốt")));
							}
							if (mangso[3] != 0 || mangso[4] != 0 || mangso[5] != 0)
							{
								retstr += " Triệu";
							}
							if (mangso[6] != 0 || mangso[7] != 0 || mangso[8] != 0)
							{
								retstr = retstr + " " + so[mangso[6]] + " Trăm";
							}
							if (mangso[7] == 0 && mangso[8] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[7] != 0)
							{
								retstr = ((mangso[7] != 1) ? (retstr + " " + so[mangso[7]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[8] != 0)
							{
								retstr = ((mangso[8] != 1) ? (retstr + " " + so[mangso[8]]) : ((mangso[7] == 1 || mangso[7] == 0) ? (retstr + " " + so[mangso[8]]) : (retstr + " Mốt")));
							}
							if (mangso[6] != 0 || mangso[7] != 0 || mangso[8] != 0)
							{
								retstr += " Nghìn";
							}
							if (mangso[9] != 0 || mangso[10] != 0 || mangso[11] != 0)
							{
								retstr = retstr + " " + so[mangso[9]] + " Trăm";
							}
							if (mangso[10] == 0 && mangso[11] != 0)
							{
								retstr += " Lẻ";
							}
							else if (mangso[10] != 0)
							{
								retstr = ((mangso[10] != 1) ? (retstr + " " + so[mangso[10]] + " Mươi") : (retstr + " Mười"));
							}
							if (mangso[11] != 0)
							{
								retstr = ((mangso[11] != 1) ? (retstr + " " + so[mangso[11]]) : ((mangso[10] == 1 || mangso[10] == 0) ? (retstr + " " + so[mangso[11]]) : (retstr + " Mốt")));
							}
							break;
						}
				}
			}
			return retstr;
		}
		/// <summary>
		/// The path ends with a separator, so a file name can be appended directly.
		/// </summary>
		public static string GetPathImgItem()
		{
			return TypeLoader.AppPath + "\\Picture\\Items\\";
		}
		public static string GetPathImgCus()
		{
			return TypeLoader.AppPath + "\\Picture\\Customers\\";
		}
		/// <summary>
		/// Case-insensitive substring test; an empty KyTu gives true, and a null argument throws
		/// inside the try and gives false after logging.
		/// </summary>
		public static bool KiemTraKyTuTrongChuoi(string KyTu, string str)
		{
			bool result;
			try
			{
				// Both strings are lowered before IndexOf, so "AB" is found in "xaby".
				result = (str.ToLower().IndexOf(KyTu.ToLower()) != -1);
			}
			catch (Exception ex)
			{
				LogError(ex);
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Sets every blank or whitespace-only value in dr's string columns to DBNull; the columns
		/// are taken from dtb, so dr must have each of them.
		/// </summary>
		public static void SetDataNullDtb(ref DataRow dr, ref DataTable dtb)
		{
			foreach (DataColumn dc in dtb.Columns)
			{
				bool boStr = typeof(string) == dc.DataType;
				if (boStr)
				{
					// DBNull gives "" here, so a cell that is already null is set to DBNull again.
					string strCheckNull = dr[dc].ToString();
					if (string.IsNullOrEmpty(strCheckNull) || string.IsNullOrWhiteSpace(strCheckNull))
					{
						dr[dc] = DBNull.Value;
					}
				}
			}
		}

		public static bool ValidateID(string strText, ref string strMsg)
		{
			return StringUtils.KiemTraQuyTacNhapMaChuongTrinh(strText, ref strMsg);
		}
		/// <summary>
		/// Kiem tra xem fieldValue co ton tai trong bang nao khac khon
		/// </summary>
		/// <param name="tbl"></param>
		/// <param name="colCheckExists"></param>
		/// <param name="vfield"></param>
		/// <returns>
		/// So luong ban ghi ton tai vfield trong bang colchecksexits len 1 neu kiem tra xong
		/// </returns>
		public static long CheckExistData(string tbl, string colCheckExists, string vfield)
		{
			try
			{
				// A null colCheckExists throws at Trim and is caught, giving 0; a blank one skips
				// all queries.
				if (!string.IsNullOrEmpty(colCheckExists.Trim()))
				{
					string query = "";
					string strCol = "";
					strCol = "SELECT TABLE_NAME, a.COLUMN_NAME as Col\r\n                         FROM INFORMATION_SCHEMA.COLUMNS a\r\n                        WHERE COLUMN_NAME IN(SELECT ma FROM dbo.S00F_XuLyCatChuoi(@ColCheckExists, ';'))  AND a.TABLE_NAME <> @Tbl\r\n\r\n                        AND EXISTS(SELECT name   FROM sys.objects WHERE type = 'U' AND name = a.TABLE_NAME)";

					// colCheckExists is a ";"-separated list of column names; the catalog query
					// returns every user table other than tbl that has one of those columns.
					DataTable dtcols = Db.QueryReturnTable(strCol, "@ColCheckExists", SqlDbType.NVarChar, colCheckExists, "@Tbl", SqlDbType.NVarChar, tbl ?? "");
					// Joins one "top(1) … where col = @Value" select per table and column pair
					// with union all, so each pair adds at most one row.
					for (int i = 0; i < dtcols.Rows.Count; i++)
					{
						DataRow rowempty = dtcols.Rows[i];
						if (i == 0)
						{
							query = query + "select top(1) " + rowempty["Col"].ToString() + " as field from " + rowempty["TABLE_NAME"].ToString() + " WITH (NOLOCK) where " + rowempty["Col"].ToString() + " = @Value ";
						}
						else
						{
							query = query + " union all select top(1) " + rowempty["Col"].ToString() + " as field from " + rowempty["TABLE_NAME"].ToString() + " WITH (NOLOCK) where " + rowempty["Col"].ToString() + " = @Value ";
						}
					}

					if (!string.IsNullOrEmpty(query))
					{

						DataTable t = Db.QueryReturnTable(query, "@Value", SqlDbType.NVarChar, vfield ?? "");
						// The row count is the number of table and column pairs holding the value,
						// e.g. pairs A.MaKH and B.MaKH with a match only in A give 1.
						return t.Rows.Count;
					}
				}
			}
			catch (Exception ex)
			{
				LogError(ex);
			}
			return 0L;
		}

		public static string KiemTraDaTonTaiDuLieu(string field, string valueField, string table, ref string strMsg)
		{
			return strMsg;
		}

		/// <summary>
		/// Rounds to a multiple of 10^SoKySo after adding 0.1 of that unit, e.g. 1234 with 2 gives
		/// 12.34 + 0.1, rounded to 12, so 1200, while 1245 gives 12.55, so 1300.
		/// </summary>
		public static double LamTronSo(double Number, int SoKySo)
		{
			// Math.Round without a mode rounds midpoints to the even neighbour.
			return Math.Round(Number / Math.Pow(10.0, SoKySo) + 0.1) * Math.Pow(10.0, SoKySo);
		}
		/// <summary>
		/// Copies only the fields that the source table has and that hold non-empty text; a failed
		/// assignment is ignored, and the target row is returned for chaining.
		/// </summary>
		public static DataRow CopyRow(DataRow from, DataRow to, List<string> fields)
		{
			//Lua chon cac fields ma ko bao gom cac field khac tru khi ton tai
			foreach (var id in fields)
			{

				// Fields missing from the source are skipped, so one field list can serve tables
				// with different columns.
				if (!from.Table.Columns.Contains(id)) continue; //ko co skip
				string sourceText = Fields.ToText(from[id], "");
				if (string.IsNullOrEmpty(sourceText)) continue; //gia tri rong thi ko lam gi het
				try
				{
					// A missing target column, a type mismatch or a read-only column throws here
					// and the field is skipped.
					to[id] = from[id];
				}
				catch { } //khong sao het
			}
			return to;
		}
		/// <summary>
		/// Compares each field as text from CoreCols.GetString and returns true if any field
		/// differs; no fields gives false.
		/// </summary>
		public static bool HasChange(DataRow rowa, DataRow rowb, params string[] fields)
		{
			if (fields == null || fields.Length == 0) return false;
			int nChange = 0;
			foreach (var id in fields)
			{
				if (!CoreCols.GetString(id, rowa).Equals(CoreCols.GetString(id, rowb)))
				{
					nChange++;
				}
			}
			return (nChange > 0);
		}

		/// <summary>
		/// Tham khao P_GiahangCu, giai thuat moi anh em viet va goi luon ham nay
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="valID2"></param>
		/// <returns></returns>
		public static string getDataColFrmID2(string tableName, string fieldName, string valID2)
		{
			try
			{
				// TOP(1) without ORDER BY lets the server pick any matching row when several share
				// the ID2; any failure is logged and gives "".
				string sql = "select top(1) " + fieldName + " from " + tableName + " where ID2 = @ID2";
				return Db.QueryScalar(sql, "@ID2", SqlDbType.NVarChar, valID2).ToString();
			}
			catch (Exception ex)
			{
				LogError(ex);
				return "";
			}
		}

		/// <summary>
		/// Ham dung cho nhanh phan he bán hàng tu khoi tạo (xuat kho de dang) ca hoa don dich vu
		/// giai thuat top (1) choi an tien hon AVG va SUM, vi cu chieu nao do cung chi tra ve gia 1 mat hang cap nhat
		/// neu tra ve nhieu dong thi loi SUM va just a row value.
		/// Nguoi lap trinh lam kiem soat, khi chay cau lenh sql chu y kiem tra lai
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="valID1"></param>
		/// <returns></returns>
		public static string getDataColFrmID1(string tableName, string fieldName, string valID1)
		{
			try
			{

				// Rows with huy = 1 are excluded, while rows where huy is null or 0 count, and the
				// read uses NOLOCK.
				string sql = "select top(1) " + fieldName + " from " + tableName + " with (nolock) where ID1 = @ID1 and isnull(huy,0) = 0";
				return Db.QueryScalar(sql, "@ID1", SqlDbType.NVarChar, valID1).ToString();
			}
			catch (Exception ex)
			{
				LogError(ex);
				return "";
			}
		}

		/// <summary>
		/// Dung truy lai du lieu tu Reft1 (Chung trinh goc goi den 
		/// Chi tiet xem o bang S03T_PXuatKho Filed ID1Reft
		/// ghi chú: S03T_PXuatkho dung cho 2 hinh thuc, xuat ban hang la chinh va xuat phan he de dang la reft
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fieldName"></param>
		/// <param name="valID1"></param>
		/// <returns></returns>
		public static string getDataFrmID1Reft(string tableName, string fieldName, string valID1)
		{
			try
			{
				// Same lookup as getDataColFrmID1, but matched on the ID1Reft column.
				string sql = "select top(1) " + fieldName + " from " + tableName + " with (nolock) where ID1Reft = @ID1 and isnull(huy,0) = 0";
				return Db.QueryScalar(sql, "@ID1", SqlDbType.NVarChar, valID1).ToString();
			}
			catch (Exception ex)
			{
				LogError(ex);
				return "";
			}
		}

		public static string getDataColFrmOneField(string tableName, string fieldIn, string valfieldIn, string fieldOut)
		{
			try
			{
				// An empty lookup value returns "" without querying.
				if (string.IsNullOrEmpty(valfieldIn)) return "";
				string sql = "select top(1) " + fieldOut + " from " + tableName + " WITH(NOLOCK) where " + fieldIn + " = @ID";
				object res = Db.QueryScalar(sql, "@ID", SqlDbType.NVarChar, valfieldIn);
				// Convert.ToString gives "" for null or DBNull, so a lookup with no match returns
				// "".
				return Convert.ToString(res);
			}
			catch (Exception ex)
			{
				LogError(ex);
				return "";
			}
		}

		/// <summary>
		/// Joins the ID2 column of each result row with ", " in the order returned; the query must
		/// select a column named ID2.
		/// </summary>
		public static string QueryValueList(string sql, params object[] args)
		{

			DataTable dtres = Db.QueryReturnTable(sql, args);
			List<string> liskey = new List<string>();
			foreach (DataRow drs in dtres.Rows)
			{
				// DBNull gives "", so rows without an ID2 still add an empty entry between
				// separators.
				liskey.Add(drs["ID2"]?.ToString() ?? "");
			}
			return string.Join(", ", liskey);
		}

		/// <summary>
		/// Joins the fieldget column of every result row with "; ", keeping duplicates and the
		/// query's order.
		/// </summary>
		public static string QrValueList(string fieldget, string sql, params object[] args)
		{
			DataTable dtres = Db.QueryReturnTable(sql, args);
			List<string> liskey = new List<string>();
			foreach (DataRow drs in dtres.Rows)
			{
				liskey.Add(drs[fieldget].ToString());
			}
			return string.Join("; ", liskey);
		}
		/// <summary>
		/// Lay list danh sach gia tri returm List<string>
		/// </summary>
		/// <param name="fieldget"></param>
		/// <param name="sql"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static List<string> QrValueList1(string fieldget, string sql, params object[] args)
		{
			// Returns the same values as QrValueList as a list, without joining them.
			DataTable dtres = Db.QueryReturnTable(sql, args);
			List<string> liskey = new List<string>();
			foreach (DataRow drs in dtres.Rows)
			{
				liskey.Add(drs[fieldget].ToString());
			}
			return liskey;
		}

	}
}
