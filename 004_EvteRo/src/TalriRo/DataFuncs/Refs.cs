/*
 * Holds fluent description objects for the related-documents window, plus the entry points that
 * open it. A RefInfo holds a title callback and RefItems keyed by title. Each RefItem names a tab
 * title, a grid layout, a document type, and callbacks for loading rows and handling a chosen row.
 * Refs.Show builds a FormRef, sets its Code and Name, starts it with the loader's RefInfo, and
 * shows it without blocking.
 */
using TalriRo.DataFuncs.LoadRefs;
using PrineVo;
using PrineVo.FormExtensions;
using System;
using System.Collections.Generic;

namespace TalriRo.DataFuncs
{
    public static class Refs
    {
        /// <summary>
        /// Code and Name come from the grid's ID1 and ID2. A null loader passes null to Start, so
        /// the form opens with no tabs.
        /// </summary>
        public static void Show(ActionArgs ctx, IRefInfoLoader loader)
        {
            FormRef RefToCustomer = new FormRef();
            RefToCustomer.Code = ctx.g.ID1;
            RefToCustomer.Name = ctx.g.ID2;
            RefToCustomer.Start(ctx.g, loader?.GetInfo());
            RefToCustomer.Show();
        }
        /// <summary>
        /// Uses an explicit code and name, but still passes the grid so OnTitle can read it.
        /// </summary>
        public static void Show(ActionArgs ctx, string code, string name, IRefInfoLoader loader)
        {
            FormRef RefToCustomer = new FormRef();
            RefToCustomer.Code = code;
            RefToCustomer.Name = name;
            RefToCustomer.Start(ctx.g, loader?.GetInfo());
            RefToCustomer.Show();
        }

        public static RefItem RefItem(string title, string grid, LoadRefs.LoaiCT type = TalriRo.DataFuncs.LoadRefs.LoaiCT.None)
        {

            var r = new RefItem(title, grid, type);
            return r;
        }
    }
    public class RefInfo
    {
        public string Key { get; set; }

        /// <summary>
        /// Keyed by Title; FormRef builds one tab per value.
        /// </summary>
        public readonly IDictionary<string, RefItem> RefItems = new Dictionary<string, RefItem>();

        public Func<AdaGrid, string> OnTitle { get; set; }

        public RefInfo WithOnTitle(Func<AdaGrid, string> action)
        {
            OnTitle = action;
            return this;
        }

        /// <summary>
        /// A later item with the same Title replaces the earlier one, so only one tab results.
        /// </summary>
        public RefInfo WithRefs(params RefItem[] items)

        {
            foreach (var item in items)
            {
                this.RefItems[item.Title] = item;

            }
            return this;
        }

    }

    public class RefItem
    {
        public string Title { get; set; }
        public string GridViewName { get; set; }
        public LoadRefs.LoaiCT LoaiCT { get; set; }

        public Func<string, System.Data.DataTable> OnGetData { get; set; }
        /// <summary>
        /// When set, it replaces the default ShowChungTu call for both the single-row case and
        /// double-clicks.
        /// </summary>
        public Action<string, AdaGrid> OnClickRow { get; set; } // id1, grid

        public RefItem(string title, string grid, LoadRefs.LoaiCT type = TalriRo.DataFuncs.LoadRefs.LoaiCT.None)
        {
            Title = title;
            GridViewName = grid;
            LoaiCT = type;
        }

        public RefItem WithTitle(string title)
        {
            Title = title;
            return this;
        }
        public RefItem WithGrid(string grid)
        {
            GridViewName = grid;
            return this;
        }
        public RefItem WithGetData(Func<string, System.Data.DataTable> action)
        {
            OnGetData = action;
            return this;
        }
        public RefItem WithClickRow(Action<string, AdaGrid> action)
        {
            OnClickRow = action;
            return this;
        }

       
    }
}
