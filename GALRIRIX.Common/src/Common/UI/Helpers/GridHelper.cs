/*
 * Turns a GridSettings description of columns into an Xceed grid and keeps the two in step.
 * SetUpGrid is the main path: it rebuilds the columns from the settings and binds the data source.
 * It then removes every grid column whose field name has no ColumnSettings, and applies
 * visibility, sorting and grouping through RefreshView. The Make*Column methods fill
 * ColumnSettings entries with preset formats and alignment. The *GroupGridInfo methods only change
 * group, sort and visibility fields in the settings, so RefreshView or SetGroupedGrid must run
 * afterwards for the grid to show them. All members are static and the private constructor blocks
 * instances.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using GALRIRIX.Common.USettings;
using GALRIRIX.Commons;
using Xceed.Grid;
using HorizontalAlignment = Xceed.Grid.HorizontalAlignment;

namespace GALRIRIX.Common.UI.Helpers
{
	/// <summary>
	/// Summary description for GridHelper.
	/// </summary>
	public sealed class GridHelper
	{
		private GridHelper()
		{
		}

		public static void SetUpGrid(GridControl grid, GridSettings gridSettings, object source)
		{
			// Order matters: columns first, then data, then the cleanup loop, and RefreshView last
			// so visibility, sort and group apply to the final column set.
			SetUpColumns(grid, gridSettings);
			RefreshData(grid, source);

			// The loop walks a copy because removing from grid.Columns while enumerating it would
			// invalidate the enumerator.
			ArrayList columnsArray = new ArrayList((ICollection)grid.Columns);

			foreach (Column column in columnsArray)
			{
                // With false the lookup can return null (callers here check for it), whereas
                // MakeColumn passes true and uses the result unchecked.
                ColumnSettings columnSettings = gridSettings.GetColumnSettings(column.FieldName, false);

                if (columnSettings == null)
				{
					grid.Columns.Remove(column);
				}
			}
			RefreshView(grid, gridSettings);
		}

		public static void RefreshData(GridControl grid, object source)
		{
			grid.DataSource = source;
		}

		public static void SetUpColumns(GridControl grid, GridSettings gridSettings)
		{
			// Clearing first means repeated calls don't stack duplicate columns.
			grid.Columns.Clear();

			foreach (ColumnSettings item in gridSettings.GetColumns())
			{
				grid.Columns.Add(MakeXceedColumn(item));

			}
		}

		public static void RefreshView(GridControl grid, GridSettings gridSettings)
		{
			SetVisibleGrid(grid, gridSettings);
            //
            // sorted before groups, for the first, the group creates the single
			// sorted item.
            //
            SetSortedGrid(grid, gridSettings);
			SetGroupedGrid(grid, gridSettings);
        }

        /// <summary>
        /// Replaces the grid's sort with the settings' sorted columns and their directions.
        /// </summary>
        public static void SetSortedGrid(GridControl grid, GridSettings gridSettings)
        {
            // BeginInit/EndInit bracket the clear and the AddRange so the grid treats them as one
            // update.
            grid.BeginInit();

            // ResetSortIndex is called before each pass over the settings in all three Set*Grid
            // methods.
            gridSettings.ResetSortIndex();
            grid.SortedColumns.Clear();

            // Both GetSortedColumns calls must return the same columns in the same order, since
            // one sizes the array and the other fills it; array order is the order handed to
            // SortedColumns.
            Column[] columnArray = new Column[gridSettings.GetSortedColumns().Count];

            int index = 0;

            foreach (ColumnSettings columnSettings in gridSettings.GetSortedColumns())
            {
                columnArray[index] = grid.Columns[columnSettings.Name];
                columnArray[index].SortDirection = columnSettings.SortDirection;
                index++;
            }

            grid.SortedColumns.AddRange(columnArray);

            grid.EndInit();
        }

		public static void SetVisibleGrid(GridControl grid, GridSettings gridSettings)
		{
            gridSettings.ResetSortIndex();
			// Name-to-settings table gives one lookup per grid column; Hashtable.Add throws if two
			// settings share a name.
			Hashtable columnTable = new Hashtable();

			foreach (ColumnSettings columnSettings in gridSettings.GetColumns())
			{
				columnTable.Add(columnSettings.Name, columnSettings);
			}

			ColumnSettings xceedSettings;

			foreach (Column column in grid.Columns)
			{
				xceedSettings = columnTable[column.FieldName] as ColumnSettings;
				if (xceedSettings != null)
				{
					column.Visible = xceedSettings.Visible;
					column.VisibleIndex = xceedSettings.VisibleIndex;
				}
				else
				{
					// Grid columns without settings are hidden here rather than removed, unlike in
					// SetUpGrid.
					column.Visible = false;
				}
			}
		}


		public static void SetGroupedGrid(GridControl grid, GridSettings gridSettings)
		{
			//
			// Group Management
			//

			gridSettings.ResetSortIndex();
			// Templates are rebuilt from scratch, so group nesting follows the order
			// GetGroupedColumns returns; UpdateGrouping then applies them.
			grid.GroupTemplates.Clear();


            ArrayList groupedColumns = gridSettings.GetGroupedColumns();

			foreach (ColumnSettings newGroupedColumn in groupedColumns)
			{
				AddXceedGroup(grid, newGroupedColumn);
			}

			grid.UpdateGrouping();
		}

		public static ColumnSettings MakeColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly)
		{
			return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, true);
		}

		/// <summary>
		/// Defaults below: no format, default alignment, no sort and sort index -1.
		/// </summary>
		public static ColumnSettings MakeColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible)
		{											   
			return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, visible, null, HorizontalAlignment.Default, SortDirection.None, -1);
		}

		public static ColumnSettings MakeMoneyColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly)
		{
			return MakeMoneyColumn(gridSettings, fieldName, title, width, isReadOnly, true);
		}

		public static ColumnSettings MakeMoneyColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible)
		{
			// Thousands separators and two decimals, right aligned: 1234.5 shows as 1,234.50 in a
			// culture using comma and point.
			return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, visible, "#,##0.00", HorizontalAlignment.Right, SortDirection.None, -1);
		}

        public static ColumnSettings MakeDebtColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly)
		{
			return MakeDebtColumn(gridSettings, fieldName, title, width, isReadOnly, true);
		}

        public static ColumnSettings MakeDebtColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible)
		{						
			// Three format sections: positives use #,##0.00, while negatives and zero each print a
			// single space, so -50 and 0 look blank and 12.5 shows 12.50.
			return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, visible, "#,##0.00; ; ", HorizontalAlignment.Right, SortDirection.None, -1);
		}

		public static ColumnSettings MakeDateColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly)
		{
			return MakeDateColumn(gridSettings, fieldName, title, width, isReadOnly, true);
		}

		public static ColumnSettings MakeDateColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible)
		{												
			// Day/month/year with zero-padded day and month; MakeXceedColumn attaches
			// DateFormatProvider only for this exact string.
			return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, visible, "dd/MM/yyyy", HorizontalAlignment.Left, SortDirection.None,-1);
		}

        public static ColumnSettings MakeDateColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible, SortDirection sdirection, int sortIndex)
        {
            return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, visible, "dd/MM/yyyy", HorizontalAlignment.Left, sdirection, sortIndex);
        }

        public static ColumnSettings MakeDateTimeColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible)
        {
            // Adds 24-hour time; MakeXceedColumn gives this pattern no special provider.
            return MakeColumn(gridSettings, fieldName, title, width, isReadOnly, visible, "dd/MM/yyyy HH:mm", HorizontalAlignment.Left, SortDirection.None, -1);
        }
        
		/// <summary>
		/// Gets or creates the settings entry, then always writes title, read-only, format and
		/// alignment; width, visibility, position and sort are written only when Loading is false,
		/// so while it is set those fields keep their current values.
		/// </summary>
		private static ColumnSettings MakeColumn(GridSettings gridSettings, string fieldName, string title, int width, bool isReadOnly, bool visible, string format, HorizontalAlignment alignment, SortDirection sdirection, int sortIndex)
		{
            ColumnSettings column = gridSettings.GetColumnSettings(fieldName, true);
			column.Title = title;
			column.ReadOnly = isReadOnly;
			if (!column.Loading)
			{
				column.Width = width;
				column.Visible = visible;
				// Position is the count GetVisibleColumns reports at this moment, so call order
				// decides display order.
				column.VisibleIndex = gridSettings.GetVisibleColumns().Count;
				column.SortDirection = sdirection;
				column.SortIndex = sortIndex;
			}
			column.FormatSpecifer = format; 
			column.Aligment = alignment;

			return column;

		}

		/// <summary>
		/// Clears every grouping and makes those columns visible again, hides the chosen column,
		/// then groups by it; the name must exist, since the false lookup is dereferenced directly.
		/// </summary>
		public static void SetGroupAndHideGridInfo(GridSettings gridSettings, string columnName)
		{
            UnsetGroupAndViewGridInfo(gridSettings);
			gridSettings.GetColumnSettings(columnName, false).Visible = false;
			AddGroupGridInfo(gridSettings, columnName);
		}

		/// <summary>
		/// Same as UnsetGroupGridInfo but also makes each formerly grouped column visible.
		/// </summary>
		public static void UnsetGroupAndViewGridInfo(GridSettings gridSettings)
		{
            foreach (ColumnSettings column in gridSettings.GetGroupedColumns())
            {
                // -1 marks not grouped and not sorted, matching MakeColumn's default sort index.
                column.GroupIndex = -1;
                column.SortDirection = SortDirection.None;
                column.SortIndex = -1;

                column.Visible = true;
            }
		}


        public static void SetGroupsGridInfo(GridSettings gridSettings, IList columnNames)
        {
            // A null list is ignored and leaves existing groups in place; an empty list clears all
            // groups.
            if (columnNames == null)
            {
                return;
            }

            UnsetGroupGridInfo(gridSettings);

            AddGroupGridInfo(gridSettings, columnNames);
        }

        public static void SetGroupGridInfo(GridSettings gridSettings, string columnName)
        {
            UnsetGroupGridInfo(gridSettings);

            AddGroupGridInfo(gridSettings, columnName);
        }

        public static void UnsetGroupGridInfo(GridSettings gridSettings)
        {
            foreach (ColumnSettings column in gridSettings.GetGroupedColumns())
            {
                column.GroupIndex = -1;
                column.SortDirection = SortDirection.None;
                column.SortIndex = -1;
            }
        }

        public static void AddGroupGridInfo(GridSettings gridSettings, IList columnNames)
        {
            // Each item is cast to string; groups are numbered in list order.
            foreach (string column in columnNames)
            {
                AddGroupGridInfo(gridSettings, column);
            }
        }

        public static void AddGroupGridInfo(GridSettings gridSettings, string columnName)
        {
            ColumnSettings newColumnSet = gridSettings.GetColumnSettings(columnName, false);

            if (newColumnSet != null)
            {
                // The new index is the number of columns GetGroupedColumns currently reports, so
                // groups added in sequence follow call order; unknown names are skipped.
                newColumnSet.GroupIndex = gridSettings.GetGroupedColumns().Count;
            }
        }

		/// <summary>
		/// Resets the grid's own style and applies a sheet with white data rows and the given font
		/// on data, column-manager and group-manager rows; grid lines, trimming and border are set
		/// after the sheet is applied.
		/// </summary>
		public static void SetXceedStyle(GridControl grid, Font font)
		{
			grid.ResetStyle();
			grid.ResetGridLineColor();

			StyleSheet styleSheet = new StyleSheet();

			styleSheet.DataRows.Add(new VisualGridElementStyle());
			styleSheet.DataRows[0].BackColor = Color.White;
			styleSheet.DataRows[0].Font = font;

			styleSheet.ColumnManagerRow.Font = font;
			styleSheet.GroupManagerRow.Font = font;
			styleSheet.Grid.Trimming = StringTrimming.EllipsisCharacter;
			grid.ApplyStyleSheet(styleSheet);

			grid.GridLineColor = Color.Gainsboro;
			grid.Trimming = StringTrimming.EllipsisCharacter;
			grid.BorderStyle = BorderStyle.None;
		}

		//
		// This functions is used until a better design is chosen. The problem is that the Xceed Grid
		// assings the background color depending on the theme color (it makes it lighter) but
		// that is not used in the disable mode, so the distinction between both modes is not 
		// possible using its own colors. I can assing this color when in enable and in disable
		// not use it, so a better solution is needed.
		//
		public static Color GetBackColorGrid(GroupManagerRow gmr)
		{
            Color backColor;

            try
            {
                // Sizes match the counts passed to GetCurrentThemeName; only the colour scheme
                // name is read.
                StringBuilder sbThemeFile = new StringBuilder(260);
                StringBuilder sbColorName = new StringBuilder(260);
                StringBuilder sbSizeName = new StringBuilder(260);

                WinAPI.GetCurrentThemeName(sbThemeFile, 260, sbColorName, 260, sbSizeName, 260);
             
                // IsInterned returns the interned instance or null; the case labels are literals
                // and thus interned, so a matching name hits its case and anything else, null
                // included, falls to default. Only Metallic and NormalColor get LightGray; any
                // exception, such as uxtheme.dll failing to load, keeps the row's own colour.
                switch (String.IsInterned(sbColorName.ToString())) {
                    case "HomeStead" :
                        return gmr.BackColor;
                    case "Metallic" :
                    case "NormalColor" :
                        backColor = Color.LightGray;
                        break;
                    default :
                        return gmr.BackColor;
                }
            }
            catch {
                return gmr.BackColor;
            }
            
            return backColor;
		}

        public static Column MakeXceedColumn(ColumnSettings column)
		{
            // Keyed by the settings name, the same field name the other methods look up.
            Column newColumn = new Xceed.Grid.DataBoundColumn(column.Name);

			newColumn.Title = column.Title;
			newColumn.Width = column.Width;
			newColumn.ReadOnly = column.ReadOnly;
			newColumn.Visible = column.Visible;
			if (column.FormatSpecifer != null) 
			{
				// Providers attach only for the exact strings dd/MM/yyyy and C; money, debt and
				// date-time patterns get just the specifier.
				if (column.FormatSpecifer == "dd/MM/yyyy")
				{
					newColumn.FormatProvider = DateFormatProvider.Instance;
				}
				if (column.FormatSpecifer == "C")
				{
					newColumn.FormatProvider = MoneyFormatProvider.Instance;
				}
				newColumn.FormatSpecifier = column.FormatSpecifer;
			}
			newColumn.HorizontalAlignment = column.Aligment;
			
			return newColumn;
		}

        public static void AddXceedGroup(GridControl grid, ColumnSettings column)
		{
			GroupManagerRow groupColumn = new GroupManagerRow();
			groupColumn.CanBeSelected = false;
			groupColumn.CanBeCurrent = false;
            // Header reads as column title and group value, e.g. "Status: Open".
            groupColumn.TitleFormat = "%ColumnTitle%: %GroupTitle%";
			groupColumn.BackColor = GetBackColorGrid(groupColumn);

			GroupMargin groupMargin = new GroupMargin();
			// The margin takes the same theme-based colour as the header row.
			groupMargin.BackColor = GetBackColorGrid(groupColumn);

            Group group = new Group(groupMargin);
            group.GroupBy = column.Name;
			group.HeaderRows.Add(groupColumn);

            if (column.Title != null)
			{
				group.GroupByRowTitle = column.Title;
			} 

			grid.GroupTemplates.Add(group);
		}

		/// <summary>
		/// Widens or narrows one visible column so the visible columns fill the grid width;
		/// ColumnNumber indexes visible columns only and must be below their count.
		/// </summary>
		public static void SetXceedColumnWidth(GridControl grid, int ColumnNumber, int Count)
		{
			int TotalWidth = 0;
			ArrayList ArrayColumnVisibles = new ArrayList();
			foreach (Column col in grid.Columns)
			{
				if (col.Visible == true) 
					ArrayColumnVisibles.Add(col);
			}
			if(ArrayColumnVisibles.Count==0)
				return;

			for (int i = 0; i < ArrayColumnVisibles.Count; i++)
			{
				TotalWidth += ((Column)ArrayColumnVisibles[i]).Width;
			}

			// Reserved space: vertical scrollbar width when one is shown, 20 pixels per group
			// template, plus the row selector pane when visible.
			int SBW1 = (grid.ScrollBars == GridScrollBars.Vertical || grid.ScrollBars == GridScrollBars.Both) ? SystemInformation.VerticalScrollBarWidth : 0;
			int SBW2 = grid.GroupTemplates.Count * 20;
			if(grid.RowSelectorPane.Visible)
				SBW2 += grid.RowSelectorPane.Width;
			// Example: grid 800, visible widths 100+200+150=450, scrollbar 17, one group (20), no
			// selector; for column 1, 200 + 800 − (450+20+17+1) = 512, and the new total 762 plus
			// 38 reserved is 800.
			int MinSpaceToAdd = ((Column)ArrayColumnVisibles[ColumnNumber]).Width + grid.Width - (TotalWidth + SBW2 + SBW1 + 1);

			// Only a positive result is applied; it can be below the current width when columns
			// overflow, which shrinks the column.
			if (MinSpaceToAdd > 0) ((Column)ArrayColumnVisibles[ColumnNumber]).Width = MinSpaceToAdd;
		}
	}
}
