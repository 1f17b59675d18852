/*
 * Base for tree-shaped catalogue loaders: subclasses return their item from Item, GetItem caches
 * it on first use, and CreateForm passes the loader to SydaraDMTree.
 */
using PrineVo.Forms;
using System.Windows.Forms;

namespace PrineVo
{
    public abstract class DmTreeLoader : BaseFormLoader
    {
        protected ActionDMItem _item = null;
        protected DmTreeLoader() : base() { }

        protected abstract ActionDMItem Item { get; }

        public ActionDMItem GetItem()
        {
            // A null result from Item is not cached, so it is read again on the next call.
            if (_item == null)
                _item = Item;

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
            // GridView is derived as name + ".g", matching the other loaders.
            return new ActionDMItem() { Name = name, TableName = tableName, GridView = name + ".g", Text = title };
        }
    }
}
