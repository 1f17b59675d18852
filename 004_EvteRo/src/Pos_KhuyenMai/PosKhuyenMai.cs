/*
 * Loads promotion programs, VIP cards and discount settings from the database, and applies
 * promotions to an order's item table. Lookups run stored procedures or SQL, passing the current
 * request language where a procedure takes one. KhuyenMaiMaHang rewrites price and discount on
 * ordinary lines from the rule rows of one promotion. KhuyenMaiTangHang sums purchased quantities
 * per product, lets TinhToanKhuyenMaiTangHang use them up one promotion group at a time, and then
 * adds or updates zero-priced gift lines. Both methods change dtItem in place and take the
 * promotion code from the ID1 column of the row passed in.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo.Pos_KhuyenMai
{
    public sealed class PosKhuyenMai
    {
        /// <summary>
        /// Expression-bodied, so the language is read from the current request on every call rather
        /// than captured once.
        /// </summary>
        static string lg => GlobalRequest.Request.Language;
        #region KhuyenMai
        /// <summary>
        /// Every member is static, and the private constructor blocks creating an instance.
        /// </summary>
        private PosKhuyenMai()
        {
        }
        /// <summary>
        /// The date is sent to the procedure as NVarChar text built by DateUtils.SqlValue. An empty
        /// MaKH is passed through unchanged as the customer code.
        /// </summary>
        public static DataTable LayChuongTrinhKM(DateTime Ngay, string MaKH = "")
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S07F_LayChuongTrinhKM",
                "@MaKh", SqlDbType.NVarChar, MaKH,
                "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                "@lang", SqlDbType.NVarChar, lg);
            }
        }
        #endregion
        #region DMThe

        /// <summary>
        /// Unlike its neighbours, this uses Db.ProcReturnTable instead of opening its own
        /// DbExecutor.
        /// </summary>
        public static DataTable GetCodeName_LoaiTheVip() => Db.ProcReturnTable("GetCodeName_LoaiTheVip", "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
        public static DataTable GetCodeName_TheVip(int Type = 0)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S07S_GetCodeName_TheVip",
                "@Type", SqlDbType.Int, Type, "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public static DataTable GetList_TheVip()
        {
            using (DbExecutor db = new DbExecutor())
            {
                // Only cards whose SuDung is 1 are returned, because a null SuDung is treated as
                // 0. HeSoQuyDoiTien falls back to the card type's value. DiemQuyDoiMD falls back
                // from the card, to the card type, to the 'DiemQuyDoi' row of S00T_HeThong.
                string sql = @"select a.MaThe, a.MaThe2, a.TenThe_V, a.TenThe_E, a.LoaiThe, a.TenKH, a.DiaChi, a.DienThoai, a.SinhNhat, a.NgayPhatHanh, a.NgayHetHan, a.MucChietKhau, a.DoanhSoTichLuy, a.HeSoQuyDoiDiem, a.HeSoQuyDoiDiem_SoDiem, a.DiemTichLuy, isnull(a.HeSoQuyDoiTien,b.HeSoQuyDoiTien) as HeSoQuyDoiTien, a.HeSoQuyDoiTien_SoTien, a.TienTichLuy, a.DiemDaSuDung, a.TienDaSuDung, a.DiemConLai, a.TienConLai, a.SoDiemMacDinh, a.SoTienMacDinh, a.SuDung, a.GhiChu, a.NgayTao, a.Field1, a.Field2, a.Field3, a.Field4, a.Field5, a.DiemQuyDoiMD, ISNULL(ISNULL(a.DiemQuyDoiMD,b.DiemQuyDoiMD),(Select GiaTri from S00T_HeThong where MaTS = 'DiemQuyDoi'))  AS DiemQuyDoiMD from S07T_TheVip a
LEFT JOIN dbo.S07T_LoaiTheVip b ON a.LoaiThe = b.MaLoaiThe
 where isnull(SuDung,0) = 1";
                return db.ExecQuery_ReturnTable(sql);
            }
        }
        #endregion

        #region MaiHang
        /// <summary>
        /// Passes the bulk-update settings straight through to the procedure. Nothing is computed
        /// here.
        /// </summary>
        public static DataTable GetHangHoaByNhomHang(string NhomHang, bool chkUpdateGia, bool chkUpdateCK, bool chkApDungPhanDoan, double txtGiaTriPhanDoan, int txtSoLanPhanDoan, string cboColApDungGT, double txtCK, double txtTienCK, string MaBG)
        {
            using (DbExecutor db = new DbExecutor())
            {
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
        }
        public static DataTable GetDataMucChietKhau()
        {
            using (DbExecutor db = new DbExecutor())
            {
                string sql = "Select * from S07T_KhaiBaoMucChietKhau";
                return db.ExecQuery_ReturnTable(sql);
            }
        }

        /// <summary>
        /// The codes "0" and "1" match the ColApDungGT values tested in KhuyenMaiMaHang: 0 compares
        /// quantity and 1 compares line amount.
        /// </summary>
        public static DataTable GetColApDungGT() //0 = SoLuong, 1 = ThanhTien
        {
            return DbFuncs.DtCodeName("0", "Số lượng"
                , "1", "Thành tiền");
        }
        #region KhuyenMai
        /// <summary>
        /// Applies the price and discount rules of promotion dr["ID1"] to every non-gift line.
        /// Rules for all variants are fetched in one call using a pipe-joined list of MaBienThe. A
        /// line with no matching rule is left as it is.
        /// </summary>
        public static void KhuyenMaiMaHang(AdaGrid g, DataRow dr, DataTable dtItem)
        {
            string lstMaHang = DataUtil.Join(dtItem, "MaBienThe", "|");
            DataTable dtKM = Db.ProcReturnTable("S07S_LayChietKhauHangHoa", "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@MaHang", SqlDbType.NVarChar, lstMaHang);
            foreach (DataRow r in dtItem.Rows)
            {
                bool isKM = CoreCols.GetBool("KhuyenMai", r);
                if (isKM)
                    continue;
                string MaDVT = CoreCols.GetString("MaDVT", r);
                string MaHang = CoreCols.GetString("MaHang", r);
                // The interpolated flag becomes True or False in the filter text. When multi-unit
                // management is off, the OR is always true, so the unit is ignored.
                DataRow[] targetrows = dtKM.Select($"MaHang = '{MaHang}' and (MaDVT = '{MaDVT}' or {!PosThietLap.DMQuanLyMultiDVT}) ");
                // If no rule exists for this unit, any rule for the product is used, whatever its
                // unit.
                if (targetrows.Length == 0)
                    targetrows = dtKM.Select("MaHang = '" + MaHang + "'");
                if (targetrows.Length == 0)
                    continue;
                double SoLuong = CoreCols.GetDouble(Cols.SoLuong, r);
                var ThanhTien = CoreCols.GetDouble(Cols.ThanhTien, r);
                string DVT = CoreCols.GetString(Cols.MaDVT, r);
                // Rules are applied in the order returned. When several match, the last one that
                // sets a value wins.
                foreach (DataRow dt in targetrows)
                {
                    bool ApDungPhanDoan = CoreCols.GetBool("ApDungPhanDoan", dt);
                    double TuGiaTri = CoreCols.GetDouble("TuGiaTri", dt);
                    double DenGiaTri = CoreCols.GetDouble("DenGiaTri", dt);
                    var DVT1 = CoreCols.GetString("MaDVT", dt);

                    if (CoreCols.GetBool("UpdateGia", dt))
                    {
                        if (ApDungPhanDoan)
                        {
                            // A tier matches when TuGiaTri <= SoLuong <= DenGiaTri, and a
                            // DenGiaTri of 0 means there is no upper bound. Example: Tu=10, Den=0,
                            // SoLuong=12 matches, while SoLuong=8 does not.
                            if ((DVT == DVT1 || !PosThietLap.DMQuanLyMultiDVT) && TuGiaTri <= SoLuong && (SoLuong <= DenGiaTri || DenGiaTri == 0))
                            {
                                r["GiaBan"] = CoreCols.GetDouble(Cols.GiaBan, dt);
                                // Field3 records the rule's ID2 so the line shows which rule set
                                // its price.
                                r["Field3"] = Fields.ToText(dt["ID2"]);
                                g.EvalOn(r, "GiaBan");
                            }
                        }
                        else
                        {
                            // Without tiers, the rule's price applies whatever the quantity.
                            r["GiaBan"] = CoreCols.GetDouble(Cols.GiaBan, dt);
                            r["Field3"] = Fields.ToText(dt["ID2"]);
                            g.EvalOn(r, "GiaBan");
                        }
                    }

                    if (CoreCols.GetBool("UpdateCK", dt))
                    {
                        // Both start at zero, so a tiered rule whose range does not match leaves
                        // the line's discount untouched.
                        double CK = 0;
                        double TienCK = 0;
                        if (!ApDungPhanDoan)
                        {
                            TienCK = CoreCols.GetDouble(Cols.TienCK, dt);
                            CK = CoreCols.GetDouble(Cols.CK, dt);
                        }
                        else
                        {
                            // ColApDungGT chooses what is compared to the tier: 0 uses quantity
                            // and 1 uses ThanhTien. Any other value gives no discount.
                            var ColApDungGT = CoreCols.GetInt("ColApDungGT", dt);
                            if (ColApDungGT == 0)//SoLuong
                            {
                                if ((DVT == DVT1 || !PosThietLap.DMQuanLyMultiDVT) && TuGiaTri <= SoLuong && (SoLuong <= DenGiaTri || DenGiaTri == 0))
                                {
                                    TienCK = CoreCols.GetDouble(Cols.TienCK, dt);
                                    CK = CoreCols.GetDouble(Cols.CK, dt);
                                }
                            }
                            else if (ColApDungGT == 1)//ThanhTien
                            {
                                if ((DVT == DVT1 || !PosThietLap.DMQuanLyMultiDVT) && TuGiaTri <= ThanhTien && (ThanhTien <= DenGiaTri || DenGiaTri == 0))
                                {
                                    TienCK = CoreCols.GetDouble(Cols.TienCK, dt);
                                    CK = CoreCols.GetDouble(Cols.CK, dt);
                                }
                            }
                        }
                        // A percentage beats a fixed amount, and STCK records which one is active:
                        // false for percent, true for amount. Example: CK=5 and TienCK=1000 sets
                        // only CK.
                        if (CK > 0)
                        {
                            r["STCK"] = false;
                            CoreCols.SetValue(Cols.CK, r, CK);
                            g.EvalOn(r, "CK");
                        }
                        else if (TienCK > 0)
                        {
                            r["STCK"] = true;
                            CoreCols.SetValue(Cols.TienCK, r, TienCK);
                            g.EvalOn(r, "TienCK");
                        }
                    }
                }
            }
        }
        #endregion

        #region KMTHANG
        /// <summary>
        /// Holds the gifts earned, one row per gift product, with the group that first produced it.
        /// SoLuongDaThemVao is filled only when a new gift line is added to the order.
        /// </summary>
        static DataTable KhoiTaoTableKhuyenMaiTangHang()
        {
            DataTable dtKMH = new DataTable();
            DataUtil.AddColumn(dtKMH, "NhomKM", typeof(int));
            DataUtil.AddColumn(dtKMH, "MaHang");
            DataUtil.AddColumn(dtKMH, "TenHang");
            DataUtil.AddColumn(dtKMH, "DVT");
            DataUtil.AddColumn(dtKMH, "SoLuong", typeof(double));
            DataUtil.AddColumn(dtKMH, "SoLuongDaThemVao", typeof(double));
            return dtKMH;
        }


        /// <summary>
        /// Buy-X-get-Y for promotion dr["ID1"]. Purchased quantities are summed per product, each
        /// promotion group's condition and gift rows are evaluated, and the result is written back
        /// into dtItem as zero-priced lines with KhuyenMai=true.
        /// </summary>
        public static void KhuyenMaiTangHang(AdaGrid g, DataRow dr, DataTable dtItem, string MaKho)
        {
            DataTable dtKhuyenMaiTangHang = KhoiTaoTableKhuyenMaiTangHang();
            DataTable dtItemTemp = dtItem.Clone();
            foreach (DataRow r in dtItem.Rows)
            {
                // dtItemTemp gets at most one row per product, so each product's purchased lines
                // are summed only once. Gift lines are left out of the sum. Example: two lines of
                // A with 2 and 3 give one row of A with 5.
                if (dtItemTemp.Select(string.Format("MaHang='{0}'", r["MaHang"])).Length == 0)
                {
                    DataRow[] rows = dtItem.Select(string.Format("MaHang='{0}' and KhuyenMai = False", r["MaHang"]));
                    if (rows.Length > 0)
                    {
                        double soluong = 0;
                        for (int i = 0; i <= rows.Length - 1; i++)
                        {
                            soluong += Fields.ToDouble(rows[i]["SoLuong"]);
                        }
                        DataRow r1 = dtItemTemp.NewRow();
                        r1["MaHang"] = r["MaHang"];
                        r1["SoLuong"] = soluong;
                        dtItemTemp.Rows.Add(r1);
                    }
                }
            }
            // Rule rows carry NhomKM for the group, and KMai tells a gift row (true) from a
            // condition row (false).
            DataTable dt_KMai = Db.ProcReturnTable("S07S_LayChietKhauHangTangHang", "@MaKM", SqlDbType.NVarChar, dr["ID1"]);
            DataTable dt_HangKM = dt_KMai.Clone();
            DataTable dt_HangDieuKien = dt_KMai.Clone();
            foreach (DataRow r in dt_KMai.Rows)
            {
                // A group that has already added a gift row to the accumulator is not evaluated
                // again when its later rows are reached.
                if (dtKhuyenMaiTangHang.Select(string.Format("NhomKM = {0}", r["NhomKM"])).Length == 0)
                {
                    // The two clones are cleared and refilled for each group, reusing the rules'
                    // schema.
                    dt_HangKM.Clear();
                    dt_HangDieuKien.Clear();
                    DataRow[] dr2 = dt_KMai.Select(string.Format("NhomKM = {0} and KMai = False", r["NhomKM"]));
                    for (int i = 0; i <= dr2.Length - 1; i++)
                    {
                        dt_HangDieuKien.Rows.Add(dr2[i].ItemArray);
                    }
                    DataRow[] dr3 = dt_KMai.Select(string.Format("NhomKM = {0} and KMai = True", r["NhomKM"]));
                    for (int i = 0; i <= dr3.Length - 1; i++)
                    {
                        dt_HangKM.Rows.Add(dr3[i].ItemArray);
                    }
                    // dtItemTemp is changed in place: the quantities each group uses up are no
                    // longer available to the groups after it.
                    TinhToanKhuyenMaiTangHang(g, ref dtItemTemp, dt_HangDieuKien, dt_HangKM, Convert.ToInt32(r["NhomKM"]), dtKhuyenMaiTangHang);
                }
            }

            // A gift product that earned nothing keeps its existing gift lines, but their quantity
            // is set to 0; they are not removed.
            foreach (DataRow r in dt_KMai.Select("KMai = True"))
            {
                if (dtKhuyenMaiTangHang.Select(string.Format("MaHang = '{0}'", r["MaHang"])).Length == 0)
                {
                    foreach (DataRow r2 in dtItem.Select(string.Format("MaHang = '{0}' and KhuyenMai=True", r["MaHang"])))
                        r2["SoLuong"] = 0;
                }
            }
            // Each gift earned either becomes a new order line or overwrites the quantity of the
            // first existing gift line for that product.
            foreach (DataRow r in dtKhuyenMaiTangHang.Rows)
            {
                if (dtItem.Select(string.Format("MaHang = '{0}' and KhuyenMai=True", r["MaHang"])).Length == 0)
                {
                    DataRow r1 = dtItem.NewRow();
                    r1["MaHang"] = r["MaHang"];
                    // The gift line's variant code, unit code and unit name are copied from MaHang
                    // and DVT, because the rule row carries no separate values for them.
                    r1["MaBienThe"] = r["MaHang"];
                    r1["TenHang"] = r["TenHang"];
                    r1["DVT"] = r["DVT"];
                    r1["MaDVT"] = r["DVT"];
                    r1["TenDVT"] = r["DVT"];
                    r1["SoLuong"] = r["SoLuong"];
                    r1["GiaBan"] = 0;
                    r1["GiaTruoc"] = 0;
                    r1["KhuyenMai"] = true;
                    r1["CK"] = 0;
                    r1["TienCK"] = 0;
                    r1["ThanhTien"] = 0;
                    r1["TienHang"] = 0;
                    r1["MaKho"] = MaKho;
                    r1["STCK"] = false;
                    r["SoLuongDaThemVao"] = r["SoLuong"];
                    dtItem.Rows.Add(r1);
                }
                else
                {
                    // Only the first matching gift line is updated. Any further gift lines for the
                    // product keep their quantities.
                    dtItem.Rows[dtItem.Rows.IndexOf(dtItem.Select(string.Format("MaHang = '{0}' and KhuyenMai=True", r["MaHang"]))[0])]["SoLuong"] = r["SoLuong"];
                }
            }
        }
        /// <summary>
        /// Repeatedly grants the group's gifts while every condition row can still be met from
        /// dtItemTemp. Each round takes the required quantities away and adds the gift quantities
        /// to dtKhuyenMaiTangHang. Example: condition A×2 and gift B×1 with A=5 succeeds at 5 and
        /// 3, then stops at 1, so B totals 2.
        /// </summary>
        public static void TinhToanKhuyenMaiTangHang(AdaGrid g, ref DataTable dtItemTemp, DataTable dtNhomKM, DataTable dtHangKM, int NhomKM, DataTable dtKhuyenMaiTangHang)
        {
            bool IsKmai = true;
            while (IsKmai)
            {
                string chuoiViTri = "";
                string chuoiSoLuong = "";
                foreach (DataRow r in dtNhomKM.Rows)
                {
                    // The first product row holding at least the required quantity is used. If any
                    // condition fails, the method returns before anything is taken away in that
                    // round.
                    DataRow[] rows = dtItemTemp.Select(string.Format("MaHang = '{0}' and SoLuong >= {1}", r["MaHang"], r["SoLuong"]));
                    if (rows.Length == 0)
                    {
                        IsKmai = false;
                        return;
                    }
                    int index = dtItemTemp.Rows.IndexOf(rows[0]);
                    chuoiViTri += index.ToString() + ",";
                    chuoiSoLuong += r["SoLuong"].ToString() + ",";
                }
                // dtNhomKM needs at least one row: with none, the string is empty and Substring is
                // called with length -1, which throws.
                chuoiViTri = chuoiViTri.Substring(0, chuoiViTri.Length - 1);
                chuoiSoLuong = chuoiSoLuong.Substring(0, chuoiSoLuong.Length - 1);
                string[] arrViTri = chuoiViTri.Split(',');
                string[] arrSoLuong = chuoiSoLuong.Split(',');
                for (int i = 0; i <= arrViTri.Length - 1; i++)
                {
                    // Quantities are taken away only after every condition has matched, so a
                    // partly met group uses up nothing.
                    dtItemTemp.Rows[Convert.ToInt32(arrViTri[i])]["SoLuong"] = Fields.ToDouble(dtItemTemp.Rows[Convert.ToInt32(arrViTri[i])]["SoLuong"]) - Fields.ToDouble(arrSoLuong[i]);
                }
                foreach (DataRow r in dtHangKM.Rows)
                {
                    // Gifts are keyed only by MaHang. If the same product comes from several
                    // groups, it adds up in a single row that keeps the NhomKM of the group that
                    // created it.
                    if (dtKhuyenMaiTangHang.Select(string.Format("MaHang = '{0}'", r["MaHang"])).Length == 0)
                    {
                        DataRow r1 = dtKhuyenMaiTangHang.NewRow();
                        r1["NhomKM"] = NhomKM;
                        r1["MaHang"] = r["MaHang"];
                        r1["TenHang"] = r["TenHang"];
                        r1["DVT"] = r["DVT"];
                        r1["SoLuong"] = Fields.ToDouble(r["SoLuong"]);
                        dtKhuyenMaiTangHang.Rows.Add(r1);
                    }
                    else
                    {
                        DataRow[] DR = dtKhuyenMaiTangHang.Select(string.Format("MaHang = '{0}'", r["MaHang"]));
                        DataRow dr1 = dtKhuyenMaiTangHang.Rows[dtKhuyenMaiTangHang.Rows.IndexOf(DR[0])];
                        dr1["SoLuong"] = Fields.ToDouble(dr1["SoLuong"]) + Fields.ToDouble(r["SoLuong"]);
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
