/*
 * Base for loaders of a single catalogue table: subclasses return their item from Item, GetItem
 * caches it, and SydaraDMSingle is built either from the loader or directly from an item.
 */
using TalriRo.Forms;
using PrineVo.Core;
using System;
using System.Windows.Forms;

namespace PrineVo
{
    public abstract class DmSingleLoader : BaseFormLoader
    {
        protected ActionDMItem _item = null;
        protected DmSingleLoader() : base() { }

        protected abstract ActionDMItem Item { get; }

        public ActionDMItem GetItem()
        {
            // Item is evaluated once and cached. If it returns null, it is evaluated again on each
            // call.
            if (_item == null)
                _item = Item;

            return _item;
        }
        protected ActionDMItem Single(string name, string tableName, string title)
        {
            return SingleItem(name, tableName, title);
        }


        public override Form CreateForm()
        {
            return new TalriRo.Forms.SydaraDMSingle(this);
        }

        public static Form NewForm(ActionDMItem item)
        {
            // Builds the form from a bare item, with no loader instance or menu attribute
            // involved.
            return new TalriRo.Forms.SydaraDMSingle(item);
        }

        public static ActionDMItem SingleItem(string name, string tableName, string title)
        {
            return new ActionDMItem() { Name = name, TableName = tableName, GridView = name + ".g", Text = title };
        }
    }
}
