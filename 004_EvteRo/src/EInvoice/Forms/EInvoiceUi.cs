/*
 * Shared WinForms helpers for the e-invoice screens. They configure and bind FlatGrid columns from
 * a list of column specs, and build Code/Name lookup tables for series, VAT rate and payment
 * method. They also save and shell-open invoice files and open the preview dialog for a source
 * document. SetupGrid is expected to run before Bind, because Bind keeps and offsets positions
 * around the check column that SetupGrid may add.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using C1.Win.C1FlexGrid;
using Newtonsoft.Json;
using NLog;

namespace EvteRo.EInvoice.Forms
{
    /// <summary>
    /// One column spec for Bind. Width is given at 96 DPI, and a null Format becomes empty.
    /// </summary>
    internal sealed class EInvoiceGridCol
    {
        public string Name;
        public string Caption;
        public int Width;
        public string Format;
        public TextAlignEnum Align;
    }

    internal static class EInvoiceUi
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public static EInvoiceGridCol Col(string name, string caption, int width, string format = null, TextAlignEnum align = TextAlignEnum.LeftCenter)
        {
            return new EInvoiceGridCol { Name = name, Caption = caption, Width = width, Format = format, Align = align };
        }

        public static void SetupGrid(FlatGrid g, bool withCheck)
        {
            g.ReadOnly = true;
            g.AllowAddNew = false;
            g.AllowDelete = false;
            g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            g.BorderStyle = BorderStyle.None;
            if (withCheck) g.WithCheckColumn("Chon");
        }

        public static void Bind(FlatGrid g, DataTable table, params EInvoiceGridCol[] cols)
        {
            // Redraw is turned off during the rebuild and restored in finally, even when binding
            // throws.
            g.Redraw = false;
            try
            {
                // Setting the source to null first forces the grid to regenerate its columns for
                // the new table.
                g.DataSource = null;
                g.DataSource = table;
                // At 120 DPI the scale is 1.25, so a spec width of 100 becomes 125.
                float scale = g.GetDeviceDpi() / 96f;
                var keep = new HashSet<string>(cols.Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
                if (!string.IsNullOrEmpty(g.CheckColumnName)) keep.Add(g.CheckColumnName);
                // Hides every generated column that is neither in the spec nor the check column.
                for (int i = 0; i < g.Cols.Count; i++) g.Cols[i].Visible = keep.Contains(g.Cols[i].Name);
                int offset = string.IsNullOrEmpty(g.CheckColumnName) ? 0 : 1;
                for (int i = 0; i < cols.Length; i++)
                {
                    var c = cols[i];
                    // A spec name missing from the table is skipped, but its index still counts
                    // toward later positions.
                    if (!g.Cols.Contains(c.Name)) continue;
                    var info = g.Cols[c.Name];
                    info.Caption = c.Caption;
                    info.Width = (int)(c.Width * scale);
                    info.TextAlign = c.Align;
                    info.Format = c.Format ?? string.Empty;
                    info.AllowEditing = false;
                    info.Visible = true;
                    // With a check column, spec columns start at position 1, after the check
                    // column.
                    info.Move(i + offset);
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }

        public static DataTable NewCodeNameTable()
        {
            var t = new DataTable();
            t.Columns.Add("Code", typeof(string));
            t.Columns.Add("Name", typeof(string));
            return t;
        }

        public static DataTable SeriesTable(EInvoiceConfigDto cfg)
        {
            var t = NewCodeNameTable();
            var templates = new List<EInvoiceTemplateDto>();
            if (cfg != null && !string.IsNullOrWhiteSpace(cfg.TemplatesJson))
            {
                // Invalid JSON is logged and treated as no templates. A null result keeps the
                // empty list.
                try { templates = JsonConvert.DeserializeObject<List<EInvoiceTemplateDto>>(cfg.TemplatesJson) ?? templates; }
                catch (JsonException ex) { log.Warn("TemplatesJson không hợp lệ: " + ex.Message); }
            }
            foreach (var tpl in templates.Where(x => !x.Inactive).OrderBy(x => x.InvSeries))
                t.Rows.Add(tpl.InvSeries, tpl.InvSeries + " - " + tpl.TemplateName);
            // Quotes are doubled for the DataTable.Select filter. The default series is added with
            // its code as its name when no active template already supplies it.
            if (cfg != null && !string.IsNullOrEmpty(cfg.DefaultInvSeries) && t.Select("Code = '" + cfg.DefaultInvSeries.Replace("'", "''") + "'").Length == 0)
                t.Rows.Add(cfg.DefaultInvSeries, cfg.DefaultInvSeries);
            return t;
        }

        public static DataTable VatTable()
        {
            var t = NewCodeNameTable();
            foreach (var rate in EInvoiceCalculator.StandardRates)
                t.Rows.Add(rate, rate == "KCT" ? "KCT - Không chịu thuế" : rate == "KKKNT" ? "KKKNT - Không kê khai nộp thuế" : rate);
            return t;
        }

        public static DataTable PaymentTable(string current)
        {
            var t = NewCodeNameTable();
            t.Rows.Add("TM/CK", "TM/CK - Tiền mặt / Chuyển khoản");
            t.Rows.Add("TM", "TM - Tiền mặt");
            t.Rows.Add("CK", "CK - Chuyển khoản");
            t.Rows.Add("Đối trừ công nợ", "Đối trừ công nợ");
            t.Rows.Add("Không thu tiền", "Không thu tiền");
            // Adds the current value when it is not in the fixed list, so a stored custom value
            // still appears in the lookup.
            if (!string.IsNullOrWhiteSpace(current) && t.Select("Code = '" + current.Replace("'", "''") + "'").Length == 0)
                t.Rows.Add(current, current);
            return t;
        }

        /// <summary>
        /// The file is always saved first. An optional verb is passed to the shell, and the saved
        /// path is returned.
        /// </summary>
        public static string OpenFile(EInvoiceFile file, string verb = null)
        {
            string path = SaveToMyFiles(file);
            var psi = new ProcessStartInfo(path) { UseShellExecute = true };
            if (!string.IsNullOrEmpty(verb)) psi.Verb = verb;
            Process.Start(psi);
            return path;
        }

        public static string SaveToMyFiles(EInvoiceFile file)
        {
            return EvteRo.Crm.QuanLyFile.QuanLyFileService.SaveEInvoiceFile(
                file.FileName ?? (file.TransactionID + ".pdf"), file.Content, file.InvDate);
        }

        /// <summary>
        /// Returns false only when the service cannot be created. That failure is silent for
        /// EInvoiceException and logged for any other exception.
        /// </summary>
        public static bool TryOpenForSource(IWin32Window owner, string id1)
        {
            EInvoiceService svc;
            try { svc = EInvoiceService.CreateDefault(); }
            catch (EInvoiceException) { return false; }
            catch (Exception ex) { log.Warn("Không đọc được cấu hình HĐĐT: " + ex.Message); return false; }
            long? existing = svc.Repository.GetActiveEInvoiceOfSource(id1);
            // An existing active e-invoice for the source blocks a second preview and shows a
            // warning instead.
            if (existing != null)
            {
                Views.Msg.Warning("Phiếu này đã có hóa đơn điện tử. Xem tại Bán hàng > Hóa đơn điện tử, tab Hóa đơn đã xuất.", null);
                return true;
            }
            // The dialog is modal and disposed after it closes.
            using (var f = new S04F_EInvoicePreview(svc, id1)) f.ShowDialog(owner);
            return true;
        }
    }
}
