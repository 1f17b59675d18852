/*
 * Builds and locates Excel report templates, and reads the placeholder layout back out of a
 * worksheet. Template lookup tries a branch-suffixed file name (from ThamSoHeThong.MaDVCS) before
 * the plain name, first as given and then under BaoCao/Excels. When no template is found,
 * GenerateTemplate writes one from a grid's visible columns into the DataExcels folder, which Init
 * creates. XlsxRows scans a sheet row by row and hands each non-blank cell to XlsxRowInfo.AddCell,
 * which turns bracketed text into field names. FindCells then matches those names against a
 * DataTable's columns.
 */
using TalriRo;
using static PrineVo.Views;
using ValvaTix;
using C1.Win.C1FlexGrid;
using MetroFramework.Forms;
using MetroSet_UI.Forms;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xceed.Words.NET;

namespace PrineVo.Common.ImportExport {
	public static class ExportUtils {
		/// <summary>
		/// Base template used by GenerateTemplate when it can be resolved; otherwise the exporter
		/// is created with an empty template name.
		/// </summary>
		private static string TEMPLATE_FILE = "Template.xlsx";
		public static readonly string DataFolder = "DataExcels";

		/// <summary>
		/// Same path that Init creates and GetDestFile writes into.
		/// </summary>
		public static string FullDataFolder {
			get { return Path.Combine(GlobalEnv.BaseDir, DataFolder); }
		}

		/// <summary>
		/// Creates the data folder and grants access to it. Failures are logged and not rethrown,
		/// so startup continues without the folder.
		/// </summary>
		public static void Init() {
			try {
				string dataFolder = Path.Combine(GlobalEnv.BaseDir, DataFolder);
				TalriRo.Utils.File.CreateDirectory(dataFolder);
				TalriRo.Utils.File.GrantAccess(dataFolder);
			} catch (Exception ex) {
				Msg.LogError(ex);
			}
		}



		public static string GetDestFile(string file) {
			return Path.Combine(GlobalEnv.BaseDir, DataFolder, file);
		}

		public static string GetTemplateFile(string template) {
			return Path.Combine(GlobalEnv.BaseDir, "BaoCao", "Excels", template);
		}

		/// <summary>
		/// Tries three candidates in turn, for example "Form1.xlsx" with branch "B1":
		/// "Form1_B1.xlsx" relative to the working directory, then BaoCao/Excels/Form1_B1.xlsx,
		/// then BaoCao/Excels/Form1.xlsx. The last candidate is returned even when it does not
		/// exist, so callers must check File.Exists themselves.
		/// </summary>
		public static string GetFullTemplateFile(string templateFileName) {
			string baseFileName = Path.GetFileNameWithoutExtension(templateFileName);
			string fileExt = Path.GetExtension(templateFileName);
			string branch = ThamSoHeThong.MaDVCS;

			string fullTemplateFileName = baseFileName + (string.IsNullOrEmpty(branch) ? "" : "_" + branch) + fileExt;
			// look first in data folder
			if (!File.Exists(fullTemplateFileName)) {
				fullTemplateFileName = GetTemplateFile(fullTemplateFileName);
			}

			if (!File.Exists(fullTemplateFileName)) {
				fullTemplateFileName = GetTemplateFile(baseFileName + fileExt);
			}
			return fullTemplateFileName;
		}

		/// <summary>
		/// Only checks whether a copy already sits in the data folder; any exception from path
		/// building is reported as not cloned.
		/// </summary>
		public static bool IsCloned(string templateFileName) {
			try {
				var source = Path.Combine(GlobalEnv.BaseDir, "BaoCao", "Excels", templateFileName);
				var destFile = GetDestFile(templateFileName);
				return File.Exists(destFile);
			} catch {
				return false;
			}

		}

