/*
 * Describes one synced table, mapping its name to an EntityTableType member and deriving the names
 * of its triggers and companion sync table from that name.
 */
using System;
using PrineVo.Sync;

namespace PrineVo.Sync {
	public class SyncEntityInfo {

		public string TableName { get; set; }

		public string PrimaryColumn { get; set; }

		public EntityTableType EntityType { get; set; }

		public Type RowType { get; set; }

		public bool HasSyncTable { get; set; }
		public bool HasVersionColumn { get; set; }
		public bool IsTable { get; set; }
		public virtual bool EnableSync { get; set; } = true;
		/// <summary>
		/// True only when the processor's cache is enabled and EnableSync is set.
		/// </summary>
		public virtual bool AllowSync { get { return SyncManager.AllowSyncAdapter && EnableSync; } }

		public SyncEntityInfo(string name, string col, Type rowType, bool hasSyncTable = false) {
			TableName = name;
			PrimaryColumn = col;
			RowType = rowType;
			EntityTableType entTableType;
			// Enum.TryParse here is case-sensitive and also accepts numeric strings, so an unknown
			// name throws ArgumentException while a number is taken as that enum value.
			var parsed = Enum.TryParse(name, out entTableType);
			if (!parsed) {
				throw new ArgumentException("Invalid entity table type " + name);
			}
			EntityType = entTableType;
			HasSyncTable = hasSyncTable;
		}


		public static SyncEntityInfo WithSyncTable(string name, string col, Type rowType) {
			return new SyncEntityInfo(name, col, rowType, true);
		}

		public static SyncEntityInfo WithNoSyncTable(string name, string col, Type rowType) {
			return new SyncEntityInfo(name, col, rowType, false);
		}

		public string GetTrigger() {
			return "sync_trg_" + TableName;
		}

		public string GetOldTrigger() {
			return "sync_tg_" + TableName;
		}

		public string GetSyncTable() {
			return "sync_" + TableName;
		}
	}
}
