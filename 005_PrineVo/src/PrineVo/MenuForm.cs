/*
 * Ties loader and form classes to menu entries through an attribute, and builds the Windows Forms
 * window for each entry from a family of abstract loaders. BaseFormLoader reads the attribute in
 * its constructor to fix MenuName and FormName. Its static NewForm creates a found type by
 * reflection and returns a Form, either through the type's own CreateForm or by using the type as
 * the form itself. The DmChung, DmSingle and DmTree loaders describe data items as ActionDMItem
 * and pass themselves to a matching form. BangKeLoader and BaoCaoLoader build a ReportDef and a
 * map of button events lazily on first access, filled by subclass hooks.
 */
using TalriRo.ConfigFile;
using TalriRo.Forms;
using PrineVo.Forms;
using PrineVo.Menus;
using PrineVo.Reports;
using NLog;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo
{
	public class MenuFormAttribute : Attribute
	{
		/// <summary>
		/// Stays Bottom unless the attribute usage sets Position.
		/// </summary>
		public MenuItemPosition Position { get; set; } = MenuItemPosition.Bottom;
		public MenuFormAttribute(string menuName, string formName)
		{
			this.MenuName = menuName;
			this.FormName = formName;
		}
		/// <summary>
		/// FormName stays null here, so BaseFormLoader falls back to the class name.
		/// </summary>
		public MenuFormAttribute(string menuName)
		{
			this.MenuName = menuName;
		}

		public string MenuName { get; set; }
		public string FormName { get; set; }
	}
	public abstract class BaseFormLoader : IFormLoader
	{
		protected readonly Logger log = LogManager.GetLogger("FormLoader");
		public string MenuName { get; }
		public string FormName { get; }

		/// <summary>
		/// MenuName and FormName are get-only and set only here; without a MenuForm attribute on
		/// the runtime type both stay null.
		/// </summary>
		protected BaseFormLoader()
		{
			var t = this.GetType();
			var attr = t.GetCustomAttribute<MenuFormAttribute>();
			if (attr != null)
			{
				this.MenuName = attr.MenuName;
				// Example: [MenuForm("Kho")] on a class named KhoLoader gives FormName
				// "KhoLoader".
				var an = string.IsNullOrEmpty(attr.FormName) ? t.Name : attr.FormName;
				this.FormName = an;
			}
		}
		public abstract Form CreateForm();

		protected void LogError(Exception ex)
		{
			log.Error("[{0}] Error: {1}", GetType(), ex.Message, ex);
		}

		/// <summary>
		/// attr supplies the menu name only when the created form has none of its own; the result
		/// is null when the type is neither an IFormLoader nor a Form.
		/// </summary>
		public static Form NewForm(Type type, MenuFormAttribute attr)
		{
			var bangKeLoaderType = typeof(BangKeLoader);
			// Matches only concrete subclasses of BangKeLoader, never the base type itself.
			var isBangKe = bangKeLoaderType.IsAssignableFrom(type) && !type.IsAbstract && type != bangKeLoaderType;

			if (isBangKe)
			{
				object frm = Activator.CreateInstance(type);
				if (frm is BangKeLoader bangKe)
				{
					return bangKe.CreateForm();
				}
				else
				{
					var nfrm = new SydaraFormBangKe();
					nfrm.MenuName = attr.MenuName;
					return nfrm;
				}
			}
			else
			{
				object o = Activator.CreateInstance(type);
				if (o is IFormLoader fl)
				{
					Form form = fl.CreateForm();
					if (form is IMenuName mn)
					{
						// A MenuName the form or its loader has already set takes precedence over
						// the attribute.
						if (mn.MenuName == null)
						{
							mn.MenuName = attr.MenuName;
						}
					}
					return form;
				}
				else if (o is Form frm)
				{
					if (frm is IMenuName mn)
					{
						if (mn.MenuName == null)
						{
							mn.MenuName = attr.MenuName;
						}
					}
					return frm;
				}
				return null;
			}

		}
	}
	public abstract class DmChungLoader : BaseFormLoader
	{
		protected abstract void WithItems();

		private IDictionary<string, ActionDMItem> _items = new Dictionary<string, ActionDMItem>();
		/// <summary>
		/// WithItems is expected to fill _items through Of; if it adds nothing, it runs again on
		/// every read.
		/// </summary>
		public IDictionary<string, ActionDMItem> Items
		{
			get
			{
				if (_items.Count <= 0)
				{
					WithItems();
				}
				return _items;
			}
		}

		public static Form NewForm(Type type)
		{
			// Throws InvalidCastException when type does not derive from DmChungLoader.
			var frm = (DmChungLoader)Activator.CreateInstance(type);
			return frm.CreateForm();
		}

		public override Form CreateForm()
		{
			return new SydaraDMChung(this);
		}
		/// <summary>
		/// The table name equals name and the grid view is name + ".g", so "kho" gives grid
		/// "kho.g"; a repeated name replaces the earlier item.
		/// </summary>
		protected ActionDMItem Of(string name, string title)
		{
			var item = new ActionDMItem
			{
				Name = name,
				TableName = name,
				GridView = name + ".g",
				Text = title
			};
			_items[name] = item;
			return item;
		}

		protected ActionDMItem Of(string name, string tableName, string title)
		{
			var item = new ActionDMItem
			{
				Name = name,
				TableName = tableName,
				GridView = name + ".g",
				Text = title
			};
			_items[name] = item;
			return item;
		}
	}
	public abstract class DmSingleLoader : BaseFormLoader
	{
		protected abstract ActionDMItem Item { get; }

		protected ActionDMItem _item = null;
		/// <summary>
		/// Caches the first non-null value of Item; while Item returns null, it is read again on
		/// each call.
		/// </summary>
		public ActionDMItem GetItem()
		{
			if (_item == null)
			{
				_item = Item;
			}
			return _item;
		}

		protected ActionDMItem Single(string name, string tableName, string title)
		{
			return SingleItem(name, tableName, title);
		}
		public override Form CreateForm()
		{
			return new SydaraDMSingle(this);
		}

		public static Form NewForm(ActionDMItem item)
		{
			return new SydaraDMSingle(item);
		}

		/// <summary>
		/// Static, so an item can be built without a loader and passed to NewForm(ActionDMItem).
		/// </summary>
		public static ActionDMItem SingleItem(string name, string tableName, string title)
		{
			return new ActionDMItem
			{
				Name = name,
				TableName = tableName,
				GridView = name + ".g",
				Text = title
			};
		}
	}

	public abstract class DmTreeLoader : BaseFormLoader
	{
		protected abstract ActionDMItem Item { get; }
		protected ActionDMItem _item = null;
		public ActionDMItem GetItem()
		{
			if (_item == null)
			{
				_item = Item;
			}
			return _item;
		}

		protected ActionDMItem Tree(string name, string tableName, string title = "")
		{
			return TreeItem(name, tableName, title);
		}
		public override Form CreateForm()
		{
			return new SydaraDMTree(this);
		}

		public static ActionDMItem TreeItem(string name, string tableName, string title)
		{
			return new ActionDMItem
			{
				Name = name,
				TableName = tableName,
				GridView = name + ".g",
				Text = title
			};
		}
	}

	public class BangKeNavContext
	{
		public int Index { get; set; }
		public string ID1 { get; set; }
		public string ID2 { get; set; }
		public bool MoveNext { get; set; }
	}
	public abstract class BangKeLoader : BaseFormLoader
	{
		protected abstract void ReportDef(ReportDef report);
		protected abstract Form OnNewForm(ActionArgs ctx);
		protected abstract Form OnEditForm(ActionArgs ctx);
		protected abstract Form OnCopyForm(ActionArgs ctx);

		/// <summary>
		/// Keyed by display text; filled by WithEvents through Event.
		/// </summary>
		protected IDictionary<string, ButtonEvent> events = new Dictionary<string, ButtonEvent>();

		public IDictionary<string, ButtonEvent> Events
		{
			get
			{
				if (events.Count <= 0)
				{
					WithEvents();
				}
				return events;
			}
		}

		protected readonly ReportDef _report = new ReportDef();

		protected bool loaded = false;

		/// <summary>
		/// On first read, WithForm runs before the subclass hook, so a value the hook sets replaces
		/// the default; the grid default FormName + ".g" is applied after the hook and only when
		/// the hook left no grid name.
		/// </summary>
		public ReportDef Report
		{
			get
			{
				if (!loaded)
				{
					_report.WithForm(FormName);
					ReportDef(_report);
					if (string.IsNullOrEmpty(_report.GridName))
					{
						_report.WithGrid(FormName + ".g");
					}
					// Never reset, so ReportDef runs once per loader instance.
					loaded = true;
				}
				return _report;
			}
		}
		public override Form CreateForm()
		{
			var frm = new SydaraFormBangKe
			{
				Name = this.FormName,
				MenuName = this.MenuName
			};
			// The form receives this loader, from which it can read Report and Events.
			frm.LoadConfig(this);
			return frm;
		}

		/// <summary>
		/// The New, Edit and Copy actions each show the form returned by the matching abstract
		/// factory.
		/// </summary>
		public virtual void OnNew(ActionArgs ctx) => ctx.ShowForm(OnNewForm(ctx));

		public virtual void OnEdit(ActionArgs ctx) => ctx.ShowForm(OnEditForm(ctx));
		public virtual void OnCopy(ActionArgs ctx) => ctx.ShowForm(OnCopyForm(ctx));
		public virtual void OnDelete(ActionArgs ctx) { }
		public virtual void OnGridOptions(AdaGrid g) { }
		public virtual void OnExport(ActionArgs ctx) => ctx.FormBKe.DoExportExcel();
		public virtual void WithEvents() { }
		protected void Event(string name, Action<ActionArgs> action)
		{
			// Name is the text passed through RemoveVietnamese with spaces removed, while Text
			// keeps it unchanged; registering the same text again replaces the event.
			events[name] = new ButtonEvent { Name = name.RemoveVietnamese().Replace(" ", ""), Text = name, Action = action };
		}
	}

	public abstract class BaoCaoLoader : BaseFormLoader
	{
		protected abstract void ReportDef(ReportDef report);

		protected IDictionary<string, ButtonEvent> events = new Dictionary<string, ButtonEvent>();
		public IDictionary<string, ButtonEvent> Events
		{
			get
			{
				if (events.Count <= 0)
				{
					WithEvents();
				}
				return events;
			}
		}
		public override Form CreateForm()
		{
			var frm = new SydaraFormBaoCao(this)
			{
				Name = FormName,
				MenuName = MenuName
			};
			return frm;
		}

		protected readonly ReportDef _report = new ReportDef();
		protected bool loaded = false;

		public ReportDef Report
		{
			get
			{
				if (!loaded)
				{
					_report.WithForm(FormName);
					// Unlike BangKeLoader, the report key is set to MenuName before the hook runs.
					_report.WithReportKey(MenuName);
					ReportDef(_report);
					if (string.IsNullOrEmpty(_report.GridName))
					{
						_report.WithGrid(FormName + ".g");
					}
					loaded = true;
				}
				return _report;
			}
		}

		public virtual void WithEvents() { }
		protected void Event(string name, Action<ActionArgs> action)
		{
			events[name] = new ButtonEvent { Name = name.RemoveVietnamese().Replace(" ", ""), Text = name, Action = action };
		}
	}
}
