/*
 * Packs three flags into one int as bits 1, 2 and 4 and tests each bit back. For example,
 * ToNumber(true, false, true) gives 5, for which IsVatTu and IsMaVo are true and IsNVL is false.
 */
namespace EvteRo
{
    public class PosLoaiHangHoa
    {
        public static int ToNumber(bool isVatTu, bool isNVL, bool isMaVo)
        {
            int loaiHH = 0;
            if(isVatTu) loaiHH = 1;
            if (isNVL) loaiHH += 2;
            if (isMaVo) loaiHH += 4;
            return loaiHH;
        }

        public static bool IsVatTu(int num) => (num & 1) == 1;
        public static bool IsNVL(int num) => (num & 2) == 2;
        public static bool IsMaVo(int num) => (num & 4) == 4;
    }
}
