/*
 * Shows the saved revision history of one record. The left grid g lists the audit rows loaded for
 * the Table/TableItem pair worked out in the constructor. Clicking a row fills the header boxes
 * and compares that row's stored Data with the Data of the row above it. BindInfo lists the
 * changed header fields in gInfo; when the payload holds more than one table, BindDetail1 lists
 * the changed item fields in gItem and BindDetail shows every item row in gItemDetail. Each
 * payload is decompressed and then split by Parse into a map from table name to a list of field
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using TalriRo;
using WelteRex;
using static PrineVo.Views;


namespace PrineVo.DbAudit
{
    public partial class AuditLogView : SydaraForm
    {

        /// <summary>
        /// The form that opened this view; BindDetail reuses its grid layout when it is a
        /// SydaraFormChungTu.
        /// </summary>
        private System.Windows.Forms.Form currentForm;

        
        // Info
        private DataTable tableInfo = new DataTable();
        /// <summary>
        /// Keeps the columns added in the constructor; only its rows are cleared and refilled on
        /// each click.
        /// </summary>
        private DataTable tableItem = new DataTable();
        /// <summary>
        /// Has no fixed columns: BindDetail rebuilds them from the first item every time it binds.
        /// </summary>
        private DataTable tableItemDetail = new DataTable();

        /// <summary>
        /// Key used to pick the header list out of a parsed payload, and the key Parse stores a
        /// bare list under.
        /// </summary>
        public string Table { get; set; }
        /// <summary>
        /// Stays null when the form has no map entry and its name has no "_INFO_"; the item
        /// bindings then fall back to a list chosen by position.
        /// </summary>
        public string TableItem { get; set; }

        /// <summary>
        /// Passed to AuditLogs.GetAuditData to pick the record whose history is shown.
        /// </summary>
        public string ID1 { get; set; }


        /// <summary>
        /// form supplies both the name used to find the tables and, later, the grid layout for the
        /// detail tab.
        /// </summary>
        public AuditLogView(Form form, string id1 = "")
        {
            InitializeComponent();

            g.Options.WithCols(new List<ColView>()
            {
                ColBuilder.Name("NgayGio").Title("Ngày sửa").Size(110).Index(1).Show().Allow(false)
                    .Format("dd/MM/yyyy HH:mm").Build(),
                ColBuilder.Name("Username").Title("Người sửa").Size(130).Index(2).Show().Allow(false).Build()
            });

            this.ID1 = id1;

            // tableInfo holds one row per changed header field.
            DataUtil.AddColumn(tableInfo, "Field", null);
            DataUtil.AddColumn(tableInfo, "OldValue", null);
            DataUtil.AddColumn(tableInfo, "NewValue", null);

            DataUtil.AddColumn(tableItem, "Key", null);
            DataUtil.AddColumn(tableItem, "MaHang", null);
                    
            DataUtil.AddColumn(tableItem, "Field", null);
            DataUtil.AddColumn(tableItem, "OldValue", null);
            DataUtil.AddColumn(tableItem, "NewValue", null);

            // The detail tab's search box is linked to its grid in the designer, so only these two
            // are linked here.
            txtTimKiemInfo.g = gInfo;
            txtTimKiemItem.g = gItem;
            currentForm = form;

            var AFormName = form.Name;
            // An empty result falls back to the naming rule below; otherwise the value is split as
            // "header|item".
            var formTableItem = AuditFormTableMap.GetTable(AFormName);

            if (string.IsNullOrEmpty(formTableItem))
            {
                // Example: form "F_X_INFO_Y" gives Table "T_X_INFO_Y" and TableItem "T_X_ITEM_Y";
                // Replace changes every "F_" in the name, not only the first.
                Table = AFormName;
                if (Table.Contains("F_"))
                {
                    Table = Table.Replace("F_", "T_");
                }

                if (Table.Contains("_INFO_"))
                {
                    TableItem = Table.Replace("_INFO_", "_ITEM_");
                }
            }
            else
            {
                // Example: "A|B" sets Table to A and TableItem to B, while "A" sets only Table.
                var tableMap = formTableItem.Split('|');

                if (tableMap.Length > 0)
                    Table = tableMap[0];

                if (tableMap.Length > 1)
                    TableItem = tableMap[1];
            }
        }

        /// <summary>
        /// Drawing is off while the grid is filled, and the closing g_Click call fills the panels
        /// for the current row without waiting for a click.
        /// </summary>
        private void AuditLogView_Load(object sender, EventArgs e)
        {
            g.Redraw = false;
            
            var audits = AuditLogs.GetAuditData(Table, ID1, TableItem);

            g.DataSource = audits;

            GridViewSetting.FormatGridView(g);
            g.Redraw = true;

            g_Click(sender, e);
        }

        /// <summary>
        /// Copies the clicked row's header columns into the read-only boxes, using "" when a value
        /// is missing, then rebuilds the comparison tabs.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            txtUsername.Text = g.GetValueString("Username", "");
            txtChiNhanh.Text = g.GetValueString("ChiNhanh", "");
            txtBoPhan.Text = g.GetValueString("BoPhan", "");
            txtNgayGio.Text = g.GetValueString("NgayGio", "");

            BindInfo();
        }

        private void BindInfo()
        {
            // The Data column is compressed; if decompression fails the error is logged and the
            // raw string goes on to Parse.
            var auditData = g.GetValueString("Data", "");
            if (!string.IsNullOrEmpty(auditData))
            {
                try
                {
                    auditData = ZipUtils.DecompressString(auditData);

                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                }
            }
            
            // Row 1 has no row above it, so the old side is empty: each field whose text is not
            // empty then shows as changed from "".
            var dataNewM = g.Row == 1 ? "" : g.GetValueString(g.Row - 1, "Data", "");
            if (!string.IsNullOrEmpty(dataNewM))
            {
                try
                {
                    dataNewM = ZipUtils.DecompressString(dataNewM);

                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                }
            }

            Dictionary<string, List<Dictionary<string, object>>> newM = Parse(auditData);
            Dictionary<string, List<Dictionary<string, object>>> oldM = Parse(dataNewM);

            try
            {
                gInfo.Redraw = false;

                // Picks the header list by Table, else the last list in the map.
                var itemNewM = newM.ContainsKey(Table) ? newM[Table] : newM.Values.LastOrDefault();
                var itemOldM = oldM.ContainsKey(Table) ? oldM[Table] : oldM.Values.LastOrDefault();

                tableInfo.Rows.Clear();

                // Items are paired by position, so item i is compared with the old item i, and new
                // items past the end of the old list are compared with nothing.
                for (int i = 0; i < itemNewM.Count; i++)
                {
                    var itemOldMi = itemOldM != null && itemOldM.Count > i ? itemOldM[i] : null;
                    var itemNewMi = itemNewM[i];

                    foreach (var key in itemNewMi.Keys)
                    {
                        var oldV =  itemOldMi != null && itemOldMi.ContainsKey(key) ? itemOldMi[key] : "";
                        var newV = itemNewMi[key];
                        
                        // Only fields whose text forms differ produce a row; a field present only
                        // in the old item is not listed.
                        if (Fields.ToText(oldV, "").Equals(Fields.ToText(newV, ""))) 
                            continue;

                        DataRow row = tableInfo.NewRow();
                        row["Field"] = key;
                        row["OldValue"] = oldV;
                        row["NewValue"] = itemNewMi[key];
                        tableInfo.Rows.Add(row);   
                    }
                }

                gInfo.DataSource = tableInfo;
                gInfo.Column("Field").Caption("Tên trường");
                gInfo.Column("OldValue").Caption("Giá trị cũ");
                gInfo.Column("NewValue").Caption("Giá trị mới");
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {
                gInfo.Redraw = true;
            }

            // The label reads the action stored with the revision (Loai), so a revision whose
            // header is unchanged or whose payload does not parse is not shown as a delete.
            if (g.GetValueInt("Loai") != (int)PrineVo.Module.Audit.AuditAction.Delete)
            {
                lblAction.Text = "Cập nhật dữ liệu";
            }
            else
            {
                lblAction.Text = "Xóa dữ liệu";
            }

            // The item tabs are rebound only when the payload holds more than one table; otherwise
            // they keep what the last such row showed.
            if (newM.Values.Count > 1)
            {
                BindDetail1();

                // The full item grid takes the list keyed by TableItem, else the first list in the
                // map.
                BindDetail(TableItem != null && newM.ContainsKey(TableItem) ? newM[TableItem] : newM.Values.FirstOrDefault());
            }

        }

        /// <summary>
        /// Decompresses and parses the same two rows again on its own instead of reusing BindInfo's
        /// results.
        /// </summary>
        private void BindDetail1()
        {
            var auditData = g.GetValueString("Data", "");
            if (!string.IsNullOrEmpty(auditData))
            {
                try
                {
                    auditData = ZipUtils.DecompressString(auditData);

                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                }
            }

            var dataNewM = g.Row == 1 ? "" : g.GetValueString(g.Row - 1, "Data", "");
            if (!string.IsNullOrEmpty(dataNewM))
            {
                try
                {
                    dataNewM = ZipUtils.DecompressString(dataNewM);

                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                }
            }


            Dictionary<string, List<Dictionary<string, object>>> newM = Parse(auditData);
			Dictionary<string, List<Dictionary<string, object>>> oldM = Parse(dataNewM);

            try
            {
                gItem.Redraw = false;
                
                // Unlike BindDetail, the fallback here is the last list in the map.
                var itemNewM = TableItem != null && newM.ContainsKey(TableItem) ? newM[TableItem] : newM.Values.LastOrDefault();
                var itemOldM = TableItem != null && oldM.ContainsKey(TableItem) ? oldM[TableItem] : oldM.Values.LastOrDefault();

                tableItem.Rows.Clear();

                for (int i = 0; i < itemNewM.Count; i++)
                {
                    var itemOldMi = itemOldM != null && itemOldM.Count > i ? itemOldM[i] : null;
                    var itemNewMi = itemNewM[i];

                    foreach (var key in itemNewMi.Keys)
                    {
                        var oldV = itemOldMi != null && itemOldMi.ContainsKey(key) ? itemOldMi[key] : "";
                        var newV = itemNewMi[key];

                        if (Fields.ToText(oldV, "").Equals(Fields.ToText(newV, "")))
                            continue;

                        DataRow row = tableItem.NewRow();
                        // Each item must hold ID, MaHang and TenHang; if one is missing the
                        // indexer throws and the catch below logs it. Joining ID with MaHang keeps
                        // two lines for the same product in separate groups.
                        row["Key"] = itemNewMi["ID"].ToString() + " - " + itemNewMi["MaHang"].ToString();
                        row["MaHang"] = itemNewMi["MaHang"].ToString() + " - " + itemNewMi["TenHang"].ToString();
                        row["Field"] = key;
                        row["OldValue"] = oldV;
                        row["NewValue"] = itemNewMi[key];
                        tableItem.Rows.Add(row);

                    }
                }

                gItem.DataSource = tableItem;
                gItem.Column("Field").Caption("Tên trường");
                gItem.Column("OldValue").Caption("Giá trị cũ");
                gItem.Column("NewValue").Caption("Giá trị mới");

                // Groups rows by product, then by line, and hides the Key column that exists only
                // to drive that grouping.
                gItem.Options.GroupOns("MaHang", "Key");
                gItem.Options.HideColumns("Key");
                
                gItem.AfterFormat();
                // Drawing is turned back on here and again in the finally below.
                gItem.Redraw = true;

            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {
                gItem.Redraw = true;
            }
           
        }

        /// <summary>
        /// Accepts two payload shapes. Example: {"T_A":"[{...}]"} yields a T_A entry with that
        /// list, while a bare [{...}] fails the first step and is stored under Table. If the loop
        /// throws partway, the entries already added stay in the map.
        /// </summary>
        private Dictionary<string, List<Dictionary<string, object>>> Parse(string auditDataNew)
        {
            Dictionary<string, List<Dictionary<string, object>>> newM = new Dictionary<string, List<Dictionary<string, object>>>();
            try
            {
                var multiData = JsonConvert.DeserializeObject<Dictionary<string, string>>(auditDataNew);
                if (multiData != null)
                {
                    foreach (var pair in multiData)
                    {
                        newM[pair.Key] = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(pair.Value);
                    }

                    return newM;
                }
            }
            catch
            {
                
            }

            try
            {
                newM[Table] = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(auditDataNew);
            }
            catch
            {
                
            }

            return newM;
        }

        /// <summary>
        /// Columns come from the keys of items[0], so a key found only in later items makes that
        /// cell throw; the inner catch logs it and skips the cell.
        /// </summary>
        private void BindDetail(List<Dictionary<string, object>> items)
        {
            try
            {
                gItemDetail.Redraw = false;

                tableItemDetail.Columns.Clear();
                tableItemDetail.Rows.Clear();

                if (!(tableItemDetail.Columns.Count > 0))
                {
                    var firstItem = items[0];
                    foreach (var key in firstItem.Keys)
                    {
                        DataUtil.AddColumn(tableItemDetail, key, null);
                    }
                }

                foreach (var itemNewM in items)
                {
                    DataRow row = tableItemDetail.NewRow();

                    foreach (var pair in itemNewM)
                    {
                        try
                        {
                            // A per-cell catch keeps one bad value from dropping the whole row.
                            row[pair.Key] = pair.Value;
                        }
                        catch (Exception ex)
                        {
                            Msg.LogError(ex);
                        }
                    }

                    tableItemDetail.Rows.Add(row);

                }

                gItemDetail.DataSource = tableItemDetail;

                // Grid layout is copied only when the opener is a SydaraFormChungTu. The grid's
                // own GridName takes priority over the form's when it is set.
                var p = currentForm as Forms.SydaraFormChungTu;
                // Layout is copied only when the opener is a SydaraFormChungTu, and the grid's own
                // GridName wins over the form's when it is set.
                if (p != null)
                    gItemDetail.SetFormatGrid(string.IsNullOrEmpty(p.g.Options.GridName) ? p.GridName : p.g.Options.GridName, 0);

            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {
                gItemDetail.Redraw = true;
            }

        }
    }
}
