/*
 * Defines the module for ModuleType.lblCN12CamDo, which registers one top entry, FrmDMLaiSuat. It
 * is enabled only when AppTypes.IsPos and ThamSoHeThong.IsQLCamDo are both true.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using EvteRo.BaoCao;
using EvteRo.DanhMuc;
using EvteRo.PosKho;
using EvteRo.PosThuChi;
using EvteRo.Pos_CamDo;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Modules
{
    class ModuleCamDo : ModuleItem
    {
        internal ModuleCamDo()
            : base(ModuleType.lblCN12CamDo)
        {
        }
        public override void Load()
        {
            this.TopItem<FrmDMLaiSuat>();
        }
        public override bool Enabled => TalriRo.AppTypes.IsPos && PrineVo.ThamSoHeThong.IsQLCamDo;
    }
}
