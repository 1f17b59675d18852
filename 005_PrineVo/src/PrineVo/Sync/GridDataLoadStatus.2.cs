/*
 * Outcome of loading grid data: success, unavailable or failed.
 */
using TalriRo;
using System.Data.SqlClient;

namespace PrineVo.Sync
{
    public enum GridDataLoadStatus
    {
        Success, Unavailable, Failed
    }
}
