/*
 * Hosts an UploadFile control in a window for the ID1 and Kind values that a caller sets. The
 * designer builds an AttachmentUploader, and the constructor removes and disposes it, then puts an
 * UploadFile in its place. The Load handler passes ID1 and Kind to UploadFile.LoadData. Both
 * properties must be set before the form is shown. A non-empty ID1 also goes into the window
 * title.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrineVo.Controls.Attachment;

namespace PrineVo.Forms
{
    public class FormAttachment : SydaraForm
    {
        private readonly UploadFile uploadFile;

        /// <summary>
        /// Mã 1
        /// </summary>
        public string ID1 { get; set; }

        public AttachmentKind Kind { get; set; }

        private System.ComponentModel.IContainer components = null;

        public FormAttachment()
        {
            InitializeComponent();

            BackColor = Color.White;

            Controls.Remove(atuAttachment);
            atuAttachment.Dispose();

            // The control is placed 12 pixels in from each side and the bottom, below a 62-pixel
            // top band. With the designer's 1169x685 client size, that is 1145x611 at (12, 62).
            uploadFile = new PrineVo.Controls.Attachment.UploadFile
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(12, 62),
                Size = new Size(ClientSize.Width - 24, ClientSize.Height - 74),
                TabIndex = 1501,
                Name = "uploadFile",
            };

            Controls.Add(uploadFile);
            // Index 0 puts the control at the front of the z-order, as the designer did for the
            // uploader it replaces.
            Controls.SetChildIndex(uploadFile, 0);
        }

        private void FormAttachment_Load(object sender, EventArgs e)
        {
            // LoadData is called even when ID1 is null or empty. Only the title change depends on
            // ID1.
            uploadFile.LoadData(ID1, Kind);

            if (!string.IsNullOrEmpty(ID1))
                this.Text = $"Tải file: {ID1} - {Kind}";
        }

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
            atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            SuspendLayout();
            // 
            // atuAttachment
            // 
            atuAttachment.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            atuAttachment.BackColor = Color.White;
            atuAttachment.Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            atuAttachment.Location = new Point(3, 62);
            atuAttachment.Name = "atuAttachment";
            atuAttachment.Size = new Size(1161, 621);
            atuAttachment.TabIndex = 1501;
            // 
            // FormAttachment
            // 
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1169, 685);
            Controls.Add(atuAttachment);
            Name = "FormAttachment";
            Text = "FormAttachment";
            Load += FormAttachment_Load;
            Controls.SetChildIndex(atuAttachment, 0);
            ResumeLayout(false);
        }

        #endregion Component Designer generated code

        private AttachmentUploader atuAttachment;
    }
}
