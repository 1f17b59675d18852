/*
 * Packs three role flags into one integer and reads them back by bit mask: 1 for NhanVien, 2 for
 * NhaCungCap and 4 for KhachHang. ToNumber builds the value and the Is methods test single bits,
 * so ToNumber(true, false, true) gives 1 + 4 = 5, and IsKhachHang(5) and IsNhanVien(5) are true
 * while IsNhaCungCap(5) is false.
 */
namespace PrineVo
{
    public class LoaiDoiTuong
    {
        public static int ToNumber(bool isNhanVien, bool isNhaCungCap, bool isKhachHang)
        {
            int n = 0;
            if (isNhanVien)
            {
                n = 1;
            }
            if (isNhaCungCap)
            {
                n += 2;
            }
            if (isKhachHang)
            {
                n += 4;
            }
            return n;
        }

        public static bool IsNhanVien(int num)
        {
            return ((num & 1) == 1);
        }

        public static bool IsNhanVien(string v)
        {
            try
            {
                int num = 0;
                // The TryParse result is ignored, so text that fails to parse leaves num at 0 and
                // every flag test on it returns false.
                int.TryParse(v, out num);
                return ((num & 1) == 1);
            }
            catch
            {
                return false;
            }
        }

        public static bool IsNhaCungCap(int num)
        {
            return ((num & 2) == 2);
        }

        public static bool IsNhaCungCap(string v)
        {
            try
            {
                int num = 0;
                int.TryParse(v, out num);
                return ((num & 2) == 2);
            }
            catch
            {
                return false;
            }
        }

        public static bool IsKhachHang(int num)
        {
            return ((num & 4) == 4);
        }

        public static bool IsKhachHang(string v)
        {
            try
            {
                int num = 0;
                int.TryParse(v, out num);
                return ((num & 4) == 4);
            }
            catch
            {
                return false;
            }
        }
    }
}
