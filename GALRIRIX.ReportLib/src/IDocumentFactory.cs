/*
 * Registers document types by key, loads and exposes document metadata, and creates documents,
 * optionally with a context object to fill them from.
 */
using System;

namespace GALRIRIX.ReportLib
{
    /// <summary>
    /// <summary>
    /// документ - представляет собой таблицу
    /// но она м.б. сильно расширена если потребуется 
    /// </summary>
	/// content manager
	/// производство документов
	/// регистрация и опознавание документов
	/// а также их метаинформации
	/// => generalization
	/// documentFactory.produce("docId");
    /// <interface>
	/// </summary>
	public interface IDocumentFactory
	{
		/// <summary>
		/// Associates a key with the concrete document type that Produce creates for it.
		/// </summary>
		void Register(string key, Type documentType);
		
		/// <summary>
		/// возвращает метаинформацию о документе
		/// </summary>
		void LoadDocumentMetainfo();
		
		/// <summary>
		/// useful for unit test
		/// </summary>
		void AddMetaInfo(DocumentMetaInfo meta);
		
		/// <summary>
		/// useful for unit test
		/// </summary>
		DocumentMetaInfo GetMetaInfo(string documentId);

		/// <summary>
		/// Creates the document registered under key, without a context object.
		/// </summary>
		IDocument Produce(string key);

		/// <summary>
		/// создает документ с контекстом
		/// </summary>
		/// <param name="key"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		IDocument Produce(string key, object context);
	}
}
