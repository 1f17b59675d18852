/*
 * Shows an UploadFile control in a white window and loads it with the ID1 and Kind the caller
 * sets. InitializeComponent builds an AttachmentUploader, which the constructor removes and
 * disposes, so UploadFile is the only one shown. ID1 and Kind must be set before the form loads,
 * because the Load handler reads them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Controls.Attachment;

namespace PrineVo.Forms
{
    public class FormAttachment : SydaraForm
    {
        private AttachmentUploader atuAttachment;

        private readonly UploadFile uploadFile;
        public string ID1 { get; set; }
        public AttachmentKind Kind { get; set; }
        private System.ComponentModel.IContainer components = null;

        public FormAttachment()
        {
            InitializeComponent();
            this.BackColor = Color.White;

            this.Controls.Remove(atuAttachment);
            atuAttachment.Dispose();

            // With the designer client size of 1169x685 this gives 1145x611 at (12,62), which
            // leaves a 12-pixel margin on the right and bottom; the anchors keep those margins
            // when the form is resized.
            uploadFile = new UploadFile
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new System.Drawing.Point(12, 62),
                Name = "uploadFile",
                Size = new System.Drawing.Size(this.ClientSize.Width - 24, this.ClientSize.Height - 74),
                TabIndex = 1501,
            };
            this.Controls.Add(uploadFile);
            this.Controls.SetChildIndex(this.uploadFile, 0);
        }

        private void FormAttachment_Load(object sender, EventArgs e)
        {
            this.uploadFile.LoadData(ID1, Kind);
            // When ID1 is null or empty, LoadData is still called, but the title keeps its
            // designer text.
            if (!String.IsNullOrEmpty(ID1))
            {
                this.Text = "Tải file: " + ID1 + " - " + Kind.ToString();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer generated code

        private void InitializeComponent()
        {
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.SuspendLayout();
            // 
            // atuAttachment
            // 
            this.atuAttachment.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.atuAttachment.Location = new System.Drawing.Point(3, 62);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(1161, 621);
            this.atuAttachment.TabIndex = 1501;
            // 
            // FormAttachment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1169, 685);
            this.Controls.Add(this.atuAttachment);
            this.Name = "FormAttachment";
            this.Text = "FormAttachment";
            this.Load += new EventHandler(this.FormAttachment_Load);
            this.Controls.SetChildIndex(this.atuAttachment, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
