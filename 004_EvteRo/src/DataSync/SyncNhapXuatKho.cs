/*
 * Syncs stock receipt, issue and transfer headers from S01T_PhieuNXCKho_INFO into RowNhapXuatKho,
 * keyed by ID1. At grid load, the @Type parameter first selects a LoaiNX value. An optional @MaKho
 * then limits rows to the destination warehouse, the source warehouse, or either one. After
 * filtering, the creator, buyer, staff and customer names are attached by matching their codes
 * against the customer collection.
 */
using TalriRo;
using LiteDB;
using System.Collections.Generic;



namespace EvteRo.DataSync
{

    public class SyncNhapXuatKho : PrineVo.Sync.SyncAdapter<RowNhapXuatKho>
    {
        public SyncNhapXuatKho() : base("S01T_PhieuNXCKho_INFO", "ID1") { }

        public override string GetSyncSql(PrineVo.Sync.SyncContext ctx)
        {
            // Columns are listed explicitly, and ID1 joins to s.PID without a cast.
            var sqlCmd = "" +
            @"SELECT ID1, ID2, NgayLap, NgayHT, MaNV, MaKH, LoaiCT, TrangThaiCT
, KhoNhap, KhoXuat, GhiChu, TongTien, TongSL, LoaiNX, Huy
,KhoaSo,ID1Ref, ID2Ref, MaCNBP, MaNVLap, MaDA, MaHopDong
,NguoiLienHe, NVGiaoHang, NgayGiao, NgayXuatKho, 
DcGiaoHang, MaBG, MaXe, TyGia, MaTien,MaBP,s.Version
FROM S01T_PhieuNXCKho_INFO a WITH(NOLOCK) " +
@$"INNER JOIN {SyncTableName} s on a.ID1=s.PID " 
+ GetSqlOffset(ctx);

            return sqlCmd;
        }

        
        protected override ILiteQueryable<RowNhapXuatKho> ApplyCustomGridFilters(ILiteQueryable<RowNhapXuatKho> query, PrineVo.Sync.LoadGridContext ctx)
        {
            // A type other than the three listed leaves loaiNX at 0, so it lists the same rows as
            // NhapKho.
            PosBKMasterType type = ctx.Param<PosBKMasterType>("@Type");

            int loaiNX = 0;
            if (PosBKMasterType.NhapKho == type)
            {
                loaiNX = 0;
            }
            else if (PosBKMasterType.XuatKho == type)
            {
                loaiNX = 1;
            }
            else if (PosBKMasterType.ChuyenKho == type)
            {
                loaiNX = 2;
            }
            query = query.Where(x => x.LoaiNX == loaiNX);

            // With no warehouse given, only the LoaiNX filter applies.
            var maKho = ctx.Param("@MaKho").ToText("");
            if (string.IsNullOrEmpty(maKho))
                return query;

            // Receipts match the destination warehouse and issues the source. Transfers and any
            // other type match either side, so for ChuyenKho a warehouse code of K1 finds
            // transfers both into and out of K1.
            if (PosBKMasterType.NhapKho == type)
                return query.Where(x => x.KhoNhap == maKho);
            else if (PosBKMasterType.XuatKho == type)
                return query.Where(x => x.KhoXuat == maKho);

            return query.Where(x => x.KhoNhap == maKho || x.KhoXuat == maKho);
        }

        protected override IEnumerable<RowNhapXuatKho> EnrichGridRows(IEnumerable<RowNhapXuatKho> rows, PrineVo.Sync.LoadGridContext ctx)
        {
            // All four references resolve against customer MaKH, and a code with no match leaves
            // its reference null.
            return EnrichReferencesById(rows,
                SyncKhachHang.Self.Collection,
                reference => reference.MaKH,
                Reference<RowKhachHang>(row => row.MaKH, (row, reference) => row.RefKhachHang = reference),
                Reference<RowKhachHang>(row => row.Buyer, (row, reference) => row.RefBuyer = reference),
                Reference<RowKhachHang>(row => row.MaNV, (row, reference) => row.RefNV = reference),
                Reference<RowKhachHang>(row => row.MaNVLap, (row, reference) => row.RefNVLap = reference));
        }
    }
}
