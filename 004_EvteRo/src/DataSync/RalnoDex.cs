using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using System.Linq.Expressions;
using PrineVo;
using PrineVo.Sync;

namespace EvteRo.DataSync
{
    /// <summary>
    /// lớp dùng để sync chung cho cả webmod, pos mod vì loadform nằm ở core, lớp row nằm trong pos module
    /// <code>
    /// SELECT MaBG, TenBG_V, LoaiBG, MoTa, SuDung, Huy, MaBGMacDinh FROM S00T_DMGiaBan_Info WITH (NOLOCK)
    /// </code>
    /// </summary>
    public class SyncGiaInfo : SyncAllAdapter<RowGiaInfo>
    {
        public static new SyncGiaInfo Self => (SyncGiaInfo)BaseSyncAdapter<RowGiaInfo>.self;

        public SyncGiaInfo() : base("S00T_DMGiaBan_Info", nameof(RowGiaInfo.MaBG))
        {

        }
        /// <summary>
        /// Lấy dòng Bảng giá mặc định
        /// </summary>
        /// <param name="loaiBg"></param>
        /// <returns></returns>
        public RowGiaInfo GetBgMacDinh(LoaiBangGia loaiBg)
        {
            try
            {
                // The enum's numeric value is compared with LoaiBG, so enum values must stay
                // aligned with the stored type codes.
                var idx = (int)loaiBg;

                // The local cache is checked first, so the database is only hit when no cached
                // default exists for this type.
                var bgMd = this.Collection.FindOne(x => x.MaBGMacDinh == true && x.LoaiBG == idx);
                if (bgMd == null)
                {
                    // The database fallback also requires Huy=0. Any failure here, including no
                    // matching row, is logged and the method returns null.
                    bgMd = Db.QueryFirst<RowGiaInfo>($"select top 1 * from {this.Entity.TableName} WITH (NOLOCK) where LoaiBG={(int)loaiBg} and MaBGMacDinh=1 and Huy=0");
                    // The fetched row is stored in the cache so later calls for the same type skip
                    // the database.
                    this.Upsert(new List<RowGiaInfo> { bgMd});
                }
                return bgMd;
            }
            catch (Exception ex)
            {
                log.Error("GetBgMacDinh error: {0}", ex.Message);
                return null;
            }
        }

        public static string GetBangGiaMacDinh(LoaiBangGia loaiBangGia)
        {
            // Returns "" when there is no default price list or the lookup failed.
            return Self.GetBgMacDinh(loaiBangGia)?.MaBG ?? "";
        }

        public override IEnumerable<RowGiaInfo> GetList(SyncContext ctx)
        {
            // Only these columns are loaded; RowGiaInfo fields outside this list keep their
            // defaults in the cache.
            var sql = $@"SELECT MaBG, TenBG_V, LoaiBG, MoTa, SuDung, Huy, MaBGMacDinh FROM S00T_DMGiaBan_Info WITH (NOLOCK)";
            return Db.Query<RowGiaInfo>(sql);
        }
    }

    [Serializable]
    public class RowGiaInfo : IRow
    {
        [BsonId]
        public string MaBG { get; set; }
        public string TenBG_V { get; set; }
        public string MoTa { get; set; }
        public bool SuDung { get; set; }
        /// <summary>
        /// Xác định đây là bảng giá mặc định của loại bảng giá
        /// </summary>
        public bool MaBGMacDinh { get; set; }
        public bool Huy { get; set; }
        /// <summary>
        /// Xác định đây là bảng giá sỉ 0 hay bảng giá lẻ hay giá mua
        /// </summary>
        public int LoaiBG { get; set; }
    }
}
