/*
 * Stand-in for the Xceed grid (Xceed.Grid), which is not served: a plain grid built on Windows
 * Forms with only the members that GALRIRIX.Common calls. It binds a list or table, keeps its
 * columns, sorted columns and group templates, orders the data rows by the group and sort columns,
 * lays out and draws the column headers and rows, and raises a cell's Click when it is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid
{
	public enum SortDirection { None, Ascending, Descending }

	public enum HorizontalAlignment { Default, Left, Center, Right }

	public enum GridScrollBars { None, Horizontal, Vertical, Both }

	public delegate void AddingDataRowEventHandler(object sender, AddingDataRowEventArgs e);

	public class AddingDataRowEventArgs : EventArgs
	{
		public AddingDataRowEventArgs(DataRow dataRow) { DataRow = dataRow; }
		public DataRow DataRow { get; private set; }
	}

	public class VisualGridElementStyle
	{
		public Color BackColor { get; set; }
		public Font Font { get; set; }
		public StringTrimming Trimming { get; set; }
	}

	public class StyleSheet
	{
		public List<VisualGridElementStyle> DataRows { get; } = new List<VisualGridElementStyle>();
		public VisualGridElementStyle ColumnManagerRow { get; } = new VisualGridElementStyle();
		public VisualGridElementStyle GroupManagerRow { get; } = new VisualGridElementStyle();
		public VisualGridElementStyle Grid { get; } = new VisualGridElementStyle();
	}

	public class Column
	{
		internal GridControl grid;
		private int width = 80;
		private int visibleIndex;
		private bool visible = true;

		protected Column(string fieldName) { FieldName = fieldName; Title = fieldName; }

		public string FieldName { get; private set; }
		public string Title { get; set; }
		/// <summary>
		/// This stub has no cell editing, so ReadOnly changes nothing. In Xceed's grid it decides
		/// whether the column's cells can be edited.
		/// </summary>
		public bool ReadOnly { get; set; }
		public IFormatProvider FormatProvider { get; set; }
		public string FormatSpecifier { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public SortDirection SortDirection { get; set; }
		public GridControl GridControl { get { return grid; } }
		public int Index { get { return grid == null ? -1 : grid.Columns.IndexOf(this); } }
		public int SortIndex { get { return grid == null ? -1 : grid.SortedColumns.IndexOf(this); } }

		/// <summary>The type of the bound field, object while nothing is bound.</summary>
		public Type DataType
		{
			get
			{
				PropertyDescriptor field = grid == null ? null : grid.FindField(FieldName);
				return field == null ? typeof(object) : field.PropertyType;
			}
		}

		public event EventHandler WidthChanged;
		public event EventHandler VisibleIndexChanged;

		public int Width
		{
			get { return width; }
			set { width = value; Changed(WidthChanged); }
		}

		public int VisibleIndex
		{
			get { return visibleIndex; }
			set { visibleIndex = value; Changed(VisibleIndexChanged); }
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				if (grid != null)
					foreach (Row row in grid.FixedHeaderRows)
						if (row is ColumnManagerRow)
							((ColumnManagerRow)row).Cells[FieldName].RaiseVisibleChanged();
				Changed(null);
			}
		}

		private void Changed(EventHandler handler)
		{
			if (handler != null) handler(this, EventArgs.Empty);
			if (grid != null) grid.Invalidate();
		}
	}

	public class DataBoundColumn : Column
	{
		public DataBoundColumn(string fieldName) : base(fieldName) {}
	}

	public class ColumnList : Collection<Column>
	{
		private readonly GridControl grid;

		internal ColumnList(GridControl grid) { this.grid = grid; }

		public Column this[string fieldName]
		{
			get
			{
				foreach (Column column in this)
					if (column.FieldName == fieldName) return column;
				return null;
			}
		}

		protected override void InsertItem(int index, Column item)
		{
			item.grid = grid;
			base.InsertItem(index, item);
			grid.Invalidate();
		}

		protected override void RemoveItem(int index)
		{
			this[index].grid = null;
			grid.SortedColumns.Remove(this[index]);
			base.RemoveItem(index);
			grid.Invalidate();
		}

		protected override void ClearItems()
		{
			foreach (Column column in this) column.grid = null;
			grid.SortedColumns.Clear();
			base.ClearItems();
			grid.Invalidate();
		}
	}

	public class Cell
	{
		internal Cell(Row parentRow, Column parentColumn) { ParentRow = parentRow; ParentColumn = parentColumn; }

		public Row ParentRow { get; private set; }
		public Column ParentColumn { get; private set; }
		public Rectangle Bounds { get { return ParentColumn.grid == null ? Rectangle.Empty : ParentColumn.grid.GetCellBounds(ParentRow, ParentColumn); } }
		public event EventHandler Click;
		public event EventHandler VisibleChanged;

		public virtual object Value { get { return ParentColumn.Title; } }

		/// <summary>The value as the column formats it: its format specifier through its format provider.</summary>
		public string GetTextToPaint()
		{
			object value = Value;
			if (value == null || value == DBNull.Value) return string.Empty;
			string spec = ParentColumn.FormatSpecifier;
			return string.Format(ParentColumn.FormatProvider, string.IsNullOrEmpty(spec) ? "{0}" : "{0:" + spec + "}", value);
		}

		internal void RaiseClick() { if (Click != null) Click(this, EventArgs.Empty); }
		internal void RaiseVisibleChanged() { if (VisibleChanged != null) VisibleChanged(this, EventArgs.Empty); }
	}

	public class DataCell : Cell
	{
		internal DataCell(DataRow row, Column column) : base(row, column) {}
		public override object Value { get { return ((DataRow)ParentRow).GetValue(ParentColumn); } }
	}

	public class ColumnManagerCell : Cell
	{
		internal ColumnManagerCell(Row row, Column column) : base(row, column) {}
	}

	public class CellList : List<Cell>
	{
		public Cell this[string fieldName]
		{
			get { return Find(delegate(Cell c) { return c.ParentColumn.FieldName == fieldName; }); }
		}
	}

	public class Row
	{
		internal GridControl grid;
		private readonly CellList cells = new CellList();

		/// <summary>
		/// BackColor, CanBeSelected and CanBeCurrent are stored but never read: painting ignores
		/// the row color and a click selects any data row. In Xceed's grid they color the row and
		/// decide whether it can be selected or made current.
		/// </summary>
		public Color BackColor { get; set; }
		public bool CanBeSelected { get; set; }
		public bool CanBeCurrent { get; set; }

		/// <summary>One cell a column of the grid, made when the column is first met.</summary>
		public CellList Cells
		{
			get
			{
				if (grid != null)
				{
					foreach (Column column in grid.Columns)
						if (cells.Find(delegate(Cell c) { return c.ParentColumn == column; }) == null)
							cells.Add(CreateCell(column));
				}
				return cells;
			}
		}

		protected virtual Cell CreateCell(Column column) { return new Cell(this, column); }

		public void BringIntoView() { if (grid != null) grid.BringIntoView(this); }
	}

	public class ColumnManagerRow : Row
	{
		protected override Cell CreateCell(Column column) { return new ColumnManagerCell(this, column); }
	}

	public class GroupManagerRow : Row
	{
		public string TitleFormat { get; set; }
	}

	public class DataRow : Row
	{
		private readonly object item;
		internal readonly int sourceIndex;
		private Font font;

		internal DataRow(GridControl grid, object item, int sourceIndex)
		{
			this.grid = grid;
			this.item = item;
			this.sourceIndex = sourceIndex;
		}

		public Font Font
		{
			get { return font ?? grid.Font; }
			set { font = value; grid.Invalidate(); }
		}

		internal object GetValue(Column column)
		{
			PropertyDescriptor field = grid.FindField(column.FieldName);
			return field == null ? null : field.GetValue(item);
		}

		protected override Cell CreateCell(Column column) { return new DataCell(this, column); }
	}

	public class GroupMargin
	{
		public Color BackColor { get; set; }
	}

	/// <summary>
	/// Group templates here only take part in ordering the rows in SortRows. No group header rows,
	/// margins or TitleFormat titles are drawn, while Xceed's grid shows a group row for each
	/// group.
	/// </summary>
	public class Group
	{
		public Group(GroupMargin margin) { Margin = margin; }
		internal GroupMargin Margin { get; private set; }
		public string GroupBy { get; set; }
		public string GroupByRowTitle { get; set; }
		public List<Row> HeaderRows { get; } = new List<Row>();
	}

	public class RowSelectorPane
	{
		public bool Visible { get; set; } = true;
		public int Width { get; set; } = 20;
	}

	public class GridControl : Control, ISupportInitialize
	{
		private const int RowHeight = 18;
		private object dataSource;
		private PropertyDescriptorCollection fields;
		private int firstRow;
		private Row currentRow;
		private Font headerFont;

		public GridControl()
		{
			Columns = new ColumnList(this);
			FixedHeaderRows.Add(new ColumnManagerRow { grid = this });
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Selectable, true);
			ResetStyle();
			ResetGridLineColor();
		}

		public ColumnList Columns { get; private set; }
		public List<Column> SortedColumns { get; } = new List<Column>();
		public List<Group> GroupTemplates { get; } = new List<Group>();
		public List<Row> FixedHeaderRows { get; } = new List<Row>();
		public List<DataRow> DataRows { get; } = new List<DataRow>();
		public List<Row> SelectedRows { get; } = new List<Row>();
		/// <summary>
		/// The pane only shifts the cells right by its Width when Visible is true; nothing is
		/// painted in it, unlike Xceed's grid, which draws row selectors there.
		/// </summary>
		public RowSelectorPane RowSelectorPane { get; } = new RowSelectorPane();
		/// <summary>
		/// ScrollBars is stored but never read, so no scroll bars appear, unlike Xceed's grid,
		/// which shows the bars it names. Rows move only when BringIntoView changes firstRow.
		/// </summary>
		public GridScrollBars ScrollBars { get; set; }
		public Color GridLineColor { get; set; }
		public StringTrimming Trimming { get; set; }
		public BorderStyle BorderStyle { get; set; }
		public Column CurrentColumn { get; set; }

		public Row CurrentRow
		{
			get { return currentRow; }
			set { currentRow = value; Invalidate(); }
		}

		public event AddingDataRowEventHandler AddingDataRow;
		/// <summary>Raised when horizontal scrolling changes the first column shown; this grid does not scroll sideways.</summary>
		public event EventHandler FirstVisibleColumnChanged;

		/// <summary>A list, a table or a list source: one data row an item, in the source's order, then sorted.</summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				DataRows.Clear();
				SelectedRows.Clear();
				currentRow = null;
				firstRow = 0;
				fields = value == null ? null : ListBindingHelper.GetListItemProperties(value);
				IEnumerable list = value == null ? null : ListBindingHelper.GetList(value) as IEnumerable;
				if (list != null)
				{
					foreach (object item in list)
					{
						DataRow row = new DataRow(this, item, DataRows.Count);
						DataRows.Add(row);
						if (AddingDataRow != null) AddingDataRow(this, new AddingDataRowEventArgs(row));
					}
				}
				SortRows();
			}
		}

		internal PropertyDescriptor FindField(string name)
		{
			return fields == null ? null : fields.Find(name, true);
		}

		public void BeginInit() {}

		public void EndInit() { SortRows(); }

		public void UpdateGrouping() { SortRows(); }

		public void ResetStyle()
		{
			BackColor = SystemColors.Window;
			Font = Control.DefaultFont;
			headerFont = null;
			Trimming = StringTrimming.None;
		}

		public void ResetGridLineColor() { GridLineColor = SystemColors.ControlDark; }

		/// <summary>
		/// Only the first DataRows style, the ColumnManagerRow font and the Grid trimming are
		/// applied. The GroupManagerRow style and any further data row styles are ignored, while
		/// Xceed applies the DataRows styles to the data rows in turn.
		/// </summary>
		public void ApplyStyleSheet(StyleSheet styleSheet)
		{
			if (styleSheet.DataRows.Count > 0)
			{
				if (!styleSheet.DataRows[0].BackColor.IsEmpty) BackColor = styleSheet.DataRows[0].BackColor;
				if (styleSheet.DataRows[0].Font != null) Font = styleSheet.DataRows[0].Font;
			}
			headerFont = styleSheet.ColumnManagerRow.Font;
			Trimming = styleSheet.Grid.Trimming;
			Invalidate();
		}

		/// <summary>
		/// Rows go by the group columns first, then by the sorted columns, each in its sort
		/// direction; equal rows keep the source's order.
		/// </summary>
		private void SortRows()
		{
			List<Column> keys = new List<Column>();
			foreach (Group group in GroupTemplates)
				if (Columns[group.GroupBy] != null) keys.Add(Columns[group.GroupBy]);
			foreach (Column column in SortedColumns)
				if (column != null && !keys.Contains(column)) keys.Add(column);
			DataRows.Sort(delegate(DataRow a, DataRow b)
			{
				foreach (Column column in keys)
				{
					object x = a.GetValue(column), y = b.GetValue(column);
					int result = Comparer.Default.Compare(x == DBNull.Value ? null : x, y == DBNull.Value ? null : y);
					if (result != 0) return column.SortDirection == SortDirection.Descending ? -result : result;
				}
				return a.sourceIndex - b.sourceIndex;
			});
			Invalidate();
		}

		private List<Column> VisibleColumns()
		{
			List<Column> list = new List<Column>();
			foreach (Column column in Columns)
				if (column.Visible) list.Add(column);
			list.Sort(delegate(Column a, Column b) { return a.VisibleIndex != b.VisibleIndex ? a.VisibleIndex - b.VisibleIndex : a.Index - b.Index; });
			return list;
		}

		internal Rectangle GetCellBounds(Row row, Column column)
		{
			if (!column.Visible) return Rectangle.Empty;
			int x = RowSelectorPane.Visible ? RowSelectorPane.Width : 0;
			foreach (Column c in VisibleColumns())
			{
				if (c == column) break;
				x += c.Width;
			}
			int y = row is DataRow ? (DataRows.IndexOf((DataRow)row) - firstRow + 1) * RowHeight : 0;
			return new Rectangle(x, y, column.Width, RowHeight);
		}

		internal void BringIntoView(Row row)
		{
			int index = DataRows.IndexOf(row as DataRow);
			int shown = Math.Max(1, Height / RowHeight - 1);
			if (index < 0) return;
			if (index < firstRow) firstRow = index;
			else if (index >= firstRow + shown) firstRow = index - shown + 1;
			Invalidate();
		}

		/// <summary>
		/// A click on a column header only raises that cell's Click and never changes the sort
		/// order, while Xceed's grid sorts by the clicked column itself.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			foreach (Row row in FixedHeaderRows)
				foreach (Cell cell in row.Cells)
					if (cell.Bounds.Contains(e.Location)) { cell.RaiseClick(); return; }
			for (int i = firstRow; i < DataRows.Count; i++)
			{
				foreach (Cell cell in DataRows[i].Cells)
				{
					if (!cell.Bounds.Contains(e.Location)) continue;
					CurrentRow = DataRows[i];
					CurrentColumn = cell.ParentColumn;
					SelectedRows.Clear();
					SelectedRows.Add(DataRows[i]);
					cell.RaiseClick();
					return;
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.Trimming = Trimming;
			format.LineAlignment = StringAlignment.Center;
			using (Pen pen = new Pen(GridLineColor))
			{
				foreach (Row row in FixedHeaderRows)
					foreach (Cell cell in row.Cells)
						PaintCell(e.Graphics, cell, headerFont ?? Font, SystemBrushes.Control, pen, format);
				for (int i = firstRow; i < DataRows.Count && (i - firstRow + 1) * RowHeight < Height; i++)
				{
					Brush back = SelectedRows.Contains(DataRows[i]) ? SystemBrushes.Highlight : null;
					foreach (Cell cell in DataRows[i].Cells)
						PaintCell(e.Graphics, cell, DataRows[i].Font, back, pen, format);
				}
			}
			if (BorderStyle != BorderStyle.None)
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, GridLineColor, ButtonBorderStyle.Solid);
		}

		private void PaintCell(Graphics g, Cell cell, Font font, Brush back, Pen pen, StringFormat format)
		{
			Rectangle bounds = cell.Bounds;
			if (bounds.IsEmpty) return;
			if (back != null) g.FillRectangle(back, bounds);
			g.DrawRectangle(pen, bounds);
			HorizontalAlignment align = cell.ParentColumn.HorizontalAlignment;
			format.Alignment = align == HorizontalAlignment.Right ? StringAlignment.Far : align == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
			g.DrawString(cell.GetTextToPaint(), font, back == SystemBrushes.Highlight ? SystemBrushes.HighlightText : SystemBrushes.ControlText, bounds, format);
		}
	}
}
