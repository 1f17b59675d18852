using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using TalriRo.DataFuncs;
using PrineVo;
using static PrineVo.Views;

namespace TalriRo.DataFuncs
{
    public interface IRefInfoLoader
    {
        TalriRo.DataFuncs.RefInfo GetInfo();
    }
	
	
    /// <summary>
    /// Coordinator for displaying reference document forms.
    /// Delegates to RefDataService (data) and FormRef (UI).
    /// </summary>
    public static class Refs
    {
        // =================================================================
        // PUBLIC ENTRY POINTS
        // =================================================================

        public static void Show(ActionArgs ctx, IRefInfoLoader loader)
        {
            // ID1 is used as the code and ID2 as the name.
            Show(ctx, ctx.ID1, ctx.ID2, loader);
        }

        /// <summary>
        /// The method is async void, so callers cannot await it and every exception is handled
        /// inside. A single ref item with OnGetData is queried before any form exists. Zero rows
        /// shows a message and no form. One row opens the document directly when AutoOpenSingle is
        /// set, OnClickRow is null and ID1 is non-empty. Every other case opens FormRef.
        /// </summary>
        public static async void Show(ActionArgs ctx, string code, string name, IRefInfoLoader loader)
        {
            try
            {
                RefInfo info = loader?.GetInfo();

                var singleRef = (info != null && info.RefItems.Count == 1)
                    ? System.Linq.Enumerable.First(info.RefItems.Values)
                    : null;

                if (singleRef == null || singleRef.OnGetData == null)
                {
                    // Multi-ref or plain ref: delegate to FormRef
                    ShowForm(ctx, code, name, info, null);
                    return;
                }

                // Single-ref lazy flow: query off-thread, decide before creating form.
                string queryCode = code ?? string.Empty;
                // When called on the UI thread, execution resumes there after the await, so the
                // message and the form are created on that thread.
                DataTable dt = await Task.Run(() => singleRef.OnGetData(queryCode));
                int count = dt?.Rows.Count ?? 0;

                if (count == 0)
                {
                    // The table is disposed on every path that does not hand it to the form.
                    dt?.Dispose();
                    Msg.Info("Không tìm thấy chứng từ nào trong mục '" + singleRef.Title + "'.");
                    return;
                }

                if (count == 1
                    && singleRef.AutoOpenSingle
                    && singleRef.OnClickRow == null
                    && dt.Columns.Contains("ID1"))
                {
                    string id1 = Convert.ToString(dt.Rows[0]["ID1"]);
                    string loai = dt.Columns.Contains("Loai")
                        ? Convert.ToString(dt.Rows[0]["Loai"])
                        : string.Empty;
                    // An empty or "None" Loai, or a missing Loai column, falls back to the item's
                    // LoaiCT.
                    if (string.IsNullOrEmpty(loai) || loai == "None")
                        loai = singleRef.LoaiCT.ToString();

                    // An empty ID1 falls through to the form with the preloaded row.
                    if (!string.IsNullOrEmpty(id1))
                    {
                        dt.Dispose();
                        // Chỉ có một chứng từ: mở thẳng chứng từ đó
                        PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(loai, id1); 
                        return;
                    }
                }

                // Create form, assign pre-loaded data directly -> no double DB query
                ShowForm(ctx, code, name, info, dt);
            }
            catch (Exception ex)
            {
                // This covers GetInfo, the query and form creation.
                log.Error("Refs.Show [{0}] failed: {1}", code, ex);
                Msg.Error(ex.Message, null);
            }
        }

        /// <summary>
        /// Instantiate FormRef, wire data, bring to front.
        /// Used for multi-ref and plain-ref flows, and for single-ref with preloaded data.
        /// </summary>
        private static void ShowForm(ActionArgs ctx, string code, string name,
                                     RefInfo info, System.Data.DataTable preloaded)
        {
            FormRef form = new FormRef();
            form.Code = code;
            form.Name = name;
            // ctx may be null, in which case a null grid is passed.
            form.Start(ctx?.Grid, info, preloaded);
            form.Show();
        }

        // =================================================================
        // FACTORY
        // =================================================================

        public static RefItem RefItem(string title,
                                      string grid,
                                      LoadRefs.LoaiCT type = LoadRefs.LoaiCT.None)
        {
            return new RefItem(title, grid, type);
        }

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Ref infos registered by key with Add; FormRef.Start(g, key) opens the one of that key.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, RefInfo> Registered = new System.Collections.Generic.Dictionary<string, RefInfo>();

        /// <summary>
        /// Registers a new RefInfo under key (a later Add of the same key replaces it) and returns
        /// it, to be filled with WithOnTitle / WithRefs.
        /// </summary>
        public static RefInfo Add(string key)
        {
            RefInfo info = new RefInfo { Key = key };
            Registered[key] = info;
            return info;
        }
    }
}
