/*
 * Holds static promotion helpers for the point of sale. Most methods pass their arguments and the
 * current user's language to a stored procedure and return the resulting DataTable.
 * KhuyenMaiMaHang fetches price and discount rows for all item lines in one call, writes the
 * matching ones into each purchased line and asks the grid to recompute its dependent columns.
 * KhuyenMaiTangHang totals purchased quantity per item into a working table and runs
 * TinhToanKhuyenMaiTangHang once per promotion group. Each run consumes quantity from that shared
 * working table, so a later group sees only what earlier groups left. Gift lines in dtItem are
 * added or updated afterwards.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using System;
using System.Data;
using System.Text;

namespace EvteRo.Pos_KhuyenMai
{
    public sealed class PosKhuyenMais
    {
        /// <summary>
        /// Read on every access, so each call sends the language the user has at that moment.
        /// </summary>
        static string lg => CurrentUser.Language;

        /// <summary>
        /// Private constructor: the class is never instantiated and every member is static.
        /// </summary>
        PosKhuyenMais() { }

        // ── Chương trình khuyến mãi ─────────────────────────────────────────
        public static DataTable LayChuongTrinhKM(DateTime Ngay, string MaKH = "")
        {
            // The using declaration disposes the executor when the method returns, after the table
            // has been built.
            using var db = new DbExecutor();
            // The date goes through DateUtils.SqlValue as NVarChar rather than a date type; MaKH
            // is passed unchanged, including its empty default.
            return db.ExecProc_ReturnTable(
                "S07F_LayChuongTrinhKM",
                "@MaKh", SqlDbType.NVarChar, MaKH,
                "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                "@lang", SqlDbType.NVarChar, lg);
        }

        // ── Loại thẻ VIP ─────────────────────────────────────────────────────
        public static DataTable GetCodeName_LoaiTheVip()
            => Db.FetchTable("GetCodeName_LoaiTheVip",
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);

        public static DataTable GetCodeName_TheVip(int Type = 0)
            => Db.ProcDataReader("S07S_GetCodeName_TheVip",
                "@Type", SqlDbType.Int, Type,
                "@lang", SqlDbType.NVarChar, lg);

        // ── Hàng hoá theo nhóm ───────────────────────────────────────────────
        public static DataTable GetHangHoaByNhomHang(string NhomHang,
            bool chkUpdateGia, bool chkUpdateCK, bool chkApDungPhanDoan,
            double txtGiaTriPhanDoan, int txtSoLanPhanDoan,
            string cboColApDungGT, double txtCK, double txtTienCK, string MaBG)
        {
            // Every option from the group price screen goes to the procedure as a parameter, and
            // the procedure does the computing; the bool options go as Bit.
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S07S_GetHangHoaByNhomHang",
                "@NhomHang", SqlDbType.NVarChar, NhomHang,
                "@UpdateGia", SqlDbType.Bit, chkUpdateGia,
                "@UpdateCK", SqlDbType.Bit, chkUpdateCK,
                "@ApDungPhanDoan", SqlDbType.Bit, chkApDungPhanDoan,
                "@GiaTriPhanDoan", SqlDbType.Float, txtGiaTriPhanDoan,
                "@SoLanPhanDoan", SqlDbType.Int, txtSoLanPhanDoan,
                "@ColApDungGT", SqlDbType.NVarChar, cboColApDungGT,
                "@TyLeCK", SqlDbType.Float, txtCK,
                "@TienCK", SqlDbType.Float, txtTienCK,
                "@MaBG", SqlDbType.NVarChar, MaBG,
                "@lang", SqlDbType.NVarChar, lg);
        }

        // ── Mức chiết khấu ───────────────────────────────────────────────────
        public static DataTable GetDataMucChietKhau()
        {
            using var db = new DbExecutor();
            // Reads every row and column of the discount level table, with no filter.
            return db.ExecQuery_ReturnTable("Select * from S07T_KhaiBaoMucChietKhau");
        }

        // ── Cột áp dụng GT ───────────────────────────────────────────────────
        public static DataTable GetColApDungGT()
            => DbFuncs.DtCodeName(new[] { "SoLuong", "Số lượng", "ThanhTien", "Thành tiền", "SoLuongM2", "Số lượng m2" });

        // ── Khuyến mãi hàng hoá ──────────────────────────────────────────────
        /// <summary>
        /// Áp giá bán / chiết khấu khuyến mãi theo mã hàng cho các dòng của dtItem.
        /// </summary>
        public static void KhuyenMaiMaHang(IGridData g, DataRow dr,
            DataTable dtItem, string colset = "GiaBan")
        {
            // Joins the MaBienThe of every line with "|" so that one procedure call returns the
            // promotion rows for all items; gift lines are included in the join but skipped below.
            string mh = DataUtil.Join(dtItem, "MaBienThe", "|");
            DataTable dtKM = Db.FetchTable("S07S_LayChietKhauHangHoa",
                "@MaKM", SqlDbType.NVarChar, dr["ID1"],
                "@MaHang", SqlDbType.NVarChar, mh);

            foreach (DataRow drItem in dtItem.Rows)
            {
                // Lines already flagged as gifts keep their zero price and are never repriced.
                bool km = CoreCols.GetBool("KhuyenMai", drItem, false);
                if (km) continue;

                string maDVT  = CoreCols.GetString("MaDVT", drItem);
                string maHang = CoreCols.GetString("MaHang", drItem);
                string loaiGC = CoreCols.GetString("LoaiGC", drItem);

                // The bool values are written into the filter as True or False, so "or True" turns
                // a condition off. Example: with multi-unit management off, "(MaDVT = 'X' or
                // True)" matches every unit. An item with an empty LoaiGC likewise matches every
                // LoaiGC.
                var drs = dtKM.Select(
                    $"MaHang = '{maHang}' and (MaDVT = '{maDVT}' or {!PosThietLap.DMQuanLyMultiDVT}) and (LoaiGC = '{loaiGC}' or {StringUtils.IsNullOrEmpty(loaiGC)} ) ");
                // Fallback only for items without LoaiGC: match on MaHang alone. This catches
                // promotion rows that the unit check rejected, e.g. promo unit "Hop" vs item unit
                // "Cai" with multi-unit on.
                if (drs.Length == 0 && StringUtils.IsNullOrEmpty(loaiGC))
                    drs = dtKM.Select("MaHang = '" + maHang + "'");
                // No promotion row for this item: the line is left unchanged.
                if (drs.Length == 0) continue;

                string maDVT_Item = CoreCols.GetString(Cols.MaDVT, drItem);

                // Every matching row is applied in turn, so a later row overwrites the price or
                // discount set by an earlier one.
                foreach (DataRow drKM in drs)
                {
                    bool apdungPD   = CoreCols.GetBool("ApDungPhanDoan", drKM, false);
                    double gtTuPD   = CoreCols.GetDouble("TuGiaTri", drKM);
                    double gtDenPD  = CoreCols.GetDouble("DenGiaTri", drKM);
                    string maDVT_KM = CoreCols.GetString("MaDVT", drKM);
                    string LoaiKM   = CoreCols.GetString("LoaiGC", drKM);
                    string colKM    = CoreCols.GetString("ColApDungGT", drKM);
                    // The item value that tiers are tested against, read from the column the
                    // promotion row names in ColApDungGT, such as SoLuong, ThanhTien or SoLuongM2
                    // from GetColApDungGT.
                    double giatriSet = CoreCols.GetDouble(colKM, drItem);

                    if (CoreCols.GetBool("UpdateGia", drKM, false))
                    {
                        if (apdungPD)
                        {
                            // Tier test: TuGiaTri <= value, and value <= DenGiaTri unless
                            // DenGiaTri is 0, which means no upper bound. Example: TuGiaTri 10,
                            // DenGiaTri 0, quantity 12 passes, while quantity 8 fails. Unit and
                            // LoaiGC must also match unless they are switched off or empty.
                            if ((maDVT_Item == maDVT_KM || !PosThietLap.DMQuanLyMultiDVT)
                                && gtTuPD <= giatriSet
                                && (giatriSet <= gtDenPD || gtDenPD == 0)
                                && (loaiGC == LoaiKM || StringUtils.IsNullOrEmpty(LoaiKM)))
                            {
                                // Writes the promotional price into colset and the promotion row's
                                // ID2 into Field3, then re-evaluates GiaBan, TienHang and
                                // ThanhTien in that order so the totals follow the new price.
                                CoreCols.SetValue(colset, drItem, CoreCols.GetDouble(Cols.GiaBan, drKM));
                                drItem["Field3"] = Fields.ToText(drKM["ID2"], "");
                                g.EvalOnDataRow(drItem, "GiaBan");
                                g.EvalDataRow(drItem, "TienHang");
                                g.EvalDataRow(drItem, "ThanhTien");
                            }
                        }
                        else
                        {
                            // Without tiers, the promotional price applies to every matched row
                            // unconditionally.
                            CoreCols.SetValue(colset, drItem, CoreCols.GetDouble(Cols.GiaBan, drKM));
                            drItem["Field3"] = Fields.ToText(drKM["ID2"], "");
                            g.EvalOnDataRow(drItem, "GiaBan");
                            g.EvalDataRow(drItem, "TienHang");
                            g.EvalDataRow(drItem, "ThanhTien");
                        }
                    }

                    // Rows that do not update discount stop here, after any price change.
                    if (!CoreCols.GetBool("UpdateCK", drKM, false)) continue;

                    // Both stay 0 when the tier does not match, so neither branch below fires and
                    // the line keeps its current discount.
                    double ck = 0, tienck = 0;
                    if (!apdungPD)
                    {
                        tienck = CoreCols.GetDouble(Cols.TienCK, drKM);
                        ck     = CoreCols.GetDouble(Cols.CK, drKM);
                    }
                    else
                    {
                        // The discount tier checks unit and value range only, not LoaiGC.
                        if ((maDVT_Item == maDVT_KM || !PosThietLap.DMQuanLyMultiDVT)
                            && gtTuPD <= giatriSet
                            && (giatriSet <= gtDenPD || gtDenPD == 0))
                        {
                            tienck = CoreCols.GetDouble(Cols.TienCK, drKM);
                            ck     = CoreCols.GetDouble(Cols.CK, drKM);
                        }
                    }

                    // A percentage wins when both are set: STCK false marks a percent discount.
                    // The amount is used, with STCK true, only when the percentage is 0.
                    if (ck > 0)
                    {
                        drItem["STCK"] = false;
                        CoreCols.SetValue(Cols.CK, drItem, ck);
                        g.EvalOnDataRow(drItem, "CK");
                    }
                    else if (tienck > 0)
                    {
                        drItem["STCK"] = true;
                        CoreCols.SetValue(Cols.TienCK, drItem, tienck);
                        g.EvalOnDataRow(drItem, "TienCK");
                    }
                }
            }
        }

        // ── Khuyến mãi tặng hàng ─────────────────────────────────────────────
        private static DataTable KhoiTaoTableKhuyenMaiTangHang()
        {
            // Working table of gifts earned: gift item, its group and total quantity, plus
            // SoLuongDaThemVao, which records the quantity put into dtItem.
            var dt = new DataTable();
            DataUtil.AddColumn(dt, "NhomKM", typeof(int));
            DataUtil.AddColumn(dt, "MaHang", null);
            DataUtil.AddColumn(dt, "TenHang", null);
            DataUtil.AddColumn(dt, "DVT", null);
            DataUtil.AddColumn(dt, "SoLuong", typeof(double));
            DataUtil.AddColumn(dt, "SoLuongDaThemVao", typeof(double));
            return dt;
        }

        /// <summary>
        /// Áp khuyến mãi tặng hàng cho dtItem.
        /// </summary>
        public static void KhuyenMaiTangHang(IGridData g, DataRow dr, DataTable dtItem, string MaKho)
        {
            // Accumulates one row per gift MaHang across all groups.
            var dtKhuyenMaiTangHang = KhoiTaoTableKhuyenMaiTangHang();
            // Clone copies the columns only, with no rows, giving a working table of one row per
            // MaHang with its total purchased quantity.
            var dtItemTemp          = dtItem.Clone();

            foreach (DataRow drItem in dtItem.Rows)
            {
                // Only the first line of each MaHang builds the total, so later lines of the same
                // item are not counted twice.
                if (dtItemTemp.Select($"MaHang='{drItem["MaHang"]}'").Length == 0)
                {
                    // Sums the non-gift lines of the item. Example: two lines of A with 3 and 2
                    // give one working row A = 5. An item present only as gift lines gets no row.
                    var rs = dtItem.Select($"MaHang='{drItem["MaHang"]}' and KhuyenMai = False");
                    if (rs.Length == 0) continue;
                    double tong = 0;
                    for (int i = 0; i <= rs.Length - 1; i++)
                        tong += Fields.ToDouble(rs[i]["SoLuong"], 0);
                    var dri = dtItemTemp.NewRow();
                    dri["MaHang"]  = drItem["MaHang"];
                    dri["SoLuong"] = tong;
                    dtItemTemp.Rows.Add(dri);
                }
            }

            // Each returned row belongs to a NhomKM group; KMai False rows are the required
            // purchases and KMai True rows are the gifts, as the two selects below split them.
            var dtNhomKMall = Db.FetchTable("S07S_LayChietKhauHangTangHang",
                "@MaKM", SqlDbType.NVarChar, dr["ID1"]);
            // Empty clones, reused for every group and cleared before each refill.
            var dtHangKM    = dtNhomKMall.Clone();
            var dtNhomKM    = dtNhomKMall.Clone();

            foreach (DataRow drNhomKM in dtNhomKMall.Rows)
            {
                // dtNhomKMall has one row per item per group, so this skips groups that have
                // already yielded gifts instead of evaluating them again for each of their rows.
                if (dtKhuyenMaiTangHang.Select($"NhomKM = {drNhomKM["NhomKM"]}").Length == 0)
                {
                    dtHangKM.Clear();
                    dtNhomKM.Clear();
                    // ItemArray copies the values into new rows, because a DataRow can belong to
                    // only one table.
                    var rs1 = dtNhomKMall.Select($"NhomKM = {drNhomKM["NhomKM"]} and KMai = False");
                    for (int i = 0; i <= rs1.Length - 1; i++)
                        dtNhomKM.Rows.Add(rs1[i].ItemArray);

                    var rs2 = dtNhomKMall.Select($"NhomKM = {drNhomKM["NhomKM"]} and KMai = True");
                    for (int i = 0; i <= rs2.Length - 1; i++)
                        dtHangKM.Rows.Add(rs2[i].ItemArray);

                    // ref passes the same working table, so the quantities consumed here are gone
                    // for the groups that follow.
                    TinhToanKhuyenMaiTangHang(g, ref dtItemTemp, dtNhomKM, dtHangKM,
                        Convert.ToInt32(drNhomKM["NhomKM"]), dtKhuyenMaiTangHang);
                }
            }

            // A gift line of this promotion that the purchase no longer earns gets quantity 0.
            foreach (DataRow drTang in dtItem.Select("KhuyenMai=True"))
                if (dtNhomKMall.Select($"MaHang = '{drTang["MaHang"]}' and KMai = True").Length > 0
                    && dtKhuyenMaiTangHang.Select($"MaHang = '{drTang["MaHang"]}'").Length == 0)
                    drTang["SoLuong"] = 0;

            // Syncs the earned gifts into dtItem.
            foreach (DataRow drKhuyenMai in dtKhuyenMaiTangHang.Rows)
            {
                // No gift line for this item yet: a new line is added with zero price and amounts,
                // flagged as a gift, in the given warehouse, and its unit fields are all set from
                // DVT.
                if (dtItem.Select($"MaHang = '{drKhuyenMai["MaHang"]}' and KhuyenMai=True").Length == 0)
                {
                    var drNewRow = dtItem.NewRow();
                    drNewRow["MaHang"]     = drKhuyenMai["MaHang"];
                    drNewRow["MaBienThe"]  = drKhuyenMai["MaHang"];
                    drNewRow["TenHang"]    = drKhuyenMai["TenHang"];
                    drNewRow["DVT"]        = drKhuyenMai["DVT"];
                    drNewRow["MaDVT"]      = drKhuyenMai["DVT"];
                    drNewRow["TenDVT"]     = drKhuyenMai["DVT"];
                    drNewRow["SoLuong"]    = drKhuyenMai["SoLuong"];
                    drNewRow["GiaBan"]     = 0;
                    drNewRow["GiaTruoc"]   = 0;
                    drNewRow["KhuyenMai"]  = true;
                    drNewRow["CK"]         = 0;
                    drNewRow["TienCK"]     = 0;
                    drNewRow["ThanhTien"]  = 0;
                    drNewRow["TienHang"]   = 0;
                    drNewRow["MaKho"]      = MaKho;
                    drNewRow["GhiChu"]     = "Hàng khuyến mãi";
                    drNewRow["STCK"]       = false;
                    drKhuyenMai["SoLuongDaThemVao"] = drKhuyenMai["SoLuong"];
                    dtItem.Rows.Add(drNewRow);
                }
                else
                {
                    // A gift line exists: the first one gets the total earned quantity, replacing
                    // its old value instead of adding to it.
                    var idx = dtItem.Rows.IndexOf(
                        dtItem.Select($"MaHang='{drKhuyenMai["MaHang"]}' and KhuyenMai=True")[0]);
                    dtItem.Rows[idx]["SoLuong"] = drKhuyenMai["SoLuong"];
                }
            }
        }

        /// <summary>
        /// Repeats while every requirement of the group can be met. Each pass finds a working row
        /// with enough quantity for every required item, subtracts the requirements and adds the
        /// gift quantities. Example: requirement A×2, gift B×1, working A = 5: pass 1 leaves A = 3
        /// and B = 1, pass 2 leaves A = 1 and B = 2, and pass 3 fails with B = 2 earned.
        /// </summary>
        public static void TinhToanKhuyenMaiTangHang(IGridData g,
            ref DataTable dtItemTemp, DataTable dtNhomKM, DataTable dtHangKM,
            int NhomKM, DataTable dtKhuyenMaiTangHang)
        {
            bool laphoptinh = true;
            while (laphoptinh)
            {
                // Row indexes and required quantities are built as parallel comma-separated
                // strings.
                string kemIndex = "", melament = "";
                foreach (DataRow drNhomKM in dtNhomKM.Rows)
                {
                    var drs = dtItemTemp.Select($"MaHang = '{drNhomKM["MaHang"]}' and SoLuong >= {drNhomKM["SoLuong"]}");
                    // Checks all requirements before subtracting anything, so a pass that fails
                    // leaves the working quantities and earned gifts untouched.
                    if (drs.Length == 0) { laphoptinh = false; return; }
                    int index = dtItemTemp.Rows.IndexOf(drs[0]);
                    kemIndex  += $"{index},";
                    melament  += $"{drNhomKM["SoLuong"]},";
                }

                // Strips the trailing comma and splits back into parallel arrays, where position i
                // pairs a row index with the quantity to take from it.
                string ketquaIndex = kemIndex.Substring(0, kemIndex.Length - 1);
                string ketquamela  = melament.Substring(0, melament.Length - 1);
                string[] arrIndex = ketquaIndex.Split(',');
                string[] arrMela  = ketquamela.Split(',');

                for (int i = 0; i <= arrIndex.Length - 1; i++)
                {
                    var row = dtItemTemp.Rows[Convert.ToInt32(arrIndex[i])];
                    row["SoLuong"] = Fields.ToDouble(row["SoLuong"], 0) - Fields.ToDouble(arrMela[i], 0);
                }

                foreach (DataRow drHangKM in dtHangKM.Rows)
                {
                    // A gift item seen for the first time gets a row tagged with this group; if
                    // another group already earned it, the quantity is added to that row and its
                    // first NhomKM is kept.
                    if (dtKhuyenMaiTangHang.Select($"MaHang = '{drHangKM["MaHang"]}'").Length == 0)
                    {
                        var drTang = dtKhuyenMaiTangHang.NewRow();
                        drTang["NhomKM"]   = NhomKM;
                        drTang["MaHang"]   = drHangKM["MaHang"];
                        drTang["TenHang"]  = drHangKM["TenHang"];
                        drTang["DVT"]      = drHangKM["DVT"];
                        drTang["SoLuong"]  = Fields.ToDouble(drHangKM["SoLuong"], 0);
                        dtKhuyenMaiTangHang.Rows.Add(drTang);
                    }
                    else
                    {
                        var drs = dtKhuyenMaiTangHang.Select($"MaHang = '{drHangKM["MaHang"]}'");
                        var drt = dtKhuyenMaiTangHang.Rows[dtKhuyenMaiTangHang.Rows.IndexOf(drs[0])];
                        drt["SoLuong"] = Fields.ToDouble(drt["SoLuong"], 0) + Fields.ToDouble(drHangKM["SoLuong"], 0);
                    }
                }
            }
        }
    }
}
