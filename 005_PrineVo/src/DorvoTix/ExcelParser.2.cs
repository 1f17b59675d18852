/*
 * Reads Excel workbooks through OLE DB. BuildExcelConnection picks a Jet or ACE provider string,
 * and GetExcelSheetNames lists sheets from the provider's schema table. The GetSheetData variants
 * run "Select *" over a bracketed sheet name plus a cell-range suffix from GetLocationRangeCell,
 * then fill a DataSet. Each reading method opens its own connection, so callers pass only the file
 * path and never hold a connection.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using WelteRex;
using PrineVo;
using NLog;

namespace DorvoTix
{
    public class ExcelParser
    {
        /// <summary>
        /// Builds a DataSet with one table whose Code and Name columns both hold the sheet name,
        /// one row per sheet in schema order; if GetExcelSheetNames returns null, reading
        /// sheets.Length throws.
        /// </summary>
        public static DataSet GetDSSheetExcel(string excelFile)
        {
            DataSet getDSSheetRet = new DataSet();
            DataTable dtG = new DataTable();
            dtG.AddColumn("Code", Type.GetType("System.String"));
            dtG.AddColumn("Name", Type.GetType("System.String"));

            string[] sheets = GetExcelSheetNames(excelFile);
            for (int i = 0; i < sheets.Length; i++)
            {
                var dr = dtG.NewRow();
                dr["Code"] = sheets[i];
                dr["Name"] = sheets[i];
                dtG.Rows.Add(dr);
            }
            getDSSheetRet.Tables.Add(dtG);
            return getDSSheetRet;
        }

        public static string[] GetExcelSheetNames(string excelFile)
        {
            DataTable sheetsTable = null;
            using (OleDbConnection oleConn = BuildExcelConnection(excelFile))
            {
                try
                {
                    oleConn.Open();
                    // The Tables schema rowset has one row per sheet or named range. Its
                    // TABLE_NAME values are what later queries put inside the brackets, and they
                    // may come wrapped in single quotes, which the query builders trim.
                    sheetsTable = oleConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    if (sheetsTable == null)
                    {
                        return null;
                    }
                    string[] sheets = new string[sheetsTable.Rows.Count];
                    int i = 0;
                    foreach (DataRow row in sheetsTable.Rows)
                    {
                        sheets[i++] = row["TABLE_NAME"].ToString();
                    }
                    return sheets;
                }
                finally
                {
                    sheetsTable?.Dispose();
                }
            }
        }

        public static int GetLastRow(string excelFile, string excelSheetName)
        {
            var query = "Select * from [" + excelSheetName + "]";
            using (var conn = BuildExcelConnection(excelFile))
            {
                conn.Open();

                OleDbCommand cmd = new OleDbCommand(query, conn);
                DataSet dataSet = new DataSet();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);
                dataAdapter.Fill(dataSet, excelSheetName);
                // With HDR=Yes the first sheet row becomes column names and is not counted, so
                // adding 1 gives the last row number: a sheet with a header and 10 data rows
                // returns 11.
                return dataSet.Tables[0].Rows.Count + 1;
            }
        }

        public static DataSet GetSheetDataBySheetIndex(string excelFile, int sheetindex, string RangeCell = "A1:IV65536")
        {
            string strSQLRange = GetLocationRangeCell(RangeCell);
            // The sheets are listed on a separate connection before the data query; an index
            // outside the list, or a null list, throws before the data connection opens.
            string excelSheetName = GetExcelSheetNames(excelFile)[sheetindex];
            // Trimming the quotes and appending the range gives, for sheet Sheet1$ and range
            // A5:IV100, the query "Select * from [Sheet1$A4:IV100]".
            var query = "Select * from [" + excelSheetName.Trim('\'') + strSQLRange + "]";
            OleDbConnection conn = null;
            try
            {
                conn = BuildExcelConnection(excelFile);
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(query, conn);
                DataSet dataSet = new DataSet();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);
                dataAdapter.Fill(dataSet, excelSheetName);
                return dataSet;
            }
            finally
            {
                conn?.Close();
            }
        }

        public static DataSet GetSheetDataBySheetName(string excelFile, string excelSheetName, string RangeCell = "A1:IV65536")
        {
            string strSQLRange = GetLocationRangeCell(RangeCell);
            var query = "Select * from [" + excelSheetName.Trim('\'') + strSQLRange + "]";
            using (var conn = BuildExcelConnection(excelFile))
            {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(query, conn);
                DataSet dataSet = new DataSet();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);
                dataAdapter.Fill(dataSet, excelSheetName);
                return dataSet;
            }
        }

        /// <summary>
        /// Probes the provider that matches the operating system's bitness by opening and closing a
        /// test connection, then returns a fresh, unopened connection with the same string. If the
        /// probe throws for any reason, the other provider's string is returned untested. Callers
        /// own the returned connection and must open and dispose it.
        /// </summary>
        public static OleDbConnection BuildExcelConnection(string path, bool hdr = true)
        {
            string excel2003 = $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={path};Extended Properties=\"Excel 8.0;";
            string excel2007 = $"Provider=Microsoft.ACE.OLEDB.12.0;Data Source={path};Extended Properties=\"Excel 8.0;";
            // Appending closes the quoted Extended Properties value; with hdr false no HDR option
            // is written, so the provider's own default applies.
            excel2003 = excel2003 + (hdr ? "HDR=Yes;\"" : "\"");
            excel2007 = excel2007 + (hdr ? "HDR=Yes;\"" : "\"");
            OleDbConnection conn = null;
            if (Environment.Is64BitOperatingSystem == false)
            {
                //32 bits
                try
                {
                    conn = new OleDbConnection(excel2003);
                    conn.Open();
                    conn.Close();
                    return new OleDbConnection(excel2003);
                }
                catch
                {
                    try { conn?.Close(); } catch { }
                    return new OleDbConnection(excel2007);
                }
            }
            else
            {
                //64 bits
                try
                {
                    conn = new OleDbConnection(excel2007);
                    conn.Open();
                    conn.Close();
                    return new OleDbConnection(excel2007);
                }
                catch
                {
                    try
                    {
                        conn?.Close();
                    }
                    catch { }
                    return new OleDbConnection(excel2003);
                }
            }
        }

        public static DataSet GetSheetData(string excelFile, string sheetName, string RangeCell = "A1:IV65536")
        {
            string strSQLRange = GetLocationRangeCell(RangeCell);
            var query = "Select * from [" + sheetName.Trim('\'') + strSQLRange + "]";
            using (var conn = BuildExcelConnection(excelFile))
            {
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(query, conn);
                DataSet dataSet = new DataSet();
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(cmd);
                dataAdapter.Fill(dataSet, sheetName);
                return dataSet;
            }
        }

        /// <summary>
        /// Turns the start cell into a column prefix and a row number one lower, and leaves the end
        /// cell unchanged. "A5" gives "A" and 4, so "A5:IV100" becomes "A4:IV100"; "AB12" gives
        /// "AB" and 11; a bare "5" gives "" and 4. The default "A1:IV65536" becomes "A0:IV65536",
        /// and input without a colon throws on st[1].
        /// </summary>
        public static string GetLocationRangeCell(string strRange)
        {
            var st = strRange.Split(':');

            string st1 = st[0]; string st2 = st[1];
            string strColumnName; int irow;
            if (Microsoft.VisualBasic.Information.IsNumeric(st1)) { strColumnName = ""; irow = checked(Convert.ToInt32(st1) - 1); }
            else
            {
                // A one-character start cell leaves an empty remainder, which is not numeric, so
                // the two-letter branch runs and Substring(0, 2) throws; a row too large for int
                // makes Convert.ToInt32 throw.
                if ((Microsoft.VisualBasic.Information.IsNumeric(st1.Substring(1, st1.Length - 1)))) { strColumnName = ((string)(st1.Substring(0, 1))); irow = checked(Convert.ToInt32(st1.Substring(1, st1.Length - 1)) - 1); }
                else { strColumnName = ((string)(st1.Substring(0, 2))); irow = checked(Convert.ToInt32(st1.Substring(2, st1.Length - 2)) - 1); }
            }
            return strColumnName + irow.ToString() + ":" + st2;
        }
    }
}
