/*
 * Item row keyed by MaHang. It reads its unit name, group name and three prices through RefDvt,
 * RefNhom and three RowGiaItem references.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowHangHoa : IRow
    {
        [BsonId]
        public string MaHang { get; set; }
        public string MaHang2 { get; set; }
        public string TenHang_V { get; set; }
        public string DVT { get; set; }
        public RowNhomHang RefNhom { get; set; }
        public RowDvt RefDvt { get; set; }
        public string TenDVT => RefDvt?.TenDVT;
        public string NhomHang { get; set; }
        public string TenNhomHang => RefNhom?.TenNhom;
        /// <summary>
        /// RowGiaItem points back to this type through RefMaHang, so item and price objects can
        /// reference each other. GiaSi, GiaLe and GiaMua each return Gia1 of their own RowGiaItem,
        /// or 0 when it is unset, so a missing price reads the same as a price of 0.
        /// </summary>
        public RowGiaItem RefGiaSi { get; set; }
        public double GiaSi => RefGiaSi == null ? 0 : RefGiaSi.Gia1;
        public RowGiaItem RefGiaLe { get; set; }
        public double GiaLe => RefGiaLe == null ? 0 : RefGiaLe.Gia1;
        public RowGiaItem RefGiaMua { get; set; }
        public double GiaMua => RefGiaMua == null ? 0 : RefGiaMua.Gia1;
        public int LoaiHH { get; set; }
        public int SuDung { get; set; }
        public string MoTa { get; set; }
        public string WarehouseID { get; set; }
        public string MaDVTCW { get; set; }
        public double HSQDCW { get; set; }
        public string ChieuDai { get; set; }
        public string ChieuRong { get; set; }
        public string MoHinhGia { get; set; }
        public string CongThuc { get; set; }
        public double SLTonToiDa { get; set; }
        public double SLTonToiThieu { get; set; }
    }
}
