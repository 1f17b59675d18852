/*
 * Mirrors remote audit rows into the local event log. ProcessRemoteOffset stores a newer remote ID
 * and publishes the meta record. OnMessage then fetches the rows between the local and remote
 * offsets, inserts them oldest first, saves the new local offset and passes per-table IDs to
 * CacheManager. ProcessingOffset is shared with AuditFactory's poll, so only one batch is handled
 * at a time. FetchAudit serves pages of the same query with relative-time labels.
 */
using TalriRo;
using TalriRo.Message;
using PrineVo.Module.Message;
using static PrineVo.Views;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace PrineVo.Module.Audit {
	public static class AuditStore {
		/// <summary>
		/// Plain static flag with no lock; it is set and cleared only inside OnMessage.
		/// </summary>
		static bool ProcessingOffset = false;

		static AuditStore() {
			MessageBroker.Default.Subscribe<AuditMeta>(OnMessage);
		}

		public static void Publish(AuditMeta meta) {
			MessageBroker.Default.Publish(meta, meta);
		}

		/// <summary>
		/// Pages backwards from offset. With offset 0, the stored remote offset is used, for
		/// example 100 with limit 10, which gives rows with IDs 91 to 100. If that offset is also
		/// 0, the range becomes 0 to limit. The lower bound is clamped at 0.
		/// </summary>
		public static DataTable FetchAudit(long offset, long limit = 10) {
			long from = offset;
			if (from == 0)
				from = AuditMeta.RemoteOffset;

			if (from == 0) {
				from = limit;
			}

			long end = from - limit;
			if (end < 0)
				end = 0;

			var dt = FetchData(end, from);
			DataUtil.AddColumn(dt, "ThoiGian");

			foreach (DataRow r in dt.Rows) {
				r["ThoiGian"] = Transform(CoreCols.GetDateTime("NgayGio", r));
			}


			return dt;
		}

		/// <summary>
		/// Picks the largest unit that fits. For example 90 minutes is over an hour and within a
		/// day with Hours = 1, giving the "1 hour" phrase. 45 days gives 45/30 = 1 month.
		/// </summary>
		static string Transform(DateTime yourDate) {
			string result = string.Empty;
			var timeSpan = DateTime.Now.Subtract(yourDate);

			if (timeSpan <= TimeSpan.FromSeconds(60)) {
				result = $"{timeSpan.Seconds} giây trước";
			} else if (timeSpan <= TimeSpan.FromMinutes(60)) {
				result = timeSpan.Minutes > 1 ? $"{timeSpan.Minutes} phút trước" : "1 phút trước";
			} else if (timeSpan <= TimeSpan.FromHours(24)) {
				result = timeSpan.Hours > 1 ? $"{timeSpan.Hours} giờ trước" : "1 giờ trước";
			} else if (timeSpan <= TimeSpan.FromDays(30)) {
				result = timeSpan.Days > 1 ? $"{timeSpan.Days} ngày trước" : "hôm qua";
			} else if (timeSpan <= TimeSpan.FromDays(365)) {
				result = timeSpan.Days > 30 ? $"{(timeSpan.Days / 30)} tháng trước" : "1 tháng trước";
			} else {
				result = timeSpan.Days > 365 ? $"{(timeSpan.Days / 365)} năm trước" : "1 năm trước";
			}
			return result;
		}

		/// <summary>
		/// Falls back to a fresh AuditMeta (all offsets 0) when none is stored or the read fails,
		/// so callers never get null.
		/// </summary>
		private static AuditMeta AuditMeta {
			get {
				AuditMeta meta = null;
				try {
					meta = WelteRex.LocalDbFactory.Repo.Query<AuditMeta>(WelteRex.LocalDbTable.AuditMetaTable).FirstOrDefault();
				} catch (Exception ex) {
					Msg.LogError(ex);
				}

				if (meta != null)
					return meta;

				return new AuditMeta();
			}
		}

		public static bool IsBusy {
			get {
				return ProcessingOffset;
			}
		}

		public static void ProcessRemoteOffset(long remoteId) {
			var auditMeta = AuditMeta;
			// A batch is published only when the local copy lags the remote ID.
			if (auditMeta.LocalOffset < remoteId) {
				auditMeta.RemoteOffset = remoteId;
				WelteRex.LocalDbFactory.Repo.Upsert(auditMeta);
				Publish(auditMeta);
			}
		}

		public static DataTable FetchData(long start, long end) {
			// Rows with start < ID <= end, newest first. Loai 1 is labelled as an edit and
			// anything else as a delete. An empty ID2 falls back to ID1.
			return Db.QueryReturnTable($@"select aud.ID, aud.ChiNhanh, aud.Username,
     UserEmpName = ISNULL(u.TenKH_V, aud.UserEmpID), aud.NgayGio,aud.Computer,aud.TableName,
     aud.Loai, ActionName = CASE WHEN aud.Loai = 1 THEN N'Sửa' ELSE N'Xóa' end,
     aud.ID1, ID2=case when len(aud.ID2)=0 then aud.id1 else aud.id2 end
 FROM {WelteRex.TableAuditTracker.FullTableAud} aud LEFT JOIN dbo.S00T_KhachHang u
 ON aud.UserEmpID = u.MaKH
WHERE id > @from and id <= @to order by aud.ID desc", "@from", SqlDbType.BigInt, start, "@to", SqlDbType.BigInt, end);
		}

		/// <summary>
		/// Quét từ local offset đến remote offset.
		/// Lưu từng record vào Offline database, sau đó cập nhật localOffset theo ID của record cuối cùng đã lưu
		/// và cập nhật cache của các bảng có thay đổi.
		/// </summary>
		/// <param name="message"></param>
		private static void OnMessage(MessagePayload<AuditMeta> message) {
			// A second message that arrives during a batch is dropped; the next poll republishes
			// it.
			if (ProcessingOffset)
				return;
			ProcessingOffset = true;

			var meta = message.Payload;
			long currentOffset = meta.LocalOffset;
			var updatedTableData = new Dictionary<string, long>();

			try {
				// Rows come back in ID descending order and are walked in reverse, so after the loop
				// currentOffset holds the highest ID. updatedTableData ends with each table's highest
				// ID in the batch.
				var data = FetchData(meta.LocalOffset, meta.RemoteOffset);
				foreach (DataRow r in data.Rows.Cast<DataRow>().Reverse()) {
					long ID = CoreCols.GetLong("ID", r);

					EventLog log = new EventLog {
						ID = Fields.ToULong(ID),
						ChiNhanh = CoreCols.GetString("ChiNhanh", r),
						Username = CoreCols.GetString("Username", r),
						NgayGio = CoreCols.GetDateTime("NgayGio", r),
						TableName = CoreCols.GetString("TableName", r),
						Loai = CoreCols.GetInt("Loai", r),
						ActionName = CoreCols.GetString("ActionName", r),
						ID1 = CoreCols.GetString("ID1", r),
						ID2 = CoreCols.GetString("ID2", r),
						Computer = CoreCols.GetString("Computer", r),
						UserEmpName = CoreCols.GetString("UserEmpName", r),
					};


					WelteRex.LocalDbFactory.Repo.Insert(log, WelteRex.LocalDbTable.EventLogTable);
					currentOffset = (long)log.ID;
					updatedTableData[log.TableName] = ID;
				}
			} finally {
				// Cleared in finally, so a failed fetch or insert does not block later batches.
				// Rows inserted before the failure still move the offset forward.
				ProcessingOffset = false;

				if (currentOffset != meta.LocalOffset) {
					// lưu thành công, cập nhật offset
					try {
						WelteRex.LocalDbFactory.Repo.Update(new AuditMeta {
							Id = meta.Id,
							LocalOffset = currentOffset,
							RemoteOffset = meta.RemoteOffset
						}, WelteRex.LocalDbTable.AuditMetaTable);
					} catch (Exception ex) {
						Msg.LogError(ex);
					}
				}
				Msg.LogInfo($"Done process offset now {currentOffset}, remote offset {meta.RemoteOffset}");
				CacheManager.UpdateDataCache(updatedTableData);
			}
		}

	}
}
