/*
 * Internal enums for dropdown action stages and for where combo data is fetched.
 */
namespace PrineVo.Controls.Dropdown
{
    internal enum ComboAction
    {
        NA, SetValue, DataFetching, DataFetched, SelectionChange, StartEdit
    }

    internal enum ComboFetchMode
    {
        Unknown, Local, Remote
    }
}
