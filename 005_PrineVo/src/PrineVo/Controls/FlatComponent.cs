/*
 * Hooks MouseDown on a chosen control so that a press releases mouse capture and sends a fixed
 * message, through user32, to a host form's window. The host form comes from a constructor
 * argument or, when MainControl is set, from FindForm once that control's handle exists.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace PrineVo.Controls
{
    [ToolboxItem(false)]
    public class FlatComponent : Component
    {
        private Control mainControl;
        private Form formHost;

        [DllImportAttribute("user32.DLL", EntryPoint = "ReleaseCapture")]
        private static extern void ReleaseCapture();

        [DllImportAttribute("user32.DLL", EntryPoint = "SendMessage")]
        private static extern void SendMessage(System.IntPtr hWnd,
         int wMsg, int wParam, int lParam);

        public FlatComponent()
        {
        }

        /// <summary>
        /// Adding itself to the container ties its lifetime to that container.
        /// </summary>
        public FlatComponent(IContainer container) => container.Add(this);

        public FlatComponent(Control _dragControl, Form _targetForm)
        {
            formHost = _targetForm;
            mainControl = _dragControl;
            mainControl.MouseDown += MainControl_MouseDown;
        }
        public FlatComponent(Control _dragControl, Form _targetForm, IContainer container)
        {
            container.Add(this);
            formHost = _targetForm;
            mainControl = _dragControl;
            mainControl.MouseDown += MainControl_MouseDown;
        }

        [Category("Sydara")]
        public Control MainControl
        {
            get => mainControl;
            set
            {
                // Assigning null stores it and returns without attaching handlers or changing
                // formHost.
                mainControl = value;

                if (mainControl == null)
                    return;

                mainControl.HandleCreated += MainControl_HandleCreated;
                mainControl.MouseDown += MainControl_MouseDown;

                // HandleCreated will not fire for a handle that already exists, so the form is
                // looked up at once.
                if (mainControl.IsHandleCreated)
                    MainControl_HandleCreated(mainControl, System.EventArgs.Empty);
            }
        }
        private void MainControl_HandleCreated(object sender, System.EventArgs e)
        {
            // In the designer the host form is left unresolved.
            if (DesignMode)
                return;

            formHost = mainControl.FindForm();
        }
        private void MainControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Capture is released before the message is sent. formHost must already be set by the
            // time of a press.
            ReleaseCapture();
            SendMessage(formHost.Handle, 0x112, 0xf012, 0);
        }
    }
}
