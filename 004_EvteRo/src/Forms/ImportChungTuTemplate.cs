/*
 * Imports voucher lines from a sheet, matching each source row to an active goods item and filling
 * the row from it. Prepare must run first, since it loads the goods catalog and the unit code/name
 * table. For each row, CanImportRow resolves the goods code and unit and stores the match in the
 * rowHH and dvt fields. DoUpdateRow then reads those fields, so it must follow CanImportRow for
 * the same row, and only after that returned true.
 */
using TalriRo;
using System.Data;
using System.Windows.Forms;
using static TalriRo.CoreCols;
using static EvteRo.Cols;
using System.Linq;
using PrineVo;
using EvteRo;
using static PrineVo.BaseEditor;
using static PrineVo.Views;
using System;
using PrineVo.Core;
using PrineVo.Reports;
using PrineVo.ImportExport;
using EvteRo;
using TalriRo.Expressions;
using System.Collections.Generic;

namespace EvteRo.Forms {
    public class ImportChungTuTemplate : ImportEntityTemplate {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Codes and units in this table are trimmed and upper-cased, which is why the sheet values
        /// are upper-cased before lookup.
        /// </summary>
        private DataTable dtItemHangHoa;
        private DataTable dtDvt;
        protected CalcEngine _calc;
        public string ID1 { get; set; }
        /// <summary>
        /// Created on first use and then reused for every row.
        /// </summary>
        protected CalcEngine Calc {
            get {
                if (_calc == null) { _calc = new CalcEngine(); }
                return _calc;
            }
        }
        public ImportChungTuTemplate(string ID1) : base() {
            this.ID1 = ID1;
        }

        public override void Prepare() {
            // Only items whose SuDung is 1 are loaded, with null counted as 0. The left join keeps
            // items that have no unit row, whose TenDVT is then null.
            dtItemHangHoa = Db.QueryReturnTable(@"Select MaHang = upper(ltrim(rtrim(MaHang))),
MaHang2 = upper(ltrim(rtrim(MaHang2))),
TenHang_V,DVT = Upper(ltrim(rtrim(DVT))),upper(ltrim(rtrim(b.TenDVT)))TenDVT,
a.WarehouseID,a.MaDVTCW,a.HSQDCW,a.CongThuc
from S00T_HangHoa a left join S00T_DonViTinh b on a.DVT = b.MaDVT
where isnull(SuDung,0) = 1");
            dtDvt = Db.ProcDataReader("S00S_GetCodeName_DVT");
        }
        /// <summary>
        /// Shared between CanImportRow and DoUpdateRow: the matched catalog item and the resolved
        /// unit code.
        /// </summary>
        DataRow rowHH = null;
        string dvt = null;
        // The sheet's TenHang (the template Nhap_NhapXuatKho.xlsx has it) goes to TenHang2 on a line table without TenHang.
        public override Dictionary<string, string> LoadColumnTexts() => new Dictionary<string, string> { [TenHang] = TenHang2 };
        /// <summary>
        /// The code comes from MaHang, falling back to MaBienThe, and the unit from MaDVT, falling
        /// back to TenDVT. For example, MaHang " ab1 " with no unit becomes "AB1", matches an item
        /// whose MaHang2 is "AB1", and dvt takes that item's DVT.
        /// </summary>
        public override bool CanImportRow(DataRow srcRow) {
            var m = GetString(MaHang, srcRow).Trim().ToUpper();
            if(string.IsNullOrEmpty(m)) { m = GetString(MaBienThe, srcRow).Trim().ToUpper(); }
            dvt = GetString(MaDVT, srcRow).Trim().ToUpper();
            if (string.IsNullOrEmpty(dvt)) { dvt = GetString(TenDVT, srcRow).Trim().ToUpper(); }
            rowHH = null;
            if (string.IsNullOrEmpty(dvt)) {
                var rows = dtItemHangHoa.Select("MaHang = '" + m + "' or MaHang2 = '" + m + "'");
                // When several items match, the first in table order wins.
                rowHH = rows.Length == 0 ? null : rows[0];
                if (string.IsNullOrEmpty(dvt) && rowHH != null) {
                    dvt = GetString(DVT, rowHH);
                }
            }
            else {
                // With a unit given, both the code and the unit (as code or as name) must match,
                // so an item known under another unit is rejected.
                var rows = dtItemHangHoa.Select("(MaHang = '" + m + "' or MaHang2 = '" + m + "' ) and (DVT = '" + dvt + "' or TenDVT = '" + dvt + "')");
                rowHH = rows.Length == 0 ? null : rows[0];
            }
            return rowHH != null;
        }
        public override void DoUpdateRow(DataRow row) {
            var m = GetString(MaHang, row).Trim().ToUpper();
            if (string.IsNullOrEmpty(m)) { m = GetString(MaBienThe, row).Trim().ToUpper(); }
            // Every imported line gets the voucher ID1 passed to the constructor.
            SetValue(Cols.ID1, row, ID1);
            var maHang2 = GetString(MaHang2, rowHH);
            SetValue(MaHang, row, m);
            SetValue(MaHang2, row, maHang2);
            // MaBienThe is overwritten with the same code as MaHang.
            SetValue(MaBienThe, row, m);
            // A line table without TenHang (the outsourcing vouchers') names its goods in TenHang2.
            var tenHang = row.Table.Columns.Contains(TenHang) ? TenHang : TenHang2;
            if(string.IsNullOrEmpty(GetString(tenHang, row))) {
                SetValue(tenHang, row, GetString("TenHang_V", rowHH));
            }
            // Each price column is written back as the number GetDouble reads from it.
            SetValue(DonGia, row, GetDouble(DonGia, row));
            SetValue(GiaBan, row, GetDouble(GiaBan, row));
            SetValue(GiaVon, row, GetDouble(GiaVon, row));
            SetValue(MaDVT, row, dvt);
            var dvt2 = dvt;
            // Maps the unit code to its display name, and keeps the code when dtDvt has no such
            // code; both DVT and TenDVT get the result.
            var row2 = DataUtil.SelectOne(dtDvt, "Code='" + dvt + "'");
            if (row2 != null) {
                dvt2 = GetString("Name", row2);
            }
            SetValue(DVT, row, dvt2);
            SetValue(TenDVT, row, dvt2);
            SetValue("STTien", row, 0);
            SetValue(Huy, row, 0);
            // Warehouse, second unit, its factor and the formula are taken from the catalog only
            // where the sheet left them empty or zero.
            if(string.IsNullOrEmpty(GetString(MaKho, row))) {
                SetValue(MaKho, row, GetString("WarehouseID", rowHH));
            }
            if(StringUtils.IsNullOrEmpty(GetString(MaDVTCW, row))) {
                SetValue(MaDVTCW, row, GetString("MaDVTCW", rowHH));
            }
            if(GetDouble(HSQDCW, row) == 0) {
                SetValue(HSQDCW, row, GetDouble("HSQDCW", rowHH));
            }
            var congThuc = GetString(CongThuc, row);
            if (string.IsNullOrEmpty(congThuc)) {
                congThuc = GetString(CongThuc, rowHH);
                SetValue(CongThuc, row, congThuc);
            }
            // SoLuong is evaluated from the formula with the row as data context. Any exception
            // leaves SoLuong as imported, and finally detaches the row from the shared engine.
            if(!string.IsNullOrEmpty(congThuc)) {
                try {
                    Calc.DataContext = row;
                    SetValue(SoLuong, row, Calc.Parse(congThuc).Evaluate());
                } catch { }
                finally {
                    Calc.DataContext = null;
                }
            }
        }
    }
}
