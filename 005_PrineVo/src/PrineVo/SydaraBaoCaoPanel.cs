/*
 * A report menu screen with module buttons on the left and report tiles on the right. On Load it
 * adds a button for each of four report modules. Clicking a button marks it selected and refills
 * the right panel with a card for each enabled menu of that module; each card opens its menu when
 * clicked. Resizing the panel clicks the first left button again, which reloads that module's
 * tiles. Tile icons come from keywords in the menu title, or from the tile's position when none
 * match.
 */
using PrineVo.Menus;
using PrineVo.Controls;

namespace PrineVo
{
    using MetroFramework;
    using MetroFramework.Controls;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    public class SydaraBaoCaoPanel : SydaraPanel, TalriRo.IModuleScreen
    {
        /// <summary>
        /// The last clicked module button; it only decides which button RefreshLeftButtons marks as
        /// selected.
        /// </summary>
        private Control activeBtn;
        private FlowLayoutPanel flpRightTiles;
        private MetroGroupBox grpTiles;
        private FlowLayoutPanel flpLeftModules;

        /// <summary>Gets or sets the TileContextMenu.</summary>
        public System.Windows.Forms.ContextMenuStrip TileContextMenu { get; set; }

        private IContainer components = null;

        public SydaraBaoCaoPanel()
        {
            InitializeComponent();
            this.BackColor = Color.FromArgb(244, 247, 250);
        }

        public void ReloadMenus() { }

        private Control BuildLeftButton(ModuleType mod, string text)
        {
            var btn = new Controls.ModernListButton();
            btn.Location = new Point(3, 3);
            btn.Name = "btn_" + mod.ToString();
            // The width keeps the button inside the panel's 4-pixel left and right padding; at the
            // designed width of 200 it is 192.
            btn.Size = new Size(flpLeftModules.Width - 8, 44);
            btn.Text = text;
            btn.ShowChevron = false;
            btn.Cursor = Cursors.Hand;
            btn.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold);
            // Each of the four report modules gets its own icon; any other module shows a folder.
            switch (mod)
            {
                case ModuleType.lblCN5BanHang: btn.IconChar = FontAwesome.Sharp.IconChar.CartShopping; break;
                case ModuleType.lblCN6MuaHang: btn.IconChar = FontAwesome.Sharp.IconChar.BagShopping; break;
                case ModuleType.lblCN7Kho: btn.IconChar = FontAwesome.Sharp.IconChar.Warehouse; break;
                case ModuleType.lblCN8QuanTri: btn.IconChar = FontAwesome.Sharp.IconChar.ChartLine; break;
                default: btn.IconChar = FontAwesome.Sharp.IconChar.Folder; break;
            }
            return btn;
        }

        private void RefreshLeftButtons(Control active)
        {
            foreach (Control ctrl in flpLeftModules.Controls)
            {
                if (ctrl is Controls.ModernListButton mb)
                {
                    // Selection is exclusive: the active button is marked, and every other list
                    // button is cleared.
                    mb.IsSelected = mb == active;
                }
            }
        }

        private void SydaraBaoCaoPanel_Load(object sender, EventArgs e)
        {
            // Maps each report module to the caption shown on its button.
            var modules = new Dictionary<ModuleType, string>()
            {
                { ModuleType.lblCN5BanHang, "Báo cáo Bán hàng" },
                { ModuleType.lblCN6MuaHang, "Báo cáo Mua hàng" },
                { ModuleType.lblCN7Kho,    "Báo cáo Tồn kho" },
                { ModuleType.lblCN8QuanTri,    "Báo cáo Phân tích" }
            };

            foreach (var act in modules)
            {
                var btn = BuildLeftButton(act.Key, act.Value);
                // Each handler captures its own button and module, so a click loads that module's
                // tiles.
                btn.Click += (ss, ee) => {
                    activeBtn = btn;
                    RefreshLeftButtons(activeBtn);
                    LoadScreenItem(act.Key);
                };
                flpLeftModules.Controls.Add(btn);
            }
        }

        private FontAwesome.Sharp.IconChar GetReportIcon(string text, int index)
        {
            // Matching runs on the lowercased title in the order below, and the first hit wins;
            // the short keys "ct" and "th" match anywhere in the title. Example: "Tổng hợp doanh
            // thu" fails the first test and returns FileInvoiceDollar, never reaching the revenue
            // check.
            string lower = text.ToLower();
            if (lower.Contains("chi tiết") || lower.Contains("ct")) return FontAwesome.Sharp.IconChar.FileInvoice;
            if (lower.Contains("tổng hợp") || lower.Contains("th")) return FontAwesome.Sharp.IconChar.FileInvoiceDollar;
            if (lower.Contains("lãi lỗ") || lower.Contains("phân tích")) return FontAwesome.Sharp.IconChar.ChartPie;
            if (lower.Contains("doanh số") || lower.Contains("doanh thu")) return FontAwesome.Sharp.IconChar.ChartLine;

            // Fallbacks
            switch (index % 4)
            {
                // The index counts only enabled tiles already added, so the sixth tile (index 5)
                // gets 5 % 4 = 1, FileAlt.
                case 0: return FontAwesome.Sharp.IconChar.FileContract;
                case 1: return FontAwesome.Sharp.IconChar.FileAlt;
                case 2: return FontAwesome.Sharp.IconChar.BarChart;
                default: return FontAwesome.Sharp.IconChar.ChartColumn;
            }
        }

