/*
 * Pairs a button's key name and caption with a handler in one of two forms: Action takes BKeArgs,
 * and Handler takes a ButtonEventContext that wraps the clicked Button. The factories differ in
 * which form they fill and how they build Name. New(name, text, handler) keeps the name as given.
 * NewText and New(name, handler) derive Name from the text through StringUtils.RemoveVietnamese
 * and then strip the spaces.
 */
using System;
using System.Windows.Forms;

namespace PrineVo.Controls.Panel.Model
{
    
    public class ButtonEvent
    {
        public String Name { get; set; }
        public string Text { get; set; }
        public Action<ButtonEventContext> Handler { get; set; }
        public Action<BKeArgs> Action { get; set; }

        public static ButtonEventContext Context(Button btn)
        {
            return new ButtonEventContext { Sender = btn };
        }

        public static ButtonEvent New(string name, string text, Action<BKeArgs> handler)
        {
            return new ButtonEvent
            {
                Name = name,
                Text = text,
                Action = handler
            };
        }


        public static ButtonEvent NewText(string text, Action<BKeArgs> action)
        {
            return new ButtonEvent

            {
                Name = StringUtils.RemoveVietnamese(text).Replace(" ", ""),
                Text = text,
                Action = action
            };
        }

        /// <summary>
        /// Here the single name argument supplies both Text and the derived Name, and the handler
        /// goes into Handler, not Action.
        /// </summary>
        public static ButtonEvent New(string name, Action<ButtonEventContext> handler)
        {
            return new ButtonEvent
            {
                Name = StringUtils.RemoveVietnamese(name).Replace(" ", ""),
                Text = name,
                Handler = handler
            };
        }

    }

    
    public class ButtonEventContext : EventArgs
    {
        public Button Sender { get; set; }
        public AdaGrid g { get; set; }
    }
}
