/*
 * Copies customer rows from S00T_KhachHang into a LiteDB collection and filters them when a grid
 * loads. GetSyncSql builds the SELECT that joins each customer to sync_S00T_KhachHang on MaKH =
 * PID, adds that row's Version, and appends the clause returned by GetSqlOffset. Upsert attaches a
 * group reference built from NhomKH to each row before writing to the collection.
 * ApplyPostGridFilters narrows loaded rows by the @LoaiKH parameter. KhachHangOption copies a
 * row's code, name, address and phone into a smaller object.
 */
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.DataSync
{
    public class SyncKhachHang : SyncAdapter<RowKhachHang>
    {
        /// <summary>
        /// Returns the inherited self instance cast to this adapter type; the cast throws if self
        /// holds a different adapter type.
        /// </summary>
        public static SyncKhachHang Self { get => (SyncKhachHang)self; }
        /// <summary>
        /// Passes the source table name and its key column to the base adapter; MaKH is also the
        /// column the sync query joins on.
        /// </summary>
        public SyncKhachHang()
           : base("S00T_KhachHang", "MaKH") { }

       

        public override string GetSyncSql(SyncContext ctx)
        {
            // The inner join keeps only customers that have a row in the sync table, and its
            // Version becomes the last selected column; the offset text is appended after the join
            // condition.
            var sqlCmd = "" +
                @"SELECT MaKH,TenKH_V,SuDung,NgayTao,DiaChi,DienThoai
,MST,Email,Fax,LoaiKH,NhomKH,MaBoPhan,MoTa,SinhNhat,ChiTieuDoanhSo,MaBG,
CheckDebtLimit,DebtLimitAmt,DebtLimitDay,OrderDeadline,MaKHTT,PmtMethodID,
IsQLBanHang,IsTaiXe,IsKH,IsNCC,IsNV,IsNVBH,MaTien,NgayHuy,UserHuy,Huy,IsNH,
SoCMND,NgayCap,NoiCap,NguoiTao ,s.Version
FROM dbo.S00T_KhachHang a INNER JOIN sync_S00T_KhachHang" +
" s on a.MaKH=s.PID " + this.GetSqlOffset(ctx);

            return sqlCmd;
        }

        /// <summary>
        /// Delegates unchanged to the base lookup.
        /// </summary>
        protected override RowKhachHang FindByKeyInDb(string id)
        {
            return base.FindByKeyInDb(id);
        }

        public override void Upsert(IEnumerable<RowKhachHang> rows)
        {
            // A row with a non-empty NhomKH gets RefNhomKH set to a new group object holding only
            // MaNhom, so the group's other fields keep their defaults. A row with a null or empty
            // NhomKH keeps whatever RefNhomKH it already had.
            var rows2 = rows.Select(item =>
                {
                    var row = item;
                    if (!string.IsNullOrEmpty(row.NhomKH))
                    {
                        row.RefNhomKH = new RowNhomKhachHang()
                        {
                            MaNhom = row.NhomKH
                        };
                    }
                    return row;
                }).ToList();

            // ToList runs the projection once, and the whole list is then passed to the
            // collection's Upsert in a single call.
            this.Database.GetCollection<RowKhachHang>().Upsert(rows2);
        }

        /// <summary>
        /// Returns true for every context, so the post-load filter is requested on each grid load.
        /// </summary>
        protected override bool RequiresPostGridFiltering(LoadGridContext ctx) => true;

        protected override IEnumerable<RowKhachHang> ApplyPostGridFilters(IEnumerable<RowKhachHang> rows, LoadGridContext ctx)
        {
            // Maps @LoaiKH to one expected flag: 1 sets isnv, 2 sets isncc and 4 sets iskh. Any
            // other value leaves all three flags false.
            var loaiKH = ctx.IntParam("@LoaiKH");
            bool isnv = false;
            bool isncc = false;
            bool iskh = false;

            if (loaiKH == 1)
            {
                isnv = true;
            }

            if (loaiKH == 2)
            {
                isncc = true;
            }

            if (loaiKH == 4)
            {
                iskh = true;
            }

            // Each flag must equal its expected value unless LoaiDoiTuong accepts LoaiKH as that
            // kind. Example: with @LoaiKH = 4, a row with IsKH true and IsNCC and IsNV false
            // passes, while a row with IsNV true passes only if IsNhanVien accepts its LoaiKH.
            return rows.Where(b =>
                (b.IsKH == iskh || LoaiDoiTuong.IsKhachHang(b.LoaiKH)) &&
                (b.IsNCC == isncc || LoaiDoiTuong.IsNhaCungCap(b.LoaiKH)) &&
                (b.IsNV == isnv || LoaiDoiTuong.IsNhanVien(b.LoaiKH)));
        }
    }

    public class KhachHangOption
    {
        public KhachHangOption()
        {

        }
        /// <summary>
        /// Copies the four display fields; x must not be null.
        /// </summary>
        public KhachHangOption(RowKhachHang x)
        {
            Code = x.MaKH;
            Name = x.TenKH_V;
            DiaChi = x.DiaChi;
            DienThoai = x.DienThoai;
        }
        public string Code { get; set; }
        public string Name { get; set; }
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
    }
}
