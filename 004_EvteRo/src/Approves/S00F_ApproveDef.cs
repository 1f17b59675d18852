/*
 * A WinForms window with a labelled combo box in a flow panel at top left, two grids stacked below
 * it and a tall grid on the right. The Load handler is wired in InitializeComponent but has an
 * empty body, so opening the form loads no data. Dispose releases the designer container before
 * the base form.
 */
using System;
using System.Windows.Forms;
using PrineVo;

namespace EvteRo.Approves
{
    public partial class S00F_ApproveDef : SydaraForm
    {
        public S00F_ApproveDef()
        {
            InitializeComponent();
        }

        private void S00F_ApproveDef_Load(object sender, EventArgs e)
        {

        }

        #region REGION |___INITIALIZE COMPONENT___|
        private SydaraComboBox cboLoaiCT;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlatGrid gRule;
        private FlatGrid gState;
        private FlatGrid gAction;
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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_ApproveDef));
            this.cboLoaiCT = new PrineVo.SydaraComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.gRule = new PrineVo.FlatGrid();
            this.gState = new PrineVo.FlatGrid();
            this.gAction = new PrineVo.FlatGrid();
            this.flowLayoutPanel1.SuspendLayout();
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
            this.gRule.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gRule.Location = new System.Drawing.Point(420, 53);
            this.gRule.Name = "gRule";
            this.gRule.Size = new System.Drawing.Size(643, 629);
            this.gRule.TabIndex = 1506;
            // 
            // gState
            // 
            this.gState.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gState.Location = new System.Drawing.Point(6, 143);
            this.gState.Name = "gState";
            this.gState.Size = new System.Drawing.Size(405, 258);
            this.gState.TabIndex = 1507;
            // 
            // gAction
            // 
            this.gAction.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(247)))), ((int)(((byte)(255)))));
            this.gAction.Location = new System.Drawing.Point(6, 407);
            this.gAction.Name = "gAction";
            this.gAction.Size = new System.Drawing.Size(405, 275);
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
            this.ResumeLayout(false);
        }


        #endregion
    }
}
