/*
 * A SQL runner window: it lists the database's user objects in a grouped tree grid, builds SELECT,
 * UPDATE, DDL or EXEC text for the chosen object into the editor, and runs the editor text against
 * the server. Run either sends the whole text as one query and binds the returned table to the
 * result grid, or splits it into batches and executes them one by one. ConnString is the shared
 * state behind every query: it starts from DbConfig, the constructor can switch it to master, and
 * the change-database dialog can replace it. Every call reads the field at the moment it runs.
 * Loading the tree happens on a background task whose result is handed back to the UI thread with
 * Invoke.
 */
using WelteRex;
using PrineVo;
using PrineVo.Common;
using PrineVo.Common.ImportExport;
using static PrineVo.Views;
using DbUp.Support.SqlServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TalriRo.Setting
{
    public partial class FrmRunScript : SydaraForm
    {
        /// <summary>
        /// Records the constructor's choice; only the constructor sets it.
        /// </summary>
        public bool UseMaster = false;
        public FrmRunScript(bool useMaster = false)
        {
            InitializeComponent();

            UseMaster = useMaster;
            if (useMaster)
            {
                try
                {
                    // Rebuilds the connection string with Initial Catalog set to master and keeps
                    // the server and login parts. For example "...;Initial Catalog=AppDb" becomes
                    // "...;Initial Catalog=master". If parsing fails, the error is logged and
                    // ConnString keeps the configured database.
                    System.Data.SqlClient.SqlConnectionStringBuilder sqlConnectionStringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(ConnString);
                    sqlConnectionStringBuilder.InitialCatalog = "master";
                    ConnString = sqlConnectionStringBuilder.ConnectionString;
                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                }
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the master switch above starts
        /// from this value.
        /// </summary>
        string ConnString = DbConfig.ConnectionString;
        private void FrmTableEdit_Load(object sender, EventArgs e)
        {
            // The file name only serves to pick SQL syntax highlighting by its extension.
            ActiveEditor.Document.HighlightingStrategy = ICSharpCode.TextEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategyForFile("abc.sql");

            try
            {
                // The tree layout is set before any data arrives: rows are grouped by Title into
                // nodes, Code is the tree column, and the Title column itself is hidden.
                gTree.GroupBy("Title").TreeOn("Code");
                gTree.Options.HideColumns("Title");
                gTree.WithShowOnGroup("Code", "Title");
                // The object query runs on a thread-pool task, so the form opens without waiting
                // for the server. The grid is then touched only inside Invoke, on the UI thread.
                Task.Factory.StartNew(() =>
                {
                  try
                  {
                    // Maps sys.objects type codes to Title (U to Table, P to Proc, FN/IF/TF to
                    // Func, V to View, TR to Trigger) and passes any other code through raw. It
                    // drops system-shipped objects and the constraint types D, F, UQ and PK. Rows
                    // are ordered Table, View, Proc, Func, then the rest, each sorted by name.
                    var dt = Db.CustomExecutor(ConnString).ExecQuery_ReturnTable(@"select * from (SELECT Title=case 
        when type='U' then 'Table'
        when type='P' then 'Proc'
        when type='FN' or type='IF' or type='TF' then 'Func'
        when type='V' then 'View' 
        when type='TR' then 'Trigger' 
        else type end, Code=Name
    FROM sys.objects 
    WHERE is_ms_shipped = 0 AND type not in ('D','F','UQ','PK')
) a
order by case 
	when Title = 'Table' then 0 
	when Title = 'View' then 1
	when Title = 'Proc' then 2 
	when Title = 'Func' then 3 
	else 99 end,Code");
                    Invoke(new MethodInvoker(() =>
                    {
                        gTree.Redraw = false;
                        gTree.DataSource = dt;
                        gTree.AfterFormat();
                        gTree.Column("Name").Width(400);
                    }));
                  }
                  catch (Exception ex)
                  {
                    // BeginInvoke posts the warning to the UI thread without blocking the
                    // finishing task.
                    BeginInvoke(new MethodInvoker(() => Msg.Warning("Có lỗi load table " + ex.Message, null)));
                  }
                });
            }
            catch (Exception ex)
            {

                // Only catches failures in setting up the grid or starting the task; query errors
                // are caught inside the task.
                Msg.Warning("Có lỗi load table " + ex.Message, null);
            }

        }
        private void btnRun_Click(object sender, EventArgs e)
        {
            Run(false);
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// F4 runs the whole script and Escape closes the form. Ctrl+O replaces the editor text
        /// with the contents of a chosen file.
        /// </summary>
        private void FrmRunScript_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                btnRun_Click(sender, e);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                btnClose_Click(sender, e);
            }
            else if (e.KeyCode == Keys.O && e.Control)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                if (ofd.ShowDialog() == DialogResult.OK && File.Exists(ofd.FileName))
                {
                    ActiveEditor.Text = File.ReadAllText(ofd.FileName);
                }
            }
        }
        /// <summary>
        /// Runs one editor action on the caret's text area, holding a lock on the document between
        /// BeginUpdate and EndUpdate. After the action, a remaining selection is cleared when
        /// AutoClearSelection is on and the selection mode is Normal. The finally block ends the
        /// update and refreshes the caret even if the action throws. A null editor or action does
        /// nothing.
        /// </summary>
        private void DoEditAction(ICSharpCode.TextEditor.TextEditorControl editor, ICSharpCode.TextEditor.Actions.IEditAction action)
        {
            if (editor != null && action != null)
            {
                ICSharpCode.TextEditor.TextArea textArea = editor.ActiveTextAreaControl.TextArea;
                editor.BeginUpdate();
                try
                {
                    lock (editor.Document)
                    {
                        action.Execute(textArea);
                        if (textArea.SelectionManager.HasSomethingSelected && textArea.AutoClearSelection)
                        {
                            if (textArea.Document.TextEditorProperties.DocumentSelectionMode == ICSharpCode.TextEditor.Document.DocumentSelectionMode.Normal)
                            {
                                textArea.SelectionManager.ClearSelection();
                            }
                        }
                    }
                }
                finally
                {
                    editor.EndUpdate();
                    textArea.Caret.UpdateCaretPosition();
                }
            }
        }
        private void BtnRunSelect_Click(object sender, EventArgs e)
        {
            Run(true);
        }
        /// <summary>
        /// With runSelect the whole editor text is one query, and its table replaces the result
        /// grid's data. Otherwise DbUp's SqlCommandSplitter cuts the script at GO separator lines;
        /// for example "CREATE ... GO SELECT 1" gives two commands. These run in order on a single
        /// executor. The first failure stops the remaining commands, and this code does not undo
        /// the ones already run. Empty editor text runs nothing.
        /// </summary>
        void Run(bool runSelect)
        {
            if (string.IsNullOrEmpty(ActiveEditor.Text))
            {
                return;
            }

            try
            {
                if (runSelect)
                {
                    g.Redraw = false;
                    g.DataSource = Db.CustomExecutor(ConnString).ExecQuery_ReturnTable(ActiveEditor.Text);
                    g.Redraw = true;
                }
                else
                {
                    SqlCommandSplitter sqlCommandSplitter = new SqlCommandSplitter();
                    IEnumerable<string> sqlCommandSplits = sqlCommandSplitter.SplitScriptIntoCommands(ActiveEditor.Text);
                    using (var executor = Db.CustomExecutor(ConnString))
                    {
                        foreach (string item in sqlCommandSplits)
                        {
                            executor.ExecNonQuery(item);
                        }
                    }

                    Msg.Info("Thực hiện SQL thành công.");
                }
            }
            catch (Exception ex)
            {

                Msg.Warning("Có lỗi khi thực hiện SQL " + ex.Message, null);
            }
        }

        private void btnExportEx_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }

        /// <summary>
        /// Does nothing when no row is selected or a group node is selected. For an object row,
        /// Save is enabled only when its Title is Table.
        /// </summary>
        private void gTree_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if (gTree.Row < 0)
                return;

            if (gTree.Rows[gTree.Row].IsNode)
                return;

            var title = CoreCols.GetString("Title", gTree);
            btnSave.Enabled = "Table".Equals(title);
        }

        /// <summary>
        /// Each of the four menu handlers reads Title and Code from the current tree row, clears
        /// the editor, and passes them to a loader. A loader that does not handle the type leaves
        /// the editor empty.
        /// </summary>
        private void tlsSQLSelect_Click(object sender, EventArgs e)
        {
            var title = CoreCols.GetString("Title", gTree);
            var code = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();
            LoadSQLSelect(title, code);
        }

        private void tlsSQLUpdate_Click(object sender, EventArgs e)
        {
            var title = CoreCols.GetString("Title", gTree);
            var code = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();
            LoadSQLUpdate(title, code);
        }

        private void tlsSQLDDL_Click(object sender, EventArgs e)
        {
            var title = CoreCols.GetString("Title", gTree);
            var code = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();
            LoadSQLDDL(title, code);
        }

        private void tlsSQLExecute_Click(object sender, EventArgs e)
        {
            var title = CoreCols.GetString("Title", gTree);
            var code = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();
            LoadSQLExecute(title, code);
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' literal: O'Hara becomes
        /// O''Hara. A null value returns null, which concatenates as nothing.
        /// </summary>
        static string SqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Brackets a name and doubles any closing bracket: a]b becomes [a]]b]. A null value gives
        /// [].
        /// </summary>
        static string SqlName(string value)
        {
            return "[" + value?.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Looks up columns by table name only, then runs the generated SELECT at once through
        /// Run(true). For a table Users with Id and Name, the text is "SELECT Id,Name\n FROM
        /// Users".
        /// </summary>
        void LoadSQLSelect(string type, string code)
        {
            if ("Table".Equals(type) || "View".Equals(type))
            {
                var dt = ConnString.CustomExecutor().ExecQuery_ReturnTable("select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" + SqlLiteral(code) + "'");

                List<string> lstCol = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    var col = CoreCols.GetString("COLUMN_NAME", row);
                    if (!string.IsNullOrEmpty(col))
                    {
                        lstCol.Add(col);
                    }
                }

                ActiveEditor.Text = "SELECT " + string.Join(",", lstCol) + "\n FROM " + code;
                Run(true);
            }
        }

        /// <summary>
        /// Produces editable text such as "UPDATE Id=Id,Name=Name\n FROM Users WHERE " and does not
        /// run it.
        /// </summary>
        void LoadSQLUpdate(string type, string code)
        {
            if ("Table".Equals(type))
            {
                var dt = ConnString.CustomExecutor().ExecQuery_ReturnTable(@"select COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH,IS_NULLABLE from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" + SqlLiteral(code) + "'");
                List<string> lstCol = new List<string>();
                foreach (DataRow row in dt.Rows)
                {
                    var col = CoreCols.GetString("COLUMN_NAME", row);
                    if (!string.IsNullOrEmpty(col))
                    {
                        lstCol.Add(col + "=" + col);
                    }
                }

                ActiveEditor.Text = "UPDATE " + string.Join(",", lstCol) + "\n FROM " + code + " WHERE ";
            }
        }

        /// <summary>
        /// For a procedure, a drop-if-exists batch ending in GO goes first, so Run(false) later
        /// executes the drop and the recreate as separate batches. The object's module definition,
        /// matched by name, is then appended. Objects without a module, such as tables, add
        /// nothing.
        /// </summary>
        void LoadSQLDDL(string type, string code)
        {
            string sql = "";

            if ("Proc".Equals(type))
            {
                sql = @"
IF EXISTS (SELECT * FROM sys.objects WHERE name = '" + SqlLiteral(code) + @"')
BEGIN
    DROP PROC " + SqlName(code) + @";
END;
GO

";
            }

            object objResult = ConnString.CustomExecutor().ExecQuery_Scalar(@"select c.definition
                    from sys.objects p JOIN sys.sql_modules c ON p.object_id = c.object_id
                        where p.name ='" + SqlLiteral(code) + "'");
            sql += objResult == null || objResult == DBNull.Value ? "" : objResult.ToString();

            ActiveEditor.Document.TextContent = sql;
        }

        /// <summary>
        /// Only procedures get an EXEC line; other types leave the editor empty.
        /// </summary>
        void LoadSQLExecute(string type, string code)
        {
            if ("Proc".Equals(type))
            {
                ActiveEditor.Text = "EXEC " + code;
            }
        }

        /// <summary>
        /// Writes the result grid's table back through the update helper, using SELECT * FROM the
        /// bracketed table name as the update's source query. This happens only when the current
        /// tree row is a Table.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            var title = CoreCols.GetString("Title", gTree);
            var code = CoreCols.GetString("Code", gTree);
            if ("Table".Equals(title))
            {
                ConnString.CustomExecutor().UpdateTable("SELECT * FROM " + SqlName(code), g.Table);
                Msg.SaveOk(null);
            }
        }

        /// <summary>
        /// The two checkboxes collapse or restore the editor pane and the result pane of the
        /// splitter.
        /// </summary>
        private void chkEditor_CheckedChanged(object sender, EventArgs e)
        {
            splRight.Panel1Collapsed = !chkEditor.Checked;
        }

        private void chkResult_CheckedChanged(object sender, EventArgs e)
        {
            splRight.Panel2Collapsed = !chkResult.Checked;
        }

        /// <summary>
        /// A changed connection from the dialog replaces ConnString for later queries. The object
        /// tree is not reloaded here.
        /// </summary>
        private void btnChangeDatabase_Click(object sender, EventArgs e)
        {
            frmConfig frm = new frmConfig();
            frm.DbConfigChanged += (constr) =>
            {
                ConnString = constr;
            };
            frm.ShowDialog();
        }

        private void rtbEditor_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Inserts a template with placeholder names oldDb and newDb. Its GO lines let Execute run
        /// it as separate batches; nothing runs automatically.
        /// </summary>
        private void renameDatabaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ActiveEditor.Text = @"
USE master;  
GO  
ALTER DATABASE [oldDb] SET SINGLE_USER WITH ROLLBACK IMMEDIATE
GO
ALTER DATABASE [oldDb] MODIFY NAME = [newDb] ;
GO  
ALTER DATABASE [newDb] SET MULTI_USER
GO";
        }

        #region EDITOR OPTION

        /// <summary>
        /// The null-conditional makes a null editor count as having no selection.
        /// </summary>
        bool HaveSelection()
        {
            return ActiveEditor?.ActiveTextAreaControl.TextArea.SelectionManager.HasSomethingSelected == true;
        }
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HaveSelection()) DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Cut());
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HaveSelection()) DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Copy());
        }

        /// <summary>
        /// Paste skips the selection check because it inserts at the caret.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Paste());
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HaveSelection()) DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Delete());
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void findAndReplaceToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void findAgainToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void findAgainReverseToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
