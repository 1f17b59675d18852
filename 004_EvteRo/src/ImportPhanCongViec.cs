/*
 * Imports work-assignment rows from a spreadsheet. Header texts are mapped to field names, and
 * Prepare loads a map from status name to status code. DoUpdateRow then completes each row: it
 * fills invoice data found by ID2, turns the status name into its code, resolves a missing staff
 * code by name, parses the work date, and stamps the creator. Invoice and staff lookups are cached
 * per instance. Prepare must run before DoUpdateRow, otherwise every status becomes null.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.ImportExport;
using EvteRo.DataSync;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvteRo
{
    public class ImportPhanCongViec : ImportEntityTemplate
    {

        public ImportPhanCongViec() : base()
        {

        }
        /// <summary>
        /// Maps a status display name to its code; filled in Prepare.
        /// </summary>
        Dictionary<string, string> dicTrangThai = new Dictionary<string, string>();
        /// <summary>
        /// Caches the staff lookup, keyed by the name found in the row.
        /// </summary>
        Dictionary<string, RowKhachHang> dicKhachHang = new Dictionary<string, RowKhachHang>();
        /// <summary>
        /// Caches invoice rows keyed by ID2.
        /// </summary>
        Dictionary<string, RowHoaDonSi> dicHoaDonSi = new Dictionary<string, RowHoaDonSi>();

        public override Dictionary<string, string> LoadColumnTexts()
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            // Keys are the Vietnamese column headers expected in the file; values are the target
            // field names.
            map["Mã đơn"] = "ID2";
            map["Địa chỉ"] = "DcGiaoHang";
            map["Mã Nhân sự"] = "MaNVPhuTrach";
            map["Nhân sự"] = "TenNVPhuTrach";
            map["Vai trò"] = "LoaiCV";
            map["Ca"] = "CaLV";
            map["Lượt"] = "LuotTuTinh";
            map["HSVV"] = "HeSoVatVa";
            map["Điểm cơ bản"] = "DiemCoBan";
            map["Điểm thực nhận"] = "DiemThucNhan";
            map["Ghi chú"] = "GhiChu";
            map["Ngày thực hiện"] = "NgayThucHien";
            map["Tình trạng"] = "TrangThai";
            map["Doanh Thu"] = "TongTien";
            return map;
        }

        public override void Prepare()
        {
            base.Prepare();
            DataTable data = PrineVo.Core.DataFuncs.SysList.GetList("cboTrangThaiPBCV");
            foreach (DataRow row in data.Rows)
            {
                //Key = name
                dicTrangThai[row.GetString("Name")] = row.GetString("Code");
            }
        }

        public override bool CanImportRow(DataRow srcRow)
        {
            // A row is imported only when both ID1 and the staff code are non-empty.
            return !String.IsNullOrEmpty(srcRow.GetString("ID1"))
                    && !String.IsNullOrEmpty(srcRow.GetString("MaNVPhuTrach"));
        }

        private RowHoaDonSi FindOne(string id2)
        {
            // A null result is stored, but on the next call it is treated the same as a miss, so
            // an ID2 that was not found is queried again each time.
            dicHoaDonSi.TryGetValue(id2, out var info);
            if (info != null) return info;
            info = Db.QueryFirstOrDefault<RowHoaDonSi>("select ID1,NgayLap,DcGiaoHang from S04T_HOADONBAN_INFO where ID2 = @ID2", "@ID2", SqlDbType.NVarChar, id2);
            dicHoaDonSi[id2] = info;
            return info;
        }

        private RowKhachHang FindOneNv(string tennv)
        {
            dicKhachHang.TryGetValue(tennv, out var info);
            if (info != null) return info;
            // Staff are looked up by name in the customer table; with duplicate names, TOP 1
            // without ORDER BY takes whichever matching row the server returns first.
            info = Db.QueryFirstOrDefault<RowKhachHang>("select top 1 MaKH from S00T_KhachHang where TenKH_V = @Ten", "@Ten", SqlDbType.NVarChar, tennv);
            dicKhachHang[tennv] = info;
            return info;
        }

        public override void DoUpdateRow(DataRow row)
        {
            string id2 = row.GetString("ID2");
            var info = FindOne(id2);
            // For an unknown ID2 the row is left as read, with no status translation, date parsing
            // or creator stamp.
            if (info == null)
            {
                return;
            }
            row.SetValue("ID1", info.ID1);
            row.SetValue("NgayChungTu", info.NgayLap);
            row.SetValue("DcGiaoHang", info.DcGiaoHang);

            // trang thai
            string trangThai = row.GetString("TrangThai");
            // A status name missing from the map yields null, and that null overwrites TrangThai.
            dicTrangThai.TryGetValue(trangThai, out var val);
            row.SetValue("TrangThai", val);

            // nhan su phu trach
            string maNv = row.GetString("MaNVPhuTrach");
            // The name lookup runs only when the code is empty; if the name is not found, the code
            // stays empty.
            if (String.IsNullOrEmpty(maNv))
            {
                // neu ma rong thi tim theo ten nhan su
                string tennv = row.GetString("TenNVPhuTrach");
                var info1 = FindOneNv(tennv);
                if (info1 != null)
                {
                    row.SetValue("MaNVPhuTrach", info1.MaKH);
                }
            }

            string ngayTH = row.GetString("NgayThucHien");
            if (!String.IsNullOrEmpty(ngayTH))
            {
                // DateTime.Parse uses the current culture and throws FormatException on text it
                // cannot read.
                DateTime hou = DateTime.Parse(ngayTH);
                row.SetValue("NgayThucHien", hou);
            }
            // The creator is the current employee code and the creation time is the local clock.
            row.SetValue("NguoiTao", CurrentUser.EmpID);
            row.SetValue("NgayTao", DateTime.Now);
        }
    }
}
