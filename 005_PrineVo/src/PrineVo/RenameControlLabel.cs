/*
 * Dialog that renames the caption of one control and persists it. On Load it reads the target
 * either from the source control of CurrentMenu (menu mode) or from CurrentControl, then shows the
 * control's name and its current text or label. Save rejects a blank name and stores the new
 * caption through I18nProvider under the key "FormName.controlName". In menu mode it also updates
 * sys_ModuleMenu.MenuText in a transaction.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class RenameControlLabel : MetroFramework.Forms.MetroSetForm
    {
        public ContextMenuStrip CurrentMenu;
        private bool isMenu = false;
        private string controlName = null;
        
        /// <summary>
        /// Must be set by the caller when CurrentMenu is null; in menu mode Load overwrites it with
        /// the menu's source control.
        /// </summary>
        public Control CurrentControl = null;
        /// <summary>
        /// Form tương ứng (vd. fSTU0040)
        /// </summary>
        public string FormName { get; set; }

        public RenameControlLabel()
        {
            InitializeComponent();
        }
        private void BtnF4_Click(object sender, EventArgs e)
        {
            string txt = txtNewName.Text.Trim();
            if (string.IsNullOrEmpty(txt))
            {
                Views.Msg.Warning("Tên không được để trống");
                return;
            }
            if (isMenu)
            {
                // In menu mode, the database row is matched by the control's Name against
                // MenuName.
                I18nProvider.Save($"{FormName}.{controlName}", txtNewName.Text);

                Db.ExecTran(db =>
                {
                    string sql = @"UPDATE dbo.sys_ModuleMenu SET MenuText=@Caption
WHERE MenuName=@ControlName";
                    db.ExecNonQuery(sql,
                        "@Caption", SqlDbType.NVarChar, txt,
                        "@ControlName", SqlDbType.NVarChar, controlName);
                });

                CurrentControl.Text = txt;

                // Repaints the control and its children so the new text shows right away.
                CurrentControl.Invalidate(true);
            }
            else
            {

                I18nProvider.Save($"{FormName}.{controlName}", txt);
                // For text editors the caption is the Label, not Text, which matches how Load read
                // the old name.
                if (CurrentControl is ITextEditor ite)
                {
                    ite.Label = txt;
                }
                else
                {
                    CurrentControl.Text = txt;
                }
            }

            Views.Msg.SaveOk();

            Close();
        }
        private void BtnESC_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SydaraTileMenuEdit_Load(object sender, EventArgs e)
        {
            string oldName = "";
            // The mode is decided here, on Load, and BtnF4_Click follows it.
            isMenu = CurrentMenu != null;
            if (CurrentMenu != null)
            {
                CurrentControl = CurrentMenu.SourceControl;
                oldName = CurrentControl.Text;
                controlName = CurrentControl.Name;
            }
            else
            {
                controlName = CurrentControl.Name;
                if (CurrentControl is ITextEditor ite)
                {
                    oldName = ite.Label;
                }
                else
                {
                    oldName = CurrentControl.Text;
                }
                
            }
            txtOldName.Text = oldName;
            txtNewName.Text = oldName;

            lblName.Text = controlName;
            
        }
    }
}
