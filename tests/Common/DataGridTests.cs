/*
 * Checks a standard DataGrid set up through table and column styles over a three-row DataTable.
 * The subject column raises an event for each cell it paints, letting handlers replace the text,
 * and another event asking whether a cell may be edited. A mouse press inside a cell selects the
 * whole row.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GALRIRIX.Commons.Grid;
using Xunit;

namespace Tests.Common
{
	[Collection("WinForms")]
	public class DataGridTests
	{
		[Fact]
		public void DataGridHelpersBuildColumnsThatAskHowToShowAndEditCells()
		{
			DataTable table = new DataTable("Letters");
			table.Columns.Add("Subject", typeof(string));
			table.Columns.Add("Sent", typeof(DateTime));
			table.Columns.Add("Done", typeof(bool));
			table.Rows.Add("Письмо в суд", new DateTime(2012, 3, 5), true);
			table.Rows.Add("Претензия", new DateTime(2012, 3, 1), false);
			table.Rows.Add("Запрос", new DateTime(2012, 2, 1), false);

			Form form = new Form();
			EnhancedDataGrid grid = new EnhancedDataGrid();
			grid.Dock = DockStyle.Fill;
			form.Controls.Add(grid);
			DataGridTableStyle style = DG.AddStyle(grid, "Letters");
			FullRowSelectionTextColumn subject = DG.AddTextColumn(style, "Тема", "Subject", 150, DG.Types.STRING);
			FullRowSelectionTextColumn sent = DG.AddTextColumn(style, "Отправлено", "Sent", 80, DG.Types.DATE);
			DG.AddBoolColumn(style, "Готово", "Done", 40, true, false);
			Assert.Equal("d", sent.Format);
			Assert.Equal(HorizontalAlignment.Center, sent.Alignment);
			Assert.Equal(3, style.GridColumnStyles.Count);

			ArrayList painted = new ArrayList();
			// Receives each painted cell's value; setting e.Text changes only the text painted for
			// row 1.
			subject.SetCellFormat += delegate(object sender, DataGridFormatCellEventArgs e)
			{
				painted.Add(e.CurrentCellValue);
				if (e.Row == 1) e.Text = "Важно: " + e.CurrentCellValue;
			};
			ArrayList edited = new ArrayList();
			subject.SetCellEditState += delegate(object sender, DataGridCellEditStateEventArgs e) { edited.Add(e.Row); };
			grid.DataSource = table;
			form.Show();
			try
			{
				// Forces a paint so the format handler runs.
				grid.Refresh();
				Assert.True(painted.Contains("Претензия"));
				Assert.True(painted.Contains("Запрос"));

				// щелчок по ячейке выделяет всю строку через ее заголовок
				Rectangle cell = grid.GetCellBounds(2, 0);
				// OnMouseDown is invoked by reflection at a point 5 pixels inside the cell's
				// top-left corner.
				typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0) });
				// Row selection may arrive through queued messages, so the loop pumps them for up
				// to 50 × 20 ms, about one second.
				for (int i = 0; i < 50 && !grid.IsSelected(2); i++)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				Assert.True(grid.IsSelected(2));
				Assert.Equal(2, grid.CurrentRowIndex);
				Assert.True(edited.Contains(2));
				// The click selects the row and asks about editing, but leaves the stored value
				// unchanged.
				Assert.Equal("Запрос", table.Rows[2]["Subject"]);
			}
			finally
			{
				form.Close();
			}
		}
	}
}
