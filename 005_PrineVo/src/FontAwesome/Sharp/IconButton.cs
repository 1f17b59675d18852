using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    [Description("A windows forms button supporting font awesome icons")]
    public class IconButton : IconButton<IconChar>, IHaveIconFont
    {
        #region Fields

        // STATE (để ShowLoading/HideLoading không phụ thuộc vào Text trước đó)
        private bool _isLoading;

        private string _loadingOrigText;
        private string _loadingText;
        private IconChar _loadingOrigIcon;
        private double _loadingOrigRotation;
        private bool _loadingOrigEnabled;

        // Lưu layout (để nếu UI đang Overlay thì tạm thời đổi và restore)
        private TextImageRelation _loadingOrigTextImageRelation;
        private ContentAlignment _loadingOrigImageAlign;
        private ContentAlignment _loadingOrigTextAlign;

        private Timer _loadingTimer;
        private IconFont _iconFont = IconFont.Auto;

        #endregion

        #region Constructor

        public IconButton() : base(FormsIconHelper.FontFamilyFor(IconChar.Star))
        {
        }

        #endregion

        #region Properties

        [Category("FontAwesome")]
        [Description("The font awesome style")]
        public IconFont IconFont
        {
            get => _iconFont;
            set
            {
                if (_iconFont.CompareTo(value) == 0) return;
                _iconFont = value;

                UpdateImage();
            }
        }

        protected override FontFamily FontFor(IconChar icon)
        {
            // The font family depends on both the icon and the chosen style.
            return FormsIconHelper.FontFamilyFor(icon, _iconFont);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsLoading => _isLoading;

        #endregion

        #region Loading helpers

        /// <summary>
        /// Hiển thị chữ "đang xử lý" + icon quay; đồng thời khóa button để tránh double click/spam.
        /// </summary>
        public void ShowLoading(string loadingText = "Đang xử lý...")
        {
            if (IsDisposed || Disposing) return;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => ShowLoading(loadingText)));
                return;
            }

            // Lưu trạng thái gốc (chỉ lưu 1 lần)
            if (!_isLoading)
            {
                // The original look is captured only on the first call, so a repeated ShowLoading
                // keeps the first snapshot and HideLoading still restores the pre-loading state.
                _loadingOrigText = Text;
                _loadingOrigIcon = IconChar;
                _loadingOrigRotation = Rotation;
                _loadingOrigEnabled = Enabled;

                _loadingOrigTextImageRelation = TextImageRelation;
                _loadingOrigImageAlign = ImageAlign;
                _loadingOrigTextAlign = TextAlign;

                _isLoading = true;
            }

            // UI overlay dễ bị icon/text đè, đổi tạm cho chữ hiện ra
            if (TextImageRelation == TextImageRelation.Overlay)
            {
                // This runs after the snapshot, so HideLoading puts back Overlay and the original
                // alignments.
                TextImageRelation = TextImageRelation.ImageBeforeText;
                ImageAlign = ContentAlignment.MiddleCenter;
                TextAlign = ContentAlignment.MiddleCenter;
            }

            // Lock để tránh gọi double click/async chồng nhau
            Enabled = false;

            IconChar = IconChar.CircleNotch;
            Rotation = 0;

            // A null or empty text keeps the current caption, so only the icon spins.
            if (!string.IsNullOrEmpty(loadingText))
            {
                Text = _loadingText = loadingText;
            }

            // Ép vẽ ngay cho đỡ "chớp"
            Refresh();

            // Timer quay icon
            if (_loadingTimer == null)
            {
                // The timer is created once and reused by later ShowLoading calls. It ticks on the
                // UI thread.
                _loadingTimer = new Timer { Interval = 35 };
                _loadingTimer.Tick += LoadingTimer_Tick;
            }
            _loadingTimer.Start();
        }

        public void SetLoadingText(string loadingText)
        {
            // Calls made while not loading are ignored. A null text becomes an empty caption.
            if (!_isLoading || IsDisposed || Disposing) return;

            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => SetLoadingText(loadingText)));
                return;
            }

            Text = _loadingText = loadingText ?? "";
            Refresh();
        }

        /// <summary>
        /// Tắt loading và trả lại trạng thái button.
        /// restoreEnabled = false nếu bạn muốn giữ disable (vd: sắp thoát form).
        /// </summary>
        public void HideLoading(bool restoreEnabled = true, bool restoreText = true)
        {
            if (!_isLoading) return;

            // A disposed control is not touched. Only the timer and the flag are reset.
            if (IsDisposed || Disposing)
            {
                StopLoadingTimer();
                _isLoading = false;
                return;
            }
            // QUAN TRỌNG: đảm bảo luôn chạy trên UI thread
            if (InvokeRequired)
            {
                if (IsHandleCreated)
                {
                    // Invoke waits for the UI thread, so the button is restored before HideLoading
                    // returns to the worker.
                    Invoke(new Action(() => HideLoading(restoreEnabled, restoreText)));
                }
                return;
            }
            StopLoadingTimer();

            _isLoading = false;

            TextImageRelation = _loadingOrigTextImageRelation;
            ImageAlign = _loadingOrigImageAlign;
            TextAlign = _loadingOrigTextAlign;

            IconChar = _loadingOrigIcon;
            Rotation = _loadingOrigRotation;
            // Without restoreText a caption set meanwhile stays; a loading caption never does.
            if (restoreText || Text == _loadingText) Text = _loadingOrigText;

            // With false, the button stays disabled after loading ends.
            if (restoreEnabled)
            {
                Enabled = _loadingOrigEnabled;
            }

            Refresh();
        }

        private void LoadingTimer_Tick(object sender, EventArgs e)
        {
            if (!_isLoading || IsDisposed || Disposing)
            {
                StopLoadingTimer();
                return;
            }

            // Skip the rotation step while the button is hidden or has no handle.
            if (!Visible || !IsHandleCreated)
            {
                // The timer keeps running here. Only the rotation pauses until the button is shown
                // again.
                return;
            }

            // The icon turns 20 degrees every 35 ms tick, so one full turn takes 18 ticks, about
            // 630 ms. The modulo keeps the value between 0 and 359.
            Rotation = (Rotation + 20) % 360;
        }

        private void StopLoadingTimer()
        {
            if (_loadingTimer != null)
            {
                _loadingTimer.Stop();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The Tick handler is removed before disposal, so a pending tick cannot reach this
            // control.
            if (disposing && _loadingTimer != null)
            {
                _loadingTimer.Stop();
                _loadingTimer.Tick -= LoadingTimer_Tick;
                _loadingTimer.Dispose();
                _loadingTimer = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
