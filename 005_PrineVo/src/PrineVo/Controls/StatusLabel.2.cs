/*
 * Fills in label text through a caller-supplied callback that runs on a background task, and posts
 * the result to the synchronization context captured when the control was built. ShowTonKho gives
 * each call a version number, so only the newest call's result reaches the label. BindToUI writes
 * to another control and does not track versions. Exceptions from the callback are swallowed, so a
 * failed fetch leaves the target unchanged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class StatusLabel : Label
    {
        /// <summary>
        /// When no context is current, a plain SynchronizationContext is used, and its Post queues
        /// work to the thread pool rather than to the UI thread.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        /// <summary>
        /// Bumped once per ShowTonKho call; posted results compare their own number against it.
        /// </summary>
        private int _requestVersion;
        public bool ViewStockSetting { get; set; } = true;
        public Func<string, string?, string>? OnFetchStock { get; set; }

        public StatusLabel()
        {
            _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public void ShowTonKho(string maBienThe, string? maKho = null)
        {
            // This runs before the early returns, so disabling the setting or passing an empty
            // code also voids fetches still in flight. Call one takes version 1 and call two takes
            // 2; if call one's fetch finishes last, its post sees 1 against 2 and drops the
            // result.
            int version = Interlocked.Increment(ref _requestVersion);
            // Nếu cài đặt tắt
            if (!ViewStockSetting)
            {
                _syncContext.Post(_ => this.Visible = false, null);
                return;
            }

            // Xử lý khi không có mã
            if (string.IsNullOrEmpty(maBienThe))
            {
                // An empty code only clears the text; visibility stays as it was.
                _syncContext.Post(_ => this.Text = "", null);
                return;
            }

            // Lấy dữ liệu và update UI
            if (OnFetchStock == null) return;

            // The callback runs on a pool thread, so it must not touch controls itself; all UI
            // changes go through the posted delegate.
            Task.Run(() =>
            {
                try
                {
                    // Each call starts its own fetch, and only the result of the latest call is
                    // applied.
                    string result = OnFetchStock(maBienThe, maKho);

                    _syncContext.Post(_ =>
                    {
                        // This check runs on the posting context, after the fetch, so the label
                        // may have been disposed or a newer call made in the meantime.
                        if (!this.IsDisposed && !this.Disposing && version == Volatile.Read(ref _requestVersion))
                        {
                            this.Text = result;
                            this.Visible = true;
                        }
                    }, null);
                }
                catch { /* Bỏ qua lỗi */ }
            });


        }
        /// <summary>
        /// A null control or empty code returns without touching anything. Overlapping calls for
        /// the same control are applied in whatever order their fetches finish.
        /// </summary>
        public void BindToUI(Control CtrlToBind, string maBienThe, string? maKho = null)
        {
            if (CtrlToBind == null || string.IsNullOrEmpty(maBienThe)) return;

            if (!ViewStockSetting)
            {
                _syncContext.Post(_ => CtrlToBind.Visible = false, null);
                return;
            }

            if (OnFetchStock == null) return;

            Task.Run(() =>
            {
                try
                {
                    string result = OnFetchStock(maBienThe, maKho);
                    _syncContext.Post(_ =>
                    {
                        if (!CtrlToBind.IsDisposed && !CtrlToBind.Disposing)
                        {
                            CtrlToBind.Text = result;
                            CtrlToBind.Visible = true;
                        }
                    }, null);
                }
                catch { }
            });

        }

    }
}
