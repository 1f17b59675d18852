/*
 * A Windows Forms voucher for paying money out against individual invoices, kept as one header row
 * in dtInfo and invoice lines in dtItem. The constructor builds the entity, Setupform wires the
 * events and lookups, and NewMode resets the header; NewMode may prefill one line when the form
 * came from FromHDMua. Lines are added with the select-all button or the per-row invoice lookup,
 * and their amounts come from btnPhanBoTien or grid edits. gCN_AfterEdit caps TienTT at TienCL and
 * rejects repeated MaHD2. BeforeSave drops zero lines and validates, then Save stamps the rows and
 * writes the header table before the line table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using PrineVo.Forms;
using TalriRo.SQL;
using PrineVo.FormExtensions.Command;
using EvteRo.Lookup.Handlers;
using System.ComponentModel;
using static PrineVo.FormExtensions.ChungTuCommand;
using System.Linq;
namespace EvteRo.Pos_ThuChi
{
    public class S05F_PhieuChiTien_CCN : SydaraFormChungTu
    {

        /// <summary>
        /// Static, so every instance shares it: Setupform copies it into cboLoaiPhieu for new
        /// forms, and Changed_LoaiPhieu overwrites it, which changes the default for forms opened
        /// later.
        /// </summary>
        public static string strLoaiPT = "CCN";
        /// <summary>
        /// Holds only "TM" or "NH" after the constructor; cboHinhThuc_aaItemChanged updates it, and
        /// EditMode reads it to decide whether the customer stays editable.
        /// </summary>
        string strHinhThuc = "TM";

        /// <summary>
        /// Customer to preselect in NewMode; cboMaKH_aaItemSelected compares against it and clears
        /// the lines only when a different customer is picked.
        /// </summary>
        public string MaKhachHang = "";
        /// <summary>
        /// Matched against MaPhieu2 in LoadThongTinFromHDMH, and written to ID2Ref by
        /// GetDataForSave only when not empty.
        /// </summary>
        public string MaHoaDon = "";
        /// <summary>
        /// Written to the header's ID1Ref by GetDataForSave only when not empty.
        /// </summary>
        public string ID1Ref = "";
        /// <summary>
        /// Set and reset within the same try/finally in the Load handler, so it is true only inside
        /// that block; cboMaKH_aaItemSelected ignores events while it is true.
        /// </summary>
        private bool Loading = false;

        /// <summary>
        /// Normal means no prefill; NewFromHDBanSi, set by FromHDMua, makes LoadThongTinHoaDon add
        /// the referenced invoice as a line.
        /// </summary>
        public PTMode PTMode = PTMode.Normal;

        public double TongTienThu;

        /// <summary>
        /// Builds a new cash, non-copy form and stores the customer and invoice references; no data
        /// is loaded here, since the prefill runs later when NewMode calls LoadThongTinHoaDon.
        /// </summary>
        public static S05F_PhieuChiTien_CCN FromHDMua(string maKhachHang , string id2ref,string id1ref="")
        {
            var frmThu = new S05F_PhieuChiTien_CCN("", "TM", false);
            frmThu.MaKhachHang = maKhachHang;
            frmThu.MaHoaDon = id2ref;
            frmThu.ID1Ref = id1ref;
            frmThu.PTMode = PTMode.NewFromHDBanSi;
            return frmThu;
        }

        /// <summary>
        /// Only a normal, new, non-copied voucher clears its lines on a type change, so lines that
        /// were prefilled or copied survive Changed_LoaiPhieu.
        /// </summary>
        bool ShouldClear {
            get {
                return PTMode == PTMode.Normal && Mode == Status_Form.ADDNEW && !IsCopy;
            }
        }

        /// <summary>
        /// Read-only opening-debt box, filled from LayTienDK when a customer is picked while it is
        /// visible.
        /// </summary>
        private SydaraNumber txtTienNo;

        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Mã khách", Width = FieldWidth.Field1)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("", Label = "Lấy tất cả hóa đơn", Width = FieldWidth.Field3, Input = FieldInputType.Lookup_Button)]
        public FontAwesome.Sharp.NormalButton btnChonTatCaHoaDon { get; set; }


        [FieldTLeft("TienPhanBo", Label = "Tiền phân bổ", Width = FieldWidth.Field1)]
        public SydaraNumber txtTienPhanBo { get; set; }

        [FieldTLeft("", Label = "Phân bổ tiền", Width = FieldWidth.Field1, Input = FieldInputType.Lookup_Button)]
        public FontAwesome.Sharp.NormalButton btnPhanBoTien { get; set; }

        private SydaraNumber txtTongThanhToan;
        private SydaraNumber txtTongTien;
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Field1)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("LoaiPhieu", typeof(LookupLoaiPhieuChi), Label = "Loại phiếu", Width = FieldWidth.Field2)]
        public SydaraComboBox cboLoaiPhieu { get; set; }

        /// <summary>
        /// Shares the NguoiNop column with txtNguoiNop; ApplyDynamicLayoutState shows exactly one
        /// of the two, based on PosThietLap.PTNguoiNopCombobox.
        /// </summary>
        [FieldTLeft("NguoiNop", Label = "Người nộp tiền", Width = FieldWidth.Field2)]
        public SydaraComboBox cboNguoiNop { get; set; }

        [FieldTLeft("NguoiNop", Label = "Người nộp tiền", Width = FieldWidth.Field2)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeft("LyDo", Label = "Lý do nộp", Width = FieldWidth.Field2)]
        public TextEditor txtLyDo { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Field2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Field2)]
        public DateEditor dtpNgayLap { get; set; }

        [FieldTRight("HinhThuc", Label = "Hình thức", Width = FieldWidth.Field2)]
        public SydaraComboBox cboHinhThuc { get; set; }

        [FieldTRight("MaDa", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Field2)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTRight("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Field2)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Field2)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBLeft("MaNV", typeof(LookupNhanVien), Label = "NV chi tiền", Width = FieldWidth.Field2)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Field2)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Field2)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Field2)]
        public TextEditor txtField3 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Field2)]
        public DateEditor dtpNgayHT { get; set; }

        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Field2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Field2)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Field2)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("ID1", Label = "ID1", Width = FieldWidth.Field2)]
        public TextEditor txtID1 { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Field2)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Field2)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Field2)]
        public AdaCheckBox chkKhoaSo { get; set; }


        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.BottomLeft, FieldCategory.BottomRight, FieldCategory.TopLeft, FieldCategory.TopRight };
        }

        /// <summary>
        /// Column the base form uses as the row key when deleting grid lines; duplicates are
        /// blocked elsewhere in this form.
        /// </summary>
        protected override string DeleteRowKeyColumn => "MaHD2";

        /// <summary>
        /// Grid columns that carry subtotals; TinhTongTien reads the TienTT one.
        /// </summary>
        protected override HashSet<string> SubTotalOns => new HashSet<string> { "TienThue", "TienHD", "TienCL", "TienTT", "TienCanTru" };

        private Label lblHintChonLoaiPhieu;

        /// <summary>
        /// The ht argument is normalised to "TM" or "NH" through IsTienMat before the entity is
        /// built with the voucher code, that form and the copy flag.
        /// </summary>
        public S05F_PhieuChiTien_CCN(string maPhieu = "", string ht = "TM", bool copy = false)
        {
            InitializeComponent();
            g.Visible = true;
            this.Resize += S05F_PhieuChiTien_CCN_Resize;
            // The handler is removed only when the close is not cancelled, so a form that stays
            // open keeps restoring its overlay order on resize.
            this.FormClosing += (s, e) => { if (!e.Cancel) this.Resize -= S05F_PhieuChiTien_CCN_Resize; };

            strHinhThuc = DbFuncs.IsTienMat(ht) ? "TM" : "NH";
            entity = new ChiChungTuEntity(maPhieu, strHinhThuc, copy);
        }
        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Adds the three read-only totals to the bottom panel, and wires g.AfterEdit to
        /// gCN_AfterEdit and Load to S05F_PhieuThuTien_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTienNo = new PrineVo.SydaraNumber();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.lblHintChonLoaiPhieu = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            this.pnlBottom.Controls.Add(this.txtTienNo);
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienNo, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            this.tabFormInfo.Location = new System.Drawing.Point(2, 222);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 412);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 370);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            ((System.Windows.Forms.TabPage)(this.tabPageMore)).Location = new System.Drawing.Point(4, 38);
            ((System.Windows.Forms.TabPage)(this.tabPageMore)).Size = new System.Drawing.Size(1225, 370);
            ((System.Windows.Forms.TabPage)(this.tabPageMore)).Controls.SetChildIndex(this.flpBottomRight, 0);
            ((System.Windows.Forms.TabPage)(this.tabPageMore)).Controls.SetChildIndex(this.flpBottomLeft, 0);
            this.g.Location = new System.Drawing.Point(1, 2);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 338);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gCN_AfterEdit);
            this.pnTop.Location = new System.Drawing.Point(36, 1);
            this.pnTop.Size = new System.Drawing.Size(1200, 48);
            this.pnMore.Location = new System.Drawing.Point(251, 220);
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            this.txtTienNo.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienNo.aaLabelWidth = 60;
            this.txtTienNo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienNo.AllowEdit = false;
            this.txtTienNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienNo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienNo.BackColor = System.Drawing.Color.Transparent;
            this.txtTienNo.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTienNo.FormatType = PrineVo.AdaTxtFormat.FormatNumber;
            this.txtTienNo.Label = "Nợ cũ";
            this.txtTienNo.Location = new System.Drawing.Point(401, 5);
            this.txtTienNo.Name = "txtTienNo";
            this.txtTienNo.Size = new System.Drawing.Size(221, 26);
            this.txtTienNo.TabIndex = 167;
            this.txtTienNo.Tag = "N";
            this.txtTienNo.Visible = false;
            this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThanhToan.aaLabelWidth = 110;
            this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThanhToan.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongThanhToan.FormatType = PrineVo.AdaTxtFormat.FormatNumber;
            this.txtTongThanhToan.Label = "Tổng tiền chi";
            this.txtTongThanhToan.Location = new System.Drawing.Point(920, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 26);
            this.txtTongThanhToan.TabIndex = 166;
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 80;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.FormatNumber;
            this.txtTongTien.Label = "Tiền chi";
            this.txtTongTien.Location = new System.Drawing.Point(621, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(270, 26);
            this.txtTongTien.TabIndex = 164;
            this.lblHintChonLoaiPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHintChonLoaiPhieu.AutoSize = true;
            this.lblHintChonLoaiPhieu.ForeColor = System.Drawing.Color.Red;
            this.lblHintChonLoaiPhieu.Location = new System.Drawing.Point(637, 17);
            this.lblHintChonLoaiPhieu.Name = "lblHintChonLoaiPhieu";
            this.lblHintChonLoaiPhieu.Size = new System.Drawing.Size(177, 20);
            this.lblHintChonLoaiPhieu.TabIndex = 321;
            this.lblHintChonLoaiPhieu.Tag = "s,l";
            this.lblHintChonLoaiPhieu.Text = "* Chọn loại phiếu chi tiền";
            this.ToolTip1.SetToolTip(this.lblHintChonLoaiPhieu, "CTH : Chi trả công nợ cho nhà cung cấp ( Cấn công nợ với khách hàng)\r\nCTK : Chi c" +
        "ác khoản chi phí của doanh nghiệp\r\nCCN : Chi tiền cho NCC theo từng hóa đơn ( C" +
        "ấn công nợ trên từng hóa đơn của khách)");
            this.lblHintChonLoaiPhieu.Visible = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S05F_PhieuChiTien_CCN";
            this.Text = "Phiếu chi tiền";
            this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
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

        private void S05F_PhieuThuTien_Load(object sender, EventArgs e)
        {
            try
            {
                // A return inside try still runs the finally block, but it skips the layout calls
                // below.
                if (Loading) return;
                Loading = true;
            }
            finally
            {
                Loading = false;
            }
            ApplyDynamicLayoutState();
            RestoreOverlayOrder();
        }
        private void S05F_PhieuChiTien_CCN_Resize(object sender, EventArgs e)
        {
            RestoreOverlayOrder();
        }

        /// <summary>
        /// Brings the panels to the front in this order, so pnlBottom ends up on top. The method
        /// does nothing while there is no handle or during disposal, which covers resize events
        /// fired during construction or teardown.
        /// </summary>
        private void RestoreOverlayOrder()
        {
            if (IsDisposed || Disposing || !IsHandleCreated) return;

            flpTopLeft?.BringToFront();
            flpTopRight?.BringToFront();
            pnlBottom?.BringToFront();
        }


        /// <summary>
        /// The voucher type combo and its hint stay hidden because this form keeps a fixed type.
        /// The visibility rules are reapplied after Load, Setupform, SetEnableControl,
        /// Changed_LoaiPhieu and NewMode, so a later mode change cannot leave the wrong controls
        /// showing.
        /// </summary>
        private void ApplyDynamicLayoutState()
        {
            cboLoaiPhieu.Visible = false;
            lblHintChonLoaiPhieu.Visible = false;

            bool useNguoiNopCombo = PosThietLap.PTNguoiNopCombobox;
            cboNguoiNop.Visible = useNguoiNopCombo;
            txtNguoiNop.Visible = !useNguoiNopCombo;

            bool ptQLDA = PosThietLap.IsQLDuAn;
            cboMaDA.Visible = ptQLDA;
            cboMaHopDong.Visible = ptQLDA;
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        /// <summary>
        /// The period-lock check applies only to new forms. Zero-amount lines are removed before
        /// validation, so the "no details" check counts only lines that carry an amount.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && Entity.CheckKhoaSo())
                return false;

            DeleteRowNull();
            string text = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion is refused when the voucher's period is locked; otherwise it is delegated, with
        /// DoClose passed as the callback.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (Entity.CheckKhoaSo())
                return;

            PosThuChis.DeletePhieuChi(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        #region " "
        /// <summary>
        /// Adds every invoice returned for the customer up to NgayLap that is not already a current
        /// row. New lines start with TienTT 0, so they are meant to be allocated next; any line
        /// still at 0 is removed by DeleteRowNull at save.
        /// </summary>
        private void btnChonTatCaHoaDon_Click(object sender, EventArgs e)
        {
            DataTable data = LayDSHoaDon(cboMaKH.SelectedValue, dtpNgayLap.Value);
            if (data.Rows.Count <= 0)
                return;

            foreach (DataRow dr in data.Rows)
            {
                string maHD = Convert.ToString(dr["MaPhieu"]);
                string maHD2 = Convert.ToString(dr["MaPhieu2"]);

                // An invoice is skipped when either its MaHD or its MaHD2 already appears in a
                // current row.
                if (dtItem.Select($"MaHD = '{maHD}' OR MaHD2 = '{maHD2}'").Length == 0)
                {
                    var drChiTiet = dtItem.NewRow();
                    drChiTiet["LoaiCT"] = dr["LoaiCT"];
                    drChiTiet["MaHD2"] = dr["MaPhieu2"];
                    drChiTiet["ID1"] = txtID1.Text;
                    // "Thu" is only a placeholder here; GetDataForSave overwrites ThuChi with
                    // "Chi" on every live row before saving.
                    drChiTiet["ThuChi"] = "Thu";
                    drChiTiet["MaHD"] = dr["MaPhieu"];
                    drChiTiet["SoHoaDon"] = dr["SoHoaDon"];
                    drChiTiet["NgayHoaDon"] = dr["NgayHoaDon"];
                    drChiTiet["TienHD"] = dr["TienHD"];
                    drChiTiet["TienCL"] = dr["TienCL"];
                    TalriRo.CoreCols.SetValue("TienTT", drChiTiet, 0);
                    TalriRo.CoreCols.SetValue("MaDa", drChiTiet, TalriRo.CoreCols.GetString("MaDa", dr));
                    TalriRo.CoreCols.SetValue("MaHopDong", drChiTiet, TalriRo.CoreCols.GetString("MaHopDong", dr));
                    dtItem.Rows.Add(drChiTiet);
                }
            }
        }

        /// <summary>
        /// Spends TienPhanBo over the lines in table order, settling each TienCL in full while the
        /// remainder covers it, then paying part of the next line. Example: 1,000 over TienCL 600,
        /// 300 and 500 gives TienTT 600, 300 and 100. Lines after the money runs out keep their
        /// previous TienTT, so the total can differ from TienPhanBo. A negative amount assigns
        /// nothing, because both branches need a positive remainder.
        /// </summary>
        private void btnPhanBoTien_Click(object sender, EventArgs e)
        {
            if (txtTienPhanBo.GetDouble() == 0) return;

            double tienPhanBo = txtTienPhanBo.GetDouble();
            foreach (DataRow dr in dtItem.Rows)
            {
                double tienConLai = TalriRo.Fields.ToRowDouble(dr, "TienCL", 0);
                if (tienPhanBo >= tienConLai && tienPhanBo > 0)
                {
                    dr["TienTT"] = tienConLai;
                    tienPhanBo -= tienConLai;
                }
                else if (tienPhanBo < tienConLai && tienPhanBo > 0)
                {
                    dr["TienTT"] = tienPhanBo;
                    tienPhanBo = 0;
                }


            }
            TinhTongTien();
        }
        #endregion

        /// <summary>
        /// Event handlers are attached here rather than in the designer, so this method must run
        /// once before any user input.
        /// </summary>
        protected override void Setupform()
        {
            btnPhanBoTien.Click += btnPhanBoTien_Click;
            btnChonTatCaHoaDon.Click += btnChonTatCaHoaDon_Click;

            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
            this.txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;

            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            LookupHinhThucTT.ComboMaster_HTTT(cboHinhThuc);


            // For new forms, SelectFirstItem further down runs after this line and decides the
            // final selection.
            if (DbFuncs.IsTienMat(strHinhThuc))
                cboHinhThuc.SelectedValue = strHinhThuc;

            if (PosThietLap.PTNguoiNopCombobox)
            {
                cboNguoiNop.aaInsertRowNull = true;
                cboNguoiNop.AddSQL(DanhMucs.SQLCodeNameNguoiNop);
                cboNguoiNop.Visible = true;
                cboNguoiNop.BringToFront();
            }
            else
            {
                txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
                txtNguoiNop.Visible = true;
                txtNguoiNop.BringToFront();
            }

            if (IsNewForm)
            {
                dtpNgayLap.Value = DateTime.Now;
                dtpNgayHT.Value = DateTime.Now;
                cboLoaiPhieu.SelectedValue = strLoaiPT;
                cboHinhThuc.SelectFirstItem();
            }

            // Attaches the invoice lookup to the grid's MaHD2 column; a picked invoice row fills
            // the current grid line through sfHoaDon_aaItemSelected.
            LookupGridHoaDonCanTruPhieuChi.ComboGrid_MaHD2(g, dr =>
            {
                if (dr != null)
                {
                    sfHoaDon_aaItemSelected(dr, false);
                }
            });
            ApplyDynamicLayoutState();
        }

        /// <summary>
        /// Ignores IsEnable for the controls it locks. It copies NguoiNop from the first dtInfo row
        /// into whichever control is in use, so dtInfo must already hold a row. Recording the
        /// current customer in MaKhachHang keeps a reselection of the same customer from clearing
        /// the lines.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            cboLoaiPhieu.Enabled = false;

            txtTongTien.AllowEdit = false;
            txtTienNo.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;

            if (PosThietLap.PTNguoiNopCombobox)
            {
                var dr = dtInfo.Rows[0];
                cboNguoiNop.SelectedValue = TalriRo.CoreCols.GetString(TalriRo.Cols.NguoiNop, dr);
            }
            else
            {
                txtNguoiNop.Text = TalriRo.CoreCols.GetString(TalriRo.Cols.NguoiNop, dtInfo.Rows[0]);
            }
            MaKhachHang = cboMaKH.SelectedValue;
            txtTienNo.Visible = true;

            btnChonTatCaHoaDon.Visible = true;
            txtTienPhanBo.Visible = true;
            btnPhanBoTien.Visible = true;
            ApplyDynamicLayoutState();

            // The print template follows the payment form shown in the combo, in the same way as
            // in PrintBC.
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuChiTien_CCN_TM" : "S05F_PhieuChiTien_CCN_NH";
        }

        /// <summary>
        /// Collects every problem into one message, while num keeps only the first failing field so
        /// that it can be focused. The detail-count check and the duplicate check add text without
        /// setting num, so they move no focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string result = "";
            int num = 0;

            if (cboLoaiPhieu.IsEmpty) { result = "Chưa chọn loại phiếu.\r\n"; if (num == 0) num = 1; }
            if (txtID2.IsEmpty) { result += "Chưa nhập mã phiếu.\r\n"; if (num == 0) num = 2; }

            string msg = "";
            if (!txtID2.IsValidNhapMa(ref msg)) { result = result + "Mã phiếu " + msg + "\r\n"; if (num == 0) num = 2; }
            if (cboHinhThuc.IsEmpty) { result += "Chưa chọn hình thức thanh toán.\r\n"; if (num == 0) num = 3; }
            if (cboMaKH.IsEmpty) { result += "Chưa chọn khách hàng.\r\n"; if (num == 0) num = 5; }
            if (dtItem.Rows.Cast<DataRow>().Count(r => DataUtil.CanAccess(r)) == 0)
                result += "Chưa nhập chi tiết thu.\r\n";
            if (dtpNgayHT.IsEmpty) { result += "Ngày HT không được để trống.\r\n"; if (num == 0) num = 6; }

            // Applies only to the CCN type with a positive allocation, comparing the two doubles
            // exactly. Example: an allocation of 1,000 against a TienTT total of 900 is reported,
            // and focus goes to txtTienPhanBo.
            if (TalriRo.CoreCols.Is("CCN", cboLoaiPhieu.SelectedValue) & txtTienPhanBo.GetDouble() > 0 && txtTienPhanBo.GetDouble() != txtTongTien.GetDouble())
            {
                result += "Tiền phân bổ và tổng tiền không khớp nhau.\r\n";
                if (num == 0) num = 7;
            }

            // Validate duplicate MaHD2 in dtItem
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Only live lines with a non-blank MaHD2 are counted, without regard to case; every
            // repeat after the first adds its own message.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                string maHD2 = TalriRo.CoreCols.GetString("MaHD2", dr);
                if (string.IsNullOrWhiteSpace(maHD2)) continue;
                if (seen.Contains(maHD2))
                {
                    result += $"Hóa đơn [{maHD2}] bị trùng lặp trên lưới.\r\n";
                }
                else
                {
                    seen.Add(maHD2);
                }
            }

            switch (num)
            {
                case 1: cboLoaiPhieu.Focus(); break;
                case 2: txtID2.Focus(); break;
                case 3: cboHinhThuc.Focus(); break;
                case 4: cboMaNVLap.Focus(); break;
                case 5: cboMaKH.Focus(); break;
                case 6: dtpNgayHT.Focus(); break;
                case 7: txtTienPhanBo.Focus(); break;

            }
            return result;
        }



        /// <summary>
        /// Stamps every live line and the header as a payment ("Chi") that is not cancelled, with
        /// the line ID1 taken from strID1. MaTien falls back to the system's base currency when
        /// empty.
        /// </summary>
        private void GetDataForSave()
        {
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, dr, strID1);
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.ThuChi, dr, "Chi");
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, dr, 0);
                }
            }

            TalriRo.CoreCols.SetValue(TalriRo.Cols.ThuChi, Entity.drInfo, "Chi");
            TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, Entity.drInfo, 0);
            if (cboMaTien.IsEmpty)
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            // Without multi-currency management the rate is always "1"; otherwise it takes
            // cboMaTien's aaValueName.
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            if (!string.IsNullOrEmpty(ID1Ref))
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1Ref, Entity.drInfo, ID1Ref);

            if (!string.IsNullOrEmpty(MaHoaDon))
                TalriRo.CoreCols.SetValue(TalriRo.Cols.ID2Ref, Entity.drInfo, MaHoaDon);
        }

        /// <summary>
        /// Rows are stamped first, then the header table is written before the line table, both
        /// through the same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();


            db.UpdateTable("select * from S05T_ThuChiTien", dtInfo);
            db.UpdateTable("select * from S05T_ThuChiTien_CN", dtItem);
        }

        /// <summary>
        /// Both totals show the grid subtotal of TienTT; the bottom boxes are not recomputed
        /// anywhere else in this form.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.NumValue = g.GetSubTotal("TienTT");
            txtTongThanhToan.NumValue = txtTongTien.NumValue;
        }

        /// <summary>
        /// Public entry point for a type change. Lines are cleared only when ShouldClear is true,
        /// and the grid is reformatted only in ADDNEW mode. Because strLoaiPT is static, the new
        /// type also becomes the default for forms opened later.
        /// </summary>
        public void Changed_LoaiPhieu()
        {
            if (ShouldClear)
            {
                dtItem.Rows.Clear();
            }
            string loaiphieu = cboLoaiPhieu.SelectedValue;
            strLoaiPT = loaiphieu;

            txtTienNo.Visible = true;
            if (Mode == Status_Form.ADDNEW)
                FormatGrid();

            btnChonTatCaHoaDon.Visible = true;
            txtTienPhanBo.Visible = true;
            btnPhanBoTien.Visible = true;

            ApplyDynamicLayoutState();
        }

        /// <summary>
        /// Does nothing without a customer or in Normal mode; NewFromHDBanSi is the only mode it
        /// handles.
        /// </summary>
        private void LoadThongTinHoaDon()
        {

            if (string.IsNullOrEmpty(MaKhachHang) || PTMode == PTMode.Normal)
                return;

            switch (PTMode)
            {
                case PTMode.NewFromHDBanSi:
                    LoadThongTinFromHDMH();
                    break;

            }

        }

        /// <summary>
        /// Looks the referenced invoice up by MaPhieu2 among the customer's invoices up to NgayLap,
        /// and returns quietly if it is not listed. It adds one line, rebinds the grid and records
        /// an IDRefs link back to the source invoice.
        /// </summary>
        private void LoadThongTinFromHDMH()
        {
            DataTable data = LayDSHoaDon(MaKhachHang, dtpNgayLap.Value);
            if (data.Rows.Count <= 0)
                return;

            // Find the invoice by MaHoaDon
            DataRow[] hdRows = data.Select($"MaPhieu2 = '{MaHoaDon}'");
            if (hdRows.Length == 0)
                return;

            DataRow hd = hdRows[0];
            DataRow drChiTiet = dtItem.NewRow();
            drChiTiet["LoaiCT"] = hd["LoaiCT"];
            drChiTiet["MaHD2"] = hd["MaPhieu2"];
            drChiTiet["ID1"] = txtID1.Text;
            drChiTiet["ThuChi"] = "Thu";
            drChiTiet["MaHD"] = hd["MaPhieu"];
            drChiTiet["SoHoaDon"] = hd["SoHoaDon"];
            drChiTiet["NgayHoaDon"] = hd["NgayHoaDon"];
            drChiTiet["TienHD"] = hd["TienHD"];
            drChiTiet["TienCL"] = hd["TienCL"];
            // Unlike select-all, which starts at 0, the prefilled line is set to pay the full
            // remaining amount.
            drChiTiet["TienTT"] = hd["TienCL"];
            TalriRo.CoreCols.SetValue("MaDa", drChiTiet, TalriRo.CoreCols.GetString("MaDa", hd));
            dtItem.Rows.Add(drChiTiet);

            g.DataSource = dtItem;


            Entity.IDRefs.Add(new IDRefItem
            {
                FromID1 = TalriRo.CoreCols.GetString("MaPhieu", hd),
                FromID2 = TalriRo.CoreCols.GetString("MaHD2", drChiTiet),
                FromLoai = VCTypes.HoaDonMua,
                GhiChu = ""
            });

            g.StartEditing(g.Row, g.Cols["TienCL"].Index);

        }

        /// <summary>
        /// Runs S05S_GetData_HoaDonChoPhieuChi with the customer, the cutoff date as SQL text and
        /// the UI language. Callers read MaPhieu, MaPhieu2, LoaiCT, SoHoaDon, NgayHoaDon, TienHD
        /// and TienCL, plus MaDa and MaHopDong through CoreCols.
        /// </summary>
        public DataTable LayDSHoaDon(string MaKH, DateTime denngay)
        {
            return Db.FetchTable("S05S_GetData_HoaDonChoPhieuChi",
                "@MaKH", SqlDbType.NVarChar, MaKH,
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(denngay),
                "@lang", SqlDbType.NVarChar, lg);
        }

        /// <summary>
        /// Works on copies of the header and the lines, so the added display columns never reach
        /// the saved tables. The tables are named dtInfo and dtTienKH, and TienChu is the text form
        /// of TongThanhToan.
        /// </summary>
        private void PrintBC()
        {
            var ds = new DataSet();
            var dsInfo = dtInfo.Copy();
            dsInfo.TableName = "dtInfo";

            DataUtil.AddColumn(dsInfo, "TenKH");
            DataUtil.AddColumn(dsInfo, "TenNVLap");
            DataUtil.AddColumn(dsInfo, "TienChu");
            DataUtil.AddColumn(dsInfo, "DiaChi");
            DataUtil.AddColumn(dsInfo, "DienThoai");

            DataRow dr = dsInfo.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["DiaChi"] = txtDiaChi.Text;
            dr["DienThoai"] = txtDienThoai.Text;
            dr["TienChu"] = DataUtil.TranslateToText(dr["TongThanhToan"]);

            DataTable dsTienKH = dtItem.Copy();
            dsTienKH.TableName = "dtTienKH";

            ds.Tables.Add(dsInfo);
            ds.Tables.Add(dsTienKH);

            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                ShowReport(this, ds, "S05F_PhieuChiTien_CCN_TM");
            }
            else
            {
                ShowReport(this, ds, "S05F_PhieuChiTien_CCN_NH");
            }

        }

        /// <summary>
        /// Deleting an added row takes it out of the collection and shifts every later index down
        /// by one. Walking backwards therefore keeps the indices that are still unvisited valid.
        /// Every live line whose TienTT is 0 is removed, including lines from select-all that were
        /// never allocated.
        /// </summary>
        private void DeleteRowNull()
        {
            int num = dtItem.Rows.Count - 1;
            for (int i = num; i >= 0; i += -1)
            {
                DataRow dr = dtItem.Rows[i];
                if (DataUtil.CanAccess(dr) && TalriRo.CoreCols.GetDouble("TienTT", dr) == 0.0)
                {
                    dtItem.Rows[i].Delete();
                }
            }
        }


        /// <summary>
        /// Sets the header defaults and then the dates. The customer is set from MaKhachHang before
        /// LoadThongTinHoaDon, because the prefill depends on it.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = PrineVo.CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;

            DataFuncs.SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            // If this raises the customer change event, MaKhachHang already equals the value, so
            // the handler returns before clearing any lines.
            if (!string.IsNullOrEmpty(MaKhachHang))
                cboMaKH.SelectedValue = MaKhachHang;
            LoadThongTinHoaDon();
            ApplyDynamicLayoutState();
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// The voucher code is locked while editing, and the customer can be changed only for cash
        /// vouchers.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            cboLoaiPhieu.Enabled = false;
            if (DbFuncs.IsTienMat(strHinhThuc))
                cboMaKH.Enabled = true;
            else
                cboMaKH.Enabled = false;
        }

        /// <summary>
        /// Blank codes never count as duplicates. Deleted or detached rows and the row at
        /// currentRowIndex are skipped, so an index of -1 compares against every row. Matching
        /// ignores case.
        /// </summary>
        private bool IsDuplicateMaHD2(string maHD2, int currentRowIndex)
        {
            if (string.IsNullOrWhiteSpace(maHD2)) return false;
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                var row = dtItem.Rows[i];
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) continue;
                if (i == currentRowIndex) continue;
                string existing = Convert.ToString(row["MaHD2"]);
                if (maHD2.Equals(existing, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the grid's current column rather than e.Col. Example: typing TienTT 700 on a line
        /// with TienCL 500 shows a warning and sets both the grid cell and the bound DataRow to
        /// 500, before the totals are recomputed.
        /// </summary>
        private void gCN_AfterEdit(object sender, RowColEventArgs e)
        {
            string colName = g.Cols[g.Col].Name;
            if (TalriRo.CoreCols.Is("TienTT", colName))
            {
                double tienTT = TalriRo.CoreCols.GetDouble("TienTT", g);
                double tienCL = TalriRo.CoreCols.GetDouble("TienCL", g);
                if (tienTT > tienCL)
                {
                    Msg.Warning("Số tiền chi không được lớn hơn số tiền còn lại.");
                    g[e.Row, "TienTT"] = tienCL;
                    // Sync the underlying DataRow with corrected value
                    int rowIdx = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                    if (rowIdx >= 0 && rowIdx < dtItem.Rows.Count)
                        dtItem.Rows[rowIdx]["TienTT"] = tienCL;
                }
                TinhTongTien();
            }
            else if (TalriRo.CoreCols.Is("MaHD2", colName))
            {
                string newMaHD2 = Convert.ToString(g[e.Row, "MaHD2"]);
                int rowIdx = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                if (IsDuplicateMaHD2(newMaHD2, rowIdx))
                {
                    Msg.Warning($"Hóa đơn [{newMaHD2}] đã có trong danh sách.");
                    g[e.Row, "MaHD2"] = "";
                    if (rowIdx >= 0 && rowIdx < dtItem.Rows.Count)
                        dtItem.Rows[rowIdx]["MaHD2"] = "";
                }
            }
        }

        /// <summary>
        /// Fills the current grid line from the picked invoice, or blanks the editor text and the
        /// cell when the invoice is already on another line. Editing then moves to the column just
        /// before TienCL.
        /// </summary>
        private void sfHoaDon_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null) return;
            string newMaHD2 = Convert.ToString(dr["MaPhieu2"]);
            int rowIdx = dtItem.Rows.IndexOf(g.GetDataRow(g.Row));
            if (IsDuplicateMaHD2(newMaHD2, rowIdx))
            {
                Msg.Warning($"Hóa đơn [{newMaHD2}] đã có trong danh sách.");
                g.EditorText = "";
                g[g.Row, "MaHD2"] = "";
                return;
            }

            g[g.Row, "LoaiCT"] = dr["LoaiCT"];
            g.EditorText = Convert.ToString(dr["MaPhieu2"]);
            g[g.Row, "MaHD2"] = dr["MaPhieu2"];
            g[g.Row, "ID1"] = txtID1.Text;
            g[g.Row, "ThuChi"] = "Thu";
            g[g.Row, "MaHD"] = dr["MaPhieu"];
            g[g.Row, "SoHoaDon"] = dr["SoHoaDon"];
            g[g.Row, "NgayHoaDon"] = dr["NgayHoaDon"];
            g[g.Row, "TienHD"] = dr["TienHD"];
            g[g.Row, "TienCL"] = dr["TienCL"];
            g.StartEditing(g.Row, g.Cols["TienCL"].Index - 1);
        }

        /// <summary>
        /// Pressing Enter in the payer box starts editing at the grid's first non-fixed cell.
        /// </summary>
        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        /// <summary>
        /// Updates the contract lookup filter and the contact fields, and shows the debt only when
        /// txtTienNo is visible. Picking the stored customer again leaves the lines untouched. A
        /// different customer is recorded and its lines are deleted, except in DELETED mode.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            if (Loading) return;

            cboMaHopDong.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue);
            DataRow selectedRow = cboMaKH.SelectedRow;
            if (selectedRow == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = TalriRo.CoreCols.GetString(TalriRo.Cols.DiaChi, selectedRow);
                txtDienThoai.Text = TalriRo.CoreCols.GetString(TalriRo.Cols.DienThoai, selectedRow);
                cboMaTien.SelectedValue = TalriRo.Fields.ToText(selectedRow["MaTien"]);
                if (txtTienNo.Visible)
                {
                    txtTienNo.NumValue = LayTienDK();
                }
            }
            if (cboMaKH.SelectedValue != null && cboMaKH.SelectedValue.Equals(MaKhachHang))
                return;
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue))
                MaKhachHang = cboMaKH.SelectedValue;

            // Delete takes added rows out of the collection but leaves loaded rows in place,
            // marked Deleted. Stepping i back by one revisits the shifted slot, and the inner scan
            // moves i over the following rows that are already deleted, so the loop stops once i
            // reaches the last row.
            if (Mode != Status_Form.DELETED)
            {
                int lastIndex = dtItem.Rows.Count - 1;
                for (int i = 0; i <= lastIndex; i++)
                {
                    if (DataUtil.CanAccess(dtItem.Rows[i]))
                    {
                        dtItem.Rows[i].Delete();
                        i += -1;
                        if (dtItem.Rows.Count == 0)
                            break;

                        for (int j = i + 1; j <= dtItem.Rows.Count - 1 && !DataUtil.CanAccess(dtItem.Rows[j]); j++)
                        {
                            if (dtItem.Rows[j].RowState == DataRowState.Deleted | dtItem.Rows[j].RowState == DataRowState.Detached)
                                i = j;
                        }

                        if (i == dtItem.Rows.Count - 1)
                            break;
                    }
                }

                // Redraw is switched off while the grid is rebound and reformatted, and switched
                // on again afterwards.
                g.Redraw = false;
                g.DataSource = dtItem;
                FormatGrid();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Asks for the customer's opening payable balance, passing tomorrow's date as the cutoff.
        /// </summary>
        private double LayTienDK()
        {
            return PosCongNo.GetValueNoDK_PhaiTra(DateUtils.SqlValue(DateTime.Today.AddDays(1.0)), cboMaKH.SelectedValue);
        }

        /// <summary>
        /// In ALTER mode, a note naming the new payment form goes into the grid's GhiChu. On a new
        /// form with a counter, the form is normalised again, the counter switches between the cash
        /// and bank series, and LoadIDs reloads the codes to match.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (Mode == Status_Form.ALTER)
            {
                string text = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue;
                g.SetValue("GhiChu", text);
            }
            else if (IsNewForm && Counter != null)
            {
                strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";
                if (DbFuncs.IsTienMat(strHinhThuc))
                {
                    Counter = ModCounter.PhieuChiTien;
                }
                else
                {
                    Counter = ModCounter.PhieuChiNganHang;
                }

                Entity.LoadIDs();
            }
        }
    }
}
