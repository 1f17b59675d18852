// PosLookup: default price list and default warehouse of a POS document row, used by the Lookup
// classes and Pos_GiaCong forms, forwarding to the classes that hold the data
// (EvteRo.DataSync.SyncGiaInfo, EvteRo.Lookup.Handlers.LookupKho).
using System.Data;
using PrineVo;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;

namespace EvteRo
{
    public static class PosLookup
    {
        /// <summary>
        /// The price list marked default for the type (wholesale when none is given).
        /// </summary>
        public static string GetBangGiaMacDinh(LoaiBangGia loaiBangGia = LoaiBangGia.BGSi) => SyncGiaInfo.GetBangGiaMacDinh(loaiBangGia);

        /// <summary>
        /// Fills the row's warehouse: the item's own warehouse, else the header combo's, else the
        /// synced default.
        /// </summary>
        public static void SetMaKho(IGridData g, string maBienThe, SydaraComboBox cbo = null) => LookupKho.SetMaKho(g, maBienThe, cbo);
        public static void SetMaKho(DataRow dr, string maBienThe, SydaraComboBox cbo = null) => LookupKho.SetMaKho(dr, maBienThe, cbo);
    }
}
