/*
 * Reads promotion data (programs by date and customer, VIP card types and cards, items per
 * promotion group, declared discount levels) through stored procedures and queries, and applies
 * one selected promotion program to the item rows of a sales grid. Both apply methods take the
 * grid, the program row whose ID1 column holds the program code, and the item table; they write
 * straight into the item rows and ask the grid to re-evaluate dependent columns. The price and
 * discount path fetches per-item rules and overwrites price, rate or amount on matching rows. The
 * gift path merges purchased quantities per item, fetches the gift rules, hands each promotion
 * group to TinhToanKhuyenMaiTangHang, which uses up quantity from a shared working table, and then
 * adds, updates or zeroes the gift rows.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    /// <summary>
    /// Holds only static members; the private constructor means it is never instantiated.
    /// </summary>
    public sealed class PosKhuyenMais
    {
        /// <summary>
        /// Read again on every access, so a language change applies to the next query without
        /// reloading anything.
        /// </summary>
        private static string lg => CurrentUser.Language;

        private PosKhuyenMais() { }

        // bảng chương trình KM theo ngày/khách hàng
        public static DataTable LayChuongTrinhKM(DateTime Ngay, string MaKH = "")
        {
            // The date goes in as the SQL text form from DateUtils, not as a date parameter, and
            // the default empty customer code is passed through as an empty string.
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("S07F_LayChuongTrinhKM",
                    "@MaKh", SqlDbType.NVarChar, MaKH,
                    "@Ngay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(Ngay),
                    "@lang", SqlDbType.NVarChar, lg);
        }

        // loại thẻ VIP dạng code-name (tham số @lang)
        public static DataTable GetCodeName_LoaiTheVip()
        {
            return Db.FetchTable("GetCodeName_LoaiTheVip", "@lang", SqlDbType.NVarChar, CurrentUser.Language);
        }

        // thẻ VIP theo loại
        public static DataTable GetCodeName_TheVip(int Type = 0)
        {
            // With the default Type of 0, whatever the procedure does with type 0 is what callers
            // get.
            return Db.ProcDataReader("S07S_GetCodeName_TheVip",
                "@Type", SqlDbType.Int, Type, "@lang", SqlDbType.NVarChar, lg);
        }

        // hàng hóa theo nhóm áp KM
        public static DataTable GetHangHoaByNhomHang(string NhomHang, bool chkUpdateGia, bool chkUpdateCK,
            bool chkApDungPhanDoan, double txtGiaTriPhanDoan, int txtSoLanPhanDoan, string cboColApDungGT,
            double txtCK, double txtTienCK, string MaBG)
        {
            // The check box and text box values are passed unchanged to the procedure, which
            // builds the item list; nothing is computed here.
            using (var db = new DbExecutor())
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

        // mức chiết khấu khai báo
        public static DataTable GetDataMucChietKhau()
        {
            using (var db = new DbExecutor())
                return db.ExecQuery_ReturnTable(
                    "Select * from S07T_KhaiBaoMucChietKhau");
        }

        // CBBColApDungGT — combo cột áp dụng giá trị: Số lượng / Thành tiền / Số lượng m2
        public static DataTable GetColApDungGT()
        {
            // The codes match item grid column names, because KhuyenMaiMaHang reads the rule's
            // ColApDungGT value and uses it as the name of the column to measure.
            return DbFuncs.DtCodeName(
                "SoLuong", "Số lượng",
                "ThanhTien", "Thành tiền",
                "SoLuongM2", "Số lượng m2");
        }

        public static void KhuyenMaiMaHang(AdaGrid g, DataRow dr, DataTable dtItem, string colset = "GiaBan")
        {
            // Every variant code in the item table is sent in one pipe-separated string, so one
            // procedure call returns the rules for all rows.
            string strMaHang = DataUtil.Join(dtItem, "MaBienThe", "|");
            var dtCK = Db.FetchTable("S07S_LayChietKhauHangHoa",
                "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@MaHang", SqlDbType.NVarChar, strMaHang);

            foreach (DataRow dtHang in dtItem.Rows)
            {
                // Gift rows are skipped so that a zero-priced gift never gets a price or discount
                // rule.
                if (CoreCols.GetBool("KhuyenMai", dtHang, false))
                    continue;
                string strMaDVT = CoreCols.GetString("MaDVT", dtHang);
                string strMaHangHang = CoreCols.GetString("MaHang", dtHang);
                string strLoaiGC = CoreCols.GetString("LoaiGC", dtHang);
                // The booleans are formatted as True or False literals, so when multi-unit
                // management is off, or the row has no LoaiGC, that clause always passes and the
                // unit or LoaiGC is not compared.
                DataRow[] r = dtCK.Select(string.Format("MaHang = '{0}' and (MaDVT = '{1}' or {2}) and (LoaiGC = '{3}' or {4} ) ",
                    strMaHangHang, strMaDVT, !PosThietLap.DMQuanLyMultiDVT, strLoaiGC, StringUtils.IsNullOrEmpty(strLoaiGC)));
                // test ban dau tieu chi la LoaiGC rong ~ khi co lo chi ap dung dieu kien so sanh MaHang
                if (r.Length == 0 && StringUtils.IsNullOrEmpty(strLoaiGC))
                    r = dtCK.Select("MaHang = '" + strMaHangHang + "'");
                // Rows with no rule, even after the MaHang-only retry, keep their current price
                // and discount.
                if (r.Length == 0)
                    continue;
                string strMaDVTHang = CoreCols.GetString(Cols.MaDVT, dtHang);
                // All matching rules are applied in order, so when several pass, the values of the
                // last one stay on the row.
                foreach (DataRow dt in r)
                {
                    // kiểm tra khuyến mại
                    bool ApDungPhanDoan = CoreCols.GetBool("ApDungPhanDoan", dt, false); // Áp dụng phân đoạn
                    double TuGiaTri = CoreCols.GetDouble("TuGiaTri", dt); // Từ giá trị
                    double DenGiaTri = CoreCols.GetDouble("DenGiaTri", dt); // Đến giá trị
                    string KM_MaDVT = CoreCols.GetString("MaDVT", dt);
                    string KM_LoaiGC = CoreCols.GetString("LoaiGC", dt);
                    string ColApDungGT = CoreCols.GetString("ColApDungGT", dt);
                    // giá trị trong lưới
                    double GiaTriLuoi = CoreCols.GetDouble(ColApDungGT, dtHang);

                    // kiểm tra nếu cập nhật giá bán thì update giá bán
                    if (CoreCols.GetBool("UpdateGia", dt, false))
                    {
                        // In tiered mode the price applies only when the grid value falls in the
                        // range; a DenGiaTri of 0 means no upper limit. For example, with TuGiaTri
                        // 10 and DenGiaTri 0, a quantity of 12 applies and 8 does not.
                        if (ApDungPhanDoan)
                        {
                            if ((strMaDVTHang == KM_MaDVT || !PosThietLap.DMQuanLyMultiDVT)
                                && TuGiaTri <= GiaTriLuoi && (GiaTriLuoi <= DenGiaTri || DenGiaTri == 0)
                                && (strLoaiGC == KM_LoaiGC || StringUtils.IsNullOrEmpty(KM_LoaiGC)))
                            {
                                // The price goes into colset (GiaBan by default), Field3 records
                                // the rule's ID2, and then the price, amount and line total are
                                // re-evaluated in that order so each uses the one before it.
                                CoreCols.SetValue(colset, dtHang, CoreCols.GetDouble(Cols.GiaBan, dt));
                                dtHang["Field3"] = Fields.ToText(dt["ID2"]);
                                g.EvalOn(dtHang, "GiaBan"); g.Eval(dtHang, "TienHang"); g.Eval(dtHang, "ThanhTien");
                            }
                        }
                        else
                        {
                            CoreCols.SetValue(colset, dtHang, CoreCols.GetDouble(Cols.GiaBan, dt));
                            dtHang["Field3"] = Fields.ToText(dt["ID2"]);
                            g.EvalOn(dtHang, "GiaBan"); g.Eval(dtHang, "TienHang"); g.Eval(dtHang, "ThanhTien");
                        }
                    }

                    // kiểm tra nếu cập nhật chiết khấu thì update chiết khấu
                    if (!CoreCols.GetBool("UpdateCK", dt, false))
                        continue;

                    // When a tiered rule is out of range, both values stay 0 and the row's
                    // discount is left unchanged.
                    double amount = 0, TyLeCK = 0;
                    if (!ApDungPhanDoan)
                    {
                        amount = CoreCols.GetDouble(Cols.TienCK, dt);
                        TyLeCK = CoreCols.GetDouble(Cols.CK, dt);
                    }
                    else if ((strMaDVTHang == KM_MaDVT || !PosThietLap.DMQuanLyMultiDVT)
                        && TuGiaTri <= GiaTriLuoi && (GiaTriLuoi <= DenGiaTri || DenGiaTri == 0))
                    {
                        amount = CoreCols.GetDouble(Cols.TienCK, dt);
                        TyLeCK = CoreCols.GetDouble(Cols.CK, dt);
                    }

                    // A rate takes precedence over an amount; STCK false marks the row as
                    // rate-based and true marks it as amount-based, so only one of CK or TienCK is
                    // driven by the rule.
                    if (TyLeCK > 0)
                    {
                        dtHang["STCK"] = false;
                        CoreCols.SetValue(Cols.CK, dtHang, TyLeCK);
                        g.EvalOn(dtHang, "CK");
                    }
                    else if (amount > 0)
                    {
                        dtHang["STCK"] = true;
                        CoreCols.SetValue(Cols.TienCK, dtHang, amount);
                        g.EvalOn(dtHang, "TienCK");
                    }
                }
            }
        }

        /// <summary>
        /// Gift results are keyed by MaHang; SoLuongDaThemVao records the quantity copied into a
        /// new item row.
        /// </summary>
        private static DataTable KhoiTaoTableKhuyenMaiTangHang()
        {
            var dt = new DataTable();
            dt.AddColumn("NhomKM", typeof(int));
            dt.AddColumn("MaHang");
            dt.AddColumn("TenHang");
            dt.AddColumn("DVT");
            dt.AddColumn("SoLuong", typeof(double));
            dt.AddColumn("SoLuongDaThemVao", typeof(double));
            return dt;
        }

        /// <summary>
        /// Gift rows already in dtItem are reused and updated, not duplicated, so calling this
        /// again for the same program recomputes their quantities.
        /// </summary>
        public static void KhuyenMaiTangHang(AdaGrid g, DataRow dr, DataTable dtItem, string MaKho)
        {
            // khởi tạo table khuyến mại tặng hàng
            DataTable dtKhuyenMaiTangHang = KhoiTaoTableKhuyenMaiTangHang();
            // tạo table hàng hóa để xem qua danh sách hàng mua
            DataTable dtItemTemp = dtItem.Clone();
            // Đưa hàng có cùng mã hàng vào 1 hàng với sl cộng gộp lại (tách riêng dòng mua hàng và dòng khuyến mãi)
            foreach (DataRow dr2 in dtItem.Rows)
            {
                // Builds one working row per item code holding the total of its non-gift
                // quantities. For example, two purchase rows of one item with 2 and 3 become a
                // single row of 5, while gift rows add nothing.
                if (dtItemTemp.Select(string.Format("MaHang='{0}'", dr2["MaHang"])).Length == 0)
                {
                    DataRow[] foundRows = dtItem.Select(string.Format("MaHang='{0}' and KhuyenMai = False", dr2["MaHang"]));
                    if (foundRows.Length == 0)
                        continue;
                    double SoLuong = 0;
                    for (int i = 0; i <= foundRows.Length - 1; i++)
                        SoLuong += Fields.ToDouble(foundRows[i]["SoLuong"]);
                    DataRow dr2_ = dtItemTemp.NewRow();
                    dr2_["MaHang"] = dr2["MaHang"];
                    dr2_["SoLuong"] = SoLuong;
                    dtItemTemp.Rows.Add(dr2_);
                }
            }

            // Lấy chương trình khuyến mại tặng hàng, thông tin hàng khuyến mại
            DataTable dtCK = Db.FetchTable("S07S_LayChietKhauHangTangHang", "@MaKM", SqlDbType.NVarChar, dr["ID1"]);
            // These two clones are refilled for each promotion group: the first holds the required
            // purchases (KMai False), the second the gifts (KMai True).
            DataTable dtNhomKM = dtCK.Clone();
            DataTable dtHangKM = dtCK.Clone();
            // dtItemTemp is shared by all groups, so quantity used by one group is no longer
            // available to groups handled after it, in the order the rules come back.
            foreach (DataRow dr1 in dtCK.Rows)
            {
                // A group that already produced gift rows is not processed again when later rule
                // rows of the same group come up.
                if (dtKhuyenMaiTangHang.Select(string.Format("NhomKM = {0}", dr1["NhomKM"])).Length == 0)
                {
                    // lọc thông tin nhóm khuyến mại để tiến hành tính toán khuyến mại
                    dtNhomKM.Clear(); dtHangKM.Clear();
                    DataRow[] foundRows1 = dtCK.Select(string.Format("NhomKM = {0} and KMai = False", dr1["NhomKM"]));
                    for (int i = 0; i <= foundRows1.Length - 1; i++)
                        dtNhomKM.Rows.Add(foundRows1[i].ItemArray);
                    DataRow[] foundRows2 = dtCK.Select(string.Format("NhomKM = {0} and KMai = True", dr1["NhomKM"]));
                    for (int i = 0; i <= foundRows2.Length - 1; i++)
                        dtHangKM.Rows.Add(foundRows2[i].ItemArray);
                    // tính toán hàng khuyến mại
                    TinhToanKhuyenMaiTangHang(g, ref dtItemTemp, dtNhomKM, dtHangKM, Convert.ToInt32(dr1["NhomKM"]), dtKhuyenMaiTangHang);
                }
            }

            // dòng tặng của chương trình này không còn được hưởng thì đưa số lượng về 0
            foreach (DataRow drTang in dtItem.Select("KhuyenMai=True"))
                if (dtCK.Select(string.Format("MaHang = '{0}' and KMai = True", drTang["MaHang"])).Length > 0
                    && dtKhuyenMaiTangHang.Select(string.Format("MaHang = '{0}'", drTang["MaHang"])).Length == 0)
                    drTang["SoLuong"] = 0;

            // thêm vào danh sách các hàng khuyến mại
            foreach (DataRow dtHang in dtKhuyenMaiTangHang.Rows)
            {
                // A new gift row gets zero prices, zero discounts, the passed warehouse and the
                // DVT value as its unit code and unit name, so the grid treats it as free.
                if (dtItem.Select(string.Format("MaHang = '{0}' and KhuyenMai=True", dtHang["MaHang"])).Length == 0)
                {
                    DataRow dtNew = dtItem.NewRow();
                    dtNew["MaHang"] = dtHang["MaHang"]; dtNew["MaBienThe"] = dtHang["MaHang"];
                    dtNew["TenHang"] = dtHang["TenHang"];
                    dtNew["DVT"] = dtHang["DVT"]; dtNew["MaDVT"] = dtHang["DVT"]; dtNew["TenDVT"] = dtHang["DVT"];
                    dtNew["SoLuong"] = dtHang["SoLuong"];
                    dtNew["GiaBan"] = 0; dtNew["GiaTruoc"] = 0;
                    dtNew["KhuyenMai"] = true; dtNew["CK"] = 0; dtNew["TienCK"] = 0;
                    dtNew["ThanhTien"] = 0; dtNew["TienHang"] = 0; dtNew["MaKho"] = MaKho;
                    dtNew["GhiChu"] = "Hàng khuyến mãi"; dtNew["STCK"] = false;
                    dtHang["SoLuongDaThemVao"] = dtHang["SoLuong"];
                    dtItem.Rows.Add(dtNew);
                }
                else // cập nhật số lượng khuyến mại của dòng hàng khuyến mại
                    dtItem.Rows[dtItem.Rows.IndexOf(dtItem.Select(string.Format("MaHang='{0}' and KhuyenMai=True", dtHang["MaHang"]))[0])]["SoLuong"] = dtHang["SoLuong"];
            }
        }

        /// <summary>
        /// Grants the group's gifts once for each complete set of required purchases, taking each
        /// set out of dtItemTemp. For example, requirements of A×2 and B×1 with gift C×1 against A
        /// 5 and B 3 run twice (A 5→3→1, B 3→2→1), the third pass stops because A has 1, and C
        /// totals 2.
        /// </summary>
        public static void TinhToanKhuyenMaiTangHang(AdaGrid g, ref DataTable dtItemTemp, DataTable dtNhomKM, DataTable dtHangKM, int NhomKM, DataTable dtKhuyenMaiTangHang)
        {
            bool repeat = true;
            while (repeat)
            {
                // khởi tạo vị trí hàng và số lượng của từng hàng mặt hàng cần thiết bán trong 1 nhóm để được hưởng khuyến mại
                string strRowsPos = "", strSLRows = "";
                foreach (DataRow dtHangCK in dtNhomKM.Rows)
                {
                    // Only the first working row holding enough of the item is used; if any
                    // required item falls short, the method returns before deducting anything for
                    // that pass.
                    DataRow[] foundRows = dtItemTemp.Select(string.Format("MaHang = '{0}' and SoLuong >= {1}", dtHangCK["MaHang"], dtHangCK["SoLuong"]));
                    if (foundRows.Length == 0)
                    {
                        repeat = false;
                        return;
                    }

                    // tìm vị trí của dòng hàng đầu tiên tìm thấy
                    int pos = dtItemTemp.Rows.IndexOf(foundRows[0]);
                    // Positions and required quantities are collected as comma-separated text,
                    // then split and parsed again, so the deduction below only starts after every
                    // requirement has been met.
                    strRowsPos += pos + ",";
                    strSLRows += dtHangCK["SoLuong"] + ",";
                }
                // cắt dấu phẩy ở cuối
                string s1 = strRowsPos.Substring(0, strRowsPos.Length - 1), s2 = strSLRows.Substring(0, strSLRows.Length - 1);
                // phân thành các phần tử trong mảng
                string[] arrPos = s1.Split(','), SL = s2.Split(',');
                // giảm số lượng trong nhóm xuống theo số lượng cần giảm của từng mặt hàng trong nhóm
                for (int i = 0; i <= arrPos.Length - 1; i++)
                    dtItemTemp.Rows[Convert.ToInt32(arrPos[i])]["SoLuong"] = Fields.ToDouble(dtItemTemp.Rows[Convert.ToInt32(arrPos[i])]["SoLuong"]) - Fields.ToDouble(SL[i]);

                foreach (DataRow dtHang in dtHangKM.Rows)
                {
                    // Gift quantities are added up by MaHang, so a gift item already recorded
                    // keeps its first NhomKM even when a later group adds to it.
                    if (dtKhuyenMaiTangHang.Select(string.Format("MaHang = '{0}'", dtHang["MaHang"])).Length == 0)
                    {
                        DataRow dtNew = dtKhuyenMaiTangHang.NewRow();
                        dtNew["NhomKM"] = NhomKM; dtNew["MaHang"] = dtHang["MaHang"];
                        dtNew["TenHang"] = dtHang["TenHang"]; dtNew["DVT"] = dtHang["DVT"];
                        dtNew["SoLuong"] = Fields.ToDouble(dtHang["SoLuong"]);
                        dtKhuyenMaiTangHang.Rows.Add(dtNew);
                    }
                    else
                    {
                        DataRow[] foundRows = dtKhuyenMaiTangHang.Select(string.Format("MaHang = '{0}'", dtHang["MaHang"]));
                        // xác định vị trí dòng cần cập nhật số lượng
                        DataRow drKetQua = dtKhuyenMaiTangHang.Rows[dtKhuyenMaiTangHang.Rows.IndexOf(foundRows[0])];
                        drKetQua["SoLuong"] = Fields.ToDouble(drKetQua["SoLuong"]) + Fields.ToDouble(dtHang["SoLuong"]);
                    }
                }
            }
        }
    }
}
