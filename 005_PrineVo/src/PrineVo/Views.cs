/*
 * Shared UI helpers on Views. Init sets the message box options and registers a handler that logs
 * unhandled exceptions with their stack trace. ShowHelp opens a form's help page through the
 * shell. FindDropDownLocation and ShowFloating place a form just under a control, flipping it left
 * or up when it would cross the owning form's edges. OpenExcelFileDialog asks for a spreadsheet
 * path.
 */
using TalriRo;
using PrineVo.Exceptions;
using NLog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo
{
    public static partial class Views
    {

        /// <summary>
        /// Static logger shared with the nested Msg class.
        /// </summary>
        private readonly static Logger log = LogManager.GetLogger("[App]");
        public static void Init() {
            MetroFramework.MetroMessageBox.SetOptions(600, 221);
            HandleException.Init(AppTypes.AppTitle, (msg, e) =>
            {
                var logger = NLog.LogManager.GetCurrentClassLogger();
                logger.Error(msg);
                logger.Error(e.StackTrace);
            });
        }

        /// <summary>
        /// The help page of a form, by its Name; the host sets it (MainUtil.Init). Unset, the
        /// built-in address below is used.
        /// </summary>
        public static Func<string, string> GetHelpUrl;

        private static string OnGetHelpUrl(string form)
        {
            return string.Format("http://help.example/huong-dan-phan-mem/{0}/{1}", AppTypes.Type, form);
        }

        public static void ShowHelp(Form f)
        {
            if (f == null) return;
            try
            {
                // A host-supplied GetHelpUrl wins; otherwise the address is built from
                // AppTypes.Type and the form's Name. Process.Start hands it to the shell, and
                // failures are only logged.
                string url = GetHelpUrl != null ? GetHelpUrl(f.Name) : OnGetHelpUrl(f.Name);
                ProcessStartInfo sInfo = new ProcessStartInfo(url);
                Process.Start(sInfo);
            }
            catch (Exception e)
            {
                log.Error("ShowHelp {0}", e.Message, e);
            }
        }

        
        /// <summary>
        /// ctrl must sit on a form, because its form's position and size bound the flip checks
        /// below.
        /// </summary>
        public static Point FindDropDownLocation(Form frm, Control ctrl)
        {
            int frmWidth = frm.Width;
            int frmHeight = frm.Height;
            Form ctrlForm = ctrl.FindForm();
            // The control's top-left corner in screen coordinates, as used by frm.Location.
            Point pnt = ctrl.PointToScreen(Point.Empty);
            pnt = new Point(pnt.X, pnt.Y + ctrl.Height);
            // The form's corner in screen coordinates too: a form shown inside a tab has its
            // Location relative to its parent.
            Point formPnt = ctrlForm.Parent == null ? ctrlForm.Location : ctrlForm.Parent.PointToScreen(ctrlForm.Location);

            // Right overflow puts the popup left of the control: bottom-left (900,400), popup
            // width 300, owning form at X 200 and 800 wide give 1200 > 1000, so X becomes 600 and
            // the popup ends at the control's left edge.
            if ((pnt.X + frmWidth) > formPnt.X + ctrlForm.Width)
            {
                pnt.X -= frmWidth;
            }

            // Bottom overflow lifts the popup by its own height from the control's bottom edge, so
            // its bottom lines up with the control's bottom.
            if ((pnt.Y + frmHeight) > formPnt.Y + ctrlForm.Height)
            {
                pnt.Y -= frmHeight;
            }

            return pnt;
        }

        /// <summary>
        /// Manual start position makes the computed Location apply. As a dialog, the form's result
        /// is returned; otherwise OK is returned at once.
        /// </summary>
        public static DialogResult ShowFloating(Control container, Form frm, bool dialog = true)
        {
            frm.Location = FindDropDownLocation(frm, container);
            frm.StartPosition = FormStartPosition.Manual;
            if (dialog)
            {
                return frm.ShowDialog(container);
            }
            else
            {
                frm.Show(container);
                return DialogResult.OK;
            }
        }


        public static string OpenExcelFileDialog(bool hasXlsx = false)
        {
            // FilterIndex 1 preselects the first filter, which is xlsx when hasXlsx is set;
            // cancelling returns an empty string.
            OpenFileDialog dialog = new OpenFileDialog
            {
                FilterIndex = 1,
                Filter = hasXlsx? "*.xlsx|*.xlsx|*.xls|*.xls":"*.xls|*.xls",
                RestoreDirectory = true
            };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.FileName;
            }
            return "";
        }
    }
}
