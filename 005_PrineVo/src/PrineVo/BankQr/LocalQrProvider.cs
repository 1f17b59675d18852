/*
 * Assembles a dynamic QR payload as nested tag-length-value fields, sealed by a CRC-16 checksum
 * with polynomial 0x1021 and start value 0xFFFF. GetDynamicQr validates the request and nests the
 * BIN and account inside the merchant-account field. It then appends the amount, the optional
 * note, the checksum tag and four hex digits. GetBanks returns the embedded bank-list JSON.
 */
using TalriRo;
using System;
using System.Globalization;
using System.Text;

namespace PrineVo.BankQr
{
    internal class LocalQrProvider : QrProvider
    {
        public DynamicQrResult GetDynamicQr(GetDynamicQrRequest request)
        {
            if (request.BankID < 100000 || request.BankID > 999999 || string.IsNullOrWhiteSpace(request.SoTKNH))
                throw new ArgumentException("Thiếu mã BIN hoặc số tài khoản hợp lệ.");
            if (double.IsNaN(request.Amount) || double.IsInfinity(request.Amount) || request.Amount < 0)
                throw new ArgumentOutOfRangeException("Amount");

            var account = Field("00", request.BankID.ToString(CultureInfo.InvariantCulture)) + Field("01", request.SoTKNH.Trim());
            var merchantAccount = Field("00", "A000000727") + Field("01", account) + Field("02", "QRIBFTTA");
            // Uses the invariant culture with up to 16 fraction digits, so 150000.5 gives
            // "150000.5". A tiny positive amount that rounds to "0" is rejected below.
            var amount = request.Amount.ToString("0.################", CultureInfo.InvariantCulture);
            if (amount.Length > 13 || (amount == "0" && request.Amount != 0))
                throw new ArgumentOutOfRangeException("Amount");

            var qr = "000201010212" + Field("38", merchantAccount) + "5303704" + Field("54", amount) + "5802VN";
            if (!string.IsNullOrEmpty(request.AdditionalInfo))
                qr += Field("62", Field("08", request.AdditionalInfo));
            // The checksum covers all text through this tag and its length, so the tag must be
            // appended before hashing.
            qr += "6304";
            return new DynamicQrResult { QrCode = qr + Checksum(qr) };
        }

        private static string Field(string tag, string value)
        {
            // Counts UTF-8 bytes, so each accented character in the note takes two or three.
            // Lengths over 99 do not fit in two digits. For example, Field("01", "123") gives
            // "0103123".
            var length = Encoding.UTF8.GetByteCount(value);
            if (length > 99) throw new ArgumentException("Dữ liệu VietQR vượt quá độ dài cho phép.");
            return tag + length.ToString("D2", CultureInfo.InvariantCulture) + value;
        }

        private static string Checksum(string content)
        {
            var crc = 0xFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(content))
            {
                crc ^= b << 8;
                for (int i = 0; i < 8; i++)
                    crc = ((crc << 1) ^ ((crc & 0x8000) == 0 ? 0 : 0x1021)) & 0xFFFF;
            }
            return crc.ToString("X4", CultureInfo.InvariantCulture);
        }

        public string GetBanks()
        {
            return TypeLoader.ReadResourceFile("Banks.json");
        }
    }
}
