/*
 * A named document element with attributes and optional child elements. The Word template engine
 * writes each attribute into the merge field ELEMENT_ATTRIBUTE. When HasChildElements is true, it
 * also fills the table under the bookmark FOREACH_ELEMENT with one row per child.
 */
using System.Collections;
using System.Xml;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Нормализованное описание элемента IDocument-а 
	/// </summary>
	public interface IElement
	{
		/// <summary>
		/// имя (из базы и в преобразованиях ссылаемся на имя элемента)
		/// </summary>
		string Name {get;}

		/// <summary>
		/// значение
		/// пример SELECT * FROM EXPERT WHERE EXPERT_NAME=:name
		/// value = {SELECT * FROM EXPERT WHERE EXPERT_NAME=:name}
		/// </summary>
		string Value {get; set;}
		
		/// <summary>
		/// описалово 
		/// </summary>
		string Desc {get;}

		/// <summary>
		/// Всегда присутствует автоматика отображения 
		/// и перечень ручных выделений пользователя в рамках сесии! в проикне Form builder
		/// </summary>
		ElementKind Kind {get; set;}

		/// <summary>
		/// атрибуты initial элемента
		/// </summary>
		/// <returns></returns>
		bool HasAttributes();
		void CreateAttribute(IAttribute param);
		/// <summary>
		/// Creates an attribute with the given name and tag object.
		/// </summary>
		IAttribute CreateAttribute(string name, object tag);
		/// <summary>
		/// The engines enumerate this collection as IAttribute items and read each one's Name and
		/// Value.
		/// </summary>
		ICollection GetAttributes();

		/// <summary>
		///  в обочем случае организуем автоматическую связку IElement контейнер
		/// </summary>
		/// <returns></returns>
		bool HasChildElements();
		/// <summary>
		/// Each child becomes one table row, and its Name is the prefix of the column names it
		/// fills.
		/// </summary>
		ICollection GetChildElements();
		void AppendChild(IElement elem);
		
		/// <summary>
		/// вычисляет значения элементов на основе context-а
		///(context->value->Eval(context))
		/// </summary>
		/// <param name="context"></param>
		void Eval(object context);

		/// <summary>
		/// не так важно cохранение так как ElementFactory проинициализирует его по DOM
		/// важно только чтобы метод ConvertToXmlElement($processorxxx).xslt вызывалась
		/// в element-ах
		/// </summary>
		/// <param name="dom"></param>
		/// <returns></returns>
		XmlElement ConvertToXmlElement(XmlDocument dom);
	}
}