		/// <summary>
		/// Accepts the given path as is when it exists; otherwise it runs the same three-step
		/// lookup as GetFullTemplateFile. If the lookup throws, the error is logged and the last
		/// candidate reached is still checked.
		/// </summary>
		public static bool IsTemplateExists(string template) {
			string fullTemplateFileName = template;
			try {
				if (!File.Exists(fullTemplateFileName)) {
					string baseFileName = Path.GetFileNameWithoutExtension(template);
					string fileExt = Path.GetExtension(template);
					string branch = ThamSoHeThong.MaDVCS;

					fullTemplateFileName = baseFileName + (string.IsNullOrEmpty(branch) ? "" : "_" + branch) + fileExt;
					// look first in data folder
					if (!File.Exists(fullTemplateFileName)) {
						fullTemplateFileName = GetTemplateFile(fullTemplateFileName);
					}

					if (!File.Exists(fullTemplateFileName)) {
						fullTemplateFileName = GetTemplateFile(baseFileName + fileExt);
					}
				}
			} catch (Exception ex) {
				Msg.LogError(ex);
			}

			return File.Exists(fullTemplateFileName);
		}

		/// <summary>
		/// Path-returning twin of IsTemplateExists. It may return a file that does not exist, which
		/// PrepareTemplate relies on to decide whether to generate one.
		/// </summary>
		public static string GetFullTemplate(string template) {
			string fullTemplateFileName = template;
			try {
				if (!File.Exists(fullTemplateFileName)) {
					string baseFileName = Path.GetFileNameWithoutExtension(template);
					string fileExt = Path.GetExtension(template);
					string branch = ThamSoHeThong.MaDVCS;

					fullTemplateFileName = baseFileName + (string.IsNullOrEmpty(branch) ? "" : "_" + branch) + fileExt;
					// look first in data folder
					if (!File.Exists(fullTemplateFileName)) {
						fullTemplateFileName = GetTemplateFile(fullTemplateFileName);
					}

					if (!File.Exists(fullTemplateFileName)) {
						fullTemplateFileName = GetTemplateFile(baseFileName + fileExt);
					}
				}
			} catch (Exception ex) {
				Msg.LogError(ex);
			}

			return fullTemplateFileName;
		}

		/// <summary>
		/// Copies from BaoCao/Excels into the data folder only the first time, so later edits to
		/// the copy are kept. The destination path is returned even when the copy failed and was
		/// only logged.
		/// </summary>
		public static string CloneTemplate(string templateFileName) {
			var source = Path.Combine(GlobalEnv.BaseDir, "BaoCao", "Excels", templateFileName);
			var destFile = GetDestFile(templateFileName);

			try {
				if (!File.Exists(destFile)) {
					File.Copy(source, destFile);
				}
			} catch (Exception ex) {
				Msg.LogError(ex);
			}

			return destFile;
		}

		public static string CopyFile(string templateFileName, string destFolder) {
			var source = templateFileName;
			var ext = Path.GetExtension(source);
			if ("xls".Equals(Path.GetExtension(source))) {
				source += 'x';
				ext += 'x';
			}

			// The timestamp makes each copy unique per second; copies made in the same second
			// overwrite each other because Copy is called with overwrite set.
			var timestamp = DateTime.Now.ToString("ddMMyyyy_HHmmss");

			if (!Directory.Exists(destFolder))
				TalriRo.Utils.File.CreateDirectory(destFolder);

			var destFile = Path.Combine(destFolder, Path.GetFileNameWithoutExtension(source) + '_' + timestamp + ext);
			try {
				System.IO.File.Copy(source, destFile, true);
			} catch (Exception ex) {
				Msg.LogError(ex);
			}

			return destFile;
		}

