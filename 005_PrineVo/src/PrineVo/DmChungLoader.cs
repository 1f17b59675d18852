/*
 * Base for catalogue loaders that list several tables in one form: subclasses fill the item map in
 * WithItems through the Of helpers, and CreateForm hands this loader to SydaraDMChung, which reads
 * Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    public abstract class DmChungLoader : BaseFormLoader
    {
        IDictionary<string, ActionDMItem> _items = new Dictionary<string, ActionDMItem>();
        public IDictionary<string, ActionDMItem> Items
        {
            get
            {
                // Items are built lazily on first read. If WithItems registers nothing, it runs
                // again on every access.
                if (_items.Count <= 0)
                    WithItems();

                return _items;
            }
        }

        protected DmChungLoader() : base() { }
        public static Form NewForm(Type type)
        {
            // The type must derive from DmChungLoader, or the cast throws InvalidCastException.
            return ((DmChungLoader)Activator.CreateInstance(type)).CreateForm();
        }

        public override Form CreateForm()
        {
            return new TalriRo.Forms.SydaraDMChung(this);
        }

        protected abstract void WithItems();

        protected ActionDMItem Of(string name, string title)
        {
            // GridView is the name plus ".g", e.g. "abc" gives "abc.g". Registering the same name
            // twice overwrites the earlier item.
            var item = new ActionDMItem() { Name = name, TableName = name, GridView = name + ".g", Text = title };
            _items[name] = item;

            return item;
        }
        protected ActionDMItem Of(string name, string tableName, string title)
        {
            var item = new ActionDMItem() { Name = name, TableName = tableName, GridView = name + ".g", Text = title };
            _items[name] = item;
            return item;
        }
    }
}
