/*
 * Holds state shared by the engines: the document, the controller and the editor, set by each
 * derived constructor and Initialize. _IsInterrupted quits the editor when the controller reports
 * cancellation, so an engine only has to return when it yields true.
 */
namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Серия движков генерации
	/// </summary>
	public partial class GenerationEngineBase
	{
		/// <summary>
		/// исходный документ
		/// </summary>
		protected IDocument _document;

		/// <summary>
		/// контролер движка позволяет контролировать его процесс заполнения
		/// </summary>
		protected IGenerationController _controller;

		/// <summary>
		/// указывает интерфейс редактирования (Word, Acrobat etc...)
		/// </summary>
		protected IDocumentEditor _editor;

		
		/// <summary>
		/// проверяет статус контроллера (прерывание генерации пользователем) 
		/// </summary>
		/// <returns></returns>
		protected bool _IsInterrupted()
		{
			// проверка прерывания
			if (_controller.IsInterrupted()) 
			{
				_editor.Quit();
				return true;
			}
			return false;
		}

	}
}
