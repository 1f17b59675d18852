/*
 * Shows a borderless, half-opaque window with a spinning progress indicator. Given an owner form,
 * it sizes itself over that form and centres the indicator. It then follows the owner through
 * event handlers, hiding while the owner is minimised, coming back on top when the owner is
 * activated or resized, and closing when the owner closes.
 */
using System;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public partial class WaitForm : Form
    {
        public Form Main { get; set; }

        public WaitForm(Form frm = null)
        {
            InitializeComponent();
            // Main is still unset at this point, so with no form passed it stays null and the
            // window keeps the designer's centre-screen placement.
            Main = frm ?? Main;
            if (Main != null)
            {
                WindowState = FormWindowState.Normal;
                StartPosition = FormStartPosition.Manual;
                int w = proIndicator.Width;
                int h = proIndicator.Height;
                Top = Main.Top + 35;
                Left = Main.Left;
                Width = Main.Width;
                Height = Main.Height - 10;
                proIndicator.Width = w;
                proIndicator.Height = h;
                // Centres the indicator in the new client area: over an 800×600 owner the client
                // is 800×590, so the indicator (121 wide and tall) lands at (339, 234).
                proIndicator.Left = (ClientSize.Width - proIndicator.Width) / 2;
                proIndicator.Top = (ClientSize.Height - proIndicator.Height) / 2;
                Main.Activated += Frm_LostFocus;
                Main.Resize += Frm_LostFocus;
                Main.FormClosed += Main_FormClosed;
            }

            proIndicator.Start();
        }

        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            if(Main != null)
            {
                try
                {
                    Close();
                }
                catch (Exception ex)
                {
                    Views.Msg.LogError(ex);

                }
            }
        }

        private void Frm_LostFocus(object sender, EventArgs e)
        {
            Form frm = Main;
            if (frm != null)
            {
                try
                {
                    // Invoke runs the show or hide on this window's UI thread.
                    Invoke(new MethodInvoker(() =>
                    {
                        if (frm.WindowState == FormWindowState.Minimized)
                        {
                            Hide();
                        }
                        else
                        {
                            TopLevel = true;
                            if (!Visible) Show();
                            Activate();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Views.Msg.LogError(ex);

                }
            }
        }
        private void FrmProgressIndicator_Load(object sender, EventArgs e)
        {

        }

        private void FrmProgressIndicator_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
