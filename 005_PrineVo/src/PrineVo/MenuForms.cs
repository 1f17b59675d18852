/*
 * Registers list forms by menu and builds them on request. A static constructor scans loaded
 * assemblies for types marked with MenuFormAttribute. It records each menu's form name and any
 * concrete BangKeAdapter subclass, and code can also register BangKeOption configurations by name
 * through Of. Get builds a SydaraFormBangKe, prefers a registered adapter type over a stored
 * option, and wraps the chosen one in a BangKeAdapterLoader so the form's report, buttons and
 * actions come from it. BangKeOption is a fluent set of callbacks that BangKeOptionAdapter turns
 * into adapter overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using NLog;
using System.Collections.Concurrent;
using PrineVo.Forms.Model;
using PrineVo.Reports;

namespace PrineVo
{
    /// <summary>
    /// Fluent holder of a list form's report and action callbacks; each setter method stores its
    /// argument and returns the same instance so calls can be chained.
    /// </summary>
    public class BangKeOption
    {
        public string Name { get; internal set; }

        public ReportDef ReportDef { get; internal set; }

        public Action<ActionArgs> NewEdit { get; internal set; }

        public Func<SydaraFormEdit> EmbedForm { get; set; }

        public Action<ActionArgs> Delete { get; internal set; }

        public Action<ActionArgs> New { get; internal set; }

        public Action<ActionArgs> Edit { get; internal set; }

        public Action<ActionArgs> Copy { get; internal set; }

        public Action<AdaGrid> OnGridOptions { get; internal set; }

        public Action<ActionArgs> Export { get; internal set; }

        /// <summary>
        /// Button events keyed by the text given to Event; a second Event with the same text
        /// replaces the first.
        /// </summary>
        public IDictionary<string, ButtonEvent> Events { get; internal set; } = new Dictionary<string, ButtonEvent>();

        public static BangKeOption WithName(string name) => new BangKeOption { Name = name };

        /// <summary>
        /// Requires a non-null report. A report without a grid name gets this option's name plus
        /// ".g", so Name "X" gives grid "X.g"; with Name still null the grid name becomes just
        /// ".g".
        /// </summary>
        public BangKeOption Report(ReportDef report)
        {
            ReportDef = report;
            if (string.IsNullOrEmpty(report.GridName))
            {
                report.WithGrid(Name + ".g");
            }
            return this;
        }

        /// <summary>
        /// Name is the text after RemoveVietnamese with every space removed, Text keeps the given
        /// name for display, and the dictionary key is the unchanged name.
        /// </summary>
        public BangKeOption Event(string name, Action<ActionArgs> action)
        {
            Events[name] = new ButtonEvent() {
                Name = name.RemoveVietnamese().Replace(" ", ""),
                Text = name,
                Action = action
            };
            return this;
        }

        public BangKeOption OnNewEdit(Action<ActionArgs> action) { NewEdit = action; return this; }
        public BangKeOption WithEmbed(Func<SydaraFormEdit> embed) { EmbedForm = embed; return this; }
        public BangKeOption OnDelete(Action<ActionArgs> action) { Delete = action; return this; }
        public BangKeOption OnNew(Action<ActionArgs> action) { New = action; return this; }
        public BangKeOption OnEdit(Action<ActionArgs> action) { Edit = action; return this; }
        public BangKeOption OnCoppy(Action<ActionArgs> action) { Copy = action; return this; }
        public BangKeOption GridOptions(Action<AdaGrid> action) { OnGridOptions = action; return this; }
        public BangKeOption OnExport(Action<ActionArgs> action) { Export = action; return this; }
    }

    public abstract class BangKeAdapter
    {
        /// <summary>
        /// Takes menu and form names from the MenuFormAttribute on the runtime subclass; without
        /// the attribute both stay null.
        /// </summary>
        protected BangKeAdapter()
        {
            var attr = GetType().GetCustomAttribute<MenuFormAttribute>();
            if (attr != null)
            {
                MenuName = attr.MenuName;
                FormName = attr.FormName;
            }
        }

        protected BangKeAdapter(string menuName, string formName)
        {
            MenuName = menuName;
            FormName = formName;
        }

        public string MenuName { get; }

        public string FormName { get; }

        /// <summary>
        /// Fills the dictionary lazily through WithEvents on a read that finds it empty; if
        /// WithEvents adds nothing, it is called again on every read.
        /// </summary>
        public IDictionary<string, ButtonEvent> Events {
            get {
                if (events.Count <= 0)
                {
                    WithEvents();
                }
                return events;
            }
        }

        public abstract ReportDef ReportDef { get; }

        protected abstract Form OnNewForm(ActionArgs ctx);
        protected abstract Form OnEditForm(ActionArgs ctx);
        protected abstract Form OnCopyForm(ActionArgs ctx);

        protected IDictionary<string, ButtonEvent> events = new Dictionary<string, ButtonEvent>();

        /// <summary>
        /// The three defaults build a form with the matching abstract factory and hand it to
        /// ActionArgs.ShowForm.
        /// </summary>
        public virtual void OnNew(ActionArgs ctx) => ctx.ShowForm(OnNewForm(ctx));

        public virtual void OnEdit(ActionArgs ctx) => ctx.ShowForm(OnEditForm(ctx));

        public virtual void OnCopy(ActionArgs ctx) => ctx.ShowForm(OnCopyForm(ctx));

        public virtual void OnDelete(ActionArgs ctx) { }

        public virtual void OnGridOptions(AdaGrid g) { }

        /// <summary>
        /// When the grid has no table or no rows, the report is first loaded into the grid using
        /// the list form's from and to date pickers, so the export has data; DoExportExcel runs
        /// either way, and ctx.FormBKe must be set.
        /// </summary>
        public virtual void OnExport(ActionArgs ctx)
        {
            var dt = ctx.g.Table;
            if (dt == null || dt.Rows.Count <= 0)
            {
                // Read once into a local so the null check and the LoadData call use the same
                // object from the abstract getter.
                var reportDef = ReportDef;
                if (reportDef != null)
                {
                    PrineVo
                        .Reports
                        .SydaraReporter
                        .LoadData(reportDef, ctx.FormBKe, ctx.g, ctx.FormBKe.dtpTuNgay, ctx.FormBKe.dtpDenNgay);
                }
            }
            ctx.FormBKe.DoExportExcel();
        }

        public virtual void WithEvents() { }

        /// <summary>
        /// Same naming rule as BangKeOption.Event, writing into this adapter's own events.
        /// </summary>
        protected void Event(string name, Action<ActionArgs> action)
        {
            events[name] = new ButtonEvent()
            {
                Name = name.RemoveVietnamese().Replace(" ", ""),
                Text = name,
                Action = action
            };
        }
    }

    /// <summary>
    /// Adapter driven by a BangKeOption: each override invokes the matching callback, and a missing
    /// callback makes the action do nothing, except export, which falls back to the base
    /// load-and-export path.
    /// </summary>
    public class BangKeOptionAdapter: BangKeAdapter
    {
        /// <summary>
        /// Uses the menu name "_" and an empty option whose Name is null, so FormName is null.
        /// </summary>
        public BangKeOptionAdapter(): this("_", new BangKeOption())
        {
        }

        BangKeOption Option;

        public BangKeOptionAdapter(string menuName, BangKeOption option): base(menuName, option.Name)
        {
            Option = option;
            // Copies the option's events now, so the Events getter finds entries and skips
            // WithEvents; events added to option.Events later are not seen.
            if (option?.Events != null)
            {
                foreach (var item in option?.Events)
                {
                    events.Add(item.Key, item.Value);
                }
            }
        }

        public override ReportDef ReportDef => Option.ReportDef;

        /// <summary>
        /// These factories are not reached from this class, because the OnNew, OnEdit and OnCopy
        /// overrides below never call the base ShowForm path.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => null;

        protected override Form OnEditForm(ActionArgs ctx) => null;

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        /// <summary>
        /// New wins over NewEdit, which is used only when New is null; with both null nothing
        /// happens. OnEdit follows the same rule with Edit.
        /// </summary>
        public override void OnNew(ActionArgs ctx)
        {
            if (Option.New == null && Option.NewEdit != null)
            {
                Option.NewEdit?.Invoke(ctx);
            }
            else Option.New?.Invoke(ctx);
        }

        public override void OnEdit(ActionArgs ctx)
        {
            if (Option.Edit == null && Option.NewEdit != null)
            {
                Option.NewEdit?.Invoke(ctx);
            }
            else Option.Edit?.Invoke(ctx);
        }

        public override void OnCopy(ActionArgs ctx)
        {
            Option.Copy?.Invoke(ctx);
        }

        public override void OnDelete(ActionArgs ctx)
        {
            Option.Delete?.Invoke(ctx);
        }

        public override void OnGridOptions(AdaGrid g)
        {
            Option.OnGridOptions?.Invoke(g);
        }

        /// <summary>
        /// A set Export callback replaces the default load-and-export path entirely.
        /// </summary>
        public override void OnExport(ActionArgs ctx)
        {
            if (Option.Export != null)
            {
                Option.Export?.Invoke(ctx);
            } 
            else base.OnExport(ctx);
        }
    }

    /// <summary>
    /// Lets a list form, which runs a BangKeLoader, run a BangKeAdapter: report, form name,
    /// buttons and actions all come from the adapter.
    /// </summary>
    public class BangKeAdapterLoader : BangKeLoader
    {
        readonly BangKeAdapter adapter;
        /// <summary>
        /// Cached report; it stays null, and the adapter is asked again on each read, while the
        /// adapter returns null.
        /// </summary>
        ReportDef report;

        public BangKeAdapterLoader(BangKeAdapter adapter)
        {
            this.adapter = adapter;
        }

        public override string FormName => adapter.FormName;

        /// <summary>
        /// Read from the adapter once, since an adapter may build a new ReportDef on each read. As
        /// with BangKeLoader, a report without a form name takes the adapter's.
        /// </summary>
        public override ReportDef Report
        {
            get
            {
                if (report == null)
                {
                    report = adapter.ReportDef;
                    if (report != null && string.IsNullOrEmpty(report.FormName))
                    {
                        report.WithForm(FormName);
                    }
                }
                return report;
            }
        }

        /// <summary>
        /// Empty body, so nothing passed here is stored; the report comes only from the Report
        /// getter.
        /// </summary>
        protected override void ReportDef(ReportDef report) { }

        /// <summary>
        /// The action overrides below forward straight to the adapter instead of showing a form
        /// from these factories.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => null;

        protected override Form OnEditForm(ActionArgs ctx) => null;

        protected override Form OnCopyForm(ActionArgs ctx) => null;

        public override void OnNew(ActionArgs ctx) => adapter.OnNew(ctx);

        public override void OnEdit(ActionArgs ctx) => adapter.OnEdit(ctx);

        public override void OnCopy(ActionArgs ctx) => adapter.OnCopy(ctx);

        public override void OnDelete(ActionArgs ctx) => adapter.OnDelete(ctx);

        public override void OnGridOptions(AdaGrid g) => adapter.OnGridOptions(g);

        public override void OnExport(ActionArgs ctx) => adapter.OnExport(ctx);

        /// <summary>
        /// Reading adapter.Events triggers the adapter's lazy WithEvents; entries with a key
        /// already present overwrite it.
        /// </summary>
        public override void WithEvents()
        {
            foreach (var item in adapter.Events)
            {
                events[item.Key] = item.Value;
            }
        }
    }

    public static class MenuForms
    {
        /// <summary>
        /// Menu name to form name for each attributed type found by the scan; a later type with the
        /// same menu name overwrites the earlier one.
        /// </summary>
        public static IDictionary<string, string> StoreMenu { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Menu name to concrete adapter type; Get checks it before Store.
        /// </summary>
        public static IDictionary<string, Type> StoreAdapter { get; } = new ConcurrentDictionary<string, Type>();

        /// <summary>
        /// Options registered with Of, keyed by the name passed there.
        /// </summary>
        public static IDictionary<string, BangKeOption> Store { get; } = new ConcurrentDictionary<string, BangKeOption>();

        static readonly Logger log = LogManager.GetCurrentClassLogger();

        static Type BangKeType = typeof(BangKeAdapter);
        static Type BangKeDefaultType = typeof(BangKeOptionAdapter);

        /// <summary>
        /// Kiểm tra
        /// 1. Là non-abstract class
        /// 2. Kế thừa từ <see cref="BangKeAdapter"/>
        /// 3. Không phải <see cref="BangKeAdapter"/> hoặc <see cref="BangKeOptionAdapter"/>
        /// </summary>
        static bool IsBkAdapter(Type type)
        {
            return BangKeType.IsAssignableFrom(type) && !type.IsAbstract && type != BangKeType && type != BangKeDefaultType;
        }

        static IEnumerable<Assembly> GetAssemblies()
        {
            // Keeps assemblies whose full name contains any of these substrings, and only those
            // already loaded when the static constructor runs.
            var res = AppDomain.CurrentDomain.GetAssemblies().Where(a =>
                a.FullName.Contains("AppManager") ||
                a.FullName.Contains("Sydara") ||
                a.FullName.Contains("Modules") ||
                a.FullName.Contains("App")
            );

            return res;
        }

        /// <summary>
        /// Runs once, on first use of MenuForms. Exceptions are caught per type, per assembly and
        /// around the whole scan, so a bad entry is logged and skipped instead of leaving MenuForms
        /// unusable with a TypeInitializationException.
        /// </summary>
        static MenuForms()
        {
            try
            {
                foreach (var assembly in GetAssemblies())
                {
                    try
                    {
                        // GetMenuFormAttributeTypes is lazy, so a GetTypes failure surfaces inside
                        // this loop and lands in the assembly-level catch.
                        foreach (var type in GetMenuFormAttributeTypes(assembly))
                        {
                            try
                            {
                                var customAttribute = type.GetCustomAttribute<MenuFormAttribute>();
                                StoreMenu[customAttribute.MenuName] = customAttribute.FormName;
                                // Types that carry the attribute but fail IsBkAdapter are recorded
                                // in StoreMenu only.
                                if (IsBkAdapter(type))
                                {
                                    StoreAdapter[customAttribute.MenuName] = type;
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Warn("Failed to load menu form: {0}: {1}", type, ex.Message);
                            }
                        }
                    }
                    catch (Exception exAssembly)
                    {
                        log.Warn("Failed to load menu forms: {0}", exAssembly);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn(ex);
            }
        }

        static IEnumerable<Type> GetMenuFormAttributeTypes(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                // inherit is true, so a subclass of an attributed class is returned too.
                var attributes = type.GetCustomAttributes(typeof(MenuFormAttribute), true);
                if (attributes.Length > 0)
                {
                    yield return type;
                }
            }
        }

        /// <summary>
        /// Registers config under name, replacing any earlier entry; with no config a new option
        /// named name is made. A given config is stored as is, even if its own Name differs.
        /// </summary>
        public static BangKeOption Of(string name, BangKeOption config = null)
        {
            if (config == null)
            {
                config = BangKeOption.WithName(name);
            }
            Store[name] = config;
            return config;
        }

        public static BangKeOption GetConfig(string name)
        {
            // Throws KeyNotFoundException when nothing was registered under name.
            return Store[name];
        }

        /// <summary>
        /// Makes a new form on every call, and a new adapter when one is chosen. Lookup goes by
        /// adapter type for the menu first, then by option for the name; with neither, the form is
        /// returned without LoadConfig.
        /// </summary>
        public static Form Get(string menu, string name)
        {
            SydaraFormBangKe formBangKe = new SydaraFormBangKe { MenuName = menu };

            StoreAdapter.TryGetValue(menu, out var adapterType);

            if (adapterType != null)
            {
                // Activator.CreateInstance here needs a public parameterless constructor on the
                // adapter type.
                formBangKe.LoadConfig(new BangKeAdapterLoader((BangKeAdapter)Activator.CreateInstance(adapterType)));
            }
            else if (Store.ContainsKey(name))
            {
                formBangKe.LoadConfig(new BangKeAdapterLoader(new BangKeOptionAdapter(menu, Store[name])));
            }
            return formBangKe;
        }
    }

    /// <summary>
    /// Fluent wrapper around a BangKeOption that sets only its name and report.
    /// </summary>
    public class BangKeConfig
    {
        public static BangKeConfig Name(string name)
        {
            var config = new BangKeConfig();
            config.Opt.Name = name;
            return config;
        }

        public BangKeOption Opt { get; private set; } = new BangKeOption();

        /// <summary>
        /// Same grid-name rule as BangKeOption.Report, so report must not be null.
        /// </summary>
        public BangKeConfig Report(ReportDef report)
        {
            Opt.ReportDef = report;
            if (string.IsNullOrEmpty(report.GridName))
            {
                report.WithGrid(Opt.Name + ".g");
            }
            return this;
        }
    }

    public class BangKeConfigBuilder
    {
        BangKeConfig config = new BangKeConfig();
    }
}
