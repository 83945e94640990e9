/*
 * Initialize receives the document and controller and registers the progress steps; Generate then
 * fills the output and shows it.
 */
namespace GALRIRIX.ReportLib
{
	public interface IGenerationEngine
	{
		/// <summary>
		/// инициализация движка через него можно работать с документом и его генерацией
		/// </summary>
		void Initialize(IDocument doc, IGenerationController controller);
		
		/// <summary>
		/// основной метод который осуществляет заполнение (генерацию) документов
		/// </summary>
		void Generate();
	}
}
