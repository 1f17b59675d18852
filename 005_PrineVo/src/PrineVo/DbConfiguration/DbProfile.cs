/*
 * Describes one saved database connection and converts it to and from a ConnectConfig and a
 * connection string. Only Id, Name, ConnectionString, LastModified and CloudHostUpdatedAt are
 * written to JSON; the server, user, password and mode fields are rebuilt from the connection
 * string by ParseConnectionString, or copied in by FromConnectConfig. DbProfileStoreData holds the
 * saved list and the active profile's name. PortableProfilePackage wraps a list of profiles for
 * export to another machine.
 */
using System;
using System.Collections.Generic;

namespace PrineVo.DbConfiguration
{
    /// <summary>
    /// Represents a single database connection profile stored in db_profiles.json.
    /// Only the connection string is serialized; the parsed fields are not stored.
    /// </summary>
    public class DbProfile
    {
        /// <summary>
        /// Each new instance gets a fresh 32-hex-digit Guid with no hyphens. When a saved profile
        /// is loaded, the Id stored in the JSON replaces it.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        public string Name { get; set; } = "Default";

        // ── Parsed fields (not serialized) ──
        [Newtonsoft.Json.JsonIgnore]
        public string Server { get; set; } = "";
        [Newtonsoft.Json.JsonIgnore]
        public string Database { get; set; } = "";
        [Newtonsoft.Json.JsonIgnore]
        public string User { get; set; } = "";
        [Newtonsoft.Json.JsonIgnore]
        public string Password { get; set; } = "";
        [Newtonsoft.Json.JsonIgnore]
        public string MdfFile { get; set; } = "";
        /// <summary>
        /// Holds "WinMode", "SqlMode" or "LocalDBMode". It is set from the connection string by
        /// ParseConnectionString, and from the config by FromConnectConfig.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Mode { get; set; } = "WinMode";
        [Newtonsoft.Json.JsonIgnore]
        public bool Integrated { get; set; } = true;

        /// <summary>Pre-built connection string</summary>
        public string ConnectionString { get; set; } = "";

        /// <summary>
        /// Uses local time, not UTC.
        /// </summary>
        public DateTime LastModified { get; set; } = DateTime.Now;

        /// <summary>
        /// Timestamp of the most recent ConnectionString refresh from the host.
        /// null = never refreshed.
        /// </summary>
        public DateTime? CloudHostUpdatedAt { get; set; }

        public DbProfile() { }

        public DbProfile(string name)
        {
            Name = name;
        }

        /// <summary>Create a profile snapshot from a ConnectConfig.</summary>
        public static DbProfile FromConnectConfig(string name, ToolDatabase.ConnectConfig config, string mode = null)
        {
            var profile = new DbProfile(name)
            {
                Server = config.Server ?? "",
                Database = config.Database ?? "",
                User = config.User ?? "",
                Password = config.Pwd ?? "",
                MdfFile = config.FileName ?? "",
                Integrated = config.Integrated,
                Mode = mode ?? (string.IsNullOrEmpty(config.User) ? "WinMode" : "SqlMode"),
                ConnectionString = config.DatabaseConnectString(),
                LastModified = DateTime.Now
            };

            // The operator && binds tighter than ||, so this reads: server contains "(localdb)",
            // or an MDF path is set and that file exists here. It overrides any mode passed in.
            // Contains is case-sensitive, so "(LocalDB)" does not match.
            if (profile.Server.Contains("(localdb)") || !string.IsNullOrEmpty(profile.MdfFile) && System.IO.File.Exists(profile.MdfFile))
            {
                profile.Mode = "LocalDBMode";
            }
            return profile;
        }

