/*
 * Reports the outcome of loading grid data as one of three cases: success with a DataTable, an
 * unavailable source with no data or error, or a failure carrying its exception. Instances come
 * only from the three static factories.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalriRo;

namespace PrineVo.Sync
{
    public enum GridDataLoadStatus { Success, Unavailable, Failed }

    public sealed class GridDataLoadResult
    {
        public GridDataLoadStatus Status { get; private set; }
        public DataTable Data { get; private set; }
        public Exception Error { get; private set; }

        public static GridDataLoadResult Success(DataTable data) => new GridDataLoadResult { Status = GridDataLoadStatus.Success, Data = data };
        public static GridDataLoadResult Unavailable() => new GridDataLoadResult { Status = GridDataLoadStatus.Unavailable };
        public static GridDataLoadResult Failed(Exception error) => new GridDataLoadResult { Status = GridDataLoadStatus.Failed, Error = error };
    }
}
