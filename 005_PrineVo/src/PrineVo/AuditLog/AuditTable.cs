/*
 * Carries one audit event into AuditLogs.AddAuditEvent, which hands it to the entity's handler.
 * EntityType, Action, ID1, ID2, CreatedDate and NotifyData are copied onto the queue item;
 * UserName is not.
 */
using Dapper;
using MetroFramework;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo.AuditLog
{
    public class AuditTable
    {
        public EntityTableType EntityType { get; set; }
        public AuditAction Action { get; set; }
        public string MaCounter { get; set; }
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public DataTable Info { get; set; }
        public DataTable Item { get; set; }
        public DateTime CreatedDate { get; set; }
        public Dictionary<string, object> NotifyData { get; set; }
        public string UserName { get; set; }
    }
}
