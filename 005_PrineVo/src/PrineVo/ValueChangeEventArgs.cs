/*
 * Event data pairing a combo name with a string value, both set after construction.
 */
using System;
namespace PrineVo
{

    public class ValueChangeEventArgs : EventArgs
    {
        public string ComboName { get; set; }
        public string Value { get; set; }
        public ValueChangeEventArgs() {}
    }
}
