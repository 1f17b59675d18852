/*
 * Carries a combo's name and its new value as event data.
 */
using System;

namespace PrineVo
{
    public class ValueChangeEventArgs : EventArgs
    {
        public string ComboName { get; set; }
        public string Value { get; set; }
    }
}
