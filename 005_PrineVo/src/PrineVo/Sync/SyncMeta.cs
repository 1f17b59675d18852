/*
 * SyncMeta describes one synced table: its name, key column and row type, plus an EntityTableType
 * parsed from the name. SyncAgent wraps an IRowAdapter and logs under the row type's name.
 * StartAsync hands schema setup and a first sync to TalriRo.Utils.Run. SyncAsync syncs on the
 * calling thread, and Resync cleans and then syncs. SyncNow failures are logged by message only,
 * not rethrown.
 */
namespace PrineVo.Sync {
	public class SyncMeta {
		public string TableName { get; set; }
		public string PrimaryColumn { get; set; }
		public EntityTableType EntityType { get; set; }
		public System.Type RowType { get; set; }

		public bool HasSyncTable { get; set; }
		public bool HasVersionColumn { get; set; }
		public bool IsTable { get; set; }


		public SyncMeta() {
		}
		public SyncMeta(string name, string col, System.Type rowType, bool hasSyncTable = false) {
			TableName = name;
			PrimaryColumn = col;
			RowType = rowType;

			// The name must parse as an EntityTableType, case-sensitively, so a table name that
			// matches no member throws here.
			bool isValid = System.Enum.TryParse(name, out EntityTableType type);
			if(!isValid) {
				throw new System.ArgumentException("Invalid entity table type " + name);
			}
			EntityType = type;
			HasSyncTable = hasSyncTable;
		}
	}
	public class SyncAgent {

		public SyncAgent(IRowAdapter adapter) {
			Adapter = adapter;
			log = NLog.LogManager.GetLogger(adapter.SyncMeta.RowType.Name);
		}

		public IRowAdapter Adapter { get; }

		protected NLog.Logger log;

		public void StartAsync() {
			// When sync is disallowed, even EnsureSchema is skipped.
			if(Adapter.AllowSync == false) return;
			void toDo() {
				Adapter.EnsureSchema();
				try {
					Adapter.SyncNow();
				} catch(System.Exception ex) {
					log.Error("Error startup sync: {0}", ex.Message);
				}
			}
			TalriRo.Utils.Run(toDo);
		}
		public void SyncAsync() {
			if(Adapter.AllowSync == false) return;
			try {
				Adapter.SyncNow();
			} catch(System.Exception ex) {
				log.Error("Error sync: {0}", ex.Message);
			}
		}
		/// <summary>
		/// Clean runs whatever AllowSync says, because only SyncAsync checks it.
		/// </summary>
		public void Resync() {
			try {
				Adapter.Clean();
				SyncAsync();
			} catch(System.Exception ex) {
				log.Error("Error while Resync {0}", ex.Message);
			}
		}
	}
	class SyncRemoteEvent {
		internal System.Collections.Generic.List<LocalTopic> Topics { get; set; }
	}
}
