/*
 * Builds a customer block from a search box, a suggestion dropdown, a VIP card header and a text
 * label, and passes user actions to the owning screen through events. Each keystroke restarts a
 * 250 ms timer. When it fires, Suggest asks the SuggestTheVip callback for up to 20 cards and
 * shows them in the dropdown. Picking one clears the box and raises TheVipPicked. The owner
 * decides what a search or pick means and reports the result back through SetCustomer, which
 * switches between the header and the label. AllowEdit gates typing, suggestions, Enter and three
 * of the four buttons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FontAwesome.Sharp;
using TalriRo;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Customer block of the retail V2 screen (used by S04F_HoaDonBanLeV2): a
    /// "phone / card code" box with VIP card suggestions while typing, the current customer or
    /// VIP card, and buttons for walk-in customer, clear, new card and card details.
    /// </summary>
    internal class CustomerVipCard : BanLeCard
    {
        /// <summary>
        /// Passed as the take argument, capping the rows asked for per suggestion.
        /// </summary>
        private const int SuggestTake = 20;

        private readonly TextBox txtSearch = new TextBox();
        private readonly TheVipDropdown dropdown = new TheVipDropdown();
        /// <summary>
        /// Acts as a debounce: typing "09" then "091" inside 250 ms sends one query, for "091",
        /// because every TextChanged stops and restarts the timer.
        /// </summary>
        private readonly Timer suggestDelay = new Timer { Interval = 250 };
        private readonly TheVipHeader header = new TheVipHeader();
        private readonly Label lblCustomer;
        private readonly IconButton btnKhachLe, btnClear, btnAdd, btnInfo;
        private bool allowEdit = true;

        /// <summary>Raised with the typed text when Enter is pressed without a suggestion picked.</summary>
        public event Action<string> SearchSubmitted;

        /// <summary>Raised with the VIP card row picked from the suggestions.</summary>
        public event Action<DataRow> TheVipPicked;

        public event EventHandler KhachLeClicked;
        public event EventHandler ClearClicked;
        public event EventHandler AddClicked;
        public event EventHandler InfoClicked;

        /// <summary>(keyword, take) → matching VIP cards; null turns the suggestions off.</summary>
        public Func<string, int, DataTable> SuggestTheVip { get; set; }

        public CustomerVipCard()
        {
            Padding = new Padding(12, 10, 12, 10);
            Height = 150;

            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 34, ColumnCount = 5, BackColor = BanLeTheme.Surface };
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Column 0 takes all remaining width; the four 36 px columns hold the buttons in the
            // order they are added below.
            for (int i = 0; i < 4; i++) top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36));
            txtSearch.Dock = DockStyle.Fill;
            txtSearch.Font = BanLeTheme.Input;
            btnKhachLe = SmallButton(IconChar.User, "Khách lẻ");
            btnClear = SmallButton(IconChar.Xmark, "Bỏ khách hàng");
            btnAdd = SmallButton(IconChar.Plus, "Thêm thẻ VIP");
            btnInfo = SmallButton(IconChar.CircleInfo, "Thông tin thẻ VIP");
            top.Controls.Add(txtSearch, 0, 0);
            top.Controls.Add(btnKhachLe, 1, 0);
            top.Controls.Add(btnClear, 2, 0);
            top.Controls.Add(btnAdd, 3, 0);
            top.Controls.Add(btnInfo, 4, 0);

            lblCustomer = BanLeUI.Label(string.Empty, BanLeTheme.Bold, BanLeTheme.Text);
            lblCustomer.Dock = DockStyle.Top;
            lblCustomer.Height = 28;
            lblCustomer.AutoEllipsis = true;
            header.Dock = DockStyle.Fill;

            // The Fill header is added first, so the two top-docked controls dock before it. The
            // last added, top, ends up topmost, the label sits under it and the header fills the
            // rest.
            Controls.Add(header);
            Controls.Add(lblCustomer);
            Controls.Add(top);

            btnKhachLe.Click += (s, e) => KhachLeClicked?.Invoke(this, EventArgs.Empty);
            btnClear.Click += (s, e) => ClearClicked?.Invoke(this, EventArgs.Empty);
            btnAdd.Click += (s, e) => AddClicked?.Invoke(this, EventArgs.Empty);
            btnInfo.Click += (s, e) => InfoClicked?.Invoke(this, EventArgs.Empty);

            dropdown.Picked += row =>
            {
                // Clearing the text fires TextChanged again. When the timer then fires, Suggest
                // sees fewer than 2 characters and closes the dropdown.
                txtSearch.Text = string.Empty;
                TheVipPicked?.Invoke(row);
            };
            txtSearch.KeyDown += TxtSearch_KeyDown;
            txtSearch.TextChanged += (s, e) => { suggestDelay.Stop(); suggestDelay.Start(); };
            // Suggest also checks Focused, so a tick arriving after focus has left does not reopen
            // the dropdown.
            txtSearch.Leave += (s, e) => dropdown.Close();
            // The timer is stopped first so it fires once per pause instead of repeating every 250
            // ms.
            suggestDelay.Tick += (s, e) => { suggestDelay.Stop(); Suggest(); };
            // Starts in the walk-in state, with the header hidden and the info button disabled.
            SetCustomer(null, string.Empty, string.Empty);
        }

        public bool AllowEdit
        {
            get { return allowEdit; }
            set
            {
                allowEdit = value;
                txtSearch.ReadOnly = !value;
                // btnInfo is left to SetCustomer, so card details stay reachable while editing is
                // off.
                btnKhachLe.Enabled = btnClear.Enabled = btnAdd.Enabled = value;
                if (!value) dropdown.Close();
            }
        }

        /// <summary>
        /// Shows the VIP card when there is one; otherwise the customer name and phone, or the
        /// walk-in prompt when both are empty.
        /// </summary>
        public void SetCustomer(DataRow theVip, string tenKH, string dienThoai)
        {
            header.SetData(theVip);
            header.Visible = theVip != null;
            btnInfo.Enabled = theVip != null;
            if (theVip != null)
                lblCustomer.Text = string.Empty;
            else if (string.IsNullOrEmpty(tenKH) && string.IsNullOrEmpty(dienThoai))
                lblCustomer.Text = "Khách lẻ";
            else
                lblCustomer.Text = string.IsNullOrEmpty(dienThoai) ? tenKH : tenKH + " - " + dienThoai;
            lblCustomer.Visible = theVip == null;
        }

        public void ClearSearch()
        {
            suggestDelay.Stop();
            txtSearch.Text = string.Empty;
            dropdown.Close();
        }

        private void Suggest()
        {
            string kw = txtSearch.Text.Trim();
            // For example, typing "a" closes the dropdown without a query, as does a box without
            // focus or a null callback.
            if (!allowEdit || SuggestTheVip == null || kw.Length < 2 || !txtSearch.Focused)
            {
                dropdown.Close();
                return;
            }
            DataTable dt = SuggestTheVip(kw, SuggestTake);
            // A null table is shown as an empty suggestion list.
            List<DataRow> rows = dt == null ? new List<DataRow>() : dt.Rows.Cast<DataRow>().ToList();
            dropdown.ShowFor(txtSearch, rows, kw);
        }

        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // While the dropdown is open it gets the first chance at each key. A key it handles is
            // suppressed, so it never reaches the text box.
            if (dropdown.Visible && dropdown.HandleKey(e))
            {
                e.Handled = e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyCode == Keys.Enter && allowEdit)
            {
                // Enter is always swallowed when editing is allowed, but the event is raised only
                // for non-blank text.
                e.Handled = e.SuppressKeyPress = true;
                string kw = txtSearch.Text.Trim();
                if (kw.Length > 0) SearchSubmitted?.Invoke(kw);
            }
        }

        private static IconButton SmallButton(IconChar icon, string tip)
        {
            var btn = new IconButton { IconChar = icon, IconSize = 16, Dock = DockStyle.Fill, Margin = new Padding(2), Text = string.Empty };
            BanLeUI.StyleButton(btn);
            new ToolTip().SetToolTip(btn, tip);
            return btn;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Neither the timer nor the dropdown is added to Controls, so base.Dispose would
                // not reach them.
                suggestDelay.Dispose();
                dropdown.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
