/*
 * Hosts other forms as pages of a NeoTabWindow inside one window. AddTab embeds a form as a
 * non-top-level child of a tab page keyed by its title, or by FullText for SydaraFormChungTu, and
 * reuses a page that already has that title. For new pages it hooks FormClosed to remove the page
 * and to close this window once no pages remain. TabPageRemoved disposes the page's first control,
 * and SelectedIndexChanged lets a SydaraFormBangKe react when its page is chosen. DockFull decides
 * whether each AddTab maximizes this window.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo.Forms;
using NeoTabControlLibrary;
using NeoTabControlLibrary.Renderer.VS2010;

namespace PrineVo
{
    public class FrmMdiTabs : Form
    {
        private NeoTabWindow tabMain;
        /// <summary>
        /// The constructor's full parameter defaults to true and always overwrites this
        /// initializer; AddTab reads the value on every call.
        /// </summary>
        public bool DockFull { get; set; } = false;
        private IContainer components = null;

        public FrmMdiTabs(bool full = true)
        {
            InitializeComponent();
            DockFull = full;
            var r = new VS2010LikeRenderer();
            tabMain.Renderer = r;
            Text = AppTypes.AppFullTitle;
            BackColor = Color.FromArgb(41, 57, 85);
            tabMain.BackColor = BackColor;
        }

        /// <summary>
        ///     Thêm form vào tabcontrol
        /// </summary>
        public DialogResult AddTab(Form form)
        {
            // An embedded MetroForm has its shadow turned off.
            if (form is MetroFramework.Forms.MetroForm) ((MetroFramework.Forms.MetroForm) form).ShadowType = MetroFramework.Forms.MetroFormShadowType.None;
            var title = form.Text;
            if (form is SydaraFormChungTu) title = ((SydaraFormChungTu) form).FullText;
            NeoTabPage tabPage = null;
            // The match is exact and case-sensitive; the first page whose Text equals the title is
            // reused, so two forms titled "X" share one page.
            foreach (NeoTabPage page in tabMain.TabPages)
                if (page.Text.Equals(title))
                {
                    tabPage = page;
                    break;
                }

            var existed = tabPage != null;
            if (tabPage == null)
            {
                tabPage = new NeoTabPage
                {
                    BackColor = Color.Transparent,
                    Name = form.Name,
                    Text = title,
                    ToolTipText = form.Text
                };

                tabMain.Controls.Add(tabPage);
                // Only forms placed on a new page get this handler; a form put on a reused page
                // does not.
                form.FormClosed +=
                    (s, e) =>
                    {
                        try
                        {
                            if (form.Parent != null)
                            {
                                tabMain.Controls.Remove(form.Parent);
                                form.Parent.Dispose();
                            }

                            if (form.IsDisposed)
                            {
                                form.Dispose();
                                form = null;
                            }
                        }
                        catch (Exception ex)
                        {
                            Views.Msg.LogError(ex);
                        }

                        try
                        {
                            // Closing the form on the last remaining page closes and disposes this
                            // window.
                            if (tabMain.TabPages.Count <= 0)
                            {
                                Close();
                                Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            Views.Msg.LogError(ex);
                        }

                        GC.Collect();
                    };
            }

            tabPage.Dock = DockStyle.Fill;
            try
            {
                // WinForms rejects a top-level form as a child control, so TopLevel must be false
                // before Parent is set.
                form.TopLevel = false;
                form.Parent = tabPage;
                form.WindowState = FormWindowState.Maximized;
                // Setting Parent already places the form in the page's Controls; this Add only
                // runs for new pages.
                if (!existed) tabPage.Controls.Add(form);
            }
            catch (Exception exception)
            {
                throw exception;
            }

            // Index 0 brings the page to the front of tabMain's z-order.
            tabMain.Controls.SetChildIndex(tabPage, 0);
            tabPage.Visible = true;
            try
            {
                tabMain.OnNavigateTabPage(tabMain.TabPages.IndexOf(tabPage));
                tabMain.Invalidate();
            }
            catch (Exception ex)
            {
                Views.Msg.LogError(ex);
            }

            if (this.DockFull)
            {
                this.WindowState = FormWindowState.Maximized;
            }
            Show();
            Activate();
            Focus();

            form.Dock = DockStyle.Fill;
            form.Show();
            form.Activate();
            form.Focus();
            // The form's Text is reset to the page key, so a SydaraFormChungTu shows its FullText.
            form.Text = title;
            tabMain.RebuildSmartButtons();

            return DialogResult.OK;
        }

        private void tabMain_TabPageRemoved(object sender, TabPageRemovedEventArgs e)
        {
            // The window is minimized as soon as the last page is removed.
            if (tabMain.TabPages.Count <= 0) WindowState = FormWindowState.Minimized;
            try
            {
                // The first control is taken to be the embedded form; an empty page throws here,
                // and the exception is logged.
                var containerControl = e.TabPage.Controls[0];
                containerControl.Dispose();
                containerControl = null;
                e.TabPage.Controls.Clear();
                e.TabPage.Dispose();
                GC.Collect();
            }
            catch (Exception ex)
            {
                Views.Msg.LogError(ex);
            }
        }
        private void tabMain_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // Lets a SydaraFormBangKe refresh itself when its tab is reselected.
            var control = e.TabPage.Controls[0];
            if (control is SydaraFormBangKe && !control.IsDisposed)
            {
                var form = (SydaraFormBangKe)control;
                form.OnSelectedForm();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            tabMain = new NeoTabWindow();
            ((ISupportInitialize) tabMain).BeginInit();
            SuspendLayout();
            // 
            // tabMain
            // 
            tabMain.Dock = DockStyle.Fill;
            tabMain.Location = new Point(0, 0);
            tabMain.Name = "tabMain";
            tabMain.RendererName = "VS2010LikeRenderer";
            tabMain.Size = new Size(1033, 503);
            tabMain.TabIndex = 0;
            tabMain.TabStop = false;
            tabMain.SelectedIndexChanged += tabMain_SelectedIndexChanged;
            tabMain.TabPageRemoved += tabMain_TabPageRemoved;
            // 
            // FrmMdiTabs
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1033, 503);
            Controls.Add(tabMain);
            Icon = Properties.Resources.logo;
            Name = "FrmMdiTabs";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Phần mềm quản lý Sydara";
            ((ISupportInitialize) tabMain).EndInit();
            ResumeLayout(false);
        }
    }
}
