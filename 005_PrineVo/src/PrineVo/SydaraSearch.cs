using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MetroFramework.Controls;
using PrineVo.Controls;

namespace PrineVo
{
    /// <summary>
    /// Search box of the list forms: a Metro text box that filters a linked grid as the user
    /// types. The text is applied after SearchDebounceMilliseconds of quiet typing, at once on
    /// Enter or on the search button. With OnRemoteSearch set, the text goes to that callback
    /// (the form reloads its data) instead of filtering rows locally.
    /// A FlatGrid (FlatGrid) is filtered through its own search (FlatGrid.ApplySearch); an older
    /// AdaGrid (g) through the DataView behind its DataSource.
    /// </summary>
    public class SydaraSearch : MetroTextBox
    {
        private readonly Timer debounceTimer;
        private int searchDebounceMilliseconds = 250;
        private int borderRadius;
        private bool allowEdit = true;
        private string lastAppliedText = string.Empty;

        public SydaraSearch()
        {
            debounceTimer = new Timer { Interval = searchDebounceMilliseconds };
            debounceTimer.Tick += (s, e) =>
            {
                debounceTimer.Stop();
                RunSearch(false);
            };
            ButtonClick += (s, e) => RunSearch(true);
            ClearClicked += () => RunSearch(true);
        }

        /// <summary>Caption of the box (designer text; the box itself shows PromptText).</summary>
        [DefaultValue("")]
        public string Label { get; set; } = string.Empty;

        /// <summary>Old grid filtered by this box (its DataSource must be a DataTable, DataView or BindingSource).</summary>
        [DefaultValue(null)]
        public AdaGrid g { get; set; }

        /// <summary>Grid filtered by this box.</summary>
        [DefaultValue(null)]
        public FlatGrid FlatGrid { get; set; }

        /// <summary>When set, the search text is handed to this callback and no rows are filtered here.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Action<string> OnRemoteSearch { get; set; }

        /// <summary>Quiet time after the last key before the text is applied; 0 applies on every change.</summary>
        [DefaultValue(250)]
        public int SearchDebounceMilliseconds
        {
            get => searchDebounceMilliseconds;
            set
            {
                searchDebounceMilliseconds = Math.Max(0, value);
                if (searchDebounceMilliseconds > 0) debounceTimer.Interval = searchDebounceMilliseconds;
            }
        }

        /// <summary>Rounds the corners of the box (0 = square).</summary>
        [DefaultValue(0)]
        public int BorderRadius
        {
            get => borderRadius;
            set { borderRadius = Math.Max(0, value); UpdateRegion(); }
        }

        /// <summary>False makes the box read-only and stops it filtering.</summary>
        [DefaultValue(true)]
        public bool AllowEdit
        {
            get => allowEdit;
            set
            {
                allowEdit = value;
                ReadOnly = !value;
            }
        }

        /// <summary>The grid this box filters (FlatGrid searches use it to find their box).</summary>
        public FlatGrid ResolveFlatGrid()
        {
            return FlatGrid;
        }

        /// <summary>Applies text to the linked grid now (no remote callback, no debounce).</summary>
        public void Search(string text)
        {
            text = (text ?? string.Empty).Trim();
            lastAppliedText = text;
            if (FlatGrid != null && !FlatGrid.IsDisposed)
            {
                FlatGrid.ApplySearch(text);
            }
            if (g != null && !g.IsDisposed)
            {
                FilterDataSource(g.DataSource, text);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (DesignMode || !allowEdit) return;
            debounceTimer.Stop();
            if (searchDebounceMilliseconds <= 0)
                RunSearch(false);
            else
                debounceTimer.Start();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !Multiline)
            {
                debounceTimer.Stop();
                RunSearch(true);
            }
            else if (e.KeyCode == Keys.Escape && TextLength > 0)
            {
                Clear();
                e.SuppressKeyPress = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                debounceTimer.Stop();
                debounceTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// force=false skips a text that is already applied, so the debounce timer does not refilter
        /// for the same text.
        /// </summary>
        private void RunSearch(bool force)
        {
            if (IsDisposed || !allowEdit) return;
            string text = (Text ?? string.Empty).Trim();
            if (!force && string.Equals(text, lastAppliedText, StringComparison.Ordinal)) return;
            if (OnRemoteSearch != null)
            {
                lastAppliedText = text;
                OnRemoteSearch(text);
                return;
            }
            Search(text);
        }

        /// <summary>Every column of the table is searched (string columns accent-insensitively).</summary>
        private static void FilterDataSource(object source, string text)
        {
            DataView view = null;
            if (source is BindingSource bs)
            {
                view = bs.List as DataView;
                if (view == null)
                {
                    if (bs.SupportsFiltering)
                        bs.Filter = string.IsNullOrEmpty(text) ? null : DbFuncs.BuildFilterQuery(text, new List<string>());
                    return;
                }
                bs.RemoveFilter();
            }
            else if (source is DataView dv)
            {
                view = dv;
            }
            else if (source is DataTable dt)
            {
                view = dt.DefaultView;
            }
            else if (source is DataSet ds && ds.Tables.Count > 0)
            {
                view = ds.Tables[0].DefaultView;
            }
            if (view == null || view.Table == null) return;

            var columns = new List<string>();
            foreach (DataColumn c in view.Table.Columns) columns.Add(c.ColumnName);
            FlatRowFilter.Apply(view, string.IsNullOrEmpty(text) ? null : FlatRowFilter.Search(text, columns, view.Table));
        }

        private void UpdateRegion()
        {
            if (borderRadius <= 0 || Width <= 0 || Height <= 0)
            {
                if (Region != null) Region = null;
                return;
            }
            using (GraphicsPath path = UiPaint.RoundedRect(new Rectangle(0, 0, Width, Height), borderRadius))
            {
                Region = new Region(path);
            }
        }
    }
}
