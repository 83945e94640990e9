using System;
using System.IO;
using System.Xml.Xsl;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Generation engine that renders the document to html via XSLT and opens it in Excel.
	/// </summary>
	public class GenerationEngineExcelXslt : GenerationEngineBase, IGenerationEngine
	{
		protected MSExcelEditor _veditor;

		public GenerationEngineExcelXslt()
		{
			_veditor = new MSExcelEditor();
			_editor = _veditor;
		}

		public void Initialize ( IDocument doc, IGenerationController controller )
		{
			_document = doc;
			_controller = controller;
			_controller.RegisterProcess(2);
		}

		public void Generate()
		{
			try
			{
				if ( _IsInterrupted() )
					return;
				_controller.DoStep();

				// save output document to html-file
				String htmlform = ((Document)_document).SaveAsHtml();
				if ( _IsInterrupted() )
					return;
				_controller.DoStep();

				// open html-file in Excel
				if ( ! Config.TheInstance.SilenceMode )
					_veditor.OpenHtml(htmlform, _document.Name);
				if ( ! Config.TheInstance.SkeletonMode )
					File.Delete(htmlform);
			}
			catch
			{
				_editor.Quit();
				throw;
			}
		}
	}
}
