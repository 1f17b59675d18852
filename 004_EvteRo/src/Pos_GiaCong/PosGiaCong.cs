/*
 * Static helpers for a WinForms module built on C1FlexGrid-based AdaGrid grids and a database
 * layer. They load header and item rows for the S08T_PhieuQuyetToan tables, recompute metre,
 * square-metre and cubic-metre quantities and unit-price totals in a grid when certain columns
 * change, and soft-delete documents by setting Huy = 1 inside Db.ExecTran. They also paint and
 * insert rows in grouped grids and check lot quantities before an issue. Each delete helper runs
 * in the same order: an optional block check against S10T_SoHangHoa, user confirmation, the
 * transaction, then the success message and the caller's callback. ValidateXuatLotDateGiaCong
 * combines the grid table with two LotDateHelper queries and returns warnings plus an annotated
 * remaining-stock table.
 */
namespace EvteRo.Pos_GiaCong
{
    using TalriRo;
    using WelteRex;
    using PrineVo;
    using static PrineVo.Views;
    using EvteRo.LotDate;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1FlexGrid.Util;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;

    public static class PosGiaCong
    {
        /// <summary>
        /// Header query for one record by ID1. Left joins keep the header row even without a
        /// matching contract, card or tax rate, and isnull fills the gaps with '', 0 or 01/01/1900.
        /// MaHopDong2 is the contract's ID2, matched through a.MaHopDong = b.ID1.
        /// </summary>
        public static readonly string SqlGetPqtInfo = @"select a.*,
	    MaHopDong2=b.ID2,
	    TenKH1 = isnull(c.TenKH,''),
	    DiaChi1 = isnull(c.DiaChi,''),
	    DienThoai1 = isnull(c.DienThoai,''),
	    NgayPhatHanh = isnull(c.NgayPhatHanh,'01/01/1900'),
	    NgayHetHan = isnull(c.NgayHetHan,'01/01/1900'),
	    DiemTichLuy = isnull(c.DiemTichLuy,0),
	    MucChietKhau = isnull(c.MucChietKhau,0),
	    SuDung = isnull(c.SuDung,0),
	    TyLeVAT = ISNULL(ts.GiaTri, 0)
	from dbo.S08T_PhieuQuyetToan_INFO a
	    left outer join dbo.S09T_HopDong_INFO b on a.MaHopDong=b.ID1
	    left outer join dbo.S07T_TheVip c on a.MaTheVip = c.MaThe
	    LEFT OUTER JOIN dbo.S00T_ThueSuat ts ON a.ThueSuat = ts.MaThue
	where a.ID1 = @ID1";

        /// <summary>
        /// Item rows for one ID1 with item, unit and warehouse names joined in. Rows are ordered by
        /// Group1 to Group5 so they arrive in the order of the grouping columns.
        /// </summary>
        public static readonly string SqlGetPqtItem =
            @"Select a.*,
		TenHang	= c.TenHang_V,
		DVT = c.DVT,
		TenDVT = isnull(e.TenDVT,''),
		MaBarCode =isnull(c.MaHang2,''),
        TenKho=kho.TenKho_V
	from S08T_PhieuQuyetToan_ITEM a 
	    left outer join S08T_PhieuQuyetToan_INFO b on a.ID1 = b.ID1 
	    left outer join S00T_HangHoa c on a.MaHang = c.MaHang
	    left outer join S00T_HangHoa_Detail t on a.MaBienThe = t.MaBienThe
	    left outer join S00T_DonViTinh e on a.MaDVT = e.MaDVT
	    LEFT OUTER JOIN dbo.S00T_DMKho kho ON a.MaKho = kho.MaKho
	where a.ID1 = @ID1 ORDER BY a.Group1,a.Group2, a.Group3, a.Group4, a.Group5";

