/*
 * Registers widget types by key and creates a widget instance for a key.
 */
using System;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// производит виджеты элементов по ключу
	/// </summary>
	public interface IElementWidgetFactory
	{
		void Register(string key, Type widgetType);

		IElementWidget Produce(string key);
	}
}
