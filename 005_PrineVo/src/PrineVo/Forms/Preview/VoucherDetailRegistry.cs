/*
 * Loads what a voucher preview shows for one voucher ID1: item rows with their grid column layout,
 * linked payment receipts, and extra tab tables, all chosen through the preview profile for the
 * voucher type. StartLoad starts every part without awaiting and hands back the running tasks, so
 * a caller can show each part as it finishes; LoadDetailAsync awaits them all and packs the
 * results. Errors other than cancellation are logged and become a null table or an empty payment
 * list, so one failed part leaves the others usable, while OperationCanceledException is rethrown.
 * The public payment methods build their query from one SQL text by substituting a SELECT of
 * referenced voucher IDs, and can merge rows per receipt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace PrineVo.Forms.Preview
{
    public static class VoucherDetailRegistry
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public static bool Supports(string loaiCT)
        {
            return PreviewProfiles.IsRegistered(loaiCT);
        }

        // SQL body chứa '{REFS}': được thay bằng một câu SELECT trả về hai cột (ID1, SoCT) của các chứng từ gốc.
        const string SqlPaymentsBody = @"
SELECT STT = ROW_NUMBER() OVER (ORDER BY x.NgayLap, x.SoPhieu),
       x.ID1, x.LoaiCT, x.SoPhieu, x.NgayLap, x.SoTien,
       HinhThuc = COALESCE(ht.Ten_V, x.HinhThuc, ''),
       GhiChu = ISNULL(x.GhiChu, ''),
       SoCTGoc = ISNULL(ids.SoCT, ''), x.Nguon
FROM (
    SELECT a.ID1, LoaiCT = a.LoaiPhieu, SoPhieu = a.ID2, a.NgayLap,
           SoTien = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0), a.HinhThuc, GhiChu = a.LyDo, RefID = a.ID1Ref, Nguon = 1
    FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
    WHERE a.ID1Ref IN (SELECT ID1 FROM ({REFS}) ids (ID1, SoCT)) AND ISNULL(a.Huy, 0) = 0 AND a.LoaiPhieu <> 'TCN'
    UNION ALL
    SELECT a.ID1, a.LoaiPhieu, a.ID2, a.NgayLap, cn.SoTien, a.HinhThuc, a.LyDo, cn.MaHD, 2
    FROM (SELECT b.ID1, b.MaHD, SoTien = SUM(ISNULL(b.TienTT, 0))
          FROM dbo.S05T_ThuChiTien_CN b WITH (NOLOCK)
          WHERE b.MaHD IN (SELECT ID1 FROM ({REFS}) ids (ID1, SoCT)) AND ISNULL(b.Huy, 0) = 0
          GROUP BY b.ID1, b.MaHD) cn
    INNER JOIN dbo.S05T_ThuChiTien a WITH (NOLOCK) ON a.ID1 = cn.ID1
    WHERE ISNULL(a.Huy, 0) = 0
    UNION ALL
    SELECT a.ID1, a.LoaiPhieu, a.ID2, a.NgayLap, ct.SoTien, a.HinhThuc, a.LyDo, ct.ID1HD, 3
    FROM (SELECT c.ID1PT, c.ID1HD, SoTien = SUM(ISNULL(c.TienDaCanTru, 0))
          FROM dbo.S05T_ThuChiTien_CTDC c WITH (NOLOCK)
          WHERE c.ID1HD IN (SELECT ID1 FROM ({REFS}) ids (ID1, SoCT))
          GROUP BY c.ID1PT, c.ID1HD) ct
    INNER JOIN dbo.S05T_ThuChiTien a WITH (NOLOCK) ON a.ID1 = ct.ID1PT
    WHERE ISNULL(a.Huy, 0) = 0
) x
LEFT JOIN ({REFS}) ids (ID1, SoCT) ON ids.ID1 = x.RefID
LEFT JOIN dbo.S00T_HinhThucTT ht WITH (NOLOCK) ON ht.Ma = x.HinhThuc
ORDER BY STT;";

        /// <summary>
        /// Returns at once with the tasks already running. Payments stays null when the profile has
        /// no payment loader, and Tabs holds one task per profile tab in the profile's order.
        /// SourceInfo shows the voucher type, or an auto-load label when loaiCT is empty.
        /// </summary>
        public static PreviewLoad StartLoad(string loaiCT, string id1, CancellationToken cancellationToken = default(CancellationToken))
        {
            var profile = PreviewProfiles.Get(loaiCT);
            return new PreviewLoad
            {
                Profile = profile,
                SourceInfo = string.IsNullOrEmpty(loaiCT) ? "Nạp tự động" : "Loại CT: " + loaiCT,
                Items = LoadItemsResultAsync(profile, loaiCT, id1, cancellationToken),
                Payments = profile.Payments != null
                    ? LoadPaymentsSafeAsync(profile.Payments, id1, cancellationToken)
                    : null,
                Tabs = profile.Tabs.Select(tab => LoadTabTableAsync(tab, id1, cancellationToken)).ToList()
            };
        }

        /// <summary>
        /// A missing payment task is replaced by a completed empty one so that Task.WhenAll can
        /// await a single list. Because the loaders turn ordinary errors into null or empty
        /// results, WhenAll throws here mainly on cancellation.
        /// </summary>
        public static async Task<BangKePreviewDetail> LoadDetailAsync(string loaiCT, string id1, CancellationToken cancellationToken = default(CancellationToken))
        {
            var load = StartLoad(loaiCT, id1, cancellationToken);
            var payments = load.Payments ?? Task.FromResult(new List<BangKePreviewPaymentDto>());
            var all = new List<Task> { load.Items, payments };
            all.AddRange(load.Tabs);
            await Task.WhenAll(all).ConfigureAwait(false);

            // Reading .Result cannot block here, because every task was awaited above. TabTables
            // keeps the profile's tab order and may contain null entries.
            return new BangKePreviewDetail
            {
                Profile = load.Profile,
                Items = load.Items.Result.Table,
                ItemColumns = load.Items.Result.FormColumns,
                Payments = payments.Result ?? new List<BangKePreviewPaymentDto>(),
                TabTables = load.Tabs.Select(t => t.Result).ToList(),
                SourceInfo = load.SourceInfo
            };
        }

        /// <summary>
        /// Starts the row query and the column-layout lookup together and waits for both. Either
        /// result may be null.
        /// </summary>
        static async Task<PreviewItemsResult> LoadItemsResultAsync(PreviewProfile profile, string loaiCT, string id1, CancellationToken cancellationToken)
        {
            var tableTask = LoadItemsTableAsync(profile, loaiCT, id1, cancellationToken);
            var columnsTask = LoadFormColumnsAsync(profile, cancellationToken);
            await Task.WhenAll(tableTask, columnsTask).ConfigureAwait(false);
            return new PreviewItemsResult { Table = tableTask.Result, FormColumns = columnsTask.Result };
        }

        // GridDefDb.DoGetDtFormatInDb là API đồng bộ — bọc Task.Run để chạy trên luồng worker, và nuốt lỗi
        // (fallback null → cột giữ hardcode).
        static Task<List<ColView>> LoadFormColumnsAsync(PreviewProfile profile, CancellationToken cancellationToken)
        {
            // When there is no profile or it has no GridName, this fixed grid name is used
            // instead.
            var gridName = string.IsNullOrEmpty(profile?.GridName) ? "S04F_HoaDonBanSi.g" : profile.GridName;
            return Task.Run(() =>
            {
                // Passing the token to Task.Run cancels the task only if it has not started yet.
                // This check also catches a cancellation made after scheduling but before the
                // call, and it sits outside the try so it is not swallowed.
                cancellationToken.ThrowIfCancellationRequested();
                try { return GridDefDb.DoGetDtFormatInDb(gridName); }
                catch (Exception ex)
                {
                    log.Warn("Không thể tải cấu hình cột từ GridDefDb cho {0}: {1}", gridName, ex.Message);
                    return null;
                }
            }, cancellationToken);
        }

        /// <summary>
        /// A blank id returns an empty list without calling the loader, and a loader that returns
        /// null also gives an empty list, so callers never see null from here.
        /// </summary>
        static async Task<List<BangKePreviewPaymentDto>> LoadPaymentsSafeAsync(PreviewPaymentLoader loader, string id1, CancellationToken cancellationToken)
        {
            if (string.IsNullOrWhiteSpace(id1))
                return new List<BangKePreviewPaymentDto>();
            try
            {
                return await loader(id1, cancellationToken).ConfigureAwait(false) ?? new List<BangKePreviewPaymentDto>();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Warn("Nạp thanh toán preview cho ID1={0} thất bại: {1}", id1, ex.Message);
                return new List<BangKePreviewPaymentDto>();
            }
        }

        /// <summary>
        /// A tab with no loader, or a blank id, gives null for that tab instead of an exception.
        /// Failures are logged with the tab title.
        /// </summary>
        static async Task<DataTable> LoadTabTableAsync(PreviewTab tab, string id1, CancellationToken cancellationToken)
        {
            if (tab.Loader == null || string.IsNullOrWhiteSpace(id1))
                return null;
            try
            {
                return await tab.Loader(id1, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                log.Warn("Nạp tab preview '{0}' cho ID1={1} thất bại: {2}", tab.Title, id1, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Public entry point that looks up the profile itself, for callers that only need the item
        /// table.
        /// </summary>
        public static Task<DataTable> LoadItemsTableAsync(string loaiCT, string id1, CancellationToken cancellationToken = default(CancellationToken))
        {
            return LoadItemsTableAsync(PreviewProfiles.Get(loaiCT), loaiCT, id1, cancellationToken);
        }

        static async Task<DataTable> LoadItemsTableAsync(PreviewProfile profile, string loaiCT, string id1, CancellationToken cancellationToken)
        {
            // A blank id returns null before the cancellation check, so even a cancelled token
            // gives null here rather than an exception.
            if (string.IsNullOrWhiteSpace(id1))
                return null;
            cancellationToken.ThrowIfCancellationRequested();

            if (profile == null || string.IsNullOrWhiteSpace(profile.ItemStore))
            {
                log.Warn("Không có khai báo store mặt hàng preview cho LoaiCT={0}, ID1={1}", loaiCT, id1);
                return null;
            }

            try
            {
                // Parameters are passed as flat triples of name, SqlDbType and value. With both
                // options set the array has 9 entries: @ID1, @lang and @type. @lang falls back to
                // "V" when CurrentUser.Language is null.
                var paramList = new List<object> { "@ID1", SqlDbType.NVarChar, id1 };
                if (profile.ItemPassLang)
                {
                    paramList.Add("@lang");
                    paramList.Add(SqlDbType.NVarChar);
                    paramList.Add(CurrentUser.Language ?? "V");
                }
                if (profile.ItemTypeParam.HasValue)
                {
                    paramList.Add("@type");
                    paramList.Add(SqlDbType.Int);
                    paramList.Add(profile.ItemTypeParam.Value);
                }

                return await Db.FetchTableAsync(profile.ItemStore, paramList.ToArray(), cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the warnings elsewhere, this logs the whole exception at error level,
                // then returns null as the other loaders do.
                log.Error("LoadItemsTableAsync thất bại cho ID1={0}, LoaiCT={1}: {2}", id1, loaiCT, ex);
                return null;
            }
        }

        /// <summary>
        /// Takes no cancellation token. Both a null table and an empty table give an empty list.
        /// </summary>
        public static async Task<List<BangKePreviewItemDto>> LoadItemsAsync(string loaiCT, string id1)
        {
            var dt = await LoadItemsTableAsync(loaiCT, id1);
            if (dt != null && dt.Rows.Count > 0)
                return ConvertDataTableToItems(dt);
            return new List<BangKePreviewItemDto>();
        }

        /// <summary>
        /// Reads each field only when its column exists, so tables from different stored procedures
        /// can share this converter. The fallbacks are TenHang then TenHang_V, MaDVT then DVT, and
        /// GiaBan then DonGia. Text columns holding DBNull become empty strings, because
        /// DBNull.ToString() returns "". Missing or null numbers become 0.
        /// </summary>
        static List<BangKePreviewItemDto> ConvertDataTableToItems(DataTable dt)
        {
            var list = new List<BangKePreviewItemDto>();
            // Running row position, used as STT when the table has no STT column or the row's STT
            // is DBNull. For example, the third row with a null STT gets 3.
            long stt = 1;
            foreach (DataRow row in dt.Rows)
            {
                var dto = new BangKePreviewItemDto
                {
                    STT = dt.Columns.Contains("STT") ? Convert.ToInt64(row["STT"] == DBNull.Value ? (object)stt : row["STT"]) : stt,
                    MaHang = dt.Columns.Contains("MaHang") ? (row["MaHang"]?.ToString() ?? string.Empty) : string.Empty,
                    TenHang = dt.Columns.Contains("TenHang") ? (row["TenHang"]?.ToString() ?? string.Empty) : (dt.Columns.Contains("TenHang_V") ? (row["TenHang_V"]?.ToString() ?? string.Empty) : string.Empty),
                    DVT = dt.Columns.Contains("MaDVT") ? (row["MaDVT"]?.ToString() ?? string.Empty) : (dt.Columns.Contains("DVT") ? (row["DVT"]?.ToString() ?? string.Empty) : string.Empty),
                    SoLuong = dt.Columns.Contains("SoLuong") && row["SoLuong"] != DBNull.Value ? Convert.ToDecimal(row["SoLuong"]) : 0,
                    DonGia = dt.Columns.Contains("GiaBan") && row["GiaBan"] != DBNull.Value ? Convert.ToDecimal(row["GiaBan"]) : (dt.Columns.Contains("DonGia") && row["DonGia"] != DBNull.Value ? Convert.ToDecimal(row["DonGia"]) : 0),
                    ThanhTien = dt.Columns.Contains("ThanhTien") && row["ThanhTien"] != DBNull.Value ? Convert.ToDecimal(row["ThanhTien"]) : 0,
                    GhiChu = dt.Columns.Contains("GhiChu") ? (row["GhiChu"]?.ToString() ?? string.Empty) : string.Empty
                };
                list.Add(dto);
                stt++;
            }
            return list;
        }

        public static Task<List<BangKePreviewPaymentDto>> LoadPaymentsAsync(string id1, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uses the voucher itself as the only reference, with an empty number, so each
            // returned row has an empty SoCTGoc.
            return LoadPaymentsByRefsAsync("SELECT @ID1, ''", id1, cancellationToken);
        }

        // refIdsSelectSql: câu SELECT trả về (ID1, SoCT) của các chứng từ gốc, được chèn vào chỗ '{REFS}'.
        public static async Task<List<BangKePreviewPaymentDto>> LoadPaymentsByRefsAsync(string refIdsSelectSql, string id1, CancellationToken cancellationToken = default(CancellationToken), bool mergeByVoucher = false)
        {
            if (string.IsNullOrWhiteSpace(id1))
                return new List<BangKePreviewPaymentDto>();

            // The refs SELECT must return exactly two columns, because every placeholder is
            // aliased as ids (ID1, SoCT). Only @ID1 is supplied, so that SELECT may use @ID1. The
            // query unions three sources. Nguon 1 is receipts whose ID1Ref is a reference,
            // excluding LoaiPhieu 'TCN'; their amount is TongThanhToan, or TongTien when that is 0
            // or null. Nguon 2 is TienTT summed per receipt and MaHD. Nguon 3 is TienDaCanTru
            // summed per receipt and ID1HD. Rows flagged Huy are skipped, and STT is numbered by
            // NgayLap and then SoPhieu.
            var sql = SqlPaymentsBody.TrimStart().Replace("{REFS}", refIdsSelectSql);
            try
            {
                var table = await Db.FetchTableAsync(sql, new object[] { "@ID1", SqlDbType.NVarChar, id1 }, cancellationToken).ConfigureAwait(false);
                // Nguon is kept beside each DTO only for the merge below. It is 0 when the column
                // is missing or null.
                var payments = table.Rows.Cast<DataRow>().Select(row => new
                {
                    Nguon = table.Columns.Contains("Nguon") && row["Nguon"] != DBNull.Value ? Convert.ToInt32(row["Nguon"]) : 0,
                    Dto = new BangKePreviewPaymentDto
                    {
                        STT = row["STT"] == DBNull.Value ? 0L : Convert.ToInt64(row["STT"]),
                        ID1 = row["ID1"] == DBNull.Value ? string.Empty : row["ID1"].ToString(),
                        LoaiCT = row["LoaiCT"] == DBNull.Value ? string.Empty : row["LoaiCT"].ToString(),
                        SoPhieu = row["SoPhieu"] == DBNull.Value ? string.Empty : row["SoPhieu"].ToString(),
                        NgayLap = row["NgayLap"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["NgayLap"]),
                        SoTien = row["SoTien"] == DBNull.Value ? 0m : Convert.ToDecimal(row["SoTien"]),
                        HinhThuc = row["HinhThuc"] == DBNull.Value ? string.Empty : row["HinhThuc"].ToString(),
                        GhiChu = row["GhiChu"] == DBNull.Value ? string.Empty : row["GhiChu"].ToString(),
                        SoCTGoc = row["SoCTGoc"] == DBNull.Value ? string.Empty : row["SoCTGoc"].ToString()
                    }
                }).ToList();

                // Without merging, rows come back in SQL order, and one receipt may appear several
                // times, once per source and reference.
                if (!mergeByVoucher)
                    return payments.Select(x => x.Dto).ToList();

                // Gộp các dòng cùng ID1: nếu có dòng Nguon=1 thì chỉ cộng SoTien của các dòng đó,
                // không có thì cộng tất cả; SoCTGoc nối các số chứng từ gốc khác nhau.
                var merged = new List<BangKePreviewPaymentDto>();
                long stt = 1;
                // Groups keep the order of each ID1's first row, so the new STT values 1, 2, …
                // follow the SQL order.
                foreach (var group in payments.GroupBy(x => x.Dto.ID1))
                {
                    var items = group.ToList();
                    var direct = items.Where(x => x.Nguon == 1).ToList();
                    // The group's first DTO is reused and changed in place. Its date, type, method
                    // and note stand for the whole group.
                    var dto = items[0].Dto;
                    dto.STT = stt++;
                    // Example: a receipt with a Nguon 1 row of 500 and a Nguon 3 row of 200 gets
                    // 500. A receipt with only Nguon 2 rows of 100 (ref A) and 50 (ref B) gets
                    // 150, with SoCTGoc "A, B".
                    dto.SoTien = (direct.Count > 0 ? direct : items).Sum(x => x.Dto.SoTien);
                    dto.SoCTGoc = string.Join(", ", items.Select(x => x.Dto.SoCTGoc).Where(x => !string.IsNullOrEmpty(x)).Distinct());
                    merged.Add(dto);
                }
                return merged;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any query or conversion error gives an empty list. Cancellation is rethrown
                // above.
                log.Warn("LoadPaymentsAsync cho ID1={0} thất bại: {1}", id1, ex.Message);
                return new List<BangKePreviewPaymentDto>();
            }
        }
    }
}
