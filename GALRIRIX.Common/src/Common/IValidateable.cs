using System;

namespace GALRIRIX.Common
{
	public interface IValidateable
	{
		void InitializeValidation(EventHandler handler);
		
		/// <summary>
		/// The control is responsible to show the errors in its controls. For example the DataGrid will show the errors in the cells.
		/// </summary>
		/// <param name="context"></param>
		void ValidateControls(ValidationContext context);
	}
}
