// Vehicle record opened from the master-data vehicle list (S00F_BK_DauXe, BkDanhSachXeLoader and
// Pos_DanhMuc/LogisBKDanhMuc): the same S00T_DauXe record as the transport module's LG_DMDauXe.
using PrineVo;

namespace EvteRo.Pos_VanChuyen
{
    [MenuForm("lblS1201_DMDauXe", Title = "Đầu xe")]
    public class S00F_DMDauXe : LG_DMDauXe
    {
        public S00F_DMDauXe() : this("") { }

        public S00F_DMDauXe(string ID1)
            : base("S00F_DMDauXe", ID1, false)
        {
        }
    }
}
