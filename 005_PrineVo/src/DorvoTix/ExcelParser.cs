/*
 * Reads worksheets from an Excel workbook through OLE DB and returns them as ADO.NET tables. Every
 * reader gets an unopened connection from BuildExcelConnection, which chooses between the Jet and
 * ACE providers, and must open it itself. Sheet names come from the provider's Tables schema. Data
 * reads build a "Select * from [sheet+range]" query and fill a DataSet whose table is named after
 * the sheet. GetLocationRangeCell rewrites the start cell of the range before it is appended to
 * the sheet name.
 */
using  System;
using  System.Data;
using  System.Data.OleDb;
using  Microsoft.VisualBasic.CompilerServices;

namespace DorvoTix
{
    public class ExcelParser
    {
        /// <summary>
        /// Builds a one-table DataSet with one row per sheet, in schema order, and puts the same
        /// TABLE_NAME in both Code and Name. A caller can therefore bind either column as the value
        /// and the other as the display text.
        /// </summary>
        public static DataSet GetDSSheetExcel(string excelFile)
        {
            var ds = new DataSet();
            var dbl = new DataTable();
            PrineVo.DataUtil.AddColumn(dbl, "Code", typeof(string));
            PrineVo.DataUtil.AddColumn(dbl, "Name", typeof(string));
            var sheets = GetExcelSheetNames(excelFile);
            for (int i = 0; i < sheets.Length; i++)
            {
                var dr = dbl.NewRow();
                dr["Code"] = sheets[i].ToString();
                dr["Name"] = sheets[i].ToString();
                dbl.Rows.Add(dr);
            }
            ds.Tables.Add(dbl);
            return ds;
        }

