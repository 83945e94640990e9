using System;
using System.Windows.Forms;
using System.Drawing;

namespace GALRIRIX.Commons.Grid
{
	/// <summary>
	/// Boolean column that cannot be edited
	/// and highlights the selected row across every columns
	/// </summary>
	public class FullRowSelectionBoolColumn : DataGridBoolColumn
	{
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			Abort(rowNum);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			try
			{
				// если мы - текущий ряд
				if(source.Position == rowNum)
				{
					// цвет выделенного ряда (backgroud)
					backBrush = DataGridColors.SELECTED_ROW_BACK_BRUSH;
                    // цвет выделенного ряда (foreground)
					foreBrush = DataGridColors.SELECTED_ROW_FORE_BRUSH;
				}
			}
			finally
			{
				// отформатировали - отошлем на просмотр базовому классу
				base.Paint (g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
			}
		}
	}
}
