namespace PrineVo.FormsConfig
{
    partial class BangKeConfigView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.textEditor1 = new PrineVo.TextEditor();
            this.textEditor3 = new PrineVo.TextEditor();
            this.tabSections = new MetroFramework.Controls.MetroTabControl();
            this.pageSQL = new MetroFramework.Controls.MetroTabPage();
            this.metroTabPage2 = new MetroFramework.Controls.MetroTabPage();
            this.ActiveEditor = new ICSharpCode.TextEditor.TextEditorControl();
            this.flowLayoutPanel1.SuspendLayout();
            this.tabSections.SuspendLayout();
            this.pageSQL.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.textEditor1);
            this.flowLayoutPanel1.Controls.Add(this.textEditor3);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 54);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(410, 63);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // textEditor1
            // 
            this.textEditor1.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.textEditor1.aaMultiline = false;
            this.textEditor1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textEditor1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.textEditor1.BackColor = System.Drawing.Color.White;
            this.textEditor1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textEditor1.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textEditor1.Label = "Tên";
            this.textEditor1.Location = new System.Drawing.Point(3, 0);
            this.textEditor1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.textEditor1.MaxLength = 0;
            this.textEditor1.Name = "textEditor1";
            this.textEditor1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.textEditor1.Size = new System.Drawing.Size(401, 25);
            this.textEditor1.TabIndex = 0;
            // 
            // textEditor3
            // 
            this.textEditor3.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.textEditor3.aaMultiline = false;
            this.textEditor3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.textEditor3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.textEditor3.BackColor = System.Drawing.Color.White;
            this.textEditor3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.textEditor3.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textEditor3.Label = "Tên menu";
            this.textEditor3.Location = new System.Drawing.Point(3, 25);
            this.textEditor3.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.textEditor3.MaxLength = 0;
            this.textEditor3.Name = "textEditor3";
            this.textEditor3.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.textEditor3.Size = new System.Drawing.Size(401, 25);
            this.textEditor3.TabIndex = 2;
            // 
            // tabSections
            // 
            this.tabSections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabSections.Controls.Add(this.pageSQL);
            this.tabSections.Controls.Add(this.metroTabPage2);
            this.tabSections.Location = new System.Drawing.Point(11, 122);
            this.tabSections.Name = "tabSections";
            this.tabSections.SelectedIndex = 0;
            this.tabSections.Size = new System.Drawing.Size(740, 561);
            this.tabSections.TabIndex = 1;
            this.tabSections.UseSelectable = true;
            // 
            // pageSQL
            // 
            this.pageSQL.Controls.Add(this.ActiveEditor);
            this.pageSQL.HorizontalScrollbarBarColor = true;
            this.pageSQL.HorizontalScrollbarHighlightOnWheel = false;
            this.pageSQL.HorizontalScrollbarSize = 10;
            this.pageSQL.Location = new System.Drawing.Point(4, 38);
            this.pageSQL.Name = "pageSQL";
            this.pageSQL.Size = new System.Drawing.Size(732, 519);
            this.pageSQL.TabIndex = 0;
            this.pageSQL.Text = "SQL/Store";
            this.pageSQL.VerticalScrollbarBarColor = true;
            this.pageSQL.VerticalScrollbarHighlightOnWheel = false;
            this.pageSQL.VerticalScrollbarSize = 10;
            // 
            // metroTabPage2
            // 
            this.metroTabPage2.HorizontalScrollbarBarColor = true;
            this.metroTabPage2.HorizontalScrollbarHighlightOnWheel = false;
            this.metroTabPage2.HorizontalScrollbarSize = 10;
            this.metroTabPage2.Location = new System.Drawing.Point(4, 38);
            this.metroTabPage2.Name = "metroTabPage2";
            this.metroTabPage2.Size = new System.Drawing.Size(720, 458);
            this.metroTabPage2.TabIndex = 1;
            this.metroTabPage2.Text = "metroTabPage2";
            this.metroTabPage2.VerticalScrollbarBarColor = true;
            this.metroTabPage2.VerticalScrollbarHighlightOnWheel = false;
            this.metroTabPage2.VerticalScrollbarSize = 10;
            // 
            // ActiveEditor
            // 
            this.ActiveEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ActiveEditor.IsReadOnly = false;
            this.ActiveEditor.Location = new System.Drawing.Point(0, 0);
            this.ActiveEditor.Name = "ActiveEditor";
            this.ActiveEditor.Size = new System.Drawing.Size(732, 519);
            this.ActiveEditor.TabIndex = 2;
            // 
            // BangKeConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(763, 695);
            this.Controls.Add(this.tabSections);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "BangKeConfigView";
            this.Text = "BangKeConfigView";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tabSections.ResumeLayout(false);
            this.pageSQL.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private PrineVo.TextEditor textEditor1;
        private PrineVo.TextEditor textEditor3;
        private MetroFramework.Controls.MetroTabControl tabSections;
        private MetroFramework.Controls.MetroTabPage pageSQL;
        private ICSharpCode.TextEditor.TextEditorControl ActiveEditor;
        private MetroFramework.Controls.MetroTabPage metroTabPage2;
    }
}
