/*
 * Finds all types marked with MenuFormAttribute once, in the static constructor, and caches each
 * type with its attribute. CreateForm turns such a type into a Form through its parameterless
 * constructor. Concrete BangKeLoader subclasses build their own form; IFormLoader types build one
 * and get the attribute's menu name if they set none. A type that is itself a Form is returned as
 * created.
 */
using Sydara.Lookup;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrineVo
{
    public static class MenuProcessor
    {
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();
        static IDictionary<Type, MenuFormAttribute> StoreMenuForm { get; } = new ConcurrentDictionary<Type, MenuFormAttribute>();
        static Type BangKeType = typeof(BangKeLoader);

        static MenuProcessor()
        {
            GetAllMenuForms();
        }

        private static bool IsBkLoader(Type type)
        {
            // True for concrete subclasses of BangKeLoader, never for BangKeLoader itself.
            return BangKeType.IsAssignableFrom(type) && !type.IsAbstract && type != BangKeType;
        }

        public static MenuFormAttribute GetMenuFormAttr(Type type)
        {
            StoreMenuForm.TryGetValue(type, out MenuFormAttribute attr);
            return attr;
        }

        /// <summary>
        /// attr is read only on the SydaraFormBangKe path and when the loader's form leaves
        /// MenuName null; those paths need it non-null.
        /// </summary>
        public static Form CreateForm(Type type, MenuFormAttribute attr)
        {


            if (IsBkLoader(type))
            {
                var loader = Activator.CreateInstance(type);
                if (loader is BangKeLoader l)
                {
                    return l.CreateForm();
                }
                else
                {
                    return new SydaraFormBangKe { MenuName = attr.MenuName };
                }
            }
            var fl = Activator.CreateInstance(type);
            if (fl is IFormLoader loader2)
            {
                var f = loader2.CreateForm();
                if (f is IMenuName menuName)
                {
                    if (menuName.MenuName == null)
                    {
                        menuName.MenuName = attr.MenuName;
                    }
                }
                return f;
            }
            else if (fl is Form f1)
            {
                return f1;
            }
            // A type that is neither a loader nor a Form gives null.
            return null;
        }

        public static Form GetDmChung(Type type)
        {
            var fl = Activator.CreateInstance(type);
            // Throws InvalidCastException when the type is not a DmChungLoader.
            var loader2 = (DmChungLoader)fl;
            return loader2.CreateForm();
        }

        private static void GetAllMenuForms()
        {
            var start = DateTime.Now;
            try
            {
                var menuTypes = TypeLoader.LoadByAttribute(typeof(MenuFormAttribute));
                foreach (var kp in menuTypes)
                {
                    StoreMenuForm[kp.Key] = (MenuFormAttribute)kp.Value;
                }
            }
            catch (Exception ex)
            {
                // A scan failure only logs a warning, leaving the store with whatever was added
                // before it, so GetMenuFormAttr may return null.
                log.Warn("Error load menu form type: {0}", ex.Message);
            }
            finally
            {
                var diff = DateTime.Now - start;
                log.Info("Load menu form type in {0}.{1}", diff.TotalSeconds, diff.Milliseconds);
            }
        }
    }
}
