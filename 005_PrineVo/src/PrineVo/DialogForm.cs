/*
 * Declares delegates that read or write a form field by name and report a changed database
 * configuration string, plus the form entity state enum.
 */
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;

namespace PrineVo
{
    public delegate object FormGetParam(string field);
    public delegate void FormSetParam(string field, object value);
    public delegate void DbConfigChangedEvent(string s);

    /// <summary>
    /// Has twelve distinct values, NA (0) through Reload (11); every other member is an alias of
    /// one of them. ToString on such a value may print either name, and a switch cannot list two
    /// aliases of one value as separate cases.
    /// </summary>
    public enum FormEntityState
    {
        NA = 0, NewLoading = 1, EditLoading = 2, ReadOnlyLoading = 3,
        NewLoaded = 4, EditLoaded = 5, ReadOnlyLoaded = 6, ItemLoading = 7,
        ItemLoaded = 8, SetTitle = 9, BindID = 10,
        /// <summary>Load the record again in the mode the form already has (after save, import, approval).</summary>
        Reload = 11,
        // Other names the forms use for the same states.
        None = NA, DataLoadBegin = NewLoading, LoadNew = NewLoading, FormEditBegin = EditLoading, LoadEdit = EditLoading,
        Edit = EditLoading, FormViewBegin = ReadOnlyLoading, LoadView = ReadOnlyLoading, ReadOnly = ReadOnlyLoading,
        FormCreateMode = NewLoaded, NewMode = NewLoaded, FormEditMode = EditLoaded, EditMode = EditLoaded,
        FormViewMode = ReadOnlyLoaded, ViewMode = ReadOnlyLoaded, FormInfoBound = ItemLoaded, DataBinding = ItemLoaded,
        InfoDataBound = SetTitle, TitleChanged = SetTitle, FormIDBound = BindID, IDChanged = BindID,
        Refreshing = Reload, LoadData = Reload, LoadAfterSave = Reload, LoadSuccess = Reload, EntityLoaded = Reload,
        FormLoading = Reload, Delete = Reload
    }
}
