namespace GALRIRIX.Common.UI.Base
{
	/// <summary>
	/// Summary description for Controller.
	/// </summary>
	/// 
	public enum ActionTypes {
		Empty,
		Default,
		Checked,
		ComboBox,
		Menu,
		TextBox
	}
	
	//
	// Controllers response to Actions in the UI.
	//
	public interface IController
	{
		
		IView View{get;}
		void DoCommand(string command);
		/// <returns> true if command is enabled at moment of fetching </returns>
		bool EnabledCommand(string command);
		bool CheckedCommand(string command);
	}
}
