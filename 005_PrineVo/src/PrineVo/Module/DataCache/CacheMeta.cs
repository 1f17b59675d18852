/*
 * Describes one cached table: its region, table name, SQL query and a version number, stored under
 * a string key.
 */
using LiteDB;
using System;

namespace PrineVo.Module.DataCache {
	public class CacheMeta {
		[BsonId]
		public string Id { get; set; }
		public string Region { get; set; }
		public string Table { get; set; }
		public string Sql { get; set; }
		public long Version { get; set; }
	}
}
