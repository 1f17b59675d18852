/*
 * Scores work-assignment rows of CRM_PhanBoCongViec for one voucher. Revenue bands are loaded once
 * from S00T_DMChung. Job-type and status flags are loaded lazily from system lists and keyed by
 * upper-cased code. A row's revenue picks a coefficient; base points are 5 or 20 times that
 * coefficient, split over the voucher's total installation turns. Installing roles earn per-turn
 * points times their turns, other roles earn 1, and error statuses earn 0. TinhDiemAll scores
 * stored DataRows and writes them back; the two grid overloads score grid rows in place.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using EvteRo.Crm;
using System;
using System.Collections.Generic;
using System.Data;


namespace EvteRo
{
    public class PhanCongVienEntity : FormChungTuEntity
    {
        /// <summary>
        /// Defaults to "LAP"; IsLoaiCVLap overwrites it on first load with the code of the last
        /// list row flagged GhiSo.
        /// </summary>
        public string LoaiCVLap { get; set; } = "LAP";
        /// <summary>
        /// Upper-cased status code → true when GhiSo marks the status as an error.
        /// </summary>
        private Dictionary<string, bool> dicTrangThai = new Dictionary<string, bool>();
        /// <summary>
        /// Upper-cased job-type code → true when GhiSo marks the role as installing.
        /// </summary>
        private Dictionary<string, bool> dicLoaiCV = new Dictionary<string, bool>();
        private readonly object lockObj = new object();
        private List<HeSoItem> _dicHeSo = new List<HeSoItem>();
        /// <summary>
        /// Double-checked locking loads the bands once, ordered by TuDoanhSo; if the query returns
        /// no rows, Count stays 0 and every access queries again.
        /// </summary>
        public List<HeSoItem> DicHeSo
        {
            get
            {
                if (_dicHeSo.Count == 0)
                {
                    lock (lockObj)
                    {
                        if (_dicHeSo.Count == 0)
                        {
                            _dicHeSo = Db.Query<HeSoItem>("select TuDoanhSo, DenDoanhSo, HeSo from S00T_DMChung where PhanLoai='HSDoanhThu' and Huy=0 order by TuDoanhSo");
                        }
                    } // end lock
                }
                return _dicHeSo;
            }
        }

        public PhanCongVienEntity(string id1, bool copy)
        {
            this.ID1 = id1;
            this.IsCopy = copy;
            this.ID2ByCreateDate = true;
            // Add when there is no ID1 or this is a copy (the copy loads from ID1 as a new
            // voucher); an existing ID1 that is not copied opens for Edit.
            this.Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Add : Status_Form.Edit;
            HasLangParam = false;
            // Header info is loaded with the wholesale-invoice procedure, while items come from
            // CRM_PhanBoCongViec below.
            this.SqlGetInfo = "S04S_GetHoaDonBanSiInfo";
            LoadItemAction = () =>
            {
                this.dtItem = Db.FetchTable("select * from CRM_PhanBoCongViec where ID1=@ID1",
                                             "@ID1", SqlDbType.NVarChar, ID1);
            };
        }

        /// <summary>
        /// The body is empty and base is not called, so no base pre-save step runs for this entity.
        /// </summary>
        protected override void PreSave(DbExecutor db)
        {

        }

        /// <summary>
        /// The empty override means no save audit is written for this entity.
        /// </summary>
        protected override void OnSaveAudit()
        {
        }

        public int TinhTongLuotLap(string id1)
        {
            // Only rows with the literal LoaiCV 'LAP' are summed, not the LoaiCVLap property; a
            // null result gives 0.
            string sql = @"select sum(LuotTuTinh) as tong from CRM_PhanBoCongViec where ID1=@ID1 and LoaiCV = 'LAP'";
            var ret = Db.QueryScalar<object>(sql, "@ID1", SqlDbType.NVarChar, id1);
            return ret != null ? ret.ToInt(0) : 0;
        }

        public void TinhDiemAll()
        {
            // Rows are re-read from the database, scored in memory, then saved in one
            // QueryUpdateTable call.
            var data = Db.FetchTable("select * from CRM_PhanBoCongViec where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            if (data.Rows.Count <= 0) return;
            // The total is read before any row is rescored, so it sums the LuotTuTinh values
            // already stored, not the ones computed below.
            int tongLuotLap = TinhTongLuotLap(data.Rows[0].GetString("ID1"));
            foreach (DataRow row in data.Rows)
            {
                TinhDiemRow(tongLuotLap, ID1, row);
            }
            Db.QueryUpdateTable("select * from CRM_PhanBoCongViec", data);
        }

        public bool IsLoaiCVLap(string loaiCV)
        {
            // The job-type list is loaded on the first call only; lookups ignore case, and an
            // unknown code returns false.
            if (dicLoaiCV.Count == 0)
            {
                DataTable dt = PrineVo.Core.DataFuncs.SysList.GetValueList("cboLoaiCV");
                foreach (DataRow row in dt.Rows)
                {
                    dicLoaiCV[row.GetString("Code").ToUpper()] = row.GetBool("GhiSo");
                    if (row.GetBool("GhiSo"))
                    {
                        this.LoaiCVLap = row.GetString("Code");
                    }
                }
            }
            dicLoaiCV.TryGetValue(loaiCV.ToUpper(), out var value);
            return value;
        }

        public void TinhDiemRow(int tongLuotLap, string ID1, DataRow row)
        {
            string caLV = row.GetString("CaLV");
            string loaiCV = row.GetString("LoaiCV");
            bool isLoaiCVLap = IsLoaiCVLap(loaiCV);
            // An installing role on shift "SC" counts 2 turns, compared case-sensitively; every
            // other row counts 1.
            int luotTuTinh = isLoaiCVLap && "SC".Equals(caLV) ? 2 : 1;
            row.SetValue("LuotTuTinh", luotTuTinh);

            // he so doanh thu
            double tongTien = row.GetDouble("TongTien");
            // tinh he so
            int heSoDoanhThu = TinhHeSoDoanhThu(tongTien);

            // For example, coefficient 3 gives 15 for "DoSX", compared case-insensitively, and 60
            // for any other job type.
            int noiDiemLap = GetHeSoNoiDiem(loaiCV) * heSoDoanhThu;
            row.SetValue("TongLuotLap", tongLuotLap);
            row.SetValue("HeSoDoanhThu", heSoDoanhThu);
            row.SetValue("NoiDiemLap", noiDiemLap);

            // TinhDiem 1 Luot = Tong Diem / luot
            // DiemCoBan1Luot = NoiDiemLap / TongLuotLap
            double diemCoBan1Luot = tongLuotLap > 0 ? Math.Round((double)noiDiemLap / (double)tongLuotLap, 2) : 0;
            row.SetValue("DiemCoBan1Luot", diemCoBan1Luot);

            // DiemCoBan = DiemCoBan1Luot  (vai tro lap) hoac 1 (vai tro khac)
            double diemCoBan = 1;
            if (isLoaiCVLap)
            {
                // An installing row on shift SC with 15.00 per turn gets 30.00.
                diemCoBan = diemCoBan1Luot * luotTuTinh;
            }
            row.SetValue("DiemCoBan", diemCoBan);

            double DiemThucNhan = 0;
            // Truong hop thu mang, khong giao, sai lenh...
            string trangThai = row.GetString("TrangThai");
            // An error status gives 0, whatever HeSoVatVa holds.
            if (IsTrangThaiLoi(trangThai))
            {
                DiemThucNhan = 0;
            }
            else
            {
                // diem vat va
                DiemThucNhan = diemCoBan + row.GetInt("HeSoVatVa", 0);
            }
            row.SetValue("DiemThucNhan", DiemThucNhan);
        }

        // mac dinh = 20, lap dat = 5
        private int GetHeSoNoiDiem(string loaiCv)
        {
            if ("DoSX".Equals(loaiCv, StringComparison.OrdinalIgnoreCase))
            {
                return 5;
            }
            return 20;
        }

        /// <summary>
        /// Computes the coefficient, the base points and the per-turn value, writes them to the
        /// grid row at index, then passes the per-turn value to the overload below.
        /// </summary>
        public void TinhDiemRow(IGridData g, int tongLuotLap, string ID1, int index)
        {
            double tongTien = g.GetDouble("TongTien", index);
            string loaiCV = g.GetString("LoaiCV", index);

            // tinh he so
            int heSoDoanhThu = TinhHeSoDoanhThu(tongTien);

            int noiDiemLap = GetHeSoNoiDiem(loaiCV) * heSoDoanhThu;

            g.SetValue("TongLuotLap", index, tongLuotLap);
            g.SetValue("HeSoDoanhThu", index, heSoDoanhThu);
            g.SetValue("NoiDiemLap", index, noiDiemLap);

            // TinhDiem 1 Luot = Tong Diem / luot
            // DiemCoBan1Luot = NoiDiemLap / TongLuotLap
            double diemCoBan1Luot = tongLuotLap > 0 ? Math.Round((double)noiDiemLap / (double)tongLuotLap, 2) : 0;

            TinhDiemRow(g, tongLuotLap, diemCoBan1Luot, ID1, index);
        }

        /// <summary>
        /// Accepts a precomputed per-turn value, so a caller can apply one value to several grid
        /// rows without recomputing the revenue band.
        /// </summary>
        public void TinhDiemRow(IGridData g, int tongLuotLap, double diemCoBan1Luot, string ID1, int index)
        {
            string caLV = g.GetString("CaLV", index);
            string loaiCV = g.GetString("LoaiCV", index);
            bool isLoaiCVLap = IsLoaiCVLap(loaiCV);
            int luotTuTinh = isLoaiCVLap && "SC".Equals(caLV) ? 2 : 1;

            g.SetValue("LuotTuTinh", index, luotTuTinh);
            g.SetValue("DiemCoBan1Luot", index, diemCoBan1Luot);

            // DiemCoBan = DiemCoBan1Luot  (vai tro lap) hoac 1 (vai tro khac)
            double diemCoBan = 1;
            if (isLoaiCVLap)
            {
                diemCoBan = diemCoBan1Luot * luotTuTinh;
            }

            g.SetValue("DiemCoBan", index, diemCoBan);

            double DiemThucNhan = 0;
            // Truong hop thu mang, khong giao, sai lenh...
            string trangThai = g.GetString("TrangThai", index);
            if (IsTrangThaiLoi(trangThai))
            {
                DiemThucNhan = 0;
            }
            else
            {
                // diem vat va
                DiemThucNhan = diemCoBan + g.GetInt("HeSoVatVa", index);
            }
            g.SetValue("DiemThucNhan", index, DiemThucNhan);
        }

        public int TinhHeSoDoanhThu(double tongTien)
        {
            var list = this.DicHeSo; ;

            for (int i = 0; i < list.Count; i++)
            {
                // Bands are checked in order with inclusive bounds, so a boundary shared by two
                // bands goes to the earlier one; the last band is never matched by range.
                if (tongTien >= list[i].TuDoanhSo && tongTien <= list[i].DenDoanhSo && i != list.Count - 1)
                {
                    return list[i].HeSo;
                }
            }
            // Any amount outside the earlier bands falls through to here, and an empty band list
            // makes this index throw ArgumentOutOfRangeException.
            var last = list[list.Count - 1];
            // The int cast truncates toward zero: 95,000,000 gives 2 (added to the last band's
            // HeSo), 65,000,000 gives 0, and 50,000,000 gives -2.
            int heSo = (int)((tongTien - 70000000) / 10000000);
            return last.HeSo + heSo;
        }

        // giao khong dung, mang khong dung...
        public bool IsTrangThaiLoi(string key)
        {
            // The status list is loaded on the first call only; an unknown code returns false and
            // is not treated as an error.
            if (dicTrangThai.Count == 0)
            {
                DataTable dt = PrineVo.Core.DataFuncs.SysList.GetValueList("cboTrangThaiPBCV");
                foreach (DataRow row in dt.Rows)
                {
                    dicTrangThai[row.GetString("Code").ToUpper()] = row.GetBool("GhiSo");
                }
            }
            dicTrangThai.TryGetValue(key?.ToUpper(), out var value);
            return value;
        }
    }
}
