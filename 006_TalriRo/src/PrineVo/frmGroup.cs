/*
 * Adds a user group by name. New clears and unlocks the name box, and the save button btnF4
 * rejects blank or already-existing names. After a successful save it locks the box and the save
 * button, re-enables New, and raises aaLoadGroup so a listener can reload groups. btnF4, btnESC,
 * flpButtons and lblLine come from SydaraForm.
 */
namespace PrineVo
{
    using TalriRo;
    using TalriRo.Funcs;
    using static PrineVo.Views;
    using System;
    using System.Windows.Forms;

    public class frmGroup : SydaraForm
    {
        public frmGroup()
        {
            InitializeComponent();
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            txtGroupName.Text = "";
            btnF4.Enabled = true;
            txtGroupName.Enabled = true;
            txtGroupName.Focus();
        }

        private void btnThoat_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
        }
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGroup));
            this.Label1 = new System.Windows.Forms.Label();
            this.txtGroupName = new System.Windows.Forms.TextBox();
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.btnNew = new MetroFramework.Controls.MetroLink();
            this.GroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnF4
            // 
            this.btnF4.Location = new System.Drawing.Point(397, 7);
            this.btnF4.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(3, 28);
            this.Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(55, 13);
            this.Label1.TabIndex = 2;
            this.Label1.Text = "Tên nhóm";
            // 
            // txtGroupName
            // 
            this.txtGroupName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGroupName.Location = new System.Drawing.Point(87, 20);
            this.txtGroupName.Margin = new System.Windows.Forms.Padding(4);
            this.txtGroupName.Name = "txtGroupName";
            this.txtGroupName.Size = new System.Drawing.Size(392, 26);
            this.txtGroupName.TabIndex = 0;
            this.txtGroupName.TextChanged += new System.EventHandler(this.txtGroupName_TextChanged);
            // 
            // GroupBox1
            // 
            this.GroupBox1.Controls.Add(this.txtGroupName);
            this.GroupBox1.Controls.Add(this.Label1);
            this.GroupBox1.Location = new System.Drawing.Point(43, 85);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Size = new System.Drawing.Size(486, 91);
            this.GroupBox1.TabIndex = 0;
            this.GroupBox1.TabStop = false;
            this.GroupBox1.Text = "Thông tin";
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Enabled = false;
            this.btnNew.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.Image")));
            this.btnNew.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNew.ImageSize = 0;
            this.btnNew.Location = new System.Drawing.Point(286, 7);
            this.btnNew.Name = "btnNew";
            this.btnNew.NoFocusImage = ((System.Drawing.Image)(resources.GetObject("btnNew.NoFocusImage")));
            this.btnNew.Size = new System.Drawing.Size(79, 36);
            this.btnNew.Style = MetroFramework.MetroColorStyle.Blue;
            this.btnNew.TabIndex = 67;
            this.btnNew.Text = "Thêm";
            this.btnNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNew.UseSelectable = true;
            this.btnNew.UseStyleColors = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // frmGroup
            // 
            this.ClientSize = new System.Drawing.Size(580, 228);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.GroupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGroup";
            this.Text = "Nhóm Người Dùng";
            this.Controls.SetChildIndex(this.GroupBox1, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnF4, 0);
            this.flpButtons.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.lblLine, 0);
            this.Controls.SetChildIndex(this.btnNew, 0);
            this.GroupBox1.ResumeLayout(false);
            this.GroupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtGroupName.Text.Trim().Length == 0)
                {
                    Msg.Warning("Tên nhóm không được để trống!");
                }
                else if (txtGroupName.Text.Trim() == HeThongFuncs.GetGroupExist(txtGroupName.Text.Trim()))
                {
                    Msg.Warning("Tên nhóm đã tồn tại vui lòng kiểm tra lại!");
                }
                else
                {
                    // The untrimmed text is passed as both arguments.
                    HeThongFuncs.Save_Group(txtGroupName.Text, txtGroupName.Text);
                    Msg.Info("Đã lưu !");
                    btnF4.Enabled = false;
                    txtGroupName.Enabled = false;
                    btnNew.Enabled = true;
                    // With no subscriber the null-conditional call does nothing.
                    this.aaLoadGroup?.Invoke();
                }
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }



        public delegate void aaLoadGroupEventHandler();

        public event aaLoadGroupEventHandler aaLoadGroup;

        private Label Label1;
        private TextBox txtGroupName;
        private MetroFramework.Controls.MetroLink btnNew;
        private GroupBox GroupBox1;
    }
}
