/*
 * A file manager screen over one local root folder: it shows a folder tree, a breadcrumb, a card
 * or list view of the current folder with search, a preview panel, and file actions, plus a Google
 * Drive sync menu. Navigate is the central path: it sets currentFolder, rebuilds the breadcrumb
 * and toolbar state, selects the matching tree node, then ReloadList reads the folder on a
 * background task and ApplyFilter pushes the result into both views. Every background task hands
 * its result back through OnUi. Version counters drop results that arrive after a newer request. A
 * FileSystemWatcher and the Drive sync both end in the same list and tree refresh, and the
 * suppressTreeNav flag stops tree rebuilds from triggering navigation.
 */
using EvteRo.Crm.QuanLyFile.GoogleDrive;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Crm.QuanLyFile {
    [MenuForm("S12F_QuanLyFile")]
    public partial class S12F_QuanLyFile : SydaraForm, IFormAddTap {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Border colour drawn around the white panels by DrawPanelBorder.
        /// </summary>
        static readonly Color PanelBorder = Color.FromArgb(203, 211, 219);
        static readonly Color LinkColor = Color.FromArgb(31, 95, 191);
        static readonly Color TextColor = Color.FromArgb(31, 41, 51);
        static readonly Color MutedColor = Color.FromArgb(97, 110, 124);
        static readonly Color SystemFolderColor = Color.FromArgb(14, 116, 144);
        /// <summary>
        /// Indexes into imlTree; they match the order OnLoadData adds the two folder images, normal
        /// folder first, system folder second.
        /// </summary>
        const int ImgFolder = 0;
        const int ImgSystemFolder = 1;

        /// <summary>
        /// Set once in OnLoadData from QuanLyFileService.EnsureRoot; stays null if that fails, and
        /// RefreshTree then does nothing.
        /// </summary>
        private string rootPath;
        /// <summary>
        /// Either a real directory path or a virtual folder path that
        /// QuanLyFileService.IsVirtualFolder recognises; null until the first Navigate.
        /// </summary>
        private string currentFolder;
        /// <summary>
        /// Folders to return to with GoBack. Navigate pushes the folder being left only when it
        /// differs, ignoring case, from the new one.
        /// </summary>
        private readonly Stack<string> history = new Stack<string>();
        /// <summary>
        /// allEntries holds the whole current folder; shownEntries is the subset that passes the
        /// search box, and it is the same list object when the search is empty.
        /// </summary>
        private List<FileEntry> allEntries = new List<FileEntry>();
        private List<FileEntry> shownEntries = new List<FileEntry>();
        private Dictionary<string, FileEntry> entriesByPath = new Dictionary<string, FileEntry>(StringComparer.OrdinalIgnoreCase);
        private bool listMode;
        private bool suppressTreeNav;
        /// <summary>
        /// Incremented on every ReloadList call; a finished listing is applied only if its captured
        /// number still equals this, so a slow read of an old folder never overwrites a newer one.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// Same idea as loadVersion, for asynchronous thumbnail and text previews.
        /// </summary>
        private int previewVersion;
        /// <summary>
        /// The preview image this form created and must dispose; cached icons are never stored
        /// here.
        /// </summary>
        private Image ownedPreviewImage;
        private FileSystemWatcher watcher;
        /// <summary>
        /// Debounce timer: each watcher event restarts it, so a burst of file events ends in one
        /// reload 500 ms after the last event.
        /// </summary>
        private System.Windows.Forms.Timer reloadTimer;
        private const string MsgReadOnly = "Thư mục \"Hàng hóa\", \"Khách hàng\" và \"Hóa đơn điện tử\" là thư mục hệ thống: không được sửa, xóa hay tải lên.";

        public S12F_QuanLyFile() {
            InitializeComponent();
            btnF4Visible = false;
            btnF4Enabled = false;

            // In the designer no data or handlers are wired, only the layout from
            // InitializeComponent.
            if (DesignMode) {
                return;
            }

            WireEvents();
            BuildMenus();
            InitGoogleDrive();
        }

        /// <summary>
        /// Hooks every control event once. The card view and list view both stay alive and both
        /// receive items, so each forwards its selection change only while it is the visible mode,
        /// otherwise OnSelectionChanged would run twice.
        /// </summary>
        private void WireEvents() {
            pnlContent.Paint += DrawPanelBorder;
            pnlTree.Paint += DrawPanelBorder;
            pnlPreview.Paint += DrawPanelBorder;
            flpBreadcrumb.Paint += DrawPanelBorder;

            btnBack.Click += (s, e) => GoBack();
            btnUp.Click += (s, e) => GoUp();
            btnRefresh.Click += (s, e) => RefreshAll();
            btnViewGrid.Click += (s, e) => ApplyViewMode(false);
            btnViewList.Click += (s, e) => ApplyViewMode(true);
            btnNewFolder.Click += (s, e) => NewFolder();
            btnUpload.Click += (s, e) => UploadFromDialog();
            // Re-filters the current listing without reloading from disk, keeping whatever is
            // still selected.
            txtSearch.TextChangedEvent += (s, e) => ApplyFilter(SelectedPaths());

            btnMo.Click += (s, e) => OpenSelected();
            btnTaiXuong.Click += (s, e) => DownloadSelected();
            btnMoThuMuc.Click += (s, e) => OpenContainingFolder();
            btnChiaSe.Click += (s, e) => ShareSelected();
            btnPhanQuyen.Click += (s, e) => SetPermission();

            cardView.SelectionChanged += (s, e) => { if (!listMode) OnSelectionChanged(); };
            listView.SelectionChanged += (s, e) => { if (listMode) OnSelectionChanged(); };
            foreach (Control c in new Control[] { cardView, listView }) {
                c.KeyDown += View_KeyDown;
                c.DragEnter += Content_DragEnter;
                c.DragDrop += Content_DragDrop;
            }
            cardView.ItemActivated += (s, entry) => ActivateEntry(entry);
            listView.ItemActivated += (s, entry) => ActivateEntry(entry);
            cardView.MenuRequested += (s, e) => ShowMenu(e.Entry != null, e.ScreenLocation);
            listView.MenuRequested += (s, e) => ShowMenu(e.Entry != null, e.ScreenLocation);

            trvFolders.BeforeExpand += TrvFolders_BeforeExpand;
            trvFolders.AfterSelect += TrvFolders_AfterSelect;
            trvFolders.DragEnter += Tree_DragEnter;
            // DragOver reuses the DragEnter handler so the allowed effect is recomputed as the
            // cursor moves from one tree node to another.
            trvFolders.DragOver += Tree_DragEnter;
            trvFolders.DragDrop += Tree_DragDrop;

            reloadTimer = new System.Windows.Forms.Timer(components) { Interval = 500 };
            // Stops first so this is a one-shot reload, then refreshes both the list and the tree
            // counts while keeping the selection.
            reloadTimer.Tick += (s, e) => {
                reloadTimer.Stop();
                ReloadList(SelectedPaths());
                RefreshTree();
            };

            FormClosed += (s, e) => CleanUp();
        }

        #region Khởi tạo / theo dõi thay đổi

        /// <summary>
        /// Startup order matters: the root folder must exist before anything else, the two tree
        /// images must be added before nodes refer to their indexes, the tree must exist before
        /// Navigate selects a node in it, and ApplyViewMode runs while currentFolder is still null
        /// so it starts with an empty selection.
        /// </summary>
        public override void OnLoadData() {
            base.OnLoadData();
            try {
                // If the root cannot be created the method returns early, so there is no tree,
                // listing, watcher or Drive config for this form.
                rootPath = QuanLyFileService.EnsureRoot();
            } catch (Exception ex) {
                log.Error($"Không tạo được thư mục gốc {QuanLyFileService.RootPath}" + ": " + ex);
                Msg.Error("Không tạo được thư mục " + QuanLyFileService.RootPath, ex);
                return;
            }
            imlTree.Images.Add(SydaraIconCache.Get(IconChar.Folder, QuanLyFileService.ColorOf(FileKind.Folder), 18));
            imlTree.Images.Add(SydaraIconCache.Get(IconChar.FolderClosed, SystemFolderColor, 18));

            BuildTree();
            ApplyViewMode(false);
            Navigate(rootPath, addHistory: false);
            StartWatcher();
            LoadDriveConfig(syncAfterLoad: true);
        }

        /// <summary>
        /// Watches the whole root, subfolders included. SynchronizingObject set to the form makes
        /// the watcher raise its events on the UI thread, so ScheduleReload can touch the timer
        /// directly. A failure here is only logged; the screen still works with manual refresh.
        /// </summary>
        private void StartWatcher() {
            try {
                watcher = new FileSystemWatcher(rootPath) {
                    IncludeSubdirectories = true,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size | NotifyFilters.LastWrite,
                    SynchronizingObject = this
                };
                FileSystemEventHandler handler = (s, e) => ScheduleReload();
                watcher.Created += handler;
                watcher.Deleted += handler;
                watcher.Changed += handler;
                // Renamed uses a different event-args type, so it needs its own lambda instead of
                // the shared handler.
                watcher.Renamed += (s, e) => ScheduleReload();
                watcher.EnableRaisingEvents = true;
            } catch (Exception ex) {
                log.Warn($"Không theo dõi được thay đổi trong {rootPath}" + ": " + ex);
            }
        }

        private void ScheduleReload() {
            if (IsDisposed || reloadTimer == null) return;
            reloadTimer.Stop();
            reloadTimer.Start();
        }

        /// <summary>
        /// Runs on FormClosed. Bumping both version counters makes any listing or preview still in
        /// flight discard its result, and the last owned preview image is disposed.
        /// </summary>
        private void CleanUp() {
            loadVersion++;
            previewVersion++;
            if (watcher != null) {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                watcher = null;
            }
            reloadTimer?.Stop();
            SetPreviewImage(null, false);
        }

        /// <summary>Đẩy việc cập nhật giao diện về luồng UI; bỏ qua nếu form đã đóng.</summary>
        private void OnUi(Action action) {
            // After the form closes, or before its handle exists, BeginInvoke has no message loop
            // to post to, so the update is silently dropped instead.
            if (IsDisposed || Disposing || !IsHandleCreated) return;
            try {
                BeginInvoke(action);
            } catch (InvalidOperationException ex) {
                log.Debug("Bỏ cập nhật giao diện vì form đã đóng: " + ex.Message);
            }
        }

        private static void DrawPanelBorder(object sender, PaintEventArgs e) {
            Control c = (Control)sender;
            // The rectangle is one pixel smaller than the control because a one-pixel pen draws on
            // the right and bottom edge coordinates, which would otherwise fall outside the client
            // area.
            using (Pen p = new Pen(PanelBorder))
                e.Graphics.DrawRectangle(p, 0, 0, c.Width - 1, c.Height - 1);
        }

        #endregion

        #region Điều hướng

        /// <summary>Thư mục hệ thống không cho sửa/xóa/tải lên.</summary>
        private bool IsCurrentReadOnly {
            // Read-only is decided by the current folder path, so it also governs drops and
            // uploads into the folder.
            get { return QuanLyFileService.IsReadOnlyFolder(currentFolder); }
        }

        /// <summary>
        /// Defines the folder hierarchy for the breadcrumb, the Up button and tree syncing: a
        /// virtual folder's parent is the root, the root's parent is null, and any other path uses
        /// its directory. For example root\A\B gives root\A, then root, then null.
        /// </summary>
        private string ParentOf(string path) {
            if (QuanLyFileService.IsVirtualFolder(path)) return rootPath;
            return QuanLyFileService.IsRoot(path) ? null : Path.GetDirectoryName(path);
        }

        private string FolderDisplayName(string path) {
            if (QuanLyFileService.IsVirtualFolder(path)) return QuanLyFileService.VirtualFolderName(path);
            return QuanLyFileService.IsRoot(path) ? "My Files" : Path.GetFileName(path);
        }

        private void Navigate(string folder, bool addHistory = true, IEnumerable<string> keepSelection = null) {
            if (string.IsNullOrEmpty(folder)) return;
            // A vanished real folder is replaced by the root after warning, so the screen never
            // stays on a missing path; virtual folders skip the disk check.
            if (!QuanLyFileService.IsVirtualFolder(folder) && !Directory.Exists(folder)) {
                Msg.Warning("Thư mục không còn tồn tại: " + QuanLyFileService.DisplayPath(folder));
                folder = rootPath;
            }
            if (addHistory && currentFolder != null && !string.Equals(currentFolder, folder, StringComparison.OrdinalIgnoreCase))
                history.Push(currentFolder);

            currentFolder = folder;
            // The search box is cleared so the new folder opens unfiltered.
            txtSearch.Text = "";
            UpdateBreadcrumb();
            UpdateToolbarState();
            SyncTreeSelection(folder);
            ReloadList(keepSelection);
        }

        private void GoBack() {
            // Pops until it finds a folder that still exists, dropping deleted ones on the way; if
            // none remain, only the toolbar is refreshed, which disables Back because the stack is
            // now empty.
            while (history.Count > 0) {
                string folder = history.Pop();
                if (QuanLyFileService.IsVirtualFolder(folder) || Directory.Exists(folder)) {
                    Navigate(folder, addHistory: false);
                    return;
                }
            }
            UpdateToolbarState();
        }

        private void GoUp() {
            string parent = ParentOf(currentFolder);
            // The folder being left is passed as the selection to keep, so it is highlighted in
            // its parent after moving up.
            if (parent != null) Navigate(parent, keepSelection: new[] { currentFolder });
        }

        private void RefreshAll() {
            ReloadList(SelectedPaths());
            RefreshTree();
        }

        private void UpdateToolbarState() {
            // Back needs history, Up needs a parent, and creating or uploading is blocked in
            // system folders, whose hint text changes to say so.
            btnBack.Enabled = history.Count > 0;
            btnUp.Enabled = ParentOf(currentFolder) != null;
            btnUpload.Enabled = !IsCurrentReadOnly;
            btnNewFolder.Enabled = !IsCurrentReadOnly;
            lblHint.Text = IsCurrentReadOnly ? "Thư mục hệ thống: chỉ xem, không sửa / xóa" : "Kéo thả file vào vùng giữa để tải lên";
        }

        #endregion

        #region Breadcrumb

        /// <summary>
        /// Rebuilds the path bar from scratch. The old labels are disposed before Clear because
        /// removing a control from its parent does not free it.
        /// </summary>
        private void UpdateBreadcrumb() {
            flpBreadcrumb.SuspendLayout();
            foreach (Control c in flpBreadcrumb.Controls.Cast<Control>().ToList()) c.Dispose();
            flpBreadcrumb.Controls.Clear();

            List<string> chain = new List<string>();
            // Walks ParentOf up to null and inserts at the front, so the chain runs from root to
            // current; root\A\B yields [root, root\A, root\A\B] and shows as root › A › B.
            for (string p = currentFolder; p != null; p = ParentOf(p)) chain.Insert(0, p);

            for (int i = 0; i < chain.Count; i++) {
                bool last = i == chain.Count - 1;
                if (i > 0)
                    flpBreadcrumb.Controls.Add(new FlatLabel {
                        AutoSize = true,
                        Text = "›",
                        ForeColor = MutedColor,
                        Font = new Font("Segoe UI", 9.75F),
                        Margin = new Padding(2, 0, 2, 0)
                    });

                string target = chain[i];
                FlatLabel crumb = new FlatLabel {
                    AutoSize = true,
                    Text = FolderDisplayName(target),
                    ForeColor = last ? TextColor : LinkColor,
                    Font = new Font("Segoe UI", 9.75F, last ? FontStyle.Bold : FontStyle.Regular),
                    Margin = new Padding(0),
                    Cursor = last ? Cursors.Default : Cursors.Hand
                };
                // Only earlier crumbs are links; the last one is the current folder, drawn bold
                // with the default cursor.
                if (!last) crumb.Click += (s, e) => Navigate(target);
                flpBreadcrumb.Controls.Add(crumb);
            }
            flpBreadcrumb.ResumeLayout();
        }

        #endregion

        #region Tree

        /// <summary>
        /// Node text is the name followed by the item count in brackets, and Tag holds the path. A
        /// folder with subfolders gets one dummy child with no Tag, which shows the expand arrow
        /// until the real children are loaded.
        /// </summary>
        private TreeNode NewFolderNode(string path, string name, int count, bool isSystem, bool hasChildren) {
            int img = isSystem ? ImgSystemFolder : ImgFolder;
            TreeNode node = new TreeNode(name + " (" + count + ")", img, img) { Tag = path };
            if (hasChildren) node.Nodes.Add(new TreeNode("…"));
            return node;
        }

        /// <summary>
        /// Replaces a node's children with real folder nodes. Virtual folders never have children.
        /// The root lists the virtual folders first, as system nodes without children, then its
        /// real subfolders.
        /// </summary>
        private void LoadChildren(TreeNode node) {
            node.Nodes.Clear();
            string path = (string)node.Tag;
            if (QuanLyFileService.IsVirtualFolder(path)) return;
            if (QuanLyFileService.IsRoot(path))
                foreach (FileEntry v in QuanLyFileService.VirtualFolders())
                    node.Nodes.Add(NewFolderNode(v.FullPath, v.Name, v.ItemCount, true, false));
            foreach (DirectoryInfo dir in QuanLyFileService.SubFolders(path))
                node.Nodes.Add(NewFolderNode(dir.FullName, dir.Name,
                    QuanLyFileService.CountItems(dir.FullName),
                    QuanLyFileService.IsProtected(dir.FullName) && !QuanLyFileService.IsProtected(path),
                    QuanLyFileService.HasSubFolder(dir.FullName)));
        }

        private void BuildTree() {
            trvFolders.BeginUpdate();
            try {
                trvFolders.Nodes.Clear();
                // The root node is created without a dummy child because its children are loaded
                // right away and the node is expanded.
                TreeNode root = NewFolderNode(rootPath, "My Files", QuanLyFileService.CountItems(rootPath) + 2, false, false);
                trvFolders.Nodes.Add(root);
                LoadChildren(root);
                root.Expand();
            } finally {
                trvFolders.EndUpdate();
            }
        }

        /// <summary>Dựng lại cây nhưng vẫn giữ nhánh đang mở để người dùng không bị "xổ" cây.</summary>
        private void RefreshTree() {
            if (rootPath == null) return;
            HashSet<string> expanded = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            CollectExpanded(trvFolders.Nodes, expanded);

            trvFolders.BeginUpdate();
            suppressTreeNav = true;
            try {
                BuildTree();
                RestoreExpanded(trvFolders.Nodes, expanded);
                SyncTreeSelection(currentFolder);
            } finally {
                suppressTreeNav = false;
                trvFolders.EndUpdate();
            }
        }

        /// <summary>
        /// Recurses only into expanded nodes, so a folder is recorded only when every ancestor is
        /// open too.
        /// </summary>
        private static void CollectExpanded(TreeNodeCollection nodes, HashSet<string> expanded) {
            foreach (TreeNode node in nodes) {
                if (node.IsExpanded && node.Tag is string path) {
                    expanded.Add(path);
                    CollectExpanded(node.Nodes, expanded);
                }
            }
        }

        private void RestoreExpanded(TreeNodeCollection nodes, HashSet<string> expanded) {
            foreach (TreeNode node in nodes) {
                if (node.Tag is string path && expanded.Contains(path)) {
                    // Expand raises BeforeExpand, which replaces the dummy child, so real children
                    // exist before the recursion looks at them.
                    node.Expand();
                    RestoreExpanded(node.Nodes, expanded);
                }
            }
        }

        private void TrvFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
            // The dummy child is recognised by being the only child and having a null Tag; any
            // node that already holds real children is left untouched.
            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null) {
                trvFolders.BeginUpdate();
                try {
                    LoadChildren(e.Node);
                } finally {
                    trvFolders.EndUpdate();
                }
            }
        }

        private void TrvFolders_AfterSelect(object sender, TreeViewEventArgs e) {
            // Ignored while the code itself is changing the selection, and for dummy nodes whose
            // Tag is null.
            if (suppressTreeNav) return;
            string path = e.Node?.Tag as string;
            if (path == null) return;
            if (!string.Equals(path, currentFolder, StringComparison.OrdinalIgnoreCase))
                Navigate(path);
        }

        /// <summary>Mở đúng các nhánh cần thiết để nút "đang chọn" trên cây luôn phản ánh thư mục hiện tại.</summary>
        private void SyncTreeSelection(string folder) {
            // Builds the same root-to-folder chain as the breadcrumb and walks it from the first
            // tree node, which is the root, so chain[0] is skipped.
            if (trvFolders.Nodes.Count == 0 || folder == null) return;

            List<string> chain = new List<string>();
            for (string p = folder; p != null; p = ParentOf(p)) chain.Insert(0, p);

            TreeNode node = trvFolders.Nodes[0];
            for (int i = 1; i < chain.Count && node != null; i++) {
                // Lazy children are loaded along the way so a deep folder can be reached even when
                // its ancestors were never expanded by hand.
                if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null) LoadChildren(node);
                node.Expand();
                // If some folder in the chain has no matching node, node becomes null and the loop
                // stops, leaving the selection unchanged.
                node = node.Nodes.Cast<TreeNode>().FirstOrDefault(n =>
                    string.Equals(n.Tag as string, chain[i], StringComparison.OrdinalIgnoreCase));
            }
            if (node != null && trvFolders.SelectedNode != node) {
                // The previous flag value is restored instead of setting false, so a call from
                // inside RefreshTree keeps suppression on until RefreshTree ends.
                bool old = suppressTreeNav;
                suppressTreeNav = true;
                trvFolders.SelectedNode = node;
                suppressTreeNav = old;
            }
        }

        #endregion

        #region Load list, lọc

        /// <summary>
        /// The folder and version are captured now because currentFolder may change before the
        /// background read finishes, and keepSelection is copied to a list so it is evaluated
        /// immediately.
        /// </summary>
        private void ReloadList(IEnumerable<string> keepSelection) {
            if (currentFolder == null) return;
            int ver = ++loadVersion;
            string folder = currentFolder;
            List<string> keep = keepSelection?.ToList();

            lblStatus.Text = "Đang tải…";
            Task.Run(() => QuanLyFileService.List(folder)).ContinueWith(t => OnUi(() => {
                // A newer ReloadList or closing the form makes this result stale, and it is
                // dropped.
                if (ver != loadVersion || IsDisposed) return;
                if (t.IsFaulted) {
                    // On a read error the views are cleared rather than left showing the previous
                    // folder, then the error is reported.
                    Exception ex = t.Exception?.GetBaseException();
                    log.Error($"Không đọc được thư mục {folder}" + ": " + ex);
                    allEntries = new List<FileEntry>();
                    ApplyFilter(null);
                    Msg.Error("Không đọc được thư mục " + QuanLyFileService.DisplayPath(folder), ex);
                    return;
                }
                allEntries = t.Result;
                ApplyFilter(keep);
            }));
        }

        /// <summary>
        /// Filters the loaded entries by a trimmed, case-insensitive substring of the name in the
        /// current culture, e.g. "bao" keeps "Bao cao.xlsx". Both views receive the same list and
        /// selection, the header shows the folder name and count, and the status, buttons and
        /// preview are refreshed.
        /// </summary>
        private void ApplyFilter(IEnumerable<string> keepSelection) {
            string kw = (txtSearch.Text ?? "").Trim();
            shownEntries = string.IsNullOrEmpty(kw)
                ? allEntries
                : allEntries.Where(x => x.Name.IndexOf(kw, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            // ToDictionary throws on duplicate keys, so entry paths must be unique ignoring case.
            entriesByPath = shownEntries.ToDictionary(x => x.FullPath, StringComparer.OrdinalIgnoreCase);

            List<string> keep = keepSelection?.ToList() ?? new List<string>();
            // Three empty-view messages: no search match, an empty system folder, or an empty
            // normal folder inviting a drop or upload.
            string empty = !string.IsNullOrEmpty(kw)
                ? "Không có mục nào khớp \"" + kw + "\"."
                : IsCurrentReadOnly ? "Chưa có file đính kèm nào." : "Thư mục trống. Kéo thả file vào đây hoặc bấm Tải lên.";
            cardView.EmptyText = empty;
            listView.EmptyText = empty;
            cardView.SetItems(shownEntries, keep);
            listView.SetItems(shownEntries, keep);

            lblFolderTitle.Text = FolderDisplayName(currentFolder);
            // With a search active the count reads shown over total, e.g. 3 of 10 entries as "3 /
            // 10 mục".
            lblFolderCount.Text = string.IsNullOrEmpty(kw)
                ? allEntries.Count + " mục"
                : shownEntries.Count + " / " + allEntries.Count + " mục";

            OnSelectionChanged();
        }

        #endregion

        #region Chọn / trạng thái / xem trước

        private List<FileEntry> SelectedEntries() {
            // Selection is always read from the visible view, chosen by listMode.
            return listMode ? listView.SelectedEntries : cardView.SelectedEntries;
        }

        private List<string> SelectedPaths() {
            return SelectedEntries().Select(x => x.FullPath).ToList();
        }

        /// <summary>
        /// The selection is read before listMode changes, so it comes from the view being left and
        /// is applied to the view being shown. The active mode's button gets the Outline style and
        /// the other Plain.
        /// </summary>
        private void ApplyViewMode(bool list) {
            List<string> keep = currentFolder == null ? new List<string>() : SelectedPaths();
            listMode = list;
            listView.Visible = list;
            cardView.Visible = !list;
            btnViewGrid.Variant = list ? ButtonVariant.Plain : ButtonVariant.Outline;
            btnViewList.Variant = list ? ButtonVariant.Outline : ButtonVariant.Plain;
            btnViewGrid.RefreshVariant();
            btnViewList.RefreshVariant();
            if (list) { listView.SelectPaths(keep); listView.Focus(); }
            else { cardView.SelectPaths(keep); cardView.Focus(); }
            OnSelectionChanged();
        }

        private void OnSelectionChanged() {
            List<FileEntry> sel = SelectedEntries();
            UpdateStatus(sel);
            UpdateActionState(sel);
            UpdatePreview(sel);
        }

        /// <summary>
        /// For one item the status shows its name, and its Meta when it is a file. For several
        /// items it sums only file sizes, e.g. two files of 1024 and 2048 bytes plus a folder give
        /// 3072 bytes formatted; if only folders are selected the size part is left out.
        /// </summary>
        private void UpdateStatus(List<FileEntry> sel) {
            string text = shownEntries.Count + " mục";
            if (sel.Count == 1) text += "   ·   Đã chọn 1: " + sel[0].Name + (sel[0].IsFolder ? "" : " (" + sel[0].Meta + ")");
            else if (sel.Count > 1) {
                long files = sel.Where(x => !x.IsFolder).Sum(x => x.Size);
                text += "   ·   Đã chọn " + sel.Count + " mục" + (files > 0 ? " (" + QuanLyFileService.FormatSize(files) + ")" : "");
            }
            lblStatus.Text = text;
        }

        /// <summary>
        /// Every call takes a new preview version, so a thumbnail or text read started for an
        /// earlier selection is thrown away when it finishes. The picture box is made visible again
        /// first because a text preview may have hidden it.
        /// </summary>
        private void UpdatePreview(List<FileEntry> sel) {
            int ver = ++previewVersion;
            txtPreview.Visible = false;
            picPreview.Visible = true;

            if (sel.Count != 1) {
                // No selection clears the image; several selected items show a generic icon.
                SetPreviewImage(sel.Count == 0 ? null : SydaraIconCache.Get(IconChar.Copy, MutedColor, 56), false);
                lblTenFile.Text = sel.Count == 0 ? "Chọn một mục để xem thông tin" : "Đã chọn " + sel.Count + " mục";
                SetInfo("", "", "", "", "");
                return;
            }

            FileEntry e = sel[0];
            lblTenFile.Text = e.Name;
            // Dates equal to DateTime.MinValue are treated as unknown and shown blank. For
            // read-only folders the display path from DisplayPath is shown instead of the raw
            // path.
            SetInfo(e.TypeText, e.Meta,
                e.Created == DateTime.MinValue ? "" : e.Created.ToString("dd/MM/yyyy HH:mm"),
                e.Modified == DateTime.MinValue ? "" : e.Modified.ToString("dd/MM/yyyy HH:mm"),
                e.ReadOnly && e.IsFolder ? QuanLyFileService.DisplayPath(e.FullPath) : e.FullPath);

            // Mặc định: icon theo loại file (tô theo thư mục/hệ thống)
            Bitmap defIcon = SydaraIconCache.Get(e.ReadOnly && e.IsFolder ? IconChar.FolderClosed : QuanLyFileService.IconOf(e.Kind),
                e.ReadOnly && e.IsFolder ? SystemFolderColor : QuanLyFileService.ColorOf(e.Kind), 72);
            // The type icon is shown at once and only replaced if a thumbnail or text preview
            // arrives later.
            SetPreviewImage(defIcon, false);

            if (QuanLyFileService.CanPreviewImage(e)) {
                // The thumbnail is requested at twice the larger side of the preview box, e.g. a
                // 276 by 190 box asks for 552. The third argument, 40 MiB in bytes, is passed to
                // LoadThumbnail as given.
                int size = Math.Max(pnlPreviewBox.Width, pnlPreviewBox.Height) * 2;
                Task.Run(() => QuanLyFileService.LoadThumbnail(e.FullPath, size, 40L * 1024 * 1024)).ContinueWith(t => OnUi(() => {
                    Bitmap img = t.IsFaulted ? null : t.Result;
                    // A stale or late thumbnail was created for this request only, so it is
                    // disposed here instead of shown. A null or failed result keeps the type icon.
                    if (ver != previewVersion || IsDisposed) { img?.Dispose(); return; }
                    if (img != null) SetPreviewImage(img, true);
                }));
            } else if (QuanLyFileService.CanPreviewText(e)) {
                Task.Run(() => QuanLyFileService.ReadTextHead(e.FullPath, 4000)).ContinueWith(t => OnUi(() => {
                    // A failed text read leaves the icon preview in place.
                    if (ver != previewVersion || IsDisposed || t.IsFaulted) return;
                    txtPreview.Text = t.Result;
                    txtPreview.Visible = true;
                    picPreview.Visible = false;
                }));
            }
        }

        /// <summary>
        /// The new image is assigned before the old owned one is disposed, so the picture box never
        /// holds a disposed image. Only images passed with owned true are disposed later; cached
        /// icons are passed with owned false.
        /// </summary>
        private void SetPreviewImage(Image img, bool owned) {
            Image old = ownedPreviewImage;
            // ảnh thu nhỏ kéo giãn; icon minh họa thì giữ kích thước, không phóng mờ ra
            picPreview.SizeMode = owned ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.CenterImage;
            picPreview.Image = img;
            ownedPreviewImage = owned ? img : null;
            old?.Dispose();
        }

        private void SetInfo(string loai, string kichThuoc, string ngayTao, string ngaySua, string duongDan) {
            lblvLoai.Text = loai;
            lblvKichThuoc.Text = kichThuoc;
            lblvNgayTao.Text = ngayTao;
            lblvNgaySua.Text = ngaySua;
            lblvDuongDan.Text = duongDan;
            // Caps the path label width to the table width minus about the first column, never
            // below 80, e.g. a 276-wide table gives 186. Height 0 means no height limit, so a long
            // path wraps onto more lines.
            lblvDuongDan.MaximumSize = new Size(Math.Max(80, tblInfo.Width - 90), 0);
        }

        #endregion

        #region Menu, action

        /// <summary>
        /// Kept as fields because UpdateActionState enables and disables them on each selection
        /// change.
        /// </summary>
        private ToolStripMenuItem mnuMo, mnuXemTruoc, mnuTaiXuong, mnuDoiTen, mnuMoThuMucChua, mnuPhanQuyen, mnuChiaSe, mnuXoa, mnuNenTaiLen, mnuNenThuMucMoi;

        private static ToolStripMenuItem MenuItem(string text, IconChar icon, Color color, EventHandler onClick) {
            return new ToolStripMenuItem(text, SydaraIconCache.Get(icon, color, 16), onClick);
        }

        /// <summary>
        /// Builds the item menu and the background menu once. Delete uses a red icon and text, and
        /// the shortcut strings are only labels; the keys themselves are handled in View_KeyDown.
        /// </summary>
        private void BuildMenus() {
            Color iconColor = Color.FromArgb(62, 76, 89);
            Color danger = Color.FromArgb(180, 35, 24);

            mnuMo = MenuItem("Mở", IconChar.ArrowUpRightFromSquare, iconColor, (s, e) => OpenSelected());
            mnuXemTruoc = MenuItem("Xem trước", IconChar.Eye, iconColor, (s, e) => ShowPreviewPanel());
            mnuTaiXuong = MenuItem("Tải xuống", IconChar.Download, iconColor, (s, e) => DownloadSelected());
            mnuDoiTen = MenuItem("Đổi tên", IconChar.Pen, iconColor, (s, e) => RenameSelected()); mnuDoiTen.ShortcutKeyDisplayString = "F2";
            mnuMoThuMucChua = MenuItem("Mở thư mục chứa file", IconChar.FolderOpen, iconColor, (s, e) => OpenContainingFolder());
            mnuPhanQuyen = MenuItem("Phân quyền…", IconChar.Lock, iconColor, (s, e) => SetPermission());
            mnuChiaSe = MenuItem("Chia sẻ…", IconChar.ShareNodes, iconColor, (s, e) => ShareSelected());
            mnuXoa = MenuItem("Xóa", IconChar.TrashCan, danger, (s, e) => DeleteSelected()); mnuXoa.ForeColor = danger; mnuXoa.ShortcutKeyDisplayString = "Del";

            ctmItem.Items.AddRange(new ToolStripItem[] {
                mnuMo, mnuXemTruoc, mnuTaiXuong, mnuDoiTen, mnuMoThuMucChua,
                new ToolStripSeparator(),
                mnuPhanQuyen, mnuChiaSe,
                new ToolStripSeparator(),
                mnuXoa
            });

            mnuNenTaiLen = MenuItem("Tải lên…", IconChar.Upload, iconColor, (s, e) => UploadFromDialog());
            mnuNenThuMucMoi = MenuItem("Thư mục mới", IconChar.FolderPlus, iconColor, (s, e) => NewFolder());

            ctmBackground.Items.AddRange(new ToolStripItem[] {
                mnuNenTaiLen, mnuNenThuMucMoi,
                MenuItem("Làm mới", IconChar.ArrowRotateRight, iconColor, (s, e) => RefreshAll()),
                new ToolStripSeparator(),
                MenuItem("Mở trong Explorer", IconChar.FolderOpen, iconColor, (s, e) => OpenCurrentInExplorer())
            });
        }

        /// <summary>
        /// One flag set drives both the preview panel buttons and the menus. Open, open folder and
        /// share need exactly one item; download needs at least one; rename, permission and delete
        /// are refused when any selected entry is read-only. The background upload and new-folder
        /// items follow the current folder instead of the selection.
        /// </summary>
        private void UpdateActionState(List<FileEntry> sel) {
            bool one = sel.Count == 1;
            bool any = sel.Count > 0;
            bool readOnly = sel.Any(x => x.ReadOnly);

            btnMo.Enabled = one;
            btnTaiXuong.Enabled = any;
            btnMoThuMuc.Enabled = one;
            btnChiaSe.Enabled = one;
            btnPhanQuyen.Enabled = one && !readOnly;

            mnuMo.Enabled = one;
            mnuXemTruoc.Enabled = one;
            mnuTaiXuong.Enabled = any;
            mnuDoiTen.Enabled = one && !readOnly;
            mnuMoThuMucChua.Enabled = one;
            mnuPhanQuyen.Enabled = one && !readOnly;
            mnuChiaSe.Enabled = one;
            mnuXoa.Enabled = any && !readOnly;

            mnuNenTaiLen.Enabled = !IsCurrentReadOnly;
            mnuNenThuMucMoi.Enabled = !IsCurrentReadOnly;
        }

        private void ShowMenu(bool onItem, Point screen) {
            // Enabled states are refreshed just before showing so the menu matches the selection
            // at the moment of the right click. A click on an item shows the item menu, a click on
            // empty space the background menu.
            UpdateActionState(SelectedEntries());
            (onItem ? ctmItem : ctmBackground).Show(screen);
        }

        private void View_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Delete) { DeleteSelected(); e.Handled = true; }
            else if (e.KeyCode == Keys.F2) { RenameSelected(); e.Handled = true; }
            else if (e.KeyCode == Keys.F5) { RefreshAll(); e.Handled = true; }
            else if (e.KeyCode == Keys.Back || (e.Alt && e.KeyCode == Keys.Up)) { GoUp(); e.Handled = true; }
            else if (e.Alt && e.KeyCode == Keys.Left) { GoBack(); e.Handled = true; }
        }

        /// <summary>
        /// Returns null for anything that is not a file drop from the shell, so text or other drag
        /// data is refused.
        /// </summary>
        private static string[] DroppedFiles(DragEventArgs e) {
            return e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop) ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;
        }

        private void Content_DragEnter(object sender, DragEventArgs e) {
            // Dropping into the middle area is refused while viewing a system folder.
            e.Effect = DroppedFiles(e) != null && !IsCurrentReadOnly ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void Content_DragDrop(object sender, DragEventArgs e) {
            string[] files = DroppedFiles(e);
            if (files != null && files.Length > 0) Upload(files, currentFolder);
        }

        /// <summary>
        /// DragEventArgs gives screen coordinates, so they are converted to tree coordinates before
        /// finding the node. Dummy nodes with no Tag and read-only folders give null, which refuses
        /// the drop.
        /// </summary>
        private string TreeDropTarget(DragEventArgs e) {
            Point pt = trvFolders.PointToClient(new Point(e.X, e.Y));
            TreeNode node = trvFolders.GetNodeAt(pt);
            string path = node?.Tag as string;
            return path != null && !QuanLyFileService.IsReadOnlyFolder(path) ? path : null;
        }

        private void Tree_DragEnter(object sender, DragEventArgs e) {
            e.Effect = DroppedFiles(e) != null && TreeDropTarget(e) != null ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void Tree_DragDrop(object sender, DragEventArgs e) {
            string[] files = DroppedFiles(e);
            string target = TreeDropTarget(e);
            if (files != null && files.Length > 0 && target != null) Upload(files, target);
        }

        #endregion

        #region Thao tác

        /// <summary>Chạy thao tác đĩa ở luồng nền, có trạng thái chờ và báo lỗi thân thiện.</summary>
        private void RunFileTask<T>(string busyText, Func<T> work, Action<T> done, string errorText) {
            UseWaitCursor = true;
            lblStatus.Text = busyText;
            Task.Run(work).ContinueWith(t => OnUi(() => {
                UseWaitCursor = false;
                if (IsDisposed) return;
                if (t.IsFaulted) {
                    Exception ex = t.Exception?.GetBaseException();
                    log.Error(errorText + ": " + ex);
                    Msg.Warning(errorText + Environment.NewLine + (ex?.Message));
                    UpdateStatus(SelectedEntries());
                    return;
                }
                done(t.Result);
            }));
        }

        /// <summary>
        /// Double click or Enter on an entry: folders are opened in place, files go to OpenFile.
        /// </summary>
        private void ActivateEntry(FileEntry entry) {
            if (entry.IsFolder) Navigate(entry.FullPath);
            else OpenFile(entry);
        }

        private void OpenSelected() {
            List<FileEntry> sel = SelectedEntries();
            if (sel.Count == 1) ActivateEntry(sel[0]);
        }

        /// <summary>
        /// OpenablePath is resolved on the background task and the returned path, not necessarily
        /// entry.FullPath, is handed to the shell. Win32Exception covers the case where no program
        /// is associated with the file type.
        /// </summary>
        private void OpenFile(FileEntry entry) {
            RunFileTask(
                "Đang mở " + entry.Name + "…",
                () => QuanLyFileService.OpenablePath(entry.FullPath),
                path => {
                    try {
                        Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                    } catch (Win32Exception ex) {
                        log.Warn($"Không mở được {path}" + ": " + ex);
                        Msg.Warning("Không có ứng dụng nào mở được file \"" + entry.Name + "\".");
                    }
                    UpdateStatus(SelectedEntries());
                },
                "Không mở được file " + entry.Name);
        }

        private void ShowPreviewPanel() {
            // Makes the preview panel visible again and fills it for the current selection.
            pnlPreviewWrap.Visible = true;
            OnSelectionChanged();
        }

        private void OpenContainingFolder() {
            List<FileEntry> sel = SelectedEntries();
            if (sel.Count != 1) return;
            try {
                // Virtual folders have no real path for Explorer to select, so "::HangHoa" maps to
                // HangHoaDir and any other virtual folder to KhachHangDir; the folder is created
                // first so Explorer can open it.
                if (QuanLyFileService.IsVirtualFolder(sel[0].FullPath)) {
                    string dir = sel[0].FullPath == "::HangHoa" ? QuanLyFileService.HangHoaDir : QuanLyFileService.KhachHangDir;
                    Directory.CreateDirectory(dir);
                    Process.Start("explorer.exe", "\"" + dir + "\"");
                } else
                    Process.Start("explorer.exe", "/select,\"" + sel[0].FullPath + "\"");
            } catch (Exception ex) {
                log.Warn($"Không mở được Explorer cho {sel[0].FullPath}" + ": " + ex);
                Msg.Warning("Không mở được thư mục chứa file.", ex);
            }
        }

        private void OpenCurrentInExplorer() {
            try {
                // Same mapping as OpenContainingFolder; for a real folder CreateDirectory does
                // nothing when it already exists.
                string dir = currentFolder == "::HangHoa" ? QuanLyFileService.HangHoaDir :
                    currentFolder == "::KhachHang" ? QuanLyFileService.KhachHangDir : currentFolder;
                Directory.CreateDirectory(dir);
                Process.Start("explorer.exe", "\"" + dir + "\"");
            } catch (Exception ex) {
                log.Warn($"Không mở được Explorer cho {currentFolder}" + ": " + ex);
                Msg.Warning("Không mở được thư mục.", ex);
            }
        }

        private void UploadFromDialog() {
            if (IsCurrentReadOnly) { Msg.Info(MsgReadOnly); return; }
            using (OpenFileDialog dlg = new OpenFileDialog {
                Multiselect = true,
                Title = "Chọn file tải lên",
                Filter = "Tất cả file|*.*"
            })
                if (dlg.ShowDialog(this) == DialogResult.OK) Upload(dlg.FileNames, currentFolder);
        }

        /// <summary>
        /// The read-only check is repeated here because drops on the content area and the tree
        /// reach Upload without going through UploadFromDialog.
        /// </summary>
        private void Upload(string[] sources, string destFolder) {
            if (QuanLyFileService.IsReadOnlyFolder(destFolder)) { Msg.Info(MsgReadOnly); return; }
            RunFileTask(
                "Đang tải lên " + sources.Length + " mục…",
                () => QuanLyFileService.Import(sources, destFolder),
                created => {
                    // When the upload went into the folder on screen, the newly created entries
                    // are selected; otherwise the current selection is kept. The tree is refreshed
                    // in both cases because item counts change.
                    if (string.Equals(destFolder, currentFolder, StringComparison.OrdinalIgnoreCase))
                        ReloadList(created);
                    else
                        ReloadList(SelectedPaths());
                    RefreshTree();
                },
                "Không tải lên được.");
        }

        private void DownloadSelected() {
            List<FileEntry> sel = SelectedEntries();
            if (sel.Count == 0) return;

            // A single file is saved through a Save dialog under the name from ExportFileName;
            // several items, or any folder, go to a chosen folder instead.
            if (sel.Count == 1 && !sel[0].IsFolder) {
                string src = sel[0].FullPath;
                using (SaveFileDialog dlg = new SaveFileDialog {
                    Title = "Lưu file",
                    FileName = QuanLyFileService.ExportFileName(src)
                }) {
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    string dest = dlg.FileName;
                    RunFileTask(
                        "Đang tải xuống…",
                        () => { QuanLyFileService.ExportFile(src, dest); return dest; },
                        d => {
                            UpdateStatus(SelectedEntries());
                            Msg.Success("Đã lưu file vào " + d);
                        },
                        "Không tải xuống được.");
                }
            } else {
                using (FolderBrowserDialog dlg = new FolderBrowserDialog {
                    Description = "Chọn thư mục lưu " + sel.Count + " mục"
                }) {
                    if (dlg.ShowDialog(this) != DialogResult.OK) return;
                    string dest = dlg.SelectedPath;
                    // Virtual folders are exported from the real directories they map to, using
                    // the same mapping as OpenContainingFolder.
                    List<string> paths = sel.Select(x => QuanLyFileService.IsVirtualFolder(x.FullPath) ? x.FullPath == "::HangHoa" ? QuanLyFileService.HangHoaDir : QuanLyFileService.KhachHangDir : x.FullPath).ToList();
                    RunFileTask(
                        "Đang tải xuống…",
                        () => QuanLyFileService.Export(paths, dest),
                        created => {
                            UpdateStatus(SelectedEntries());
                            Msg.Success("Đã lưu " + created.Count + " mục vào " + dest);
                        },
                        "Không tải xuống được.");
                }
            }
        }

        private void NewFolder() {
            if (IsCurrentReadOnly) { Msg.Info(MsgReadOnly); return; }
            // The folder is captured so the later background task uses the folder the dialog was
            // opened in. The suggested name is the file name part of UniquePath, so it avoids
            // clashing with an existing entry.
            string folder = currentFolder;
            string name = S12F_NhapTen.Ask(this, "Thư mục mới", Path.GetFileName(QuanLyFileService.UniquePath(folder, "Thư mục mới", true)),
                QuanLyFileService.ValidateName);
            // S12F_NhapTen.Ask returns null when the dialog is cancelled.
            if (name == null) return;
            RunFileTask(
                "Đang tạo thư mục…",
                () => QuanLyFileService.CreateFolder(folder, name),
                path => { ReloadList(new[] { path }); RefreshTree(); },
                "Không tạo được thư mục \"" + name + "\".");
        }

        private void RenameSelected() {
            List<FileEntry> sel = SelectedEntries();
            if (sel.Count != 1) return;
            FileEntry entry = sel[0];
            if (entry.ReadOnly) { Msg.Info(MsgReadOnly); return; }
            string name = S12F_NhapTen.Ask(this, entry.IsFolder ? "Đổi tên thư mục" : "Đổi tên file", entry.Name,
                QuanLyFileService.ValidateName);
            // The comparison is case-sensitive, so a change in letter case alone still goes on to
            // Rename.
            if (name == null || name == entry.Name) return;
            RunFileTask(
                "Đang đổi tên…",
                () => QuanLyFileService.Rename(entry.FullPath, name),
                path => {
                    ReloadList(new[] { path });
                    // Only folder renames change the tree.
                    if (entry.IsFolder) RefreshTree();
                },
                "Không đổi tên được \"" + entry.Name + "\".");
        }

        private void DeleteSelected() {
            List<FileEntry> sel = SelectedEntries();
            if (sel.Count == 0) return;
            // The whole delete is refused if any selected entry is read-only, not just the
            // read-only ones skipped.
            if (sel.Any(x => x.ReadOnly)) { Msg.Info(MsgReadOnly); return; }
            string what = sel.Count == 1 ? "\"" + sel[0].Name + "\"" : sel.Count + " mục đã chọn";
            if (Msg.Question("Chuyển " + what + " vào Thùng rác?", "Xóa") != DialogResult.Yes) return;
            List<string> paths = sel.Select(x => x.FullPath).ToList();
            bool hasFolder = sel.Any(x => x.IsFolder);
            RunFileTask(
                "Đang xóa…",
                () => { QuanLyFileService.DeleteToRecycleBin(paths); return true; },
                ok => {
                    // The deleted entries cannot be reselected, so the list reloads with no
                    // selection.
                    ReloadList(null);
                    if (hasFolder) RefreshTree();
                },
                "Không xóa được.");
        }

        private void ShareSelected() {
            Msg.Info("Chức năng Chia sẻ đang chờ chốt nghiệp vụ, chưa dùng được.");
        }

        private void SetPermission() {
            Msg.Info("Chức năng Phân quyền đang chờ chốt nghiệp vụ, chưa dùng được.");
        }

        #endregion

        #region Google Drive

        private ToolStripMenuItem mnuDriveInfo, mnuDriveLastSync, mnuDriveConnect, mnuDriveSync, mnuDriveStop, mnuDriveOpenWeb, mnuDriveDisconnect;
        private GoogleDriveConfig driveConfig;
        private CancellationTokenSource driveCts;
        private bool driveBusy;
        private System.Windows.Forms.Timer driveTimer;

        /// <summary>
        /// Builds the Drive menu once; texts, visibility and enabled states are set each time it
        /// opens in ShowDriveMenu. The auto-sync timer interval is set later by UpdateDriveUi from
        /// the loaded config.
        /// </summary>
        private void InitGoogleDrive() {
            Color iconColor = Color.FromArgb(62, 76, 89);
            Color danger = Color.FromArgb(180, 35, 24);

            mnuDriveInfo = new ToolStripMenuItem("Chưa kết nối Google Drive") { Enabled = false };
            mnuDriveLastSync = new ToolStripMenuItem("") { Enabled = false };
            mnuDriveConnect = MenuItem("Kết nối Google Drive…", IconChar.Link, iconColor, (s, e) => ConnectDrive());
            mnuDriveSync = MenuItem("Đồng bộ ngay", IconChar.ArrowsRotate, iconColor, (s, e) => StartDriveSync(false, false));
            // driveCts is null when no Drive work is running, so Stop does nothing then.
            mnuDriveStop = MenuItem("Dừng", IconChar.Stop, iconColor, (s, e) => driveCts?.Cancel());
            mnuDriveOpenWeb = MenuItem("Mở thư mục Sydara trên web", IconChar.ArrowUpRightFromSquare, iconColor, (s, e) => OpenDriveWeb());
            mnuDriveDisconnect = MenuItem("Ngắt kết nối", IconChar.LinkSlash, danger, (s, e) => DisconnectDrive());
            mnuDriveDisconnect.ForeColor = danger;

            ctmDrive.Items.AddRange(new ToolStripItem[] {
                mnuDriveInfo, mnuDriveLastSync,
                new ToolStripSeparator(),
                mnuDriveSync, mnuDriveStop, mnuDriveOpenWeb,
                mnuDriveConnect,
                new ToolStripSeparator(),
                mnuDriveDisconnect
            });
            btnGoogleDrive.Click += (s, e) => ShowDriveMenu();

            driveTimer = new System.Windows.Forms.Timer(components);
            driveTimer.Tick += (s, e) => StartDriveSync(false, true);

            // A second FormClosed handler, next to the one in WireEvents, stops automatic syncs
            // and cancels any running Drive work.
            FormClosed += (s, e) => {
                driveTimer.Stop();
                driveCts?.Cancel();
            };
        }

        /// <summary>Đọc cấu hình Google Drive; nếu chưa kết nối thì thôi.</summary>
        private void LoadDriveConfig(bool syncAfterLoad) {
            // A failed read is logged and treated as not connected. With syncAfterLoad a silent
            // sync starts once a config is found, which is how the form syncs on opening.
            Task.Run(() => GoogleDriveService.GetConfig()).ContinueWith(t => OnUi(() => {
                if (t.IsFaulted) {
                    log.Warn("Không đọc được cấu hình Google Drive: " + t.Exception?.GetBaseException());
                    driveConfig = null;
                } else driveConfig = t.Result;
                UpdateDriveUi();
                if (driveConfig != null && syncAfterLoad) StartDriveSync(false, true);
            }));
        }

        /// <summary>
        /// Every call stops the auto-sync timer and restarts it when the config has a positive
        /// interval, so the countdown starts over after each Drive operation begins and ends. For
        /// example 15 minutes gives 15 × 60 × 1000 = 900000 ms.
        /// </summary>
        private void UpdateDriveUi() {
            btnGoogleDrive.Text = driveBusy ? "Đang đồng bộ…" : "Google Drive";

            driveTimer.Stop();
            if (driveConfig != null && driveConfig.AutoSyncMinutes > 0) {
                driveTimer.Interval = Math.Max(1, driveConfig.AutoSyncMinutes) * 60 * 1000;
                driveTimer.Start();
            }
        }

        /// <summary>
        /// The menu is updated just before it opens: account and last-sync lines only when
        /// connected, Stop only while busy, the web link only when a root folder id exists, and
        /// connect, sync and disconnect are disabled while busy.
        /// </summary>
        private void ShowDriveMenu() {
            bool connected = driveConfig != null;
            mnuDriveInfo.Text = connected
                ? "Đã kết nối: " + driveConfig.Email
                : "Chưa kết nối Google Drive";
            mnuDriveLastSync.Visible = connected;
            mnuDriveLastSync.Text = connected && driveConfig.LastSyncAt.HasValue
                ? "Lần cuối: " + driveConfig.LastSyncAt.Value.ToString("dd/MM/yyyy HH:mm") + " (" + driveConfig.LastSyncMachine + ")"
                : "Chưa đồng bộ lần nào";
            mnuDriveConnect.Text = connected ? "Đổi tài khoản Google…" : "Kết nối Google Drive…";
            mnuDriveConnect.Image = SydaraIconCache.Get(connected ? IconChar.UserPen : IconChar.Link, Color.FromArgb(62, 76, 89), 16);
            mnuDriveConnect.Enabled = !driveBusy;
            mnuDriveSync.Visible = connected;
            mnuDriveSync.Enabled = !driveBusy;
            mnuDriveStop.Visible = driveBusy;
            mnuDriveOpenWeb.Visible = connected && !string.IsNullOrEmpty(driveConfig.RootFolderId);
            mnuDriveDisconnect.Visible = connected;
            mnuDriveDisconnect.Enabled = !driveBusy;

            // Shown just under the button.
            ctmDrive.Show(btnGoogleDrive, new Point(0, btnGoogleDrive.Height));
        }

        /// <summary>
        /// Refuses while other Drive work runs or when no OAuth client is configured. If an account
        /// is already connected, the user must confirm switching before sign-in starts, and
        /// cancelling the browser sign-in keeps the old connection.
        /// </summary>
        private void ConnectDrive() {
            if (driveBusy) return;
            if (!GoogleDriveSettings.IsConfigured) {
                Msg.Info("Chưa cấu hình OAuth Client ID của Google Drive cho ứng dụng." + Environment.NewLine +
                    "Liên hệ nhà cung cấp phần mềm (hoặc đặt file GoogleDriveOAuth.json cạnh file chạy).");
                return;
            }
            string oldEmail = driveConfig?.Email;
            if (oldEmail != null && Msg.Question(
                "Đổi tài khoản Google Drive đang dùng (" + oldEmail + ") sang tài khoản khác?" + Environment.NewLine + Environment.NewLine +
                "• Áp dụng cho mọi máy của công ty." + Environment.NewLine +
                "• File trong My Files sẽ được đồng bộ lên thư mục \"Sydara\" của tài khoản mới." + Environment.NewLine +
                "• Thư mục \"Sydara\" trên tài khoản cũ được giữ nguyên, quyền truy cập của Sydara vào tài khoản cũ bị thu hồi." + Environment.NewLine +
                "• Nếu hủy đăng nhập giữa chừng, kết nối cũ vẫn giữ nguyên.", "Đổi tài khoản Google") != DialogResult.Yes) return;

            CancellationTokenSource cts = BeginDriveWork("Đang chờ đăng nhập Google trên trình duyệt… (bấm Google Drive → Dừng để hủy)");

            Task.Run(() => GoogleDriveService.Connect(cts.Token)).ContinueWith(t => OnUi(() => {
                EndDriveWork(cts);
                string keep = oldEmail != null ? " Vẫn giữ kết nối " + oldEmail + "." : "";
                // A cancelled sign-in can come back either as a cancelled task or as a faulted one
                // whose base exception is OperationCanceledException; both are reported as
                // cancelled.
                if (t.IsCanceled || t.Exception?.GetBaseException() is OperationCanceledException) {
                    lblStatus.Text = "Đã hủy đăng nhập Google." + keep;
                    return;
                }
                if (t.IsFaulted) {
                    Exception ex = t.Exception.GetBaseException();
                    log.Error("Kết nối Google Drive lỗi: " + ex);
                    lblStatus.Text = "Kết nối Google Drive lỗi." + keep;
                    Msg.Warning("Không kết nối được Google Drive." + Environment.NewLine + ex.Message + (keep.Length > 0 ? Environment.NewLine + keep.Trim() : ""));
                    // After a failed connect the stored config is read again so the UI shows
                    // whatever connection is still stored.
                    LoadDriveConfig(false);
                    return;
                }
                driveConfig = t.Result;
                UpdateDriveUi();
                // Emails are compared ignoring case to tell a re-login to the same account from a
                // switch to another.
                bool samePerson = oldEmail != null && string.Equals(oldEmail, driveConfig.Email, StringComparison.OrdinalIgnoreCase);
                Msg.Success((oldEmail == null
                        ? "Đã kết nối Google Drive " + driveConfig.Email + "."
                        : samePerson
                            ? "Đã đăng nhập lại Google Drive " + driveConfig.Email + "."
                            : "Đã đổi tài khoản Google Drive từ " + oldEmail + " sang " + driveConfig.Email + ".") +
                    Environment.NewLine + "My Files sẽ được đồng bộ với thư mục \"" + driveConfig.RootFolderName + "\" trên Drive.");
                // A successful connect is followed at once by a visible sync.
                StartDriveSync(false, false);
            }));
        }

        private void DisconnectDrive() {
            if (driveBusy || driveConfig == null) return;
            if (Msg.Question("Ngắt kết nối Google Drive " + driveConfig.Email + " cho mọi máy của công ty?" + Environment.NewLine +
                "File trên máy và trên Drive vẫn giữ nguyên.", "Google Drive") != DialogResult.Yes) return;

            // The config is captured before the background task so the disconnect uses the account
            // confirmed in the dialog.
            GoogleDriveConfig cfg = driveConfig;
            CancellationTokenSource cts = BeginDriveWork("Đang ngắt kết nối Google Drive…");

            Task.Run(() => GoogleDriveService.Disconnect(cfg)).ContinueWith(t => OnUi(() => {
                EndDriveWork(cts);
                if (t.IsFaulted) {
                    Exception ex = t.Exception.GetBaseException();
                    log.Error("Ngắt kết nối Google Drive lỗi: " + ex);
                    Msg.Warning("Không ngắt được kết nối Google Drive." + Environment.NewLine + ex.Message);
                    return;
                }
                driveConfig = null;
                UpdateDriveUi();
                lblStatus.Text = "Đã ngắt kết nối Google Drive.";
            }));
        }

        /// <summary>Bắt đầu đồng bộ. silent = đồng bộ nền, không hỏi và không báo lỗi.</summary>
        private void StartDriveSync(bool allowMassDelete, bool silent) {
            // Only one Drive operation runs at a time; a timer tick or menu click while busy does
            // nothing. allowMassDelete is false on the first attempt, and the sync service signals
            // a large deletion with SyncMassDeleteException.
            if (driveBusy || driveConfig == null || IsDisposed) return;

            CancellationTokenSource cts = BeginDriveWork("Google Drive: đang đồng bộ…");
            // Progress created on the UI thread reports back on that thread; messages arriving
            // after EndDriveWork are ignored because driveBusy is then false.
            Progress<string> progress = new Progress<string>(text => {
                if (!IsDisposed && driveBusy) lblStatus.Text = "Google Drive: " + text;
            });

            Task.Run(() => GoogleDriveService.Sync(progress, cts.Token, allowMassDelete)).ContinueWith(t => OnUi(() => {
                // Drive work is ended before the result is handled so a retry below passes the
                // driveBusy guard.
                EndDriveWork(cts);
                Exception ex = t.Exception?.GetBaseException();
                if (t.IsCanceled || ex is OperationCanceledException) {
                    lblStatus.Text = "Đã dừng đồng bộ Google Drive.";
                } else if (ex is SyncMassDeleteException) {
                    // A silent sync never asks; it leaves a status message telling the user to
                    // start the sync by hand, where the question is shown.
                    if (silent) {
                        lblStatus.Text = "Google Drive: cần xác nhận trước khi xóa nhiều file — bấm Google Drive → Đồng bộ ngay.";
                    } else if (Msg.Question(ex.Message + Environment.NewLine +
                            "File trên máy vào Thùng rác, file trên Drive vào thùng rác Drive. Tiếp tục?", "Google Drive") == DialogResult.Yes) {
                        // The retry with deletion allowed returns here without reading the config,
                        // since the retried sync reads it when it finishes.
                        StartDriveSync(true, false);
                        return;
                    } else {
                        lblStatus.Text = "Đã hủy đồng bộ Google Drive.";
                    }
                } else if (ex is GoogleAuthRevokedException) {
                    lblStatus.Text = "Google Drive: " + ex.Message;
                    if (!silent) Msg.Warning(ex.Message);
                } else if (ex != null) {
                    log.Error("Đồng bộ Google Drive lỗi: " + ex);
                    lblStatus.Text = "Google Drive lỗi: " + ex.Message;
                    if (!silent) Msg.Warning("Đồng bộ Google Drive lỗi." + Environment.NewLine + ex.Message);
                } else {
                    SyncResult result = t.Result;
                    lblStatus.Text = "Google Drive: " + result.Summary() + " (" + DateTime.Now.ToString("HH:mm") + ")";
                    // Up to ten error lines are listed, with an ellipsis line when there are more.
                    if (!silent && result.Errors.Count > 0)
                        Msg.Warning("Đồng bộ xong nhưng có " + result.Errors.Count + " mục lỗi:" + Environment.NewLine + string.Join(Environment.NewLine, result.Errors.Take(10)) + (result.Errors.Count > 10 ? Environment.NewLine + "…" : ""));
                    // The local list and tree are reloaded only when the sync changed something.
                    if (result.Changes > 0) RefreshAll();
                }
                // The config is reread after each sync so the menu shows the new last-sync time
                // and machine.
                LoadDriveConfig(false);
            }));
        }

        /// <summary>
        /// Marks Drive work as running and creates the token that the Stop item cancels. The caller
        /// keeps the returned token and passes it back to EndDriveWork.
        /// </summary>
        private CancellationTokenSource BeginDriveWork(string status) {
            driveBusy = true;
            driveCts = new CancellationTokenSource();
            lblStatus.Text = status;
            UpdateDriveUi();
            return driveCts;
        }

        private void EndDriveWork(CancellationTokenSource cts) {
            driveBusy = false;
            // The field is cleared only if it still points to this token, then the token is
            // disposed; the Stop item then finds null instead of a disposed token.
            if (ReferenceEquals(driveCts, cts)) driveCts = null;
            cts.Dispose();
            if (!IsDisposed) UpdateDriveUi();
        }

        private void OpenDriveWeb() {
            if (driveConfig == null || string.IsNullOrEmpty(driveConfig.RootFolderId)) return;
            try {
                // The folder id is escaped before being put into the Drive web address, and the
                // browser is opened through the shell.
                Process.Start(new ProcessStartInfo("https://drive.google.com/drive/folders/" + Uri.EscapeDataString(driveConfig.RootFolderId)) { UseShellExecute = true });
            } catch (Exception ex) {
                log.Warn("Không mở được Google Drive trên web: " + ex);
                Msg.Warning("Không mở được trình duyệt." + Environment.NewLine + ex.Message);
            }
        }

        #endregion
    }
}
