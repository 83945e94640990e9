/*
 * Tests the Xceed grid helpers. Form and grid layout are saved to a uniquely named settings file
 * and read back into a fresh UserSettings. The grid is then rebuilt from the same column
 * definitions to check that width, visibility, grouping and sort order survive. A second test
 * wires QuickSearch to a shown grid and drives its protected event methods to check marking and
 * the current row in both search modes.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GALRIRIX.Common.UI.Helpers;
using GALRIRIX.Common.USettings;
using GALRIRIX.Commons.Grid;
using Xceed.Grid;
using Xunit;
using DataRow = Xceed.Grid.DataRow;

namespace Tests.Common
{
	[Collection("WinForms")]
	public class GridTests
	{
		/// <summary>
		/// Two rows share each sent date, so grouping by date gives two groups of two. Hidden gets
		/// no column definition.
		/// </summary>
		static DataTable Letters()
		{
			DataTable table = new DataTable("Letters");
			table.Columns.Add("Subject", typeof(string));
			table.Columns.Add("Sent", typeof(DateTime));
			table.Columns.Add("Cost", typeof(decimal));
			table.Columns.Add("Hidden", typeof(int));
			table.Rows.Add("Письмо в суд", new DateTime(2012, 3, 5), 1234.5m, 1);
			table.Rows.Add("Претензия", new DateTime(2012, 3, 1), 40m, 2);
			table.Rows.Add("Письмо в банк", new DateTime(2012, 3, 5), 300m, 3);
			table.Rows.Add("Запрос", new DateTime(2012, 3, 1), 75.25m, 4);
			return table;
		}

		// Колонки, как их задает программа при каждом запуске
		static GridSettings Columns(UserSettings settings)
		{
			// Running the Make helpers again on loaded settings must keep the saved width and
			// visibility, as the rebuilt grid in the first test checks.
			GridSettings grid = settings.GetGridSettings("Letters");
			GridHelper.MakeColumn(grid, "Subject", "Тема", 200, true);
			GridHelper.MakeDateColumn(grid, "Sent", "Отправлено", 90, true);
			GridHelper.MakeMoneyColumn(grid, "Cost", "Стоимость", 80, true);
			return grid;
		}

		static string[] Column(GridControl grid, string field)
		{
			// Returns the painted text of one field for every data row in display order, so
			// sorting and grouping show in the result.
			return Array.ConvertAll(grid.DataRows.ToArray(), r => r.Cells[field].GetTextToPaint());
		}

		static void Call(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		[Fact]
		public void SettingsFileKeepsFormAndGridLayoutBetweenStarts()
		{
			string file = "settings-" + Guid.NewGuid() + ".xml";
			// DefFileName is static, so it is reset to the default name in finally for the tests
			// that run afterwards.
			UserSettings.DefFileName = file;
			try
			{
				UserSettings settings = new UserSettings();
				FormSettings form = settings.GetFormSettings("Main");
				form.Width = 640;
				form.WindowState = FormWindowState.Maximized;
				GridSettings gridSettings = Columns(settings);
				GridControl grid = new GridControl();
				GridHelper.SetUpGrid(grid, gridSettings, Letters());
				Assert.Equal(new[] { "Тема", "Отправлено", "Стоимость" }, new[] { grid.Columns[0].Title, grid.Columns[1].Title, grid.Columns[2].Title });
				Assert.Equal(new[] { "05.03.2012", "01.03.2012", "05.03.2012", "01.03.2012" }, Column(grid, "Sent"));
				// Money shows two decimals after a comma and groups thousands with the current
				// culture's separator.
				Assert.Equal("1" + System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator + "234,50", Column(grid, "Cost")[0]);

				// пользователь расширил тему, скрыл стоимость, отсортировал по теме по убыванию и сгруппировал по дате
				grid.Columns["Subject"].Width = 300;
				grid.Columns["Cost"].Visible = false;
				grid.Columns["Subject"].SortDirection = SortDirection.Descending;
				grid.SortedColumns.Add(grid.Columns["Subject"]);
				// Save(grid) records the live column layout. Grouping is set on the settings
				// directly, and settings.Save then writes the file.
				gridSettings.Save(grid);
				GridHelper.SetGroupGridInfo(gridSettings, "Sent");
				settings.Save();

				UserSettings again = new UserSettings();
				Assert.Equal(640, again.GetFormSettings("Main").Width);
				Assert.Equal(FormWindowState.Maximized, again.GetFormSettings("Main").WindowState);
				grid = new GridControl();
				GridHelper.SetUpGrid(grid, Columns(again), Letters());
				Assert.Equal(300, grid.Columns["Subject"].Width);
				Assert.False(grid.Columns["Cost"].Visible);
				Assert.Equal("Sent", grid.GroupTemplates[0].GroupBy);
				// The earlier-date group comes first and subjects run in descending order inside
				// each group. So both 'Письмо' rows fall in the later group, with 'суд' before
				// 'банк'.
				Assert.Equal(new[] { "Претензия", "Запрос", "Письмо в суд", "Письмо в банк" }, Column(grid, "Subject"));
			}
			finally
			{
				File.Delete(file);
				UserSettings.DefFileName = "settings.xml";
			}
		}

		[Fact]
		public void QuickSearchMarksAndSelectsMatchingRows()
		{
			Form form = new Form();
			GridControl grid = new GridControl();
			grid.Dock = DockStyle.Fill;
			form.Controls.Add(grid);
			form.Show();
			try
			{
				QuickSearch search = new QuickSearch();
				// Initialize attaches the search before any columns or rows exist.
				search.Initialize(grid);
				GridSettings settings = new GridSettings("Letters", true);
				GridHelper.MakeColumn(settings, "Subject", "Тема", 200, true);
				GridHelper.MakeColumn(settings, "Cost", "Стоимость", 80, true);
				GridHelper.SetUpGrid(grid, settings, Letters());
				GridHelper.SetXceedStyle(grid, new Font("Tahoma", 9f));
				Assert.Equal(Color.White, grid.BackColor);
				// первая колонка растягивается на все свободное место
				GridHelper.SetXceedColumnWidth(grid, 0, 0);
				Assert.Equal(grid.Width - grid.RowSelectorPane.Width - 1, grid.Columns["Subject"].Width + grid.Columns["Cost"].Width);

				Rectangle cell = grid.DataRows[1].Cells["Subject"].Bounds;
				Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0));
				Call(grid, "OnKeyDown", new KeyEventArgs(Keys.G));
				// G is the key that types 'п' on the Russian layout. With a cell clicked, the
				// key-down and key-press together open the search box over the Subject header.
				Call(grid, "OnKeyPress", new KeyPressEventArgs('п'));
				TextBox box = (TextBox)grid.Controls["TextBoxSearch"];
				Assert.True(box.Visible);
				Assert.Equal(grid.FixedHeaderRows[0].Cells["Subject"].Bounds.Location, box.Location);
				// Prefix mode ignores case. The current row jumps to the first row starting with
				// the text, and the other match turns bold.
				box.Text = "письмо";
				Assert.Same(grid.DataRows[0], grid.CurrentRow);
				Assert.True(grid.DataRows[2].Font.Bold);
				Assert.False(grid.DataRows[1].Font.Bold);

				// переключение на поиск по вхождению
				Call(grid.Controls["TypeImage"], "OnClick", EventArgs.Empty);
				Assert.Equal(QuickSearch.TypeSearchEnum.IndexOf, search.TypeSearch);
				// Only row 2 contains 'банк', so it becomes current and row 0 loses its bold.
				box.Text = "банк";
				Assert.Same(grid.DataRows[2], grid.CurrentRow);
				Assert.False(grid.DataRows[0].Font.Bold);

				Call(box, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				Assert.False(box.Visible);
			}
			finally
			{
				form.Close();
			}
		}
	}
}
