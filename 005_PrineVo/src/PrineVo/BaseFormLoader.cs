/*
 * Base for menu form loaders: the constructor reads the MenuFormAttribute on the concrete loader
 * class to set MenuName and FormName, and subclasses supply CreateForm. The static NewForm builds
 * a form from a menu-registered type, whether that type is a BangKeLoader subclass, another
 * IFormLoader or a Form. It copies the attribute's menu name onto IMenuName forms that have none
 * set.
 */
using PrineVo.Core;
using PrineVo.Forms;
using PrineVo.Menus;
using System;
using System.Reflection;
using System.Windows.Forms;
using static MetroFramework.MetroColors;

namespace PrineVo
{
    public abstract class BaseFormLoader : IFormLoader
    {
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger("FormLoader");
        protected BaseFormLoader()
        {
            // GetType returns the runtime subclass, so the attribute is read from the concrete
            // loader. Because the attribute is not inherited, a subclass without its own attribute
            // leaves both names null.
            var type = GetType();
            var attr = type.GetCustomAttribute<MenuFormAttribute>();
            if (attr != null)
            {
                MenuName = attr.MenuName;
                // An empty FormName falls back to the class name, so a loader that gives only a
                // menu name is keyed by its own type name.
                var formName = string.IsNullOrEmpty(attr.FormName) ? type.Name : attr.FormName;
                FormName = formName;
            }
        }

        /// <summary>
        /// Tên của menu để xuất hiện ở phần dẫn navigation
        /// </summary>
        public string MenuName { get; }

        /// <summary>
        /// Tên của menu để xuất hiện ở left command bar
        /// </summary>
        public virtual string FormName { get; }

        public abstract Form CreateForm();

        #region NewForm()
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", this.GetType(), ex.Message, ex);
        }

        public static Form NewForm(Type type, MenuFormAttribute attr)
        {
            var bkeType = typeof(BangKeLoader);
            // Only concrete subclasses of BangKeLoader take this branch; BangKeLoader itself and
            // abstract types go down the generic path.
            bool bke = (bkeType.IsAssignableFrom(type) && !type.IsAbstract && type != bkeType);

            if (bke)
            {
                var bkeLoader = Activator.CreateInstance(type);
                if (bkeLoader is BangKeLoader bkeLoaderIns)
                    return bkeLoaderIns.CreateForm();

                return FlatGridForms.CreateBangKe(attr.MenuName);
            }

            // Activator.CreateInstance needs a public parameterless constructor. A type that is
            // neither a loader nor a form yields null.
            var loader = Activator.CreateInstance(type);
            if (loader is IFormLoader formLoader)
            {
                var frm = formLoader.CreateForm();
                if (frm is IMenuName menu && menu.MenuName == null)
                {
                    menu.MenuName = attr.MenuName;
                }
                return frm;
            }

            if (loader is Form frmInstance)
            {
                if (frmInstance is IMenuName menu && menu.MenuName == null)
                {
                    menu.MenuName = attr.MenuName;
                }
                return frmInstance;
            }

            return null;

        }
        #endregion
    }
}
