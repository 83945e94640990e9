/*
 * Maps engine keys to engine types and creates a new engine for each request through one shared
 * instance built when the type loads. The private constructor registers the Word XSLT, Word
 * template and Excel XSLT engines, and Register can add or replace keys later.
 */
using System;
using System.Collections;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	///  фабрика которая производит разные 'движки' заполнения
	/// </summary>
	public sealed class EngineFactory : IEngineFactory
	{
		public const string WORD_XSLT_ENGINE	= "WORD_XSLT";
		public const string WORD_DOC_ENGINE		= "WORD_DOC";
		public const string EXCEL_XSLT_ENGINE	= "EXCEL_XSLT";
		/// <summary>
		/// The constructor registers no type for this key, so Produce throws for it until Register
		/// adds one.
		/// </summary>
		public const string EXCEL_XLS_ENGINE	= "EXCEL_XLS";

		private Hashtable _engines;

		/// <summary>
		/// регистрируем движки заполнения
		/// </summary>
		private EngineFactory()
		{
			_engines = new Hashtable();
			Register(WORD_XSLT_ENGINE, typeof(GenerationEngineWordXslt)); 
			Register(WORD_DOC_ENGINE, typeof(GenerationEngineWordDoc));
			Register(EXCEL_XSLT_ENGINE, typeof(GenerationEngineExcelXslt));
		}

		/// <summary>
		/// Registering an existing key again replaces its type without error.
		/// </summary>
		public void Register(string key, Type engineType)
		{
			_engines[key] = engineType;
		}

		/// <summary>
		/// создает заполняющий движок
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public IGenerationEngine Produce(string key)
		{
			// Hashtable yields null for an unknown key, which is logged and turned into
			// ApplicationException. A registered type needs a public parameterless constructor for
			// Activator.CreateInstance.
			Type engineType =((Type)_engines[key]); 
			if (engineType == null)
			{
				Config.Log.ErrorFormat("Request for non existing engine '{0}'", key);
				throw new ApplicationException(string.Format("Engine '{0}' not registered in factory", key));
			}
			// создаем новый экземпляр типа
			return (IGenerationEngine)Activator.CreateInstance(engineType);
		}

		/// <summary>
		/// возвращает родной экземпляр класса для работы с ним
		/// </summary>
		public static readonly EngineFactory TheInstance = new EngineFactory();
	}
}
