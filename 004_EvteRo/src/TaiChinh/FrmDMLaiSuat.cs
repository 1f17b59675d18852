// "Thiết lập lãi suất" (lblS1024_DMLaiSuat), the only entry of the pawn menu (ModuleCamDo): the
// interest-rate catalogue the pawn contracts (S09F_HDCamDo) compute their interest from. A grid
// catalogue of S09T_DMLaiSuat, like the other single-table catalogues (DmDkTienLoader).
using TalriRo;
using PrineVo;

namespace EvteRo.Pos_CamDo
{
    [MenuForm("lblS1024_DMLaiSuat", "FrmDMLaiSuat")]
    public class FrmDMLaiSuat : DmSingleLoader
    {
        /// <summary>
        /// Every rate needs its code; new rows record who entered them.
        /// </summary>
        protected override ActionDMItem Item =>
            Single("FrmDMLaiSuat", "S09T_DMLaiSuat", "Thiết lập lãi suất")
                .WithSQL("SELECT * FROM dbo.S09T_DMLaiSuat")
                .WithColID("MaLS")
                .WithColNotNull("MaLS")
                .WithDfValue("MaNVLap", CurrentUser.EmpID)
                .WithGrid("FrmDMLaiSuat.g");
    }
}
