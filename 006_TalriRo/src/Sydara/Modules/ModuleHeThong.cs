/*
 * Describes the menu layout of the system module. The constructor keeps an optional callback, and
 * Load invokes it before adding the fixed top, bottom and right items, their group titles and a
 * dashboard menu entry. GetHideItem adds the branch item's key to the base hide list when branches
 * are turned off.
 */
using TalriRo.Check;
using TalriRo.HeThong;
using TalriRo.Home;
using TalriRo.Settings;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using CyreLia;
using System;
using System.Collections.Generic;

namespace Sydara.Modules
{
    public class ModuleHeThong : ModuleItem
    {
        /// <summary>
        /// May be null; Load then skips it.
        /// </summary>
        private Action<ModuleHeThong> RegisterTop;
        public ModuleHeThong(Action<ModuleHeThong> RegisterTop) : base(ModuleType.lblCN1HeThong)
        {
            this.RegisterTop = RegisterTop;
        }

        public override void Load()
        {
            // Runs before any fixed item is added, giving the caller a chance to register its own
            // items on this module first.
            RegisterTop?.Invoke(this);

            // Fluent chain: each call returns the module, so items and titles accumulate in one
            // expression; the final Menu entry routes to whatever ViewProvider.Instance is at
            // click time.
            TopItem(typeof(GroupAcl))
            .TopItem(typeof(FrmAppSetting))
            .TopItem(typeof(TalriRo.fCounter))
            .BottomItem(typeof(HeThong.ThongTinCongTy))
            .BottomItem(typeof(S00F_ChiNhanh))
            .BottomItem(typeof(FrmCheckLicense))
            .BottomItem(typeof(HeThong.KhoaSoChungTu))
            .BottomItem(typeof(HeThong.ThanhLyDL))
            .BottomItem(typeof(HeThong.frmKetChuyenSoDu))
            .RightItem(typeof(BackupDL))
            .RightItem(typeof(FrmAutoBackup))
            .RightItem(typeof(RalnoDex.AutoEmailReport.FrmEmailReportConfig))
            .WithTopTitle("Tiện ích")
            .WithBottomTitle("Thông tin công ty", false)
            .WithRightTitle("Tiện ích hệ thống")
            .Menu("lblS01ShowDashboard", "UcBI", PrineVo.Menus.MenuItemPosition.Bottom, (s) => ViewProvider.Instance.ShowDashboard());

        }

        public override List<string> GetHideItem()
        {
            var b = base.GetHideItem();
            // With branches disabled, "lblS515_ChiNhanh" is appended to the list taken from the
            // base class, and that list is what gets returned.
            if (!ThamSoHeThong.HasChiNhanh)
                Lists.Adds(b, "lblS515_ChiNhanh");
            return b;
        }

    }
}
