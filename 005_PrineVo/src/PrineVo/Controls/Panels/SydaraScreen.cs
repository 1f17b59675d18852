/*
 * Fills three group boxes (top, bottom, right) with clickable tiles built from the menus of its
 * Module, then reshapes the two-column table layout around the regions that came out empty. On
 * Load it loads the module's menus if needed and calls Start; ReloadMenus reloads the module
 * registry and reruns Start on the UI thread. Start applies optional titles, clears and rebuilds
 * each panel, then passes whether top and right got items to EndLoadItems. Every tile wires its
 * click to the item's own OnClickOpenMenu and carries the shared TileContextMenu.
 */
using TalriRo;
using PrineVo.Menus;
using static PrineVo.Views;
using FontAwesome.Sharp;
using NLog;
using System.Linq;
using System.Windows.Forms;

using Control = System.Windows.Forms.Control;

namespace PrineVo.Controls.Panels
{
    [System.ComponentModel.Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
    public partial class SydaraScreen : MetroFramework.Controls.MetroUserControl, IModuleScreen
    {
        /// <summary>
        /// Used only to log the warning raised when building items fails in Start.
        /// </summary>
        private readonly static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Must be assigned before the control loads, because Load and Start dereference it without
        /// a null check.
        /// </summary>
        public ModuleItem Module { get; set; }

        /// <summary>
        /// Attached to every tile built through the instance BuildTile overload and
        /// BuildMenuRightItem; if it is null, tiles get no context menu.
        /// </summary>
        public ContextMenuStrip TileContextMenu { get; set; }

        public SydaraScreen()
        {
            InitializeComponent();
        }


        public void ReloadMenus()
        {
            // The registry reload runs on the calling thread. Only the rebuild is marshalled
            // through Invoke, because Start touches controls, and Invoke blocks until that rebuild
            // finishes.
            ModuleRegistry.LoadModules(true);
            Invoke(new MethodInvoker(() =>
            {
                Msg.Info("Refreshing...", "");
                Start();
            } ));
        }

        private void SydaraScreen_Load(object sender, System.EventArgs e)
        {
            // Menus are loaded once per module; later Start calls reuse what is already loaded.
            if (!Module.Loaded)
            {
                Module.LoadMenus();
            }
            Start();
        }

        public void Start()
        {
            // Layout is suspended while tiles are cleared and added, and the finally block resumes
            // it even if setting a title throws.
            SuspendLayout();
            try
            {
                // A null or empty title keeps the designer text already on the group box.
                if (!string.IsNullOrEmpty(Module.TopTitle))
                {
                    grpTopGroup.Text = Module.TopTitle;
                }
                if (!string.IsNullOrEmpty(Module.BottomTitle))
                {
                    grpBottomGroup.Text = Module.BottomTitle;
                }
                if (!string.IsNullOrEmpty(Module.RightTitle))
                {
                    grpRightGroup.Text = Module.RightTitle;
                }
                // Failures while building items are logged and swallowed, so the screen still
                // shows whatever tiles were added before the failure, and EndLoadItems is skipped.
                try
                {
                    // Only the top and right results feed EndLoadItems; the bottom group is kept
                    // whether or not it has items.
                    var hasTop = LoadTopItems();
                    LoadBottomItems();
                    var hasRight = LoadRightItems();
                    EndLoadItems(hasTop, hasRight);
                }
                catch (System.Exception ex)
                {
                    log.Warn("Error while load items", ex);
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        private bool LoadTopItems()
        {
            // Clearing first stops a repeated Start call from adding a second set of tiles.
            flpTop.Controls.Clear();
            var items = Module.GetTopMenus();
            foreach (var item in items)
            {
                // Top tiles use the default three columns. A client width of 576 gives 576 / 3 -
                // 20 = 172 pixels per tile.
                var t = BuildTile(item, IconChar.Edit, grpTopGroup.ClientSize.Width);
                flpTop.Controls.Add(t);
            }
            return items.Count() > 0;
        }

        private void LoadBottomItems()
        {
            flpBottom.Controls.Clear();
            var items = Module.GetBottomMenus();
            foreach (var item in items)
            {
                // Bottom tiles use two columns. A client width of 576 gives 576 / 2 - 20 = 268
                // pixels.
                var t = BuildTile(item, IconChar.ListDots, grpBottomGroup.ClientSize.Width, 2);
                flpBottom.Controls.Add(t);
            }
        }

        private bool LoadRightItems()
        {
            flpRight.Controls.Clear();
            var items = Module.GetRightMenus();

            // With UseRightStyleForBottom set, right items become two-column tiles sized from the
            // bottom group's width. Otherwise each item is a full-width row in the top-down,
            // non-wrapping flpRight.
            if (Module.UseRightStyleForBottom)
            {
                foreach (var item in items)
                {
                    var t = BuildTile(item, IconChar.ChartColumn, grpBottomGroup.ClientSize.Width, 2);
                    flpRight.Controls.Add(t);
                }
            }
            else
            {
                foreach (var item in items)
                {
                    var t = BuildMenuRightItem(item, IconChar.ChartColumn, tooltip, flpRight.Width);
                    flpRight.Controls.Add(t);
                }
            }
            return items.Count() > 0;
        }

        /// <summary>
        /// Handles three cases. With no right items, the right group is hidden and the second
        /// column style dropped. If top is also empty, the table is collapsed to a single 100% cell
        /// holding only the bottom group. With right items but no top, the top group is removed,
        /// and bottom and right share two 50% columns spanning both rows.
        /// </summary>
        private void EndLoadItems(bool hasTop, bool hasRight)
        {
            if (!hasRight)
            {
                grpRightGroup.Visible = false;
                pnlWorkspace.ColumnStyles.RemoveAt(1);
                if (!hasTop)
                {
                    grpTopGroup.Visible = false;
                    pnlWorkspace.RowStyles.Clear();
                    pnlWorkspace.ColumnStyles[0].Width = 100f;
                    pnlWorkspace.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
                    // Clearing the table and re-adding the bottom group at (0,0) puts it alone in
                    // the single remaining row.
                    pnlWorkspace.Controls.Clear();
                    pnlWorkspace.Controls.Add(grpBottomGroup, 0, 0);
                }
            }
            else
            {
                if (!hasTop)
                {
                    grpTopGroup.Visible = false;
                    pnlWorkspace.Controls.Remove(grpTopGroup);
                    pnlWorkspace.SetRow(grpBottomGroup, 0);
                    // The bottom group now sits beside the right group, so it takes the same
                    // left-edge border as the right group.
                    grpBottomGroup.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Left;
                    pnlWorkspace.ColumnStyles[0].SizeType = SizeType.Percent;
                    pnlWorkspace.ColumnStyles[0].Width = 50f;
                    pnlWorkspace.ColumnStyles[1].SizeType = SizeType.Percent;
                    pnlWorkspace.ColumnStyles[1].Width = 50f;
                    // Both groups are set to the mean of their current widths. With the designer
                    // widths of 580 and 311, each becomes 445.
                    int w = (grpBottomGroup.Width + grpRightGroup.Width) / 2;
                    pnlWorkspace.SetRowSpan(grpBottomGroup, 2);
                    pnlWorkspace.SetRowSpan(grpRightGroup, 2);
                    grpBottomGroup.Width = w;
                    grpRightGroup.Width = w;
                }
            }
        }

        private void SydaraScreen_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key pressed while the screen handles input returns focus to the control itself.
            Focus();
        }

        public void RefreshI18n()
        {
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Supplies this screen's TileContextMenu; col defaults to three tiles per row.
        /// </summary>
        public Control BuildTile(MenuInfo item, IconChar icon, int totalWidth, int col = 3)
        {
            return BuildTile(item, TileContextMenu, icon, totalWidth, col);
        }

        /// <summary>
        /// Static, so tiles can be built without a screen instance and with any context menu. Width
        /// is totalWidth / col - 20 using integer division, and height is fixed at 50.
        /// </summary>
        public static Control BuildTile(MenuInfo item, ContextMenuStrip menuStrip, IconChar icon, int totalWidth, int col = 3)
        {
            var btn = new FlatButton();
            btn.Text = item.Title;
            btn.Name = item.Name;
            btn.BackColor = System.Drawing.Color.Transparent;
            btn.Location = new System.Drawing.Point(0, 104);
            btn.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            btn.IconChar = icon;
            btn.IconSize = 24;
            btn.IconFont = IconFont.Solid;
            btn.FillStyle = FlatFillStyle.Glass;
            btn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btn.FlatStyle = FlatStyle.Flat;
            btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.5F);
            btn.ButtonDialog = ButtonDialog.Tile;
            btn.BorderColor = System.Drawing.Color.White;
            btn.ForeColor = System.Drawing.SystemColors.ControlText;
            btn.IconColor = System.Drawing.Color.FromArgb(65, 177, 225);
            btn.FlatAppearance.BorderColor = System.Drawing.Color.DodgerBlue;
            btn.HoverBorderColor = System.Drawing.Color.DodgerBlue;
            // The cursor is switched to a hand on each hover event.
            btn.MouseHover += (ss, ee) => btn.Cursor = Cursors.Hand;
            int margin = 20;
            btn.Size = new System.Drawing.Size((totalWidth / col) - margin, 50);
            // The click is bound straight to the item's handler, so the MenuInfo alone decides
            // what opens.
            btn.Click += item.OnClickOpenMenu;
            btn.ContextMenuStrip = menuStrip;
            return btn;
        }


        private Control BuildMenuRightItem(MenuInfo item, IconChar icon, MetroFramework.Drawing.Html.HtmlToolTip tooltip, int totalWidth)
        {
            var btn = new FlatButton();
            btn.Location = new System.Drawing.Point(47, 7);
            btn.Margin = new Padding(0);
            btn.MinimumSize = new System.Drawing.Size(0, 20);
            // Each row is 10 pixels narrower than the width passed in and 36 pixels high.
            btn.Size = new System.Drawing.Size(totalWidth - 10, 36);
            var title = item.Title;
            btn.Text = title;
            btn.Name = item.Name;
            btn.ContextMenuStrip = TileContextMenu;

            btn.BackColor = System.Drawing.Color.Transparent;
            btn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            btn.IconChar = icon;
            btn.IconSize = 24;
            btn.IconFont = IconFont.Solid;
            btn.FillStyle = FlatFillStyle.Glass;
            btn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btn.FlatStyle = FlatStyle.Flat;
            btn.BorderColor = System.Drawing.Color.White;
            btn.ForeColor = FlatColors.LightTextColor;
            btn.IconColor = System.Drawing.Color.FromArgb(65, 177, 225);
            btn.FlatAppearance.BorderColor = FlatColors.Sky;
            btn.FlatAppearance.MouseDownBackColor = FlatColors.Sky;
            btn.FlatAppearance.MouseOverBackColor = FlatColors.Sky;
            btn.ButtonDialog = ButtonDialog.Tile;
            btn.MouseHover += (ss, ee) => btn.Cursor = Cursors.Hand;
            btn.Click += item.OnClickOpenMenu;
            return btn;
        }
    }
}
