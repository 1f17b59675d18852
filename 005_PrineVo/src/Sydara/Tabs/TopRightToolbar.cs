/*
 * Holds a search box hosted on a tool strip, the recent, notification, user and settings buttons,
 * and the settings menu, and raises one event per button or menu item click. Width is managed in
 * two steps: FixedWidth reports the room the non-search items take, and AdjustSearchWidth clamps
 * the search box to the space a caller offers. Any change to the search width or the user name
 * then resizes the control to the strip's preferred width.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Search;
using FontAwesome.Sharp;
using System;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    public partial class TopRightToolbar : UserControl
    {
        /// <summary>
        /// Bounds applied by AdjustSearchWidth; the preferred value is the designer's starting
        /// width for both the search box and its host.
        /// </summary>
        public const int MinimumGlobalSearchWidth = 48;
        public const int PreferredGlobalSearchWidth = 180;
        public const int MaximumGlobalSearchWidth = 240;

        public TopRightToolbar()
        {
            InitializeComponent();
            userToolStrip.Renderer = new NoBorderToolStripRenderer();
            // The strip never overflows (CanOverflow off), but Mono moved a button that did not fit
            // the old width into the hidden overflow, measured narrower there, so it stayed hidden.
            foreach (ToolStripItem item in userToolStrip.Items) item.Overflow = ToolStripItemOverflow.Never;
            UpdateToolbarWidth();
        }

        public event EventHandler RecentOpenClicked;

        public event EventHandler NotificationClicked;

        public event EventHandler UserProfileClicked;

        public event EventHandler SettingsClicked;

        public event EventHandler DatabaseSettingClicked;

        public event EventHandler JobStatusClicked;

        public event EventHandler HelpClicked;

        public event EventHandler LogoutClicked;

        public event EventHandler ExitClicked;

        /// <summary>
        /// The user button shows its text, so a longer name widens the strip and the setter resizes
        /// the control.
        /// </summary>
        public string UserName
        {
            get => userButton.Text;
            set
            {
                userButton.Text = value;
                UpdateToolbarWidth();
            }
        }

        public ToolStripItem NotificationAnchor => notificationButton;

        /// <summary>
        /// Preferred strip width minus the search host, floored at zero. If the strip prefers 468
        /// px and the search host is 180 px, 288 px is left for the other buttons and the search
        /// margins.
        /// </summary>
        public int FixedWidth => Math.Max(0, userToolStrip.PreferredSize.Width - searchHost.Width);


        /// <summary>
        /// Null items are skipped; items go into the recent drop-down, so the strip width does not
        /// change.
        /// </summary>
        public void AddRecentOpenItem(ToolStripItem item)
        {
            if (item == null)
                return;
            recentOpenButton.DropDownItems.Add(item);
        }

        public void FocusSearch()
        {
            searchBox.FocusSearch();
        }

        public void AdjustSearchWidth(int availableWidth)
        {
            // Clamped to 48–240: an offer of 500 gives 240, 30 gives 48, and 200 stays 200.
            var targetWidth = Math.Max(MinimumGlobalSearchWidth, Math.Min(MaximumGlobalSearchWidth, availableWidth));
            if (searchHost.Width == targetWidth)
                return;

            // The host has AutoSize off, so the host and the hosted box are both set to the same
            // width for the box to fill it.
            searchHost.Width = targetWidth;
            searchBox.Width = targetWidth;
            UpdateToolbarWidth();
        }

        public void UpdateToolbarWidth()
        {
            // Layout runs first so PreferredSize reflects the new search width or user name. A
            // preferred width of zero or less is ignored, and a width equal to the control's
            // current width returns early.
            userToolStrip.PerformLayout();
            var preferredWidth = userToolStrip.PreferredSize.Width;
            if (preferredWidth <= 0 || Width == preferredWidth)
                return;

            userToolStrip.Width = preferredWidth;
            Width = preferredWidth;
        }

        private void recentOpenButton_Click(object sender, EventArgs e)
        {
            RecentOpenClicked?.Invoke(this, EventArgs.Empty);
        }

        private void notificationButton_Click(object sender, EventArgs e)
        {
            NotificationClicked?.Invoke(this, EventArgs.Empty);
        }

        private void userButton_Click(object sender, EventArgs e)
        {
            UserProfileClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The same event as the user button, so subscribers cannot tell which of the two was
        /// clicked.
        /// </summary>
        private void miMyProfile_Click(object sender, EventArgs e)
        {
            UserProfileClicked?.Invoke(this, EventArgs.Empty);
        }

        private void miSettings_Click(object sender, EventArgs e)
        {
            SettingsClicked?.Invoke(this, EventArgs.Empty);
        }

        private void miDatabase_Click(object sender, EventArgs e)
        {
            DatabaseSettingClicked?.Invoke(this, EventArgs.Empty);
        }

        private void miJobStatus_Click(object sender, EventArgs e)
        {
            JobStatusClicked?.Invoke(this, EventArgs.Empty);
        }

        private void miHelp_Click(object sender, EventArgs e)
        {
            HelpClicked?.Invoke(this, EventArgs.Empty);
        }

        private void miLogout_Click(object sender, EventArgs e)
        {
            LogoutClicked?.Invoke(this, EventArgs.Empty);
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            // The sender is always this toolbar, and nothing is raised when no handler is
            // attached.
            ExitClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
