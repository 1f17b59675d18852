using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using System.Windows.Forms;

namespace PrineVo
{
    public delegate object FormGetParam(string field);
    public delegate void FormSetParam(string field, object value);
    public delegate void DbConfigChangedEvent(string s);

    /// <summary>
    /// Loading and Loaded values follow the same mode order of New, Edit and ReadOnly, then Item.
    /// </summary>
    public enum FormEntityState
    {
        NA = 0, NewLoading = 1, EditLoading = 2, ReadOnlyLoading = 3,
        NewLoaded = 4, EditLoaded = 5, ReadOnlyLoaded = 6, ItemLoading = 7,
        ItemLoaded = 8, SetTitle = 9, BindID = 10
    }
}
