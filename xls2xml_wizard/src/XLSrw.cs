/*
 * Moves data between Excel workbooks, driven through COM interop, and .NET objects: a worksheet
 * becomes a DataTable with numbered columns, sheet names fill a ComboBox, and a sheet is written
 * to a new .xls or CSV file with a status column in front. Each method that reads or writes a
 * workbook catches any failure and logs it. On the first failure it reopens the source through
 * OpenWorkbook, which may quit and replace the shared Excel application passed by ref, and then
 * runs once more with retried set. ColNoToName builds the letter part of the A1-style range
 * addresses.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Excel=Microsoft.Office.Interop.Excel;

namespace xls2xml_wizard
{
	/// <summary>
	/// Summary description for XLSrw.
	/// </summary>
	public class XLSrw
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		// the workbook is reopened and read once more after a failure (retried is then true); a second failure is thrown
		public static void WorksheetToDataTable(ref Excel.Application exapp, string FileName, Excel.Workbook exwb, int WorksheetIndex, DataTable dt, bool retried = false)
		{
			Excel.Worksheet XLSworksheet;
			XLSworksheet = (Excel.Worksheet) exwb.Worksheets.get_Item(WorksheetIndex);
			Excel.Range UsedRangeOnWorksheet;
			// The last used cell bounds the range read, so a last cell at row 10, column 3 gives
			// the range A1:C10.
			int intWorksheetRows = XLSworksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Row;
			int intWorksheetCols = XLSworksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Column;
			UsedRangeOnWorksheet = XLSworksheet.get_Range("A1", ColNoToName(intWorksheetCols) + Convert.ToString(intWorksheetRows));
			// These counts are taken before the try so that the catch block can cut the table back
			// to this size.
			int intTableRows = dt.Rows.Count, intTableCols = dt.Columns.Count;
			try
			{
				// A one-cell range gives Value2 as a single value rather than an array, so the
				// cast to object[,] below would fail for it.
				if (intWorksheetRows <= 1 && intWorksheetCols <= 1) // a single cell holds a simple value (string, int, float)
				{
					dt.Columns.Add("1");
					dt.Rows.Add(new object[]{UsedRangeOnWorksheet.Value2});
				}
				else
				{
					// Excel returns this array 1-based in both dimensions, so the loops below run
					// from 1 up to GetLength inclusive.
					object[,] XLSworksheetArray = (object[,])UsedRangeOnWorksheet.Value2;
					//Add numbered columns to the DataTable
					int col;
					for(col = 1 ; col <= intWorksheetCols; col++)
					{
						// Columns are named "1", "2", ... up to the sheet width; adding a name the
						// table already has throws and leads into the retry path.
						dt.Columns.Add(Convert.ToString(col));
					}

					//Copy the values into the DataTable
					object[] newrow = new object[XLSworksheetArray.GetLength(1)];
					for(int row = 1 ; row <= XLSworksheetArray.GetLength(0) ; row++)
					{
						for(col = 1 ; col <= XLSworksheetArray.GetLength(1) ; col++)
						{
							newrow[col-1] = XLSworksheetArray[row , col];
						}
						dt.Rows.Add(newrow);
					}
				}
			}
			catch (Exception e)
			{
				logger.Error("Exception thrown from method WorksheetToDataTable", e);
				// the rows and columns added by the failed attempt are taken out again
				while (dt.Rows.Count > intTableRows) dt.Rows.RemoveAt(intTableRows);
				while (dt.Columns.Count > intTableCols) dt.Columns.RemoveAt(intTableCols);
				if (retried) throw;
				logger.Warn("new Excel.ApplicationClass()");
				// The retry reads from a freshly reopened workbook, which may be held by a new
				// Excel instance.
				WorksheetToDataTable(ref exapp, FileName, OpenWorkbook(ref exapp, FileName), WorksheetIndex, dt, true);
			}
		}

// the next function converts
//1->A
//2->B
//26->Z
//27->AA
//52->AZ
//53->BA
//689->ZM
//702->ZZ
//703->AAA
		public static string ColNoToName(int ColNo) // first col =1
		{
			string ColName =  string.Empty;

			// Zero or negative input yields the empty string.
			if (ColNo <= 0) 
			{
				return ColName; //if parameter wrong return empty string
			}

			// Shifting to 0-based makes 0..25 map to A..Z. For 28: 27/26=1 gives "A" and 27%26=1
			// gives "B", so the result is "AB". For 703: 702/26=27 gives "AA" and 702%26=0 gives
			// "A", so the result is "AAA".
			ColNo = ColNo - 1;
			if (ColNo <= 25) // 26 = number of letters in English alphabet
			{
				ColName = Convert.ToString((char)(0x41 + ColNo));
			}
			else
			{
				ColName = ColNoToName(ColNo / 26) + Convert.ToString((char)(0x41 + ColNo % 26));
			}

			return ColName;
		}

		// retried as WorksheetToDataTable
		public static void SheetNamesToComboBox(ref Excel.Application exapp, string FileName, Excel.Workbook exwb, ComboBox cmbx, bool retried = false)
		{
			try
			{
				// Clearing first keeps a retry from listing names twice.
				cmbx.Items.Clear();
				foreach (Excel.Worksheet xlsWorkSheet in exwb.Sheets)
				{
					cmbx.Items.Add(xlsWorkSheet.Name);
				}

			}
			catch (Exception e)
			{
				logger.Error("Exception thrown from method SheetNamesToComboBox", e);
				if (retried) throw;
				logger.Warn("new Excel.ApplicationClass()");
				SheetNamesToComboBox(ref exapp, FileName, OpenWorkbook(ref exapp, FileName), cmbx, true);
			}
		}

		// an existing file that fails to open is opened once more in a new Excel (retried is then true); a second failure is thrown
		public static Excel.Workbook OpenWorkbook(ref Excel.Application exapp, string FileName, bool retried = false)
		{
			try
			{
				// Any workbook opened earlier through this Application is closed, so only the
				// newly opened one stays open.
				exapp.Workbooks.Close();
				return exapp.Workbooks.Open(FileName,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing,
											System.Type.Missing);
			}
			catch (Exception e)
			{
				logger.Error("Exception thrown from method OpenWorkbook", e);
				logger.Warn("new Excel.ApplicationClass()");

				// When the file exists, the fault is put down to Excel itself and a new instance
				// is tried; a missing file shows a message and yields null.
				if (System.IO.File.Exists(FileName))
				{
					if (retried) throw;
					// the old Excel is quit, if it still answers
					try
					{
						exapp.Quit();
					}
					catch (Exception) {}
					// Assigning through ref lets the caller and later calls use the new instance.
					exapp = new Excel.ApplicationClass();
					// With alerts off, Excel shows no dialogs that would block the automation.
					exapp.DisplayAlerts = false;
					return OpenWorkbook(ref exapp, FileName, true);
				}
				else
				{
					MessageBox.Show("Файл не существует! (" + FileName + ")");
					return null;
				}
			}
		}

		// retried as WorksheetToDataTable
		public static void DataTableToXLSfile(ref Excel.Application exapp, string OriginalFileName, string FileName, Excel.Workbook exwb, int WorksheetIndex, DataTable EcoMembDataTable, int firstline, bool retried = false)
		{
			try
			{
				// This new one-sheet workbook receives the copy; the source workbook itself is
				// never saved.
				Excel.Workbook newWorkbook = exapp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
				Excel.Worksheet oldWorksheet = (Excel.Worksheet)newWorkbook.ActiveSheet;
				oldWorksheet = (Excel.Worksheet)exwb.Sheets[WorksheetIndex];
				int intWorksheetRows =
					oldWorksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Row;
				int intWorksheetCols =
					oldWorksheet.Cells.SpecialCells(Excel.XlCellType.xlCellTypeLastCell, System.Type.Missing).Column;
				Excel.Range oldRange = oldWorksheet.get_Range("A1", ColNoToName(intWorksheetCols) + Convert.ToString(intWorksheetRows));

				Excel.Worksheet newWorksheet = (Excel.Worksheet)newWorkbook.Sheets[1];
				// The copy target starts at B1 so that column A is free for the status text.
				Excel.Range newRange = newWorksheet.get_Range("B1", ColNoToName(intWorksheetCols + 1) + Convert.ToString(intWorksheetRows));

				oldRange.Copy(newRange);
                
				for (int row = 1; row <= intWorksheetRows; row++)
				{
					if (row >= firstline)
					{
                        // Sheet rows from firstline on are matched to table rows from 0, so with
                        // firstline 3, sheet row 5 reads table row 2. "Да" (yes) gives green
                        // "принято" (accepted), "Нет" (no) gives red "не принято" (not accepted),
                        // and anything else gives blue "пропуск" (skip). A table with too few rows
                        // throws here.
                        switch (EcoMembDataTable.Rows[row - firstline][0].ToString())
                        {
						    case "Нет" :
								newWorksheet.Cells[row, 1] = "не принято";
								((Excel.Range)newWorksheet.Cells[row, 1]).Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
								break;
							case "Да" :
								newWorksheet.Cells[row, 1] = "принято";
								((Excel.Range)newWorksheet.Cells[row, 1]).Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Green);
								break;
							default :
								newWorksheet.Cells[row, 1] = "пропуск";
								((Excel.Range)newWorksheet.Cells[row, 1]).Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue);
								break;
						}
					}
					else
					{
						// Rows above firstline always get the blue skip mark.
						newWorksheet.Cells[row, 1] = "пропуск";
						((Excel.Range)newWorksheet.Cells[row, 1]).Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue);
					}

					((Excel.Range)newWorksheet.Cells[row, 1]).VerticalAlignment = Excel.Constants.xlCenter;
					((Excel.Range)newWorksheet.Cells[row, 1]).HorizontalAlignment = Excel.Constants.xlCenter;
				}

				((Excel.Range)newWorksheet.Cells[1, 1]).ColumnWidth = 9.29;
				// Each source column's width goes to the column one place to the right, matching
				// the shifted copy.
				for (int col = 1; col <= intWorksheetCols; col++)
				{
					((Excel.Range)newWorksheet.Cells[1, col + 1]).ColumnWidth = ((Excel.Range)oldWorksheet.Cells[1, col]).ColumnWidth;
				}

				newWorksheet.Name = oldWorksheet.Name;

				// The extension check ignores case: ".xls" saves in the binary workbook format,
				// and any other extension saves as CSV.
				if (System.IO.Path.GetExtension(FileName).ToUpper() == ".XLS")
				{
					newWorkbook.SaveAs(FileName, Excel.XlFileFormat.xlWorkbookNormal, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
				}
				else
				{
					newWorkbook.SaveAs(FileName, Excel.XlFileFormat.xlCSVWindows, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);
				}

				// Passing false closes the workbook without saving it again after SaveAs.
				newWorkbook.Close(false, System.Type.Missing, System.Type.Missing);
			}
			catch (Exception e)
			{
				logger.Error("Exception thrown from method DataTableToXLSfile", e);
				if (retried) throw;
				logger.Warn("new Excel.ApplicationClass()");
				// The retry reopens the source file (OriginalFileName), not the output path.
				DataTableToXLSfile(ref exapp, OriginalFileName, FileName, OpenWorkbook(ref exapp, OriginalFileName), WorksheetIndex, EcoMembDataTable, firstline, true);
			}
		}
	}
}
