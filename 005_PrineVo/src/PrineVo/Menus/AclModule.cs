/*
 * Models application modules, their menus and their access flags. An AclModule wraps a RowModule
 * that holds its enabled, ACL and order state. Fluent calls (AddMenu, TopItem, RightItem, Menu,
 * With...Title) register AclMenu entries in ModuleRegistry under a menu name. LoadMenus then
 * copies stored RowMenu values onto those registered menus, applies the module's hide list and
 * adds one right-side report menu per matching sys_Param row, so registration must come before
 * LoadMenus for stored order, titles and IDs to apply. RowAclControl holds per-control display
 * settings, and AclMenu holds a menu's title, position and the click action or form factory it
 * opens.
 */
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo.Menus
{
    /// <summary>
    /// ControlID is the LiteDB document id. HasDefault and HasFormat are true only when the
    /// matching string is non-empty.
    /// </summary>
    [Serializable]
    public class RowAclControl : IRow
    {
        [LiteDB.BsonId]
        public long ControlID { get; set; }
        /// <summary>
        /// Control Name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Display Title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Can be access or not
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Can be seen
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Default Value
        /// </summary>
        public string DefaultValue { get; set; }
        public bool HasDefault => !string.IsNullOrEmpty(DefaultValue);
        /// <summary>
        /// How to format
        /// </summary>
        public string Format { get; set; }
        public bool HasFormat => !string.IsNullOrEmpty(Format);
        public int BoolValue { get; set; }

        public int ControlWidth { get; set; }
        public int LabelWidth { get; set; }
        public string Headers { get; set; }
        public string SQL { get; set; }
    }

    public abstract class AclModule
    {
        public AclModuleTitle Titles { get; private set; } = new AclModuleTitle();

        /// <summary>
        /// ShowOrder starts as the enum's numeric value. Enabled starts true but AclEnabled false,
        /// so HasAccess stays false until AclEnabled is set.
        /// </summary>
        protected AclModule(ModuleType type)
        {
            this.ModuleType = type;
            Row = new RowModule()
            {
                ShowOrder = (int)type,
                Enabled = true,
                AclEnabled = false
            };
        }

        public RowModule Row { get; private set; }

        public ModuleType ModuleType { get; private set; }

        public virtual bool Enabled
        {
            get => Row.Enabled;
            set => Row.Enabled = value;
        }
        public virtual bool AclEnabled
        {
            get => Row.AclEnabled;
            set => Row.AclEnabled = value;
        }

        /// <summary>
        /// An empty Row.Title is returned unchanged. Otherwise I18n.Get is called with the enum
        /// name and Row.Title.
        /// </summary>
        public string ModuleTitle =>string.IsNullOrEmpty(Row.Title)? Row.Title :  I18n.Get(ModuleType.ToString(), Row.Title);

        public string ModuleName => ModuleType.ToString();
        public int ModuleID => (int)ModuleType;

        public bool HasAccess => Enabled && AclEnabled;

        /// <summary>
        /// lblCN1HeThong and lblCN2DanhMuc are shown in configuration even when HasAccess is false.
        /// </summary>
        public bool CanShowOnConfig => HasAccess || ModuleType == ModuleType.lblCN1HeThong || ModuleType == ModuleType.lblCN2DanhMuc;

        /// <summary>
        /// Set through WithHideItem. LoadMenus passes the returned names to
        /// ModuleRegistry.HideMenus.
        /// </summary>
        public Func<List<string>> OnHideItem { get; private set; }

        public EventHandler Refresh;

        /// <summary>
        /// Each call queries ModuleRegistry afresh by this module and position; nothing is cached
        /// here.
        /// </summary>
        public List<AclMenu> GetTopMenus()
        {
            return ModuleRegistry.SelectActiveMenus(ModuleType, AclMenuPosition.Top);
        }

        public List<AclMenu> GetRightMenus()
        {
            return ModuleRegistry.SelectActiveMenus(ModuleType, AclMenuPosition.Right);
        }

        public List<AclMenu> GetBottomMenus()
        {
            return ModuleRegistry.SelectActiveMenus(ModuleType, AclMenuPosition.Bottom);
        }
        public abstract void Load();

        /// <summary>
        /// Calls Row.Copy with the stored row, keeping the same Row instance. For modules other
        /// than lblCN1HeThong and lblCN2DanhMuc, a ShowOrder of 0 or less falls back to ModuleID: a
        /// stored 0 on module 5 becomes 5, and the two excepted modules keep 0. lblCNCustom is
        /// always forced to 0.
        /// </summary>
        public AclModule WithRow(RowModule row)
        {
            Row.Copy(row);
            if (ModuleType != ModuleType.lblCN1HeThong && ModuleType != ModuleType.lblCN2DanhMuc)
                Row.ShowOrder = Row.ShowOrder > 0 ? Row.ShowOrder : ModuleID;
            if (ModuleType == ModuleType.lblCNCustom) Row.ShowOrder = 0;
            return this;
        }

        /// <summary>
        /// lblCN8QuanTri gets a report panel; every other module gets a SydaraScreen bound to this
        /// module. The passed control is read only for its size.
        /// </summary>
        public Control GetScreen(Control Screen)
        {
            if (ModuleType == ModuleType.lblCN8QuanTri)
            {
                return new SydaraBaoCaoPanel() { Size = Screen.Size };
            }
            return new Controls.Panels.SydaraScreen()
            {
                Module = this,
                Size = Screen.Size
            };
        }

        public AclMenu GetMenu(string menu)
        {
            return ModuleRegistry.GetMenu(menu);
        }

        public bool CanAccessForm(string form)
        {
            return ModuleRegistry.CanAccessForm(form);
        }

        /// <summary>
        /// A position with no matching case returns its enum name.
        /// </summary>
        public string PositionTitle(AclMenuPosition pos)
        {
            switch (pos)
            {
                case AclMenuPosition.Top:
                    return Titles.TopTitle;
                case AclMenuPosition.Bottom:
                    return Titles.BottomTitle;
                case AclMenuPosition.Right:
                    return Titles.RightTitle;
                default:
                    return pos.ToString();
            }
        }

        /// <summary>
        /// Registers a menu that runs a click action instead of opening a form.
        /// </summary>
        public AclModule Menu(string name, string form, AclMenuPosition pos, Action<object> onClick)
        {
            var item = new AclMenu()
            {
                Name = name,
                Form = form,
                Position = pos,
                Enabled = true,
                OnClick = onClick
            };
            ModuleRegistry.SetMenu(this, name, item);
            return this;
        }

        public AclModule TopItem(Type type)
        {
            return AddMenu(type, AclMenuPosition.Top);
        }


        public AclModule BottomItem(Type type)
        {
            return AddMenu(type, AclMenuPosition.Bottom);
        }

        /// <summary>
        /// Registers exactly as BottomItem does.
        /// </summary>
        public AclModule BangKeBottom(Type type)
        {
            return AddMenu(type, AclMenuPosition.Bottom);
        }

        public AclModule BangKeTop(Type type)
        {
            return AddMenu(type, AclMenuPosition.Top);
        }

        public AclModule RightItem(Type type)
        {
            return AddMenu(type, AclMenuPosition.Right);
        }

        /// <summary>
        /// The type must carry MenuFormAttribute, or an ArgumentException is thrown. The registry
        /// key and Name come from attr.MenuName, while Form falls back to the type name when
        /// attr.FormName is empty. OnForm calls MenuLoaders.CreateForm on every invocation, not
        /// once at registration.
        /// </summary>
        public AclModule AddMenu(Type type, AclMenuPosition position)
        {
            var attr = type.GetCustomAttribute<MenuFormAttribute>();
            if (attr == null)
            {
                throw new ArgumentException("Missing menuForm of type " + type.Name);
            }
            var name = string.IsNullOrEmpty(attr.FormName) ? type.Name : attr.FormName;
            var item = new AclMenu()
            {
                MenuFormType = type,
                Name = attr.MenuName,
                Form = name,
                Position = position,
                Enabled = true,
                OnForm = () => MenuLoaders.CreateForm(type, attr)
            };
            ModuleRegistry.SetMenu(this, attr.MenuName, item);
            return this;
        }

        public AclModule RightItem(string name, Func<Form> func)
        {
            var item = new AclMenu()
            {
                Module = ModuleType,
                Name = name,
                Form = name,
                Position = AclMenuPosition.Right,
                OnForm = func,
                Enabled = true
            };
            ModuleRegistry.SetMenu(this, name, item);
            return this;
        }

        /// <summary>
        /// Overwrites the caller's item Position before registering that same instance under name.
        /// </summary>
        public AclModule TopItem(string name, AclMenu item)
        {
            item.Position = AclMenuPosition.Top;
            ModuleRegistry.SetMenu(this, name, item);
            return this;
        }

        public AclModule BottomItem(string name, AclMenu item)
        {
            item.Position = AclMenuPosition.Bottom;
            ModuleRegistry.SetMenu(this, name, item);
            return this;
        }

        public AclModule RightItem(string name, AclMenu item)
        {
            item.Position = AclMenuPosition.Right;
            ModuleRegistry.SetMenu(this, name, item);
            return this;
        }

        public AclModule WithTopTitle(string title)
        {
            Titles.TopTitle = title;
            return this;
        }

        public AclModule WithBottomTitle(string title, bool useRightStyle = false)
        {
            Titles.BottomTitle = title;
            Titles.UseRightStyleForBottom = useRightStyle;
            return this;
        }

        public AclModule WithRightTitle(string title)
        {
            Titles.RightTitle = title;
            return this;
        }

        public AclModule WithHideItem(Func<List<string>> func)
        {
            OnHideItem = func;
            return this;
        }

        /// <summary>
        /// An empty key gives false. Otherwise the key's registered menu is compared by its Module.
        /// </summary>
        public bool Contains(string key)
        {
            return string.IsNullOrEmpty(key) ? false : ModuleRegistry.GetMenu(key).Module == ModuleType;
        }
        /// <summary>
        /// Loaded is false while LoadMenus runs and true afterwards, even if a step throws.
        /// </summary>
        public bool Loaded { get; private set; }
        /// <summary>
        /// Guards against re-entry: a LoadMenus call made during a running one returns at once.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Load info from the DB
        /// </summary>
        public void LoadMenus()
        {
            if (loading) return;
            // Read before the guard is set, so an exception here leaves Loaded and loading
            // unchanged.
            var menuItemMap = ModuleRegistry.DicRowMenus.Value;
            try
            {
                Loaded = false;
                loading = true;
                ProcessMenu(menuItemMap);
                var OnHideItems = OnHideItem?.Invoke();
                if (OnHideItems != null)
                {
                    ModuleRegistry.HideMenus(OnHideItems);
                }
                ProcessDynamicReport();
            }
            finally
            {
                Loaded = true;
                loading = false;
            }
        }
        public void ProcessMenu(System.Collections.Generic.IDictionary<string, RowMenu> menuItemMap)
        {
            var self = this;
            // ToDictionary throws ArgumentException if two stored rows of this module share a
            // MenuName. The exception leaves LoadMenus through its finally.
            var dic = menuItemMap.Values.Where(row => row.ModuleID == ModuleID).ToDictionary(row => row.MenuName);

            foreach (RowMenu row in dic.Values)
            {
                // Stored rows whose menu was never registered are skipped. An empty MenuText
                // leaves the existing title, because the Title setter ignores empty values.
                var m = ModuleRegistry.GetMenu(row.MenuName);
                if (m != null)
                {
                    m.Order = row.ShowOrder;
                    m.Enabled = row.Enabled;
                    m.FormID = row.FormID;
                    m.MenuID = row.MenuID;
                    m.Title = row.MenuText;
                }
            }
        }
        public void ProcessDynamicReport()
        {
            try
            {
                // Selects sys_Param rows with ParamType 1 and ShowMode not 1 whose ModuleName
                // equals this enum's name. A duplicate Code makes ToDictionary throw before any
                // menu is added, and the catch below only logs it.
                var dic = Db.Query<CodeNameItem>(string.Format(@"select distinct Code=ParamName,Name=ParamTitle from sys_Param 
where ParamType=1 and ShowMode<>1 and ModuleName='{0}'", ModuleType)).ToDictionary(k => k.Code);

                if (dic.Count <= 0)
                {
                    return;
                }
                foreach (CodeNameItem item in dic.Values)
                {
                    // Each report becomes a right-side menu keyed by its code. The foreach
                    // variable is fresh per iteration, so each factory builds a new form with its
                    // own code and name.
                    RightItem(item.Code, () =>
                    {
                        return new SydaraFormBaoCao(item.Code) { ReportKey = item.Code, Text = item.Name };
                    });
                    // Set after registration because RightItem gives no title. The setter strips
                    // line breaks.
                    GetMenu(item.Code).Title = item.Name;
                }
            }
            catch (Exception e)
            {
                Views.Msg.LogWarning("Failed to fetch custom report", e);
            }
        }
    }

    /// <summary>
    /// Defaults returned by PositionTitle until replaced by WithTopTitle, WithBottomTitle or
    /// WithRightTitle.
    /// </summary>
    public class AclModuleTitle
    {
        public string TopTitle { get; set; } = "Nhập liệu";
        public string BottomTitle { get; set; } = "Bảng kê";
        public string RightTitle { get; set; } = "Báo cáo";

        public bool UseRightStyleForBottom { get; set; }
    }

    public class AclMenu
    {
        public Type MenuFormType { get; set; }

        public bool IsEmpty { get; private set; }

        /// <summary>
        /// A single shared instance and the only one whose IsEmpty is true.
        /// </summary>
        public static AclMenu Empty { get; } = new AclMenu { IsEmpty = true };
        public int Order { get; set; }

        public string Name { get; set; }
        private string Text { get; set; }
        /// <summary>
        /// A non-empty Text that differs from Name is returned as stored; otherwise
        /// I18n.GetTileText(Name, Text) is used. The setter ignores null or empty values, so a
        /// title cannot be cleared. A value equal to Name stores the I18n lookup instead. Any other
        /// value loses CRLF and LF, so "A\r\nB" becomes "AB", though a lone CR stays.
        /// </summary>
        public string Title
        {
            get => string.IsNullOrEmpty(Text) || Text.Equals(Name) ? I18n.GetTileText(Name, Text) : Text;

            set
            {

                if (!string.IsNullOrEmpty(value))
                {
                    Text = value?.Equals(Name) == true ? I18n.GetTileText(Name,Name) : value.Replace("\r\n", "").Replace("\n", "");

                }
            }
        }

        public bool Saved { get; set; }

        public bool Enabled { get; set; }

        public AclMenuPosition Position { get; set; }

        public string Form { get; set; }
        public string SavedForm { get; set; }
        public long FormID { get; set; }
        public long MenuID { get; set; }

        public ModuleType Module { get; set; }

        /// <summary>
        /// Menu sets OnClick, while AddMenu and the RightItem overload taking a Func&lt;Form&gt;
        /// set OnForm instead.
        /// </summary>
        public Action<object> OnClick { get; set; }

        public Func<Form> OnForm { get; set; }
    }
}
