using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace TalriRo.Forms
{
    partial class SydaraFormImport
    {
        private System.ComponentModel.IContainer components = null;

        private PrineVo.SydaraComboBox cboSheet;
        private PrineVo.SydaraTextBox txtDuongDan;
        protected IconButton btnLoad;
        private GroupBox grpTop;
        private PrineVo.AdaGrid g;
        private NormalButton btnOpenFile;
        private NormalButton btnViewTemplateFile;
        protected IconButton btnImport;
        private Label lblHeaderRow;
        private NumericUpDown nudHeaderRow;
        private GroupBox grpMapping;
        private PrineVo.AdaGrid gMapping;
        private PrineVo.RJControls.FlatProgressBar prgProccessed;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraFormImport));
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.txtDuongDan = new PrineVo.SydaraTextBox();
            this.btnLoad = new FontAwesome.Sharp.IconButton();
            this.grpTop = new System.Windows.Forms.GroupBox();
            this.prgProccessed = new PrineVo.RJControls.FlatProgressBar();
            this.nudHeaderRow = new System.Windows.Forms.NumericUpDown();
            this.lblHeaderRow = new System.Windows.Forms.Label();
            this.btnImport = new FontAwesome.Sharp.IconButton();
            this.btnViewTemplateFile = new FontAwesome.Sharp.NormalButton();
            this.btnOpenFile = new FontAwesome.Sharp.NormalButton();
            this.g = new PrineVo.AdaGrid();
            this.grpMapping = new System.Windows.Forms.GroupBox();
            this.gMapping = new PrineVo.AdaGrid();
            this.grpTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaderRow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // cboSheet
            // 
            this.cboSheet.aaCodeWidth = 160;
            this.cboSheet.aaLabel = "Sheet Import";
            this.cboSheet.aaLabelWidth = 101;
            this.cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSheet.BackColor = System.Drawing.Color.White;
            this.cboSheet.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSheet.Label = "Sheet Import";
            this.cboSheet.Location = new System.Drawing.Point(7, 51);
            this.cboSheet.Margin = new System.Windows.Forms.Padding(4, 4, 6, 4);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(277, 25);
            this.cboSheet.TabIndex = 2;
            this.cboSheet.Tag = "N";
            this.cboSheet.aaItemChanged += new System.EventHandler(this.cboSheet_aaItemSelected);
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDuongDan.aaLabelWidth = 90;
            this.txtDuongDan.aaMultiline = false;
            this.txtDuongDan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDuongDan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDuongDan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = System.Drawing.Color.White;
            this.txtDuongDan.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDuongDan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDuongDan.Label = "Đường dẫn";
            this.txtDuongDan.Location = new System.Drawing.Point(18, 16);
            this.txtDuongDan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtDuongDan.MaxLength = 0;
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.PasswordChar = '\0';
            this.txtDuongDan.Size = new System.Drawing.Size(659, 27);
            this.txtDuongDan.TabIndex = 71;
            this.txtDuongDan.Tag = "N";
            // 
            // btnLoad
            // 
            this.btnLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLoad.ForeColor = System.Drawing.Color.Gray;
            this.btnLoad.IconChar = FontAwesome.Sharp.IconChar.ArrowUp;
            this.btnLoad.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnLoad.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLoad.IconSize = 22;
            this.btnLoad.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnLoad.Location = new System.Drawing.Point(293, 47);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnLoad.Size = new System.Drawing.Size(96, 31);
            this.btnLoad.TabIndex = 1503;
            this.btnLoad.Text = "Lấy dữ liệu";
            this.btnLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnThucHien_Click);
            // 
            // grpTop
            // 
            this.grpTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpTop.Controls.Add(this.prgProccessed);
            this.grpTop.Controls.Add(this.nudHeaderRow);
            this.grpTop.Controls.Add(this.lblHeaderRow);
            this.grpTop.Controls.Add(this.btnImport);
            this.grpTop.Controls.Add(this.btnViewTemplateFile);
            this.grpTop.Controls.Add(this.btnOpenFile);
            this.grpTop.Controls.Add(this.txtDuongDan);
            this.grpTop.Controls.Add(this.btnLoad);
            this.grpTop.Controls.Add(this.cboSheet);
            this.grpTop.Location = new System.Drawing.Point(4, 53);
            this.grpTop.Name = "grpTop";
            this.grpTop.Size = new System.Drawing.Size(1300, 92);
            this.grpTop.TabIndex = 1504;
            this.grpTop.TabStop = false;
            this.grpTop.Text = "Chọn tập tin";
            // 
            // prgProccessed
            // 
            this.prgProccessed.ChannelColor = System.Drawing.Color.LightSteelBlue;
            this.prgProccessed.ChannelHeight = 6;
            this.prgProccessed.Customizable = true;
            this.prgProccessed.ForeBackColor = System.Drawing.Color.RoyalBlue;
            this.prgProccessed.ForeColor = System.Drawing.Color.White;
            this.prgProccessed.Location = new System.Drawing.Point(653, 52);
            this.prgProccessed.Name = "prgProccessed";
            this.prgProccessed.ShowMaximum = true;
            this.prgProccessed.ShowValue = PrineVo.RJControls.FlatTrackBarValuePosition.Right;
            this.prgProccessed.Size = new System.Drawing.Size(202, 23);
            this.prgProccessed.SliderColor = System.Drawing.Color.RoyalBlue;
            this.prgProccessed.SliderHeight = 6;
            this.prgProccessed.SymbolAfter = "";
            this.prgProccessed.SymbolBefore = "";
            this.prgProccessed.TabIndex = 1514;
            // 
            // nudHeaderRow
            // 
            this.nudHeaderRow.Location = new System.Drawing.Point(555, 52);
            this.nudHeaderRow.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudHeaderRow.Name = "nudHeaderRow";
            this.nudHeaderRow.Size = new System.Drawing.Size(60, 20);
            this.nudHeaderRow.TabIndex = 1513;
            this.nudHeaderRow.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudHeaderRow.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.nudHeaderRow.ValueChanged += new System.EventHandler(this.NudHeaderRow_ValueChanged);
            // 
            // lblHeaderRow
            // 
            this.lblHeaderRow.Location = new System.Drawing.Point(471, 54);
            this.lblHeaderRow.Name = "lblHeaderRow";
            this.lblHeaderRow.Size = new System.Drawing.Size(80, 20);
            this.lblHeaderRow.TabIndex = 1512;
            this.lblHeaderRow.Text = "Dòng tiêu đề:";
            this.lblHeaderRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnImport
            // 
            this.btnImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImport.ForeColor = System.Drawing.Color.Gray;
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnImport.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
            this.btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImport.IconSize = 22;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnImport.Location = new System.Drawing.Point(395, 47);
            this.btnImport.Name = "btnImport";
            this.btnImport.Padding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.btnImport.Size = new System.Drawing.Size(70, 31);
            this.btnImport.TabIndex = 1511;
            this.btnImport.Text = "Lưu";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnViewTemplateFile
            // 
            this.btnViewTemplateFile.BackColor = System.Drawing.Color.White;
            this.btnViewTemplateFile.BorderRadius = 5;
            this.btnViewTemplateFile.BorderSize = 1;
            this.btnViewTemplateFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnViewTemplateFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewTemplateFile.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnViewTemplateFile.ForeColor = System.Drawing.Color.Gray;
            this.btnViewTemplateFile.IconChar = FontAwesome.Sharp.IconChar.FileCode;
            this.btnViewTemplateFile.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnViewTemplateFile.IconSize = 22;
            this.btnViewTemplateFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnViewTemplateFile.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnViewTemplateFile.Location = new System.Drawing.Point(778, 14);
            this.btnViewTemplateFile.Name = "btnViewTemplateFile";
            this.btnViewTemplateFile.Padding = new System.Windows.Forms.Padding(1);
            this.btnViewTemplateFile.Size = new System.Drawing.Size(118, 28);
            this.btnViewTemplateFile.TabIndex = 1510;
            this.btnViewTemplateFile.Text = "Xem file mẫu";
            this.btnViewTemplateFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnViewTemplateFile.UseVisualStyleBackColor = false;
            this.btnViewTemplateFile.Visible = false;
            this.btnViewTemplateFile.Click += new System.EventHandler(this.btnViewTemplateFile_Click);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.BackColor = System.Drawing.Color.White;
            this.btnOpenFile.BorderRadius = 5;
            this.btnOpenFile.BorderSize = 1;
            this.btnOpenFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnOpenFile.FlatAppearance.BorderSize = 0;
            this.btnOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFile.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpenFile.ForeColor = System.Drawing.Color.Gray;
            this.btnOpenFile.IconChar = FontAwesome.Sharp.IconChar.ArrowRightToFile;
            this.btnOpenFile.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnOpenFile.IconSize = 22;
            this.btnOpenFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenFile.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnOpenFile.Location = new System.Drawing.Point(684, 13);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Padding = new System.Windows.Forms.Padding(1);
            this.btnOpenFile.Size = new System.Drawing.Size(88, 29);
            this.btnOpenFile.TabIndex = 1509;
            this.btnOpenFile.Text = "Chọn file";
            this.btnOpenFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOpenFile.UseVisualStyleBackColor = false;
            this.btnOpenFile.Click += new System.EventHandler(this.btnBrowse_Click);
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
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(6, 258);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.ColumnMenu;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.g.Size = new System.Drawing.Size(1291, 433);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1505;
            // 
            // grpMapping
            // 
            this.grpMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpMapping.Controls.Add(this.gMapping);
            this.grpMapping.Location = new System.Drawing.Point(4, 150);
            this.grpMapping.Name = "grpMapping";
            this.grpMapping.Size = new System.Drawing.Size(1300, 102);
            this.grpMapping.TabIndex = 1514;
            this.grpMapping.TabStop = false;
            this.grpMapping.Text = "Ánh xạ cột Excel với cột dữ liệu";
            // 
            // gMapping
            // 
            this.gMapping.aaColNotNull = "";
            this.gMapping.AllowFiltering = true;
            this.gMapping.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gMapping.AutoClipboard = true;
            this.gMapping.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gMapping.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gMapping.ColumnInfo = "10,1,0,0,0,115,Columns:0{Caption:\"STT\";}\t";
            this.gMapping.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gMapping.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gMapping.EditorText = "";
            this.gMapping.ExtendLastCol = true;
            this.gMapping.Font = new System.Drawing.Font("Arial", 10F);
            this.gMapping.ForeColor = System.Drawing.Color.Black;
            this.gMapping.HideGroupedColumns = true;
            this.gMapping.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gMapping.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gMapping.Location = new System.Drawing.Point(10, 18);
            this.gMapping.Name = "gMapping";
            this.gMapping.NewRowWatermark = "";
            this.gMapping.Rows.Count = 2;
            this.gMapping.Rows.DefaultSize = 25;
            this.gMapping.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.AlwaysVisible | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            this.gMapping.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.gMapping.ShowCellLabels = true;
            this.gMapping.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.ColumnMenu;
            this.gMapping.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gMapping.Size = new System.Drawing.Size(1280, 79);
            this.gMapping.StyleInfo = resources.GetString("gMapping.StyleInfo");
            this.gMapping.SubtotalPosition = C1.Win.C1FlexGrid.SubtotalPositionEnum.BelowData;
            this.gMapping.TabIndex = 1515;
            this.gMapping.Tree.Column = 0;
            this.gMapping.Tree.Indent = 30;
            this.gMapping.Tree.LineColor = System.Drawing.Color.Orange;
            this.gMapping.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            // 
            // SydaraFormImport
            // 
            this.ClientSize = new System.Drawing.Size(1309, 702);
            this.Controls.Add(this.grpMapping);
            this.Controls.Add(this.g);
            this.Controls.Add(this.grpTop);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SydaraFormImport";
            this.Resizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Excel";
            this.Load += new System.EventHandler(this.DorvoTix_Load);
            this.Controls.SetChildIndex(this.grpTop, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.grpMapping, 0);
            this.grpTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHeaderRow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpMapping.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gMapping)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
