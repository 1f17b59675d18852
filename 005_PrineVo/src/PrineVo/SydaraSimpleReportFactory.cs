/*
 * Keeps a process-wide registry of screen definitions keyed by module name, plus the list of
 * modules that allow custom reports, and builds report forms by name. Registering overwrites any
 * entry with the same name. Looking up an unknown key returns ScreenItem.Empty instead of null.
 */
using TalriRo;
using TalriRo.Forms;
using TalriRo.Setting;
using PrineVo.Controls.Panel.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    public class ScreenManager
    {
        public static readonly IDictionary<string, ScreenItem> Store = new Dictionary<string, ScreenItem>();

        public static ScreenItem Get(string key) => Store.ContainsKey(key) ? Store[key] : ScreenItem.Empty;

        /// <summary>
        /// Calls Remove on the module's entry. For an unregistered module, the call goes to
        /// ScreenItem.Empty.
        /// </summary>
        public static void Remove(SydaraModType mod, string key)
        {
            var parent = Get(mod.ToString());
            parent.Remove(key);
        }

        public static readonly List<SydaraModType> CustomReports = new List<SydaraModType>();

        /// <summary>
        /// Replaces the whole list. A null array leaves the list unchanged, but a call with no
        /// arguments passes an empty array and so clears it.
        /// </summary>
        public static void SupportCustomReports(params SydaraModType[] modules)
        {
            if (null == modules) return;

            CustomReports.Clear();
            CustomReports.AddRange(modules.ToArray());
        }

        public static void Register(ScreenItem item)
        {
            Store[item.Name] = item;
        }

        public static ScreenItem Register(SydaraModType mod,
            List<Controls.Panel.Model.ActionItem> topItems = null,
            List<Controls.Panel.Model.ActionItem> bottomItems = null,
            List<Controls.Panel.Model.ActionItem> rightItems = null)
        {
            var name = mod.ToString();
            var item = new ScreenItem(name, topItems, bottomItems, rightItems);
            Store[name] = item;
            return item;
        }

        public static ScreenItem Register(SydaraModType mod)
        {
            var name = mod.ToString();
            var item = new ScreenItem { Name = name };
            Store[name] = item;
            return item;
        }
    }

    public static class BaoCao
    {
        public static Controls.Panel.Model.ActionItem Item(string name)
        {
            // The lambda builds a new SydaraFormBaoCao each time it runs.
            return Controls.Panel.Model.ActionItem.Of(name, () => Of(name));
        }

        public static SydaraFormBaoCao Of(string name)
        {
            return new SydaraFormBaoCao(name);
        }
    }
}
