/*
 * Defines references views for a contract and for a settlement document. In each class, GetInfo
 * builds a RefInfo with a title and a list of RefItem entries. Each entry fetches its rows from
 * its own stored procedure, with the selected id bound as an NVarChar parameter. The static Show
 * method opens the view through Refs.Show.
 */
using TalriRo;
using TalriRo.DataFuncs;
using TalriRo.DataFuncs.LoadRefs;
using PrineVo;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosGiaCong
{
    public class RefS09F_PhieuHopDong : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            // Passes ctx.ID2 and the TenHD column value to Refs.Show explicitly. The settlement
            // view passes only the context.
            Refs.Show(ctx, ctx.ID2, CoreCols.GetString("TenHD", ctx.g), new RefS09F_PhieuHopDong());
        }

        public RefInfo GetInfo()
        {
            // The title joins g.ID2 with the TenHD column. Each of the five lists binds the id to
            // @MaHopDong in its own procedure, and the order of the entries is the order they are
            // passed.
            return new RefInfo()
            .WithOnTitle(g => "Hợp đồng: " + g.ID2 + "-" + CoreCols.GetString("TenHD", g))
            .WithRefs(
                Refs.RefItem("Phiếu quyết toán", "S08F_BKPhieuQuyetToan.g", LoaiCT.PQT).WithGetData(
                    id => Db.FetchTable("S09S_GetRef_HopDong_PQT", "@MaHopDong", SqlDbType.NVarChar, id)),
                Refs.RefItem("Phiếu NK Công trình", "S08F_BKPNKCongTrinh.g", LoaiCT.NGC).WithGetData(
                   id => Db.FetchTable("S09S_GetRef_HopDong_PNK", "@MaHopDong", SqlDbType.NVarChar, id)),
                Refs.RefItem("Lệnh gia công", "S08F_BKLenhGiaCong.g", LoaiCT.LGC).WithGetData(
                   id => Db.FetchTable("S09S_GetRef_HopDong_LGC", "@MaHopDong", SqlDbType.NVarChar, id)),
                Refs.RefItem("Phiếu thu", "S05F_BK_PhieuThuTien.g", LoaiCT.TTH).WithGetData(
                   id => Db.FetchTable("S09S_GetRef_HopDong_PTT", "@MaHopDong", SqlDbType.NVarChar, id)),
                Refs.RefItem("Phiếu chi", "S05F_BK_PhieuChiTien.g", LoaiCT.CTH).WithGetData(
                   id => Db.FetchTable("S09S_GetRef_HopDong_PCT", "@MaHopDong", SqlDbType.NVarChar, id))
             );
        }
    }

    public class RefS08F_PhieuQuyetToan : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, new RefS08F_PhieuQuyetToan());
        }

        public RefInfo GetInfo()
        {
            // This title reads the TenHopDong column, not TenHD. Its three lists bind the id to
            // @ID1PQT instead of @MaHopDong.
            return new RefInfo()
            .WithOnTitle(g => "Quyết toán: " + g.ID2 + "-hợp đồng: " + CoreCols.GetString("TenHopDong", g))
            .WithRefs(
                Refs.RefItem("Phiếu NK Công trình", "S08F_BKPNKCongTrinh.g", LoaiCT.NGC).WithGetData(
                    id => Db.FetchTable("S08S_GetRef_PhieuQuyetToan_PNK", "@ID1PQT", SqlDbType.NVarChar, id)),
                Refs.RefItem("Lệnh gia công", "S08F_BKLenhGiaCong.g", LoaiCT.LGC).WithGetData(
                   id => Db.FetchTable("S08S_GetRef_PhieuQuyetToan_LGC", "@ID1PQT", SqlDbType.NVarChar, id)),
                Refs.RefItem("Phiếu thu", "S05F_BK_PhieuThuTien.g", LoaiCT.TTH).WithGetData(
                   id => Db.FetchTable("S08S_GetRef_PhieuQuyetToan_PTT", "@ID1PQT", SqlDbType.NVarChar, id))
             );
        }
    }
}
