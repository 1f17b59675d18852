/*
 * A SQL runner form over the database named by a connection string. On load it lists user objects
 * from sys.objects into a grid grouped by kind. Context menu items on that grid write SELECT,
 * UPDATE, DDL or EXEC text into the editor. Run either binds one query's result to the lower grid
 * or splits the script into commands and executes each. The ConnString field is the one piece of
 * shared state. It is set from DbConfig, can be switched to master by the constructor and can be
 * replaced by the change-database dialog, and every query reads it at call time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid.Util;
using MetroFramework;

namespace TalriRo.Setting
{
    public partial class FrmRunScript : SydaraForm, IFormAddTap
    {
        public bool UseMaster = false;
        /// <summary>
        /// The field initializer runs before the constructor body, so the constructor can still
        /// rewrite it. Because each query reads it when it runs, a change from btnChangeDatabase
        /// takes effect on the next call.
        /// </summary>
        string ConnString = WelteRex.DbConfig.ConnectionString;
        public FrmRunScript(bool useMaster = false)
        {
            InitializeComponent();
            UseMaster = useMaster;
            if (useMaster)
            {
                try
                {
                    // Only InitialCatalog is overwritten, so server and credentials are kept. If
                    // the string cannot be parsed, the error is logged and ConnString keeps the
                    // DbConfig value.
                    System.Data.SqlClient.SqlConnectionStringBuilder stringBuilder = new System.Data.SqlClient.SqlConnectionStringBuilder(ConnString);
                    stringBuilder.InitialCatalog = "master";

                    ConnString = stringBuilder.ConnectionString;
                }
                catch (Exception ex)
                {
                    log.Error("FrmRunScript {0}", ex.Message, ex);
                }
                
            }
        }

        
        private void FrmTableEdit_Load(object sender, EventArgs e)
        {
            // The highlighting is picked from the file name's .sql extension; the name itself is
            // never opened.
            ActiveEditor.Document.HighlightingStrategy = ICSharpCode.TextEditor.Document.HighlightingStrategyFactory.CreateHighlightingStrategyForFile("abc.sql");
            try
            {
                // Rows are grouped on Title and drawn as a tree on Code, so each object kind
                // becomes one node with its objects under it. The Title column is hidden.
                gTree.GroupBy("Title").TreeOn("Code");
                gTree.Options.HideColumns("Title");
                gTree.WithShowOnGroup("Code", "Title", 1);
                Utils.Run(() =>
                {
                  try
                  {
                    // Runs off the UI thread, so the grid update below is marshalled back through
                    // Invoke, and so is the message of an error.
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
                    this.Invoke(new MethodInvoker(() =>
                    {
                        gTree.Redraw = false;
                        gTree.DataSource = dt;
                        gTree.AfterFormat();
                        gTree.Column("Name").Width(400);
                    }));
                  }
                  catch (Exception ex)
                  {
                    // BeginInvoke posts the warning to the UI thread without making the worker
                    // wait for the message box.
                    BeginInvoke(new MethodInvoker(() => Msg.Warning($"Có lỗi load table {ex.Message}")));
                  }
                });
            }
            catch (Exception ex)
            {
                // This catch only sees failures in the grid setup or in scheduling the work; query
                // errors are handled by the inner catch.
                Msg.Warning($"Có lỗi load table {ex.Message}");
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
        /// F4 runs the whole script like the Execute button and Escape closes the form. Ctrl+O
        /// replaces the editor's entire text with a file's contents rather than inserting at the
        /// caret.
        /// </summary>
        private void FrmRunScript_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4)
            {
                btnRun_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                btnClose_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.O && e.Control)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                if (dlg.ShowDialog() == DialogResult.OK && System.IO.File.Exists(dlg.FileName))
                {
                   ActiveEditor.Text = System.IO.File.ReadAllText(dlg.FileName);
                }
            }
        }

        /// <summary>
        /// Runs one editor action on the active text area between BeginUpdate and EndUpdate,
        /// holding the document lock while it runs. If a selection remains afterwards, it is
        /// cleared only when AutoClearSelection is set and selection mode is Normal. The finally
        /// block ends the update and refreshes the caret even when the action throws.
        /// </summary>
        void DoEditAction(ICSharpCode.TextEditor.TextEditorControl editor, ICSharpCode.TextEditor.Actions.IEditAction action)
        {

            if ((editor != null) && (action != null))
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
        /// An empty editor does nothing. With runSelect the whole text goes as one query and the
        /// returned table replaces g's data source. Otherwise the script is split into commands
        /// that run in order on one executor, which is disposed afterwards. The first command that
        /// throws stops the loop and shows the warning, and the success message appears only after
        /// every command has run.
        /// </summary>
        private void Run(bool runSelect)
        {
            if (String.IsNullOrEmpty(ActiveEditor.Text))
            {

            }
            else
            {
                try
                {
                    if (runSelect)
                    {
                        // Turning redraw off while the data source is swapped lets the grid
                        // repaint once with the new columns.
                        g.Redraw = false;
                        g.DataSource = Db.CustomExecutor(ConnString).ExecQuery_ReturnTable(ActiveEditor.Text);
                        g.Redraw = true;
                    }
                    else
                    {

                        // GO is a batch separator, not T-SQL, so the text is cut at GO lines and
                        // each part is sent as its own command. The rename template, for example,
                        // runs as separate USE and ALTER commands.
                        var scripts = (new DbUp.Support.SqlServer.SqlCommandSplitter()).SplitScriptIntoCommands(ActiveEditor.Text);
                        using (var exec = Db.CustomExecutor(ConnString))
                        {
                            foreach (var item in scripts)
                            {
                                exec.ExecNonQuery(item);
                            }
                        }

                        Msg.Info("Thực hiện SQL thành công.");
                    }
                    
                }
                catch (Exception ex)
                {
                    Msg.Warning($"Có lỗi khi thực hiện SQL {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Exports whatever g currently shows, whether a query result or rows being edited.
        /// </summary>
        private void btnExportEx_Click(object sender, EventArgs e)
        {
            PrineVo.ImportExport.ExportUtils.ExportXlsx(g);
        }

        /// <summary>
        /// A group node row returns early, so btnSave keeps the state set by the last object row.
        /// For an object row, saving is enabled only for tables, matching the only case
        /// btnSave_Click handles.
        /// </summary>
        private void gTree_AfterSelChange(object sender, C1.Win.C1FlexGrid.RangeEventArgs e)
        {
            if(gTree.Row < 0)
            {

            }
            else
            {
                if (gTree.Rows[gTree.Row].IsNode) return;
                var objtype = CoreCols.GetString("Title", gTree);
                btnSave.Enabled = "Table".Equals(objtype);
            }
            
        }

        /// <summary>
        /// All four menu handlers read Title and Code from the current tree row and clear the
        /// editor before generating text. For Select, Update and Execute, a row of the wrong kind
        /// leaves the editor empty.
        /// </summary>
        private void tlsSQLSelect_Click(object sender, EventArgs e)
        {
            var objtype = CoreCols.GetString("Title", gTree);
            var objCode = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();

            LoadSQLSelect(objtype, objCode);
        }

        private void tlsSQLUpdate_Click(object sender, EventArgs e)
        {
            var objtype = CoreCols.GetString("Title", gTree);
            var objCode = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();

            LoadSQLUpdate(objtype, objCode);
        }

        private void tlsSQLDDL_Click(object sender, EventArgs e)
        {
            var objtype = CoreCols.GetString("Title", gTree);
            var objCode = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();

            LoadSQLDDL(objtype, objCode);
        }

        private void tlsSQLExecute_Click(object sender, EventArgs e)
        {
            var objtype = CoreCols.GetString("Title", gTree);
            var objCode = CoreCols.GetString("Code", gTree);
            ActiveEditor.ResetText();

            LoadSQLExecute(objtype, objCode);
        }

        /// <summary>
        /// Reads column names from INFORMATION_SCHEMA.COLUMNS, doubling any single quote in the
        /// name, and then runs the statement at once as a query. For a table Orders with columns Id
        /// and Name the text is "SELECT Id,Name\n FROM Orders".
        /// </summary>
        private void LoadSQLSelect(string type, string code)
        {
            if ("Table".Equals(type) || "View".Equals(type))
            {
                var dt = Db.CustomExecutor(ConnString).ExecQuery_ReturnTable("select COLUMN_NAME from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" + (code ?? "").Replace("'", "''") + "'");
                var cols = new List<String>();

                foreach (DataRow item in dt.Rows)
                {
                    var columnName = CoreCols.GetString("COLUMN_NAME", item);
                    if (!String.IsNullOrEmpty(columnName))
                    {
                        cols.Add(columnName);
                    }
                }

              
                ActiveEditor.Text = $"SELECT {String.Join(",", cols)}\n FROM " + code;

                Run(true);
            }
        }

        /// <summary>
        /// Builds a template that assigns every column to itself, for example "UPDATE Orders\n SET
        /// Id=Id,Name=Name WHERE ". The WHERE is left open for the user and nothing is executed.
        /// </summary>
        private void LoadSQLUpdate(string type, string code)
        {
            if ("Table".Equals(type))
            {
                var dt = Db.CustomExecutor(ConnString).ExecQuery_ReturnTable("select COLUMN_NAME,DATA_TYPE,CHARACTER_MAXIMUM_LENGTH,IS_NULLABLE from INFORMATION_SCHEMA.COLUMNS where TABLE_NAME = '" + (code ?? "").Replace("'", "''") + "'");
                var cols = new List<String>();

                foreach (DataRow item in dt.Rows)
                {
                    var columnName = CoreCols.GetString("COLUMN_NAME", item);
                    if (!String.IsNullOrEmpty(columnName))
                    {
                        cols.Add($"{columnName}={columnName}");
                    }
                }


                ActiveEditor.Text = "UPDATE " + code + $"\n SET {String.Join(",", cols)}" + " WHERE ";
            }
        }


        /// <summary>
        /// For a procedure, a drop-if-exists block ending in GO is put first. Running the result
        /// through Execute then drops the procedure before recreating it. The body comes from
        /// sys.sql_modules, looked up by object name.
        /// </summary>
        private void LoadSQLDDL(string type, string code)
        {
            var ddl = "";
            if ("Proc".Equals(type))
            {
                ddl = $@"
IF EXISTS (SELECT * FROM sys.objects WHERE name = '{code}')
BEGIN
    DROP PROC {code};
END;
GO

";
            }
            var textsql = Db.CustomExecutor(ConnString).ExecQuery_Scalar(@"select c.definition
                    from sys.objects p JOIN sys.sql_modules c ON p.object_id = c.object_id
                        where p.name ='" + (code ?? "").Replace("'", "''") + @"'");
            // No row (a table) or DBNull becomes empty text: for any other type, the header alone,
            // or nothing, is shown when there is no module definition.
            ddl += (textsql == null || textsql == System.DBNull.Value ? "" : textsql.ToString());
            
            ActiveEditor.Document.TextContent = ddl;
        }

        /// <summary>
        /// Only procedures get text, and the EXEC line carries no parameters.
        /// </summary>
        private void LoadSQLExecute(string type, string code)
        {
            if ("Proc".Equals(type))
            {
                ActiveEditor.Text = "EXEC " + code;
            }
        }

        /// <summary>
        /// Writes g's table back through a SELECT * on the selected table. Any closing bracket in
        /// the name is doubled, so a]b becomes [a]]b]. g must hold rows of that same table, as
        /// after SQL Select on it; the code does not check this.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            var objtype = CoreCols.GetString("Title", gTree);
            var objCode = CoreCols.GetString("Code", gTree);
            if ("Table".Equals(objtype))
            {
                Db.CustomExecutor(ConnString).UpdateTable("SELECT * FROM [" + (objCode ?? "").Replace("]", "]]") + "]", g.Table);
                Msg.SaveOk();
            }
        }

        /// <summary>
        /// Unchecking collapses the editor panel, and checking it brings the panel back.
        /// </summary>
        private void chkEditor_CheckedChanged(object sender, EventArgs e)
        {
            splRight.Panel1Collapsed = !chkEditor.Checked;
        }

        /// <summary>
        /// Unchecking collapses the result panel, which holds g and its buttons.
        /// </summary>
        private void chkResult_CheckedChanged(object sender, EventArgs e)
        {
            splRight.Panel2Collapsed = !chkResult.Checked;
        }

        /// <summary>
        /// The dialog's DbConfigChanged handler swaps ConnString for later queries. The object tree
        /// is not reloaded here.
        /// </summary>
        private void btnChangeDatabase_Click(object sender, EventArgs e)
        {
            frmConfig frm = new frmConfig();
            frm.DbConfigChanged += (string constr) =>
            {
                ConnString = constr;
            };
            frm.ShowDialog();

        }

        private void rtbEditor_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only inserts a template with placeholder names to replace. It has to be run with
        /// Execute, since its GO lines must be split into separate commands.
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


        /// <summary>
        /// Cut, Copy and Delete run only when this returns true, while Paste runs with or without a
        /// selection.
        /// </summary>
        private bool HaveSelection()
        {
            var editor = ActiveEditor;
            return editor != null && editor.ActiveTextAreaControl.TextArea.SelectionManager.HasSomethingSelected;
        }
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HaveSelection())
                DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Cut());
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HaveSelection())
                DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Copy());
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Paste());
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (HaveSelection())
                DoEditAction(ActiveEditor, new ICSharpCode.TextEditor.Actions.Delete());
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
    }
}
