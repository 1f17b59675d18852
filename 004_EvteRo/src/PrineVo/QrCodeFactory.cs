/*
 * Turns a data row into a QR payload. A builder type marked with QrCodeBuilderAttribute is created
 * by reflection, and its Build produces a QrCodeItem dictionary. ToQrData stamps the attribute's
 * Type into that item, serializes it to JSON and Base64-encodes the UTF-8 bytes. Generate writes
 * one payload per row into a string column, while ReportQrCode puts one payload into a
 * single-barcode FastReport layout. Builder types need a parameterless constructor for
 * Activator.CreateInstance.
 */
using TalriRo;
using FastReport;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;

namespace PrineVo
{
    public static class QrCodeFactory
    {
        public static void Generate(DataTable dtItem, Type builderType, string qrCodeColumn = "QrCode")
        {
            // The column is added before the attribute check, so an unsupported builder type still
            // leaves the table with a QR column of nulls after the warning.
            DataUtil.AddColumn(dtItem, qrCodeColumn, typeof(string));
            var attr = builderType.GetCustomAttribute<QrCodeBuilderAttribute>();
            if (attr == null)
            {
                Views.Msg.Warning("Không hỗ trợ QR cho loại chứng từ này!");
                return;
            }
            var builder = (QrCodeBuilder)Activator.CreateInstance(builderType);
            foreach (DataRow row in dtItem.Rows)
            {
                row[qrCodeColumn] = ToQrData(attr, builder.Build(row));
            }
        }

        public static Report ReportQrCode(Type builderType, DataRow row)
        {
            var attr = builderType.GetCustomAttribute<QrCodeBuilderAttribute>();
            if (attr == null)
                return null;

            var builder = (QrCodeBuilder)Activator.CreateInstance(builderType);
            // The payload is spliced straight into the barcode element's Text attribute; Base64
            // output contains only letters, digits, '+', '/' and '='.
            var code = ToQrData(attr, builder.Build(row));
            string xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Report ScriptLanguage=""CSharp"" ReportInfo.Created=""08/17/2024 21:41:22"" ReportInfo.Modified=""08/17/2024 21:59:01"" ReportInfo.CreatorVersion=""2024.2.0.0"">
  <Dictionary/>
  <ReportPage Name=""Page1"" Landscape=""true"" PaperWidth=""100"" PaperHeight=""100"" Watermark.Font=""Arial, 60pt"" LastPageSource=""15"" FirstPageSource=""15"">
   <DataBand Name=""Data1"" Width=""10"" Height=""10"">
      <BarcodeObject Name=""Barcode1"" Width=""5"" Height=""5"" ShowText=""false"" Text=""" + code + @""" Barcode=""QR Code"" Barcode.ErrorCorrection=""L"" Barcode.Encoding=""UTF8"" Barcode.QuietZone=""true"" Barcode.ShowMarker=""true""/>
    </DataBand>
  </ReportPage>
</Report>
";

            var report = new Report();
            report.LoadFromString(xml);
            return report;
        }

        /// <summary>
        /// Example: an item holding "_i" 12 and "Ten" "A", with attribute Type 3, gains "_t" 3. It
        /// is serialized to a JSON object with those three entries, and the Base64 of that JSON's
        /// UTF-8 bytes is returned.
        /// </summary>
        public static string ToQrData(QrCodeBuilderAttribute attr, QrCodeItem item)
        {
            item.Type = attr.Type;
            string json = JsonConvert.SerializeObject(item);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }
    }

    /// <summary>
    /// Implementations map one DataRow to the entries of its QR payload; a new instance is created
    /// on each Generate or ReportQrCode call.
    /// </summary>
    public abstract class QrCodeBuilder
    {
        public abstract QrCodeItem Build(DataRow row);
    }

    /// <summary>
    /// As a dictionary, the item is serialized as its key/value entries, so the Type and Id setters
    /// also store their values under the "_t" and "_i" keys to put them into the JSON.
    /// </summary>
    [Serializable]
    public class QrCodeItem : Dictionary<string, object>
    {
        int type;
        long id;

        [JsonProperty("_t")]
        public int Type { get => type; 
            set { type = value; this["_t"] = type; } }

        [JsonProperty("_i")]
        public long Id { get => id;
            set { id = value; this["_i"] = id; } }

        public QrCodeItem()
        {
        }

        /// <summary>
        /// Stores Id read as a long from idField, then each listed field as a string entry keyed by
        /// the field name.
        /// </summary>
        public QrCodeItem(string idField, DataRow row, params string[] fields)
        {
            Id = CoreCols.GetLong(idField, row);
            foreach (var field in fields)
            {
                this[field] = CoreCols.GetString(field, row);
            }
        }

        /// <summary>
        /// Returns the same instance so entries can be chained; an existing key is overwritten.
        /// </summary>
        public QrCodeItem Param(string key, object value)
        {
            this[key] = value;
            return this;
        }
    }

    /// <summary>
    /// Gives a builder class the number written as "_t"; both factory methods reject builder types
    /// without it.
    /// </summary>
    public class QrCodeBuilderAttribute:Attribute
    {
        public int Type { get; set; }

        public QrCodeBuilderAttribute(int type)
        {
            Type = type;
        }
    }
}
