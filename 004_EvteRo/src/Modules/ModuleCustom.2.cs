/*
 * Custom module for POS builds. Load registers the task and revenue-coefficient forms at the top
 * and the CRM work-allocation views below, using separate calls instead of one chain.
 */
using TalriRo;
using PrineVo.Menus;
using PrineVo.UForms;
using EvteRo.Crm;
using EvteRo.DanhMuc;

namespace EvteRo.Modules
{
    class ModuleCustom : ModuleItem
    {
        internal ModuleCustom() : base(ModuleType.Custom) { }

        /// <summary>
        /// The getter reads only AppTypes.IsPos, so a value passed to the setter goes to
        /// base.Enabled but is not what this property returns.
        /// </summary>
        public override bool Enabled { get => AppTypes.IsPos; set => base.Enabled = value; }
        public override void Load()
        {
            TopItem(typeof(S12F_PhanCongViec));
            TopItem(typeof(S12F_Task));

            TopItem(typeof(S00F_HeSodoanhThu));
            
            TopItem(typeof(S12_TaskCongViec));
            BangKeBottom(typeof(CRM_ListPhanBoCongViec));
            BottomItem(typeof(CRM_CongViecTheoDonHang));
            BottomItem(typeof(CRM_TongHopTheoNV));

        }
       
    }
}
