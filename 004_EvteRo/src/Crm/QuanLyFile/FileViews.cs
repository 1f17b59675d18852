// FileCardView and FileListView, the two content views of
// S12F_QuanLyFile (cards and details list). Both wrap a ListView and give
// the form the members it calls: SetItems, SelectedEntries, SelectPaths, EmptyText and the
// SelectionChanged / ItemActivated / MenuRequested events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Crm.QuanLyFile
{
    /// <summary>Right-click on a view: Entry is null when the click was on empty space.</summary>
    public class FileMenuEventArgs : EventArgs
    {
        public FileEntry Entry { get; }
        public Point ScreenLocation { get; }

        public FileMenuEventArgs(FileEntry entry, Point screenLocation)
        {
            Entry = entry;
            ScreenLocation = screenLocation;
        }
    }

    /// <summary>
    /// Shared base of the two views: it owns the ListView and the empty-text label, relays their
    /// events as its own, and leaves item building (MakeItem) and order (Sort) to subclasses.
    /// SetItems is the one entry point that refills the list.
    /// </summary>
    public abstract class FileViewBase : UserControl
    {
        /// <summary>
        /// Protected so subclasses can set View, columns and their own handlers on it. Each item's
        /// Tag holds its FileEntry, and every lookup here relies on that.
        /// </summary>
        protected readonly ListView lv;
        /// <summary>
        /// Covers the whole control when the list has no items; SetItems shows or hides it.
        /// </summary>
        private readonly Label lblEmpty;
        private string emptyText = "";

        public event EventHandler SelectionChanged;
        public event EventHandler<FileEntry> ItemActivated;
        public event EventHandler<FileMenuEventArgs> MenuRequested;

        protected FileViewBase()
        {
            lv = new ListView
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                FullRowSelect = true,
                HideSelection = false,
                MultiSelect = true,
                AllowDrop = true
            };
            lblEmpty = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                ForeColor = Color.FromArgb(100, 116, 139),
                Visible = false
            };
            Controls.Add(lv);
            Controls.Add(lblEmpty);
            // The label is added after the list and brought to front, so when visible it covers
            // the list instead of sitting beside it.
            lblEmpty.BringToFront();

            lv.SelectedIndexChanged += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            lv.ItemActivate += (s, e) =>
            {
                // The focused item is preferred, so activating an item inside a multi-selection
                // opens that item rather than the first selected one.
                var entry = lv.FocusedItem?.Tag as FileEntry ?? SelectedEntries.FirstOrDefault();
                if (entry != null) ItemActivated?.Invoke(this, entry);
            };
            lv.MouseUp += (s, e) =>
            {
                if (e.Button != MouseButtons.Right) return;
                // GetItemAt returns null over blank space, which becomes a null Entry in the event
                // args.
                var hit = lv.GetItemAt(e.X, e.Y);
                // A right-click on an unselected item selects it alone, like Explorer.
                if (hit != null && !hit.Selected)
                {
                    lv.SelectedItems.Clear();
                    hit.Selected = true;
                }
                // Raised after the selection change, so handlers reading SelectedEntries see the
                // clicked item.
                MenuRequested?.Invoke(this, new FileMenuEventArgs(hit?.Tag as FileEntry, lv.PointToScreen(e.Location)));
            };
            lblEmpty.MouseUp += (s, e) =>
            {
                if (e.Button == MouseButtons.Right)
                    MenuRequested?.Invoke(this, new FileMenuEventArgs(null, lblEmpty.PointToScreen(e.Location)));
            };
            // The form listens on this control; key and drop events of the inner list are passed on.
            lv.KeyDown += (s, e) => OnKeyDown(e);
            lv.DragEnter += (s, e) => OnDragEnter(e);
            lv.DragOver += (s, e) => OnDragOver(e);
            lv.DragDrop += (s, e) => OnDragDrop(e);
            // The label covers the list when it is empty, so it needs its own drop handlers or
            // nothing could be dropped into an empty view.
            lblEmpty.AllowDrop = true;
            lblEmpty.DragEnter += (s, e) => OnDragEnter(e);
            lblEmpty.DragDrop += (s, e) => OnDragDrop(e);
        }

        public string EmptyText
        {
            get => emptyText;
            // Null is stored as an empty string, so the getter never returns null.
            set { emptyText = value ?? ""; lblEmpty.Text = emptyText; }
        }

        public List<FileEntry> SelectedEntries
        {
            // Built fresh on each call from the selected items. Items whose Tag is not a FileEntry
            // are skipped, so the list may be empty but never holds null.
            get { return lv.SelectedItems.Cast<ListViewItem>().Select(x => x.Tag as FileEntry).Where(x => x != null).ToList(); }
        }

        /// <summary>Fills the view; paths in keep stay selected when they are still listed.</summary>
        public void SetItems(List<FileEntry> entries, List<string> keep)
        {
            // Repainting stops while the list is rebuilt. The finally keeps the list from staying
            // frozen if Sort or MakeItem throws.
            lv.BeginUpdate();
            try
            {
                lv.Items.Clear();
                // Null entries gives an empty list, which then shows the empty-text label.
                foreach (var e in Sort(entries ?? new List<FileEntry>()))
                    lv.Items.Add(MakeItem(e));
            }
            finally { lv.EndUpdate(); }
            lblEmpty.Visible = lv.Items.Count == 0;
            // Runs after the refill because Clear dropped every selection; a null keep leaves
            // nothing selected.
            SelectPaths(keep);
        }

        public void SelectPaths(List<string> paths)
        {
            // Paths compare without case, so "A.txt" in paths reselects an entry whose FullPath is
            // "a.txt".
            var set = new HashSet<string>(paths ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            lv.BeginUpdate();
            try
            {
                ListViewItem first = null;
                foreach (ListViewItem it in lv.Items)
                {
                    // Every item is set, selected or not, so any selection not in paths is
                    // cleared. An entry with a null FullPath is looked up as "".
                    bool sel = it.Tag is FileEntry fe && set.Contains(fe.FullPath ?? "");
                    it.Selected = sel;
                    if (sel && first == null) first = it;
                }
                // Only the first match in list order gets focus and is scrolled into view; with no
                // match, focus is left as it was.
                if (first != null) { first.Focused = true; first.EnsureVisible(); }
            }
            finally { lv.EndUpdate(); }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the UserControl is handed to the inner list, so keyboard input acts
            // on the items.
            lv.Focus();
        }

        /// <summary>Folders first, then by name.</summary>
        protected virtual IEnumerable<FileEntry> Sort(List<FileEntry> entries)
        {
            // OrderByDescending on IsFolder puts true first; names then compare by current
            // culture, ignoring case.
            return entries.OrderByDescending(x => x.IsFolder).ThenBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase);
        }

        protected abstract ListViewItem MakeItem(FileEntry e);
    }

    /// <summary>Card view: one tile per item with its type and size.</summary>
    public class FileCardView : FileViewBase
    {
        public FileCardView()
        {
            lv.View = View.Tile;
            // Each tile is 240 by 48 pixels, which leaves room for the name line and one info
            // line.
            lv.TileSize = new Size(240, 48);
            lv.Columns.Add("Tên", 220);
            // Tile view shows sub-item text only for columns that exist, so this second column is
            // what shows the type and meta line under the name.
            lv.Columns.Add("Thông tin", 220);
        }

        protected override ListViewItem MakeItem(FileEntry e)
        {
            var it = new ListViewItem(e.Name) { Tag = e, Name = e.FullPath };
            it.SubItems.Add(e.TypeText + " · " + e.Meta);
            // Read-only entries are drawn in the same grey as the empty text.
            if (e.ReadOnly) it.ForeColor = Color.FromArgb(100, 116, 139);
            return it;
        }
    }

    /// <summary>Details view: name, type, size and date columns; a header click sorts.</summary>
    public class FileListView : FileViewBase
    {
        /// <summary>
        /// A new instance starts ascending by name.
        /// </summary>
        private FileSortColumn sortColumn = FileSortColumn.Name;
        private bool sortDesc;
        /// <summary>
        /// Holds the list last passed through Sort, so a header click can re-sort without the form
        /// supplying the entries again.
        /// </summary>
        private List<FileEntry> last = new List<FileEntry>();

        public FileListView()
        {
            lv.View = View.Details;
            lv.Columns.Add("Tên", 320);
            lv.Columns.Add("Loại", 160);
            lv.Columns.Add("Kích thước", 110, HorizontalAlignment.Right);
            lv.Columns.Add("Ngày sửa", 140);
            lv.ColumnClick += (s, e) =>
            {
                // The column index is read as a FileSortColumn value, so the order of the columns
                // added above must stay in step with that enum.
                var col = (FileSortColumn)e.Column;
                // A second click on the same column flips the direction, and a click on another
                // column starts ascending. Example: Name ascending, click Name gives descending,
                // then click Size gives Size ascending.
                sortDesc = col == sortColumn && !sortDesc;
                sortColumn = col;
                // The selection is captured before SetItems clears the list, then restored by
                // path.
                var keep = SelectedEntries.Select(x => x.FullPath).ToList();
                SetItems(last, keep);
            };
        }

        protected override IEnumerable<FileEntry> Sort(List<FileEntry> entries)
        {
            // Storing the list here catches every refill, including the form's own SetItems calls.
            last = entries;
            Func<FileEntry, object> key;
            switch (sortColumn)
            {
                case FileSortColumn.Type: key = x => x.TypeText ?? ""; break;
                // Folders are keyed by ItemCount and files by Size. Because folders are ordered
                // first, a folder key is never compared with a file key.
                case FileSortColumn.Size: key = x => x.IsFolder ? x.ItemCount : x.Size; break;
                case FileSortColumn.Modified: key = x => x.Modified; break;
                default: key = x => x.Name ?? ""; break;
            }
            // Folders stay above files whichever way the column sorts.
            var byFolder = entries.OrderByDescending(x => x.IsFolder);
            // The keys are boxed, so Comparer<object>.Default compares them through their own
            // IComparable.
            return sortDesc ? byFolder.ThenByDescending(key, Comparer<object>.Default) : byFolder.ThenBy(key, Comparer<object>.Default);
        }

        protected override ListViewItem MakeItem(FileEntry e)
        {
            var it = new ListViewItem(e.Name) { Tag = e, Name = e.FullPath };
            it.SubItems.Add(e.TypeText);
            it.SubItems.Add(e.Meta);
            // DateTime.MinValue marks an unknown date and gives a blank cell.
            it.SubItems.Add(e.Modified > DateTime.MinValue ? e.Modified.ToString("dd/MM/yyyy HH:mm") : "");
            if (e.ReadOnly) it.ForeColor = Color.FromArgb(100, 116, 139);
            return it;
        }
    }
}
