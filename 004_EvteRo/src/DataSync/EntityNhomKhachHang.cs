// EntityNhomKhachHang, the customer-group row that EntityKhachHang.RefNhomKH points to
// (BsonRef "entityNhomKhachHang"). Fields follow the S00T_NhomKH columns that RowNhomKhachHang
// reads.
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    /// <summary>
    /// Nhóm khách hàng
    /// </summary>
    [Serializable()]
    public class EntityNhomKhachHang : IRow
    {
        public EntityNhomKhachHang()
        {
        }

        /// <summary>
        /// Mã nhóm
        /// </summary>
        [BsonId]
        public string MaNhom { get; set; }
        /// <summary>
        /// Tên nhóm
        /// </summary>
        public string TenNhom_V { get; set; }
        public string MaNhomCha { get; set; }
        public string Note { get; set; }
        public bool Huy { get; set; }
        public DateTime NgayTao { get; set; }
        public string NguoiTao { get; set; }
    }
}
