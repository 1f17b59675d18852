// Dispatch order (lblLG_LenhDieuXe), named by the transport menu (ModuleVanTai), the listing and
// the lookups: the transport-order screen LG_DonHangVC over the dispatch-order tables
// (LG_LenhDieuXe_INFO/_ITEM), its own counter (LDX) and grid layout.
using System.Collections.Generic;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Pos_VanChuyen
{
    [MenuForm("lblLG_LenhDieuXe", Title = "Lệnh điều xe")]
    public class LG_LenhDieuXe : LG_DonHangVC
    {
        public LG_LenhDieuXe()
            : this(string.Empty, false)
        {
        }

        public LG_LenhDieuXe(string ID1, bool copy)
            : base(ID1, copy)
        {
            this.Name = "LG_LenhDieuXe";
            this.Counter = ModCounter.LenhDieuXe;
            this.entity.SqlGetInfo = "select * from LG_LenhDieuXe_INFO where ID1 = @ID1";
            this.entity.SqlGetItem = "select * from LG_LenhDieuXe_ITEM where ID1 = @ID1";
        }

        protected override void FormatGrid()
        {
            base.FormatGrid();
            this.g.SetFormatGrid("LG_LenhDieuXe.g", 0);
        }

        /// <summary>
        /// Same order as the transport order: IDs are reloaded first if they clash, then the
        /// header by ID1 and the lines by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            entity.ReloadIDsIfDuplicate(db, "LG_LenhDieuXe_INFO");
            db.ExecUpdate("LG_LenhDieuXe_INFO", "ID1", this.dtInfo);
            db.ExecUpdate("LG_LenhDieuXe_ITEM", "ID", this.dtItem);
        }

        protected override void btnF5_Click(object sender, System.EventArgs e)
        {
            Logistics.DeleteLenhDieuXe(strID1, Entity.ID2, () => this.DoClose());
        }
    }
}
