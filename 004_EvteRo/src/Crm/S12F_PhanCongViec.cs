/*
 * Assigns work rows to one sales invoice and derives each row's lượt and points from the invoice
 * total and the lap-type jobs. The user picks an invoice through btnTimHDS. LoadInfo then fills
 * the read-only header, LoadItems loads the CRM_PhanBoCongViec rows for that ID1, and
 * TinhLaiTongLuot recomputes the totals. Row edits, added rows and deleted rows re-run
 * TinhLaiTongLuot, and the header completion date is copied to the data rows of g. On save,
 * TinhDiemAll recomputes points per ID1 before g.Table is written, and AfterSave then runs
 * CRM_TinhAllDiemCV for the same ID1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using TalriRo.Forms;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Crm
{
    [MenuForm("lblS12_PhanCongViec")]
    public class S12F_PhanCongViec : SydaraChungTu, IFormAddTap
    {
        /// <summary>
        /// Points at the same object as the base field entity, so PhanCongVienEntity members such
        /// as IsLoaiCVLap, TinhHeSoDoanhThu and TinhDiemRow can be called without a cast.
        /// </summary>
        private PhanCongVienEntity currentEntity;

        /// <summary>
        /// Set by LoadInfo from the invoice's NgayLap and copied into each added row. It keeps the
        /// DateTime default until an invoice is loaded.
        /// </summary>
        private DateTime ngayChungTu;

        /// <summary>
        /// Chains to the id/isCopy constructor with an empty id and no copy.
        /// </summary>
        public S12F_PhanCongViec()
            : this("", false)
        {
            InitializeComponent();
            currentEntity = new PhanCongVienEntity("", false);
            entity = currentEntity;
        }

        /// <summary>
        /// Holds the LoaiCV of the current row as it was before the latest pick in its combo.
        /// G_AfterEdit uses it so that moving a row away from a lap type still triggers a recount.
        /// </summary>
        private string loaiCvCu = "";
        /// <summary>
        /// Columns whose edit can change the lap count, so G_AfterEdit recomputes totals only when
        /// one of these is edited.
        /// </summary>
        private List<string> COL_TINH_LAI = new List<string> { "LoaiCV", "CaLV", "TrangThai", "HeSoVatVa" };
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Both the base field entity and currentEntity are set to one new PhanCongVienEntity built
        /// from id1 and isCopy.
        /// </summary>
        public S12F_PhanCongViec(string id1 = "", bool isCopy = false)
        {
            InitializeComponent();
            currentEntity = new PhanCongVienEntity(id1, isCopy);
            entity = currentEntity;
        }

        /// <summary>
        /// All the header fields from here on are filled by code: LoadInfo sets the customer,
        /// invoice, address, total, HeSoDoanhThu and NoiDiemLap fields, and TinhLaiTongLuot sets
        /// the lượt and per-lượt fields. Only dtpNgayHoanThanh is editable.
        /// </summary>
        [FieldTLeft("MaKH", Label = "Khách hàng", Width = FieldWidth.Col3, Editable = false)]
        public TextEditor txtMaKH { get; set; }

        [FieldTLeft("TenKH", Label = "Tên K.hàng", Width = FieldWidth.Col4, Editable = false)]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("ID2", Label = "Đơn hàng", Width = FieldWidth.Col3, Editable = false)]
        public TextEditor txtID2 { get; set; }

        [FieldTLeft("DcGiaoHang", Label = "Đc công trình", Width = FieldWidth.Col4, Editable = false)]
        public TextEditor txtDcGiaoHang { get; set; }

        [FieldTLeft("TongTien", Label = "Tổng tiền", Width = FieldWidth.Col3, Editable = false)]
        public SydaraNumber txtTongTien { get; set; }

        [FieldTLeft("HeSoDoanhThu", Label = "Hệ số doanh thu", Width = FieldWidth.Col3, Editable = false)]
        public TextEditor txtHeSoDoanhThu { get; set; }

        [FieldTLeft("NoiDiemLap", Label = "Nồi điểm LAP (20×HS)", Width = FieldWidth.Col3, Editable = false)]
        public TextEditor txtNoiDiemLap { get; set; }

        [FieldTLeft("TongLuotLap", Label = "Tổng lượt lắp", Width = FieldWidth.Col3, Editable = false)]
        public TextEditor txtTongLuotLap { get; set; }

        [FieldTLeft("DiemCoBan", Label = "Điểm cơ bản / 1 lượt", Width = FieldWidth.Col3, Editable = false)]
        public SydaraNumber txtDiemCoBan1Luot { get; set; }

        /// <summary>
        /// The only editable header field. Its ValueChanged handler pushes the date into
        /// NgayHoanThanh on the rows.
        /// </summary>
        [FieldTLeft("NgayHoanThanh", Label = "Ngày dự kiến hoàn thành", Width = FieldWidth.Col3)]
        public DateEditor dtpNgayHoanThanh { get; set; }

        private void S2F_PhanCongViec_Load(object sender, EventArgs e)
        {
            // The handlers are attached on Load, so row events raised before the form loads do not
            // trigger a recount.
            g.AfterAddRow += G_AfterAddRow;
            g.AfterEdit += G_AfterEdit;
            g.DeletedRow += G_DeletedRow;
        }

        private void G_DeletedRow(FlatGrid sender, DataGridViewRow row)
        {
            TinhLaiTongLuot();
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.TLeft, FieldCategory.TRight, FieldCategory.BLeft, FieldCategory.BRight };
        }

        /// <summary>
        /// Adds the invoice search button to the base buttons. NewMode shows it, while EditMode and
        /// ReadOnlyMode hide it, so an invoice can only be chosen for a new document.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();
            buttons.Add(ButtonEvent.WithClick("btnTimHDS", "Tìm đơn hàng", btnTimHDS_Click));
            return buttons;
        }

        protected override void Setupform()
        {
            g.RegisterComboEditor("MaNVPhuTrach", "LookupNhanVien");
            g.RegisterComboEditor("CaLV", "LookupCaLamViec");
            // The callback saves the row's current LoaiCV into loaiCvCu before it replaces the
            // editor text with the chosen item's Code. G_AfterEdit then sees both the old and the
            // new type.
            g.RegisterComboEditor("LoaiCV", "LookupLoaiCongViec", null, (e) =>
            {
                loaiCvCu = CoreCols.GetString("LoaiCV", g);
                g.EditorText = CoreCols.GetString("Code", e);
            });
            g.RegisterComboEditor("TrangThai", "LookupTrangThaiPhanBoCongViec");
            g.RegisterComboEditor("HeSoVatVa", "LookupHeSoVatVa");
            // dtpNgayHoanThanh
            dtpNgayHoanThanh.SkipInitValue = true;
            dtpNgayHoanThanh.ValueChanged += DtpNgayHoanThanh_ValueChanged;
        }

        /// <summary>
        /// An empty picker clears NgayHoanThanh on every data row. Otherwise the new date is
        /// written to all data rows, either without a prompt when the stored date is at or before
        /// MinDate, or after the user confirms a change of day.
        /// </summary>
        private void DtpNgayHoanThanh_ValueChanged(object sender, EventArgs e)
        {
            int row = g.FirstDataRow;
            if (dtpNgayHoanThanh.IsEmpty)
            {
                while (row < g.Rows.Count)
                {
                    if (!g.IsDataRow(row))
                    {
                        row++;
                        continue;
                    }
                    CoreCols.SetValue("NgayHoanThanh", row, g, DBNull.Value);
                    row++;
                }
                return;
            }

            // Read without a row index, so the stored date compared below comes from the position
            // CoreCols.GetDateTime uses by default.
            DateTime ngay_hoan_thanh = CoreCols.GetDateTime("NgayHoanThanh", g);
            DateTime new_value = dtpNgayHoanThanh.Value;
            // Both dates are compared as dd/MM/yyyy text, so a change that keeps the same day (for
            // example 10:00 to 15:00 on one date) raises no prompt and writes nothing.
            string new_date_str = new_value.ToString("dd/MM/yyyy");
            string old_date_str = ngay_hoan_thanh.ToString("dd/MM/yyyy");
            if (ngay_hoan_thanh <= dtpNgayHoanThanh.MinDate || !Object.Equals(new_date_str, old_date_str))
            {
                string message = "Xác nhận đổi ngày hoàn thành " + new_date_str;
                // A stored date at or before MinDate counts as unset, and the short-circuit skips
                // the question in that case.
                if (ngay_hoan_thanh <= dtpNgayHoanThanh.MinDate || Msg.Question(message) == DialogResult.Yes)
                {
                    while (row < g.Rows.Count)
                    {
                        if (!g.IsDataRow(row))
                        {
                            row++;
                            continue;
                        }
                        CoreCols.SetValue("NgayHoanThanh", row, g, new_value);
                        row++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a new row from the header and loaded invoice: the IDs, document date, the TongTien
        /// and HeSoDoanhThu values, the creator, and TrangThai "HT". NgayHoanThanh starts empty.
        /// </summary>
        private void G_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            CoreCols.SetValue(Cols.ID1, g, entity.ID1);
            CoreCols.SetValue(Cols.ID2, g, txtID2.Text);
            // The rows are of a sales invoice, as "Tạo công việc" stores them: the board selects by LoaiCT.
            CoreCols.SetValue("LoaiCT", g, VCTypes.HoaDonSi);
            CoreCols.SetValue("NgayThucHien", g, DateTime.Now);
            CoreCols.SetValue("NgayChungTu", g, ngayChungTu);
            CoreCols.SetValue("TrangThai", g, "HT");
            // Không tính số liệu tại đây, thay vào đó tại AfterSave sẽ chạy SP tính lại toàn bộ
            // Map sang chi tiết
            CoreCols.SetValue("TongTien", g, txtTongTien.NumValue);
            CoreCols.SetValue("DcGiaoHang", g, txtDcGiaoHang.Text);
            // Cập nhật lên detail để consistent
            CoreCols.SetValue("HeSoDoanhThu", g, txtHeSoDoanhThu.Text);
            CoreCols.SetValue("NoiDiemLap", g, txtNoiDiemLap.Text);
            CoreCols.SetValue("DiemCoBan1Luot", g, txtDiemCoBan1Luot.NumValue);
            CoreCols.SetValue("DcGiaoHang", g, txtDcGiaoHang.Text);
            CoreCols.SetValue("NguoiTao", g, CurrentUser.EmpID);
            CoreCols.SetValue("NgayTao", g, DateTime.Now);
            CoreCols.SetValue("NgayHoanThanh", g, DBNull.Value);

            // Re-applied for the new row so the computed and audit columns stay locked.
            DisableEditCols();
        }

        protected override void FormatGrid()
        {
            base.FormatGrid();
            DisableEditCols();
        }

        /// <summary>
        /// Locks the computed columns (lượt, points, coefficient) and the audit columns, which are
        /// filled only by code or stored procedures. Each name must exist in g.Cols.
        /// </summary>
        private void DisableEditCols()
        {
            g.Cols["LuotTuTinh"].AllowEditing = false;
            g.Cols["DiemCoBan"].AllowEditing = false;
            g.Cols["DiemThucNhan"].AllowEditing = false;
            g.Cols["HeSoDoanhThu"].AllowEditing = false;
            g.Cols["NgayThucHien"].AllowEditing = false;
            g.Cols["NgayHoanThanh"].AllowEditing = false;
            g.Cols["NgayChungTu"].AllowEditing = false;
            g.Cols["NguoiTao"].AllowEditing = false;
            g.Cols["NgayTao"].AllowEditing = false;
            g.Cols["UserCapNhat"].AllowEditing = false;
            g.Cols["NgayCapNhat"].AllowEditing = false;
        }

        /// <summary>
        /// LuotTuTinh is set to 2 for a lap row whose CaLV is "SC" and to 1 otherwise, on every
        /// edit. UserCapNhat and NgayCapNhat are stamped on every edit as well.
        /// </summary>
        private void G_AfterEdit(object sender, FlatEditEventArgs e)
        {
            string col_name = e.ColName;
            string loai_cv = CoreCols.GetString("LoaiCV", g);
            bool isLoaiCVLap = currentEntity.IsLoaiCVLap(loai_cv);
            int luotTuTinh = 1;
            if (isLoaiCVLap && "SC".Equals(CoreCols.GetString("CaLV", g)))
            {
                luotTuTinh = 2;
            }
            CoreCols.SetValue("LuotTuTinh", g, luotTuTinh);

            if (COL_TINH_LAI.Contains(col_name))
            {
                // When the new type is not lap, the previous type in loaiCvCu is checked, so
                // changing LAP to another type still lowers the total.
                if (!isLoaiCVLap)
                {
                    isLoaiCVLap = currentEntity.IsLoaiCVLap(loaiCvCu);
                }
                // Thông tin thay đổi tác động đến cả tổng lượt, tính lại tổng lượt
                if (isLoaiCVLap)
                {
                    TinhLaiTongLuot();
                }
            }
            CoreCols.SetValue("UserCapNhat", g, CurrentUser.EmpID);
            CoreCols.SetValue("NgayCapNhat", g, DateTime.Now);
        }

        /// <summary>
        /// TinhDiemAll must run first so the point columns are current before g.Table is sent to
        /// UpdateTable against CRM_PhanBoCongViec.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // Chia lượt cho từng nhân viên -> số điểm thực nhận
            TinhDiemAll();
            DataTable dt = g.Table;
            // Save lại phân công các công việc
            db.UpdateTable("select * from CRM_PhanBoCongViec", dt);
        }

        // Chạy sau insert, update, delete
        // Vì số liệu tổng tạo qua master có thể có thay đổi như thêm xóa dòng trong detial, cập nhật hệ số doanh thu sau thay đổi đơn hàng
        // Tính lại từ đầu, tránh sai do tính incremental
        // Build lại điểm toàn bộ các lần liên quan
        protected override void AfterSave()
        {
            // An empty @LoaiCV and @Type 0 are passed, and only @ID1 narrows the procedure to this
            // invoice.
            Db.ProcNonQuery("CRM_TinhAllDiemCV",
                "@ID1", SqlDbType.NVarChar, entity.ID1, 
                "@LoaiCV", SqlDbType.NVarChar, "",
                "@Type", SqlDbType.SmallInt, 0);
        }

        /// <summary>
        /// Reloads the header and rows only when entity.dtInfo has at least one row; otherwise the
        /// base read-only view is left as is.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            QuickButtonVisible("btnTimHDS", false);
            base.ReadOnlyMode();
            if (entity.dtInfo == null || entity.dtInfo.Rows.Count == 0)
            {
                return;
            }
            LoadInfo(entity.drInfo);
            LoadItems();
        }

        protected override void EditMode()
        {
            base.EditMode();            
            QuickButtonVisible("btnTimHDS", false);
        }

        /// <summary>
        /// Clears the completion date so that a date from a previous document is not pushed onto
        /// the new rows.
        /// </summary>
        protected override void NewMode()
        {
            QuickButtonVisible("btnTimHDS", true);            
            dtpNgayHoanThanh.Clear();
        }

        /// <summary>
        /// Opens a single-selection search over wholesale invoices, using sp_GetList_Master with
        /// Type PosBKMasterType.HoaDonBanSi and Huy 0. MaCN, MaBP and NVLP are sent empty, and the
        /// visible filters cover status, customer, customer group, warehouse and sales staff.
        /// </summary>
        protected void btnTimHDS_Click(object sender, EventArgs e)
        {
            ReportDef rp = ReportDef.New("")
                .WithStoreMaster("sp_GetList_Master")
                .WithGrid("S04F_BK_HoaDonBanSi.g")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(LookupTrangThaiCT))
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .AddHidden("NVLP", SqlDbType.NVarChar, "")
                .ComboNhanVien("NVKD", "NV KD")
                .AddHidden("MaCN", SqlDbType.NVarChar, "")
                .AddHidden("MaBP", SqlDbType.NVarChar, "")
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi);

            var f = new EvteRo.Pos_Common.SearchChungTuSingle(new EvteRo.Pos_Common.SearchRequest
            {
                Multiple = false,
                ReportMaster = rp,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = (ctx) =>
                {
                    // The selection is wrapped in UIBlock.Block and marshalled with Invoke, so
                    // LoadInfo and LoadItems update the controls on the form's own thread.
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            frmHDS_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = (selectedRows) => selectedRows.Count == 1,
                SetParam = setParam => { }
            });
            f.Owner = this;
            f.Show();
        }

        private void frmHDS_SelectItem(EvteRo.Pos_Common.SearchContext ctx)
        {
            // Index 0 is safe here because OnCanSelect allows a selection only when exactly one
            // row is chosen.
            DataRow drHDS = ctx.rowsItem[0];            
            LoadInfo(drHDS);
            LoadItems();
        }

        /// <summary>
        /// "top 0" returns the column schema of CRM_PhanBoCongViec with no rows, which serves as
        /// the target table for import.
        /// </summary>
        protected override DataTable GetTableForImport()
        {
            return Db.QueryReturnTable("select top 0 * from CRM_PhanBoCongViec");
        }

        protected override ImportEntityTemplate GetImportTemplate()
        {
            return new ImportPhanCongViec();
        }

        protected override void ShowImport()
        {
            DorvoTixStepper f = new DorvoTixStepper(g, GetTableForImport())
            {
                FormName = this.Name,
                PreferredPrimaryColumns = new[] { "ID2" }
            };
            // The imported table replaces all of dtItem through Clear and then Merge. Both
            // recalculations then run: TinhTongTien refreshes the header totals, and TinhDiemAll
            // refreshes points per ID1.
            f.OnSingleTableDone = (tbl) =>
            {
                entity.dtItem.Clear();
                entity.dtItem.Merge(tbl);
                TinhTongTien();
                TinhDiemAll();
                return true;
            };

            base.ShowImport(f);
        }

        /// <summary>
        /// Copies ID1 from the invoice row into entity, so LoadItems and AfterSave work on that
        /// invoice's ID1. For example, a TongTien for which TinhHeSoDoanhThu returns 3 gives
        /// HeSoDoanhThu "3" and NoiDiemLap "60".
        /// </summary>
        private void LoadInfo(DataRow drHDS)
        {
            entity.ID1 = CoreCols.GetString(Cols.ID1, drHDS);
            entity.ID2 = CoreCols.GetString(Cols.ID2, drHDS);
            txtID2.Text = entity.ID2;
            ngayChungTu = CoreCols.GetDateTime("NgayLap", drHDS);
            txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drHDS);
            double tongTien = CoreCols.GetDouble("TongTien", drHDS);
            txtTongTien.NumValue = tongTien;
            // Thông tin đơn hàng đủ điều kiện tạo lượt phân bổ
            int hsDoanhThu = currentEntity.TinhHeSoDoanhThu(tongTien);
            txtHeSoDoanhThu.Text = hsDoanhThu.ToString();
            txtNoiDiemLap.Text = (20 * hsDoanhThu).ToString();
            string maKH = CoreCols.GetString(Cols.MaKH, drHDS);
            // Thông tin khách hàng
            txtMaKH.Text = maKH;
            // Expects at least one customer row for maKH, because the name is read from Rows[0].
            DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
            txtTenKH.Text = CoreCols.GetString("Name", dtKH.Rows[0]);
        }

        /// <summary>
        /// Counts lượt per ID1 over rows whose LoaiCV equals LoaiCVLap, adding 2 for CaLV "SC" and
        /// 1 otherwise, then adds TinhTongLuotLap(id1). For example, an ID1 with one SC lap row,
        /// one other lap row, and TinhTongLuotLap returning 1 gets 2+1+1 = 4.
        /// </summary>
        private void TinhDiemAll()
        {
            Dictionary<string, int> dicLuot = new Dictionary<string, int>();
            currentEntity.IsLoaiCVLap("LAP");
            // LoaiCVLap is concatenated into the DataTable.Select filter string, so the rows
            // compared are those whose LoaiCV text equals it exactly.
            DataRow[] rowsLuot = g.Table.Select("LoaiCV = '" + currentEntity.LoaiCVLap + "'");
            //cập nhật dic lượt từng id1
            foreach (DataRow dr in rowsLuot)
            {
                string id1 = CoreCols.GetString("ID1", dr);
                string caLV = CoreCols.GetString("CaLV", dr);
                int luot = "SC".Equals(caLV) ? 2 : 1;
                int c;
                dicLuot.TryGetValue(id1, out c);
                dicLuot[id1] = c + luot;
            }
            // The loop walks a copy of the keys, so assigning into dicLuot does not change the
            // collection being enumerated.
            HashSet<string> dic_ID1 = new HashSet<string>(dicLuot.Keys);
            //Lặp qua từng id1 tìm thêm xem tồn tại trưng bày không
            foreach (string id1 in dic_ID1)
            {
                int luot_tu_tinh = currentEntity.TinhTongLuotLap(id1);
                dicLuot[id1] = dicLuot[id1] + luot_tu_tinh;
            }
            int row = g.FirstDataRow;
            while (row < g.Rows.Count)
            {
                if (!g.IsDataRow(row))
                {
                    row++;
                    continue;
                }
                // A row whose ID1 has no lap rows gets tongLuot 0 from TryGetValue. Unlike
                // TinhLaiTongLuot, this pass computes HeSoDoanhThu and NoiDiemLap from each row's
                // own TongTien.
                string id1 = CoreCols.GetString("ID1", g, row);
                int tongLuot;
                dicLuot.TryGetValue(id1, out tongLuot);
                double tongTien = CoreCols.GetDouble("TongTien", g, row);
                int heSo = currentEntity.TinhHeSoDoanhThu(tongTien);
                int diemCanDat = 20 * heSo;
                CoreCols.SetValue("TongLuotLap", row, g, tongLuot);
                CoreCols.SetValue("HeSoDoanhThu", row, g, heSo);
                CoreCols.SetValue("NoiDiemLap", row, g, diemCanDat);
                currentEntity.TinhDiemRow(g, tongLuot, id1, row);
                row++;
            }
        }


        /// <summary>
        /// The base total hook is redirected to the lượt recount, so any base caller of
        /// TinhTongTien refreshes lượt and points.
        /// </summary>
        protected override void TinhTongTien()
        {
            TinhLaiTongLuot();
        }

        /// <summary>
        /// Gọi khi có thay đổi 1 trong các cột: LoaiCV, CaLV, TrangThai, HeSoVatVa (LuotTuTinh)
        /// 1. Tính tổng lượt phụ thuộc vào LoaiCV, CaLV
        /// 2. Tính lại Nồi điểm, Điểm cơ bản/ 1 lượt
        /// </summary>
        private void TinhLaiTongLuot()
        {
            // The first pass sets LuotTuTinh on each data row and sums it only for lap rows, while
            // non-lap rows get 1 but add nothing.
            int luot = 0;
            int row = g.FirstDataRow;
            while (row < g.Rows.Count)
            {
                if (!g.IsDataRow(row))
                {
                    row++;
                    continue;
                }
                if (currentEntity.IsLoaiCVLap(CoreCols.GetString("LoaiCV", g, row)))
                {
                    string sv = CoreCols.GetString("CaLV", g, row);
                    int tinhLuot = "SC".Equals(sv) ? 2 : 1;
                    CoreCols.SetValue("LuotTuTinh", row, g, tinhLuot);
                    luot += tinhLuot;
                }
                else
                {
                    CoreCols.SetValue("LuotTuTinh", row, g, 1);
                }
                row++;
            }

            // Coefficient and target points come from the header text boxes filled by LoadInfo,
            // not from each row's TongTien.
            int heSoDoanhThu = Fields.ToInt(txtHeSoDoanhThu.Text);
            int diemCanDat = Fields.ToInt(txtNoiDiemLap.Text);
            // Rounded to 2 decimals, with a zero-lượt guard. For example, NoiDiemLap 60 with 3
            // lượt gives 20, 60 with 7 gives 8.57, and no lap rows give 0.
            double heSo1Luot = luot > 0 ? Math.Round((double)diemCanDat / luot, 2) : 0d;

            txtTongLuotLap.Text = luot.ToString();
            txtDiemCoBan1Luot.Text = heSo1Luot.ToString();

            // Cập nhật lên detail để consistent
            row = g.FirstDataRow;
            while (row < g.Rows.Count)
            {
                if (!g.IsDataRow(row))
                {
                    row++;
                    continue;
                }
                CoreCols.SetValue("TongLuotLap", row, g, luot);
                CoreCols.SetValue("HeSoDoanhThu", row, g, heSoDoanhThu);
                CoreCols.SetValue("NoiDiemLap", row, g, diemCanDat);
                currentEntity.TinhDiemRow(g, luot, heSo1Luot, entity.ID1, row);
                row++;
            }
        }

        /// <summary>
        /// Replaces the data source of g with the saved CRM_PhanBoCongViec rows for entity.ID1, so
        /// entity.ID1 must already be set by LoadInfo.
        /// </summary>
        private void LoadItems()
        {
            dtItem = PrineVo.Db.QueryReturnTable("select * from CRM_PhanBoCongViec where ID1 = @ID1",
                 "@ID1", SqlDbType.NVarChar, entity.ID1);
            // Redraw is turned off while the table is rebound and formatted, and the finally block
            // turns it back on even if formatting throws.
            g.Redraw = false;
            try
            {
                g.DataSource = dtItem;
                g.AllowEditing = true;
                g.AllowAddNew = true;
                g.AllowDelete = true;
                g.SetFormatGrid();
                // Column locks are applied again after SetFormatGrid, on the columns as they stand
                // after this rebinding.
                DisableEditCols();
            }
            finally { g.Redraw = true; }
            // Header totals are recomputed from the loaded rows once the grid is rebound.
            TinhLaiTongLuot();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the form's sizes and layout order and wires Load to S2F_PhanCongViec_Load, which
        /// attaches the row event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new Point(10, 817);
            this.pnlBottom.Size = new Size(1450, 35);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Size = new Size(1458, 606);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new Size(1450, 564);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new Point(4, 38);
            this.tabPageMore.Size = new Size(1450, 564);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new Size(1446, 1);
            // 
            // g
            // 
            this.g.Margin = new Padding(0);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1570, 1);
            // 
            // S12F_PhanCongViec
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1470, 862);
            this.Name = "S12F_PhanCongViec";
            this.Text = "Phân công việc";
            this.Load += new EventHandler(this.S2F_PhanCongViec_Load);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Serializable record pairing a revenue range, TuDoanhSo to DenDoanhSo, with an integer HeSo.
    /// </summary>
    [Serializable]
    public class HeSoItem
    {
        public double TuDoanhSo { get; set; }
        public double DenDoanhSo { get; set; }
        public int HeSo { get; set; }
    }
}
