/*
 * Packs three item-type flags into one number as bits 1, 2 and 4. For example, isVatTu and isMaVo
 * give 5; then IsVatTu(5) and IsMaVo(5) are true and IsNVL(5) is false.
 */
namespace PrineVo {
    public class PosLoaiHangHoa {
        public static int ToNumber(bool isVatTu, bool isNVL, bool isMaVo) {
            int loaiHang = 0;
            if (isVatTu) {
                loaiHang = 1;
            }
            if (isNVL) {
                loaiHang += 2;
            }
            if (isMaVo) {
                loaiHang += 4;
            }
            return loaiHang;
        }

        public static bool IsVatTu(int num) {
            return (num & 1) == 1;
        }

        public static bool IsNVL(int num) {
            return (num & 2) == 2;
        }

        public static bool IsMaVo(int num) {
            return (num & 4) == 4;
        }
    }
}