        /// <summary>Parse plain raw connection string back into raw fields (for Quick Connect in plain text mode).</summary>
        public void ParseConnectionString(string connectionString = null)
        {
            string s = connectionString ?? ConnectionString;
            // A blank string leaves every field unchanged.
            if (string.IsNullOrWhiteSpace(s)) return;

            try
            {
                // A malformed string throws here, and the empty catch leaves all fields as they
                // were. ConnectionString itself is never changed, even when an argument is passed.
                var b = new System.Data.SqlClient.SqlConnectionStringBuilder(s);
                Server = b.DataSource ?? "";
                Database = b.InitialCatalog ?? "";
                User = b.UserID ?? "";
                Password = b.Password ?? "";
                MdfFile = b.AttachDBFilename ?? "";
                Integrated = b.IntegratedSecurity;

                // LocalDB is chosen first, then SQL login, then Windows login. For example,
                // "Server=.;Database=X;User ID=sa;Password=p" gives SqlMode, and any server name
                // containing "localdb" in any case gives LocalDBMode.
                if (Server.IndexOf("localdb", StringComparison.OrdinalIgnoreCase) >= 0 || !string.IsNullOrEmpty(MdfFile))
                {
                    Mode = "LocalDBMode";
                }
                else if (!string.IsNullOrEmpty(User))
                {
                    Mode = "SqlMode";
                }
                else
                {
                    Mode = "WinMode";
                }
            }
            catch { }
        }

        /// <summary>Create a profile directly from a raw connection string.</summary>
        public static DbProfile FromConnectionString(string name, string connectionString)
        {
            var profile = new DbProfile(name)
            {
                ConnectionString = connectionString ?? "",
                LastModified = DateTime.Now
            };
            // The original argument is passed on, so a null connectionString returns early and
            // leaves all parsed fields at their defaults.
            profile.ParseConnectionString(connectionString);
            return profile;
        }

        /// <summary>Restore profile back into a ConnectConfig.</summary>
        public ToolDatabase.ConnectConfig ToConnectConfig()
        {
            // The MDF path is kept only if that file exists on this machine. Integrated is forced
            // true when no user is set.
            return new ToolDatabase.ConnectConfig
            {
                Server = Server,
                Database = Database,
                User = User,
                Pwd = Password,
                FileName = (!string.IsNullOrEmpty(MdfFile) && System.IO.File.Exists(MdfFile)) ? MdfFile : "",
                Integrated = Integrated || string.IsNullOrEmpty(User)
            };
        }

        /// <summary>Build SQL Server connection string from profile.</summary>
        public string BuildConnectionString()
        {
            // The stored string always wins. The parsed fields are used to build a string only
            // when ConnectionString is empty.
            if (!string.IsNullOrEmpty(ConnectionString))
                return ConnectionString;
            return ToConnectConfig().DatabaseConnectString();
        }

        /// <summary>Clone this profile.</summary>
        public DbProfile Clone()
        {
            // The Id is copied as well, so the clone has the same identity as the source profile.
            return new DbProfile
            {
                Id = this.Id,
                Name = this.Name,
                Server = this.Server,
                Database = this.Database,
                User = this.User,
                Password = this.Password,
                MdfFile = this.MdfFile,
                Mode = this.Mode,
                Integrated = this.Integrated,
                ConnectionString = this.ConnectionString,
                LastModified = this.LastModified,
                CloudHostUpdatedAt = this.CloudHostUpdatedAt
            };
        }

        public override string ToString() => Name;
    }

    /// <summary>Root container for the profiles JSON file.</summary>
    public class DbProfileStoreData
    {
        /// <summary>
        /// Refers to a profile by its Name, not its Id.
        /// </summary>
        public string ActiveProfile { get; set; } = "Default";
        public List<DbProfile> Profiles { get; set; } = new List<DbProfile>();
    }

    /// <summary>Payload for exporting profiles to another machine.</summary>
    public class PortableProfilePackage
    {
        public string Version { get; set; } = "2.0";
        public DateTime ExportDate { get; set; } = DateTime.Now;
        /// <summary>
        /// Filled in when the package object is created, which gives the exporting computer's name.
        /// </summary>
        public string ExportedFromMachine { get; set; } = Environment.MachineName;
        public List<DbProfile> Profiles { get; set; } = new List<DbProfile>();
    }
}
