/*
 * Shared base for spreadsheet-import column maps: it finds the header row, caches the item and
 * unit catalogs, and resolves codes and unit names against them. It also collects invalid codes
 * and units for a report at the end. Prepare must run first, because it fills the caches that
 * GetTenHang, GetDVT, GetTenDVT and the indexer read; until then they find nothing. EndImport then
 * reports whatever InvalidItems and InvalidDVTs hold.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using ValvaTix;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    public abstract class ColImportBase
    {
        public string SubTotalCol { get; set; }

        public HashSet<string> InvalidDVTs { get; } = new HashSet<string>();
        public HashSet<string> InvalidCodes { get; } = new HashSet<string>();

        /// <summary>
        /// Item codes missing from the catalog, each with two strings; the whole dictionary goes to
        /// DanhMucs.SaveHangHoa if the user agrees to create them.
        /// </summary>
        public IDictionary<string, Tuple<string, string>> InvalidItems { get; } = new Dictionary<string, Tuple<string, string>>();

        /// <summary>
        /// Maps an item code to (Name, DVT, TenDVT) and is filled by Prepare; when a code appears
        /// twice, its last row wins.
        /// </summary>
        protected IDictionary<string, Tuple<string, string, string>> hangHoas = new Dictionary<string, Tuple<string, string, string>>();
        protected IDictionary<string, string> listDVT = new Dictionary<string, string>();

        public string GetSubTotal(int gi, int index, string colSubTotal = "")
        {
            if (string.IsNullOrEmpty(colSubTotal))
            {
                // Example: SubTotalCol "F", gi 5 and index 12 give "=+SUBTOTAL(9,F6:F11)", a sum
                // over the rows strictly between the group row and the current row.
                return string.Format("=+SUBTOTAL(9,{0}{1}:{2}{3})", SubTotalCol, gi + 1, SubTotalCol, index - 1);
            }
            return string.Format("=+SUBTOTAL(9,{0}{1}:{2}{3})", colSubTotal, gi + 1, colSubTotal, index - 1);
        }

        public void EndImport()
        {
            if (InvalidItems.Count > 0)
            {
                string mssg = "Mã hàng chưa có trong danh mục, bạn có muốn tạo mới?\r\n" + String.Join("; ", InvalidItems.Keys);
                // Items are created only on Yes; the missing-unit warning below is shown either
                // way.
                if (Msg.Question(mssg, "") == DialogResult.Yes)
                {
                    DanhMucs.SaveHangHoa(InvalidItems);
                }
            }

            if (InvalidDVTs.Count > 0)
            {
                var codeTong = "\r\nMã hàng sau thiếu ĐVT, vui lòng kiểm tra lại\r\n" + string.Join("; ", InvalidDVTs);
                Msg.Warning(codeTong, null);
            }
        }

        public PrineVo.LookupItem Kho = new PrineVo.LookupItem();

        public virtual bool IsHeader(ExcelRange row, int index)
        {
            return row.MatchIf(
                    "stt",
                    "ghi chú"
                );
        }

        public virtual int FindHeaderRow(XlsxReader reader, int row)
        {
            // A "stt" cell takes precedence over "mục"; if neither exists, the caller's row is
            // returned unchanged.
            var stt = reader.FindCell("stt") ?? reader.FindCell("mục");
            return stt?.Row ?? row;
        }

        public virtual void Prepare()
        {
            // listDVT is not cleared here; on reload, each unit code's name is simply overwritten.
            hangHoas.Clear();
            InvalidDVTs.Clear();
            InvalidCodes.Clear();
            InvalidItems.Clear();

            var dtHangHoa = DanhMucs.GetAllDataHangHoa();
            foreach (DataRow item in dtHangHoa.Rows)
            {
                var code = CoreCols.GetString("Code", item);
                hangHoas[code] = Tuple.Create(CoreCols.GetString("Name", item), CoreCols.GetString(Cols.DVT, item),
                    CoreCols.GetString(Cols.TenDVT, item));
            }

            var dtDVT = DanhMucs.GetCodeName_DVT();
            foreach (DataRow item in dtDVT.Rows)
            {
                listDVT[CoreCols.GetString("Code", item)] = CoreCols.GetString("Name", item);
            }
        }

        public string GetTenHang(string maHang)
        {
            var node = this[maHang];
            return node == null ? "" : node.Item1;
        }

        /// <summary>
        /// Accepts either a unit code or a unit name. A known code is returned as is; otherwise the
        /// first unit whose name matches by CoreCols.Is gives its code, and an unmatched key comes
        /// back unchanged.
        /// </summary>
        public string GetDVT(string key)
        {
            if (listDVT.ContainsKey(key))
            {
                return key;
            }
            foreach (var item in listDVT)
            {
                if (CoreCols.Is(item.Value, key))
                {
                    return item.Key;
                }
            }

            return key;
        }

        public string GetTenDVT(string key)
        {
            if (listDVT.ContainsKey(key))
            {
                return listDVT[key];
            }
            return key;
        }

        protected Tuple<string, string, string> this[string maHang]
        {
            get
            {
                if (hangHoas.ContainsKey(maHang))
                {
                    return hangHoas[maHang];
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the cell directly below the first "Tổng" cell (or, failing that, "Tổng cộng") and
        /// extracts an integer from its text; returns 0 when neither label is found.
        /// </summary>
        public int FindThueSuat(XlsxReader reader)
        {
            var r = reader.FindCell("Tổng") ?? reader.FindCell("Tổng cộng");
            if (r != null)
            {
                var tongtien = reader.Worksheet.Cells[r.Row + 1, r.Column];
                if (tongtien != null)
                {
                    return tongtien.ToText().ExtractInt();
                }
            }

            return 0;
        }
    }

}
