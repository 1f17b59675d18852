/*
 * Carries the outcome of loading grid lookup data: a status, plus the table on success or the
 * exception on failure.
 */
using System;

namespace PrineVo.Sync {
	/// <summary>
	/// Status of queried grid data.
	/// </summary>
	public enum GridDataLoadStatus {
		Success,
		Unavailable,
		Failed
	}

	/// <summary>
	/// Result container for grid lookup loading.
	/// </summary>
	public sealed class GridDataLoadResult {
		public GridDataLoadStatus Status { get; private set; }
		public System.Data.DataTable Data { get; private set; }
		public Exception Error { get; private set; }
		/// <summary>
		/// Each factory sets only its own fields, so Data is null except after Success and Error is
		/// null except after Failed.
		/// </summary>
		public static GridDataLoadResult Success(System.Data.DataTable data) => new GridDataLoadResult {
			Status = GridDataLoadStatus.Success,
			Data = data
		};

		public static GridDataLoadResult Unavailable() => new GridDataLoadResult {
			Status = GridDataLoadStatus.Unavailable
		};

		public static GridDataLoadResult Failed(Exception error) => new GridDataLoadResult {
			Status = GridDataLoadStatus.Failed,
			Error = error
		};
	}
}