        private void LoadScreenItem(ModuleType ModuleType)
        {
            var mod = ModuleRegistry.Module(ModuleType);
            // An unregistered module leaves the current tiles in place, because the panel is
            // cleared only after this check.
            if (mod == null) return;

            try
            {
                flpRightTiles.Controls.Clear();
                List<MenuInfo> lstMenu;

                // The analysis module takes its active bottom-position menus from the registry;
                // every other module uses its own right-hand menus.
                if (ModuleType == ModuleType.lblCN8QuanTri)
                {
                    lstMenu = ModuleRegistry.SelectActiveMenus(
                        ModuleType, MenuItemPosition.Bottom);
                }
                else
                {
                    lstMenu = mod.GetRightMenus();
                }

                int index = 0;
                // Disabled menus get no tile and do not advance the index used for fallback icons.
                foreach (var menu in lstMenu.Where(m => m.Enabled))
                {
                    Controls.ModernCardButton btn = new Controls.ModernCardButton();
                    btn.Text = menu.Title;
                    btn.Name = menu.Name;
                    btn.IconChar = GetReportIcon(menu.Title, index);
                    btn.IconColor = SydaraTheme.Primary;
                    btn.ForeColor = Color.FromArgb(31, 41, 55);
                    btn.Margin = new Padding(0, 0, 15, 15);
                    // Every tile shares the panel's TileContextMenu, which stays null unless a
                    // caller sets it.
                    btn.ContextMenuStrip = this.TileContextMenu;

                    btn.Click += (s, e) =>
                    {
                        menu.OpenMenu(btn);
                    };

                    flpRightTiles.Controls.Add(btn);
                    index++;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failure partway through leaves only the
                // tiles added before it.
                log.Error("LoadScreenItem {0}", ex.Message, ex);
            }
        }

        private void SydaraBaoCaoPanel_StyleChanged(object sender, EventArgs e)
        {
        }



        private void SydaraBaoCaoPanel_SizeChanged(object sender, EventArgs e)
        {
            // Before Load adds the buttons, the count check makes this do nothing. After that,
            // each size change reselects the first module and rebuilds its tiles, provided the
            // first child is a Button.
            if (flpLeftModules.Controls.Count > 0 && flpLeftModules.Controls[0] is Button btn)
            {
                btn.PerformClick();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's components container is disposed here; child controls are
            // handled by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flpRightTiles = new System.Windows.Forms.FlowLayoutPanel();
            this.grpTiles = new MetroFramework.Controls.MetroGroupBox();
            this.flpLeftModules = new System.Windows.Forms.FlowLayoutPanel();
            this.grpTiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpRightTiles
            // 
            this.flpRightTiles.AutoScroll = true;
            this.flpRightTiles.BackColor = System.Drawing.Color.White;
            this.flpRightTiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpRightTiles.Location = new System.Drawing.Point(3, 22);
            this.flpRightTiles.Name = "flpRightTiles";
            this.flpRightTiles.Tag = "n";
            this.flpRightTiles.Size = new System.Drawing.Size(798, 453);
            this.flpRightTiles.TabIndex = 103;
            // 
            // grpTiles
            // 
            this.grpTiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTiles.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.grpTiles.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Solid;
            this.grpTiles.Controls.Add(this.flpRightTiles);
            this.grpTiles.DrawBottomLine = false;
            this.grpTiles.DrawShadows = false;
            this.grpTiles.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpTiles.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpTiles.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpTiles.ForeColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.grpTiles.Location = new System.Drawing.Point(206, 4);
            this.grpTiles.Name = "grpTiles";
            this.grpTiles.PaintDefault = false;
            this.grpTiles.Size = new System.Drawing.Size(726, 478);
            this.grpTiles.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpTiles.StyleManager = null;
            this.grpTiles.TabIndex = 105;
            this.grpTiles.TabStop = false;
            this.grpTiles.Text = "Báo cáo";
            this.grpTiles.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpTiles.UseStyleColors = true;
            // 
            // flpLeftModules
            // 
            this.flpLeftModules.BackColor = System.Drawing.Color.White;
            this.flpLeftModules.Dock = System.Windows.Forms.DockStyle.Left;
            this.flpLeftModules.Location = new System.Drawing.Point(0, 0);
            this.flpLeftModules.Name = "flpLeftModules";
            this.flpLeftModules.Padding = new System.Windows.Forms.Padding(4, 10, 4, 10);
            this.flpLeftModules.Tag = "n";
            this.flpLeftModules.Size = new System.Drawing.Size(200, 492);
            this.flpLeftModules.TabIndex = 104;
            // 
            // SydaraBaoCaoPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpTiles);
            this.Controls.Add(this.flpLeftModules);
            this.Name = "SydaraBaoCaoPanel";
            this.Size = new System.Drawing.Size(938, 492);
            this.Load += new System.EventHandler(this.SydaraBaoCaoPanel_Load);
            this.SizeChanged += new System.EventHandler(this.SydaraBaoCaoPanel_SizeChanged);
            this.StyleChanged += new System.EventHandler(this.SydaraBaoCaoPanel_StyleChanged);
            this.Controls.SetChildIndex(this.flpLeftModules, 0);
            this.Controls.SetChildIndex(this.grpTiles, 0);
            this.grpTiles.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