        public static DataTable GetLotBeGoc(DataTable dtItem)
        {
            var codes = new HashSet<string>();
            var names = new List<string>();
            var args = new List<object>();
            foreach (DataRow r in dtItem.Rows)
            {
                if (!r.CanAccess()) continue;

                var code = CoreCols.GetString(Cols.MaBienThe, r);
                // HashSet.Add returns false for a code already seen, so each code is bound only
                // once.
                if (string.IsNullOrEmpty(code) || !codes.Add(code)) continue;

                // Names come from the running count, so they stay sequential and unique within
                // this query.
                string p = "@MaHang" + names.Count;
                names.Add(p);
                // Arguments are flattened as name, type, value triples, the same layout the other
                // Db calls here use.
                args.AddRange(new object[] { p, SqlDbType.NVarChar, code });
            }
            // With no codes the list becomes '', which keeps the IN clause valid SQL.
            var ma = names.Count == 0 ? "''" : string.Join(",", names);
            string sql = @"SELECT ID,MaHang,IdLot,SoLot, 
DoDai,DoRong,DoDay,SoLuongCW, SLNhap AS SoLuong,SoLuongM,SoLuongM2,SoLuongM3
FROM dbo.S10T_SoHangHoa
WHERE ISNULL(IdLot,'')<>''  
    AND SLNhap < 0 AND MaHang in (" + ma + @")
    AND LoaiCT IN ('PNK')";
            return Db.QueryReturnTable(sql, args.ToArray());
        }

