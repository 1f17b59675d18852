using System.Windows.Forms;
using PrineVo;
using FontAwesome.Sharp;

namespace EvteRo.Pos_DanhMuc
{
    partial class HangHoaDvtRow
    {
        /// <summary> Required designer variable. </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> Required method for Designer support - do not modify its contents. </summary>
        private void InitializeComponent()
        {
            this.lblMot = new System.Windows.Forms.Label();
            this.qdCboDonVi = new PrineVo.SydaraComboBox();
            this.lblBang = new System.Windows.Forms.Label();
            this.qdNumHeSo = new PrineVo.SydaraNumber();
            this.lblDvtCoBan = new System.Windows.Forms.Label();
            this.qdChkBan = new PrineVo.Controls.SydaraChip();
            this.qdChkMua = new PrineVo.Controls.SydaraChip();
            this.lblKhoaDvt = new System.Windows.Forms.Label();
            this.qdBtnXoa = new FontAwesome.Sharp.NormalButton();
            this.SuspendLayout();
            // 
            // lblMot
            // 
            this.lblMot.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblMot.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(101)))), ((int)(((byte)(115)))));
            this.lblMot.Location = new System.Drawing.Point(4, 8);
            this.lblMot.Name = "lblMot";
            this.lblMot.Size = new System.Drawing.Size(24, 28);
            this.lblMot.TabIndex = 0;
            this.lblMot.Text = "1";
            this.lblMot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // qdCboDonVi
            // 
            this.qdCboDonVi.aaCodeWidth = 90;
            this.qdCboDonVi.aaLabel = "";
            this.qdCboDonVi.aaLabelWidth = 0;
            this.qdCboDonVi.aaParaNameFilter = null;
            this.qdCboDonVi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.qdCboDonVi.BackColor = System.Drawing.Color.White;
            this.qdCboDonVi.FetchOnCascade = true;
            this.qdCboDonVi.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.qdCboDonVi.HideLabel = true;
            this.qdCboDonVi.Location = new System.Drawing.Point(34, 7);
            this.qdCboDonVi.Name = "qdCboDonVi";
            this.qdCboDonVi.Size = new System.Drawing.Size(240, 30);
            this.qdCboDonVi.TabIndex = 1;
            this.qdCboDonVi.aaItemChanged += new System.EventHandler(this.qdCboDonVi_aaItemChanged);
            // 
            // lblBang
            // 
            this.lblBang.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblBang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(101)))), ((int)(((byte)(115)))));
            this.lblBang.Location = new System.Drawing.Point(278, 8);
            this.lblBang.Name = "lblBang";
            this.lblBang.Size = new System.Drawing.Size(28, 28);
            this.lblBang.TabIndex = 2;
            this.lblBang.Text = "=";
            this.lblBang.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // qdNumHeSo
            // 
            this.qdNumHeSo.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.qdNumHeSo.aaLabelWidth = 0;
            this.qdNumHeSo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.qdNumHeSo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.qdNumHeSo.BackColor = System.Drawing.Color.White;
            this.qdNumHeSo.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.qdNumHeSo.HideLabel = true;
            this.qdNumHeSo.Location = new System.Drawing.Point(310, 7);
            this.qdNumHeSo.Name = "qdNumHeSo";
            this.qdNumHeSo.Size = new System.Drawing.Size(130, 30);
            this.qdNumHeSo.TabIndex = 3;
            this.qdNumHeSo.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.qdNumHeSo_aaTextChanged);
            // 
            // lblDvtCoBan
            // 
            this.lblDvtCoBan.AutoEllipsis = true;
            this.lblDvtCoBan.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.lblDvtCoBan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(53)))), ((int)(((byte)(65)))));
            this.lblDvtCoBan.Location = new System.Drawing.Point(448, 8);
            this.lblDvtCoBan.Name = "lblDvtCoBan";
            this.lblDvtCoBan.Size = new System.Drawing.Size(150, 28);
            this.lblDvtCoBan.TabIndex = 4;
            this.lblDvtCoBan.Text = "(ĐVT cơ bản)";
            this.lblDvtCoBan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // qdChkBan
            // 
            this.qdChkBan.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.qdChkBan.Location = new System.Drawing.Point(606, 6);
            this.qdChkBan.Margin = new System.Windows.Forms.Padding(0);
            this.qdChkBan.Name = "qdChkBan";
            this.qdChkBan.ShowCheckBox = true;
            this.qdChkBan.Size = new System.Drawing.Size(70, 32);
            this.qdChkBan.TabIndex = 5;
            this.qdChkBan.Text = "Bán";
            this.qdChkBan.UseVisualStyleBackColor = false;
            this.qdChkBan.Click += new System.EventHandler(this.qdChk_Click);
            // 
            // qdChkMua
            // 
            this.qdChkMua.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.qdChkMua.Location = new System.Drawing.Point(684, 6);
            this.qdChkMua.Margin = new System.Windows.Forms.Padding(0);
            this.qdChkMua.Name = "qdChkMua";
            this.qdChkMua.ShowCheckBox = true;
            this.qdChkMua.Size = new System.Drawing.Size(74, 32);
            this.qdChkMua.TabIndex = 6;
            this.qdChkMua.Text = "Mua";
            this.qdChkMua.UseVisualStyleBackColor = false;
            this.qdChkMua.Click += new System.EventHandler(this.qdChk_Click);
            // 
            // lblKhoaDvt
            // 
            this.lblKhoaDvt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblKhoaDvt.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblKhoaDvt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(101)))), ((int)(((byte)(115)))));
            this.lblKhoaDvt.Location = new System.Drawing.Point(756, 8);
            this.lblKhoaDvt.Name = "lblKhoaDvt";
            this.lblKhoaDvt.Size = new System.Drawing.Size(100, 28);
            this.lblKhoaDvt.TabIndex = 7;
            this.lblKhoaDvt.Text = "Đã phát sinh";
            this.lblKhoaDvt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblKhoaDvt.Visible = false;
            // 
            // qdBtnXoa
            // 
            this.qdBtnXoa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.qdBtnXoa.BackColor = System.Drawing.Color.White;
            this.qdBtnXoa.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.qdBtnXoa.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(101)))), ((int)(((byte)(115)))));
            this.qdBtnXoa.IconChar = FontAwesome.Sharp.IconChar.TrashCan;
            this.qdBtnXoa.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(91)))), ((int)(((byte)(101)))), ((int)(((byte)(115)))));
            this.qdBtnXoa.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.qdBtnXoa.IconSize = 16;
            this.qdBtnXoa.Kind = FontAwesome.Sharp.ButtonKind.Base;
            this.qdBtnXoa.Location = new System.Drawing.Point(862, 6);
            this.qdBtnXoa.Name = "qdBtnXoa";
            this.qdBtnXoa.Size = new System.Drawing.Size(34, 32);
            this.qdBtnXoa.TabIndex = 8;
            this.qdBtnXoa.UseVisualStyleBackColor = false;
            this.qdBtnXoa.Variant = FontAwesome.Sharp.ButtonVariant.TonalFilled;
            this.qdBtnXoa.Click += new System.EventHandler(this.qdBtnXoa_Click);
            // 
            // HangHoaDvtRow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblMot);
            this.Controls.Add(this.qdCboDonVi);
            this.Controls.Add(this.lblBang);
            this.Controls.Add(this.qdNumHeSo);
            this.Controls.Add(this.lblDvtCoBan);
            this.Controls.Add(this.qdChkBan);
            this.Controls.Add(this.qdChkMua);
            this.Controls.Add(this.lblKhoaDvt);
            this.Controls.Add(this.qdBtnXoa);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "HangHoaDvtRow";
            this.Size = new System.Drawing.Size(900, 44);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblMot;
        private SydaraComboBox qdCboDonVi;
        private System.Windows.Forms.Label lblBang;
        private SydaraNumber qdNumHeSo;
        private System.Windows.Forms.Label lblDvtCoBan;
        private PrineVo.Controls.SydaraChip qdChkBan;
        private PrineVo.Controls.SydaraChip qdChkMua;
        private System.Windows.Forms.Label lblKhoaDvt;
        private NormalButton qdBtnXoa;
    }
}
