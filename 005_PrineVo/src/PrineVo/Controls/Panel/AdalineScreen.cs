/*
 * A WinForms user control that lays out a screen's action items in three group boxes (top, bottom,
 * right) inside a two-column table, filling them from metadata looked up by the control's Name.
 * When the control loads, Start fetches that metadata, publishes and filters permissions, and sets
 * the group titles. It then builds tiles or menu items into each flow panel while layout is
 * suspended, and reshapes the table when the right or top area has no items. Finally it applies
 * the main permission table to the three flow panels. A failing item is logged and skipped; a
 * failure in a whole load step or the permission step is logged as a warning and does not
 * propagate.
 */
using TalriRo;
using TalriRo.Permission;
using PrineVo.Controls;
using MetroFramework.Controls;
using MetroFramework.Drawing.Html;
using MetroFramework.Fonts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Transitions;

namespace PrineVo.Controls.Panel
{
    /// <summary>
    /// ParentControlDesigner lets the control host child controls at design time.
    /// </summary>
    [Designer(typeof(ParentControlDesigner))]
    public class AdalineScreen : MetroFramework.Controls.MetroUserControl
    {
        private MetroGroupBox grpTopGroup;
        private FlowLayoutPanel flpTop;
        private FlowLayoutPanel flpBottom;
        private MetroGroupBox grpBottomGroup;
        private MetroGroupBox grpRightGroup;
        /// <summary>
        /// Designer layout: columns at 65% and 35%, rows at 40% and 60%; top at cell (0,0), bottom
        /// at (0,1), and right at (1,0) spanning both rows. EndLoadItems rewrites these styles at
        /// runtime.
        /// </summary>
        private TableLayoutPanel pnlWorkspace;
        private FlowLayoutPanel flpRight;
        /// <summary>
        /// Shared by every menu-style item that BuildMenuRightItem creates, in both the bottom and
        /// right panels.
        /// </summary>
        private HtmlToolTip tooltip;
        private Label lblBorderLineBottom;

        /// <summary>
        /// Starts as an empty item and is replaced only when Start finds non-empty metadata; the
        /// Load* methods and EndLoadItems read it.
        /// </summary>
        public Model.ScreenItem ScreenData { get; protected set; } = new Model.ScreenItem();

        /// <summary>
        /// Passed to both permission calls in Start, so it must be set before the Load event fires.
        /// </summary>
        public SydaraModType ModuleType { get; set; } = SydaraModType.None;

        public AdalineScreen() : base()
        {
            InitializeComponent();
        }

        private void AdalineActionPanel_Load(object sender, EventArgs e)
        {
            Start();
        }

        /// <summary>
        /// The parent form must exist when this runs, because its SuspendLayout is called on the
        /// result of FindForm with no null check.
        /// </summary>
        public void Start()
        {
            //load load Screen Items Meta Data
            Model.ScreenItem s = ScreenManager.Get(this.Name);

            // Empty metadata returns early: no items are built, the designer titles stay, and no
            // permissions are applied.
            if (s.IsEmpty)
            {
                return;
            }
            else
            {
                ScreenData = s;

                // Publishing runs before RemoveIgnored and CheckPermission, so it receives the
                // metadata's items before they are filtered.
                if (ScreenData.IsDbChecked == false)
                {
                    PermissionFactory.PublishCheckPermission(ModuleType, ScreenData.GetMetaItems());
                }

                ScreenData.RemoveIgnored();

                ScreenData.CheckPermission(ModuleType);
            }

            //begin load
            Form parentForm = this.FindForm();
            // Both the form and this control are suspended, so the many Controls.Add calls and
            // table-style changes relayout once, in the finally block.
            parentForm.SuspendLayout();

            this.SuspendLayout();

            try
            {
                // Each title replaces the designer text only when it is non-empty.
                if (!string.IsNullOrEmpty(s.TopTitle))
                {
                    grpTopGroup.Text = s.TopTitle;
                }

                if (!string.IsNullOrEmpty(s.BottomTitle))
                {
                    grpBottomGroup.Text = s.BottomTitle;
                }

                if (!string.IsNullOrEmpty(s.RightTitle))
                {
                    grpRightGroup.Text = s.RightTitle;
                }

                // One loader throwing skips the later loaders and EndLoadItems, but the finally
                // block still resumes layout.
                try
                {
                    LoadTopItems();

                    LoadBottomItems();

                    LoadRightItems();

                    EndLoadItems();
                }
                catch (Exception ex)
                {
                    Views.Msg.LogWarning("Error while load items", ex);
                }

            }
            finally
            {
                this.ResumeLayout();
                parentForm.ResumeLayout();
            }

            try
            {
                // Runs after layout resumes; if it throws, the items stay as they were built.
                DataTable dtMainPermission = PermissionFactory.GetMainPermission();

                UISetting.SetPermission(flpTop, dtMainPermission);
                UISetting.SetPermission(flpBottom, dtMainPermission);
                UISetting.SetPermission(flpRight, dtMainPermission);

            }
            catch (Exception ex)
            {
                Views.Msg.LogWarning("Failed to apply permission", ex);
            }

        }

