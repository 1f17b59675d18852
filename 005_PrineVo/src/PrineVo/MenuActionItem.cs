/*
 * Extends ActionItem with a label, sub-icon, reference menu, context menu and a list of child
 * items, so menu entries can nest.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo
{
    public class MenuActionItem : ActionItem
    {
        /// <summary>
        /// One shared instance, so its Actions list is shared by every user of ItemEmpty.
        /// </summary>
        public static readonly MenuActionItem ItemEmpty = new MenuActionItem { };
        public IconChar SubIcon;
        public string RefMenu;
        public string Label { get; set; }
        public List<MenuActionItem> Actions { get; set; } = new List<MenuActionItem>();
        public MenuActionItem() { }
        public MenuActionItem(string name, string text, IconChar icon, Action<object> action)
        {
            Name = name;
            Text = text;
            Icon = icon;
            OnClick = action;
        }
        public MenuActionItem(Type type)
        {
            // When the type lacks MenuFormAttribute, Name stays null.
            MenuFormAttribute attr = type.GetCustomAttribute<MenuFormAttribute>();
            if (attr != null)
            {
                Name = attr.MenuName;
            }

        }
        public ContextMenuStrip ContextMenu;
    }
}
