/*
 * Defines the states a list form can report and the interface a list form exposes: its loader,
 * page, date range editors, filter manager, and handlers for saved items, navigation, export and
 * preview.
 */
namespace PrineVo
{
    public enum BKAction
    {
        New = 0,
        Edit = 1,
        EditSaved = 2,
        Loaded = 3,
        PendingReload = 4,
    }

    /// <summary>
    /// Module role = BKForm.
    /// </summary>
    public interface IBangKeForm : IMenuName
    {
        bool IsDisposed { get; }
        string Name { get; set; }
        BangKeLoader Adapter { get; set; }

        PrineVo.Forms.PageContext Page { get; }

        SydaraDateRangeEditorStartValue dtpTuNgay { get; }
        SydaraDateRangeEditorEndValue dtpDenNgay { get; }
        ReportFilterManager FilterManager { get; }

        void LoadConfig(BangKeLoader adapter);

        /// <summary>
        /// Has the same signature as IChungTuForm.ReloadBangKeAction, so this method can be
        /// assigned to that property.
        /// </summary>
        void OnItemSaved(BKEditSavedAction action);

        BangKeNavContext OnNavContext(BangKeNavContext ctx);

        string GetFilterString(string paramName);

        void DoExportExcel(string defaultTemplate = null);
        void BtnF6Click();
        void UpdatePreviewTheme();
        void ConfigureOutputCountColumns();       
    }
}
