/*
 * Supplies two fixed name lists. GetStores gives three store names, and GetGrids gives two grid
 * names, each being one of the first two store names plus ".g".
 */
using System.Collections.Generic;

namespace EvteRo.Modules
{
    public class StoreCleanUpProcessor
    {
        /// <summary>
        /// A new list is built on each call, so changing a returned list does not affect later
        /// results.
        /// </summary>
        public List<string> GetStores()
        {
            return new List<string>
            {
                "CZ_TongHopLGCTheoCongTrinh",
                "CZ_TinhHinhThucHienLGC",
                "S10S_BaoCaoTonKho_HD"
            };
        }
        public List<string> GetGrids()
        {
            return new List<string>
            {
                "CZ_TongHopLGCTheoCongTrinh.g",
                "CZ_TinhHinhThucHienLGC.g"
            };
        }

    }
}
