namespace EvteRo.Approves
{
  partial class S00F_ApproveDef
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

    #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_ApproveDef));
            this.cboLoaiCT = new PrineVo.SydaraComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.gRule = new PrineVo.AdaGrid();
            this.gState = new PrineVo.AdaGrid();
            this.gAction = new PrineVo.AdaGrid();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gRule)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gAction)).BeginInit();
            this.SuspendLayout();
            // 
            // cboLoaiCT
            // 
            this.cboLoaiCT.aaLabel = "Loại CT";
            this.cboLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiCT.Label = "Loại CT";
            this.cboLoaiCT.Location = new System.Drawing.Point(5, 5);
            this.cboLoaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLoaiCT.Name = "cboLoaiCT";
            this.cboLoaiCT.Size = new System.Drawing.Size(395, 25);
            this.cboLoaiCT.TabIndex = 1504;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.cboLoaiCT);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 53);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(405, 84);
            this.flowLayoutPanel1.TabIndex = 1505;
            // 
            // gRule
            // 
            this.gRule.aaColNotNull = "";
            this.gRule.AllowFiltering = true;
            this.gRule.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.GroupedColumns;
            this.gRule.AutoClipboard = true;
            this.gRule.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gRule.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.gRule.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gRule.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticRow;
            this.gRule.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gRule.EditorText = "";
            this.gRule.ExtendLastCol = true;
            this.gRule.Font = new System.Drawing.Font("Arial", 10F);
            this.gRule.ForeColor = System.Drawing.Color.Black;
            this.gRule.HideGroupedColumns = true;
            this.gRule.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveNone;
            this.gRule.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveNone;
            this.gRule.Location = new System.Drawing.Point(420, 53);
            this.gRule.Name = "gRule";
            this.gRule.NewRowWatermark = "";
            this.gRule.Rows.Count = 2;
            this.gRule.Rows.DefaultSize = 28;
            this.gRule.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowBoth;
            this.gRule.ShowCellLabels = true;
            this.gRule.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.ShowActiveFilter;
            this.gRule.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Outline;
            this.gRule.Size = new System.Drawing.Size(643, 629);
            this.gRule.StyleInfo = resources.GetString("gRule.StyleInfo");
            this.gRule.TabIndex = 1506;
            // 
            // gState
            // 
            this.gState.aaColNotNull = "";
            this.gState.AllowFiltering = true;
            this.gState.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.GroupedColumns;
            this.gState.AutoClipboard = true;
            this.gState.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gState.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.gState.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gState.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticRow;
            this.gState.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gState.EditorText = "";
            this.gState.ExtendLastCol = true;
            this.gState.Font = new System.Drawing.Font("Arial", 10F);
            this.gState.ForeColor = System.Drawing.Color.Black;
            this.gState.HideGroupedColumns = true;
            this.gState.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveNone;
            this.gState.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveNone;
            this.gState.Location = new System.Drawing.Point(6, 143);
            this.gState.Name = "gState";
            this.gState.NewRowWatermark = "";
            this.gState.Rows.Count = 2;
            this.gState.Rows.DefaultSize = 28;
            this.gState.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowBoth;
            this.gState.ShowCellLabels = true;
            this.gState.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.ShowActiveFilter;
            this.gState.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Outline;
            this.gState.Size = new System.Drawing.Size(405, 258);
            this.gState.StyleInfo = resources.GetString("gState.StyleInfo");
            this.gState.TabIndex = 1507;
            // 
            // gAction
            // 
            this.gAction.aaColNotNull = "";
            this.gAction.AllowFiltering = true;
            this.gAction.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.GroupedColumns;
            this.gAction.AutoClipboard = true;
            this.gAction.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gAction.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Flat;
            this.gAction.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gAction.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticRow;
            this.gAction.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gAction.EditorText = "";
            this.gAction.ExtendLastCol = true;
            this.gAction.Font = new System.Drawing.Font("Arial", 10F);
            this.gAction.ForeColor = System.Drawing.Color.Black;
            this.gAction.HideGroupedColumns = true;
            this.gAction.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveNone;
            this.gAction.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveNone;
            this.gAction.Location = new System.Drawing.Point(6, 407);
            this.gAction.Name = "gAction";
            this.gAction.NewRowWatermark = "";
            this.gAction.Rows.Count = 2;
            this.gAction.Rows.DefaultSize = 28;
            this.gAction.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ShowBoth;
            this.gAction.ShowCellLabels = true;
            this.gAction.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.ShowActiveFilter;
            this.gAction.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Outline;
            this.gAction.Size = new System.Drawing.Size(405, 275);
            this.gAction.StyleInfo = resources.GetString("gAction.StyleInfo");
            this.gAction.TabIndex = 1508;
            // 
            // S00F_ApproveDef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1076, 695);
            this.Controls.Add(this.gAction);
            this.Controls.Add(this.gState);
            this.Controls.Add(this.gRule);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "S00F_ApproveDef";
            this.Text = "S00F_ApproveDef";
            this.Load += new System.EventHandler(this.S00F_ApproveDef_Load);
            this.Controls.SetChildIndex(this.flowLayoutPanel1, 0);
            this.Controls.SetChildIndex(this.gRule, 0);
            this.Controls.SetChildIndex(this.gState, 0);
            this.Controls.SetChildIndex(this.gAction, 0);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gRule)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gAction)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion

    private PrineVo.SydaraComboBox cboLoaiCT;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private PrineVo.AdaGrid gRule;
        private PrineVo.AdaGrid gState;
        private PrineVo.AdaGrid gAction;
    }
}
