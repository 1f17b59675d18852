// Shared single-record editor of the transport catalogues (routes, vehicles, freight price
// lists): the record's fields are laid out by the dynamic view from a field list, the row is read
// and written by its key with parameters.
using System;
using System.Data;
using TalriRo.Dynamics;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.Pos_VanChuyen
{
    public abstract class LG_DmRecordView : DynamicView
    {
        private readonly string table;
        private readonly string keyCol;

        /// <summary>
        /// An empty id starts a new record; copy starts a new record from the values of id.
        /// </summary>
        protected LG_DmRecordView(string name, string title, string table, string keyCol, string id, bool copy)
        {
            this.table = table;
            this.keyCol = keyCol;
            Name = name;
            var def = DynamicViewDefinition.New(name, title).WithData(LoadRow(id, copy));
            AddFields(def);
            def.WithOnSave((p, dt) => SaveRow(dt));
            Definition = def;
        }

        /// <summary>
        /// The fields shown, named after the table's columns.
        /// </summary>
        protected abstract void AddFields(DynamicViewDefinition def);

        /// <summary>
        /// The list that opened the record reloads after a save (and when the record is closed).
        /// </summary>
        public LG_DmRecordView WithListReload(ActionArgs ctx)
        {
            Definition.WithReload((d, e) => ctx.btnF6_Click());
            return this;
        }

        private string SelectSql => "select * from " + table + " where " + keyCol + " = @Key";

        private DataTable LoadRow(string id, bool copy)
        {
            DataTable dt = Db.FetchTable(SelectSql, "@Key", SqlDbType.NVarChar, id ?? "");
            if (dt.Rows.Count > 0 && !copy)
                return dt;

            // New record, or a copy: one added row, keyed by nothing yet and not cancelled.
            DataTable dtNew = dt.Clone();
            DataRow dr = dtNew.NewRow();
            if (copy && dt.Rows.Count > 0)
                dr.ItemArray = dt.Rows[0].ItemArray;
            dr[keyCol] = "";
            if (dtNew.Columns.Contains("Huy"))
                dr["Huy"] = 0;
            // The table's default (S00T_DauXe), so that the next save's update finds the row.
            if (dtNew.Columns.Contains("bindingQty") && dr.IsNull("bindingQty"))
                dr["bindingQty"] = 0;
            if (dtNew.Columns.Contains("MaNVLap"))
                dr["MaNVLap"] = CurrentUser.EmpID;
            dtNew.Rows.Add(dr);
            return dtNew;
        }

        /// <summary>
        /// A record without its code is not saved. The row is written by its original key, so an
        /// existing record is updated and a new one inserted.
        /// </summary>
        private void SaveRow(DataTable dt)
        {
            DataRow dr = dt.Rows[0];
            string key = Convert.ToString(dr[keyCol]).Trim();
            if (string.IsNullOrEmpty(key))
                throw new Exception("Chưa nhập mã " + keyCol);
            dr[keyCol] = key;
            string original = dr.RowState == DataRowState.Added ? key : Convert.ToString(dr[keyCol, DataRowVersion.Original]);
            Db.QueryUpdateTable(SelectSql, dt, "@Key", SqlDbType.NVarChar, original);
        }
    }

    /// <summary>
    /// Delivery route: code, name, pick-up and drop-off places.
    /// </summary>
    [MenuForm("lblGL_TuyenGH", Title = "Tuyến giao hàng")]
    public class LG_TuyenGH : LG_DmRecordView
    {
        public LG_TuyenGH() : this("", false) { }

        public LG_TuyenGH(string ID1, bool copy = false)
            : base("LG_TuyenGH", "Tuyến giao hàng", "LG_TuyenGH_INFO", "MaTuyenGH", ID1, copy)
        {
        }

        protected override void AddFields(DynamicViewDefinition def)
        {
            def.AddTextbox("MaTuyenGH", "Mã tuyến")
                .AddTextbox("TenTuyenGH_V", "Tên tuyến")
                .ComboNoiNhan()
                .ComboNoiGiao()
                .AddTextbox("GhiChu", "Ghi chú");
        }
    }

    /// <summary>
    /// Vehicle of the transport module (S00T_DauXe): code, name, plate, load, trailer flag, and the
    /// cost, months and start of its depreciation (FA_KhauHaoTS, LG_GetList_DMDauXe).
    /// </summary>
    [MenuForm("lblLG_DMDauXe", Title = "Đầu xe")]
    public class LG_DMDauXe : LG_DmRecordView
    {
        public LG_DMDauXe() : this("", false) { }

        public LG_DMDauXe(string ID1, bool copy = false)
            : this("LG_DMDauXe", ID1, copy)
        {
        }

        protected LG_DMDauXe(string name, string ID1, bool copy)
            : base(name, "Đầu xe", "S00T_DauXe", "MaXe", ID1, copy)
        {
        }

        protected override void AddFields(DynamicViewDefinition def)
        {
            def.AddTextbox("MaXe", "Mã xe")
                .AddTextbox("TenXe_V", "Tên xe")
                .AddTextbox("BienSo", "Biển số")
                .ComboLoaiXe("LoaiXe", "Loại xe")
                .ComboTaiXe("TaiXe", "Tài xế")
                .AddNumber("TaiTrong", "Tải trọng", SqlDbType.Float)
                .AddCheckbox("IsMooc", "Là rơ-moóc")
                .AddNumber("NguyenGia", "Nguyên giá", SqlDbType.Decimal, AdaTxtFormat.Tien)
                .AddNumber("SoThangKH", "Số tháng KH", SqlDbType.Int)
                .AddCustomDate("NgayBDKH", "Ngày bắt đầu KH")
                .AddTextbox("GhiChu", "Ghi chú");
        }
    }

    /// <summary>
    /// Freight price list header (S00T_SalesPolicies keyed by PolicyID); its lines and the parties
    /// it applies to are edited from the price-list listing.
    /// </summary>
    [MenuForm("lblLG_DMBangGiaVC", Title = "Bảng giá vận chuyển")]
    public class LG_BangGiaVC : LG_DmRecordView
    {
        public LG_BangGiaVC() : this("", false) { }

        public LG_BangGiaVC(string ID1, bool copy = false)
            : base("LG_BangGiaVC", "Bảng giá vận chuyển", "S00T_SalesPolicies", "PolicyID", ID1, copy)
        {
        }

        protected override void AddFields(DynamicViewDefinition def)
        {
            def.AddTextbox("PolicyID", "Mã bảng giá")
                .AddTextbox("PolicyName", "Tên bảng giá")
                .AddCustomDate("FromDate", "Từ ngày")
                .AddCustomDate("ToDate", "Đến ngày")
                .AddTextbox("GhiChu", "Ghi chú");
        }
    }
}
