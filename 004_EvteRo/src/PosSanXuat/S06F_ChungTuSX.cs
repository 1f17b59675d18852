namespace EvteRo.BanHang
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using TalriRo;
    using WelteRex;
    using PrineVo;
    using PrineVo.Controls;
    using PrineVo.Core.DataFuncs;
    using PrineVo.FormExtensions;
    using PrineVo.Forms;
    using static PrineVo.Views;
    using EvteRo.Lookup.Handlers;

    // Production vouchers: bill of materials (S06F_DinhMuc), production process (S06F_QuyTrinhSX),
    // production request (S06F_DeNghiSX), assembly/disassembly order (S06F_LenhLapRapTD) and
    // production order (S06F_LenhSanXuat). Each is a header table S06T_<x>_INFO with its lines in
    // S06T_<x>_Item, both keyed by ID1 (the pairs that PosBanHangs.Delete* cancel), numbered by
    // the counter of its kind.

    /// <summary>
    /// Entity of a production voucher: header and lines read from their tables by ID1.
    /// </summary>
    public class ChungTuSXEntity : FormChungTuEntity
    {
        public string TableInfo { get; }
        public string TableItem { get; }

        public ChungTuSXEntity(string id1, bool copy, Counter counter, string table)
        {
            ID1 = id1;
            IsCopy = copy;
            Mode = string.IsNullOrEmpty(id1) || copy ? Status_Form.NewForm : Status_Form.ReadOnlyForm;
            Counter = counter;
            ID2ByCreateDate = true;
            TableInfo = table + "_INFO";
            TableItem = table + "_Item";
            HasLangParam = false;
            ItemHasLangParam = false;
            SqlGetInfo = "SELECT * FROM dbo." + TableInfo + " WHERE ID1 = @ID1";
            SqlGetItem = "SELECT * FROM dbo." + TableItem + " WHERE ID1 = @ID1";
        }
    }

    /// <summary>
    /// Common form of the production vouchers: header fields shared by all kinds, lines in the
    /// grid, save into the voucher's two tables.
    /// </summary>
    public abstract class S06F_ChungTuSX : SydaraChungTu
    {
        protected S06F_ChungTuSX(string ID1, bool copy, Counter counter, string table)
        {
            base.entity = new ChungTuSXEntity(ID1, copy, counter, table);
            // The access check and the menu know the form by its class name, as the designer sets it
            // on the other vouchers.
            Name = GetType().Name;
        }

        protected ChungTuSXEntity EntitySX => (ChungTuSXEntity)base.entity;

        /// <summary>Grid layout name, e.g. "S06F_DinhMuc.g".</summary>
        protected abstract string GridName { get; }

        /// <summary>The line's code; a line without it is dropped at the save, as on the other vouchers.</summary>
        protected virtual string LineKey => "MaHang";

        /// <summary>Voucher kinds offered in the LoaiCT combo.</summary>
        protected abstract DataTable LoaiCTs();

        /// <summary>States offered in the TrangThaiCT combo.</summary>
        protected abstract DataTable TrangThais();

        [FieldTLeft("LoaiCT", Label = "Loại chứng từ")]
        public SydaraComboBox cboLoaiCT { get; set; }

        [FieldTLeft("MaBP", typeof(LookupBoPhan), Label = "Bộ phận")]
        public SydaraComboBox cboMaBP { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải")]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Số phiếu")]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập")]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Trạng thái")]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap), Label = "NV lập")]
        public SydaraComboBox cboMaNVLap { get; set; }

        protected override List<FieldCategory> GetPanels() => new List<FieldCategory> {
            FieldCategory.topLeft,
            FieldCategory.topRight,
            FieldCategory.bottomRight
        };

        protected override void Setupform()
        {
            cboLoaiCT.WithFetchTable(LoaiCTs);
            cboTrangThaiCT.WithFetchTable(TrangThais);
            g.aaColNotNull = LineKey;
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid(GridName, 0);
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            g.AllowEditing = IsEnable;
            g.AllowDelete = IsEnable;
            g.AllowAddNew = IsEnable;
        }

        protected override void NewMode()
        {
            dtpNgayLap.Value = DateTime.Now;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        protected override bool BeforeSave()
        {
            if (Entity.dtItem == null || Entity.dtItem.Rows.Count == 0)
            {
                Msg.Warning("Lưới dữ liệu không có chi tiết.");
                return false;
            }
            return base.BeforeSave();
        }

        protected override void Save(DbExecutor db)
        {
            // The header keys are stamped onto every live line before both tables are written.
            foreach (DataRow row in Entity.dtItem.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                row["ID1"] = Entity.ID1;
                row["ID2"] = Entity.ID2;
            }
            db.UpdateTable("SELECT * FROM dbo." + EntitySX.TableInfo, dtInfo);
            db.UpdateTable("SELECT * FROM dbo." + EntitySX.TableItem, Entity.dtItem);
        }
    }

    /// <summary>
    /// Bill of materials: the materials (lines) that make a quantity of a finished product.
    /// </summary>
    [MenuForm("S06F_DinhMucSX", "S06F_DinhMuc")]
    public class S06F_DinhMuc : S06F_ChungTuSX
    {
        public S06F_DinhMuc() : this("", false) { }

        public S06F_DinhMuc(string ID1, bool copy = false) : base(ID1, copy, ModCounter.DMSX, "S06T_DinhMuc") { }

        [FieldTLeft("MaTP", typeof(LookupHangHoa), Label = "Thành phẩm")]
        public SydaraComboBox cboMaTP { get; set; }

        [FieldTLeft("SoLuong", Label = "Số lượng")]
        public SydaraNumber txtSoLuong { get; set; }

        protected override string GridName => "S06F_DinhMuc.g";
        protected override string LineKey => "MaNVL";
        protected override DataTable LoaiCTs() => SysList.GetListLoaiDMSX();
        protected override DataTable TrangThais() => SysList.GetTrangThai_DMSX();
    }

    /// <summary>
    /// Production process: the ordered stages (lines) that make a finished product.
    /// </summary>
    [MenuForm("S06F_QuyTrinhSX", "S06F_QuyTrinhSX")]
    public class S06F_QuyTrinhSX : S06F_ChungTuSX
    {
        public S06F_QuyTrinhSX() : this("", false) { }

        public S06F_QuyTrinhSX(string ID1, bool copy = false) : base(ID1, copy, ModCounter.QTSX, "S06T_QuyTrinhSX") { }

        [FieldTLeft("MaTP", typeof(LookupHangHoa), Label = "Thành phẩm")]
        public SydaraComboBox cboMaTP { get; set; }

        protected override string GridName => "S06F_QuyTrinhSX.g";
        protected override string LineKey => "MaCD";
        protected override DataTable LoaiCTs() => SysList.GetQTSX_Loai();
        protected override DataTable TrangThais() => SysList.GetQTSX_TrangThai();

        protected override void Setupform()
        {
            base.Setupform();
            // CongDoanSXLookup sets up ordinary combos only (ConfigureCombo): the stage cell lists the
            // stages of a combo it set up, and a pick writes the code and its name (TenCD).
            var cboMaCD = new SydaraComboBox();
            var congDoan = new EvteRo.Lookup.CongDoanSXLookup();
            g.RegisterComboGrid("MaCD", ed => ed.WithFetchTable(() => { congDoan.ConfigureCombo(cboMaCD); return cboMaCD.DataSource; }), null, dr =>
            {
                if (dr == null) return;
                g.EditorText = CoreCols.GetString("Code", dr);
                CoreCols.SetValue("TenCD", g, CoreCols.GetString("Name", dr));
            });
        }
    }

    /// <summary>
    /// Production request: the products (lines) a department asks to have produced.
    /// </summary>
    [MenuForm("S06F_DeNghiSX", "S06F_DeNghiSX")]
    public class S06F_DeNghiSX : S06F_ChungTuSX
    {
        public S06F_DeNghiSX() : this("", false) { }

        public S06F_DeNghiSX(string ID1, bool copy = false) : base(ID1, copy, ModCounter.DNSX, "S06T_DeNghiSX") { }

        [FieldTLeft("NgayGiao", Label = "Ngày cần")]
        public DateTimeEditor dtpNgayGiao { get; set; }

        protected override string GridName => "S06F_DeNghiSX.g";
        protected override DataTable LoaiCTs() => DbFuncs.DtCodeName(VCTypes.DeNghiSX, "Đề nghị sản xuất");
        protected override DataTable TrangThais() => SysList.GetTrangThai_DNSX();

        protected override void Setupform()
        {
            base.Setupform();
            // The goods cell lists the goods as the production order's product does (LookupHangHoa);
            // a pick writes the code and the goods' unit (MaDVT), whose cell takes no typing while units
            // are managed per goods (DMQuanLyMultiDVT, PosGridProvider).
            g.RegisterComboEditor("MaHang", typeof(LookupHangHoa));
        }
    }

    /// <summary>
    /// Assembly or disassembly order: a product put together from, or taken apart into, its
    /// components (lines) in a warehouse.
    /// </summary>
    [MenuForm("S06F_LenhLapRapTD", "S06F_LenhLapRapTD")]
    public class S06F_LenhLapRapTD : S06F_ChungTuSX
    {
        public S06F_LenhLapRapTD() : this("", false) { }

        public S06F_LenhLapRapTD(string ID1, bool copy = false) : base(ID1, copy, ModCounter.LRTD, "S06T_LapRapTD") { }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho")]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaTP", typeof(LookupHangHoa), Label = "Thành phẩm")]
        public SydaraComboBox cboMaTP { get; set; }

        [FieldTLeft("SoLuong", Label = "Số lượng")]
        public SydaraNumber txtSoLuong { get; set; }

        protected override string GridName => "S06F_LenhLapRapTD.g";
        protected override DataTable LoaiCTs() => SysList.GetLapRapTD_LoaiCT();
        protected override DataTable TrangThais() => SysList.GetTrangThai_LPTD();
    }

    /// <summary>
    /// Production order: a quantity of a finished product to make from a bill of materials, and
    /// the warehouse that receives it.
    /// </summary>
    [MenuForm("S06F_LenhSX", "S06F_LenhSanXuat")]
    public class S06F_LenhSanXuat : S06F_ChungTuSX
    {
        /// <summary>Numbering of production orders (voucher kind LSX).</summary>
        public static readonly Counter CounterLenhSX = new Counter("LenhSX", "LSX");

        /// <summary>Runs once the form has loaded, e.g. to fill it from a sales order line.</summary>
        public Action<S06F_LenhSanXuat> OnLoadRef;

        public S06F_LenhSanXuat() : this("", false) { }

        public S06F_LenhSanXuat(string ID1, bool copy = false) : base(ID1, copy, CounterLenhSX, "S06T_LenhSX")
        {
            Shown += (s, e) => OnLoadRef?.Invoke(this);
        }

        [FieldTLeft("MaDMSX", typeof(LookupDinhMucSX), Label = "Định mức sản xuất")]
        public SydaraComboBox cboMaDMSX { get; set; }

        [FieldTLeft("MaKhoTP", typeof(LookupKho), Label = "Kho thành phẩm")]
        public SydaraComboBox cboMaKhoTP { get; set; }

        [FieldTLeft("MaTP", typeof(LookupHangHoa), Label = "Thành phẩm")]
        public SydaraComboBox cboMaTP { get; set; }

        [FieldTLeft("SoLuong", Label = "Số lượng")]
        public SydaraNumber txtSoLuong { get; set; }

        protected override string GridName => "S06F_LenhSanXuat.g";
        protected override string LineKey => "MaNVL";
        protected override DataTable LoaiCTs() => SysList.GetListLoaiLenhSX();
        protected override DataTable TrangThais() => SysList.GetTrangThai_LSX();

        /// <summary>
        /// Fills a new order from one line (ID) of a sales order (ID1DHB, number ID2DHB): the
        /// product and quantity of that line, with the sales order as the order's reference.
        /// </summary>
        public void FromDHB(string ID1DHB, string ID2DHB, int ID)
        {
            DataTable dtLine = Db.QueryReturnTable("SELECT TOP(1) * FROM dbo.S04T_DonDatHangBan_ITEM WHERE ID1 = @ID1 AND ID = @ID",
                "@ID1", SqlDbType.NVarChar, ID1DHB ?? "", "@ID", SqlDbType.Int, ID);
            if (dtLine == null || dtLine.Rows.Count == 0 || dtInfo == null || dtInfo.Rows.Count == 0) return;
            DataRow line = dtLine.Rows[0];
            DataRow info = dtInfo.Rows[0];
            CoreCols.SetValue("ID1Reft", info, ID1DHB);
            CoreCols.SetValue("GhiChu", info, "Tạo từ đơn hàng bán " + ID2DHB);
            CoreCols.SetValue("MaTP", info, CoreCols.GetString(Cols.MaHang, line));
            CoreCols.SetValue("SoLuong", info, CoreCols.GetDouble(Cols.SoLuong, line));
            cboMaTP.SelectedValue = CoreCols.GetString(Cols.MaHang, line);
            txtSoLuong.NumValue = CoreCols.GetDouble(Cols.SoLuong, line);
            txtGhiChu.Text = "Tạo từ đơn hàng bán " + ID2DHB;
        }
    }
}
