/*
 * Marks a loader or form class with its menu name, optional form name and title, and a menu
 * position that defaults to Bottom. BaseFormLoader reads it from the concrete type.
 */
using System;

namespace PrineVo
{
    using PrineVo.Menus;

    /// <summary>
    /// Inherited = false keeps subclasses from picking up a base class's menu entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class MenuFormAttribute : Attribute
    {
        public MenuItemPosition Position { get; set; } = MenuItemPosition.Bottom;

        public MenuFormAttribute(string caption, string name)
        {
            this.MenuName = caption;
            this.FormName = name;
        }
        /// <summary>
        /// Leaves FormName null, so BaseFormLoader uses the class name instead.
        /// </summary>
        public MenuFormAttribute(string menuName)
        {
            this.MenuName = menuName;
        }

        public MenuFormAttribute(string menuName, string formName, string title)
        {
            this.MenuName = menuName;
            this.FormName = formName;
            this.Title = title;
        }

        public string MenuName { get; set; }
        public string FormName { get; set; }
        public string Title { get; set; }
    }
}
