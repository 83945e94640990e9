/*
 * A Windows Forms view of one element: Parent and Dock place it, Bind loads the element, and
 * ApplyChanges writes edits back.
 */
using System.Windows.Forms;

namespace GALRIRIX.ReportLib
{
	public interface IElementWidget
	{
		Control Parent { get; set; }
		
		DockStyle Dock {get; set;}

		/// <summary>
		/// связывает данные с визуалкой
		/// </summary>
		/// <param name="elem"></param>
		void Bind(IElement elem);

		/// <summary>
		/// применяет изменения к данным через интерфейсы
		/// </summary>
		/// <param name="context"></param>
		void ApplyChanges(object context);

	}


}
