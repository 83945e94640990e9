/*
 * Supplies shared static brushes for painting grid cells, plus a family of event argument types
 * that each describe one cell. DataGridCellEventArgs holds the cell's row, column and
 * CurrencyManager. Its subclasses add data for formatting a cell, deciding whether it is
 * read-only, committing typed text and reporting a changing value. Most properties are settable,
 * so a handler can change them on the instance it receives.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using GALRIRIX.Common;

namespace GALRIRIX.Commons.Grid
{
	/// <summary>
	/// Brushes used to paint datagrid cells.
	/// </summary>
	
	internal sealed class DataGridColors
	{
		/// <summary>
		/// The private constructor keeps this holder of static brushes from being instantiated
		/// elsewhere.
		/// </summary>
		private DataGridColors() {}

		/// <summary>
		/// Each brush is created once when the type is first used and is shared by every user, so
		/// changing or disposing one affects all painters.
		/// </summary>
		internal static SolidBrush WHITE_BRUSH = new SolidBrush(Color.White);
		internal static SolidBrush SELECTED_ROW_FORE_BRUSH = new SolidBrush(Color.DarkRed);
		internal static SolidBrush SELECTED_ROW_BACK_BRUSH = new SolidBrush(Color.LightGray);
		internal static SolidBrush ITEM_ALERT_FORE_BRUSH = new SolidBrush(Color.Red);
		internal static SolidBrush ITEM_URGENT_FORE_BRUSH = new SolidBrush(Color.Blue);
		internal static SolidBrush ITEM_DONE_FORE_BRUSH = new SolidBrush(Color.Gray);
		internal static SolidBrush ITEM_EXPECTED_FORE_BRUSH = new SolidBrush(Color.DarkGreen);
		/// <summary>
		/// The tint comes from ValidationContext.GetBadValueColor during type initialization. It
		/// reflects the system window color at that moment and is not recomputed later.
		/// </summary>
		internal static SolidBrush ITEM_EXPECTED_BACK_BRUSH = new SolidBrush(ValidationContext.GetBadValueColor());
		internal static SolidBrush ITEM_SYSTEM_FORE_BRUSH = new SolidBrush(Color.Blue);
	}

	/// <summary>
	/// Event data for a datagrid cell.
	/// </summary>
	public class DataGridCellEventArgs : EventArgs
	{
		protected int		_ColNum;
		protected int		_RowNum;
		protected CurrencyManager _Source;

		public int Column 
		{
			get
			{
				return _ColNum;
			}
			set
			{
				_ColNum = value;
			}
		}

		public int Row
		{
			get
			{
				return _RowNum;
			}
			set
			{
				_RowNum = value;
			}
		}

		/// <summary>
		/// Has only a getter, so the source stays the one given to the constructor, while Row and
		/// Column may be reassigned.
		/// </summary>
		public CurrencyManager Source
		{
			get
			{
				return _Source;
			}
		}

		public DataGridCellEventArgs(int row, int col, CurrencyManager src)
		{
			_RowNum = row;
			_ColNum = col;
			_Source = src;
		}
	}

	/// <summary>
	/// Event data for formatting a datagrid cell.
	/// </summary>
	public class DataGridFormatCellEventArgs : DataGridCellEventArgs
	{
		private	Font	_Font;	
		private Brush	_BackBrush;	
		private	Brush	_ForeBrush;	
		/// <summary>
		/// These three flags are only stored here and all start false in the constructor.
		/// </summary>
		private bool	_FontDispose;
		private bool	_BackBrushDispose;
		private bool	_ForeBrushDispose;
		private bool	_UseBaseClassDrawing;
		private object	_CurrentCellValue;
		private	string	_Text;

		public Font TextFont
		{
			get
			{
				return _Font;
			}
			set
			{
				_Font = value;
			}
		}

		public Brush BackBrush
		{
			get
			{
				return _BackBrush;
			}
			set
			{
				_BackBrush = value;
			}
		}

		public Brush ForeBrush
		{
			get
			{
				return _ForeBrush;
			}
			set
			{
				_ForeBrush = value;
			}
		}

		public bool TextFontDispose
		{
			get
			{
				return _FontDispose;
			}
			set
			{
				_FontDispose = value;
			}
		}

		public bool BackBrushDispose
		{
			get
			{
				return _BackBrushDispose;
			}
			set
			{
				_BackBrushDispose = value;
			}
		}

		public bool ForeBrushDispose
		{
			get
			{
				return _ForeBrushDispose;
			}
			set
			{
				_ForeBrushDispose = value;
			}
		}

		public bool UseBaseClassDrawing
		{
			get
			{
				return _UseBaseClassDrawing;
			}
			set
			{
				_UseBaseClassDrawing = value;
			}
		}

		public object CurrentCellValue
		{
			get
			{
				return _CurrentCellValue;
			}
		}

		public string Text
		{
			get
			{
				return _Text;
			}
			set
			{
				_Text = value;
			}
		}

		public DataGridFormatCellEventArgs(int row, int col, object cellValue, CurrencyManager src) 
									:
										base (row, col, src)
		{
			// Starts with no font or brushes, nothing marked for disposal, base class drawing on
			// and empty text.
			_Font				= null;
			_BackBrush			= null;
			_ForeBrush			= null;
			_FontDispose		= false;
			_BackBrushDispose	= false;
			_ForeBrushDispose	= false;
			_UseBaseClassDrawing= true;
			_CurrentCellValue	= cellValue;
			_Text				= string.Empty;
		}
	}

	/// <summary>
	/// Event data for deciding whether a datagrid cell is editable.
	/// </summary>
	public class DataGridCellEditStateEventArgs : DataGridCellEventArgs
	{
		private object	_CurrentCellValue;
		private bool	_ReadOnly;

		public object CurrentCellValue
		{
			get
			{
				return _CurrentCellValue;
			}
		}

		public bool ReadOnly
		{
			get
			{
				return _ReadOnly;
			}
			set
			{
				_ReadOnly = value;
			}
		}

		public DataGridCellEditStateEventArgs(int row, int col, object cellValue, CurrencyManager src) 
										:
											base (row, col, src)
		{
			_CurrentCellValue	= cellValue;
			// Starts read-only, unlike the format arguments whose flags start false; a handler
			// must clear ReadOnly explicitly.
			_ReadOnly			= true;
		}
	}

	/// <summary>
	/// Event data for committing a datagrid cell value.
	/// </summary>
	public class DataGridCellValueCommitEventArgs : DataGridCellEventArgs
	{
		/// <summary>
		/// Carries the committed value as a string, whereas the changing arguments carry an object.
		/// </summary>
		private string _Value;

		public string Value
		{
			get
			{
				return _Value;
			}
			set
			{
				_Value = value;
			}
		}

		public DataGridCellValueCommitEventArgs(int row, int col, CurrencyManager src, string value) 
			:
				base (row, col, src)
		{
			_Value = value;
		}
	}	

	/// <summary>
	/// Event data for a changing datagrid cell value.
	/// </summary>
	public class DataGridCellValueChangingEventArgs : DataGridCellEventArgs
	{
		private object _Value;

		public object Value
		{
			get
			{
				return _Value;
			}
			set
			{
				_Value = value;
			}
		}

		public DataGridCellValueChangingEventArgs(int row, int col, CurrencyManager src, object value) 
			:
			base (row, col, src)
		{
			_Value = value;
		}
	}	
}
