/*
 * Defines the abstract base for one application module and the menu entries it owns, plus
 * MenuInfo, the record for a single entry. A subclass builds its menus in Load through the fluent
 * registration methods, and each of them stores a MenuInfo in the shared ModuleRegistry under its
 * menu name. LoadMenus then lays the per-group menu settings from SyncMenu for the current user's
 * group over those entries. It also applies the subclass's hidden-item list and adds one
 * right-pane entry per dynamic report read from sys_Param. Pane contents are read back from the
 * registry, filtered by module and position, and MenuInfo.OpenMenu runs the entry's click action,
 * its form factory, or a form built from its registered form type.
 */
using TalriRo;
using TalriRo.Config;
using PrineVo.Api;
using PrineVo.Sync;
using static PrineVo.Views;
using PrineVo.Views.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PrineVo.Menus
{
    public abstract class ModuleItem
    {
        public string TopTitle { get; set; } = "Nhập liệu";
        public string BottomTitle { get; set; } = "Bảng kê";
        public string RightTitle { get; set; } = "Báo cáo";
        /// <summary>
        /// Guards LoadMenus against re-entry while a load is in progress; only LoadMenus sets and
        /// clears it.
        /// </summary>
        bool loading = false;

        #region Abstract methods
        public abstract void Load();

        #endregion

        /// <summary>
        /// A new module is enabled but has no ACL access, so HasAccess stays false until WithRow or
        /// AclEnabled grants it. Its default order is the numeric enum value.
        /// </summary>
        protected ModuleItem(ModuleType type)
        {
            ModuleType = type;
            RowEnabled = true;
            RowAclEnabled = false;
            RowOrder = (int)type;
        }
        public int RowOrder { get; set; }
        public string RowTitle { get; set; }
        public bool RowEnabled { get; set; }
        public bool RowAclEnabled { get; set; }
        public ModuleType ModuleType { get; private set; }

        public virtual bool Enabled { get { return RowEnabled; } set { RowEnabled = value; } }
        public virtual bool AclEnabled { get { return RowAclEnabled; } set { RowAclEnabled = value; } }
        /// <summary>
        /// Uses the row title when it is non-empty. Otherwise it asks I18n for a text keyed by the
        /// enum name and passes the empty row title along.
        /// </summary>
        public string ModuleTitle { get { return (!string.IsNullOrEmpty(RowTitle)) ? RowTitle : I18n.Get(ModuleType.ToString(), RowTitle); } }

        public string ModuleName { get { return ModuleType.ToString(); } }
        public int ModuleID { get { return (int)ModuleType; } }

        /// <summary>
        /// Both the row's enabled flag and the group ACL flag must be true. DoLoadModules uses this
        /// to decide which modules load and get menus.
        /// </summary>
        public bool HasAccess { get { return Enabled && AclEnabled; } }
        /// <summary>
        /// lblCN1HeThong and lblCN2DanhMuc are listed on the configuration screen even when the
        /// group has no access to them.
        /// </summary>
        public bool CanShowOnConfig { get { return HasAccess || ModuleType == ModuleType.lblCN1HeThong || ModuleType == ModuleType.lblCN2DanhMuc; } }

        public bool UseRightStyleForBottom { get; set; } = false;

        #region Group Hide items
        /// <summary>
        /// Subclasses override this to return menu names that LoadMenus passes to
        /// ModuleRegistry.HideMenus; a null result is skipped.
        /// </summary>
        public virtual List<string> GetHideItem()
        {
            return new List<string>();
        }
        #endregion


        /// <summary>
        /// Returns only enabled, non-hidden entries of this module at that position, ordered by
        /// Order and then by Name.
        /// </summary>
        public List<MenuInfo> GetTopMenus()
        {
            return ModuleRegistry.SelectActiveMenus(ModuleType, MenuItemPosition.Top);
        }

        public List<MenuInfo> GetRightMenus()
        {
            return ModuleRegistry.SelectActiveMenus(ModuleType, MenuItemPosition.Right);
        }
        public List<MenuInfo> GetBottomMenus()
        {
            return ModuleRegistry.SelectActiveMenus(ModuleType, MenuItemPosition.Bottom);
        }

        /// <summary>
        /// RowOrder takes the row's ShowOrder with the adjustments below.
        /// </summary>
        public ModuleItem WithRow(RowModule row)
        {
            // Example: a regular module with ModuleID 5 and ShowOrder 0 gets RowOrder 5, and with
            // ShowOrder 3 it gets 3. lblCN1HeThong and lblCN2DanhMuc keep ShowOrder as read, even
            // 0.
            RowOrder = row.ShowOrder;
            RowTitle = row.Title;
            RowEnabled = row.Enabled;
            RowAclEnabled = row.AclEnabled;

            // For known modules, their order is based on their type
            if (ModuleType != ModuleType.lblCN1HeThong && ModuleType != ModuleType.lblCN2DanhMuc)
            {
                RowOrder = row.ShowOrder > 0 ? row.ShowOrder : ModuleID;
            }

            // lblCNCustom also passes the branch above, then is forced to 0 so it sorts ahead of
            // every positive order.
            if (ModuleType == ModuleType.lblCNCustom)
            {
                RowOrder = 0;
            }

            return this;
        }

        /// <summary>
        /// Returns MenuInfo.Empty rather than null when the name is empty or unknown.
        /// </summary>
        public MenuInfo GetMenu(string menu)
        {
            return ModuleRegistry.GetMenu(menu);
        }

        public string PositionTitle(MenuItemPosition pos)
        {
            switch (pos)
            {
                case MenuItemPosition.Top:
                    return this.TopTitle;
                case MenuItemPosition.Bottom:
                    return this.BottomTitle;
                case MenuItemPosition.Right:
                    return this.RightTitle;
                default:
                    return pos.ToString();
            }
        }
        /// <summary>
        /// If the name is already registered, SetMenu copies these values onto the existing entry,
        /// so Order, FormID and MenuID loaded earlier are kept.
        /// </summary>
        public ModuleItem Menu(string name, string form, MenuItemPosition pos, Action<object> onClick)
        {
            var menu = new MenuInfo()
            {
                Name = name,
                Form = form,
                Position = pos,
                Enabled = true,
                OnClick = onClick
            };

            ModuleRegistry.SetMenu(this, name, menu);
            return this;
        }

        public ModuleItem TopItem(Type type)
        {
            return AddMenu(type, MenuItemPosition.Top);
        }

        public ModuleItem BottomItem(Type type)
        {
            return AddMenu(type, MenuItemPosition.Bottom);
        }
        /// <summary>
        /// BangKeBottom and BangKeTop register exactly like BottomItem and TopItem.
        /// </summary>
        public ModuleItem BangKeBottom(Type type)
        {
            return AddMenu(type, MenuItemPosition.Bottom);
        }
        public ModuleItem BangKeTop(Type type)
        {
            return AddMenu(type, MenuItemPosition.Top);
        }


        /// <summary>
        /// register the menus to right pane;
        /// </summary>
        /// <returns></returns>
        public ModuleItem RightItem(Type type)
        {
            return AddMenu(type, MenuItemPosition.Right);
        }

        public ModuleItem AddMenu(Type type, MenuItemPosition position)
        {
            // The type must carry MenuFormAttribute. Its MenuName becomes the registry key, and
            // its FormName, or the type name when that is empty, becomes the form code. For
            // example, type FooForm with an empty FormName gets Form "FooForm".
            var form = type.GetCustomAttribute<MenuFormAttribute>();
            if (form == null)
            {
                throw new ArgumentException("Missing menuForm of type " + type.Name);
            }

            var code = string.IsNullOrEmpty(form.FormName) ? type.Name : form.FormName;
            var info = new MenuInfo()
            {
                MenuFormType = type,
                Name = form.MenuName,
                Form = code,
                Position = position,
                Enabled = true
            };

            ModuleRegistry.SetMenu(this, form.MenuName, info);
            return this;
        }

        /// <summary>
        /// register the menus to right pane;
        /// </summary>
        /// <returns></returns>
        public ModuleItem RightItem(string name, Func<System.Windows.Forms.Form> func)
        {
            // Unlike AddMenu, this sets Module directly and uses name as both the key and the form
            // code. func is only called when the menu is opened.
            var item = new MenuInfo()
            {
                Module = ModuleType,
                Name = name,
                Form = name,
                Position = MenuItemPosition.Right,
                OnForm = func,
                Enabled = true
            };


            ModuleRegistry.SetMenu(this, name, item);
            return this;
        }
        public ModuleItem WithTopTitle(string title)
        {
            TopTitle = title;
            return this;
        }
        public ModuleItem WithBottomTitle(string title, bool useRightStyle = false)
        {
            BottomTitle = title;
            UseRightStyleForBottom = useRightStyle;
            return this;
        }

        public ModuleItem WithRightTitle(string title)
        {
            RightTitle = title;
            return this;
        }

        /// <summary>
        /// An empty key gives false. An unknown key resolves to MenuInfo.Empty, so GetMenu is never
        /// dereferenced as null here.
        /// </summary>
        public bool Contains(string key)
        {
            return !string.IsNullOrEmpty(key) && ModuleRegistry.GetMenu(key).Module == ModuleType;
        }

        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// False while LoadMenus runs and before its first call; its finally block sets it true.
        /// </summary>
        public bool Loaded { get; private set; }
        #region Load menu
        public void LoadMenus()
        {
            if (loading)
            {
                return; // SKIP IT ALREADY
            }

            // Fetched outside the try, so a failure here propagates without the error log and
            // without changing Loaded or loading.
            var mapItem = SyncMenu.Self.GetMenus(CurrentUser.GroupID);


            try
            {
                Loaded = false;
                loading = true;
                // Registry entries must already exist, which is why DoLoadModules runs Load before
                // LoadMenus.
                ProcessMenu(mapItem);

                var hideItems = GetHideItem();
                if (hideItems != null)
                {
                    ModuleRegistry.HideMenus(hideItems);
                }

                ProcessDynamicReport();
            }
            catch (Exception ex)
            {
                log.Error("ModuleItem.LoadMenus failed module={0}. {1}", ModuleType, ex);
                throw;
            }
            finally
            {
                // Loaded becomes true even when the exception is rethrown. Clearing loading lets a
                // later call retry.
                Loaded = true;
                loading = false;
            }
        }

        /// <summary>
        /// Uses only rows whose ModuleID equals this module's id. ToDictionary throws if two of
        /// those rows share a MenuName, and names with no registered entry are skipped, so database
        /// rows never create menus here.
        /// </summary>
        public void ProcessMenu(IDictionary<string, RowMenu> menuItemMap)
        {
            // Group (moduleid)
            var dicMenu = menuItemMap.Values.Where(row => row.ModuleID == ModuleID).ToDictionary(row => row.MenuName);

            foreach (var row in dicMenu.Values)
            {
                var menuItem = ModuleRegistry.GetMenu(row.MenuName);
                if (menuItem != null && !menuItem.IsEmpty)
                {
                    menuItem.Order = row.ShowOrder;
                    menuItem.Enabled = row.Enabled;
                    menuItem.FormID = row.FormID;
                    menuItem.MenuID = row.MenuID;
                    // The Title setter ignores empty text, so a row without MenuText keeps the
                    // title the entry already had.
                    menuItem.Title = row.MenuText;
                }
            }
        }

        public void ProcessDynamicReport()
        {
            try
            {
                // Each distinct ParamName for this module becomes a right-pane entry that opens
                // SydaraFormBaoCao for that code. If one code appears with two titles,
                // ToDictionary throws before the loop and the catch below only logs a warning, so
                // no report entries are added.
                var sql = string.Format(@"select distinct Code=ParamName,Name=ParamTitle from sys_Param 
where ParamType=1 and ShowMode<>1 and ModuleName='{0}'", ModuleType);
                var fpx = Db.Query<CodeNameItem>(sql).ToDictionary(k => k.Code);

                // Considered as an given menu item for a specified module.


                foreach (var item in fpx.Values)
                {
                    // Add list items

                    RightItem(item.Code, () => new SydaraFormBaoCao(item.Code) { ReportKey = item.Code, Text = item.Name });
                    // Replaces whatever title registration left with ParamTitle; an empty
                    // ParamTitle leaves it unchanged.
                    GetMenu(item.Code).Title = item.Name;

                }
            }
            catch (Exception ex)
            {
                log.Warn("Failed to fetch custom report {0}", ex.Message, ex);
            }
        }
        #endregion
    } // end module class

    /// <summary>
    /// One registered menu entry. The static Empty instance stands in for failed lookups and is the
    /// only instance with IsEmpty true.
    /// </summary>
    public class MenuInfo
    {
        public Type MenuFormType { get; set; }

        public static MenuInfo Empty { get; } = new MenuInfo() { IsEmpty = true };

        public bool IsEmpty { get; private set; }

        public int Order { get; set; }
        public string Name { get; set; }

        private string Text { get; set; }
        /// <summary>
        /// The getter returns the stored Text unless it is empty or equal to Name; in those cases
        /// I18n.GetTileText supplies the title. The setter ignores empty values, stores the
        /// translated text when the value equals Name, and otherwise strips line breaks, so
        /// "Sales\r\nReport" becomes "SalesReport".
        /// </summary>
        public string Title
        {
            get
            {
                return (!string.IsNullOrEmpty(Text) && !Text.Equals(Name)) ? Text : I18n.GetTileText(Name, Text);
            }
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                Text = (value != null && value.Equals(Name)) ? I18n.GetTileText(Name, Name) :
                    value.Replace("\r\n", "").Replace("\n", "");
            }
        }
        public bool Enabled { get; set; }

        public MenuItemPosition Position { get; set; }

        public string Form { get; set; }

        public long FormID { get; set; }

        public long MenuID { get; set; }

        public ModuleType Module { get; set; }

        public Action<object> OnClick { get; set; }

        public Func<System.Windows.Forms.Form> OnForm { get; set; }


        /// <summary>
        /// While OpenMenu is still running, a second click returns at once. The counter drops back
        /// to 0 when OpenMenu returns or throws.
        /// </summary>
        int clickCount = 0; // ensure double click processes once.
        public void OnClickOpenMenu(object sender, EventArgs e)
        {
            if (clickCount > 0) return;
            try
            {
                System.Threading.Interlocked.Increment(ref clickCount);
                OpenMenu(sender);
            }
            finally
            {
                System.Threading.Interlocked.Decrement(ref clickCount);
            }
        }
        /// <summary>
        /// The access check looks up this entry's Name in the registry, and super users always
        /// pass. After that, OnClick is used first, then OnForm, and only then a form built from
        /// MenuFormType.
        /// </summary>
        public void OpenMenu(object sender)
        {
            // Allow or disable
            if (!ModuleRegistry.CanAccess(Name))
            {
                Msg.AccessDenied();
                return;
            }
            if (OnClick != null)
            {
                OnClick(sender);
            }
            else if (OnForm != null)
            {
                // Open given form .
                MainUI.OpenMenu(sender, OnForm, false);
            }
            else
            {
                // Resolve menu type : from form type and memory registry
                var func2 = new Func<System.Windows.Forms.Form>(() =>
                    BaseFormLoader.NewForm(MenuFormType, (MenuFormType.GetCustomAttribute<MenuFormAttribute>()))
                );
                MainUI.OpenMenu(sender, func2, false);
            }
        }
    }

}