        private void LoadTopItems()
        {
            // Items named in HideItems are skipped, and each tile is sized from the top group's
            // client width.
            foreach (Model.ActionItem item in ScreenData.TopItems.Values)
            {
                if (ScreenData.HideItems.Contains(item.Name))
                {
                    continue;
                }

                try
                {
                    Control item_control = SydaraTileMetrics.BuildTile(item, grpTopGroup.ClientSize.Width, 3);
                    flpTop.Controls.Add(item_control);
                }
                catch (Exception ex)
                {
                    Views.Msg.LogError(ex);
                }
            }
        }

        private void LoadBottomItems()
        {
            // With the right-style flag set, bottom items become menu items sized by the right
            // group's width, like the right panel; otherwise they become tiles sized by the bottom
            // group's client width.
            if (ScreenData.UseRightStyleForBottom)
            {
                foreach (Model.ActionItem item in ScreenData.BottomItems.Values)
                {
                    if (ScreenData.HideItems.Contains(item.Name))
                    {
                        continue;
                    }

                    try
                    {
                        Control item_control = SydaraTileMetrics.BuildMenuRightItem(item, tooltip, grpRightGroup.Width);
                        flpBottom.Controls.Add(item_control);
                    }
                    catch (Exception ex)
                    {
                        Views.Msg.LogError(ex);
                    }
                }
            }
            else
            {
                foreach (Model.ActionItem item in ScreenData.BottomItems.Values)
                {
                    if (ScreenData.HideItems.Contains(item.Name))
                    {
                        continue;
                    }

                    try
                    {
                        Control item_control = SydaraTileMetrics.BuildTile(item, grpBottomGroup.ClientSize.Width, 2);
                        flpBottom.Controls.Add(item_control);
                    }
                    catch (Exception ex)
                    {
                        Views.Msg.LogError(ex);
                    }

                }
            }
        }

        private void LoadRightItems()
        {
            foreach (Model.ActionItem item in ScreenData.RightItems.Values)
            {
                if (ScreenData.HideItems.Contains(item.Name))
                {
                    continue;
                }

                try
                {
                    // Sized by the flow panel's own width, not by the group box around it.
                    Control item_control = SydaraTileMetrics.BuildMenuRightItem(item, tooltip, flpRight.Width);
                    flpRight.Controls.Add(item_control);
                }
                catch (Exception ex)
                {
                    Views.Msg.LogError(ex);
                }
            }
        }

