// Stand-in for SQL Server Management Objects (Microsoft.SqlServer.Management.Smo), only the
// members the callers use: a Server with its databases, file groups, data and log files
// (renaming a logical file), and Backup / Restore to disk files. Each call sends the T-SQL it
// stands for over System.Data.SqlClient; values travel as parameters and names that must be
// identifiers are quoted by the server (QUOTENAME) or put in the connection string builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Microsoft.SqlServer.Management.Smo
{
    /// <summary>A SQL Server instance, reached with Windows authentication like SMO's Server(name): the Windows login is
    /// this machine's user, sent as a SQL login (System.Data.SqlClient has no Kerberos here).</summary>
    public class Server
    {
        private readonly string connectionString;

        public Server(string name)
        {
            Name = name;
            connectionString = new SqlConnectionStringBuilder
            {
                DataSource = string.IsNullOrEmpty(name) ? "." : name,
                UserID = Environment.UserDomainName + "\\" + Environment.UserName,
                Password = "",
                InitialCatalog = "master",
            }.ConnectionString;
        }

        public string Name { get; }

        /// <summary>The databases on the server, read from sys.databases on each access.</summary>
        public DatabaseCollection Databases
        {
            get
            {
                var names = Query(null, "SELECT name FROM sys.databases ORDER BY name", null, r => r.GetString(0));
                return new DatabaseCollection(names.Select(n => new Database(this, n)));
            }
        }

        internal List<T> Query<T>(string database, string sql, Action<SqlCommand> parameters, Func<SqlDataReader, T> read)
        {
            var list = new List<T>();
            Run(database, cmd => { parameters?.Invoke(cmd); return sql; }, cmd =>
            {
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) list.Add(read(reader));
            });
            return list;
        }

        /// <summary>Runs on master the command that build writes (adding its parameters) and returns its rows.</summary>
        internal DataTable QueryTable(Func<SqlCommand, string> build)
        {
            var table = new DataTable();
            Run(null, build, cmd =>
            {
                using (var reader = cmd.ExecuteReader()) table.Load(reader);
            });
            return table;
        }

        /// <summary>Runs on master the command that build writes (adding its parameters).</summary>
        internal void Execute(Func<SqlCommand, string> build)
        {
            Run(null, build, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Runs a command on master, or in the given database. No time-out: backups and restores take long.</summary>
        private void Run(string database, Func<SqlCommand, string> build, Action<SqlCommand> action)
        {
            var builder = new SqlConnectionStringBuilder(connectionString);
            if (database != null) builder.InitialCatalog = database;
            using (var connection = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand("", connection) { CommandTimeout = 0 })
            {
                command.CommandText = build(command);
                connection.Open();
                action(command);
            }
        }
    }

    /// <summary>A read-only list of SMO objects.</summary>
    public class SmoCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        internal SmoCollection(IEnumerable<T> items)
        {
            this.items = items.ToList();
        }

        public int Count => items.Count;

        public T this[int index] => items[index];

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DatabaseCollection : SmoCollection<Database>
    {
        internal DatabaseCollection(IEnumerable<Database> items) : base(items) { }

        /// <summary>The database of that name, or null.</summary>
        public Database this[string name] => this.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    public class FileGroupCollection : SmoCollection<FileGroup>
    {
        internal FileGroupCollection(IEnumerable<FileGroup> items) : base(items) { }
    }

    public class DataFileCollection : SmoCollection<DataFile>
    {
        internal DataFileCollection(IEnumerable<DataFile> items) : base(items) { }
    }

    public class LogFileCollection : SmoCollection<LogFile>
    {
        internal LogFileCollection(IEnumerable<LogFile> items) : base(items) { }
    }

    public class Database
    {
        internal Database(Server parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        public Server Parent { get; }
        public string Name { get; }

        /// <summary>The database's file groups (sys.filegroups).</summary>
        public FileGroupCollection FileGroups =>
            new FileGroupCollection(Parent.Query(Name, "SELECT data_space_id, name FROM sys.filegroups ORDER BY data_space_id", null,
                r => new FileGroup(this, r.GetInt32(0), r.GetString(1))));

        /// <summary>The database's log files (sys.database_files of type LOG).</summary>
        public LogFileCollection LogFiles =>
            new LogFileCollection(Parent.Query(Name, "SELECT name FROM sys.database_files WHERE type = 1 ORDER BY file_id", null,
                r => new LogFile(this, r.GetString(0))));

        /// <summary>ALTER DATABASE … MODIFY FILE (NAME = …, NEWNAME = …), quoted by the server.</summary>
        internal void RenameFile(string oldName, string newName)
        {
            Parent.Execute(cmd =>
            {
                cmd.Parameters.Add("@db", SqlDbType.NVarChar, 128).Value = Name;
                cmd.Parameters.Add("@old", SqlDbType.NVarChar, 128).Value = oldName;
                cmd.Parameters.Add("@new", SqlDbType.NVarChar, 128).Value = newName;
                return "DECLARE @sql nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@db) + N' MODIFY FILE (NAME = N' + QUOTENAME(@old, '''') + N', NEWNAME = N' + QUOTENAME(@new, '''') + N')';\n" +
                    "EXEC (@sql);";
            });
        }
    }

    public class FileGroup
    {
        private readonly int id;

        internal FileGroup(Database parent, int id, string name)
        {
            Parent = parent;
            this.id = id;
            Name = name;
        }

        public Database Parent { get; }
        public string Name { get; }

        /// <summary>The data files of this file group (sys.database_files).</summary>
        public DataFileCollection Files =>
            new DataFileCollection(Parent.Parent.Query(Parent.Name, "SELECT name FROM sys.database_files WHERE data_space_id = @id ORDER BY file_id",
                cmd => cmd.Parameters.Add("@id", SqlDbType.Int).Value = id,
                r => new DataFile(Parent, r.GetString(0))));
    }

    /// <summary>A database file known by its logical name.</summary>
    public abstract class DatabaseFile
    {
        private readonly Database database;

        internal DatabaseFile(Database database, string name)
        {
            this.database = database;
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>Changes the logical name of the file.</summary>
        public void Rename(string newName)
        {
            database.RenameFile(Name, newName);
            Name = newName;
        }
    }

    public class DataFile : DatabaseFile
    {
        internal DataFile(Database database, string name) : base(database, name) { }
    }

    public class LogFile : DatabaseFile
    {
        internal LogFile(Database database, string name) : base(database, name) { }
    }

    public enum DeviceType
    {
        File = 2,
    }

    public enum BackupActionType
    {
        Database = 0,
    }

    public enum RestoreActionType
    {
        Database = 0,
    }

    public class BackupDeviceItem
    {
        public BackupDeviceItem(string name, DeviceType deviceType)
        {
            Name = name;
            DeviceType = deviceType;
        }

        public string Name { get; }
        public DeviceType DeviceType { get; }
    }

    public class BackupDeviceList : List<BackupDeviceItem>
    {
        public void AddDevice(string name, DeviceType deviceType)
        {
            Add(new BackupDeviceItem(name, deviceType));
        }

        /// <summary>"DISK = @d0, DISK = @d1 …" with the file names as parameters.</summary>
        internal string ToSql(SqlCommand cmd)
        {
            if (Count == 0) throw new InvalidOperationException("No backup device was given.");
            var parts = new List<string>();
            for (int i = 0; i < Count; i++)
            {
                if (this[i].DeviceType != DeviceType.File) throw new NotSupportedException("Only file devices are supported.");
                cmd.Parameters.Add("@d" + i, SqlDbType.NVarChar, 4000).Value = this[i].Name;
                parts.Add("DISK = @d" + i);
            }
            return string.Join(", ", parts);
        }
    }

    public class RelocateFile
    {
        public RelocateFile() { }

        public RelocateFile(string logicalFileName, string physicalFileName)
        {
            LogicalFileName = logicalFileName;
            PhysicalFileName = physicalFileName;
        }

        public string LogicalFileName { get; set; }
        public string PhysicalFileName { get; set; }
    }

    /// <summary>A full database backup to disk files.</summary>
    public class Backup
    {
        public BackupActionType Action { get; set; }
        public string Database { get; set; }
        public BackupDeviceList Devices { get; } = new BackupDeviceList();
        public string BackupSetName { get; set; }
        public string BackupSetDescription { get; set; }
        /// <summary>Overwrite the backup sets already in the files (INIT) instead of appending.</summary>
        public bool Initialize { get; set; }

        /// <summary>BACKUP DATABASE @db TO DISK = … WITH INIT|NOINIT, NAME = …, DESCRIPTION = ….</summary>
        public void SqlBackup(Server srv)
        {
            if (srv == null) throw new ArgumentNullException(nameof(srv));
            if (string.IsNullOrEmpty(Database)) throw new InvalidOperationException("Backup.Database is not set.");
            srv.Execute(cmd =>
            {
                cmd.Parameters.Add("@db", SqlDbType.NVarChar, 128).Value = Database;
                cmd.Parameters.Add("@name", SqlDbType.NVarChar, 128).Value = (object)BackupSetName ?? DBNull.Value;
                cmd.Parameters.Add("@desc", SqlDbType.NVarChar, 255).Value = (object)BackupSetDescription ?? DBNull.Value;
                return "BACKUP DATABASE @db TO " + Devices.ToSql(cmd) + " WITH " + (Initialize ? "INIT" : "NOINIT")
                    + (BackupSetName != null ? ", NAME = @name" : "")
                    + (BackupSetDescription != null ? ", DESCRIPTION = @desc" : "");
            });
        }
    }

    /// <summary>A database restore from disk files.</summary>
    public class Restore
    {
        public RestoreActionType Action { get; set; }
        public string Database { get; set; }
        public BackupDeviceList Devices { get; } = new BackupDeviceList();
        /// <summary>Overwrite an existing database of that name (REPLACE).</summary>
        public bool ReplaceDatabase { get; set; }
        /// <summary>Leave the database restoring (NORECOVERY) instead of bringing it online.</summary>
        public bool NoRecovery { get; set; }
        /// <summary>Where the backup's logical files go (MOVE … TO …).</summary>
        public List<RelocateFile> RelocateFiles { get; } = new List<RelocateFile>();

        /// <summary>RESTORE FILELISTONLY: one row per file in the backup (LogicalName, PhysicalName, Type …).</summary>
        public DataTable ReadFileList(Server srv)
        {
            if (srv == null) throw new ArgumentNullException(nameof(srv));
            return srv.QueryTable(cmd => "RESTORE FILELISTONLY FROM " + Devices.ToSql(cmd));
        }

        /// <summary>RESTORE DATABASE @db FROM DISK = … WITH [REPLACE,] RECOVERY|NORECOVERY[, MOVE … TO …].</summary>
        public void SqlRestore(Server srv)
        {
            if (srv == null) throw new ArgumentNullException(nameof(srv));
            if (string.IsNullOrEmpty(Database)) throw new InvalidOperationException("Restore.Database is not set.");
            srv.Execute(cmd =>
            {
                cmd.Parameters.Add("@db", SqlDbType.NVarChar, 128).Value = Database;
                string sql = "RESTORE DATABASE @db FROM " + Devices.ToSql(cmd) + " WITH "
                    + (ReplaceDatabase ? "REPLACE, " : "") + (NoRecovery ? "NORECOVERY" : "RECOVERY");
                for (int i = 0; i < RelocateFiles.Count; i++)
                {
                    cmd.Parameters.Add("@l" + i, SqlDbType.NVarChar, 128).Value = RelocateFiles[i].LogicalFileName;
                    cmd.Parameters.Add("@p" + i, SqlDbType.NVarChar, 260).Value = RelocateFiles[i].PhysicalFileName;
                    sql += ", MOVE @l" + i + " TO @p" + i;
                }
                return sql;
            });
        }
    }
}
