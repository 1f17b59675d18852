/*
 * Fluent settings for a `DynamicView`. `New` sets the name and title, and each `With` method sets
 * one member and returns the same instance so calls can chain. The row source is either `Data` or
 * `SqlSelect`, and the view prefers `SqlSelect` when it is nonempty. `DynamicViewFactory` opens a
 * configured view as a dialog over the main window.
 */
using System;
using System.Data;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;

namespace TalriRo.Dynamics
{
    public class DynamicViewDefinition : ParameterBase<DynamicViewDefinition>
    {
        public Action<DynamicViewDefinition,DataTable>   OnSave;
        /// <summary>
        /// The view always calls this with null as the second argument.
        /// </summary>
        public Action<DynamicViewDefinition,AfterCloseEventHandler>   OnReLoad;
        /// <summary>
        /// When true, the view lists all rows in a grid instead of editing only the first row.
        /// </summary>
        public bool      BulkMode { get; set; }
        public string    Name      { get; set; }
        public string    Title     { get; set; }
        public string    SqlSelect { get; set; }
        /// <summary>Parameters of SqlSelect, as Db takes them: name, SqlDbType, value.</summary>
        public object[]  SqlSelectArgs { get; set; } = new object[0];
        public DataTable Data      { get; set; }

        public static DynamicViewDefinition New(string name, string title = "")
        {
            return new DynamicViewDefinition() { Name   = name, Title = title };
        }

        public DynamicViewDefinition WithData(DataTable dtb)
        {
            Data = dtb;
            return this;
        }

        public DynamicViewDefinition WithSqlSelect(string sql, params object[] args)
        {
            SqlSelect = sql;
            // A null argument array becomes empty, so `SqlSelectArgs` is never null after this
            // call.
            SqlSelectArgs = args ?? new object[0];
            return this;
        }
        public DynamicViewDefinition WithOnSave(Action<DynamicViewDefinition,DataTable> action)
        {
            OnSave = action;
            return this;
        }
        public DynamicViewDefinition WithReload(Action<DynamicViewDefinition,AfterCloseEventHandler> action)
        {
            OnReLoad = action;
            return this;
        }
    }
        

    public static class DynamicViewFactory
    {
        /// <summary>
        /// Works like `DynamicView.ShowView` called with no owner.
        /// </summary>
        public static void ShowView(DynamicViewDefinition def)
        {
            var frm = new DynamicView() { Definition = def };

            MainUI. ShowDialog(frm);
        }
    }
}
