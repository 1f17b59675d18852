/*
 * Keeps a local LiteDB cache of one synced table's rows plus a per-topic offset record, while
 * subclasses supply the remote fetch in DoSync. SyncNow runs syncs one at a time through the
 * syncing flag and the pendingSyncRequest counter, so a request that arrives during a run causes
 * one more run afterwards instead of a parallel one. Reads go to the cache first and fall back to
 * FindByKeyInDb, writing any hit back. String keys are converted to the type of the id property,
 * which is found once by reflection for each row type. An InvalidCastException from LiteDB is
 * answered with Resync, which wipes the rows and resets the offset to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PrineVo.UI;
using LiteDB;
using Newtonsoft.Json;
using NLog;

namespace PrineVo.Sync {
	/// <summary>
	/// Base adapter for sync operations
	/// </summary>
	public abstract class BaseSyncAdapter<T> where T : IRow, new() {
		protected Logger log;
		protected static object self;
		/// <summary>
		/// Counts SyncNow calls that arrived while a run was active; the finishing run checks it to
		/// decide whether to start another.
		/// </summary>
		private int pendingSyncRequest;
		/// <summary>
		/// 1 while a DoSync run is in flight, 0 otherwise; it is claimed with CompareExchange so
		/// only one run starts at a time.
		/// </summary>
		private int syncing;
		/// <summary>
		/// Set to 1 once a failed cache count has been logged, so repeated failures log once until
		/// a successful count resets it to 0.
		/// </summary>
		private int cacheCountFailureLogged;

		protected BaseSyncAdapter(string table, string primaryColumn) {
			Entity = SyncEntityInfo.WithSyncTable(table, primaryColumn, typeof(T));
			self = this;
			log = LogManager.GetLogger("[" + Entity.RowType.Name + "]");
		}

		protected BaseSyncAdapter(SyncEntityInfo entity) {
			Entity = entity;
			self = this;
			log = LogManager.GetLogger("[" + Entity.RowType.Name + "]");
		}

		public SyncEntityInfo Entity { get; }
		
		public EntityTableType EntityType { get { return Entity.EntityType; } }

		protected string SyncTableName { get { return Entity.GetSyncTable(); } }
		
		/// <summary>
		/// False whenever the entity disables sync or the processor's cache is off; FindById's
		/// cache read and write-back depend on it.
		/// </summary>
		public virtual bool AllowSync { get { return Entity.AllowSync && SyncManager.Processor.CacheEnabled; } }
		
		private LiteDatabase database;

		/// <summary>
		/// Gets database instance of this topic
		/// </summary>
		public LiteDatabase Database {
			get {
				// Opened on first use, named after the lower-cased entity type, and kept for the
				// adapter's life.
				if (database == null) {
					database = LocalDbs.GetDatabase(Entity.EntityType.ToString().ToLower());
				}

				return database;
			}
		}
		
		/// <summary>
		/// Total items in cache
		/// </summary>
		public virtual int Total {
			// Returns 0 instead of throwing when the count fails, so callers cannot tell an empty
			// cache from an unreadable one. Example: three failing reads log one error; a success
			// followed by a failure logs again.
			get {
				try {
					var total = Database.GetCollection<T>().Count();
					Interlocked.Exchange(ref cacheCountFailureLogged, 0);
					return total;
				} catch (Exception e) {
					if (Interlocked.Exchange(ref cacheCountFailureLogged, 1) == 0) {
						log.Error("Unable to count LiteDB cache for {0}. Cache will be treated as unavailable. {1}", Entity.TableName, e);
					}
					return 0;
				}
			}
		}

		/// <summary>
		/// Check if is syncing running
		/// </summary>
		public bool IsSyncing { get { return syncing > 0 || pendingSyncRequest > 0; } }
		
		private static bool checkedIdProperty = false;
		private static readonly object idLock = new object();
		private static System.Reflection.PropertyInfo idProperty = null;
		
		/// <summary>
		/// Double-checked lock: the result, including null when nothing matches, is computed once
		/// and cached; static fields in a generic class are separate for each T.
		/// </summary>
		private static System.Reflection.PropertyInfo GetIdProperty() {
			if (checkedIdProperty) return idProperty;
			
			lock (idLock) {
				if (checkedIdProperty) return idProperty;
				
				var type = typeof(T);
				// One predicate is checked per property in GetProperties order, so the first
				// property that has BsonId, is named Id, or is named after the type plus Id wins;
				// an Id property listed before a BsonId one is the one picked.
				idProperty = type.GetProperties().FirstOrDefault(p => 
					p.GetCustomAttributes(typeof(BsonIdAttribute), true).Any() || 
					p.Name.Equals("Id", StringComparison.OrdinalIgnoreCase) || 
					p.Name.Equals(type.Name + "Id", StringComparison.OrdinalIgnoreCase));
				checkedIdProperty = true;
				
				return idProperty;
			}
		}
	

		 /// <summary>
		/// Collection instance of this topic
		/// </summary>
		public virtual ILiteCollection<T> Collection {
			get { return Database.GetCollection<T>(); }
		}

		/// <summary>
		/// Gets LocalTopic instance. This helps me know the last offset I synced
		/// </summary>
		public LocalTopic Local {
			// Reads the offset record by the entity type's integer value; when none exists it
			// stores and returns one with offset 0, so the first comparison with a positive server
			// offset triggers a sync.
			get {
				var local = Database.GetCollection<LocalTopic>().FindById((int)Entity.EntityType);
				if (local == null) {
					log.Debug("Save local when emtpy offset");
					local = SaveLocal(0);
				}

				return local;
			}
		}
		
		/// <summary>
		/// Update or insert new LocalTopic of this topic. I will keep offset of this topic.
		/// </summary>
		public LocalTopic SaveLocal(long offset) {
			// Replaces the whole record, using the entity type's integer as TopicID, the value
			// Local looks up by.
			var item = new LocalTopic() {
				LastOffset = offset,
				TopicID = (int)Entity.EntityType
			};

			Database.GetCollection<LocalTopic>().Upsert(item);
			return item;
		}
		
		/// <summary>
		/// Delete all rows of LiteDB and start resyncing
		/// </summary>
		public void Resync() {
			// Clears the collection named after RowType and resets the offset to 0, so the next
			// DoSync starts from the beginning.
			log.Info("Delele all rows");
			Database.GetCollection(Entity.RowType.Name).DeleteAll();
			SaveLocal(0);
		}

		/// <summary>
		/// Sync topic with cloud
		/// </summary>
		public void SyncNow() {
			// If a run is active, records a pending request and tries once more to claim the flag;
			// if it is still taken, the active run's finally block sees the pending count and
			// calls SyncNow again.
			if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0) {
				Interlocked.Increment(ref pendingSyncRequest);
				if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0) {
					return;
				}
			}

			// The claim succeeded, so the requests queued so far are covered by this run and the
			// counter is reset.
			if (pendingSyncRequest >= 0) {
				Interlocked.Exchange(ref pendingSyncRequest, 0);
			}

			TalriRo.Utils.Run(() => {
				try {
					DoSync();
				} catch (Exception e) {
					log.Error("[SyncNow-{0}] {1}", Thread.CurrentThread.ManagedThreadId, e.Message);
				} finally {
					// Releases the flag before checking the counter so the recursive SyncNow can
					// claim it; any number of requests during this run lead to one follow-up run.
					Interlocked.Decrement(ref syncing);
					if (pendingSyncRequest > 0) {
						log.Info("[SyncNow-{0}] Pending sync {1}", Thread.CurrentThread.ManagedThreadId, pendingSyncRequest);
						SyncNow();
					}
				}
			});
		}

		/// <summary>
		/// Clean all rows and resync
		/// </summary>
		public void Clean() {
			Resync();
		}

		#region Sync methods
		
		/// <summary>
		/// Get total remote rows, So We can detect resync for quick fix
		/// </summary>
		protected abstract long GetRemoteTotal();

		/// <summary>
		/// Get remote state, min version, max version, total rows
		/// </summary>
		protected abstract RemoteTopic GetRemoteState();

		protected abstract void DoSync();
		#endregion Sync methods

		#region Local Methods
		/// <summary>
		/// Tries the cache only while AllowSync holds; a miss falls through to FindByKeyInDb and a
		/// found row is written back to the cache.
		/// </summary>
		public virtual T FindById(string id) {
			var item = default(T);
			if (AllowSync) {
				item = FindByKeyInCache(id);
			}

			if (item == null) {
				item = FindByKeyInDb(id);
				if (AllowSync && item != null) {
					Upsert(new List<T>() { item });
				}
			}

			return item;
		}

		public virtual void Upsert(IEnumerable<T> items) {
			if (items == null) {
				return;
			}

			// For string ids, null rows and rows with a null or empty id are dropped before the
			// write.
			var idProp = GetIdProperty();
			if (idProp != null && idProp.PropertyType == typeof(string)) {
				items = items.Where(item => {
					if (item == null) return false;
					var itemId = idProp.GetValue(item) as string;
					return !string.IsNullOrEmpty(itemId);
				});
			}

			// Materialized once so the lazy filter is not rerun by the retry below; an empty
			// result writes nothing.
			var list = items.ToList();
			if (list.Count == 0) {
				return;
			}

			try {
				Database.GetCollection<T>().Upsert(list);
			} catch (InvalidCastException ex) {
				// Recover from corrupted collection with mismatched key types
				log.Warn("LiteDB collection '{0}' appears to be corrupted with mismatched key types. Resyncing collection. Error: {1}", typeof(T).Name, ex.Message);
				// Wipes the collection and offset, then retries once; a second failure is not
				// caught here.
				Resync();
				Database.GetCollection<T>().Upsert(list);
			}
		}
		
		/// <summary>
		/// Remove rows by primary key values.
		/// </summary>
		protected int DeleteLocalByIds(IEnumerable<string> ids) {
			// Skips null, empty and repeated ids and counts only the deletes LiteDB reports as
			// done. Example: a, a, empty, b gives at most 2.
			if (ids == null) return 0;
			var deleted = 0;
			foreach (var id in ids.Where(x => !string.IsNullOrEmpty(x)).Distinct()) {
				if (DeleteLocalById(id)) {
					deleted++;
				}
			}
			return deleted;
		}
		
		private bool DeleteLocalById(string id) {
			var key = ToBsonValue(id);
			if (key == null || key.IsNull) return false;
			try {
				// A failed delete is logged and counted as not deleted instead of stopping the
				// batch.
				return Collection.Delete(key);
			} catch (Exception e) {
				log.Warn("Failed delete local row {0}: {1}", id, e.Message);
				return false;
			}
		}
        
		/// <summary>
		/// Converts the text key to the id property's type, or to string when no id property is
		/// found. Example: with an int id, 42 becomes an int key, while x or an overflowing number
		/// logs a warning and yields Null, which callers treat as not found.
		/// </summary>
		private LiteDB.BsonValue ToBsonValue(string id) {
			var idProp = GetIdProperty();
			var type = idProp != null ? idProp.PropertyType : typeof(string);
			
			try {
				if (type == typeof(string)) return new LiteDB.BsonValue(id);
				if (type == typeof(int) || type == typeof(int?)) return new LiteDB.BsonValue(int.Parse(id));
				if (type == typeof(long) || type == typeof(long?)) return new LiteDB.BsonValue(long.Parse(id));
				if (type == typeof(Guid) || type == typeof(Guid?)) return new LiteDB.BsonValue(Guid.Parse(id));
			} catch (Exception e) {
				log.Warn("Failed convert id '{0}' for {1}: {2}", id, typeof(T).Name, e.Message);
				return LiteDB.BsonValue.Null;
			}
			
			// Types other than string, int, long and Guid, with their nullable forms, fall back to
			// a string key.
			return new LiteDB.BsonValue(id);
		}

		/// <summary>
		/// A key that cannot be converted returns default without a query; only
		/// InvalidCastException is caught, and it also triggers Resync.
		/// </summary>
		protected virtual T FindByKeyInCache(string id) {
			try {
				var key = ToBsonValue(id);
				if (key == null || key.IsNull) return default(T);
				return Collection.FindById(key);
			} catch (InvalidCastException ex) {
				log.Warn("LiteDB collection '{0}' appears corrupted during FindByKeyInCache. Resyncing. Error: {1}", typeof(T).Name, ex.Message);
				Resync();
				return default(T);
			}
		}

		/// <summary>
		/// The base version finds nothing, so a cache miss returns default unless a subclass
		/// overrides this.
		/// </summary>
		protected virtual T FindByKeyInDb(string id) {
			return default(T);
		}

		#endregion Local Methods
	}
}
