namespace PrineVo.Module.Settings
{
    partial class PanelMenuFormSetting
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelMenuFormSetting));
            this.cboModule = new PrineVo.SydaraComboBox();
            this.lblLine = new System.Windows.Forms.Label();
            this.gMenu = new PrineVo.AdaGrid();
            this.pnlWrapper = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // cboModule
            // 
            this.cboModule.aaCodeWidth = 500;
            this.cboModule.aaLabel = "Phân hệ";
            this.cboModule.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboModule.BackColor = System.Drawing.Color.White;
            this.cboModule.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboModule.Label = "Phân hệ";
            this.cboModule.Location = new System.Drawing.Point(3, 19);
            this.cboModule.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboModule.Name = "cboModule";
            this.cboModule.Size = new System.Drawing.Size(332, 31);
            this.cboModule.TabIndex = 1;
            this.cboModule.aaItemChanged += new System.EventHandler(this.cboModule_aaItemChanged);
            this.cboModule.Load += new System.EventHandler(this.cboModule_Load);
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(0, 4);
            this.lblLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(12780, 1);
            this.lblLine.TabIndex = 9999;
            // 
            // gMenu
            // 
            this.gMenu.aaColNotNull = "";
            this.gMenu.AllowFiltering = true;
            this.gMenu.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gMenu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.gMenu.AutoClipboard = true;
            this.gMenu.BackColor = System.Drawing.Color.White;
            this.gMenu.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.gMenu.ColumnInfo = "10,1,0,0,0,115,Columns:0{Width:50;Name:\"STT\";Style:\"TextAlign:CenterBottom;\";}\t";
            this.gMenu.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.gMenu.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gMenu.EditorText = "";
            this.gMenu.ExtendLastCol = true;
            this.gMenu.Font = new System.Drawing.Font("Arial", 10F);
            this.gMenu.ForeColor = System.Drawing.Color.Black;
            this.gMenu.HideGroupedColumns = true;
            this.gMenu.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gMenu.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gMenu.Location = new System.Drawing.Point(4, 61);
            this.gMenu.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.gMenu.Name = "gMenu";
            this.gMenu.NewRowWatermark = "";
            this.gMenu.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.Both;
            this.gMenu.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.gMenu.ShowCellLabels = true;
            this.gMenu.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gMenu.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.WithColors;
            this.gMenu.Size = new System.Drawing.Size(331, 835);
            this.gMenu.StyleInfo = resources.GetString("gMenu.StyleInfo");
            this.gMenu.TabIndex = 10001;
            this.gMenu.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gMenu_AfterSelChange);
            this.gMenu.Click += new System.EventHandler(this.gForm_Click);
            // 
            // pnlWrapper
            // 
            this.pnlWrapper.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlWrapper.AutoScroll = true;
            this.pnlWrapper.Location = new System.Drawing.Point(343, 10);
            this.pnlWrapper.Margin = new System.Windows.Forms.Padding(4);
            this.pnlWrapper.Name = "pnlWrapper";
            this.pnlWrapper.Size = new System.Drawing.Size(918, 887);
            this.pnlWrapper.TabIndex = 10002;
            // 
            // PanelMenuFormSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlWrapper);
            this.Controls.Add(this.gMenu);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.cboModule);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PanelMenuFormSetting";
            this.Size = new System.Drawing.Size(1266, 907);
            this.Load += new System.EventHandler(this.FrmMenuForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private SydaraComboBox cboModule;
        private System.Windows.Forms.Label lblLine;
        private AdaGrid gMenu;
        private System.Windows.Forms.Panel pnlWrapper;
    }
}
