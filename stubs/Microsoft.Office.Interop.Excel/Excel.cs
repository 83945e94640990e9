/*
 * Stand-in for Microsoft Excel's interop assembly (Excel is a host program, not to be had here): only
 * the members that its callers use. A workbook keeps its sheets' cells in memory. A file holds one
 * sheet, named after the file, a row of cells a line: opening a file reads its lines, each split at
 * ';' into cells (an empty cell holds no value), and SaveAs writes the first sheet back the same way,
 * whatever format is asked for. Font colour, alignment and column widths are kept in memory only.
 * Nothing is shown or converted.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlFileFormat { xlCSVWindows, xlWorkbookNormal }
	public enum XlSaveAsAccessMode { xlNoChange }
	public enum XlCellType { xlCellTypeLastCell }
	public enum XlWBATemplate { xlWBATWorksheet }
	public enum Constants { xlCenter }

	public interface Application
	{
		Workbooks Workbooks { get; }
		bool DisplayAlerts { get; set; }
		void Quit();
	}

	public class ApplicationClass : Application
	{
		public ApplicationClass()
		{
			Workbooks = new Workbooks(this);
			ActiveWindow = new Window();
		}

		public Workbooks Workbooks { get; private set; }
		public Window ActiveWindow { get; private set; }
		public Workbook ActiveWorkbook { get; internal set; }
		public bool Visible { get; set; }
		public bool DisplayAlerts { get; set; }

		// closes every workbook without saving
		public void Quit()
		{
			Workbooks.Close();
		}
	}

	public class Window
	{
		public string Caption { get; set; }
	}

	public class Workbooks
	{
		private ApplicationClass _app;

		internal Workbooks(ApplicationClass app)
		{
			_app = app;
		}

		public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru)
		{
			return _app.ActiveWorkbook = new Workbook(_app, Filename);
		}

		// a new workbook with the cells of the template file, if one is named, else one empty sheet
		public Workbook Add(object Template)
		{
			return _app.ActiveWorkbook = new Workbook(_app, Template as string);
		}

		public void Close()
		{
			_app.ActiveWorkbook = null;
		}
	}

	public interface _Workbook
	{
		bool Saved { get; set; }
		void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout);
	}

	public class Workbook : _Workbook
	{
		private ApplicationClass _app;

		internal Workbook(ApplicationClass app, string fileName)
		{
			_app = app;
			Sheets = new Sheets();
			Worksheet sheet = new Worksheet(fileName == null ? "Лист1" : Path.GetFileNameWithoutExtension(fileName));
			Sheets.List.Add(sheet);
			if (fileName != null)
			{
				string[] lines = File.ReadAllLines(fileName);
				for (int row = 1; row <= lines.Length; row++)
				{
					string[] cells = lines[row - 1].Split(';');
					for (int column = 1; column <= cells.Length; column++)
						sheet[row, column] = cells[column - 1] == "" ? null : cells[column - 1];
				}
			}
		}

		public Sheets Sheets { get; private set; }
		public Sheets Worksheets { get { return Sheets; } }
		public object ActiveSheet { get { return Sheets[1]; } }
		public bool Saved { get; set; }

		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout)
		{
			Worksheet sheet = (Worksheet)Sheets[1];
			using (StreamWriter writer = new StreamWriter(Filename.ToString()))
				for (int row = 1; row <= sheet.LastRow; row++)
				{
					string[] cells = new string[sheet.LastColumn];
					for (int column = 1; column <= sheet.LastColumn; column++)
						cells[column - 1] = Convert.ToString(sheet[row, column]);
					writer.WriteLine(string.Join(";", cells));
				}
			Saved = true;
		}

		// closes the workbook without saving
		public void Close(object SaveChanges, object Filename, object RouteWorkbook)
		{
			if (_app.ActiveWorkbook == this)
				_app.ActiveWorkbook = null;
		}
	}

	public class Sheets : IEnumerable
	{
		internal ArrayList List = new ArrayList();

		// the sheet by its number, from 1
		[IndexerName("_Default")]
		public object this[object Index]
		{
			get { return List[(int)Index - 1]; }
		}

		public object get_Item(object Index)
		{
			return this[Index];
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}

	public class Worksheet
	{
		// cell values and single-cell ranges (they keep their formatting) by "row,column", widths by column
		private Hashtable _values = new Hashtable(), _cells = new Hashtable();
		internal Hashtable Widths = new Hashtable();
		// the last row and column that were given a cell, A1 on an empty sheet
		internal int LastRow = 1, LastColumn = 1;

		internal Worksheet(string name)
		{
			Name = name;
		}

		public string Name { get; set; }

		public Range Cells
		{
			get { return new Range(this, 1, 1, 65536, 256); }
		}

		// the range between two cells named as "A1", "AB12"
		public Range get_Range(object Cell1, object Cell2)
		{
			Range from = Cell((string)Cell1), to = Cell((string)Cell2);
			return new Range(this, from.Row, from.Column, to.Row, to.Column);
		}

		internal Range Cell(string name)
		{
			int column = 0, i = 0;
			for (; char.IsLetter(name[i]); i++)
				column = column * 26 + char.ToUpper(name[i]) - 'A' + 1;
			return Cell(int.Parse(name.Substring(i)), column);
		}

		internal Range Cell(int row, int column)
		{
			string key = row + "," + column;
			if (_cells[key] == null)
				_cells[key] = new Range(this, row, column, row, column);
			return (Range)_cells[key];
		}

		internal object this[int row, int column]
		{
			get { return _values[row + "," + column]; }
			set
			{
				_values[row + "," + column] = value;
				LastRow = Math.Max(LastRow, row);
				LastColumn = Math.Max(LastColumn, column);
			}
		}
	}

	public class Font
	{
		public object Color { get; set; }
	}

	public class Range
	{
		private Worksheet _sheet;
		private int _lastRow, _lastColumn;

		internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
		{
			_sheet = sheet;
			Row = row;
			Column = column;
			_lastRow = lastRow;
			_lastColumn = lastColumn;
			Font = new Font();
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
		public Font Font { get; private set; }
		public object HorizontalAlignment { get; set; }
		public object VerticalAlignment { get; set; }

		// the width of the range's first column, Excel's standard 8.43 until one is set
		public object ColumnWidth
		{
			get { return _sheet.Widths[Column] ?? 8.43; }
			set
			{
				for (int column = Column; column <= _lastColumn; column++)
					_sheet.Widths[column] = value;
			}
		}

		// the cell that ends the sheet's used rows and columns
		public Range SpecialCells(XlCellType Type, object Value)
		{
			return _sheet.Cell(_sheet.LastRow, _sheet.LastColumn);
		}

		// a single cell's value, else the values in an array indexed from 1
		public object Value2
		{
			get
			{
				if (Row == _lastRow && Column == _lastColumn)
					return _sheet[Row, Column];
				object[,] values = (object[,])Array.CreateInstance(typeof(object), new int[] { _lastRow - Row + 1, _lastColumn - Column + 1 }, new int[] { 1, 1 });
				for (int row = Row; row <= _lastRow; row++)
					for (int column = Column; column <= _lastColumn; column++)
						values[row - Row + 1, column - Column + 1] = _sheet[row, column];
				return values;
			}
		}

		// the cell at a row and column counted from the range's first cell; setting it sets the cell's value
		public object this[object RowIndex, object ColumnIndex]
		{
			get { return _sheet.Cell(Row + (int)RowIndex - 1, Column + (int)ColumnIndex - 1); }
			set { _sheet[Row + (int)RowIndex - 1, Column + (int)ColumnIndex - 1] = value; }
		}

		// copies the values into the range that begins at the destination's first cell
		public object Copy(object Destination)
		{
			Range to = (Range)Destination;
			for (int row = Row; row <= _lastRow; row++)
				for (int column = Column; column <= _lastColumn; column++)
					to._sheet[to.Row + row - Row, to.Column + column - Column] = _sheet[row, column];
			return true;
		}
	}
}
