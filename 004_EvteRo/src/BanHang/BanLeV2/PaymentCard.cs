/*
 * Shows four payment-method tiles and a Pay button, and turns the chosen tile into a payment
 * method code. Tile clicks and SelectMethod both go through SelectIndex, which restyles the tiles,
 * refreshes the non-cash line and, when asked, raises MethodChanged with the code. A code from a
 * loaded invoice that matches no tile is kept in loadedCode and reported by Method until a tile is
 * picked. OnLayout sizes the card, growing it when the non-cash line shows and when the Pay button
 * is still its own child.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace EvteRo.BanHang.BanLeV2
{
    // Ô chọn phương thức thanh toán.
    // Tiền mặt = mặc định; chọn QR / Thẻ / Ví → hiện dòng số tiền cần thu.
    internal class PaymentCard : BanLeCard
    {
        private const int TienMat = 0;
        private const int ChuyenKhoan = 1;   // tile thứ 2 cố định ở giao diện = Chuyển khoản / QR
        private const int TileGap = 6;
        private readonly Label lblTitle;
        /// <summary>
        /// Position in this array is the tile index; selectedIndex, codes and the
        /// TienMat/ChuyenKhoan constants all refer to it.
        /// </summary>
        private readonly IconButton[] tiles;
        private readonly Label lblNonCash;
        private readonly IconButton btnPay;
        public IconButton PayButton { get { return btnPay; } }

        public event EventHandler PayClicked;   // bấm Thanh toán (F4)
        public event Action<string> MethodChanged;

        /// <summary>
        /// Maps a tile index to its method code; SetMethods may replace it, and SelectMethod
        /// searches it for the first case-insensitive match.
        /// </summary>
        private string[] codes = new string[] { "TM", "NH", "NH", "NH" };
        private bool allowEdit = true;
        private string loadedCode;     // HTTT của hoá đơn đang tải (có thể ngoài 4 tile)
        private int selectedIndex;
        private double tongTien;    // để cập nhật dòng hiển thị số tiền khi chọn QR

        public PaymentCard()
        {
            Padding = new Padding(16, 12, 16, 14);

            lblTitle = BanLeUI.Label("Phương thức thanh toán", BanLeTheme.Title, BanLeTheme.Text, ContentAlignment.MiddleLeft);

            tiles = new IconButton[]
            {
                NewTile("Tiền mặt",            IconChar.MoneyBill,            TienMat),
                NewTile("Chuyển khoản (QR)",   IconChar.Qrcode,               ChuyenKhoan),
                NewTile("Thẻ",                 IconChar.CreditCard,           2),
                NewTile("Ví điện tử",          IconChar.Wallet,               3)
            };

            lblNonCash = BanLeUI.Label(string.Empty, BanLeTheme.Regular, BanLeTheme.TextSecondary, ContentAlignment.MiddleLeft);
            lblNonCash.AutoEllipsis = true;

            btnPay = BanLeUI.Button("Thanh toán (F4)", IconChar.Check, primary: true);
            btnPay.Font = new Font("Segoe UI", 13f, FontStyle.Bold);
            btnPay.IconSize = 24;
            btnPay.ImageAlign = ContentAlignment.MiddleCenter;
            btnPay.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnPay.Click += delegate
            {
                // While editing is off the button stays enabled but a click does nothing.
                if (!allowEdit) return;
                if (PayClicked != null) PayClicked(this, EventArgs.Empty);
                ApplyPayButtonTextColor();  // Text/Icon luôn trắng
            };

            Controls.AddRange(tiles);
            Controls.AddRange(new Control[] { lblTitle, lblNonCash, btnPay });

            // raise is false because no handler can be subscribed yet during construction.
            SelectIndex(TienMat, raise: false);
        }

        private void ApplyPayButtonTextColor()
        {
            btnPay.ForeColor = Color.White;
            btnPay.IconColor = Color.White;
        }

        private IconButton NewTile(string text, IconChar icon, int index)
        {
            var b = new IconButton
            {
                Text = text,
                IconChar = icon,
                IconSize = 22,
                FlatStyle = FlatStyle.Flat,
                TextImageRelation = TextImageRelation.ImageAboveText,
                ImageAlign = ContentAlignment.MiddleCenter,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = BanLeTheme.Small,
                Padding = new Padding(2, 4, 2, 2),
                Cursor = Cursors.Hand,
                TabStop = false,
                AutoEllipsis = true
            };
            // Each closure keeps its own index argument, so a tile always selects itself.
            b.Click += delegate { SelectIndex(index, raise: true); };
            return b;
        }

        // Mã HTTT. Ưu tiên loadedCode khi mở hoá đơn cũ.
        public string Method { get { return loadedCode ?? codes[selectedIndex]; } }
        public bool IsCash { get { return selectedIndex == TienMat; } }
        // Tile thứ 2 (Chuyển khoản / QR) đang được chọn → hiện mã QR khi bấm Thanh toán
        public bool IsQrSelected { get { return selectedIndex == ChuyenKhoan; } }

        public bool AllowEdit
        {
            set
            {
                allowEdit = value;
                foreach (IconButton b in tiles) b.Enabled = value;
                btnPay.Enabled = true;
                ApplyPayButtonTextColor();
            }
        }

        public void SetMethods(DataTable table)
        {
            codes = BanLeHinhThucTT.GetCodes(table);
        }

        public void SelectMethod(string code, bool raise)
        {
            // Example: with the default codes, "nh" matches index 1 (the QR tile) because the
            // first duplicate wins; "XYZ" gives -1.
            int i = Array.FindIndex(codes, delegate (string c) { return string.Equals(c, code, StringComparison.OrdinalIgnoreCase); });
            SelectIndex(i < 0 ? TienMat : i, raise);
            // Must run after SelectIndex, which clears loadedCode; an unknown non-empty code such
            // as "XYZ" shows the cash tile yet Method returns "XYZ", while null or empty leaves
            // loadedCode null.
            loadedCode = i < 0 && !string.IsNullOrEmpty(code) ? code : null;
        }

        private void SelectIndex(int index, bool raise)
        {
            loadedCode = null;            // người dùng tự chọn → theo tile, không còn mã cố định
            // Clamped into 0..3, so a codes array longer than the tiles cannot index past the last
            // tile.
            selectedIndex = Math.Max(0, Math.Min(tiles.Length - 1, index));
            for (int i = 0; i < tiles.Length; i++)
            {
                IconButton b = tiles[i];
                bool sel = i == selectedIndex;
                b.BackColor = sel ? BanLeTheme.PrimarySoft : BanLeTheme.Surface;
                b.ForeColor = sel ? BanLeTheme.Primary : BanLeTheme.Text;
                b.IconColor = sel ? BanLeTheme.Primary : BanLeTheme.TextSecondary;
                b.FlatAppearance.BorderColor = sel ? BanLeTheme.Primary : BanLeTheme.Border;
                b.FlatAppearance.BorderSize = sel ? 2 : 1;
            }
            UpdateMode();
            if (raise && MethodChanged != null) MethodChanged(Method);
        }

        private void UpdateMode()
        {
            bool cash = IsCash;
            lblNonCash.Visible = !cash;
            lblNonCash.Text = IsQrSelected
                ? "Thu " + BanLeTheme.Money(tongTien) + " – mã QR hiện khi bấm Thanh toán (F4)"
                : "Thu đủ " + BanLeTheme.Money(tongTien) + " qua " + tiles[selectedIndex].Text;
            // Re-layout because showing or hiding the line changes the card's height.
            PerformLayout();
        }

        public void SetTongTien(double tong)
        {
            tongTien = tong;
            // In cash mode the text is not refreshed here; switching to a non-cash tile rebuilds
            // it from the stored total.
            if (!IsCash) UpdateMode();
        }

        /// <summary>
        /// Icon size 22 scaled by device dpi over 96, plus the small font height and 16 pixels of
        /// padding; at 144 dpi the icon part is 33.
        /// </summary>
        private int TileHeight { get { return (int)(22 * PrineVo.ControlDpi.GetDeviceDpi(this) / 96f) + BanLeTheme.Small.Height + 16; } }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Layout can run from the constructor's Padding assignment before the controls exist;
            // btnPay is assigned after the tiles and labels, so its presence means they are ready.
            if (btnPay == null) return;
            int x = Padding.Left;
            int w = Width - Padding.Horizontal;
            int y = Padding.Top;
            lblTitle.SetBounds(x - 3, y, w, 26);
            y += 30;
            int th = TileHeight;
            // Example: w = 300 gives tw = (300 - 18) / 4 = 70; the last tile takes 300 - 3 * 76 =
            // 72, absorbing the rounding remainder.
            int tw = (w - (tiles.Length - 1) * TileGap) / tiles.Length;
            for (int i = 0; i < tiles.Length; i++)
            {
                tiles[i].SetBounds(x + i * (tw + TileGap), y, i == tiles.Length - 1 ? w - i * (tw + TileGap) : tw, th);
            }
            y += th + 10;
            if (!IsCash)
            {
                lblNonCash.SetBounds(x, y, w, 34);
                y += 44;
            }
            // PayButton is public and can be moved to another parent; then it is not placed here
            // and the card height leaves it out.
            if (btnPay.Parent == this)
            {
                btnPay.SetBounds(x, y, w, 50);
                Height = y + 50 + Padding.Bottom;
            }
            else
            {
                Height = y + Padding.Bottom;
            }
        }
    }
}
