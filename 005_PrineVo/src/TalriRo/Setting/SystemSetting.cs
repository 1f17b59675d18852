/*
 * Holds system settings, loaded by LoadConfig from conf/system.json under the current working
 * directory on first use of Instance. It also answers which feature modules are switched on, using
 * a comma-separated list of codes. A missing or empty Modules value falls back to codes 2 through
 * 128, and then every Has flag is true.
 */
using System.Collections.Generic;
using System.IO;

namespace TalriRo.Setting
{
    public class SystemSetting : ConfigLoader<SystemSetting>
    {
        private static SystemSetting _Instance;

        public static SystemSetting Instance
        {
            get
            {
                if (null != _Instance) return _Instance;

                _Instance = new SystemSetting().LoadConfig();
                return _Instance;
            }
        }

        public string Language { get; set; }
        public string Modules { get; set; }

        public SystemSetting()
        {
            ConfigFile = Path.Combine(Directory.GetCurrentDirectory(), "conf", "system.json");
        }

        public override SystemSetting Default() => new SystemSetting
        {
            Language = "v",
            Modules = "2,4,8,16,32,64,128"
        };

        private List<string> ModuleItems;

        public List<string> GetModules()
        {
            if (string.IsNullOrEmpty(Modules)) return new List<string>("2,4,8,16,32,64,128".Split(','));

            return new List<string>(Modules.Split(','));
        }

        /// <summary>
        /// The split list is cached on first use, so later changes to Modules are not seen. Entries
        /// are compared exactly, so codes must not be padded with spaces.
        /// </summary>
        public bool Contains(string key)
        {
            if (null == ModuleItems) ModuleItems = GetModules();
            return ModuleItems.Contains(key);
        }

        public bool HasBanHang => Contains("2");

        public bool HasMuaHang => Contains("4");

        public bool HasCongNo => Contains("8");

        public bool HasKho => Contains("16");

        public bool HasThuChi => Contains("32");

        public bool HasKhuyenMai => Contains("64");

        public bool HasQuanTri => Contains("128");
    }
}
