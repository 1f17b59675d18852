using LiteDB;
using System;
using System.Collections.Generic;
using PrineVo.Sync;

namespace PrineVo
{
    /// <summary>
    /// Stored as JSON in the settings file and read from legacy LiteDB collections. Renaming a
    /// property loses its stored value on the next load.
    /// </summary>
    [Serializable]
    public class LocalSetting : IRow
    {
        public const int DefaultMaxLocalRows = 500000;
        public const int MinMaxLocalRows = 1000;
        public const int MaxMaxLocalRows = 1000000;

        /// <summary>
        /// Document id in the legacy LiteDB collection. SaveConfig overwrites it with the signed-in
        /// user whenever one is set.
        /// </summary>
        [BsonId]
        public string User { get; set; }
        public bool FormMainLegacy { get; set; }
        public bool BanLeHienHangHoa { get; set; }   //bán lẻ hiển thị hình hàng hóa
        public I18nLocale? CurrentLocale { get; set; }
        /// <summary>
        /// An explicit null in the file replaces this default, so LoadSetting restores an empty
        /// list.
        /// </summary>
        public List<string> Favorites { get; set; } = new List<string>();

        public bool UseBanLeV2 { get; set; } = true;
        public bool UseHDBanSiV2 { get; set; } = true;
        public bool BanLeHienHinhHang { get; set; } = true;//hiển thị hình trong form bán lẻ
        public bool XemBCTheoNVLapPhieu { get; set; } = true;
        public bool NhanThongBao { get; set; } = true;
        /// <summary>Menu opened when the program starts.</summary>
        public string OpenAtStart { get; set; } = "lblCN2DanhMuc";
        /// <summary>Global local-cache row limit; see <see cref="GetMaxLocalRows"/>.</summary>
        public int MaxLocalRows { get; set; } = DefaultMaxLocalRows;
        public int PageSizeServer { get; set; } = 1000;
        public string FileZalo { get; set; }

        /// <summary>
        /// Clamps to 1000..1000000, and zero or negative means the default. Example: 200 gives 1000
        /// and 2000000 gives 1000000.
        /// </summary>
        public int GetMaxLocalRows()
        {
            if (MaxLocalRows <= 0)
                return DefaultMaxLocalRows;
            return Math.Max(MinMaxLocalRows, Math.Min(MaxLocalRows, MaxMaxLocalRows));
        }
        //Bảng kê
        public string BangKeSortAsc { get; set; } //Sắp xếp theo tăng dần []
        public bool BangKeXemTruoc { get; set; }//Mở form xem trước khi in

        public string ThemeColor { get; set; }
        public string ThemeStyle { get; set; }
        public string CultureInfo { get; set; }

        //Remember Me
        public bool NhoMK { get; set; }
        public string UserLocal { get; set; }
        public string PassLocal { get; set; }

        /// <summary>
        /// True once migration from legacy Setting.xml has been attempted. Login prefs no longer read/write XML.
        /// </summary>
        public bool LegacyLoginMigrated { get; set; }

        public string GridRowDensity { get; set; }
        public int GridRowHeight { get; set; }
        /// <summary>
        /// Null means the user never chose, so the first SetShowFlatGridQuickFilter call always
        /// writes.
        /// </summary>
        public bool? ShowFlatGridQuickFilter { get; set; }
        public string GridStyleMode { get; set; }
        public string ExportItemFolder { get; set; }

        /// <summary>
        /// Per-user frozen column count per grid control name.
        /// </summary>
        public Dictionary<string, int> GridFixedCols { get; set; } = new Dictionary<string, int>();
    }
}
