/*
 * Abstract column map for sheets of items grouped under up to four levels of headings. Column
 * positions are virtual int properties that subclasses set; all default to 0 except STT. For each
 * row, IsGroup detects heading rows and updates the four group names. Rows with no code are
 * ignored. ProcessMaHang fills the item columns and records invalid codes and units in the base
 * collections, ProcessGroup stamps the current group names onto the row, and DoCopySoLuong fills
 * sizes and quantities. The group names carry over from row to row, so rows must be processed in
 * sheet order, stopping at a total row.
 */
using ValvaTix;
using TalriRo;
using PrineVo;
using OfficeOpenXml;
using OfficeOpenXml.DataValidation;
using System;
using System.Data;

namespace EvteRo.Pos_GiaCong.ParseCols
{
    public abstract class ColQuyCach : ColImportBase
    {
        /// <summary>
        /// STT defaults to column 1; every other column index stays 0 until a subclass sets it.
        /// </summary>
        public int STT { get; set; } = 1;
        public virtual int DVT { get; set; }
        public virtual int GhiChu { get; set; }
        public virtual int DoDai { get; set; }
        public virtual int DoRong { get; set; }
        public virtual int DoDay { get; set; }
        public virtual int SoLuongM2 { get; set; }
        public virtual int SoLuongM { get; set; }
        public virtual int SoLuongM3 { get; set; }
        public virtual int SoLuongCW { get; set; }
        public virtual int SoLuong { get; set; }

        public virtual int MaHang { get; set; }
        public virtual int TenHang { get; set; }
        public virtual int HangMuc { get; set; }
        public virtual int DienGiai { get; set; }
        public virtual int TenHangMuc { get; set; }

        /// <summary>
        /// A heading row has STT and DienGiai filled and both MaHang and TenHang empty. The STT
        /// text picks the level, and choosing a level clears all deeper levels.
        /// </summary>
        public virtual bool IsGroup(ExcelRange row, int index)
        {
            if (!row[index, STT].IsEmpty() && !row[index, DienGiai].IsEmpty() && row[index, MaHang].IsEmpty() && row[index, TenHang].IsEmpty())
            {
                var no = row[index, STT].ToText();
                var soNo = no.ToDouble(0);
                var name = row[index, DienGiai].Text;
                // Upper-case text that does not parse to a positive number sets level 1. The
                // no-dot check comes before the dot check, so "2" reaches level 2 while "2.1",
                // though it parses as positive, falls through to level 3.
                if (no.IsUpper() && soNo <= 0)
                {
                    Group1Name = name;
                    Group2Name = "";
                    Group3Name = "";
                    Group4Name = "";
                    return true;
                }
                else if (soNo > 0 && !no.Has("."))
                {
                    Group2Name = name;
                    Group3Name = "";
                    Group4Name = "";
                    return true;
                }
                else if (no.Has("."))
                {
                    Group3Name = name;
                    Group4Name = "";
                    return true;
                }
                else if (no.IsLower())
                {
                    Group4Name = name;
                    return true;
                }
                else
                    return true;
            }
            return false;
        }
        public virtual bool Ignore(ExcelRange row, int index)
        {
            // Rows without an item code are skipped, including heading rows already handled by
            // IsGroup.
            return row[index, MaHang].IsEmpty();
        }

