/*
 * Imports goods rows from a DataTable into S00T_HangHoa and the tables linked to it.
 * GetTextColumns maps header captions to column names, and LoadEmpty gives the empty shape that is
 * filled. DoImportRows makes one pass over the rows to collect units, groups, goods and prices by
 * normalized code. It then inserts or renames units and groups, merges the goods in one
 * transaction through a temp table, adds base-unit rows and writes price-list items. Gias must be
 * set before DoImportRows runs, because it decides which price columns are written and to which
 * price list.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Sydara.PosDanhMuc
{
    /// <summary>
    /// Import template for the goods catalogue. It ties the base import flow to the
    /// S00F_BK_HangHoa.g grid and to price-list mapping.
    /// </summary>
    public class ImportHangHoaTemplate : ImportTableTemplate
    {
        
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This grid name is also the literal that GetTextColumns filters on when it loads the
        /// grid's captions.
        /// </summary>
        public override string GridName => "S00F_BK_HangHoa.g";
        public override string RequiredCodeColumn => "MaHang";
        public override string RequiredCodeDisplayName => "mã hàng";
        public override bool SupportPriceListMapping => true;
        /// <summary>
        /// Maps a price-list code to its price type. DoImportRows calls ContainsValue on it without
        /// a null check, so it must be assigned before import. If two codes share a type, the one
        /// enumerated last is the list that gets written.
        /// </summary>
        public Dictionary<string, LoaiBangGia> Gias { get; set; }

        /// <summary>
        /// The query selects top 0, so the result has no rows and only the S00T_HangHoa columns. It
        /// also adds TenNhomHang and the three price columns so an import grid can hold a group
        /// name and prices next to the goods fields.
        /// </summary>
        public override DataTable LoadEmpty()
        {
            return Db.QueryReturnTable(@"Select top 0 *,TenNhomHang = '',GiaBan=0.0,GiaLe=0.0,GiaMua=0.0 from S00T_HangHoa");
        }

        public override Dictionary<string, string> GetTextColumns()
        {
            // Loads the localized caption of every column in the S00F_BK_HangHoa.g grid. It does
            // this by self-joining sys_ModuleGrid to find the grid row, then matching captions in
            // sys_I18n by column name and form.
            var columns = Db.Query<CodeNameItem>(@"
  select Code=c.ColName,Name=l.I18nCaption
  from sys_ModuleGrid c
  inner join sys_ModuleGrid g on c.GridID = g.ID and g.ColName = 'S00F_BK_HangHoa.g'
  inner join sys_I18n l on c.ColName = l.I18nCode and l.I18nForm=g.ColName");
            // The dictionary uses the default case-sensitive comparer. That is why accented,
            // unaccented and differently cased variants such as "Mã"/"Ma" and "dvt"/"đvt" each
            // need their own entry.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            ret["Mã"] = "MaHang";
            ret["Ma"] = "MaHang";
            ret["Mã hàng"] = "MaHang";
            ret["Hàng hóa"] = "MaHang";
            ret["Mã phụ"] = "MaHang2";
            ret["Ma phu"] = "MaHang2";
            ret["Tên"] = "TenHang_V";
            ret["Ten"] = "TenHang_V";
            ret["Tên hàng"] = "TenHang_V";
            ret["Ten hang"] = "TenHang_V";

            ret["dvt"] = "DVT";
            ret["đvt"] = "DVT";
            ret["TenDVT"] = "DVT";
            ret["Tên DVT"] = "DVT";

            ret["Mô tả"] = "MoTa";
            ret["Mo ta"] = "MoTa";

            ret["Nhóm"] = "NhomHang";
            ret["Nhóm hàng"] = "NhomHang";
            ret["Nhom"] = "NhomHang";
            ret["Nhom hang"] = "NhomHang";

            ret["Tên nhóm"] = "TenNhomHang";
            ret["Tên nhóm hàng"] = "TenNhomHang";
            ret["Ten nhom"] = "TenNhomHang";
            ret["Ten nhom hang"] = "TenNhomHang";

            ret["Mã barcode"] = "MaBarCode";
            ret["Đơn giá"] = "DonGia";
            ret["SL Tem"] = "SLTem";
            ret["ma_vt"] = "MaHang";
            ret["ten_vt"] = "TenHang_V";
            ret["ten_vt2"] = "TenHang_E";
            ret["vt_ton_kho"] = "TinhTonKho";
            ret["sl_min"] = "SLTonToiThieu";
            ret["sl_max"] = "SLTonToiDa";

            // Several wholesale and selling captions all land on GiaBan, and DoImportRows sends
            // GiaBan to the BanBuon price list.
            ret["Giá sỉ"] = "GiaBan";
            ret["Giá sỉ 1"] = "GiaBan";
            ret["Giá bán / Sỉ"] = "GiaBan";
            ret["Giá bán sỉ"] = "GiaBan";
            ret["Giá bán"] = "GiaBan";
            ret["Gia si"] = "GiaBan";
            ret["Gia ban"] = "GiaBan";
            ret["GiaBan"] = "GiaBan";
            ret["GiaSi"] = "GiaBan";

            ret["Giá lẻ"] = "GiaLe";
            ret["Giá bán lẻ"] = "GiaLe";
            ret["Gia le"] = "GiaLe";
            ret["GiaLe"] = "GiaLe";

            // "Giá vốn" is mapped to GiaMua as well, so a cost-price column is imported into the
            // Mua price list.
            ret["Giá mua"] = "GiaMua";
            ret["Giá vốn"] = "GiaMua";
            ret["Gia mua"] = "GiaMua";
            ret["GiaMua"] = "GiaMua";
            // Grid captions are applied after the fixed entries, so a caption equal to a fixed key
            // replaces its target column. When two grid columns share a caption, the one read last
            // wins.
            foreach (var item in columns)
            {
                ret[item.Name] = item.Code;
            }
            return ret;
        }
        protected override void AfterImportRows()
        {
            // Goods rows with an empty or null code are removed here, since the import itself
            // never writes such codes.
            Db.ExecNonQuery("delete from S00T_HangHoa where MaHang = '' or MaHang is null");
        }

        /// <summary>
        /// Runs in this order: a collection pass, then units, groups, the goods merge, base-unit
        /// rows and prices. Units and groups are written before goods so the codes they refer to
        /// already exist. Prices are written last, after goods exist.
        /// </summary>
        protected override void DoImportRows(DataTable dataSource, DataRow[] rows)
        {

            // The conversion-unit column is optional in the source. When it is absent, no
            // conversion unit codes are collected.
            var hasDVTCW = dataSource.Columns.Contains(nameof(Ma_HangHoa_DVT.MaDVTCW));

            // Every collection map is keyed by normalized code and compares case-insensitively.
            // When the same code repeats in the input, the last row overwrites earlier ones. For
            // example, rows "a1" and "A1" end up as one entry holding the second row.
            var dvt = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var nhoms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var assignCodes = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            var dvtTinh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // These three maps hold goods code → (unit code, price) for the retail, wholesale and
            // purchase lists.
            var TuDongLapChapTrinh = new Dictionary<string, KeyValuePair<string, double>>();
            var giaBan = new Dictionary<string, KeyValuePair<string, double>>();
            var giaMua = new Dictionary<string, KeyValuePair<string, double>>();
            // Each flag is true only if some price-list code in Gias maps to that price type. If a
            // flag is false, its price column is never read.
            var giaLe1 = Gias.ContainsValue(LoaiBangGia.BanLe);
            var giaBanLonNhat = Gias.ContainsValue(LoaiBangGia.BanBuon);
            var giaMua1 = Gias.ContainsValue(LoaiBangGia.Mua);

            foreach (DataRow row in rows)
            {
                // Rows whose code normalizes to empty are skipped entirely. They add no unit,
                // group or price.
                var ma = NormalizeCode(CoreCols.GetString("MaHang", row));
                if (string.IsNullOrEmpty(ma))
                {
                    continue;
                }

                var maDVT = CoreCols.GetString("DVT", row);
                var tenDVT = CoreCols.GetString("TenDVT", row);
                // When DVT is blank, the unit name doubles as its code. For example, DVT "" with
                // TenDVT "hop" gives code NormalizeCode("hop") with name "hop".
                if (string.IsNullOrEmpty(maDVT))
                {
                    maDVT = tenDVT;
                }

                maDVT = NormalizeCode(maDVT);
                if (!string.IsNullOrEmpty(maDVT))
                {
                    // The last row naming a unit decides the name. An empty name here later falls
                    // back to the code on insert, and leaves an existing name unchanged.
                    dvt[maDVT] = tenDVT;
                }
                // The group name comes from TenNhomHang, the extra column LoadEmpty adds. It is
                // recorded only when the group code is non-empty.
                var maNhom = NormalizeCode(CoreCols.GetString("NhomHang", row));
                if (!string.IsNullOrEmpty(maNhom))
                {
                    nhoms[maNhom] = CoreCols.GetString(nameof(Ma_HangHoa.TenNhomHang), row);
                }
                if (hasDVTCW)
                {
                    var maDVTCW = NormalizeCode(CoreCols.GetString(nameof(Ma_HangHoa_DVT.MaDVTCW), row));
                    if (!string.IsNullOrEmpty(maDVTCW))
                    {
                        // The conversion unit is registered without a name so that it exists
                        // before goods refer to it. A name given for the same code as a DVT is
                        // kept.
                        if (!dvt.ContainsKey(maDVTCW))
                        {
                            dvt[maDVTCW] = string.Empty;
                        }
                    }
                }
                // The source row is kept for the goods merge, and the unit is kept for the
                // base-unit step. The unit is stored even when empty, and that step filters empty
                // units out.
                assignCodes[ma] = row;
                dvtTinh[ma] = maDVT;
                if (giaLe1)
                {
                    var giaLe = CoreCols.GetDouble(nameof(Ma_HangHoa.GiaLe), row);
                    // Only positive prices are recorded. A zero, a negative value or a missing
                    // cell leaves any existing price-list item unchanged.
                    if (giaLe > 0)
                    {
                        TuDongLapChapTrinh[ma] = new KeyValuePair<string, double>(maDVT, giaLe);
                    }
                }
                if (giaBanLonNhat)
                {
                    var giaBan1 = CoreCols.GetDouble(nameof(Ma_HangHoa.GiaBan), row);
                    if (giaBan1 > 0)
                    {
                        giaBan[ma] = new KeyValuePair<string, double>(maDVT, giaBan1);
                    }
                }
                if (giaMua1)
                {
                    var giaMua2 = CoreCols.GetDouble(nameof(Ma_HangHoa.GiaMua), row);
                    if (giaMua2 > 0)
                    {
                        giaMua[ma] = new KeyValuePair<string, double>(maDVT, giaMua2);
                    }
                }
            }

            // The lookup uses dvt.Keys, which are already normalized. Stored codes are normalized
            // again when indexed, so matching does not depend on stored case.
            if (dvt.Count > 0)
            {
                var dvtTable = Db.ReadTable("select MaDVT, TenDVT from S00T_DonViTinh where MaDVT in @DVTs", new { DVTs = dvt.Keys });
                var dvtByCode = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
                foreach (DataRow row in dvtTable.Rows)
                {
                    dvtByCode[NormalizeCode(CoreCols.GetString(nameof(S00T_DonViTinh.MaDVT), row))] = row;
                }

                // Top 0 gives an empty table with the unit columns. It collects only units that do
                // not exist yet.
                var newDvtStructure = Db.QueryReturnTable("select top 0 MaDVT, TenDVT from S00T_DonViTinh");
                // This second read of the same rows is the table that gets edited. Its Modified
                // rows are saved below, while dvtTable is used only for lookup.
                var dvtItem = Db.ReadTable("select MaDVT, TenDVT from S00T_DonViTinh where MaDVT in @DVTs", new { DVTs = dvt.Keys });
                foreach (var item in dvt)
                {
                    var ma = item.Key;
                    var ten = item.Value;
                    // For an existing unit, only the name may change. It is renamed only when the
                    // new name is non-empty and differs without regard to case.
                    if (dvtByCode.TryGetValue(ma, out var existingRow))
                    {
                        var existingName = CoreCols.GetString(nameof(S00T_DonViTinh.TenDVT), existingRow);
                        if (!string.IsNullOrEmpty(ten) && !string.Equals(existingName, ten, StringComparison.OrdinalIgnoreCase))
                        {
                            var updateRow = dvtItem.Rows.Cast<DataRow>()
                                .FirstOrDefault(r => NormalizeCode(CoreCols.GetString(nameof(S00T_DonViTinh.MaDVT), r)).Equals(ma, StringComparison.OrdinalIgnoreCase));
                            if (updateRow != null)
                            {
                                updateRow[nameof(S00T_DonViTinh.TenDVT)] = ten;
                            }
                        }
                        continue;
                    }
                    var newRow = newDvtStructure.NewRow();
                    newRow[nameof(S00T_DonViTinh.MaDVT)] = ma;
                    // A new unit with no name is stored with its code as the name. This covers
                    // conversion units added without a name.
                    newRow[nameof(S00T_DonViTinh.TenDVT)] = string.IsNullOrEmpty(ten) ? ma : ten;
                    newDvtStructure.Rows.Add(newRow);
                }

                if (newDvtStructure.Rows.Count > 0)
                {
                    log.Info("Bulk inserting {0} DVT", newDvtStructure.Rows.Count);
                    // The table holds only added rows, so QueryUpdateTable is passed just inserts
                    // here.
                    Db.QueryUpdateTable("select MaDVT, TenDVT from S00T_DonViTinh", newDvtStructure);
                }

                // GetChanges returns null when nothing was renamed, which is why null is checked
                // before the count.
                var dvtChanges = dvtItem.GetChanges(DataRowState.Modified);
                if (dvtChanges != null && dvtChanges.Rows.Count > 0)
                {
                    log.Info("Bulk updating {0} DVT", dvtChanges.Rows.Count);
                    Db.QueryUpdateTable("select MaDVT, TenDVT from S00T_DonViTinh", dvtChanges);
                }
            }

            // Groups follow the same pattern as units: look up existing codes, rename on a
            // non-empty differing name, and insert missing codes with the code as the fallback
            // name.
            if (nhoms.Count > 0)
            {
                var nhomTable = Db.ReadTable("select MaNhom, TenNhom_V from S00T_NhomHang where MaNhom in @MaNhoms", new { MaNhoms = nhoms.Keys });
                var nhomByCode = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
                foreach (DataRow row in nhomTable.Rows)
                {
                    nhomByCode[NormalizeCode(CoreCols.GetString(nameof(S00T_NhomHang.MaNhom), row))] = row;
                }

                var newNhomStructure = Db.QueryReturnTable("select top 0 MaNhom, TenNhom_V from S00T_NhomHang");
                var nhom = Db.ReadTable("select MaNhom, TenNhom_V from S00T_NhomHang where MaNhom in @MaNhoms", new { MaNhoms = nhoms.Keys });
                foreach (var item in nhoms)
                {
                    var ma = item.Key;
                    var ten = item.Value;
                    if (nhomByCode.TryGetValue(ma, out var existingRow))
                    {
                        var existingName = CoreCols.GetString(nameof(S00T_NhomHang.TenNhom_V), existingRow);
                        if (!string.IsNullOrEmpty(ten) && !string.Equals(existingName, ten, StringComparison.OrdinalIgnoreCase))
                        {
                            var updateRow = nhom.Rows.Cast<DataRow>()
                                .FirstOrDefault(r => NormalizeCode(CoreCols.GetString(nameof(S00T_NhomHang.MaNhom), r)).Equals(ma, StringComparison.OrdinalIgnoreCase));
                            if (updateRow != null)
                            {
                                updateRow[nameof(S00T_NhomHang.TenNhom_V)] = ten;
                            }
                        }
                        continue;
                    }
                    var newRow = newNhomStructure.NewRow();
                    newRow[nameof(S00T_NhomHang.MaNhom)] = ma;
                    newRow[nameof(S00T_NhomHang.TenNhom_V)] = string.IsNullOrEmpty(ten) ? ma : ten;
                    newNhomStructure.Rows.Add(newRow);
                }

                if (newNhomStructure.Rows.Count > 0)
                {
                    log.Info("Bulk inserting {0} NhomHang", newNhomStructure.Rows.Count);
                    Db.QueryUpdateTable("select MaNhom, TenNhom_V from S00T_NhomHang", newNhomStructure);
                }

                var nhomChanges = nhom.GetChanges(DataRowState.Modified);
                if (nhomChanges != null && nhomChanges.Rows.Count > 0)
                {
                    log.Info("Bulk updating {0} NhomHang", nhomChanges.Rows.Count);
                    Db.QueryUpdateTable("select MaNhom, TenNhom_V from S00T_NhomHang", nhomChanges);
                }
            }

            // Loads the stored goods for every collected code. hhByCode indexes them by normalized
            // code so they match assignCodes keys without regard to case.
            var hhTable = Db.ReadTable("select * from S00T_HangHoa where MaHang in @MaHangs", new { MaHangs = assignCodes.Keys });
            var hhByCode = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in hhTable.Rows)
            {
                hhByCode[NormalizeCode(CoreCols.GetString(nameof(S00T_HangHoa.MaHang), row))] = row;
            }

            // This empty goods table gathers both updated and new rows for one merge. MaHang is
            // made its primary key so a code can appear only once.
            var newHangHoaStructure = Db.QueryReturnTable("select top 0 * from S00T_HangHoa");
            if (newHangHoaStructure.Columns.Contains(nameof(S00T_HangHoa.MaHang)))
            {
                newHangHoaStructure.PrimaryKey = new DataColumn[] { newHangHoaStructure.Columns[nameof(S00T_HangHoa.MaHang)] };
            }

            // cols lists the goods table's columns. The row helpers copy these columns from the
            // import row into the target row.
            var cols = DataUtil.GetColumns(newHangHoaStructure);
            var inserted = new StringBuilder();
            var updated = new StringBuilder();
            foreach (var item in assignCodes)
            {
                hhByCode.TryGetValue(item.Key, out var existingRow);
                if (existingRow != null)
                {
                    // UpdateRowMaHang edits existingRow in place and returns null when no tracked
                    // column differs. Unchanged goods are therefore left out of the merge.
                    var updatedRow = UpdateRowMaHang(item.Key, cols, item.Value, existingRow);
                    if (updatedRow != null)
                    {
                        updated.Append(item.Key).Append(" ");
                        // ImportRow copies the edited stored row, values included, into the merge
                        // table.
                        newHangHoaStructure.ImportRow(existingRow);
                    }
                    continue;
                }
                inserted.Append(item.Key).Append(" ");
                // New goods start from a fresh row of the full table shape, with defaults filled
                // in by InsertRowMaHang.
                var insertedRow = InsertRowMaHang(item.Key, cols, item.Value, newHangHoaStructure.NewRow());
                newHangHoaStructure.Rows.Add(insertedRow);
            }
            log.Info("Updating {0}", updated);
            log.Info("Inserting {0}", inserted);
            // The merge upserts by MaHang regardless of row state. It does not use
            // QueryUpdateTable, so both inserted and updated rows go in one statement.
            MergeHangHoaRows(newHangHoaStructure);

            // Luu vao bang ma hang phu de xu ly don vi tinh
            var sql = @"Select MaHang from S00T_HangHoa_DVT where CoBan=1 and MaHang in @MaHangs";
            // Goods that already have a base-unit row (CoBan=1) are skipped, so a second import
            // does not add another base row.
            var existingCodes = new HashSet<string>(Db.Query<string>(sql, new { MaHangs = assignCodes.Keys }).Select(NormalizeCode), StringComparer.OrdinalIgnoreCase);
            var newCodes = new Dictionary<string, string>();
            foreach (var item in dvtTinh)
            {
                if (string.IsNullOrEmpty(item.Value) || existingCodes.Contains(item.Key))
                {
                    continue;
                }
                newCodes[item.Key] = item.Value;
            }
            if (newCodes.Count > 0)
            {
                log.Info("Bulk inserting ma hang dvt {0}", newCodes.Count);
                var dthhDvt = Db.QueryReturnTable(@"select top 0 * from S00T_HangHoa_DVT");
                foreach (var item in newCodes)
                {
                    var row = dthhDvt.NewRow();
                    row[nameof(S00T_HangHoa_DVT.MaHang)] = item.Key;
                    row[nameof(S00T_HangHoa_DVT.MaDVT)] = item.Value;
                    // The base unit converts at factor 1 and is flagged as base, sellable and
                    // purchasable.
                    row[nameof(S00T_HangHoa_DVT.HeSoQD)] = 1;
                    row[nameof(S00T_HangHoa_DVT.CoBan)] = 1;
                    row[nameof(S00T_HangHoa_DVT.Ban)] = 1;
                    row[nameof(S00T_HangHoa_DVT.Mua)] = 1;
                    dthhDvt.Rows.Add(row);
                }
                Db.QueryUpdateTable(@"Select * from S00T_HangHoa_DVT", dthhDvt);
            }

            // This inverts Gias to price type → price-list code. If several codes share a type,
            // the one enumerated last is kept.
            var giaBgs = new Dictionary<LoaiBangGia, string>();
            foreach (var item in Gias)
            {
                giaBgs[item.Value] = item.Key;
            }

            if (giaLe1 && TuDongLapChapTrinh.Count > 0)
            {
                // The flag guarantees a code of this type exists in Gias, so the indexer below
                // cannot miss.
                var maBG = giaBgs[LoaiBangGia.BanLe];
                UpdateHangHoaGia(maBG, TuDongLapChapTrinh);
            }

            if (giaBanLonNhat && giaBan.Count > 0)
            {
                var maBGB = giaBgs[LoaiBangGia.BanBuon];
                UpdateHangHoaGia(maBGB, giaBan);
            }

            if (giaMua1 && giaMua.Count > 0)
            {
                var maBGM = giaBgs[LoaiBangGia.Mua];
                UpdateHangHoaGia(maBGM, giaMua);
            }
        }
        /// <summary>
        /// Writes one price list. It updates Gia1 on existing items that match goods code and unit,
        /// and inserts the rest. For example, a key "A1|CAI" that is already stored gets its Gia1
        /// overwritten, while an unknown one becomes a new item.
        /// </summary>
        private void UpdateHangHoaGia(string maBg, Dictionary<string, KeyValuePair<string, double>> dicGia)
        {
            var hhMH = Db.ReadTable("select * from S00T_DMGiaBan_ITEM where MaBG = @MaBG and MaHang in @MaHangs", new { MaBG = maBg, MaHangs = dicGia.Keys });
            var dicMaHang = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in hhMH.Rows)
            {
                // Stored keys are trimmed and uppercased to match the normalized goods code and
                // unit codes collected in DoImportRows.
                var key = CoreCols.GetString("MaHang", row).Trim().ToUpper() + "|" + CoreCols.GetString("MaDVT", row).Trim().ToUpper();
                dicMaHang[key] = row;
            }
            // The filter in this top 0 query is irrelevant to the result. It yields only the empty
            // item schema used for new rows.
            var newHangHoaStructureMH = Db.QueryReturnTable("select top 0 * from S00T_DMGiaBan_ITEM where MaBG = @MaBG", new object[] { "@MaBG", SqlDbType.NVarChar, maBg });
            foreach (var item in dicGia)
            {
                var maHang = item.Key;
                var maDVT = item.Value.Key;
                var key = maHang.ToUpper() + "|" + maDVT.ToUpper();
                if (dicMaHang.TryGetValue(key, out var existing))
                {
                    // This edits the loaded row in place. The edit is saved through GetChanges
                    // below, not through the insert table.
                    existing["Gia1"] = item.Value.Value;
                    continue;
                }
                var row = newHangHoaStructureMH.NewRow();
                row["MaBG"] = maBg;
                // New items use the goods code as both MaHang and MaHangPrimary.
                row["MaHangPrimary"] = maHang;
                row["MaHang"] = maHang;
                row["MaDVT"] = maDVT;
                row["Gia1"] = item.Value.Value;
                newHangHoaStructureMH.Rows.Add(row);
            }
            if (newHangHoaStructureMH.Rows.Count > 0)
            {
                log.Info("MaBG {0}, bulk inserting {1} price items", maBg, newHangHoaStructureMH.Rows.Count);
                Db.QueryUpdateTable(@"select * from S00T_DMGiaBan_ITEM", newHangHoaStructureMH);
            }
            var giaChanges = hhMH.GetChanges(DataRowState.Modified);
            if (giaChanges != null && giaChanges.Rows.Count > 0)
            {
                log.Info("MaBG {0}, bulk updating {1} price items", maBg, giaChanges.Rows.Count);
                Db.QueryUpdateTable(@"select * from S00T_DMGiaBan_ITEM", giaChanges);
            }
        }
        /// <summary>
        /// Every code used as a key or written as a code goes through here, so lookups and stored
        /// values share one form: the ChuanHoaMa result, uppercased.
        /// </summary>
        private static string NormalizeCode(string value)
        {
            var result = StringUtils.ChuanHoaMa(value);
            return result.ToUpper();
        }
   
        /// <summary>
        /// Upserts the given rows into S00T_HangHoa inside one transaction. It bulk-copies them
        /// into a session temp table, then runs a MERGE keyed on MaHang. Any failure rolls back
        /// both steps.
        /// </summary>
        private void MergeHangHoaRows(DataTable dtItem)
        {
            if (dtItem == null || dtItem.Rows.Count == 0)
            {
                return;
            }

            // Reads the writable column list of the real table, leaving out computed columns,
            // identity columns and columns of the system type id in the filter, since none of
            // these can be written.
            DataTable schemaTable = Db.ReadTable(@"
SELECT c.name
FROM sys.columns c
WHERE c.object_id = OBJECT_ID(N'dbo.S00T_HangHoa')
    AND c.is_computed = 0
    AND c.is_identity = 0
    AND c.system_type_id <> 189
ORDER BY c.column_id");
            var tableColumns = new HashSet<string>(
                schemaTable.Rows.Cast<DataRow>().Select(row => row["name"].ToString()),
                StringComparer.OrdinalIgnoreCase);
            // Only columns present in both the rows and the table take part, so extra columns on
            // the rows are ignored.
            var mergeColumns = dtItem.Columns.Cast<DataColumn>()
                .Select(col => col.ColumnName)
                .Where(col => tableColumns.Contains(col))
                .ToList();
            // MaHang is the merge key. Without it the MERGE cannot match rows, so the method fails
            // early.
            if (!mergeColumns.Contains(nameof(Ma_HangHoa.MaHang), StringComparer.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("S00T_HangHoa merge requires MaHang column.");
            }

            // The columns are removed from a copy, so the caller's table keeps its full shape.
            var data = dtItem.Copy();
            var dataColumnNames = data.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToList();
            foreach (var col in dataColumnNames)
            {
                if (!mergeColumns.Contains(col, StringComparer.OrdinalIgnoreCase))
                {
                    data.Columns.Remove(col);
                }
            }

            var columnList = string.Join(",", mergeColumns.Select(col => "[" + col + "]"));
            // Matched rows get every merged column except the key, so stored values are
            // overwritten even where the import row holds null.
            var updateColumns = mergeColumns.Where(col => !col.Equals(nameof(Ma_HangHoa.MaHang), StringComparison.OrdinalIgnoreCase)).ToList();
            var updateAssignments = string.Join(",", updateColumns.Select(col => "t.[" + col + "] = s.[" + col + "]"));
            var sourceColumns = string.Join(",", mergeColumns.Select(col => "s.[" + col + "]"));
            // SELECT TOP 0 INTO creates an empty temp table with the real table's column types for
            // the merged columns.
            var tempTableSql = "SELECT TOP 0 " + columnList + " INTO #ImportHangHoa FROM dbo.S00T_HangHoa";
            // HOLDLOCK keeps the key range locked for the statement. This stops a concurrent
            // insert of the same MaHang from slipping between the match and the insert.
            var mergeSql = @"
MERGE dbo.S00T_HangHoa WITH (HOLDLOCK) AS t
USING #ImportHangHoa AS s ON t.[" + nameof(Ma_HangHoa.MaHang) + @"] = s.[" + nameof(Ma_HangHoa.MaHang) + @"]
WHEN MATCHED THEN UPDATE SET
    " + updateAssignments + @"
WHEN NOT MATCHED BY TARGET THEN INSERT
(
    " + columnList + @"
)
VALUES
(
    " + sourceColumns + @"
);";

            using (var executor = Db.Executor())
            {
                try
                {
                    executor.BeginTransaction();
                    // The temp table exists only on this connection, so the bulk copy and the
                    // MERGE must run on the same connection and transaction.
                    executor.ExecNonQuery(tempTableSql);
                    using (var sqlCopy = new SqlBulkCopy(executor.Connection, SqlBulkCopyOptions.Default, executor.Transaction))
                    {
                        sqlCopy.DestinationTableName = "#ImportHangHoa";
                        foreach (DataColumn col in data.Columns)
                        {
                            // Columns are mapped by name, so the order of data's columns does not
                            // have to match the temp table.
                            sqlCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                        }
                        sqlCopy.WriteToServer(data);
                    }
                    executor.ExecNonQuery(mergeSql);
                    executor.Commit();
                }
                catch
                {
                    // On any error the temp table load and the merge are undone together before
                    // the exception is rethrown.
                    executor.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Fills a new goods row from an import row. It copies the shared columns, then applies
        /// defaults: SuDung and TinhTonKho read with true as the default, CachTinhGiaVon "TB",
        /// stock limits 0, NgayTao set to now, MaBo false, and the code used as the name when the
        /// name is blank.
        /// </summary>
        private DataRow InsertRowMaHang(string maHang, List<string> cols, DataRow row, DataRow newRow)
        {
            var suDung = CoreCols.GetBool("SuDung", row, true);
            var tinhTonKho = CoreCols.GetBool("TinhTonKho", row, true);
            DataUtil.CopyRow(row, newRow, cols);
            newRow[nameof(S00T_HangHoa.MaHang)] = maHang;
            CoreCols.SetValue(nameof(Ma_HangHoa.MaHang2), newRow, CoreCols.GetString(nameof(Ma_HangHoa.MaHang2), row));
            newRow[nameof(S00T_HangHoa.SuDung)] = suDung;
            newRow[nameof(S00T_HangHoa.TinhTonKho)] = tinhTonKho;
            newRow[nameof(S00T_HangHoa.CachTinhGiaVon)] = Fields.ToRowText(row, nameof(S00T_HangHoa.CachTinhGiaVon), "TB");
            // The limits are read as text and converted, so a blank or non-numeric cell gives 0.
            // For example, "" becomes 0.
            newRow[nameof(S00T_HangHoa.SLTonToiDa)] = Fields.ToInt(CoreCols.GetString(nameof(S00T_HangHoa.SLTonToiDa), row), 0);
            newRow[nameof(S00T_HangHoa.SLTonToiThieu)] = Fields.ToInt(CoreCols.GetString(nameof(S00T_HangHoa.SLTonToiThieu), row), 0);
            newRow[nameof(S00T_HangHoa.NgayTao)] = DateTime.Now;
            newRow[nameof(S00T_HangHoa.MaBo)] = false;
            if (string.IsNullOrEmpty(CoreCols.GetString(nameof(S00T_HangHoa.TenHang_V), row)))
            {
                CoreCols.SetValue(nameof(S00T_HangHoa.TenHang_V), newRow, maHang);
            }
            // This is checked on newRow after the copy. When no conversion unit came in, the base
            // unit DVT is used with factor 1.
            if (StringUtils.IsNullOrEmpty(CoreCols.GetString(nameof(Ma_HangHoa.MaDVTCW), newRow)))
            {
                CoreCols.SetValue(nameof(Ma_HangHoa.MaDVTCW), newRow, CoreCols.GetString(nameof(S00T_HangHoa.DVT), newRow));
                CoreCols.SetValue(nameof(Ma_HangHoa.HSQDCW), newRow, 1);
            }
            return newRow;
        }
        /// <summary>
        /// Applies an import row to a stored goods row only when a listed column differs. It
        /// returns the edited row, or null when nothing changed. Unlike insert, it leaves NgayTao,
        /// MaBo and the conversion-unit fallback unchanged.
        /// </summary>
        private DataRow UpdateRowMaHang(string maHang, List<string> cols, DataRow row, DataRow newRow)
        {
            var suDung = CoreCols.GetBool("SuDung", row, true);
            var tinhTonKho = CoreCols.GetBool("TinhTonKho", row, true);
            // Only these columns decide whether an update happens. A difference only in an
            // unlisted column, such as a barcode, leaves the goods unchanged.
            var changeCols = new string[]{
                    nameof(S00T_HangHoa.MaHang2),
                    nameof(S00T_HangHoa.TenHang_V),
                    nameof(S00T_HangHoa.DVT),
                    nameof(S00T_HangHoa.NhomHang),
                    nameof(S00T_HangHoa.MoTa),
                    nameof(S00T_HangHoa.ChieuDai),
                    nameof(S00T_HangHoa.ChieuRong),
                    nameof(S00T_HangHoa.Model), nameof(S00T_HangHoa.Origin), nameof(S00T_HangHoa.Label), nameof(S00T_HangHoa.NamSX), nameof(S00T_HangHoa.QuiCach),
                    nameof(Ma_HangHoa.MaDVTCW),  nameof(Ma_HangHoa.HSQDCW),
                    nameof(S00T_HangHoa.SuDung), nameof(S00T_HangHoa.TinhTonKho), nameof(S00T_HangHoa.CachTinhGiaVon),
                    nameof(S00T_HangHoa.SLTonToiDa), nameof(S00T_HangHoa.SLTonToiThieu),
            };
            var hasChange = DataUtil.HasChange(newRow, row, changeCols);
            if (hasChange)
            {
                // Once a change is found, all shared columns are copied, not only the ones that
                // differ.
                DataUtil.CopyRow(row, newRow, cols);
                newRow[nameof(S00T_HangHoa.MaHang)] = maHang;
                newRow[nameof(S00T_HangHoa.SuDung)] = suDung;
                newRow[nameof(S00T_HangHoa.TinhTonKho)] = tinhTonKho;
                newRow[nameof(S00T_HangHoa.CachTinhGiaVon)] = Fields.ToRowText(row, nameof(S00T_HangHoa.CachTinhGiaVon), "TB");
                CoreCols.SetValue(nameof(Ma_HangHoa.MaHang2), newRow, CoreCols.GetString(nameof(Ma_HangHoa.MaHang2), row));
                newRow[nameof(S00T_HangHoa.SLTonToiDa)] = Fields.ToInt(CoreCols.GetString(nameof(S00T_HangHoa.SLTonToiDa), row), 0);
                newRow[nameof(S00T_HangHoa.SLTonToiThieu)] = Fields.ToInt(CoreCols.GetString(nameof(S00T_HangHoa.SLTonToiThieu), row), 0);
                if (string.IsNullOrEmpty(CoreCols.GetString(nameof(S00T_HangHoa.TenHang_V), row)))
                {
                    CoreCols.SetValue(nameof(S00T_HangHoa.TenHang_V), newRow, maHang);
                }
                return newRow;
            }
            return null;
        }
    }
}
