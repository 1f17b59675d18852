/*
 * Binds a chosen goods row (a DataRow) into the current line of a grid, then recalculates that
 * line's totals. Bind drives a fixed sequence: it copies the common fields, lets the subclass copy
 * its own fields, then assigns the warehouse, the quantity and catch-weight/M2 values, and finally
 * evaluates the line totals. Subclasses can override each step, and they must implement
 * BindModuleFields. A second path copies extra item fields from a customer or goods row, driven by
 * "prefix.column" BindColumn settings on the grid's columns. Those settings are parsed once and
 * cached, and they are parsed again whenever the grid's ColumnsVersion changes.
 */
using TalriRo;
using PrineVo;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo
{
    public abstract class HangHoaRowBinder : IHangHoaRowBinder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>Grid data đang bind dữ liệu hàng hóa vào</summary>
        protected readonly IGridData _g;

        /// <summary>Combo họn kho hàng, nếu có</summary>
        protected readonly SydaraComboBox _cboKho;

        /// <summary>Cột giá dùng cho từng loại chứng từ</summary>
        public string ColGia { get; set; }

        /// <summary>  Cột số lượng dùng cho từng loại chứng từ </summary>
        public string ColSoLuong { get; set; }          // default: TalriRo.Cols.SoLuong

        /// <summary>
        /// Starts at -1, which differs from any real ColumnsVersion, so a mismatch check always
        /// re-resolves if the flag below is ever cleared.
        /// </summary>
        protected int _resolvedVersion = -1;
        /// <summary>
        /// Set by ResolveColumns; BindFieldsFromGridColView re-resolves when this is false or the
        /// version differs.
        /// </summary>
        protected bool _columnsResolved = false;
        /// <summary>
        /// True only when ResolveColumns found at least one well-formed BindColumn setting; when
        /// false, BindFieldsFromGridColView falls back to the default field mapping.
        /// </summary>
        public bool HasBindColumn { get; protected set; } = false;

        /// <summary> Hàm cuối cùng bind các fields khác.</summary>
        protected abstract void BindModuleFields(IGridData g, DataRow dr, string colGia);

        /// <summary>
        /// Every helper that takes an optional grid argument falls back to this grid, so g may only
        /// be null if all callers pass their own grid.
        /// </summary>
        protected HangHoaRowBinder(IGridData g, SydaraComboBox cboKho = null,
            string colGia = null, string colSoLuong = null)
        {
            _g = g;
            _cboKho = cboKho;
            ColGia = colGia;
            // ColGia may stay null here; Bind then asks ResolvePriceColumn, which yields "DonGia"
            // when no price column was given.
            ColSoLuong = colSoLuong ?? Cols.SoLuong;
            // Column bindings are parsed immediately, so the first BindFieldsFromGridColView call
            // reuses them unless the grid's columns changed since.
            ResolveColumns();
        }

        /// <summary>
        /// Returns early when the current row is above the first data row, e.g. a header row, so
        /// nothing is written there.
        /// </summary>
        public virtual void BindCKVAT_AfterNewRow(double TyLeVAT = 0, double TyLeCK = 0)
        {
            if (_g.Row < _g.FirstDataRow)
                return;

            try
            {
                // If the previous row has a positive RowOrder, this row gets that plus one;
                // otherwise it is computed from the row position. Example: FirstDataRow 1, Row 4
                // and previous RowOrder 0 gives 4 − 1 + 1 = 4; a previous RowOrder of 7 gives 8.
                CoreCols.SetValue("RowOrder", _g, CoreCols.GetInt("RowOrder", _g, _g.Row - 1) is var ord && ord > 0 ? ord + 1 : _g.Row - _g.FirstDataRow + 1); // tự tăng hoặc tính từ row
            }
            catch (Exception ex)
            {
                log.Error("BindCKVAT_AfterNewRow {0}", ex.Message, ex);
            }

            // The VAT and discount rates are written even when the RowOrder step above threw,
            // because that exception is only logged.
            CoreCols.SetValue("TyLeVAT", _g, TyLeVAT);
            CoreCols.SetValue("CK2", _g, TyLeCK);
        }


        /// <summary>
        /// Called after a cell edit; returns true only when it wrote a derived quantity, so the
        /// caller can tell whether the row changed. Without catch-weight mode it does nothing.
        /// </summary>
        public virtual bool CW_GridAfterEdit(string colName)
        {
            if (!PosThietLap.IsQLCatchWeight)
                return false;

            object ctx = null;

            try
            {
                // A failure here leaves ctx null, and the check below then returns false before
                // any value is read.
                ctx = _g.GetCalcContext(_g.Row);
            }
            catch (Exception ex)
            { log.Error("CW_GridAfterEdit get row: {0}", ex.Message, ex); }

            var maHang = CoreCols.GetString("MaHang", _g);
            if (string.IsNullOrEmpty(maHang) || ctx == null)
                return false;

            var soLuong = CoreCols.GetDouble("SoLuong", _g);
            var hsQD = CoreCols.GetDouble("HSQDCW", _g);
            var soLuongCW = CoreCols.GetDouble("SoLuongCW", _g);
            // Editing SoLuong fills SoLuongCW only when the setting that derives it is on, the
            // factor is positive and the quantity is non-zero. Example: HSQDCW 2.5 and SoLuong 4
            // give SoLuongCW 10.
            if (PosThietLap.NhapSLQuyRaSLCW && CoreCols.Is(Cols.SoLuong, colName) && hsQD > 0 && soLuong != 0)
            {
                _g.SetValue("SoLuongCW", hsQD * soLuong);
                return true;
            }

            // Editing SoLuongCW writes SoLuong as factor times SoLuongCW whatever that setting is.
            // Example: HSQDCW 2 and SoLuongCW 3 give SoLuong 6.
            if (CoreCols.Is(Cols.SoLuongCW, colName) && hsQD > 0 && soLuongCW != 0)
            {
                _g.SetValue("SoLuong", hsQD * soLuongCW);
                return true;
            }

            // With no positive catch-weight factor, in M2 mode the row's CongThuc formula is
            // evaluated against the row context instead.
            if (PosThietLap.IsQLM2 && hsQD <= 0)
            {
                var cthucM2 = CoreCols.GetString("CongThuc", _g);
                if (!string.IsNullOrEmpty(cthucM2))
                {
                    var m2 = PosCongThuc.Calculate(cthucM2, ctx);
                    // Both values are written as text formatted with the system's quantity
                    // formats, not as raw doubles.
                    CoreCols.SetValue(Cols.SoLuong, _g, m2.ToString(ThamSoHeThong.FormatNumSoLuong));
                    CoreCols.SetValue(Cols.SoLuongM2, _g, m2.ToString(ThamSoHeThong.FormatNumSoLuongM));
                    return true;
                }
            }

            return false;
        }

        public virtual string SetDvt(DataRow rowSrc, string colSrc = "DVT")
            => SetDvt(rowSrc, _g, colSrc);

        /// <summary>
        /// The grid argument overrides the instance grid. It returns the unit code it wrote, or
        /// null when there is no grid or no source row.
        /// </summary>
        public virtual string SetDvt(DataRow rowSrc, IGridData g, string colSrc = "DVT")
        {
            var targetGrid = g ?? _g;
            if (targetGrid == null || rowSrc == null) return null;

            // The named source column takes priority; MaDVT is the fallback when that column is
            // empty. The same code then goes into MaDVT and DVT, and its display name goes into
            // TenDVT.
            var maDvt = CoreCols.GetString(colSrc, rowSrc);
            if (string.IsNullOrEmpty(maDvt))
                maDvt = CoreCols.GetString("MaDVT", rowSrc);

            CoreCols.SetValue(Cols.MaDVT, targetGrid, maDvt);
            CoreCols.SetValue(Cols.TenDVT, targetGrid, PosUIHelper.GetTenDvt(maDvt, rowSrc));
            CoreCols.SetValue(Cols.DVT, targetGrid, maDvt);
            return maDvt;
        }

        /// <summary> gán điều kiện MaDVT ưu tiên từ colSrc, nếu không có thì lấy MaDVT </summary>
        public virtual string SetDvt(DataRow rowSrc, DataRow rowDest, string colSrc = "DVT")
        {
            // Same lookup as the grid overload, but written into a DataRow; any exception is
            // logged and reported as a null return instead of being thrown.
            try
            {
                var maDvt = CoreCols.GetString(colSrc, rowSrc);
                if (string.IsNullOrEmpty(maDvt))
                    maDvt = CoreCols.GetString("MaDVT", rowSrc);

                CoreCols.SetValue(Cols.MaDVT, rowDest, maDvt);
                CoreCols.SetValue(Cols.TenDVT, rowDest, PosUIHelper.GetTenDvt(maDvt, rowSrc));
                CoreCols.SetValue(Cols.DVT, rowDest, maDvt);
                return maDvt;
            }
            catch (Exception ex)
            {
                log.Error("SetDvt rowDest: {0}", ex.Message, ex);

                return null;
            }
        }

        public virtual void BindDVTCW(int row, DataRow dr, bool mua)
            => BindDVTCW(_g, row, dr, mua);

        /// <summary>
        /// Only runs in catch-weight mode. Each source column is copied only if the source table
        /// has it: missing MaDVTCW/HSQDCW become null and missing DoDai/DoRong become 0.
        /// </summary>
        public virtual void BindDVTCW(IGridData g, int row, DataRow dr, bool mua)
        {
            var targetGrid = g ?? _g;
            if (targetGrid == null || dr == null || !PosThietLap.IsQLCatchWeight)
                return;

            try
            {
                targetGrid.SetValue(row, "MaDVTCW", dr.Table?.Columns.Contains("MaDVTCW") == true ? dr["MaDVTCW"] : null);
                targetGrid.SetValue(row, "HSQDCW", dr.Table?.Columns.Contains("HSQDCW") == true ? dr["HSQDCW"] : null);

                var dodai = dr.Table?.Columns.Contains("DoDai") == true ? CoreCols.GetDouble("DoDai", dr) : 0d;
                targetGrid.SetValue(row, "DoDai", dodai);

                var dorong = dr.Table?.Columns.Contains("DoRong") == true ? CoreCols.GetDouble("DoRong", dr) : 0d;
                targetGrid.SetValue(row, "DoRong", dorong);

                // The pricing model is derived from the goods row, and the mua flag is passed
                // through to that derivation.
                targetGrid.SetValue(row, "MoHinhGia", PosMoHinhGia.FromRow(dr, mua));

                // The default M2 formula is bound only when the grid has no expression of its own
                // on SoLuong, the item has no positive HSQDCW and it does have a MaDVTCW.
                if (PosThietLap.IsQLM2 && !targetGrid.HasExpression("SoLuong"))
                {
                    if (CoreCols.GetDouble("HSQDCW", dr) <= 0 && !string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dr)))
                    {
                        var cthucM2 = dr.Table?.Columns.Contains("CongThuc") == true ? dr["CongThuc"].ToText() : "";
                        targetGrid.SetValue(row, "CongThuc", cthucM2);
                        PosCongThuc.BindCongThucMacDinh(targetGrid, cthucM2);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("BindDVTCW: {0}", ex.Message, ex);
            }
        }

        public virtual void BindGiaVonTamTinh(DateTime denNgay, string fieldSet = "GiaVon", bool khongApLaiGiaVon = false)
            => BindGiaVonTamTinh(_g, denNgay, fieldSet, khongApLaiGiaVon);

        public virtual void BindHangHoaItemFields(DataRow drHangHoa, DataRow drItem = null)
            => BindFieldsFromGridColView(drHangHoa, drItem);

        /// <summary>
        /// Rebuilds the cached bindings from each column's BindColumn setting. Example: column
        /// Field3 with BindColumn "KH.Field2" gives prefix "KH", source Field2 and destination
        /// Field3. A value such as "Field2" or "a.b.c" is skipped because it does not split into
        /// exactly two parts.
        /// </summary>
        public virtual void ResolveColumns()
        {
            // Caches are cleared and the version is recorded before any early return, so a grid
            // without settings still counts as resolved and is not re-parsed on every call.
            _resolvedBindings = null;
            _resolvedCustomerColumns = null;

            _resolvedVersion = _g?.ColumnsVersion ?? 0;
            _columnsResolved = true;

            HasBindColumn = false;

            var colSettings = _g?.GetColSettings();
            if (colSettings == null || !colSettings.Any())
                return;

            var bindings = new List<ItemFieldBinding>();
            var refCols = new List<string>();

            foreach (var cv in colSettings)
            {
                var colName = cv?.BindColumn;
                if (string.IsNullOrEmpty(colName))
                    continue;

                var parts = colName.Trim().Split(new[] { '.' });
                if (parts.Length != 2)
                    continue;

                // Prefixes are upper-cased, so "kh.Field2" and "KH.Field2" match alike. Bindings
                // with other prefixes are kept but never get a value when binding.
                var prefix = parts[0].ToUpperInvariant();
                var srcCol = parts[1];
                var destCol = cv.ColName;

                if (prefix == "KH" || prefix == "KHACHHANG")
                {
                    // Customer source columns are collected without duplicates so GetKhachHangRow
                    // can be asked for exactly the columns these bindings need.
                    if (!refCols.Contains(srcCol))
                        refCols.Add(srcCol);
                }

                bindings.Add(new ItemFieldBinding
                {
                    DestCol = destCol,
                    Prefix = prefix,
                    SrcCol = srcCol,
                    IsNumeric = IsNumericColumn(destCol),
                });
            }

            _resolvedBindings = bindings;
            _resolvedCustomerColumns = refCols;
            HasBindColumn = bindings.Count > 0;
        }


        /// <summary>
        /// Đồng bộ các trường thêm từ DanhMuc Hang cho vào HangHoa.
        /// drItem: nếu bind vào row CTGoc.
        /// </summary>
        public virtual void BindFieldsFromGridColView(DataRow drHangHoa, DataRow drItem = null, DataRow drKH = null)
        {
            // Does nothing when there is no goods row or when item binding is turned off in the
            // settings.
            if (drHangHoa == null || !PosThietLap.BindItems)
                return;

            var newVersion = _g?.ColumnsVersion ?? 0;
            if (!_columnsResolved || _resolvedVersion != newVersion)
                ResolveColumns();

            // No BindColumn metadata → fall back to the default fields
            if (!HasBindColumn)
            {
                // Without BindColumn metadata, the default mapping runs only when there is no grid
                // or its columns are not loaded yet; a loaded grid without bindings gets nothing.
                if (_g == null || !_g.ColumnsLoaded)
                    BindDefaultItemFields(drHangHoa, drItem, drKH);
                return;
            }
            if (_resolvedBindings == null || !_resolvedBindings.Any())
                return;

            // The customer row is fetched only when the caller did not pass one and some binding
            // reads from it; the base hook returns null, so KH bindings stay empty unless a
            // subclass supplies a row.
            if (drKH == null && _resolvedCustomerColumns != null && _resolvedCustomerColumns.Count > 0)
                drKH = GetKhachHangRow(_resolvedCustomerColumns);

            var targetItemRow = drItem ?? GetCurrentItemRow();

            foreach (var binding in _resolvedBindings)
            {
                var destCol = binding.DestCol;
                var prefix = binding.Prefix;
                var srcCol = binding.SrcCol;
                var isKH = prefix == "KH" || prefix == "KHACHHANG";

                // Customer-sourced values never overwrite a cell that already holds a value, while
                // goods-sourced (HH) values always overwrite. The grid cell is checked only when
                // writing to the current grid row.
                if (isKH && HasCellValue(destCol, targetItemRow, includeGrid: drItem == null))
                    continue;

                object val = null;
                if (isKH && drKH != null && drKH.Table != null)
                {
                    if (drKH.Table.Columns.Contains(srcCol))
                        val = drKH[srcCol];
                }
                else if ((prefix == "HH" || prefix == "HANGHOA") && drHangHoa != null && drHangHoa.Table != null)
                {
                    if (drHangHoa.Table.Columns.Contains(srcCol))
                        val = drHangHoa[srcCol];
                }

                // Null, DBNull and empty-text values are skipped, so a blank source never clears
                // an existing cell.
                if (val == null || val == DBNull.Value || string.IsNullOrEmpty(val.ToString()))
                    continue;

                // For numeric destinations, text is parsed to double, e.g. "12.5" becomes 12.5.
                // Unparsable KhoiLuong text falls back to the goods row's own KhoiLuong column;
                // any other unparsable value is skipped.
                if (binding.IsNumeric && !(val is double) && !(val is float) && !(val is decimal) && !(val is int) && !(val is long))
                {
                    if (double.TryParse(val.ToString(), out var parsedDouble))
                        val = parsedDouble;
                    else if (destCol.Equals("KhoiLuong", StringComparison.OrdinalIgnoreCase) &&
                             drHangHoa?.Table != null && drHangHoa.Table.Columns.Contains("KhoiLuong"))
                        val = drHangHoa["KhoiLuong"];
                    else
                        continue;
                }

                // With no explicit item row, the value goes both to the grid's current row and to
                // the underlying DataRow. With drItem given, only that row is written.
                if (drItem == null && _g != null)
                    CoreCols.SetValue(destCol, _g, val);

                if (targetItemRow != null)
                    CoreCols.SetValue(destCol, targetItemRow, val);
            }
        }

        /// <summary>
        /// One parsed BindColumn entry: the grid column to fill, the upper-cased source prefix, the
        /// source column, and whether the destination is numeric.
        /// </summary>
        protected class ItemFieldBinding
        {
            public string DestCol { get; set; }
            public string Prefix { get; set; }
            public string SrcCol { get; set; }
            public bool IsNumeric { get; set; }
        }
        protected List<ItemFieldBinding> _resolvedBindings = null;
        protected List<string> _resolvedCustomerColumns = null;

        /// <summary> Bind Field1 ... Field10 </summary>
        protected virtual void BindDefaultItemFields(DataRow drHangHoa, DataRow drItem = null, DataRow drKH = null)
        {
            if (drHangHoa == null)
                return;

            // When no item row is given, values go to the grid's current row and to its backing
            // DataRow, as in BindFieldsFromGridColView.
            var targetItemRow = drItem ?? GetCurrentItemRow();

            // Writes one value unless it is null, DBNull or empty text. With checkExisting, it
            // also skips destinations that already hold a non-empty, non-zero value.
            void bdi(string destCol, object val, bool checkExisting = false)
            {
                if (val == null || val == DBNull.Value || string.IsNullOrEmpty(val.ToString()))
                    return;

                if (checkExisting && HasCellValue(destCol, targetItemRow, includeGrid: drItem == null))
                    return;

                if (drItem == null && _g != null)
                    CoreCols.SetValue(destCol, _g, val);

                if (targetItemRow != null)
                    CoreCols.SetValue(destCol, targetItemRow, val);
            }

            bdi("Field1", CoreCols.GetString("Model", drHangHoa));
            bdi("Field2", CoreCols.GetString("Label", drHangHoa));
            // The dimension and weight values are copied only when positive, so a zero in the
            // goods row leaves the target cell unchanged.
            var doDay = CoreCols.GetDouble("DoDay", drHangHoa);
            if (doDay > 0)
                bdi("DoDay", doDay);
            bdi("Field4", CoreCols.GetString("MauSac", drHangHoa));
            var khoiLuong = CoreCols.GetDouble("KhoiLuong", drHangHoa);
            if (khoiLuong > 0)
                bdi("KhoiLuong", khoiLuong);
            var trongLuong = CoreCols.GetDouble("TrongLuong", drHangHoa);
            if (trongLuong > 0)
                bdi("TrongLuong", trongLuong);

            // Only asks for the customer row when none was passed in; the base hook returns null,
            // which leads to the goods-row branch below.
            if (drKH == null)
                drKH = GetKhachHangRow(new[] { "Field2" });

            // Field3 comes from the customer's Field2 when the customer table has that column,
            // otherwise from the goods row's Field3. In both cases an existing Field3 is kept.
            if (drKH != null && drKH.Table != null && drKH.Table.Columns.Contains("Field2"))
            {
                var field2KH = CoreCols.GetString("Field2", drKH);
                if (!string.IsNullOrEmpty(field2KH))
                    bdi("Field3", field2KH, checkExisting: true);
            }
            else if (drHangHoa.Table != null && drHangHoa.Table.Columns.Contains("Field3"))
            {
                var field3HH = CoreCols.GetString("Field3", drHangHoa);
                if (!string.IsNullOrEmpty(field3HH))
                    bdi("Field3", field3HH, checkExisting: true);
            }
        }

        /// <summary> Cell còn đang trống, hoặc là số = 0 hoặc chưa có giá trị </summary>
        protected virtual bool HasCellValue(string colName, DataRow row, bool includeGrid = true)
        {
            if (string.IsNullOrEmpty(colName))
                return false;

            if (includeGrid && _g != null && _g.IsDataRow(_g.Row) && _g.ContainsCol(colName))
            {
                var val = _g.GetValue(colName);
                if (IsNonEmptyCellValue(val, colName))
                    return true;
            }

            if (row != null && row.Table != null && row.Table.Columns.Contains(colName))
            {
                var val = row[colName];
                if (IsNonEmptyCellValue(val, colName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Blank strings are empty. Strings in numeric columns that parse to zero or less are also
        /// empty, e.g. "0" in KhoiLuong, though "0" in Field1 counts as filled. Numeric types count
        /// only when positive, and any other type, such as a bool, counts as filled.
        /// </summary>
        protected virtual bool IsNonEmptyCellValue(object val, string colName = null)
        {
            if (val == null || val == DBNull.Value)
                return false;

            if (val is string s)
            {
                if (string.IsNullOrWhiteSpace(s))
                    return false;

                if (IsNumericColumn(colName) && double.TryParse(s, out var d) && d <= 0)
                    return false;

                return true;
            }

            if (val is double dd) return dd > 0;
            if (val is float ff) return ff > 0;
            if (val is decimal dec) return dec > 0;
            if (val is int ii) return ii > 0;
            if (val is long ll) return ll > 0;

            return true;
        }

        /// <summary>
        /// Fixed, case-insensitive list of destination columns treated as numbers, both when
        /// converting bound values and when deciding whether a cell is empty.
        /// </summary>
        protected virtual bool IsNumericColumn(string colName)
        {
            if (string.IsNullOrEmpty(colName))
                return false;

            return colName.Equals("DoDay", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("KhoiLuong", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("TrongLuong", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("DoDai", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("DoRong", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("HSQDCW", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("SoLuong", StringComparison.OrdinalIgnoreCase)
                || colName.Equals("DonGia", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Virtual hook – override in modules that own their chung tu Entity.
        /// Returns null so the base never needs to reference any concrete entity/form.
        /// </summary>
        protected virtual DataRow GetKhachHangRow(IEnumerable<string> requiredColumns)
        {
            // With this base behaviour, customer-prefixed bindings and the customer branch for
            // Field3 never get a value.
            return null;
        }

        /// <summary>
        /// Return the DataRow for the current item row.
        /// Override in subclasses if you need a different source.
        /// </summary>
        protected virtual DataRow GetCurrentItemRow()
        {
            // Tries three sources in turn, stopping at the first that yields a row: the grid's own
            // DataRow lookup, then the bound CurrencyManager's current DataRowView (AdaGrid only),
            // then indexing the backing table by row position. Each step's exception is only
            // logged, so a failure moves on to the next source.
            DataRow row = null;
            try
            {
                if (_g != null && _g.IsDataRow(_g.Row))
                    row = _g.GetDataRow(_g.Row);
            }
            catch (Exception ex)
            { log.Error("HangHoaRowBinder get curRow: {0}", ex.Message, ex); }

            if (row == null && _g is AdaGrid grid)
            {
                try
                {
                    if (grid.BindingContext != null && grid.DataSource != null && grid.BindingContext.Contains(grid.DataSource))
                    {
                        var cm = grid.BindingContext[grid.DataSource] as CurrencyManager;
                        var rowView = cm?.Current as DataRowView;
                        if (rowView != null) row = rowView.Row;
                    }
                }
                catch (Exception ex)
                { log.Error("HangHoaRowBinder get curRow from CurrencyManager: {0}", ex.Message, ex); }
            }

            if (row == null && _g != null)
            {
                try
                {
                    // The grid's own table is preferred; otherwise the item table of the owning
                    // form's entity is used when the form implements IChungTuForm.
                    var dtMain = _g.Table ?? ((_g.FindForm() as IChungTuForm)?.Entity?.dtItem);
                    if (dtMain != null)
                    {
                        // Grid rows are offset by FirstDataRow. Example: FirstDataRow 1 and Row 3
                        // give table index 2, and an index outside the table yields no row.
                        var index = _g.Row - _g.FirstDataRow;
                        if (index >= 0 && index < dtMain.Rows.Count)
                            row = dtMain.Rows[index];
                    }
                }
                catch (Exception ex)
                { log.Error("HangHoaRowBinder get curRow from Table: {0}", ex.Message, ex); }
            }

            return row;
        }

        /// <summary>
        /// Fills provisional cost for every data row whose cost is below 1 or above 100000000000,
        /// looking it up by MaBienThe in one batch query up to denNgay. Rows with a cost in that
        /// range are left unchanged.
        /// </summary>
        public virtual void BindGiaVonTamTinh(IGridData g, DateTime denNgay, string fieldSet = "GiaVon", bool khongApLaiGiaVon = false)
        {
            var targetGrid = g ?? _g;
            if (targetGrid == null || targetGrid.RowCount <= 0)
                return;
            var lst = targetGrid.colListAll("MaBienThe");
            // One query for all variant codes in the grid; a null result means nothing is changed.
            var dt = DanhMucs.GetGiaVonTamTinh(lst, denNgay);
            if (dt == null)
                return;

            // Redrawing is suspended for the loop and always restored in finally, even when a row
            // update throws.
            targetGrid.Redraw = false;

            try
            {
                for (int i = targetGrid.FirstDataRow; i < targetGrid.RowCount; i++)
                {
                    if (!targetGrid.IsDataRow(i))
                        continue;

                    var gv = CoreCols.GetDouble(fieldSet, targetGrid, i);

                    var maHang = CoreCols.GetString("MaBienThe", targetGrid, i);
                    if (gv < 1 || gv > 100000000000)
                    {
                        // The variant code is quoted with single quotes doubled so it can sit
                        // inside the select filter string; the value found goes into the fieldSet
                        // column.
                        var gvtt = dt.SelectOneReturnFloat($"MaHang='{maHang?.Replace("'", "''")}'", "GiaVon");
                        CoreCols.SetValue(fieldSet, i, targetGrid, gvtt);
                        // Each row whose cost was replaced is also flagged with the caller's
                        // khongApLaiGiaVon value.
                        CoreCols.SetValue("KhongApLaiGiaVon", i, targetGrid, khongApLaiGiaVon);
                    };
                }
            }
            catch (Exception ex)
            { log.Error("BindGiaVonTamTinh: {0}", ex.Message, ex); }
            finally
            {
                targetGrid.Redraw = true;
            }
        }


        /// <summary> Cấu hình bảng giá gia công nếu có </summary>
        public virtual void CapNhatThanhTienGC(IGridData g = null)
        {
            // Works on the current row only and returns early when that row is not a data row, has
            // no LoaiGC, or the LoaiGC key is not found.
            var targetGrid = g ?? _g;
            if (targetGrid == null || !targetGrid.IsDataRow(targetGrid.Row))
                return;

            var loaiGC = CoreCols.GetString("LoaiGC", targetGrid);
            if (string.IsNullOrEmpty(loaiGC))
                return;

            var loaiGCItem = SyncLoaiGiaCong.FindByKey(loaiGC);
            if (loaiGCItem == null)
                return;

            var ctx = targetGrid.GetCalcContext(targetGrid.Row);
            // The quantity comes from the type's formula evaluated on the row. Example: a quantity
            // of 3 and a unit price of 1500 give ThanhTienGC = RoundSoTien(4500).
            var slgc = PosCongThuc.Calculate(loaiGCItem.CongThuc, ctx);
            var dongiaGC = CoreCols.GetDouble("DonGiaGC", targetGrid) >= 0 ? CoreCols.GetDouble("DonGiaGC", targetGrid) : loaiGCItem.DonGiaGC;
            CoreCols.SetValue("SoLuongGC", targetGrid, slgc);
            CoreCols.SetValue("DonGiaGC", targetGrid, dongiaGC);
            CoreCols.SetValue("ThanhTienGC", targetGrid, NumUtils.RoundSoTien(slgc * dongiaGC));
            // ThanhTien is re-evaluated so the line total reflects the new ThanhTienGC.
            targetGrid.EvalCell(targetGrid.Row, "ThanhTien");
        }

        #region Main Bind

        /// <summary>
        /// Bind hàng hóa vào dòng chứng từ.
        /// </summary>
        public virtual void Bind(DataRow drHangHoa, int? rowIndex = null, double? soLuong = null)
        {
            // Defaults to the grid's current row. Non-data rows and a null goods row are ignored.
            var row = rowIndex ?? _g.Row;
            if (drHangHoa == null || !_g.IsDataRow(row))
                return;

            // Re-selecting the item code already on the row is skipped, so existing quantities and
            // prices on that row are not reset.
            if (PosUIHelper.IsSameItemCode(_g, drHangHoa, row, GetBoundMaHang(drHangHoa)))
            {
                log.Debug("Skip binding unchanged item code [{0}] at row {1}", CoreCols.GetString("Code", drHangHoa), row);
                return;
            }

            // The grid's current row is moved here because later steps read and write through the
            // current row without an index.
            _g.Row = row;

            // ✅ Resolve context BEFORE any work
            var colGia = ColGia ?? ResolvePriceColumn(_g);
            var colSoLuong = ColSoLuong ?? Cols.SoLuong;

            // ============================================================
            // 1. Data binding
            // ============================================================
            BindCommonFields(_g, drHangHoa);
            BindModuleFields(_g, drHangHoa, colGia);

            // ============================================================
            // 2. Business logic
            // ============================================================
            AssignWarehouse(_g, drHangHoa, _cboKho);
            AssignQuantity(_g, row, soLuong, colSoLuong);
            ApplyCatchWeightAndM2(_g, row, soLuong, colSoLuong);
            // The explicit quantity is written again after the catch-weight/M2 step, which may
            // recompute SoLuong, so a positive quantity passed by the caller is what remains.
            if (soLuong.HasValue && soLuong.Value > 0)
                _g.SetValue(row, colSoLuong, soLuong.Value);
            // Runs after quantity and catch-weight values are settled, so price overrides can
            // depend on them; totals are evaluated only afterwards.
            ApplySpecialPricing(_g, colGia);

            // ============================================================
            // 3. Calculation
            // ============================================================
            EvaluateLineTotals(_g, row);

            // ============================================================
            // 4. Extensions
            // ============================================================
            OnAfterCalculate(_g, row, drHangHoa);
        }

        #endregion

        #region Data binding

        /// <summary>
        /// Common field values.
        /// </summary>
        protected virtual void BindCommonFields(IGridData g, DataRow dr)
        {
            var maBienThe = CoreCols.GetString("Code", dr);
            // The editor text is set to the variant code before the columns are filled.
            g.EditorText = maBienThe;                           // notify grid immediately
            CoreCols.SetValue("MaBienThe", g, maBienThe);
            // MaHang comes from GetBoundMaHang, which subclasses may override, while MaBienThe
            // always takes the row's Code.
            CoreCols.SetValue("MaHang", g, GetBoundMaHang(dr));
            CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("TenQuyCach", g, CoreCols.GetString("QuiCach", dr));
            CoreCols.SetValue("GhiChu", g, CoreCols.GetString("MoTa", dr));

            // The DVT column takes priority over MaDVT, as in the grid overload of SetDvt.
            SetDvt(dr, g, "DVT");  // gán điều kiện MaDVT ưu tiên từ colSrc

            // Size and colour names are copied only when the matching item-tracking setting is on.
            if (PosThietLap.IsQLSizeItem)
                CoreCols.SetValue("TenSize", g, CoreCols.GetString("TenSize", dr));

            if (PosThietLap.IsQLColorItem)
                CoreCols.SetValue("TenMau", g, CoreCols.GetString("TenMau", dr));
        }

        protected virtual string GetBoundMaHang(DataRow dr)
        {
            return CoreCols.GetString("Code", dr);
        }

        protected virtual string ResolvePriceColumn(IGridData g)
        {
            // Used only when ColGia is null, so in practice this returns "DonGia" unless a
            // subclass overrides it.
            return ColGia ?? "DonGia";
        }

        /// <summary>
        /// Need override
        /// </summary>
        protected virtual void AssignWarehouse(IGridData g, DataRow dr,
            SydaraComboBox cboKho)
        {
            // The warehouse is chosen by item code, with the optional warehouse combo passed along
            // to LookupKho.SetMaKho.
            var maHang = CoreCols.GetString("Code", dr);
            LookupKho.SetMaKho(g, maHang, cboKho);
        }

        /// <summary>
        /// Need override
        /// </summary>
        protected virtual void AssignQuantity(IGridData g, int rowIndex, double? soLuong, string colSoLuong = null)
        {
            // The column argument wins; otherwise ColSoLuong, and then the default quantity
            // column.
            var col = string.IsNullOrEmpty(colSoLuong) ? (ColSoLuong ?? Cols.SoLuong) : colSoLuong;
            double sl;

            // A positive explicit quantity is always written. Without one, a column with no
            // default value gets its current quantity, or 1 when that is zero or negative. A
            // column with a default value is not written.
            if (soLuong.HasValue && soLuong.Value > 0)
            {
                sl = soLuong.Value;
                g.SetValue(rowIndex, col, sl); // luôn respect explicit override
            }
            else if (!g.HasDefaultValue(col))
            {
                sl = CoreCols.GetDouble(col, g, rowIndex);
                sl = sl <= 0 ? 1d : sl;
                g.SetValue(rowIndex, col, sl);
            }
            else
            {
                sl = CoreCols.GetDouble(col, g, rowIndex);
                if (sl <= 0) sl = 1d;
            }
        }

        protected virtual void ApplySpecialPricing(IGridData g, string colGia)
        {
        }

        /// <summary>
        /// Need override
        /// </summary>
        protected virtual void EvaluateLineTotals(IGridData g, int row)
        {
            // The processing line is updated first so ThanhTienGC is current before the line
            // totals, ending with ThanhTien, are evaluated.
            CapNhatThanhTienGC(g);
            g.EvalCell(row, Cols.TienHang);
            g.EvalCell(row, Cols.TienCK);
            g.EvalCell(row, Cols.TienCK2);
            g.EvalCell(row, Cols.TienVAT);
            g.EvalCell(row, Cols.ThanhTien);
        }

        /// <summary>
        /// Need override?
        /// </summary>
        protected virtual void ApplyCatchWeightAndM2(IGridData g, int row, double? soLuong = default, string colSoLuong = null)
        {
            // Chooses a branch by settings. With catch-weight on and a positive HSQDCW, entering
            // quantity in SoLuongCW fills SoLuong as SoLuongCW × HSQDCW, e.g. 3 × 2 = 6, unless
            // SoLuongCW is derived from SoLuong. In the other cases, SoLuong is re-evaluated from
            // its grid expression where the branch calls for it.
            var col = string.IsNullOrEmpty(colSoLuong) ? (ColSoLuong ?? Cols.SoLuong) : colSoLuong;

            if (PosThietLap.IsQLCatchWeight && CoreCols.GetDouble("HSQDCW", g, row) > 0)
            {
                if (CoreCols.Is(Cols.SoLuongCW, col))
                {
                    if (!PosThietLap.NhapSLQuyRaSLCW)
                    {
                        var hsqd = CoreCols.GetDouble("HSQDCW", g, row);
                        var slcw = CoreCols.GetDouble(col, g, row);
                        g.SetValue(row, Cols.SoLuong, slcw * hsqd);
                    }
                }
                else if (PosThietLap.NhapSLQuyRaSLCW)
                {
                    g.EvalCell(row, Cols.SoLuong);
                }
            }
            else if (PosThietLap.IsQLM2)
            {
                // In M2 mode, SoLuong is re-evaluated only when no explicit quantity was passed,
                // so a caller's quantity is not replaced by the area formula.
                if (!soLuong.HasValue)
                    g.EvalCell(row, Cols.SoLuong);
            }
            else if (PosThietLap.IsQLCatchWeight && PosThietLap.NhapSLQuyRaSLCW)
            {
                g.EvalCell(row, Cols.SoLuong);
            }
        }

        /// <summary>
        /// Empty in the base class; subclasses can override it for work that needs the final line
        /// totals.
        /// </summary>
        protected virtual void OnAfterCalculate(IGridData g, int rowIndex, DataRow dr)
        {
        }

        #endregion
    }
}
