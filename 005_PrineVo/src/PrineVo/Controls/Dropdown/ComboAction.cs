/*
 * Combo dropdown action states; no access modifier makes this enum internal.
 */
namespace PrineVo.Controls.Dropdown
{
    enum ComboAction
    {
        NA, SetValue, DataFetching, DataFetched, SelectionChange, StartEdit
    }
}
