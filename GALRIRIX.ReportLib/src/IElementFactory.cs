using System;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// происводит элемент по имени
	/// </summary>
	public interface IElementFactory
	{
		/// <summary>
		/// регистрация какого-то элемента в фабриие
		/// </summary>
		/// <param name="key"></param>
		/// <param name="elementType"></param>
		void Register(string key, Type elementType);

		/// <summary>
		/// создает элемент (по имени)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		IElement Produce(string key);
	}
}