        /// <summary>
        /// True only when ID1 is non-empty and the header's MaHopDong comes back null or empty.
        /// </summary>
        public static bool IsPQTLe(string ID1)
        {
            return !string.IsNullOrEmpty(ID1) && string.IsNullOrEmpty(Db.QueryScalar<string>("SELECT MaHopDong FROM dbo.S08T_PhieuQuyetToan_INFO WHERE id1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1));
        }

        public static DataTable GetPQTItem(string ID1)
        {
            return Db.QueryReturnTable(SqlGetPqtItem, "@ID1", SqlDbType.NVarChar, ID1);
        }

        /// <summary>
        /// Joins the header to the contract through a.MaHopDong = b.ID2, filters on the contract's
        /// ID1 and returns at most one row. dot is mapped to 1 when it is 1 or less and to 2
        /// otherwise, so 0 gives 1 and 3 gives 2.
        /// </summary>
        public static DataTable GetID1PQTTheoDot(string ID1HopDong, int dot)
        {
            return Db.QueryReturnTable(@"SELECT TOP 1 a.*
FROM dbo.S08T_PhieuQuyetToan_INFO a
	INNER JOIN dbo.S09T_HopDong_INFO b ON a.MaHopDong = b.ID2
WHERE b.ID1=@ID1HopDong AND  a.DotTT = @DotTT",
                "@ID1HopDong", SqlDbType.NVarChar, ID1HopDong, "@DotTT", SqlDbType.Int, (dot <= 1) ? 1 : 2);
        }

        #region Số lượng m, m2, m3

        /// <summary>
        /// Treats doDai as millimetres, divides by 1000, multiplies by soLuongCW and rounds with
        /// NumUtils.Round3. For example, 2500 with soLuongCW 2 gives 5.
        /// </summary>
        public static double GetSoLuongM(this double doDai, double soLuongCW = 1.0)
        {
            const double divM = 1000.0; // mm > m
            return NumUtils.Round3((doDai / divM) * soLuongCW);
        }

        /// <summary>
        /// Product of the two sizes and soLuongCW, divided by 10^6. For example, 2000 × 600 × 3
        /// gives 3.6. Unlike the M and M3 versions, soLuongCW has no default here.
        /// </summary>
        public static double GetSoLuongM2(this double doDai, double doRong, double soLuongCW)
        {
            const double divM2 = 1000.0 * 1000.0; // mm2 > m2
            return NumUtils.Round3(doDai * doRong * soLuongCW / divM2);
        }

        /// <summary>
        /// Product of the three sizes divided by 10^9, then times soLuongCW. For example, 2000 ×
        /// 600 × 20 with the default 1 gives 0.024.
        /// </summary>
        public static double GetSoLuongM3(this double doDai, double doRong, double doDay, double soLuongCW = 1.0)
        {
            const double divM3 = 1000.0 * 1000.0 * 1000.0; // mm3 > m3
            return NumUtils.Round3(doDai * doRong * doDay / divM3 * soLuongCW);
        }

        /// <summary>
        /// Recomputes all quantity columns from DoDai, DoRong, DoDay and SoLuongCW as read through
        /// CoreCols. It returns false without writing when the column is not one of those four.
        /// When both col and the current column name are empty, the check is skipped and the
        /// recomputation still runs.
        /// </summary>
        public static bool UpdateSoLuongM2(this AdaGrid g, string col = "")
        {
            string cName = col;
            if (string.IsNullOrEmpty(cName))
            {
                // An empty col falls back to the name of the grid's current column.
                cName = g.Cols[g.Col].Name;
            }
            if (!string.IsNullOrEmpty(cName))
            {
                bool check = cName.Is("DoDai") || cName.Is("DoRong") || cName.Is("DoDay") || cName.Is("SoLuongCW");
                if (!check) return false;
            }
            var doDai = CoreCols.GetDouble(Cols.DoDai, g);
            var doRong = CoreCols.GetDouble(Cols.DoRong, g);
            var doDay = CoreCols.GetDouble(Cols.DoDay, g);
            var soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);

            // Only the M2 value uses soLuongCW; M3 and M use the default factor of 1. For example,
            // 3000, 500, 20 and soLuongCW 2 give M = 3, M2 = 3 and M3 = 0.03.
            var soLuongM2 = doDai.GetSoLuongM2(doRong, soLuongCW);
            var soLuongM3 = doDai.GetSoLuongM3(doRong, doDay);
            var soLuongM = doDai.GetSoLuongM();
            string dvt = CoreCols.GetString(Cols.MaDVT, g);
            // SoLuong follows the metre value when MaDVT is "md" and the square-metre value for
            // any other unit.
            CoreCols.SetValue(Cols.SoLuong, g, dvt.Is("md") ? soLuongM : soLuongM2);
            CoreCols.SetValue(Cols.SoLuongM, g, soLuongM);
            CoreCols.SetValue(Cols.SoLuongM2, g, soLuongM2);
            CoreCols.SetValue(Cols.SoLuongM3, g, soLuongM3);
            return true;
        }

        /// <summary>
        /// Reacts only to the three unit-price columns. It writes their sum into the caller-chosen
        /// colDG, then each ThanhTien column as its own price times SoLuong. For example, prices of
        /// 100, 50 and 20 with SoLuong 3 give a total of 170 and line amounts of 300, 150 and 60.
        /// </summary>
        public static bool UpdateDonGiaTong(this AdaGrid g, string colName, string colDG)
        {
            bool check = colName.Is(Cols.DonGiaDa) || colName.Is(Cols.DonGiaGiaCong) || colName.Is(Cols.DonGiaDanhBong);
            if (!check) return false;

            var donGiaDa = CoreCols.GetDouble(Cols.DonGiaDa, g);
            var donGiaGiaCong = CoreCols.GetDouble(Cols.DonGiaGiaCong, g);
            var donGiaDanhBong = CoreCols.GetDouble(Cols.DonGiaDanhBong, g);
            var donGiaTong = donGiaDa + donGiaGiaCong + donGiaDanhBong;
            CoreCols.SetValue(colDG, g, donGiaTong);

            var soLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            CoreCols.SetValue(Cols.ThanhTienDa, g, donGiaDa * soLuong);
            CoreCols.SetValue(Cols.ThanhTienGiaCong, g, donGiaGiaCong * soLuong);
            CoreCols.SetValue(Cols.ThanhTienDanhBong, g, donGiaDanhBong * soLuong);
            return true;
        }
        /// <summary>
        /// Keeps quantities typed by hand. Editing SoLuongM or SoLuongM2 copies that value into
        /// SoLuong when the unit matches. Editing DoDai recomputes M and M2. Editing DoRong or
        /// SoLuongCW recomputes M2 only for unit m2. Any other accepted column, such as DoDay,
        /// changes only M3, and every value is written back at the end.
        /// </summary>
        public static bool HopDong_UpdateSoLuongM2(this AdaGrid g, string colName)
        {
            bool check = colName.Is(Cols.DoDai) || colName.Is(Cols.DoRong) || colName.Is(Cols.DoDay)
            || colName.Is(Cols.SoLuongCW) || colName.Is(Cols.SoLuongM) || colName.Is(Cols.SoLuongM2);
            if (!check) return false;

            var doDai = CoreCols.GetDouble(Cols.DoDai, g);
            var doRong = CoreCols.GetDouble(Cols.DoRong, g);
            var doDay = CoreCols.GetDouble(Cols.DoDay, g);
            var soLuongM = CoreCols.GetDouble(Cols.SoLuongM, g);
            var soLuongM2 = CoreCols.GetDouble(Cols.SoLuongM2, g);
            var soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);
            var soLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            string dvt = CoreCols.GetString("MaDVT", g);

            if (colName.Is(Cols.SoLuongM) && dvt.Is("md"))
            {
                soLuong = soLuongM;
            }
            else if (colName.Is(Cols.SoLuongM2) && dvt.Is("m2"))
            {
                soLuong = soLuongM2;
            }
            else if (colName.Is(Cols.DoDai))
            {
                soLuongM2 = doDai.GetSoLuongM2(doRong, soLuongCW);
                soLuongM = doDai.GetSoLuongM();
                // The DoRong and SoLuongCW guard leaves SoLuong unchanged rather than setting it
                // to a zero area while those fields are still empty.
                if (dvt.Is("m2") && doRong > 0 && soLuongCW > 0)
                    soLuong = soLuongM2;
                else if (dvt.Is("md"))
                {
                    soLuong = soLuongM;
                }
            }
            else if (dvt.Is("m2") && (colName.Is(Cols.DoRong) || colName.Is(Cols.SoLuongCW)))
            {
                soLuongM2 = doDai.GetSoLuongM2(doRong, soLuongCW);
                soLuong = soLuongM2;
            }

            // M3 is recomputed on every accepted column, without soLuongCW.
            var soLuongM3 = doDai.GetSoLuongM3(doRong, doDay);
            CoreCols.SetValue(Cols.SoLuongM, g, soLuongM);
            CoreCols.SetValue(Cols.SoLuongM2, g, soLuongM2);
            CoreCols.SetValue(Cols.SoLuongM3, g, soLuongM3);
            CoreCols.SetValue(Cols.SoLuong, g, soLuong);
            return true;
        }

