/*
 * A named value on an element. The Word engines make Name part of a merge field or table column
 * name and write Value.ToString() into the document, so Value must be non-null there. Tag carries
 * an extra object for custom behaviour.
 */
using System;
using System.Xml;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// атрибут содержит фиксированное или вычисленное по значению из таблицы MetaBase значение
	/// также указывается тип атрибута String/Integer/Data
	/// </summary>
	public interface IAttribute
	{
		/// <summary>
		/// имя атрибута из mataBase.xml
		/// </summary>
		string Name {get;}
		
		object Value {get; set;}
		
		/// <summary>
		/// этот объект предназначен для подключения какого-то кастомного поведения 
		/// </summary>
		object Tag {get; set;}

		/// <summary>
		/// работает только с переменными query, global, local
		/// способ задания expression - 'query':'@ORAOWNER',
		/// при выполнении происходит парсинг выражения, амперсанды меняются на что-то в.т.т. query
		/// например функция Lpad(*...) на qroy.xslt или IMPLib
		/// </summary>
		/// <param name="val"></param>
		void Eval(string val);

		XmlElement ConvertToXmlElement(XmlDocument dom);
	}
}
