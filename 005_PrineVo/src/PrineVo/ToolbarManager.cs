/*
 * A static registry of toolbar and menu actions held in four dictionaries keyed by item Name. The
 * Add methods build MenuActionItem objects and store them, and a later add with the same key
 * replaces the earlier item. The Get methods return the dictionaries' live Values collections, so
 * items added later appear in them. AddTopMenuActions copies the FirstTopActions items and then
 * the DefaultTopActions items onto a toolstrip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Controls.Panels;

namespace PrineVo {

    public class ToolbarManager {
        private static readonly IDictionary<string, MenuActionItem> HomeActions =
            new Dictionary<string, MenuActionItem>();
        private static readonly IDictionary<string, MenuActionItem> SupportActions =
            new Dictionary<string, MenuActionItem>();
        private static readonly IDictionary<string, MenuActionItem> FirstTopActions =
            new Dictionary<string, MenuActionItem>();
        private static readonly IDictionary<string, MenuActionItem> DefaultTopActions =
            new Dictionary<string, MenuActionItem>();

        public static void Dispatch(string menu) {
            // Searches the home actions for a matching Name and passes the menu name to OnClick;
            // an unknown name or a null OnClick does nothing.
            var item = GetHomeSubMenus().Where(a => a.Name == menu).FirstOrDefault();
            if (item != null) {
                item.OnClick?.Invoke(menu);
            }
        }
        public static void Dispatch(string name, Func<System.Windows.Forms.UserControl> action) {
            // Hands the name and a factory for the control to MainUI.Dispatch inside a
            // ShowBoxEventArgs; nothing is created here.
            TalriRo.MainUI.Dispatch(new ShowBoxEventArgs { 
                Name = name, Action = action 
            });
        }
        /// <summary>
        /// GetHomeSubMenus and GetHomeMenus both return the same HomeActions values.
        /// </summary>
        public static ICollection<MenuActionItem> GetHomeSubMenus() {
            return HomeActions.Values;
        }

        /// <summary>
        /// Adds items to the toolstrip in two passes, so every FirstTopActions item is added before
        /// any DefaultTopActions item.
        /// </summary>
        public static void AddTopMenuActions(SydaraToolstrip toolstrip) {
            foreach (var item in FirstTopActions.Values) {
                toolstrip.AddItem(item);
            }
            foreach (var item in DefaultTopActions.Values) {
                toolstrip.AddItem(item);
            }
        }

        public static ICollection<MenuActionItem> GetHomeMenus() {
            return HomeActions.Values;
        }

        public static ICollection<MenuActionItem> GetSupportMenus() {
            return SupportActions.Values;
        }

        public static void AddSupportAction(string name, string text, FontAwesome.Sharp.IconChar icon, Action<object> action) {
            var item = new MenuActionItem {
                Name = name,
                Text = text,
                Icon = icon,
                OnClick = action
            };
            SupportActions[item.Name] = item;
        }

        public static void AddDefaultTop(string name, string text, FontAwesome.Sharp.IconChar icon, Action<object> action = null) {
            // The key gets the prefix "tdt_", so AddDefaultTop("Save", …) is stored as "tdt_Save"
            // with RefMenu "Save" and does not collide with a home or support action named "Save".
            var item = new MenuActionItem {
                Name = "tdt_" + name,
                RefMenu = name,
                Text = text,
                Icon = icon
            };
            // Without an action, OnClick keeps the MenuActionItem default.
            if (action != null) {
                item.OnClick = action;
            }
            DefaultTopActions[item.Name] = item;
        }
        public static MenuActionItem AddHomeSubMenu(string name, string text, FontAwesome.Sharp.IconChar icon, Action<object> action) {
            var item = new MenuActionItem {
                Name = name,
                Text = text,
                Icon = icon,
                OnClick = action
            };
            HomeActions[item.Name] = item;

            // The stored item is returned, so the caller can still change it after registration.
            return item;
        }
    }
}
