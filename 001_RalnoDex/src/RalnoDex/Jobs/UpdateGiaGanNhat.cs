/*
 * Locked job that, on POS builds only, looks up the default price list for LoaiBG 0, 1 and 2 in
 * turn and calls S00S_UpdateGiaGanNhat with each code found.
 */
using System.Data;
using PrineVo;
using TalriRo;

namespace RalnoDex.Jobs
{
    public class UpdateGiaGanNhat : BaseLockedJob
    {
        protected override string LockKey => JobDefinitions.UpdateGiaRecent.Key;

        protected override void ExecuteJob()
        {
            if (!AppTypes.IsPos) return;

            //Update giá bán lẻ
            string mabg = Fields.ToText(Db.QueryScalar("SELECT TOP(1) ISNULL(MaBG,'') AS MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE LoaiBG = 0 AND SuDung = 1 AND MaBGMacDinh = 1 AND ISNULL(Huy,0) = 0"), "");
            // TOP(1) takes one list that is in use, marked default and not cancelled, and ISNULL
            // turns a null code into an empty string. A type with no such list skips the
            // procedure, while the next lookup still runs.
            if(!StringUtils.IsNullOrEmpty(mabg))
            {
                Db.ProcNonQuery("S00S_UpdateGiaGanNhat", "@MaBG", SqlDbType.NVarChar, mabg, "@type", SqlDbType.Int, 1);
            }

            //Update giá bán sỉ
            mabg = Fields.ToText(Db.QueryScalar("SELECT TOP(1) ISNULL(MaBG,'') AS MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE LoaiBG = 1 AND SuDung = 1 AND MaBGMacDinh = 1 AND ISNULL(Huy,0) = 0"), "");
            if(!StringUtils.IsNullOrEmpty(mabg))
            {
                Db.ProcNonQuery("S00S_UpdateGiaGanNhat", "@MaBG", SqlDbType.NVarChar, mabg, "@type", SqlDbType.Int, 1);
            }

            //Update giá bán Bao gồm thuế
            mabg = Fields.ToText(Db.QueryScalar("SELECT TOP(1) ISNULL(MaBG,'') AS MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE LoaiBG = 2 AND SuDung = 1 AND MaBGMacDinh = 1 AND ISNULL(Huy,0) = 0"), "");
            if(!StringUtils.IsNullOrEmpty(mabg))
            {
                Db.ProcNonQuery("S00S_UpdateGiaGanNhat", "@MaBG", SqlDbType.NVarChar, mabg, "@type", SqlDbType.Int, 1);
            }
        }
    }
}
