// Stand-in for DbUp's SQL Server support (the dbup-sqlserver package), written for dbup-core
// 6.0.15's interfaces over System.Data.SqlClient: DeployChanges.To.SqlDatabase(...), the
// connection manager, the GO splitter (DbUp.Support.SqlServer.SqlCommandSplitter as the callers
// name it), the script executor and the SchemaVersions journal table.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DbUp.Builder;
using DbUp.Engine;
using DbUp.Engine.Output;
using DbUp.Engine.Transactions;
using DbUp.Support;
using DbUp.SqlServer;

/// <summary>Adds SQL Server to DeployChanges.To.</summary>
public static class SqlServerExtensions
{
    /// <summary>Upgrades the database of the connection string; the journal is the SchemaVersions table.</summary>
    public static UpgradeEngineBuilder SqlDatabase(this SupportedDatabases supported, string connectionString)
    {
        return SqlDatabase(supported, connectionString, null);
    }

    /// <summary>As above, with the journal table and scripts in the given schema.</summary>
    public static UpgradeEngineBuilder SqlDatabase(this SupportedDatabases supported, string connectionString, string schema)
    {
        if (string.IsNullOrEmpty(connectionString)) throw new ArgumentNullException(nameof(connectionString));
        var connectionManager = new SqlConnectionManager(connectionString);
        var builder = new UpgradeEngineBuilder();
        builder.Configure(c => c.ConnectionManager = connectionManager);
        builder.Configure(c => c.ScriptExecutor = new SqlScriptExecutor(() => c.ConnectionManager, () => c.Log, schema,
            () => c.VariablesEnabled, c.ScriptPreprocessors, () => c.Journal));
        builder.Configure(c => c.Journal = new SqlTableJournal(() => c.ConnectionManager, () => c.Log, schema, "SchemaVersions"));
        return builder;
    }
}

namespace DbUp.Support.SqlServer
{
    /// <summary>Splits a T-SQL script into batches at GO lines (not inside strings or comments).</summary>
    public class SqlCommandSplitter : DbUp.Support.SqlCommandSplitter
    {
        public override IEnumerable<string> SplitScriptIntoCommands(string scriptContents)
        {
            var commands = new List<string>();
            // A null script gives an empty list of batches here, while DbUp's own splitter hands
            // the script straight to its command reader, a StringReader, which throws
            // ArgumentNullException on null.
            using (var reader = new SqlServerCommandReader(scriptContents ?? ""))
            {
                reader.ReadAllCommands(command =>
                {
                    if (!string.IsNullOrWhiteSpace(command)) commands.Add(command);
                });
            }
            return commands;
        }
    }

    internal class SqlServerCommandReader : SqlCommandReader
    {
        public SqlServerCommandReader(string sqlText) : base(sqlText, "GO", true) { }
    }
}

namespace DbUp.SqlServer
{
    /// <summary>Quotes identifiers in brackets.</summary>
    public class SqlServerObjectParser : SqlObjectParser
    {
        public SqlServerObjectParser() : base("[", "]") { }
    }

    /// <summary>Opens System.Data.SqlClient connections; PRINT output is logged when script output is logged.</summary>
    public class SqlConnectionManager : DatabaseConnectionManager
    {
        public SqlConnectionManager(string connectionString)
            : base(new DelegateConnectionFactory((log, manager) =>
            {
                var connection = new SqlConnection(connectionString);
                if (manager.IsScriptOutputLogged)
                    connection.InfoMessage += (sender, e) => log.LogInformation("{0}", e.Message);
                return connection;
            }))
        {
        }

        public override IEnumerable<string> SplitScriptIntoCommands(string scriptContents)
        {
            return new DbUp.Support.SqlServer.SqlCommandSplitter().SplitScriptIntoCommands(scriptContents);
        }
    }

    /// <summary>Runs the batches of a script; a SQL error is logged with the script name and number.</summary>
    public class SqlScriptExecutor : ScriptExecutor
    {
        public SqlScriptExecutor(Func<IConnectionManager> connectionManagerFactory, Func<IUpgradeLog> log, string schema,
            Func<bool> variablesEnabled, IEnumerable<IScriptPreprocessor> scriptPreprocessors, Func<IJournal> journalFactory)
            : base(connectionManagerFactory, new SqlServerObjectParser(), log, schema, variablesEnabled, scriptPreprocessors, journalFactory)
        {
        }

        protected override string GetVerifySchemaSql(string schema)
        {
            string literal = schema.Replace("'", "''");
            string quoted = QuoteSqlObjectName(schema).Replace("'", "''");
            return "IF NOT EXISTS (SELECT 1 FROM sys.schemas WHERE name = N'" + literal + "') EXEC (N'CREATE SCHEMA " + quoted + "')";
        }

        protected override void ExecuteCommandsWithinExceptionHandler(int index, SqlScript script, Action executeCallback)
        {
            try
            {
                executeCallback();
            }
            catch (SqlException e)
            {
                Log().LogInformation("SQL exception has occurred in script: '{0}'", script.Name);
                Log().LogError("Script block number: {0}; Block line {1}; Procedure {2}; SQL error number {3}; Message: {4}", index, e.LineNumber, e.Procedure, e.Number, e.Message);
                Log().LogError(e.ToString());
                throw;
            }
        }
    }

    /// <summary>The journal of executed scripts: table (Id, ScriptName, Applied).</summary>
    public class SqlTableJournal : TableJournal
    {
        public SqlTableJournal(Func<IConnectionManager> connectionManager, Func<IUpgradeLog> logger, string schema, string table)
            : base(connectionManager, logger, new SqlServerObjectParser(), schema, table)
        {
        }

        protected override string GetInsertJournalEntrySql(string scriptName, string applied)
        {
            return "insert into " + FqSchemaTableName + " (ScriptName, Applied) values (" + scriptName + ", " + applied + ")";
        }

        protected override string GetJournalEntriesSql()
        {
            return "select [ScriptName] from " + FqSchemaTableName + " order by [ScriptName]";
        }

        protected override string CreateSchemaTableSql(string quotedPrimaryKeyName)
        {
            return "create table " + FqSchemaTableName + " (\n"
                + "    [Id] int identity(1,1) not null constraint " + quotedPrimaryKeyName + " primary key,\n"
                + "    [ScriptName] nvarchar(255) not null,\n"
                + "    [Applied] datetime not null\n"
                + ")";
        }

        /// <summary>Looks the table up in INFORMATION_SCHEMA.TABLES, names passed as parameters.</summary>
        protected override bool DoesTableExist(Func<IDbCommand> dbCommandFactory)
        {
            using (IDbCommand command = dbCommandFactory())
            {
                command.CommandText = "select case when exists (select 1 from INFORMATION_SCHEMA.TABLES where TABLE_NAME = @table"
                    + (string.IsNullOrEmpty(SchemaTableSchema) ? "" : " and TABLE_SCHEMA = @schema") + ") then 1 else 0 end";
                AddParameter(command, "@table", UnquotedSchemaTableName);
                if (!string.IsNullOrEmpty(SchemaTableSchema)) AddParameter(command, "@schema", SchemaTableSchema);
                command.CommandType = CommandType.Text;
                return Convert.ToInt32(command.ExecuteScalar()) == 1;
            }
        }

        private static void AddParameter(IDbCommand command, string name, string value)
        {
            IDbDataParameter p = command.CreateParameter();
            p.ParameterName = name;
            p.DbType = DbType.String;
            p.Value = value;
            command.Parameters.Add(p);
        }
    }
}