		/// <summary>
		/// Copies border, fill, font and alignment from one cell to a range, reading each colour
		/// through LookupColor and re-applying it as an HTML colour.
		/// </summary>
		private static ExcelRange CopyStyle(ExcelRange from, ExcelRange to) {
			to.Style.Border = from.Style.Border;
			to.Style.Fill.PatternType = from.Style.Fill.PatternType;

			string strColor = "";
			// The background colour is read and set only when a fill pattern exists.
			if (to.Style.Fill.PatternType != ExcelFillStyle.None) {
				strColor = from.Style.Fill.BackgroundColor.LookupColor(from.Style.Fill.BackgroundColor);
				to.Style.Fill.BackgroundColor.SetColor(ColorTranslator.FromHtml(strColor));
			}

			to.Style.Font = from.Style.Font;
			to.Style.Font.Bold = from.Style.Font.Bold;
			strColor = from.Style.Font.Color.LookupColor(from.Style.Font.Color);
			to.Style.Font.Color.SetColor(ColorTranslator.FromHtml(strColor));
			to.Style.Font.Italic = from.Style.Font.Italic;
			to.Style.Font.Name = from.Style.Font.Name;

			to.Style.VerticalAlignment = from.Style.VerticalAlignment;
			to.Style.HorizontalAlignment = from.Style.HorizontalAlignment;

			to.Style.Border.Top.Style = from.Style.Border.Top.Style;
			to.Style.Border.Right.Style = from.Style.Border.Right.Style;
			to.Style.Border.Bottom.Style = from.Style.Border.Bottom.Style;
			to.Style.Border.Left.Style = from.Style.Border.Left.Style;

			return to;
		}

		/// <summary>
		/// Tạo template excel từ lưới. Hàng tiêu đề bắt đầu tại ô STT (mặc định hàng 10),
		/// dòng tổng ở vị trí bắt đầu + 4
		/// </summary>
		/// <param name="g"></param>
		/// <param name="template"></param>
		/// <param name="title"></param>
		/// <param name="withHeader"></param>
		/// <returns></returns>
		public static string GenerateTemplate(this AdaGrid g, string template, string title, bool withHeader = true) {
			// Layout is keyed on the "STT" cell, for example row 10: captions go in row 10,
			// "[Name]" placeholders in row 11, the number format covers rows 11 to 14, and summed
			// columns get =sum(B11:B13) in row 14. If no STT cell is found, row 10 is used.
			XlsxExporter exporter;
			if (IsTemplateExists(TEMPLATE_FILE)) {
				exporter = new XlsxExporter(TEMPLATE_FILE, 1, true);
			} else {
				exporter = new XlsxExporter("", 1, true);
			}

			var sheet = exporter.Reader.Worksheet;

			// hệ thống tìm STT là cell bắt đầu 
			var cell_stt = exporter.Reader.FindCell("STT");
			int firstRow = cell_stt?.Row ?? 10;
			// Column A is left for the row number, so grid columns start at B.
			int currentCol = 2;

			int lastRow = firstRow + 4;
			if (withHeader) {
				// dựa vào tên cột tương ứng

				foreach (Column c in g.Cols) {
					var title1 = c.Caption;
					var name = c.Name;
					if (StringUtils.IsEqual("STT", title1) || !c.Visible)
						continue;

					var range = sheet.Cells[firstRow, currentCol];
					range.Value = title1;
					sheet.Cells[firstRow + 1, currentCol].Value = "[" + name + "]";

					var format = c.Format;
					if (!string.IsNullOrEmpty(format)) {
						sheet.Cells[firstRow + 1, currentCol, firstRow + 4, currentCol].Style.Numberformat.Format = format;
					}

					if (g.Options.ColsToSum.Contains(name)) {
						string colLetter = sheet.Cells[lastRow, currentCol].Start.Column.ColumnLabel();
						sheet.Cells[lastRow, currentCol].Formula = $"=sum({colLetter}{firstRow + 1}:{colLetter}{lastRow - 1})";
					}

					currentCol++;
				}
			} else {
				// Without headers only the column names are written in the header row. The skip
				// test here compares the column name with "STT", not the caption.
				foreach (Column c in g.Cols) {
					var name = c.Name;
					if (StringUtils.IsEqual("STT", name) || !c.Visible)
						continue;

					var range = sheet.Cells[firstRow, currentCol];
					range.Value = name;
					currentCol++;
				}
			}

			// Copies column A's style across rows firstRow to firstRow+4, out to the last used
			// column, so each new column looks like the template's first column.
			for (int i = 0; !(i > 4); i++) {
				var cs = sheet.Cells[firstRow + i, 2, firstRow + i, sheet.Dimension.End.Column];
				CopyStyle(sheet.Cells[(firstRow + i), 1], cs);
			}

			// 3. Sửa tiêu đề
			var cellTitle = exporter.Reader.FindCell("[Title]");
			if (cellTitle != null) {
				var cell = sheet.Cells[cellTitle.Address];
				// The title row is merged from column A to the last used column, so it must come
				// after the columns are written.
				sheet.Cells[cell.Start.Row, 1, cell.Start.Row, sheet.Dimension.End.Column].Merge = true;
				cell.Value = title;
				cell.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
			}

			var cellFont = exporter.Reader.FindCell("[TuNgayDenNgay]");
			if (cellFont != null) {
				var cell = sheet.Cells[cellFont.Address];
				var r = sheet.Cells[cell.Start.Row, 1, cell.Start.Row, sheet.Dimension.End.Column];
				r.Merge = true;
				r.Style.Font.Italic = true;
				r.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
				// The placeholder is written back as-is so it can be filled at export time.
				cell.Value = "[TuNgayDenNgay]";
			}


			string destFile = GetDestFile(template);

			// Saved into the data folder, where the first lookup step of IsTemplateExists finds it
			// only when the working directory is the data folder.
			exporter.Reader.SaveTemplate(destFile);
			return destFile;
		}


