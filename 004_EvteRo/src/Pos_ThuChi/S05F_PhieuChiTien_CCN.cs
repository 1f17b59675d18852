/*
 * Records a payment voucher that settles a customer's purchase invoices line by line, each line
 * holding the invoice's remaining balance (TienCL) and the amount paid now (TienTT). The
 * constructor builds the entity for cash ("TM") or bank ("NH"), Setupform wires events and
 * lookups, and NewMode sets defaults; when the form comes from FromHDMua, NewMode also preloads
 * that one invoice. Invoices reach the grid through the MaHD2 lookup or "take all", and
 * btnPhanBoTien spreads an amount over them. Saving runs BeforeSave (drop zero lines, validate,
 * stamp), PrepareSaveData, Save (header then lines) and AfterSave. The grid table dtItem, the
 * header dtInfo and MaKhachHang are shared by these handlers.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using PrineVo.Core.DataFuncs;
using FontAwesome.Sharp;
using System.Collections.Generic;

namespace EvteRo.Pos_ThuChi
{
    public partial class S05F_PhieuChiTien_CCN : PrineVo.Forms.SydaraChungTu
    {
        /// <summary>
        /// Static, so its value is shared by every instance: Changed_LoaiPhieu overwrites it, and
        /// Setupform uses it as the initial cboLoaiPhieu selection of the next new form opened.
        /// </summary>
        public static string strLoaiPT = "CCN"; // CTH | CTK | CCN
        /// <summary>
        /// Always "TM" or "NH" once the constructor runs; EditMode uses it to decide whether the
        /// customer may be changed, and cboHinhThuc_aaItemChanged rewrites it for new forms.
        /// </summary>
        private string strHinhThuc = "TM";
        public double TongTienThu = 0;
        /// <summary>
        /// Customer the form was opened with, later the current one; cboMaKH_aaItemSelected
        /// compares the new selection with it to decide whether the grid must be cleared.
        /// </summary>
        public string MaKhachHang = "";
        /// <summary>So chung tu hang hoa (MaPhieu2) cua hoa don mua ban buon.</summary>
        public string MaHoaDon = "";
        /// <summary>Ma phieu (ID1) cua chung tu hang hoa goc (VD: phieu nhap hang mua).</summary>
        public string ID1Ref = "";

        /// <summary>
        /// The FieldTLeft, FieldTRight, FieldBLeft and FieldBRight attributes give each control its
        /// column, label and width; they match the four panels returned by GetPanels.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Mã khách", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKH { get; set; }

        /// <summary>
        /// Bound to no column; its Click handler is attached in Setupform.
        /// </summary>
        [FieldTLeft("", Label = "Lấy tất cả hóa đơn", Width = FieldWidth.Auto, Input = FieldInputType.Button)]
        public NormalButton btnChonTatCaHoaDon { get; set; }

        /// <summary>
        /// Amount spread over the lines by btnPhanBoTien_Click; for "CCN" vouchers
        /// CheckDataBeforeSave requires it to equal the total when it is above zero.
        /// </summary>
        [FieldTLeft("TienPhanBo", Label = "Tiền phân bổ", Width = FieldWidth.Half)]
        public SydaraNumber txtTienPhanBo { get; set; }

        [FieldTLeft("", Label = "Phân bổ tiền", Width = FieldWidth.Half, Input = FieldInputType.Button)]
        public NormalButton btnPhanBoTien { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Half)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("LoaiPhieu", typeof(LookupLoaiPhieuChi), Label = "Loại phiếu", Width = FieldWidth.Full)]
        public SydaraComboBox cboLoaiPhieu { get; set; }

        /// <summary>
        /// This combo and txtNguoiNop below bind the same NguoiNop column; ApplyDynamicLayoutState
        /// shows only one of them, chosen by PosThietLap.PTNguoiNopCombobox.
        /// </summary>
        [FieldTLeft("NguoiNop", Label = "Người nộp tiền", Width = FieldWidth.Full)]
        public SydaraComboBox cboNguoiNop { get; set; }

        [FieldTLeft("NguoiNop", Label = "Người nộp tiền", Width = FieldWidth.Full)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeft("LyDo", Label = "Lý do nộp", Width = FieldWidth.Full)]
        public TextEditor txtLyDo { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Full)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Full)]
        public DateEditor dtpNgayLap { get; set; }

        [FieldTRight("HinhThuc", Label = "Hình thức", Width = FieldWidth.Full)]
        public SydaraComboBox cboHinhThuc { get; set; }

        [FieldTRight("MaDa", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTRight("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Full)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBLeft("MaNV", typeof(LookupNhanVien), Label = "NV chi tiền", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Full)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Full)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Full)]
        public TextEditor txtField3 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Full)]
        public DateEditor dtpNgayHT { get; set; }

        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Full)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Full)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("ID1", Label = "ID1", Width = FieldWidth.Full)]
        public TextEditor txtID1 { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Full)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Full)]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// Factory: tao phieu chi tien tu hoa don mua ban buon.
        /// </summary>
        public static S05F_PhieuChiTien_CCN FromHDMua(string maKhachHang, string id2Ref, string id1Ref = "")
        {
            // Empty voucher code and "TM", so the form opens as a new cash voucher.
            S05F_PhieuChiTien_CCN instance = new S05F_PhieuChiTien_CCN("", "TM");
            instance.MaKhachHang = maKhachHang;
            instance.MaHoaDon    = id2Ref;
            instance.ID1Ref      = id1Ref;
            // Any mode other than Normal makes NewMode call LoadThongTinHoaDon, which adds the
            // invoice named by id2Ref as the first line.
            instance.PTMode      = PTMode.NewFromHDBanSi;
            return instance;
        }

        /// <summary>
        /// Set true and reset inside the same try/finally of the Load handler, so the guard in
        /// cboMaKH_aaItemSelected sees true only within that block.
        /// </summary>
        private bool Loading = false;

        public PTMode PTMode = PTMode.Normal;

        public S05F_PhieuChiTien_CCN(string maPhieu = "", string ht = "TM", bool copy = false)
        {
            InitializeComponent();
            g.AfterEdit += gCN_AfterEdit;
            g.Visible = true;
            this.Resize += S05F_PhieuChiTien_CCN_Resize;
            // Detaches the Resize handler once closing is not cancelled, so RestoreOverlayOrder no
            // longer runs for a form that is going away.
            this.FormClosing += (s, e) => { if (!e.Cancel) this.Resize -= S05F_PhieuChiTien_CCN_Resize; };
            // Any value IsTienMat rejects becomes "NH", so the entity is built for one of the two
            // forms only.
            strHinhThuc = DbFuncs.IsTienMat(ht) ? "TM" : "NH";
            // maPhieu is empty for a new voucher; copy is passed through so the entity can start
            // from an existing one.
            entity = new ChiChungTuEntity(maPhieu, strHinhThuc, copy);
            entity.RetryDeadlockOnSave = true;
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.topLeftPanel,
                FieldCategory.topRightPanel,
                FieldCategory.bottomLeftPanel,
                FieldCategory.bottomRightPanel,
            };
        }

        /// <summary>
        /// The base form identifies grid lines by MaHD2, the column kept unique by IsDuplicateMaHD2
        /// and CheckDataBeforeSave.
        /// </summary>
        protected override string DeleteRowKeyColumn => "MaHD2";
        /// <summary>
        /// Columns the grid totals; TinhTongTien reads the TienTT subtotal to fill the footer
        /// fields.
        /// </summary>
        protected override HashSet<string> SubTotalOns => new HashSet<string> { "TienThue", "TienHD", "TienCL", "TienTT", "TienCanTru"
        };

        private void S05F_PhieuThuTien_Load(object sender, System.EventArgs e)
        {
            try
            {
                if (Loading) { return; }
                Loading = true;
            }
            finally { Loading = false; }
            // Visibility is reapplied after loading, then the overlay panels are lifted above the
            // tab control.
            ApplyDynamicLayoutState();
            RestoreOverlayOrder();
        }

        private void S05F_PhieuChiTien_CCN_Resize(object sender, System.EventArgs e)
        {
            RestoreOverlayOrder();
        }

        private void RestoreOverlayOrder()
        {
            // Resize can fire before the window handle exists or while the form is being disposed;
            // touching z-order then is skipped.
            if (Disposing || IsDisposed || !IsHandleCreated) return;

            // Each BringToFront puts its control on top, so pnlBottom, called last, ends up above
            // the two top flow panels.
            flpTopLeft?.BringToFront();
            flpTopRight?.BringToFront();
            pnlBottom?.BringToFront();
        }

        private void ApplyDynamicLayoutState()
        {
            // "Loại phiếu" combobox chỉ dùng ở hàm Setupform để set initial selection rồi ẩn hẳn.
            cboLoaiPhieu.Visible = false;
            // The hint explains the voucher kinds, which are not chosen on this form, so it stays
            // hidden too.
            lblHintChonLoaiPhieu.Visible = false;

            // Only the payee control matching the setting is visible; PrepareSaveData reads the
            // same setting to pick which value to save.
            bool isCombo = PosThietLap.PTNguoiNopCombobox;
            cboNguoiNop.Visible = isCombo;
            txtNguoiNop.Visible = !isCombo;

            // Project and contract fields are shown only when project management is switched on.
            bool isQLDuAn = PosThietLap.IsQLDuAn;
            cboMaDA.Visible = isQLDuAn;
            cboMaHopDong.Visible = isQLDuAn;
        }

        protected override bool PreEdit()
        {
            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            // A new voucher falling in a locked period stops the save before anything else runs.
            if (IsNewForm && Entity.CheckKhoaSo())
            {
                return false;
            }
            // Lines whose TienTT is zero are deleted first, so the checks and the stamping in
            // GetDataForSave act on the lines that will be written.
            DeleteRowNull();
            string strError = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(strError))
            {
                Msg.Warning(strError);
                return false;
            }
            // Stamping runs only after validation passes, so a rejected save leaves the lines
            // unchanged.
            GetDataForSave();
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // A locked voucher cannot be deleted; the check runs before PosThuChis is called.
            if (Entity.CheckKhoaSo()) return;
            // DoClose is handed over as the callback to run once deletion completes.
            PosThuChis.DeletePhieuChi(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        private void btnChonTatCaHoaDon_Click(object sender, EventArgs e)
        {
            // Invoices of the selected customer up to the voucher date, from the same procedure
            // used by LoadThongTinFromHDMH.
            DataTable dt = LayDSHoaDon(cboMaKH.SelectedValue, dtpNgayLap.Value);
            if (dt.Rows.Count <= 0) return;

            foreach (DataRow drSrc in dt.Rows)
            {
                string maHD = System.Convert.ToString(drSrc["MaPhieu"]);
                string maHD2 = System.Convert.ToString(drSrc["MaPhieu2"]);

                // Skip if already exists
                if (dtItem.Select($"MaHD = '{maHD}' OR MaHD2 = '{maHD2}'").Length > 0) continue;

                DataRow newRow = dtItem.NewRow();
                newRow["LoaiCT"] = drSrc["LoaiCT"];
                newRow["MaHD2"] = drSrc["MaPhieu2"];
                newRow["ID1"] = txtID1.Text;
                // Written as "Thu" here; GetDataForSave sets "Chi" on every accessible line before
                // saving.
                newRow["ThuChi"] = "Thu";
                newRow["MaHD"] = drSrc["MaPhieu"];
                newRow["SoHoaDon"] = drSrc["SoHoaDon"];
                newRow["NgayHoaDon"] = drSrc["NgayHoaDon"];
                newRow["TienHD"] = drSrc["TienHD"];
                newRow["TienCL"] = drSrc["TienCL"];
                // Lines added here start unpaid; any still at zero at save time are deleted by
                // DeleteRowNull and are not written.
                CoreCols.SetValue("TienTT", newRow, 0); // Default to 0, user enters "Số tiền chi"
                CoreCols.SetValue("MaDa", newRow, CoreCols.GetString("MaDa", drSrc));
                CoreCols.SetValue("MaHopDong", newRow, CoreCols.GetString("MaHopDong", drSrc));
                dtItem.Rows.Add(newRow);
            }
        }

        private void btnPhanBoTien_Click(object sender, EventArgs e)
        {
            // Zero means nothing to spread; the lines keep their amounts.
            if (txtTienPhanBo.GetDouble() == 0) return;

            double tienCanPhanBo = txtTienPhanBo.GetDouble();
            
            // Lines are paid in table order, each up to its TienCL, until the amount runs out.
            // Example: 500 over TienCL 300, 400, 200 gives TienTT 300 and 200; the third line
            // keeps whatever TienTT it had. With 1000 over 300 and 400, 300 is left unassigned and
            // the total becomes 700, which CheckDataBeforeSave reports as a mismatch for "CCN".
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                double tienConNo = dr.ToRowDouble("TienCL");
                if (tienCanPhanBo >= tienConNo && tienCanPhanBo > 0)
                {
                    dr["TienTT"] = tienConNo;
                    tienCanPhanBo -= tienConNo;
                }
                else if (tienCanPhanBo < tienConNo && tienCanPhanBo > 0)
                {
                    dr["TienTT"] = tienCanPhanBo;
                    tienCanPhanBo = 0;
                }
            }
            // Footer totals are refreshed once after all lines change.
            TinhTongTien();
        }



        protected override void Setupform()
        {
            // Handlers are attached here, after InitializeComponent has created the controls, and
            // only once per form.
            btnPhanBoTien.Click += btnPhanBoTien_Click;
            btnChonTatCaHoaDon.Click += btnChonTatCaHoaDon_Click;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
            txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);


            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            LookupHinhThucTT.ComboMaster_HTTT(cboHinhThuc);
            // Preselects cash when the form is cash; for a new form SelectFirstItem below runs
            // afterwards.
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboHinhThuc.SelectedValue = strHinhThuc;
            }

            // Only the payee control in use gets its data source: a code list with a blank first
            // row, or name suggestions for free text.
            if (PosThietLap.PTNguoiNopCombobox)
            {
                cboNguoiNop.aaInsertRowNull = true; //Them dong trong ddau tien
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
            // Defaults for a new voucher: today's dates and the voucher kind held in the static
            // strLoaiPT.
            if (IsNewForm)
            {
                dtpNgayLap.Value = DateTime.Now;
                dtpNgayHT.Value = DateTime.Now;
                cboLoaiPhieu.SelectedValue = strLoaiPT;
                cboHinhThuc.SelectFirstItem();
            }
            // The grid's MaHD2 column opens the invoice lookup; a chosen invoice fills the current
            // line through sfHoaDon_aaItemSelected.
            LookupGridHoaDonCanTruPhieuChi.ComboGrid_MaHD2(g, (drHoaDon) =>
            {
                if (drHoaDon != null)
                {
                    sfHoaDon_aaItemSelected(drHoaDon, false);
                }
            });

            ApplyDynamicLayoutState();
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // These fields stay locked whatever IsEnable says; totals are only produced by
            // TinhTongTien.
            cboMaNVLap.Enabled = false;
            cboLoaiPhieu.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTienNo.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            // Copies the saved payee from the first header row into whichever control is visible,
            // so dtInfo must hold a row here.
            if (PosThietLap.PTNguoiNopCombobox)
            {
                cboNguoiNop.SelectedValue = CoreCols.GetString(Cols.NguoiNop, dtInfo.Rows[0]);
            }
            else
            {
                txtNguoiNop.Text = CoreCols.GetString(Cols.NguoiNop, dtInfo.Rows[0]);
            }

            // Tracks the loaded customer, so reselecting that same customer later does not clear
            // the grid.
            MaKhachHang = cboMaKH.SelectedValue;
            txtTienNo.Visible = true;
            btnChonTatCaHoaDon.Visible = true;
            txtTienPhanBo.Visible = true;
            btnPhanBoTien.Visible = true;
            ApplyDynamicLayoutState();
            // Print template follows the payment form, the same pair of names PrintBC uses.
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuChiTien_CCN_TM" : "S05F_PhieuChiTien_CCN_NH";
        }

        /// <summary>
        /// Collects every error into one message; intError keeps the code of the first failing
        /// field only, to move focus there. Example: missing voucher code and customer give both
        /// messages, intError 2, and focus on txtID2. The detail and duplicate checks add text but
        /// set no focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string strError = "";
            int intError = 0;
            if (cboLoaiPhieu.IsEmpty)
            {
                strError = "Chưa chọn loại phiếu.\r\n";
                if (intError == 0) intError = 1;
            }
            if (txtID2.IsMissingID2)
            {
                strError += "Chưa nhập mã phiếu.\r\n";
                if (intError == 0) intError = 2;
            }

            string strCodeErr = "";
            // IsValidNhapMa fills strCodeErr with the reason the code is rejected.
            if (!txtID2.IsValidNhapMa(ref strCodeErr))
            {
                strError += $"Mã phiếu {strCodeErr}\r\n";
                if (intError == 0) intError = 2;
            }


            if (cboHinhThuc.IsEmpty)
            {
                strError += "Chưa chọn hình thức thanh toán.\r\n";
                if (intError == 0) intError = 3;
            }
            if (cboMaKH.IsEmpty)
            {
                strError += "Chưa chọn khách hàng.\r\n";
                if (intError == 0) intError = 5;
            }

            // Counts only lines for which CanAccess is true, so a grid of deleted lines counts as
            // empty.
            if (dtItem.Rows.Cast<DataRow>().Count(r => r.CanAccess()) == 0) strError += "Chưa nhập chi tiết thu.\r\n";
            if (dtpNgayHT.IsEmpty)
            {
                strError += "Ngày HT không được để trống.\r\n";
                if (intError == 0) intError = 6;
            }

            // Applies to "CCN" vouchers with a positive allocated amount. Example: TienPhanBo 1000
            // against a total of 700 fails; TienPhanBo 0 skips the check.
            if (CoreCols.Is("CCN", cboLoaiPhieu.SelectedValue) & txtTienPhanBo.GetDouble() > 0 & txtTienPhanBo.GetDouble() != txtTongTien.GetDouble())
            {
                strError += "Tiền phân bổ và tổng tiền không khớp nhau.\r\n";
                if (intError == 0) intError = 7;
            }

            // Comparison ignores case, so "hd01" and "HD01" count as the same invoice; blank codes
            // are not checked.
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                string maHD2 = CoreCols.GetString("MaHD2", dr);
                if (!string.IsNullOrWhiteSpace(maHD2))
                {
                    if (seen.Contains(maHD2))
                    {
                        strError += $"Hóa đơn [{maHD2}] bị trùng lặp trên lưới.\r\n";
                    }
                    else
                    {
                        seen.Add(maHD2);
                    }
                }
            }

            switch (intError)
            {
                case 1: cboLoaiPhieu.Focus(); break;
                case 2: txtID2.Focus(); break;
                case 3: cboHinhThuc.Focus(); break;
                case 4: cboMaNVLap.Focus(); break;
                case 5: cboMaKH.Focus(); break;
                case 6: dtpNgayHT.Focus(); break;
                case 7: txtTienPhanBo.Focus(); break;
                default: break;
            }
            return strError;
        }

        /// <summary>
        /// Marks each accessible line and the header as a payment ("Chi") that is not cancelled,
        /// and ties every line to the voucher's ID1.
        /// </summary>
        private void GetDataForSave()
        {
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                CoreCols.SetValue(Cols.ID1, dr, strID1);
                CoreCols.SetValue(Cols.ThuChi, dr, "Chi");
                CoreCols.SetValue(Cols.Huy, dr, 0);
            }
            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Chi");
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);
            // The source-invoice links are written only when the form was opened with them, as
            // FromHDMua does.
            if (!string.IsNullOrEmpty(ID1Ref))
            {
                CoreCols.SetValue(Cols.ID1Ref, Entity.drInfo, ID1Ref);
            }
            if (!string.IsNullOrEmpty(MaHoaDon))
            {
                CoreCols.SetValue(Cols.ID2Ref, Entity.drInfo, MaHoaDon);
            }
       }

        protected override void PrepareSaveData()
        {
            // An empty currency falls back to the system's base currency.
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            // The rate is the selected currency's value name under multi-currency, otherwise the
            // fixed text "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // Two controls bind NguoiNop: the payee is the one shown.
            CoreCols.SetValue(Cols.NguoiNop, Entity.drInfo, PosThietLap.PTNguoiNopCombobox ? cboNguoiNop.SelectedValue : txtNguoiNop.Text);
            // Its type is its kind (TCN, TTK, CTH …), by which the cash book's drill-down opens it.
            dtInfo.Rows[0]["LoaiCT"] = dtInfo.Rows[0]["LoaiPhieu"];
        }


        protected override void Save(DbExecutor db)
        {
            // IDs are rechecked against the table first so the header and lines below are written
            // under codes that are not already taken.
            entity.ReloadIDsIfDuplicate(db, "S05T_ThuChiTien");
            // Header then lines, both through the same executor.
            db.UpdateTableByKey("select * from S05T_ThuChiTien", dtInfo);
            db.UpdateTableByKey("select * from S05T_ThuChiTien_CN", dtItem);
        }

        protected override void AfterSave()
        {
            // The paid invoices' payable rows take the payment (as the receipt's AfterSave does for
            // the receivable).
            foreach (DataRow dr in dtItem.Rows)
                Db.ProcNonQuery("S05S_UpdateCongNo_PhaiTra_HDM", "@ID1", SqlDbType.NVarChar, CoreCols.GetString("MaHD", dr));
        }

        /// <summary>
        /// The total paid is the grid subtotal of TienTT; the payment total field shows the same
        /// value.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.NumValue = g.GetSubTotal("TienTT");
            txtTongThanhToan.NumValue = txtTongTien.NumValue;
        }

        /// <summary>
        /// Clears the lines only when ShouldClear holds, then stores the chosen kind in the static
        /// strLoaiPT and shows the allocation controls.
        /// </summary>
        public void Changed_LoaiPhieu()
        {
            if (ShouldClear)
            {
                dtItem.Rows.Clear();
            }
            strLoaiPT = cboLoaiPhieu.SelectedValue;
            txtTienNo.Visible = true;
            if (Mode == Status_Form.NewForm)
            {
                FormatGrid();
            }

            btnChonTatCaHoaDon.Visible = true;
            txtTienPhanBo.Visible = true;
            btnPhanBoTien.Visible = true;
            ApplyDynamicLayoutState();
        }

        /// <summary>
        /// True only for a new, non-copied form opened in Normal mode; a form opened from an
        /// invoice keeps its preloaded line.
        /// </summary>
        private bool ShouldClear { get => PTMode == PTMode.Normal && Mode == Status_Form.NewForm && !IsCopy; }
        private void LoadThongTinHoaDon()
        {
            // Needs both a customer and a non-Normal mode; only NewFromHDBanSi has loading work.
            if (string.IsNullOrEmpty(MaKhachHang) || PTMode == PTMode.Normal) return;
            switch (PTMode)
            {
                case PTMode.NewFromHDBanSi:
                    LoadThongTinFromHDMH();
                    break;
                default:
                    break;
            }
        }

        private void LoadThongTinFromHDMH()
        {
            // Fetches the customer's open invoices up to the voucher date and keeps the first one
            // whose MaPhieu2 equals MaHoaDon; no match adds nothing.
            DataTable dt = LayDSHoaDon(MaKhachHang, dtpNgayLap.Value);
            if (dt.Rows.Count <= 0) return;

            DataRow[] rows = dt.Select($"MaPhieu2 = '{MaHoaDon}'");
            if (rows.Length > 0)
            {
                DataRow drHoaDon = rows[0];
                DataRow dr = dtItem.NewRow();
                dr["LoaiCT"] = drHoaDon["LoaiCT"];
                dr["MaHD2"] = drHoaDon["MaPhieu2"];
                dr["ID1"] = txtID1.Text;
                dr["ThuChi"] = "Thu";
                dr["MaHD"] = drHoaDon["MaPhieu"];
                dr["SoHoaDon"] = drHoaDon["SoHoaDon"];
                dr["NgayHoaDon"] = drHoaDon["NgayHoaDon"];
                dr["TienHD"] = drHoaDon["TienHD"];
                dr["TienCL"] = drHoaDon["TienCL"];
                // Unlike "take all", the line starts with TienTT equal to the full remaining
                // balance.
                dr["TienTT"] = drHoaDon["TienCL"];
                CoreCols.SetValue("MaDa", dr, CoreCols.GetString("MaDa", drHoaDon));
                dtItem.Rows.Add(dr);
                g.DataSource = dtItem;
                // Records the invoice as the voucher's source document in the entity.
                Entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = CoreCols.GetString("MaPhieu", drHoaDon),
                    FromID2 = CoreCols.GetString("MaHD2", dr),
                    FromLoai = VCTypes.HoaDonMua,
                    GhiChu = ""
                });
                // Editing starts on the new line so the user can change the amount right away.
                g.StartEditing(g.Row, g.Cols["TienCL"].Index);
            }
        }

        /// <summary>
        /// The date is converted with DateUtils.SqlValue and sent as NVarChar together with the
        /// form's language.
        /// </summary>
        public DataTable LayDSHoaDon(string MaKH, DateTime denngay)
        {
            return PrineVo.Db.FetchTable("S05S_GetData_HoaDonChoPhieuChi",
                "@MaKH", SqlDbType.NVarChar, MaKH,
                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(denngay),
                "@lang", SqlDbType.NVarChar, lg);
        }

        private void PrintBC()
        {
            //Print Bien Lai
            DataSet dsRpt = new DataSet();

            // Works on a copy, so the extra print-only columns never reach the form's own header
            // table.
            DataTable dtInfo = this.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            dtInfo.AddColumn("TenKH");
            dtInfo.AddColumn("TenNVLap");
            dtInfo.AddColumn("TienChu");
            dtInfo.AddColumn("DiaChi");
            dtInfo.AddColumn("DienThoai");

            DataRow drN = dtInfo.Rows[0];
            drN["TenKH"] = cboMaKH.aaValueName;
            drN["TenNVLap"] = cboMaNVLap.aaValueName;
            drN["DiaChi"] = txtDiaChi.Text;
            drN["DienThoai"] = txtDienThoai.Text;
            // Amount in words is built from the saved TongThanhToan value of the header.
            drN["TienChu"] = drN["TongThanhToan"].TranslateToText();

            DataTable dtKH  = this.dtItem.Copy();
            dtKH.TableName = "dtTienKH";

            dsRpt.Tables.Add(dtInfo);
            dsRpt.Tables.Add(dtKH);

            // Cash vouchers print with the "_TM" template, every other form with "_NH".
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                ShowReport(this, dsRpt, "S05F_PhieuChiTien_CCN_TM");
            }
            else
            {
                ShowReport(this, dsRpt, "S05F_PhieuChiTien_CCN_NH");
            }
        }

        private void DeleteRowNull()
        {
            // Iterates backwards because deleting a newly added row removes it from the
            // collection, which would shift the indices still to visit.
            for (int i = dtItem.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dtItem.Rows[i];
                // Example: a line added by "take all" and never paid has TienTT 0 and is deleted.
                if (CoreCols.GetDouble("TienTT", dr) == 0)
                {
                    dtItem.Rows[i].Delete();
                }
            }
        }

        protected override void NewMode()
        {           
            // Initialize plain attributes
            cboMaKH.SelectedValue = "";
            // The creator and branch come from the signed-in user.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            // The opening customer is selected before the invoice is loaded; since it equals
            // MaKhachHang, the selection handler leaves the grid alone.
            if (!string.IsNullOrEmpty(MaKhachHang))
            {
                cboMaKH.SelectedValue = MaKhachHang;
            }
            LoadThongTinHoaDon();
            ApplyDynamicLayoutState();
        }

        protected override void ReadOnlyMode()
        {
            // The voucher code cannot change once saved.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {   
            // The code and the voucher kind stay locked while editing.
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            cboLoaiPhieu.Enabled = false;
            // Only cash vouchers allow changing the customer during edit.
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboMaKH.Enabled = true;
            }
            else {
            cboMaKH.Enabled = false;
            }
        }

        /// <summary>
        /// Returns true if MaHD2 is non-empty and already present in dtItem on a row other
        /// than the one being edited (currentRowIndex). Deleted / detached rows are skipped.
        /// Used by both the lookup-selected and manual-edit (gCN_AfterEdit) paths.
        /// </summary>
        private bool IsDuplicateMaHD2(string maHD2, int currentRowIndex)
        {
            // The currentRowIndex is compared with dtItem indices, so callers pass the table index
            // of the grid row. Example: lines "HD01" (0) and "HD02" (1); checking "hd01" for index
            // 1 returns true, for index 0 false.
            if (string.IsNullOrWhiteSpace(maHD2)) return false;
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                DataRow r = dtItem.Rows[i];
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached) continue;
                if (i == currentRowIndex) continue;
                string existing = Convert.ToString(r["MaHD2"]);
                if (maHD2.Equals(existing, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        private void gCN_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // The edited column is read from the grid's current column.
            string strFieldChanged = g.Cols[g.Col].Name;
            if (CoreCols.Is("TienTT", strFieldChanged))
            {
                double value = CoreCols.GetDouble("TienTT", g);
                double tienCon = CoreCols.GetDouble("TienCL", g);
                
                // Payment is capped at the remaining balance. Example: TienCL 300, entered 350,
                // gives a warning and 300 written to both the grid cell and its table row.
                if (value > tienCon)
                {
                    Msg.Warning("Số tiền chi không được lớn hơn số tiền còn lại.");
                    g[e.Row, "TienTT"] = tienCon;
                    // IndexOf returns -1 when the grid row has no table row, so the range check
                    // guards the write.
                    int dt_Right = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                    if (dt_Right >= 0 && dt_Right < dtItem.Rows.Count)
                    {
                        dtItem.Rows[dt_Right]["TienTT"] = tienCon;
                    }
                }
                // Totals are recomputed after every TienTT edit, capped or not.
                TinhTongTien();
            }
            else if (CoreCols.Is("MaHD2", strFieldChanged))
            {
                // A duplicate code is blanked in both the grid cell and the bound table row,
                // leaving an empty line.
                string newMaHD2 = Convert.ToString(g[e.Row, "MaHD2"]);
                int dt_IsDuplicateMaHD2 = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                if (IsDuplicateMaHD2(newMaHD2, dt_IsDuplicateMaHD2))
                {
                    Msg.Warning($"Hóa đơn [{newMaHD2}] đã có trong danh sách.");
                    g[e.Row, "MaHD2"] = "";
                    if (dt_IsDuplicateMaHD2 >= 0 && dt_IsDuplicateMaHD2 < dtItem.Rows.Count)
                    {
                        dtItem.Rows[dt_IsDuplicateMaHD2]["MaHD2"] = "";
                    }
                }
            }
        }

        /// <summary>
        /// Called by the grid lookup; the current grid row is mapped to its table index so it is
        /// not counted as its own duplicate.
        /// </summary>
        private void sfHoaDon_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null) return;

            // Check if dr["MaPhieu2"] is already selected in dtItem
            string selectedMaHD2 = Convert.ToString(dr["MaPhieu2"]);
            int dt_Right = dtItem.Rows.IndexOf(g.GetDataRow(g.Row));
            if (IsDuplicateMaHD2(selectedMaHD2, dt_Right))
            {
                Msg.Warning($"Hóa đơn [{selectedMaHD2}] đã có trong danh sách.");
                // Editor text is cleared too, so the rejected code is not left showing in the open
                // editor.
                g.EditorText = "";
                g[g.Row, "MaHD2"] = "";
                return;
            }

            g[g.Row, "LoaiCT"] = dr["LoaiCT"];
            g.EditorText = Convert.ToString(dr["MaPhieu2"]);
            g[g.Row, "MaHD2"] = dr["MaPhieu2"];
            g[g.Row, "ID1"] = txtID1.Text;
            // Written as "Thu"; GetDataForSave turns it into "Chi" at save.
            g[g.Row, "ThuChi"] = "Thu";
            g[g.Row, "MaHD"] = dr["MaPhieu"];
            g[g.Row, "SoHoaDon"] = dr["SoHoaDon"];
            g[g.Row, "NgayHoaDon"] = dr["NgayHoaDon"];
            g[g.Row, "TienHD"] = dr["TienHD"];
            g[g.Row, "TienCL"] = dr["TienCL"];
            // Moves editing to the TienCL column of the filled line.
            g.StartEditing(g.Row, g.Cols["TienCL"].Index);
        }

        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the payee field jumps to the grid's first cell.
            if (e.KeyCode != Keys.Enter) return;
            g.StartEditFirstCell();
        }

        private void cboMaKH_aaItemSelected(object sender, System.EventArgs e)
        {
            // Ignored while the Load handler holds Loading.
            if (Loading) { return; }
            // The contract lookup is filtered by the newly selected customer.
            cboMaHopDong.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue);
            DataRow dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
                cboMaTien.SelectedValue = dr["MaTien"].ToText();

                // Opening payable balance is fetched only when its field is shown.
                if (txtTienNo.Visible) txtTienNo.NumValue = LayTienDK();
            }
            // While data is being loaded the grid is left alone.
            if (Mode == Status_Form.ProcessingData) return;
            // Selecting the current customer (at first the one the form was opened with) does not
            // clear the grid. That keeps the invoice line loaded in NewMode for that customer.
            if (cboMaKH.SelectedValue != null && cboMaKH.SelectedValue.Equals(MaKhachHang)) return;
            // An empty selection leaves MaKhachHang unchanged. Example: MaKhachHang "KH1",
            // selection cleared to "": the values differ, MaKhachHang stays "KH1" and the lines
            // are still deleted.
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue)) MaKhachHang = cboMaKH.SelectedValue;
            // Clear existing items when selecting a new KH
            for (int i = dtItem.Rows.Count - 1; i >= 0; i--)
            {
                // Only lines for which CanAccess is true are deleted; the loop runs backwards for
                // the same index reason as DeleteRowNull.
                if (dtItem.Rows[i].CanAccess())
                {
                    dtItem.Rows[i].Delete();
                }
            }
            // Redraw is off while rebinding and formatting, and the finally turns it back on even
            // if FormatGrid throws.
            g.Redraw = false;
            try
            {
                g.DataSource = dtItem;
                FormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private double LayTienDK()
        {
            // Passes tomorrow's date as the cutoff with the selected customer.
            return PosCongNo.GetValueNoDK_PhaiTra(TalriRo.DateUtils.SqlValue(DateTime.Today.AddDays(1)), cboMaKH.SelectedValue);
        }

        private void cboHinhThuc_aaItemChanged(object sender, System.EventArgs e)
        {
            // While editing, a change of payment form is noted in the grid's GhiChu value instead
            // of switching numbering.
            if (Mode == Status_Form.EditForm)
            {
                string strGhiChu = $"Đổi loại hình thanh toán {cboHinhThuc.SelectedValue}";
                g.SetValue("GhiChu", strGhiChu);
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
