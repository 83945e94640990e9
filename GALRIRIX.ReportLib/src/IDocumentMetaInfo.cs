using System.Collections;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// указывает id формы 
	/// шаблон и 
	/// Engine - относится к обработчику параметров
	/// чтобы не искать его потом
	/// elementIdList - массив с элементами - по которому 
	/// task-ю можно будет посдоать последовательность query к базе
	/// </summary>
	public interface IDocumentMetaInfo 
	{
		/// <summary>
		/// Id документа
		/// </summary>
		string Id {get;}
		
		/// <summary>
		/// Имя документа
		/// </summary>
		string Name {get;}
		
		/// <summary>
		/// Engine - относится к обработчику параметров
		/// чтобы не искать его потом
		/// </summary>
		string Engine { get;}
		
		/// <summary>
		/// Blank - MS-ный Word или ReportsBuilder-ные шаблон фиксированного формата
		/// </summary>
		string Blank {get;}
		
		/// <summary>
		/// Form - xslt, x скрипт для экспорта userform-ы пользуюееся скриптом
		/// т.к. до конца не понятно как исрользовать вбитые в документы xml-описания полей
		/// </summary>
		string Form {get;}
		
		/// <summary>
		/// ElementIdList - массив с элементами - по которому 
		/// task-ю можно будет посдоать последовательность query к базе
		/// </summary>
		ArrayList ElementIdList {get;}
	}
}
