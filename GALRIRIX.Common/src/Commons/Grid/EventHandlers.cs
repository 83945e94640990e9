/*
 * Declares delegate types for grid cell events: formatting, value commit, value changing, value
 * changed and edit state; each takes a sender plus its own event-args class.
 */
namespace GALRIRIX.Commons.Grid
{
	/// <summary>
	/// Summary description for EventHandlers.
	/// </summary>
	public delegate void FormatCellEventHandler(object sender, DataGridFormatCellEventArgs e);
	public delegate void CellValueCommitEventHandler(object sender, DataGridCellValueCommitEventArgs e);
	public delegate void CellValueChangingEventHandler(object sender, DataGridCellValueChangingEventArgs e);
	public delegate void CellEditStateEventHandler(object sender, DataGridCellEditStateEventArgs e);
	public delegate void CellValueChangedEventHandler(object sender, DataGridCellEventArgs e);
}
