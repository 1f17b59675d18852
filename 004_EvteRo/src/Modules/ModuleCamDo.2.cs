/*
 * Pawn module with one top entry, FrmDMLaiSuat. It is enabled only when AppTypes.IsPos and
 * ThamSoHeThong.IsQLCamDo are both true.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.Pos_CamDo;

namespace EvteRo.Modules
{
    class ModuleCamDo : ModuleItem
    {
        internal ModuleCamDo() : base(ModuleType.CamDo) { }

        public override bool Enabled { get => AppTypes.IsPos && ThamSoHeThong.IsQLCamDo; }

        public override void Load()
        {
            TopItem(typeof(FrmDMLaiSuat));
        }
    }
}
