// Entry point of the sales-channel (omni) screens, called by OmniConfigLoader and
// OmniOrdersLoader: the settings screen lists the configured channels of sys_OmniConfig and shows
// the selected one's own settings view; the orders screen lists sys_OmniOrder and fetches new
// orders from every enabled channel.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using EvteRo.PosOmni.Haravan;
using EvteRo.PosOmni.Lazada;
using EvteRo.PosOmni.Sendo;
using EvteRo.PosOmni.Service;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.PosOmni
{
    /// <summary>
    /// Keeps no state: every method reads the database afresh, so both screens show what is stored
    /// and share nothing but the tables.
    /// </summary>
    internal static class OmniManager
    {
        /// <summary>
        /// Every stored channel, rebuilt from its JSON by its own factory. The row's ID wins over
        /// the one in the JSON.
        /// </summary>
        public static List<OmniProvider> LoadProviders()
        {
            var list = new List<OmniProvider>();
            // Ordering by ID keeps the channel list in the same order across reloads.
            DataTable tb = Db.QueryReturnTable("select ID, KenhBanHang, Data from sys_OmniConfig order by ID");
            foreach (DataRow dr in tb.Rows)
            {
                string data = Convert.ToString(dr["Data"]);
                OmniProvider provider;
                // KenhBanHang is stored as an int and cast to OmniProviderType; a value without a
                // case, or data that its factory turns into null, is skipped, and the remaining
                // rows still load.
                switch ((OmniProviderType)Convert.ToInt32(dr["KenhBanHang"]))
                {
                    case OmniProviderType.Lazada: provider = LazadaFactory.Parse(data); break;
                    case OmniProviderType.Sendo: provider = SendoFactory.Parse(data); break;
                    case OmniProviderType.Haravan: provider = HaravanFactory.Parse(data); break;
                    default: continue;
                }
                if (provider == null) continue;
                provider.ID = Convert.ToInt64(dr["ID"]);
                list.Add(provider);
            }
            return list;
        }

        public static OmniProvider NewProvider(OmniProviderType type)
        {
            switch (type)
            {
                case OmniProviderType.Lazada: return LazadaFactory.NewItem();
                case OmniProviderType.Sendo: return SendoFactory.NewItem();
                // Any type other than Lazada or Sendo gets a Haravan item.
                default: return HaravanFactory.NewItem();
            }
        }

        static string Caption(OmniProvider p)
        {
            // Example: a disabled Sendo channel named Shop gives "Sendo - Shop (tắt)"; an empty
            // name drops the " - " part.
            return p.ProviderType + (string.IsNullOrEmpty(p.Name) ? "" : " - " + p.Name) + (p.Enabled ? "" : " (tắt)");
        }

        /// <summary>
        /// Settings screen: channels on the left (with buttons to add one of each kind), the
        /// selected channel's settings view on the right.
        /// </summary>
        public static Form ShowConfig()
        {
            var frm = new Form { Text = "Cấu hình kênh bán hàng", Width = 900, Height = 560, StartPosition = FormStartPosition.CenterScreen };
            var split = new SplitContainer { Dock = DockStyle.Fill, SplitterDistance = 260 };
            var lst = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            var bar = new ToolStrip { Dock = DockStyle.Top };
            split.Panel1.Controls.Add(lst);
            // The fill control is added before the top bar so the bar docks first and the split
            // fills the space left below it.
            frm.Controls.Add(split);
            frm.Controls.Add(bar);

            var providers = new List<OmniProvider>();
            // Rebuilds providers and the list items in the same order, so list index i is
            // providers[i]. A given provider is found again by ID; otherwise the first row is
            // chosen. -1 leaves nothing selected when there are no channels or the ID is not
            // found.
            Action<OmniProvider> reload = (select) =>
            {
                // providers is refilled before the list is cleared, so any selection event raised
                // during the rebuild reads the new list.
                providers.Clear();
                providers.AddRange(LoadProviders());
                lst.Items.Clear();
                foreach (var p in providers)
                    lst.Items.Add(Caption(p));
                int index = select == null ? (providers.Count > 0 ? 0 : -1) : providers.FindIndex(p => p.ID == select.ID);
                lst.SelectedIndex = index;
            };

            lst.SelectedIndexChanged += (s, e) =>
            {
                // The old view is removed first, so an empty selection leaves the right panel
                // blank; the range check guards against an index with no provider.
                split.Panel2.Controls.Clear();
                if (lst.SelectedIndex < 0 || lst.SelectedIndex >= providers.Count) return;
                // A fresh view is built for each selection; LoadConfig is called even when the
                // view is not a Control and nothing is shown.
                var view = providers[lst.SelectedIndex].NewView();
                if (view is Control ctl)
                {
                    ctl.Dock = DockStyle.Fill;
                    split.Panel2.Controls.Add(ctl);
                }
                view.LoadConfig();
            };

            foreach (OmniProviderType type in Enum.GetValues(typeof(OmniProviderType)))
            {
                // Each button's handler captures its own kind, so each button creates a channel of
                // its own type.
                var kind = type;
                bar.Items.Add(new ToolStripButton("Thêm " + kind, null, (s, e) =>
                {
                    // The new channel is named after its kind and saved at once; reload then looks
                    // it up by p.ID to select it, and selects nothing if no stored row matches.
                    var p = NewProvider(kind);
                    p.Name = kind.ToString();
                    OmniConfig.SaveConfig(p);
                    reload(p);
                }));
            }
            bar.Items.Add(new ToolStripButton("Tải lại", null, (s, e) => reload(null)));

            // Filling on Load rather than here delays the first query until the form is shown.
            frm.Load += (s, e) => reload(null);
            return frm;
        }

        /// <summary>
        /// Orders screen: the stored channel orders, newest first; "Lấy đơn hàng" fetches from
        /// every enabled channel, one failure not stopping the others.
        /// </summary>
        public static Form ShowOrders()
        {
            var frm = new Form { Text = "Đơn hàng kênh bán hàng", Width = 1100, Height = 640, StartPosition = FormStartPosition.CenterScreen };
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells,
            };
            var bar = new ToolStrip { Dock = DockStyle.Top };
            // The grid is added before the bar for the same docking reason as in the settings
            // screen: the bar takes the top and the grid fills the rest.
            frm.Controls.Add(grid);
            frm.Controls.Add(bar);

            Action reload = () =>
            {
                // The left join keeps orders whose channel row no longer exists, with TenKenh
                // null.
                grid.DataSource = Db.QueryReturnTable(@"select o.KenhBanHang, c.Name as TenKenh, o.MaOrder, o.TenOrder, o.NgayTao, o.NgaySua,
    o.TenKH, o.TrangThai, o.ThanhToan, o.TienCOD, o.TongTien
from sys_OmniOrder o left join sys_OmniConfig c on c.ID = o.OmniConfigID
order by o.NgayTao desc");
            };

            bar.Items.Add(new ToolStripButton("Lấy đơn hàng", null, (s, e) =>
            {
                var errors = new List<string>();
                // Channels are reloaded on each click, so a channel enabled or changed in the
                // settings screen takes part without reopening this form.
                foreach (var p in LoadProviders())
                {
                    if (!p.Enabled) continue;
                    // Each channel's fetch is isolated: an exception is recorded with the
                    // channel's caption and the loop moves on to the next channel.
                    try
                    {
                        p.FetchOrders();
                    }
                    catch (Exception ex)
                    {
                        errors.Add(Caption(p) + ": " + ex.Message);
                    }
                }
                // The grid reloads even when some channels failed, so orders from the others show;
                // the failures then appear together in one warning, one per line.
                reload();
                if (errors.Count > 0)
                    Msg.Warning(string.Join("\r\n", errors));
            }));
            bar.Items.Add(new ToolStripButton("Tải lại", null, (s, e) => reload()));

            frm.Load += (s, e) => reload();
            return frm;
        }
    }
}
