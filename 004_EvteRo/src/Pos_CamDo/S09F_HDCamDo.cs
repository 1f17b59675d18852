/*
 * A WinForms document form edits one header row in Entity.dtInfo together with the detail rows in
 * g.Table. Edits to the quantity, price and discount columns recompute that row's amounts and then
 * the header totals through TinhTongTien. BeforeSave runs CheckDataBeforeSave, and when it passes,
 * Save stamps each detail row with the header ID and writes both tables through the DbExecutor.
 * The bottom context menu either opens the receipt already linked to this record in read-only
 * mode, or opens a new receipt (cash or bank) that is pre-filled from the header row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using PrineVo;
using DataFuncs = PrineVo.Core.DataFuncs;
using PrineVo.Core;
using PrineVo.Forms;
using static PrineVo.Views;
using PrineVo.Controls.Attachment;
using EvteRo.Pos_ThuChi;
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;

namespace EvteRo.Pos_CamDo
{
    public class S09F_HDCamDo : SydaraFormChungTu
    {
        // ── Constructor ──────────────────────────────────────────────────────
        public S09F_HDCamDo(string ID1 = "", bool copy = false)
        {
            // The constructor only picks the mode. An empty ID1 or copy == true gives NewMode; for
            // example ("X", false) gives EditMode and ("X", true) gives NewMode, which keeps ID1
            // as the source record.
            Counter = ModCounter.HopDong;
            InitializeComponent();
            Entity.ID1 = ID1;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(ID1) || IsCopy
                ? Status_Form.NewMode
                : Status_Form.EditMode;
        }

        #region "Properties"
        /// <summary>
        /// Optional callback that NewMode invokes after DataFuncs.SysList.Populate, so a caller can
        /// pre-fill a new record.
        /// </summary>
        public Action<S09F_HDCamDo> OnLoadRef;
        #endregion

        #region "Controls"
        /// <summary>
        /// Owns ctmMenuBottom; Dispose disposes it when disposing is true.
        /// </summary>
        private IContainer components;
        private SydaraTextBox txtID2;
        private DateEditor dtpNgayLap;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private GroupBox grpLeft;
        private SydaraTextBox txtTenHD;
        private SydaraComboBox cboMaKH;
        private SydaraTextBox txtGhiChu;
        private GroupBox grpRight;
        private SydaraTextBox txtDcGiaoHang;
        private SydaraComboBox cboMaNVLap;
        private SydaraTextBox txtDiaChi;
        private SydaraComboBox cboMaNVKD;
        private SydaraTextBox txtDienThoai;
        private AttachmentUploader atuAttachment;
        private AdaCheckBox chkKhoaSo;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienCoc;
        public MetroFramework.Controls.MetroLink btnMenuBottom;
        private DateEditor dtpApprovedOn;
        private SydaraTextBox txtNguoiLienHe;
        private Label lblTinhTrang;
        private PictureBox picItemImage;
        private SydaraComboBox cboTrangThaiCT;
        private MetroFramework.Controls.MetroTabPage tabPageTTTS;
        private GroupBox grbTinhLai;
        private DateEditor dtpHanDung;
        private DateEditor dtpNgayGiao;
        private SydaraNumber txtSoLuongCW;
        private SydaraNumber txtThanhTien;
        private Label label4;
        private Label label3;
        private Label label2;
        private SydaraNumber txtSoLuongM3;
        private SydaraNumber txtSoLuongM2;
        private SydaraComboBox cboLoaiCT;
        private GroupBox grpTTTS;
        private SydaraTextBox txtField4;
        private SydaraTextBox txtField3;
        private SydaraTextBox txtField2;
        private SydaraNumber txtKhoiLuong;
        private SydaraNumber txtTrongLuong;
        private SydaraNumber txtDonGia;
        private Label label5;
        private SydaraTextBox txtField1;
        private SydaraTextBox txtGroup5;
        private SydaraTextBox txtGroup4;
        private SydaraTextBox txtGroup3;
        private SydaraTextBox txtGroup2;
        private SydaraTextBox txtGroup1;
        private SydaraTextBox txtTenHang;
        private SydaraComboBox cboMaHang;
        private SydaraTextBox txtField5;
        #endregion

        // ── Overrides ────────────────────────────────────────────────────────
        protected override bool BeforeSave()
        {
            // A non-empty error string shows one warning listing every problem and returns false,
            // so base.BeforeSave and the save are skipped.
            string error = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }
            return base.BeforeSave();
        }

        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // With no customer row, only the address and phone are cleared; the contact and
            // delivery fields keep their text.
            DataRow row = cboMaKH.SelectedRow;
            if (row == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                List<string> srcDc = DanhMucs.GetListDCGiaoHang(cboMaKH.SelectedValue);
                txtDcGiaoHang.AddSuggestSource(srcDc);

                List<string> srcNLH = DanhMucs.GetListNguoiLienHe(cboMaKH.SelectedValue);
                txtNguoiLienHe.AddSuggestSource(srcNLH);

                // Each field is filled only if it is empty, so values the user typed survive a
                // customer change.
                if (txtDiaChi.IsEmpty)
                    txtDiaChi.Text = row["DiaChi"].ToText();
                if (txtDienThoai.IsEmpty)
                    txtDienThoai.Text = row["DienThoai"].ToText();
                if (txtNguoiLienHe.IsEmpty)
                    txtNguoiLienHe.Text = row["NguoiLienHe"].ToText();
                if (txtDcGiaoHang.IsEmpty)
                    txtDcGiaoHang.Text = row["DiaChiGiaoHang"].ToText();
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            // Enter starts editing the first non-fixed cell of g.
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        // ── Protected Methods ────────────────────────────────────────────────
        protected override void Setupform()
        {
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            cboMaKH.LookupKey = typeof(LookupKhachHang);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayGiao.Value = DateTime.Now;
            tabFormInfo.SelectedTab = tabPageInfo;
        }

        private void SetDataControl()
        {
            // Reads Rows[0], so dtInfo must already hold the header row; an empty table throws
            // IndexOutOfRangeException.
            List<string> srcDc = DanhMucs.GetListDCGiaoHang(Entity.dtInfo.Rows[0]["MaKH"].ToText());
            txtDcGiaoHang.AddSuggestSource(srcDc);
            atuAttachment.LoadChungTu(Entity.ID1);
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            grpLeft.Enabled = true;
            grpRight.Enabled = true;
            // The menu button is enabled only outside edit mode and only when txtTienCoc is above
            // zero.
            btnMenuBottom.Enabled = !Entity.IsEditMode && txtTienCoc.NumValue > 0;
        }

        /// <summary>
        /// Kiểm tra dữ liệu trước khi lưu.
        /// </summary>
        /// <returns>Trả về string rỗng nếu không có lỗi.</returns>
        private string CheckDataBeforeSave()
        {
            string errors = "";
            // step records the first failing check (1 = code, 3 = customer, 4 = date). Later
            // failures add their message but do not change which control gets focus.
            int step = 0;

            if (txtID2.IsEmpty)
            {
                errors += "Chưa nhập mã hợp đồng.\r\n";
                if (step == 0) step = 1;
            }
            string err = "";
            if (!txtID2.IsValidNhapMa(ref err))
            {
                errors += "Mã hợp đồng " + err + "\r\n";
                if (step == 0) step = 1;
            }
            if (cboMaKH.IsEmpty)
            {
                errors += "Chưa chọn người mua (khách hàng).\r\n";
                if (step == 0) step = 3;
            }
            // This message sets no step, so an empty detail table alone focuses nothing.
            if (g.Table.Rows.Count <= 0)
                errors += "Lưới dữ liệu không có chi tiết.";
            if (dtpNgayGiao.IsEmpty)
            {
                errors += "Ngày Giao không được để trống.";
                if (step == 0) step = 4;
            }
            // step - 1 maps step to a case. For example, an empty code and an empty customer give
            // both messages, step = 1, case 0, and focus on txtID2.
            switch (step - 1)
            {
                case 0: txtID2.Focus(); break;
                case 1: cboMaNVLap.Focus(); break;
                case 2: cboMaKH.Focus(); break;
                case 3: dtpNgayGiao.Focus(); break;
                case 4: break;
            }
            return errors;
        }

        private void GetDataForSave()
        {
            // The header is saved with Huy = 0 and a fixed LoaiCT.
            string loaiCT = "PHD";
            Entity.dtInfo.Rows[0]["Huy"] = 0;
            Entity.dtInfo.Rows[0]["LoaiCT"] = loaiCT;

            foreach (DataRow r in g.Table.Rows)
            {
                // Every row that CanAccess accepts gets the header's ID1, which links it to the
                // header when both tables are written.
                if (r.CanAccess())
                {
                    r["ID1"] = Entity.ID1;
                    r["Huy"] = 0;
                    CoreCols.SetValue(Cols.TenHang2, r, CoreCols.GetString(Cols.TenHang, r));
                }
            }
            txtGhiChu.Focus();
        }

        protected override void Save(DbExecutor db)
        {
            // This must run before UpdateTable so the rows carry ID1 and TenHang2 when they are
            // written. The header table is written before the detail table.
            GetDataForSave();
            db.UpdateTable("select * from S09T_HopDong_INFO", Entity.dtInfo);
            db.UpdateTable("Select * from S09T_HopDong_ITEM", g.Table);
        }

        protected override void TinhTongTien()
        {
            DataTable table = g.Table;
            // The sum of ThanhTien over g.Table; rows of 100 and 250 give 350. TongTien simply
            // mirrors it.
            txtTienHang.NumValue = table.Sum_Col("ThanhTien");
            txtTongTien.NumValue = txtTienHang.NumValue;
        }

        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            // New rows start with zero amounts and STTien false, and are tied to strID1.
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "STCK"] = 0;
            g[e.Row, "CK"] = 0;
            g[e.Row, "TienCK"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "ID1"] = strID1;
        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            // Node rows are skipped, so no amounts are computed on them.
            if (g.Rows[g.Row].IsNode) return;

            string colName = g.Cols[e.Col].Name;
            double soLuong = g.GetValue("SoLuong").ToDouble();
            double donGia = g.GetValue("DonGia").ToDouble();
            double ck = g.GetValue("CK").ToDouble();
            double tienCK = g.GetValue("TienCK").ToDouble();
            bool flag = false;

            // A quantity or price edit recomputes the discount amount from the percentage; a price
            // edit also copies DonGia into GiaTruoc.
            if (StringUtils.IsEqual("SoLuong", colName) ||
                StringUtils.IsEqual("DonGia", colName))
            {
                if (StringUtils.IsEqual("DonGia", colName))
                    g[e.Row, "GiaTruoc"] = g[e.Row, "DonGia"];
                tienCK = CapNhatTienCK(false);
                flag = true;
            }
            else if (StringUtils.IsEqual("CK", colName))
            {
                CapNhatTienCK(true);
                flag = true;
            }
            else if (StringUtils.IsEqual("TienCK", colName))
            {
                CapNhatCK();
                flag = true;
            }
            else if (CoreCols.Is("ThanhTien", colName) &&
                     g[g.Row, "ThanhTien"].ToDouble() != soLuong * donGia - tienCK)
            {
                g[g.Row, "STTien"] = true;
                TinhTongTien();
            }

            // Runs for every edited column, before the row total is recomputed.
            PosUIHelper.CW_GridAfterEdit(g, colName);

            // Only quantity, price, CK and TienCK edits recompute ThanhTien.
            if (flag) CapNhatThanhTienRow();
        }

        private double CapNhatTienCK(bool isSuaCK)
        {
            double ck = g.GetValue("CK").ToDouble(0.0);
            double soLuong = g.GetValue("SoLuong").ToDouble(0.0);
            double donGia = g.GetValue("DonGia").ToDouble(0.0);
            // STCK is true only when the change came from the CK column.
            g[g.Row, "STCK"] = isSuaCK;
            // Rounded to whole units; 3 * 1000 * 5 / 100 gives 150.
            double tienCK = Math.Round(soLuong * donGia * ck / 100.0, 0);
            g[g.Row, "TienCK"] = tienCK;
            return tienCK;
        }

        private double CapNhatCK()
        {
            double ck = g.GetValue("CK").ToDouble(0.0);
            double soLuong = g.GetValue("SoLuong").ToDouble(0.0);
            double donGia = g.GetValue("DonGia").ToDouble(0.0);
            double tienCK = g.GetValue("TienCK").ToDouble(0.0);
            // A zero base skips the division and leaves CK unchanged. Otherwise 150 * 100 / 3000
            // gives 5.0, rounded to one decimal and written only if it differs.
            if (soLuong * donGia != 0.0)
            {
                double num = Math.Round(tienCK * 100.0 / (soLuong * donGia), 1);
                if (ck != num) g.SetValue("CK", num);
                g[g.Row, "STCK"] = false;
                ck = num;
            }
            return ck;
        }

        private void CapNhatThanhTienRow()
        {
            double soLuong = g.GetValue("SoLuong").ToDouble(0.0);
            double donGia = g.GetValue("DonGia").ToDouble(0.0);
            double tienCK = g.GetValue("TienCK").ToDouble(0.0);
            // The per-set amount. For example, 2 * 500 - 100 = 900.
            double num = Math.Round(soLuong * donGia - tienCK, 0);
            CoreCols.SetValue("ThanhTien1Bo", g, num);
            double soLuong1Bo = g.GetValue("SoLuong1Bo").ToDouble(0.0);
            // A missing or non-positive SoLuong1Bo counts as 1. So 900 with SoLuong1Bo 3 gives
            // 2700, and with 0 gives 900.
            if (soLuong1Bo <= 0.0) soLuong1Bo = 1.0;
            // A recomputed total clears the manual-override flag set in g_AfterEdit.
            g[g.Row, "STTien"] = false;
            g[g.Row, "ThanhTien"] = num * soLuong1Bo;
            TinhTongTien();
        }

        protected override void NewMode()
        {
            // Populate runs before OnLoadRef, so the callback's values are applied afterward.
            DataFuncs.SysList.Populate(this);
            OnLoadRef?.Invoke(this);
            txtTenHD.Focus();
            // The creator field is preset to the current user; SetEnableControl keeps it disabled.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            atuAttachment.LoadChungTu(strID1);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            // The code can be typed only in new mode; read-only and edit modes lock it.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            txtTenHD.Focus();
        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(btnMenuBottom, ctmMenuBottom);
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // A receipt already linked to strID1 is shown read-only after a warning, so a second
            // one is not created here.
            PairID pairID = PosThuChis.GetPhieuThuOfDonHang(strID1);
            if (!string.IsNullOrEmpty(pairID.ID1))
            {
                Msg.Warning("Đã lập phiếu thu cho hợp đồng này");
                S05F_PhieuThuTien_TTH s05F_PhieuThuTien_TTH =
                    new S05F_PhieuThuTien_TTH(pairID.ID1, "TM", false);
                s05F_PhieuThuTien_TTH.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(s05F_PhieuThuTien_TTH);
            }
            else
            {
                // The customer name is captured at click time. The delegate reads
                // Entity.dtInfo.Rows[0] only when the new receipt form invokes OnLoadPhieuThu.
                string selectedName = cboMaKH.SelectedName;
                S05F_PhieuThuTien_TTH s05F_PhieuThuTien_TTH2 =
                    new S05F_PhieuThuTien_TTH("", "TM", false);
                s05F_PhieuThuTien_TTH2.OnLoadPhieuThu =
                    delegate(S05F_PhieuThuTien_TTH f)
                    {
                        f.FromDonHangThuTM(selectedName, Entity.dtInfo.Rows[0], "");
                    };
                MainUI.OpenForm(s05F_PhieuThuTien_TTH2);
            }
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            PairID pairID = PosThuChis.GetPhieuThuOfDonHang(strID1);
            if (!string.IsNullOrEmpty(pairID.ID1))
            {
                Msg.Warning("Đã lập phiếu thu cho hợp đồng này");
                S05F_PhieuThuTien_TTH s05F_PhieuThuTien_TTH =
                    new S05F_PhieuThuTien_TTH(pairID.ID1, "TM", false);
                s05F_PhieuThuTien_TTH.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(s05F_PhieuThuTien_TTH);
            }
            else
            {
                string selectedName = cboMaKH.SelectedName;
                // Same flow as the cash handler, except a new receipt is created with "NH" instead
                // of "TM".
                S05F_PhieuThuTien_TTH s05F_PhieuThuTien_TTH2 =
                    new S05F_PhieuThuTien_TTH("", "NH", false);
                s05F_PhieuThuTien_TTH2.OnLoadPhieuThu =
                    delegate(S05F_PhieuThuTien_TTH f)
                    {
                        f.FromDonHangThuTM(selectedName, Entity.dtInfo.Rows[0], "");
                    };
                MainUI.OpenForm(s05F_PhieuThuTien_TTH2);
            }
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            // Rows without a MaBienThe value are not deleted. CallDeleteRows receives TinhTongTien
            // so totals are recomputed after deletion.
            string mavt = CoreCols.GetString(Cols.MaBienThe, g);
            if (string.IsNullOrEmpty(mavt)) return;
            g.CallDeleteRows(TinhTongTien);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. It wires g.AfterEdit, g.AfterAddRow,
        /// cboMaKH.aaItemChanged and both menu items; txtTienHang, txtTongTien, txtSoLuongCW and
        /// txtThanhTien are made read-only, and g starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S09F_HDCamDo));
            ctmMenuBottom = new ContextMenuStrip(components);
            tlsTaoPTTienMat = new ToolStripMenuItem();
            tlsTaoPTNganHang = new ToolStripMenuItem();
            dtpNgayLap = new DateEditor();
            txtID2 = new SydaraTextBox();
            grpLeft = new GroupBox();
            dtpApprovedOn = new DateEditor();
            cboMaKH = new SydaraComboBox();
            txtTenHD = new SydaraTextBox();
            txtGhiChu = new SydaraTextBox();
            txtDienThoai = new SydaraTextBox();
            txtDiaChi = new SydaraTextBox();
            txtDcGiaoHang = new SydaraTextBox();
            grpRight = new GroupBox();
            lblTinhTrang = new Label();
            cboMaNVLap = new SydaraComboBox();
            cboMaNVKD = new SydaraComboBox();
            atuAttachment = new AttachmentUploader();
            chkKhoaSo = new AdaCheckBox();
            txtTienHang = new SydaraNumber();
            txtTongTien = new SydaraNumber();
            txtTienCoc = new SydaraNumber();
            btnMenuBottom = new MetroFramework.Controls.MetroLink();
            txtNguoiLienHe = new SydaraTextBox();
            picItemImage = new PictureBox();
            cboTrangThaiCT = new SydaraComboBox();
            tabPageTTTS = new MetroFramework.Controls.MetroTabPage();
            grbTinhLai = new GroupBox();
            dtpHanDung = new DateEditor();
            dtpNgayGiao = new DateEditor();
            txtSoLuongCW = new SydaraNumber();
            txtThanhTien = new SydaraNumber();
            label4 = new Label();
            label3 = new Label();
            label2 = new Label();
            txtSoLuongM3 = new SydaraNumber();
            txtSoLuongM2 = new SydaraNumber();
            cboLoaiCT = new SydaraComboBox();
            grpTTTS = new GroupBox();
            txtField5 = new SydaraTextBox();
            txtField4 = new SydaraTextBox();
            txtField3 = new SydaraTextBox();
            txtField2 = new SydaraTextBox();
            txtKhoiLuong = new SydaraNumber();
            txtTrongLuong = new SydaraNumber();
            txtDonGia = new SydaraNumber();
            label5 = new Label();
            txtField1 = new SydaraTextBox();
            txtGroup5 = new SydaraTextBox();
            txtGroup4 = new SydaraTextBox();
            txtGroup3 = new SydaraTextBox();
            txtGroup2 = new SydaraTextBox();
            txtGroup1 = new SydaraTextBox();
            txtTenHang = new SydaraTextBox();
            cboMaHang = new SydaraComboBox();
            pnlBottom.SuspendLayout();
            tabFormInfo.SuspendLayout();
            tabPageInfo.SuspendLayout();
            tabPageMore.SuspendLayout();
            ((ISupportInitialize)g).BeginInit();
            ctmMenuBottom.SuspendLayout();
            grpLeft.SuspendLayout();
            grpRight.SuspendLayout();
            ((ISupportInitialize)picItemImage).BeginInit();
            tabPageTTTS.SuspendLayout();
            grbTinhLai.SuspendLayout();
            grpTTTS.SuspendLayout();
            SuspendLayout();
            //
            // pnlBottom
            //
            pnlBottom.Controls.Add(txtTienHang);
            pnlBottom.Controls.Add(txtTongTien);
            pnlBottom.Controls.Add(txtTienCoc);
            pnlBottom.Location = new Point(10, 627);
            pnlBottom.Controls.SetChildIndex(txtTienCoc, 0);
            pnlBottom.Controls.SetChildIndex(txtTongTien, 0);
            pnlBottom.Controls.SetChildIndex(txtTienHang, 0);
            pnlBottom.Controls.SetChildIndex(lbllinebottom, 0);
            //
            // tabFormInfo
            //
            tabFormInfo.Controls.Add(tabPageTTTS);
            tabFormInfo.Location = new Point(2, 168);
            tabFormInfo.Size = new Size(1236, 467);
            tabFormInfo.Controls.SetChildIndex(tabPageInfo, 0);
            tabFormInfo.Controls.SetChildIndex(tabPageMore, 0);
            tabFormInfo.Controls.SetChildIndex(tabPageTTTS, 0);
            //
            // tabPageInfo
            //
            tabPageInfo.Size = new Size(1228, 425);
            tabPageInfo.Text = "Lịch sử đóng lãi";
            tabPageInfo.Controls.SetChildIndex(g, 0);
            //
            // tabPageMore
            //
            tabPageMore.Controls.Add(cboTrangThaiCT);
            tabPageMore.Controls.Add(picItemImage);
            tabPageMore.Controls.Add(atuAttachment);
            tabPageMore.Controls.Add(txtNguoiLienHe);
            tabPageMore.Controls.Add(cboMaNVLap);
            tabPageMore.Controls.Add(cboMaNVKD);
            tabPageMore.Controls.Add(chkKhoaSo);
            tabPageMore.Location = new Point(4, 38);
            tabPageMore.Size = new Size(1228, 425);
            tabPageMore.Controls.SetChildIndex(chkKhoaSo, 0);
            tabPageMore.Controls.SetChildIndex(cboMaNVKD, 0);
            tabPageMore.Controls.SetChildIndex(cboMaNVLap, 0);
            tabPageMore.Controls.SetChildIndex(txtNguoiLienHe, 0);
            tabPageMore.Controls.SetChildIndex(atuAttachment, 0);
            tabPageMore.Controls.SetChildIndex(picItemImage, 0);
            tabPageMore.Controls.SetChildIndex(cboTrangThaiCT, 0);
            tabPageMore.Controls.SetChildIndex(flpBottomRight, 0);
            tabPageMore.Controls.SetChildIndex(flpBottomLeft, 0);
            //
            // g
            //
            g.aaColNotNull = "ID1";
            g.Location = new Point(0, 3);
            g.Rows.Count = 51;
            g.Rows.DefaultSize = 20;
            g.SelectionMode = SelectionModeEnum.Row;
            g.Size = new Size(1226, 393);
            g.Visible = false;
            g.AfterEdit += new RowColEventHandler(g_AfterEdit);
            g.AfterAddRow += new RowColEventHandler(g_AfterAddRow);
            //
            // pnTop
            //
            pnTop.Location = new Point(35, 1);
            pnTop.Size = new Size(1201, 48);
            //
            // pnMore
            //
            pnMore.Location = new Point(251, 166);
            //
            // lblLineHeader
            //
            lblLineHeader.Size = new Size(1340, 1);
            //
            // ctmMenuBottom
            //
            ctmMenuBottom.ImageScalingSize = new Size(32, 32);
            ctmMenuBottom.Items.AddRange(new ToolStripItem[] { tlsTaoPTTienMat, tlsTaoPTNganHang });
            ctmMenuBottom.Name = "ctmMenuBottom";
            ctmMenuBottom.Size = new Size(223, 48);
            //
            // tlsTaoPTTienMat
            //
            tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            tlsTaoPTTienMat.Size = new Size(222, 22);
            tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            tlsTaoPTTienMat.Click += new EventHandler(tlsTaoPTTienMat_Click);
            //
            // tlsTaoPTNganHang
            //
            tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            tlsTaoPTNganHang.Size = new Size(222, 22);
            tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            tlsTaoPTNganHang.Click += new EventHandler(tlsTaoPTNganHang_Click);
            //
            // dtpNgayLap
            //
            dtpNgayLap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtpNgayLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayLap.BackColor = Color.White;
            dtpNgayLap.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpNgayLap.Label = "Ngày lập";
            dtpNgayLap.Location = new Point(8, 35);
            dtpNgayLap.Margin = new Padding(4);
            dtpNgayLap.Name = "dtpNgayLap";
            dtpNgayLap.Size = new Size(279, 28);
            dtpNgayLap.SkipInitValue = false;
            dtpNgayLap.TabIndex = 1;
            dtpNgayLap.UseCustomBackColor = false;
            //
            // txtID2
            //
            txtID2.aaForeColor = Color.Black;
            txtID2.aaLabelWidth = 101;
            txtID2.aaMultiline = false;
            txtID2.aaTextAlign = HorizontalAlignment.Left;
            txtID2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtID2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtID2.BackColor = Color.White;
            txtID2.CharacterCasing = CharacterCasing.Normal;
            txtID2.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtID2.Label = "Số hợp đồng";
            txtID2.Location = new Point(8, 10);
            txtID2.MaxLength = 0;
            txtID2.Name = "txtID2";
            txtID2.PasswordChar = '\0';
            txtID2.Size = new Size(279, 24);
            txtID2.TabIndex = 0;
            //
            // grpLeft
            //
            grpLeft.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpLeft.Controls.Add(dtpApprovedOn);
            grpLeft.Controls.Add(cboMaKH);
            grpLeft.Controls.Add(txtTenHD);
            grpLeft.Controls.Add(txtGhiChu);
            grpLeft.Controls.Add(txtDienThoai);
            grpLeft.Controls.Add(txtDiaChi);
            grpLeft.Controls.Add(txtDcGiaoHang);
            grpLeft.Location = new Point(6, 49);
            grpLeft.Name = "grpLeft";
            grpLeft.Size = new Size(924, 117);
            grpLeft.TabIndex = 309;
            grpLeft.TabStop = false;
            //
            // dtpApprovedOn
            //
            dtpApprovedOn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtpApprovedOn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpApprovedOn.BackColor = Color.White;
            dtpApprovedOn.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpApprovedOn.Label = "Ngày cấp";
            dtpApprovedOn.Location = new Point(9, 87);
            dtpApprovedOn.Margin = new Padding(4);
            dtpApprovedOn.Name = "dtpApprovedOn";
            dtpApprovedOn.Size = new Size(249, 28);
            dtpApprovedOn.SkipInitValue = false;
            dtpApprovedOn.TabIndex = 317;
            dtpApprovedOn.UseCustomBackColor = false;
            //
            // cboMaKH
            //
            cboMaKH.aaCodeWidth = 150;
            cboMaKH.aaLabel = "Khách hàng";
            cboMaKH.aaVisibleAddNew = true;
            cboMaKH.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboMaKH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaKH.BackColor = Color.White;
            cboMaKH.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaKH.Label = "Khách hàng";
            cboMaKH.Location = new Point(8, 10);
            cboMaKH.Margin = new Padding(5, 5, 7, 5);
            cboMaKH.Name = "cboMaKH";
            cboMaKH.Size = new Size(910, 25);
            cboMaKH.TabIndex = 5;
            cboMaKH.aaItemChanged += new EventHandler(cboMaKH_aaItemChanged);
            //
            // txtTenHD
            //
            txtTenHD.aaForeColor = Color.Black;
            txtTenHD.aaMultiline = false;
            txtTenHD.aaTextAlign = HorizontalAlignment.Left;
            txtTenHD.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTenHD.BackColor = Color.White;
            txtTenHD.CharacterCasing = CharacterCasing.Normal;
            txtTenHD.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTenHD.Label = "Số CMND";
            txtTenHD.Location = new Point(9, 62);
            txtTenHD.MaxLength = 0;
            txtTenHD.Name = "txtTenHD";
            txtTenHD.PasswordChar = '\0';
            txtTenHD.Size = new Size(249, 24);
            txtTenHD.TabIndex = 8;
            //
            // txtGhiChu
            //
            txtGhiChu.aaForeColor = Color.Black;
            txtGhiChu.aaMultiline = false;
            txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            txtGhiChu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGhiChu.BackColor = Color.White;
            txtGhiChu.CharacterCasing = CharacterCasing.Normal;
            txtGhiChu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtGhiChu.Label = "Diễn giải";
            txtGhiChu.Location = new Point(260, 87);
            txtGhiChu.MaxLength = 0;
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.PasswordChar = '\0';
            txtGhiChu.Size = new Size(658, 24);
            txtGhiChu.TabIndex = 9;
            //
            // txtDienThoai
            //
            txtDienThoai.aaForeColor = Color.Black;
            txtDienThoai.aaMultiline = false;
            txtDienThoai.aaTextAlign = HorizontalAlignment.Left;
            txtDienThoai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDienThoai.BackColor = Color.White;
            txtDienThoai.CharacterCasing = CharacterCasing.Normal;
            txtDienThoai.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDienThoai.Label = "Điện thoại";
            txtDienThoai.Location = new Point(9, 37);
            txtDienThoai.MaxLength = 0;
            txtDienThoai.Name = "txtDienThoai";
            txtDienThoai.PasswordChar = '\0';
            txtDienThoai.Size = new Size(249, 24);
            txtDienThoai.TabIndex = 315;
            //
            // txtDiaChi
            //
            txtDiaChi.aaForeColor = Color.Black;
            txtDiaChi.aaMultiline = false;
            txtDiaChi.aaTextAlign = HorizontalAlignment.Left;
            txtDiaChi.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtDiaChi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDiaChi.BackColor = Color.White;
            txtDiaChi.CharacterCasing = CharacterCasing.Normal;
            txtDiaChi.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDiaChi.Label = "Địa chỉ";
            txtDiaChi.Location = new Point(260, 37);
            txtDiaChi.MaxLength = 0;
            txtDiaChi.Name = "txtDiaChi";
            txtDiaChi.PasswordChar = '\0';
            txtDiaChi.Size = new Size(658, 24);
            txtDiaChi.TabIndex = 314;
            //
            // txtDcGiaoHang
            //
            txtDcGiaoHang.aaForeColor = Color.Black;
            txtDcGiaoHang.aaMultiline = false;
            txtDcGiaoHang.aaTextAlign = HorizontalAlignment.Left;
            txtDcGiaoHang.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDcGiaoHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDcGiaoHang.BackColor = Color.White;
            txtDcGiaoHang.CharacterCasing = CharacterCasing.Normal;
            txtDcGiaoHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDcGiaoHang.Label = "Nơi cấp";
            txtDcGiaoHang.Location = new Point(260, 62);
            txtDcGiaoHang.MaxLength = 0;
            txtDcGiaoHang.Name = "txtDcGiaoHang";
            txtDcGiaoHang.PasswordChar = '\0';
            txtDcGiaoHang.Size = new Size(658, 24);
            txtDcGiaoHang.TabIndex = 316;
            //
            // grpRight
            //
            grpRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            grpRight.Controls.Add(lblTinhTrang);
            grpRight.Controls.Add(txtID2);
            grpRight.Controls.Add(dtpNgayLap);
            grpRight.Location = new Point(936, 49);
            grpRight.Name = "grpRight";
            grpRight.Size = new Size(296, 117);
            grpRight.TabIndex = 310;
            grpRight.TabStop = false;
            //
            // lblTinhTrang
            //
            lblTinhTrang.AutoSize = true;
            lblTinhTrang.BackColor = Color.Transparent;
            lblTinhTrang.Font = new Font("Arial", 15F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblTinhTrang.ForeColor = Color.FromArgb(192, 64, 0);
            lblTinhTrang.Location = new Point(6, 62);
            lblTinhTrang.Name = "lblTinhTrang";
            lblTinhTrang.Size = new Size(207, 24);
            lblTinhTrang.TabIndex = 1515;
            lblTinhTrang.Text = "Tình trạng hợp đồng";
            //
            // cboMaNVLap
            //
            cboMaNVLap.aaCodeWidth = 130;
            cboMaNVLap.aaLabel = "NV lập phiếu";
            cboMaNVLap.aaLabelWidth = 120;
            cboMaNVLap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaNVLap.BackColor = Color.Transparent;
            cboMaNVLap.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaNVLap.Label = "NV lập phiếu";
            cboMaNVLap.Location = new Point(9, 56);
            cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
            cboMaNVLap.Name = "cboMaNVLap";
            cboMaNVLap.Size = new Size(769, 25);
            cboMaNVLap.TabIndex = 312;
            //
            // cboMaNVKD
            //
            cboMaNVKD.aaCodeWidth = 130;
            cboMaNVKD.aaLabel = "NV kinh doanh";
            cboMaNVKD.aaLabelWidth = 120;
            cboMaNVKD.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboMaNVKD.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaNVKD.BackColor = Color.Transparent;
            cboMaNVKD.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaNVKD.Label = "NV kinh doanh";
            cboMaNVKD.Location = new Point(9, 82);
            cboMaNVKD.Margin = new Padding(5, 5, 7, 5);
            cboMaNVKD.Name = "cboMaNVKD";
            cboMaNVKD.Size = new Size(769, 25);
            cboMaNVKD.TabIndex = 313;
            //
            // atuAttachment
            //
            atuAttachment.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            atuAttachment.BackColor = Color.White;
            atuAttachment.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            atuAttachment.Label = "";
            atuAttachment.Location = new Point(359, 147);
            atuAttachment.Name = "atuAttachment";
            atuAttachment.Size = new Size(419, 126);
            atuAttachment.TabIndex = 320;
            //
            // chkKhoaSo
            //
            chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            chkKhoaSo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            chkKhoaSo.AutoSize = true;
            chkKhoaSo.BackColor = Color.Transparent;
            chkKhoaSo.Enabled = false;
            chkKhoaSo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            chkKhoaSo.Label = "Khóa sổ chứng từ";
            chkKhoaSo.Location = new Point(188, 148);
            chkKhoaSo.Margin = new Padding(4);
            chkKhoaSo.Name = "chkKhoaSo";
            chkKhoaSo.Size = new Size(127, 20);
            chkKhoaSo.TabIndex = 319;
            chkKhoaSo.Text = "Khóa sổ chứng từ";
            chkKhoaSo.UseCustomBackColor = false;
            chkKhoaSo.UseCustomForeColor = false;
            chkKhoaSo.UseSelectable = false;
            chkKhoaSo.UseStyleColors = false;
            chkKhoaSo.UseVisualStyleBackColor = false;
            //
            // txtTienHang
            //
            txtTienHang.aaForeColor = Color.Gray;
            txtTienHang.aaLabelWidth = 150;
            txtTienHang.aaTextAlign = HorizontalAlignment.Right;
            txtTienHang.AllowEdit = false;
            txtTienHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTienHang.BackColor = Color.Transparent;
            txtTienHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTienHang.Label = "Số lần đã đóng lãi";
            txtTienHang.Location = new Point(345, 6);
            txtTienHang.Name = "txtTienHang";
            txtTienHang.Size = new Size(222, 26);
            txtTienHang.TabIndex = 243;
            //
            // txtTongTien
            //
            txtTongTien.aaForeColor = Color.Gray;
            txtTongTien.aaLabelWidth = 93;
            txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            txtTongTien.AllowEdit = false;
            txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTongTien.BackColor = Color.Transparent;
            txtTongTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTongTien.Label = "Số tiền cầm";
            txtTongTien.Location = new Point(682, 6);
            txtTongTien.Name = "txtTongTien";
            txtTongTien.Size = new Size(259, 26);
            txtTongTien.TabIndex = 246;
            //
            // txtTienCoc
            //
            txtTienCoc.aaForeColor = Color.Black;
            txtTienCoc.aaLabelWidth = 150;
            txtTienCoc.aaTextAlign = HorizontalAlignment.Right;
            txtTienCoc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTienCoc.BackColor = Color.Transparent;
            txtTienCoc.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTienCoc.Label = "Số tiền đã đóng lãi";
            txtTienCoc.Location = new Point(15, 6);
            txtTienCoc.Name = "txtTienCoc";
            txtTienCoc.Size = new Size(308, 26);
            txtTienCoc.TabIndex = 245;
            //
            // btnMenuBottom
            //
            btnMenuBottom.Location = new Point(0, 0);
            btnMenuBottom.Name = "btnMenuBottom";
            btnMenuBottom.Size = new Size(75, 23);
            btnMenuBottom.TabIndex = 0;
            btnMenuBottom.UseSelectable = true;
            //
            // txtNguoiLienHe
            //
            txtNguoiLienHe.aaForeColor = Color.Black;
            txtNguoiLienHe.aaLabelWidth = 120;
            txtNguoiLienHe.aaMultiline = false;
            txtNguoiLienHe.aaTextAlign = HorizontalAlignment.Left;
            txtNguoiLienHe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtNguoiLienHe.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNguoiLienHe.BackColor = Color.White;
            txtNguoiLienHe.CharacterCasing = CharacterCasing.Normal;
            txtNguoiLienHe.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNguoiLienHe.Label = "Người liên hệ";
            txtNguoiLienHe.Location = new Point(10, 31);
            txtNguoiLienHe.MaxLength = 0;
            txtNguoiLienHe.Name = "txtNguoiLienHe";
            txtNguoiLienHe.PasswordChar = '\0';
            txtNguoiLienHe.Size = new Size(768, 24);
            txtNguoiLienHe.TabIndex = 317;
            //
            // picItemImage
            //
            picItemImage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picItemImage.BackColor = Color.White;
            picItemImage.Image = Properties.Resources.NoImages;
            picItemImage.Location = new Point(788, 12);
            picItemImage.Name = "picItemImage";
            picItemImage.Size = new Size(436, 229);
            picItemImage.SizeMode = PictureBoxSizeMode.StretchImage;
            picItemImage.TabIndex = 321;
            picItemImage.TabStop = false;
            picItemImage.Tag = "ImagePath";
            //
            // cboTrangThaiCT
            //
            cboTrangThaiCT.aaCodeWidth = 130;
            cboTrangThaiCT.aaLabel = "Tình trạng HD";
            cboTrangThaiCT.aaLabelWidth = 120;
            cboTrangThaiCT.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cboTrangThaiCT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboTrangThaiCT.BackColor = Color.Transparent;
            cboTrangThaiCT.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboTrangThaiCT.Label = "Tình trạng HD";
            cboTrangThaiCT.Location = new Point(9, 109);
            cboTrangThaiCT.Margin = new Padding(5, 5, 7, 5);
            cboTrangThaiCT.Name = "cboTrangThaiCT";
            cboTrangThaiCT.Size = new Size(769, 25);
            cboTrangThaiCT.TabIndex = 322;
            //
            // tabPageTTTS
            //
            tabPageTTTS.Controls.Add(grbTinhLai);
            tabPageTTTS.Controls.Add(grpTTTS);
            tabPageTTTS.HorizontalScrollbarBarColor = true;
            tabPageTTTS.HorizontalScrollbarHighlightOnWheel = false;
            tabPageTTTS.HorizontalScrollbarSize = 10;
            tabPageTTTS.Location = new Point(4, 38);
            tabPageTTTS.Name = "tabPageTTTS";
            tabPageTTTS.Size = new Size(1228, 425);
            tabPageTTTS.TabIndex = 2;
            tabPageTTTS.Text = "Thông tin tài sản     ";
            tabPageTTTS.VerticalScrollbarBarColor = true;
            tabPageTTTS.VerticalScrollbarHighlightOnWheel = false;
            tabPageTTTS.VerticalScrollbarSize = 10;
            //
            // grbTinhLai
            //
            grbTinhLai.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            grbTinhLai.BackColor = Color.Transparent;
            grbTinhLai.Controls.Add(dtpHanDung);
            grbTinhLai.Controls.Add(dtpNgayGiao);
            grbTinhLai.Controls.Add(txtSoLuongCW);
            grbTinhLai.Controls.Add(txtThanhTien);
            grbTinhLai.Controls.Add(label4);
            grbTinhLai.Controls.Add(label3);
            grbTinhLai.Controls.Add(label2);
            grbTinhLai.Controls.Add(txtSoLuongM3);
            grbTinhLai.Controls.Add(txtSoLuongM2);
            grbTinhLai.Controls.Add(cboLoaiCT);
            grbTinhLai.Location = new Point(786, 3);
            grbTinhLai.Name = "grbTinhLai";
            grbTinhLai.Size = new Size(440, 419);
            grbTinhLai.TabIndex = 316;
            grbTinhLai.TabStop = false;
            grbTinhLai.Text = "Cách tính lãi suất";
            //
            // dtpHanDung
            //
            dtpHanDung.aaLabelWidth = 108;
            dtpHanDung.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtpHanDung.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpHanDung.BackColor = Color.White;
            dtpHanDung.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpHanDung.Label = "Tính đến ngày";
            dtpHanDung.LabelHorizontal = true;
            dtpHanDung.Location = new Point(234, 180);
            dtpHanDung.Margin = new Padding(4);
            dtpHanDung.Name = "dtpHanDung";
            dtpHanDung.Size = new Size(196, 49);
            dtpHanDung.SkipInitValue = false;
            dtpHanDung.TabIndex = 335;
            dtpHanDung.UseCustomBackColor = false;
            //
            // dtpNgayGiao
            //
            dtpNgayGiao.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            dtpNgayGiao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayGiao.BackColor = Color.White;
            dtpNgayGiao.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpNgayGiao.Label = "Tính từ ngày";
            dtpNgayGiao.LabelHorizontal = true;
            dtpNgayGiao.Location = new Point(6, 180);
            dtpNgayGiao.Margin = new Padding(4);
            dtpNgayGiao.Name = "dtpNgayGiao";
            dtpNgayGiao.Size = new Size(196, 49);
            dtpNgayGiao.SkipInitValue = false;
            dtpNgayGiao.TabIndex = 2;
            dtpNgayGiao.UseCustomBackColor = false;
            //
            // txtSoLuongCW
            //
            txtSoLuongCW.aaForeColor = Color.Black;
            txtSoLuongCW.aaTextAlign = HorizontalAlignment.Left;
            txtSoLuongCW.AllowEdit = false;
            txtSoLuongCW.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoLuongCW.BackColor = Color.White;
            txtSoLuongCW.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtSoLuongCW.Label = "Số ngày cầm";
            txtSoLuongCW.LabelHorizontal = true;
            txtSoLuongCW.Location = new Point(234, 124);
            txtSoLuongCW.Name = "txtSoLuongCW";
            txtSoLuongCW.Size = new Size(196, 50);
            txtSoLuongCW.TabIndex = 334;
            //
            // txtThanhTien
            //
            txtThanhTien.aaForeColor = Color.Black;
            txtThanhTien.aaTextAlign = HorizontalAlignment.Left;
            txtThanhTien.AllowEdit = false;
            txtThanhTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtThanhTien.BackColor = Color.White;
            txtThanhTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtThanhTien.Label = "Số tiền cầm";
            txtThanhTien.LabelHorizontal = true;
            txtThanhTien.Location = new Point(6, 124);
            txtThanhTien.Name = "txtThanhTien";
            txtThanhTien.Size = new Size(196, 50);
            txtThanhTien.TabIndex = 333;
            //
            // label4
            //
            label4.AutoSize = true;
            label4.Font = new Font("Arial", 10F, FontStyle.Bold);
            label4.ForeColor = Color.FromArgb(192, 0, 0);
            label4.Location = new Point(6, 301);
            label4.Name = "label4";
            label4.Size = new Size(368, 112);
            label4.TabIndex = 331;
            label4.Text = resources.GetString("label4.Text");
            //
            // label3
            //
            label3.AutoSize = true;
            label3.Font = new Font("Arial", 10F, FontStyle.Bold);
            label3.ForeColor = Color.Green;
            label3.Location = new Point(6, 282);
            label3.Name = "label3";
            label3.Size = new Size(293, 16);
            label3.TabIndex = 330;
            label3.Text = "* Cách tính lãi theo ngày hoặc theo tháng";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Font = new Font("Arial", 15F, FontStyle.Bold);
            label2.Location = new Point(212, 80);
            label2.Name = "label2";
            label2.Size = new Size(16, 24);
            label2.TabIndex = 329;
            label2.Text = "/";
            //
            // txtSoLuongM3
            //
            txtSoLuongM3.aaForeColor = Color.Black;
            txtSoLuongM3.aaTextAlign = HorizontalAlignment.Left;
            txtSoLuongM3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoLuongM3.BackColor = Color.White;
            txtSoLuongM3.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtSoLuongM3.Label = "Tổng tiền";
            txtSoLuongM3.LabelHorizontal = true;
            txtSoLuongM3.Location = new Point(234, 74);
            txtSoLuongM3.Name = "txtSoLuongM3";
            txtSoLuongM3.Size = new Size(196, 50);
            txtSoLuongM3.TabIndex = 327;
            //
            // txtSoLuongM2
            //
            txtSoLuongM2.aaForeColor = Color.Black;
            txtSoLuongM2.aaLabelWidth = 130;
            txtSoLuongM2.aaTextAlign = HorizontalAlignment.Left;
            txtSoLuongM2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoLuongM2.BackColor = Color.White;
            txtSoLuongM2.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtSoLuongM2.Label = "Tỷ lệ hoặc số tiền";
            txtSoLuongM2.LabelHorizontal = true;
            txtSoLuongM2.Location = new Point(6, 74);
            txtSoLuongM2.Name = "txtSoLuongM2";
            txtSoLuongM2.Size = new Size(196, 50);
            txtSoLuongM2.TabIndex = 326;
            //
            // cboLoaiCT
            //
            cboLoaiCT.aaCodeWidth = 100;
            cboLoaiCT.aaLabel = "Cách tính lãi suất";
            cboLoaiCT.aaLabelWidth = 127;
            cboLoaiCT.aaVisibleAddNew = true;
            cboLoaiCT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboLoaiCT.BackColor = Color.White;
            cboLoaiCT.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboLoaiCT.Label = "Cách tính lãi suất";
            cboLoaiCT.LabelHorizontal = true;
            cboLoaiCT.Location = new Point(8, 22);
            cboLoaiCT.Margin = new Padding(5, 5, 7, 5);
            cboLoaiCT.Name = "cboLoaiCT";
            cboLoaiCT.Size = new Size(422, 50);
            cboLoaiCT.TabIndex = 7;
            //
            // grpTTTS
            //
            grpTTTS.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpTTTS.BackColor = Color.Transparent;
            grpTTTS.Controls.Add(txtField5);
            grpTTTS.Controls.Add(txtField4);
            grpTTTS.Controls.Add(txtField3);
            grpTTTS.Controls.Add(txtField2);
            grpTTTS.Controls.Add(txtKhoiLuong);
            grpTTTS.Controls.Add(txtTrongLuong);
            grpTTTS.Controls.Add(txtDonGia);
            grpTTTS.Controls.Add(label5);
            grpTTTS.Controls.Add(txtField1);
            grpTTTS.Controls.Add(txtGroup5);
            grpTTTS.Controls.Add(txtGroup4);
            grpTTTS.Controls.Add(txtGroup3);
            grpTTTS.Controls.Add(txtGroup2);
            grpTTTS.Controls.Add(txtGroup1);
            grpTTTS.Controls.Add(txtTenHang);
            grpTTTS.Controls.Add(cboMaHang);
            grpTTTS.Location = new Point(3, 3);
            grpTTTS.Name = "grpTTTS";
            grpTTTS.Size = new Size(777, 419);
            grpTTTS.TabIndex = 315;
            grpTTTS.TabStop = false;
            //
            // txtField5
            //
            txtField5.aaForeColor = Color.Black;
            txtField5.aaLabelWidth = 109;
            txtField5.aaMultiline = false;
            txtField5.aaTextAlign = HorizontalAlignment.Left;
            txtField5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtField5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField5.BackColor = Color.White;
            txtField5.CharacterCasing = CharacterCasing.Normal;
            txtField5.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField5.Label = "Tiền bằng chữ";
            txtField5.Location = new Point(4, 368);
            txtField5.MaxLength = 0;
            txtField5.Name = "txtField5";
            txtField5.PasswordChar = '\0';
            txtField5.Size = new Size(748, 24);
            txtField5.TabIndex = 335;
            //
            // txtField4
            //
            txtField4.aaForeColor = Color.Black;
            txtField4.aaLabelWidth = 139;
            txtField4.aaMultiline = false;
            txtField4.aaTextAlign = HorizontalAlignment.Left;
            txtField4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField4.BackColor = Color.White;
            txtField4.CharacterCasing = CharacterCasing.Normal;
            txtField4.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField4.Label = "Thông tin  bổ sung";
            txtField4.LabelHorizontal = true;
            txtField4.Location = new Point(381, 314);
            txtField4.MaxLength = 0;
            txtField4.Name = "txtField4";
            txtField4.PasswordChar = '\0';
            txtField4.Size = new Size(371, 50);
            txtField4.TabIndex = 334;
            //
            // txtField3
            //
            txtField3.aaForeColor = Color.Black;
            txtField3.aaLabelWidth = 139;
            txtField3.aaMultiline = false;
            txtField3.aaTextAlign = HorizontalAlignment.Left;
            txtField3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField3.BackColor = Color.White;
            txtField3.CharacterCasing = CharacterCasing.Normal;
            txtField3.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField3.Label = "Thông tin  bổ sung";
            txtField3.LabelHorizontal = true;
            txtField3.Location = new Point(4, 314);
            txtField3.MaxLength = 0;
            txtField3.Name = "txtField3";
            txtField3.PasswordChar = '\0';
            txtField3.Size = new Size(371, 50);
            txtField3.TabIndex = 333;
            //
            // txtField2
            //
            txtField2.aaForeColor = Color.Black;
            txtField2.aaLabelWidth = 139;
            txtField2.aaMultiline = false;
            txtField2.aaTextAlign = HorizontalAlignment.Left;
            txtField2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField2.BackColor = Color.White;
            txtField2.CharacterCasing = CharacterCasing.Normal;
            txtField2.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField2.Label = "Thông tin  bổ sung";
            txtField2.LabelHorizontal = true;
            txtField2.Location = new Point(4, 264);
            txtField2.MaxLength = 0;
            txtField2.Name = "txtField2";
            txtField2.PasswordChar = '\0';
            txtField2.Size = new Size(371, 50);
            txtField2.TabIndex = 328;
            //
            // txtKhoiLuong
            //
            txtKhoiLuong.aaForeColor = Color.Black;
            txtKhoiLuong.aaTextAlign = HorizontalAlignment.Left;
            txtKhoiLuong.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtKhoiLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtKhoiLuong.BackColor = Color.White;
            txtKhoiLuong.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtKhoiLuong.Label = "Khối lượng";
            txtKhoiLuong.LabelHorizontal = true;
            txtKhoiLuong.Location = new Point(381, 264);
            txtKhoiLuong.Name = "txtKhoiLuong";
            txtKhoiLuong.Size = new Size(371, 50);
            txtKhoiLuong.TabIndex = 327;
            //
            // txtTrongLuong
            //
            txtTrongLuong.aaForeColor = Color.Black;
            txtTrongLuong.aaTextAlign = HorizontalAlignment.Left;
            txtTrongLuong.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtTrongLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTrongLuong.BackColor = Color.White;
            txtTrongLuong.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTrongLuong.Label = "Trọng lượng";
            txtTrongLuong.LabelHorizontal = true;
            txtTrongLuong.Location = new Point(381, 214);
            txtTrongLuong.Name = "txtTrongLuong";
            txtTrongLuong.Size = new Size(371, 50);
            txtTrongLuong.TabIndex = 326;
            //
            // txtDonGia
            //
            txtDonGia.aaForeColor = Color.Black;
            txtDonGia.aaLabelWidth = 108;
            txtDonGia.aaTextAlign = HorizontalAlignment.Left;
            txtDonGia.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtDonGia.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDonGia.BackColor = Color.White;
            txtDonGia.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDonGia.Label = "Giá trị hiện tại";
            txtDonGia.LabelHorizontal = true;
            txtDonGia.Location = new Point(381, 164);
            txtDonGia.Name = "txtDonGia";
            txtDonGia.Size = new Size(371, 50);
            txtDonGia.TabIndex = 325;
            //
            // label5
            //
            label5.AutoSize = true;
            label5.Font = new Font("Arial", 10F, FontStyle.Bold);
            label5.ForeColor = Color.Green;
            label5.Location = new Point(157, 395);
            label5.Name = "label5";
            label5.Size = new Size(610, 16);
            label5.TabIndex = 332;
            label5.Text = "* Lưu ý : nếu chọn cách tính lãi theo tháng trể hạn một ngày hệ thống tính là một tháng";
            //
            // txtField1
            //
            txtField1.aaForeColor = Color.Black;
            txtField1.aaMultiline = false;
            txtField1.aaTextAlign = HorizontalAlignment.Left;
            txtField1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtField1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField1.BackColor = Color.White;
            txtField1.CharacterCasing = CharacterCasing.Normal;
            txtField1.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField1.Label = "Đặc điểm";
            txtField1.LabelHorizontal = true;
            txtField1.Location = new Point(381, 113);
            txtField1.MaxLength = 0;
            txtField1.Name = "txtField1";
            txtField1.PasswordChar = '\0';
            txtField1.Size = new Size(371, 50);
            txtField1.TabIndex = 324;
            //
            // txtGroup5
            //
            txtGroup5.aaForeColor = Color.Black;
            txtGroup5.aaMultiline = false;
            txtGroup5.aaTextAlign = HorizontalAlignment.Left;
            txtGroup5.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtGroup5.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGroup5.BackColor = Color.White;
            txtGroup5.CharacterCasing = CharacterCasing.Normal;
            txtGroup5.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtGroup5.Label = "IMEI";
            txtGroup5.LabelHorizontal = true;
            txtGroup5.Location = new Point(381, 63);
            txtGroup5.MaxLength = 0;
            txtGroup5.Name = "txtGroup5";
            txtGroup5.PasswordChar = '\0';
            txtGroup5.Size = new Size(371, 50);
            txtGroup5.TabIndex = 323;
            //
            // txtGroup4
            //
            txtGroup4.aaForeColor = Color.Black;
            txtGroup4.aaMultiline = false;
            txtGroup4.aaTextAlign = HorizontalAlignment.Left;
            txtGroup4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtGroup4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGroup4.BackColor = Color.White;
            txtGroup4.CharacterCasing = CharacterCasing.Normal;
            txtGroup4.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtGroup4.Label = "Số xe";
            txtGroup4.LabelHorizontal = true;
            txtGroup4.Location = new Point(381, 11);
            txtGroup4.MaxLength = 0;
            txtGroup4.Name = "txtGroup4";
            txtGroup4.PasswordChar = '\0';
            txtGroup4.Size = new Size(371, 50);
            txtGroup4.TabIndex = 322;
            //
            // txtGroup3
            //
            txtGroup3.aaForeColor = Color.Black;
            txtGroup3.aaMultiline = false;
            txtGroup3.aaTextAlign = HorizontalAlignment.Left;
            txtGroup3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGroup3.BackColor = Color.White;
            txtGroup3.CharacterCasing = CharacterCasing.Normal;
            txtGroup3.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtGroup3.Label = "Số khung";
            txtGroup3.LabelHorizontal = true;
            txtGroup3.Location = new Point(4, 214);
            txtGroup3.MaxLength = 0;
            txtGroup3.Name = "txtGroup3";
            txtGroup3.PasswordChar = '\0';
            txtGroup3.Size = new Size(371, 50);
            txtGroup3.TabIndex = 320;
            //
            // txtGroup2
            //
            txtGroup2.aaForeColor = Color.Black;
            txtGroup2.aaMultiline = false;
            txtGroup2.aaTextAlign = HorizontalAlignment.Left;
            txtGroup2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGroup2.BackColor = Color.White;
            txtGroup2.CharacterCasing = CharacterCasing.Normal;
            txtGroup2.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtGroup2.Label = "Số máy";
            txtGroup2.LabelHorizontal = true;
            txtGroup2.Location = new Point(5, 164);
            txtGroup2.MaxLength = 0;
            txtGroup2.Name = "txtGroup2";
            txtGroup2.PasswordChar = '\0';
            txtGroup2.Size = new Size(371, 50);
            txtGroup2.TabIndex = 319;
            //
            // txtGroup1
            //
            txtGroup1.aaForeColor = Color.Black;
            txtGroup1.aaMultiline = false;
            txtGroup1.aaTextAlign = HorizontalAlignment.Left;
            txtGroup1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGroup1.BackColor = Color.White;
            txtGroup1.CharacterCasing = CharacterCasing.Normal;
            txtGroup1.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtGroup1.Label = "Nhãn hiệu";
            txtGroup1.LabelHorizontal = true;
            txtGroup1.Location = new Point(4, 113);
            txtGroup1.MaxLength = 0;
            txtGroup1.Name = "txtGroup1";
            txtGroup1.PasswordChar = '\0';
            txtGroup1.Size = new Size(371, 50);
            txtGroup1.TabIndex = 318;
            //
            // txtTenHang
            //
            txtTenHang.aaForeColor = Color.Black;
            txtTenHang.aaMultiline = false;
            txtTenHang.aaTextAlign = HorizontalAlignment.Left;
            txtTenHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTenHang.BackColor = Color.White;
            txtTenHang.CharacterCasing = CharacterCasing.Normal;
            txtTenHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTenHang.Label = "Tên tài sản";
            txtTenHang.LabelHorizontal = true;
            txtTenHang.Location = new Point(4, 63);
            txtTenHang.MaxLength = 0;
            txtTenHang.Name = "txtTenHang";
            txtTenHang.PasswordChar = '\0';
            txtTenHang.Size = new Size(371, 50);
            txtTenHang.TabIndex = 317;
            //
            // cboMaHang
            //
            cboMaHang.aaCodeWidth = 100;
            cboMaHang.aaLabel = "Loại tài sản";
            cboMaHang.aaVisibleAddNew = true;
            cboMaHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaHang.BackColor = Color.White;
            cboMaHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaHang.Label = "Loại tài sản";
            cboMaHang.LabelHorizontal = true;
            cboMaHang.Location = new Point(5, 11);
            cboMaHang.Margin = new Padding(5, 5, 7, 5);
            cboMaHang.Name = "cboMaHang";
            cboMaHang.Size = new Size(370, 50);
            cboMaHang.TabIndex = 6;
            //
            // S09F_HDCamDo
            //
            ClientSize = new Size(1240, 672);
            Controls.Add(grpRight);
            Controls.Add(grpLeft);
            Name = "S09F_HDCamDo";
            Text = "HỢP ĐỒNG CẦM ĐỒ";
            Controls.SetChildIndex(flpTopLeft, 0);
            Controls.SetChildIndex(flpTopRight, 0);
            Controls.SetChildIndex(pnTop, 0);
            Controls.SetChildIndex(pnMore, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            Controls.SetChildIndex(grpLeft, 0);
            Controls.SetChildIndex(grpRight, 0);
            Controls.SetChildIndex(tabFormInfo, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            pnlBottom.ResumeLayout(false);
            tabFormInfo.ResumeLayout(false);
            tabPageInfo.ResumeLayout(false);
            tabPageMore.ResumeLayout(false);
            tabPageMore.PerformLayout();
            ((ISupportInitialize)g).EndInit();
            ctmMenuBottom.ResumeLayout(false);
            grpLeft.ResumeLayout(false);
            grpRight.ResumeLayout(false);
            grpRight.PerformLayout();
            ((ISupportInitialize)picItemImage).EndInit();
            tabPageTTTS.ResumeLayout(false);
            grbTinhLai.ResumeLayout(false);
            grbTinhLai.PerformLayout();
            grpTTTS.ResumeLayout(false);
            grpTTTS.PerformLayout();
            ResumeLayout(false);
        }
    }
}
