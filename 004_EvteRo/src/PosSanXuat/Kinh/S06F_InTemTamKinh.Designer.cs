namespace EvteRo.PosSanXuat.Kinh
{
    partial class S06F_InTemTamKinh
    {
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle styleHeader = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle styleCell = new System.Windows.Forms.DataGridViewCellStyle();
            this.pnlBody = new System.Windows.Forms.Panel();
            this.pnlLuoi = new System.Windows.Forms.Panel();
            this.g = new PrineVo.FlatGrid();
            this.flpGridTool = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.txtSearch = new PrineVo.Controls.ModernSearchBox();
            this.btnChonHet = new PrineVo.Controls.FlatButton();
            this.btnBoChon = new PrineVo.Controls.FlatButton();
            this.lblDem = new System.Windows.Forms.Label();
            this.flpFilter = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.chkChuaIn = new PrineVo.AdaCheckBox();
            this.btnLayDuLieu = new FontAwesome.Sharp.NormalButton();
            this.btnInTem = new FontAwesome.Sharp.NormalButton();
            this.pnlBody.SuspendLayout();
            this.pnlLuoi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.flpGridTool.SuspendLayout();
            this.flpFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlBody.Controls.Add(this.pnlLuoi);
            this.pnlBody.Controls.Add(this.flpFilter);
            this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBody.Location = new System.Drawing.Point(10, 50);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.pnlBody.Size = new System.Drawing.Size(1380, 720);
            this.pnlBody.TabIndex = 0;
            // 
            // pnlLuoi
            // 
            this.pnlLuoi.BackColor = System.Drawing.Color.White;
            this.pnlLuoi.Controls.Add(this.g);
            this.pnlLuoi.Controls.Add(this.flpGridTool);
            this.pnlLuoi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLuoi.Location = new System.Drawing.Point(0, 90);
            this.pnlLuoi.Name = "pnlLuoi";
            this.pnlLuoi.Padding = new System.Windows.Forms.Padding(12, 10, 12, 1);
            this.pnlLuoi.Size = new System.Drawing.Size(1380, 569);
            this.pnlLuoi.TabIndex = 2;
            // 
            // g
            // 
            this.g.aaColNotNull = null;
            this.g.AllowMerging = PrineVo.FlatMergeMode.None;
            this.g.AllowUserToResizeRows = false;
            this.g.AlternateRowBackColor = System.Drawing.Color.White;
            this.g.AutoGenerateColumns = false;
            this.g.BackgroundColor = System.Drawing.Color.White;
            this.g.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.g.Col = -1;
            this.g.ColColor = null;
            this.g.ColID = "ID1";
            this.g.ColID2 = "ID2";
            this.g.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            styleHeader.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            styleHeader.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            styleHeader.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            styleHeader.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            styleHeader.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.ColumnHeadersDefaultCellStyle = styleHeader;
            this.g.ColumnHeadersHeight = 40;
            this.g.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.g.CustomBadgeEvaluator = null;
            styleCell.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            styleCell.BackColor = System.Drawing.SystemColors.Window;
            styleCell.Font = new System.Drawing.Font("Segoe UI", 11F);
            styleCell.ForeColor = System.Drawing.SystemColors.ControlText;
            styleCell.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            styleCell.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            styleCell.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.g.DefaultCellStyle = styleCell;
            this.g.DeleteRowAction = null;
            this.g.Dock = System.Windows.Forms.DockStyle.Fill;
            this.g.EditorText = null;
            this.g.EnableHeadersVisualStyles = false;
            this.g.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.g.Footer = null;
            this.g.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.g.GridViewName = null;
            this.g.HideGroupedColumns = true;
            this.g.Location = new System.Drawing.Point(12, 54);
            this.g.Name = "g";
            this.g.QuickFilterRowVisible = false;
            this.g.Row = -1;
            this.g.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.g.RowHeadersWidth = 45;
            this.g.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.g.RowNumberOffset = 0;
            this.g.ShowCellErrors = false;
            this.g.ShowGroupSubtotalRow = false;
            this.g.ShowTreeLines = true;
            this.g.Size = new System.Drawing.Size(1356, 514);
            this.g.SubtotalPosition = PrineVo.FlatSubtotalPosition.Bottom;
            this.g.TabIndex = 1;
            this.g.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.g.TreeColumn = null;
            this.g.TreeIndent = 20;
            this.g.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            // 
            // flpGridTool
            // 
            this.flpGridTool.AutoSize = true;
            this.flpGridTool.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpGridTool.BackColor = System.Drawing.Color.White;
            this.flpGridTool.Controls.Add(this.txtSearch);
            this.flpGridTool.Controls.Add(this.btnChonHet);
            this.flpGridTool.Controls.Add(this.btnBoChon);
            this.flpGridTool.Controls.Add(this.lblDem);
            this.flpGridTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpGridTool.Location = new System.Drawing.Point(12, 10);
            this.flpGridTool.Name = "flpGridTool";
            this.flpGridTool.Padding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.flpGridTool.Size = new System.Drawing.Size(1356, 44);
            this.flpGridTool.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = System.Drawing.Color.White;
            this.txtSearch.BorderColor = System.Drawing.Color.FromArgb(213, 219, 227);
            this.txtSearch.BorderRadius = 6;
            this.txtSearch.BorderThickness = 1F;
            this.txtSearch.FocusBorderColor = System.Drawing.Color.Empty;
            this.txtSearch.Location = new System.Drawing.Point(0, 0);
            this.txtSearch.Margin = new System.Windows.Forms.Padding(0, 0, 12, 0);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Padding = new System.Windows.Forms.Padding(12, 8, 30, 8);
            this.txtSearch.PlaceholderText = "Tìm mã tấm, lệnh, hóa đơn, khách, mã kính...";
            this.txtSearch.Size = new System.Drawing.Size(320, 34);
            this.txtSearch.TabIndex = 0;
            // 
            // btnChonHet
            // 
            this.btnChonHet.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChonHet.BorderRadius = 6;
            this.btnChonHet.BorderSize = 1;
            this.btnChonHet.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnChonHet.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChonHet.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnChonHet.FlatAppearance.BorderSize = 0;
            this.btnChonHet.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChonHet.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnChonHet.ForeColor = System.Drawing.Color.FromArgb(61, 70, 82);
            this.btnChonHet.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnChonHet.IconChar = FontAwesome.Sharp.IconChar.CheckSquare;
            this.btnChonHet.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnChonHet.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChonHet.IconSize = 14;
            this.btnChonHet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChonHet.Location = new System.Drawing.Point(332, 2);
            this.btnChonHet.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnChonHet.Name = "btnChonHet";
            this.btnChonHet.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnChonHet.Size = new System.Drawing.Size(150, 30);
            this.btnChonHet.TabIndex = 2;
            this.btnChonHet.Text = "Chọn tấm đang lọc";
            this.btnChonHet.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChonHet.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChonHet.UseThemeColor = true;
            this.btnChonHet.UseVisualStyleBackColor = false;
            this.btnChonHet.Click += new System.EventHandler(this.btnChonHet_Click);
            // 
            // btnBoChon
            // 
            this.btnBoChon.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnBoChon.BorderRadius = 6;
            this.btnBoChon.BorderSize = 1;
            this.btnBoChon.ButtonDialog = PrineVo.Controls.ButtonDialog.None;
            this.btnBoChon.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBoChon.FillStyle = PrineVo.Controls.FlatFillStyle.Outline;
            this.btnBoChon.FlatAppearance.BorderSize = 0;
            this.btnBoChon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBoChon.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnBoChon.ForeColor = System.Drawing.Color.FromArgb(61, 70, 82);
            this.btnBoChon.HoverBorderColor = System.Drawing.Color.FromArgb(12, 148, 209);
            this.btnBoChon.IconChar = FontAwesome.Sharp.IconChar.Square;
            this.btnBoChon.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnBoChon.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBoChon.IconSize = 14;
            this.btnBoChon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBoChon.Location = new System.Drawing.Point(488, 2);
            this.btnBoChon.Margin = new System.Windows.Forms.Padding(0, 2, 12, 0);
            this.btnBoChon.Name = "btnBoChon";
            this.btnBoChon.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnBoChon.Size = new System.Drawing.Size(110, 30);
            this.btnBoChon.TabIndex = 3;
            this.btnBoChon.Text = "Bỏ chọn";
            this.btnBoChon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBoChon.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnBoChon.UseThemeColor = true;
            this.btnBoChon.UseVisualStyleBackColor = false;
            this.btnBoChon.Click += new System.EventHandler(this.btnBoChon_Click);
            // 
            // lblDem
            // 
            this.lblDem.AutoSize = true;
            this.lblDem.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDem.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblDem.Location = new System.Drawing.Point(610, 8);
            this.lblDem.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.lblDem.Name = "lblDem";
            this.lblDem.Size = new System.Drawing.Size(0, 17);
            this.lblDem.TabIndex = 4;
            // 
            // flpFilter
            // 
            this.flpFilter.AutoSize = true;
            this.flpFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpFilter.BackColor = System.Drawing.Color.White;
            this.flpFilter.Controls.Add(this.chkChuaIn);
            this.flpFilter.Controls.Add(this.btnLayDuLieu);
            this.flpFilter.Controls.Add(this.btnInTem);
            this.flpFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpFilter.Location = new System.Drawing.Point(0, 0);
            this.flpFilter.Name = "flpFilter";
            this.flpFilter.Padding = new System.Windows.Forms.Padding(12, 10, 12, 10);
            this.flpFilter.Size = new System.Drawing.Size(1380, 90);
            this.flpFilter.TabIndex = 0;
            // 
            // chkChuaIn
            // 
            this.chkChuaIn.aaLabel = "Chỉ tấm chưa in tem";
            this.chkChuaIn.BackColor = System.Drawing.Color.White;
            this.chkChuaIn.Checked = true;
            this.chkChuaIn.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.chkChuaIn.Label = "Chỉ tấm chưa in tem";
            this.chkChuaIn.Location = new System.Drawing.Point(12, 36);
            this.chkChuaIn.Margin = new System.Windows.Forms.Padding(0, 26, 12, 0);
            this.chkChuaIn.Name = "chkChuaIn";
            this.chkChuaIn.Size = new System.Drawing.Size(200, 32);
            this.chkChuaIn.TabIndex = 0;
            this.chkChuaIn.Text = "Chỉ tấm chưa in tem";
            this.chkChuaIn.UseCustomBackColor = false;
            this.chkChuaIn.UseCustomForeColor = false;
            this.chkChuaIn.UseSelectable = false;
            this.chkChuaIn.UseStyleColors = false;
            this.chkChuaIn.UseVisualStyleBackColor = false;
            this.chkChuaIn.CheckedChanged += new System.EventHandler(this.chkChuaIn_CheckedChanged);
            // 
            // btnLayDuLieu
            // 
            this.btnLayDuLieu.BackColor = System.Drawing.Color.White;
            this.btnLayDuLieu.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnLayDuLieu.BorderRadius = 6;
            this.btnLayDuLieu.BorderSize = 1;
            this.btnLayDuLieu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLayDuLieu.FlatAppearance.BorderSize = 0;
            this.btnLayDuLieu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLayDuLieu.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnLayDuLieu.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnLayDuLieu.IconChar = FontAwesome.Sharp.IconChar.Sync;
            this.btnLayDuLieu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLayDuLieu.IconSize = 16;
            this.btnLayDuLieu.Kind = FontAwesome.Sharp.ButtonKind.Standard;
            this.btnLayDuLieu.Location = new System.Drawing.Point(224, 36);
            this.btnLayDuLieu.Margin = new System.Windows.Forms.Padding(0, 26, 12, 0);
            this.btnLayDuLieu.Name = "btnLayDuLieu";
            this.btnLayDuLieu.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnLayDuLieu.Size = new System.Drawing.Size(150, 34);
            this.btnLayDuLieu.TabIndex = 2;
            this.btnLayDuLieu.Text = "Lấy dữ liệu";
            this.btnLayDuLieu.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnLayDuLieu.UseVisualStyleBackColor = false;
            this.btnLayDuLieu.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnLayDuLieu.Click += new System.EventHandler(this.btnLayDuLieu_Click);
            // 
            // btnInTem
            // 
            this.btnInTem.BackColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnInTem.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnInTem.BorderRadius = 6;
            this.btnInTem.BorderSize = 1;
            this.btnInTem.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInTem.FlatAppearance.BorderSize = 0;
            this.btnInTem.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInTem.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnInTem.ForeColor = System.Drawing.Color.White;
            this.btnInTem.IconChar = FontAwesome.Sharp.IconChar.Qrcode;
            this.btnInTem.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnInTem.IconSize = 16;
            this.btnInTem.Kind = FontAwesome.Sharp.ButtonKind.Standard;
            this.btnInTem.Location = new System.Drawing.Point(386, 36);
            this.btnInTem.Margin = new System.Windows.Forms.Padding(0, 26, 12, 0);
            this.btnInTem.Name = "btnInTem";
            this.btnInTem.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnInTem.Size = new System.Drawing.Size(220, 34);
            this.btnInTem.TabIndex = 3;
            this.btnInTem.Text = "In tem đã chọn (F9)";
            this.btnInTem.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInTem.UseVisualStyleBackColor = false;
            this.btnInTem.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnInTem.Click += new System.EventHandler(this.btnInTem_Click);
            // 
            // S06F_InTemTamKinh
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1400, 780);
            this.Controls.Add(this.pnlBody);
            this.Name = "S06F_InTemTamKinh";
            this.Text = "In tem tấm kính";
            this.Controls.SetChildIndex(this.pnlBody, 0);
            this.pnlBody.ResumeLayout(false);
            this.pnlBody.PerformLayout();
            this.pnlLuoi.ResumeLayout(false);
            this.pnlLuoi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.flpGridTool.ResumeLayout(false);
            this.flpGridTool.PerformLayout();
            this.flpFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel pnlBody;
        private System.Windows.Forms.Panel pnlLuoi;
        private PrineVo.FlatGrid g;
        private PrineVo.Controls.CustomFlowLayoutPanel flpGridTool;
        private PrineVo.Controls.ModernSearchBox txtSearch;
        private PrineVo.Controls.FlatButton btnChonHet;
        private PrineVo.Controls.FlatButton btnBoChon;
        private System.Windows.Forms.Label lblDem;
        private PrineVo.Controls.CustomFlowLayoutPanel flpFilter;
        private PrineVo.AdaCheckBox chkChuaIn;
        private FontAwesome.Sharp.NormalButton btnLayDuLieu;
        private FontAwesome.Sharp.NormalButton btnInTem;
    }
}