        /// <summary>
        /// There are four cases: right and top both present leave the table unchanged; with no
        /// right items, the right group is hidden and its column removed; with neither right nor
        /// top items, the bottom group also fills the whole table; with right items but no top
        /// items, bottom and right sit side by side at full height.
        /// </summary>
        private void EndLoadItems()
        {
            //no have right
            //Chỉ có top và bottom
            if (!ScreenData.HasRight)
            {
                this.grpRightGroup.Visible = false;
                // Relies on the two column styles that InitializeComponent creates.
                pnlWorkspace.ColumnStyles.RemoveAt(1);

                if (!ScreenData.HasTop)
                {
                    this.grpTopGroup.Visible = false;
                    this.pnlWorkspace.RowStyles.Clear();

                    this.pnlWorkspace.ColumnStyles[0].Width = 100;
                    this.pnlWorkspace.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
                    // Removing every control and re-adding only the bottom group leaves a single
                    // 100% cell for it.
                    this.pnlWorkspace.Controls.Clear();

                    // Thêm lại grpBottomGroup nhưng sẽ chiếm cả trang (rowspan và colspan)
                    this.pnlWorkspace.Controls.Add(grpBottomGroup, 0, 0);
                }
            }
            else
            {
                //update style
                //have right
                //không có top
                //bottom move to top
                if (!ScreenData.HasTop)
                {
                    // The top group is removed from the table so that the bottom group can take
                    // row 0 and span both rows.
                    grpTopGroup.Visible = false;
                    pnlWorkspace.Controls.Remove(grpTopGroup);
                    pnlWorkspace.SetRow(grpBottomGroup, 0);
                    grpBottomGroup.BorderStyle = MetroGroupBox.BorderMode.Left; // đường xám

                    //reset style
                    pnlWorkspace.ColumnStyles[0].SizeType = SizeType.Percent;
                    pnlWorkspace.ColumnStyles[0].Width = 50;

                    pnlWorkspace.ColumnStyles[1].SizeType = SizeType.Percent;
                    pnlWorkspace.ColumnStyles[1].Width = 50;

                    //fixed width
                    int finalWidth = (grpBottomGroup.Width + grpRightGroup.Width) / 2;

                    //Khi chạy code resume layout sẽ reset lại rowspan là 1
                    pnlWorkspace.SetRowSpan(grpBottomGroup, 2);
                    pnlWorkspace.SetRowSpan(grpRightGroup, 2);

                    // Both groups get the mean of their current widths, with integer division: for
                    // example 580 and 311 give (580 + 311) / 2 = 445.
                    grpBottomGroup.Width = finalWidth;
                    grpRightGroup.Width = finalWidth;
                }
            }
        }

        /// <summary>
        /// Any key press moves focus to the control itself.
        /// </summary>
        private void AdalineScreen_KeyDown(object sender, KeyEventArgs e)
        {
            this.Focus();
        }

