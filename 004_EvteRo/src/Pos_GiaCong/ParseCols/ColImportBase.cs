/*
 * Shared base for Excel import column parsers. Prepare clears the invalid collections and loads
 * the item catalog (code to name, unit code and unit name) and the unit list (code to name); it
 * must run before any lookup. While rows are parsed, subclasses add codes missing from the catalog
 * to InvalidCodes and InvalidItems, and codes with no unit to InvalidDVTs. EndImport then reports
 * these to the user. There are also helpers for header detection, SUBTOTAL formulas and reading
 * the value under a total cell.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using ValvaTix;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvteRo.Pos_GiaCong.ParseCols
{
    public abstract class ColImportBase
    {
        protected IDictionary<string, Tuple<string,string,string>> hangHoas = new Dictionary<string, Tuple<string,string,string>>();
        protected IDictionary<string, string> listDVT = new Dictionary<string, string>();
        public string SubTotalCol { get; set; }
        protected static bool Is(string col, string toCheck) => CoreCols.Is(col, toCheck);
        public PrineVo.LookupItem Kho = new PrineVo.LookupItem();

        /// <summary>
        /// The range starts one row after gi and ends one row before index; for example,
        /// SubTotalCol "H", gi 4 and index 10 give "=+SUBTOTAL(9,H5:H9)". A non-empty colSubTotal
        /// replaces SubTotalCol.
        /// </summary>
        public string GetSubTotal(int gi, int index, string colSubTotal = "")
        {
            if (string.IsNullOrEmpty(colSubTotal))
                return string.Format("=+SUBTOTAL(9,{0}{1}:{2}{3})", SubTotalCol, gi + 1, SubTotalCol, index - 1);
            return string.Format("=+SUBTOTAL(9,{0}{1}:{2}{3})", colSubTotal, gi + 1, colSubTotal, index - 1);
        }

        /// <summary>
        /// Call this after all rows are parsed. Missing codes are saved through
        /// DanhMucs.SaveHangHoa only when the user answers Yes. The unit warning is shown whatever
        /// the answer.
        /// </summary>
        public void EndImport()
        {
            if (InvalidItems.Count > 0)
            {
                var message = "Mã hàng chưa có trong danh mục, bạn có muốn tạo mới?\r\n" + string.Join("; ", InvalidItems.Keys);
                if (Msg.Question(message) == System.Windows.Forms.DialogResult.Yes)
                {
                    DanhMucs.SaveHangHoa(InvalidItems);
                }
            }
            if (InvalidDVTs.Count > 0)
            {
                var message = "\r\nMã hàng sau thiếu ĐVT, vui lòng kiểm tra lại\r\n" + string.Join("; ", InvalidDVTs);
                Msg.Warning(message);
            }
        }
        public virtual bool IsHeader(ExcelRange row, int index)
        {
            // The index argument is not used; the decision rests only on row.MatchIf with the two
            // labels.
            return row.MatchIf("stt", "ghi chú");
        }


        public virtual int FindHeaderRow(XlsxReader reader, int row)
        {
            // "stt" is searched first and "mục" only when it is absent; when neither is found, the
            // row passed in is returned unchanged.
            var cell = reader.FindCell("stt") ?? reader.FindCell("mục");
            return cell != null ? cell.Row : row;
        }

        /// <summary>
        /// listDVT is not cleared here, so a code loaded by an earlier Prepare stays unless the new
        /// data has the same code.
        /// </summary>
        public virtual void Prepare()
        {
            hangHoas.Clear();
            InvalidDVTs.Clear();
            InvalidCodes.Clear();
            InvalidItems.Clear();
            var data = DanhMucs.GetAllDataHangHoa();
            foreach (DataRow r in data.Rows)
            {
                var code = CoreCols.GetString("Code", r);
                // When a code appears twice, the later row overwrites the earlier one.
                hangHoas[code] = Tuple.Create(CoreCols.GetString("Name", r),
                    CoreCols.GetString(Cols.DVT, r), CoreCols.GetString(Cols.TenDVT, r));
            }
            var data2 = DanhMucs.GetCodeName_DVT();
            foreach (DataRow r in data2.Rows)
            {
                listDVT[CoreCols.GetString("Code", r)] = CoreCols.GetString("Name", r);
            }
        }
        public string GetTenHang(string maHang)
        {
            var row = this[maHang];
            // An unknown code yields an empty name, which callers can treat as "not found".
            if (row == null) return "";
            return row.Item1;
        }
        /// <summary>
        /// Resolves a unit to its code. A key that is already a code is returned as is. Otherwise
        /// the first unit whose name matches through CoreCols.Is gives its code. Failing both, the
        /// key comes back unchanged.
        /// </summary>
        public string GetDVT(string key)
        {
            if (listDVT.ContainsKey(key)) return key;
            foreach (var item in listDVT)
            {
                if (CoreCols.Is(item.Value, key))
                    return item.Key;
            }
            return key;
        }

        public string GetTenDVT(string key)
        {
            // An unknown code is returned as its own name.
            if (listDVT.ContainsKey(key)) return listDVT[key];
            return key;
        }
        /// <summary>
        /// Returns null for an unknown code instead of throwing.
        /// </summary>
        protected Tuple<string, string, string> this[string maHang]
        {
            get
            {
                if (hangHoas.ContainsKey(maHang)) return hangHoas[maHang];
                return null;
            }
        }
        public int FindThueSuat(XlsxReader reader)
        {
            // "Tổng" is tried before "Tổng cộng". The number is read from the cell directly below,
            // so a match at row 20, column 5 reads row 21, column 5. The result is 0 when no total
            // cell is found.
            var cell = reader.FindCell("Tổng") ?? reader.FindCell("Tổng cộng");
            if (cell != null)
            {
                var tong = reader.Worksheet.Cells[cell.Row + 1, cell.Column];
                if (tong != null)
                    return tong.ToText().ExtractInt();
            }
            return 0;
        }
        public HashSet<string> InvalidDVTs { get; } = new HashSet<string>();
        public HashSet<string> InvalidCodes { get; } = new HashSet<string>();
        /// <summary>
        /// Maps each missing code to its name and resolved unit code, which EndImport passes to
        /// SaveHangHoa.
        /// </summary>
        public IDictionary<string, Tuple<string, string>> InvalidItems { get; } = new Dictionary<string, Tuple<string, string>>();


    }
}
