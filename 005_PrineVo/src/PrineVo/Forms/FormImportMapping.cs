/*
 * Windows Forms dialog that lays out a read-only file path box, a file-open button, a sheet picker
 * and a column-mapping group box. Both of its handlers have empty bodies, so the form itself
 * performs no import.
 */
using System;
using System.Windows.Forms;


namespace PrineVo.Forms {
    public class FormImportMapping : SydaraForm {
        private System.ComponentModel.IContainer components = null;

        private SydaraComboBox cboSheet;
        private SydaraTextBox txtDuongDan;
        private FontAwesome.Sharp.NormalButton btnOpenFile;
        private MetroFramework.Controls.MetroGroupBox grpColsMapping;
        public FormImportMapping() {
            InitializeComponent();
        }

        private void btnBrowse_Click(object sender, EventArgs e) {

        }

        private void txtDuongDan_aaTextChanged(object sender, EventArgs e) {

        }

        /// <summary>
        /// Releases the component container only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Generated Code

        /// <summary>
        /// The SetChildIndex calls each move a control to the front in turn, so grpColsMapping ends
        /// up on top.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.txtDuongDan = new PrineVo.SydaraTextBox();
            this.btnOpenFile = new FontAwesome.Sharp.NormalButton();
            this.grpColsMapping = new MetroFramework.Controls.MetroGroupBox();
            this.SuspendLayout();
            // 
            // cboSheet
            // 
            this.cboSheet.aaCodeWidth = 160;
            this.cboSheet.aaLabel = "Sheet Import";
            this.cboSheet.aaLabelWidth = 60;
            this.cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSheet.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboSheet.Label = "Sheet Import";
            this.cboSheet.Location = new System.Drawing.Point(770, 54);
            this.cboSheet.Margin = new System.Windows.Forms.Padding(4, 4, 6, 4);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(256, 25);
            this.cboSheet.TabIndex = 1505;
            this.cboSheet.Tag = "N";
            // 
            // txtDuongDan
            // 
            this.txtDuongDan.aaFontText = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDuongDan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDuongDan.aaForeColorLabel = System.Drawing.Color.Black;
            this.txtDuongDan.aaLabelWidth = 60;
            this.txtDuongDan.aaMaxLength = 32767;
            this.txtDuongDan.aaMultiline = false;
            this.txtDuongDan.aaReadOnly = true;
            this.txtDuongDan.aaSelectAllFocus = true;
            this.txtDuongDan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDuongDan.aaVisibleText = true;
            this.txtDuongDan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDuongDan.BackColor = System.Drawing.Color.White;
            this.txtDuongDan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDuongDan.Label = "Tập tin";
            this.txtDuongDan.Location = new System.Drawing.Point(8, 54);
            this.txtDuongDan.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.txtDuongDan.Name = "txtDuongDan";
            this.txtDuongDan.ReadOnly = false;
            this.txtDuongDan.Size = new System.Drawing.Size(664, 25);
            this.txtDuongDan.TabIndex = 1506;
            this.txtDuongDan.Tag = "N";
            this.txtDuongDan.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtDuongDan_aaTextChanged);
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.BackColor = System.Drawing.Color.White;
            this.btnOpenFile.BorderRadius = 5;
            this.btnOpenFile.BorderSize = 1;
            this.btnOpenFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnOpenFile.FlatAppearance.BorderSize = 0;
            this.btnOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFile.ForeColor = System.Drawing.Color.Gray;
            this.btnOpenFile.IconChar = FontAwesome.Sharp.IconChar.ArrowRightToFile;
            this.btnOpenFile.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnOpenFile.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnOpenFile.IconSize = 22;
            this.btnOpenFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenFile.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnOpenFile.Location = new System.Drawing.Point(674, 51);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.Padding = new System.Windows.Forms.Padding(1);
            this.btnOpenFile.Size = new System.Drawing.Size(88, 29);
            this.btnOpenFile.TabIndex = 1508;
            this.btnOpenFile.Text = "Chọn file";
            this.btnOpenFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOpenFile.UseVisualStyleBackColor = false;
            // 
            // grpColsMapping
            // 
            this.grpColsMapping.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.grpColsMapping.BorderStyle = MetroFramework.Controls.MetroGroupBox.BorderMode.Line;
            this.grpColsMapping.DrawBottomLine = false;
            this.grpColsMapping.DrawShadows = false;
            this.grpColsMapping.Font = new System.Drawing.Font("Segoe UI Light", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.grpColsMapping.FontSize = MetroFramework.MetroLabelSize.Medium;
            this.grpColsMapping.FontWeight = MetroFramework.MetroLabelWeight.Light;
            this.grpColsMapping.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.grpColsMapping.Location = new System.Drawing.Point(8, 94);
            this.grpColsMapping.Name = "grpColsMapping";
            this.grpColsMapping.PaintDefault = false;
            this.grpColsMapping.Size = new System.Drawing.Size(877, 226);
            this.grpColsMapping.Style = MetroFramework.MetroColorStyle.Black;
            this.grpColsMapping.StyleManager = null;
            this.grpColsMapping.TabIndex = 1509;
            this.grpColsMapping.TabStop = false;
            this.grpColsMapping.Text = "Chọn cột để import";
            this.grpColsMapping.Theme = MetroFramework.MetroThemeStyle.Light;
            this.grpColsMapping.UseStyleColors = true;
            // 
            // FormImportMapping
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1030, 595);
            this.Controls.Add(this.grpColsMapping);
            this.Controls.Add(this.btnOpenFile);
            this.Controls.Add(this.cboSheet);
            this.Controls.Add(this.txtDuongDan);
            this.Name = "FormImportMapping";
            this.Text = "FormImportMapping";
            this.Controls.SetChildIndex(this.txtDuongDan, 0);
            this.Controls.SetChildIndex(this.cboSheet, 0);
            this.Controls.SetChildIndex(this.btnOpenFile, 0);
            this.Controls.SetChildIndex(this.grpColsMapping, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
