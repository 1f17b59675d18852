using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NLog;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Tra cứu mã số thuế → thông tin doanh nghiệp.
    ///
    /// Nguồn: VietQR (api.vietqr.io/v2/business/{mst}). Response:
    /// { "code": "00"|…, "desc": "...", "data": { "id", "name", "address", "status", … } }
    /// (code khác "00" = không tìm thấy / trả về lỗi — không phải lỗi mạng).
    /// </summary>
    public class ThongTinDoanhNghiep
    {
        public bool ThanhCong { get; set; }
        public string ThongBao { get; set; }
        public string MaSoThue { get; set; }
        public string Ten { get; set; }
        public string DiaChi { get; set; }
        /// <summary>Vd "Đang hoạt động", "Ngừng hoạt động"…</summary>
        public string TrangThai { get; set; }

        /// <summary>null/rỗng = không rõ ⇒ coi như đang hoạt động;
        /// ngược lại phải chứa "đang hoạt động".</summary>
        public bool DangHoatDong
        {
            get
            {
                return string.IsNullOrEmpty(TrangThai)
                    || TrangThai.IndexOf("đang hoạt động", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }
    }

    public static class TraCuuMaSoThue
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private const string Url = "https://api.vietqr.io/v2/business/";
        private const int TimeoutMs = 15000;

        // DN: 10 chữ số | Đơn vị phụ thuộc (chi nhánh/VPĐD…): 10 số + "-" + 3 số.
        private static readonly Regex DinhDangMst = new Regex(@"^\d{10}(-?\d{3})?$");

        /// <summary>MST hợp lệ về định dạng (bỏ khoảng trắng/dấu chấm), hoặc null nếu sai.</summary>
        public static string ChuanHoa(string maSoThue)
        {
            // Only spaces and dots are removed, so "0101 234.567" becomes "0101234567". A hyphen
            // stays, and the pattern also accepts 13 digits without one.
            string v = (maSoThue ?? "").Replace(" ", "").Replace(".", "").Trim();
            return DinhDangMst.IsMatch(v) ? v : null;
        }

        /// <summary>Tra cứu async — HttpWebRequest đồng bộ chạy trên worker thread (ThreadPool).</summary>
        public static Task<ThongTinDoanhNghiep> TraCuuAsync(string maSoThue)
        {
            string mst = ChuanHoa(maSoThue);
            if (mst == null)
            {
                // Bad input fails without a network call, and MaSoThue is left unset.
                return Task.FromResult(new ThongTinDoanhNghiep
                {
                    ThongBao = "Mã số thuế không hợp lệ (10 số, hoặc 13 số với đơn vị phụ thuộc)."
                });
            }
            // The blocking request runs on the thread pool, so the caller's thread is not held for
            // up to the timeouts.
            return Task.Run(() => TraCuu(mst));
        }

        private static ThongTinDoanhNghiep TraCuu(string mst)
        {
            try
            {
                // This adds TLS 1.2 to the process-wide setting, which affects every later
                // request.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                var req = (HttpWebRequest)WebRequest.Create(Url + Uri.EscapeDataString(mst));
                req.Method = "GET";
                req.Accept = "application/json";
                req.Timeout = TimeoutMs;
                req.ReadWriteTimeout = TimeoutMs;

                string json;
                // HTTP error statuses also throw WebException here, so they are reported as
                // connection failures.
                using (var resp = (HttpWebResponse)req.GetResponse())
                using (var sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                {
                    json = sr.ReadToEnd();
                }
                return Doc(mst, json);
            }
            catch (WebException e)
            {
                log.Warn("[{0}] Tra cứu MST lỗi: {1}", mst, e.Message);
                return new ThongTinDoanhNghiep
                {
                    ThongBao = "Không kết nối được dịch vụ tra cứu mã số thuế (" + e.Message + ")."
                };
            }
            catch (Exception e)
            {
                // JSON parse errors from Doc end up here.
                log.Error("[{0}] Tra cứu MST lỗi: {1}", mst, e);
                return new ThongTinDoanhNghiep { ThongBao = "Tra cứu mã số thuế lỗi: " + e.Message };
            }
        }

        /// <summary>Parse JSON response VietQR — tách riêng để unit test không cần mạng.</summary>
        public static ThongTinDoanhNghiep Doc(string mst, string json)
        {
            // Invalid JSON or a non-object root throws here, so direct callers of Doc must handle
            // it.
            var root = JObject.Parse(json);
            string code = (string)root["code"];
            var data = root["data"] as JObject;
            // A code other than "00", or a missing data object, gives a failure that still carries
            // the requested code.
            if (code != "00" || data == null)
            {
                return new ThongTinDoanhNghiep
                {
                    MaSoThue = mst,
                    ThongBao = string.IsNullOrEmpty((string)root["desc"])
                        ? "Không tìm thấy mã số thuế " + mst + "."
                        : (string)root["desc"]
                };
            }
            // Missing fields become empty strings and id falls back to the requested code, so an
            // empty status counts as active.
            return new ThongTinDoanhNghiep
            {
                ThanhCong = true,
                MaSoThue = ((string)data["id"] ?? mst).Trim(),
                Ten = ((string)data["name"] ?? "").Trim(),
                DiaChi = ((string)data["address"] ?? "").Trim(),
                TrangThai = ((string)data["status"] ?? "").Trim()
            };
        }
    }
}
