/*
 * Imports work-assignment rows from a spreadsheet through the base import template.
 * LoadColumnTexts maps sheet headers to field names. Prepare fills a lookup table of status codes.
 * DoUpdateRow then completes each new row by looking up its invoice, status code and staff member,
 * and by parsing its execution date. Prepare must run before DoUpdateRow, because the status table
 * they share starts empty.
 */
using TalriRo;
using PrineVo.Core.DataFuncs;
using EvteRo.DataSync;
using EvteRo.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace EvteRo.Crm
{
    public class ImportPhanCongViec : ImportChungTuTemplate
    {
        /// <summary>
        /// Maps status display names from the sheet to stored status codes. Prepare fills it.
        /// </summary>
        Dictionary<string, string> dicTrangThai = new Dictionary<string, string>();
        public ImportPhanCongViec(string ID1) : base(ID1)
        {
        }

        public override Dictionary<string, string> LoadColumnTexts()
        {
            // Keys are the sheet's header texts, and values are the column names they fill.
            var ret = new Dictionary<string, string>();
            ret["Mã đơn"] = "ID2";
            ret["Địa chỉ"] = "DcGiaoHang";
            ret["Mã Nhân sự"] = "MaNVPhuTrach";
            ret["Nhân sự"] = "TenNVPhuTrach";
            ret["Vai trò"] = "LoaiCV";
            ret["Ca"] = "CaLV";
            ret["Lượt"] = "LuotTuTinh";
            ret["HSVV"] = "HeSoVatVa";
            ret["Điểm cơ bản"] = "DiemCoBan";
            ret["Điểm thực nhận"] = "DiemThucNhan";
            ret["Ghi chú"] = "GhiChu";
            ret["Ngày thực hiện"] = "NgayThucHien";
            ret["Tình trạng"] = "TrangThai";
            ret["Doanh Thu"] = "TongTien";
            return ret;
        }

        public override void Prepare()
        {
            base.Prepare();
            var dt = SysList.GetList("cboTrangThaiPBCV");
            foreach (DataRow row in dt.Rows)
            {
                // If two list rows share a Name, the later row's Code overwrites the earlier one.
                dicTrangThai[CoreCols.GetString("Name", row)] = CoreCols.GetString("Code", row);
            }
        }

        public override void DoUpdateRow(DataRow srcRow, DataRow newRow)
        {
            base.DoUpdateRow(srcRow, newRow);
            // Fill ID1
            var ID2 = CoreCols.GetString("ID2", srcRow);
            // The invoice is looked up by ID2 from the "Mã đơn" column. When found, its ID1, date and
            // delivery address overwrite the values copied from the sheet.
            var rowhd = SyncHoaDonSi.Self.Collection.FindOne(i => i.ID2 == ID2);
            if (rowhd != null)
            {
                CoreCols.SetValue("ID1", newRow, rowhd.ID1);
                CoreCols.SetValue("NgayChungTu", newRow, rowhd.NgayLap);
                CoreCols.SetValue("DcGiaoHang", newRow, rowhd.DcGiaoHang);
            }
            // Fill TrangThai
            var sTrangThai = CoreCols.GetString("TrangThai", srcRow);
            // An unknown status name leaves sTrangThaiVal null, and that null is still written to
            // TrangThai.
            dicTrangThai.TryGetValue(sTrangThai, out var sTrangThaiVal);
            CoreCols.SetValue("TrangThai", newRow, sTrangThaiVal);
            // Fill MaNVTH
            var MaNVTH = CoreCols.GetString("MaNVPhuTrach", srcRow);
            // The sheet's staff cell is compared with TenKH_V in the customer collection. On a
            // match, MaKH replaces the cell value and TenKH_V becomes the staff name.
            var rowKH = SyncKhachHang.Self.Collection.FindOne(k => k.TenKH_V == MaNVTH);
            if (rowKH != null)
            {
                CoreCols.SetValue("MaNVPhuTrach", newRow, rowKH.MaKH);
                CoreCols.SetValue("TenNVPhuTrach", newRow, rowKH.TenKH_V);
            }
            var sNgayThucHien = CoreCols.GetString("NgayThucHien", srcRow);
            if (!string.IsNullOrEmpty(sNgayThucHien))
            {
                // DateTime.Parse follows the current culture, so a text like 03/04 reads day-first
                // or month-first depending on it, and unparsable text throws FormatException.
                DateTime dtNgayThucHien = DateTime.Parse(sNgayThucHien);
                CoreCols.SetValue("NgayThucHien", newRow, dtNgayThucHien);
            }

        }
    }
}
