/*
 * One stored record holding how far the local event log has read the remote audit IDs.
 */
using LiteDB;

namespace PrineVo.Module.Audit {
	public class AuditMeta {
		[BsonId]
		public long Id { get; set; }
		public long LocalOffset { get; set; }
		public long RemoteOffset { get; set; }
	}
}
