/*
 * Runs each control's reaction when its form switches mode. Handle skips Form controls, then picks
 * a handler by control type: labels get a handler that does nothing, and every other control gets
 * the default handler, which enables or disables it. For the new, view and edit modes, Handle runs
 * the handler and then binds e.drInfo to the control through UIForms. For PrepareSave it skips the
 * handler and reads the control's value back into e. Both handlers are shared static instances
 * with no per-control state.
 */
using System;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class ControlHandlers
    {
        /// <summary>
        /// What a control does when its form enters the new, view or edit mode (DefaultHandler,
        /// LabelHandler).
        /// </summary>
        public interface ControlHandler
        {
            void OnNewItem(Control c, FormEntityEventArgs e);
            void OnViewItem(Control c, FormEntityEventArgs e);
            void OnEditItem(Control c, FormEntityEventArgs e);
        }

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly LabelHandler lblHandler = new LabelHandler();
        private static readonly DefaultHandler defaultHandler = new DefaultHandler();

        /// <summary>
        /// WinForms Label and MetroLabel map to the label handler; every other control, containers
        /// included, maps to the default handler.
        /// </summary>
        private static ControlHandler GetHandler(Control c)
        {
            if (c is System.Windows.Forms.Label || c is MetroFramework.Controls.MetroLabel)
            {
                return lblHandler;
            }
            return defaultHandler;
        }

        public static void Handle(Control c, FormEntityEventArgs e)
        {
            // Nested Form controls are neither enabled, disabled nor bound.
            if (c is Form fo)
                return;

            var handler = GetHandler(c);

            if (handler == null)
            {
                log.Error("No control handler found for {0}", c.Name);
                return;
            }

            // In the three display modes the handler runs before SetSourceToControl, so enabling
            // happens before the value is bound. SetI18n, SetPermission and unknown modes do
            // nothing here.
            switch (e.Mode)
            {
                case FormEntityMode.NewItem:
                    handler.OnNewItem(c, e);
                    UIForms.SetSourceToControl(c, e.drInfo);
                    break;
                case FormEntityMode.ViewItem:
                    handler.OnViewItem(c, e);
                    UIForms.SetSourceToControl(c, e.drInfo);
                    break;
                case FormEntityMode.EditItem:
                    handler.OnEditItem(c, e);
                    UIForms.SetSourceToControl(c, e.drInfo);
                    break;
                case FormEntityMode.PrepareSave:
                    UIForms.GetValueFromControl(c, e);
                    break;
                case FormEntityMode.SetI18n:
                    break;
                case FormEntityMode.SetPermission:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// New and edit modes enable the control, and view mode disables it.
        /// </summary>
        public class DefaultHandler : ControlHandler
        {
            public void OnEditItem(Control c, FormEntityEventArgs e)
            {
                EnableControl(c, true);
            }

            public void OnNewItem(Control c, FormEntityEventArgs e)
            {
                EnableControl(c, true);
            }

            public void OnViewItem(Control c, FormEntityEventArgs e)
            {
                EnableControl(c, false);
            }

            /// <summary>
            /// Several kinds of control are left unchanged, and this check order decides which
            /// ones.
            /// </summary>
            protected void EnableControl(Control ctrl, bool enable)
            {
                // Containers are skipped so their own Enabled flag is never switched, because in
                // WinForms a disabled container also disables its children.
                if (ctrl is GroupBox || ctrl is System.Windows.Forms.Panel)
                    return;
                // A NormalButton whose Kind is set to anything but None keeps its state in every
                // mode.
                var button = ctrl as FontAwesome.Sharp.NormalButton;
                if (button != null && button.Kind != FontAwesome.Sharp.ButtonKind.None)
                {
                    return;
                }
                // The Tag text is lowercased, so "N" and "n" are treated the same way. A null Tag
                // becomes an empty string, which contains neither letter.
                var t = ctrl.Tag == null ? "" : ctrl.Tag.ToString().ToLower();

                // This matches the letters anywhere in the Tag. For example, Tag "Nav" becomes
                // "nav", which contains 'n', so the control is left unchanged. Tag "abc" contains
                // neither letter, so its Enabled is set.
                bool is_button_close_report = t.Contains("n") || t.Contains("l");

                if (is_button_close_report)
                {
                    return;
                }

                ctrl.Enabled = enable;
            }
        }

        /// <summary>
        /// All three methods do nothing, so labels keep their Enabled state; Handle still binds
        /// data to them.
        /// </summary>
        public class LabelHandler : ControlHandler
        {
            public void OnEditItem(Control c, FormEntityEventArgs e)
            {
            }

            public void OnNewItem(Control c, FormEntityEventArgs e)
            {
            }

            public void OnViewItem(Control c, FormEntityEventArgs e)
            {
            }
        }
    }
}
