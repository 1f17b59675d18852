/*
 * Holds the name, caption, icon and handler of a toolbar or menu action. Each factory fills a
 * different handler slot: ButtonEventContext, ActionArgs, FormBaoCaoArgs or a plain EventHandler.
 * The other slots stay null, so which one is set marks the kind of action.
 */
using System;
using FontAwesome.Sharp;
namespace PrineVo
{
    public class ButtonEvent
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public IconChar IconChar { get; set; }
        public Action<ButtonEventContext> Handler { get; set; }
        public Action<ActionArgs> Action { get; set; }
        public Action<FormBaoCaoArgs> ActionBC { get; set; }
        public EventHandler OnClick { get; set; }
        public static ButtonEventContext Context(System.Windows.Forms.Button btn)
        {
            // The context carries only the clicked button; the parameterless overload below passes
            // null.
            return new ButtonEventContext() { Sender = btn };
        }

        /// <summary>
        /// For handlers run from a menu item rather than a button: Sender stays null.
        /// </summary>
        public static ButtonEventContext Context() => Context(null);


        /// <summary>
        /// Name is used exactly as given here, unlike NewText and New(name, handler), which derive
        /// it from the text by removing Vietnamese diacritics and spaces.
        /// </summary>
        public static ButtonEvent New( string name, string text, Action<ActionArgs> handler)
        {
            return new ButtonEvent()
            {
                Name = name,
                Text = text,
                Action= handler,
            };
        }
        public static ButtonEvent NewText(string text, Action<ActionArgs> action)
        {
            return new ButtonEvent()
            {
                Name = StringUtils.RemoveVietnamese(text).Replace(" ", ""),
                Text = text,
                Action = action,
            };
        }
        /// <summary>
        /// Report-form overload: it fills ActionBC and leaves Action null, for handlers that take
        /// FormBaoCaoArgs.
        /// </summary>
        public static ButtonEvent NewText(string text, Action<FormBaoCaoArgs> action)
        {
            return new ButtonEvent()
            {
                Name = StringUtils.RemoveVietnamese(text).Replace(" ",""),
                Text = text,
                ActionBC = action
            };
        }
        public static ButtonEvent New( string name, Action<ButtonEventContext> handler)
        {
            return new ButtonEvent()
            {
                Name = StringUtils.RemoveVietnamese(name).Replace(" ", ""),
                Text = name,
                Handler = handler,
            };
        }

        /// <summary>
        /// The only factory that sets OnClick and ConfigureButton; configure is optional and stays
        /// null when omitted.
        /// </summary>
        public static ButtonEvent WithClick(string name, string text, EventHandler onClick, Action<System.Windows.Forms.Button> configure = null)
        {
            return new ButtonEvent()
            {
                Name = name,
                Text = text,
                OnClick = onClick,
                ConfigureButton = configure
            };
        }
        public Action<System.Windows.Forms.Button> ConfigureButton { get; set; }
    }
}
