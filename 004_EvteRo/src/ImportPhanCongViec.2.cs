/*
 * Imports work-assignment rows from a spreadsheet. Headers are mapped to columns first, and
 * Prepare loads a status name-to-code table. Each row needs ID1 and MaNVPhuTrach before it is
 * imported. DoUpdateRow then fills the row from the matching invoice, translates the status, and
 * resolves the assignee by name. The invoice and name lookups are cached in dictionaries for the
 * life of the importer.
 */
using TalriRo;
using PrineVo;
using PrineVo.ImportExport;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace EvteRo
{
    public class ImportPhanCongViec : ImportEntityTemplate
    {
        /// <summary>
        /// Holds the status display names mapped to their codes. Prepare fills it, and DoUpdateRow
        /// reads it.
        /// </summary>
        Dictionary<string, string> dicTrangThai = new Dictionary<string, string>();
        /// <summary>
        /// Caches assignee lookups by name, to avoid repeated queries across rows.
        /// </summary>
        Dictionary<string, DataSync.RowKhachHang> dicKhachHang = new Dictionary<string, DataSync.RowKhachHang>();
        /// <summary>
        /// Caches invoice lookups by ID2.
        /// </summary>
        Dictionary<string, DataSync.RowHoaDonSi> dicHoaDonSi = new Dictionary<string, DataSync.RowHoaDonSi>();
        public ImportPhanCongViec() : base()
        {
        }
        /// <summary>
        /// Keys are the spreadsheet header texts and values are the target column names.
        /// </summary>
        public override Dictionary<string, string> LoadColumnTexts()
        {
            return new Dictionary<string, string>()
            {
                ["Mã đơn"] = "ID2",
                ["Địa chỉ"] = "DcGiaoHang",
                ["Mã Nhân sự"] = "MaNVPhuTrach",
                ["Nhân sự"] = "TenNVPhuTrach",
                ["Vai trò"] = "LoaiCV",
                ["Ca"] = "CaLV",
                ["Lượt"] = "LuotTuTinh",
                ["HSVV"] = "HeSoVatVa",
                ["Điểm cơ bản"] = "DiemCoBan",
                ["Điểm thực nhận"] = "DiemThucNhan",
                ["Ghi chú"] = "GhiChu",
                ["Ngày thực hiện"] = "NgayThucHien",
                ["Tình trạng"] = "TrangThai",
                ["Doanh Thu"] = "TongTien",

            };
        }

        public override void Prepare()
        {
            base.Prepare();
            // If two entries share a display name, the later code overwrites the earlier one.
            var dt = PrineVo.Core.DataFuncs.SysList.GetList("cboTrangThaiPBCV");
            foreach (DataRow dr in dt.Rows)
            {
                dicTrangThai[CoreCols.GetString("Name", dr)] = CoreCols.GetString("Code", dr);
            }
        }

        /// <summary>
        /// Rows lacking either ID1 or MaNVPhuTrach are refused.
        /// </summary>
        public override bool CanImportRow(DataRow srcRow)
        {
            if (string.IsNullOrEmpty(CoreCols.GetString("ID1", srcRow)))
                return false;
            if (string.IsNullOrEmpty(CoreCols.GetString("MaNVPhuTrach", srcRow)))
                return false;
            return true;
        }

        private DataSync.RowHoaDonSi FindOne(string id2)
        {
            // A cached null does not short-circuit. An ID2 with no invoice is queried again on
            // every row that uses it.
            dicHoaDonSi.TryGetValue(id2, out var o);
            if (o != null)
                return o;

            o = Db.QueryFirstOrDefault<DataSync.RowHoaDonSi>("select ID1,NgayLap,DcGiaoHang from S04T_HOADONBAN_INFO where ID2 = @ID2", "@ID2",SqlDbType.NVarChar,id2);
            dicHoaDonSi[id2] = o;
            return o;
        }
        private DataSync.RowKhachHang FindOneNv(string tennv)
        {
            dicKhachHang.TryGetValue(tennv, out var o);
            if (o != null)
                return o;

            // If several customers share the name, only the first row returned is used.
            o = Db.QueryFirstOrDefault<DataSync.RowKhachHang>("select top 1 MaKH from S00T_KhachHang where TenKH_V = @Ten", "@Ten", SqlDbType.NVarChar, tennv);
            dicKhachHang[tennv] = o;
            return o;
        }
        public override void DoUpdateRow(DataRow row)
        {
            var id2 = CoreCols.GetString("ID2", row);
            var o = FindOne(id2);
            // Rows whose ID2 matches no invoice are left as read, with status text and date
            // strings unconverted.
            if (o == null)
                return;

            CoreCols.SetValue("ID1", row, o.ID1);
            CoreCols.SetValue("NgayChungTu", row, o.NgayLap);
            CoreCols.SetValue("DcGiaoHang", row, o.DcGiaoHang);

            var st = CoreCols.GetString("TrangThai", row);
            // An unknown status name leaves tt null, and that null is written into TrangThai.
            dicTrangThai.TryGetValue(st, out var tt);
            CoreCols.SetValue("TrangThai", row, tt);

            //find khach hang
            var makh = CoreCols.GetString("MaNVPhuTrach", row);
            // The name is looked up only when no code was supplied.
            if (string.IsNullOrEmpty(makh))
            {
                var tenkh = CoreCols.GetString("TenNVPhuTrach", row);
                var kh = FindOneNv(tenkh);
                if(kh != null)
                {
                    CoreCols.SetValue("MaNVPhuTrach", row, kh.MaKH);
                }
            }

            var ngay = CoreCols.GetString("NgayThucHien", row);
            if (!string.IsNullOrEmpty(ngay))
            {
                // DateTime.Parse uses the current culture and throws on text it cannot read.
                var dt = DateTime.Parse(ngay);
                CoreCols.SetValue("NgayThucHien", row, dt);
            }

            // Stamps the creator and creation time on every updated row.
            CoreCols.SetValue("NguoiTao", row, CurrentUser.EmpID);
            CoreCols.SetValue("NgayTao", row, DateTime.Now);

        }
    }
}
