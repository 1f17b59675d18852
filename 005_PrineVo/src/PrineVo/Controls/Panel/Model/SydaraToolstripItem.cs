/*
 * Extends ActionItem into a tool strip entry that can carry a caption Label and, instead of a
 * single action, named sub-actions and sub-forms that open as a drop-down menu. ChildImage is the
 * icon shown next to every sub-entry. The constructors set either OnClick or OnForm, and the
 * fluent methods return the same instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PrineVo.Controls.Panel.Model
{
    public class SydaraToolstripItem : ActionItem
    {
        public static readonly SydaraToolstripItem ItemEmpty = new SydaraToolstripItem();

        /// <summary>
        /// Keyed by the menu text shown for each sub-entry.
        /// </summary>
        public IDictionary<string, Action<object>> Actions { get; set; } = new Dictionary<string, Action<object>>();
        public IDictionary<string, Func<Form>> ActionForms { get; set; } = new Dictionary<string, Func<Form>>();
        public string Label { get; set; }
        public Image ChildImage = null;
        public SydaraToolstripItem()
        {
        }
        public SydaraToolstripItem(string name, Action<object> action)
        {
            this.Name = name;
            this.OnClick = action;
        }

        public SydaraToolstripItem(string name, Func<Form> action)
        {
            this.Name = name;
            this.OnForm = action;
        }

        public SydaraToolstripItem SubImage(Image image)
        {
            this.ChildImage = image;
            return this;
        }

        /// <summary>
        /// Reusing a text replaces the earlier action for it.
        /// </summary>
        public SydaraToolstripItem AddSubAction(String text, Action<object> action)
        {
            this.Actions[text] = action;
            return this;
        }
        public SydaraToolstripItem AddSubForm(String text, Func<Form> action)
        {
            this.ActionForms[text] = action;
            return this;
        }
    }
}
