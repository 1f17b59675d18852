/*
 * Describes one application module in the main menu and the menu entries it owns. Entries are
 * registered with the fluent TopItem, BottomItem, RightItem and Menu calls, which store MenuInfo
 * objects in ModuleRegistry keyed by menu name. WithRow applies the module's database row for
 * order, title and flags. LoadMenus then lays the current user group's menu rows over the
 * registered entries, hides the names from GetHideItem and adds report entries read from
 * sys_Param. MenuInfo resolves each entry's title and opens it through a click action, a form
 * factory or reflection on its MenuFormAttribute.
 */
using TalriRo;
using PrineVo.Forms;
using PrineVo.Sync;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Menus
{

    public abstract class ModuleItem
    {
        /// <summary>
        /// Default section headings, returned by PositionTitle and replaced through WithTopTitle,
        /// WithBottomTitle and WithRightTitle.
        /// </summary>
        public string TopTitle { get; set; } = "Nhập liệu";
        public string BottomTitle { get; set; } = "Bảng kê";
        public string RightTitle { get; set; } = "Báo cáo";

        protected ModuleItem(ModuleType type)
        {
            this.ModuleType = type;

            this.RowEnabled = true;
            this.RowAclEnabled = false;
            // Until WithRow runs, the module is enabled, has no ACL access and sorts by its enum
            // value.
            this.RowOrder = (int)type;
        }

        public int RowOrder { get; set; }
        public string RowTitle { get; set; }
        public bool RowEnabled { get; set; }
        public bool RowAclEnabled { get; set; }
        public ModuleType ModuleType { get; private set; }

        public abstract void Load();

        public virtual bool Enabled { get { return this.RowEnabled; } set { this.RowEnabled = value; } }
        public virtual bool AclEnabled { get { return this.RowAclEnabled; } set { this.RowAclEnabled = value; } }
        /// <summary>
        /// Uses RowTitle when it is non-empty; otherwise it looks up the enum name in I18n, passing
        /// the empty RowTitle as the fallback.
        /// </summary>
        public string ModuleTitle { get { return (!String.IsNullOrEmpty(this.RowTitle) ? this.RowTitle : I18n.Get(this.ModuleType.ToString(), this.RowTitle)); } }
        public string ModuleName { get { return this.ModuleType.ToString(); } }
        public int ModuleID { get { return (int)this.ModuleType; } }
        public bool HasAccess { get { return Enabled && AclEnabled; } }
        /// <summary>
        /// The system and catalogue modules stay visible in configuration even when HasAccess is
        /// false.
        /// </summary>
        public bool CanShowOnConfig { get { return HasAccess || ModuleType == ModuleType.lblCN1HeThong || ModuleType == ModuleType.lblCN2DanhMuc; } }

        public bool UseRightStyleForBottom { get; set; }
        public virtual List<string> GetHideItem() { return new List<string>(); }
        public List<MenuInfo> GetTopMenus() { return ModuleRegistry.SelectActiveMenus(this.ModuleType, MenuItemPosition.Top); }
        public List<MenuInfo> GetRightMenus() { return ModuleRegistry.SelectActiveMenus(this.ModuleType, MenuItemPosition.Right); }
        public List<MenuInfo> GetBottomMenus() { return ModuleRegistry.SelectActiveMenus(this.ModuleType, MenuItemPosition.Bottom); }
        /// <summary>
        /// RowOrder takes the row's ShowOrder with the adjustments below.
        /// Example: ShowOrder 0 on module 7 gives RowOrder 7.
        /// </summary>
        public ModuleItem WithRow(RowModule row)
        {
            this.RowOrder = row.ShowOrder;
            this.RowTitle = row.Title;
            this.RowEnabled = row.Enabled;
            this.RowAclEnabled = row.AclEnabled;

            // Only modules other than these two fall back to ModuleID; these two keep the raw
            // ShowOrder, so ShowOrder 0 stays 0. lblCNCustom is then forced to 0 whatever its row
            // says, for example ShowOrder 5 becomes 0.
            if (this.ModuleType != ModuleType.lblCN1HeThong && this.ModuleType != ModuleType.lblCN2DanhMuc)
                this.RowOrder = row.ShowOrder > 0 ? row.ShowOrder : this.ModuleID;

            if (this.ModuleType == ModuleType.lblCNCustom) this.RowOrder = 0;

            return this;
        }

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

        public ModuleItem Menu(string name, string form, MenuItemPosition pos, Action<object> onClick)
        {
            MenuInfo rs = new MenuInfo { Name = name, Form = form, Position = pos, Enabled = true, OnClick = onClick };
            ModuleRegistry.SetMenu(this, name, rs);
            return this;
        }
        public ModuleItem TopItem(Type type) { return AddMenu(type, MenuItemPosition.Top); }
        public ModuleItem BottomItem(Type type) { return AddMenu(type, MenuItemPosition.Bottom); }
        public ModuleItem BangKeBottom(Type type) { return AddMenu(type, MenuItemPosition.Bottom); }
        public ModuleItem BangKeTop(Type type) { return AddMenu(type, MenuItemPosition.Top); }
        public ModuleItem RightItem(Type type) { return AddMenu(type, MenuItemPosition.Right); }   
        public ModuleItem TopItem<T>() { return TopItem(typeof(T)); }
        public ModuleItem BottomItem<T>() { return BottomItem(typeof(T)); }
        public ModuleItem BangKeBottom<T>() { return BangKeBottom(typeof(T)); }
        public ModuleItem BangKeTop<T>() { return BangKeTop(typeof(T)); }
        public ModuleItem RightItem<T>() { return RightItem(typeof(T)); }
        /// <summary>
        /// Throws ArgumentException when the type has no MenuFormAttribute. The form name falls
        /// back to the type name. The title is tried in this order: the attribute's Title, then
        /// I18n by menu name, then I18n by form name, and each one is taken only if non-empty.
        /// </summary>
        public ModuleItem AddMenu(Type type, MenuItemPosition position) {
            var menuForm = type.GetCustomAttribute<MenuFormAttribute>();
            if (menuForm == null) throw new ArgumentException("Missing menuForm of type " + type.Name);
            string formName = String.IsNullOrEmpty(menuForm.FormName) ? type.Name : menuForm.FormName;
            string t = menuForm.Title;
            if (string.IsNullOrEmpty(t)) t = I18n.Get(menuForm.MenuName, "");
            if (string.IsNullOrEmpty(t)) t = I18n.Get(formName, "");
            ModuleRegistry.SetMenu(this,menuForm.MenuName, new MenuInfo { MenuFormType = type, Name = menuForm.MenuName, Form = formName, Title=t, Position = position, Enabled = true });
            return this;
        }

        public ModuleItem RightItem(string name, Func<Form> func)
        {
            MenuInfo rs = new MenuInfo { Module = this.ModuleType, Name = name, Form = name, Position = MenuItemPosition.Right, OnForm = func, Enabled = true };
            ModuleRegistry.SetMenu(this, name, rs);
            return this;
        }

        public ModuleItem WithTopTitle(string title)
        {
            this.TopTitle = title;
            return this;
        }

        public ModuleItem WithBottomTitle(string title, bool useRightStyle = false)
        {
            this.BottomTitle = title;
            this.UseRightStyleForBottom = useRightStyle;
            return this;
        }

        public ModuleItem WithRightTitle(string title)
        {
            this.RightTitle = title;
            return this;
        }

        /// <summary>
        /// False for a null or empty key; otherwise true only when the entry registered under that
        /// key belongs to this module.
        /// </summary>
        public bool Contains(string key)
        {
            return !string.IsNullOrEmpty(key) && ModuleRegistry.GetMenu(key).Module == this.ModuleType;
        }

        public bool Loaded { get; private set; }

        public void ResetSession()
        {
            this.Loaded = false;
        }
        private bool loading;
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The loading flag turns a nested call into a no-op. The menu map is fetched before the
        /// try, so a failure there leaves Loaded unchanged. A failure inside the try is logged and
        /// rethrown, but Loaded still ends up true.
        /// </summary>
        public void LoadMenus()
        {
            if (this.loading) return;
            var menuItemMap = SyncMenu.Self.GetMenus(CurrentUser.GroupID);
            try
            {
                this.Loaded = false;
                this.loading = true;
                this.ProcessMenu(menuItemMap);

                List<String> hideItems = GetHideItem();
                if (hideItems != null) ModuleRegistry.HideMenus(hideItems);
                ProcessDynamicReport();
            } catch(Exception e) {
                log.Error("ModuleItem.LoadMenus failed module={0}. {1}", this.ModuleType, e);
                throw;
            } finally
            {
                this.Loaded = true;
                this.loading = false;
            }
        }
        public void ProcessMenu(IDictionary<string, RowMenu> menuItemMap)
        {
            // ToDictionary throws on a repeated MenuName within the module, and LoadMenus then
            // logs and rethrows that exception.
            Dictionary<string, RowMenu> menuItems = menuItemMap.Values.Where(row => row.ModuleID == this.ModuleID).ToDictionary(row => row.MenuName);

            foreach (RowMenu item in menuItems.Values)
            {
                var rs = ModuleRegistry.GetMenu(item.MenuName);
                // Rows for names never registered, or registered as the Empty entry, are ignored;
                // the Title setter also ignores empty MenuText.
                if (rs != null && !rs.IsEmpty)
                {
                    rs.Order = item.ShowOrder;
                    rs.Enabled = item.Enabled;
                    rs.FormID = item.FormID;
                    rs.MenuID = item.MenuID;
                    rs.Title = item.MenuText;
                }
            }
        }
        public void ProcessDynamicReport()
        {
            try
            {
                // Distinct Code and Name pairs are keyed by Code, so one code with two different
                // titles makes ToDictionary throw; the catch below absorbs that.
                Dictionary<string, CodeNameItem> customs = Db.Query<CodeNameItem>(@"select distinct Code=ParamName,Name=ParamTitle from sys_Param 
where ParamType=1 and ShowMode<>1 and ModuleName=@ModuleName", "@ModuleName", SqlDbType.NVarChar, this.ModuleType.ToString()).ToDictionary(k => k.Code);
                    if (customs.Count > 0)
                {
                    foreach (var pair in customs.Values)
                    {
                        // Each foreach iteration gets its own pair variable, so every factory
                        // opens its own report. RightItem sets no title, hence the next line.
                        this.RightItem(pair.Code, () => FlatGridForms.CreateBaoCao(pair.Code, pair.Name));
                        this.GetMenu(pair.Code).Title = pair.Name;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the module's other menus still load without these
                // reports.
                log.Warn("Failed to fetch custom report {0}", ex.Message, ex);
            }
        }
    }

    public class MenuInfo
    {
        /// <summary>
        /// A sentinel with IsEmpty set; ProcessMenu skips it when it applies database rows.
        /// </summary>
        public static MenuInfo Empty { get; } = new MenuInfo { IsEmpty = true };
        public Type MenuFormType { get; set; }
        public bool IsEmpty { get; private set; }
        public int Order { get; set; }
        public string Name { get; set; }
        string Text { get; set; }
        public string Title
        {
            get
            {
                // Stored text wins only when it is set and differs from Name; otherwise the I18n
                // tile text for Name is used, with Text as the fallback.
                if (!String.IsNullOrEmpty(Text) && !Text.Equals(Name)) return Text;
                else return I18n.GetTileText(Name, Text);
            }
            set
            {
                // Null or empty values are ignored, so an earlier title survives. A value equal to
                // Name is replaced by its I18n tile text, and other values lose their line breaks,
                // so "Sales\nReport" becomes "SalesReport".
                if (!string.IsNullOrEmpty(value))
                    Text = value != null && value.Equals(Name) ? I18n.GetTileText(Name, Name) : value.Replace("\r\n", "").Replace("\n", "");
            }
        }
        public bool Enabled { get; set; }
        public MenuItemPosition Position { get; set; }
        public string Form { get; set; }
        public long FormID { get; set; }
        public long MenuID { get; set; }
        public ModuleType Module { get; set; }
        public Action<object> OnClick { get; set; }
        public Func<Form> OnForm { get; set; }

        /// <summary>
        /// Counts calls currently inside OpenMenu, so a click that arrives while an earlier one on
        /// this entry is still being handled is dropped.
        /// </summary>
        private int clickCount = 0;
        public void OnClickOpenMenu(object sender, EventArgs e)
        {
            if (clickCount > 0) return;
            try
            {
                System.Threading.Interlocked.Increment(ref this.clickCount);
                OpenMenu(sender);
            }
            finally
            {
                // Decremented in finally so that an exception in OpenMenu does not block later
                // clicks.
                System.Threading.Interlocked.Decrement(ref this.clickCount);
            }
        }
        public void OpenMenu(object sender)
        {
            // The access check comes before every open path. After it, OnClick (set by Menu) takes
            // priority over OnForm (set by RightItem with a factory). Entries from AddMenu have
            // neither, so they build their form by reflection from MenuFormType.
            if (!ModuleRegistry.CanAccess(this.Name))
            {
                Views.Msg.AccessDenied();
            }
            else if (OnClick != null)
            {
                OnClick?.Invoke(sender);
            }
            else if (OnForm != null)
            {
                MainUI.OpenMenu(sender, OnForm, false);
            }
            else
            {
                Func<Form> form = () => BaseFormLoader.NewForm(this.MenuFormType, MenuFormType.GetCustomAttribute<MenuFormAttribute>());
                MainUI.OpenMenu(sender, form, false);
            }
        } 
    }
}
