/*
 * Opens an HTML rendering in Excel and saves it as a native workbook in the temp folder. It then
 * reopens that file as a new unsaved workbook, shows Excel and releases the COM references. Quit
 * closes Excel without a save prompt.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using Excel=Microsoft.Office.Interop.Excel;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// работа с Excel-oм
	/// </summary>
	public class MSExcelEditor : IDocumentEditor
	{
		 public MSExcelEditor() { }
		
		protected object MISSING = Missing.Value;

		/// <summary>
		/// перечень ссылок на OLE-ые объекты
		/// </summary>
		protected Excel.ApplicationClass _excelApp;
		protected Excel.Workbook _excelBook;
		
		public void OpenHtml(string fname, string caption)
		{
			string tfname = Path.GetFullPath(fname);

			try 
			{
				_excelApp = new Excel.ApplicationClass();
			}
			catch(Exception ex) 
			{
				throw new ApplicationException("Не удалось создать объект Excel. Проверьте что Microsoft Excel корректно установлен на данной машине.", ex);
			}
			_excelBook = _excelApp.Workbooks.Open(tfname, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING, MISSING);

			// convert to xls
			object tgtFile = Path.Combine(Config.TheInstance.TmpDir, "xls"+DateTime.Now.Ticks+".xls");
			// xlWorkbookNormal is Excel's native workbook format; the tick-based file name keeps
			// the temp files apart.
			object format = Excel.XlFileFormat.xlWorkbookNormal;
			((Excel._Workbook)_excelBook).SaveAs(tgtFile, format, MISSING, MISSING, MISSING, MISSING, Excel.XlSaveAsAccessMode.xlNoChange, MISSING, MISSING, MISSING, MISSING);
			//закроем книгу html и откроем книгу xls
			_excelApp.Workbooks.Close();
			// Workbooks.Add with a path creates a new workbook using that file as a template. The
			// user therefore gets an untitled copy, and the temp file can be deleted right away.
			_excelBook = _excelApp.Workbooks.Add(tgtFile);
			File.Delete(tgtFile.ToString());
			_excelApp.ActiveWindow.Caption = caption;
			((Excel._Workbook)_excelBook).Saved = false;
			_excelApp.Visible=true;

			// освобождаем сылки на объекты с помощью метода Disjoin
			this.Disjoin();
		}

		/// <summary>
		/// Releases and nulls both COM references; afterwards Quit finds _excelApp null and does
		/// nothing.
		/// </summary>
		private void Disjoin()
		{
			if (_excelBook!=null) 
			{
				if (Marshal.IsComObject(_excelBook)) Marshal.ReleaseComObject(_excelBook); 
				_excelBook=null;
			}
			if (_excelApp!=null) 
			{
				if (Marshal.IsComObject(_excelApp)) Marshal.ReleaseComObject(_excelApp); 
				_excelApp=null;
			}
		}

		// IDocumentEditor

		public void Show()
		{
			_excelApp.Visible=true;
			this.Disjoin();
		}

		public void Quit()
		{
			try 
			{
				// Marking the active workbook saved lets Excel quit without a save prompt; any
				// failure during quitting is ignored.
				if (this._excelApp != null) 
				{
					//закроем книгу не спрашиваю сохранения
					((Excel._Workbook)_excelApp.ActiveWorkbook).Saved = true; 
					_excelApp.Quit();
					this.Disjoin();
				}
			}
			catch{}
		}

	}
}
