/*
 * Loads the preview data for a sales document identified by ID1. Linked sales invoices are found
 * in two ways: invoice items whose ID1Ref equals the id, or invoice items whose IDItemReft points
 * at an item of the order with that id. LoadDeliveriesAsync turns those invoices into numbered
 * delivery lines. LoadPaymentsAsync passes a query that returns (ID1, ID2) reference pairs to
 * VoucherDetailRegistry.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PrineVo;
using PrineVo.Forms.Preview;

namespace EvteRo.PosBanHang
{
    public static class DonHangBanPreviewRepository
    {
        private const string SqlOrderInvoices = @"
    SELECT r.ID1 FROM dbo.S04T_HOADONBAN_ITEM r WITH (NOLOCK)
    WHERE LEN(@ID1) <= 50 AND r.ID1Ref = CONVERT(VARCHAR(50), @ID1)
    UNION
    SELECT r.ID1 FROM dbo.S04T_DonDatHangBan_ITEM d WITH (NOLOCK)
    INNER JOIN dbo.S04T_HOADONBAN_ITEM r WITH (NOLOCK) ON r.IDItemReft = d.ID
    WHERE d.ID1 = @ID1";

        /// <summary>
        /// STT numbers lines by invoice date, invoice number, RowOrder, then item ID. Cancelled
        /// invoices are skipped. An item is kept if its own ID1Ref is the id, or if it has no
        /// ID1Ref and its invoice header's ID1Ref is the id, so lines from other documents on a
        /// shared invoice are left out. The LEFT JOIN keeps items that have no product record.
        /// </summary>
        private const string SqlDeliveries = @"
SELECT STT = ROW_NUMBER() OVER (ORDER BY h.NgayLap, h.ID2, i.RowOrder, i.ID),
       h.ID1, SoPhieu = h.ID2, NgayGiao = h.NgayLap, i.MaHang,
       TenHang = CASE WHEN @lang = 'E' THEN ISNULL(NULLIF(hh.TenHang_E, ''), hh.TenHang_V) ELSE hh.TenHang_V END,
       DVT = i.MaDVT, SoLuong = ISNULL(i.SoLuong, 0)
FROM (
    SELECT r.ID1 FROM dbo.S04T_HOADONBAN_ITEM r WITH (NOLOCK)
    WHERE LEN(@ID1) <= 50 AND r.ID1Ref = CONVERT(VARCHAR(50), @ID1)
    UNION
    SELECT r.ID1 FROM dbo.S04T_DonDatHangBan_ITEM d WITH (NOLOCK)
    INNER JOIN dbo.S04T_HOADONBAN_ITEM r WITH (NOLOCK) ON r.IDItemReft = d.ID
    WHERE d.ID1 = @ID1
) hd
INNER JOIN dbo.S04T_HOADONBAN_INFO h WITH (NOLOCK) ON h.ID1 = hd.ID1
INNER JOIN dbo.S04T_HOADONBAN_ITEM i WITH (NOLOCK) ON i.ID1 = h.ID1
LEFT JOIN dbo.S00T_HangHoa hh WITH (NOLOCK) ON hh.MaHang = i.MaHang
WHERE ISNULL(h.Huy, 0) = 0
  AND ((LEN(@ID1) <= 50 AND i.ID1Ref = CONVERT(VARCHAR(50), @ID1))
       OR (ISNULL(i.ID1Ref, '') = '' AND h.ID1Ref = @ID1))
ORDER BY STT";

        /// <summary>
        /// The first row pairs the id with its order's ID2, or with '' if there is no such order.
        /// UNION then adds each linked, non-cancelled invoice other than the id itself and removes
        /// duplicate pairs.
        /// </summary>
        private const string SqlPaymentRefs = @"
SELECT @ID1, ISNULL((SELECT TOP (1) d.ID2 FROM dbo.S04T_DonDatHangBan_INFO d WITH (NOLOCK) WHERE d.ID1 = @ID1), '')
UNION
SELECT h.ID1, ISNULL(h.ID2, '')
FROM (
    SELECT r.ID1 FROM dbo.S04T_HOADONBAN_ITEM r WITH (NOLOCK)
    WHERE LEN(@ID1) <= 50 AND r.ID1Ref = CONVERT(VARCHAR(50), @ID1)
    UNION
    SELECT r.ID1 FROM dbo.S04T_DonDatHangBan_ITEM d WITH (NOLOCK)
    INNER JOIN dbo.S04T_HOADONBAN_ITEM r WITH (NOLOCK) ON r.IDItemReft = d.ID
    WHERE d.ID1 = @ID1
) hd
INNER JOIN dbo.S04T_HOADONBAN_INFO h WITH (NOLOCK) ON h.ID1 = hd.ID1
WHERE h.ID1 <> @ID1 AND ISNULL(h.Huy, 0) = 0
  AND (h.ID1Ref = @ID1
       OR EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_ITEM x WITH (NOLOCK)
                  WHERE x.ID1 = h.ID1 AND LEN(@ID1) <= 50 AND x.ID1Ref = CONVERT(VARCHAR(50), @ID1)))";

        public static Task<DataTable> LoadDeliveriesAsync(string id1, CancellationToken cancellationToken)
        {
            // A null user language becomes "V". Any value other than 'E' uses TenHang_V, and 'E'
            // falls back to TenHang_V when TenHang_E is empty.
            return Db.FetchTableAsync(SqlDeliveries, new object[] {
                "@ID1", SqlDbType.NVarChar, id1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language ?? "V" }, cancellationToken);
        }

        public static Task<List<BangKePreviewPaymentDto>> LoadPaymentsAsync(string id1, CancellationToken cancellationToken)
        {
            return VoucherDetailRegistry.LoadPaymentsByRefsAsync(SqlPaymentRefs, id1, cancellationToken, true);
        }
    }
}