        /// <summary>
        /// Opens a connection only to read the Tables schema, and copies each row's TABLE_NAME into
        /// the array in row order. Returns null when the schema table is null. The connection comes
        /// from BuildExcelConnection unopened, so the Open call is required; the using block closes
        /// the connection on every path.
        /// </summary>
        public static string[] GetExcelSheetNames(string excelFile)
        {
            DataTable dataTable = null;
            using (OleDbConnection connection = BuildExcelConnection(excelFile))
            {
                try
                {
                    connection.Open();
                    dataTable = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                    if (dataTable == null)
                    {
                        return null;
                    }
                    string[] sheetNames = new string[dataTable.Rows.Count];
                    int index = 0;
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        sheetNames[index++] = dataRow["TABLE_NAME"].ToString();
                    }
                    return sheetNames;
                }
                finally
                {
                    // This finally block runs after either return. It disposes the schema table
                    // only after the names have already been copied out as strings.
                    if (dataTable != null)
                    {
                        dataTable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Fills the whole sheet just to count its rows. With HDR=Yes, which is
        /// BuildExcelConnection's default, the first row supplies column names and is not counted,
        /// so adding 1 gives the row number of the last data row when the data starts at row 1
        /// without gaps. For example, a header plus 10 data rows returns 11.
        /// </summary>
        public static int GetLastRow(string excelFile, string excelSheetName)
        {
            string cmdText = "Select * from [" + excelSheetName + "]";
            using (OleDbConnection connection = BuildExcelConnection(excelFile))
            {
                connection.Open();
                OleDbCommand selectCommand = new OleDbCommand(cmdText, connection);
                DataSet dataSet = new DataSet();
                new OleDbDataAdapter(selectCommand).Fill(dataSet, excelSheetName);
                return dataSet.Tables[0].Rows.Count + 1;
            }
        }

        /// <summary>
        /// Resolves the sheet by its zero-based position in GetExcelSheetNames, so the workbook is
        /// opened twice: once for the schema and once for the data. An index outside the array
        /// throws before any query runs.
        /// </summary>
        public static DataSet GetSheetDataBySheetIndex(string excelFile, int sheetindex, string RangeCell = "A1:IV65536")
        {
            string locationRangeCell = GetLocationRangeCell(RangeCell);
            string sheetName = GetExcelSheetNames(excelFile)[sheetindex];
            // Trimming single quotes from the name keeps the range suffix inside the brackets next
            // to the bare name. For example, 'Sheet 1$' with the default range becomes [Sheet
            // 1$A0:IV65536].
            string cmdText = "Select * from [" + sheetName.Trim('\'') + locationRangeCell + "]";
            OleDbConnection oleDbConnection = null;
            DataSet result;
            try
            {
                oleDbConnection = BuildExcelConnection(excelFile);
                oleDbConnection.Open();
                OleDbCommand selectCommand = new OleDbCommand(cmdText, oleDbConnection);
                DataSet dataSet = new DataSet();
                // The filled table is named with the untrimmed sheet name, so callers can look it
                // up with the same string GetExcelSheetNames returned.
                new OleDbDataAdapter(selectCommand).Fill(dataSet, sheetName);
                result = dataSet;
            }
            finally
            {
                if (oleDbConnection != null)
                {
                    oleDbConnection.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same query as the by-index reader, but on a sheet name supplied by the caller,
        /// so no schema lookup is needed. GetSheetData below behaves identically.
        /// </summary>
        public static DataSet GetSheetDataBySheetName(string excelFile, string excelSheetName, string RangeCell = "A1:IV65536")
        {
            string locationRangeCell = GetLocationRangeCell(RangeCell);
            string cmdText = "Select * from [" + excelSheetName.Trim('\'') + locationRangeCell + "]";
            using (OleDbConnection oleDbConnection = BuildExcelConnection(excelFile))
            {
                oleDbConnection.Open();
                OleDbCommand selectCommand = new OleDbCommand(cmdText, oleDbConnection);
                DataSet dataSet = new DataSet();
                new OleDbDataAdapter(selectCommand).Fill(dataSet, excelSheetName);
                return dataSet;
            }
        }

        /// <summary>
        /// On 32-bit Windows this tries Jet first and falls back to ACE; on 64-bit Windows the
        /// order is reversed. The probe connection is opened and closed only to test the provider,
        /// and a fresh unopened connection with the same string is returned. The fallback string is
        /// returned without a probe, so any failure with it surfaces at the caller's Open.
        /// </summary>
        public static OleDbConnection BuildExcelConnection(string path, bool hdr = true)
        {
            string jetConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;";
            string aceConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;";
            // When hdr is true, HDR=Yes is appended so the first row supplies column names. When
            // it is false, only the closing quote of Extended Properties is written, which leaves
            // header handling to the provider default.
            jetConnectionString += hdr ? "HDR=Yes;\"" : "\"";
            aceConnectionString += hdr ? "HDR=Yes;\"" : "\"";
            OleDbConnection oleDbConnection = null;
            if (!Environment.Is64BitOperatingSystem)
            {
                try
                {
                    oleDbConnection = new OleDbConnection(jetConnectionString);
                    oleDbConnection.Open();
                    oleDbConnection.Close();
                    return new OleDbConnection(jetConnectionString);
                }
                catch
                {
                    // Errors while closing the failed probe are swallowed so that the fallback
                    // connection is still returned.
                    try
                    {
                        if (oleDbConnection != null)
                        {
                            oleDbConnection.Close();
                        }
                    }
                    catch
                    {
                    }
                    return new OleDbConnection(aceConnectionString);
                }
            }
            try
            {
                oleDbConnection = new OleDbConnection(aceConnectionString);
                oleDbConnection.Open();
                oleDbConnection.Close();
                return new OleDbConnection(aceConnectionString);
            }
            catch
            {
                try
                {
                    if (oleDbConnection != null)
                    {
                        oleDbConnection.Close();
                    }
                }
                catch
                {
                }
                return new OleDbConnection(jetConnectionString);
            }
        }

        public static DataSet GetSheetData(string excelFile, string sheetName, string RangeCell = "A1:IV65536")
        {
            string locationRangeCell = GetLocationRangeCell(RangeCell);
            string cmdText = "Select * from [" + sheetName.Trim('\'') + locationRangeCell + "]";
            using (OleDbConnection oleDbConnection = BuildExcelConnection(excelFile))
            {
                oleDbConnection.Open();
                OleDbCommand selectCommand = new OleDbCommand(cmdText, oleDbConnection);
                DataSet dataSet = new DataSet();
                new OleDbDataAdapter(selectCommand).Fill(dataSet, sheetName);
                return dataSet;
            }
        }

        /// <summary>
        /// Rewrites only the start cell of a "start:end" range, lowering its row number by one; the
        /// end cell passes through unchanged. Three start-cell forms are handled: a bare number,
        /// one letter plus digits, and two letters plus digits. A range without a colon throws at
        /// cells[1]. Examples: "A1:IV65536" gives column A and row 0, producing "A0:IV65536";
        /// "AB12:AC20" gives "AB11:AC20"; "5:9" gives "4:9".
        /// </summary>
        public static string GetLocationRangeCell(string strRange)
        {
            string[] cells = strRange.Split(':');
            string startCell = cells[0];
            string endCell = cells[1];
            string column;
            int row;
            if (Versioned.IsNumeric(startCell))
            {
                column = "";
                // Checked arithmetic makes an out-of-range result throw OverflowException instead
                // of wrapping around.
                row = checked(Convert.ToInt32(startCell) - 1);
            }
            else if (Versioned.IsNumeric(startCell.Substring(1, checked(startCell.Length - 1))))
            {
                column = startCell.Substring(0, 1);
                row = checked(Convert.ToInt32(startCell.Substring(1, startCell.Length - 1)) - 1);
            }
            else
            {
                // A column of three or more letters also lands here, and the remaining text, such
                // as "A1" from "AAA1", makes Convert.ToInt32 throw FormatException.
                column = startCell.Substring(0, 2);
                row = checked(Convert.ToInt32(startCell.Substring(2, startCell.Length - 2)) - 1);
            }
            return column + row + ":" + endCell;
        }
    }
}
