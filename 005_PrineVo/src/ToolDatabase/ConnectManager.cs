/*
 * Manages the SQL Server side of the application: it finds local MSSQL$ services, starts the
 * configured instance, attaches .mdf files, and runs detach, backup, restore, rename and drop
 * against a server. Every member is static. Connection details come either from the shared config
 * field, built once from WelteRex.DbConfig.Builder, or from DbConfig.Builder read fresh inside a
 * call. TryConnect is the start-up path: it prepares a local instance or LocalDB, then checks
 * sys.databases for the configured catalog. The folder operations report progress through the
 * static Reporter delegate, and most methods turn exceptions into Reporter messages, log entries
 * or result objects instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using Microsoft.SqlServer.Management.Smo;
using TalriRo;
using static TalriRo.Check.ToolDatabase;

namespace ToolDatabase
{
	/// <summary>
	/// Because everything is static, config and Reporter are process-wide state shared by every
	/// caller and every thread.
	/// </summary>
	public class DbManager
    {
        /// <summary>
        /// Both limits are five seconds, so a probe of an unreachable server fails fast. The
        /// connect timeout is applied in IsConnectionOk and RetrieveDatabases(ConnectConfig); the
        /// command timeout applies only to the sys.databases query.
        /// </summary>
        private const int ConfigConnectTimeoutSeconds = 5;
        private const int ConfigCommandTimeoutSeconds = 5;

        /// <summary>
        /// Progress sink for Attach, Detach, DetachDb, Backup, Restore, Drop and PreFolder. It is
        /// invoked without a null check, so it must be assigned before those run. If it is not, the
        /// call throws, and the catch blocks that call it again throw too.
        /// </summary>
        public static Action<string> Reporter;

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Built from WelteRex.DbConfig.Builder when the type is first used. Later changes
        /// to the stored setting are not picked up until this field is replaced.
        /// </summary>
        public static ConnectConfig config = new ConnectConfig();

        /// <summary>
        /// Uses |= so protocols already enabled on the process-wide ServicePointManager stay on
        /// while TLS 1.2 is added. A failure is logged and not rethrown.
        /// </summary>
        public static void SetTls()
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            }
            catch (Exception ex)
            {
                log.Error("SetTls {0}", ex.Message, ex);
            }
        }

        /// <summary>
        /// Check internet connection
        /// </summary>
        public static bool IsOnline
        {
            // True only if some interface is up, is neither tunnel nor loopback, and has both
            // received and sent IPv4 bytes. This shows traffic has flowed, not that a particular
            // host is reachable. Any exception, or no available network, gives false.
            get
            {
                try
                {
                    if (NetworkInterface.GetIsNetworkAvailable())
                    {
                        NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

                        return interfaces
                            .Where(face => face.OperationalStatus == OperationalStatus.Up)
                            .Where(face => face.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                            .Where(face => face.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            .Select(face => face.GetIPv4Statistics())
                            .Any(statistics => statistics.BytesReceived > 0 && statistics.BytesSent > 0);
                    }
                }
                catch
                {
                    // ignored
                }

                return false;
            }
        }

        /// <summary>
        /// Restores read from the same folder that backups are written to.
        /// </summary>
        public static string RestoreFolder => BackupFolder;
		
        /// <summary>
        /// Folder to save backup files, need create before use
        /// </summary>
        public static string BackupFolder => Path.Combine(Directory.GetCurrentDirectory(), "BackupDB/");

        /// <summary>
        /// Folder to save database files, need create before use
        /// </summary>
        public static string AttachFolder => Path.Combine(Directory.GetCurrentDirectory(), "Database");

        /// <summary>
        /// Folder to save detached files, need create before use
        /// </summary>
        public static string DetachFolder => Path.Combine(Directory.GetCurrentDirectory(), "Detach");

        /// <summary>
        /// Bracket-quotes an identifier by doubling every ']'; for example a]b becomes [a]]b]. A
        /// null name becomes [].
        /// </summary>
        private static string QuoteName(string name) => "[" + (name ?? "").Replace("]", "]]") + "]";

        /// <summary>
        /// Escapes text for a single-quoted literal by doubling quotes; for example O'Neil becomes
        /// O''Neil. The caller writes the surrounding N'...' itself.
        /// </summary>
        private static string QuoteText(string text) => (text ?? "").Replace("'", "''");

        /// <summary>
        /// Lists local named instances by scanning Windows services whose name contains MSSQL$; for
        /// example the service MSSQL$SQLEXPRESS becomes .\SQLEXPRESS. A default-instance service
        /// without MSSQL$ in its name is not listed.
        /// </summary>
        public static DbServerResult RetrieveServers(string serverToStart="", string dbToAttach="")
        {
            const string MSSQL = @"MSSQL$";
            DbServerResult dbServerResult = new DbServerResult();

            ServiceController[] services = ServiceController.GetServices();

            foreach (var service in services)
            {
                if (service == null) continue;
                if (!service.ServiceName.Contains(MSSQL)) continue;

                string serverName = @".\" + service.ServiceName.Replace(MSSQL, "");
                dbServerResult.Servers.Add(serverName);

                bool isRunning = service.Status == ServiceControllerStatus.Running;

                if (!isRunning)
                {
                    // ServersNotRunning holds the raw service name, while Servers holds the .\
                    // form.
                    dbServerResult.ServersNotRunning.Add(service.ServiceName);
                }

                // Only the instance whose .\ name equals serverToStart exactly, case-sensitively,
                // is started, and only when it is not running. WaitForStatus without a timeout
                // blocks until the service reports Running.
                if ((!string.IsNullOrEmpty(serverToStart) && serverName.Equals(serverToStart)) && !isRunning)
                {
                    try
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running);
                    }
                    catch (Exception ex)
                    {
                        // A start failure does not stop the scan. It is recorded as a user-facing
                        // message with the server name, the exception text and the service name,
                        // which DoTryConnect then returns.
                        dbServerResult.MessageCannotStart = "Không thể khởi động server " + serverName + ", lý do: " + ex.Message + "\r\nVui lòng bật service " + service.ServiceName + "\r\nMở: Task Manager => Services => " + service.ServiceName + " => Bấm chuột phải chọn Start hoặc Restart";
                    }
                }
            }

            return dbServerResult;
        }

        /// <summary>
        /// Wraps DoTryConnect so that any exception comes back as a ConnectResult with Success
        /// false and the exception message, never as a throw.
        /// </summary>
        public static ConnectResult TryConnect()
        {
            try
            {
                return DoTryConnect();
            }
            catch (Exception ex)
            {
                return new ConnectResult()
                {
                    Success = false, Message = "Lỗi kết nối " + ex.Message
                };
            }
        }

        /// <summary>
        /// Reads a fresh builder from DbConfig, prepares the server according to the stored mode,
        /// then decides success by whether the configured catalog exists.
        /// </summary>
        private static ConnectResult DoTryConnect()
        {
           var conBuilder = WelteRex.DbConfig.Builder;

            // Local-instance mode: start the configured service if it is stopped, then attach .mdf
            // files when the data source is one of the listed local instances. A failed start
            // returns at once with its message.
            if (WelteRex.DbConfig.IsLocal)
            {
                try 
                {
                    var res = RetrieveServers(serverToStart: conBuilder.DataSource, dbToAttach: conBuilder.InitialCatalog);
                    if (!string.IsNullOrEmpty(res.MessageCannotStart))
                    {
                        return new ConnectResult()
                        {
                            Success=false, Message= res.MessageCannotStart
                        };
                    }

                    var servers = res.Servers;
                    // Contains is an exact string match. A data source written as
                    // (local)\SQLEXPRESS, or with different casing, does not match .\SQLEXPRESS,
                    // and the attach step is skipped.
                    if (servers.Contains(conBuilder.DataSource))
                    {
                        // The message returned by AttachAtStart is discarded; the catalog query
                        // below decides the result.
                        AttachAtStart(servers, conBuilder);
                    }
                }
                catch (Exception ex)
                {
                    var msg = "Không thể kết kết nối dữ liệu " + conBuilder.InitialCatalog + ". " + ex.Message;
                    return new ConnectResult() { Success = false, Message = msg };
                }
            }
            else if (WelteRex.DbConfig.IsMdf)
            {
                var serverInMdf = conBuilder.DataSource;
                // LocalDB: start the named instance, then run Rename when the catalog is not among
                // the server's databases. That list comes from the static config, so it reflects
                // the setting as it was first loaded.
                if (serverInMdf.Contains("localdb"))
                {
                    var instanceName = conBuilder.DataSource.Replace(@"(localdb)\", "");
                    TalriRo.SqlLocalFactory.StartInstance(instanceName);
                    var db = RetrieveDatabases(config);

                    if (!db.Contains(conBuilder.InitialCatalog))
                        Rename(conBuilder);

                }
                else if (serverInMdf.StartsWith("np:"))
                {
                    SqlLocalFactory.StartInstance("sydara");
                    UpdateLocalPipe(@"(localdb)\adaline");
                }
            }

            try
            {
                // Success is only whether a value came back. When the query runs but finds no such
                // database, Success is false and no Message is set.
                var val = PrineVo.Db.QueryScalar("select 1 from sys.databases where name=@DB",
                    "@DB", SqlDbType.NVarChar, conBuilder.InitialCatalog);

                return new ConnectResult()
                {
                    Success = (val != null)
                };
            }
            catch (Exception ex)
            {
                return new ConnectResult() { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Whether connection is ok
        /// </summary>
        public static bool IsConnectionOk(ConnectConfig config)
		{
            // With no Database the connection targets the server only; otherwise it targets the
            // catalog too. A failed Open throws to the caller rather than returning false.
            var conString =  string.IsNullOrEmpty(config.Database)
                    ? config.ServerConnectString()
                    : config.DatabaseConnectString();

            // Reparsing the string lets the connect timeout be set whichever of ConnectConfig's
            // three string formats was produced.
            var conBuilder = new SqlConnectionStringBuilder(conString);

            conBuilder.ConnectTimeout = ConfigConnectTimeoutSeconds; // in seconds

            using (SqlConnection connection = new SqlConnection(conBuilder.ConnectionString))
            {
                connection.Open();
                return (connection.State != ConnectionState.Broken) && (connection.State != ConnectionState.Closed);
            }
        }

        /// <summary>
        /// Sets the stored catalog to the .mdf file name without its extension and saves the whole
        /// connection string; for example C:\data\Shop.mdf gives Shop.
        /// </summary>
        public static void UpdateDbName(string mdf)
        {
            var conBuilder = WelteRex.DbConfig.Builder;
            conBuilder.InitialCatalog = Path.GetFileNameWithoutExtension(mdf);
                
            var cs = conBuilder.ConnectionString;

            WelteRex.DbConfig.WriteSetting(cs);
        }

        /// <summary>
        /// Only in .mdf mode: replaces the stored data source with pipeName and saves it. In any
        /// other mode the call does nothing.
        /// </summary>
        public static void UpdateLocalPipe(string pipeName)
        {
            if (WelteRex.DbConfig.IsMdf)
            {
                var conBuilder = WelteRex.DbConfig.Builder;
                conBuilder.DataSource = pipeName;

                var cs = conBuilder.ConnectionString;

                WelteRex.DbConfig.WriteSetting(cs);
            }
        }

        /// <summary>
        /// Get all database from server
        /// </summary>
        public static List<string> RetrieveDatabases(string serverName)
		{
			// SMO is given only the server name, so it does not use the User and Pwd that the
			// ConnectConfig overload honours.
			Server server = new Server(serverName);
			List<string> databases = new List<string>();
            // System databases are filtered by exact, case-sensitive name.
            List<string> except = new List<string>()
            {
                "master", "tempdb", "msdb", "model"
            };

			foreach (Database db in server.Databases)
			{
				if (!except.Contains(db.Name))
					databases.Add(db.Name);
            }

            return databases;
        }

        /// <summary>
        /// Get all database from server
        /// </summary>
        public static List<string> RetrieveDatabases(ConnectConfig config)
        {
            DataTable tb = new DataTable();
            // Connects without a catalog, so the query works whatever database the config names.
            // Open and query failures throw to the caller.
            var conBuilder = new SqlConnectionStringBuilder(config.ServerConnectString())
            {
                ConnectTimeout = ConfigConnectTimeoutSeconds // in seconds
            };

            using (SqlConnection connection = new SqlConnection(conBuilder.ConnectionString))
            {
                using (var adp = new SqlDataAdapter("select name from sys.databases where name not in ('master','tempdb','model','msdb')", connection))
                {
                    if (adp.SelectCommand != null)
                    {
                        adp.SelectCommand.CommandTimeout = ConfigCommandTimeoutSeconds;
                    }
                    connection.Open();
                    adp.Fill(tb);
                }
            }

            var lstDb = new List<string>();

            if (tb.Rows.Count <= 0) return lstDb;

            foreach (DataRow row in tb.Rows)
            {
                lstDb.Add(CoreCols.GetString("name", row));
            }

            return lstDb;
        }

        /// <summary>
        /// LocalDB and named-pipe sources count as local without scanning services. If no MSSQL$
        /// service exists at all, any other source counts as remote.
        /// </summary>
        public static bool IsRemote(Action<string> log=null)
        {
            var conBuilder = WelteRex.DbConfig.Builder;

            if (conBuilder.DataSource.Contains("(localdb)") || conBuilder.DataSource.StartsWith("np:"))
                return false;

            var res = RetrieveServers();
            if (res.Servers.Count <= 0)
                return true;

           return IsRemote(res.Servers, conBuilder.DataSource, log);
        }

        public static bool IsRemote(List<string> servers, string server, Action<string> log = null)
        {
            bool isRemote = false;
            try
            {
                // A name starting with .\ or with Environment.UserDomainName (the machine name
                // outside a domain) is local. Otherwise the source is local only if it appears
                // exactly in servers. A null server throws here, is reported through log, and
                // yields false.
                if (server.StartsWith(@".\") ||  server.StartsWith(Environment.UserDomainName))
                {
                    isRemote = false;
                }
                else if (servers.Contains(server))
                {
                    isRemote = false;
                }
                else
                {
                    isRemote = true;
                }
               
            }
            catch (Exception ex)
            {
                log?.Invoke("Failed to check remote server." + ex.Message);
            }

            return isRemote;
        }
        /// <summary>
        /// Create a db 
        /// </summary>
        /// <param name="mdf"></param>
        public static void CreateDb(string mdf)
        {
            // Reads a fresh builder, so changes stored by UpdateDbName are seen here even though
            // the static config is not rebuilt.
            var conBuilder = WelteRex.DbConfig.Builder; ;

            // The name comes from the stored catalog, otherwise from the file name; for example
            // D:\x\Sales.mdf gives Sales. With neither, the method returns without doing anything.
            string dbName = conBuilder.InitialCatalog;

            if (string.IsNullOrEmpty(dbName))
            {
                dbName = mdf;
                if (!string.IsNullOrEmpty(dbName))
                {
                    dbName = Path.GetFileNameWithoutExtension(mdf);
                }
            }
            if (string.IsNullOrEmpty(dbName))
            {
                return;
            }

            var config = new ConnectConfig(conBuilder);

            // In .mdf mode the file is attached with CREATE DATABASE ... FOR ATTACH. Otherwise
            // sp_attach_single_file_db is used with parameters; it attaches the data file alone
            // and builds a new log.
            if (WelteRex.DbConfig.IsMdf)
            {
                config.Database = "master";

                using (SqlConnection sqlCon = new SqlConnection(config.ServerConnectString()))
                {
                    using (var command = new SqlCommand("", sqlCon))
                    {
                        try
                        {
                            sqlCon.Open();
                            // CREATE DATABASE takes the name and path as literals, not parameters,
                            // so the name goes through QuoteName and the path through QuoteText.
                            command.CommandText = "CREATE DATABASE " + QuoteName(dbName) + " ON \r\n( FILENAME = N'" + QuoteText(mdf) + "' )\r\n FOR ATTACH";
                            command.ExecuteScalar();
                        }
                        catch (Exception ex)
                        {
                            // Errors are only logged, so the caller gets no sign that the attach
                            // failed.
                            log.Error("createdb {0}", ex.Message, ex);
                        }
                    }
                }
            }
            else
            {
                using (SqlConnection sqlCon = new SqlConnection(config.ServerConnectString()))
                {
                    using (var command = new SqlCommand("", sqlCon))
                    {
                        try
                        {
                            sqlCon.Open();
                            command.Parameters.AddWithValue("@name", dbName);
                            command.Parameters.AddWithValue("@file", (object)mdf ?? DBNull.Value);
                            command.CommandText = "EXEC sp_attach_single_file_db @name, @file";
                            command.ExecuteScalar();
                        }
                        catch (Exception ex)
                        {
                            log.Error("Createdb {0}", ex.Message, ex);
                        }
                    }
                }
            }
        }

        public static void Rename(SqlConnectionStringBuilder conBuilder)
        {
            // The .mdf path comes from the builder or defaults to Databases\<catalog>.mdf under
            // the current directory. If that file is missing, nothing is run.
            var mdf = conBuilder.AttachDBFilename;
            var dbName = conBuilder.InitialCatalog;

            if (string.IsNullOrEmpty(mdf))
            {
                mdf = Path.Combine(Directory.GetCurrentDirectory(),"Databases", dbName + ".mdf");
            }

            if (!File.Exists(mdf)) return;

            // GO is a client batch marker, so the batches between the GO lines are sent one by one.
            string query = @"USE master;  
GO  
ALTER DATABASE " + QuoteName(mdf) + @" SET SINGLE_USER WITH ROLLBACK IMMEDIATE
GO
ALTER DATABASE " + QuoteName(mdf) + @" MODIFY NAME = " + QuoteName(dbName) + @" ;
GO  
ALTER DATABASE " + QuoteName(dbName) + " SET MULTI_USER\r\nGO";

            using (SqlConnection sqlCon = new SqlConnection(new ConnectConfig(conBuilder).ServerConnectString()))
            {
                using (var command = new SqlCommand("", sqlCon))
                {
                    try
                    {
                        sqlCon.Open();
                        // A failing batch stops the batches after it, and the exception is
                        // swallowed by the empty catch, so the caller cannot tell whether the
                        // rename happened.
                        foreach (var batch in new DbUp.Support.SqlServer.SqlCommandSplitter().SplitScriptIntoCommands(query))
                        {
                            command.CommandText = batch;
                            command.ExecuteNonQuery();
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when it attaches or skips, otherwise a message. It stops early
        /// when the source is remote, the configured .mdf exists, or the catalog is already on the
        /// server. When IsRemote is true, msgReturn is still empty, because the callback fires only
        /// when the check throws, and that path yields false.
        /// </summary>
        public static string AttachAtStart(List<string> servers, SqlConnectionStringBuilder conBuilder)
        {
            string[] arrMdf = new string[] { };

            try
            {
                string msgReturn = "";
                if (IsRemote(servers, conBuilder.DataSource , (string msg) => { msgReturn = msg; } ))
                {
                    return msgReturn;
                }
                // File exists 
                if (!string.IsNullOrEmpty(conBuilder.AttachDBFilename) && File.Exists(conBuilder.AttachDBFilename))
                {
                    return "";
                }

                // DB on server? 
                var lstDb = RetrieveDatabases(config);

                if (lstDb.Contains(conBuilder.InitialCatalog))
                {
                    return "";
                }

                // AttachFolder is already absolute, so Path.Combine returns it unchanged.
                var folder = Path.Combine(Directory.GetCurrentDirectory(), AttachFolder);
                if (!Directory.Exists(folder))
                {
                    return "Không thể tạo dữ liệu " + conBuilder.InitialCatalog + ". Đường dẫn dữ liệu không tồn tại";
                }

                TalriRo.Utils.File.GrantAccess(folder);

                arrMdf = Directory.GetFiles(folder, "*.mdf");

                if (arrMdf == null || arrMdf.Length == 0)
                {
                    return "Không thể tạo dữ liệu " + conBuilder.InitialCatalog + ". Không có file dữ liệu nào";
                }

                var conStr = new ConnectConfig(conBuilder).ServerConnectString();

                // Connects to the configured server without its Initial Catalog, as Rename does.
                using (SqlConnection sqlCon = new SqlConnection(conStr))
                {
                    sqlCon.Open();
                    using (var command = new SqlCommand("", sqlCon))
                    {
                        try
                        {
                            foreach (var m in arrMdf)
                            {
                                // Dots in the file name become underscores; for example
                                // Shop.v2.mdf gives the database Shop_v2.
                                string dbName = Path.GetFileNameWithoutExtension(m).Replace(".", "_");
                                // Cleared for each file; otherwise @name would be added twice and
                                // the previous file's @file would linger.
                                command.Parameters.Clear();
                                command.Parameters.AddWithValue("@name", dbName);
                                command.CommandText = "SELECT COUNT(*) FROM master.dbo.sysdatabases WHERE name=@name";
                                // COUNT(*) comes back as int, so the unboxing cast matches.
                                int cnt = (int)command.ExecuteScalar();

                                if (cnt < 1)
                                {
                                    command.Parameters.AddWithValue("@file", m);
                                    command.CommandText = "EXEC sp_attach_single_file_db @name, @file";
                                    command.ExecuteNonQuery();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The first failure ends the loop, and databases already attached stay
                            // attached.
                            return "Không thể tạo dữ liệu. " + ex.Message;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                return "Không thể tạo dữ liệu. " + ex.Message; ;
            }

            return "";
        }

        /// <summary>
        /// Creates the folder only when it is missing, which is the only time Reporter is called
        /// here. Access is granted on every call.
        /// </summary>
        private static void PreFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Reporter("Creating folder...");
                Directory.CreateDirectory(folder);
            }
            TalriRo.Utils.File.GrantAccess(folder);
        }

        /// <summary>
        /// Attach db from folder
        /// </summary>
        public static bool Attach(string folder)
        {
            // Attaches every .mdf in folder that is not yet a database, using CREATE DATABASE FOR
            // ATTACH for .mdf-type servers and sp_attach_single_file_db otherwise. Returns true
            // only if the whole loop finished. The first error is reported and returns false, and
            // earlier attaches are kept.
            PreFolder(folder);

            using (SqlConnection sqlCon = new SqlConnection(config.ServerConnectString()))
            {
                using (var command = new SqlCommand("", sqlCon))
                {
                    // Files are listed outside the try, so an error while listing is not caught
                    // here.
                    string[] files = Directory.GetFiles(folder, "*.mdf");
                    try
                    {
                        sqlCon.Open();
                        Reporter("Connected to server " + config.Server + ".");
                        Reporter("Found " + files.Length.ToString() + " mdf files");

                        foreach (var m in files)
                        {
                            string dbName = Path.GetFileNameWithoutExtension(m).Replace(".", "_");
                            
                            Reporter("Attach database " + dbName + "...");
                            
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@name", dbName);
                            command.CommandText = "SELECT COUNT(*) FROM master.dbo.sysdatabases WHERE name=@name";
                            
                            int cnt = (int)command.ExecuteScalar();
                            
                            if (cnt < 1)
                            {
                                if (WelteRex.DbConfig.IsMdfType(config.Server))
                                {
                                    command.CommandText = "CREATE DATABASE " + QuoteName(dbName) + " ON \r\n( FILENAME = N'" + QuoteText(m) + "' )\r\n FOR ATTACH";
                                }
                                else
                                {
                                    command.Parameters.AddWithValue("@file", m);
                                    command.CommandText = "EXEC sp_attach_single_file_db @name, @file";
                                }
                                
                                command.ExecuteNonQuery();

                                Reporter("Database " + dbName + " attached successfully.");
                            }
                            else
                            {
                                Reporter("Database " + dbName + " already exist on server.");
                            }
                        }

                        return true;
                    }
                    catch (Exception ex)
                    {
                        Reporter("Error while attach: " + ex.Message);
                        return false;
                    }
                }
            }
        }

        public static void DetachDb(string dbName)
        {
            // Detaches one database. Passing 'true' as the second argument of sp_detach_db skips
            // updating statistics, and a null name is sent as NULL. Failures are reported with the
            // stack trace, not thrown.
            using (SqlConnection sqlCon = new SqlConnection(config.ServerConnectString()))
            {
                using (var command = new SqlCommand("", sqlCon))
                {
                    try
                    {
                        sqlCon.Open();
                        Reporter("Connected to server " + config.Server + ". Start detach database " + dbName);

                        command.Parameters.AddWithValue("@name", (object)dbName ?? DBNull.Value);
                        command.CommandText = "EXEC sp_detach_db @name, 'true'";

                        command.ExecuteNonQuery();

                        Reporter("Database " + dbName + " detached successfully.");

                        return;
                    }
                    catch (Exception ex)
                    {
                        Reporter($"Error while detach:{dbName}, {ex.Message}, {ex.StackTrace}");
                    }
                }
            }
        }
        /// <summary>
        /// Detach all db to .mdf file
        /// </summary>
        public static void Detach(string folder)
        {
            PreFolder(folder);

            using (SqlConnection sqlCon = new SqlConnection(config.ServerConnectString()))
            {
                using (var command = new SqlCommand("", sqlCon))
                {
                    // Only databases whose names derive from .mdf files already in folder are
                    // detached, using the same dot-to-underscore rule as Attach. Other databases
                    // on the server are left alone.
                    string[] files = Directory.GetFiles(folder, "*.mdf");

                    try
                    {
                        sqlCon.Open();
                        Reporter("Connected to server " + config.Server + ".");
                        Reporter("Found " + files.Length.ToString() + " mdf files");
                        
                        foreach (var f in files)
                        {
                            string dbName = Path.GetFileNameWithoutExtension(f).Replace(".", "_");

                            Reporter("Detach database " + dbName + "...");

                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@name", dbName);
                            command.CommandText = "SELECT COUNT(*) FROM master.dbo.sysdatabases WHERE name=@name";
                            // A name with no database is reported and skipped. Any other error
                            // ends the loop.
                            int cnt = (int)command.ExecuteScalar();

                            if (cnt < 1)
                            {
                                Reporter("Database " + dbName + " doesn't exist on server.");
                            }
                            else
                            {
                                command.CommandText = "EXEC sp_detach_db @name, 'true'";
                                
                                command.ExecuteNonQuery();

                                Reporter("Database " + dbName + " detached successfully.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Reporter($"Error while detach:{ex.Message}, {ex.StackTrace}");
                    }
                }
            }
        }

        /// <summary>
        /// Backup to .bak file
        /// </summary>
        public static void Backup(string folder, List<string> databases)
        {
            PreFolder(folder);
            
            using (SqlConnection conn = new SqlConnection(config.ServerConnectString()))
            {
                using (var cmd = new SqlCommand("", conn))
                {
                    try
                    {
                        // The plain connection is opened first, so a bad server fails before SMO
                        // is used. SMO then connects on its own from the server name.
                        conn.Open();
                        Reporter("Connected to server " + config.Server + ".");

                        Server sqlServer = new Server(config.Server);

                        foreach (var db in databases)
                        {
                            Backup sqlBackup = new Backup();
                            sqlBackup.Action = BackupActionType.Database;
                            sqlBackup.Database = db;
                            // The path is folder + name with no separator added, so folder must
                            // end in a slash, as BackupFolder does; for example BackupDB/ plus
                            // Shop gives BackupDB/Shop.bak.
                            sqlBackup.Devices.AddDevice(folder + db + ".bak", DeviceType.File);
                            sqlBackup.BackupSetName = db + " database Backup";
                            sqlBackup.BackupSetDescription = db + " database - Full Backup";
                            // Initialize overwrites any backup sets already in that file instead
                            // of appending to them.
                            sqlBackup.Initialize = true;
                            sqlBackup.SqlBackup(sqlServer);

                            Reporter("Database " + db + " backup created.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failed database stops the backups of the databases after it in the
                        // list.
                        Reporter($"Error while backup:{ex.Message}, {ex.StackTrace}");
                    }
                }
            }
        }

        /// <summary>
        /// Restore from .bak files
        /// </summary>
        public static void Restore(string databaseFolder, string restoreFolder)
        {
            // Restores each .bak file in restoreFolder as a database named after the file,
            // replacing any existing one. Its files are moved into databaseFolder, then its
            // logical files are renamed.
            PreFolder(restoreFolder);

            string[] files = Directory.GetFiles(restoreFolder, "*.bak");
            if (files == null || files.Length == 0)
            {
                Reporter("No backup file, reject restore.");
            }
            else
            {
                using (SqlConnection conn = new SqlConnection(config.ServerConnectString()))
                {
                    try
                    {
                        conn.Open();
                        Server sqlServer = new Server(config.Server);

                        foreach (var f in files)
                        {
                            var dbName = Path.GetFileNameWithoutExtension(f);
                            
                            Reporter("Restore bak file: " + f);
                            
                            var sqlRestore = new Restore();
                            sqlRestore.Action = RestoreActionType.Database;
                            sqlRestore.Database = dbName;
                            sqlRestore.Devices.AddDevice(f, DeviceType.File);
                            sqlRestore.ReplaceDatabase = true;
                            
                            // The first file-list row is relocated to <name>.mdf and the second to
                            // <name>.ldf. A backup with more than two files leaves the rest at the
                            // paths recorded in the backup.
                            var dt = sqlRestore.ReadFileList(sqlServer);
                            
                            if (dt.Rows.Count > 0)
                            {
                                var logical0 = (string)dt.Rows[0]["LogicalName"];
                                sqlRestore.RelocateFiles.Add(new RelocateFile(logical0, Path.Combine(databaseFolder, dbName + ".mdf")));
                            }
                            if (dt.Rows.Count > 1)
                            {
                                var logical1 = (string)dt.Rows[1]["LogicalName"];
                                sqlRestore.RelocateFiles.Add(new RelocateFile(logical1, Path.Combine(databaseFolder, dbName + ".ldf")));
                            }

                            // With NoRecovery false, the database comes online after the restore.
                            sqlRestore.NoRecovery = false;
                            sqlRestore.SqlRestore(sqlServer);
                            
                            Reporter("Database " + dbName + " restored.");
                            
                            // update logical
                            if (sqlServer.Databases[dbName].FileGroups.Count > 0 && sqlServer.Databases[dbName].FileGroups[0].Files.Count > 0)
                            {
                                sqlServer.Databases[dbName].FileGroups[0].Files[0].Rename(dbName + "_Data");
                            }
                            if (sqlServer.Databases[dbName].LogFiles.Count > 0)
                            {
                                sqlServer.Databases[dbName].LogFiles[0].Rename(dbName + "_Log");
                            }
                            
                            Reporter("Database logical for " + dbName + " updated.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure stops the files still left in the loop; databases already
                        // restored stay.
                        Reporter($"Error while restore: {ex.Message}, {ex.StackTrace}");
                    }
                }
            }
        }

        /// <summary>
        /// Drop a database
        /// </summary>
        public static void Drop(string database)
        {
            // Drops by quoted name. If the database is in use the drop fails, and that is
            // reported, not thrown.
            using (SqlConnection conn = new SqlConnection(config.ServerConnectString()))
            {
                using (var cmd = new SqlCommand("", conn))
                {
                    try
                    {
                        conn.Open();
                        Reporter("Connected to server " + config.Server + ".");
                        Reporter("Drop database " + database + " mdf files");
                        cmd.CommandText = "drop database " + QuoteName(database);
                        cmd.ExecuteNonQuery();
                        Reporter("Drop database successfully");
                    }
                    catch (Exception ex)
                    {
                        Reporter($"Error while drop database:{ex.Message},{ex.StackTrace}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// RetrieveServers fills this. Servers holds .\ instance names, ServersNotRunning holds raw
    /// service names, and MessageCannotStart is non-null only when a requested start failed.
    /// </summary>
    public class DbServerResult
    {
        public List<string> Servers = new List<string>();
        public List<string> ServersNotRunning = new List<string>();
        public string MessageCannotStart { get; set; }
        public bool IsRemote { get; set; }
    }
}
