/*
 * Provides an editor for the rows of the sys_list table, grouped by their ListType value. On Load,
 * one radio button is built per distinct ListType in the left panel, and clicking a button fills
 * grid g with that type's rows and applies a fixed column layout. The MaMau column uses a combo
 * fed by the same color table that gColor shows as a reference palette. Saving hands g's table and
 * a select over sys_List to Db.QueryUpdateTable. FormSysList_Load is attached in
 * InitializeComponent, so it runs only after the designer has created every control.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using static PrineVo.Views;
using PrineVo.Controls;
using System.Drawing;
using System.ComponentModel;

namespace PrineVo.Forms
{
    [ToolboxItem(false)]
    public class PanelSysListSetting : UserControl
    {
        private AdaGrid g;
        private FontAwesome.Sharp.NormalButton btnSave;
        private AdaGrid gColor;
        private System.Windows.Forms.FlowLayoutPanel flpLoaiList;
        private System.Windows.Forms.Label lblTitle;
        private TextEditor txtCode;
        private Label label1;
        private IContainer components = null;

        public PanelSysListSetting()
        {
	        InitializeComponent();
        }
 
        private void FormSysList_Load(object sender, EventArgs e)
        {
	        // Lets the user append rows to whichever list type is loaded.
	        g.AllowAddNew = true;

            LoadLoaiList();
	        // The lambda runs LoadCboMau on each fetch, so the combo receives a freshly built
	        // color table rather than gColor's instance.
	        g.RegisterComboGrid("MaMau", cbo => {
                cbo.WithFetchTable(()=> LoadCboMau());
            });
            g.AfterEdit += G_AfterEdit;
            gColor.DataSource = LoadCboMau();
		    // Only Code is shown, with its cell painted from the Name column, which holds the same
		    // color text.
		    gColor.Options.WithCols(new List<ColView>() { new ColView() { ColName = "Code", CellColor = "Name", Title = "Color" }, new ColView() { ColName = "Name", Visible = false } });
            gColor.AfterFormat();

        }
        private void LoadLoaiList()
        {
            // Layout is suspended so the panel arranges all buttons once; the finally resumes it
            // even if the query throws.
            flpLoaiList.SuspendLayout();
            try
            {
                string sqlCommand = @"SELECT DISTINCT Code = ListType FROM sys_list ORDER BY ListType";
                var lstLoaiPT = Db.Query<CodeNameItem>(sqlCommand);
                foreach (var item in lstLoaiPT)
                {
                    var btn = BuildLeftButton(item);
                    // Since C# 5 each foreach iteration gets a new item variable, so every button
                    // loads its own list type.
                    btn.Click += (ss, ee) =>
                    {
                        LoadGrid(item);
                    };
                    flpLoaiList.Controls.Add(btn);
                }
            }
            finally
            {
                flpLoaiList.ResumeLayout();
            }
        }
        private FlatRadioButton BuildLeftButton(CodeNameItem item)
        {
            var radBtn = new FlatRadioButton();
            radBtn.AutoSize = false;
            radBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            radBtn.Customizeable = false;
            radBtn.FlatInnerBackColor = System.Drawing.Color.FromArgb(83, 97, 212);
            radBtn.FlatUnCheckedColor = System.Drawing.Color.FromArgb(104, 110, 134);
            radBtn.Font = new System.Drawing.Font("Verdana", 12F);
            radBtn.ForeColor = FlatColors.FlatButtonPrimary;
            radBtn.MinimumSize = new System.Drawing.Size(0, 21);
            // This assignment replaces the one above; with the designer width of 164 each button
            // is 162 wide, matching the 1-pixel left and right margins.
            radBtn.MinimumSize = new System.Drawing.Size(flpLoaiList.Width - 2, 25);
            radBtn.Size = new System.Drawing.Size(flpLoaiList.Width - 2, 25);
            radBtn.TabIndex = 0;
            radBtn.TabStop = true;
            radBtn.UseVisualStyleBackColor = true;
            radBtn.Location = new Point(1, 1);
            radBtn.Name = "btnList" + item.Code;
            radBtn.Margin = new Padding(1, 5, 1, 0);
            // Falls back to Code when Name is null.
            radBtn.Text = item.Name ?? item.Code;
            return radBtn;
        }


        private void G_AfterEdit(object sender, RowColEventArgs e)
        {
           
        }
   

        private void btnSave_Click(object sender, EventArgs e)
        {
            string sqlSelect = "select * from sys_List";
            // Only the list type currently loaded in g is passed for saving.
            Db.QueryUpdateTable(sqlSelect, g.Table);

            Msg.SaveOk();


        }
        /// <summary>
        /// Builds a two-column table of color names, first FlatColors.ColorList in its order, then
        /// every KnownColor member; Code and Name always hold the same value.
        /// </summary>
        private DataTable LoadCboMau()
        {
            DataTable dt = new DataTable();

            dt.AddColumn("Code");
            dt.AddColumn("Name");
            foreach (string item in FlatColors.ColorList)
            {
                // The row is added before its cells are filled; a DataTable allows setting values
                // on an attached row.
                var row = dt.NewRow();
                dt.Rows.Add(row);
                row["Code"] = item;
                row["Name"] = item;

            }

            foreach (KnownColor knowcolor in Enum.GetValues(typeof(KnownColor)))
            {
                var row = dt.NewRow();
                dt.Rows.Add(row);
                row["Code"] = knowcolor;
                row["Name"] = knowcolor;
            }

            return dt;
        }
        private void LoadGrid(CodeNameItem item)
        {
            // Shows the selected ListType in the read-only txtCode box.
            txtCode.Text = item.Code;
            string sqlCommand = "select  *  from sys_List where ListType = @ListType";
            // Redraw is off while the data source and columns change, so the grid repaints once at
            // the end.
            g.Redraw = false;
            try
            {
			    // The type code is passed as the @ListType parameter, not concatenated into the
			    // SQL.
			    g.DataSource = Db.QueryReturnTable(sqlCommand, "@ListType", item.Code);
            }
            finally
            {
                // In the finally block, so the column layout and Redraw = true are applied even
                // when the query fails; ListCode cells are colored from the MaMau value of the
                // same row.
                g.Options.WithColViews(ColView.WithEditable("STT","STT",10),
		            ColView.WithEditable("SapXep","Thứ tự",30),		            
		            ColView.WithEditable("MaMau","Màu",80), 
		            ColView.WithCellColor("ListCode","Mã",100,"MaMau"),		            
		            ColView.WithEditable("ListName","Tên",120),
					ColView.WithEditable("MacDinh","Chọn mặc định",80),
					ColView.WithEditable("MultiSelect","Chọn nhiều",80),
		            ColView.WithEditable("GhiSo","Ghi sổ",80),
                    ColView.WithEditable("Nhom","Nhóm",80),
                    ColView.WithEditable("Note","Ghi chú",120),		      		      
                    ColView.WithHide("ListName2"),
	                ColView.WithHide("RowID"));
                   g.FormatGridView();
                g.Redraw = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's components container only on explicit disposal, not from the
            // finalizer.
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelSysListSetting));
            this.flpLoaiList = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtCode = new TextEditor();
            this.gColor = new AdaGrid();
            this.btnSave = new FontAwesome.Sharp.NormalButton();
            this.g = new AdaGrid();
            ((ISupportInitialize)(this.gColor)).BeginInit();
            ((ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // flpLoaiList
            // 
            this.flpLoaiList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flpLoaiList.AutoScroll = true;
            this.flpLoaiList.BackColor = System.Drawing.Color.White;
            this.flpLoaiList.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.flpLoaiList.Location = new System.Drawing.Point(4, 39);
            this.flpLoaiList.Name = "flpLoaiList";
            this.flpLoaiList.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.flpLoaiList.Size = new System.Drawing.Size(164, 454);
            this.flpLoaiList.TabIndex = 105;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.lblTitle.Location = new System.Drawing.Point(9, 9);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(165, 30);
            this.lblTitle.TabIndex = 107;
            this.lblTitle.Text = "Loại danh sách\r\n";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 11F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.LightSeaGreen;
            this.label1.Location = new System.Drawing.Point(1061, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(134, 25);
            this.label1.TabIndex = 109;
            this.label1.Text = "Bảng mã màu";
            // 
            // txtCode
            // 
            this.txtCode.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtCode.aaLabelWidth = 120;
            this.txtCode.aaMultiline = false;
            this.txtCode.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtCode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCode.BackColor = System.Drawing.Color.White;
            this.txtCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtCode.Enabled = false;
            this.txtCode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCode.Label = "Đang chọn";
            this.txtCode.Location = new System.Drawing.Point(177, 6);
            this.txtCode.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtCode.MaxLength = 0;
            this.txtCode.Name = "txtCode";
            this.txtCode.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtCode.Size = new System.Drawing.Size(437, 26);
            this.txtCode.TabIndex = 108;
            // 
            // gColor
            // 
            this.gColor.aaColNotNull = "";
            this.gColor.AllowFiltering = true;
            this.gColor.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gColor.AutoClipboard = true;
            this.gColor.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            this.gColor.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.gColor.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gColor.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gColor.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gColor.EditorText = "";
            this.gColor.ExtendLastCol = true;
            this.gColor.Font = new System.Drawing.Font("Arial", 10F);
            this.gColor.ForeColor = System.Drawing.Color.Black;
            this.gColor.HideGroupedColumns = true;
            this.gColor.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gColor.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gColor.Location = new System.Drawing.Point(1019, 39);
            this.gColor.Margin = new System.Windows.Forms.Padding(4);
            this.gColor.Name = "gColor";
            this.gColor.NewRowWatermark = "";
            this.gColor.Rows.Count = 2;
            this.gColor.Rows.DefaultSize = 28;
            this.gColor.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            this.gColor.ShowCellLabels = true;
            this.gColor.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.OnFocus;
            this.gColor.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Save;
            this.gColor.Size = new System.Drawing.Size(176, 454);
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
            this.btnSave.Kind = FontAwesome.Sharp.ButtonKind.Light;
            this.btnSave.Location = new System.Drawing.Point(618, 5);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Padding = new System.Windows.Forms.Padding(1);
            this.btnSave.Size = new System.Drawing.Size(77, 29);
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
            this.g.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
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
            this.g.Location = new System.Drawing.Point(175, 39);
            this.g.Margin = new System.Windows.Forms.Padding(4);
            this.g.Name = "g";
            this.g.NewRowWatermark = "";
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 28;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll | C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn;
            this.g.ShowCellLabels = true;
            this.g.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.OnFocus;
            this.g.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Save;
            this.g.Size = new System.Drawing.Size(836, 454);
            this.g.StyleInfo = resources.GetString("g.StyleInfo");
            this.g.TabIndex = 1;
            // 
            // PanelSysListSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.flpLoaiList);
            this.Controls.Add(this.gColor);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.g);
            this.Location = new System.Drawing.Point(1, 41);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "PanelSysListSetting";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(1200, 500);
            this.Load += new System.EventHandler(this.FormSysList_Load);
            ((ISupportInitialize)(this.gColor)).EndInit();
            ((ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
