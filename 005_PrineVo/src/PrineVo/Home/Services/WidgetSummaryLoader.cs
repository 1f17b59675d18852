using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using PrineVo.Home.Models;

namespace PrineVo.Home.Services
{
    /// <summary>
    /// Điều phối tải dữ liệu async cho widget dạng tóm tắt: song song có giới hạn,
    /// từng binding tự bắt lỗi xuống card thay vì crash cả widget.
    /// </summary>
    public static class WidgetSummaryLoader
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public const int MaxParallel = 4;

        /// <summary>
        /// Lọc quyền các binding rồi chạy song song (tối đa <see cref="MaxParallel"/>).
        /// Timeout/cancel do caller sở hữu token rồi đưa
        /// vào <paramref name="query"/>.Token.
        /// <para>
        /// Khi list gốc không rỗng mà sau lọc quyền không còn gì để tải thì ném
        /// <see cref="WidgetAccessDeniedException"/> thay vì trả kết quả rỗng để caller
        /// hiển thị trạng thái "không có quyền" rõ ràng.
        /// </para>
        /// </summary>
        public static async Task<IList<WidgetListItem>> LoadAsync(IEnumerable<WidgetSummaryItemConfig> items, WidgetQuery query)
        {
            // Items rejected by IsAvailable are dropped before counting. If every item is
            // unavailable, the result is an empty list, not WidgetAccessDeniedException.
            var all = (items ?? Enumerable.Empty<WidgetSummaryItemConfig>())
                .Where(i => i != null && WidgetAccess.Evaluate(i.IsAvailable, i.Title))
                .ToList();

            var configs = all
                .Where(CanView)
                .ToList();

            // Empty or null input returns an empty list. The exception is thrown only when items
            // existed and CanView rejected all of them.
            if (all.Count > 0 && configs.Count == 0)
            {
                throw new WidgetAccessDeniedException();
            }

            var token = query.Token;

            // The semaphore is disposed only after WhenAll completes, so no task calls Release on
            // a disposed gate.
            using (var gate = new SemaphoreSlim(MaxParallel))
            {
                var tasks = configs.Select(cfg => BuildItemGatedAsync(cfg, gate, token)).ToArray();
                var result = await Task.WhenAll(tasks).ConfigureAwait(false);
                return result.ToList();
            }
        }

        private static async Task<WidgetListItem> BuildItemGatedAsync(
            WidgetSummaryItemConfig cfg, SemaphoreSlim gate, CancellationToken token)
        {
            // The wait sits outside the try, so a cancellation before a slot is acquired throws
            // without calling Release.
            await gate.WaitAsync(token).ConfigureAwait(false);
            try
            {
                return await BuildItemAsync(cfg, token).ConfigureAwait(false);
            }
            finally
            {
                gate.Release();
            }
        }

        private static bool CanView(WidgetSummaryItemConfig cfg)
        {
            // A CanView delegate, when set, replaces the TargetMenu check completely.
            if (cfg.CanView != null) return WidgetAccess.Evaluate(cfg.CanView, cfg.Title);
            return string.IsNullOrEmpty(cfg.TargetMenu) || WidgetAccess.CanOpenAnyMenu(cfg.TargetMenu);
        }

        private static async Task<WidgetListItem> BuildItemAsync(
            WidgetSummaryItemConfig cfg, CancellationToken token)
        {
            var color = cfg.ResolvedBadgeColor;
            var item = new WidgetListItem
            {
                Title = cfg.Title,
                AccentColor = color,
                BadgeColor = color
            };

            var targetMenu = cfg.TargetMenu;
            if (!string.IsNullOrEmpty(targetMenu))
            {
                item.Click = owner => HomeDashboardService.OpenMenu(targetMenu, owner);
            }

            try
            {
                object value = null;
                if (cfg.ValueGetter != null)
                {
                    var getter = cfg.ValueGetter;
                    value = await Task.Run(() => getter(token), token).ConfigureAwait(false);
                }
                else if (!string.IsNullOrEmpty(cfg.SqlScalar))
                {
                    value = await Db.QueryScalarAsync(token, cfg.SqlScalar, cfg.SqlArgs ?? new object[0]).ConfigureAwait(false);
                }

                item.Badge = FormatValue(value, cfg.ValueFormat);
            }
            catch (Exception ex)
            {
                // When the token is cancelled, the failure is rethrown as cancellation and not
                // shown as an error badge. WhenAll then ends the whole load.
                if (token.IsCancellationRequested) throw new OperationCanceledException(token);
                log.Error("Không lấy được chỉ số '{0}' của widget: {1}", cfg.Title, ex);
                item.HasError = true;
                item.Badge = I18n.Get("home.widget.itemError", "Lỗi");
            }

            return item;
        }

        private static string FormatValue(object value, string format)
        {
            if (value == null || value is DBNull)
            {
                // Null and DBNull display as zero in the requested format. With the default format
                // that is "0".
                return string.Format(format ?? "{0:N0}", decimal.Zero);
            }

            decimal number;
            // The value goes through a string in the current culture. With the default "{0:N0}"
            // format, 1234.5 shows as "1,235" under en-US, because N0 rounds. Values that do not
            // parse fall back to ToString.
            if (value is IConvertible && decimal.TryParse(Convert.ToString(value), out number))
            {
                return string.Format(format ?? "{0:N0}", number);
            }

            return value.ToString();
        }
    }
}
