namespace GALRIRIX.Common.UI.Base
{
    /// <summary>
    /// Этот класс имеет поведение по умолчанию, окно никак не управляется
    /// </summary>
	public class BaseController:IController
	{
		private IView m_View=null;
		public BaseController(IView view)
		{
			m_View=view;
			m_View.Controller=this;
		}
		public IView View
		{
			get{return m_View;}
		}
		/// <summary>
		/// Выполняет комманду
		/// </summary>
		/// <param name="command">Комманда</param>
		public virtual void DoCommand(string command)
		{
			Alert.Warning(null,"Комманда "+command+" пока не реализована!");
		}
		public virtual bool EnabledCommand(string command)
		{
			return true;
		}
		public virtual bool CheckedCommand(string command)
		{
			return true;
		}
	}
}
