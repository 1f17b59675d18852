using PrineVo;
using PrineVo.Panels;
using FontAwesome.Sharp;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Crm
{
    partial class S12F_Task
    {
        private System.ComponentModel.IContainer components = null;
        public KanbanBoardPanel kbbTasks;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.kbbTasks = new KanbanBoardPanel();
            this.btnRefresh = new NormalButton();
            this.dtpNgayChungTu = new PrineVo.DateEditor();
            this.groupBox1 = new GroupBox();
            this.cboLoaiCongViec = new PrineVo.SydaraComboBox();
            this.btnTimDonHang = new NormalButton();
            this.lblID2 = new Label();
            this.grpTask = new S12F_TaskSingle();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kbbTasks
            // 
            this.kbbTasks.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.kbbTasks.ColumnWidth = 0;
            this.kbbTasks.Location = new Point(7, 93);
            this.kbbTasks.Name = "kbbTasks";
            this.kbbTasks.Size = new Size(999, 608);
            this.kbbTasks.TabIndex = 0;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnRefresh.BackColor = Color.White;
            this.btnRefresh.BorderRadius = 5;
            this.btnRefresh.BorderSize = 1;
            this.btnRefresh.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnRefresh.FlatStyle = FlatStyle.Flat;
            this.btnRefresh.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.btnRefresh.ForeColor = Color.Gray;
            this.btnRefresh.IconChar = IconChar.ArrowRotateRight;
            this.btnRefresh.IconFont = IconFont.Auto;
            this.btnRefresh.IconSize = 22;
            this.btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRefresh.Kind = ButtonKind.Primary;
            this.btnRefresh.Location = new Point(620, 9);
            this.btnRefresh.Margin = new Padding(2, 0, 2, 1);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new Padding(1);
            this.btnRefresh.Size = new Size(91, 34);
            this.btnRefresh.TabIndex = 1507;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += this.btnRefresh_Click;
            // 
            // dtpNgayChungTu
            // 
            this.dtpNgayChungTu.aaLabelWidth = 120;
            this.dtpNgayChungTu.AllowEdit = false;
            this.dtpNgayChungTu.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dtpNgayChungTu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpNgayChungTu.BackColor = Color.White;
            this.dtpNgayChungTu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.dtpNgayChungTu.Label = "Ngày chứng từ";
            this.dtpNgayChungTu.Location = new Point(429, 11);
            this.dtpNgayChungTu.Margin = new Padding(4);
            this.dtpNgayChungTu.Name = "dtpNgayChungTu";
            this.dtpNgayChungTu.Size = new Size(243, 33);
            this.dtpNgayChungTu.TabIndex = 1508;
            this.dtpNgayChungTu.UseCustomBackColor = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right));
            this.groupBox1.Controls.Add(this.lblID2);
            this.groupBox1.Controls.Add(this.cboLoaiCongViec);
            this.groupBox1.Controls.Add(this.dtpNgayChungTu);
            this.groupBox1.Location = new Point(7, 51);
            this.groupBox1.Margin = new Padding(1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(1);
            this.groupBox1.Size = new Size(999, 46);
            this.groupBox1.TabIndex = 1509;
            this.groupBox1.TabStop = false;
            // 
            // cboLoaiCongViec
            // 
            this.cboLoaiCongViec.aaLabel = "Công việc";
            this.cboLoaiCongViec.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cboLoaiCongViec.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboLoaiCongViec.BackColor = Color.White;
            this.cboLoaiCongViec.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.cboLoaiCongViec.Label = "Công việc";
            this.cboLoaiCongViec.Location = new Point(674, 11);
            this.cboLoaiCongViec.Margin = new Padding(5, 5, 7, 5);
            this.cboLoaiCongViec.Name = "cboLoaiCongViec";
            this.cboLoaiCongViec.Size = new Size(313, 24);
            this.cboLoaiCongViec.TabIndex = 1509;
            this.cboLoaiCongViec.aaItemChanged += this.cboLoaiCongViec_aaItemChanged;
            // 
            // btnTimDonHang
            // 
            this.btnTimDonHang.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnTimDonHang.BackColor = Color.White;
            this.btnTimDonHang.BorderRadius = 5;
            this.btnTimDonHang.BorderSize = 1;
            this.btnTimDonHang.FlatAppearance.BorderColor = Color.FromArgb(47, 168, 210);
            this.btnTimDonHang.FlatStyle = FlatStyle.Flat;
            this.btnTimDonHang.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point);
            this.btnTimDonHang.ForeColor = Color.Gray;
            this.btnTimDonHang.IconChar = IconChar.FolderOpen;
            this.btnTimDonHang.IconFont = IconFont.Auto;
            this.btnTimDonHang.IconSize = 22;
            this.btnTimDonHang.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTimDonHang.Kind = ButtonKind.Primary;
            this.btnTimDonHang.Location = new Point(436, 8);
            this.btnTimDonHang.Margin = new Padding(2, 0, 2, 1);
            this.btnTimDonHang.Name = "btnTimDonHang";
            this.btnTimDonHang.Padding = new Padding(1);
            this.btnTimDonHang.Size = new Size(151, 34);
            this.btnTimDonHang.TabIndex = 1511;
            this.btnTimDonHang.Text = "Tìm đơn hàng";
            this.btnTimDonHang.TextAlign = ContentAlignment.MiddleRight;
            this.btnTimDonHang.UseVisualStyleBackColor = false;
            this.btnTimDonHang.Click += this.btnTimDonHang_Click;
            // 
            // lblID2
            // 
            this.lblID2.AutoSize = true;
            this.lblID2.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            this.lblID2.ForeColor = Color.FromArgb(255, 128, 0);
            this.lblID2.Location = new Point(7, 11);
            this.lblID2.Name = "lblID2";
            this.lblID2.Size = new Size(42, 20);
            this.lblID2.TabIndex = 1510;
            this.lblID2.Text = "ID2: ";
            // 
            // grpTask
            // 
            this.grpTask.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.grpTask.BackColor = Color.White;
            this.grpTask.BorderStyle = BorderStyle.Fixed3D;
            this.grpTask.Context = null;
            this.grpTask.Location = new Point(325, 116);
            this.grpTask.Margin = new Padding(4);
            this.grpTask.Name = "grpTask";
            this.grpTask.Size = new Size(890, 621);
            this.grpTask.TabIndex = 1510;

            // 
            // S12F_Task
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1011, 707);
            this.Controls.Add(this.btnTimDonHang);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.kbbTasks);
            this.Controls.Add(this.grpTask);
            this.Name = "S12F_Task";
            this.Text = "Phân công việc";
            this.Load += this.S12F_Task_Load;
            this.Controls.SetChildIndex(this.grpTask, 0);
            this.Controls.SetChildIndex(this.kbbTasks, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.btnTimDonHang, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private NormalButton btnRefresh;
        private DateEditor dtpNgayChungTu;
        private GroupBox groupBox1;
        private S12F_TaskSingle grpTask;
        private SydaraComboBox cboLoaiCongViec;
        private NormalButton btnTimDonHang;
        private Label lblID2;
    }
}
