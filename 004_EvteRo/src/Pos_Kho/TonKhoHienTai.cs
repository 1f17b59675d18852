/*
 * Shows the current stock of one item variant in a warehouse on a WinForms control. BindToUI runs
 * the lookup on a thread pool task and posts the text back through the context captured at
 * construction. FetchStockFromDb formats the text. GetSLTonKho serves rows from a short-lived
 * cache keyed by item and warehouse, and queries the stored procedure on a miss.
 */
using EvteRo.DataSync;
using TalriRo;
using PrineVo;
using NLog;
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Service hiển thị tồn kho hiện tại
    /// Tải dữ liệu ở luồng nền và lưu cache ngắn hạn
    /// </summary>
    public class TonKhoHienTai : IDisposable
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Posts reach the UI thread only if this instance was built there. Otherwise the fallback
        /// SynchronizationContext runs callbacks on the thread pool, which matters for Shared
        /// because it is created when the class is first used.
        /// </summary>
        private readonly SynchronizationContext _syncContext;
        private readonly HashMap<TonKhoHienTaiRow> _Cache = new HashMap<TonKhoHienTaiRow>();

        public static readonly TonKhoHienTai Shared = new TonKhoHienTai();

        public TonKhoHienTai()
        {
            _syncContext = SynchronizationContext.Current ?? new SynchronizationContext();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _Cache.Dispose();
            }
        }

        #region Stock Data
        /// <summary>
        /// If no row is found the unit is empty and the quantity 0. For a row with unit "KG" and
        /// SLDK 12.5, the result is "Mã: A1 =&gt; tồn KG: 12.5". Any exception yields an empty
        /// string.
        /// </summary>
        public string FetchStockFromDb(string maBienThe, string maKho)
        {
            try
            {
                TonKhoHienTaiRow SLTon = GetSLTonKho(maBienThe, maKho);
                double intSLDK = 0; double intSLDK_CW = 0;
                string strMaDVT = ""; string strMaDVTCW = "";
                if (SLTon != null)
                {
                    intSLDK = SLTon.SLDK;
                    intSLDK_CW = SLTon.SoLuongCW;
                    strMaDVT = SLTon.MaDVT;
                    strMaDVTCW = SLTon.MaDVTCW;
                }

                string text = $"Mã: {maBienThe} => tồn {strMaDVT}: {intSLDK}";
                if (PosThietLap.IsQLCatchWeight)
                {
                    text += $", tồn {strMaDVTCW}: {intSLDK_CW}";
                }

                return text;
            }
            catch (Exception e)
            {
                log.Error("FetchStockFromDb error: {0}", e.Message);
                return "";
            }
        }

        /// <summary>
        /// An empty warehouse code falls back to the default warehouse. If that is also null, the
        /// key becomes "A1|".
        /// </summary>
        private TonKhoHienTaiRow GetSLTonKho(string mabienthe, string maKho = null)
        {
            if (string.IsNullOrEmpty(maKho)) maKho = SyncKho.Self.DefaultValue?.MaKho;
            var key = mabienthe + "|" + maKho;
            TonKhoHienTaiRow row = _Cache.Get(key);
            // A null result is treated as a miss, so items with no stock row are queried again on
            // every call.
            if (row != null) return row;
            try
            {
                row = GetDataTonKhoByBarCode(mabienthe, maKho);
                _Cache.AddOrUpdate(key, row, 5);
            }
            catch (Exception ex)
            {
                log.Error("Load ton kho hien tai: {0}", ex.Message);
            }
            return row;
        }

        private TonKhoHienTaiRow GetDataTonKhoByBarCode(string MaHang, string MaKho)
        {
            // The current time is sent as text through DateUtils.SqlValue. The variant code goes
            // into @MaHang.
            return Db.ProcQueryFirstOrDefault<TonKhoHienTaiRow>("S10S_LaySLTonKhoHienTai",
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                "@MaHang", SqlDbType.NVarChar, MaHang,
                "@MaKho", SqlDbType.NVarChar, MaKho);
        }
        #endregion

        #region UI Binding - Đa luồng

        /// <summary>
        /// Bind tồn kho với WinForm Control
        /// </summary>
        public void BindToUI(Control CtrlToBind, string maBienThe, string maKho = null)
        {
            if (CtrlToBind == null || string.IsNullOrEmpty(maBienThe)) return;
            // When stock display is turned off, the control is hidden instead of being filled.
            if (!PosThietLap.ViewTonKhoHDS)
            {
                _syncContext.Post(_ => CtrlToBind.Visible = false, null);
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    string text = FetchStockFromDb(maBienThe, maKho);
                    _syncContext.Post(_ =>
                    {
                        // The control may have been closed while the query ran, so it is checked
                        // before it is updated.
                        if (!CtrlToBind.IsDisposed && !CtrlToBind.Disposing)
                        {
                            CtrlToBind.Text = text;
                            CtrlToBind.Visible = true;
                        }
                    }, null);
                }
                catch (Exception e)
                {
                    log.Error("BindToUI error: {0}", e.Message);
                }
            });
        }
        #endregion
    }

}

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Dòng dữ liệu tồn kho hiện tại.
    /// </summary>
    [Serializable]
    public class TonKhoHienTaiRow
    {
        /// <summary>
        /// SLDK is expressed in MaDVT, and SoLuongCW in MaDVTCW.
        /// </summary>
        public string MaDVT { get; set; }
        public double SLDK { get; set; }
        public string MaDVTCW { get; set; }
        public double SoLuongCW { get; set; }
    }
}
