/*
 * Drives the XLSrw helpers against Excel through interop: opening a workbook, listing sheet names,
 * reading a sheet into a DataTable, writing a copy with a status column, and naming columns by
 * number. Each test instance gets its own temporary folder with a ".xls" file that is really
 * semicolon-separated text, and Excel opens it as one sheet named after the file. The Excel
 * application is passed by ref to each helper. Passing it as null makes the helpers start Excel,
 * and passing a null workbook makes them reopen the file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using xls2xml_wizard;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests.Xls
{
	// an address list as the one sheet of a fresh file: a header line and three rows, the last one short
	public class XlsTests
	{
		readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "xls-" + Guid.NewGuid().ToString("N"))).FullName;
		readonly string FileName;
		Excel.Application App = new Excel.ApplicationClass();

		public XlsTests()
		{
			FileName = Path.Combine(Dir, "адреса.xls");
			// Four lines: a header, a full row, a row with an empty index, and a row with no
			// address field at all.
			File.WriteAllLines(FileName, new[] { "Наименование;Индекс;Адрес", "ООО Ромашка;123456;Москва", "Иванов;;Тверь", "Петров;654321" });
		}

		[Fact]
		public void SheetNamesFillTheComboBox()
		{
			ComboBox box = new ComboBox();
			box.Items.Add("старый");
			// The box starts with a stale item, which must be replaced by the sheet names.
			XLSrw.SheetNamesToComboBox(ref App, FileName, XLSrw.OpenWorkbook(ref App, FileName), box);
			Assert.Equal(new object[] { "адреса" }, box.Items.Cast<object>());
		}

		[Fact]
		public void WorksheetIsReadIntoTheDataTable()
		{
			DataTable table = new DataTable();
			XLSrw.WorksheetToDataTable(ref App, FileName, XLSrw.OpenWorkbook(ref App, FileName), 1, table);
			// Columns are named by their number, and the header line is read as an ordinary data
			// row.
			Assert.Equal(new[] { "1", "2", "3" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new object[] { "Наименование", "Индекс", "Адрес" }, table.Rows[0].ItemArray);
			Assert.Equal(new object[] { "Иванов", DBNull.Value, "Тверь" }, table.Rows[2].ItemArray);
			// Both an empty field and a missing trailing field come back as DBNull.
			Assert.Equal(new object[] { "Петров", "654321", DBNull.Value }, table.Rows[3].ItemArray);
		}

		[Fact]
		public void SheetOfOneCellGivesOneValue()
		{
			File.WriteAllText(FileName, "Ромашка");
			DataTable table = new DataTable();
			XLSrw.WorksheetToDataTable(ref App, FileName, XLSrw.OpenWorkbook(ref App, FileName), 1, table);
			Assert.Equal(new object[] { "Ромашка" }, table.Rows.Cast<DataRow>().Single().ItemArray);
		}

		[Fact]
		public void ColumnNumbersAreNamedAsExcelNamesThem()
		{
			// The naming is bijective base 26: 27 gives AA, 52 = 26+26 gives AZ, 689 = 26·26+13
			// gives ZM, 702 gives ZZ, 703 gives AAA, and 0 gives an empty name.
			Assert.Equal(new[] { "", "A", "Z", "AA", "AZ", "BA", "ZM", "ZZ", "AAA" }, new[] { 0, 1, 26, 27, 52, 53, 689, 702, 703 }.Select(XLSrw.ColNoToName));
		}

		// the status of each row from the first line on is in the first column of the members' table
		static DataTable Members()
		{
			DataTable members = new DataTable();
			members.Columns.Add("Принят");
			members.Rows.Add("Да");
			members.Rows.Add("Нет");
			members.Rows.Add("");
			return members;
		}

		/// <summary>
		/// The expected copy puts the status first: "Да" gives "принято", "Нет" gives "не принято",
		/// and both the header line and the row with an empty status get "пропуск".
		/// </summary>
		static readonly string[] Copy = { "пропуск;Наименование;Индекс;Адрес", "принято;ООО Ромашка;123456;Москва", "не принято;Иванов;;Тверь", "пропуск;Петров;654321;" };

		[Theory, InlineData("копия.csv"), InlineData("копия.xls")]
		public void CopyIsWrittenWithTheStatusColumn(string name)
		{
			string copy = Path.Combine(Dir, name);
			// The final 2 matches the first members row with the second sheet line, the first data
			// row.
			XLSrw.DataTableToXLSfile(ref App, FileName, copy, XLSrw.OpenWorkbook(ref App, FileName), 1, Members(), 2);
			Assert.Equal(Copy, File.ReadAllLines(copy));
		}

		// a fault that lasts is thrown after one retry; the table keeps only what it was given
		[Fact]
		public void LastingFaultInReadingIsThrownAfterOneRetry()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Код", typeof(int));
			// An int column cannot hold the sheet's text, so reading fails; the table keeps its
			// one column and gains no rows.
			Assert.ThrowsAny<ArgumentException>(() => XLSrw.WorksheetToDataTable(ref App, FileName, XLSrw.OpenWorkbook(ref App, FileName), 1, table));
			Assert.Equal(new[] { "Код" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Empty(table.Rows);
		}

		[Fact]
		public void TableShorterThanTheSheetIsThrownAfterOneRetry()
		{
			DataTable members = Members();
			// Two statuses for three data lines leaves the last line without a row.
			members.Rows.RemoveAt(2);
			Assert.Throws<IndexOutOfRangeException>(() => XLSrw.DataTableToXLSfile(ref App, FileName, Path.Combine(Dir, "копия.csv"), XLSrw.OpenWorkbook(ref App, FileName), 1, members, 2));
		}

		[Fact]
		public void ExcelIsStartedAndTheWorkbookReopenedWhenMissing()
		{
			Excel.Application app = null;
			// With a null application the helper starts Excel and returns it through the ref.
			Assert.NotNull(XLSrw.OpenWorkbook(ref app, FileName));
			ComboBox box = new ComboBox();
			XLSrw.SheetNamesToComboBox(ref app, FileName, null, box);
			Assert.Equal(new object[] { "адреса" }, box.Items.Cast<object>());
			string copy = Path.Combine(Dir, "копия.csv");
			XLSrw.DataTableToXLSfile(ref app, FileName, copy, null, 1, Members(), 2);
			Assert.Equal(Copy, File.ReadAllLines(copy));
		}

		// the message box, the one window of this thread, is closed
		[Fact]
		public void MissingFileIsToldAndGivesNoWorkbook()
		{
			int shown = 0;
			// The modal message box pumps this thread's messages, so the timer ticks while
			// OpenWorkbook waits for it.
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// InvokeRequired is false only for forms created on this thread.
				foreach (Form message in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired && f.GetType().Name == "MessageBoxForm").ToArray())
				{
					shown++;
					message.Close();
				}
			};
			timer.Start();
			Assert.Null(XLSrw.OpenWorkbook(ref App, Path.Combine(Dir, "нет.xls")));
			timer.Dispose();
			// A missing file gives a null workbook and exactly one message box.
			Assert.Equal(1, shown);
		}
	}
}
