namespace PrineVo.Forms
{
    partial class SydaraDMTree
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraDMTree));
            this.g = new AdaGrid();
            this.txtTImKiem = new SydaraSearch();
            this.trvItems = new System.Windows.Forms.TreeView();
            this.btnLoadtree = new FontAwesome.Sharp.IconButton();
            this.btnLoadAllTree = new FontAwesome.Sharp.IconButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnF8 = new FontAwesome.Sharp.IconButton();
            this.btnF7 = new FontAwesome.Sharp.IconButton();
            this.btnF5 = new FontAwesome.Sharp.IconButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowAddNew = true;
            this.g.AllowDelete = true;
            this.g.AllowFiltering = true;
            this.g.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t" +
    "";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(309, 96);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Overlap;
            this.g.Size = new System.Drawing.Size(889, 577);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1501;
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.G_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Validating += new System.ComponentModel.CancelEventHandler(this.G_Validating);
            // 
            // txtTImKiem
            // 
            // 
            // 
            // 
            this.txtTImKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTImKiem.CustomButton.Location = new System.Drawing.Point(318, 2);
            this.txtTImKiem.CustomButton.Name = "";
            this.txtTImKiem.CustomButton.Size = new System.Drawing.Size(25, 25);
            this.txtTImKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTImKiem.CustomButton.TabIndex = 1;
            this.txtTImKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTImKiem.CustomButton.UseSelectable = true;
            this.txtTImKiem.g = this.g;
            this.txtTImKiem.Label = "Tìm kiếm";
            this.txtTImKiem.Lines = new string[0];
            this.txtTImKiem.Location = new System.Drawing.Point(3, 3);
            this.txtTImKiem.MaxLength = 32767;
            this.txtTImKiem.Name = "txtTImKiem";
            this.txtTImKiem.OnRemoteSearch = null;
            this.txtTImKiem.PasswordChar = '\0';
            this.txtTImKiem.PromptText = "Tìm kiếm";
            this.txtTImKiem.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtTImKiem.SelectedText = "";
            this.txtTImKiem.SelectionLength = 0;
            this.txtTImKiem.SelectionStart = 0;
            this.txtTImKiem.ShortcutsEnabled = true;
            this.txtTImKiem.ShowButton = true;
            this.txtTImKiem.Size = new System.Drawing.Size(346, 30);
            this.txtTImKiem.TabIndex = 99;
            this.txtTImKiem.Tag = "N";
            this.txtTImKiem.UseSelectable = true;
            this.txtTImKiem.WaterMark = "Tìm kiếm";
            this.txtTImKiem.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtTImKiem.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // trvItems
            // 
            this.trvItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.trvItems.Font = new System.Drawing.Font("Segoe UI", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trvItems.FullRowSelect = true;
            this.trvItems.ItemHeight = 24;
            this.trvItems.LineColor = System.Drawing.Color.DeepSkyBlue;
            this.trvItems.Location = new System.Drawing.Point(9, 81);
            this.trvItems.Name = "trvItems";
            this.trvItems.Size = new System.Drawing.Size(294, 588);
            this.trvItems.TabIndex = 105;
            this.trvItems.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvItems_BeforeExpand);
            this.trvItems.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvItems_AfterSelect);
            this.trvItems.Click += new System.EventHandler(this.trvItems_Click);
            this.trvItems.DoubleClick += new System.EventHandler(this.trvItems_DoubleClick);
            // 
            // btnLoadtree
            // 
            this.btnLoadtree.AutoSize = true;
            this.btnLoadtree.IconChar = FontAwesome.Sharp.IconChar.AngleRight;
            this.btnLoadtree.IconColor = System.Drawing.Color.Black;
            this.btnLoadtree.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLoadtree.IconSize = 22;
            this.btnLoadtree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoadtree.Location = new System.Drawing.Point(7, 51);
            this.btnLoadtree.Margin = new System.Windows.Forms.Padding(10, 1, 3, 1);
            this.btnLoadtree.Name = "btnLoadtree";
            this.btnLoadtree.Size = new System.Drawing.Size(92, 29);
            this.btnLoadtree.TabIndex = 1512;
            this.btnLoadtree.Tag = "L,S";
            this.btnLoadtree.Text = "Load tree";
            this.btnLoadtree.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoadtree.Click += new System.EventHandler(this.btnLoadtree_Click);
            // 
            // btnLoadAllTree
            // 
            this.btnLoadAllTree.AutoSize = true;
            this.btnLoadAllTree.IconChar = FontAwesome.Sharp.IconChar.AngleDoubleRight;
            this.btnLoadAllTree.IconColor = System.Drawing.Color.Black;
            this.btnLoadAllTree.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnLoadAllTree.IconSize = 22;
            this.btnLoadAllTree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLoadAllTree.Location = new System.Drawing.Point(106, 51);
            this.btnLoadAllTree.Margin = new System.Windows.Forms.Padding(10, 1, 3, 1);
            this.btnLoadAllTree.Name = "btnLoadAllTree";
            this.btnLoadAllTree.Size = new System.Drawing.Size(83, 29);
            this.btnLoadAllTree.TabIndex = 1512;
            this.btnLoadAllTree.Tag = "L,S";
            this.btnLoadAllTree.Text = "Load all";
            this.btnLoadAllTree.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLoadAllTree.Click += new System.EventHandler(this.btnLoadAllTree_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.txtTImKiem);
            this.panel1.Location = new System.Drawing.Point(309, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(889, 37);
            this.panel1.TabIndex = 1514;
            // 
            // btnF8
            // 
            this.btnF8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF8.ForeColor = System.Drawing.Color.Gray;
            this.btnF8.IconChar = FontAwesome.Sharp.IconChar.Download;
            this.btnF8.IconColor = System.Drawing.Color.Black;
            this.btnF8.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF8.IconSize = 22;
            this.btnF8.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF8.Location = new System.Drawing.Point(735, 10);
            this.btnF8.Name = "btnF8";
            this.btnF8.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF8.Size = new System.Drawing.Size(83, 34);
            this.btnF8.TabIndex = 1519;
            this.btnF8.Text = "Export";
            this.btnF8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF8.UseVisualStyleBackColor = true;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnF7
            // 
            this.btnF7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF7.ForeColor = System.Drawing.Color.Gray;
            this.btnF7.IconChar = FontAwesome.Sharp.IconChar.Upload;
            this.btnF7.IconColor = System.Drawing.Color.Black;
            this.btnF7.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF7.IconSize = 22;
            this.btnF7.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF7.Location = new System.Drawing.Point(838, 10);
            this.btnF7.Name = "btnF7";
            this.btnF7.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF7.Size = new System.Drawing.Size(84, 34);
            this.btnF7.TabIndex = 1518;
            this.btnF7.Text = "Import";
            this.btnF7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF7.UseVisualStyleBackColor = true;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF5
            // 
            this.btnF5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnF5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF5.ForeColor = System.Drawing.Color.Gray;
            this.btnF5.IconChar = FontAwesome.Sharp.IconChar.TrashAlt;
            this.btnF5.IconColor = System.Drawing.Color.Black;
            this.btnF5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF5.IconSize = 22;
            this.btnF5.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnF5.Location = new System.Drawing.Point(942, 10);
            this.btnF5.Name = "btnF5";
            this.btnF5.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnF5.Size = new System.Drawing.Size(64, 34);
            this.btnF5.TabIndex = 1520;
            this.btnF5.Text = "Xóa";
            this.btnF5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF5.UseVisualStyleBackColor = true;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // SydaraDMTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1203, 677);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnLoadAllTree);
            this.Controls.Add(this.btnLoadtree);
            this.Controls.Add(this.trvItems);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "SydaraDMTree";
            this.Padding = new System.Windows.Forms.Padding(9, 50, 9, 8);
            this.Text = "SydaraDMTree";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SydaraDMTree_FormClosing);
            this.Load += new System.EventHandler(this.SydaraDMTree_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.trvItems, 0);
            this.Controls.SetChildIndex(this.btnLoadtree, 0);
            this.Controls.SetChildIndex(this.btnLoadAllTree, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnF7, 0);
            this.Controls.SetChildIndex(this.btnF8, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
