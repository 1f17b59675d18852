/*
 * Edits, saves, deletes and prints a single payment-out ("Chi") voucher to a customer or supplier,
 * as cash or bank transfer, on top of the SydaraChungTu voucher base form. The constructor picks
 * cash or bank numbering and sets the stored procedures and entity table. Saving runs in order:
 * BeforeSave checks the inputs, copies controls into dtInfo row 0 and dtItem row 0, and fills item
 * defaults in GetDataForSave; then PrepareSaveData sets currency and type; then Save writes both
 * tables. Both tables hold exactly one working row, which the customer, voucher-type and
 * payment-method handlers keep rewriting. Callers can prefill the form with FromLenhDieuXe, with
 * LoadThongTinFromQuyetToanVC, or through DoOnLoad, which runs last in NewMode.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_ThuChi
{
    // CHI TRẢ TIỀN NHÀ CUNG CẤP
    public class S05F_PhieuChiTien_CTH : SydaraChungTu
    {
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Khách hàng", Width = FieldWidth.x2)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("NguoiNop", Label = "Người nộp", Width = FieldWidth.x2)]
        public TextEditor txtNguoiNop { get; set; }
        [FieldTLeft("TongTien", Label = "Tiền chi", Width = FieldWidth.x2)]
        public SydaraNumber txtTongTien { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.x2)]
        public TextEditor txtDienThoai { get; set; }
        [FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.x3)]
        public TextEditor txtLyDo { get; set; }
        [FieldTLeft("GhiChu", Label = "Ghi chú", Width = FieldWidth.x3)]
        public TextEditor txtGhiChu { get; set; }
        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.x3)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.x3)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTRight("HinhThuc", typeof(LookupHinhThucTT), Label = "Hình thức", Width = FieldWidth.x3)]
        public SydaraComboBox cboHinhThuc { get; set; }
        [FieldTRight("LoaiPhieu", typeof(LookupLoaiPhieuChi), Label = "Loại phiếu", Width = FieldWidth.x3)]
        public SydaraComboBox cboLoaiPhieu { get; set; }
        [FieldTRight("MaNV", Label = "NV chi tiền", Width = FieldWidth.x3)]
        public SydaraComboBox cboMaNV { get; set; }
        protected override FormControlLayoutMode ControlLayoutMode => FormControlLayoutMode.TwoSides;

        /// <summary>
        /// Always "TM" (cash) or "NH" (bank). It decides the voucher counter, whether the customer
        /// stays editable in EditMode, and, through the combo, which print template is used.
        /// </summary>
        private string strHinhThuc = "TM";
        /// <summary>
        /// The customer handler returns early when the selection equals this value, so the item row
        /// and debt are not rebuilt for the same customer.
        /// </summary>
        public string MaKhachHang = "";
        public string MaHoaDon = "";
        /// <summary>
        /// Written to the header row as ID1Ref on save, but only when not empty, so an empty value
        /// never clears an existing reference.
        /// </summary>
        public string ID1Ref = "";
        public string MaNVKD = "";
        public double TongTienThu = 0;
        private bool Loading = false;
        public PTMode PTMode = PTMode.Normal;
        /// <summary>
        /// Default text used for both the reason and the note when the user leaves them blank at
        /// save time.
        /// </summary>
        private string lydo = "Chi trả nhà cung cấp";
        /// <summary>
        /// Invoked at the end of NewMode, after all defaults are set, so a caller's values override
        /// those defaults rather than being overwritten by them.
        /// </summary>
        public Action<S05F_PhieuChiTien_CTH> DoOnLoad;

        private System.ComponentModel.IContainer components = null;
        private TextEditor txtDiaChi;
        public TextEditor txtMaCNBP;
        public SydaraComboBox cboMaNVLap;
        public TextEditor txtField3;
        public TextEditor txtField2;
        public TextEditor txtField1;
        public TextEditor txtLoaiCT;
        public TextEditor txtID1;
        public AdaCheckBox chkKhoaSo;
        public SydaraComboBox cboTrangThaiCT;
        public DateEditor dtpNgayHT;
        private SydaraNumber txtTienNo;
        private SydaraNumber txtTongThanhToan;
        public SydaraComboBox cboMaDA;
        public SydaraComboBox cboMaHopDong;
        private SydaraComboBox cboMaTien;

        /// <summary>
        /// An empty maPhieu or copy = true opens a new voucher; otherwise the existing voucher
        /// maPhieu is reopened. Any HinhThuc that DbFuncs.IsTienMat does not accept becomes "NH",
        /// so for example "NH" selects the bank counter PhieuChiNganHang.
        /// </summary>
        public S05F_PhieuChiTien_CTH(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            this.g.StartEdit += new EventHandler<FlatEditEventArgs>(this.gKH_StartEdit);
            this.g.AfterEdit += new EventHandler<FlatEditEventArgs>(this.gKH_AfterEdit);
            strID1 = maPhieu;
            string strTypeCounter = HinhThuc;
            this.IsCopy = copy;
            this.Mode = string.IsNullOrEmpty(maPhieu) || IsCopy ? Status_Form.NewMode : Status_Form.EditAgain;
            strHinhThuc = DbFuncs.IsTienMat(strTypeCounter) ? "TM" : "NH";
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                this.Counter = ModCounter.PhieuChiTien;
            }
            else
            {
                this.Counter = ModCounter.PhieuChiNganHang;
            }
            // The line grid and the info tab are hidden, because this voucher keeps its single
            // item row in dtItem behind the header fields.
            this.g.Visible = false;
            this.tabFormInfo.TabPages.Remove(this.tabPageInfo);
            this.tabFormInfo.Visible = false;
            this.SetImportVisible(false);
            this.SetDeleteRowButtonVisible(false);
            // These procedure names are what the entity uses to load the header (dtInfo) and the
            // item rows (dtItem).
            this.entity.SqlGetInfo = "S05S_GetDataInfo_ChiTien";
            this.entity.SqlGetItem = "S05S_GetData_ChiTien_KH";
            this.Entity.EntityType = PrineVo.EntityTableType.S05T_ThuChiTien;
            this.entity.RetryDeadlockOnSave = true;
        }

        protected override MetroFramework.Controls.MetroTabPage DefaultActiveTab()
        {
            return tabPageMore;
        }

        private void S05F_PhieuThuTien_Load(object sender, EventArgs e)
        {

        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        /// <summary>
        /// Returns false, without saving, when a new voucher falls in a locked period or a
        /// validation message exists. The message is shown as a warning and CheckDataBeforeSave has
        /// already moved focus.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (this.IsNewForm && entity.CheckKhoaSo())
                return false;

            string MsgResult = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(MsgResult))
            {
                Msg.Warning(MsgResult);
                return false;
            }

            // Control values go into the header row first. The explicit sets below then overwrite
            // specific columns, and NguoiNop is set again from the text box.
            UIForms.GetDataFromControl(this, dtInfo.Rows[0]);
            CoreCols.SetValue(Cols.NguoiNop, dtInfo.Rows[0], txtNguoiNop.Text);
            // Writes into dtItem row 0 without creating it, so a row must already exist; NewMode
            // adds one. The saved amount is the read-only total, which TinhTongTien keeps equal to
            // the entered amount.
            CoreCols.SetValue("TongTien", dtItem.Rows[0], txtTongThanhToan.NumValue);
            CoreCols.SetValue("GhiChu", dtItem.Rows[0], txtGhiChu.Text);
            CoreCols.SetValue("Huy", dtItem.Rows[0], 0);

            GetDataForSave();
            return base.BeforeSave();
        }

        /// <summary>
        /// F5 deletes the voucher unless its period is locked; the callback closes the form once
        /// the delete completes.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;

            PosThuChis.DeletePhieuChi(strID1, txtID2.Text, () => DoClose());
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Wires the customer, payment-method and voucher-type handlers and the Enter-key chain
        /// (payer → amount → note), and binds lookups for project, contract and currency. The
        /// payment-method combo is set only for cash, which leaves bank forms on the combo's own
        /// value.
        /// </summary>
        protected override void Setupform()
        {
            this.cboMaKH.aaItemChanged += new EventHandler(this.cboMaKH_aaItemSelected);
            this.cboMaDA.LookupKey = typeof(LookupDuAn);
            this.cboMaHopDong.LookupKey = typeof(LookupHopDong);
            this.cboMaTien.LookupKey = typeof(LookupTyGia);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            this.cboHinhThuc.aaItemChanged += new EventHandler(this.cboHinhThuc_aaItemChanged);

            txtTongTien.aaTextChanged += txtTongTien_aaTextChanged;

            this.txtTongTien.KeyDown += new KeyEventHandler(this.txtTongTien_KeyDown);

            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboHinhThuc.SelectedValue = strHinhThuc;
            }

            this.txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            this.txtNguoiNop.aaKeyDown += new aaKeyDownHandler(this.txtNguoiNop_aaKeyDown);
            this.txtNguoiNop.Visible = true;
            this.cboLoaiPhieu.aaItemChanged += new EventHandler(this.cboLoaiPhieu_aaItemChanged);

            ToolTip1.SetToolTip(this.cboLoaiPhieu, "CTH : Chi trả công nợ cho nhà cung cấp ( Cấn công nợ với khách hàng)\r\nCTK : Chi các khoản chi phí của doanh nghiệp\r\nCCN : Chi tiền cho NCC theo từng hóa đơn ( Cấn công nợ trên từng hóa đơn của khách)");
        }

        private void SetDataControl()
        {
            UIForms.SetRowToControl(this, dtInfo.Rows[0]);
            txtNguoiNop.Text = CoreCols.GetString(Cols.NguoiNop, base.Entity.drInfo);
            txtTongTien.NumValue = CoreCols.GetDouble("TongTien", dtItem.Rows[0]);
            txtGhiChu.Text = CoreCols.GetString("GhiChu", dtItem.Rows[0]);
        }

        /// <summary>
        /// Ignores IsEnable. The creator, opening debt and total are always locked, and the print
        /// template follows the current payment method, for example the cash template when
        /// IsTienMat accepts it.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            this.txtTienNo.AllowEdit = false;
            this.txtTongThanhToan.AllowEdit = false;
            this.ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuChiTien_Mat" : "S05F_PhieuChiTien_NH";
        }

        /// <summary>
        /// Collects every failing check into one message, one line per problem, and focuses only
        /// the first failing control in check order. For example, with a voucher type set, the
        /// voucher number missing and no customer chosen, locFocus becomes 2, txtID2 gets focus,
        /// and two lines are returned. Returns an empty string when every check passes.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string msg = "";
            int locFocus = 0;
            if (this.cboLoaiPhieu.IsEmpty)
            {
                msg = "Chưa chọn loại phiếu.\r\n";
                if (locFocus == 0) locFocus = 1;
            }
            if (this.txtID2.IsMissingID2)
            {
                msg += "Chưa nhập mã phiếu.\r\n";
                if (locFocus == 0) locFocus = 2;
            }
            string s = "";
            // Reports s, the text filled in by IsValidNhapMa, after "Mã phiếu" when the entered
            // number is rejected; this can add a second line besides the missing-number line.
            if (!this.txtID2.IsValidNhapMa(ref s))
            {
                msg += "Mã phiếu " + s + "\r\n";
                if (locFocus == 0) locFocus = 2;
            }

            if (this.cboHinhThuc.IsEmpty)
            {
                msg += "Chưa chọn hình thức thanh toán.\r\n";
                if (locFocus == 0) locFocus = 3;
            }
            if (this.cboMaKH.IsEmpty)
            {
                msg += "Chưa chọn khách hàng.\r\n";
                if (locFocus == 0) locFocus = 5;
            }

            // A zero or negative amount is reported, and it does not move focus.
            if (this.txtTongTien.NumValue <= 0) msg += "Chưa nhập tiền thu.\r\n";

            if (this.dtpNgayHT.IsEmpty)
            {
                msg += "Ngày HT không được để trống.\r\n";
                if (locFocus == 0) locFocus = 6;
            }
            switch (locFocus)
            {
                case 1:
                    cboLoaiPhieu.Focus();
                    break;
                case 2:
                    txtID2.Focus();
                    break;
                case 3:
                    cboHinhThuc.Focus();
                    break;
                case 4:
                    cboMaNVLap.Focus();
                    break;
                case 5:
                    cboMaKH.Focus();
                    break;
                case 6:
                    dtpNgayHT.Focus();
                    break;
                default:
                    break;
            }
            return msg;
        }

        /// <summary>
        /// Fills blank reason and note with the default text, then makes sure dtItem has row 0 and
        /// stamps it as a non-cancelled "Chi" line for this voucher and customer. Fields set in the
        /// creation branch are set again below, so the later values decide what is saved.
        /// </summary>
        private void GetDataForSave()
        {
            if (StringUtils.IsNullOrEmpty(txtLyDo.Text)) txtLyDo.Text = lydo;
            if (StringUtils.IsNullOrEmpty(txtGhiChu.Text)) txtGhiChu.Text = lydo;

            // Create ttItem
            if (this.Entity.dtItem.Rows.Count == 0)
            {
                this.Entity.dtItem.Rows.Add();

                DataRow drItemNew = this.entity.dtItem.Rows[0];
                CoreCols.SetValue(Cols.ID1, drItemNew, strID1);
                CoreCols.SetValue(Cols.ThuChi, drItemNew, "Chi");
                CoreCols.SetValue(Cols.Huy, drItemNew, 0);

                CoreCols.SetValue("TongTien", drItemNew, txtTongThanhToan.NumValue);

                CoreCols.SetValue("GhiChu", drItemNew, txtGhiChu.Text);
                CoreCols.SetValue("MaKH", drItemNew, cboMaKH.SelectedValue);
                CoreCols.SetValue("Field2", drItemNew, txtField2.Text);
                CoreCols.SetValue("Field3", drItemNew, txtField3.Text);
            }

            // These sets run for new and existing rows alike, so after any edit the item row
            // matches the current customer, total and Field2/Field3 texts.
            DataRow drItem = this.Entity.dtItem.Rows[0];
            CoreCols.SetValue(Cols.ID1, drItem, strID1);
            CoreCols.SetValue(Cols.ThuChi, drItem, "Chi");
            CoreCols.SetValue(Cols.Huy, drItem, 0);

            CoreCols.SetValue(Cols.MaKH, drItem, cboMaKH.SelectedValue);
            CoreCols.SetValue("TongTien", drItem, txtTongThanhToan.NumValue);
            CoreCols.SetValue("LaThuCoc", drItem, false);
            CoreCols.SetValue("MaKH", drItem, cboMaKH.SelectedValue);
            CoreCols.SetValue("Field2", drItem, txtField2.Text);
            CoreCols.SetValue("Field3", drItem, txtField3.Text);

            // The header is also marked as payment-out and not cancelled, matching the item row.
            CoreCols.SetValue(Cols.ThuChi, entity.drInfo, "Chi");
            CoreCols.SetValue(Cols.Huy, entity.drInfo, 0);
            if (!string.IsNullOrEmpty(ID1Ref))
            {
                CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, ID1Ref);
            }
        }

        /// <summary>
        /// An empty currency falls back to the system's base currency. The exchange rate is the
        /// currency combo's value name only when multi-currency management is on, and "1"
        /// otherwise.
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (this.cboMaTien.IsEmpty)
            {
                this.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            this.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // Its type is its kind (TCN, TTK, CTH …), by which the cash book's drill-down opens it.
            dtInfo.Rows[0]["LoaiCT"] = dtInfo.Rows[0]["LoaiPhieu"];
        }

        /// <summary>
        /// Header table first, then item table, both with the same executor passed in by the base
        /// form.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            db.UpdateTableByKey("select * from S05T_ThuChiTien", dtInfo);
            db.UpdateTableByKey("select * from S05T_ThuChiTien_KH", dtItem);
        }

        protected override void FormatGrid()
        {

        }

        /// <summary>
        /// Keeps the read-only total equal to the entered amount; txtTongTien's text-changed
        /// handler calls this on every edit.
        /// </summary>
        protected override void TinhTongTien()
        {
            this.txtTongThanhToan.NumValue = this.txtTongTien.NumValue;
        }

        /// <summary>
        /// Skipped while Loading is set. After the optional reset, the project, contract and
        /// opening-debt controls are shown and the customer handler reruns, so the fresh item row
        /// gets the customer data and the debt is refreshed.
        /// </summary>
        public void Changed_LoaiPhieu()
        {
            if (Loading)
            {
                return;
            }
            // Item rows are reset to one blank row only for a fresh, non-copied voucher in normal mode.
            if (ShouldClear)
            {
                dtItem.Rows.Clear();
                dtItem.Rows.Add();
            }

            bool newValue = true;
            this.cboMaDA.Visible = newValue;
            this.cboMaHopDong.Visible = newValue;
            this.txtTienNo.Visible = newValue;

            this.cboMaKH_aaItemSelected(null, null);

            if (this.Mode == Status_Form.NewMode)
                this.FormatGrid();
        }

        /// <summary>
        /// Builds a print DataSet from copies of both tables, so the added name and amount-in-words
        /// columns never reach the form's own tables. The tables are named dtInfo and dtTienKH for
        /// the report, and the cash or bank report is chosen from the payment method.
        /// </summary>
        private void PrintBC()
        {
            DataSet dsprint = new DataSet();

            DataTable dtInfo = this.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";

            DataUtil.AddColumn(dtInfo, "TenKH");
            DataUtil.AddColumn(dtInfo, "TenNVLap");
            DataUtil.AddColumn(dtInfo, "TienChu");
            DataRow drInfo = dtInfo.Rows[0];
            drInfo["TenKH"] = this.cboMaKH.aaValueName;
            drInfo["TenNVLap"] = this.cboMaNVLap.aaValueName;
            // The amount in words is derived from the header's TongThanhToan column, not from the
            // text box.
            drInfo["TienChu"] = DataUtil.TranslateToText(drInfo["TongThanhToan"]);

            DataTable dtTienKH = this.dtItem.Copy();
            dtTienKH.TableName = "dtTienKH";

            dsprint.Tables.Add(dtInfo);
            dsprint.Tables.Add(dtTienKH);
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                ShowReport(this, dsprint, "S05F_PhieuChiTien_Mat");
            }
            else
            {
                ShowReport(this, dsprint, "S05F_PhieuChiTien_NH");
            }
        }

        /// <summary>
        /// Prefills an advance payment to a driver from a dispatch order row; a null row leaves the
        /// form unchanged. Both amounts take TongTamUng, the reason and note quote the order's ID2,
        /// and the driver becomes the customer.
        /// </summary>
        public void FromLenhDieuXe(System.Data.DataRow drRefInfo)
        {
            if (drRefInfo == null)
                return;

            this.txtTongTien.NumValue = CoreCols.GetDouble("TongTamUng", drRefInfo);
            this.txtTongThanhToan.NumValue = CoreCols.GetDouble("TongTamUng", drRefInfo);
            this.txtLyDo.Text = "Chi tạm ứng cho tài xế từ lệnh điều xe [" + CoreCols.GetString(Cols.ID2, drRefInfo) + "]";
            this.txtGhiChu.Text = "Chi tạm ứng cho tài xế từ lệnh điều xe [" + CoreCols.GetString(Cols.ID2, drRefInfo) + "]";
            this.cboMaKH.SelectedValue = CoreCols.GetString("TaiXe", drRefInfo);

            // Links this voucher to the source order through the entity's IDRefs, using the
            // dispatch-order counter code as the source kind.
            this.Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem
            {
                FromID1 = CoreCols.GetString(Cols.ID1, drRefInfo),
                FromID2 = CoreCols.GetString(Cols.ID2, drRefInfo),
                FromLoai = ModCounter.LenhDieuXe.MaCounter,
                GhiChu = ""
            });
        }

        /// <summary>
        /// Prefills a refund from a transport settlement: customer makh, voucher type "CTH", and
        /// the refund amount. With a reference row, the header gets the reference IDs, vehicle,
        /// Field1–3 and a reason built from the row. Item row 0 must already exist, because it is
        /// written without being created.
        /// </summary>
        public void LoadThongTinFromQuyetToanVC(string makh, DataRow drRefInfo, double TienHoanUng)
        {

            this.cboMaKH.SelectedValue = makh;
            this.cboLoaiPhieu.SelectedValue = "CTH";
            this.TongTienThu = TienHoanUng;

            if (drRefInfo != null)
            {
                CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.ID1, drRefInfo));
                CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, CoreCols.GetString(Cols.ID2, drRefInfo));
                CoreCols.SetValue("MaXe", entity.drInfo, CoreCols.GetString(Cols.SoXe, drRefInfo));

                // This local lydo hides the class's default-reason field within this method.
                string lydo = "Chi tiền hoàn ứng LĐX [" + CoreCols.GetString(Cols.ID2Ref, drRefInfo) + "], QTVC : [" + CoreCols.GetString(Cols.ID2, drRefInfo) + "]";
                CoreCols.SetValue("LyDo", entity.drInfo, lydo);
                this.txtLyDo.Text = lydo;

                this.txtTongThanhToan.NumValue = TienHoanUng;
                this.txtTongTien.NumValue = TienHoanUng;

                CoreCols.SetValue("Field1", entity.drInfo, CoreCols.GetString(Cols.ID1, drRefInfo));
                CoreCols.SetValue("Field2", entity.drInfo, CoreCols.GetString(Cols.ID2, drRefInfo));
                CoreCols.SetValue("Field3", entity.drInfo, CoreCols.GetString(Cols.SoXe, drRefInfo));
            }

            DataRow drNew = this.dtItem.Rows[0];
            drNew["ID1"] = this.strID1;
            drNew[Cols.ThuChi] = "Chi";
            drNew["MaKH"] = this.MaKhachHang;
            drNew["TenKH"] = cboMaKH.aaValueName;
            drNew["TongTien"] = TienHoanUng;
            drNew[Cols.Huy] = 0;

            drNew["Field1"] = CoreCols.GetString(Cols.ID1, drRefInfo);
            drNew["Field2"] = CoreCols.GetString(Cols.ID2, drRefInfo);
            drNew["Field3"] = CoreCols.GetString(Cols.SoXe, drRefInfo);
        }


        /// <summary>
        /// Retrieves a list of field categories to be displayed or processed.
        /// </summary>
        /// <returns>A list of <see cref="FieldCategory"/> values representing the categories of fields.</returns>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.TLeft,
                FieldCategory.TRight
            };
        }

        /// <summary>
        /// Clears the customer and adds the single item row that later handlers and BeforeSave
        /// write into. It then sets the creator, branch, today's dates, the first payment method
        /// and type "CTH" before DoOnLoad.
        /// </summary>
        protected override void NewMode()
        {
            this.cboMaKH.SelectedValue = "";
            dtItem.Rows.Add();
            this.cboMaKH.Focus();
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            this.txtMaCNBP.Text = CurrentUser.MaCNBP;
            PrineVo.Core.DataFuncs.SysList.Populate(this);

            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;

            this.cboHinhThuc.SelectFirstItem();
            this.cboLoaiPhieu.SelectedValue = "CTH";
            DoOnLoad?.Invoke(this);
        }

        /// <summary>
        /// Loads the stored header and item values into the controls, then locks the voucher
        /// number.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            ((BaseEditor)this.txtID2).AllowEdit = false;
        }

        /// <summary>
        /// The voucher number and type are locked once a voucher exists; the customer stays
        /// editable only for cash vouchers.
        /// </summary>
        protected override void EditMode()
        {
            ((BaseEditor)this.txtID2).AllowEdit = false;
            this.dtpNgayLap.Focus();
            cboLoaiPhieu.Enabled = false;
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
        /// True only for a fresh, non-copied voucher in normal mode.
        /// </summary>
        private bool ShouldClear
        {
            get
            {
                return PTMode == PTMode.Normal && Mode == Status_Form.NewMode && !IsCopy;
            }
        }

        /// <summary>
        /// In EditMode the change is logged by appending to the item note (earlier notes are kept)
        /// and written to Field2; the type-dependent refresh then runs in every mode.
        /// </summary>
        private void cboLoaiPhieu_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Mode == Status_Form.EditMode)
            {
                string strLyDo = "Đổi loại phiếu " + this.cboLoaiPhieu.SelectedValue.ToString();
                dtItem.Rows[0]["GhiChu"] = CoreCols.GetString("GhiChu", dtItem.Rows[0]) + strLyDo;
                this.txtField2.Text = strLyDo;
            }
            this.Changed_LoaiPhieu();
        }

        private void gKH_AfterEdit(object sender, FlatEditEventArgs e)
        {
        }

        private void gKH_StartEdit(object sender, FlatEditEventArgs e)
        {
        }

        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            txtTongTien.Focus();
        }

        /// <summary>
        /// Skips work while Loading is set or when the selection equals MaKhachHang. It
        /// re-parameters the contract lookup with the customer, then clears or fills address and
        /// phone. Unless PTMode is ReadOnly, it rewrites item row 0 with this voucher's ID, "Chi",
        /// the customer code and name, and Huy 0. Focus always ends on the amount.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            if (Loading)
            {
                return;
            }

            if (this.cboMaKH.SelectedValue != null && this.cboMaKH.SelectedValue.Equals(MaKhachHang))
            {
                return;
            }
            this.cboMaHopDong.AddParams("@MaKH", SqlDbType.NVarChar, this.cboMaKH.SelectedValue);
            DataRow drKH = this.cboMaKH.SelectedRow;
            if (drKH == null)
            {
                this.txtDiaChi.Text = "";
                this.txtDienThoai.Text = "";

            }
            else
            {
                if (this.PTMode != PTMode.ReadOnly)
                {
                    this.txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drKH);
                    this.txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drKH);
                    string strTenKH = CoreCols.GetString(Cols.Name, drKH);
                    DataRow drInfo = DataUtil.FirstRow(this.dtItem);
                    drInfo["ID1"] = this.strID1;
                    drInfo[Cols.ThuChi] = "Chi";
                    drInfo["MaKH"] = cboMaKH.SelectedValue; ;
                    drInfo["TenKH"] = strTenKH;
                    drInfo[Cols.Huy] = 0;
                }
                // The opening payable debt is looked up only when its box is visible, which
                // Changed_LoaiPhieu ensures.
                if (this.txtTienNo.Visible)
                {
                    txtTienNo.NumValue = LayTienDK();
                }
            }
            this.txtTongTien.Focus();
        }

        /// <summary>
        /// Asks for the customer's opening payable balance, passing tomorrow's date (today plus one
        /// day) as the SQL date value.
        /// </summary>
        private double LayTienDK()
        {
            return PosCongNo.GetValueNoDK_PhaiTra(DateUtils.SqlValue(DateTime.Today.AddDays(1)), cboMaKH.SelectedValue);
        }

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void cboMaHopDong_aaItemChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// In EditMode the change replaces the item note, Field3 and the note box with one logged
        /// line. For a new form with a counter, it switches between the cash and bank counters and
        /// reloads IDs, so the suggested voucher number follows the chosen sequence.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Mode == Status_Form.EditMode)
            {
                string strLyDo = "Đổi loại hình thanh toán " + this.cboHinhThuc.SelectedValue.ToString();
                this.dtItem.Rows[0]["GhiChu"] = strLyDo;
                this.txtField3.Text = strLyDo;
                this.txtGhiChu.Text = strLyDo;
            }
            else if (this.IsNewForm && Counter != null)
            {
                strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";
                if (DbFuncs.IsTienMat(strHinhThuc))
                {
                    this.Counter = ModCounter.PhieuChiTien;
                }
                else
                {
                    this.Counter = ModCounter.PhieuChiNganHang;
                }

                entity.LoadIDs();
            }
        }

        private void tabPageMore_Click(object sender, EventArgs e)
        {

        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void txtTongTien_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            txtGhiChu.Focus();
        }

        /// <summary>
        /// Disposes the designer container, when one exists, before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls not declared by field attributes: the hidden-field editors, date
        /// and status on tabPageMore, plus the read-only opening-debt and total boxes in the bottom
        /// panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtDiaChi = new TextEditor();
            this.txtMaCNBP = new TextEditor();
            this.cboMaNVLap = new SydaraComboBox();
            this.txtField3 = new TextEditor();
            this.txtField2 = new TextEditor();
            this.txtField1 = new TextEditor();
            this.txtLoaiCT = new TextEditor();
            this.txtID1 = new TextEditor();
            this.chkKhoaSo = new AdaCheckBox();
            this.cboTrangThaiCT = new SydaraComboBox();
            this.dtpNgayHT = new DateEditor();
            this.txtTienNo = new SydaraNumber();
            this.txtTongThanhToan = new SydaraNumber();
            this.cboMaDA = new SydaraComboBox();
            this.cboMaHopDong = new SydaraComboBox();
            this.cboMaTien = new SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // pnlBottom
            this.pnlBottom.Controls.Add(this.txtTienNo);
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Location = new Point(2, 636);
            this.pnlBottom.Size = new Size(1233, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienNo, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // tabFormInfo
            this.tabFormInfo.Location = new Point(2, 232);
            this.tabFormInfo.Size = new Size(1233, 396);
            // tabPageInfo
            this.tabPageInfo.Location = new Point(4, 38);
            this.tabPageInfo.Size = new Size(1225, 354);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // tabPageMore
            this.tabPageMore.Controls.Add(this.cboMaTien);
            this.tabPageMore.Controls.Add(this.cboMaHopDong);
            this.tabPageMore.Controls.Add(this.cboMaDA);
            this.tabPageMore.Controls.Add(this.txtDiaChi);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtField3);
            this.tabPageMore.Controls.Add(this.txtField2);
            this.tabPageMore.Controls.Add(this.txtField1);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.txtID1);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Size = new Size(1225, 354);
            this.tabPageMore.Click += new EventHandler(this.tabPageMore_Click);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayHT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboTrangThaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.chkKhoaSo, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID1, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtLoaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtField1, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtField2, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtField3, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtMaCNBP, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtDiaChi, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaDA, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaHopDong, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaTien, 0);
            // lbllinebottom
            this.lbllinebottom.Size = new Size(1229, 1);
            // g
            this.g.Size = new Size(1227, 357);
            // txtDiaChi
            this.txtDiaChi.aaForeColor = Color.Black;
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.aaMultiline = false;
            this.txtDiaChi.aaTextAlign = HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtDiaChi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = Color.Transparent;
            this.txtDiaChi.CharacterCasing = CharacterCasing.Normal;
            this.txtDiaChi.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new Point(9, 163);
            this.txtDiaChi.MaxLength = 0;
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.Size = new Size(768, 25);
            this.txtDiaChi.TabIndex = 262;
            // txtMaCNBP
            this.txtMaCNBP.aaForeColor = Color.Gray;
            this.txtMaCNBP.aaMultiline = false;
            this.txtMaCNBP.aaTextAlign = HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtMaCNBP.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = Color.Transparent;
            this.txtMaCNBP.CharacterCasing = CharacterCasing.Normal;
            this.txtMaCNBP.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new Point(956, 148);
            this.txtMaCNBP.MaxLength = 0;
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new Size(263, 25);
            this.txtMaCNBP.TabIndex = 202;
            // cboMaNVLap
            this.cboMaNVLap.aaCodeWidth = 150;
            this.cboMaNVLap.aaLabel = "NVLP";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NVLP";
            this.cboMaNVLap.Location = new Point(8, 188);
            this.cboMaNVLap.Margin = new Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new Size(769, 25);
            this.cboMaNVLap.TabIndex = 201;
            // txtField3
            this.txtField3.aaForeColor = Color.Black;
            this.txtField3.aaLabelWidth = 120;
            this.txtField3.aaMultiline = false;
            this.txtField3.aaTextAlign = HorizontalAlignment.Left;
            this.txtField3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtField3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtField3.BackColor = Color.Transparent;
            this.txtField3.CharacterCasing = CharacterCasing.Normal;
            this.txtField3.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtField3.Label = "Field3";
            this.txtField3.Location = new Point(9, 138);
            this.txtField3.MaxLength = 0;
            this.txtField3.Name = "txtField3";
            this.txtField3.Size = new Size(768, 25);
            this.txtField3.TabIndex = 198;
            // txtField2
            this.txtField2.aaForeColor = Color.Black;
            this.txtField2.aaLabelWidth = 120;
            this.txtField2.aaMultiline = false;
            this.txtField2.aaTextAlign = HorizontalAlignment.Left;
            this.txtField2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtField2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtField2.BackColor = Color.Transparent;
            this.txtField2.CharacterCasing = CharacterCasing.Normal;
            this.txtField2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtField2.Label = "Field2";
            this.txtField2.Location = new Point(9, 111);
            this.txtField2.MaxLength = 0;
            this.txtField2.Name = "txtField2";
            this.txtField2.Size = new Size(768, 25);
            this.txtField2.TabIndex = 199;
            // txtField1
            this.txtField1.aaForeColor = Color.Black;
            this.txtField1.aaLabelWidth = 120;
            this.txtField1.aaMultiline = false;
            this.txtField1.aaTextAlign = HorizontalAlignment.Left;
            this.txtField1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtField1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtField1.BackColor = Color.Transparent;
            this.txtField1.CharacterCasing = CharacterCasing.Normal;
            this.txtField1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtField1.Label = "Field1";
            this.txtField1.Location = new Point(9, 85);
            this.txtField1.MaxLength = 0;
            this.txtField1.Name = "txtField1";
            this.txtField1.Size = new Size(768, 25);
            this.txtField1.TabIndex = 200;
            // txtLoaiCT
            this.txtLoaiCT.aaForeColor = Color.Gray;
            this.txtLoaiCT.aaMultiline = false;
            this.txtLoaiCT.aaTextAlign = HorizontalAlignment.Left;
            this.txtLoaiCT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtLoaiCT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = Color.Transparent;
            this.txtLoaiCT.CharacterCasing = CharacterCasing.Normal;
            this.txtLoaiCT.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new Point(956, 120);
            this.txtLoaiCT.MaxLength = 0;
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.Size = new Size(262, 25);
            this.txtLoaiCT.TabIndex = 195;
            // txtID1
            this.txtID1.aaForeColor = Color.Gray;
            this.txtID1.aaMultiline = false;
            this.txtID1.aaTextAlign = HorizontalAlignment.Left;
            this.txtID1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtID1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = Color.Transparent;
            this.txtID1.CharacterCasing = CharacterCasing.Normal;
            this.txtID1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "ID1";
            this.txtID1.Location = new Point(956, 92);
            this.txtID1.MaxLength = 0;
            this.txtID1.Name = "txtID1";
            this.txtID1.Size = new Size(263, 25);
            this.txtID1.TabIndex = 194;
            // chkKhoaSo
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new Point(1091, 176);
            this.chkKhoaSo.Margin = new Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new Size(127, 20);
            this.chkKhoaSo.TabIndex = 193;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // cboTrangThaiCT
            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabel = "Trạng thái";
            this.cboTrangThaiCT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cboTrangThaiCT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = Color.Transparent;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new Point(955, 63);
            this.cboTrangThaiCT.Margin = new Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new Size(265, 25);
            this.cboTrangThaiCT.TabIndex = 192;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // dtpNgayHT
            this.dtpNgayHT.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dtpNgayHT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = Color.Transparent;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new Point(956, 35);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new Size(264, 24);
            this.dtpNgayHT.TabIndex = 191;
            this.dtpNgayHT.Value = new DateTime(0L);
            // txtTienNo
            this.txtTienNo.aaForeColor = Color.Gray;
            this.txtTienNo.aaLabelWidth = 60;
            this.txtTienNo.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienNo.AllowEdit = false;
            this.txtTienNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTienNo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienNo.BackColor = Color.Transparent;
            this.txtTienNo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTienNo.Label = "Nợ cũ";
            this.txtTienNo.Location = new Point(712, 6);
            this.txtTienNo.Name = "txtTienNo";
            this.txtTienNo.Size = new Size(221, 26);
            this.txtTienNo.TabIndex = 167;
            this.txtTienNo.Tag = "N";
            // txtTongThanhToan
            this.txtTongThanhToan.aaForeColor = Color.Gray;
            this.txtTongThanhToan.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTongThanhToan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = Color.Transparent;
            this.txtTongThanhToan.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new Point(952, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new Size(274, 27);
            this.txtTongThanhToan.TabIndex = 166;
            // cboMaDA
            this.cboMaDA.aaCodeWidth = 140;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 120;
            this.cboMaDA.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboMaDA.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaDA.BackColor = Color.Transparent;
            this.cboMaDA.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new Point(8, 51);
            this.cboMaDA.Margin = new Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new Size(769, 26);
            this.cboMaDA.TabIndex = 203;
            // cboMaHopDong
            this.cboMaHopDong.aaCodeWidth = 140;
            this.cboMaHopDong.aaLabel = "Hợp đồng";
            this.cboMaHopDong.aaLabelWidth = 120;
            this.cboMaHopDong.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboMaHopDong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaHopDong.BackColor = Color.Transparent;
            this.cboMaHopDong.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHopDong.Label = "Hợp đồng";
            this.cboMaHopDong.Location = new Point(8, 24);
            this.cboMaHopDong.Margin = new Padding(5, 5, 7, 5);
            this.cboMaHopDong.Name = "cboMaHopDong";
            this.cboMaHopDong.Size = new Size(769, 26);
            this.cboMaHopDong.TabIndex = 322;
            this.cboMaHopDong.aaItemChanged += new EventHandler(this.cboMaHopDong_aaItemChanged_1);
            // cboMaTien
            this.cboMaTien.aaCodeWidth = 70;
            this.cboMaTien.aaLabel = "Tỷ giá";
            this.cboMaTien.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cboMaTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaTien.BackColor = Color.Transparent;
            this.cboMaTien.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaTien.Label = "Tỷ giá";
            this.cboMaTien.Location = new Point(956, 5);
            this.cboMaTien.Margin = new Padding(5, 5, 7, 5);
            this.cboMaTien.Name = "cboMaTien";
            this.cboMaTien.Size = new Size(265, 26);
            this.cboMaTien.TabIndex = 331;
            // S05F_PhieuChiTien_CTH
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1240, 673);
            this.Name = "S05F_PhieuChiTien_CTH";
            this.Text = "S05F_PhieuThuTien";
            this.FormClosing += new FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
            this.Load += new EventHandler(this.S05F_PhieuThuTien_Load);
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
