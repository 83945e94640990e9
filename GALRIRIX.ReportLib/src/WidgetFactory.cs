/*
 * Creates widget instances by key from types registered in one shared instance. The factory starts
 * empty, so every key must be registered before Produce.
 */
using System;
using System.Collections;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// WidgetFactory - фабрика которая создает виджеты 
	/// по полям атрибутов и элементов документа
	/// </summary>
	public class WidgetFactory : IElementWidgetFactory
	{
		/// <summary>
		/// цепляем collection, где лежат пары ключе:тип
		/// </summary>
		private Hashtable _widgets;

		private WidgetFactory()
		{
			_widgets = new Hashtable();
		}

		public void Register(string key, Type widgetType)
		{
			_widgets[key] = widgetType;
		}

		public IElementWidget Produce(string key)
		{
			// An unregistered key yields a null type, and Activator.CreateInstance then throws
			// ArgumentNullException.
			return (IElementWidget)Activator.CreateInstance((Type)_widgets[key]);
		}

		public static readonly WidgetFactory TheInstance = new WidgetFactory();
	}
}
