/*
 * Shows system log entries filtered by log type. On load the combo box is filled with the types
 * from SYS_LoaiNhatKyHT. The Lấy thông tin button sends the selected type code to
 * sys_GetThongTinHeThong and binds the returned table to the grid. It then applies the stored
 * layout for "NhatKyHeThong.g".
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PrineVo;
using WelteRex;
using static PrineVo.Views;
using MetroFramework;
using MetroFramework.Controls;

namespace HeThong
{
    public class NhatKyHeThong : SydaraForm, IFormAddTap
    {
        #region Khai bao mo ta _public

        #endregion

        #region Khai bao _private

        #endregion

        #region [ Windown Form Designer Generated Code ]
        private SydaraComboBox cboLoaiCT;
        private AdaGrid g;
        /// <summary>
        /// Holds the last fetched result; each GetData call replaces it.
        /// </summary>
        private DataTable dtInfo;

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NhatKyHeThong));
            this.cboLoaiCT = new PrineVo.SydaraComboBox();
            this.g = new PrineVo.AdaGrid();
            this.btnLayDL = new MetroFramework.Controls.MetroLink();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(778, 7);
            this.btnF4.Visible = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click_1);
            // 
            // btnESC
            // 
            this.btnESC.Location = new System.Drawing.Point(848, 7);
            // 
            // lblLine
            // 
            this.lblLine.Size = new System.Drawing.Size(927, 1);
            // 
            // cboLoaiCT
            // 
            this.cboLoaiCT.aaCodeWidth = 160;
            this.cboLoaiCT.aaLabel = "Chọn loại chứng từ";
            this.cboLoaiCT.aaLabelWidth = 140;
            this.cboLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLoaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLoaiCT.Location = new System.Drawing.Point(5, 57);
            this.cboLoaiCT.Margin = new System.Windows.Forms.Padding(4, 4, 6, 4);
            this.cboLoaiCT.Name = "cboLoaiCT";
            this.cboLoaiCT.Size = new System.Drawing.Size(552, 24);
            this.cboLoaiCT.TabIndex = 0;
            // 
            // g
            // 
            this.g.aaColNotNull = "";
            this.g.AllowEditing = false;
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.AutoClipboard = true;
            this.g.BackColor = System.Drawing.Color.White;
            this.g.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.g.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.g.EditorText = "";
            this.g.ExtendLastCol = true;
            this.g.Font = new System.Drawing.Font("Arial", 10F);
            this.g.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.g.Location = new System.Drawing.Point(0, 88);
            this.g.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.g.Name = "g";
            this.g.Rows.DefaultSize = 20;
            this.g.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.KeepFocusRectInView;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.g.ShowCellLabels = true;
            this.g.Size = new System.Drawing.Size(922, 386);
            this.g.TabIndex = 2;
            // 
            // btnLayDL
            // 
            this.btnLayDL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLayDL.Image = PrineVo.Properties.Resources.btnApply;
            this.btnLayDL.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnLayDL.ImageSize = 32;
            this.btnLayDL.Location = new System.Drawing.Point(563, 51);
            this.btnLayDL.Name = "btnLayDL";
            this.btnLayDL.NoFocusImage = PrineVo.Properties.Resources.btnApply_NoFocus;
            this.btnLayDL.Size = new System.Drawing.Size(118, 34);
            this.btnLayDL.TabIndex = 16;
            this.btnLayDL.Text = "Lấy thông tin";
            this.btnLayDL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnLayDL.UseSelectable = true;
            this.btnLayDL.UseStyleColors = true;
            this.btnLayDL.Click += new System.EventHandler(this.btnLayDL_Click);
            // 
            // NhatKyHeThong
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(925, 476);
            this.Controls.Add(this.btnLayDL);
            this.Controls.Add(this.cboLoaiCT);
            this.Controls.Add(this.g);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.Name = "NhatKyHeThong";
            this.Padding = new System.Windows.Forms.Padding(9, 50, 9, 8);
            this.Text = "NHẬT KÝ HỆ THỐNG";
            this.Load += new System.EventHandler(this.ThongTinCongTy_Load);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.cboLoaiCT, 0);
            this.Controls.SetChildIndex(this.btnLayDL, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }
        protected MetroLink btnLayDL;
        #endregion

        #region Ham khoi tao
        public NhatKyHeThong()
        {
            InitializeComponent();
            // Must match the key passed to SetFormatGrid so the saved layout applies to this grid.
            g.Options.GridName = "NhatKyHeThong.g";
        }
        #endregion

        #region Cac su kien control
        private void ThongTinCongTy_Load(object sender, EventArgs e)
        {
            LoadForm();
        }
        #endregion

        #region Cac Ham thao thac voi bien co db
        private void GetData()
        {
            // The selected combo code becomes @LoaiNhatKy.
            dtInfo = Db.ProcReturnTable("sys_GetThongTinHeThong", 
                                        new object[] {"@LoaiNhatKy", SqlDbType.NVarChar, cboLoaiCT.aaValueCode});

            // Redraw is off while binding and formatting, so the grid repaints once at the end.
            g.Redraw = false;
            g.DataSource = dtInfo;
            g.SetFormatGrid("NhatKyHeThong.g");
            g.Redraw = true;

        }
        #endregion

        #region Cac Ham thao tác trên form
        /// <summary>
        /// Load du lieu vao form
        /// </summary>
        void LoadForm()
        {
            // Columns are aliased to Code and Name; aaValueCode later returns the chosen Code.
            cboLoaiCT.aaDataSource = Db.QueryReturnTable("select Code=MaLoai, [Name]=TenLoai from dbo.SYS_LoaiNhatKyHT");
        }
        #endregion

        private void btnLayDL_Click(object sender, EventArgs e)
        {
            GetData();
        }

        private void btnF4_Click_1(object sender, EventArgs e)
        {
        }
    }
}
