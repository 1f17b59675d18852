/*
 * Data-entry form for a receipt voucher whose header controls fill the entity's info row and whose
 * grid holds the item rows. The constructor fixes the mode and reduces HinhThuc to "TM" or "NH",
 * and that value picks the numbering counter. Setupform wires the lookups and change events, and
 * NewMode seeds a blank voucher. TinhTongTien recomputes the totals whenever a grid cell or the
 * tax rate changes. On save, BeforeSave validates first, then Save copies the controls into the
 * rows through GetDataForSave and writes the header and item tables. Changing cboHinhThuc on a new
 * form switches the counter and reloads the voucher number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Ctls.Bases.CtlFormChungTu;
using PrineVo.Forms;
using PrineVo.Reports;
using PrineVo.Tab_Ribbon;
using static PrineVo.Views;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_ThuChi
{
    public partial class S05F_PhieuThuTien_TTK : SydaraFormChungTu
    {
        /// <summary>
        /// Always "TM" or "NH". It picks the counter, seeds drInfo["HinhThuc"] in NewMode and
        /// decides in EditMode whether cboMaKH is enabled.
        /// </summary>
        private string strHinhThuc = "TM";
        public S05F_PhieuThuTien_TTK(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            strID1 = maPhieu;
            string formType = HinhThuc;
            IsCopy = copy;
            // A non-empty maPhieu opens read-only unless copy is set. An empty maPhieu, or
            // ("PT01", copy: true), starts in NewMode.
            Mode = !string.IsNullOrEmpty(maPhieu) && !IsCopy ? Status_Form.ReadOnlyMode : Status_Form.NewMode;
            // Any value IsTienMat rejects, including the default-free empty string, becomes "NH".
            strHinhThuc = DbFuncs.IsTienMat(formType) ? "TM" : "NH";

            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                Counter = ModCounter.PhieuThuTien;
            }
            else
            {
                Counter = ModCounter.PhieuThuNganHang;
            }
            g.aaColNotNull = "MaPhi";
            // These names pair with the tables Save writes: header rows into S05T_ThuChiTien keyed
            // by ID1, item rows into S05T_ThuChiTien_TM keyed by ID.
            entity.SqlGetInfo = "S05S_GetDataInfo_ThuTien";
            entity.SqlGetItem = "S05S_GetData_ThuTien_TM";
            entity.EntityType = EntityTableType.ThuChiTien;
        }

        [FieldTLeft("HinhThuc", typeof(LookupHinhThucTT), Width = FieldWidth.Half)]
        public SydaraComboBox cboHinhThuc { get; set; }
        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("NguoiNop", Label = "Người nhận", Width = FieldWidth.Full)]
        public TextEditor txtNguoiNop { get; set; }
        [FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.Full)]
        public TextEditor txtLyDo { get; set; }
        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Half)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Full)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayLap { get; set; }
        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Full)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Tình trạng", Width = FieldWidth.Full)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Full)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }
        /// <summary>
        /// This control is also forced disabled in SetEnableControl, whatever mode the form is in.
        /// </summary>
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>()
            {
                FieldCategory.CTHoaDon, FieldCategory.CTMaster, FieldCategory.CTFootInfo, FieldCategory.OtherInfo
            };
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            return base.GetToolbarButtons();
        }

        protected override string DeleteRowKeyColumn => "MaPhi";

        /// <summary>
        /// TinhTongTien reads this same column through g.GetSubTotal("TongTien").
        /// </summary>
        protected override HashSet<string> SubTotalOns => new HashSet<string> { "TongTien" };

        protected override bool PreEdit()
        {
            // Editing is refused whenever entity.CheckKhoaSo returns true.
            return !entity.CheckKhoaSo();
        }

        protected override bool BeforeSave()
        {
            // Validation messages are shown before the lock check. Only new vouchers are
            // lock-checked here, because existing ones already passed PreEdit before editing.
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            if (IsNewForm)
            {
                if (entity.CheckKhoaSo())
                    return false;
            }
            // Needs dtInfo to hold a row, since row 0 is written directly.
            CoreCols.SetValue(Cols.NguoiNop, dtInfo.Rows[0], txtNguoiNop.Text);
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;
            // Passes DoClose so the delete routine can close the form afterwards.
            PosThuChis.DeletePhieuThu(entity.ID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            txtNguoiNop.Visible = true;
            txtNguoiNop.BringToFront();
            g.RegisterComboEditor(Cols.MaPhi, nameof(LookupChiPhi));
            g.RegisterComboEditor("BoPhan", nameof(LookupBoPhan));
            g.RegisterComboEditor("MaHopDong", nameof(LookupHopDong));
            g.RegisterComboEditor("MaDA", nameof(LookupDuAn));
            // These handlers are attached here rather than in the designer. Only the grid's
            // AfterEdit is wired by the designer.
            txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
        }

        private string CheckDataBeforeSave()
        {
            string msg = "";
            int focusCtrl = 0;
            // Messages accumulate, and focusCtrl keeps only the first failing control. For
            // example, an empty ID2 and an empty HinhThuc produce both messages, but focus goes to
            // txtID2.
            if (txtID2.IsEmpty)
            {
                msg += "Chưa nhập mã phiếu.\r\n";
                if (focusCtrl == 0) focusCtrl = 2;
            }
            string error = "";
            if (!txtID2.IsValidNhapMa(ref error))
            {
                msg = msg + "Mã phiếu " + error + "\r\n";
                if (focusCtrl == 0) focusCtrl = 2;
            }
            if (cboHinhThuc.IsEmpty)
            {
                msg += "Chưa chọn hình thức thanh toán.\r\n";
                if (focusCtrl == 0) focusCtrl = 3;
            }
            // A missing item row adds a message but moves no focus.
            if (dtItem.Rows.Count == 0) msg += "Chưa nhập chi tiết thu.\r\n";
            switch (focusCtrl)
            {
                case 2:
                    txtID2.Focus();
                    break;
                case 3:
                    cboHinhThuc.Focus();
                    break;
                case 4:
                    cboMaNVLap.Focus();
                    break;
            }
            return msg;
        }

        private void GetDataForSave()
        {
            // Header values come from the controls first. Each item row is then stamped with
            // strID1, "Thu" and Huy 0.
            UIForms.GetDataFromControl(this, Entity.drInfo);
            foreach (DataRow dr in dtItem.Rows)
            {
                // Rows for which CanAccess is false are left untouched.
                if (dr.CanAccess())
                {
                    CoreCols.SetValue(Cols.ID1, dr, strID1);
                    CoreCols.SetValue(Cols.ThuChi, dr, "Thu");
                    CoreCols.SetValue(Cols.Huy, dr, 0);
                }
            }
            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Thu");
            if (cboMaTien.IsEmpty)
            {
                // An empty currency falls back to ThamSoHeThong.DongTienNguyenTe.
                Entity.drInfo["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // TyGia takes the currency combo's value name only when PosThietLap.QLDaTienTe is set;
            // otherwise it is the string "1".
            Entity.drInfo["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);
        }

        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            // On an ID1 collision in new mode, LoadIDs fetches fresh ids and GetDataForSave runs
            // again so the rows are rebuilt. The old and new ID1 are logged.
            if (entity.IsNewMode && db.IsExists("S05T_ThuChiTien", "ID1", entity.ID1))
            {
                var id1 = entity.ID1;
                entity.LoadIDs();
                GetDataForSave();
                log.Info("[{0}] Newmode but exists, increased {1}", id1, entity.ID1);
            }
            // The header is written before the items.
            db.ExecUpdate("S05T_ThuChiTien", "ID1", dtInfo);
            db.ExecUpdate("S05T_ThuChiTien_TM", "ID", dtItem);
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid();
            // The contract and project columns are hidden unless PosThietLap.IsQLDuAn is set.
            if (!PosThietLap.IsQLDuAn)
            {
                g.Column("MaHopDong").Display(false);
                g.Column("TenHD").Display(false);
                g.Column("MaDA").Display(false);
                g.Column("TenDA").Display(false);
            }
        }

        protected override void TinhTongTien()
        {
            txtTongTien.Text = Convert.ToString(g.GetSubTotal("TongTien"));
            // When the rate is cleared, txtTienThue is reset to zero.
            if (!cboThueSuat.IsEmpty)
            {
                txtTienThue.NumValue = txtTongTien.NumValue * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100;
            }
            else
            {
                txtTienThue.NumValue = 0;
            }
            txtTongThanhToan.Text = (txtTongTien.GetDecimal() + txtTienThue.GetDecimal()).ToString();
        }

        private void PrintBC()
        {
            DataSet dtSource = new DataSet();
            // Works on copies, so the added TenKH, TenNVLap and TienChu columns never reach the
            // form's own tables. The report sees the tables under the names dtInfo and dtTienKH.
            DataTable dt = dtInfo.Copy();
            dt.TableName = "dtInfo";
            dt.AddColumn("TenKH");
            dt.AddColumn("TenNVLap");
            dt.AddColumn("TienChu");
            DataRow dr = dt.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            // TienChu holds TongThanhToan converted to text by TranslateToText.
            dr["TienChu"] = dt.Rows[0]["TongThanhToan"].TranslateToText();

            DataTable dtItem = this.dtItem.Copy();
            dtItem.TableName = "dtTienKH";

            dtSource.Tables.Add(dt);
            dtSource.Tables.Add(dtItem);
            // Uses the same template names that SetEnableControl assigns to FormMauIn.
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                frmReport.ShowReport(this, dtSource, "S05F_PhieuThuTien_TTK_TM");
            }
            else
            {
                frmReport.ShowReport(this, dtSource, "S05F_PhieuThuTien_TTK_NH");
            }
        }

        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            // HinhThuc and LoaiPhieu are set on the info row before Populate runs on the form.
            entity.drInfo["HinhThuc"] = strHinhThuc;
            entity.drInfo["LoaiPhieu"] = "TTK";
            DataFuncs.SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            // A bank receipt starts on the first bank fund: the list's first item may be the cash
            // fund, whose selection would turn it into a cash receipt.
            if (!DbFuncs.IsTienMat(strHinhThuc))
            {
                var quyNH = LookupHinhThucTT.GetSourceNH();
                if (quyNH.Rows.Count > 0) cboHinhThuc.SelectedValue = CoreCols.GetString("Code", quyNH.Rows[0]);
            }
            cboHinhThuc.SelectFirstItem();
        }

        protected override void ReadOnlyMode()
        {
        }

        protected override void EditMode()
        {
            // cboMaKH stays editable only for "TM" vouchers.
            dtpNgayLap.Focus();
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboMaKH.Enabled = true;
            }
            else
            {
                cboMaKH.Enabled = false;
            }
        }
        protected override void SetEnableControl(bool IsEnable)
        {
            // These locks apply whatever IsEnable is. The print template follows the current
            // cboHinhThuc selection.
            txtID2.AllowEdit = false;
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuThuTien_TTK_TM" : "S05F_PhieuThuTien_TTK_NH";
        }

        private void gTM_AfterEdit(object sender, RowColEventArgs e)
        {
            // The designer wires g.AfterEdit to this handler, so every committed cell edit
            // recomputes the totals.
            TinhTongTien();
        }

        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            // Enter jumps to the first non-fixed grid cell and starts editing it.
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed, '\0');
        }

        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            // Address and phone are copied from the chosen row only in new mode, so stored records
            // keep their saved values. A null selection changes nothing.
            if (!entity.IsNewMode) return;
            DataRow drTemp = cboMaKH.SelectedRow;
            if (drTemp != null)
            {
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drTemp);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drTemp);
            }
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            // In EditMode no renumbering happens. A note naming the new value is written to GhiChu
            // through g.SetValue instead.
            if (Mode == Status_Form.EditMode)
            {
                string msg = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue.ToString();
                g.SetValue("GhiChu", msg);
                return;
            }
            // New forms only, and only while Counter is set. For example, switching from a "TM"
            // item to a bank item selects PhieuThuNganHang, reloads the ids and shows the new ID2.
            if (IsNewForm && Counter != null)
            {
                strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";
                if (DbFuncs.IsTienMat(strHinhThuc))
                {
                    Counter = ModCounter.PhieuThuTien;
                }
                else
                {
                    Counter = ModCounter.PhieuThuNganHang;
                }
                Entity.LoadIDs();
                txtID2.Text = Entity.ID2;
            }
        }
    }
}
