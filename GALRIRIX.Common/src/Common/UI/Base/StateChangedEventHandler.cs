namespace GALRIRIX.Common.UI.Base
{
	/// <summary>
	/// Inform about changes to views.
	/// </summary>
	public delegate void StateChangedEventHandler (object sender, StateChangedEventArgs e);
}
