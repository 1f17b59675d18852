/*
 * Reads and soft-deletes processing vouchers in the database, and keeps a grid row's dimension,
 * quantity and price columns in step. Queries go through Db or DbExecutor with named parameters.
 * Each delete asks for confirmation, then sets Huy = 1 on a voucher's INFO and ITEM rows inside
 * one ExecTran transaction; some deletes first refuse when S10T_SoHangHoa already has rows whose
 * ID1Ref points at the voucher. The grid helpers are AdaGrid extensions: the update methods take
 * the name of the column just edited and return false when that column does not drive their
 * recalculation. ValidateXuatLotDateGiaCong compares grid export quantities per item and lot with
 * the stock left and returns warnings plus new per-lot totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using EvteRo.LotDate;
using EvteRo.Pos_BanHang;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_GiaCong
{
    public static class PosGiaCongs
    {
        public static DataTable GetLotBeGoc(DataTable dtItem)
        {
            // GetValueList turns the MaBienThe values of dtItem into a list, and that list is
            // placed as text inside the IN clause, so the query text depends on the format
            // GetValueList produces.
            string ids = dtItem.GetValueList(Cols.MaBienThe);
            // Only ledger rows that have a lot id, a negative SLNhap and document type 'PNK' are
            // returned, with SLNhap exposed under the name SoLuong.
            string sql = $@"SELECT ID,MaHang,IdLot,SoLot, 
DoDai,DoRong,DoDay,SoLuongCW, SLNhap AS SoLuong,SoLuongM,SoLuongM2,SoLuongM3
FROM dbo.S10T_SoHangHoa
WHERE ISNULL(IdLot,'')<>''  
    AND SLNhap < 0 AND MaHang in ({ids})
    AND LoaiCT IN ('PNK')";
            return Db.QueryReturnTable(sql);
        }

        /// <summary>
        /// Là phiếu quyết toán lẽ (chỉ cho sửa). Trả về true nếu được phép sửa
        /// </summary>
        public static bool IsPQTLe(string ID1)
        {
            // An empty id gives false without a database call.
            if (string.IsNullOrEmpty(ID1)) return false;
            string mahd2 = Db.QueryScalar<string>("SELECT MaHopDong FROM dbo.S08T_PhieuQuyetToan_INFO WHERE id1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1);

            // True when the voucher has no MaHopDong, meaning it is not tied to a contract. A null
            // scalar, such as when no row is found, also gives true.
            return string.IsNullOrEmpty(mahd2);
        }

        public static readonly string SqlGetPqtInfo =
                @"select a.*,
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
        /// Item rows come back ordered by Group1 to Group5, so rows of the same group sit next to
        /// each other for the grouping done by FormatGroupLenh.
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

        public static DataTable GetPQTItem(string ID1)
        {
            return Db.QueryReturnTable(SqlGetPqtItem, "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static DataTable GetID1PQTTheoDot(string ID1HopDong, int dot)
        {
            // Picks one settlement of the contract by installment. The join here matches
            // a.MaHopDong against the contract's ID2.
            return Db.QueryReturnTable(@"SELECT TOP 1 a.*
FROM dbo.S08T_PhieuQuyetToan_INFO a
	INNER JOIN dbo.S09T_HopDong_INFO b ON a.MaHopDong = b.ID2
WHERE b.ID1=@ID1HopDong AND  a.DotTT = @DotTT", "@ID1HopDong", SqlDbType.NVarChar, ID1HopDong, "@DotTT", SqlDbType.Int, dot <= 1 ? 1 : 2);
        }

        /// <summary>
        /// Divides length by 1000 and multiplies by the count, then passes the result to
        /// NumUtils.Round3. For example, 2500 and 4 gives 10.
        /// </summary>
        public static double GetSoLuongM(this double doDai, double soLuongCW = 1)
        {
            return NumUtils.Round3(doDai / 1000 * soLuongCW);
        }

        /// <summary>
        /// Length times width times count over 10^6. For example, 600, 400 and 5 gives 1.2.
        /// </summary>
        public static double GetSoLuongM2(this double doDai, double doRong, double soLuongCW)
        {
            return NumUtils.Round3(doDai * doRong * soLuongCW / Math.Pow(10, 6));
        }

        /// <summary>
        /// Length times width times thickness over 10^9, times the count, which defaults to 1. For
        /// example, 1000, 500 and 20 gives 0.01.
        /// </summary>
        public static double GetSoLuongM3(this double doDai, double doRong, double doDay, double soLuongCW = 1)
        {
            return NumUtils.Round3((doDai * doRong * doDay) / Math.Pow(10, 9) * soLuongCW);
        }

        /// <summary>
        /// Cập nhật số lượng M2. Trả về TRUE: nếu được cập nhật, FALSE: nếu không cập nhật gì cả
        /// </summary>
        public static bool UpdateSoLuongM2(this AdaGrid g, string col = "")
        {
            // When no column is passed, the name of the grid's current column is used.
            if (string.IsNullOrEmpty(col))
                col = g.Cols[g.Col].Name;

            // The filter applies only when a column name exists. If the current column has no name
            // either, the recalculation runs anyway.
            if (!string.IsNullOrEmpty(col))
            {
                bool isUpdate = CoreCols.Is("DoDai", col)
                                || CoreCols.Is("DoRong", col)
                                || CoreCols.Is("DoDay", col)
                                || CoreCols.Is("SoLuongCW", col);
                if (!isUpdate) return false;

            }

            // Every value is read from the grid's current row.
            var DoDai = CoreCols.GetDouble(Cols.DoDai, g);
            var DoRong = CoreCols.GetDouble(Cols.DoRong, g);
            var DoDay = CoreCols.GetDouble(Cols.DoDay, g);
            var SoLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);



            // Only the square-metre value uses SoLuongCW. M3 and M get a count of 1. For example,
            // DoDai 2000, DoRong 500 and SoLuongCW 3 give M2 3 but M 2.
            double slM2 = DoDai.GetSoLuongM2(DoRong, SoLuongCW);
            double ttM3 = DoDai.GetSoLuongM3(DoRong, DoDay);
            double ttM = DoDai.GetSoLuongM(1);

            // SoLuong takes the linear metres when MaDVT is "md". Every other unit, not only m2,
            // gets the square-metre value.
            string dvt = CoreCols.GetString(Cols.MaDVT, g);
            //Nếu là đơn vị mét chạy
            CoreCols.SetValue(Cols.SoLuong, g, CoreCols.Is("md", dvt) ? ttM : slM2);

            CoreCols.SetValue(Cols.SoLuongM, g, ttM);
            CoreCols.SetValue(Cols.SoLuongM2, g, slM2);
            CoreCols.SetValue(Cols.SoLuongM3, g, ttM3);
            // Returns true even when all the dimensions are zero and the written values are
            // therefore 0.
            return true;
        }

        /// <summary>
        /// Runs only when the edited column is one of the three unit prices. Their sum goes into
        /// the column named by colDG, which the caller chooses. Each part is then multiplied by
        /// SoLuong into its own line total. For example, prices 100, 50 and 20 with SoLuong 2 write
        /// 170 to colDG and 200, 100 and 40 to the three totals.
        /// </summary>
        public static bool UpdateDonGiaTong(this AdaGrid g, string colName, string colDG)
        {
            bool isUpdateSLM2 = CoreCols.Is(Cols.DonGiaDa, colName)
                                || CoreCols.Is(Cols.DonGiaGiaCong, colName)
                                || CoreCols.Is(Cols.DonGiaDanhBong, colName);

            if (!isUpdateSLM2) return false;

            double donGiaDa = CoreCols.GetDouble(Cols.DonGiaDa, g);
            double donGiaGiaCong = CoreCols.GetDouble(Cols.DonGiaGiaCong, g);
            double donGiaDanhBong = CoreCols.GetDouble(Cols.DonGiaDanhBong, g);

            double donGiaTong = donGiaDa + donGiaGiaCong + donGiaDanhBong;
            CoreCols.SetValue(colDG, g, donGiaTong);

            double soLuong = CoreCols.GetDouble(Cols.SoLuong, g);
            CoreCols.SetValue(Cols.ThanhTienDa, g, donGiaDa * soLuong);
            CoreCols.SetValue(Cols.ThanhTienGiaCong, g, donGiaGiaCong * soLuong);
            CoreCols.SetValue(Cols.ThanhTienDanhBong, g, donGiaDanhBong * soLuong);
            return true;
        }


        /// <summary>
        /// Cập nhật số lượng M2. Trả về TRUE: nếu được cập nhật, FALSE: nếu không cập nhật gì cả
        /// </summary>
        public static bool HopDong_UpdateSoLuongM2(this AdaGrid g, string colName)
        {
            // Unlike UpdateSoLuongM2, this also reacts to direct edits of SoLuongM and SoLuongM2,
            // so the user can type those values by hand.
            bool isUpdateSLM2 = CoreCols.Is(Cols.DoDai, colName)
                                || CoreCols.Is(Cols.DoRong, colName)
                                || CoreCols.Is(Cols.DoDay, colName)
                                || CoreCols.Is(Cols.SoLuongCW, colName)
                                || CoreCols.Is(Cols.SoLuongM, colName)
                                || CoreCols.Is(Cols.SoLuongM2, colName);

            if (!isUpdateSLM2) return false;

            double doDai = CoreCols.GetDouble(Cols.DoDai, g);
            double doRong = CoreCols.GetDouble(Cols.DoRong, g);
            double doDay = CoreCols.GetDouble(Cols.DoDay, g);
            double soLuongM = CoreCols.GetDouble(Cols.SoLuongM, g);
            double soLuongM2 = CoreCols.GetDouble(Cols.SoLuongM2, g);
            double soLuongCW = CoreCols.GetDouble(Cols.SoLuongCW, g);
            // slXuat starts at the row's current SoLuong, so any case that no branch below handles
            // writes the old quantity back unchanged.
            double slXuat = CoreCols.GetDouble(Cols.SoLuong, g);
            string maDvt = CoreCols.GetString("MaDVT", g);


            // Typing linear metres under an "md" unit copies them straight into SoLuong. M and M2
            // keep their typed values; only M3 is recomputed further down.
            if (CoreCols.Is(Cols.SoLuongM, colName) && CoreCols.Is("md", maDvt))
            {
                slXuat = soLuongM;
            }
            else if (CoreCols.Is(Cols.SoLuongM2, colName) && CoreCols.Is("m2", maDvt))
            {
                slXuat = soLuongM2;
            }
            else if (CoreCols.Is(Cols.DoDai, colName))
            {
                // A length edit recomputes both M2 and M. M uses the default count of 1.
                soLuongM2 = doDai.GetSoLuongM2(doRong, soLuongCW);
                soLuongM = doDai.GetSoLuongM();

                // Under "m2" the quantity changes only when width and count are positive. For
                // example, DoDai 3000 with DoRong 0 writes M2 0 and leaves SoLuong as it was.
                if (CoreCols.Is("m2", maDvt) && doRong > 0 && soLuongCW > 0)
                {
                    slXuat = soLuongM2;
                }
                else if (CoreCols.Is("md", maDvt))
                {
                    slXuat = soLuongM;
                }
            }
            else if (CoreCols.Is("m2", maDvt) && (CoreCols.Is(Cols.DoRong, colName) || CoreCols.Is(Cols.SoLuongCW, colName)))
            {
                // A width or count edit recomputes M2 only under the "m2" unit. Under any other
                // unit, and for a thickness edit, SoLuongM2 keeps the grid value.
                soLuongM2 = doDai.GetSoLuongM2(doRong, soLuongCW);
                slXuat = soLuongM2;
            }

            // M3 is recomputed on every accepted edit, without SoLuongCW, and all four quantity
            // columns are then written back.
            double soLuongM3 = doDai.GetSoLuongM3(doRong, doDay);
            CoreCols.SetValue(Cols.SoLuongM, g, soLuongM);
            CoreCols.SetValue(Cols.SoLuongM2, g, soLuongM2);
            CoreCols.SetValue(Cols.SoLuongM3, g, soLuongM3);
            CoreCols.SetValue(Cols.SoLuong, g, slXuat);
            return true;
        }

        public static void DeletePQT(string ID1, string ID2, Action onOK = null)
        {
            // Returns only when the confirmation answer is No.
            if (Msg.ConfirmDelete(ID2) == DialogResult.No) return;

            // Both updates run in one transaction. On failure the error callback shows the
            // message; on success the OK message is shown, then onOK runs if given.
            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S08T_PhieuQuyetToan_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S08T_PhieuQuyetToan_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                if (onOK != null) onOK();
            });
        }

        /// <summary>
        /// Runs the stored procedure the caller names. Both dates are sent as NVarChar text
        /// produced by DateUtils.SqlValue, and lang defaults to "v".
        /// </summary>
        public static DataTable GetList(string StoreName,
                                  DateTime TuNgay,
                                  DateTime DenNgay,
                                  string MaKH,
                                  string NhomKH,
                                  string MaKho,
                                  string NVLP,
                                  string MaDA,
                                  string MaCN,
                                  string MaBP,
                                  bool Huy,
                                  int Type,
                                  string lang = "v")
        {
            // The executor is disposed by the using block after the table is returned.
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable(StoreName,
                "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(TuNgay),
                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DenNgay),
                "@MaKH", SqlDbType.NVarChar, MaKH,
                "@NhomKH", SqlDbType.NVarChar, NhomKH,
                "@MaKho", SqlDbType.NVarChar, MaKho,
                "@MaDA", SqlDbType.NVarChar, MaDA,
                "@NVLP", SqlDbType.NVarChar, NVLP,
                "@MaCN", SqlDbType.NVarChar, MaCN,
                "@MaBP", SqlDbType.NVarChar, MaBP,
                "@Huy", SqlDbType.Bit, Huy,
                "@Type", SqlDbType.Int, Type,
                "@lang", SqlDbType.NVarChar, lang);
            }
        }

        public static string GetPNOfLenhGiaCong(string ID1)
        {
            // Collects the ID2 of every ledger row whose ID1Ref is this voucher. GROUP BY keeps
            // each document number once. Callers treat an empty result as meaning no linked
            // documents exist.
            return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoHangHoa WHERE ID1Ref = @ID1 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static string GetPQTOfPNKCongTrinh(string ID1)
        {
            // Same lookup as above, restricted to ledger rows of type 'PQT'.
            return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoHangHoa WHERE ID1Ref = @ID1 and LoaiCT = 'PQT' GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static void DeleteLenhGiaCong(string ID1, string ID2, Action onOk = null)
        {
            // When documents already reference the order, the user gets a warning listing them and
            // nothing is changed, before any confirmation is asked.
            string pnk = GetPNOfLenhGiaCong(ID1);
            if (!string.IsNullOrEmpty(pnk))
            {
                Msg.Warning("Đã tạo phiếu xuất cho lệnh gia công này, không được phép xóa.\r\nChứng từ: " + pnk);
                return;
            }

            if (Msg.ConfirmDelete(ID2) == DialogResult.No) return;

            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S08T_LenhGiaCong_INFO set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                db.ExecNonQuery("Update S08T_LenhGiaCong_ITEM set Huy = 1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                if (onOk != null)
                    onOk();
            });
        }

        public static void DeletePXK(string ID1, string ID2, Action onOk = null)
        {
            // Proceeds only on an explicit Yes. LoaiNX = 1 limits both updates to the export rows
            // stored under this ID1. Unlike DeletePNK, no reference check is made first.
            if (Msg.ConfirmDelete(ID2) != DialogResult.Yes) return;

            Db.ExecTran(db =>
            {
                db.ExecNonQuery("update S08T_PhieuNXCFLGC_INFO set Huy=1 where ID1=@ID1 and LoaiNX=1",
                    "@ID1", SqlDbType.NVarChar, ID1);

                db.ExecNonQuery("Update S08T_PhieuNXCFLGC_ITEM set Huy = 1 where ID1=@ID1 and LoaiNX=1",
                    "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                if (onOk != null)
                    onOk();
            });
        }

        public static void DeletePNK(string ID1, string ID2, Action onOk = null)
        {
            // Uses the same reference query as GetPNOfLenhGiaCong. The updates below touch only
            // LoaiNX = 0 (receipt) rows.
            var chungTu = DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoHangHoa WHERE ID1Ref = @ID1 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
            if (!string.IsNullOrEmpty(chungTu))
            {
                Msg.Warning("Đã phát sinh chứng từ cho phiếu nhập kho công trình này, không được phép xóa.\r\nChứng từ: " + chungTu);
                return;
            }

            if (Msg.ConfirmDelete(ID2) == DialogResult.No) return;

            Db.ExecTran(db =>
            {
                db.ExecNonQuery("Update S08T_PhieuNXCFLGC_INFO set Huy=1 where ID1=@ID1 and LoaiNX=0",
                    "@ID1", SqlDbType.NVarChar, ID1);

                db.ExecNonQuery("Update S08T_PhieuNXCFLGC_ITEM set Huy = 1 where ID1=@ID1 and LoaiNX=0",
                    "@ID1", SqlDbType.NVarChar, ID1);
            }, ex => Msg.DeleteError(ex), () =>
            {
                Msg.DeleteOk();
                if (onOk != null)
                    onOk();
            });
        }

        /// <summary>
        /// Colours supplementary rows yellow. A row qualifies when it is not a subtotal node, its
        /// IDItemReft is 0 or less, and it has a MaBienThe. It also registers the "rowBoSung" style
        /// that ReformatRowBoSung later looks up by name.
        /// </summary>
        public static void FormatRowBoSung(this AdaGrid g)
        {
            // Scanning starts below the fixed header rows. Within each row, colouring covers every
            // non-fixed column.
            int rowIdx = g.Rows.Fixed;

            var cs = g.Styles.Add("rowBoSung");
            cs.BackColor = Color.Yellow;


            while (rowIdx < g.Rows.Count)
            {
                var r = g.Rows[rowIdx];
                if (!r.IsNode && r[Cols.IDItemReft].ToLong() <= 0 &&
                    !string.IsNullOrEmpty(r[Cols.MaBienThe].ToText()))
                {
                    int c = g.Cols.Fixed;
                    while (c < g.Cols.Count)
                    {
                        g.SetCellStyle(rowIdx, c, cs);
                        c++;
                    }
                }

                rowIdx++;
            }
        }


        /// <summary>
        /// Cập nhật lại dòng bổ sung gắn kèm dòng đang chọn
        /// </summary>
        private static void ReformatRowBoSung(this AdaGrid g)
        {
            try
            {
                // Checks the row below first, then the row above. If neither has IDItemReft of 0
                // or less, the current row itself is coloured. Any exception during lookup or
                // styling is swallowed by the empty catch.
                int rowIdx = g.Row;
                var cs = g.Styles["rowBoSung"];
                // tìm dòng dưới hoặc trên có IDItemReft <= 0 (dòng bổ sung) để tô màu
                if (CoreCols.GetLong(Cols.IDItemReft, g, rowIdx + 1) <= 0)
                    rowIdx = rowIdx + 1;
                else if (CoreCols.GetLong(Cols.IDItemReft, g, rowIdx - 1) <= 0)
                    rowIdx = rowIdx - 1;

                int c = g.Cols.Fixed;
                while (c < g.Cols.Count)
                {
                    g.SetCellStyle(rowIdx, c, cs);
                    c++;
                }
            }
            catch { }

        }

        public static void AddNewRowUnderGroup(this AdaGrid g, Action onOk, bool format = true)
        {
            // Nothing is added when the current row index is 0 or 1.
            if (g.Row <= 1) return;

            if (g.Rows[g.Row].IsNode) return; //nếu là dòng tổng kết không cho thêm dòng

            // Rows are inserted into the bound DataTable, not into the grid, so the grid shows the
            // new row through its binding.
            DataTable dt = g.Table;
            if (dt == null) return;

            g.Redraw = false;
            try
            {
                // DataIndex maps the grid row, which can include subtotal nodes, to its DataTable
                // row; curRow is that row's position in the table.
                DataRow r = dt.Rows[g.Rows[g.Row].DataIndex];
                int curRow = dt.Rows.IndexOf(r);
                DataRow newRow = dt.NewRow();
                // Every column is copied so the new row keeps its item, lot, warehouse, groups and
                // prices. IDs, dimensions, quantities and ThanhTien are then cleared. ID 0 marks
                // the row as new, and IDItemReft 0 makes it a supplementary row as FormatRowBoSung
                // defines one.
                DataUtil.CopyRow(r, newRow, dt.GetColumns());

                CoreCols.SetValue(Cols.ID, newRow, 0);
                CoreCols.SetValue(Cols.IDItemReft, newRow, 0);
                CoreCols.SetValue(Cols.DoDai, newRow, 0);
                CoreCols.SetValue(Cols.DoRong, newRow, 0);
                CoreCols.SetValue(Cols.DoDay, newRow, 0);
                CoreCols.SetValue(Cols.SoLuong, newRow, 0);
                CoreCols.SetValue(Cols.SoLuongCW, newRow, 0);
                CoreCols.SetValue(Cols.SoLuongM, newRow, 0);
                CoreCols.SetValue(Cols.SoLuongM2, newRow, 0);
                CoreCols.SetValue(Cols.SoLuongM3, newRow, 0);
                CoreCols.SetValue(Cols.ThanhTien, newRow, 0);

                bool isNode = false;
                try
                {
                    // If no grid row exists after the current one, the exception is swallowed and
                    // isNode stays false.
                    isNode = g.Rows[g.Row + 1].IsNode;
                }
                catch { }

                // When the next grid row is a subtotal node, the copy is inserted at the current
                // row's position; otherwise it goes right after that row.
                dt.Rows.InsertAt(newRow, isNode ? curRow : curRow + 1);
            }
            finally
            {
                // The finally block recolours around the current row and turns Redraw back on even
                // if the insert throws. onOk runs only when no exception escaped.
                if (format)
                    ReformatRowBoSung(g);

                g.Redraw = true;
            }

            onOk?.Invoke();
        }

        public static void FormatGroupLenh(this AdaGrid g, params string[] colGroups)
        {
            // SoLuong, SoLuongCW and SoLuongM2 are always subtotalled; columns passed by the
            // caller are added to them.
            var cols = new List<string>() { Cols.SoLuong, Cols.SoLuongCW, Cols.SoLuongM2 };
            if (colGroups != null && colGroups.Length > 0)
                cols.AddRange(colGroups);

            // Grouping uses Group1 to Group4, then subtotal columns are set, then AfterFormat is
            // called.
            g.GroupBy("Group1", "Group2", "Group3", "Group4");
            g.WithSubTotalCols(cols.ToArray());
            g.AfterFormat();
        }

        public static DataTable GetReport_PhieuXuatKhoFLGC(string ID1, string lg, int Type)
        {
            using (var db = new DbExecutor())
            {
                // Parameters are passed without explicit SQL types, unlike the other calls here.
                return db.ExecProc_ReturnTable("S01S_GetReport_PhieuXuatKhoFLGC", "@ID1", ID1, "@lang", lg, "@Type", Type);
            }
        }

        /// <summary>
        /// Copies the combo's selected warehouse code and its display name into every row that
        /// passes CanAccess.
        /// </summary>
        public static void BindMaKho(this SydaraComboBox cboMaKho, AdaGrid g)
        {
            try
            {
                DataTable dt = g.Table;
                if (dt == null) return;

                // Redraw is turned off for the loop. The finally block turns it back on even after
                // the early return for a missing table, and errors are logged, not rethrown.
                g.Redraw = false;
                var maKho = cboMaKho.SelectedValue;
                var tenKho = cboMaKho.aaValueName;

                foreach (DataRow r in dt.Rows)
                {
                    if (!r.CanAccess()) continue;

                    CoreCols.SetValue(Cols.MaKho, r, maKho);
                    CoreCols.SetValue(Cols.TenKho, r, tenKho);
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        public static ValidateLotDateRes ValidateXuatLotDateGiaCong(AdaGrid g, string ID1)
        {
            // Returns null when there is no grid or no voucher id.
            if (g == null || string.IsNullOrEmpty(ID1)) return null;

            //kiểm tra lot date cho sửa phiếu
            DataTable dt = g.Table;
            var ids = dt.GetValueList(Cols.MaBienThe);

            // dx holds quantities this voucher has already exported, by row ID; dtConLai holds
            // remaining stock per lot for the grid's items; dtCanhBao starts as an empty warning
            // table.
            var dx = LotDateHelper.GetSLDaXuatByID1(ID1, ids); //Tìm trong dt infor đã xuất
            var dtConLai = LotDateHelper.GetSumSLConLai(ids, "", 0);
            var dtCanhBao = CanhBaoLotDateDialog.GetTable();

            // These two columns receive the per-lot totals computed below.
            dtConLai.AddColumn("SLXuatNew", typeof(double));
            dtConLai.AddColumn("SLConLaiNew", typeof(double));

            // Both dictionaries are keyed by IdLot alone, so different items in the same lot share
            // one running total.
            IDictionary<string, double> hSoLuongConLaiNew = new Dictionary<string, double>();
            IDictionary<string, double> hSoLuongXuatNew = new Dictionary<string, double>();
            // Each item and lot pair is handled once, because slXuat below already sums every grid
            // row of that pair.
            HashSet<string> hIDLotCheck = new HashSet<string>();

            foreach (DataRow row in dt.Rows)
            {
                if (!row.CanAccess()) continue;

                var maBT = CoreCols.GetString(Cols.MaBienThe, row);
                if (string.IsNullOrEmpty(maBT)) continue;

                var idLot = CoreCols.GetString(Cols.IdLot, row);
                var maghepLot = maBT + '_' + idLot;
                if (hIDLotCheck.Contains(maghepLot)) continue;
                hIDLotCheck.Add(maghepLot);


                long id = CoreCols.GetLong(Cols.ID, row);
                // When the lot has no stock row, any stock row of the item is used instead; the
                // same fallback is applied to the already-exported lookup.
                var stConLai = dtConLai.SelectOne($"IdLot='{idLot}' AND MaBienThe='{maBT}'");
                if (stConLai == null) stConLai = dtConLai.SelectOne($"MaBienThe='{maBT}'");

                var dxLot = dx.SelectOne($"ID={id} AND IdLot='{idLot}' AND MaBienThe='{maBT}'");
                if (dxLot == null) dxLot = dx.SelectOne($"ID={id} AND MaBienThe='{maBT}'");

                // With no earlier export found, the already-exported amount is 0.
                double slDaXuat = dxLot == null
                    ? 0 // Nếu là mặt hàng phát sinh mới
                    : CoreCols.GetDouble(Cols.SLXuat, dxLot);

                double slXuat = dt.Sum_Col(Cols.SoLuong, $"IdLot='{idLot}' AND MaBienThe='{maBT}'"); //tổng sl xuất trên lưới theo idlot

                //Nếu số lượng xuất khác số lượng xuất đã lưu trước đây
                if (slXuat == slDaXuat) continue;


                // Without a stock row the remaining amount stays 0, so any positive quantity in
                // the comparisons below raises a warning.
                double slConlai = 0;

                if (stConLai != null)
                    slConlai = CoreCols.GetDouble(Cols.SLCLai, stConLai);

                string soLot = CoreCols.GetString(Cols.SoLot, row);
                // Only rows with a lot number are checked. Rows without one are skipped after the
                // quantity comparison.
                if (!string.IsNullOrEmpty(soLot))
                {
                    //tinh toan trong edit tren luoi
                    var hsd = CoreCols.GetDateTime(Cols.HanDung, row);

                    //Phiếu mới không phải sửa lên
                    if (id <= 0)
                    {
                        // For new rows, the first pair of a lot stores what remains after its
                        // export, floored at 0. Later pairs of the same lot start from that stored
                        // value. For example, stock 10 with an export of 4 stores 6; a later pair
                        // exporting 8 then warns because 8 is more than 6.
                        if (hSoLuongConLaiNew.ContainsKey(idLot)) slConlai = hSoLuongConLaiNew[idLot];
                        else //nếu chưa có thì add vào tạm thời
                        {
                            hSoLuongConLaiNew[idLot] = slXuat > slConlai ? 0 : slConlai - slXuat;
                        }

                        //Nếu số lượng xuất trên lưới > số lượng đang tồn
                        if (slXuat > slConlai)
                        {
                            // Each warning records the item, the grid quantity, the remaining
                            // amount, the lot id, the lot number, the expiry date and the
                            // QuaLotDate kind.
                            CanhBaoLotDateDialog.Add(dtCanhBao, maBT, slXuat, slConlai, idLot, soLot, hsd, CanhBaoLotDate.QuaLotDate);
                        }
                        else
                        {
                            //vi phat sinh trong tam thoi tinh toan trong hSoLuongConLaiNew[idLot]
                            //nen giam bot de canh bao dung
                            hSoLuongConLaiNew[idLot] = slConlai - slXuat;
                        }

                        // New-row exports add up per lot into the SLXuatNew totals.
                        if (!hSoLuongXuatNew.ContainsKey(idLot)) hSoLuongXuatNew[idLot] = slXuat;
                        else hSoLuongXuatNew[idLot] += slXuat;
                    }
                    else //Đây là phiếu sửa
                    {
                        //Nếu tìm thấy row trong dt của phiếu
                        if (dxLot != null)
                        {
                            // An edited row may use the remaining stock plus what this voucher
                            // already took. For example, remaining 5 with 3 already exported
                            // allows 8: a grid value of 7 passes and 9 warns.
                            if (slXuat > slConlai + slDaXuat)
                                CanhBaoLotDateDialog.Add(dtCanhBao, maBT, slXuat, slConlai, idLot, soLot, hsd, CanhBaoLotDate.QuaLotDate);
                        }
                        else //Nếu là mặt hàng mới phát sinh. Ko tìm thấy row trong dt của hóa đơn
                        {
                            // An item added while editing has no earlier export, so only the
                            // remaining stock counts.
                            if (slXuat > slConlai)
                                CanhBaoLotDateDialog.Add(dtCanhBao, maBT, slXuat, slConlai, idLot, soLot, hsd, CanhBaoLotDate.QuaLotDate);
                        }

                        // For edited vouchers, the export joins the per-lot total only when it is
                        // below the remaining amount. These rows never update the remaining-stock
                        // dictionary.
                        if (slXuat < slConlai)
                        {
                            if (!hSoLuongXuatNew.ContainsKey(idLot)) hSoLuongXuatNew[idLot] = slXuat;
                            else hSoLuongXuatNew[idLot] += slXuat;
                        }
                    }
                }
            }

            //Duyệt dt lot date và update SLXuatNew và SLConLaiNew
            int index = 0;
            // Writes the totals into every stock row by its IdLot. Lots not in a dictionary get 0,
            // and index stays in step with the foreach.
            foreach (DataRow r in dtConLai.Rows)
            {
                var idLot = CoreCols.GetString(Cols.IdLot, r);
                var slXuat = hSoLuongXuatNew.ContainsKey(idLot) ? hSoLuongXuatNew[idLot] : 0;
                var slConlai = hSoLuongConLaiNew.ContainsKey(idLot) ? hSoLuongConLaiNew[idLot] : 0;
                dtConLai.Rows[index]["SLXuatNew"] = slXuat;
                dtConLai.Rows[index]["SLConLaiNew"] = slConlai;
                index++;
            }

            // dtWarn is null when nothing was added, while dtConLai is always returned with its
            // two new columns.
            return new ValidateLotDateRes()
            {
                dtWarn = dtCanhBao.Rows.Count <= 0 ? null : dtCanhBao,
                dtConLai = dtConLai
            };
        }


    }
}
