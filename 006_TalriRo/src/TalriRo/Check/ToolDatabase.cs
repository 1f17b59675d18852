/*
 * Defines the data shapes the license checker uses. ConnectResult reports whether the database was
 * reached or is unconfigured. CompanyInfo holds a company row, and its property names match the
 * columns selected from the CompanyInfo table.
 */
using System.Windows.Forms;
using PrivoLix;

namespace TalriRo.Check
{
    public class ToolDatabase
    {
        public ToolDatabase()
        {
        }

        /// <summary>
        /// NotConfigured comes with Success set to true, so callers must check it separately to
        /// tell a missing configuration from a working connection.
        /// </summary>
        public class ConnectResult
        {
            public bool Success { get; set; }
            public string Message { get; set; }
            public bool NotConfigured { get; set; }
        }
    }

    public class CompanyInfo
    {
        public string Company
        {
            get;
            set;
        }

        public string Address
        {
            get;
            set;
        }

        public string Email
        {
            get;
            set;
        }

        public string Tel
        {
            get;
            set;
        }

        /// <summary>
        /// Joined to Company with '_' when registering, tracking and comparing against the license
        /// company.
        /// </summary>
        public string DonViKinhDoanh
        {
            get;
            set;
        }
    }
}
