/*
 * Provides a point-of-sale search-and-scan box. Typed text is debounced, searched on a background
 * task, ranked and shown in a PosScanDropdown, while Enter tries an exact code lookup and raises
 * ItemSelected or CodeEntered. The price-list and warehouse context is read from caller-supplied
 * delegates just before each lookup, and a change in either discards the cached stock quantities.
 * A running version counter drops the results of any search or scan that a newer one has
 * overtaken. Stock for the shown rows is fetched after the list appears and merged into that
 * cache, and the control paints its own rounded frame and lays out its children by hand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Ô tìm hàng / quét mã; vẽ nền bo tròn tự vẽ.
    /// Mục hiện ở PosScanDropdown trong cùng form — không phải ContextMenuStrip.
    /// </summary>
    internal class PosScanBox : UserControl
    {
        /// <summary>
        /// Passed as the row limit to SearchProducts, so one suggestion list holds at most this
        /// many rows.
        /// </summary>
        private const int MaxResults = 50;
        private const string Placeholder = "Quét mã vạch, nhập mã SKU hoặc tên sản phẩm...";

        private readonly TextBox txt = new TextBox { BorderStyle = BorderStyle.None, Font = BanLeTheme.Input, BackColor = BanLeTheme.Surface, ForeColor = BanLeTheme.Text };
        private readonly FontAwesome.Sharp.IconPictureBox iconBarcode = new FontAwesome.Sharp.IconPictureBox
        { IconChar = FontAwesome.Sharp.IconChar.Barcode, IconColor = BanLeTheme.Text, IconSize = 24, BackColor = BanLeTheme.Surface,Size = new System.Drawing.Size(28, 28) };
        private readonly FontAwesome.Sharp.IconButton btnClear = new FontAwesome.Sharp.IconButton
        { IconChar = FontAwesome.Sharp.IconChar.CircleXmark, IconColor = BanLeTheme.TextMuted, IconSize = 18, FlatStyle = FlatStyle.Flat, BackColor = BanLeTheme.Surface, Size = new System.Drawing.Size(28, 28), Cursor = System.Windows.Forms.Cursors.Hand, Visible = false, TabStop = false };
        private readonly FontAwesome.Sharp.IconButton btnSearch = new FontAwesome.Sharp.IconButton
        { IconChar = FontAwesome.Sharp.IconChar.MagnifyingGlass, IconColor = Color.White, IconSize = 20, FlatStyle = FlatStyle.Flat, BackColor = BanLeTheme.Primary, Cursor = System.Windows.Forms.Cursors.Hand, TabStop = false };
        private readonly PosScanDropdown dropdown;

        private bool focused;
        /// <summary>
        /// Incremented by every ShowSuggestions and ScanExact call; an awaited result is used only
        /// if the counter still equals the value captured before the await.
        /// </summary>
        private int searchVersion;
        /// <summary>
        /// Cache of stock quantity per product code, filled by LoadStockFor and set to null by
        /// ResetStock whenever the price list or warehouse changes.
        /// </summary>
        private IDictionary<string, double> stock;
        private Func<string> maBGSource;
        private Func<string> maKhoSource;
        /// <summary>
        /// Snapshot of the price list and warehouse taken by CaptureContext; the delegates built in
        /// UseProductSource read these fields, not the sources, at call time.
        /// </summary>
        private string ctxMaBG;
        private string ctxMaKho;

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, string lParam);

        public PosScanBox()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Height = 44;
            BackColor = BanLeTheme.Surface;
            Padding = new Padding(0);
            btnClear.FlatAppearance.BorderSize = 0;
            btnSearch.FlatAppearance.BorderSize = 0;
            Controls.AddRange(new Control[] { iconBarcode, txt, btnClear, btnSearch });
            
            SetCueBanner(txt, Placeholder);
            dropdown = new PosScanDropdown();
            // Picked passes the chosen row and whether the list should stay open: staying open
            // selects the text so the next scan overwrites it, otherwise the box is cleared, and
            // focus returns to the text box either way.
            dropdown.Picked += (row, keepOpen) =>
            {
                ItemSelected?.Invoke(row);
                if (keepOpen)
                    txt.SelectAll();
                else
                    Clear();
                txt.Focus();
            };

            // Each keystroke restarts the 250 ms timer, so the search runs only after typing
            // pauses; emptying the box closes the list instead.
            txt.TextChanged += (s, e) =>
            {
                btnClear.Visible = txt.TextLength > 0;
                debounce.Stop();
                if (txt.TextLength == 0)
                    dropdown.Close();
                else
                    debounce.Start();
            };
            txt.KeyDown += Txt_KeyDown;
            txt.GotFocus += (s, e) => { focused = true; Invalidate(); };
            txt.LostFocus += (s, e) =>
            {
                focused = false;
                Invalidate();
                // Deferred with BeginInvoke so the check runs after the focus change settles; the
                // list stays open while the mouse is over it, so a click inside it can still be
                // handled.
                BeginInvoke((MethodInvoker)(() =>
                {
                    if (dropdown.Visible && !dropdown.Bounds.Contains(Cursor.Position))
                        dropdown.Close();
                }));
            };

            debounce.Tick += (s, e) => { debounce.Stop(); ShowSuggestions(); };
            btnClear.Click += (s, e) => { Clear(); txt.Focus(); };
            // With an empty box the search button only moves focus to the text box.
            btnSearch.Click += (s, e) => { if(txt.TextLength > 0) ShowSuggestions();else txt.Focus(); };
            Click += (s, e) => txt.Focus();
        }

        public Func<string, int, DataTable> SearchProducts { get; set; }

        public Func<string, DataRow> FindExact { get; set; }

        public Func<ICollection<string>, IDictionary<string, double>> LoadStock { get; set; }

        private readonly Timer debounce = new Timer { Interval = 250 };
        private LoaiBangGia bangGiaMacDinh = LoaiBangGia.B1;

        /// <summary>
        /// Wires the three lookup delegates to BanLeV2Data using the captured context. With
        /// exactBySource false, FindExact is null and Enter goes straight to CodeEntered; LoadStock
        /// yields null when PosThietLap.ViewTonKhoHDS is off, which LoadStockFor treats as no data.
        /// </summary>
        public void UseProductSource(Func<string> maBG, Func<string> maKho, LoaiBangGia macDinh = LoaiBangGia.B1, bool exactBySource = true)
        {
            bangGiaMacDinh = macDinh;
            maBGSource = maBG;
            maKhoSource = maKho;
            SearchProducts = (kw, take) => BanLeV2Data.SearchProducts(kw, string.Empty, 0, take, false, out _, ctxMaBG);
            FindExact = exactBySource ? code => BanLeV2Data.FindProductExact(code, ctxMaBG) : (Func<string, DataRow>)null;
            LoadStock = codes => PosThietLap.ViewTonKhoHDS ? BanLeV2Data.LoadTonKho(ctxMaKho, codes) : null;
        }

        public string CurrentMaBG
        {
            get
            {
                // Refreshes the context first, so the value returned reflects the current sources
                // and may reset the stock cache.
                CaptureContext();
                return ctxMaBG;
            }
        }

        /// <summary>
        /// Returns early when no sources are set, which leaves the previous context in place. An
        /// empty price list from the source falls back to the default list for bangGiaMacDinh.
        /// Comparison is case-insensitive, so "KHO1" and "kho1" keep the cache.
        /// </summary>
        private void CaptureContext()
        {
            if (maBGSource == null && maKhoSource == null)
                return;
            string maBG = maBGSource?.Invoke();
            if (maBGSource != null && string.IsNullOrEmpty(maBG))
                maBG = DataSync.SyncGiaInfo.GetBangGiaMacDinh(bangGiaMacDinh);
            string maKho = maKhoSource?.Invoke();
            if (!string.Equals(maBG, ctxMaBG, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(maKho, ctxMaKho, StringComparison.OrdinalIgnoreCase))
                ResetStock();
            ctxMaBG = maBG;
            ctxMaKho = maKho;
        }

        public event Action<DataRow> ItemSelected;

        public event Action<string> CodeEntered;

        public Func<string, double> InCart
        {
            set => dropdown.InCart = value;
        }

        /// <summary>
        /// Clears both the local cache and the dropdown's reference so neither shows quantities
        /// from another warehouse or price list.
        /// </summary>
        public void ResetStock()
        {
            stock = null;
            dropdown.Stock = null;
        }

        public bool ReadOnly
        {
            get => txt.ReadOnly;
            // Read-only also disables the search button; FocusScan and ShowSuggestions check the
            // same flag.
            set { txt.ReadOnly = value; btnSearch.Enabled = !value; }
        }
        

        public string ScanText
        {
            get => txt.Text.Trim();
        }

        public void Clear()
        {
            debounce.Stop();
            txt.Text = string.Empty;
            dropdown.Close();
        }

        public void FocusScan()
        {
            if (txt.ReadOnly)
                return;
            txt.Focus();
            txt.SelectAll();
        }

        /// <summary>Bỏ danh sách trước; rồi mới xóa ô. Không đóng form.</summary>
        public bool HandleEscape()
        {
            if (dropdown.Visible)
            {
                dropdown.Close();
                return true;
            }
            if (txt.TextLength > 0)
            {
                Clear();
                return true;
            }
            return true;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is intercepted here and in ProcessDialogKey so the control handles it before
            // the containing form does.
            if (keyData == Keys.Escape)
            {
                return HandleEscape();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                return HandleEscape();
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Order matters: Escape is handled first, then a visible dropdown gets the key (for
        /// example arrow navigation), and only keys it declines reach the Return branch.
        /// </summary>
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                HandleEscape();
                e.SuppressKeyPress = e.Handled = true;
            }
            else if (dropdown.Visible && dropdown.HandleKey(e))
                e.SuppressKeyPress = e.Handled = true;
            else if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = e.Handled = true;
                // Stopping the timer prevents a pending suggestion search from starting after the
                // scan.
                debounce.Stop();
                string code = txt.Text.Trim();
                if (code.Length == 0)
                    return;
                ScanExact(code);
            }
        }

        /// <summary>
        /// Reads the context and claims a version before the lookup. A lookup failure is logged and
        /// leaves exact null, so the code still goes to CodeEntered. If a newer search or scan
        /// started meanwhile, or the control was disposed, nothing is raised.
        /// </summary>
        private async void ScanExact(string code) // async fire-and-forget
        {
            CaptureContext();
            int version = ++searchVersion;

            DataRow exact = null;
            try
            {
                if (FindExact != null)
                    exact = await Task.Run(() => FindExact(code));
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Warn("Tra mã {0}: {1}", code, ex.Message);
            }
            if (IsDisposed || version != searchVersion)
                return;

            if (exact != null)
            {
                ItemSelected?.Invoke(exact);
                // A found product is added through ItemSelected and the box is emptied for the
                // next scan.
                Clear();
                return;
            }

            CodeEntered?.Invoke(code);
        }

        public async void ShowSuggestions()
        {
            string keyword = txt.Text.Trim();
            // Also returns when the box is read-only, so no list appears while editing is blocked.
            if (SearchProducts == null || keyword.Length == 0 || txt.ReadOnly)
                return;
            CaptureContext();
            int version = ++searchVersion;

            DataTable dt;
            try
            {
                dt = await Task.Run(() => SearchProducts(keyword, MaxResults));
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Warn("Tìm hàng {0}: {1}", keyword, ex.Message);
                return;
            }
            // Results are dropped if the text changed during the search, even when no newer search
            // has started yet.
            if (IsDisposed || version != searchVersion || txt.Text.Trim() != keyword)
                return;
            
            string key = BanLeV2Text.Normalize(keyword);
            
            // Ranks rows by normalized keyword match: for keyword "ab", a row with Code "AB12"
            // ranks 0, one with only Name "Abc..." ranks 1, others 2. OrderBy is stable, so rows
            // keep their search order within each rank.
            List<DataRow> rows = dt.AsEnumerable()
                .Select(r => new
                {
                    Row = r,
                    Rank = BanLeV2Text.Normalize(TalriRo.CoreCols.GetString("Code", r)).StartsWith(key) ? 0
                         : BanLeV2Text.Normalize(TalriRo.CoreCols.GetString("Name", r)).StartsWith(key) ? 1 : 2,
                }).OrderBy(x => x.Rank).Select(x => x.Row).ToList();
            // The list opens with whatever stock is already cached; missing quantities arrive
            // later through LoadStockFor.
            dropdown.Stock = stock;
            dropdown.ShowFor(this, rows, rows.Count, keyword);
            LoadStockFor(rows, version);
        }

        /// <summary>
        /// Requests stock only for codes not yet cached. The context is copied before the await so
        /// stock loaded for a price list or warehouse that has since changed is not merged.
        /// </summary>
        private async void LoadStockFor(List<DataRow> rows, int version)
        {
            if (LoadStock == null || rows.Count == 0)
                return;
            var codes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var r in rows)
            {
                string code = TalriRo.CoreCols.GetString("Code", r);
                if (stock == null || !stock.ContainsKey(code))
                    codes.Add(code);
            }
            if (codes.Count == 0)
                return;
            string loadMaBG = ctxMaBG;
            string loadMaKho = ctxMaKho;
            try
            {
                IDictionary<string, double> loaded = await Task.Run(() => LoadStock(codes));
                // LoadStock returns null when stock display is turned off, which leaves the cache
                // untouched. Stock loaded for a price list or warehouse that has since changed is
                // dropped.
                if (IsDisposed || loaded == null
                    || !string.Equals(loadMaBG, ctxMaBG, StringComparison.OrdinalIgnoreCase)
                    || !string.Equals(loadMaKho, ctxMaKho, StringComparison.OrdinalIgnoreCase))
                    return;
                // Merges into a new dictionary rather than changing the one the dropdown already
                // holds; new values overwrite cached ones for the same code.
                Dictionary<string, double> merged = stock == null
                    ? new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
                    : new Dictionary<string, double>(stock, StringComparer.OrdinalIgnoreCase);
                foreach (var kv in loaded)
                    merged[kv.Key] = kv.Value;
                stock = merged;
                // The cache is kept even for an outdated search, but the dropdown is refreshed
                // only if its list belongs to the current search.
                if (version == searchVersion)
                {
                    dropdown.Stock = stock;
                    dropdown.Invalidate(true);
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Warn("Tồn kho dropdown: {0}", ex.Message);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (btnSearch == null || btnClear == null || iconBarcode == null || txt == null) return;
            int h = Height;
            
            // Worked example at Height 44 and Width 400: the search button is the 44×44 square at
            // x 356, the barcode icon sits at (12, 8), the clear button's left edge is 356 − 28 −
            // 6 = 322, and the text box runs from x 50 with width 322 − 50 − 4 = 268.
            btnSearch.SetBounds(Width - h, 0, h, Height);
            iconBarcode.Location = new System.Drawing.Point(12, (Height - iconBarcode.Height) / 2);
            btnClear.Location = new System.Drawing.Point(btnSearch.Left - btnClear.Width - 6, (Height - btnClear.Height) / 2);

            int x = iconBarcode.Right + 10;
            // The text box is centred vertically using its preferred height, since it has no
            // border of its own.
            txt.SetBounds(x, (Height - txt.PreferredHeight) / 2, btnClear.Left - x - 4, txt.PreferredHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Filling with the parent's color first makes the area outside the rounded corners
            // match the background.
            g.Clear(Parent?.BackColor ?? BanLeTheme.Background);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // One pixel less in each dimension keeps the right and bottom edges of the border
            // inside the control.
            Rectangle frame = new Rectangle(0, 0, Width - 1, Height - 1);
            using (GraphicsPath path = BanLeTheme.RoundedRect(frame, 6))
            using (System.Drawing.SolidBrush fill = new System.Drawing.SolidBrush(BanLeTheme.Surface))
            using (System.Drawing.Pen border = new System.Drawing.Pen(focused ? BanLeTheme.Primary : BanLeTheme.PrimaryBorder, focused ? 2 : 1))
            {
                g.FillPath(fill, path);
                g.DrawPath(border, path);
            }
        }

        /// <summary>Gợi ý mờ trong ô khi chưa gõ (placeholder).</summary>
        internal static void SetCueBanner(TextBox box, string text)
        {
            // The placeholder is sent through SendMessage to the text box's window, which needs a
            // real handle, so without one the call waits for HandleCreated.
            if (box.IsHandleCreated)
            {
                SendMessage(box.Handle, 0x1501, (IntPtr)1, text);
            }
            else
            {
                box.HandleCreated += (s, e) => SendMessage(box.Handle, 0x1501, (IntPtr)1, text);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The timer and the dropdown are not in this control's Controls collection, so they
            // are disposed here explicitly.
            if (disposing)
            {
                debounce.Dispose();
                dropdown.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
