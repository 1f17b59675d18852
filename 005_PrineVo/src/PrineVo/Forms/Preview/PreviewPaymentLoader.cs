/*
 * Async delegate taking an id and cancellation token, returning payment preview rows.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PrineVo.Forms.Preview
{
    public delegate Task<List<BangKePreviewPaymentDto>> PreviewPaymentLoader(string id1, CancellationToken cancellationToken);
}
