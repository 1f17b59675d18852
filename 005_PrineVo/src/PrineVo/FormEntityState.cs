/*
 * Enums for main-window actions, entity form modes, form loading states and the two interface
 * locales.
 */
namespace PrineVo
{
    public enum MainAction
    {
        NA,            // No Action
        OpenModule,
        OpenMenu,
        MenuOpened,
        ModuleOpened
    }

    public enum FormEntityMode
    {
        NewItem, ViewItem, EditItem,
        PrepareSave, AfterSave,
        SetI18n, SetPermission

    }

    public enum FormEntityState
    {
        NA,
        /// <summary>
        /// Each loading state for new, edit and read-only views has a matching loaded state on the
        /// next line.
        /// </summary>
        NewLoading, EditLoading, ReadOnlyLoading,
        NewLoaded, EditLoaded, ReadOnlyLoaded,
        ItemLoading, ItemLoaded,

        SetTitle,

        BindID
    }

    public enum I18nLocale
    {
        vi, en
    }
}
