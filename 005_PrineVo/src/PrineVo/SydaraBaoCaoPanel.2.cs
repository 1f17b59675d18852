/*
 * Report screen with two panes. Load fills the left pane with one button per report module.
 * Clicking a button marks it as selected and rebuilds the right pane with one tile per enabled
 * menu of that module. The first size change after Load clicks the first module button, so tiles
 * appear without any user input. Each tile's icon comes from keywords in its title or from its
 * position, and clicking the tile opens its menu.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Controls;
using PrineVo.Menus;
using MetroFramework.Controls;
using System.Data.Common;

namespace PrineVo
{
    public partial class SydaraBaoCaoPanel : SydaraPanel, IModuleScreen
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Stays null until a module button is clicked. SizeChanged uses the null to trigger the
        /// first automatic selection.
        /// </summary>
        Control activeBtn;
        /// <summary>
        /// Keywords are checked in order on the lowercased title, and the first match wins. "Tổng
        /// hợp chi tiết" gives FileInvoice because "chi tiết" is tested first. With no match, the
        /// icon rotates by index: index 5 gives 5 % 4 = 1, so FileAlt.
        /// </summary>
        FontAwesome.Sharp.IconChar GetReportIcon(string text, int index)
        {
            string t = text.ToLower();
            if (t.Contains("chi tiết") || t.Contains("ct")) return FontAwesome.Sharp.IconChar.FileInvoice;
            if (t.Contains("tổng hợp") || t.Contains("th")) return FontAwesome.Sharp.IconChar.FileInvoiceDollar;
            if (t.Contains("lãi lỗ") || t.Contains("phân tích")) return FontAwesome.Sharp.IconChar.ChartPie;
            if (t.Contains("doanh số") || t.Contains("doanh thu")) return FontAwesome.Sharp.IconChar.ChartLine;
            switch (index % 4)
            {
                case 0: return FontAwesome.Sharp.IconChar.FileContract;
                case 1: return FontAwesome.Sharp.IconChar.FileAlt;
                case 2: return FontAwesome.Sharp.IconChar.BarChart;
                default: return FontAwesome.Sharp.IconChar.ChartColumn;
            }
        }
        public ContextMenuStrip TileContextMenu { get; set; }
        public SydaraBaoCaoPanel()
        {
            InitializeComponent();
            BackColor = Color.FromArgb(244, 247, 250);
        }
        public void ReloadMenus()
        {
        }

        Control BuildLeftButton(ModuleType mod, string text)
        {
            var btn = new ModernListButton();
            btn.Location = new System.Drawing.Point(3, 3);
            btn.Name = "btn_" + mod.ToString();
            // Width follows the left pane, less 8 for its padding and margins.
            btn.Size = new System.Drawing.Size(flpLeftModules.Width - 8, 44);
            btn.Text = text;
            btn.ShowChevron = false;
            btn.Cursor = Cursors.Hand;
            btn.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
            switch (mod)
            {
                case ModuleType.lblCN5BanHang:
                    btn.IconChar = FontAwesome.Sharp.IconChar.CartShopping;
                    break;
                case ModuleType.lblCN6MuaHang:
                    btn.IconChar = FontAwesome.Sharp.IconChar.BagShopping;
                    break;
                case ModuleType.lblCN7Kho:
                    btn.IconChar = FontAwesome.Sharp.IconChar.Warehouse;
                    break;
                case ModuleType.lblCN8QuanTri:
                    btn.IconChar = FontAwesome.Sharp.IconChar.ChartLine;
                    break;
                default:
                    btn.IconChar = FontAwesome.Sharp.IconChar.Folder;
                    break;
            }
            return btn;
        }
        /// <summary>
        /// Only ModernListButton children are toggled. The clicked one is selected and all others
        /// are cleared.
        /// </summary>
        void RefreshLeftButtons(Control active)
        {
            foreach (Control c in flpLeftModules.Controls)
            {
                if (c is ModernListButton btn)
                {
                    btn.IsSelected = (btn == active);
                }
            }
        }
        private void SydaraBaoCaoPanel_Load(object sender, EventArgs e)
        {
            Dictionary<ModuleType, string> bcen = new Dictionary<ModuleType, string>
            {
                
                { ModuleType.lblCN5BanHang,  "Báo cáo Bán hàng"},
                { ModuleType.lblCN6MuaHang,  "Báo cáo Mua hàng"},
                { ModuleType.lblCN7Kho,  "Báo cáo Tồn kho"},
                { ModuleType.lblCN8QuanTri,  "Báo cáo Phân tích"},

            };

            foreach (var act in bcen)
            {
                Control btn = BuildLeftButton(act.Key, act.Value);
                // Each lambda captures its own btn and act, so every button loads its own module.
                btn.Click += (ss, ee) =>
                {
                    activeBtn = btn;
                    RefreshLeftButtons(activeBtn);
                    LoadScreenItem(act.Key);
                };
                flpLeftModules.Controls.Add(btn);
            }
        }

        void LoadScreenItem(ModuleType ModuleType)
        {
            ModuleItem mod = ModuleRegistry.Module(ModuleType);
            // An unregistered module leaves the current tiles in place.
            if (mod == null) return;

            // Disposing a control removes it from the panel, so the loop always takes index 0
            // until the panel is empty.
            try
            {
                while (flpRightTiles.Controls.Count > 0) flpRightTiles.Controls[0].Dispose();

                List<MenuInfo> menu;
                // The analysis module shows its active bottom-position menus from the registry
                // instead of the module's right menus.
                if (ModuleType == ModuleType.lblCN8QuanTri)
                {
                    menu = ModuleRegistry.SelectActiveMenus(ModuleType, MenuItemPosition.Bottom);

                }
                else
                {
                    menu = mod.GetRightMenus();
                }


                int index = 0;
                // Disabled menus are skipped, and index counts only the tiles actually added, so
                // the fallback icons rotate over the visible tiles.
                foreach (MenuInfo menuitem in menu.Where(m => m.Enabled))
                {
                    var btn = new ModernCardButton();
                    btn.Text = menuitem.Title;
                    btn.Name = menuitem.Name;
                    btn.IconChar = GetReportIcon(menuitem.Title, index);
                    btn.IconColor = Color.FromArgb(15, 108, 189); // MainBlue
                    btn.ForeColor = Color.FromArgb(31, 41, 55);
                    btn.Margin = new Padding(0, 0, 15, 15);
                    btn.ContextMenuStrip = this.TileContextMenu;
                    
                    // The tile is passed to OpenMenu so that the menu opens from the button that
                    // was clicked.
                    btn.Click += (s, e) => { menuitem.OpenMenu(btn); };
                    flpRightTiles.Controls.Add(btn);
                    
                    index++;
                }
            }
            catch (Exception x)
            {
                // Tiles added before the exception stay on screen.
                log.Error("LoadScreenItem {0}", x.Message, x);
            }
        }


        private void SydaraBaoCaoPanel_StyleChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Until a module is selected, a size change clicks the first module button, which builds
        /// its tiles. Nothing happens until Load has added the buttons.
        /// </summary>
        private void SydaraBaoCaoPanel_SizeChanged(object sender, EventArgs e)
        {
            if (activeBtn == null && flpLeftModules.Controls.Count > 0)
            {
                // Fires only when the first child is a Button. PerformClick runs the same handler
                // as a user click, which sets activeBtn and stops later size changes from clicking
                // again.
                if (flpLeftModules.Controls[0] is Button btn) btn.PerformClick();
            }
        }
    }
}
