using System;
using System.Windows.Forms;
using FontAwesome.Sharp;
namespace PrineVo
{
    /// <summary>
    /// OnForm is a factory called when the menu opens, so no form exists before that.
    /// </summary>
    public class ActionItem
    {
        public string Name { get; set; }
        /// <summary>Tên chức năng (Label tooltip)</summary>
        public string Text { get; set; }

        /// <summary>Icon FontAwesome</summary>
        public IconChar Icon;

        /// <summary>Hành động khi click menu (tham số object)</summary>
        public Action<object> OnClick { get; set; }

        /// <summary>Tạo form (lazy) khi mở menu</summary>
        public Func<Form> OnForm { get; set; }

      
    }
}
