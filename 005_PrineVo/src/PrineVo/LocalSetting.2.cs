/*
 * Per-user preferences row that UserSetting serializes to JSON and reads from a LiteDB
 * "LocalSetting" collection during migration, keyed by User through BsonId. Property initializers
 * supply the defaults for any field absent from the stored data.
 */
using LiteDB;
using System;
using System.Collections.Generic;

namespace PrineVo
{
    [Serializable]
    public class LocalSetting : PrineVo.Sync.IRow
    {
        public LocalSetting()
        {
        }
        [BsonId]
        public string User { get; set; }
        public bool UseModernUI { get; set; } = true;
        public bool FormMainLegacy { get; set; } = false;
        /// <summary>
        /// Null lets CurrentUser.SetGlobal fall through to vi.
        /// </summary>
        public I18nLocale? CurrentLocale { get; set; }
        public string FileZalo { get; set; }
        public bool XemBCTheoNVLapPhieu { get; set; } = true;
        public string OpenAtStart { get; set; } = "lblCN2DanhMuc";
        public bool NhanThongBao { get; set; } = true;
        public string ThemeColor { get; set; }
        public string ThemeStyle { get; set; }
        public int PageSizeLocal { get; set; } = 500;
        public int PageSizeServer { get; set; } = 1000;
        
        public System.Collections.Generic.List<string> Favorites { get; set; } = new System.Collections.Generic.List<string>();
    }
}
