/*
 * Shows notifications from NotifyRunner.Instance in a grid, limited to the chosen date range, and
 * the search box is wired to the same grid. Load fetches the data and formats CreatedTime, and
 * each date change fetches again.
 */
using PrineVo.Notify;
using LiteDB;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace PrineVo.Forms
{
    public class FormNotification : SydaraForm
    {
        private AdaGrid g;
        private SydaraDateRangePickerEditor dtpDate;
        private SydaraSearch txtSearch;
        private System.ComponentModel.IContainer components = null;

        public FormNotification()
        {
            InitializeComponent();
        }

        private void FormNotification_Load(object sender, EventArgs e)
        {
            // Uses the picker's starting Start and End, so the first list shows whatever range the
            // picker holds by default.
            g.DataSource = NotifyRunner.Instance.FetchLatest(dtpDate.Start, dtpDate.End);
            g.Column("CreatedTime").Format("dd/MM/yy HH:mm:ss");
        }

        private void dtpDate_DateChanged(object sender, SelectionRange e)
        {
            g.DataSource = NotifyRunner.Instance.FetchLatest(dtpDate.Start, dtpDate.End);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNotification));
            this.g = new PrineVo.AdaGrid();
            this.dtpDate = new PrineVo.SydaraDateRangePickerEditor();
            this.txtSearch = new PrineVo.SydaraSearch();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Auto;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(6, 87);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowWhenNeeded;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Auto;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Rank;
            this.g.Size = new System.Drawing.Size(1008, 619);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1504;
            // 
            // dtpDate
            // 
            this.dtpDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpDate.BackColor = System.Drawing.Color.White;
            this.dtpDate.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpDate.Label = "Ngày xem";
            this.dtpDate.Location = new System.Drawing.Point(252, 51);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(362, 28);
            this.dtpDate.TabIndex = 1505;
            this.dtpDate.DateChanged += new System.EventHandler<System.Windows.Forms.SelectionRange>(this.dtpDate_DateChanged);
            // 
            // txtSearch
            // 
            this.txtSearch.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtSearch.CustomButton.Location = new System.Drawing.Point(211, 1);
            this.txtSearch.CustomButton.Name = "";
            this.txtSearch.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtSearch.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtSearch.CustomButton.TabIndex = 1;
            this.txtSearch.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtSearch.CustomButton.UseSelectable = true;
            this.txtSearch.g = this.g;
            this.txtSearch.Label = "Tìm kiếm";
            this.txtSearch.Lines = new string[] {
        "Tìm kiếm"};
            this.txtSearch.Location = new System.Drawing.Point(13, 53);
            this.txtSearch.MaxLength = 32767;
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.OnRemoteSearch = null;
            this.txtSearch.PasswordChar = '\0';
            this.txtSearch.PromptText = "Tìm kiếm";
            this.txtSearch.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtSearch.SelectedText = "";
            this.txtSearch.SelectionLength = 0;
            this.txtSearch.SelectionStart = 0;
            this.txtSearch.ShortcutsEnabled = true;
            this.txtSearch.ShowButton = true;
            this.txtSearch.ShowClearButton = true;
            this.txtSearch.Size = new System.Drawing.Size(233, 23);
            this.txtSearch.TabIndex = 1506;
            this.txtSearch.Text = "Tìm kiếm";
            this.txtSearch.UseSelectable = true;
            this.txtSearch.WaterMark = "Tìm kiếm";
            this.txtSearch.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtSearch.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // FormNotification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1022, 715);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.g);
            this.Name = "FormNotification";
            this.Text = "Thông báo";
            this.Load += new System.EventHandler(this.FormNotification_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.dtpDate, 0);
            this.Controls.SetChildIndex(this.txtSearch, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