        public virtual bool ShouldStop(ExcelRange row, int index)
        {
            return row.MatchIf("tổng cộng") || row.MatchIf("tổng");
        }
        public override bool IsHeader(ExcelRange row, int index)
        {
            // "mục" is accepted in place of "stt", matching the fallback in FindHeaderRow.
            return row.MatchIf("stt", "ghi chú") || row.MatchIf("mục", "ghi chú");
        }
        protected void DoCopySoLuong(ExcelRange row, DataRow dr, int index)
        {
            var tenDVT = row[index, DVT].Text?.Trim();
            var doDai = row[index, DoDai].ToDouble();
            // An empty width or thickness defaults to 1, so it does not zero out values computed
            // from the sizes; length has no such default.
            var doRong = row[index, DoRong].ToDouble(1);
            var doDay = row[index, DoDay].ToDouble(1);
            CoreCols.SetValue("DoDai", dr, doDai);
            CoreCols.SetValue("DoRong", dr, doRong);
            CoreCols.SetValue("DoDay", dr, doDay);

            var sl_cw = row[index, SoLuongCW].ToDouble(0);
            var sl_m2 = row[index, SoLuongM2].ToDouble();
            var sl_m = row[index, SoLuongM].ToDouble();
            var sl_m3 = row[index, SoLuongM3].ToDouble();

            // s_sl starts as sl_m, but every branch below overwrites it.
            var s_sl = sl_m;
            // The unit picks the quantity. For "md", a SoLuongM value of 0 or less is computed
            // from the length. For "m2", it is computed from length, width and SoLuongCW. Any
            // other unit reads the plain SoLuong column.
            if (CoreCols.Is("md", tenDVT))
            {
                if (sl_m <= 0)
                    sl_m = PosGiaCongs.GetSoLuongM(doDai, 1);
                s_sl = sl_m;
            }
            else if (CoreCols.Is("m2", tenDVT))
            {
                if (sl_m2 <= 0)
                    sl_m2 = PosGiaCongs.GetSoLuongM2(doDai, doRong, sl_cw);
                s_sl = sl_m2;
            }
            else
            {
               s_sl  = row[index, SoLuong].ToDouble(0);
            }


            // Computed values are written back, so for "md" or "m2" the same number lands both in
            // SoLuong and in its own quantity column.
            CoreCols.SetValue(Cols.SoLuong, dr, s_sl);
            CoreCols.SetValue(Cols.SoLuongCW, dr, sl_cw);
            CoreCols.SetValue(Cols.SoLuongM, dr, sl_m);
            CoreCols.SetValue(Cols.SoLuongM2, dr, sl_m2);
            CoreCols.SetValue(Cols.SoLuongM3, dr, sl_m3);
        }

        /// <summary>
        /// Needs Prepare to have run first. An empty name falls back to the catalog name, and an
        /// empty unit adds the code to InvalidDVTs. The unit is resolved to a code before it is
        /// stored. A code missing from the catalog is recorded with its name and resolved unit for
        /// EndImport. MaBienThe receives the same code as MaHang.
        /// </summary>
        public void ProcessMaHang(ExcelRange row, int index, DataRow dr)
        {
            var code = row[index, MaHang].ToText()?.Trim();
            var name = row[index, TenHang].ToText()?.Trim();
            var unit = row[index, DVT].ToText()?.Trim();
            if (string.IsNullOrEmpty(name))
                name = GetTenHang(code);

            if (string.IsNullOrEmpty(unit))
                InvalidDVTs.Add(code);
            var dvt = GetDVT(unit);
            if (!hangHoas.ContainsKey(code))
            {
                InvalidCodes.Add(code);
                InvalidItems[code] = Tuple.Create(name, dvt);
            }
            CoreCols.SetValue("MaHang", dr, code);
            CoreCols.SetValue("MaBienThe", dr, code);
            CoreCols.SetValue("TenHang", dr, name);
            CoreCols.SetValue("MaDVT", dr, dvt);
            CoreCols.SetValue("TenDVT", dr, GetTenDVT(dvt));
        }

        /// <summary>
        /// Copies the group names left by the latest IsGroup calls. TenHang2 joins HangMuc and
        /// TenHangMuc with no separator.
        /// </summary>
        public void ProcessGroup(ExcelRange row, int index, DataRow dr)
        {
            CoreCols.SetValue("Group1", dr, Group1Name);
            CoreCols.SetValue("Group2", dr, Group2Name);
            CoreCols.SetValue("Group3", dr, Group3Name);
            CoreCols.SetValue("Group4", dr, Group4Name);
            CoreCols.SetValue("HangMuc", dr, row[index, DienGiai].ToText());
            CoreCols.SetValue("TenHangMuc", dr, row[index, TenHangMuc].ToText());
            CoreCols.SetValue("TenHang2", dr,
                 CoreCols.GetString("HangMuc", dr) +
                 CoreCols.GetString("TenHangMuc", dr));

        }
        /// <summary>
        /// Shared across rows and changed only by IsGroup; they keep their values from one heading
        /// row to the next.
        /// </summary>
        public string Group1Name { get; set; } = "";
        public string Group2Name { get; set; } = "";
        public string Group3Name { get; set; } = "";
        public string Group4Name { get; set; } = "";
    }
}
