using System;
using System.Windows.Forms;

namespace Sydara.Tabs
{
    public interface IMainForm
    {
        /// <summary>
        /// Opens MainForm.
        /// </summary>
        void Start();

        Action<Form> LoadChecker();

        /// <summary>
        /// ShowMessage takes the text first and the caption second, the same order as
        /// MessageBox.Show.
        /// </summary>
        void ShowTrial();

        /// <summary>
        /// Shows the specifed message box.
        /// </summary>
        /// <param name="text">The text to display in the message box.</param>
        /// <param name="caption">The text to display in the title bar of the message box.</param>
        void ShowMessage(string text, string caption);
    }
}
