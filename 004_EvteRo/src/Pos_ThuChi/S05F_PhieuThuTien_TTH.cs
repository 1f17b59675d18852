/*
 * A Windows Forms receipt voucher that records money collected from a customer, as cash or through
 * a bank, on top of the SydaraChungTu document base. The header row lives in entity.drInfo (also
 * dtInfo.Rows[0]) and the money lines in dtItem, which normally holds one row that the header
 * controls fill. The constructor picks the numbering counter from the payment form; Setupform
 * wires lookups and events; NewMode, ReadOnlyMode and EditMode prepare the controls for each
 * state. The From… methods prefill a new receipt from an order, invoice, dispatch order or
 * transport settlement. Saving runs BeforeSave, PrepareSaveData, Save and then AfterSave, which
 * may offset the deposit against the linked order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using NLog;

namespace EvteRo.Pos_ThuChi
{
    [MenuForm("lblS101_PhieuThuTien_TTH")]
    public class S05F_PhieuThuTien_TTH : SydaraChungTu
    {
        #region Khai báo

        /// <summary>
        /// Each attribute places its control on one of the four panels from GetPanels and binds it
        /// to the header column of the same name, so renaming a column string breaks loading and
        /// saving of that field.
        /// </summary>
        [FieldTLeft("MaKH", Label = "Khách hàng", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Full)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("NguoiNop", Label = "Người nộp", Width = FieldWidth.Full)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeft("NVKD", Label = "NV thu", Width = FieldWidth.Full)]
        public SydaraComboBox cboNVKD { get; set; }

        [FieldTLeft("TongTien", Label = "Số tiền", Width = FieldWidth.Full)]
        public SydaraNumber txtTongTien { get; set; }

        [FieldTLeft("LaThuCoc", Label = "Thu tiền cọc của khách hàng", Width = FieldWidth.Full)]
        public AdaCheckBox chkLaThuCoc { get; set; }

        /// <summary>
        /// Read-only opening debt of the customer, refreshed from LayTienDK or LayTienDKHD and not
        /// saved as part of the receipt lines.
        /// </summary>
        [FieldTLeftReadOnly("TienNo", Label = "Nợ củ", Width = FieldWidth.Full)]
        public SydaraNumber txtTienNo { get; set; }

        [FieldTLeft("GhiChu", Label = "Ghi chú", Width = FieldWidth.Full)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.Double)]
        public TextEditor txtLyDo { get; set; }

        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("HinhThuc", typeof(LookupHinhThucTT), Width = FieldWidth.Double)]
        public SydaraComboBox cboHinhThuc { get; set; }

        [FieldTRight("LoaiPhieu", Label = "Loại phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboLoaiPhieu { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Tình trạng", Width = FieldWidth.Double)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Double)]
        public TextEditor txtDiaChi { get; set; }

        /// <summary>
        /// Linked sales order; it is only enabled while the deposit box is ticked, and when chosen
        /// at save time its value and name overwrite ID1Ref and ID2Ref.
        /// </summary>
        [FieldBLeft("ID1DHB", Label = "Đơn hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboID1DHB { get; set; }

        [FieldBLeft("MaDA", typeof(LookupDuAn), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldBLeft("MaHopDong", typeof(LookupHopDong), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }

        /// <summary>
        /// Callback run at the very end of NewMode, after the default item row exists, so a caller
        /// can use it to apply one of the From… prefill methods.
        /// </summary>
        public Action<S05F_PhieuThuTien_TTH> OnLoadPhieuThu;
        /// <summary>
        /// Normalised payment form, only ever "TM" (cash) or "NH" (bank); it decides the counter,
        /// whether the customer may be edited and the initial fund selection.
        /// </summary>
        private string strHinhThuc = "TM";
        /// <summary>
        /// Guard for TinhTongTien; while true, every change of the amount is copied into the total
        /// shown at the bottom.
        /// </summary>
        private bool TinhLaiTongTien = true;
        /// <summary>
        /// When set to PTMode.ReadOnly, choosing a customer no longer writes into the item row.
        /// </summary>
        public PTMode PTMode = PTMode.Normal;
        private System.ComponentModel.IContainer components = null;
        private SydaraNumber txtTongThanhToan;

        /// <summary>
        /// Tao phieu thu tien du lieu tu DHB, DHBSI
        /// </summary>
        public void FromDonHangThuTM(string tenkh, DataRow drInfo, string ghichu = "")
        {
            // Fills a deposit receipt from an order row: the amount is the order's TienCoc,
            // written to both header totals and to the first item row. The first item row must
            // already exist, as NewMode adds it. Reference columns link back to the order, the
            // order combo is locked to it, and an IDRef entry of the sales-order kind is recorded.
            double tientc = CoreCols.GetDouble(Cols.TienCoc, drInfo);
            string ID2 = CoreCols.GetString("ID2", drInfo);
            string ID1 = CoreCols.GetString("ID1", drInfo);
            string MaKH = CoreCols.GetString(Cols.MaKH, drInfo);
            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString("ID1", drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, ID2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, MaKH);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, ghichu);
            CoreCols.SetValue("LyDo", entity.drInfo, "Thu tiền cọc cho [" + ID2 + "]");
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, tientc);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, tientc);

            // Reuses the row NewMode added instead of adding one, so the receipt keeps a single
            // money line.
            DataRow dr = dtItem.Rows[0];
            dr["ID1"] = entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = MaKH;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = tientc;
            dr["Huy"] = 0;
            cboMaKH.SelectedValue = MaKH;
            txtTongTien.NumValue = tientc;
            cboID1DHB.SelectedValue = ID1;
            cboID1DHB.Enabled = false;
            cboID1DHB.AllowEdit = false;
            // Marks the line as a deposit so that AfterSave runs the automatic offset against this
            // order.
            CoreCols.SetValue("LaThuCoc", dr, "True");
            chkLaThuCoc.Checked = true;
            Entity.IDRefs.Add(new IDRefItem { FromID1 = ID1, FromID2 = ID2, FromLoai = ModCounter.DDHBan.Code, GhiChu = "" });
        }

        public void FromHoaDonThuNH(string tenkh, DataRow drInfo, string ghichu = "")
        {
            // Fills a receipt for an invoice settled by a third party through the bank, using
            // TienChuyenNo as the amount. Unlike the other prefills it replaces the item rows with
            // two rows of the same amount: a "Giam" row lowering the invoice customer's debt and a
            // "Tang" row raising the debt of the paying party MaKH2.
            double tientc = CoreCols.GetDouble("TienChuyenNo", drInfo);
            string ID2 = CoreCols.GetString("ID2", drInfo);
            string ID1 = CoreCols.GetString("ID1", drInfo);
            string MaKH = CoreCols.GetString(Cols.MaKH, drInfo);
            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString("ID1", drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, ID2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, MaKH);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, ghichu);
            CoreCols.SetValue("LyDo", entity.drInfo, "Thu tiền cấn trừ nợ qua ngân hàng [" + ID2 + "]");
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, tientc);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, tientc);

            // MaKH2
            string MaKH2 = CoreCols.GetString("MaKH2", drInfo);
            // Name of the paying party read from the customer table, used only in the two line
            // notes.
            string tenKH2 = DataUtil.getDataColFrmOneField("S00T_KhachHang", "MaKH", MaKH2, "TenKH_V");

            // Any default row from NewMode is dropped so that exactly the two offsetting rows
            // remain.
            dtItem.Rows.Clear();
            DataRow dr = dtItem.Rows.Add();
            dr["ID1"] = entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = MaKH;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = tientc;
            dr["ThuocTinh"] = "Giam";
            dr["Huy"] = 0;
            dr["GhiChu"] = "Giảm nợ lý do đối tượng [" + tenKH2 + "] Thanh toán giùm hóa đơn [" + ID2 + "]";

            DataRow dr1 = dtItem.Rows.Add();
            dr1["ID1"] = entity.ID1;
            dr1["ThuChi"] = "Thu";
            dr1["MaKH"] = MaKH2;
            dr1["TenKH"] = tenKH2;
            dr1["TongTien"] = tientc;
            dr1["ThuocTinh"] = "Tang";
            dr1["GhiChu"] = "Thanh toán hóa đơn [" + ID2 + "] công nợ cho đối tượng [" + tenkh + "]";
            dr1["Huy"] = 0;
            cboMaKH.SelectedValue = MaKH;
            // The bottom total is set directly here, since only txtTongTien changes would
            // otherwise update it through TinhTongTien.
            txtTongThanhToan.NumValue = tientc;
            txtTongTien.NumValue = tientc;
        }
        public void FromLenhDieuXeThuTM(string tenkh, DataRow drInfo, string ghichu = "")
        {
            // Fills a receipt for the advance on a vehicle dispatch order: the amount is
            // TongTamUng, the project field takes the vehicle number, and Field1..Field3 on the
            // item row keep the source ID1, ID2 and vehicle. As with the order prefill, it writes
            // into the existing first item row.
            double TamUng = CoreCols.GetDouble("TongTamUng", drInfo);
            string ID2 = CoreCols.GetString("ID2", drInfo);
            string ID1 = CoreCols.GetString("ID1", drInfo);
            string MaKH = CoreCols.GetString(Cols.MaKH, drInfo);
            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString("ID1", drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, ID2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, MaKH);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, ghichu);
            CoreCols.SetValue(Cols.MaDA, entity.drInfo, CoreCols.GetString(Cols.SoXe, drInfo));
            CoreCols.SetValue("LyDo", entity.drInfo, "Thu tiền tạm ưng cho lệnh [" + ID2 + "]");
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, TamUng);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, TamUng);
            DataRow dr = dtItem.Rows[0];
            dr["ID1"] = entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = MaKH;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = TamUng;
            dr["Huy"] = 0;
            dr["Field1"] = CoreCols.GetString(Cols.ID1, drInfo);
            dr["Field2"] = CoreCols.GetString(Cols.ID2, drInfo);
            dr["Field3"] = CoreCols.GetString(Cols.SoXe, drInfo);
            dr["GhiChu"] = "Thu tiền tạm ưng cho lệnh [" + ID2 + "]";
            cboMaKH.SelectedValue = MaKH;
            txtTongTien.NumValue = TamUng;
            txtGhiChu.Text = CoreCols.GetString("GhiChu", dr);
            cboID1DHB.Enabled = false;
            cboID1DHB.AllowEdit = false;
            Entity.IDRefs.Add(new IDRefItem { FromID1 = ID1, FromID2 = ID2, FromLoai = ModCounter.DDHBan.Code, GhiChu = "" });
        }

        public void FromQuyetToanVC(string tenkh, DataRow drInfo, double TienHoanUng)
        {
            // Fills a receipt for money returned after a transport settlement. The receipt type
            // becomes "TBT", the payer is the settlement's driver (TaiXe), and the amount is the
            // caller's TienHoanUng rather than a column of the source row.
            entity.drInfo["LoaiPhieu"] = "TBT";
            cboLoaiPhieu.SelectedValue = "TBT";
            string MaXe = CoreCols.GetString(Cols.SoXe, drInfo);
            string ID2 = CoreCols.GetString("ID2", drInfo);
            string ID1 = CoreCols.GetString("ID1", drInfo);
            string MaKH = CoreCols.GetString("TaiXe", drInfo);
            // The note names both the dispatch order (the source's ID2Ref) and the settlement (its
            // ID2), and is reused as reason, line note and visible note.
            string GhiChu = "Thu tiền hoàn ứng LĐX [" + CoreCols.GetString(Cols.ID2Ref, drInfo) + "], QTVC : [" + ID2 + "]";

            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString("ID1", drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, ID2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, MaKH);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, "");
            CoreCols.SetValue(Cols.MaDA, entity.drInfo, CoreCols.GetString(Cols.SoXe, drInfo));
            CoreCols.SetValue("LyDo", entity.drInfo, GhiChu);
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, TienHoanUng);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, TienHoanUng);
            CoreCols.SetValue("MaXe", Entity.drInfo, MaXe);

            DataRow dr = dtItem.Rows[0];
            dr["ID1"] = entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = MaKH;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = TienHoanUng;
            dr["Huy"] = 0;
            dr["Field1"] = CoreCols.GetString(Cols.ID1, drInfo);
            dr["Field2"] = CoreCols.GetString(Cols.ID2, drInfo);
            dr["Field3"] = MaXe;
            dr["GhiChu"] = GhiChu;
            cboMaKH.SelectedValue = MaKH;
            txtTongTien.NumValue = TienHoanUng;
            txtGhiChu.Text = GhiChu;
            // The order field has no meaning for this kind of receipt, so it is hidden instead of
            // just locked.
            cboID1DHB.Visible = false;
            Entity.IDRefs.Add(new IDRefItem { FromID1 = ID1, FromID2 = ID2, FromLoai = ModCounter.QuyetToanVC.Code, GhiChu = "" });
        }

        /// <summary>
        /// A non-empty maPhieu opens an existing receipt read-only, unless copy is set, in which
        /// case it starts as a new form. Any HinhThuc other than cash is treated as bank, e.g. "CK"
        /// becomes "NH", and the counter follows so cash and bank receipts are numbered in separate
        /// series.
        /// </summary>
        public S05F_PhieuThuTien_TTH(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            g.StartEdit += gKH_StartEdit;
            g.AfterEdit += gKH_AfterEdit;
            this.strID1 = maPhieu;
            string strHTTT = HinhThuc;
            this.IsCopy = copy;
            this.Mode = ((!string.IsNullOrEmpty(maPhieu)) && (!this.IsCopy)) ? Status_Form.ReadOnly : Status_Form.NewForm;
            entity.SqlGetInfo = "S05S_GetDataInfo_ThuTien";
            entity.SqlGetItem = "S05S_GetData_ThuTien_KH";
            strHinhThuc = (DbFuncs.IsTienMat(strHTTT)) ? "TM" : "NH";
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                Counter = ModCounter.PhieuThuTien;
            }
            else
            {
                Counter = ModCounter.PhieuThuNganHang;
            }
            // The line grid and its tab are hidden because the single money line is edited through
            // the header controls.
            g.Visible = false;
            tabFormInfo.TabPages.Remove(tabPageInfo);
            entity.EntityType = EntityTableType.S05T_ThuChiTien;
        }

        #endregion Khai báo

        #region Các hàm của form

        protected override List<FieldCategory> GetPanels()
        {
            // Orders the four field panels used by the field attributes on the controls above.
            List<FieldCategory> panels = new List<FieldCategory>
            {
                FieldCategory.B_Left,
                FieldCategory.B_Right,
                FieldCategory.T_Left,
                FieldCategory.T_Right
            };
            return panels;
        }

        protected override MetroFramework.Controls.MetroTabPage DefaultActiveTab()
        {
            return tabPageMore;
        }

        private void S05F_PhieuThuTien_Load(object sender, EventArgs e)
        {
            // Shows the customer's current debt as soon as the form opens with a customer already
            // chosen.
            if (cboMaKH.SelectedValue != null && cboMaKH.SelectedValue != "")
            {
                txtTienNo.NumValue = LayTienDK();// so dau ky

            }
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            // The cancel-offset button is added here; PreEdit makes it visible when the receipt
            // has already been offset.
            list.Add(ButtonEvent.WithClick("btnHuyCanTru", "Hủy cấn trừ", btnHuyCanTru_Click)); // Huy bo can tru

            return list;
        }

        protected override bool PreEdit()
        {
            // Blocks editing in three cases: the accounting period is closed, the receipt is
            // paired with an invoice by CheckPhieuThuCanTru, or getHDSDaCanTru finds invoices
            // already offset by it.
            if (entity.CheckKhoaSo()) return false;// khoa so, thoat"

            PairID pair = PosThuChis.CheckPhieuThuCanTru(strID1);

            if (!string.IsNullOrEmpty(pair.ID2))
            {
                Msg.Warning("Phiếu thu đã được cấn trừ cho mã hóa đơn " + pair.ID2 + " bạn vui lòng nhấn hủy cần trừ trước rồi mới sửa được ");
                return false;
            }
            string IDRef = CoreCols.GetString(Cols.ID1Ref, Entity.drInfo);
            string hds = PosThuChis.getHDSDaCanTru(entity.ID1);
            if (!StringUtils.IsNullOrEmpty(hds))
            {
                Msg.Warning("Đã cần trừ cho hóa đơn " + hds + ", không được phép chỉnh sửa");
                QuickButtonVisible("btnHuyCanTru", true);
                return false;
            }

            return true;
        }

        protected override bool BeforeSave()
        {
            // The closed-period check applies only to new receipts here, since PreEdit already
            // checks it before editing an existing one.
            if (IsNewForm && entity.CheckKhoaSo()) return false;// khoa so, thoat"
            // Check error
            string error = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }
            // Copies every bound control into the header row; NguoiNop is written again afterwards
            // from the text box so the typed payer name wins.
            UIForms.GetDataFromControl(this, dtInfo.Rows[0]);
            CoreCols.SetValue(Cols.NguoiNop, dtInfo.Rows[0], txtNguoiNop.Text);
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;// khoa so, thoat"
            // Deletes by ID1 and the shown number, and passes DoClose so the form can close once
            // the delete is done.
            PosThuChis.DeletePhieuThu(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void Setupform()
        {
            // Binds lookups and event handlers once; the same handler moves focus on Enter for
            // both the payer and note boxes.
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);
            cboLoaiPhieu.LookupKey = typeof(LookupLoaiPhieuThu);
            cboMaHopDong.aaItemChanged += cboMaHopDong_aaItemChanged_1;
            LookupNhanVien.ComboMaster_MaNV(cboNVKD);
            // Only a cash receipt preselects its fund by code; a bank receipt picks a bank fund in
            // the new-form branch below.
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboHinhThuc.SelectedValue = strHinhThuc;
            }
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;
            txtTongTien.aaTextChanged += txtTongTien_aaTextChanged;
            txtTongTien.KeyDown += txtTongTien_KeyDown;
            cboID1DHB.LookupKey = typeof(LookupDonHangKH);
            cboID1DHB.Enabled = chkLaThuCoc.Checked;
            chkLaThuCoc.CheckStateChanged += chkLaThuCoc_CheckedChanged;
            txtGhiChu.aaKeyDown += txtNguoiNop_aaKeyDown;
            cboID1DHB.Enabled = chkLaThuCoc.Checked;
            // Nếu là thêm mới
            if (IsNewForm)
            {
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
        }
        private void SetDataControl()
        {
            // Pushes the loaded header row into the controls and, for a deposit, shows the linked
            // order from ID1Ref.
            UIForms.SetRowToControl(this, dtInfo.Rows[0]);

            if (chkLaThuCoc.Checked)
            {
                cboID1DHB.SelectedValue = CoreCols.GetString(Cols.ID1Ref, entity.drInfo);
            }

            // Nếu là thêm mới
            if (IsNewForm)
            {
                dtpNgayLap.Value = DateTime.Now;
                cboHinhThuc.SelectFirstItem();
            }
        }

        protected override void OnItemLoaded()
        {
            // Reads amount, note and deposit flag back from the first item row, since these live
            // on the line rather than the header.
            txtTongTien.NumValue = CoreCols.GetDouble("TongTien", dtItem.Rows[0]);
            txtGhiChu.Text = CoreCols.GetString("GhiChu", dtItem.Rows[0]);

            chkLaThuCoc.Checked = CoreCols.GetBool("LaThuCoc", dtItem.Rows[0]);
        }
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            txtTienNo.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            // Picks the print template by payment form: a cash fund uses the "_Mat" template, any
            // other the "_NH" one, the same rule PrintBC uses.
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuThuTien_Mat" : "S05F_PhieuThuTien_NH";
        }

        private string CheckDataBeforeSave()
        {
            // Collects every problem into one message and remembers the first failing field in
            // setfocus, so focus lands on it. E.g. with no number and no customer, both messages
            // are returned and focus goes to txtID2 (code 2), as that check runs first. A zero
            // amount passes; only a negative one is reported.
            string error = "";
            int setfocus = 0;
            // check empty

            // Mã phiếu
            if (txtID2.IsMissingID2)
            {
                error += "Chưa nhập mã phiếu.\r\n";
                if (setfocus == 0) setfocus = 2;
            }
            // Mã phiếu
            string id2Invalid = "";
            if (!txtID2.IsValidNhapMa(ref id2Invalid))
            {
                error += "Mã phiếu " + id2Invalid + "\r\n";
                if (setfocus == 0) setfocus = 2;
            }

            // Hinh thuc
            if (cboHinhThuc.IsEmpty)
            {
                error += "Chưa chọn hình thức thanh toán.\r\n";
                if (setfocus == 0) setfocus = 3;
            }

            if (cboMaKH.IsEmpty)
            {
                error += "Chưa chọn khách hàng.\r\n";
                if (setfocus == 0) setfocus = 5;
            }

            if (txtTongTien.NumValue < 0)
                error += "Chưa nhập tiền thu.\r\n";
            //Set focus
            switch (setfocus)
            {
                case 2:
                    {
                        txtID2.Focus();
                        break;
                    }
                case 3:
                    {
                        cboHinhThuc.Focus();
                        break;
                    }
                case 4:
                    {
                        cboMaNVLap.Focus();
                        break;
                    }
                case 5:
                    {
                        cboMaKH.Focus();
                        break;
                    }
            }
            return error;
        }

        private void GetDataForSave()
        {
            // Thông tin giao dich
            DataRow drItem;


            // Makes sure a first item row exists and then writes the amount, note, deposit flag
            // and customer into it, so a receipt always saves one line built from the header
            // controls.
            if (Entity.dtItem.Rows.Count == 0)
            {
                Entity.dtItem.Rows.Add();
                DataRow dr = Entity.dtItem.Rows[0];
                CoreCols.SetValue(Cols.ID1, dr, entity.ID1);
                CoreCols.SetValue(Cols.ThuChi, dr, "Thu");
                CoreCols.SetValue(Cols.Huy, dr, 0);
                CoreCols.SetValue("TongTien", dr, txtTongTien.NumValue);
                CoreCols.SetValue("GhiChu", dr, txtGhiChu.Text);
                CoreCols.SetValue("LaThuCoc", dr, chkLaThuCoc.Checked);
                CoreCols.SetValue("MaKH", dr, cboMaKH.SelectedValue);
            }

            drItem = dtItem.Rows[0];
            CoreCols.SetValue(Cols.ID1, drItem, entity.ID1);
            CoreCols.SetValue(Cols.ThuChi, drItem, "Thu");
            CoreCols.SetValue(Cols.Huy, drItem, 0);
            CoreCols.SetValue("TongTien", drItem, txtTongTien.NumValue);
            CoreCols.SetValue("GhiChu", drItem, txtGhiChu.Text);
            CoreCols.SetValue("LaThuCoc", drItem, chkLaThuCoc.Checked);
            CoreCols.SetValue("MaKH", drItem, cboMaKH.SelectedValue);

            // Forces the header to a live ("Thu", not cancelled) receipt with the current ID1.
            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Thu");
            CoreCols.SetValue(Cols.ID1, Entity.drInfo, entity.ID1);
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);

            // Nếu mã tiền là trống
            if (cboMaTien.IsEmpty)
            {
                // An empty currency falls back to the system's base currency.
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            if (StringUtils.IsNullOrEmpty(cboLoaiPhieu.SelectedValue))
            {
                CoreCols.SetValue("LoaiPhieu", entity.drInfo, "TTH");
            }

            // With multi-currency off the rate is fixed at "1"; otherwise it is taken from the
            // display value of the currency combo.
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            if (!StringUtils.IsNullOrEmpty(cboID1DHB.SelectedValue))
            {
                CoreCols.SetValue(Cols.ID1Ref, Entity.drInfo, cboID1DHB.SelectedValue);
                CoreCols.SetValue(Cols.ID2Ref, Entity.drInfo, cboID1DHB.SelectedName);
            }
        }

        protected override void PrepareSaveData()
        {
            // Builds the rows before the save, then copies the receipt type into LoaiCT.
            GetDataForSave();
            // Its type is its kind (TCN, TTK, CTH …), by which the cash book's drill-down opens it.
            dtInfo.Rows[0]["LoaiCT"] = dtInfo.Rows[0]["LoaiPhieu"];
        }

        // Save data from dt
        protected override void Save(DbExecutor db)
        {
            // Check IDs
            entity.ReloadIDsIfDuplicate(db, "S05T_ThuChiTien");
            // Save
            db.ExecUpdate("S05T_ThuChiTien", "ID1", dtInfo);
            db.ExecUpdate("S05T_ThuChiTien_KH", "ID", dtItem);
        }

        protected override void FormatGrid()
        {
        }

        protected override void TinhTongTien()
        {
            // The total shown at the bottom always equals the entered amount; there are no other
            // lines to add.
            if (!TinhLaiTongTien) return;
            // Tong tien thanh toan
            txtTongThanhToan.NumValue = txtTongTien.NumValue;
        }

        private void PrintBC()
        {
            // Prints from copies so the extra display columns (customer name, creator name, amount
            // in words) never reach the saved tables. The tables are named "dtInfo" and
            // "dtTienKH", the names the report templates receive.
            DataSet ds = new DataSet();
            DataTable dtInfoRe = dtInfo.Copy();
            dtInfoRe.TableName = "dtInfo";
            dtInfoRe.AddColumn("TenKH");
            dtInfoRe.AddColumn("TenNVLap");
            dtInfoRe.AddColumn("TienChu");
            DataRow dr = dtInfoRe.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            // The amount in words comes from TongThanhToan in the header copy, not from the text
            // box.
            dr["TienChu"] = DataUtil.TranslateToText(dr["TongThanhToan"]);

            DataTable dtItemRe = dtItem.Copy();
            dtItemRe.TableName = "dtTienKH";

            ds.Tables.Add(dtInfoRe);
            ds.Tables.Add(dtItemRe);

            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                frmReport.ShowReport(this, ds, "S05F_PhieuThuTien_Mat");
            }
            else
            {
                frmReport.ShowReport(this, ds, "S05F_PhieuThuTien_NH");
            }
        }

        protected override void NewMode()
        {
            // Resets the customer and sets the type to "TTH" before adding the default line row.
            cboMaKH.SelectedValue = "";
            entity.drInfo["LoaiPhieu"] = "TTH";
            cboLoaiPhieu.SelectedValue = "TTH";
            dtItem.Rows.Add();
            if (cboMaKH.SelectedValue == null || StringUtils.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                cboMaKH.Focus();
            }
            else
            {
                txtTongTien.Focus();
                txtTienNo.NumValue = LayTienDK();
            }
            // Fills the shared combo boxes; the row guard below still adds a line if none exists
            // at this point.
            SysList.Populate(this); //Do du lieu vao cac combobox chung

            // Tao cac dòng chứng tứ hàng hóa
            if (!(dtItem.Rows.Count > 0)) dtItem.Rows.Add();

            // Runs last so a prefill callback overwrites the defaults set above.
            OnLoadPhieuThu?.Invoke(this);
        }

        protected override void ReadOnlyMode()
        {
            // The number cannot be changed once saved, and the order combo is re-selected from
            // ID1Ref.
            SetDataControl();
            txtID2.AllowEdit = false;
            cboID1DHB.SelectedValue = CoreCols.GetString(Cols.ID1Ref, entity.drInfo);
            if (txtTienNo.Visible)
            {
                txtTienNo.NumValue = LayTienDK();
            }
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            // The customer can be changed only on cash receipts; on bank receipts it stays locked.
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboMaKH.Enabled = true;
            }
            else
            {
                cboMaKH.Enabled = false;
            }
            if (chkLaThuCoc.Checked)
            {
                cboID1DHB.SelectedValue = CoreCols.GetString(Cols.ID1Ref, entity.drInfo);
            }
        }

        protected override void AfterSave()
        {
            // Auto cancel debt
            string ID1DonHang = CoreCols.GetString(Cols.ID1Ref, Entity.drInfo);
            if (StringUtils.IsNullOrEmpty(ID1DonHang) && !StringUtils.IsNullOrEmpty(cboID1DHB.SelectedValue))
            {
                ID1DonHang = cboID1DHB.SelectedValue.ToString();
            }
            string maKH = CoreCols.GetString("MaKH", Entity.drInfo);
            if (StringUtils.IsNullOrEmpty(maKH) && !StringUtils.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                maKH = cboMaKH.SelectedValue.ToString();
            }

            if (chkLaThuCoc.Checked && !StringUtils.IsNullOrEmpty(ID1DonHang) && !StringUtils.IsNullOrEmpty(maKH))
            {
                try
                {
                    Db.ProcNonQuery("S05S_CanTruCongNo_Auto",
                        "@MaKH", SqlDbType.NVarChar, maKH,
                        "@lang", SqlDbType.VarChar, lg,
                        "@type", SqlDbType.SmallInt, 0,
                        "@pID1", SqlDbType.NVarChar, ID1DonHang);
                    Db.ProcNonQuery("S04S_UpdateTong_Info",
                        "@ID1", SqlDbType.NVarChar, ID1DonHang,
                        "@LoaiPhieu", SqlDbType.NVarChar, "TTH",
                        "@UserID", SqlDbType.NVarChar, CurrentUser.User);
                }
                catch (Exception ex)
                {
                    log.Error("Cấn trừ công nợ tự động lỗi. MaKH=" + maKH + ", ID1DonHang=" + ID1DonHang + "\n" + ex);
                    Msg.Error("Phiếu thu đã lưu nhưng cấn trừ công nợ tự động bị lỗi: " + ex.Message
                        + "\nVui lòng thực hiện cấn trừ lại trong báo cáo công nợ.");
                }
            }
        }

        private void gKH_AfterEdit(object sender, FlatEditEventArgs e)
        {

        }

        private void gKH_StartEdit(object sender, FlatEditEventArgs e)
        {

        }

        #endregion Các hàm của form
        #region Các sự kiện của form

        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the amount box.
            if (e.KeyCode != Keys.Return) return;
            txtTongTien.Focus();
        }

        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            // A chosen customer filters the contract lookup by MaKH, fills address and phone, and
            // fills the payer name only while it is still empty. Unless PTMode is ReadOnly, the
            // customer is also written into the first item row.
            if (cboMaKH.SelectedValue == null) return;
            cboMaHopDong.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue);
            DataRow foundRow = cboMaKH.SelectedRow;
            if (foundRow == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, foundRow);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, foundRow);

                //Hiển thị người nộp nhưng vẫn để sửa được
                if (StringUtils.IsNullOrEmpty(txtNguoiNop.Text))
                {
                    txtNguoiNop.Text = cboMaKH.SelectedName;
                }

                // tu dong dien ten khach hang
                if (PTMode != PTMode.ReadOnly)
                {
                    string TenKH = CoreCols.GetString("Name", foundRow);
                    DataRow dr = (DataRow)dtItem.FirstRow();
                    dr["ID1"] = strID1;
                    dr["ThuChi"] = "Thu";
                    dr["MaKH"] = cboMaKH.SelectedValue;
                    dr["TenKH"] = TenKH;
                    dr["Huy"] = 0;
                }

                if (txtTienNo.Visible)
                {
                    txtTienNo.NumValue = LayTienDK();// so dau ky
                }
            }
        }

        private double LayTienDK()
        {
            // The balance date is tomorrow, e.g. a receipt entered on day D asks for the balance
            // as of D+1.
            string MaKH = cboMaKH.SelectedValue;
            return PosCongNo.GetValueNoDK_PhaiThu(DateUtils.SqlValue(DateTime.Today.AddDays(1)), MaKH);
        }


        private double LayTienDKHD()
        {
            // Customer balance limited to the chosen contract, read through a scalar SQL function;
            // null selections are sent as empty strings, and an empty result gives 0.
            string sqlbangke = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong(@MaKH, @MaHopDong, @Ngay)";
            DataTable dt = Db.QueryReturnTable(sqlbangke,
                "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue ?? "",
                "@MaHopDong", SqlDbType.NVarChar, cboMaHopDong.SelectedValue ?? "",
                "@Ngay", SqlDbType.VarChar, DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            if (dt.Rows.Count > 0) return Fields.ToDouble(dt.Rows[0][0]);
            return 0;
        }
        #endregion
        #region Cac su kien khac
        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Asks for confirmation before closing only while the form holds unsaved new or edited
            // data; answering No keeps it open.
            if (this.Mode == Status_Form.NewForm || this.Mode == Status_Form.Edit)
            {
                if (Msg.QuestionClose() == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void btnHuyCanTru_Click(object sender, EventArgs e)
        {
            // Nothing is cancelled for a receipt that has no ID1 yet.
            if (StringUtils.IsNullOrEmpty(entity.ID1)) return;
            PosThuChis.HuyCanTru(entity.ID1);
        }

        private void cboMaHopDong_aaItemChanged_1(object sender, EventArgs e)
        {
            if (txtTienNo.Visible)
            {
                // Choosing a contract replaces the shown debt with the contract-level balance.
                txtTienNo.Text = Convert.ToString(LayTienDKHD());
            }
        }

        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            // In edit mode a fund change only writes an explanatory note with the new code. On a
            // new form it recomputes cash or bank and switches the counter, then reloads IDs so
            // the shown number follows the new series. E.g. moving from the cash fund to a bank
            // fund sets PhieuThuNganHang and puts a new ID2 in txtID2.
            if (Mode == Status_Form.Edit)
            {
                string GhiChu = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue.ToString();
                dtItem.Rows[0]["GhiChu"] = GhiChu;
                txtGhiChu.Text = GhiChu;
            }
            else if (IsNewForm)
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
                // Load thông tin danh sách ID mới
                Entity.LoadIDs();
                txtID2.Text = Entity.ID2;
            }
        }

        private void tabPageMore_Click(object sender, EventArgs e)
        {

        }
        #endregion

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void txtTongTien_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            txtGhiChu.Focus();
        }

        private void chkLaThuCoc_CheckedChanged(object sender, EventArgs e)
        {
            // The order combo follows the deposit box only while no order reference exists, so an
            // order set by a prefill stays locked.
            if(StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.ID1Ref, entity.drInfo)))
            {
                cboID1DHB.Enabled = chkLaThuCoc.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer setup: the read-only total box txtTongThanhToan is created here and placed on
        /// the bottom panel, and the Load and FormClosing handlers are attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Size = new System.Drawing.Size(1233, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 232);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 396);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 354);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 354);
            this.tabPageMore.Click += new System.EventHandler(this.tabPageMore_Click);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1229, 1);
            // 
            // g
            // 
            this.g.Size = new System.Drawing.Size(1227, 357);
            // 
            // txtTongThanhToan
            // 
            this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThanhToan.aaLabelWidth = 110;
            this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThanhToan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThanhToan.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new System.Drawing.Point(952, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 26);
            this.txtTongThanhToan.TabIndex = 166;
            // 
            // S05F_PhieuThuTien_TTH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S05F_PhieuThuTien_TTH";
            this.Text = "S05F_PhieuThuTien";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
            this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
