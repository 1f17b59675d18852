/*
 * Runs a payment voucher form that records one cash ("TM") or bank ("NH") payment to a customer,
 * as a header row in dtInfo plus a single line row in dtItem. The constructor picks the number
 * counter and the stored procedures, Setupform wires the control events, and the base form then
 * calls NewMode, EditMode or ReadOnlyMode to fill the controls. Saving goes through BeforeSave
 * (validation and copying controls into rows), then Save, which calls GetDataForSave before
 * writing the header and line tables. The amount typed in txtTongTien is mirrored into
 * txtTongThanhToan, and the line row is rewritten from the selected customer, the voucher type and
 * the payment form. FromLenhDieuXe and LoadThongTinFromQuyetToanVC let callers prefill the form
 * from another document.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_TaiChinh;
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_ThuChi
{
    public partial class S05F_PhieuChiTien_CTH : SydaraFormChungTu
    {
        /// <summary>
        /// Normalised to "TM" or "NH" by the constructor and reset when the payment form changes on
        /// a new form; it picks the number counter and decides whether EditMode leaves the customer
        /// editable.
        /// </summary>
        private string strHinhThuc = "TM";

        /// <summary>
        /// cboMaKH_aaItemSelected returns early when the selected customer equals this value, and
        /// LoadThongTinFromQuyetToanVC writes this value (not its makh argument) into the line
        /// row's MaKH.
        /// </summary>
        public string MaKhachHang = "";

        public string MaHoaDon = "";

        /// <summary>
        /// Copied into the header's ID1Ref by GetDataForSave, and only when it is non-empty.
        /// </summary>
        public string ID1Ref = "";

        public string MaNVKD = "";

        public double TongTienThu;

        /// <summary>
        /// While true, Changed_LoaiPhieu and cboMaKH_aaItemSelected do nothing.
        /// </summary>
        private bool Loading = false;

        /// <summary>
        /// ShouldClear requires the value 0 here; ReadOnly stops a customer change from overwriting
        /// address, phone and the line row.
        /// </summary>
        public PTMode PTMode = PTMode.Normal;

        /// <summary>
        /// Default text that GetDataForSave puts into both LyDo and GhiChu when either is left
        /// blank.
        /// </summary>
        private string lydo = "Chi trả nhà cung cấp";

        /// <summary>
        /// Invoked as the last step of NewMode, so a caller's changes land after all the
        /// new-document defaults are set.
        /// </summary>
        public Action<S05F_PhieuChiTien_CTH> DoOnLoad;

        /// <summary>
        /// True only for a new, non-copied voucher with PTMode at 0; for example, a copied voucher
        /// gives false, so Changed_LoaiPhieu keeps its existing line row.
        /// </summary>
        private bool ShouldClear => (int)PTMode == 0 && base.Mode == Status_Form.New && !base.IsCopy;
        /// <summary>
        /// Selection changes run cboMaKH_aaItemSelected, which Setupform subscribes to
        /// aaItemChanged.
        /// </summary>
        [FieldTLeftAttribute("MaKH", typeof(LookupDoiTuong), Label = "Khách hàng", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKH
        {
            get;
            set;
        }

        [FieldTLeftAttribute("NguoiNop", Label = "Người nộp", Width = FieldWidth.Single)]
        public TextEditor txtNguoiNop
        {
            get;
            set;
        }

        /// <summary>
        /// Each text change recomputes txtTongThanhToan, and CheckDataBeforeSave rejects a value of
        /// zero or less.
        /// </summary>
        [FieldTLeftAttribute("TongTien", Label = "Tiền chi", Width = FieldWidth.Single)]
        public SydaraNumber txtTongTien
        {
            get;
            set;
        }

        [FieldTLeftAttribute("DienThoai", Label = "Điện thoại", Width = FieldWidth.Single)]
        public TextEditor txtDienThoai
        {
            get;
            set;
        }

        [FieldTLeftAttribute("LyDo", Label = "Lý do", Width = FieldWidth.Double)]
        public TextEditor txtLyDo
        {
            get;
            set;
        }

        [FieldTLeftAttribute("GhiChu", Label = "Ghi chú", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu
        {
            get;
            set;
        }

        /// <summary>
        /// Locked in edit and read-only modes; CheckDataBeforeSave requires it to be filled and to
        /// pass IsValidNhapMa.
        /// </summary>
        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2
        {
            get;
            set;
        }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateEditor dtpNgayLap
        {
            get;
            set;
        }

        /// <summary>
        /// On a new form, changing it switches the number counter and reloads the IDs.
        /// </summary>
        [FieldTRight("HinhThuc", typeof(LookupHinhThucTT), Label = "Hình thức", Width = FieldWidth.Double)]
        public SydaraComboBox cboHinhThuc
        {
            get;
            set;
        }

        /// <summary>
        /// Changing it runs Changed_LoaiPhieu; EditMode disables it.
        /// </summary>
        [FieldTRight("LoaiPhieu", typeof(LookupLoaiPhieuChi), Label = "Loại phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboLoaiPhieu
        {
            get;
            set;
        }

        [FieldTRight("MaNV", Label = "NV chi tiền", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNV
        {
            get;
            set;
        }

        protected override System.Collections.Generic.List<FieldCategory> GetPanels()
        {
            return new System.Collections.Generic.List<FieldCategory>
            {
                FieldCategory.Left,
                FieldCategory.Right
            };
        }

        /// <summary>
        /// Mode is EditCode only when maPhieu is given and copy is false; otherwise the form is
        /// New. For example, ("PC1", "NH", true) opens a New copy that uses the bank counter.
        /// </summary>
        public S05F_PhieuChiTien_CTH(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            base.strID1 = maPhieu;
            string text = HinhThuc;
            base.IsCopy = copy;
            base.Mode = ((!string.IsNullOrEmpty(maPhieu) && !base.IsCopy) ? Status_Form.EditCode : Status_Form.New);
            // Any value that IsTienMat rejects becomes "NH", so only two states reach the rest of
            // the form.
            strHinhThuc = ((!DbFuncs.IsTienMat(text)) ? "NH" : "TM");
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                base.Counter = ModCounter.PhieuChiTien;
            }
            else
            {
                base.Counter = ModCounter.PhieuChiNganHang;
            }
            ((Control)(object)g).Visible = false;
            tabFormInfo.TabPages.Remove(tabPageInfo);
            ((Control)(object)tabFormInfo).Visible = false;
            SetMoRongButtonVisible(false);
            SetDeleteRowButtonVisible(visible: false);
            // The entity loads the header through S05S_GetDataInfo_ChiTien and the line through
            // S05S_GetData_ChiTien_KH.
            entity.SqlGetInfo = "S05S_GetDataInfo_ChiTien";
            entity.SqlGetItem = "S05S_GetData_ChiTien_KH";
            entity.EntityType = EntityTableType.Data_ThuChi;
        }

        /// <summary>
        /// Opens tabPageMore, because the constructor removes tabPageInfo.
        /// </summary>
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
        /// A false return blocks the save. The period-lock check applies only to new vouchers;
        /// validation comes next, and only then are controls copied into the rows. dtItem must
        /// already hold a row, because row 0 is written directly.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (base.IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            string text = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text, (Exception)null);
                return false;
            }
            // The explicit writes come after the bulk copy so these values override whatever the
            // bulk copy placed in the same columns; TongTien on the line comes from
            // txtTongThanhToan, not from txtTongTien.
            UIForms.GetDataFromControl(this, base.dtInfo.Rows[0]);
            CoreCols.SetValue(Cols.NguoiNop, base.dtInfo.Rows[0], ((Control)(object)txtNguoiNop).Text);
            CoreCols.SetValue("TongTien", base.dtItem.Rows[0], txtTongThanhToan.NumValue);
            CoreCols.SetValue("GhiChu", base.dtItem.Rows[0], ((Control)(object)txtGhiChu).Text);
            CoreCols.SetValue("Huy", base.dtItem.Rows[0], 0);
            return base.BeforeSave();
        }


        /// <summary>
        /// Deletion is skipped when CheckKhoaSo reports a lock; DoClose is passed to DeletePhieuChi
        /// together with the voucher ID and number.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (!entity.CheckKhoaSo())
            {
                PosThuChis.DeletePhieuChi(base.strID1, ((Control)(object)txtID2).Text, DoClose);
            }
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Handlers are attached here, so events raised before Setupform runs reach none of them.
        /// </summary>
        protected override void Setupform()
        {
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
            txtTongTien.aaTextChanged += this.txtTongTien_aaTextChanged;
            txtTongTien.KeyDown += this.txtTongTien_KeyDown;
            // Only cash forms preset the payment form combo here.
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboHinhThuc.SelectedValue = strHinhThuc;
            }
            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            txtNguoiNop.aaKeyDown += this.txtNguoiNop_aaKeyDown;
            ((Control)(object)txtNguoiNop).Visible = true;
            cboLoaiPhieu.aaItemChanged += this.cboLoaiPhieu_aaItemChanged;
            // The tooltip describes the three voucher type codes, CTH, CTK and CCN.
            ToolTip1.SetToolTip(cboLoaiPhieu, "CTH : Chi trả công nợ cho nhà cung cấp ( Cấn công nợ với khách hàng)\r\nCTK : Chi các khoản chi phí của doanh nghiệp\r\nCCN : Chi tiền cho NCC theo từng hóa đơn ( Cấn công nợ trên từng hóa đơn của khách)");
        }

        /// <summary>
        /// Mirrors the mapping in BeforeSave: header columns go to controls first, then the payer
        /// comes from drInfo and the amount and note from line row 0.
        /// </summary>
        private void SetDataControl()
        {
            UIForms.SetRowToControl(this, base.dtInfo.Rows[0]);
            ((Control)(object)txtNguoiNop).Text = CoreCols.GetString(Cols.NguoiNop, base.Entity.drInfo);
            txtTongTien.NumValue = CoreCols.GetDouble("TongTien", base.dtItem.Rows[0]);
            ((Control)(object)txtGhiChu).Text = CoreCols.GetString("GhiChu", base.dtItem.Rows[0]);
        }

        /// <summary>
        /// IsEnable is not read: these three controls are always locked, and the print template
        /// follows the current payment form.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            txtTienNo.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            ctmFrmTemplate.FormMauIn = (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuChiTien_Mat" : "S05F_PhieuChiTien_NH");
        }

        /// <summary>
        /// Collects every message, while num keeps only the first failing field so that field gets
        /// focus. For example, an empty type and an empty customer give two messages and focus
        /// cboLoaiPhieu. An empty string means the data is valid.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string text = "";
            int num = 0;
            if (cboLoaiPhieu.IsEmpty)
            {
                text = "Chưa chọn loại phiếu.\r\n";
                if (num == 0)
                {
                    num = 1;
                }
            }
            if (txtID2.IsEmpty)
            {
                text += "Chưa nhập mã phiếu.\r\n";
                if (num == 0)
                {
                    num = 2;
                }
            }
            string strResult = "";
            // Runs even when the number is empty, so one empty number can add two messages.
            if (!txtID2.IsValidNhapMa(ref strResult))
            {
                text = text + "Mã phiếu " + strResult + "\r\n";
                if (num == 0)
                {
                    num = 2;
                }
            }
            if (cboHinhThuc.IsEmpty)
            {
                text += "Chưa chọn hình thức thanh toán.\r\n";
                if (num == 0)
                {
                    num = 3;
                }
            }
            if (cboMaKH.IsEmpty)
            {
                text += "Chưa chọn khách hàng.\r\n";
                if (num == 0)
                {
                    num = 5;
                }
            }
            // This check adds a message but leaves num alone, so it never moves focus.
            if (txtTongTien.NumValue <= 0.0)
            {
                text += "Chưa nhập tiền thu.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                text += "Ngày HT không được để trống.\r\n";
                if (num == 0)
                {
                    num = 6;
                }
            }
            switch (num)
            {
                case 1:
                    ((Control)(object)cboLoaiPhieu).Focus();
                    break;
                case 2:
                    ((Control)(object)txtID2).Focus();
                    break;
                case 3:
                    ((Control)(object)cboHinhThuc).Focus();
                    break;
                case 4:
                    ((Control)(object)cboMaNVLap).Focus();
                    break;
                case 5:
                    ((Control)(object)cboMaKH).Focus();
                    break;
                case 6:
                    ((Control)(object)dtpNgayHT).Focus();
                    break;
            }
            return text;
        }

        /// <summary>
        /// Prepares the rows for Save: it fills blank reason and note texts, creates line row 0 if
        /// none exists, then overwrites the row's key columns each time, marking it and the header
        /// as a payment ("Chi") that is not cancelled.
        /// </summary>
        private void GetDataForSave()
        {
            if (StringUtils.IsNullOrEmpty(((Control)(object)txtLyDo).Text))
            {
                ((Control)(object)txtLyDo).Text = lydo;
            }
            if (StringUtils.IsNullOrEmpty(((Control)(object)txtGhiChu).Text))
            {
                ((Control)(object)txtGhiChu).Text = lydo;
            }
            // This block fills a freshly added row; the writes after it run in every case, so they
            // win on any shared column.
            if (base.Entity.dtItem.Rows.Count == 0)
            {
                base.Entity.dtItem.Rows.Add();
                DataRow dataRow = base.Entity.dtItem.Rows[0];
                CoreCols.SetValue(Cols.ID1, dataRow, base.strID1);
                CoreCols.SetValue(Cols.ThuChi, dataRow, "Chi");
                CoreCols.SetValue(Cols.Huy, dataRow, 0);
                CoreCols.SetValue("TongTien", dataRow, txtTongThanhToan.NumValue);
                CoreCols.SetValue("GhiChu", dataRow, ((Control)(object)txtGhiChu).Text);
                CoreCols.SetValue("MaKH", dataRow, cboMaKH.SelectedValue);
                CoreCols.SetValue("Field2", dataRow, ((Control)(object)txtField2).Text);
                CoreCols.SetValue("Field3", dataRow, ((Control)(object)txtField3).Text);
            }
            DataRow dataRow2 = base.Entity.dtItem.Rows[0];
            CoreCols.SetValue(Cols.ID1, dataRow2, base.strID1);
            CoreCols.SetValue(Cols.ThuChi, dataRow2, "Chi");
            CoreCols.SetValue(Cols.Huy, dataRow2, 0);
            CoreCols.SetValue(Cols.MaKH, dataRow2, cboMaKH.SelectedValue);
            CoreCols.SetValue("TongTien", dataRow2, txtTongThanhToan.NumValue);
            CoreCols.SetValue("LaThuCoc", dataRow2, false);
            CoreCols.SetValue("MaKH", dataRow2, cboMaKH.SelectedValue);
            CoreCols.SetValue("Field2", dataRow2, ((Control)(object)txtField2).Text);
            CoreCols.SetValue("Field3", dataRow2, ((Control)(object)txtField3).Text);
            CoreCols.SetValue(Cols.ThuChi, base.Entity.drInfo, "Chi");
            CoreCols.SetValue(Cols.Huy, base.Entity.drInfo, 0);
            // An empty currency falls back to the system's base currency.
            if (cboMaTien.IsEmpty)
            {
                base.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // Without multi-currency the rate is always "1"; with it, the rate comes from
            // cboMaTien.aaValueName.
            base.dtInfo.Rows[0]["TyGia"] = ((PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1"));
            if (!string.IsNullOrEmpty(ID1Ref))
            {
                CoreCols.SetValue(Cols.ID1Ref, base.Entity.drInfo, ID1Ref);
            }
        }

        /// <summary>
        /// GetDataForSave must run first so both tables are complete; the header table is written
        /// before the line table, both through the same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable("select * from S05T_ThuChiTien", base.dtInfo);
            db.UpdateTable("select * from S05T_ThuChiTien_KH", base.dtItem);
        }

        protected override void FormatGrid()
        {
        }

        /// <summary>
        /// The total is a plain copy of the entered amount, with no summing over rows.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongThanhToan.NumValue = txtTongTien.NumValue;
        }

        /// <summary>
        /// After a type change, the line is reset (when ShouldClear holds), the project, contract
        /// and debt fields are shown, and the customer handler runs again to refill the line row.
        /// </summary>
        public void Changed_LoaiPhieu()
        {
            if (!Loading)
            {
                if (ShouldClear)
                {
                    // Rows are reset to one blank line row only when ShouldClear holds. Otherwise
                    // the existing line row is kept.
                    base.dtItem.Rows.Clear();
                    base.dtItem.Rows.Add();
                }
                bool visible = true;
                ((Control)(object)cboMaDA).Visible = visible;
                ((Control)(object)cboMaHopDong).Visible = visible;
                ((Control)(object)txtTienNo).Visible = visible;
                // Null arguments are passed because the handler reads only the combo state, not
                // the sender or the event arguments.
                cboMaKH_aaItemSelected(null, null);
                if (base.Mode == Status_Form.New)
                {
                    FormatGrid();
                }
            }
        }

        /// <summary>
        /// Works on copies of dtInfo and dtItem, so the added TenKH, TenNVLap and TienChu columns
        /// never reach the saved tables; TienChu comes from TongThanhToan through TranslateToText.
        /// </summary>
        private void PrintBC()
        {
            DataSet dataSet = new DataSet();
            DataTable dataTable = base.dtInfo.Copy();
            dataTable.TableName = "dtInfo";
            DataUtil.AddColumn(dataTable, "TenKH");
            DataUtil.AddColumn(dataTable, "TenNVLap");
            DataUtil.AddColumn(dataTable, "TienChu");
            DataRow dataRow = dataTable.Rows[0];
            dataRow["TenKH"] = cboMaKH.aaValueName;
            dataRow["TenNVLap"] = cboMaNVLap.aaValueName;
            dataRow["TienChu"] = DataUtil.TranslateToText(dataRow["TongThanhToan"]);
            DataTable dataTable2 = base.dtItem.Copy();
            // The report reads the tables by the names "dtInfo" and "dtTienKH".
            dataTable2.TableName = "dtTienKH";
            dataSet.Tables.Add(dataTable);
            dataSet.Tables.Add(dataTable2);
            // The template follows the payment form, the same rule SetEnableControl uses for
            // FormMauIn.
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                ShowReport(this, dataSet, "S05F_PhieuChiTien_Mat");
            }
            else
            {
                ShowReport(this, dataSet, "S05F_PhieuChiTien_NH");
            }
        }

        /// <summary>
        /// Prefills from a dispatch-order row: TongTamUng goes into both totals, the reason and the
        /// note quote its ID2, the driver (TaiXe) becomes the customer, and an IDRef entry links
        /// back to the source. A null row changes nothing.
        /// </summary>
        public void FromLenhDieuXe(DataRow drRefInfo)
        {
            if (drRefInfo != null)
            {
                txtTongTien.NumValue = CoreCols.GetDouble("TongTamUng", drRefInfo);
                txtTongThanhToan.NumValue = CoreCols.GetDouble("TongTamUng", drRefInfo);
                ((Control)(object)txtLyDo).Text = "Chi tạm ứng cho tài xế từ lệnh điều xe [" + CoreCols.GetString(Cols.ID2, drRefInfo) + "]";
                ((Control)(object)txtGhiChu).Text = "Chi tạm ứng cho tài xế từ lệnh điều xe [" + CoreCols.GetString(Cols.ID2, drRefInfo) + "]";
                cboMaKH.SelectedValue = CoreCols.GetString("TaiXe", drRefInfo);
                base.Entity.IDRefs.Add(new FormExtensions.IDRefItem
                {
                    FromID1 = CoreCols.GetString(Cols.ID1, drRefInfo),
                    FromID2 = CoreCols.GetString(Cols.ID2, drRefInfo),
                    FromLoai = ModCounter.LenhDieuXe.MaCounter,
                    GhiChu = ""
                });
            }
        }

        /// <summary>
        /// Sets the customer and voucher type "CTH" before filling the references, so any handlers
        /// those selections trigger run first. The header gets ID1Ref, ID2Ref, MaXe and Field1 to
        /// Field3 from the source row, and line row 0 is then overwritten with the refund amount.
        /// dtItem must already hold a row.
        /// </summary>
        public void LoadThongTinFromQuyetToanVC(string makh, DataRow drRefInfo, double TienHoanUng)
        {
            cboMaKH.SelectedValue = makh;
            cboLoaiPhieu.SelectedValue = "CTH";
            TongTienThu = TienHoanUng;
            if (drRefInfo != null)
            {
                CoreCols.SetValue(Cols.ID1Ref, base.Entity.drInfo, CoreCols.GetString(Cols.ID1, drRefInfo));
                CoreCols.SetValue(Cols.ID2Ref, base.Entity.drInfo, CoreCols.GetString(Cols.ID2, drRefInfo));
                CoreCols.SetValue("MaXe", base.Entity.drInfo, CoreCols.GetString(Cols.SoXe, drRefInfo));
                string text = "Chi tiền hoàn ứng LĐX [" + CoreCols.GetString(Cols.ID2Ref, drRefInfo) + "], QTVC : [" + CoreCols.GetString(Cols.ID2, drRefInfo) + "]";
                CoreCols.SetValue("LyDo", entity.drInfo, text);
                ((Control)(object)txtLyDo).Text = text;
                txtTongThanhToan.NumValue = TienHoanUng;
                txtTongTien.NumValue = TienHoanUng;
                CoreCols.SetValue("Field1", base.Entity.drInfo, CoreCols.GetString(Cols.ID1, drRefInfo));
                CoreCols.SetValue("Field2", base.Entity.drInfo, CoreCols.GetString(Cols.ID2, drRefInfo));
                CoreCols.SetValue("Field3", base.Entity.drInfo, CoreCols.GetString(Cols.SoXe, drRefInfo));
            }
            DataRow dataRow = base.dtItem.Rows[0];
            dataRow["ID1"] = base.strID1;
            dataRow["ThuChi"] = "Chi";
            dataRow["MaKH"] = MaKhachHang;
            dataRow["TenKH"] = cboMaKH.aaValueName;
            dataRow["TongTien"] = TienHoanUng;
            dataRow["Huy"] = 0;
            dataRow["Field1"] = CoreCols.GetString(Cols.ID1, drRefInfo);
            dataRow["Field2"] = CoreCols.GetString(Cols.ID2, drRefInfo);
            dataRow["Field3"] = CoreCols.GetString(Cols.SoXe, drRefInfo);
        }

        /// <summary>
        /// Adds the blank line row before the customer and type are set, so the handlers they
        /// trigger have a row to write into. The creator, branch, both dates, the first payment
        /// form and type CTH are defaulted before DoOnLoad runs.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            base.dtItem.Rows.Add();
            ((Control)(object)cboMaKH).Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            ((Control)(object)txtMaCNBP).Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            cboHinhThuc.SelectFirstItem();
            cboLoaiPhieu.SelectedValue = "CTH";
            DoOnLoad?.Invoke(this);
        }

        /// <summary>
        /// Loads the controls from the rows that were read and locks the voucher number.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// The voucher number and type stay fixed once saved; the customer can be changed only on
        /// cash vouchers.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            ((Control)(object)dtpNgayLap).Focus();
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
        /// In Edit mode the "Đổi loại phiếu" text plus the new code is appended to the line note
        /// and shown in txtField2; in every mode Changed_LoaiPhieu runs afterwards.
        /// </summary>
        private void cboLoaiPhieu_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Mode == Status_Form.Edit)
            {
                string text = "Đổi loại phiếu " + cboLoaiPhieu.SelectedValue.ToString();
                base.dtItem.Rows[0]["GhiChu"] = CoreCols.GetString("GhiChu", base.dtItem.Rows[0]) + text;
                ((Control)(object)txtField2).Text = text;
            }
            Changed_LoaiPhieu();
        }

        private void gKH_AfterEdit(object sender, RowColEventArgs e)
        {
        }

        private void gKH_StartEdit(object sender, RowColEventArgs e)
        {
        }

        private void txtNguoiNop_aaKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                ((Control)txtTongTien).Focus();
            }
        }

        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            if (Loading)
            {
                return;
            }
            if (cboMaKH.SelectedValue != null && cboMaKH.SelectedValue.Equals(MaKhachHang))
            {
                return;
            }
            cboMaHopDong.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, cboMaKH.SelectedValue);
            DataRow selectedRow = cboMaKH.SelectedRow;
            if (selectedRow == null)
            {
                ((Control)(object)txtDiaChi).Text = "";
                ((Control)(object)txtDienThoai).Text = "";
            }
            else
            {
                if (PTMode != PTMode.ReadOnly)
                {
                    ((Control)(object)txtDiaChi).Text = CoreCols.GetString(Cols.DiaChi, selectedRow);
                    ((Control)(object)txtDienThoai).Text = CoreCols.GetString(Cols.DienThoai, selectedRow);
                    string text2 = CoreCols.GetString("Name", selectedRow);
                    DataRow dataRow = DataUtil.FirstRow(base.dtItem);
                    dataRow["ID1"] = base.strID1;
                    dataRow["ThuChi"] = "Chi";
                    dataRow["MaKH"] = cboMaKH.SelectedValue;
                    dataRow["TenKH"] = text2;
                    dataRow["Huy"] = 0;
                }
                if (txtTienNo.Visible)
                {
                    txtTienNo.NumValue = LayTienDK();
                }
            }
            ((Control)(object)txtTongTien).Focus();
        }

        /// <summary>
        /// Passes today plus one day as the cut-off date, for example the 11th when run on the
        /// 10th, together with the selected customer.
        /// </summary>
        private double LayTienDK()
        {
            return PosCongNo.GetValueNoDK_PhaiTra(DateUtils.SqlValue(System.DateTime.Today.AddDays(1.0)), cboMaKH.SelectedValue);
        }

        private void S05F_PhieuThuTien_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void cboMaHopDong_aaItemChanged_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// In Edit mode the change text replaces the line note, unlike the type change, which
        /// appends. On a new form with a counter set, the counter is switched and LoadIDs runs
        /// again to load IDs from the new counter.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Mode == Status_Form.Edit)
            {
                string text = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue.ToString();
                base.dtItem.Rows[0]["GhiChu"] = text;
                ((Control)(object)txtField3).Text = text;
                ((Control)(object)txtGhiChu).Text = text;
            }
            else if (base.IsNewForm && base.Counter != null)
            {
                strHinhThuc = (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH");
                if (DbFuncs.IsTienMat(strHinhThuc))
                {
                    base.Counter = ModCounter.PhieuChiTien;
                }
                else
                {
                    base.Counter = ModCounter.PhieuChiNganHang;
                }
                base.Entity.LoadIDs();
            }
        }

        private void tabPageMore_Click(object sender, EventArgs e)
        {
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Enter moves from the amount to the note, following on from Enter in the payer field.
        /// </summary>
        private void txtTongTien_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ((Control)(object)txtGhiChu).Focus();
            }
        }
    }
}
