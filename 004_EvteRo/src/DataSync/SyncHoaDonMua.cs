/*
 * Keeps a local cache of purchase invoice headers from S03T_HoaDonMua_INFO and feeds them to a
 * grid. GetSyncSql selects an explicit column list, including the void date and user, plus Version
 * from the sync table joined on ID1 = PID. It appends the context's offset clause. EnrichGridRows
 * attaches the customer, buyer and creator objects from the customer cache.
 */
using PrineVo;
using PrineVo.Sync;
using System;
using System.Collections.Generic;

namespace EvteRo.DataSync
{
    public class SyncHoaDonMua : SyncAdapter<RowHoaDonMua>
    {
        public SyncHoaDonMua() : base("S03T_HoaDonMua_INFO", "ID1") { }
        public override string GetSyncSql(SyncContext ctx)
        {
            // Because the columns are listed by name, a column added to the table is not pulled
            // until it is added here.
            string sql = @"SELECT 
     ID1, ID2, NgayLap, NgayHT, MaNVLap, MaKH, DiaChi, DienThoai, LoaiCT, TrangThaiCT, SoHoaDon, SoSeri, NgayHoaDon, ThueSuat, 
    TienThue, TienHang, ChiPhi, TongTien, GhiChu, DonDatHang, Huy, MaKho, Buyer, ID1Ref, ID2Ref, MaCNBP, NguoiLienHe, CK,
        TienCK, TienCKMaster, MaKHTT, NgayTT, MaBG, MaXe, MaTien, TyGia, NgayHuy, UserHuy, MaHopDong, MaDA,s.Version
FROM S03T_HoaDonMua_INFO a WITH(NOLOCK) 
 INNER JOIN " + SyncTableName + " s on a.ID1=s.PID " + GetSqlOffset(ctx);
            return sql;
        }

        protected override IEnumerable<RowHoaDonMua> EnrichGridRows(IEnumerable<RowHoaDonMua> rows, LoadGridContext ctx)
        {
            // The buyer and creator codes are looked up by MaKH in the customer cache, the same
            // way as the customer code.
            return EnrichReferencesById(
                rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.Buyer, (row, reference) => row.RefBuyer = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference));
        }
    }
}
