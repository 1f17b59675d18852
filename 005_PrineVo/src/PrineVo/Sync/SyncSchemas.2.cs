/*
 * Creates the database objects that record row changes for sync: consumer rows in
 * sys_CacheConsumer, a sync table with a Version column for each entity, and a trigger chosen by
 * whether the entity has a sync table or a version column. EnsureSchema runs CreateSyncTable, then
 * CreateTrigger only when the trigger is missing, then the sync-table indexes; a failure at any
 * step is logged rather than thrown.
 */
using NLog;
using System;
using System.Data;

namespace PrineVo.Sync {
	public class SyncSchemas {
		public static void SyncTopics() {
			try {
				var topicSql = "select * from sys_CacheConsumer WITH(NOLOCK) where TopicID >= 20";
				var parentTable = Db.ReadTable(topicSql);
				var topicTypes = Enum.GetValues(typeof(EntityTableType));
				// Only the row count is compared with the number of EntityTableType members; when
				// they differ, a row starting at LastOffset 1 is added for each member whose name
				// is not found as a ClientID, and the table is written back.
				if (parentTable.Rows.Count == topicTypes.Length) return;

				foreach (var elem in topicTypes) {
					var row = DataUtil.SelectOne(parentTable, string.Format("ClientID='{0}'", elem));
					if (row == null) {
						row = parentTable.NewRow();
						parentTable.Rows.Add(row);
						row["ClientID"] = elem.ToString();
						row["TopicID"] = (int)elem;
						row["LastOffset"] = 1;

					}
				}

				Db.QueryUpdateTable("select * from sys_CacheConsumer", parentTable);
			} catch (Exception ex) {
				log.Error("Failed update topics: {0}", ex.Message);
			}
		}
		private SyncEntityInfo Entity;
		private static readonly Logger log = LogManager.GetCurrentClassLogger();

		public SyncSchemas(SyncEntityInfo entityInfo) {
			Entity = entityInfo;
		}

		public void CreateTrigger() {
			try {
				// The older and the current trigger names are both dropped first, so only the
				// newly created trigger remains.
				DropTrigger();
				if (Entity.HasSyncTable) {
					Db.ExecNonQuery(SyncSqls.SqlTriggerWithSyncTable(Entity));
					var syncTable = Entity.GetSyncTable();
					// Sets the consumer offset to the highest Version already in the sync table,
					// or to 1 when the table is empty.
					Db.ExecNonQuery("update sys_CacheConsumer SET LastOffset=(select isnull(max(Version),1) \r\nfrom " + syncTable + " WITH(NOLOCK)) WHERE ClientID=@ClientID", "@ClientID", SqlDbType.NVarChar, Entity.TableName);
				} else if (Entity.HasVersionColumn) {
					Db.ExecNonQuery(SyncSqls.SqlTriggerVersionColumn(Entity));
				} else {
					Db.ExecNonQuery(SyncSqls.SqlTriggerNoSyncTable(Entity));
				}
			} catch (Exception ex) {
				log.Error("Failed to create sync trigger: {0}", ex.Message);
			}
		}

		public void DropTrigger() {
			try {
				Db.ExecNonQuery("drop trigger if exists " + Entity.GetOldTrigger());
				Db.ExecNonQuery("drop trigger if exists " + Entity.GetTrigger());
			} catch (Exception ex) {
				log.Error("Failed to drop trigger: {0}", ex.Message);
			}
		}

		public bool IsSyncTrigger() {
			var tableName = Entity.GetTrigger();
			return DbSchemas.ExistsTable(tableName);
		}

		public bool IsSyncTable() {
			var tableName = Entity.GetSyncTable();
			return DbSchemas.ExistsTable(tableName);
		}

		public bool IsSyncVersionColumn() {

			var tableName = Entity.GetSyncTable();
			var sql = "SELECT count(*) FROM INFORMATION_SCHEMA.COLUMNS WITH(NOLOCK) WHERE COLUMN_NAME = 'Version' AND TABLE_NAME = @TableName";
			// Counts Version columns on the sync table; a null result counts as 0, meaning the
			// column is absent.
			return TalriRo.Fields.ToInt(Db.QueryScalar(sql, "@TableName", SqlDbType.NVarChar, tableName), 0) > 0;
		}

		public bool EnsureSchema() {
			try {
				CreateSyncTable();
			} catch (Exception e) {
				log.Error("Error create sync table: {0}", e.Message);
			}

			if (!IsSyncTrigger()) {
				CreateTrigger();
			}

			if (Entity.HasSyncTable) {
				try {
					Db.ExecNonQuery(SyncSqls.SqlEnsureSyncTableIndexes(Entity.GetSyncTable()));
				} catch (Exception e) {
					log.Error("Failed to ensure sync table indexes: {0}", e.Message);
				}
			}

			// Always true; errors from the steps above are only logged.
			return true;
		}

		public void CreateSyncTable() {
			var self = this;
			var isSyncTable = self.IsSyncTable();
			var isSyncVersionColumn = self.IsSyncVersionColumn();
			var isSyncTrigger = self.IsSyncTrigger();
			// Returns when table, Version column and trigger all exist; a missing trigger alone
			// changes nothing here, because EnsureSchema creates it afterwards.
			if (isSyncTable && isSyncVersionColumn && isSyncTrigger) return;

			var table = Entity.GetSyncTable();
			// A missing table is created whole; an existing one only gets a nullable bigint
			// Version column if it lacks one.
			if (!isSyncTable) {
				try {
					Db.ExecNonQuery(SyncSqls.SqlCreateSyncTable(table));
				} catch (Exception ex) {
					log.Error("Failed to create sync table: {0}", ex.Message);
				}
			} else if (!isSyncVersionColumn) {
				try {
					var sql = @"IF NOT EXISTS (SELECT TOP(1) COLUMN_NAME 
FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = 'Version' AND TABLE_NAME = @TableName)
BEGIN
	ALTER TABLE " + table + @" ADD [Version] bigint NULL;
END";
					Db.ExecNonQuery(sql, "@TableName", SqlDbType.NVarChar, table);
				} catch (Exception ex) {
					log.Error("Failed to add column to sync table: {0}", ex.Message);
				}
			}
		}
	}
}
