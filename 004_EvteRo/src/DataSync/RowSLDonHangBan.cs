/*
 * Defines three LiteDB row types: a per-line quantity summary that RowItemDonHangBan reads through
 * RefSLDHB, a code/name pair, and a goods-to-unit conversion row.
 */
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using static TalriRo.Cols;
namespace EvteRo.DataSync {
    /// <summary>
    /// Quantities come in three units (SoLuong, CW and M2), each repeated for the remaining (CL),
    /// HDB, DHM and HDM totals; HDM has no M2 member.
    /// </summary>
    [Serializable]
    public class RowSLDonHangBan : IRow {
        [BsonId]
        public long ID { get; set; }
        public string ID1 { get; set; }
        public string MaBienThe { get; set; }
        public double SoLuong { get; set; }
        public double SoLuongCW { get; set; }
        public double SoLuongM2 { get; set; }
        public double SoLuongCL { get; set; }
        public double SoLuongCWCL { get; set; }
        public double SoLuongM2CL { get; set; }
        public double SoLuongHDB { get; set; }
        public double SoLuongCWHDB { get; set; }
        public double SoLuongM2HDB { get; set; }
        public double SoLuongDHM { get; set; }
        public double SoLuongCWDHM { get; set; }
        public double SoLuongM2DHM { get; set; }
        public double SoLuongHDM { get; set; }
        public double SoLuongCWHDM { get; set; }

    }

    [Serializable]
    public class RowCodeName : IRow {
        /// <summary>
        /// The Code string itself is the document key, so each code maps to one document.
        /// </summary>
        [BsonId]
        public string Code { get; set; }
        public string Name { get; set; }
    }


    [Serializable]
    public class RowHangHoaDVT : IRow {
        /// <summary>
        /// HeSoQD is the conversion factor of MaDVT for the goods and variant, and CoBan, Ban and
        /// Mua flag the unit's uses.
        /// </summary>
        [BsonId]
        public int ID { get; set; }
        public string MaHang { get; set; }
        public string MaBienThe { get; set; }
        public string MaDVT { get; set; }
        public string DienGiai { get; set; }
        public double HeSoQD { get; set; }
        public bool CoBan { get; set; }
        public bool Ban { get; set; }
        public bool Mua { get; set; }
    }
}
