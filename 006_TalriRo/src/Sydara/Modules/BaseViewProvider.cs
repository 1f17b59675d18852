/*
 * Supplies the main window's home, calendar, dashboard and support features on top of
 * ViewProvider. Each Show method calls MainHandler.Instance.ShowBox with a string key and a
 * factory delegate for the control. The two Get methods build menu entries whose click handlers
 * either call back into these Show methods or open MainUI screens, the updater, the cache cleanup
 * and the license dialog. The class is abstract, so a derived provider is what gets used.
 */
using TalriRo;
using TalriRo.AutoUpdate;
using TalriRo.Check;
using TalriRo.HeThong;
using TalriRo.Home;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Sync;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Sydara.Modules
{
    public abstract class BaseViewProvider : ViewProvider
    {
        /// <summary>
        /// Creator trang Home; nếu chưa gán thì dùng FrmCalendar.
        /// </summary>
        public static Func<UserControl> DefaultHomeControlCreator { get; set; }

        /// <inheritdoc />
        public override void ShowHome()
        {
            // A registered creator fully replaces the calendar page, and the early return keeps
            // the fallback below from also running.
            if (DefaultHomeControlCreator != null)
            {
                MainHandler.Instance.ShowBox("Home", DefaultHomeControlCreator);
                return;
            }

            // Fallback uses the same form as ShowCalendar but under the key "Home" instead of
            // "btnShowCalendar", so the two are shown under separate keys.
            MainHandler.Instance.ShowBox("Home", () => new FrmCalendar());
        }

        /// <inheritdoc />
        public override void ShowCalendar()
        {
            MainHandler.Instance.ShowBox("btnShowCalendar", () => new FrmCalendar());
        }

        /// <inheritdoc />
        public override void ShowDashboard()
        {
            // Same ShowBox pattern as the other Show methods, with the dashboard control under its
            // own key.
            MainHandler.Instance.ShowBox("btnShowDashboard", () => new Analytics.Dashboard.UcBI());
        }

        /// <inheritdoc />
        public override List<MenuActionItem> GetHomeActions()
        {
            // A new list is built on every call, so a caller that changes it does not alter later
            // results; three entries route back through the virtual Show methods, so overrides
            // apply to menu clicks too.
            return new List<MenuActionItem>
            {
                new MenuActionItem(key: "lblS01Home", caption: "Home", icon: FontAwesome.Sharp.IconChar.CalendarDays, click: (s) => ShowHome()),
                new MenuActionItem(key: "lblS01ShowDashboard", caption: "Dashboard", icon: FontAwesome.Sharp.IconChar.Gauge, click: (s) => ShowDashboard()),
                new MenuActionItem(key: "lblS01ShowCalendar", caption: "Nhắc nhở", icon: FontAwesome.Sharp.IconChar.NoteSticky, click: (s) => ShowCalendar()),
                new MenuActionItem(key: "lblS01Activity", caption: "Activity", icon: FontAwesome.Sharp.IconChar.ClockRotateLeft, click: (s) => MainUI.Show(new SydaraActivity(), false)),
            };
        }

        /// <inheritdoc />
        public override List<MenuActionItem> GetSupportActions()
        {
            // The update entry runs AutoUpdater.Check() each time it is clicked and passes that
            // result, with the active form, to CheckUpdate; the cache entry passes Cleanup a
            // callback that shows the success message.
            return new List<MenuActionItem>
            {
                new MenuActionItem(key: "btnChat", caption: "Chat", icon: FontAwesome.Sharp.IconChar.Rocketchat, click: (s) => MainUI.OpenChat()),
                new MenuActionItem(key: "btnTeamView", caption: "Video", icon: FontAwesome.Sharp.IconChar.Youtube, click: (s) => MainUI.OpenYoutube()),
                new MenuActionItem(key: "btnUltraView", caption: "Ultra", icon: FontAwesome.Sharp.IconChar.LaptopCode, click: (s) => MainUI.OpenUltra()),
                new MenuActionItem(key: "btnWeb", caption: "Web", icon: (FontAwesome.Sharp.IconChar)0xE007, click: (s) => MainUI.OpenWebsite()),
                new MenuActionItem(key: "bntupdate", caption: "Update", icon: FontAwesome.Sharp.IconChar.ArrowUp19, click: (s) => AutoUpdateService.CheckUpdate(Form.ActiveForm, AutoUpdateService.AutoUpdater.Check(), false)),
                new MenuActionItem(key: "btnDeleteCache", caption: "Xoá cache", icon: FontAwesome.Sharp.IconChar.FloppyDisk, click: (s) => SyncManager.Cleanup(false, () => Msg.Info("Xóa cache thành công", ""))),
                new MenuActionItem(key: "btnDangKyBQ", caption: "Bản quyền", icon: FontAwesome.Sharp.IconChar.Key, click: (s) => MainUI.ShowDialog(new FrmCheckLicense())),
            };
        }
    }
}
