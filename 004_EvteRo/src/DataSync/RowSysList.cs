/*
 * RowDonHangBan and RowHoaDonSi hold a row of this type in RefSysList. There, MaMau becomes
 * TrangThaiCTColor and ListName becomes TenTrangThai.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowSysList : IRow
    {
        [BsonId]
        public string ID { get; set; }
        public string ListType { get; set; }
        public string ListCode { get; set; }
        public string ListName { get; set; }
        public bool MultiSelect { get; set; }
        public string Note { get; set; }
        public int SapXep { get; set; }
        public string MaMau { get; set; }
        public bool GhiSo { get; set; }
        public string Nhom { get; set; }
    }
}
