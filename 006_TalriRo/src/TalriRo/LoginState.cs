/*
 * Wraps two small enums, a login status and a login action, each held in one public Value member.
 */
using System;
using System.Windows.Forms;

namespace TalriRo
{
    class LoginState
    {
        public enum Status
        {
            Normal = 0,
            ConnectionError = 1,
            Migrating = 2
        }

        /// <summary>
        /// Starts as Normal until it is set.
        /// </summary>
        public Status Value = Status.Normal;
        
    }

    class LoginAction
    {
        public enum Action
        {
            RunMigrate = 0,
            CheckConnection = 1
        }

        public Action Value { get; set; }
    }
}
