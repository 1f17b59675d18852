/*
 * Shows current on-hand stock for an item variant and a warehouse as one text line on a status
 * label or any control. Setup hooks a grid's Click event so that each click reads the variant and
 * warehouse codes from the grid and asks the label to show stock, with FetchStockFromDb as the
 * label's fetch delegate. FetchStockFromDb formats the row returned by GetSLTonKho, which checks a
 * per-instance cache keyed by variant and warehouse before calling the S10S_LaySLTonKhoHienTai
 * procedure. BindToUI runs the same fetch on a worker task and posts the text back through the
 * synchronization context captured in the constructor.
 */
using TalriRo;
using EvteRo.DataSync;
using PrineVo;
using PrineVo.Controls;
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    public class TonKhoHienTai : IDisposable
    {
        private readonly SynchronizationContext _syncContext;
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keys have the form "variant|warehouse", for example "BT01|K01", so one variant is cached
        /// separately per warehouse.
        /// </summary>
        private readonly HashMap<TonKhoHienTaiRow> _Cache = new HashMap<TonKhoHienTaiRow>();

        /// <summary>
        /// Its context is captured on whichever thread first initializes the type.
        /// </summary>
        public static readonly TonKhoHienTai Shared = new TonKhoHienTai();

        public TonKhoHienTai()
        {
            // Without a UI context, the base SynchronizationContext runs posted callbacks on the
            // thread pool, so BindToUI would then set control properties off the UI thread.
            _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        /// <summary>
        /// Khởi tạo, Bind sự kiện cho Grid và StatusLabel để hiển thị tồn kho động
        /// </summary>
        public void Setup(StatusLabel lblStatus, AdaGrid grid, Control cboWarehouse)
        {
            // With no label, nothing is wired, not even the fetch delegate.
            if (lblStatus == null) return;

            // These are assigned before the visibility check, so a hidden label still carries the
            // delegate and the setting.
            lblStatus.OnFetchStock = FetchStockFromDb;
            lblStatus.ViewStockSetting = PosThietLap.ViewTonKhoHDS;

            if (!lblStatus.ViewStockSetting)
            {
                lblStatus.Visible = false;
                return;
            }

            if (grid == null) return;

            // Bắt sự kiện click trong lưới
            grid.Click += (s, e) =>
            {
                // The label's flag is read at click time, not only once in Setup.
                if (!lblStatus.ViewStockSetting) return;

                // Ưu tiên lấy MaKho từ lưới, nếu trống thì lấy từ ComboBox
                string currentMaBienThe = CoreCols.GetString(Cols.MaBienThe, grid);
                string currentMaKho = CoreCols.GetString(Cols.MaKho, grid);

                if (string.IsNullOrEmpty(currentMaKho) && cboWarehouse != null)
                    currentMaKho = GetSelectedValue(cboWarehouse);

                lblStatus.ShowTonKho(currentMaBienThe, currentMaKho);
            };
        }

        /// <summary>
        /// Hàm hỗ trợ lấy Value an toàn khỏi ComboBox
        /// </summary>
        private string GetSelectedValue(object cbo)
        {
            if (cbo == null) return null;
            // A standard ComboBox is read directly, and any other control falls back to
            // reflection.
            if (cbo is ComboBox comboBox) return comboBox.SelectedValue?.ToString();
            try
            {
                // Hỗ trợ combo tùy biến có thuộc tính SelectedValue
                var prop = cbo.GetType().GetProperty("SelectedValue");
                // A control without a SelectedValue property yields null, and an exception from
                // the reflective read also yields null.
                return prop != null ? prop.GetValue(cbo, null)?.ToString() : null;
            }
            catch
            {
                return null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing) _Cache.Dispose();
        }

        /// <summary>
        /// Hàm fetch string hiển thị (Dùng làm OnFetchStock Delegate)
        /// </summary>
        public string FetchStockFromDb(string maBienThe, string maKho)
        {
            try
            {
                var sl = GetSLTonKho(maBienThe, maKho);
                // When no row is found, the text still shows zero with an empty unit, for example
                // "Mã: X => tồn : 0".
                double soLuongDK = 0;
                double soLuongCW = 0;
                string donViTinh = "";
                string donViCW = "";

                if (sl != null)
                {
                    soLuongDK = sl.SLDK;
                    soLuongCW = sl.SoLuongCW;
                    donViTinh = sl.MaDVT;
                    donViCW = sl.MaDVTCW;
                }

                string thongTinTon = string.Format("Mã: {0} => tồn {1}: {2}", maBienThe, donViTinh, soLuongDK);

                // The catch-weight quantity is appended only when catch-weight management is
                // enabled.
                if (PosThietLap.IsQLCatchWeight)
                {
                    thongTinTon += string.Format(", tồn {0}: {1}", donViCW, soLuongCW);
                }

                return thongTinTon;
            }
            catch (Exception ex)
            {
                log.Error(string.Format("FetchStockFromDb error: {0}", ex.Message));
                // Any failure gives the caller an empty string instead of an exception.
                return "";
            }
        }

        /// <summary>
        /// Lấy số lượng tồn kho, có cache theo mã hàng và kho
        /// </summary>
        private TonKhoHienTaiRow GetSLTonKho(string mabienthe, string maKho = null)
        {
            string makho = maKho;
            if (string.IsNullOrEmpty(makho))
            {
                // If the default warehouse is also missing, the key ends in "|" and the procedure
                // receives a null warehouse.
                makho = SyncKho.Self.DefaultValue?.MaKho;
            }

            // Tạo compound key để Cache đa kho
            string cacheKey = mabienthe + "|" + makho;
            var result = _Cache.Get(cacheKey);
            // A cache hit skips the database call entirely.
            if (result != null) return result;

            try
            {
                result = GetDataTonKhoByBarCode(mabienthe, makho);
                // If the query throws, nothing is cached and null is returned, which
                // FetchStockFromDb shows as zero quantities.
                _Cache.AddOrUpdate(cacheKey, result, 5);
            }
            catch (Exception ex)
            {
                log.Error("Load ton kho hien tai: {0}", ex.Message);
            }
            return result;
        }

        private TonKhoHienTaiRow GetDataTonKhoByBarCode(string MaHang, string MaKho)
        {
            // @DenNgay is set to the current time, so the procedure is asked for stock up to now.
            return Db.ProcQueryFirstOrDefault<TonKhoHienTaiRow>("S10S_LaySLTonKhoHienTai", new object[] {
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                    "@MaHang", SqlDbType.NVarChar, MaHang,
                    "@MaKho", SqlDbType.NVarChar, MaKho
                });
        }

        /// <summary>
        /// Hiển thị tồn kho lên control
        /// </summary>
        public void BindToUI(Control CtrlToBind, string maBienThe, string maKho = null)
        {
            // A missing control or variant code leaves the control untouched.
            if (CtrlToBind == null || string.IsNullOrEmpty(maBienThe)) return;

            if (!PosThietLap.ViewTonKhoHDS)
            {
                _syncContext.Post(_ => { CtrlToBind.Visible = false; }, null);
                return;
            }

            // The fetch runs off the calling thread, and only the property updates are marshalled
            // back.
            Task.Run(() =>
            {
                try
                {
                    string data = FetchStockFromDb(maBienThe, maKho);
                    _syncContext.Post(_ =>
                    {
                        // The control may have been closed while the query ran.
                        if (!CtrlToBind.IsDisposed && !CtrlToBind.Disposing)
                        {
                            CtrlToBind.Text = data;
                            CtrlToBind.Visible = true;
                        }
                    }, null);
                }
                catch (Exception ex)
                {
                    log.Error(string.Format("BindToUI error: {0}", ex.Message));
                }
            });
        }
    }

    /// <summary>
    /// Holds one procedure row: SLDK is the quantity in unit MaDVT, and SoLuongCW is the
    /// catch-weight quantity in unit MaDVTCW.
    /// </summary>
    [Serializable]
    public class TonKhoHienTaiRow
    {
        public string MaDVT { get; set; }
        public double SLDK { get; set; }

        public string MaDVTCW { get; set; }
        public double SoLuongCW { get; set; }
    }
}
