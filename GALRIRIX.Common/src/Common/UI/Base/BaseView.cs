/*
 * A minimal view that holds a controller and a state in public properties backed by protected
 * fields; both are null until assigned.
 */
namespace GALRIRIX.Common.UI.Base {
	public class BaseView : IView {
		#region IView Members

		public IController Controller {
			get { return p_Controller; }
			set { p_Controller = value; }
		}
		//Адрес контроллера представления
		protected IController p_Controller = null;


		public IState State {
			get { return p_State; }
			set { p_State = value; }
		}
		//Адрес модели представления
		protected IState p_State = null;

		#endregion
	}
}
