/*
 * Carries two DateTime values and a boolean flag, with no behavior.
 */
using System;

namespace ValvaTix
{
    public class ExportRequest
    {
        public DateTime dTuNgay, dDenNgay;
        public bool HasNgayThangNam;
    }
}
