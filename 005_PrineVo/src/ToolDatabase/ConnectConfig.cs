using TalriRo;
using WelteRex;
using System.Data.SqlClient;
using System.IO;
using System.Windows;

namespace ToolDatabase
{
    /// <summary>
    /// Connect to Sql server instance
    /// </summary>
    public class ConnectConfig
    {
        /// <summary>
        /// Server where Sql server instance is installed. Ex: ServerName\SQLEXPRESS, .\SQLEXPRESS, (local)\SQLEXPRESS
        /// </summary>
        public string Server { get; set; }

        public string User { get; set; }

        public string Pwd { get; set; }
        /// <summary>
        /// A .MDF database attach when start up
        /// </summary>
        public string FileName { get; set; }

        public bool Integrated { get; set; }

        public string Database { get; set; }

        /// <summary>
        /// Defaults to the stored connection setting.
        /// </summary>
        public ConnectConfig() : this(WelteRex.DbConfig.Builder)
        {
        }

        /// <summary>
        /// Copies the server, login, password, security mode and catalog. FileName is not set here,
        /// so the AttachDbFileName branches only apply when the caller sets it.
        /// </summary>
        public ConnectConfig(SqlConnectionStringBuilder conBuilder)
        {
            Server = conBuilder.DataSource;
            User = conBuilder.UserID;
            Pwd = conBuilder.Password;
            Integrated = conBuilder.IntegratedSecurity;
            Database = conBuilder.InitialCatalog;
        }

        /// <summary>
        /// The connection string has no catalog. A non-empty User always wins, and Pwd is quoted
        /// as needed. Next comes AttachDbFileName, but only if the file exists. Otherwise integrated
        /// security is used.
        /// </summary>
        public string ServerConnectString()
        {
            if (!string.IsNullOrEmpty(User))
            {
                return new SqlConnectionStringBuilder { DataSource = Server ?? string.Empty, PersistSecurityInfo = true, UserID = User, Password = Pwd ?? string.Empty }.ConnectionString;
            }

            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {
                return string.Format("Server={0};Integrated Security={1};AttachDbFileName={2};"
                    , Server, Integrated, FileName);
            }

            return "Data Source=" + Server + ";Integrated Security=True;";
        }

        /// <summary>
        /// Same precedence as ServerConnectString, with Initial Catalog added. The file branch
        /// gives no catalog.
        /// </summary>
        public string DatabaseConnectString()
        {
            if (!string.IsNullOrEmpty(User))
            {
                return new SqlConnectionStringBuilder { DataSource = Server ?? string.Empty, InitialCatalog = Database ?? string.Empty, PersistSecurityInfo = true, UserID = User, Password = Pwd ?? string.Empty }.ConnectionString;
            }

            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {
                return string.Format("Server={0};Integrated Security={1};AttachDbFileName={2};"
                    , Server, Integrated, FileName);
            }

            return "Data Source=" + Server + ";Initial Catalog=" + Database + ";Integrated Security=True;";
        }
    }
}
