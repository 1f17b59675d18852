/*
 * Price row keyed by ID that stores MaHang, MaDvt, MaBG and prices. Most descriptive values are
 * read through RefMaHang and RefDvt.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowGiaItem : IRow
    {
        [BsonId]
        public string ID { get; set; }
        public RowHangHoa RefMaHang { get; set; }
        public RowDvt RefDvt { get; set; }
        /// <summary>
        /// Code returns MaHang and GiaBanSi returns Gia1. Name and TenHang both return
        /// RefMaHang.TenHang_V.
        /// </summary>
        public string Code => MaHang;
        public string Name => RefMaHang?.TenHang_V;
        public string TenHang => RefMaHang?.TenHang_V;
        /// <summary>
        /// TenDVT and DVT fall back in opposite orders. With MaDvt "X" and RefDvt null, both give
        /// "X". With both set, TenDVT gives RefDvt.TenDVT while DVT gives "X".
        /// </summary>
        public string TenDVT => RefDvt?.TenDVT ?? MaDvt;
        public double GiaBanSi => Gia1;
        public string MoTa => RefMaHang?.MoTa;
        public string MaDvt { get; set; }
        public string DVT => MaDvt ?? RefDvt?.MaDVT;
        public string NhomHang => RefMaHang?.NhomHang;
        public string MaBarCode => RefMaHang?.MaHang2;
        public string MaKho => RefMaHang?.WarehouseID;
        public string MaBG { get; set; }
        public string MaHang { get; set; }
        public string MaHangPrimary { get; set; }
        public string MaDVTCW => RefMaHang?.MaDVTCW;
        /// <summary>
        /// HSQDCW returns 0 without RefMaHang, unlike the null returned by the string lookups
        /// around it.
        /// </summary>
        public double HSQDCW => RefMaHang == null ? 0 : RefMaHang.HSQDCW;
        public string DoDai => RefMaHang?.ChieuDai;
        public string DoRong => RefMaHang?.ChieuRong;
        public string MoHinhGia => RefMaHang?.MoHinhGia;
        public string CongThuc => RefMaHang?.CongThuc;
        public double Gia1 { get; set; }

        public bool Huy { get; set; }
        /// <summary>
        /// loại đơn hàng vận chuyển
        /// </summary>
        public string LoaiDHVC { get; set; }
        public double DonGiaVC { get; set; }
        public double DonGiaXN { get; set; }
        public double DonGiaTX { get; set; }
    }
}
