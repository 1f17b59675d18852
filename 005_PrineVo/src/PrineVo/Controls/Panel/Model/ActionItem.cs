/*
 * Describes one clickable entry shown on a screen: a Name that serves as its key, a display Text,
 * an optional image and module type, and either a click callback or a form factory. Each Of
 * overload fills only the fields for one kind of entry. Title sets Text afterwards and returns the
 * same instance, so calls can be chained.
 */
using System;
using System.Windows.Forms;

namespace PrineVo.Controls.Panel.Model
{
    public class ActionItem
    {
        public static readonly ActionItem Empty = new ActionItem();

        public string Name { get; set; }
        public string Text { get; set; }
        public Action<object> OnClick { get; set; }
        /// <summary>
        /// Only this class, its subclasses or Of(string, Func&lt;Form&gt;) can set this.
        /// </summary>
        public Func<Form> OnForm { get; protected set; }
        public System.Drawing.Image Image;
        public SydaraModType ModuleType = SydaraModType.None;
        public ActionItem()
        {
        }

        public static ActionItem Of(SydaraModType mod, string title)
        {
            return new ActionItem() { Name = mod.ToString(), Text = title, ModuleType = mod };
        }
        public static ActionItem Of(string name, string title)
        {
            return new ActionItem() { Name = name, Text = title };
        }

        public static ActionItem Of(string name, Action<object> onClick)
        {
            return new ActionItem() { Name = name, OnClick = onClick };
        }

        public static ActionItem Of(string name, Func<Form> onForm)
        {
            return new ActionItem() { Name = name, OnForm = onForm };
        }

        public ActionItem Title(string title)
        {
            this.Text = title;
            return this;
        }
    }
}
