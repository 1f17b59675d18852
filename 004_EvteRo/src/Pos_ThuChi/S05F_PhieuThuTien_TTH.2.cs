/*
 * Shows and saves one customer receipt, made of a header row (entity.drInfo, the same row as
 * dtInfo.Rows[0] in practice) and detail rows in dtItem. The constructor picks the numbering
 * counter from the payment kind. Setupform wires lookups and events, and the mode overrides move
 * data between rows and controls. The From... methods prefill a new receipt from an order,
 * invoice, dispatch order or transport settlement row, and they need the first detail row that
 * NewMode creates. Saving runs BeforeSave (validate, copy controls to the header), then Save
 * (renumber if the ID is taken, stamp rows, write both tables), then AfterSave (automatic offset
 * for deposits).
 */
using PrineVo;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using TalriRo;
using EvteRo.Lookup.Handlers;
using WelteRex;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;

namespace EvteRo.Pos_ThuChi
{
    [MenuForm("lblS101_PhieuThuTien_TTH")]
    public partial class S05F_PhieuThuTien_TTH : SydaraFormChungTu
    {
        /// <summary>
        /// Invoked last in NewMode, after dtItem is sure to hold a row, so a handler can prefill
        /// the new receipt, for example through a From... method that writes dtItem.Rows[0].
        /// </summary>
        public Action<S05F_PhieuThuTien_TTH> OnLoadPhieuThu;

        #region FormField -----------------------------------------------------------------

        [Forms.FieldTLeft("MaKH", Label = "Khách hàng", Width = FieldWidth.FULL)]
        public SydaraComboBox cboMaKH { get; set; }
        [Forms.FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.FULL)]
        public TextEditor txtDienThoai { get; set; }
        [Forms.FieldTLeft("NguoiNop", Label = "Người nộp", Width = FieldWidth.FULL)]
        public TextEditor txtNguoiNop { get; set; }
        [Forms.FieldTLeft("NVKD", Label = "NV thu", Width = FieldWidth.FULL)]
        public SydaraComboBox cboNVKD { get; set; }

        [Forms.FieldTLeft("TongTien", Label = "Số tiền", Width = FieldWidth.FULL)]
        public SydaraNumber txtTongTien { get; set; }
        /// <summary>
        /// The deposit flag is stored in the LaThuCoc column of the first detail row, not the
        /// header: OnItemLoaded reads it from there and GetDataForSave writes it back.
        /// </summary>
        [Forms.FieldTLeft("LaThuCoc", Label = "Thu tiền cọc của khách hàng", Width = FieldWidth.FULL)]
        public AdaCheckBox chkLaThuCoc { get; set; }
        //// cong nợ

        [Forms.FieldTLeftReadOnly("TienNo", Label = "Nợ củ",Width = FieldWidth.FULL)]
        public SydaraNumber txtTienNo { get; set; }

        [Forms.FieldTLeft("GhiChu", Label = "Ghi chú", Width = FieldWidth.FULL)]
        public TextEditor txtGhiChu { get; set; }

