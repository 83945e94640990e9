/*
 * Stand-in for Microsoft Excel's interop assembly (Excel is a host program, not to be had here): only
 * the members that its callers use. A workbook keeps its cells in memory, a row of cells a line:
 * opening a file reads its lines, each split at ';' into cells, and SaveAs writes them back the
 * same way, whatever format is asked for. Nothing is shown or converted.
 */
using System.Collections;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlFileFormat { xlWorkbookNormal = -4143 }
	public enum XlSaveAsAccessMode { xlNoChange = 1 }

	public class ApplicationClass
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
			return _app.ActiveWorkbook = new Workbook(Filename);
		}

		// a new workbook with the cells of the template file, if one is named
		public Workbook Add(object Template)
		{
			return _app.ActiveWorkbook = new Workbook(Template as string);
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
		// string[] a row
		internal ArrayList Rows = new ArrayList();

		internal Workbook(string fileName)
		{
			if (fileName != null)
				foreach (string line in File.ReadAllLines(fileName))
					Rows.Add(line.Split(';'));
		}

		public bool Saved { get; set; }

		public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage, object TextVisualLayout)
		{
			using (StreamWriter writer = new StreamWriter(Filename.ToString()))
				foreach (string[] row in Rows)
					writer.WriteLine(string.Join(";", row));
			Saved = true;
		}
	}
}
