/*
 * Label-printing option fields with defaults: SoBan 1; DanhSoTam, InTenKH and InDiaChi on;
 * InGhiChuPhieu off; MaQuet "KEY".
 */
namespace EvteRo.PosBanHang.InTem
{
    public sealed class InTemOptions
    {
        public bool InGhiChuPhieu;
        public int SoBan = 1;
        public bool DanhSoTam = true;
        public bool InTenKH = true;
        public bool InDiaChi = true;
        public string MaQuet = "KEY";
    }
}
