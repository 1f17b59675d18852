/*
 * A WinForms document form that assigns work rows in the CRM_PhanBoCongViec grid to one document
 * picked through a search dialog, and scores those rows. Picking a document runs LoadInfo, which
 * fills the read-only header and derives HeSoDoanhThu and NoiDiemLap, and then LoadItems, which
 * binds the stored rows for that ID1. Grid events recount lượt and recompute per-row points
 * through TinhLaiTongLuot, which reads the header values that LoadInfo set, so LoadInfo must run
 * first. Saving runs TinhDiemAll, writes the grid table back and then calls a stored procedure for
 * the same ID1.
 */
using TalriRo;
using TalriRo.CoreUI.Form;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using PrineVo.ImportExport;
using PrineVo.Lookup;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_Common;
using C1.Win.C1FlexGrid;
using LiteDB.Engine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Crm
{
    [MenuForm("lblS12_PhanCongViec")]
    public class S12F_PhanCongViec : SydaraFormChungTu, IFormAddTap
    {
        /// <summary>
        /// The same object as the base class's entity, kept under its own type so
        /// PhanCongVienEntity methods such as IsLoaiCVLap, TinhHeSoDoanhThu and TinhDiemRow can be
        /// called.
        /// </summary>
        private PhanCongVienEntity currentEntity;
        /// <summary>
        /// Set by LoadInfo from the document's NgayLap column and copied into NgayChungTu of each
        /// row added afterwards.
        /// </summary>
        private DateTime ngayChungTu;

        public S12F_PhanCongViec() : this("", false)
        {
            this.InitializeComponent();
            this.currentEntity = new PhanCongVienEntity("", false);
            this.entity = currentEntity;
        }

        /// <summary>
        /// Form Phân công Công việc
        /// </summary>
        
        public S12F_PhanCongViec(string id1 = "", bool isCopy = false)
        {
            this.InitializeComponent();
            this.currentEntity = new PhanCongVienEntity(id1, isCopy);
            this.entity = currentEntity;
        }

        /// <summary>
        /// These header fields map to the named columns through FieldTLeft and are read-only;
        /// LoadInfo and TinhLaiTongLuot fill them.
        /// </summary>
        [FieldTLeft("MaKH", Label = "Khách hàng", Width = FieldWidth.W3, Editable = false)]
        public TextEditor txtMaKH { get; set; }

        [FieldTLeft("TenKH", Label = "Tên K.hàng", Width = FieldWidth.W4, Editable = false)]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("ID2", Label = "Đơn hàng", Width = FieldWidth.W3, Editable = false)]
        public TextEditor txtID2 { get; set; }

        [FieldTLeft("DcGiaoHang", Label = "Đc công trình", Width = FieldWidth.W4, Editable = false)]
        public TextEditor txtDcGiaoHang { get; set; }

        [FieldTLeft("TongTien", Label = "Tổng tiền", Width = FieldWidth.W3, Editable = false)]
        public SydaraNumber txtTongTien { get; set; }

        [FieldTLeft("HeSoDoanhThu", Label = "Hệ số doanh thu", Width = FieldWidth.W3, Editable = false)]
        public TextEditor txtHeSoDoanhThu { get; set; }

        /// <summary>
        /// Holds 20 times the value in HeSoDoanhThu, as text; TinhLaiTongLuot parses it back to an
        /// int.
        /// </summary>
        [FieldTLeft("NoiDiemLap", Label = "Nồi điểm LAP (20×HS)", Width = FieldWidth.W3, Editable = false)]
        public TextEditor txtNoiDiemLap { get; set; }

        [FieldTLeft("TongLuotLap", Label = "Tổng lượt lắp", Width = FieldWidth.W3, Editable = false)]
        public TextEditor txtTongLuotLap { get; set; }

        /// <summary>
        /// TinhLaiTongLuot sets this through Text, rounded to two decimals, so it is a computed
        /// value and is not entered by the user.
        /// </summary>
        [FieldTLeft("DiemCoBan", Label = "Điểm cơ bản / 1 lượt", Width = FieldWidth.W3, Editable = false)]
        public SydaraNumber txtDiemCoBan1Luot { get; set; }

        /// <summary>
        /// The only editable header field. A change is pushed into NgayHoanThanh of every grid row
        /// by DtpNgayHoanThanh_ValueChanged.
        /// </summary>
        [FieldTLeft("NgayHoanThanh", Label = "Ngày dự kiến hoàn thành", Width = FieldWidth.W3)]
        public DateEditor dtpNgayHoanThanh { get; set; }

        /// <summary>
        /// The grid handlers are attached only here, so adding, editing and deleting rows trigger
        /// no recomputation until the form has loaded.
        /// </summary>
        private void S2F_PhanCongViec_Load(object sender, EventArgs e)
        {
            this.g.AfterAddRow += G_AfterAddRow;
            this.g.AfterEdit += G_AfterEdit;
            this.g.DeletedRow += G_DeletedRow;
        }

        /// <summary>
        /// Removing a row changes the lượt total, so the base point per lượt and every row's points
        /// are recomputed.
        /// </summary>
        private void G_DeletedRow(C1.Win.C1FlexGrid.Row row)
        {
            TinhLaiTongLuot();
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> {
                FieldCategory.Master,
                FieldCategory.Common,
                FieldCategory.None,
                FieldCategory.Tiep
            };
        }

        /// <summary>
        /// Adds the search button that starts btnTimHDS_Click. NewMode shows it, and EditMode and
        /// ReadOnlyMode hide it.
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

            // The select callback runs before the editor text changes, so loaiCvCu still holds the
            // row's old LoaiCV. G_AfterEdit needs that old value when a row stops being a lắp-type
            // row.
            g.RegisterComboEditor("LoaiCV", "LookupLoaiCongViec", null, row =>
            {
                loaiCvCu = CoreCols.GetString("LoaiCV", this.g);
                g.EditorText = CoreCols.GetString("Code", row);
            });

            g.RegisterComboEditor("TrangThai", "LookupTrangThaiPhanBoCongViec");
            g.RegisterComboEditor("HeSoVatVa", "LookupHeSoVatVa");

            dtpNgayHoanThanh.SkipInitValue = true;
            // The handler is attached after SkipInitValue is set.
            dtpNgayHoanThanh.ValueChanged += DtpNgayHoanThanh_ValueChanged;
        }

        private void DtpNgayHoanThanh_ValueChanged(object sender, EventArgs e)
        {
            // Starts after the fixed header rows so only data rows are written.
            int gRow = g.Rows.Fixed;

            // Clearing the picker blanks the date on every row without asking.
            if (dtpNgayHoanThanh.IsEmpty)
            {
                while (gRow < g.Rows.Count)
                {
                    CoreCols.SetValue("NgayHoanThanh", gRow, g, DBNull.Value);
                    gRow++;
                }
                return;
            }
            else
            {
                DateTime ngayHoanThanh = CoreCols.GetDateTime("NgayHoanThanh", g);
                DateTime ngay = dtpNgayHoanThanh.Value;
                var strNgay = ngay.ToString("dd/MM/yyyy");
                var strNgayHt = ngayHoanThanh.ToString("dd/MM/yyyy");
                // The check reads the current grid row. Nothing happens if that row has a real
                // date that is already the same day; comparing dd/MM/yyyy strings ignores the time
                // part.
                if (ngayHoanThanh > dtpNgayHoanThanh.MinDate
                    && object.Equals(strNgay, strNgayHt)) return;

                string msg = string.Concat("Xác nhận đổi ngày hoàn thành ", strNgay);

                // On No the grid keeps its old dates, while the picker keeps the new value.
                if (Msg.Question(msg, "") == DialogResult.Yes)
                {
                    while (gRow < g.Rows.Count)
                    {
                        CoreCols.SetValue("NgayHoanThanh", gRow, g, ngay);
                        gRow++;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a new row from the entity and the header fields so it carries the document's IDs,
        /// totals and coefficients, with TrangThai "HT" and audit stamps. NgayHoanThanh starts
        /// blank even when the picker holds a date.
        /// </summary>
        private void G_AfterAddRow(object sender, RowColEventArgs e)
        {
            CoreCols.SetValue(Cols.ID1, this.g, this.entity.ID1);
            CoreCols.SetValue(Cols.ID2, this.g, this.txtID2.Text);

            CoreCols.SetValue("NgayThucHien", this.g, DateTime.Now);
            CoreCols.SetValue("NgayChungTu", this.g, ngayChungTu);
            CoreCols.SetValue("TrangThai", this.g, "HT");
            CoreCols.SetValue("TongTien", this.g, txtTongTien.NumValue);
            CoreCols.SetValue("DcGiaoHang", this.g, txtDcGiaoHang.Text);
            CoreCols.SetValue("HeSoDoanhThu", this.g, txtHeSoDoanhThu.Text);
            CoreCols.SetValue("NoiDiemLap", this.g, txtNoiDiemLap.Text);
            CoreCols.SetValue("DiemCoBan1Luot", this.g, txtDiemCoBan1Luot.NumValue);
            CoreCols.SetValue("DcGiaoHang", this.g, txtDcGiaoHang.Text);
            CoreCols.SetValue("NguoiTao", this.g, CurrentUser.EmpID);
            CoreCols.SetValue("NgayTao", this.g, DateTime.Now);

            CoreCols.SetValue("NgayHoanThanh", this.g, DBNull.Value);

            // Disabled Cols
            DisableEditCols();
        }

        /// <summary>
        /// Locks the columns that this form fills itself: lượt, points, coefficients, dates and
        /// audit fields.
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
        /// LoaiCV of the current row before the last LoaiCV combo pick. Only the LoaiCV select
        /// callback updates it.
        /// </summary>
        private string loaiCvCu = "";

        /// <summary>
        /// Edits to these columns can change the lượt count, so they start a full recomputation.
        /// </summary>
        List<string> COL_TINH_LAI = new List<string>() { "LoaiCV", "CaLV", "TrangThai", "HeSoVatVa"};

        /// <summary>
        /// LuotTuTinh of the edited row is always reset: 2 when LoaiCV is a lắp type and CaLV is
        /// "SC", else 1. A full recount follows only when a listed column changed and the new or
        /// old LoaiCV is a lắp type. For example, changing a row from a lắp type to another type
        /// fails the first check, passes on loaiCvCu, and so drops that row from the total.
        /// </summary>
        private void G_AfterEdit(object sender, RowColEventArgs e)
        {
            var colName = g.Cols[g.Col].Name;
            var loaiCV = CoreCols.GetString("LoaiCV", this.g);

            var isLoaiCVLap = this.currentEntity.IsLoaiCVLap(loaiCV);
            int luot = 1;
            if(isLoaiCVLap && "SC".Equals(CoreCols.GetString("CaLV", this.g)))
            {
                luot = 2;
            }
            CoreCols.SetValue("LuotTuTinh", this.g, luot);

            if (COL_TINH_LAI.Contains(colName))
            {
                if (!isLoaiCVLap)
                {
                    isLoaiCVLap = this.currentEntity.IsLoaiCVLap(loaiCvCu);
                }
                if (isLoaiCVLap)
                {
                    TinhLaiTongLuot();
                }
            }

            // Every edit stamps the current user and time on the edited row.
            CoreCols.SetValue("UserCapNhat", this.g, CurrentUser.EmpID);
            CoreCols.SetValue("NgayCapNhat", this.g, DateTime.Now);
        }

        /// <summary>
        /// TinhDiemAll runs first so the computed columns in the table are current before
        /// UpdateTable writes it against CRM_PhanBoCongViec.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // Save
            TinhDiemAll();
            DataTable dtPrimary = this.g.Table;
            db.UpdateTable("select * from CRM_PhanBoCongViec", dtPrimary);
        }

        protected override void AfterSave()
        {
            // Runs the point stored procedure for this ID1 after the rows are stored, with an
            // empty LoaiCV and Type 0.
            Db.ProcNonQuery("CRM_TinhAllDiemCV",
                    "@ID1", SqlDbType.NVarChar, this.entity.ID1,
                    "@LoaiCV", SqlDbType.NVarChar, "",
                    "@Type", SqlDbType.SmallInt, 0);
        }

        protected override void ReadOnlyMode()
        {
            this.QuickButtonVisible("btnTimHDS", false);

            base.ReadOnlyMode();

            // With no info row there is nothing to show, so the header and grid are left
            // untouched.
            if (this.entity.dtInfo == null
                || this.entity.dtInfo.Rows.Count == 0)
            {
                return;
            }
            LoadInfo(this.entity.drInfo);
            this.LoadItems();
        }

        protected override void EditMode()
        {
            base.EditMode();
            this.QuickButtonVisible("btnTimHDS", false);
        }

        protected override void NewMode()
        {
            this.QuickButtonVisible("btnTimHDS", true);
            // Clears the date so a new document starts with no completion date.
            dtpNgayHoanThanh.Clear();
        }

        protected void btnTimHDS_Click(object sender, EventArgs e)
        {
            // Builds the listing used by the search dialog. The hidden Type parameter sets the
            // listing to PosBKMasterType.HoaDonBanSi documents.
            var reportMaster = ReportDef.New("")
                   .WithStoreMaster("sp_GetList_Master")
                   .WithGrid("S04F_BK_HoaDonBanSi.g")
                   .WithSystemParam(true)
                   .AddLookupKey("TrangThaiCT", "Tình trạng", typeof(Lookup.Handlers.LookupTrangThaiCT))
                   .ComboMaKH("MaKH", "Khách hàng")
                   .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                   .ComboKhoHang("MaKho", "Kho hàng")
                   .AddHidden("NVLP", SqlDbType.NVarChar)
                   .ComboNhanVien("NVKD", "NV KD")
                   .AddHidden("MaCN", SqlDbType.NVarChar)
                   .AddHidden("MaBP", SqlDbType.NVarChar)
                   .AddHidden("Huy", SqlDbType.Bit)
                   .AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi);

            var frmSearch = new SearchChungTuSingle(new SearchRequest()
            {
                Multiple = false,
                ReportMaster = reportMaster,
                GridDetailName = "S04F_HoaDonBanSi.gSearch",
                OnSelected = (ctx) =>
                {
                    // The selection runs under UIBlock and is marshalled to the UI thread by
                    // Invoke before LoadInfo and LoadItems touch controls.
                    UIBlock.Block(this, () =>
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            frmHDS_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = (selectedRows) =>
                {
                    // Only exactly one selected row can be confirmed, which frmHDS_SelectItem
                    // relies on when it reads index 0.
                    return selectedRows.Count == 1;
                },
                SetParam = (setParam) =>
                {
                }
            });
            frmSearch.Owner = this;
            // Shown modeless with this form as owner, so the result arrives only through
            // OnSelected.
            frmSearch.Show();
        }

        private void frmHDS_SelectItem(SearchContext ctx)
        {
            // OnCanSelect allows exactly one row, so the first row is the chosen document.
            DataRow row = ctx.rowsItem[0];
            LoadInfo(row);
            this.LoadItems();
        }

        protected override DataTable GetTableForImport()
        {
            // "top 0" returns only the column schema, which the import uses as its target shape.
            return Db.QueryReturnTable("select top 0 * from CRM_PhanBoCongViec");
        }

        protected override ImportEntityTemplate GetImportTemplate()
        {
            return new ImportPhanCongViec();
        }

        protected override void ShowImport()
        {
            var import = new TalriRo.Forms.SydaraFormImport(g, GetTableForImport(), GetImportTemplate());
            import.PrimaryColumn = "ID2";
            import.FindRow = null;
            import.AfterClose += () => TinhTongTien();
            import.OnDone = (table) =>
            {
                // Replaces all current items with the imported rows instead of appending, then
                // recomputes points for every row.
                this.entity.dtItem.Clear();
                this.entity.dtItem.Merge(table);
                TinhDiemAll();
                return true;
            };
            ShowImport(import);
        }

        private void LoadInfo(DataRow drHDS)
        {
            // These IDs drive G_AfterAddRow, LoadItems and AfterSave.
            this.entity.ID1 = CoreCols.GetString(Cols.ID1, drHDS);
            this.entity.ID2 = CoreCols.GetString(Cols.ID2, drHDS);

            this.txtID2.Text = this.entity.ID2;
            this.ngayChungTu = CoreCols.GetDateTime("NgayLap", drHDS);
            this.txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drHDS);

            var tongTien = CoreCols.GetDouble("TongTien", drHDS);
            this.txtTongTien.NumValue = tongTien;

            // The coefficient comes from the document total; NoiDiemLap is 20 times it, so a
            // coefficient of 3 gives 60.
            int heSoDs = this.currentEntity.TinhHeSoDoanhThu(tongTien);
            int diemLap = 20 * heSoDs;

            this.txtHeSoDoanhThu.Text = heSoDs + "";
            this.txtNoiDiemLap.Text = (20 * heSoDs) + "";

            var maKH = CoreCols.GetString(Cols.MaKH, drHDS);
            this.txtMaKH.Text = maKH;
            var drKH = DanhMucs.GetDataInfo_KhachHang(maKH);
            this.txtTenKH.Text = CoreCols.GetString("Name", drKH.Rows[0]);
        }

        /// <summary>
        /// Recomputes points for rows that may belong to several ID1 values, as after an import.
        /// Lượt are summed per ID1 and TinhTongLuotLap(id1) is added to each total; for example,
        /// two LAP rows under one ID1, one on "SC", give 3 plus that amount. Each row then gets its
        /// total, a coefficient from its own TongTien, and 20 times that coefficient.
        /// </summary>
        private void TinhDiemAll()
        {
            var dics = new Dictionary<string, int>();

            this.currentEntity.IsLoaiCVLap("LAP");

            // Only rows whose LoaiCV equals LoaiCVLap count toward lượt; an ID1 with no such row
            // gets a total of 0 below.
            DataRow[] drsLap = g.Table.Select($"LoaiCV = '{this.currentEntity.LoaiCVLap}'");
            foreach (DataRow row in drsLap)
            {
                var rowId1 = CoreCols.GetString("ID1", row);
                var ca = CoreCols.GetString("CaLV", row);
                var luot = "SC".Equals(ca) ? 2 : 1;
                dics.TryGetValue(rowId1, out var cu);
                dics[rowId1] = cu + luot;
            }

            // The keys are copied first so the dictionary can be written inside the loop without
            // changing the collection being enumerated.
            var keys = new HashSet<string>(dics.Keys);
            foreach (var id1 in keys)
            {
                var tongLuot = this.currentEntity.TinhTongLuotLap(id1);
                dics[id1] = dics[id1] + tongLuot;
            }

            int gRow = g.Rows.Fixed;
            while (gRow < g.Rows.Count)
            {
                var rowId1 = CoreCols.GetString("ID1", this.g, gRow);
                dics.TryGetValue(rowId1, out var tongLuot);
                var tongTien = CoreCols.GetDouble("TongTien", this.g, gRow);
                int heSoDs = this.currentEntity.TinhHeSoDoanhThu(tongTien);
                int diemLap = 20 * heSoDs;

                CoreCols.SetValue("TongLuotLap", gRow, this.g, tongLuot);
                CoreCols.SetValue("HeSoDoanhThu", gRow, this.g, heSoDs);
                CoreCols.SetValue("NoiDiemLap", gRow, this.g, diemLap);

                this.currentEntity.TinhDiemRow(this.g, tongLuot, rowId1, gRow);
                gRow++;
            }
        }

        /// <summary>
        /// Recomputes all rows for the current document only, using the header coefficient and
        /// NoiDiemLap. Unlike TinhDiemAll, it adds nothing from TinhTongLuotLap.
        /// </summary>
        private void TinhLaiTongLuot()
        {
            var tongLuot = 0;
            int gRow = g.Rows.Fixed;
            while (gRow < g.Rows.Count)
            {
                if (this.currentEntity.IsLoaiCVLap(CoreCols.GetString("LoaiCV", this.g, gRow)))
                {
                    var ca = CoreCols.GetString("CaLV", this.g, gRow);
                    var luot = "SC".Equals(ca) ? 2 : 1;

                    CoreCols.SetValue("LuotTuTinh", gRow, g, luot);

                    tongLuot += luot;
                }
                else
                {
                    // Rows that are not lắp types always show 1 lượt but add nothing to the total.
                    CoreCols.SetValue("LuotTuTinh", gRow, g, 1);
                }

                gRow++;
            }

            var heSoDs = Fields.ToInt(this.txtHeSoDoanhThu.Text);
            var diemLap = Fields.ToInt(this.txtNoiDiemLap.Text);

            // Splits NoiDiemLap evenly per lượt, rounded to two decimals. For example, 60 over 3
            // lượt gives 20, and 60 over 7 gives 8.57. With no lắp rows the value is 0, so there
            // is no division by zero.
            var diemCoBan = tongLuot > 0 ? Math.Round((double)diemLap / tongLuot, 2) : 0;

            this.txtTongLuotLap.Text = tongLuot + "";
            this.txtDiemCoBan1Luot.Text = diemCoBan + "";

            // Every row, lắp or not, gets the same totals and is scored by TinhDiemRow with the
            // shared base point.
            gRow = g.Rows.Fixed;
            while (gRow < g.Rows.Count)
            {
                CoreCols.SetValue("TongLuotLap", gRow, this.g, tongLuot);
                CoreCols.SetValue("HeSoDoanhThu", gRow, this.g, heSoDs);
                CoreCols.SetValue("NoiDiemLap", gRow, this.g, diemLap);

                this.currentEntity.TinhDiemRow(this.g, tongLuot, diemCoBan, this.entity.ID1, gRow);
                gRow++;
            }
        }

        private void LoadItems()
        {
            // Loads the stored rows for the entity's ID1, so LoadInfo must have set it first.
            this.dtItem = Db.QueryReturnTable("select * from CRM_PhanBoCongViec where ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, entity.ID1);

            // Redraw is turned off while the grid is rebound and recomputed, and turned back on at
            // the end.
            this.g.Redraw = false;
            this.g.DataSource = this.dtItem;

            this.g.AllowEditing = true;
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;

            this.g.SetFormatGrid();
            TinhLaiTongLuot();
            this.g.Redraw = true;

        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((ISupportInitialize)(this.g)).BeginInit();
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
            this.g.Dock = DockStyle.Fill;
            this.g.Margin = new Padding(0);
            this.g.Location = new Point(0, 0);
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.Size = new Size(1450, 564);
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
            ((ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds one band as two double bounds and an integer HeSo; it is marked Serializable.
    /// </summary>
    [Serializable]
    public class HeSoItem
    {
        public double TuDoanhSo { get; set; }
        public double DenDoanhSo { get; set; }
        public int HeSo { get; set; }
    }
}
