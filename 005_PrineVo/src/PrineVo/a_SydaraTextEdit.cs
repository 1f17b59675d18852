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
        SoLuong = 0, Tien = 1, Custom = 2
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
