/*
 * Adds five filter fields to ReportRequest, with empty-string defaults for the four codes and zero
 * for Type.
 */
using RenneNia.Events;
using System;

namespace RenneNia.BanHang
{
    public class BanHangRequest : ReportRequest
    {
        public string MaKhachHang = "";
        public string MaKho = "";
        public string MaHang = "";
        public string MaNhomKhachHang = "";
        public int Type = 0;
    }
}
