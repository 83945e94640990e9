using System;


namespace GALRIRIX.Common.UI.Base
{
	#region Данные о событии StateChangedEventArgs

	public class StateChangedEventArgs:EventArgs
	{
		string _key;
		object _args;

		public StateChangedEventArgs(string key)
		{
			_key=key;
		}
		public StateChangedEventArgs(string key,object args)
		{
			_key=key;
			_args=args;
		}
		public string Key{get{return _key;}}
		public object Args{get{return _args;}} 
	}
	#endregion

	/// <summary>
	/// Управление состояния, привязка к элементам View
	/// </summary>
	public class BaseState:IState
	{
		public event StateChangedEventHandler StateChanged;
		//здесь хранится класс (объект элемент), через который можно переходить в другие состояния
		IView m_View=null;
		public object m_ActionArgs=null;

		//Конструктор класса BaseState
		public BaseState(IView view)
		{
			view.State=this;
			m_View=view;
		}
		//Метод, который вызывается из классов-наследников для того, чтобы вызвать событие
		protected void RaiseStateChangedEvent(string key)
		{
			//Проверяем, что как минимум один метод сделал подписку на данное событие
			if(StateChanged!=null)
				//Вызываем событие, передавая аргументы
				StateChanged(this,new StateChangedEventArgs(key));
		}
		protected void RaiseStateChangedEvent(string key,object args)
		{
			//Проверяем, что как минимум один метод сделал подписку на данное событие
			if(StateChanged!=null)
				//Вызываем событие, передавая аргументы
				StateChanged(this,new StateChangedEventArgs(key,args));
		}
		public IView View{get{return m_View;}}
		public object ActionArgs
		{
			get{return m_ActionArgs;}
			set{m_ActionArgs=value;}
		}
	}
}
