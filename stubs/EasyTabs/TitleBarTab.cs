// Stand-in for the title-bar tab library's TitleBarTab: one tab of a title-bar tab window. The tab
// hosts its Content form as a non-top-level, borderless child of the window's content area (the
// window's ContentHost control when it has one, else the window itself); the window shows and sizes
// the content of the selected tab. When the content form has closed, the tab raises Closing so the
// window can remove it.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    public class TitleBarTab
    {
        private Form _content;

        public TitleBarTab(Form parent)
        {
            Parent = parent;
            ShowCloseButton = true;
        }

        /// <summary>Raised after the content form has closed; a handler that keeps the tab cancels it.</summary>
        public event CancelEventHandler Closing;

        /// <summary>The title-bar tab window this tab belongs to.</summary>
        public Form Parent { get; }

        /// <summary>Whether this is the window's selected tab (set by the window).</summary>
        public bool Active { get; set; }

        public bool ShowCloseButton { get; set; }

        /// <summary>The tab's caption: the content form's Text.</summary>
        public string Caption
        {
            get => _content?.Text ?? string.Empty;
            set
            {
                if (_content != null) _content.Text = value;
            }
        }

        public Form Content
        {
            get => _content;
            set
            {
                if (_content == value) return;
                if (_content != null) _content.FormClosed -= Content_FormClosed;
                _content = value;
                if (_content == null) return;

                _content.FormClosed += Content_FormClosed;
                _content.TopLevel = false;
                _content.FormBorderStyle = FormBorderStyle.None;
                _content.Visible = Active;
                Control host = ContentHostOf(Parent);
                if (host != null && _content.Parent != host) host.Controls.Add(_content);
            }
        }

        protected virtual void OnClosing(CancelEventArgs e)
        {
            Closing?.Invoke(this, e);
        }

        private void Content_FormClosed(object sender, FormClosedEventArgs e)
        {
            OnClosing(new CancelEventArgs());
        }

        /// <summary>
        /// The control that holds the tabs' content: the window's ContentHost property (public or
        /// not) when it has one, else the window itself.
        /// </summary>
        private static Control ContentHostOf(Form parent)
        {
            if (parent == null) return null;
            PropertyInfo property = parent.GetType().GetProperty("ContentHost",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property != null && typeof(Control).IsAssignableFrom(property.PropertyType))
            {
                if (property.GetValue(parent) is Control host) return host;
            }
            return parent;
        }
    }
}
