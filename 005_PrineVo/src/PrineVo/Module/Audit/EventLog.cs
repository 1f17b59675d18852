/*
 * Stores one remote audit row in the local event log, keyed by the audit ID.
 */
using LiteDB;
using System;

namespace PrineVo.Module.Audit {
	public class EventLog {
		/// <summary>
		/// With auto-id off, the ID must be set by the caller; OnMessage copies it from the remote
		/// row.
		/// </summary>
		[BsonId(false)]
		public ulong ID { get; set; }
		public string ChiNhanh { get; set; }
		public string Username { get; set; }
		public DateTime NgayGio { get; set; }
		public string TableName { get; set; }
		public int Loai { get; set; }
		public string ActionName { get; set; }
		public string ID1 { get; set; }
		public string ID2 { get; set; }
		public string Computer { get; set; }
		public string UserEmpName { get; set; }
	}
}
