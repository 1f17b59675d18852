/*
 * Shows a borderless, owner-drawn popup listing the latest entity and login notifications in two
 * tabs, fetched page by page from SysNotifyService. Opening the popup places it under an anchor
 * item, installs an application-wide mouse filter and force-loads the active tab. Switching tabs
 * shows that tab's cached list at once and fetches it only if it has not loaded yet. Both tab
 * loads share one cancellation source, so starting one cancels any load still running. Every state
 * change ends in RefreshListItems, which rebuilds the list from the shared fields. The popup
 * closes on Escape, on losing activation, on any click outside its bounds, and after a
 * notification row is clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using NLog;

namespace PrineVo.Notifications
{
    public class NotificationPopupForm : Form, IMessageFilter
    {
        private static readonly Logger Log = LogManager.GetLogger("NotificationPopup");

        /// <summary>
        /// Win32 mouse-down message ids for the client and non-client areas. PreFilterMessage
        /// watches them to detect clicks outside the popup.
        /// </summary>
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;
        private const int WmNcLButtonDown = 0xA1;
        private const int WmNcRButtonDown = 0xA4;

        private const int TabEntity = 0;
        private const int TabLogin = 1;
        /// <summary>
        /// Page size for every fetch. A page that returns fewer items than this marks the tab as
        /// having no more pages. It is also used as the bell icon's pixel size in
        /// InitializeComponent, so changing it resizes the icon.
        /// </summary>
        private const int PageSize = 20;
        /// <summary>
        /// Shared by both tabs: only one "load more" request can run at a time, whichever tab
        /// started it.
        /// </summary>
        private bool isLoadingMore = false;
        private bool isEntityLoading;
        private bool isLoginLoading;
        /// <summary>
        /// True only after a fetch for that tab succeeded in the current showing. ShowPopup clears
        /// both flags, and a failed or cancelled fetch leaves them false, so the next switch to
        /// that tab fetches again.
        /// </summary>
        private bool isEntityLoaded;
        private bool isLoginLoaded;
        /// <summary>
        /// Null when the tab has no error. When set, RefreshListItems shows it as a clickable retry
        /// row instead of the list.
        /// </summary>
        private string entityErrorMessage;
        private string loginErrorMessage;
        private bool messageFilterInstalled;
        /// <summary>
        /// Owned by whichever tab load started last. CancelReload swaps it out before a new load
        /// replaces it.
        /// </summary>
        private CancellationTokenSource reloadCts;

        // Cached Fonts & Pens
        private static readonly Font TabFont = new Font("Segoe UI", 10.5f, FontStyle.Bold);
        /// <summary>
        /// Static and shared by every popup instance, so these objects are created once rather than
        /// on each paint.
        /// </summary>
        private static readonly Font ItemTitleFont = new Font("Segoe UI", 10.0f);
        private static readonly Font ItemSubFont = new Font("Segoe UI", 9.0f);
        private static readonly Font StatusFont = new Font("Segoe UI", 10.0f);

        private static readonly Pen BorderPen = new Pen(Color.FromArgb(229, 231, 235), 1f);
        private static readonly Pen SeparatorPen = new Pen(Color.FromArgb(243, 244, 246), 1f);
        private static readonly Pen ActiveTabPen = new Pen(Color.FromArgb(16, 185, 129), 3f);
        private static readonly Pen CircleGreenPen = new Pen(Color.FromArgb(16, 185, 129), 1.25f);
        private static readonly Pen CircleBluePen = new Pen(Color.FromArgb(59, 130, 246), 1.25f);
        private static readonly Pen CircleRedPen = new Pen(Color.FromArgb(239, 68, 68), 1.25f);
        private static readonly Pen CircleAmberPen = new Pen(Color.FromArgb(245, 158, 11), 1.25f);
        private static readonly Pen CircleGrayPen = new Pen(Color.FromArgb(156, 163, 175), 1.25f);

        // Cached Brushs & Colors
        private static readonly SolidBrush WhiteBrush = new SolidBrush(Color.White);
        private static readonly SolidBrush HoverBrush = new SolidBrush(Color.FromArgb(249, 250, 251));
        private static readonly Color TextPrimary = Color.FromArgb(31, 41, 55);
        private static readonly Color TextMuted = Color.FromArgb(156, 163, 175);
        private static readonly Color TextGreen = Color.FromArgb(16, 185, 129);
        private static readonly Color TextTabInactive = Color.FromArgb(107, 114, 128);
        private static readonly Color ColorBlue = Color.FromArgb(59, 130, 246);
        private static readonly Color ColorRed = Color.FromArgb(239, 68, 68);
        private static readonly Color ColorAmber = Color.FromArgb(245, 158, 11);

        // Icon cache
        private static readonly Dictionary<(FontAwesome.Sharp.IconChar, int, int), Bitmap> IconCache = new Dictionary<(FontAwesome.Sharp.IconChar, int, int), Bitmap>();

        /// <summary>
        /// Returns a rendered icon bitmap, creating it only on the first request for an icon,
        /// colour and size combination. The key stores the colour as its ARGB integer. The cached
        /// bitmap is handed to every caller, so callers must draw it without disposing it.
        /// </summary>
        private static Bitmap GetIconBitmap(FontAwesome.Sharp.IconChar icon, Color color, int size)
        {
            var key = (icon, color.ToArgb(), size);
            if (!IconCache.TryGetValue(key, out Bitmap bmp) || bmp == null)
            {
                bmp = FontAwesome.Sharp.FormsIconHelper.ToBitmap(icon, color, size);
                IconCache[key] = bmp;
            }
            return bmp;
        }

        // UI Components
        private Panel pnlHeader;
        private Label lblHeaderTitle;
        private FontAwesome.Sharp.IconPictureBox iconHeaderBell;

        private Panel pnlTabs;
        /// <summary>
        /// Holds TabEntity or TabLogin. Every per-tab field below is picked by comparing against
        /// this value.
        /// </summary>
        private int selectedTab = TabEntity;
        /// <summary>
        /// Only used to avoid resetting the cursor on every mouse move. It is not read by the tab
        /// painting.
        /// </summary>
        private int hoveredTabIndex = -1;

        private NotificationListBox notificationList;

        // Data State
        private readonly List<SysNotifyItem> entityNotifications = new List<SysNotifyItem>();
        private readonly List<SysNotifyItem> loginNotifications = new List<SysNotifyItem>();

        private bool entityCanLoadMore = true;
        private bool loginCanLoadMore = true;

        /// <summary>
        /// Index into notificationList.Items, or -1. RefreshListItems resets it because rebuilding
        /// the list changes every index.
        /// </summary>
        private int hoveredItemIndex = -1;

        /// <summary>
        /// Double buffering covers only the form's own painting. The list control handles its own
        /// background in NotificationListBox.WndProc.
        /// </summary>
        public NotificationPopupForm()
        {
            InitializeComponent();

            // Enable double buffering
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.DoubleBuffer, true);

            // Subscribe to the custom scrolled event
            notificationList.Scrolled += (s, e) => CheckAutoLoadMore();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draw main border
            e.Graphics.DrawRectangle(BorderPen, 0, 0, Width - 1, Height - 1);
        }

        private void PnlHeader_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(BorderPen, 0, pnlHeader.Height - 1, pnlHeader.Width, pnlHeader.Height - 1);
        }

        /// <summary>
        /// Splits the strip into two halves. The right half takes the remainder, so a 421-pixel
        /// strip gives 210 and 211. The full-width bottom line is drawn first, so the active tab's
        /// thicker underline paints over it.
        /// </summary>
        private void PnlTabs_Paint(object sender, PaintEventArgs e)
    {
        var g = e.Graphics;
        g.SmoothingMode = SmoothingMode.AntiAlias;

        int w = pnlTabs.Width / 2;
        var leftRect = new Rectangle(0, 0, w, pnlTabs.Height);
        var rightRect = new Rectangle(w, 0, pnlTabs.Width - w, pnlTabs.Height);

        // Draw tab bottom border
        g.DrawLine(BorderPen, 0, pnlTabs.Height - 1, pnlTabs.Width, pnlTabs.Height - 1);

        DrawTab(g, leftRect, "ENTITY", selectedTab == TabEntity);
        DrawTab(g, rightRect, "LOGIN", selectedTab == TabLogin);
    }

    /// <summary>
    /// Draws the title centred in its half. The 3-pixel green underline on the bottom pixel row
    /// marks the selected tab.
    /// </summary>
    private void DrawTab(Graphics g, Rectangle bounds, string title, bool isSelected)
    {
        var color = isSelected ? TextGreen : TextTabInactive;

        TextRenderer.DrawText(g, title, TabFont, bounds, color,
            TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

        if (isSelected)
        {
            // Thicker underline for the active tab
            g.DrawLine(ActiveTabPen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
        }
    }

        /// <summary>
        /// Uses the same half-width split as PnlTabs_Paint, so the clicked half matches the drawn
        /// tab. The list is rebuilt first, so the new tab's cached items or status appear at once.
        /// LoadActiveTabAsync then returns without fetching if the tab has already loaded.
        /// </summary>
        private void PnlTabs_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            int clickedIndex = e.X < (pnlTabs.Width / 2) ? TabEntity : TabLogin;
            if (selectedTab != clickedIndex)
            {
                selectedTab = clickedIndex;
                pnlTabs.Invalidate();
                RefreshListItems();
                LoadActiveTabAsync();
            }
        }

        /// <summary>
        /// The cursor is set only when the hovered half changes. Both halves use a hand cursor, and
        /// MouseLeave restores the default.
        /// </summary>
        private void PnlTabs_MouseMove(object sender, MouseEventArgs e)
        {
            int hoverIndex = e.X < (pnlTabs.Width / 2) ? TabEntity : TabLogin;
            if (hoveredTabIndex != hoverIndex)
            {
                hoveredTabIndex = hoverIndex;
                pnlTabs.Cursor = Cursors.Hand;
            }
        }

        private void PnlTabs_MouseLeave(object sender, EventArgs e)
        {
            hoveredTabIndex = -1;
            pnlTabs.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Atomically takes the current source and clears the field, so a source is cancelled and
        /// disposed only once even if two calls overlap. The load that owned it sees its token
        /// cancelled and returns without touching the lists. Exceptions from cancelling or
        /// disposing are swallowed.
        /// </summary>
        private void CancelReload()
        {
            var oldCts = Interlocked.Exchange(ref reloadCts, null);
            if (oldCts != null)
            {
                try
                {
                    if (!oldCts.IsCancellationRequested)
                    {
                        oldCts.Cancel();
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (Exception)
                {
                }
                finally
                {
                    try { oldCts.Dispose(); } catch { }
                }
            }
        }

        /// <summary>
        /// Example: with a 1920-wide working area and a 420-wide popup, an anchor whose right edge
        /// is at 1915 gives x = 1495. That is clamped to 1920 - 420 - 8 = 1492, so the popup keeps
        /// an 8-pixel margin. Without an anchor, the popup sits 100 pixels in from the primary
        /// screen's right edge, 50 pixels from the top.
        /// </summary>
        public void ShowPopup(IWin32Window owner, ToolStripItem anchorItem)
        {
            if (anchorItem != null && anchorItem.Owner != null)
            {
                // anchorItem.Bounds is in the coordinate space of anchorItem.Owner, not the menu strip itself.
                // Must use anchorItem.Owner.RectangleToScreen for correct screen coordinates.
                var screenRect = anchorItem.Owner.RectangleToScreen(anchorItem.Bounds);
                int x = screenRect.Right - Width;
                int y = screenRect.Bottom + 2;

                // Keep within working area boundaries
                var screenBounds = Screen.FromControl(anchorItem.Owner).WorkingArea;
                x = Math.Max(screenBounds.Left + 8, Math.Min(x, screenBounds.Right - Width - 8));
                y = Math.Max(screenBounds.Top + 8, Math.Min(y, screenBounds.Bottom - Height - 8));

                Location = new Point(x, y);
            }
            else
            {
                // Default to top right if no anchor
                var screenBounds = Screen.PrimaryScreen.WorkingArea;
                Location = new Point(screenBounds.Right - Width - 100, 50);
            }

            // The filter is installed before Show, so clicks elsewhere in the application close
            // the popup as soon as it appears.
            InstallMessageFilter();
            Show(owner);

            // Force reload of the active tab list
            isEntityLoaded = false;
            isLoginLoaded = false;
            LoadActiveTabAsync(forceReload: true);
        }

        /// <summary>
        /// Dispatches on the tab selected at call time. The awaited loaders catch their own
        /// failures, so nothing escapes this async void method in normal operation.
        /// </summary>
        private async void LoadActiveTabAsync(bool forceReload = false)
        {
            if (selectedTab == TabEntity)
            {
                await LoadEntityDataAsync(forceReload);
            }
            else
            {
                await LoadLoginDataAsync(forceReload);
            }
        }

        /// <summary>
        /// A call made while this tab is already loading is dropped, even a forced reload. A
        /// non-forced call after a successful load is a no-op. Otherwise any running load of either
        /// tab is cancelled, and this load becomes the owner of reloadCts.
        /// </summary>
        private async Task LoadEntityDataAsync(bool forceReload = false)
        {
            if (isEntityLoading) return;
            if (isEntityLoaded && !forceReload) return;

            CancelReload();
            var cts = new CancellationTokenSource();
            reloadCts = cts;
            var ct = cts.Token;

            isEntityLoading = true;
            entityErrorMessage = null;

            // Only a forced reload empties the list first. Otherwise the old items stay in memory
            // while the loading status row is shown.
            if (forceReload)
            {
                entityNotifications.Clear();
                entityCanLoadMore = true;
            }

            // The loading flag is already set, so this rebuild shows the spinner status row
            // instead of the items.
            RefreshListItems();

            try
            {
                // Null before-time and before-id request the newest page.
                var result = await SysNotifyService.ListLatestEntityNotificationsAsync(null, null, PageSize, ct);
                // If another load cancelled this one after the fetch finished, the result is
                // discarded and no refresh is posted. The newer load rebuilds the list itself.
                if (ct.IsCancellationRequested) return;

                entityNotifications.Clear();
                entityNotifications.AddRange(result);
                // Example: 20 results keep the footer row; 19 results mean the end was reached,
                // and no footer is added.
                entityCanLoadMore = result.Count >= PageSize;
                isEntityLoaded = true;
            }
            catch (OperationCanceledException)
            {
                // Suppress cancellation exception
                return;
            }
            catch (Exception ex)
            {
                // A failure after cancellation is ignored. Only failures of the current load set
                // the error row and log the message.
                if (!ct.IsCancellationRequested)
                {
                    entityErrorMessage = "Không thể tải thông báo thực thể.";
                    Log.Error("Failed to load entity notifications: {0}", ex.Message);
                }
            }
            finally
            {
                // Cleared in finally, so a cancelled or failed load never leaves the tab stuck in
                // the loading state.
                isEntityLoading = false;
            }

            // The rebuild is posted back to the UI thread. BeginInvoke needs a live handle.
            if (!IsDisposed && IsHandleCreated)
            {
                BeginInvoke(new Action(() =>
                {
                    RefreshListItems();
                }));
            }
        }

        /// <summary>
        /// Mirrors LoadEntityDataAsync for the login list and its own flags, sharing reloadCts, so
        /// loading one tab cancels the other tab's load.
        /// </summary>
        private async Task LoadLoginDataAsync(bool forceReload = false)
        {
            if (isLoginLoading) return;
            if (isLoginLoaded && !forceReload) return;

            CancelReload();
            var cts = new CancellationTokenSource();
            reloadCts = cts;
            var ct = cts.Token;

            isLoginLoading = true;
            loginErrorMessage = null;

            if (forceReload)
            {
                loginNotifications.Clear();
                loginCanLoadMore = true;
            }

            RefreshListItems();

            try
            {
                var result = await SysNotifyService.ListLatestLoginNotificationsAsync(null, null, PageSize, ct);
                if (ct.IsCancellationRequested) return;

                loginNotifications.Clear();
                loginNotifications.AddRange(result);
                loginCanLoadMore = result.Count >= PageSize;
                isLoginLoaded = true;
            }
            catch (OperationCanceledException)
            {
                // Suppress cancellation exception
                return;
            }
            catch (Exception ex)
            {
                if (!ct.IsCancellationRequested)
                {
                    loginErrorMessage = "Không thể tải thông báo đăng nhập.";
                    Log.Error("Failed to load login notifications: {0}", ex.Message);
                }
            }
            finally
            {
                isLoginLoading = false;
            }

            if (!IsDisposed && IsHandleCreated)
            {
                BeginInvoke(new Action(() =>
                {
                    RefreshListItems();
                }));
            }
        }

        /// <summary>
        /// Fetches the next page for the current tab and appends it. It is started by a footer
        /// click or by CheckAutoLoadMore. It exits if a full load or another page fetch is running,
        /// or if the tab has no more pages. This fetch is not tied to reloadCts, so tab loads do
        /// not cancel it.
        /// </summary>
        public async void LoadMoreAsync()
        {
            bool isCurrentLoading = selectedTab == TabEntity ? isEntityLoading : isLoginLoading;
            if (isCurrentLoading || isLoadingMore) return;

            bool canLoad = selectedTab == TabEntity ? entityCanLoadMore : loginCanLoadMore;
            if (!canLoad) return;

            isLoadingMore = true;

            // Update footer item state
            int lastIndex = notificationList.Items.Count - 1;
            if (lastIndex >= 0 && notificationList.Items[lastIndex] is LoadMoreItem loadItem)
            {
                loadItem.IsLoading = true;
                try { notificationList.Invalidate(notificationList.GetItemRectangle(lastIndex)); } catch { }
            }

            // The tab is captured before awaiting. The result is stored in that tab's list even if
            // the user switches tabs meanwhile.
            int currentTab = selectedTab;
            try
            {
                if (currentTab == TabEntity)
                {
                    // Keyset paging from the oldest item shown: its raw creation time, falling
                    // back to the display time, plus its id. An empty list sends nulls, which
                    // request the newest page.
                    var last = entityNotifications.LastOrDefault();
                    var beforeTime = last?.RawCreatedTime ?? last?.CreatedTime;
                    long? beforeId = last?.Id;

                    var newItems = await SysNotifyService.ListLatestEntityNotificationsAsync(
                        beforeTime, beforeId, PageSize);

                    var existingIds = new HashSet<long>(entityNotifications.Select(x => x.Id));
                    // HashSet.Add returns false for ids already present, so rows repeated across
                    // page boundaries, or within the page, are skipped.
                    var toAdd = newItems.Where(x => existingIds.Add(x.Id)).ToList();
                    entityNotifications.AddRange(toAdd);
                    // Based on the raw page size, not on how many rows survived de-duplication.
                    entityCanLoadMore = newItems.Count >= PageSize;
                }
                else
                {
                    var last = loginNotifications.LastOrDefault();
                    var beforeTime = last?.RawCreatedTime ?? last?.CreatedTime;
                    long? beforeId = last?.Id;

                    var newItems = await SysNotifyService.ListLatestLoginNotificationsAsync(
                        beforeTime, beforeId, PageSize);

                    var existingIds = new HashSet<long>(loginNotifications.Select(x => x.Id));
                    var toAdd = newItems.Where(x => existingIds.Add(x.Id)).ToList();
                    loginNotifications.AddRange(toAdd);
                    loginCanLoadMore = newItems.Count >= PageSize;
                }
            }
            catch (Exception ex)
            {
                // On failure the list and the can-load-more flag are left unchanged, so the footer
                // stays and can be clicked again.
                Log.Error("LoadMore failed: {0}", ex.Message);
            }
            finally
            {
                isLoadingMore = false;
            }

            if (!IsDisposed && IsHandleCreated)
            {
                BeginInvoke(new Action(() =>
                {
                    // If the user switched tabs, the visible list is not rebuilt here. The new
                    // data shows when that tab is selected again.
                    if (selectedTab != currentTab) return;
                    // The scroll position is kept across the rebuild, so appending a page does not
                    // jump the view back to the top.
                    int oldTop = notificationList.TopIndex;
                    RefreshListItems();
                    if (oldTop < notificationList.Items.Count)
                    {
                        try { notificationList.TopIndex = oldTop; } catch { }
                    }
                }));
            }
        }

        /// <summary>
        /// Runs after every scroll or wheel message from the list. It triggers a page fetch when
        /// the last visible row is within two rows of the end.
        /// </summary>
        private void CheckAutoLoadMore()
        {
            bool isLoading = selectedTab == TabEntity ? isEntityLoading : isLoginLoading;
            if (isLoading || isLoadingMore) return;

            bool canLoad = selectedTab == TabEntity ? entityCanLoadMore : loginCanLoadMore;
            if (!canLoad) return;

            // Estimates visible rows from the 70-pixel notification height. Example: a
            // 396-pixel-high list gives 5. With 20 notifications plus the footer, Items.Count is
            // 21, so loading starts once TopIndex + 5 >= 19, that is, at TopIndex 14.
            int visibleItemCount = Math.Max(1, notificationList.ClientSize.Height / 70);
            if (notificationList.TopIndex + visibleItemCount >= notificationList.Items.Count - 2)
            {
                LoadMoreAsync();
            }
        }

        /// <summary>
        /// Rebuilds the list from the selected tab's state, in priority order: loading status, then
        /// error status, then empty status, then the items followed by an optional footer. The
        /// single status rows mean an error is never shown together with stale items.
        /// </summary>
        private void RefreshListItems()
        {
            notificationList.BeginUpdate();
            try
            {
                notificationList.Items.Clear();
                hoveredItemIndex = -1;

                bool isLoading = selectedTab == TabEntity ? isEntityLoading : isLoginLoading;
                string errorMessage = selectedTab == TabEntity ? entityErrorMessage : loginErrorMessage;

                if (isLoading)
                {
                    // The false argument marks a non-error row, so clicking it does not retry.
                    notificationList.Items.Add(new StatusItem("Đang tải thông báo...", FontAwesome.Sharp.IconChar.Spinner, false));
                    return;
                }

                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    notificationList.Items.Add(new StatusItem(errorMessage, FontAwesome.Sharp.IconChar.CircleExclamation, true));
                    return;
                }

                var list = selectedTab == TabEntity ? entityNotifications : loginNotifications;
                bool canLoadMore = selectedTab == TabEntity ? entityCanLoadMore : loginCanLoadMore;

                if (list == null || list.Count == 0)
                {
                    string emptyMsg = selectedTab == TabEntity
                        ? "Không có thông báo thực thể"
                        : "Không có thông báo đăng nhập";
                    notificationList.Items.Add(new StatusItem(emptyMsg, FontAwesome.Sharp.IconChar.BellSlash, false));
                    return;
                }

                foreach (var item in list)
                {
                    notificationList.Items.Add(item);
                }

                if (canLoadMore)
                {
                    // The new footer takes its spinner state from isLoadingMore, so a rebuild
                    // during a page fetch keeps showing progress.
                    notificationList.Items.Add(new LoadMoreItem(isLoadingMore));
                }
            }
            finally
            {
                notificationList.EndUpdate();
            }
        }

        /// <summary>
        /// A full-width message row: loading, empty or error. Only rows with IsError set are
        /// clickable, and a click triggers a forced reload.
        /// </summary>
        internal sealed class StatusItem
        {
            public string Text { get; set; }
            public FontAwesome.Sharp.IconChar Icon { get; set; }
            public bool IsError { get; set; }

            public StatusItem(string text, FontAwesome.Sharp.IconChar icon, bool isError = false)
            {
                Text = text;
                Icon = icon;
                IsError = isError;
            }
        }

        /// <summary>
        /// The footer row that fetches the next page. IsLoading switches its icon, colour and text.
        /// </summary>
        internal sealed class LoadMoreItem
        {
            public bool IsLoading { get; set; }
            public LoadMoreItem(bool isLoading) => IsLoading = isLoading;
        }

        /// <summary>
        /// A list box that reports raw left clicks and scroll activity as events and paints its own
        /// white background.
        /// </summary>
        internal sealed class NotificationListBox : ListBox
        {
            private const int WmVScroll = 0x0115;
            private const int WmMouseWheel = 0x020A;
            private const int WmLButtonDown = 0x0201;
            private const int WmEraseBkgnd = 0x0014;
            private const int WmPaint = 0x000F;

            public event EventHandler<Point> ItemClicked;
            public event EventHandler Scrolled;

            public NotificationListBox() : base()
            {
                BackColor = Color.White;
            }

            protected override void WndProc(ref Message message)
            {
                if (message.Msg == WmLButtonDown)
                {
                    // The client coordinates are the low and high 16-bit words of LParam. Casting
                    // to short keeps negative values negative.
                    int x = (short)((long)message.LParam);
                    int y = (short)((long)message.LParam >> 16);
                    // The message is not passed to base, so the ListBox's built-in click handling,
                    // such as selecting the row, does not run.
                    ItemClicked?.Invoke(this, new Point(x, y));
                }
                else if (message.Msg == WmEraseBkgnd)
                {
                    // WParam carries the device context to erase. Returning 1 tells Windows the
                    // background is already erased, so base erasing is skipped.
                    using (var g = Graphics.FromHdc(message.WParam))
                    {
                        g.FillRectangle(WhiteBrush, ClientRectangle);
                    }
                    message.Result = (IntPtr)1;
                }
                else
                {
                    base.WndProc(ref message);

                    // After the base paint, the area below the last row is filled white. An empty
                    // list is filled entirely.
                    if (message.Msg == WmPaint)
                    {
                        // Fill remaining empty space below the last item
                        int count = Items.Count;
                        if (count > 0)
                        {
                            try
                            {
                                // GetItemRectangle can throw if the items change during painting.
                                // The catch drops the fill for that paint.
                                var lastRect = GetItemRectangle(count - 1);
                                if (lastRect.Bottom < ClientRectangle.Bottom)
                                {
                                    using (var g = Graphics.FromHwnd(Handle))
                                    {
                                        var blankRect = new Rectangle(0, lastRect.Bottom, ClientRectangle.Width, ClientRectangle.Bottom - lastRect.Bottom);
                                        g.FillRectangle(WhiteBrush, blankRect);
                                    }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            using (var g = Graphics.FromHwnd(Handle))
                            {
                                g.FillRectangle(WhiteBrush, ClientRectangle);
                            }
                        }
                    }

                    // Raised after base handling, so TopIndex already reflects the new scroll
                    // position when CheckAutoLoadMore reads it.
                    if (message.Msg == WmVScroll || message.Msg == WmMouseWheel)
                    {
                        Scrolled?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// With OwnerDrawVariable, this runs as each item is added. The heights here must match the
        /// layouts in the draw methods, and CheckAutoLoadMore assumes 70 for notification rows.
        /// </summary>
        private void NotificationList_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            if (e.Index >= 0 && e.Index < notificationList.Items.Count)
            {
                object item = notificationList.Items[e.Index];
                if (item is StatusItem)
                {
                    e.ItemHeight = 130; // Tall for centered blank status layout
                }
                else if (item is LoadMoreItem)
                {
                    e.ItemHeight = 44; // Shorter footer item height
                }
                else
                {
                    e.ItemHeight = 70;
                }
            }
        }

        /// <summary>
        /// Picks a renderer by the item's runtime type. Objects of any other type are left undrawn.
        /// </summary>
        private void NotificationList_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= notificationList.Items.Count) return;

            var g = e.Graphics;
            var item = notificationList.Items[e.Index];
            var bounds = e.Bounds;

            if (item is StatusItem statusItem)
            {
                DrawStatusItem(g, bounds, statusItem);
            }
            else if (item is LoadMoreItem loadMoreItem)
            {
                bool isHovered = e.Index == hoveredItemIndex;
                DrawLoadMoreItem(g, bounds, loadMoreItem, isHovered);
            }
            else if (item is SysNotifyItem notifyItem)
            {
                bool isHovered = e.Index == hoveredItemIndex;
                DrawNotificationItem(g, bounds, notifyItem, isHovered);
            }
        }

        /// <summary>
        /// Layout inside the 130-pixel row: the 28-pixel icon is centred horizontally at 36 pixels
        /// down, and the text band starts at 72 pixels with 16-pixel side margins. Error rows use
        /// red, and all others use the muted grey.
        /// </summary>
        private void DrawStatusItem(Graphics g, Rectangle bounds, StatusItem status)
        {
            g.FillRectangle(WhiteBrush, bounds);

            var color = status.IsError ? ColorRed : TextMuted;

            // Draw status icon cleanly with caching
            var iconBitmap = GetIconBitmap(status.Icon, color, 28);
            if (iconBitmap != null)
            {
                int iconX = bounds.Left + (bounds.Width - iconBitmap.Width) / 2;
                int iconY = bounds.Top + 36;
                g.DrawImage(iconBitmap, iconX, iconY);
            }

            var textRect = new Rectangle(bounds.Left + 16, bounds.Top + 72, bounds.Width - 32, 26);
            TextRenderer.DrawText(g, status.Text, StatusFont, textRect, color,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Centres the icon, a 6-pixel gap and the text as one group. Example: a 14-pixel icon and
        /// 70-pixel text give 90 pixels in total, so a 420-wide row starts at (420 - 90) / 2 = 165.
        /// </summary>
        private void DrawLoadMoreItem(Graphics g, Rectangle bounds, LoadMoreItem item, bool isHovered)
        {
            g.FillRectangle(isHovered ? HoverBrush : WhiteBrush, bounds);

            var color = item.IsLoading ? TextMuted : TextGreen;
            var icon = item.IsLoading ? FontAwesome.Sharp.IconChar.Spinner : FontAwesome.Sharp.IconChar.AngleDown;
            string text = item.IsLoading ? "Đang tải thêm..." : "Tải thêm...";

            // Draw icon cleanly with caching
            var iconBitmap = GetIconBitmap(icon, color, 14);
            int textSize = TextRenderer.MeasureText(text, ItemSubFont).Width;
            int totalWidth = (iconBitmap != null ? iconBitmap.Width + 6 : 0) + textSize;

            int startX = bounds.Left + (bounds.Width - totalWidth) / 2;

            if (iconBitmap != null)
            {
                g.DrawImage(iconBitmap, startX, bounds.Top + (bounds.Height - iconBitmap.Height) / 2);
            }

            // The extra 4 pixels keep the measured text from being clipped.
            var textRect = new Rectangle(startX + (iconBitmap != null ? iconBitmap.Width + 6 : 0), bounds.Top, textSize + 4, bounds.Height);
            TextRenderer.DrawText(g, text, ItemSubFont, textRect, color,
                TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

            // Divider at top
            g.DrawLine(SeparatorPen, bounds.Left + 14, bounds.Top, bounds.Right - 14, bounds.Top);
        }

        /// <summary>
        /// Draws an outlined circle with an action icon, the title, and a subtitle row with a user
        /// glyph, creator and time.
        /// </summary>
        private void DrawNotificationItem(Graphics g, Rectangle bounds, SysNotifyItem item, bool isHovered)
        {
            g.FillRectangle(isHovered ? HoverBrush : WhiteBrush, bounds);

            // Resolve style and circle pen using cached Pen objects
            FontAwesome.Sharp.IconChar iconChar;
            Color iconColor;
            Pen circlePen;

            // Rows on the login tab, or with topic 1001 on the entity tab, get sign-in or sign-out
            // styling. Sign-out is chosen when ActionType is 1 or the title contains the logout
            // phrase, ignoring case. Outside this branch, ActionType 1 means the edit style
            // instead.
            if (selectedTab == TabLogin || (item.Topic == 1001L))
            {
                bool isLogout = (item.ActionType == 1 || (item.Title != null && item.Title.IndexOf("đăng xuất", StringComparison.OrdinalIgnoreCase) >= 0));
                iconChar = isLogout ? FontAwesome.Sharp.IconChar.SignOutAlt : FontAwesome.Sharp.IconChar.SignInAlt;
                iconColor = isLogout ? ColorAmber : ColorBlue;
                circlePen = isLogout ? CircleAmberPen : CircleBluePen;
            }
            else
            {
                // ActionType 0, 1 and 2 select green add, blue edit and red delete icons. Any
                // other value gets a grey bell.
                switch (item.ActionType)
                {
                    case 0:
                        iconChar = FontAwesome.Sharp.IconChar.Add;
                        iconColor = TextGreen;
                        circlePen = CircleGreenPen;
                        break;
                    case 1:
                        iconChar = FontAwesome.Sharp.IconChar.Edit;
                        iconColor = ColorBlue;
                        circlePen = CircleBluePen;
                        break;
                    case 2:
                        iconChar = FontAwesome.Sharp.IconChar.TrashAlt;
                        iconColor = ColorRed;
                        circlePen = CircleRedPen;
                        break;
                    default:
                        iconChar = FontAwesome.Sharp.IconChar.Bell;
                        iconColor = TextMuted;
                        circlePen = CircleGrayPen;
                        break;
                }
            }

            // Draw outline circle
            int circleSize = 34;
            // In a 70-pixel row, the 34-pixel circle sits 18 pixels from the top. With the
            // 14-pixel left margin and a 12-pixel gap, text starts 60 pixels from the left edge.
            int circleX = bounds.Left + 14;
            int circleY = bounds.Top + (bounds.Height - circleSize) / 2;
            var circleRect = new Rectangle(circleX, circleY, circleSize, circleSize);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawEllipse(circlePen, circleRect);

            // Draw icon cleanly with caching
            var iconBitmap = GetIconBitmap(iconChar, iconColor, 16);
            if (iconBitmap != null)
            {
                int iconX = circleRect.Left + (circleRect.Width - iconBitmap.Width) / 2;
                int iconY = circleRect.Top + (circleRect.Height - iconBitmap.Height) / 2;
                g.DrawImage(iconBitmap, iconX, iconY);
            }

            // Title text
            int titleLeft = circleRect.Right + 12;
            // Example: a 420-wide row leaves 420 - 60 - 14 = 346 pixels for the title and
            // subtitle.
            int textWidth = bounds.Right - titleLeft - 14;
            var titleRect = new Rectangle(titleLeft, bounds.Top + 14, textWidth, 20);
            TextRenderer.DrawText(g, item.Title ?? string.Empty, ItemTitleFont, titleRect, TextPrimary,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

            // Subtitle row: [User Avatar] - [Date Time]
            int subtitleY = bounds.Top + 38;

            // Small user avatar silhouette icon cleanly with caching
            var avatarBitmap = GetIconBitmap(FontAwesome.Sharp.IconChar.User, TextMuted, 13);
            if (avatarBitmap != null)
            {
                g.DrawImage(avatarBitmap, titleLeft, subtitleY + 2);
            }

            // Subtitle text
            string subtitleText = BuildSubtitleText(item);
            // Offset by 18 pixels to clear the 13-pixel user glyph drawn at titleLeft.
            var subtitleRect = new Rectangle(titleLeft + 18, subtitleY, textWidth - 18, 18);
            TextRenderer.DrawText(g, subtitleText, ItemSubFont, subtitleRect, TextMuted,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);

            // Divider at the bottom
            g.SmoothingMode = SmoothingMode.None;
            g.DrawLine(SeparatorPen, titleLeft, bounds.Bottom - 1, bounds.Right - 10, bounds.Bottom - 1);
        }

        /// <summary>
        /// Joins the creator and the formatted time with " - ", skipping whichever is missing. The
        /// day is zero-padded, the month is not, and the hour uses the 24-hour clock. If both are
        /// missing, the result is an empty string.
        /// </summary>
        private static string BuildSubtitleText(SysNotifyItem item)
        {
            var list = new List<string>();
            if (!string.IsNullOrWhiteSpace(item.CreatedUser)) list.Add(item.CreatedUser);
            if (item.CreatedTime.HasValue) list.Add(item.CreatedTime.Value.ToString("dd/M/yyyy HH:mm"));
            return string.Join(" - ", list);
        }

        /// <summary>
        /// Checks that the point lies inside the returned item's rectangle, so any point outside
        /// every row yields -1.
        /// </summary>
        private int GetItemIndexAtPoint(Point pt)
        {
            int index = notificationList.IndexFromPoint(pt);
            if (index >= 0 && index < notificationList.Items.Count)
            {
                var rect = notificationList.GetItemRectangle(index);
                if (rect.Contains(pt)) return index;
            }
            return -1;
        }

        /// <summary>
        /// Only the previously hovered row and the newly hovered row are repainted. The hand cursor
        /// marks rows that respond to clicks: the footer, notifications that allow drilldown, and
        /// error status rows.
        /// </summary>
        private void NotificationList_MouseMove(object sender, MouseEventArgs e)
        {
            int index = GetItemIndexAtPoint(e.Location);
            if (index != hoveredItemIndex)
            {
                int oldHover = hoveredItemIndex;
                hoveredItemIndex = index;

                if (oldHover >= 0 && oldHover < notificationList.Items.Count)
                {
                    try { notificationList.Invalidate(notificationList.GetItemRectangle(oldHover)); } catch { }
                }
                if (hoveredItemIndex >= 0 && hoveredItemIndex < notificationList.Items.Count)
                {
                    try { notificationList.Invalidate(notificationList.GetItemRectangle(hoveredItemIndex)); } catch { }
                }

                if (index >= 0 && index < notificationList.Items.Count)
                {
                    var mItem = notificationList.Items[index];
                    if (mItem is LoadMoreItem || (mItem is SysNotifyItem npItem && npItem.CanDrilldown) ||
                        (mItem is StatusItem stItem && stItem.IsError))
                    {
                        notificationList.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        notificationList.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    notificationList.Cursor = Cursors.Default;
                }
            }
        }

        private void NotificationList_MouseLeave(object sender, EventArgs e)
        {
            if (hoveredItemIndex != -1)
            {
                int oldHover = hoveredItemIndex;
                hoveredItemIndex = -1;
                if (oldHover >= 0 && oldHover < notificationList.Items.Count)
                {
                    try { notificationList.Invalidate(notificationList.GetItemRectangle(oldHover)); } catch { }
                }
                notificationList.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// An error row forces a reload of the active tab, and the footer fetches the next page. A
        /// notification row always closes the popup first, then drills down if the item allows it.
        /// Drilldown failures are logged, not shown.
        /// </summary>
        private void NotificationList_ItemClicked(object sender, Point pt)
        {
            int index = GetItemIndexAtPoint(pt);
            if (index < 0 || index >= notificationList.Items.Count) return;

            var item = notificationList.Items[index];
            if (item is StatusItem statusItem && statusItem.IsError)
            {
                LoadActiveTabAsync(forceReload: true);
            }
            else if (item is LoadMoreItem)
            {
                LoadMoreAsync();
            }
            else if (item is SysNotifyItem notifyItem)
            {
                Close();
                if (notifyItem.CanDrilldown)
                {
                    try { SysNotifyService.Drilldown(notifyItem); }
                    catch (Exception ex) { Log.Error("Drilldown failed: {0}", ex.Message); }
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Activating any other window closes the popup.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }

        /// <summary>
        /// Closing cancels any running tab load and removes the message filter, so the application
        /// stops routing messages to this form.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            CancelReload();
            UninstallMessageFilter();
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Sees mouse-down messages for every window of the application. Cursor.Position gives
        /// screen coordinates that can be compared with Bounds, unlike LParam, which is relative to
        /// the target window. Returning false lets the click still reach its target.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (!Visible) return false;

            if (m.Msg == WmLButtonDown || m.Msg == WmRButtonDown || m.Msg == WmNcLButtonDown || m.Msg == WmNcRButtonDown)
            {
                var pos = Cursor.Position;
                if (!Bounds.Contains(pos))
                {
                    Close();
                }
            }
            return false;
        }

        /// <summary>
        /// The flag ensures the filter is added and removed only once, however many times the popup
        /// is shown or closed.
        /// </summary>
        private void InstallMessageFilter()
        {
            if (!messageFilterInstalled)
            {
                Application.AddMessageFilter(this);
                messageFilterInstalled = true;
            }
        }

        private void UninstallMessageFilter()
        {
            if (messageFilterInstalled)
            {
                Application.RemoveMessageFilter(this);
                messageFilterInstalled = false;
            }
        }

        #region Designer Configuration

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes only the designer container. The static fonts, pens, brushes and cached icons
        /// belong to the class and are not released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list is added first and the header last. WinForms docks the last-added control
        /// first, so the header sits on top, the tabs go beneath it, and the list fills the
        /// remaining 396 of the 480 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.lblHeaderTitle = new Label();
            this.iconHeaderBell = new FontAwesome.Sharp.IconPictureBox();
            this.pnlTabs = new Panel();
            this.notificationList = new NotificationListBox();

            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.iconHeaderBell).BeginInit();
            this.SuspendLayout();

            // 1. pnlHeader
            this.pnlHeader.Controls.Add(this.lblHeaderTitle);
            this.pnlHeader.Controls.Add(this.iconHeaderBell);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(420, 44);
            this.pnlHeader.TabIndex = 0;
            this.pnlHeader.Paint += new PaintEventHandler(this.PnlHeader_Paint);

            // 2. lblHeaderTitle
            this.lblHeaderTitle.AutoSize = true;
            this.lblHeaderTitle.Font = new Font("Segoe UI", 11.5f, FontStyle.Regular, GraphicsUnit.Point);
            this.lblHeaderTitle.ForeColor = Color.FromArgb(156, 163, 175);
            this.lblHeaderTitle.Location = new Point(42, 11);
            this.lblHeaderTitle.Name = "lblHeaderTitle";
            this.lblHeaderTitle.Size = new Size(96, 21);
            this.lblHeaderTitle.TabIndex = 1;
            this.lblHeaderTitle.Text = "Notifications";

            // 3. iconHeaderBell
            this.iconHeaderBell.BackColor = Color.Transparent;
            this.iconHeaderBell.ForeColor = Color.FromArgb(156, 163, 175);
            this.iconHeaderBell.IconChar = FontAwesome.Sharp.IconChar.Bell;
            this.iconHeaderBell.IconColor = Color.FromArgb(156, 163, 175);
            this.iconHeaderBell.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.iconHeaderBell.IconSize = PageSize;
            this.iconHeaderBell.Location = new Point(16, 12);
            this.iconHeaderBell.Name = "iconHeaderBell";
            this.iconHeaderBell.Size = new Size(PageSize, PageSize);
            this.iconHeaderBell.TabIndex = 0;
            this.iconHeaderBell.TabStop = false;

            // 4. pnlTabs
            this.pnlTabs.Dock = DockStyle.Top;
            this.pnlTabs.Location = new Point(0, 44);
            this.pnlTabs.Name = "pnlTabs";
            this.pnlTabs.Size = new Size(420, 40);
            this.pnlTabs.TabIndex = 1;
            this.pnlTabs.Paint += new PaintEventHandler(this.PnlTabs_Paint);
            this.pnlTabs.MouseDown += new MouseEventHandler(this.PnlTabs_MouseDown);
            this.pnlTabs.MouseMove += new MouseEventHandler(this.PnlTabs_MouseMove);
            this.pnlTabs.MouseLeave += new EventHandler(this.PnlTabs_MouseLeave);

            // 5. notificationList
            this.notificationList.BackColor = Color.White;
            this.notificationList.BorderStyle = BorderStyle.None;
            this.notificationList.Dock = DockStyle.Fill;
            this.notificationList.DrawMode = DrawMode.OwnerDrawVariable;
            this.notificationList.Font = new Font("Segoe UI", 10f, FontStyle.Regular, GraphicsUnit.Point);
            this.notificationList.FormattingEnabled = true;
            this.notificationList.HorizontalScrollbar = false;
            this.notificationList.IntegralHeight = false;
            this.notificationList.ItemHeight = 70;
            this.notificationList.Location = new Point(0, 84);
            this.notificationList.Name = "notificationList";
            this.notificationList.Size = new Size(420, 396);
            this.notificationList.TabIndex = 2;
            this.notificationList.DrawItem += new DrawItemEventHandler(this.NotificationList_DrawItem);
            this.notificationList.MeasureItem += new MeasureItemEventHandler(this.NotificationList_MeasureItem);
            this.notificationList.MouseMove += new MouseEventHandler(this.NotificationList_MouseMove);
            this.notificationList.MouseLeave += new EventHandler(this.NotificationList_MouseLeave);
            this.notificationList.ItemClicked += new EventHandler<Point>(this.NotificationList_ItemClicked);

            // Form properties
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 480);
            this.Controls.Add(this.notificationList);
            this.Controls.Add(this.pnlTabs);
            this.Controls.Add(this.pnlHeader);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "NotificationPopupForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Notifications";

            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.iconHeaderBell).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
