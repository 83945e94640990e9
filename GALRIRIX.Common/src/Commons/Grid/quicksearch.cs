/*
 * Adds type-to-search to an Xceed grid: a key press in the grid opens a text box over the search
 * column's header, and each change of its text marks matching data rows in bold and makes the
 * first match current and selected. Initialize must be called with the grid before use, since it
 * hooks the grid events and places the text box and a mode icon on the grid. The handlers share
 * m_CurrentColumn, the found-row list and the m_CanSearch flag. Clicking the icon cycles the match
 * mode, and many events, such as column resizing, header clicks or loss of focus, route through
 * one cancel handler that hides the box.
 */
using System;
using Xceed.Grid;
using System.Windows.Forms;

namespace GALRIRIX.Commons.Grid
{
    public class QuickSearch
    {
        // Основные ссылки
        private TextBox m_TextBoxSearch = null;	// Окно ввода текста
        private PictureBox m_ImageType = null;	// Окно показывающее тип поиска
        private GridControl m_GridControl = null;	// Ссылка на грид, в котором осуществляется поиск
        private Xceed.Grid.Column m_CurrentColumn = null;	// Столбец по которому осуществляется поиск
        /// <summary>
        /// BeginSearch and Search fill this list, and ClearSearchResult relies on it to restore the
        /// regular font before each new search.
        /// </summary>
        private System.Collections.ArrayList m_FoundRows = new System.Collections.ArrayList();	// Массив строк, содержащих элементы, удовлетворяющие параметрам поиска
        private bool m_CanSearch = false;	// True - если можно осуществлять поиск. Иначе - false.
        private ColumnManagerRow m_ColumnManager = null;	// Ссылка на фиксированную строку с заглавием столбцов (ColumnManager)
        /// <summary>
        /// A single delegate instance is kept so that the same handler can be removed and re-added
        /// on header cells and columns without adding duplicate subscriptions.
        /// </summary>
        private EventHandler m_CancelSearch = null;	// отменяем поиск
        private ToolTip m_ToolTip = new ToolTip();

        public QuickSearch()
        {
            // Создаем объекты
            m_TextBoxSearch = new TextBox();
            m_TextBoxSearch.Name = "TextBoxSearch";
            m_TextBoxSearch.KeyDown += new KeyEventHandler(this.TextBoxKeyDown);
            // Every text change re-runs Search, and losing focus cancels the search.
            m_TextBoxSearch.TextChanged += new EventHandler(this.TextBoxChanged);
            m_TextBoxSearch.LostFocus += new EventHandler(this.TextBoxLostFocus);
            m_TextBoxSearch.Visible = false;
            // AutoSize is off so that BeginSearch can give the box the exact size of the header
            // cell.
            m_TextBoxSearch.AutoSize = false;
            m_ImageType = new PictureBox();
            m_ImageType.Name = "TypeImage";
            m_ImageType.Visible = false;
            // The initial icon and tooltip match the default TypeSearch value, StartsWith.
            m_ImageType.Image = GALRIRIX.Common.UI.Grids.Icons.BaseIconList.LoadImage(GALRIRIX.Common.UI.Grids.Icons.BaseIconList.StartsWith);
            m_ImageType.Click += new EventHandler(m_ImageType_Click);
            m_ImageType.SizeMode = PictureBoxSizeMode.StretchImage;
            m_ImageType.BorderStyle = BorderStyle.FixedSingle;
            m_ToolTip.SetToolTip(m_ImageType, "Значение начинается на ");
            m_ToolTip.Active = true;
            m_CancelSearch = new EventHandler(this.EventCancelSearch);
        }

