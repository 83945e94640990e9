/*
 * Describes one menu or toolbar action as a plain object: a command string for the controller, a
 * display title, an icon file name, a type and a list of child actions. Every shorter constructor
 * chains to the five-argument one, filling in empty strings, ActionTypes.Default and no children,
 * so all fields are set the same way.
 */
using System;
using System.Collections.Generic;

namespace GALRIRIX.Common.UI.Base {
	/// <summary>
	/// Событие (как правило нажатие кнопки меню или панели программы)
	/// </summary>
	public class Action {

		/// <summary>
		/// Команда выполняемая контроллером при выборе этого события
		/// </summary>
		public string Command = string.Empty;

		/// <summary>
		/// Название события (то что будет отображаться пользователю)
		/// </summary>
		public string Title = string.Empty;

		/// <summary>
		/// Имя файла с иконкой действия
		/// </summary>
		public string ImageName = string.Empty;

		/// <summary>
		/// Тип действия (определяет не только его реакцию на команды, но и место отображения)
		/// </summary>
		public ActionTypes ActionType = ActionTypes.Default;

		/// <summary>
		/// действия-наследники для данного действия
		/// </summary>
		public System.Collections.ArrayList SubActions = new System.Collections.ArrayList();

		/// <summary>
		/// Действия-наследники (для внешнего использования)
		/// </summary>
		public Action[] PrSubAction {
			get {
				// Builds a new array from the untyped list on each call. An element that is not an
				// Action makes ToArray throw, and changes to the returned array do not reach
				// SubActions.
				return (Action[])SubActions.ToArray( typeof( Action ) );
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="command">команда выполняемая контроллером при выборе действия</param>
		/// <param name="title">Название действия</param>
		/// <param name="imageName">Имя файла с иконкой действия</param>
		/// <param name="actionType">Тип действия</param>
		/// <param name="subActions">Действия-наследники</param>
		public Action( string command, string title, string imageName, ActionTypes actionType, Action[] subActions ) {
			Command = command;
			Title = title;
			ImageName = imageName;
			ActionType = actionType;
			// A null array leaves SubActions empty instead of failing in AddRange.
			if( subActions != null )
				SubActions.AddRange( subActions );
		}
		public Action( string command ) : this( command, string.Empty, string.Empty, ActionTypes.Default, null ) { }

		public Action( string command, string title ) : this( command, title, string.Empty, ActionTypes.Default, null ) { }

		public Action( string command, string title, string imageName ) : this( command, title, imageName, ActionTypes.Default, null ) { }

		public Action( string command, string title, string imageName, ActionTypes actionType ) : this( command, title, imageName, actionType, null ) { }

		/// <summary>
		/// Menu and list controls that call ToString show the title.
		/// </summary>
		public override string ToString() {
			return Title;
		}
	}
}