        [Forms.FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.DOUBLE)]
        public TextEditor txtLyDo { get; set; }
        /// <summary>
        /// Receipt number; locked in read-only and edit mode, and refilled from entity.ID2 when the
        /// payment kind changes on a new form.
        /// </summary>
        [Forms.FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.DOUBLE)]
        public TextEditor txtID2 { get; set; }
        [Forms.FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.DOUBLE)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Its value decides whether the receipt is cash or bank: counter, print template and
        /// report all test it with DbFuncs.IsTienMat.
        /// </summary>
        [Forms.FieldTRight("HinhThuc", lookupKey: typeof(LookupHinhThucTT), Width = FieldWidth.DOUBLE)]
        public SydaraComboBox cboHinhThuc { get; set; }
        [Forms.FieldTRight("LoaiPhieu", Label = "Loại phiếu", Width = FieldWidth.DOUBLE)]
        public SydaraComboBox cboLoaiPhieu { get; set; }
        [Forms.FieldTRight("TrangThaiCT", Label = "Tình trạng", Width = FieldWidth.DOUBLE)]
        public Controls.DropdownEditor cboTrangThaiCT { get; set; }

        [Forms.FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.DOUBLE)]
        public TextEditor txtDiaChi { get; set; }
        /// <summary>
        /// The chosen order becomes ID1Ref/ID2Ref on save, and together with the deposit box it
        /// triggers the automatic offset in AfterSave.
        /// </summary>
        [Forms.FieldBLeft("ID1DHB", Label = "Đơn hàng", Width = FieldWidth.DOUBLE)]
        public SydaraComboBox cboID1DHB { get; set; }
        [Forms.FieldBLeft("MaDA", lookupKey: typeof(LookupDuAn), Width = FieldWidth.DOUBLE)]
        public SydaraComboBox cboMaDA { get; set; }
        [Forms.FieldBLeft("MaHopDong", lookupKey: typeof(LookupHopDong), Width = FieldWidth.DOUBLE)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [Forms.FieldBRight("MaTien", lookupKey: typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }
        [Forms.FieldBRightReadOnly("MaNVLap", lookupKey: typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }

        protected override System.Collections.Generic.List<Forms.FieldCategory> GetPanels()
        {
            // The grid panel is not requested here; detail rows are kept in dtItem and edited
            // through the header controls.
            return new System.Collections.Generic.List<Forms.FieldCategory>() { Forms.FieldCategory.Detail, Forms.FieldCategory.Info, Forms.FieldCategory.Command, Forms.FieldCategory.Tool };
        }

        protected override MetroFramework.Controls.MetroTabPage DefaultActiveTab()
        {
            // tabPageInfo, which holds grid g, is removed in the constructor, so tabPageMore is
            // the only tab left to open.
            return tabPageMore;
        }
        #endregion ----------------------------------------------------------------
        /// <summary>
        /// Holds only "TM" or "NH" once the constructor runs; it is set from IsTienMat in the
        /// constructor and again when the payment kind changes on a new form.
        /// </summary>
        string strHinhThuc = "TM";
        /// <summary>
        /// When false, TinhTongTien leaves txtTongThanhToan untouched.
        /// </summary>
        bool TinhLaiTongTien = true;
        /// <summary>
        /// When ReadOnly, picking a customer no longer rewrites the first detail row.
        /// </summary>
        public PTMode PTMode = PTMode.Normal;
        /// <summary>
        /// Prefills a deposit receipt from an order row: the amount comes from TienCoc, and the
        /// order is linked, selected, locked and marked as a deposit so that AfterSave offsets it.
        /// Call after NewMode, since it writes dtItem.Rows[0].
        /// </summary>
        public void FromDonHangThuTM(string tenkh,DataRow drInfo, string ghichu = "")
        {
            double tongtien = CoreCols.GetDouble(Cols.TienCoc, drInfo);
            string id2 = CoreCols.GetString(Cols.ID2, drInfo);
            string id1 = CoreCols.GetString(Cols.ID1, drInfo);
            string makh = CoreCols.GetString(Cols.MaKH, drInfo);

            // ID1Ref/ID2Ref point back to the source order; GetDataForSave rewrites them from
            // cboID1DHB when it has a value, and this method selects the order there below.
            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.ID1, drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, id2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, makh);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, ghichu);

            CoreCols.SetValue("LyDo", entity.drInfo, $"Thu tiền cọc cho [{id2}]");
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            // TongTien and TongThanhToan get the same figure, as TinhTongTien keeps them equal.
            CoreCols.SetValue("TongTien", entity.drInfo, tongtien);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, tongtien);

            // Rows[0] throws if dtItem is empty, which is why the row NewMode adds must already
            // exist.
            var dr = dtItem.Rows[0];
            dr["ID1"] = base.entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = makh;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = tongtien;
            dr["Huy"] = 0;

            cboMaKH.SelectedValue = makh;
            cboID1DHB.SelectedValue = id1;
            // Locking the order combo keeps the offset in AfterSave tied to this order.
            cboID1DHB.Enabled = false;
            cboID1DHB.AllowEdit = false;
            txtTongTien.NumValue = tongtien;

            // LaThuCoc is set on the detail row and on the checkbox. Save copies the checkbox
            // back into this row, and AfterSave only offsets when that box is ticked.
            CoreCols.SetValue("LaThuCoc", dr, "True");
            chkLaThuCoc.Checked = true;
            // Records the link to the source order; FromLoai carries the order counter code.
            entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem() { FromID1 = id1, FromID2 = id2, FromLoai = ModCounter.DDHBan.Code, GhiChu = "" });


        }
        /// <summary>
        /// Prefills a bank receipt that settles an invoice paid by another party, MaKH2. The amount
        /// comes from TienChuyenNo and is booked twice: a "Giam" row for the invoice customer and a
        /// "Tang" row for MaKH2. For example, 500,000 gives one row of 500,000 with ThuocTinh Giam
        /// for makh and one of 500,000 with ThuocTinh Tang for MaKH2.
        /// </summary>
        public void FromHoaDonThuNH(string tenkh, DataRow drInfo, string ghichu = "")
        {
            double tongtien = CoreCols.GetDouble("TienChuyenNo", drInfo);
            string id2 = CoreCols.GetString(Cols.ID2, drInfo);
            string id1 = CoreCols.GetString(Cols.ID1, drInfo);
            string makh = CoreCols.GetString(Cols.MaKH, drInfo);

            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.ID1, drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, id2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, makh);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, ghichu);

            CoreCols.SetValue("LyDo", entity.drInfo, $"Thu tiền cấn trừ nợ qua ngân hàng [{id2}]");
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, tongtien);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, tongtien);

            string MaKH2 = CoreCols.GetString("MaKH2", drInfo);
            // The payer's display name is read from S00T_KhachHang, column TenKH_V, by MaKH2.
            string TenKH2 = DataUtil.getDataColFrmOneField("S00T_KhachHang", "MaKH", MaKH2, "TenKH_V");

            // Clearing drops the row NewMode added, so the detail holds exactly these two rows.
            // GetDataForSave later rewrites only the first of them.
            base.dtItem.Rows.Clear();

            var dr = base.dtItem.Rows.Add();
            dr["ID1"] = base.entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = makh;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = tongtien;
            dr["ThuocTinh"] = "Giam";
            dr["Huy"] = 0;
            dr["GhiChu"] = $"Giảm nợ lý do đối tượng [{TenKH2}] Thanh toán giùm hóa đơn [{id2}]";


            var dr2 = base.dtItem.Rows.Add();
            dr2["ID1"] = base.entity.ID1;
            dr2["ThuChi"] = "Thu";
            dr2["MaKH"] = MaKH2;
            dr2["TenKH"] = TenKH2;
            dr2["TongTien"] = tongtien;
            dr2["ThuocTinh"] = "Tang";
            dr2["GhiChu"] = $"Thanh toán hóa đơn [{id2}] công nợ cho đối tượng [{tenkh}]";
            dr2["Huy"] = 0;

            cboMaKH.SelectedValue = makh;


            // Unlike the other prefill methods this one sets the footer total directly as well,
            // and it adds no IDRefs entry and leaves the order combo alone.
            txtTongThanhToan.NumValue = tongtien;
            txtTongTien.NumValue = tongtien;
        }
        /// <summary>
        /// Prefills a receipt for an advance on a dispatch order: the amount is TongTamUng, the
        /// vehicle number goes into MaDA and Field3, and Field1/Field2 keep the source ID1 and ID2.
        /// The deposit box is not ticked, so AfterSave does no offset.
        /// </summary>
        public void FromLenhDieuXeThuTM(string tenkh, DataRow drInfo, string ghichu = "")
        {
            double tongtien = CoreCols.GetDouble("TongTamUng", drInfo);
            string id2 = CoreCols.GetString(Cols.ID2, drInfo);
            string id1 = CoreCols.GetString(Cols.ID1, drInfo);
            string makh = CoreCols.GetString(Cols.MaKH, drInfo);

            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.ID1, drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, id2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, makh);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, ghichu);
            CoreCols.SetValue(Cols.MaDA, entity.drInfo, CoreCols.GetString(Cols.SoXe, drInfo));

            CoreCols.SetValue("LyDo", entity.drInfo, $"Thu tiền tạm ưng cho lệnh [{id2}]");
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, tongtien);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, tongtien);

            var dr = dtItem.Rows[0];
            dr["ID1"] = base.entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = makh;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = tongtien;
            dr["Huy"] = 0;
            dr["Field1"] = CoreCols.GetString(Cols.ID1, drInfo);
            dr["Field2"] = CoreCols.GetString(Cols.ID2, drInfo);
            dr["Field3"] = CoreCols.GetString(Cols.SoXe, drInfo);
            dr["GhiChu"] = $"Thu tiền tạm ưng cho lệnh [{id2}]";
            txtTongTien.NumValue = tongtien;



            cboMaKH.SelectedValue = makh;
            cboID1DHB.Enabled = false;
            cboID1DHB.AllowEdit = false;

            // This link uses the order counter code as FromLoai, the same as the deposit path.
            entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem() { FromID1 = id1, FromID2 = id2, FromLoai = ModCounter.DDHBan.Code, GhiChu = "" });


        }
        /// <summary>
        /// Prefills a refund receipt from a transport settlement: the payer is the row's TaiXe, and
        /// the caller supplies the amount. LoaiPhieu is forced to "TBT"; since NewMode writes
        /// "TTH", this has to run after NewMode for "TBT" to stay.
        /// </summary>
        public void FromQuyetToanVC(string tenkh, DataRow drInfo, double TienHoanUng)
        {

            entity.drInfo["LoaiPhieu"] = "TBT";
            cboLoaiPhieu.SelectedValue = "TBT";

            string soxe = CoreCols.GetString(Cols.SoXe, drInfo);
            string id2 = CoreCols.GetString(Cols.ID2, drInfo);
            string id1 = CoreCols.GetString(Cols.ID1, drInfo);
            string makh = CoreCols.GetString("TaiXe", drInfo);
            // With source ID2Ref "A1" and id2 "Q9" the reason reads "Thu tiền hoàn ứng LĐX [A1],
            // QTVC : [Q9]"; the same text becomes the detail note.
            string lydo = "Thu tiền hoàn ứng LĐX [" + CoreCols.GetString(Cols.ID2Ref, drInfo) + "], QTVC : [" + id2 + "]";


            CoreCols.SetValue(Cols.ID1Ref, entity.drInfo, CoreCols.GetString(Cols.ID1, drInfo));
            CoreCols.SetValue(Cols.ID2Ref, entity.drInfo, id2);
            CoreCols.SetValue(Cols.MaKH, entity.drInfo, makh);
            CoreCols.SetValue(Cols.TenKH, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.NguoiNop, entity.drInfo, tenkh);
            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, "");
            CoreCols.SetValue(Cols.MaDA, entity.drInfo, CoreCols.GetString(Cols.SoXe, drInfo));

            CoreCols.SetValue("LyDo", entity.drInfo, lydo);
            CoreCols.SetValue(Cols.DiaChi, entity.drInfo, CoreCols.GetString(Cols.DiaChi, drInfo));
            CoreCols.SetValue(Cols.DienThoai, entity.drInfo, CoreCols.GetString(Cols.DienThoai, drInfo));
            CoreCols.SetValue(Cols.MaNVKD, entity.drInfo, CoreCols.GetString(Cols.MaNVKD, drInfo));
            CoreCols.SetValue("TongTien", entity.drInfo, TienHoanUng);
            CoreCols.SetValue("TongThanhToan", entity.drInfo, TienHoanUng);


            CoreCols.SetValue("MaXe", base.Entity.drInfo, soxe);



            var dr = dtItem.Rows[0];
            dr["ID1"] = base.entity.ID1;
            dr["ThuChi"] = "Thu";
            dr["MaKH"] = makh;
            dr["TenKH"] = tenkh;
            dr["TongTien"] = TienHoanUng;
            dr["Huy"] = 0;
            dr["Field1"] = CoreCols.GetString(Cols.ID1, drInfo);
            dr["Field2"] = CoreCols.GetString(Cols.ID2, drInfo);
            dr["Field3"] = soxe;
            dr["GhiChu"] = lydo;
            txtTongTien.NumValue = TienHoanUng;

            cboMaKH.SelectedValue = makh;

            // The order combo is hidden for this kind of receipt, and the link is recorded with
            // the QuyetToanVC counter code.
            cboID1DHB.Visible = false;
            entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem() { FromID1 = id1, FromID2 = id2, FromLoai = ModCounter.QuyetToanVC.Code, GhiChu = "" });

        }


        /// <summary>
        /// A non-empty maPhieu opens an existing receipt read-only unless copy is true; an empty
        /// maPhieu or a copy starts in New mode. For example, ("PT01", "TM", false) opens
        /// read-only, while ("PT01", "TM", true) starts a new receipt.
        /// </summary>
        public S05F_PhieuThuTien_TTH(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();

            base.strID1 = maPhieu;
            string hinhthuc = HinhThuc;
            IsCopy = copy;

            Mode = (!string.IsNullOrEmpty(maPhieu) && !IsCopy) ? Status_Form.ReadOnly : Status_Form.New;

            // Stored procedure names the entity uses to load the header and the detail rows.
            entity.SqlGetInfo = "S05S_GetDataInfo_ThuTien";
            entity.SqlGetItem = "S05S_GetData_ThuTien_KH";



            // Normalises the argument to "TM" or "NH", so the test below and later ones only see
            // these two values.
            strHinhThuc = DbFuncs.IsTienMat(hinhthuc) ? "TM" : "NH";



            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                base.Counter = ModCounter.PhieuThuTien;
            }
            else
            {
                base.Counter = ModCounter.PhieuThuNganHang;
            }


            // The grid and its tab are taken out, so the receipt is edited only through the header
            // fields.
            g.Visible = false;
            tabFormInfo.TabPages.Remove(tabPageInfo);


            base.entity.EntityType = EntityTableType.PosThuChi;


        }

        private void S05F_PhieuThuTien_Load(System.Object sender, System.EventArgs e)
        {
            // Debt is looked up only when a customer is already selected.
            if (cboMaKH.SelectedValue != null && cboMaKH.SelectedValue != "")
            {
                txtTienNo.NumValue = LayTienDK();
            }

        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            // The extra button cancels offsets for this receipt; PreEdit makes it visible when an
            // offset blocks editing.
            buttons.Add(ButtonEvent.WithClick("btnHuyCanTru", "Hủy cấn trừ", btnHuyCanTru_Click));
            return buttons;
        }



        /// <summary>
        /// Editing is refused when the period is locked, when the receipt is already offset against
        /// an invoice, or when getHDSDaCanTru reports offset invoices. In the last case the
        /// cancel-offset button is shown so the user can undo the offset first.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;


            var hd = PosThuChis.CheckPhieuThuCanTru(strID1);
            if (!string.IsNullOrEmpty(hd.ID2))
            {
                Msg.Warning("Phiếu thu đã được cấn trừ cho mã hóa đơn " + hd.ID2 + " bạn vui lòng nhấn hủy cần trừ trước rồi mới sửa được ");
                return false;
            }


            var ID1 = CoreCols.GetString(Cols.ID1Ref, this.Entity.drInfo);

            var so_phieu_can_tru = PosThuChis.getHDSDaCanTru(entity.ID1);

            if (!StringUtils.IsNullOrEmpty(so_phieu_can_tru))
            {
                Msg.Warning($"Đã cần trừ cho hóa đơn {so_phieu_can_tru}, không được phép chỉnh sửa");
                QuickButtonVisible("btnHuyCanTru", true);
                return false;
            }



            return true;
        }

        protected override bool BeforeSave()
        {
            // The locked-period check applies only to new forms here; existing receipts were
            // already checked in PreEdit.
            if (IsNewForm && entity.CheckKhoaSo()) return false;

            string chamloi = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(chamloi))
            {
                Msg.Warning(chamloi);
                return false;
            }

            // Control values are copied into the header row only after validation passes, so a
            // rejected save leaves the row unchanged.
            UIForms.GetDataFromControl(this, base.dtInfo.Rows[0]);
            // NguoiNop is written again from the textbox text after the bulk copy.
            CoreCols.SetValue(Cols.NguoiNop, base.dtInfo.Rows[0], txtNguoiNop.Text);

            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, System.EventArgs e)
        {
            // Deletion is blocked in a locked period; DoClose is handed to the delete routine as
            // its callback.
            if (entity.CheckKhoaSo()) return;


            PosThuChis.DeletePhieuThu(strID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, System.EventArgs e)
        {
            PrintBC();
        }

        protected override void Setupform()
        {
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            // Choosing a customer fills address, phone, payer, the first detail row and the debt;
            // see cboMaKH_aaItemSelected.
            cboMaKH.aaItemChanged += new EventHandler(cboMaKH_aaItemSelected);



            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);

            cboLoaiPhieu.LookupKey = typeof(LookupLoaiPhieuThu);

            cboMaHopDong.aaItemChanged += cboMaHopDong_aaItemChanged_1;
            LookupNhanVien.ComboMaster_MaNV(cboNVKD);

            // Only a cash kind is preselected here; a bank kind is picked for new forms further
            // down.
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboHinhThuc.SelectedValue = strHinhThuc;
            }

            // Attached after the cash preselect, so that preselect does not reach the handler; the
            // bank fund chosen below for a new form does, and renumbers the receipt.
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;

            txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
            txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;
            txtTongTien.aaTextChanged += new aaTextChangedEventHandler(txtTongTien_aaTextChanged);

            txtTongTien.KeyDown += new KeyEventHandler(txtTongTien_KeyDown);
            cboID1DHB.LookupKey = typeof(LookupDonHangKH);
            // The order combo is usable only while the deposit box is ticked;
            // chkLaThuCoc_CheckedChanged keeps this in step.
            cboID1DHB.Enabled = chkLaThuCoc.Checked;
            chkLaThuCoc.CheckStateChanged += new System.EventHandler(this.chkLaThuCoc_CheckedChanged);

            // Enter in the note box reuses the payer handler and moves focus back to the amount.
            txtGhiChu.aaKeyDown += txtNguoiNop_aaKeyDown;
            cboID1DHB.Enabled = chkLaThuCoc.Checked;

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

        /// <summary>
        /// Loads the header row into the controls; for a deposit it restores the order from ID1Ref,
        /// and for a new form it resets the date and payment kind.
        /// </summary>
        void SetDataControl()
        {
            UIForms.SetRowToControl(this, base.dtInfo.Rows[0]);

            if (chkLaThuCoc.Checked)
            {
                cboID1DHB.SelectedValue = CoreCols.GetString(Cols.ID1Ref, entity.drInfo);
            }

            if (IsNewForm)
            {
                dtpNgayLap.Value = DateTime.Now;
                cboHinhThuc.SelectFirstItem();
            }

        }

        protected override void OnItemLoaded()
        {
            // Amount, note and deposit flag are read from the first detail row; GetBool falls back
            // to false when the flag has no value.
            txtTongTien.NumValue = CoreCols.GetDouble("TongTien", base.dtItem.Rows[0]);
            txtGhiChu.Text = CoreCols.GetString("GhiChu", base.dtItem.Rows[0]);

            chkLaThuCoc.Checked = CoreCols.GetBool("LaThuCoc", base.dtItem.Rows[0], false);
        }

        /// <summary>
        /// Ignores IsEnable: these controls stay locked in every mode, and the print template
        /// follows the current payment kind.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            txtTienNo.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuThuTien_Mat" : "S05F_PhieuThuTien_NH";
        }

        /// <summary>
        /// Collects every problem into one message, one per line, and uses stt to focus the first
        /// failing control: 2 number, 3 payment kind, 5 customer. For example, a missing number and
        /// a missing customer give both lines and focus txtID2. A negative amount adds a line but
        /// moves no focus. An empty result means the data may be saved.
        /// </summary>
        string CheckDataBeforeSave()
        {
            var strLoi = "";
            int stt = 0;

            if (txtID2.IsEmpty)
            {
                strLoi += "Chưa nhập mã phiếu.\r\n";
                if (stt == 0) stt = 2;
            }
            string msgMa = "";
            // IsValidNhapMa fills msgMa with the reason, which is shown after "Mã phiếu".
            if (!txtID2.IsValidNhapMa(ref msgMa))
            {
                strLoi += $"Mã phiếu {msgMa}\r\n";
                if (stt == 0) stt = 2;
            }

            if (cboHinhThuc.IsEmpty)
            {
                strLoi += "Chưa chọn hình thức thanh toán.\r\n";
                if (stt == 0) stt = 3;
            }
            if (cboMaKH.IsEmpty)
            {
                strLoi += "Chưa chọn khách hàng.\r\n";
                if (stt == 0) stt = 5;
            }
            if (txtTongTien.NumValue < 0) strLoi += "Chưa nhập tiền thu.\r\n";

            switch (stt)
            {
                case 2: txtID2.Focus(); break;
                case 3: cboHinhThuc.Focus(); break;
                case 4: cboMaNVLap.Focus(); break;
                case 5: cboMaKH.Focus(); break;
            }

            return strLoi;
        }

        /// <summary>
        /// Runs inside Save after any renumbering, so the rows carry the final entity.ID1. Only the
        /// first detail row is rewritten from the controls; any further rows, such as the second
        /// one built by FromHoaDonThuNH, keep their prefilled values.
        /// </summary>
        void GetDataForSave()
        {
            // A receipt saved without any detail row gets one here, built from the controls.
            if (this.Entity.dtItem.Rows.Count == 0)
            {
                this.Entity.dtItem.Rows.Add();
                var dri = Entity.dtItem.Rows[0];
                CoreCols.SetValue(Cols.ID1, dri, entity.ID1);
                CoreCols.SetValue(Cols.ThuChi, dri, "Thu");
                CoreCols.SetValue(Cols.Huy, dri, 0);
                CoreCols.SetValue("TongTien", dri, txtTongTien.NumValue);
                CoreCols.SetValue("GhiChu", dri, txtGhiChu.Text);
                CoreCols.SetValue("LaThuCoc", dri, chkLaThuCoc.Checked);
                CoreCols.SetValue("MaKH", dri, cboMaKH.SelectedValue);
              
            }

            var dr = base.dtItem.Rows[0];


            CoreCols.SetValue(Cols.ID1, dr, entity.ID1);
            CoreCols.SetValue(Cols.ThuChi, dr, "Thu");
            CoreCols.SetValue(Cols.Huy, dr, 0);
            CoreCols.SetValue("TongTien", dr, txtTongTien.NumValue);
            CoreCols.SetValue("GhiChu", dr, txtGhiChu.Text);
            CoreCols.SetValue("LaThuCoc", dr, chkLaThuCoc.Checked);
            CoreCols.SetValue("MaKH", dr, cboMaKH.SelectedValue);

            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Thu");
            CoreCols.SetValue(Cols.ID1, Entity.drInfo, entity.ID1);
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);


            if (cboMaTien.IsEmpty)
            {
                // An empty currency falls back to the system's base currency.
                base.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            // An empty receipt type is saved as "TTH", the type NewMode also sets.
            if (StringUtils.IsNullOrEmpty(cboLoaiPhieu.SelectedValue))
            {
                CoreCols.SetValue("LoaiPhieu", entity.drInfo, "TTH");
            }


            // With multi-currency on, the rate is taken from cboMaTien.aaValueName; otherwise it
            // is 1.
            base.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";


            // A chosen order overwrites ID1Ref/ID2Ref, including any reference a From... method
            // set.
            if (!StringUtils.IsNullOrEmpty(cboID1DHB.SelectedValue))
            {
                CoreCols.SetValue(Cols.ID1Ref, this.Entity.drInfo, cboID1DHB.SelectedValue);
                CoreCols.SetValue(Cols.ID2Ref, this.Entity.drInfo, cboID1DHB.SelectedName);

            }
        }

        protected override void Save(DbExecutor db)
        {
           
            // GetDataForSave stamps entity.ID1 onto the rows after the existence check, so a
            // renumbered ID1 is carried into dtItem.
            // A new form can hold an ID1 that another save has already written. Reloading the IDs
            // takes the next free number, so ExecUpdate below inserts a new row instead of
            // overwriting an existing receipt.
            if (entity.IsNewMode && db.IsExists("S05T_ThuChiTien", "ID1", entity.ID1))
            {
                string oldID1 = entity.ID1;
                // LoadIDs takes the next free ID1, and the old one is logged next to it.
                entity.LoadIDs();

                log.Info("[{0}] Newmode but exists, increased {1}", oldID1, entity.ID1);
            }
            GetDataForSave();

           
            // The header is written keyed on ID1 and the detail rows keyed on ID, both through the
            // same executor.
            db.ExecUpdate("S05T_ThuChiTien", "ID1", base.dtInfo);
            db.ExecUpdate("S05T_ThuChiTien_KH", "ID", base.dtItem);
          
        }

        protected override void FormatGrid()
        {
        }

        protected override void TinhTongTien()
        {
            // The footer total simply mirrors the amount; it is called on every change of
            // txtTongTien.
            if (!TinhLaiTongTien) return;

            txtTongThanhToan.NumValue = txtTongTien.NumValue;
        }

        private void PrintBC()
        {
            System.Data.DataSet ds3 = new System.Data.DataSet();
            // The print data works on copies, so the columns added for the report never reach the
            // form's tables.
            var p1 = base.dtInfo.Copy();
            p1.TableName = "dtInfo";

            DataUtil.AddColumn(p1, "TenKH");
            DataUtil.AddColumn(p1, "TenNVLap");
            DataUtil.AddColumn(p1, "TienChu");


            var dr = p1.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            // The amount in words is built from TongThanhToan, not from TongTien.
            dr["TienChu"] = DataUtil.TranslateToText(dr["TongThanhToan"]);


            var p2 = base.dtItem.Copy();
            p2.TableName = "dtTienKH";

            ds3.Tables.Add(p1);
            ds3.Tables.Add(p2);

            // Cash receipts use the cash report layout and all other payment kinds the bank
            // layout, the same choice SetEnableControl makes for the template.
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {

                UI.Reports.frmReport.ShowReport(this, ds3, "S05F_PhieuThuTien_Mat");
            }
            else
            {
                UI.Reports.frmReport.ShowReport(this, ds3, "S05F_PhieuThuTien_NH");
            }
        }

        #region --
        protected override void NewMode()
        {
            // The customer is cleared, so the first branch below usually runs and focus lands on
            // cboMaKH.
            cboMaKH.SelectedValue = "";
            entity.drInfo["LoaiPhieu"] = "TTH";
            cboLoaiPhieu.SelectedValue = "TTH";
            // Adds the detail row that the From... methods and cboMaKH_aaItemSelected write into.
            base.dtItem.Rows.Add();
            if (cboMaKH.SelectedValue == null || StringUtils.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                cboMaKH.Focus();
            }
            else
            {
                txtTongTien.Focus();
                txtTienNo.NumValue = LayTienDK();
            }

            SysList.Populate(this);
            // Checked again after SysList.Populate, so dtItem holds at least one row before the
            // callback runs.
            if (!(base.dtItem.Rows.Count > 0))
            {
                base.dtItem.Rows.Add();
            }

            // Runs last, so a handler sees a fully set-up new receipt.
            OnLoadPhieuThu?.Invoke(this);
        }
        protected override void ReadOnlyMode()
        {

            // Loads the controls from the header, then restores the order from ID1Ref whether or
            // not the deposit box is ticked.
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
            // The customer can be changed only on cash receipts; for bank receipts it stays fixed
            // in edit mode.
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
            // tự động cấn trừ công nợ phiếu thu ứng trước nếu có

            if (chkLaThuCoc.Checked &&
                !StringUtils.IsNullOrEmpty(cboID1DHB.SelectedValue) &&
                !StringUtils.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                Db.ProcNonQuery("S05S_CanTruCongNo_Auto",
                    "@MaKH", System.Data.SqlDbType.NVarChar, cboMaKH.SelectedValue,
                    "@lang", System.Data.SqlDbType.NVarChar, lg,
                    "@type", System.Data.SqlDbType.SmallInt, 0,
                    "@pID1", System.Data.SqlDbType.NVarChar, cboID1DHB.SelectedValue);

                Db.ProcNonQuery("S04S_UpdateTong_Info",
                    "@ID1", System.Data.SqlDbType.NVarChar, cboID1DHB.SelectedValue,
                    "@LoaiPhieu", System.Data.SqlDbType.NVarChar, "TTH",
                    "@UserID", System.Data.SqlDbType.NVarChar, CurrentUser.User);

            }

        }

        /// <summary>
        /// Wired to grid g in the designer; g is hidden, and the handler does nothing.
        /// </summary>
        private void gKH_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {

        }

        private void gKH_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {


        }


        private void txtNguoiNop_aaKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter moves focus to the amount; other keys are ignored.
            if (e.KeyCode != Keys.Return) return;
            txtTongTien.Focus();
        }

        private void cboMaKH_aaItemSelected(object sender, System.EventArgs e)
        {
            // Nothing happens while no customer is selected; otherwise the customer is passed to
            // the contract lookup as @MaKH.
            if (cboMaKH.SelectedValue == null) return;
            cboMaHopDong.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, cboMaKH.SelectedValue);
            var dr = cboMaKH.SelectedRow;
            // Without a selected row, address and phone are cleared and nothing else is updated.
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                return;
            }

            txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
            txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
            // The payer name is filled from the customer only when the user has not typed one.
            if (StringUtils.IsNullOrEmpty(txtNguoiNop.Text))
            {
                txtNguoiNop.Text = cboMaKH.SelectedName;
            }

            if (PTMode != PTMode.ReadOnly)
            {
                string TenKH = CoreCols.GetString("Name", dr);

                // đối tượng thu
                DataRow drBenThu = DataUtil.FirstRow(base.dtItem);
                // base.strID1 may still be empty on a new form; GetDataForSave stamps entity.ID1
                // onto this row before saving.
                drBenThu["ID1"] = base.strID1;
                drBenThu["ThuChi"] = "Thu";
                drBenThu["MaKH"] = cboMaKH.SelectedValue;
                drBenThu["TenKH"] = TenKH;
                drBenThu["Huy"] = 0;
            }


            if (txtTienNo.Visible)
            {
                txtTienNo.NumValue = LayTienDK();
            }


        }

        /// <summary>
        /// Opening receivable for the selected customer, computed up to tomorrow's date; the
        /// remaining arguments are passed as 0 and an empty string.
        /// </summary>
        double LayTienDK()
        {
            var makh = cboMaKH.SelectedValue;
            return PosCongNo.GetValueNoDK_PhaiThu(DateUtils.SqlValue(System.DateTime.Today.AddDays(1)), makh, 0, "");
        }

        /// <summary>
        /// Opening receivable for one customer and contract, taken from a scalar SQL function.
        /// Single quotes are doubled before being placed in the literal, so "a'b" becomes "a''b".
        /// Returns 0 when the query yields no row.
        /// </summary>
        double LayTienDKHD()
        {
            var makh = (cboMaKH.SelectedValue ?? "").Replace("'", "''");
            var mahd = (cboMaHopDong.SelectedValue ?? "").Replace("'", "''");
            var sql = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong('" + makh + "','" + mahd + "','" + DateUtils.SqlValue(System.DateTime.Today.AddDays(1)) + "')";
            var data = Db.QueryReturnTable(sql);
            if (data.Rows.Count > 0) return Fields.ToDouble(data.Rows[0][0]); else return 0;
        }

        private void S05F_PhieuThuTien_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // The confirmation appears only while adding or editing; answering No keeps the form
            // open.
            if (Mode == Status_Form.New || Mode == Status_Form.Edit)
            {
                if (Msg.QuestionClose() == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }

        }


        #endregion ---

        private void btnHuyCanTru_Click(object sender, System.EventArgs e)
        {
            // Does nothing for a receipt without an ID1.
            if (StringUtils.IsNullOrEmpty(entity.ID1)) return;
            PosThuChis.HuyCanTru(entity.ID1);
        }

        private void cboMaHopDong_aaItemChanged_1(object sender, EventArgs e)
        {
            if (txtTienNo.Visible)
            {
                // The debt box switches to the contract-level figure whenever a contract is
                // chosen.
                txtTienNo.Text = Convert.ToString(LayTienDKHD());
            }
        }

        private void cboHinhThuc_aaItemChanged(object sender, System.EventArgs e)
        {
            // In edit mode the change is only recorded as a note, in the first detail row and in
            // the note box; numbering stays as it is.
            if (Mode == Status_Form.Edit)
            {
                var lydoDoi = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue.ToString();

                base.dtItem.Rows[0]["GhiChu"] = lydoDoi;
                txtGhiChu.Text = lydoDoi;
            }
            else if (IsNewForm)
            {
                // On a new form the kind decides the counter, and LoadIDs draws a number from it.
                // For example, switching from the cash fund to a bank fund changes the counter to
                // PhieuThuNganHang and shows a new bank receipt number. In read-only mode nothing
                // happens.
                strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";

                if (DbFuncs.IsTienMat(strHinhThuc))
                {
                    base.Counter = ModCounter.PhieuThuTien;
                }
                else
                {
                    base.Counter = ModCounter.PhieuThuNganHang;
                }

                entity.LoadIDs();
                txtID2.Text = entity.ID2;
            }
        }

        private void tabPageMore_Click(object sender, EventArgs e)
        {

        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            // Keeps the footer total equal to the amount as it is typed.
            TinhTongTien();
        }

        private void txtTongTien_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the note; other keys are ignored.
            if (e.KeyCode != Keys.Return) return;
            txtGhiChu.Focus();
        }
        private void chkLaThuCoc_CheckedChanged(object sender, EventArgs e)
        {
          
            // The order combo follows the box only when the header has no ID1Ref yet, so a receipt
            // prefilled from an order keeps that order locked.
            if (StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.ID1Ref, entity.drInfo)))
            {
                cboID1DHB.Enabled = chkLaThuCoc.Checked;
            }
        }
    }
}