		/// <summary>
		/// Reuses any template the lookup finds and generates one only when none exists.
		/// </summary>
		public static string PrepareTemplate(this AdaGrid g, string templateFileName, string title) {
			if (!templateFileName.EndsWith(".xlsx")) {
				templateFileName += ".xlsx";
			}
			string fullTemplateFileName = GetFullTemplate(templateFileName);
			if (File.Exists(fullTemplateFileName))
				return fullTemplateFileName;

			return GenerateTemplate(g, templateFileName, title);
		}

		/// <summary>
		/// The template is named after the form, and the form's caption is the title used if one
		/// must be generated. The export passes the current time as both the start and the end
		/// date.
		/// </summary>
		public static void ExportXlsx(this AdaGrid g) {
			// title form
			var form = g.FindForm();
			var formName = form.Name + ".xlsx";
			string templateFileName = GetFullTemplateFile(formName);

			string refFile = templateFileName;
			if (!File.Exists(refFile)) {
				refFile = g.GenerateTemplate(formName, form.Text);
			}

			var exporter = new XlsxExporter(refFile, 1, false);
			exporter.Export(new ExportRequest { dTuNgay = DateTime.Now, dDenNgay = DateTime.Now, HasNgayThangNam = true });
			exporter.ExportItems(g.Table, true);
			exporter.Save(true);
		}
	}

	/// <summary>
	/// Rows is keyed by worksheet row number and filled by FromSheet.
	/// </summary>
	public class XlsxRows {
		public IDictionary<int, XlsxRowInfo> Rows { get; private set; }
		public XlsxRows() {
			Rows = new Dictionary<int, XlsxRowInfo>();
		}

		/// <summary>
		/// An empty sheet has no Dimension and leaves Rows untouched. Every row in the used range
		/// gets an entry, even one whose cells are all blank, and a repeated call overwrites
		/// entries row by row.
		/// </summary>
		public void FromSheet(ExcelWorksheet sheet) {
			if (sheet.Dimension == null)
				return;
			for (int r = sheet.Dimension.Start.Row; !(r > sheet.Dimension.End.Row); ++r) {
				var rowData = new XlsxRowInfo(r);
				for (int c = sheet.Dimension.Start.Column; !(c > sheet.Dimension.End.Column); ++c) {
					var addr = sheet.Cells[r, c];
					var field = (addr.Value?.ToString() ?? "").Trim();
					if (string.IsNullOrEmpty(field))
						continue;

					rowData.AddCell(addr.Start, field);
				}

				Rows[r] = rowData;
			}

		}

