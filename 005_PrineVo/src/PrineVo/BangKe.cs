using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Short entry to the list screens (bảng kê) kept by MenuForms: Of registers the option of a
    /// list under its name, Get builds the list screen of a name (an attribute-discovered adapter
    /// for that menu wins over a registered option).
    /// </summary>
    public static class BangKe
    {
        public static BangKeOption Of(string name) => MenuForms.Of(name);

        public static Form Get(string name) => MenuForms.Get(name, name);
    }
}
