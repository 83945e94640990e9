using System.Collections;
using System.Xml;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// содержимое документа таблицы и поля таблицы 
	/// </summary>
	public interface IDocument : IDocumentMetaInfo 
	{
		/// <summary>
		/// Ссылка на объект Context 
		/// Контекст объект необходимый для заполнения документа IDocument.Produce(docId, Context)
		/// Например: путь к xml-файлу или OleDbDataReader итп
		/// </summary>
		object Context { get;}

		/// <summary>
		/// агрегирует объекты элментов
		/// </summary>
		/// <param name="elem"></param>
		void AddElement(IElement elem);

		/// <summary>
		/// возвращает все элементы
		/// </summary>
		/// <returns></returns>
		ICollection GetElements();

		/// <summary>
		/// возвращает true если документ интерактиный
		/// </summary>
		/// <returns></returns>
		bool IsInteractive();

		/// <summary>
		/// DOM-образ documenta
		/// </summary>
		XmlDocument ConvertToXmlDom();
	}
}
