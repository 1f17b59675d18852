/*
 * Computes scores for the work-assignment rows of CRM_PhanBoCongViec that share one ID1. It works
 * either on rows fetched into a DataTable (TinhDiemAll, which sends the table back through
 * Db.QueryUpdateTable) or on rows of an editing grid (the IGridData overloads). Each row's score
 * starts from a revenue factor taken from the HSDoanhThu bands in S00T_DMChung. That factor is
 * multiplied by a job-type factor, divided by the total LuotTuTinh of the 'LAP' rows, and scaled
 * by the row's own count. Job types and statuses come from two value lists cached in dictionaries
 * on first use. The band list is loaded once per instance behind a lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using TalriRo;
using PrineVo.FormExtensions;
using TalriRo;
using EvteRo.Crm;
using System.Security.Principal;
using EvteRo;
namespace EvteRo
{
    public class PhanCongVienEntity : FormChungTuEntity
    {
        /// <summary>
        /// IsLoaiCVLap overwrites this default with the code of the last value-list row whose GhiSo
        /// flag is true.
        /// </summary>
        public string LoaiCVLap { get; set; } = "LAP";
        /// <summary>
        /// Maps an upper-cased status code to its GhiSo flag; filled on the first IsTrangThaiLoi
        /// call.
        /// </summary>
        private Dictionary<string, bool> dicTrangThai = new Dictionary<string, bool>();
        /// <summary>
        /// Maps an upper-cased job-type code to its GhiSo flag; filled on the first IsLoaiCVLap
        /// call.
        /// </summary>
        private Dictionary<string, bool> dicLoaiCV = new Dictionary<string, bool>();
        /// <summary>
        /// Guards only the first load of _dicHeSo; the two dictionaries are filled without it.
        /// </summary>
        private object lockObj = new object();
        private List<HeSoItem> _dicHeSo = new List<HeSoItem>();
        /// <summary>
        /// Revenue bands ordered by TuDoanhSo, which TinhHeSoDoanhThu relies on when it scans them
        /// in order and treats the last entry as the open-ended top band.
        /// </summary>
        public List<HeSoItem> DicHeSo
        {
            get
            {
                // Double-checked load: the outer test skips the lock once bands exist, and the
                // inner test stops a thread that waited on the lock from querying again. If the
                // query returns no rows, the list stays empty and the next read queries again.
                if (_dicHeSo.Count == 0)
                {
                    lock (lockObj)
                    {
                        if (_dicHeSo.Count == 0)
                        {
                            // load db
                            _dicHeSo = Db.Query<HeSoItem>(
                                "select TuDoanhSo, DenDoanhSo, HeSo from S00T_DMChung where PhanLoai='HSDoanhThu' and Huy=0 order by TuDoanhSo");
                        }
                    }
                }
                return _dicHeSo;
            }

        }

        /// <summary>
        /// An instance opens in Edit mode only when an ID1 is given and it is not a copy; otherwise
        /// it opens in New mode. The load action reads ID1 when it runs, so it fetches the rows for
        /// whatever ID1 holds at that moment.
        /// </summary>
        public PhanCongVienEntity(string id1, bool copy)
        {
            this.ID1 = id1;
            this.IsCopy = copy;
            this.ID2ByCreateDate = true;
            Mode = (!string.IsNullOrEmpty(ID1) && !this.IsCopy) ? PrineVo.Status_Form.Edit : PrineVo.Status_Form.New;
            HasLangParam = false;
            SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                dtItem = Db.FetchTable("select * from CRM_PhanBoCongViec where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            };
        }

        protected override void PreSave(DbExecutor db)
        {
        }

        protected override void OnSaveAudit()
        {
        }

        /// <summary>
        /// Filters on the literal 'LAP', not on LoaiCVLap. A null scalar becomes 0.
        /// </summary>
        public int TinhTongLuotLap(string id1)
        {
            var sql = "select sum(LuotTuTinh) as tong from CRM_PhanBoCongViec where ID1=@ID1 and LoaiCV = 'LAP'";
            object tongObj = Db.QueryScalar<object>(sql, "@ID1", SqlDbType.NVarChar, id1);
            return tongObj != null ? TalriRo.Fields.ToInt(tongObj) : 0;
        }

        /// <summary>
        /// The total is read from the LuotTuTinh values stored in the database before the loop
        /// rewrites them in dt. So it reflects the stored counts, not the ones this pass computes.
        /// </summary>
        public void TinhDiemAll()
        {
            DataTable dt = Db.FetchTable("select * from CRM_PhanBoCongViec where ID1=@ID1", "@ID1", SqlDbType.NVarChar, this.ID1);
            // With no rows there is nothing to score and no update is sent.
            if (dt.Rows.Count <= 0) return;
            int tongLuotLap = TinhTongLuotLap(CoreCols.GetString("ID1", dt.Rows[0]));
            foreach (DataRow row in dt.Rows)
            {
                TinhDiemRow(tongLuotLap, this.ID1, row);
            }
            // The whole edited table is handed back together with a select over
            // CRM_PhanBoCongViec.
            Db.QueryUpdateTable("select * from CRM_PhanBoCongViec", dt);
        }

        /// <summary>
        /// Matching is case-insensitive because both the keys and the argument are upper-cased. An
        /// unknown type gives false. If the value list has no rows, the dictionary stays empty and
        /// is reloaded on the next call.
        /// </summary>
        public bool IsLoaiCVLap(string loaiCV)
        {
            if (dicLoaiCV.Count == 0)
            {
                // load db

                var dt = PrineVo.Core.DataFuncs.SysList.GetValueList("cboLoaiCV");
                foreach (DataRow row in dt.Rows)
                {
                    dicLoaiCV[CoreCols.GetString("Code", row).ToUpper()] = CoreCols.GetBool("GhiSo", row, false);
                    if (CoreCols.GetBool("GhiSo", row, false))
                    {
                        this.LoaiCVLap = CoreCols.GetString("Code", row);
                    }
                }
            }
            dicLoaiCV.TryGetValue(loaiCV.ToUpper(), out bool ok);
            return ok;
        }

        public void TinhDiemRow(int tongLuotLap, string ID1, DataRow row)
        {
            string caLV = CoreCols.GetString("CaLV", row);
            string loaiCv = CoreCols.GetString("LoaiCV", row);
            bool isLap = IsLoaiCVLap(loaiCv);
            // A row counts twice only for a flagged job type whose CaLV is exactly "SC"
            // (case-sensitive); every other row counts once.
            int luotTuTinh = (isLap && "SC".Equals(caLV)) ? 2 : 1;
            CoreCols.SetValue("LuotTuTinh", row, luotTuTinh);
            double tongTien = CoreCols.GetDouble("TongTien", row);
            // Tính hệ số doanh thu (heSoDoanhThu)
            int heSoDoanhThu = TinhHeSoDoanhThu(tongTien);
            // Tính nội điểm (noiDiem)
            int HSNoiDiem = GetHeSoNoiDiem(loaiCv);
            // Example: revenue band HeSo 3 and a type other than DoSX give 20 * 3 = 60.
            int noiDiem = HSNoiDiem * heSoDoanhThu;
            CoreCols.SetValue("TongLuotLap", row, tongLuotLap);
            CoreCols.SetValue("HeSoDoanhThu", row, heSoDoanhThu);
            CoreCols.SetValue("NoiDiemLap", row, noiDiem);
            // Tính điểm cơ bản 1 lượt (diemCoBan1Luot)
            double diemCoBan1Luot = tongLuotLap > 0 ? System.Math.Round((double)noiDiem / tongLuotLap, 2) : 0;
            CoreCols.SetValue("DiemCoBan1Luot", row, diemCoBan1Luot);
            // Tính điểm cơ bản (diemCoBan)
            double diemCoBan = 1;
            // Rows whose type is not flagged keep a flat base of 1 whatever their revenue.
            // Example: a flagged row with 7.5 per turn and CaLV "SC" gets 15.
            if (isLap)
            {
                diemCoBan = diemCoBan1Luot * luotTuTinh;
            }
            CoreCols.SetValue("DiemCoBan", row, diemCoBan);
            // Tính điểm thực nhận (diemThucNhan)
            double diemThucNhan = 0;
            string trangThai = CoreCols.GetString("TrangThai", row);
            // An error status forces 0 and ignores HeSoVatVa. Otherwise HeSoVatVa is added, e.g.
            // 15 + 1 = 16.
            if(IsTrangThaiLoi(trangThai))
            {
                diemThucNhan = 0;
            }
            else
            {
                diemThucNhan = diemCoBan + CoreCols.GetInt("HeSoVatVa", row);
            }
            CoreCols.SetValue("DiemThucNhan", row, diemThucNhan);
        }

        private int GetHeSoNoiDiem(string loaiCv)
        {
            //mặc định là 20
            if ("DoSX".Equals(loaiCv, StringComparison.OrdinalIgnoreCase))
            {
                return 5; // Hệ số điểm cho loại công việc là nội điểm
            }
            return 20; // Hệ số điểm cho loại công việc là nội điểm
        }

        /// <summary>
        /// Computes the revenue factor, job-type factor and per-turn base from the grid row, writes
        /// them to the row, then delegates the count-dependent part to the overload below.
        /// </summary>
        public void TinhDiemRow(IGridData g, int tongLuotLap, string ID1, int index)
        {
            double tongTien = CoreCols.GetDouble("TongTien", g, index);
            string loaiCv = CoreCols.GetString("LoaiCV", g, index);
            // Tính hệ số doanh thu (heSoDoanhThu) dựa vào tổng tiền
            int heSoDoanhThu = TinhHeSoDoanhThu(tongTien);
            // Tính nội điểm = hệ số theo loại công việc * hệ số doanh thu
            int HSNoiDiem = GetHeSoNoiDiem(loaiCv);
            int noiDiem = HSNoiDiem * heSoDoanhThu;
            // Tính diemCoBan1Luot = NoiDiem / tongLuotLap
            double diemCoBan1Luot = tongLuotLap > 0 ? System.Math.Round((double)noiDiem / tongLuotLap, 2) : 0;
            CoreCols.SetValue("TongLuotLap", index, g, tongLuotLap);
            CoreCols.SetValue("HeSoDoanhThu", index, g, heSoDoanhThu);
            CoreCols.SetValue("NoiDiemLap", index, g, noiDiem);
            TinhDiemRow(g, tongLuotLap, diemCoBan1Luot, ID1, index);
        }
        /// <summary>
        /// Takes diemCoBan1Luot as given instead of recomputing it, so the caller must pass the
        /// value that matches the row's revenue and tongLuotLap.
        /// </summary>
        public void TinhDiemRow(IGridData g, int tongLuotLap, double diemCoBan1Luot, string ID1, int index)
        {
            string caLV = CoreCols.GetString("CaLV", g, index);
            string loaiCv = CoreCols.GetString("LoaiCV", g, index);
            bool isLap = IsLoaiCVLap(loaiCv);
            int luotTuTinh = (isLap && "SC".Equals(caLV)) ? 2 : 1;
            CoreCols.SetValue("LuotTuTinh", index, g, luotTuTinh);
            CoreCols.SetValue("DiemCoBan1Luot", index, g, diemCoBan1Luot);
            // Tính điểm cơ bản (diemCoBan)
            double diemCoBan = 1; // Mặc định
            if (isLap)
            {
                diemCoBan = diemCoBan1Luot * luotTuTinh;
            }
            CoreCols.SetValue("DiemCoBan", index, g, diemCoBan);
            double diemThucNhan = 0;
            string trangThai = CoreCols.GetString("TrangThai", g, index);
            if (IsTrangThaiLoi(trangThai))
            {
                diemThucNhan = 0;
            }
            else
            {
                diemThucNhan = diemCoBan + CoreCols.GetInt("HeSoVatVa", g, index);
            }
            CoreCols.SetValue("DiemThucNhan", index, g, diemThucNhan);
        }

        /// <summary>
        /// Bands are inclusive at both ends. A match in any band but the last returns that band's
        /// HeSo. A match in the last band, or no match at all, falls through to the formula.
        /// Example: 95,000,000 outside the earlier bands gives (95,000,000 - 70,000,000) /
        /// 10,000,000 = 2.5, truncated to 2, so the result is the last HeSo + 2.
        /// </summary>
        public int TinhHeSoDoanhThu(double tongTien)
        {
            var arr = DicHeSo;
            for (int i = 0; i < arr.Count; i++)
            {
                if (tongTien >= arr[i].TuDoanhSo && tongTien <= arr[i].DenDoanhSo)
                {
                    if (i == arr.Count - 1)//Dòng cuối cùng
                    {
                        break;
                    }
                    return arr[i].HeSo;
                }
            }
            var dongCuoi = arr[arr.Count - 1];
            int soBan = (int)((tongTien - 70000000) / 10000000);
            return dongCuoi.HeSo + soBan;
        }

        /// <summary>
        /// A true GhiSo flag for the status in cboTrangThaiPBCV marks the row as an error, which
        /// zeroes its DiemThucNhan. An unknown status gives false.
        /// </summary>
        public bool IsTrangThaiLoi(string key)
        {
            if (!(dicTrangThai.Count > 0))
            {
                // load db
                var dt = PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiPBCV");
                foreach (DataRow row in dt.Rows)
                {

                    dicTrangThai[CoreCols.GetString("Code", row).ToUpper()] = CoreCols.GetBool("GhiSo", row, false);
                }
            }
            dicTrangThai.TryGetValue(key?.ToUpper(), out bool ok);
            return ok;

        }
    }
}
