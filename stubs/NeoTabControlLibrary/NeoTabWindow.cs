// Stand-in for NeoTabControlLibrary's NeoTabWindow: a tab control whose pages (NeoTabPage) are its
// child controls. A strip at the top, drawn by the Renderer, shows one header per page in the order
// the pages were added; clicking a header shows that page, clicking its close glyph removes it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NeoTabControlLibrary.Renderer;
using NeoTabControlLibrary.Renderer.VS2010;

namespace NeoTabControlLibrary
{
    public class NeoTabWindow : Control, ISupportInitialize
    {
        private const int MaxItemWidth = 220;
        private const int ItemGap = 2;

        private readonly List<NeoTabPage> _pages = new List<NeoTabPage>();
        private readonly List<Rectangle> _itemBounds = new List<Rectangle>();
        private readonly ToolTip _toolTip = new ToolTip();
        private RendererBase _renderer = new VS2010LikeRenderer();
        private NeoTabPage _selected;
        private int _hotIndex = -1;
        private bool _closeHot;
        private bool _initializing;

        public NeoTabWindow()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                     ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;

        public event EventHandler<TabPageRemovedEventArgs> TabPageRemoved;

        /// <summary>The pages in the order they were added (the order of the headers).</summary>
        [Browsable(false)]
        public ReadOnlyCollection<NeoTabPage> TabPages => _pages.AsReadOnly();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RendererBase Renderer
        {
            get => _renderer;
            set
            {
                _renderer = value ?? new VS2010LikeRenderer();
                PerformLayout();
                RebuildSmartButtons();
            }
        }

        /// <summary>The renderer by its class name; only VS2010LikeRenderer is known.</summary>
        public string RendererName
        {
            get => _renderer.GetType().Name;
            set
            {
                if (value == nameof(VS2010LikeRenderer) && !(_renderer is VS2010LikeRenderer))
                    Renderer = new VS2010LikeRenderer();
            }
        }

        [Browsable(false)]
        public int SelectedIndex => _selected == null ? -1 : _pages.IndexOf(_selected);

        [Browsable(false)]
        public NeoTabPage SelectedTab => _selected;

        public override Rectangle DisplayRectangle
        {
            get
            {
                int strip = _renderer.ItemHeight;
                return new Rectangle(0, strip, Math.Max(0, ClientSize.Width), Math.Max(0, ClientSize.Height - strip));
            }
        }

        public void BeginInit()
        {
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            RebuildSmartButtons();
        }

        /// <summary>Shows the page at index and raises SelectedIndexChanged; other pages are hidden.</summary>
        public void OnNavigateTabPage(int index)
        {
            if (index < 0 || index >= _pages.Count) return;
            NeoTabPage page = _pages[index];
            _selected = page;
            foreach (NeoTabPage p in _pages)
                if (p != page) p.Visible = false;
            page.Visible = true;
            page.BringToFront();
            Invalidate();
            SelectedIndexChanged?.Invoke(this, new SelectedIndexChangedEventArgs(page, index));
        }

        /// <summary>Lays out the page headers again (after pages or captions change) and redraws.</summary>
        public void RebuildSmartButtons()
        {
            if (_initializing) return;
            _itemBounds.Clear();
            int x = 2;
            int height = _renderer.ItemHeight;
            Font font = _renderer.CaptionFont(this);
            foreach (NeoTabPage page in _pages)
            {
                int textWidth = TextRenderer.MeasureText(page.Text ?? string.Empty, font).Width;
                int width = Math.Min(MaxItemWidth, textWidth + 2 * _renderer.ItemPadding + _renderer.CloseButtonWidth);
                _itemBounds.Add(new Rectangle(x, 3, width, height - 3));
                x += width + ItemGap;
            }
            Invalidate();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is NeoTabPage page && !_pages.Contains(page))
            {
                _pages.Add(page);
                // A new page stays hidden until it is navigated to, unless it is the only one.
                if (_selected != null) page.Visible = false;
                RebuildSmartButtons();
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            if (!(e.Control is NeoTabPage page)) return;
            int index = _pages.IndexOf(page);
            if (index < 0) return;
            _pages.RemoveAt(index);
            bool wasSelected = page == _selected;
            if (wasSelected) _selected = null;
            RebuildSmartButtons();
            TabPageRemoved?.Invoke(this, new TabPageRemovedEventArgs(page));
            if (wasSelected && _pages.Count > 0 && !IsDisposed && !Disposing)
                OnNavigateTabPage(Math.Min(index, _pages.Count - 1));
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RebuildSmartButtons();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var strip = new Rectangle(0, 0, ClientSize.Width, _renderer.ItemHeight);
            _renderer.DrawBackground(e.Graphics, strip, BackColor);
            for (int i = 0; i < _itemBounds.Count && i < _pages.Count; i++)
            {
                Rectangle bounds = _itemBounds[i];
                _renderer.DrawItem(e.Graphics, this, bounds, _pages[i].Text, _pages[i] == _selected,
                    i == _hotIndex, CloseBounds(bounds), i == _hotIndex && _closeHot);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int hot = HitTest(e.Location);
            bool closeHot = hot >= 0 && CloseBounds(_itemBounds[hot]).Contains(e.Location);
            if (hot == _hotIndex && closeHot == _closeHot) return;
            bool itemChanged = hot != _hotIndex;
            _hotIndex = hot;
            _closeHot = closeHot;
            if (itemChanged)
            {
                string tip = hot >= 0 ? _pages[hot].ToolTipText : null;
                _toolTip.SetToolTip(this, string.IsNullOrEmpty(tip) ? null : tip);
            }
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _hotIndex = -1;
            _closeHot = false;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int index = HitTest(e.Location);
            if (index < 0) return;
            NeoTabPage page = _pages[index];
            bool close = e.Button == MouseButtons.Middle ||
                         e.Button == MouseButtons.Left && CloseBounds(_itemBounds[index]).Contains(e.Location);
            if (close)
            {
                _hotIndex = -1;
                Controls.Remove(page);
            }
            else if (e.Button == MouseButtons.Left && page != _selected)
            {
                OnNavigateTabPage(index);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _toolTip.Dispose();
            base.Dispose(disposing);
        }

        private int HitTest(Point p)
        {
            for (int i = 0; i < _itemBounds.Count && i < _pages.Count; i++)
                if (_itemBounds[i].Contains(p)) return i;
            return -1;
        }

        private Rectangle CloseBounds(Rectangle item)
        {
            int w = _renderer.CloseButtonWidth;
            return new Rectangle(item.Right - w - 4, item.Y + (item.Height - w) / 2, w, w);
        }
    }
}
