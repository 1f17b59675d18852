/*
 * Serializable code-and-name pair with settable properties and a parameterless constructor.
 */
using System;

namespace PrineVo
{
    [Serializable]
    public class LookupItem
    {
        public string Code { set; get; }
        public string Name { set; get; }

        public LookupItem() { }
    }
}
