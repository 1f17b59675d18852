/*
 * Menu entry with child actions, a context menu and a reference name. It can be built from a
 * caption and click handler, or from a type's `MenuFormAttribute`.
 */
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo
{
    public class MenuActionItem : ActionItem
    {
        /// <summary>
        /// A single shared instance, so every holder sees the same object and the same `Actions`
        /// list.
        /// </summary>
        public static readonly MenuActionItem ItemEmpty = new MenuActionItem();
        public IconChar SubIcon;
        /// <summary>
        /// Tham chiếu
        /// </summary>
        public string RefMenu;
        public ContextMenuStrip ContextMenu;
        public string Label { get; set; }
        public List<MenuActionItem> Actions { get; set; } = new List<MenuActionItem>();
        public MenuActionItem() { }
        public MenuActionItem(string key, string caption, IconChar icon, Action<object> click)
        {
            Name = key;
            Text = caption;
            Icon = icon;
            OnClick = click;
        }
        public MenuActionItem(Type type)
        {
            // When the type has no `MenuFormAttribute`, `Name` stays null.
            var mnu = type.GetCustomAttribute<MenuFormAttribute>();
            if (mnu != null) Name = mnu.MenuName;
        }


    }
}
