using System.Windows.Forms;

namespace GALRIRIX.Common.UI.Base
{
	//
	// State is a ui state of a view, a data state is a Find.
	//
	public interface IState
	{
		IView View{get;}
		object ActionArgs{get;set;}
	}
}
