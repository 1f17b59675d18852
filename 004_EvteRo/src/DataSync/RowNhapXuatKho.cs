/*
 * Defines the LiteDB row shapes for stock receipt, issue and transfer headers and for approver
 * records, plus an adapter for the approver rows. RowNhapXuatKho is filled by SyncNhapXuatKho,
 * which loads its columns from S01T_PhieuNXCKho_INFO. Its name columns such as TenKH and NVMua are
 * read through RowKhachHang references, which stay null until grid enrichment sets them.
 * SyncApprover builds its base with empty table and key names, and its sync SQL is an empty
 * string.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using NLog;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowNhapXuatKho : IRow
    {
        /// <summary>
        /// ID1 is the LiteDB document id, and SyncNhapXuatKho also names ID1 as its key column.
        /// </summary>
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string MaKH { get; set; }
        /// <summary>
        /// Null until RefKhachHang is set during grid enrichment, so rows read straight from the
        /// collection show no customer name.
        /// </summary>
        public string TenKH => RefKhachHang?.TenKH_V;
        public string TrangThaiCT { get; set; }
        public string LoaiCT { get; set; }
        public string KhoNhap { get; set; }
        public string KhoXuat { get; set; }
        public string MaDA { get; set; }
        public string MaHopDong { get; set; }
        public string MaNVLap { get; set; }
        public string NVLapPhieu => RefNVLap?.TenKH_V;
        public string Buyer { get; set; }
        public string NVMua => RefBuyer?.TenKH_V;
        public string MaNV { get; set; }
        public string NhanVien => RefNV?.TenKH_V;
        public string GhiChu { get; set; }
        public double TongTien { get; set; }
        public double TongSL { get; set; }
        /// <summary>
        /// SyncNhapXuatKho's grid filter maps 0 to NhapKho, 1 to XuatKho and 2 to ChuyenKho.
        /// </summary>
        public int LoaiNX { get; set; }
        public string MaCNBP { get; set; }
        public string MaBG { get; set; }
        public string MaXe { get; set; }
        public string TyGia { get; set; }
        public string MaTien { get; set; }
        public string MaBP { get; set; }
        public bool Huy { get; set; }
        public string ID1Ref { get; set; }
        public string ID2Ref { get; set; }
        /// <summary>
        /// These four references are plain fields that SyncNhapXuatKho.EnrichGridRows assigns by
        /// matching MaKH, MaNVLap, Buyer and MaNV against customer MaKH.
        /// </summary>
        public RowKhachHang RefKhachHang;
        public RowKhachHang RefNVLap;
        public RowKhachHang RefBuyer;
        public RowKhachHang RefNV;
        public string NguoiLienHe { get; set; }
        public string NVGiaoHang { get; set; }
        public string DcGiaoHang { get; set; }
        public DateTime NgayGiao { get; set; }
        public DateTime NgayXuatKho { get; set; }
    }

    public class SyncApprover : SyncAdapter<RowAprrover>
    {

        public SyncApprover() : base(string.Empty, string.Empty)
        { }

        public override string GetSyncSql(SyncContext ctx)
        {
            return "";
        }

    }

    [Serializable]
    public class RowAprrover : IRow
    {
        [BsonId]
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string LoaiPhieu { get; set; }
        public DateTime NgayLap { get; set; }
        public DateTime NgayHT { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
    }
}
