/*
 * Extends ReportRequest with four boolean flags, and the constructor sets all four to false.
 */
using RenneNia.Events;

namespace RenneNia.BanHang
{
    public class ComboRequest : ReportRequest
    {
        public ComboRequest()
        {
            Kho = false;
            HangHoa = false;
            NhanVien = false;
            Phi = false;
        }

        public bool Kho;

        public bool HangHoa;

        public bool NhanVien;

        public bool Phi;
    }
}