        /// <summary>
        /// Инициализирует объект
        /// </summary>
        /// <param name="grid">грид, в котором осуществяется поиск</param>
        public void Initialize(GridControl grid)
        {
            // Пользующаяся объектом программа устанавливает грид
            m_GridControl = grid;

            // Устанавливем обработчики событий
            m_GridControl.KeyDown += new KeyEventHandler(this.GridControlKeyDown);
            // KeyDown decides whether searching is allowed, and the following KeyPress opens the
            // box with the typed character.
            m_GridControl.KeyPress += new KeyPressEventHandler(this.GridControlKeyPress);
            // Cells of every added row get click handlers, and a cell click is what chooses the
            // search column.
            m_GridControl.AddingDataRow += new AddingDataRowEventHandler(this.GridControlAddingDataRow);
            // A change of the first visible column shifts the header positions, so it ends the
            // search.
            m_GridControl.FirstVisibleColumnChanged += m_CancelSearch;

            // Добавляем элементы на грид
            m_GridControl.Controls.Add(m_TextBoxSearch);
            m_GridControl.Controls.Add(m_ImageType);
        }


        private void BeginSearch(string searchText)
        {
            // Nothing happens on a group header row or before a column has been chosen.
            // m_CurrentColumn is set only by a cell click or by moving between columns, so typing
            // before the first cell click opens no box.
            if (m_GridControl.CurrentRow is GroupManagerRow || m_CurrentColumn == null)
                return;
            
            // Если ColumnManagerRow существует
            m_ColumnManager = m_GridControl.FixedHeaderRows[0] as ColumnManagerRow;

            // Only the first fixed header row is used, and only if it is a ColumnManagerRow;
            // otherwise no box is shown and no search runs.
            if (m_ColumnManager != null)
            {
                foreach (ColumnManagerCell cell in m_ColumnManager.Cells)
                {
                    cell.Click -= m_CancelSearch;	// обработчик вешается один раз
                    cell.Click += m_CancelSearch;
                    cell.VisibleChanged -= m_CancelSearch;
                    cell.VisibleChanged += m_CancelSearch;
                }
            }

            if (m_ColumnManager != null)
            {
                // The header cell of the search column is found by field name and gives the box
                // its position and size.
                ColumnManagerCell manager = (ColumnManagerCell)m_ColumnManager.Cells[m_CurrentColumn.FieldName];

                m_TextBoxSearch.Size = manager.Bounds.Size;
                m_TextBoxSearch.Location = manager.Bounds.Location;
                m_TextBoxSearch.Text = "";
                m_TextBoxSearch.Visible = true;
                m_TextBoxSearch.Focus();
                // Assigning the text raises TextChanged and so runs Search. The caret goes to the
                // end so that further typing appends.
                m_TextBoxSearch.Text = searchText;
                m_TextBoxSearch.SelectionStart = searchText.Length;
                m_TextBoxSearch.SelectionLength = 0;
                // The box is narrowed by its own height to free a square for the mode icon. For
                // example, a 120 by 20 header cell leaves a 100-pixel box with a 20 by 20 icon at
                // its right.
                m_TextBoxSearch.Width = m_TextBoxSearch.Width - m_TextBoxSearch.Height;

                m_ImageType.Size = new System.Drawing.Size(m_TextBoxSearch.Height, m_TextBoxSearch.Height);


                m_ImageType.Location = m_TextBoxSearch.Location;
                m_ImageType.Left = m_TextBoxSearch.Location.X + m_TextBoxSearch.Width;
                m_ImageType.Visible = true;

                // Вешаем обработчики событий
                foreach (Column c in m_GridControl.Columns)
                {
                    c.WidthChanged -= m_CancelSearch;
                    c.WidthChanged += m_CancelSearch;
                    c.VisibleIndexChanged -= m_CancelSearch;
                    c.VisibleIndexChanged += m_CancelSearch;
                }

                // This explicit call still searches when the text did not change, as after a mode
                // switch or a column change, when TextChanged does not fire.
                Search();   // И осуществляем поиск
            }
        }


        public enum TypeSearchEnum { StartsWith, IndexOf, EndsWith };

        /// <summary>
        /// The current match mode, cycled by clicking the icon.
        /// </summary>
        public TypeSearchEnum TypeSearch = TypeSearchEnum.StartsWith;


