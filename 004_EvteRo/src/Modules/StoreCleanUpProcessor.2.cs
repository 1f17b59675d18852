/*
 * Lists the store names and saved grid names to clean up. Each call builds a new list, and each
 * grid name is a store name with a .g suffix; two of the three stores have grid entries.
 */
using System.Collections.Generic;

namespace EvteRo.Modules
{
    /// <summary>
    /// Danh sách _store,grid cần clean up.
    /// </summary>
    public class StoreCleanUpProcessor
    {
        public List<string> GetStores()
        {
            return new List<string>
            {
                "CZ_TongHopLGCTheoCongTrinh"
                ,"CZ_TinhHinhThucHienLGC"
                ,"S10S_BaoCaoTonKho_HD"
            };
        }
        public List<string> GetGrids()
        {
            return new List<string> {
                    "CZ_TongHopLGCTheoCongTrinh.g"
                   ,"CZ_TinhHinhThucHienLGC.g"
                };
        }
    }
}
