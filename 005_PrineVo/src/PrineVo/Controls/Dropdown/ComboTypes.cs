/*
 * Plain data holders for the dropdown combo code: a combo name paired with a value, event
 * arguments carrying a lookup and its type key, and an internal record of a combo action.
 */
using System;
using MetroFramework.Controls;
using C1.Win.C1FlexGrid;

namespace PrineVo.Controls.Dropdown
{
    public class ComboValueData
    {
        public string ComboName { get; set; }
        public string Value { get; set; }
    }

    public class SetLookupEventArgs : EventArgs
    {
        public SydaraLookup Lookup { get; set; }
        public Type LookupKey { get; set; }
    }

    class ComboActionEventArgs
    {
        internal string Value;
        internal ComboAction Action;
        internal System.Data.DataTable Table;
        internal long RequestId;
        internal bool RetryForChangedText;
    }
}
