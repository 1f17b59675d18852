/*
 * Records work assignments against a wholesale order and scores each assignment row. The user
 * picks an order through the search button, LoadInfo fills the read-only header from it, and
 * LoadItems binds the CRM_PhanBoCongViec rows that share its ID1. Edits to LoaiCV, CaLV, TrangThai
 * or HeSoVatVa re-run TinhLaiTongLuot, which counts turns over the grid, splits the header's point
 * pool per turn and hands each row to currentEntity.TinhDiemRow. Save first runs TinhDiemAll,
 * which groups turns per ID1, then writes the grid table, and AfterSave calls a stored procedure
 * for the same ID1. The handlers share the entity, ngayChungTu (captured in LoadInfo, copied into
 * new rows) and loaiCvCu (captured when the LoaiCV combo picks a value).
 */
using TalriRo;
using TalriRo.Forms;
using EvteRo.Controls;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Crm
{
    [PrineVo.MenuForm("lblS12_PhanCongViec")]
    public class S12F_PhanCongViec : PrineVo.Forms.SydaraFormChungTu, PrineVo.IFormAddTap
    {
        /// <summary>
        /// Holds the same object as the base entity field but with its concrete type, so the
        /// scoring helpers (IsLoaiCVLap, TinhHeSoDoanhThu, TinhDiemRow, TinhTongLuotLap) can be
        /// called without casts; both constructors assign both fields together.
        /// </summary>
        PhanCongVienEntity currentEntity;
        /// <summary>
        /// Set only by LoadInfo from the order's NgayLap and copied into the NgayChungTu column of
        /// every row added afterwards.
        /// </summary>
        private DateTime ngayChungTu;

        public S12F_PhanCongViec() : this("", false)
        {
            InitializeComponent();
            currentEntity = new PhanCongVienEntity("", false);
            entity = currentEntity;
        }
        /// <summary>
        /// Holds the grid row's LoaiCV as it was just before the combo wrote a new code, so
        /// G_AfterEdit can still recompute when a scoring type is changed to a non-scoring one.
        /// </summary>
        string loaiCvCu = "";
        /// <summary>
        /// Names of the columns whose edit triggers a full recount in G_AfterEdit; edits to any
        /// other column only refresh that row's LuotTuTinh and audit fields.
        /// </summary>
        List<string> COL_TINH_LAI = new List<string>() { "LoaiCV", "CaLV", "TrangThai", "HeSoVatVa" };
        
        [PrineVo.Forms.FieldTLeft("MaKH", Label = "Khách hàng", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.TextEditor txtMaKH { get; set; }

        [PrineVo.Forms.FieldTLeft("TenKH", Label = "Tên K.hàng", Width = PrineVo.Forms.FieldWidth.W4, Editable = false)]
        public PrineVo.TextEditor txtTenKH { get; set; }

        [PrineVo.Forms.FieldTLeft("ID2", Label = "Đơn hàng", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.TextEditor txtID2 { get; set; }

        [PrineVo.Forms.FieldTLeft("DcGiaoHang", Label = "Đc công trình", Width = PrineVo.Forms.FieldWidth.W4, Editable = false)]
        public PrineVo.TextEditor txtDcGiaoHang { get; set; }

        [PrineVo.Forms.FieldTLeft("TongTien", Label = "Tổng tiền", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.SydaraNumber txtTongTien { get; set; }

        [PrineVo.Forms.FieldTLeft("HeSoDoanhThu", Label = "Hệ số doanh thu", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.TextEditor txtHeSoDoanhThu { get; set; }

        [PrineVo.Forms.FieldTLeft("NoiDiemLap", Label = "Nồi điểm LAP (20×HS)", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.TextEditor txtNoiDiemLap { get; set; }

        [PrineVo.Forms.FieldTLeft("TongLuotLap", Label = "Tổng lượt lắp", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.TextEditor txtTongLuotLap { get; set; }

        [PrineVo.Forms.FieldTLeft("DiemCoBan", Label="Điểm cơ bản / 1 lượt", Width = PrineVo.Forms.FieldWidth.W3, Editable = false)]
        public PrineVo.SydaraNumber txtDiemCoBan1Luot { get; set; }

        [PrineVo.Forms.FieldTLeft("NgayHoanThanh", Label="Ngày dự kiến hoàn thành", Width = PrineVo.Forms.FieldWidth.W3)]
        public PrineVo.DateEditor dtpNgayHoanThanh { get; set; }

        /// <summary>
        /// Both constructors build the entity with the given id1 and copy flag; the parameterless
        /// one passes an empty id1 and no copy.
        /// </summary>
        public S12F_PhanCongViec(string id1 = "", bool isCopy = false)
        {
            InitializeComponent();
            currentEntity = new PhanCongVienEntity(id1, isCopy);
            entity = currentEntity;
        }

        /// <summary>
        /// Grid events are wired on Load rather than in the constructor; DeletedRow recounts
        /// unconditionally because a removed row may have carried turns.
        /// </summary>
        private void S2F_PhanCongViec_Load(object sender, EventArgs e)
        {
            g.AfterAddRow += new RowColEventHandler(G_AfterAddRow);
            g.AfterEdit += new RowColEventHandler(G_AfterEdit);
            g.DeletedRow += new PrineVo.DeleteRowEvent(G_DeletedRow);
        }

        private void G_DeletedRow(Row row)
        {
            TinhLaiTongLuot();
        }

        protected override List<PrineVo.Forms.FieldCategory> GetPanels()
        {
            return new List<PrineVo.Forms.FieldCategory>() {
                PrineVo.Forms.FieldCategory.TopLeft,
                PrineVo.Forms.FieldCategory.TopRight,
                PrineVo.Forms.FieldCategory.BottomRight,
                PrineVo.Forms.FieldCategory.Information,
            };
        }


        /// <summary>
        /// The extra search button is shown only in NewMode and hidden in EditMode and
        /// ReadOnlyMode, so an order can be attached only to a new document.
        /// </summary>
        protected override List<PrineVo.ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            list.Add(PrineVo.ButtonEvent.WithClick("btnTimHDS", "Tìm đơn hàng", new System.EventHandler(btnTimHDS_Click)));
            return list;
        }

        protected override void Setupform()
        {
            g.RegisterComboEditor("MaNVPhuTrach", "LookupNhanVien");

            g.RegisterComboEditor("CaLV", "LookupCaLamViec");
            // The callback runs before the combo's code is written: it first saves the current
            // LoaiCV into loaiCvCu, then replaces the editor text with the chosen row's Code.
            g.RegisterComboEditor("LoaiCV", "LookupLoaiCongViec", null, (row) => {
                loaiCvCu = TalriRo.CoreCols.GetString("LoaiCV", g);
                g.EditorText = TalriRo.CoreCols.GetString("Code", row);
            });
            g.RegisterComboEditor("TrangThai", "LookupTrangThaiPhanBoCongViec");
            g.RegisterComboEditor("HeSoVatVa", "LookupHeSoVatVa");
            // The ValueChanged handler is attached after SkipInitValue is set, so setting up the
            // picker does not raise the confirmation prompt.
            dtpNgayHoanThanh.SkipInitValue = true;
            dtpNgayHoanThanh.ValueChanged += DtpNgayHoanThanh_ValueChanged;
        }

        /// <summary>
        /// Applies the picker's date to NgayHoanThanh in every data row. Clearing the picker
        /// empties the column in all rows without asking; a new date is written only after the user
        /// answers Yes.
        /// </summary>
        private void DtpNgayHoanThanh_ValueChanged(object sender, EventArgs e)
        {
            int r = g.Rows.Fixed;
            if (dtpNgayHoanThanh.IsEmpty)
            {
                while (r < g.Rows.Count)
                {
                    CoreCols.SetValue("NgayHoanThanh", r, g, DBNull.Value);
                    r++;
                }
            } else
            {
                // The previous date is read from the grid's current row only, and that row stands
                // for every row in the check below.
                DateTime xulyCu = CoreCols.GetDateTime("NgayHoanThanh", g);
                DateTime xuLy = dtpNgayHoanThanh.Value;
                var dateString = xuLy.ToString("dd/MM/yyyy");
                var xuLyString = xulyCu.ToString("dd/MM/yyyy");

                // Dates are compared as day strings, so a change of time alone asks nothing. When
                // the current row's date is not after the picker's MinDate, it always asks.
                if (xulyCu > dtpNgayHoanThanh.MinDate && object.Equals(dateString , xuLyString)) return;
                string question = $"Xác nhận đổi ngày hoàn thành {dateString}";
                if (PrineVo.Views.Msg.Question(question) == DialogResult.Yes)
                {
                    while (r < g.Rows.Count)
                    {
                        CoreCols.SetValue("NgayHoanThanh", r, g, xuLy);
                        r++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a freshly added row from the header and the loaded order, so every row carries the
        /// same ID1, ID2, document date, TongTien and point pool. TrangThai starts as "HT",
        /// NgayHoanThanh starts empty and NguoiTao is the current user's EmpID.
        /// </summary>
        private void G_AfterAddRow(object sender, RowColEventArgs e)
        {
            CoreCols.SetValue(Cols.ID1, g, entity.ID1);
            CoreCols.SetValue(Cols.ID2, g, txtID2.Text);
            CoreCols.SetValue("NgayThucHien", g, DateTime.Now);
            CoreCols.SetValue("NgayChungTu", g, ngayChungTu);
            CoreCols.SetValue("TrangThai", g, "HT");

            CoreCols.SetValue("TongTien", g, txtTongTien.NumValue);
            CoreCols.SetValue("DcGiaoHang", g, txtDcGiaoHang.Text);
            CoreCols.SetValue("HeSoDoanhThu", g, txtHeSoDoanhThu.Text);
            CoreCols.SetValue("NoiDiemLap", g, txtNoiDiemLap.Text);
            CoreCols.SetValue("DiemCoBan1Luot", g, txtDiemCoBan1Luot.NumValue);
            CoreCols.SetValue("DcGiaoHang", g, txtDcGiaoHang.Text);

            CoreCols.SetValue("NguoiTao", g, PrineVo.CurrentUser.EmpID);
            CoreCols.SetValue("NgayTao", g, DateTime.Now);
            CoreCols.SetValue("NgayHoanThanh", g, DBNull.Value);
            // Computed and audit columns are locked each time a row is added, so the user cannot
            // type over values that the scoring and save steps write.
            DisableEditCols();
            
        }
        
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
        /// Runs after any cell edit. LuotTuTinh is 2 only when LoaiCV passes IsLoaiCVLap and CaLV
        /// is "SC", and 1 otherwise. Example: a scoring type on shift "SC" gets 2, the same type on
        /// any other shift gets 1.
        /// </summary>
        void G_AfterEdit(object sender, RowColEventArgs e)//change col
        {
            string changecol = g.Cols[g.Col].Name;

            string loaiCV = CoreCols.GetString("LoaiCV", g);
            bool isLoaiCvCoSoDiem = currentEntity.IsLoaiCVLap(loaiCV);

            int luotTuTinh = 1;
            if (isLoaiCvCoSoDiem && "SC".Equals(CoreCols.GetString("CaLV",g)))
            {
                luotTuTinh = 2;
            }

            CoreCols.SetValue("LuotTuTinh", g, luotTuTinh);

            if (COL_TINH_LAI.Contains(changecol))
            {
                // When the new type is not a scoring type, the type held before the edit decides,
                // so that turns from a row that used to count are taken off the totals.
                if (!isLoaiCvCoSoDiem)
                {
                    //TH: NV xóa / thay đổi loại CV => trừ đi số lượt cũ
                    isLoaiCvCoSoDiem = currentEntity.IsLoaiCVLap(loaiCvCu);
                }
                if (isLoaiCvCoSoDiem)
                {
                    TinhLaiTongLuot();
                }
            }

            CoreCols.SetValue("UserCapNhat", g, PrineVo.CurrentUser.EmpID);
            CoreCols.SetValue("NgayCapNhat", g, DateTime.Now);
        }

        /// <summary>
        /// TinhDiemAll runs before the write so TongLuotLap, HeSoDoanhThu, NoiDiemLap and each
        /// row's points are current; the grid's whole table is then written back through the
        /// "select * from CRM_PhanBoCongViec" command.
        /// </summary>
        protected override void Save(WelteRex.DbExecutor db)
        {
            TinhDiemAll();
            var table = g.Table;
            db.UpdateTable("select * from CRM_PhanBoCongViec", table);
        }

        /// <summary>
        /// After the save, the procedure CRM_TinhAllDiemCV runs for this ID1 with an empty LoaiCV
        /// and Type 0.
        /// </summary>
        protected override void AfterSave()
        {
            PrineVo.Db.ProcNonQuery("CRM_TinhAllDiemCV", "@ID1", System.Data.SqlDbType.NVarChar, entity.ID1, "@LoaiCV", System.Data.SqlDbType.NVarChar,
                "", "@Type", System.Data.SqlDbType.SmallInt, 0);
        }
        
        /// <summary>
        /// Header and rows are loaded only when the entity has at least one info row; otherwise the
        /// form stays in the base read-only state with empty fields.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            this.QuickButtonVisible("btnTimHDS", false);
            base.ReadOnlyMode();
            if (entity.dtInfo == null || entity.dtInfo.Rows.Count == 0) { return; }
            LoadInfo(entity.drInfo);
            LoadItems();
        }

        protected override void EditMode()
        {
            base.EditMode();            
            this.QuickButtonVisible("btnTimHDS", false);
        }

        protected override void NewMode()
        {
            this.QuickButtonVisible("btnTimHDS", true);
            dtpNgayHoanThanh.Clear();
        }

        /// <summary>
        /// Builds a report definition over wholesale invoices with customer, customer group,
        /// warehouse and sales staff filters, then opens a modeless search owned by this form. Only
        /// one master row may be chosen, and OnCanSelect accepts a selection only when it has
        /// exactly one row.
        /// </summary>
        protected void btnTimHDS_Click(object sender, EventArgs e)
        {
            var reportMaster = PrineVo.Reports.ReportDef.New("")
            .WithStoreMaster("sp_GetList_Master")
            .WithGrid("S04F_BK_HoaDonBanSi.g")
            .WithSystemParam(true, true, true, false)

            .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(LookupTrangThaiCT))

            .ComboMaKH("MaKH", "Khách hàng", "", true)
            .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true)
            .ComboKhoHang("MaKho", "Kho hàng", "", true)
            .AddHidden("NVLP", SqlDbType.NVarChar, "")

            .ComboNhanVien("NVKD", "NV KD", "", true)

            .AddHidden("MaCN", SqlDbType.NVarChar, "")
            .AddHidden("MaBP", SqlDbType.NVarChar, "")

            .AddHidden("Huy", SqlDbType.Bit, 0)
            .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
            ;

            SearchChungTuSingle searchForm = new SearchChungTuSingle(
                new SearchRequest
                {
                    Multiple = false, // ko chọn đc nhiều Master
                    ReportMaster = reportMaster,
                    GridDetailName = "S04F_HoaDonBanSi.gSearch",
                    OnSelected = (ctx) =>
                    {
                        // The selection is applied inside a UI block and marshalled onto the
                        // form's thread with Invoke, because LoadInfo and LoadItems change
                        // controls and rebind the grid.
                        PrineVo.UIBlock.Block(this, () =>
                        {
                            this.Invoke((MethodInvoker)delegate ()
                            {
                                frmHDS_SelectItem(ctx);
                            });
                        });
                    },
                    OnCanSelect = (selectedRows) => { return selectedRows.Count == 1; },
                    SetParam = (setParam) =>
                    {
                    }
                }
            );

            searchForm.Owner = this;
            searchForm.Show();
        }

        /// <summary>
        /// Takes the first selected row, which is the only one because of the single-selection
        /// rules, then fills the header and reloads the rows for its ID1.
        /// </summary>
        void frmHDS_SelectItem(SearchContext ctx)
        {
            DataRow drHDS = ctx.rowsItem[0];
            LoadInfo(drHDS);
            LoadItems();
        }


        /// <summary>
        /// "top 0" returns the CRM_PhanBoCongViec columns with no rows, giving the import an empty
        /// table of the right shape.
        /// </summary>
        protected override DataTable GetTableForImport()
        {
            string sql = "select top 0 * from CRM_PhanBoCongViec";
            return PrineVo.Db.QueryReturnTable(sql);
        }

        protected override PrineVo.ImportExport.ImportEntityTemplate GetImportTemplate()
        {
            return new ImportPhanCongViec();
        }

        /// <summary>
        /// Imported rows are keyed on ID2 and FindRow is cleared. OnDone replaces every item row
        /// with the imported table and rescores it through TinhDiemAll before reporting success,
        /// and TinhTongTien runs when the import window closes.
        /// </summary>
        protected override void ShowImport()
        {
            TalriRo.Forms.SydaraFormImport frm = new TalriRo.Forms.SydaraFormImport(
                g, GetTableForImport(), GetImportTemplate());
            frm.PrimaryColumn = "ID2";
            frm.FindRow = null;

            frm.AfterClose += () => TinhTongTien();

            frm.OnDone = (tbl) =>
            {
                entity.dtItem.Clear();
                entity.dtItem.Merge(tbl);
                TinhDiemAll();
                return true;
            };

            ShowImport(frm);
        }

        /// <summary>
        /// Sets the entity's ID1 and ID2 from the chosen order and derives the header. Example: if
        /// TinhHeSoDoanhThu returns 3 for the order's TongTien, HeSoDoanhThu shows 3 and NoiDiemLap
        /// shows 60. TenKH is taken from the first row of the customer lookup for MaKH.
        /// </summary>
        void LoadInfo(DataRow drHDS)
        {
            entity.ID1 = CoreCols.GetString(Cols.ID1, drHDS);
            entity.ID2 = CoreCols.GetString(Cols.ID2, drHDS);
            txtID2.Text = entity.ID2;
            ngayChungTu = CoreCols.GetDateTime("NgayLap", drHDS);

            txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drHDS);
            double tongTien = CoreCols.GetDouble("TongTien", drHDS);
            txtTongTien.NumValue = tongTien;
            int hsDoanhThu = currentEntity.TinhHeSoDoanhThu(tongTien);
            txtHeSoDoanhThu.Text = hsDoanhThu.ToString();
            txtNoiDiemLap.Text = (20 * hsDoanhThu).ToString();

            var maKH = CoreCols.GetString(Cols.MaKH, drHDS);
            txtMaKH.Text = maKH;
            var dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
            txtTenKH.Text = CoreCols.GetString("Name", dtKH.Rows[0]);
        }

        /// <summary>
        /// Scores every row grouped by ID1, so an imported grid that holds several orders is
        /// handled. Rows whose LoaiCV equals currentEntity.LoaiCVLap add 2 turns on shift "SC" and
        /// 1 otherwise to their ID1's total, and the count from TinhTongLuotLap is added once per
        /// ID1.
        /// </summary>
        private void TinhDiemAll()
        {
            var loaiCvGop_BoSoMap = new Dictionary<string, int>();
            currentEntity.IsLoaiCVLap("LAP");
            var rs = g.Table.Select($"LoaiCV = '{currentEntity.LoaiCVLap}'");
            foreach (var item in rs)
            {
                var id1 = CoreCols.GetString("ID1", item);
                var caLv = CoreCols.GetString("CaLV", item);
                var luotTuTinh = "SC".Equals(caLv) ? 2 : 1;
                // TryGetValue leaves the out value at 0 for an unseen ID1, so the first row starts
                // the sum from zero.
                loaiCvGop_BoSoMap.TryGetValue(id1, out var loaiCVGop);
                loaiCvGop_BoSoMap[id1] = loaiCVGop + luotTuTinh;
            }
            var allChungTu = new HashSet<string>(loaiCvGop_BoSoMap.Keys);
            foreach (var idString in allChungTu)
            {
                var luotNguoiKhac = currentEntity.TinhTongLuotLap(idString);
                loaiCvGop_BoSoMap[idString] = loaiCvGop_BoSoMap[idString] + luotNguoiKhac;
            }

            // Each row gets its own HeSoDoanhThu and NoiDiemLap from its own TongTien, and an ID1
            // with no matching rows gets a TongLuotLap of 0.
            int r = g.Rows.Fixed;
            while (r < g.Rows.Count)
            {
                var id1 = CoreCols.GetString("ID1", g, r);
                loaiCvGop_BoSoMap.TryGetValue(id1, out var tongLuot);
                var tongTien = CoreCols.GetDouble("TongTien", g, r);
                var hesoDT = currentEntity.TinhHeSoDoanhThu(tongTien);
                int noiDiemCV = 20 * hesoDT;
                CoreCols.SetValue("TongLuotLap", r, g, tongLuot);
                CoreCols.SetValue("HeSoDoanhThu", r, g, hesoDT);
                CoreCols.SetValue("NoiDiemLap", r, g, noiDiemCV);
                currentEntity.TinhDiemRow(g, tongLuot, id1, r);
                r++;
            }
        }

        //TÍNH LẠI TỔNG LƯỢT --> Tính lại HS doanh thu --> Tổng điểm cơ bản
        private void TinhLaiTongLuot()
        {
            // Works only from the header's ID1 and point pool, unlike TinhDiemAll.
            int tongLuot = 0;
            int r = g.Rows.Fixed;
            while (r < g.Rows.Count)
            {
                var loaiCV = CoreCols.GetString("LoaiCV", g, r);
                if (currentEntity.IsLoaiCVLap(loaiCV))
                {
                    var caLv = CoreCols.GetString("CaLV", g, r);
                    var luotTuTinh = "SC".Equals(caLv) ? 2 : 1;
                    CoreCols.SetValue("LuotTuTinh", r, g, luotTuTinh);
                    tongLuot += luotTuTinh;
                }
                else
                {
                    // Rows of other types are reset to one turn and add nothing to tongLuot.
                    CoreCols.SetValue("LuotTuTinh", r, g, 1);
                }
                r++;
            }

            int hsDoanhThu = TalriRo.Fields.ToInt(txtHeSoDoanhThu.Text, 0);
            int noiDiemLap = TalriRo.Fields.ToInt(txtNoiDiemLap.Text, 0);
            // Example: NoiDiemLap 60 with one "SC" row and one other scoring row gives 3 turns and
            // 20 points per turn; 0 turns gives 0, which avoids dividing by zero. Results are
            // rounded to 2 decimals.
            var diemCoBan1Luot = tongLuot > 0 ? Math.Round((double)noiDiemLap/ tongLuot, 2) : 0;

            txtTongLuotLap.Text = tongLuot.ToString();
            txtDiemCoBan1Luot.Text = diemCoBan1Luot.ToString();

            // A second pass is needed because every row receives the same total, which is known
            // only after the first loop ends.
            r = g.Rows.Fixed;
            while (r < g.Rows.Count)
            {
                CoreCols.SetValue("TongLuotLap", r, g, tongLuot);
                CoreCols.SetValue("HeSoDoanhThu", r, g, hsDoanhThu);
                CoreCols.SetValue("NoiDiemLap", r, g, noiDiemLap);
                currentEntity.TinhDiemRow(g, tongLuot, diemCoBan1Luot, entity.ID1, r);
                r++;
            }
        }

        /// <summary>
        /// Rows for the entity's ID1 are loaded and bound with redraw off, editing, adding and
        /// deleting are enabled, and the recount runs before the grid is repainted.
        /// </summary>
        void LoadItems()
        {
            dtItem = PrineVo.Db.QueryReturnTable("select * from CRM_PhanBoCongViec where ID1 = @ID1",
                "@ID1", System.Data.SqlDbType.NVarChar, entity.ID1);

            g.Redraw = false;
                g.DataSource = dtItem;
            g.AllowEditing = true;
            g.AllowAddNew = true;
            g.AllowDelete = true;
            g.SetFormatGrid();
            TinhLaiTongLuot();
            g.Redraw = true;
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
        /// Sizes the panels, docks the grid to fill the info tab and hooks Load, which is where the
        /// grid event handlers are attached.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(g)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(10, 817);
            this.pnlBottom.Size = new System.Drawing.Size(1450, 35);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Size = new System.Drawing.Size(1458, 606);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1450, 564);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1450, 564);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1446, 1);
            // 
            // g
            // 
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.Location = new System.Drawing.Point(0, 0);
            this.g.Margin = new System.Windows.Forms.Padding(0);
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.Size = new System.Drawing.Size(1450, 564);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1570, 1);
            // 
            // S12F_PhanCongViec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1470, 862);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Name = "S12F_PhanCongViec";
            this.Text = "Phân công việc";
            this.Load += new System.EventHandler(this.S2F_PhanCongViec_Load);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        System.ComponentModel.IContainer components = null;

        
    }
    /// <summary>
    /// Holds two double bounds and an integer HeSo; the public parameterless constructor and
    /// settable properties let it be created and filled by serializers.
    /// </summary>
    [Serializable]
    public class HeSoItem
    {
        public double TuDoanhSo { get; set; }
        public double DenDoanhSo { get; set; }
        public int HeSo { get; set; }
        public HeSoItem() { }
    }

}
