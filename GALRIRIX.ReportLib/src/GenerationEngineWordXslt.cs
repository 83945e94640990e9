/*
 * Produces a Word report in two progress steps. The document saves itself as HTML, and unless
 * silence mode is set, Word opens that HTML and converts it into a new unsaved .doc shown to the
 * user. The HTML file is deleted afterwards unless skeleton mode keeps it, and any failure quits
 * Word and rethrows.
 */
using System.IO;
using Mvp.Xml.Common.Xsl;
using Word=Microsoft.Office.Interop.Word;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Транфсормация документа с применением XSLT RTF output 
	/// </summary>
	public class GenerationEngineWordXslt : GenerationEngineBase, IGenerationEngine
	{
		/// <summary>
		/// протектед потому что не открытый интерфейс (всосгалчижний объект)
		/// </summary>
		protected MSWordEditor _veditor;
		
		public GenerationEngineWordXslt()
		{
			_veditor = new MSWordEditor();
			_editor=_veditor;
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

				// The cast needs the concrete Document class behind the IDocument; any other
				// implementation throws InvalidCastException here.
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
