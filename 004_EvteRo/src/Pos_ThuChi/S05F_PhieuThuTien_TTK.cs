/*
 * Records money received, by cash or by bank, as a voucher with a header of fields and a grid of
 * detail lines. The constructor picks the mode, opening a new voucher when no ID is given or when
 * copying and an existing one read-only otherwise, and picks the numbering counter from the
 * payment form. Grid edits and tax-rate changes recompute the subtotal, tax and total in the
 * bottom panel. On save, CheckDataBeforeSave validates, PrepareSaveData copies control values and
 * stamps each detail line, and Save writes the header and detail tables. Changing the payment form
 * on a new voucher swaps the counter and reloads the voucher number.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using C1.Win.C1FlexGrid;
using System.Data;

using PrineVo;
using PrineVo.Core;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using PrineVo.Reports;

using EvteRo.Lookup.Handlers;


#endregion

namespace EvteRo.Pos_ThuChi
{
    public class S05F_PhieuThuTien_TTK : SydaraChungTu
    {

        #region Private Fields
        /// <summary>
        /// Dinh nghia loai hinh Tien mat / Ngan hang
        /// </summary>
        private string
            strHinhThuc = "TM";

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Read-only totals in the bottom panel, filled only by TinhTongTien: the line subtotal,
        /// the tax on it and their sum.
        /// </summary>
        private PrineVo.SydaraNumber txtTongThanhToan;
        private PrineVo.SydaraNumber txtTienThue;
        private PrineVo.SydaraNumber txtTongTien;
        #endregion

        #region Constructors & Destructor
        /// <summary>
        /// HinhThuc is normalised to "TM" or "NH" through DbFuncs.IsTienMat, and the counter
        /// follows that choice. Any value that is not cash is treated as bank.
        /// </summary>
        public S05F_PhieuThuTien_TTK(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            g.AfterEdit += gTM_AfterEdit;
            strID1 = maPhieu;
            string HT = HinhThuc;
            IsCopy = copy;

            // An empty maPhieu or a copy request gives a new voucher. Any other ID opens that
            // voucher read-only.
            Mode = string.IsNullOrEmpty(maPhieu) || IsCopy
                ? Status_Form.NewMode
                : Status_Form.ReadOnly;

            /// for TM and NH
            strHinhThuc = DbFuncs.IsTienMat(HT) ? "TM" : "NH";

            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                Counter = ModCounter.PhieuThuTien;
            }
            else
            {
                Counter = ModCounter.PhieuThuNganHang;
            }

            g.aaColNotNull = "MaPhi";
            // The header and the detail lines load through these two stored procedures, and the
            // entity maps to S05T_ThuChiTien.
            entity.SqlGetInfo = "S05S_GetDataInfo_ThuTien";
            entity.SqlGetItem = "S05S_GetData_ThuTien_TM";
            entity.EntityType = EntityTableType.S05T_ThuChiTien;
        }
        #endregion

        #region Properties
        [FieldTLeft("HinhThuc", typeof (LookupHinhThucTT), Width = FieldWidth.Narrow)]
        public SydaraComboBox cboHinhThuc { get; set; }

        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Narrow)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("NguoiNop", Label = "Người nhận", Width = FieldWidth.Wide)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.Wide)]
        public TextEditor txtLyDo { get; set; }

        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Narrow)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Narrow)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Wide)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Wide)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Wide)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Tình trạng", Width = FieldWidth.Wide)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Wide)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRightReadOnly("MaNVLap", typeof (LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        #endregion

        #region Methods

        #region Hooks
        /// <summary>
        /// Lists the four panels that the FieldTLeft, FieldTRight, FieldBLeft and FieldBRight
        /// attributes on the properties above place their controls into.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.FieldTLeft,
                FieldCategory.FieldTRight,
                FieldCategory.FieldBLeft,
                FieldCategory.FieldBRight
            };
        }

        protected override List<ButtonEvent>
            GetToolbarButtons()
        {
            List<ButtonEvent> bts = base.GetToolbarButtons();

            return bts;
        }

        /// <summary>
        /// Grid rows are deleted by their MaPhi value.
        /// </summary>
        protected override string DeleteRowKeyColumn => "MaPhi";

        /// <summary>
        /// Keeps a running subtotal of the TongTien column, which TinhTongTien reads through
        /// g.GetSubTotal.
        /// </summary>
        protected override HashSet<string> SubTotalOns
        {
            get { return new HashSet<string> { "TongTien" }; }
        }

        /// <summary>
        /// Editing is refused whenever entity.CheckKhoaSo() returns true.
        /// </summary>
        protected override bool
            PreEdit()
        {
            return !entity.CheckKhoaSo();
        }

        /// <summary>
        /// A non-empty validation message shows a warning and stops the save. A new voucher also
        /// stops when CheckKhoaSo returns true. Otherwise the payer name is written straight from
        /// its text box into the header row before the base save steps run.
        /// </summary>
        protected override bool
            BeforeSave()
        {
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            CoreCols.SetValue(Cols.NguoiNop, dtInfo.Rows[0], txtNguoiNop.Text);

            return base.BeforeSave();
        }

        /// <summary>
        /// Deletes the voucher by its ID1 and number, passing DoClose along, unless CheckKhoaSo
        /// returns true.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;

            PosThuChis.DeletePhieuThu(entity.ID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Binds the customer, status and employee combos, the payer-name suggestions and the
        /// grid's combo editors. It then wires the handlers that refill contact details, recompute
        /// totals and react to a change of payment form.
        /// </summary>
        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupDoiTuong);

            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);

            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            txtNguoiNop.Visible = true;
            txtNguoiNop.BringToFront();

            g.RegisterComboEditor(Cols.MaPhi, "LookupChiPhi");
            g.RegisterComboEditor("BoPhan", "LookupBoPhan");
            g.RegisterComboEditor("MaHopDong", "LookupHopDong");
            g.RegisterComboEditor("MaDA", "LookupDuAn");

            txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;

            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;

        }

        /// <summary>
        /// Collects every failed check into one message, one line per failure ending in CRLF.
        /// iFocus remembers the first failing control, so a missing number together with an empty
        /// payment form gives two lines and focus on txtID2. An empty detail grid adds a line but
        /// moves no focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string msg = "";
            int iFocus = 0;

            if (txtID2.IsMissingID2)
            {
                msg += "Chưa nhập mã phiếu.\r\n";
                if (iFocus == 0) iFocus = 2;
            }
            string strMsg = "";
            if (!txtID2.IsValidNhapMa(ref strMsg))
            {
                msg += "Mã phiếu " + strMsg + "\r\n";
                if (iFocus == 0) iFocus = 2;
            }
            if (cboHinhThuc.IsEmpty)
            {
                msg += "Chưa chọn hình thức thanh toán.\r\n";
                if (iFocus == 0) iFocus = 3;
            }

            if (dtItem.Rows.Count == 0) msg = msg + "Chưa nhập chi tiết thu.\r\n";

            switch (iFocus)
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

        /// <summary>
        /// Copies the form's control values into the header row. It then stamps each detail row
        /// that DataUtil.CanAccess accepts with the voucher's ID1, ThuChi "Thu" and Huy 0, so every
        /// saved line belongs to this voucher as a receipt.
        /// </summary>
        private void GetDataForSave()
        {
            // Du lieu nhap vao form
            UIForms.GetDataFromControl(this, Entity.drInfo);

            // dong mac dinh
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    CoreCols.SetValue(Cols.ID1, dr, strID1);
                    CoreCols.SetValue(Cols.ThuChi, dr, "Thu");
                    CoreCols.SetValue(Cols.Huy, dr, 0);
                }
            }

            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Thu");

            // An empty currency falls back to ThamSoHeThong.DongTienNguyenTe. The exchange rate is
            // the currency combo's value name when PosThietLap.QLDaTienTe is on, and "1"
            // otherwise.
            if (cboMaTien.IsEmpty)
            {
                Entity.drInfo["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            // update tỷ giá
            Entity.drInfo["TyGia"] = (PosThietLap.QLDaTienTe) ? cboMaTien.aaValueName : "1";
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);
        }

        /// <summary>
        /// GetDataForSave runs first, so the header row already holds the form's values when
        /// LoaiPhieu, which NewMode sets to "TTK" on new vouchers, is read.
        /// </summary>
        protected override void PrepareSaveData()
        {
            GetDataForSave();
            // Its type is its kind (TCN, TTK, CTH …), by which the cash book's drill-down opens it.
            dtInfo.Rows[0]["LoaiCT"] = dtInfo.Rows[0]["LoaiPhieu"];
        }

        /// <summary>
        /// IDs are rechecked for duplicates against S05T_ThuChiTien before anything is written. The
        /// header, keyed on ID1, and then the detail lines, keyed on ID, are written through the
        /// same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            entity.ReloadIDsIfDuplicate(db, "S05T_ThuChiTien");
            db.ExecUpdate("S05T_ThuChiTien", "ID1", dtInfo);
            db.ExecUpdate("S05T_ThuChiTien_TM", "ID", dtItem);
        }

        /// <summary>
        /// Without project management (PosThietLap.IsQLDuAn false), the contract and project
        /// columns are hidden.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("");
            if (!PosThietLap.IsQLDuAn)
            {
                g.Column("MaHopDong").Display(false);
                g.Column("TenHD").Display(false);
                g.Column("MaDA").Display(false);
                g.Column("TenDA").Display(false);
            }
        }

        /// <summary>
        /// Runs after every grid edit and every tax-rate change. The total adds subtotal and tax as
        /// decimals, so 1,000,000 plus 100,000 tax shows 1,100,000.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.Text = Convert.ToString(g.GetSubTotal("TongTien"));
            if (!cboThueSuat.IsEmpty)
            {
                // Tax is computed while a rate is chosen, and is zero without one. The rate is a percentage, so a
                // subtotal of 1,000,000 at rate 10 gives 1,000,000 * 10 / 100 = 100,000.
                txtTienThue.NumValue = (txtTongTien.NumValue*Fields.ToDouble(cboThueSuat.aaValueName, 0))/100;
            }
            else
            {
                txtTienThue.NumValue = 0;
            }
            txtTongThanhToan.Text = Decimal.Add(txtTongTien.GetDecimal(), txtTienThue.GetDecimal()).ToString();
        }
        #endregion

        /// <summary>
        /// Builds the print data from copies of the header and detail tables, so the added name and
        /// amount-in-words columns stay off the form's own tables. The report reads them as
        /// "dtInfo" and "dtTienKH", and the layout is chosen by whether the payment form counts as
        /// cash.
        /// </summary>
        private void PrintBC()
        {
            var ds = new DataSet();
            DataTable dt = dtInfo.Copy();
            dt.TableName = "dtInfo";
            dt.AddColumn("TenKH");
            dt.AddColumn("TenNVLap");
            dt.AddColumn("TienChu");
            DataRow dr = dt.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            // The amount in words comes from the header's TongThanhToan value.
            dr["TienChu"] = DataUtil.TranslateToText(dr["TongThanhToan"]);

            DataTable dtDetail = dtItem.Copy();
            dtDetail.TableName = "dtTienKH";

            ds.Tables.Add(dt);
            ds.Tables.Add(dtDetail);

            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                frmReport.ShowReport(this, ds, "S05F_PhieuThuTien_TTK_TM");
            }
            else
            {
                frmReport.ShowReport(this, ds, "S05F_PhieuThuTien_TTK_NH");
            }
        }

        #region Vital Forms Modes
        /// <summary>
        /// Clears the customer and puts HinhThuc and LoaiPhieu "TTK" into the header row before
        /// SysList.Populate fills the controls, and it sets the date to now.
        /// </summary>
        protected override void
            NewMode()
        {
            cboMaKH.SelectedValue = "";
            entity.drInfo["HinhThuc"] = strHinhThuc;
            entity.drInfo["LoaiPhieu"] = "TTK";
            PrineVo.Core.DataFuncs.SysList.Populate(this);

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

        protected override void
            ReadOnlyMode()
        {
        }

        /// <summary>
        /// The customer combo is enabled only on a cash voucher.
        /// </summary>
        protected override void
            EditMode()
        {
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

        /// <summary>
        /// Whatever IsEnable is, the number, creator and total boxes stay locked. The print
        /// template follows the current payment form with the same two names PrintBC uses.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            txtID2.AllowEdit = false;
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuThuTien_TTK_TM" : "S05F_PhieuThuTien_TTK_NH";
        }
        #endregion

        private void gTM_AfterEdit(object sender, FlatEditEventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the payer name jumps into the first grid cell. Other keys are ignored.
        /// </summary>
        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            g.StartEditFirstCell();
        }

        /// <summary>
        /// Address and phone are filled from the chosen customer's row only on a new voucher, so
        /// opening or editing an existing one keeps its saved values.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            // Luu bien check status Form
            if (!entity.IsNewMode) return;

            DataRow dr = cboMaKH.SelectedRow;
            if (dr != null)
            {
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
            }
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// In edit mode, a change is only noted in the grid's GhiChu column. On a new form, once
        /// Counter is set, the payment form chooses the cash or bank counter and a fresh voucher
        /// number is loaded and shown.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (Mode == PrineVo.Status_Form.EditMode)
            {
                var ghiChu = $"Đổi loại hình thanh toán {cboHinhThuc.SelectedValue}";
                g.SetValue("GhiChu", ghiChu);
            }
            else if (IsNewForm && Counter != null)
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
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container only when disposing is true, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Creates the three total boxes, read-only and anchored bottom-right in the bottom panel,
        /// and sizes the inherited panels, tabs and grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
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
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Size = new System.Drawing.Size(1233, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienThue, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 173);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 456);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 414);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 414);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1229, 1);
            // 
            // g
            // 
            this.g.Location = new System.Drawing.Point(1, 2);
            this.g.Size = new System.Drawing.Size(1222, 414);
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
            this.txtTongThanhToan.FormatType = PrineVo.AdaTxtFormat.VinMoney;
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new System.Drawing.Point(952, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 26);
            this.txtTongThanhToan.TabIndex = 166;
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienThue.aaLabelWidth = 80;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.FormatType = PrineVo.AdaTxtFormat.VinMoney;
            this.txtTienThue.Label = "Tiền thuế";
            this.txtTienThue.Location = new System.Drawing.Point(735, 5);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(217, 26);
            this.txtTienThue.TabIndex = 165;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 80;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.VinMoney;
            this.txtTongTien.Label = "Tiền thu";
            this.txtTongTien.Location = new System.Drawing.Point(496, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(238, 26);
            this.txtTongTien.TabIndex = 164;
            // 
            // S05F_PhieuThuTien_TTK
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S05F_PhieuThuTien_TTK";
            this.Text = "S05F_PhieuThuTien_TTK";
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
    }
}
