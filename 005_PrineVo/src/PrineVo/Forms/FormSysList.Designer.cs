using System.ComponentModel;

namespace PrineVo.Forms
{
    partial class FormSysList
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSysList));
            this.gColor = new PrineVo.AdaGrid();
            this.btnSave = new FontAwesome.Sharp.NormalButton();
            this.g = new PrineVo.AdaGrid();
            this.cboListType = new PrineVo.SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.gColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // gColor
            // 
            this.gColor.aaColNotNull = "";
            this.gColor.AllowFiltering = true;
            this.gColor.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gColor.AutoClipboard = true;
            this.gColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gColor.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.gColor.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gColor.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Control;
            this.gColor.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gColor.EditorText = "";
            this.gColor.ExtendLastCol = true;
            this.gColor.Font = new System.Drawing.Font("Arial", 10F);
            this.gColor.ForeColor = System.Drawing.Color.Black;
            this.gColor.HideGroupedColumns = true;
            this.gColor.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.gColor.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.gColor.Location = new System.Drawing.Point(847, 62);
            this.gColor.Margin = new System.Windows.Forms.Padding(4);
            this.gColor.Name = "gColor";
            this.gColor.NewRowWatermark = "";
            this.gColor.Rows.Count = 2;
            this.gColor.Rows.DefaultSize = 28;
            this.gColor.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowFocusCell | C1.Win.C1FlexGrid.ScrollFlags.Inertial)));
            this.gColor.ShowCellLabels = true;
            this.gColor.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Selected;
            this.gColor.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.gColor.Size = new System.Drawing.Size(271, 762);
            this.gColor.StyleInfo = resources.GetString("gColor.StyleInfo");
            this.gColor.TabIndex = 3;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.White;
            this.btnSave.BorderRadius = 5;
            this.btnSave.BorderSize = 1;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(84)))), ((int)(((byte)(137)))), ((int)(((byte)(231)))));
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(79)))), ((int)(((byte)(128)))), ((int)(((byte)(216)))));
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnSave.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSave.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSave.IconSize = 22;
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSave.Kind = FontAwesome.Sharp.ButtonKind.BtnF4;
            this.btnSave.Location = new System.Drawing.Point(740, 6);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new System.Windows.Forms.Padding(1);
            this.btnSave.Size = new System.Drawing.Size(99, 36);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Lưu";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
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
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.g.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Control;
            this.g.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.ForeColor = System.Drawing.Color.Black;
            this.g.HideGroupedColumns = true;
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
            this.g.Location = new System.Drawing.Point(5, 62);
            this.g.Margin = new System.Windows.Forms.Padding(4);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ShowFocusCell | C1.Win.C1FlexGrid.ScrollFlags.Inertial)));
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Selected;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Always;
            this.g.Size = new System.Drawing.Size(834, 762);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1;
            // 
            // cboListType
            // 
            this.cboListType.aaCodeWidth = 250;
            this.cboListType.aaLabel = "Loại danh sách";
            this.cboListType.aaLabelWidth = 120;
            this.cboListType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboListType.BackColor = System.Drawing.Color.White;
            this.cboListType.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboListType.Label = "Loại danh sách";
            this.cboListType.Location = new System.Drawing.Point(17, 8);
            this.cboListType.Margin = new System.Windows.Forms.Padding(7, 6, 9, 6);
            this.cboListType.Name = "cboListType";
            this.cboListType.Size = new System.Drawing.Size(710, 31);
            this.cboListType.TabIndex = 0;
            this.cboListType.aaItemChanged += new System.EventHandler(this.cboListType_aaItemChanged);
            this.cboListType.Load += new System.EventHandler(this.cboListType_Load);
            // 
            // FormSysList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gColor);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.g);
            this.Controls.Add(this.cboListType);
            this.Location = new System.Drawing.Point(1, 41);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "FormSysList";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(1133, 838);
            this.Load += new System.EventHandler(this.FormSysList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private AdaGrid g;
        private SydaraComboBox cboListType;
        private FontAwesome.Sharp.NormalButton btnSave;
        private AdaGrid gColor;
    }
}
