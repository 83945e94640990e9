/*
 * The engines call Show to present the result and Quit on cancellation or failure.
 */
namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Редактирование документа посредством интерфейсов
	/// </summary>
	public interface IDocumentEditor
	{
		void Show();
		void Quit();
	}
}
