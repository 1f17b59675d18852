using System;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Event args cho click button trong BangKe (điều chỉnh / nhập mới / nhập tiếp)
    /// </summary>
    public class ButtonEventContext : EventArgs
    {
        /// <summary>
        /// The clicked button, set by ButtonEvent.Context.
        /// </summary>
        public System.Windows.Forms.Button Sender { get; set; }
    }
}