        private void Search()   // Осуществить быстрый поиск
        {
            ClearSearchResult();    // Очищаем результаты предыдущего поиска

            // Whitespace-only text leaves no rows marked, but any other text is matched untrimmed,
            // spaces included.
            if (m_TextBoxSearch.Text.Trim() == string.Empty)
                return;

            foreach (DataRow r in m_GridControl.DataRows)
            {
                // Matching upper-cases both sides to ignore case and compares the cell's displayed
                // text, not its raw value.
                string gridvalue = r.Cells[m_CurrentColumn.FieldName].GetTextToPaint().ToUpper();
                switch (TypeSearch)
                {
                    case TypeSearchEnum.StartsWith:
                        if (gridvalue.StartsWith(m_TextBoxSearch.Text.ToUpper()))
                        {
                            r.Font = new System.Drawing.Font(r.Font, System.Drawing.FontStyle.Bold); // Жирным выделяем найденные элементы
                            m_FoundRows.Add(r);
                        }
                        break;
                    case TypeSearchEnum.EndsWith:
                        if (gridvalue.EndsWith(m_TextBoxSearch.Text.ToUpper()))
                        {
                            r.Font = new System.Drawing.Font(r.Font, System.Drawing.FontStyle.Bold); // Жирным выделяем найденные элементы
                            m_FoundRows.Add(r);
                        }
                        break;
                    case TypeSearchEnum.IndexOf:
                        if (gridvalue.IndexOf(m_TextBoxSearch.Text.ToUpper()) != -1)
                        {
                            r.Font = new System.Drawing.Font(r.Font, System.Drawing.FontStyle.Bold); // Жирным выделяем найденные элементы
                            m_FoundRows.Add(r);
                        }
                        break;
                }
            }
            SetCurrentRow();
        }


        private void ClearSearchResult()
        {
            foreach (DataRow r in m_FoundRows)
            {
                r.Font = new System.Drawing.Font(r.Font, System.Drawing.FontStyle.Regular);  // Возвращаем обычный шрифт всем ранее найденные ячейки
            }
            m_FoundRows.Clear();    // Очищаем массив
        }

        private void SetCurrentRow()
        {
            // With no match, the current row and selection are left unchanged.
            if (m_FoundRows.Count != 0)
            {
                // Если в результате поиска найден хотя бы санн элемент - устанавливаем его выделенным
                m_GridControl.CurrentRow = m_FoundRows[0] as DataRow;
                m_GridControl.SelectedRows.Clear();
                m_GridControl.SelectedRows.Add(m_GridControl.CurrentRow);
                m_GridControl.CurrentRow.BringIntoView();
            }
        }


        private void ChangeCurrentColumn(int delta)
        {
            // Moves by delta through the grid's column collection, skipping hidden columns; if an
            // edge is reached first, the search column stays as it was. For example, from index 2
            // with delta +1 and column 3 hidden, column 4 is chosen if it exists.
            int newIndex = m_CurrentColumn.Index;
            newIndex += delta;
            if (m_CurrentColumn.GridControl.Columns.Count - 1 < newIndex || newIndex < 0)
                return;

            while (!m_CurrentColumn.GridControl.Columns[newIndex].Visible)  // Пока текущий столбей невиден - ищем новый видный столбец
            {
                newIndex += delta;
                if (m_CurrentColumn.GridControl.Columns.Count - 1 < newIndex || newIndex < 0)
                    return;
            }
            m_CurrentColumn = m_CurrentColumn.GridControl.Columns[newIndex];
            // The search restarts on the new column with the text already typed.
            BeginSearch(m_TextBoxSearch.Text);
        }


        private void GridControlKeyPress(object sender, KeyPressEventArgs e)
        {
            if (m_CanSearch)
                BeginSearch(e.KeyChar.ToString());
        }

        private void GridControlKeyDown(object sender, KeyEventArgs e)
        {
            // A Ctrl or Alt combination stops the next key press from opening a search.
            if (e.Control || e.Alt)
            {
                m_CanSearch = false;
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Tab:		// Завершаем поиск
                case Keys.Enter:
                case Keys.Escape:
                case Keys.Up:
                case Keys.Down:
                    // Navigation and confirm keys end the search; any other key allows the
                    // following KeyPress to start one.
                    m_CancelSearch(null, null);
                    break;
                default:
                    m_CanSearch = true;
                    break;
            }
        }

