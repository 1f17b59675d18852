/*
 * Plain menu or toolbar entry: an icon, name and caption, plus a click callback and a form
 * factory.
 */
using FontAwesome.Sharp;
using System;

namespace PrineVo
{
    public class ActionItem
    {
        public IconChar Icon;
        public string Name { get; set; }
        public string Text { get; set; }
        public Action<object> OnClick { get; set; }
        public Func<System.Windows.Forms.Form> OnForm { get; set; }
    }
}
