/*
 * Enumerations for list actions, form entity modes and loading states. The states pair New, Edit
 * and ReadOnly with Loading and Loaded phases.
 */
namespace PrineVo.Forms
{
    public enum BKAction
    {
        New,
        Edit,
        EditSaved,
        Loaded,
        PendingReload
    }

    public enum FormEntityMode
    {
        NewItem,
        ViewItem,
        EditItem,
        PrepareSave,
        SetI18n,
        SetPermission
    }

    public enum FormEntityState
    {
        /// <summary>
        /// NA is the zero value, so it is the default of an unset FormEntityState.
        /// </summary>
        NA,
        NewLoading,
        EditLoading,
        ReadOnlyLoading,
        NewLoaded,
        EditLoaded,
        ReadOnlyLoaded,
        ItemLoading,
        ItemLoaded
    }
}
