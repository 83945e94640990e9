using GALRIRIX.Common.UI.Base;

namespace GALRIRIX.Common.UI.Base
{
	/// <summary>
	/// Every view has a controller, which is the controller of the aplication.
	/// </summary>
	public interface IView
	{
		IController Controller{get;set;}
		IState State{get;set;}
	}
}