		/// <summary>
		/// Returns null rather than Empty for rows not scanned.
		/// </summary>
		public XlsxRowInfo GetRow(int index) {
			return Rows.ContainsKey(index) ? Rows[index] : null;
		}

		/// <summary>
		/// Tìm các cell trong bảng chứa trường được trả về từ cơ sở dữ liệu
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="rowIndex"></param>
		/// <returns></returns>
		public List<ExcelCellAddress> FindCells(DataTable dt, int rowIndex = -1) {
			// A rowIndex that is present limits the search to that row. Any other value, including
			// the default -1, searches every scanned row. A cell matches when its parsed field
			// name equals a column name of dt.
			List<ExcelCellAddress> result = new List<ExcelCellAddress>();
			var cols = DataUtil.GetColumns(dt);

			// tìm theo hàng
			if (Rows.ContainsKey(rowIndex)) {
				var matchedRow = Rows[rowIndex].Cells.FindAll(c => dt.Columns.Contains(c.FieldName()));
				result.AddRange(matchedRow);
			} else {
				// tìm trong tất cả bảng
				var allRows = Rows.Values;
				foreach (var r in allRows) {
					var matchedRow = r.Cells.FindAll(c => dt.Columns.Contains(c.FieldName()));
					result.AddRange(matchedRow);
				}
			}

			return result;
		}
	}

	public class XlsxRowInfo {
		/// <summary>
		/// Shared sentinel with RowIndex -1. Its lists are shared too, so adding to it affects
		/// every user.
		/// </summary>
		public static XlsxRowInfo Empty = new XlsxRowInfo(-1);
		public int RowIndex { get; private set; }
		public List<ExcelCellAddress> Cells { get; private set; }
		public int TotalCell { get { return Cells.Count; } }
		/// <summary>
		/// Keyed by the format string stored on the cell, for example "From {0} to {1}". Each value
		/// holds the ordered field names and the cell address.
		/// </summary>
		public IDictionary<string, Tuple<List<string>, ExcelCellAddress>> MapField { get; set; } = new Dictionary<string, Tuple<List<string>, ExcelCellAddress>>();
		public bool HasMapField { get { return MapField.Count > 0; } }

		public XlsxRowInfo(int row) {
			RowIndex = row;
			Cells = new List<ExcelCellAddress>();
		}

		/// <summary>
		/// Text is split on whitespace. "From [A] to [B]" becomes the format "From {0} to {1}" with
		/// fields A and B in MapField. A lone "[Ma]" becomes the plain field "Ma". "x[y]", with no
		/// whitespace-separated bracket token, just has its brackets stripped, giving "xy".
		/// </summary>
		public void AddCell(ExcelCellAddress addr, string field) {
			if (string.IsNullOrEmpty(field)) {
				return;
			}

			if (field.Contains("[") && field.Contains("]")) {
				var matches = System.Text.RegularExpressions.Regex.Split(field, @"\s").Where(t => t.StartsWith("[") && t.EndsWith("]")).ToList();
				// matches[0] equals the whole text only when the cell is a single bracket token,
				// which is treated as a simple field and not a format.
				if (matches.Count >= 1 && matches[0] != field) {
					StringBuilder builder = new StringBuilder(field);
					for (int i = 0; i < matches.Count; ++i) {
						builder.Replace(matches[i], "{" + i + "}");
						matches[i] = matches[i].Replace("[", "").Replace("]", "");
					}

					addr.SetFieldName(builder.ToString());
					MapField[addr.FieldName()] = new Tuple<List<string>, ExcelCellAddress>(matches, addr);
				} else {
					addr.SetFieldName(field.Replace("[", "").Replace("]", ""));
				}
			} else {
				addr.SetFieldName(field);
			}

			if (addr.FieldName() == null) {
				addr.SetFieldName("");
			}

			Cells.Add(addr);
		}

	}
}
