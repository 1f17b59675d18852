/*
 * Maps stored e-invoice status codes and document-type codes to display text and colours. Publish
 * status and tax-authority status are separate codes, and the tax-authority mapping depends on the
 * with-code flag and on the publish status. Any value without a mapping falls back to its own text
 * rather than failing.
 */
using System.Drawing;

namespace EvteRo.EInvoice
{
    public static class EInvoiceStatusText
    {
        public static string Publish(short status)
        {
            switch ((EInvoicePublishStatus)status)
            {
                case EInvoicePublishStatus.DangGui: return "Đang gửi";
                case EInvoicePublishStatus.ChoPhatHanh: return "Chờ phát hành";
                case EInvoicePublishStatus.DaPhatHanh: return "Đã phát hành";
                case EInvoicePublishStatus.LoiGui: return "Lỗi gửi";
                case EInvoicePublishStatus.DaXoaNhap: return "Đã xóa nháp";
                case EInvoicePublishStatus.DaXoaBo: return "Đã xóa bỏ";
                // Values with no named enum member still cast, so they land here and show as their
                // number.
                default: return status.ToString();
            }
        }

        /// <summary>
        /// Returns an empty string unless publishStatus equals the literal 2 and status has a
        /// value.
        /// </summary>
        public static string Tax(short? status, bool withCode, short publishStatus)
        {
            if (publishStatus != 2 || status == null) return "";
            // The with-code list maps 0 to 3 and the other list maps 0 to 4. A value outside the
            // chosen list falls through to the number text, so withCode true with status 4 gives
            // "4".
            if (withCode)
                switch (status.Value)
                {
                    case 0: return "Chờ CQT cấp mã";
                    case 1: return "Gửi CQT lỗi";
                    case 2: return "CQT đã cấp mã";
                    case 3: return "CQT từ chối cấp mã";
                }
            else
                switch (status.Value)
                {
                    case 0: return "Chưa gửi CQT";
                    case 1: return "Đã gửi CQT";
                    case 2: return "CQT tiếp nhận";
                    case 3: return "CQT không tiếp nhận";
                    case 4: return "Gửi CQT lỗi";
                }
            return status.Value.ToString();
        }

        /// <summary>
        /// LoiGui and DaXoaBo share one pair. Codes without a case, including DaXoaNhap, get the
        /// default pair.
        /// </summary>
        public static void PublishColors(short status, out Color fore, out Color back)
        {
            switch ((EInvoicePublishStatus)status)
            {
                case EInvoicePublishStatus.ChoPhatHanh: fore = Color.FromArgb(180, 83, 9);  back = Color.FromArgb(254, 243, 199); break;
                case EInvoicePublishStatus.DaPhatHanh:  fore = Color.FromArgb(21, 128, 61); back = Color.FromArgb(220, 252, 231); break;
                case EInvoicePublishStatus.LoiGui:
                case EInvoicePublishStatus.DaXoaBo:     fore = Color.FromArgb(185, 28, 28); back = Color.FromArgb(254, 226, 226); break;
                case EInvoicePublishStatus.DangGui:     fore = Color.FromArgb(29, 78, 216); back = Color.FromArgb(219, 234, 254); break;
                default:                                fore = Color.FromArgb(71, 85, 105); back = Color.FromArgb(241, 245, 249); break;
            }
        }

        /// <summary>
        /// Reuses the foreground values from PublishColors: DaPhatHanh's for success, LoiGui's for
        /// errors, ChoPhatHanh's for anything else, and the default one when status is null.
        /// </summary>
        public static Color TaxColor(short? status, bool withCode)
        {
            if (status == null) return Color.FromArgb(71, 85, 105);
            // Status 1 counts as success only without a code; with a code it is an error.
            bool ok = withCode ? status.Value == 2 : (status.Value == 1 || status.Value == 2);
            bool err = withCode ? (status.Value == 1 || status.Value == 3) : (status.Value == 3 || status.Value == 4);
            return ok ? Color.FromArgb(21, 128, 61) : err ? Color.FromArgb(185, 28, 28) : Color.FromArgb(180, 83, 9);
        }

        public static string LoaiCT(string loaiCT)
        {
            // Null becomes "", then the value is trimmed and upper-cased, so " hdbh " matches
            // "HDBH".
            switch ((loaiCT ?? "").Trim().ToUpperInvariant())
            {
                case "HDBH": return "Bán sỉ";
                case "HDBLE": return "Bán lẻ";
                case "HDDV": return "Dịch vụ";
                case "HDSC": return "Sửa chữa";
                case "": return "";
                // An unknown code is returned as passed in, untrimmed and in its original case.
                default: return loaiCT;
            }
        }
    }
}
