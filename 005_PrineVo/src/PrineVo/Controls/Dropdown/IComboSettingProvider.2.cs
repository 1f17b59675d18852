using System.Data;

namespace PrineVo.Controls.Dropdown
{
    /// <summary>
    /// Unknown is 0, so a mode that was never set reads as Unknown.
    /// </summary>
    internal enum ComboFetchMode
    {
        Unknown = 0,
        Local = 1, // cached data
        Remote = 2  // server data
    }
    /// <summary>
    /// NA is 0; the other actions take 1 to 5 in declared order.
    /// </summary>
    internal enum ComboAction
    {
        NA = 0,
        SetValue,
        DataFetching,
        DataFetched,
        SelectionChange,
        StartEdit,
    }
    public interface IComboSettingProvider
    {
        // the grid name uri to find the settings
        string GridName { get; }

        /// <summary>
        /// Settings columns
        /// </summary>
        DataTable GetSettingColumns();

        /// <summary>
        /// Only reload columns setting. No data load
        /// </summary>
        void ReloadColumns();
    }
}
