// Stand-in for the outside report engine FastReport: its data dictionary (FastReport.Dictionary,
// FastReport.Data connections and data sources). Registered DataSet tables are the report's data;
// a template's own MsSqlDataConnection/TableDataSource runs its SelectCommand when no table of that
// name was registered.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using FastReport.Data;

namespace FastReport
{
    /// <summary>The report's dictionary: the template's connections, their tables, and totals.</summary>
    public class Dictionary
    {
        private readonly Report report;
        internal readonly Dictionary<string, XmlElement> Totals = new Dictionary<string, XmlElement>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> referenceNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal Dictionary(Report report) { this.report = report; }

        public List<DataConnectionBase> Connections { get; } = new List<DataConnectionBase>();

        internal void Load(XmlElement dict)
        {
            Connections.Clear();
            Totals.Clear();
            referenceNames.Clear();
            if (dict == null) return;
            foreach (XmlElement e in dict.SelectNodes(".//TableDataSource").OfType<XmlElement>())
            {
                string name = e.GetAttribute("Name"), alias = e.HasAttribute("Alias") ? e.GetAttribute("Alias") : name;
                string refName = e.GetAttribute("ReferenceName");
                refName = refName.Contains('.') ? refName.Substring(refName.LastIndexOf('.') + 1) : refName.Length > 0 ? refName : name;
                referenceNames[name] = refName;
                referenceNames[alias] = refName;
            }
            foreach (XmlElement e in dict.ChildNodes.OfType<XmlElement>())
            {
                if (e.Name == "Total") Totals[e.GetAttribute("Name")] = e;
                if (!e.Name.EndsWith("DataConnection")) continue;
                DataConnectionBase c = e.Name == "MsSqlDataConnection" ? new MsSqlDataConnection() : new DataConnectionBase();
                c.Name = e.GetAttribute("Name");
                c.Alias = e.HasAttribute("Alias") ? e.GetAttribute("Alias") : c.Name;
                c.ConnectionString = e.GetAttribute("ConnectionString");
                c.Element = e;
                foreach (XmlElement t in e.ChildNodes.OfType<XmlElement>().Where(t => t.Name == "TableDataSource"))
                    c.Tables.Add(new TableDataSource
                    {
                        Name = t.GetAttribute("Name"),
                        Alias = t.HasAttribute("Alias") ? t.GetAttribute("Alias") : t.GetAttribute("Name"),
                        Enabled = Report.Bool(t, "Enabled", true),
                        SelectCommand = t.GetAttribute("SelectCommand"),
                        Element = t
                    });
                Connections.Add(c);
            }
        }

        /// <summary>Writes the connections (with their current connection strings) back to the XML.</summary>
        internal void Store(XmlDocument doc)
        {
            XmlElement dict = doc.DocumentElement["Dictionary"];
            if (dict == null) doc.DocumentElement.PrependChild(dict = doc.CreateElement("Dictionary"));
            foreach (DataConnectionBase c in Connections)
            {
                if (c.Element == null || c.Element.OwnerDocument != doc)
                    c.Element = (XmlElement)dict.PrependChild(doc.CreateElement(c is MsSqlDataConnection ? "MsSqlDataConnection" : "DataConnection"));
                c.Element.SetAttribute("Name", c.Name ?? c.Alias ?? "");
                c.Element.SetAttribute("ConnectionString", c.ConnectionString ?? "");
            }
        }

        internal string ReferenceNameOf(string name) => name != null && referenceNames.TryGetValue(name, out string r) ? r : null;

        internal TableDataSource FindTemplateSource(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            return Connections.SelectMany(c => c.Tables)
                .FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(t.Alias, name, StringComparison.OrdinalIgnoreCase));
        }

        internal DataConnectionBase ConnectionOf(TableDataSource source) => Connections.FirstOrDefault(c => c.Tables.Contains(source));
    }
}

namespace FastReport.Data
{
    public class DataSourceBase
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public bool Enabled { get; set; }
    }

    public class TableDataSource : DataSourceBase
    {
        internal DataTable Table;
        internal string SelectCommand;
        internal XmlElement Element;

        /// <summary>The registered table, or the template's SelectCommand run once on its connection.</summary>
        internal DataTable GetTable(DataConnectionBase connection)
        {
            if (Table != null || connection == null || string.IsNullOrWhiteSpace(SelectCommand) || string.IsNullOrEmpty(connection.ConnectionString))
                return Table;
            // Every template connection is queried through System.Data.SqlClient, whatever its
            // element name, so an OleDb, ODBC or other provider's connection string is handed to
            // SqlConnection; FastReport runs each connection type through its own provider.
            using (var cn = new SqlConnection(connection.ConnectionString))
            using (var cmd = new SqlCommand(SelectCommand, cn))
            {
                // Parameters get only their DefaultValue, passed as a string, or DBNull when it is
                // absent; the Expression and DataType of the template's CommandParameter are not
                // read, while FastReport evaluates the expression and types the value.
                foreach (XmlElement p in Element.ChildNodes.OfType<XmlElement>().Where(p => p.Name == "CommandParameter"))
                    cmd.Parameters.AddWithValue(p.GetAttribute("Name"), p.HasAttribute("DefaultValue") ? (object)p.GetAttribute("DefaultValue") : DBNull.Value);
                var t = new DataTable(Name);
                new SqlDataAdapter(cmd).Fill(t);
                return Table = t;
            }
        }
    }

    public class DataConnectionBase
    {
        internal XmlElement Element;
        internal readonly List<TableDataSource> Tables = new List<TableDataSource>();

        public string Name { get; set; }
        public string Alias { get; set; }
        public bool Enabled { get; set; } = true;
        public string ConnectionString { get; set; }
    }

    public class MsSqlDataConnection : DataConnectionBase
    {
    }
}
