/*
 * Async delegate taking an id and cancellation token, returning a DataTable.
 */
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace PrineVo.Forms.Preview
{
    public delegate Task<DataTable> PreviewTableLoader(string id1, CancellationToken cancellationToken);
}
