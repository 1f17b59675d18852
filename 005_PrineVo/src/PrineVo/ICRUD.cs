/*
 * Delegate types shared by forms and grids for actions, item selection, keyboard and text events,
 * row deletion, reloads, form parameters and close notifications.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace PrineVo
{
    public delegate string DoAction2();
    public delegate bool DoAction();

    public delegate void SelectedItemEventHandler(string ID1, string ID2);

    public delegate void aaKeyDownHandler(object sender, KeyEventArgs e);
    public delegate void aaKeyUpHandler(object sender, KeyEventArgs e);
    public delegate void aaKeyPressHandler(object sender, KeyPressEventArgs e);

    public delegate void DeleteRowEvent(C1.Win.C1FlexGrid.Row row);

    public delegate void aaTextChangedEventHandler(object sender, EventArgs e);
    public delegate void adClickEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Reload handlers receive whether the change was a delete or an update, plus the affected
    /// code.
    /// </summary>
    public delegate void ReloadEventHandler(bool isDelete, bool isUpdate, string Code);
    public delegate void ReloadRowEventHandler(DataRow row);

    /// <summary>
    /// The set and get delegates pair up to write and read form parameters by field name.
    /// </summary>
    public delegate void FormSetParam(string field, object value);
    public delegate object FormGetParam(string field);

    public delegate void AfterCloseEventHandler();
}