        private void GridControlAddingDataRow(object sender, AddingDataRowEventArgs e)
        {
            foreach (DataCell c in e.DataRow.Cells)
            {
                c.Click += new EventHandler(this.Cell_Click);
            }
        }

        private void Cell_Click(object sender, EventArgs e)
        {
            m_CancelSearch(null, null);	// Если пользователь кликнул по ячейке - завершаем поиск

            // The search is cancelled first, so a click always closes an open box; a click in a
            // bool column leaves the search column unchanged.
            if ((sender as Cell).ParentColumn.DataType == typeof(bool))
                return; // Если мы кликнули по чекбоксу - то не устанавливаем текущий столбец

            m_GridControl.CurrentColumn = (sender as Cell).ParentColumn;	// Иначе - данный столбец становится текущим
            m_CurrentColumn = (sender as Cell).ParentColumn;
        }

        private void EventCancelSearch(object sender, EventArgs e)
        {
            // Clearing m_CanSearch stops a later KeyPress from reopening the box until another
            // ordinary KeyDown arrives, and focus goes back to the grid.
            this.m_CanSearch = false;
            m_TextBoxSearch.Visible = false;
            m_ImageType.Visible = false;
            m_GridControl.Focus();
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:	// Данные комбинации клавиш завершают поиск
                case Keys.Escape:
                case Keys.Up:
                case Keys.Down:
                    m_CancelSearch(null, null);
                    break;
            }

            // With Ctrl held, Left and Right move the search to the neighbouring visible column.
            // Ctrl+Up does nothing more, since Up has already ended the search above.
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Left:	// Переход к другому столбцу грида
                        ChangeCurrentColumn(-1);
                        break;
                    case Keys.Right:
                        {
                            ChangeCurrentColumn(1);
                            break;
                        }
                    case Keys.Up:

                        break;
                }
            }
        }

        private void TextBoxChanged(object sender, EventArgs e)
        {
            Search();
        }

        private void TextBoxLostFocus(object sender, EventArgs e)
        {
            m_CancelSearch(null, null);
        }

        private void m_ImageType_Click(object sender, EventArgs e)
        {
            // Each click moves the mode from StartsWith to IndexOf, to EndsWith, and back to
            // StartsWith. It updates the icon and tooltip and re-runs the search with the current
            // text.
            switch (TypeSearch)
            {
                case TypeSearchEnum.StartsWith:
                    m_ImageType.Image = GALRIRIX.Common.UI.Grids.Icons.BaseIconList.LoadImage(GALRIRIX.Common.UI.Grids.Icons.BaseIconList.IndexOf);
                    m_ToolTip.SetToolTip(m_ImageType, "Значение содержит");
                    TypeSearch = TypeSearchEnum.IndexOf;
                    BeginSearch(m_TextBoxSearch.Text);
                    break;
                case TypeSearchEnum.IndexOf:
                     m_ImageType.Image = GALRIRIX.Common.UI.Grids.Icons.BaseIconList.LoadImage(GALRIRIX.Common.UI.Grids.Icons.BaseIconList.EndsWith);
                     m_ToolTip.SetToolTip(m_ImageType, "Значение заканчивается на ");
                     TypeSearch = TypeSearchEnum.EndsWith;
                     BeginSearch(m_TextBoxSearch.Text);
                    break;
                case TypeSearchEnum.EndsWith:
                     m_ImageType.Image = GALRIRIX.Common.UI.Grids.Icons.BaseIconList.LoadImage(GALRIRIX.Common.UI.Grids.Icons.BaseIconList.StartsWith);
                     m_ToolTip.SetToolTip(m_ImageType, "Значение начинается на ");
                     TypeSearch = TypeSearchEnum.StartsWith;
                     BeginSearch(m_TextBoxSearch.Text);
                     break;
            }
        }
    }
}
