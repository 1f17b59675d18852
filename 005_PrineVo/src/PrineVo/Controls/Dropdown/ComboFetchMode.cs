/*
 * Internal combo data source mode; Unknown is 0, so it is default.
 */
namespace PrineVo.Controls.Dropdown
{
    internal enum ComboFetchMode
    {
        Unknown,
        Local,
        Remote
    }
}
