/*
 * Maps keys to generation engine types and creates an engine for a key; EngineFactory implements
 * it with the WORD_XSLT, WORD_DOC and EXCEL_XSLT keys.
 */
using System;

namespace GALRIRIX.ReportLib
{
	public interface IEngineFactory
	{
		/// <summary>
		/// регистрация какого-то элемента в фабриие
		/// </summary>
		/// <param name="key"></param>
		/// <param name="engineType"></param>
		void Register(string key, Type engineType);

		/// <summary>
		/// создает элемент (по имени)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		IGenerationEngine Produce(string key);
	}
}
