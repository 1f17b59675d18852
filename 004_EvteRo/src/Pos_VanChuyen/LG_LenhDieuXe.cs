// Dispatch order (lblLG_LenhDieuXe), named by the transport menu (ModuleVanTai), the listing and
// the lookups: the transport-order screen LG_DonHangVC over the dispatch-order tables
// (LG_LenhDieuXe_INFO/_ITEM), its own counter (LDX) and grid layout.
using System.Collections.Generic;
using TalriRo;
using WelteRex;
using PrineVo;
using System.Windows.Forms;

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

        /// <summary>
        /// The truck, driver, assistant and trip dates of LG_LenhDieuXe_INFO (SoXe, TaiXe, PhuXe, NgayDi,
        /// NgayVe), which the settlement's "Tìm lệnh điều xe" and the driver wages read: on the
        /// "Thông tin thêm" tab, bound by their names as the order's other fields.
        /// </summary>
        protected override void Setupform()
        {
            base.Setupform();
            var cboSoXe = new SydaraComboBox { Name = "cboSoXe", Label = "Số xe", LookupKey = typeof(EvteRo.Lookup.Handlers.LookupSoXe) };
            var cboTaiXe = new SydaraComboBox { Name = "cboTaiXe", Label = "Tài xế", LookupKey = typeof(EvteRo.Lookup.Handlers.LookupTaiXe) };
            var cboPhuXe = new SydaraComboBox { Name = "cboPhuXe", Label = "Phụ xe" };
            EvteRo.Lookup.Handlers.LookupNhanVien.ComboMaster_MaNV(cboPhuXe);
            var dtpNgayDi = new DateEditor { Name = "dtpNgayDi", Label = "Ngày đi" };
            var dtpNgayVe = new DateEditor { Name = "dtpNgayVe", Label = "Ngày về" };
            int top = 101;
            foreach (Control c in new Control[] { cboSoXe, cboTaiXe, cboPhuXe, dtpNgayDi, dtpNgayVe })
            {
                c.Location = new System.Drawing.Point(394, top);
                c.Size = new System.Drawing.Size(382, 26);
                tabPageMore.Controls.Add(c);
                top += 32;
            }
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