        public void RefreshI18n()
        {
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Wires the Load event to AdalineActionPanel_Load, so Start runs when the control is first
        /// loaded. The sizes and locations set here are initial values that docking and the table
        /// then recompute; lblBorderLineBottom is a one-pixel light-blue line docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTopGroup = new MetroGroupBox();
            this.flpTop = new FlowLayoutPanel();
            this.grpBottomGroup = new MetroGroupBox();
            this.flpBottom = new FlowLayoutPanel();
            this.grpRightGroup = new MetroGroupBox();
            this.flpRight = new FlowLayoutPanel();
            this.pnlWorkspace = new TableLayoutPanel();
            this.tooltip = new HtmlToolTip();
            this.lblBorderLineBottom = new Label();
            this.grpTopGroup.SuspendLayout();
            this.grpBottomGroup.SuspendLayout();
            this.grpRightGroup.SuspendLayout();
            this.pnlWorkspace.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTopGroup
            // 
            this.grpTopGroup.AutoSize = true;
            this.grpTopGroup.BackColor = Color.FromArgb(255, 255, 255);
            this.grpTopGroup.BorderStyle = MetroGroupBox.BorderMode.Header;
            this.grpTopGroup.Controls.Add(this.flpTop);
            this.grpTopGroup.Dock = DockStyle.Fill;
            this.grpTopGroup.DrawBottomLine = false;
            this.grpTopGroup.DrawShadows = false;
            this.grpTopGroup.Font = new Font("Segoe UI Light", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.grpTopGroup.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpTopGroup.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpTopGroup.ForeColor = Color.FromArgb(0, 174, 219);
            this.grpTopGroup.Location = new Point(2, 2);
            this.grpTopGroup.Margin = new Padding(2);
            this.grpTopGroup.MinimumSize = new Size(400, 150);
            this.grpTopGroup.Name = "grpTopGroup";
            this.grpTopGroup.Padding = new Padding(2);
            this.grpTopGroup.PaintDefault = false;
            this.grpTopGroup.Size = new Size(580, 160);
            this.grpTopGroup.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpTopGroup.StyleManager = null;
            this.grpTopGroup.TabIndex = 0;
            this.grpTopGroup.TabStop = false;
            this.grpTopGroup.Text = "Nhập liệu";
            this.grpTopGroup.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpTopGroup.UseStyleColors = true;
            // 
            // flpTop
            // 
            this.flpTop.AutoScroll = true;
            this.flpTop.BackColor = Color.White;
            this.flpTop.Dock = DockStyle.Fill;
            this.flpTop.Location = new Point(2, 21);
            this.flpTop.Margin = new Padding(0);
            this.flpTop.Name = "flpTop";
            this.flpTop.Size = new Size(576, 137);
            this.flpTop.TabIndex = 0;
            // 
            // grpBottomGroup
            // 
            this.grpBottomGroup.AutoSize = true;
            this.grpBottomGroup.BackColor = Color.FromArgb(255, 255, 255);
            this.grpBottomGroup.BorderStyle = MetroGroupBox.BorderMode.Header;
            this.grpBottomGroup.Controls.Add(this.flpBottom);
            this.grpBottomGroup.Dock = DockStyle.Fill;
            this.grpBottomGroup.DrawBottomLine = false;
            this.grpBottomGroup.DrawShadows = false;
            this.grpBottomGroup.Font = new Font("Segoe UI Light", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.grpBottomGroup.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpBottomGroup.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpBottomGroup.ForeColor = Color.FromArgb(0, 174, 219);
            this.grpBottomGroup.Location = new Point(2, 166);
            this.grpBottomGroup.Margin = new Padding(2);
            this.grpBottomGroup.MinimumSize = new Size(400, 150);
            this.grpBottomGroup.Name = "grpBottomGroup";
            this.grpBottomGroup.Padding = new Padding(2);
            this.grpBottomGroup.PaintDefault = false;
            this.grpBottomGroup.Size = new Size(580, 244);
            this.grpBottomGroup.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpBottomGroup.StyleManager = null;
            this.grpBottomGroup.TabIndex = 1;
            this.grpBottomGroup.TabStop = false;
            this.grpBottomGroup.Text = "Bảng kê";
            this.grpBottomGroup.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpBottomGroup.UseStyleColors = true;
            // 
            // flpBottom
            // 
            this.flpBottom.AutoScroll = true;
            this.flpBottom.Dock = DockStyle.Fill;
            this.flpBottom.Location = new Point(2, 21);
            this.flpBottom.Margin = new Padding(0);
            this.flpBottom.Name = "flpBottom";
            this.flpBottom.Size = new Size(576, 221);
            this.flpBottom.TabIndex = 1;
            // 
            // grpRightGroup
            // 
            this.grpRightGroup.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.grpRightGroup.BackColor = Color.FromArgb(255, 255, 255);
            this.grpRightGroup.BorderStyle = MetroGroupBox.BorderMode.Left;
            this.grpRightGroup.Controls.Add(this.flpRight);
            this.grpRightGroup.Dock = DockStyle.Fill;
            this.grpRightGroup.DrawBottomLine = false;
            this.grpRightGroup.DrawShadows = false;
            this.grpRightGroup.Font = new Font("Segoe UI Light", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.grpRightGroup.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpRightGroup.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpRightGroup.ForeColor = Color.FromArgb(0, 174, 219);
            this.grpRightGroup.Location = new Point(586, 2);
            this.grpRightGroup.Margin = new Padding(2);
            this.grpRightGroup.MinimumSize = new Size(250, 400);
            this.grpRightGroup.Name = "grpRightGroup";
            this.grpRightGroup.Padding = new Padding(2);
            this.grpRightGroup.PaintDefault = false;
            this.pnlWorkspace.SetRowSpan(this.grpRightGroup, 2);
            this.grpRightGroup.Size = new Size(311, 408);
            this.grpRightGroup.Style = MetroFramework.MetroColorStyle.Blue;
            this.grpRightGroup.StyleManager = null;
            this.grpRightGroup.TabIndex = 2;
            this.grpRightGroup.TabStop = false;
            this.grpRightGroup.Text = "Báo cáo";
            this.grpRightGroup.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpRightGroup.UseStyleColors = true;
            // 
            // flpRight
            // 
            this.flpRight.AutoScroll = true;
            this.flpRight.Dock = DockStyle.Fill;
            this.flpRight.FlowDirection = FlowDirection.TopDown;
            this.flpRight.Location = new Point(2, 21);
            this.flpRight.MinimumSize = new Size(250, 400);
            this.flpRight.Name = "flpRight";
            this.flpRight.Padding = new Padding(2);
            this.flpRight.Size = new Size(307, 400);
            this.flpRight.TabIndex = 0;
            this.flpRight.WrapContents = false;
            // 
            // pnlWorkspace
            // 
            this.pnlWorkspace.ColumnCount = 2;
            this.pnlWorkspace.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            this.pnlWorkspace.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            this.pnlWorkspace.Controls.Add(this.grpBottomGroup, 0, 1);
            this.pnlWorkspace.Controls.Add(this.grpTopGroup, 0, 0);
            this.pnlWorkspace.Controls.Add(this.grpRightGroup, 1, 0);
            this.pnlWorkspace.Dock = DockStyle.Fill;
            this.pnlWorkspace.Location = new Point(0, 0);
            this.pnlWorkspace.Name = "pnlWorkspace";
            this.pnlWorkspace.RowCount = 2;
            this.pnlWorkspace.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            this.pnlWorkspace.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
            this.pnlWorkspace.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.pnlWorkspace.Size = new Size(899, 412);
            this.pnlWorkspace.TabIndex = 3;
            // 
            // tooltip
            // 
            this.tooltip.OwnerDraw = true;
            // 
            // lblBorderLineBottom
            // 
            this.lblBorderLineBottom.BackColor = Color.LightBlue;
            this.lblBorderLineBottom.Dock = DockStyle.Bottom;
            this.lblBorderLineBottom.Location = new Point(0, 411);
            this.lblBorderLineBottom.Margin = new Padding(4, 0, 4, 0);
            this.lblBorderLineBottom.Name = "lblBorderLineBottom";
            this.lblBorderLineBottom.Size = new Size(899, 1);
            this.lblBorderLineBottom.TabIndex = 18;
            // 
            // AdalineScreen
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.White;
            this.Controls.Add(this.lblBorderLineBottom);
            this.Controls.Add(this.pnlWorkspace);
            this.Font = new Font("Segoe UI", 8.25F);
            this.Name = "AdalineScreen";
            this.Size = new Size(899, 412);
            this.Style = MetroFramework.MetroColorStyle.Blue;
            this.UseCustomBackColor = true;
            this.UseCustomForeColor = true;
            this.UseStyleColors = true;
            this.Load += new EventHandler(this.AdalineActionPanel_Load);
            this.KeyDown += new KeyEventHandler(this.AdalineScreen_KeyDown);
            this.grpTopGroup.ResumeLayout(false);
            this.grpBottomGroup.ResumeLayout(false);
            this.grpRightGroup.ResumeLayout(false);
            this.pnlWorkspace.ResumeLayout(false);
            this.pnlWorkspace.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
