/*
 * Builds a home-screen list widget that shows the latest entity notifications from
 * SysNotifyService as audit entries. CreateDefinition wires LoadItemsAsync as the loader.
 * LoadItemsAsync turns each notification into a WidgetListItem, and each item's Click closure
 * passes the notification it captured to OpenNotification. OpenNotification tries a drilldown to
 * the record first and otherwise opens the lblS01Activity menu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Menus;
using PrineVo.Notifications;
using FontAwesome.Sharp;

namespace EvteRo.PosHome.Widgets
{
    [HomeWidget(ID, "Nhật ký hệ thống", "Nhật ký hoạt động mới nhất", IconChar.History, WidgetCategory.Admin, 1)]
    public class PosAuditWidget : BaseWidget
    {
        public const string WIDGET_ID = "widget_nhat_ky_he_thong";
        /// <summary>
        /// CreateDefinition repeats this value as a literal Id, so both must be changed together
        /// for the attribute and the definition to match.
        /// </summary>
        public const string ID = WIDGET_ID;

        private const string MenuActivity = "lblS01Activity";

        public static async Task<IList<WidgetListItem>> LoadItemsAsync(WidgetQuery query)
        {
            System.Threading.CancellationToken token = query.Token;
            // 10 is the count requested from the service. The token lets the dashboard cancel a
            // load in progress. After ConfigureAwait(false) the code may not be on the UI thread,
            // so only plain item data is built here.
            var notifications = await SysNotifyService.ListLatestEntityNotificationsAsync(null, null, 10, token).ConfigureAwait(false);
            string admin = "Admin";
            // Looked up once before the loop and reused for every item whose Title is blank.
            string capNhat = I18n.Get("home.widget.audit.update", "Cập nhật");
            var items = new System.Collections.Generic.List<PrineVo.Home.Models.WidgetListItem>();
            // The Click lambda captures the foreach variable notify, which C# scopes per
            // iteration, so each item opens its own notification.
            foreach (var notify in notifications)
            {
                // Blank user names show as "Admin" and blank titles as the localized text.
                // RightText holds only the time of day, e.g. 14:05, or is empty when CreatedTime
                // is null.
                items.Add(new PrineVo.Home.Models.WidgetListItem
                {
                    Title = string.IsNullOrWhiteSpace(notify.CreatedUser) ? admin : notify.CreatedUser,
                    TitleBold = true,
                    Subtitle = string.IsNullOrWhiteSpace(notify.Title) ? capNhat : notify.Title,
                    Icon = FontAwesome.Sharp.IconChar.UserTie,
                    AccentColor = Color.FromArgb(147, 51, 234),
                    IconBackColor = Color.FromArgb(243, 232, 255),
                    RightText = notify.CreatedTime?.ToString("HH:mm") ?? "",
                    Click = owner => OpenNotification(notify, owner)
                });
            }
            return items;
        }

        private static void OpenNotification(SysNotifyItem notify, Control owner)
        {
            // A drilldown is attempted only when Topic has a value and Id1 is non-blank; otherwise
            // the activity menu opens directly.
            if (notify.Topic.HasValue && !string.IsNullOrWhiteSpace(notify.Id1))
            {
                // A fresh item carries just the keys the drilldown uses: EntityKey and LoaiCT are
                // resolved from Topic, and Id1 and Id2 are copied across.
                var notifyData = new SysNotifyItem
                {
                    EntityKey = SysNotifyService.ResolveEntityKey(notify.Topic),
                    LoaiCT = SysNotifyService.ResolveLoaiCT(notify.Topic, notify.Id1, notify.Id2, null),
                    Id1 = notify.Id1,
                    Id2 = notify.Id2,
                };
                // True means the record was shown and the fallback is skipped. False falls through
                // to the activity menu.
                if (SysNotifyService.Drilldown(notifyData))
                    return;
            }

            HomeDashboardService.OpenMenu(MenuActivity, owner);
        }

        public override WidgetDefinition CreateDefinition()
        {
            // CanView is gated on the same lblS01Activity menu that ViewAllMenu and the click
            // fallback open.
            return new WidgetDefinition
            {
                Id = "widget_nhat_ky_he_thong",
                Category = WidgetCategory.Admin,
                Kind = WidgetKind.List,
                Title = "Nhật ký hệ thống",
                Icon = IconChar.History,
                ViewAllMenu = MenuActivity,
                CanView = WidgetAccess.Menu(MenuActivity),
                ViewAllText = "Xem tất cả",
                LoadItemsAsync = LoadItemsAsync
            };
        }
    }
}
