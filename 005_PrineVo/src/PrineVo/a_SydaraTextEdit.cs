using System;
using System.Windows.Forms;
using TalriRo;
using static Org.BouncyCastle.Math.EC.ECCurve;
using WelteRex;
using PrineVo.Forms;

namespace PrineVo
{
    public enum AdaTxtFormat
    {
        /// <summary>
        /// #,#0.#
        /// </summary>
        SoLuong = 0, Tien = 1, Custom = 2,
        // Other names the forms use: number and quantity boxes, money boxes, and whole numbers
        // (month, year) that take CustomFormat like Custom.
        Number = SoLuong, Numeric = SoLuong, NumberType = SoLuong, NormalNumber = SoLuong, FormatNumber = SoLuong,
        Value = SoLuong, Decimal = SoLuong, SoThapPhan = SoLuong, _Double = SoLuong, NoMoneyForeign = SoLuong,
        Currency = Tien, Money = Tien, Money0 = Tien, SoTien = Tien, MoneyVnd = Tien, VinMoney = Tien,
        ThanhTien = Tien, AmtVND = Tien, MoneyForeign = Tien,
        Int = Custom, Integer = Custom, Int32 = Custom, SoNguyen = Custom
    }

    public enum AttachmentKind
    {
        All = 0,
        Task = 1,
        HangHoa = 2,
        ChungTu = 3
    }

    /// <summary>
    /// No explicit values, so members are numbered 0 to 3 in declaration order; add new ones at the
    /// end.
    /// </summary>
    public enum VnTextOperator
    {
        Contains,
        NotContains,
        StartsWith,
        EndsWith
    }
}
