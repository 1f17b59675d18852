/*
 * Packs three flags into one integer bitmask using bit values 1, 2 and 4, and reads each flag back
 * from either an int or a numeric string.
 */
namespace PrineVo
{
    public class LoaiDoiTuong
    {
        public static int ToNumber(bool isNhanVien, bool isNhaCungCap, bool isKhachHang)
        {
            // Worked example: ToNumber(true, false, true) gives 1 + 4 = 5, and IsKhachHang(5) and
            // IsNhanVien(5) are true while IsNhaCungCap(5) is false; all three false gives 0.
            var num = 0;
            if (isNhanVien)
            {
                num = 1;
            }

            if (isNhaCungCap)
            {
                num += 2;
            }

            if (isKhachHang)
            {
                num += 4;
            }

            return num;
        }

        public static bool IsNhanVien(int num)
        {
            return (num & 1) == 1;
        }

        public static bool IsNhanVien(string v)
        {
            try
            {
                // If the text does not parse, TryParse leaves num at 0, so the flag reads false;
                // "3" gives true here because 3 & 1 is 1.
                int.TryParse(v, out var num);
                return (num & 1) == 1;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsNhaCungCap(int num)
        {
            return (num & 2) == 2;
        }

        public static bool IsNhaCungCap(string v)
        {
            try
            {
                int.TryParse(v, out var num);
                return (num & 2) == 2;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsKhachHang(int num)
        {
            return (num & 4) == 4;
        }

        public static bool IsKhachHang(string v)
        {
            try
            {
                int.TryParse(v, out var num);
                return (num & 4) == 4;
            }
            catch
            {
                return false;
            }
        }
    }
}