        #endregion  Số lượng m, m2, m3

        /// <summary>
        /// Only a No answer cancels. The header and item rows are then flagged Huy = 1 rather than
        /// removed.
        /// </summary>
        public static void DeletePQT(string ID1, string ID2, Action onOK = null)
        {
            if (Msg.ConfirmDelete(ID2) == System.Windows.Forms.DialogResult.No) return;

            // Both updates go to Db.ExecTran together. The second lambda receives the exception
            // for Msg.DeleteError, and the third shows the success message and then calls onOK.
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S08T_PhieuQuyetToan_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S08T_PhieuQuyetToan_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }, (ex) => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                onOK?.Invoke();
            });
        }

        /// <summary>
        /// Runs the stored procedure named by the caller. The dates are sent as NVarChar through
        /// DateUtils.SqlValue, and the DbExecutor is disposed once the table is returned.
        /// </summary>
        public static DataTable GetList(string StoreName, DateTime TuNgay, DateTime DenNgay, string MaKH, string NhomKH, string MaKho,
           string NVLP, string MaDA, string MaCN, string MaBP, bool Huy, int Type, string lang = "v")
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable(StoreName, "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(TuNgay),
                        "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DenNgay),
                        "@MaKH", SqlDbType.NVarChar, MaKH,
                        "@NhomKH", SqlDbType.NVarChar, NhomKH,
                        "@MaKho", SqlDbType.NVarChar, MaKho,
                        "@MaDA", SqlDbType.NVarChar, MaDA,
                        "@NVLP", SqlDbType.NVarChar, NVLP,
                        "@MaCN", SqlDbType.NVarChar, MaCN,
                        "@MaBP", SqlDbType.NVarChar, MaBP,
                        "@Huy", SqlDbType.Bit, Huy,
                        "@Type", SqlDbType.Int, Type,
                        "@lang", SqlDbType.NVarChar, lang
                    );
            }
        }

        /// <summary>
        /// Lists the distinct ID2 values of ledger rows whose ID1Ref is this ID1, joined into one
        /// string by DataUtil.QueryValueList. An empty result means nothing references it.
        /// </summary>
        public static string GetPNOfLenhGiaCong(string ID1)
        {
            return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoHangHoa WHERE ID1Ref = @ID1 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
        }

        /// <summary>
        /// Same lookup restricted to ledger rows with LoaiCT 'PQT'.
        /// </summary>
        public static string GetPQTOfPNKCongTrinh(string ID1)
        {
            return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoHangHoa WHERE ID1Ref = @ID1 and LoaiCT = 'PQT' GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
        }
        /// <summary>
        /// Refuses to delete when any ledger row references this record and names those documents
        /// in the warning. Otherwise it confirms and flags the S08T_LenhGiaCong header and items
        /// with Huy = 1.
        /// </summary>
        public static void DeleteLenhGiaCong(string ID1, string ID2, Action onOk = null)
        {
            string maPN = GetPNOfLenhGiaCong(ID1);
            if (!string.IsNullOrEmpty(maPN))
            {
                Msg.Warning("Đã tạo phiếu xuất cho lệnh gia công này, không được phép xóa.\r\nChứng từ: " + maPN);
                return;
            }

            if (Msg.ConfirmDelete(ID2) == System.Windows.Forms.DialogResult.No) return;
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S08T_LenhGiaCong_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S08T_LenhGiaCong_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }, (ex) => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }

        /// <summary>
        /// Flags the LoaiNX = 1 rows of S08T_PhieuNXCFLGC. The same tables hold the LoaiNX = 0 rows
        /// handled by DeletePNK. Any answer other than Yes aborts.
        /// </summary>
        public static void DeletePXK(string ID1, string ID2, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2) != System.Windows.Forms.DialogResult.Yes) return;

            Db.ExecTran(db =>
            {
                db.ExecNonQuery("update S08T_PhieuNXCFLGC_INFO set Huy=1 where ID1=@ID1 and LoaiNX=1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S08T_PhieuNXCFLGC_ITEM set Huy = 1 where ID1=@ID1 and LoaiNX=1", "@ID1", SqlDbType.NVarChar, ID1);
            }, (ex) => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }

        public static void DeletePNK(string ID1, string ID2, Action onOk = null)
        {
            // Same ledger lookup as GetPNOfLenhGiaCong. Any referencing document blocks the
            // delete.
            string maPhieu = DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoHangHoa WHERE ID1Ref = @ID1 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
            if (!string.IsNullOrEmpty(maPhieu))
            {
                Msg.Warning("Đã phát sinh chứng từ cho phiếu nhập kho công trình này, không được phép xóa.\r\nChứng từ: " + maPhieu);
                return;
            } 

            if (Msg.ConfirmDelete(ID2) == System.Windows.Forms.DialogResult.No) return;

            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S08T_PhieuNXCFLGC_INFO set Huy=1 where ID1=@ID1 and LoaiNX=0", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S08T_PhieuNXCFLGC_ITEM set Huy = 1 where ID1=@ID1 and LoaiNX=0", "@ID1", SqlDbType.NVarChar, ID1);
            }, (ex) => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                onOk?.Invoke();
            });
        }

        /// <summary>
        /// Adds the "rowBoSung" style with a yellow background. It applies the style to every
        /// non-fixed cell of rows that are not group nodes, have IDItemReft &lt;= 0 and have a
        /// non-empty MaBienThe. Both loops start past the fixed header rows and columns.
        /// </summary>
        public static void FormatRowBoSung(this AdaGrid g)
        {
            int iRow = g.Rows.Fixed;
            var style = g.Styles.Add("rowBoSung");
            style.BackColor = Color.Yellow;
            while (iRow < g.Rows.Count)
            {
                if (!g.Rows[iRow].IsNode &&
                    g.Rows[iRow][Cols.IDItemReft].ToLong() <= 0 &&
                    !string.IsNullOrEmpty(g.Rows[iRow][Cols.MaBienThe].ToText()))
                {
                    int iCol = g.Cols.Fixed;
                    while (iCol < g.Cols.Count)
                    {
                        g.SetCellStyle(iRow, iCol, style);
                        iCol++;
                    }
                }
                iRow++;
            }
        }

        /// <summary>
        /// Paints one row after an insert: the row below if its IDItemReft is &lt;= 0, else the row
        /// above if its IDItemReft is &lt;= 0, else the current row. It uses the style created by
        /// FormatRowBoSung, and any exception is ignored.
        /// </summary>
        private static void ReformatRowBoSung(this AdaGrid g)
        {
            try
            {
                int curRow = g.Row;
                var style = g.Styles["rowBoSung"];
                if (CoreCols.GetLong(Cols.IDItemReft, g, curRow + 1) <= 0)
                {
                    curRow++;
                }
                else if (CoreCols.GetLong(Cols.IDItemReft, g, curRow - 1) <= 0)
                {
                    curRow--;
                }
                int iCol = g.Cols.Fixed;
                while (iCol < g.Cols.Count)
                {
                    g.SetCellStyle(curRow, iCol, style);
                    iCol++;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Duplicates the current data row with its ID, IDItemReft, sizes, quantities and ThanhTien
        /// set to 0, then inserts the copy into the bound DataTable. It does nothing when the
        /// current row is at index 1 or above the grid, is a group node, or the grid has no Table.
        /// onOk runs only if the insert completes.
        /// </summary>
        public static void AddNewRowUnderGroup(this AdaGrid g, Action onOk, bool format = true)
        {
            // check nếu dòng trên nhất là group ko cho thêm 
            if (g.Row <= 1) return;

            if (g.Rows[g.Row].IsNode) return;

            var dt = g.Table;
            if (dt == null) return;

            // Redraw is turned off for the change and restored in finally, even if an exception is
            // thrown.
            g.Redraw = false;
            try
            {
                // DataIndex maps the grid row, which may be shifted by group nodes, to its
                // DataTable row.
                DataRow curR = dt.Rows[g.Rows[g.Row].DataIndex];
                int curIndex = dt.Rows.IndexOf(curR);

                DataRow R = dt.NewRow();

                DataUtil.CopyRow(curR, R, DataUtil.GetColumns(dt));
                // ID 0 sends the copy through the id <= 0 branch of ValidateXuatLotDateGiaCong,
                // and IDItemReft 0 makes FormatRowBoSung paint it.
                CoreCols.SetValue(Cols.ID, R, 0);
                CoreCols.SetValue(Cols.IDItemReft, R, 0);
                CoreCols.SetValue(Cols.DoDai, R, 0);
                CoreCols.SetValue(Cols.DoRong, R, 0);
                CoreCols.SetValue(Cols.DoDay, R, 0);
                CoreCols.SetValue(Cols.SoLuong, R, 0);
                CoreCols.SetValue(Cols.SoLuongCW, R, 0);
                CoreCols.SetValue(Cols.SoLuongM, R, 0);
                CoreCols.SetValue(Cols.SoLuongM2, R, 0);
                CoreCols.SetValue(Cols.SoLuongM3, R, 0);
                CoreCols.SetValue(Cols.ThanhTien, R, 0);

                // add dòng cần thêm vào
                bool hasGroup = false;
                try
                {
                    // If the row after the current one cannot be read, for example on the last
                    // row, hasGroup stays false.
                    hasGroup = g.Rows[g.Row + 1].IsNode;
                }
                catch
                {
                }
                // The copy goes right after the source row, or at the source's own index when a
                // group node follows in the grid.
                dt.Rows.InsertAt(R, hasGroup ? curIndex : curIndex + 1);
            }
            finally
            {
                if (format) ReformatRowBoSung(g);
                g.Redraw = true;
            }
            onOk?.Invoke();
        }

        /*
        ***************************************************************
        * Description: format group dư phòng lệnh gia công
        ***************************************************************
        */

        public static void FormatGroupLenh(this AdaGrid g, params string[] colGroups)
        {
            // SoLuong, SoLuongCW and SoLuongM2 always get subtotals, and the caller's columns are
            // added after them. The grid is then grouped by Group1 to Group4, subtotalled, and
            // finished with AfterFormat, in that order.
            var cols = new List<string>() { Cols.SoLuong, Cols.SoLuongCW, Cols.SoLuongM2 };
            if (colGroups != null && colGroups.Length > 0)
            {
                cols.AddRange(colGroups);
            }
            g.GroupBy("Group1", "Group2", "Group3", "Group4");
            g.WithSubTotalCols(cols.ToArray());
            g.AfterFormat();
        }

        #region Báo cáo

        /// <summary>
        /// Calls the fixed report procedure with name and value pairs and no SqlDbType, unlike the
        /// other calls here.
        /// </summary>
        public static DataTable GetReport_PhieuXuatKhoFLGC(string ID1, string lg, int Type)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S01S_GetReport_PhieuXuatKhoFLGC",
                        "@ID1", ID1, "@lang", lg, "@Type", Type
                    );
            }
        }

        #endregion  Báo cáo

        /// <summary>
        /// Copies the combo's SelectedValue and aaValueName into MaKho and TenKho of every
        /// accessible row. Errors are logged instead of thrown, and Redraw is set back to true in
        /// finally.
        /// </summary>
        public static void BindMaKho(this SydaraComboBox cboMaKho, AdaGrid g)
        {
            try
            {
                var dt = g.Table;
                if (dt == null) return;

                g.Redraw = false;
                string maKhoNew = cboMaKho.SelectedValue;
                string tenKhoNew = cboMaKho.aaValueName;
                foreach (DataRow dr in dt.Rows)
                {
                    if (!dr.CanAccess()) continue;

                    CoreCols.SetValue(Cols.MaKho, dr, maKhoNew);
                    CoreCols.SetValue(Cols.TenKho, dr, tenKhoNew);
                }
            } catch (Exception ex)
            {
                Msg.LogError(ex);
            } finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Returns null when there is no grid or ID1 is empty. Otherwise it loads the quantities
        /// already issued for this ID1 and the remaining stock for the grid's MaBienThe list, and
        /// checks each distinct MaBienThe and IdLot pair once. The result's dtWarn is null when
        /// nothing exceeded the stock.
        /// </summary>
        public static ValidateLotDateRes ValidateXuatLotDateGiaCong(AdaGrid g, string ID1)
        {
            if (g == null || string.IsNullOrEmpty(ID1)) return null;

            var dtg = g.Table;
            var maBienThe = DataUtil.GetValueList(dtg, Cols.MaBienThe, ",");
            var dtXuat = LotDateHelper.GetSLDaXuatByID1(ID1, maBienThe);
            var dtConLai = LotDateHelper.GetSumSLConLai(maBienThe, "", 0);

            var dt = CanhBaoLotDateDialog.GetTable();
            DataUtil.AddColumn(dtConLai, "SLXuatNew", typeof(double));
            DataUtil.AddColumn(dtConLai, "SLConLaiNew", typeof(double));

            var keyExists = new HashSet<string>();
            IDictionary<string, double> dict = new Dictionary<string, double>();
            IDictionary<string, double> dict2 = new Dictionary<string, double>();
            foreach (DataRow r in dtg.Rows)
            {
                if (!r.CanAccess()) continue;

                var mh = CoreCols.GetString(Cols.MaBienThe, r);
                if (string.IsNullOrEmpty(mh)) continue;

                var lot = CoreCols.GetString(Cols.IdLot, r);
                // The pair key joins the two codes, for example "A_L1", so later rows with the
                // same pair are skipped.
                var key = mh + "_" + lot;
                if (keyExists.Contains(key)) continue;

                keyExists.Add(key);

                // The ID comes from the first grid row seen for the pair.
                var id = CoreCols.GetLong(Cols.ID, r);

                // SL lot còn lại
                var rLotCon = DataUtil.SelectOne(dtConLai, "IdLot='" + lot + "' AND MaBienThe='" + mh + "'");
                if (rLotCon == null)
                {
                    // Falls back to any remaining-stock row of the same MaBienThe when the exact
                    // lot has none.
                    rLotCon = DataUtil.SelectOne(dtConLai, "MaBienThe='" + mh + "'");
                }

                // ID detail
                var rxuat = DataUtil.SelectOne(dtXuat, string.Format("ID={0} AND IdLot='{1}' AND MaBienThe='{2}'", id, lot, mh));
                if (rxuat == null) rxuat = DataUtil.SelectOne(dtXuat, string.Format("ID={0} AND MaBienThe='{1}'", id, mh));

                // SL xuất trước: khác ID
                double slXuatTruoc = rxuat == null ? 0 : CoreCols.GetDouble(Cols.SLXuat, rxuat);

                // SL xuất tại dòng
                double SLXuat = DataUtil.Sum_Col(dtg, Cols.SoLuong, "IdLot='" + lot + "' AND MaBienThe='" + mh + "'");
                // Pairs whose total equals the quantity already issued are not checked.
                if (SLXuat == slXuatTruoc) continue;

                double slcon = 0;
                if (rLotCon != null) slcon = CoreCols.GetDouble(Cols.SLCLai, rLotCon);

                var solot = CoreCols.GetString(Cols.SoLot, r);

                // có lô
                if (!string.IsNullOrEmpty(solot))
                {
                    var handung = CoreCols.GetDateTime(Cols.HanDung, r);
                    if (id <= 0)
                    {
                        // For new rows, dict keeps a running balance per lot shared by every
                        // MaBienThe using it. For example, with 10 left, a first pair issuing 6
                        // leaves 4, and a second pair issuing 5 is then checked against 4 and
                        // warned.
                        if (dict.ContainsKey(lot))
                            slcon = dict[lot];
                        else
                        {
                            dict[lot] = SLXuat > slcon ? 0 : slcon - SLXuat;
                        }

                        if (SLXuat > slcon)
                        {
                            CanhBaoLotDateDialog.Add(dt, mh, SLXuat, slcon, lot, solot, handung, CanhBaoLotDate.QuaLotDate, "");
                        }
                        else
                        {
                            dict[lot] = slcon - SLXuat;
                        }

                        // dict2 adds up the new issue per lot even when it produced a warning.
                        if (!dict2.ContainsKey(lot))
                        {
                            dict2[lot] = SLXuat;
                        }
                        else
                        {
                            dict2[lot] += SLXuat;
                        }
                    }
                    else
                    {
                        if (rxuat != null)
                        {
                            // Existing rows may use the stock left plus what they had already
                            // issued. For example, 3 left and 5 issued allow up to 8.
                            if (SLXuat > slcon + slXuatTruoc)
                            {
                                CanhBaoLotDateDialog.Add(dt, mh, SLXuat, slcon, lot, solot, handung, CanhBaoLotDate.QuaLotDate, "");
                            }
                        }
                        else
                        {
                            if (SLXuat > slcon) // lot tồn mới
                            {
                                CanhBaoLotDateDialog.Add(dt, mh, SLXuat, slcon, lot, solot, handung, CanhBaoLotDate.QuaLotDate, "");
                            }
                        }

                        // For existing rows, dict2 grows only when the total is strictly below the
                        // stock left.
                        if (SLXuat < slcon)
                        {
                            if (!dict2.ContainsKey(lot))
                            {
                                dict2[lot] = SLXuat;
                            }
                            else
                            {
                                dict2[lot] += SLXuat;
                            }
                        }
                    }
                }
            }
            // Annotates every remaining-stock row by lot. Lots not found in dict2 or dict get 0
            // for the new issue and the new balance, so lots touched only by existing rows show a
            // new balance of 0.
            foreach (DataRow r in dtConLai.Rows)
            {
                var lot = CoreCols.GetString(Cols.IdLot, r);
                double slXuat = dict2.ContainsKey(lot) ? dict2[lot] : 0;
                double slCon = dict.ContainsKey(lot) ? dict[lot] : 0;
                r["SLXuatNew"] = slXuat;
                r["SLConLaiNew"] = slCon;
            }
            return new ValidateLotDateRes()
            {
                dtWarn = dt.Rows.Count <= 0 ? null : dt,
                dtConLai = dtConLai
            };
        }
    }
}
