/*
 * Schedules a poll every five seconds that reads the highest ID in the remote audit table and
 * passes it to AuditStore, skipping the poll while a previous batch is still being processed.
 */
using TalriRo;
using TalriRo.Message;
using static PrineVo.Views;
using FluentScheduler;
using LiteDB;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;

namespace PrineVo.Module.Audit {
	public static class AuditFactory {

		public static void Init() {
			JobManager.AddJob(FetchRemoteOffset, (s) => {
				s.WithName("FetchEventData").ToRunEvery(5).Seconds();
			});
		}

		private static void FetchRemoteOffset() {
			TalriRo.Utils.TryRun(() => {
				if (AuditStore.IsBusy)
					return;

				try {
					var data = Db.QueryReturnTable($"select id=max(ID) from {WelteRex.TableAuditTracker.FullTableAud}");
					// If the query returns no row, long.MaxValue is passed on as the remote
					// offset.
					long lastID = long.MaxValue;
					if (data.Rows.Count > 0) {
						lastID = CoreCols.GetLong("id", data.Rows[0]);
					}
					AuditStore.ProcessRemoteOffset(lastID);
				} catch (Exception ex) {
					// Failures only log a warning; the next scheduled run tries again.
					Msg.LogWarning("failed to fetch remote offset " + ex.Message);
				}
			});
		}
	}

}
