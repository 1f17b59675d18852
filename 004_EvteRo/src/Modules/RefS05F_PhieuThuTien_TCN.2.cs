/*
 * Show passes a new instance to Refs.Show; GetInfo captions it with S05F_PhieuThuTien_TCN and
 * builds one list of S05T_ThuChiTien rows.
 */
using System.Data;
using TalriRo.DataFuncs;
using PrineVo;

namespace EvteRo.Modules
{
    public class RefS05F_PhieuThuTien_TCN : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, new RefS05F_PhieuThuTien_TCN());
        }

        public RefInfo GetInfo()
        {
            // The list takes non-TCN rows with ID1Ref = id, plus rows whose S05T_ThuChiTien_CN
            // entries have MaHD = id. Both parts skip a non-zero huy. The LEFT JOIN leaves Ten_V
            // null when no S00T_HinhThucTT row matches, and UNION ALL keeps a row that both parts
            // find.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S05F_PhieuThuTien_TCN"))
                .WithRefs(
                    Refs.RefItem("Danh sách phiếu thu", "S05F_BK_PhieuThuTien_TM.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.TCN)
                        .WithGetData((id) => Db.QueryReturnTable(@"SELECT DISTINCT a.*,b.Ten_V AS TenHinhThucTT FROM dbo.S05T_ThuChiTien a WITH(NOLOCK) LEFT JOIN dbo.S00T_HinhThucTT b ON a.HinhThuc = b.Ma  WHERE a.ID1Ref = @ID1 and isnull(a.huy, 0) = 0 and LoaiPhieu <> 'TCN' UNION ALL SELECT DISTINCT a.*,c.Ten_V AS TenHinhThucTT FROM dbo.S05T_ThuChiTien a WITH(NOLOCK) LEFT JOIN dbo.S00T_HinhThucTT c ON a.HinhThuc = c.Ma INNER JOIN S05T_ThuChiTien_CN b ON a.ID1 = b.ID1  WHERE b.MaHD = @ID1 and isnull(a.huy, 0) = 0", "@ID1", SqlDbType.NVarChar, id))
                );
        }
    }
}
