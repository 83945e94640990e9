/*
 * Produces an Excel report. The document saves itself as HTML, and unless silence mode is on, the
 * Excel editor opens it and converts it into a new unsaved workbook. The HTML file is then deleted
 * unless skeleton mode keeps it, and on any failure Excel is quit and the exception rethrown.
 */
using System.IO;
using Mvp.Xml.Common.Xsl;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Транфсормация документа с применением XSLT RTF output 
	/// </summary>
	public partial class GenerationEngineExcelXslt : GenerationEngineBase, IGenerationEngine
	{
		/// <summary>
		/// протектед потому что не открытый интерфейс (всосгалчижний объект)
		/// </summary>
		protected MSExcelEditor _veditor;
		
		public GenerationEngineExcelXslt()
		{
			_veditor = new MSExcelEditor();
			_editor = _veditor;
		}

		public void Initialize(IDocument doc, IGenerationController controller)
		{
			this._document = doc;
			this._controller = controller;
			// регистрируем количество этапов работы для progressbar 
			_controller.RegisterProcess(2);
		}

		public void Generate()
		{
			string path = null;
			try 
			{

				// проверка прерывания
				if (_IsInterrupted()) return;
				_controller.DoStep();

				// Needs the concrete Document class behind the IDocument, or the cast throws.
				path = ((Document)_document).SaveAsHtml();

				// проверка прерывания
				if (_IsInterrupted()) return;
				_controller.DoStep();

				if(!Config.TheInstance.SilenceMode)
					_veditor.OpenHtml(path, _document.Name);
			}
			catch
			{
				_editor.Quit();
				throw;
			}
			finally
			{
				// удаляем временный файл если не установлен режим skeleton (для отладки), также при прерывании и ошибке
				if (path != null && !Config.TheInstance.SkeletonMode) File.Delete(path);
			}

		}


	}
}
