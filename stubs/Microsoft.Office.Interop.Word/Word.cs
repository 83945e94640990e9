/*
 * Stand-in for Microsoft Word's interop assembly (Word is a host program, not to be had here): only
 * the members that MSWordEditor calls. A document keeps the text of its file: Open and Add read it,
 * SaveAs writes it. Bookmarks and merge fields are found in that text in their RTF form
 * ({\*\bkmkstart NAME}, {\field{\*\fldinst MERGEFIELD ...}{\fldrslt ...}}), and so are the table
 * rows that a bookmark holds (\trowd ... \row, each cell ending in \cell): adding or deleting a row and
 * setting a cell's text change that text. Making the application visible writes the active document
 * to the file it was opened from, where the user finds it. Nothing is shown, converted or laid out.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
	public enum WdViewType { wdNormalView, wdPrintView }
	public enum WdSaveFormat { wdFormatDocument }
	public enum WdFindWrap { wdFindStop }
	public enum WdReplace { wdReplaceAll }
	public enum WdFieldType { wdFieldEmpty, wdFieldMergeField }

	public delegate void ApplicationEvents2_DocumentBeforeSaveEventHandler(Document Doc, ref bool SaveAsUI, ref bool Cancel);

	public class ApplicationClass
	{
		public ApplicationClass()
		{
			Options = new Options();
			Documents = new Documents(this);
			Selection = new Selection(this);
		}

		public Options Options { get; private set; }
		public Documents Documents { get; private set; }
		public Selection Selection { get; private set; }
		public bool ScreenUpdating { get; set; }
		internal Document ActiveDocument;
		private bool _visible;

		// what the user would see: the active document, written to its own file
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				if (value && ActiveDocument != null && ActiveDocument.Path != null)
					ActiveDocument.Write(ActiveDocument.Path);
			}
		}

		public event ApplicationEvents2_DocumentBeforeSaveEventHandler DocumentBeforeSave;

		internal bool BeforeSave(Document doc)
		{
			bool saveAsUI = false, cancel = false;
			if (DocumentBeforeSave != null)
				DocumentBeforeSave(doc, ref saveAsUI, ref cancel);
			return !cancel;
		}

		public void Activate()
		{
		}

		// closes every document without saving
		public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			ActiveDocument = null;
		}
	}

	public class Options
	{
		public bool Pagination { get; set; }
	}

	public class Documents
	{
		private ApplicationClass _app;

		internal Documents(ApplicationClass app)
		{
			_app = app;
		}

		public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible)
		{
			return _app.ActiveDocument = new Document(_app, File.ReadAllText(FileName.ToString()), FileName.ToString());
		}

		// a new document with the text of the template, if one is named
		public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
		{
			return _app.ActiveDocument = new Document(_app, Template is string ? File.ReadAllText((string)Template) : "", null);
		}
	}

	public class Document
	{
		private static Regex _field = new Regex(@"\{\\field\{\\\*\\fldinst ([^{}]*)\}\{\\fldrslt ([^{}]*)\}\}");
		private ApplicationClass _app;
		internal string Text, Path;

		internal Document(ApplicationClass app, string text, string path)
		{
			_app = app;
			Text = text;
			Path = path;
			ActiveWindow = new Window();
			Bookmarks = new Bookmarks(this);
		}

		public Window ActiveWindow { get; private set; }
		public Bookmarks Bookmarks { get; private set; }
		public bool Saved { get; set; }

		public IEnumerable Fields
		{
			get
			{
				ArrayList fields = new ArrayList();
				foreach (Match m in _field.Matches(Text))
					fields.Add(new Field(this, m.Groups[1].Value, m.Groups[2].Value));
				return fields;
			}
		}

		internal void Replace(int start, int end, string value)
		{
			Text = Text.Substring(0, start) + value + Text.Substring(end);
		}

		internal void Replace(string old, string value)
		{
			int i = Text.IndexOf(old);
			if (i >= 0)
				Replace(i, i + old.Length, value);
		}

		public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter)
		{
			if (_app.BeforeSave(this))
			{
				Write(FileName.ToString());
				Saved = true;
			}
		}

		// an RTF file keeps what is not ASCII as \uN? escapes
		internal void Write(string path)
		{
			File.WriteAllText(path, Text.StartsWith("{\\rtf") ? Regex.Replace(Text, @"[^\x00-\x7F]", m => "\\u" + (short)m.Value[0] + "?") : Text);
		}

		// closes without saving
		public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
		{
			if (_app.ActiveDocument == this)
				_app.ActiveDocument = null;
		}
	}

	public class Window
	{
		public string Caption { get; set; }
		public View View { get; private set; } = new View();
	}

	public class View
	{
		public WdViewType Type { get; set; }
	}

	public class Bookmarks
	{
		private Document _doc;

		internal Bookmarks(Document doc)
		{
			_doc = doc;
		}

		public bool Exists(string Name)
		{
			return _doc.Text.Contains("{\\*\\bkmkstart " + Name + "}");
		}

		public Bookmark Item(ref object Index)
		{
			return new Bookmark(_doc, Index.ToString());
		}
	}

	// the range of a bookmark is the text between its start and end marks, wherever they are when it changes
	public class Bookmark
	{
		internal Bookmark(Document doc, string name)
		{
			string mark = "{\\*\\bkmkstart " + name + "}";
			Func<int> start = () => doc.Text.IndexOf(mark) + mark.Length;
			Func<int> end = () => Math.Max(doc.Text.IndexOf("{\\*\\bkmkend " + name + "}", start()), start());
			Range = new Range(doc.Text.Substring(start(), end() - start()), v => doc.Replace(start(), end(), v));
		}

		public Range Range { get; private set; }
	}

	public class Range
	{
		private string _text;
		private Action<string> _set;

		internal Range(string text, Action<string> set)
		{
			_text = text;
			_set = set;
			Rows = new Rows(this, text);
		}

		// the text of a range of table rows is each cell's text followed by the end-of-cell mark
		public string Text
		{
			get
			{
				if (Rows.Count == 0)
					return _text;
				StringBuilder text = new StringBuilder();
				for (int r = 1; r <= Rows.Count; r++)
					for (int c = 1; c <= Rows.Item(r).Cells.Count; c++)
						text.Append(Rows.Item(r).Cells.Item(c).Text).Append("\r\a");
				return text.ToString();
			}
			set
			{
				if (_set != null)
					_set(value);
				_text = value;
			}
		}

		public Rows Rows { get; private set; }

		// the file's text takes the place of the range
		public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
		{
			Text = File.ReadAllText(FileName);
		}
	}

	public class Field
	{
		private Document _doc;
		private string _code, _result;

		internal Field(Document doc, string code, string result)
		{
			_doc = doc;
			_code = code;
			_result = result;
		}

		private string Whole
		{
			get { return "{\\field{\\*\\fldinst " + _code + "}{\\fldrslt " + _result + "}}"; }
		}

		public WdFieldType Type
		{
			get { return _code.Trim().StartsWith("MERGEFIELD") ? WdFieldType.wdFieldMergeField : WdFieldType.wdFieldEmpty; }
		}

		public Range Code
		{
			get { return new Range(_code.Replace("\\\\", "\\"), null); }
		}

		public Range Result
		{
			get
			{
				return new Range(_result, v =>
				{
					string old = Whole;
					_result = v;
					_doc.Replace(old, Whole);
				});
			}
		}

		public bool ShowCodes { get; set; }

		// the result stays as plain text
		public void Unlink()
		{
			_doc.Replace(Whole, _result);
		}
	}

	// the rows of a range in RTF (\trowd, the cells' definitions, each cell's content ending in \cell, then \row);
	// a change writes them all back into the range
	public class Rows
	{
		private static Regex _row = new Regex(@"\\trowd.*?\\row(?![a-z])", RegexOptions.Singleline);
		private Range _range;
		private string _head, _tail;
		private ArrayList _rows = new ArrayList();

		internal Rows(Range range, string rtf)
		{
			_range = range;
			MatchCollection rows = _row.Matches(rtf);
			int end = 0;
			for (int i = 0; i < rows.Count; i++)
			{
				end = rows[i].Index + rows[i].Length;
				_rows.Add(new Row(this, rtf.Substring(rows[i].Index, (i + 1 < rows.Count ? rows[i + 1].Index : end) - rows[i].Index)));
			}
			_head = rows.Count > 0 ? rtf.Substring(0, rows[0].Index) : "";
			_tail = rtf.Substring(end);
		}

		public int Count
		{
			get { return _rows.Count; }
		}

		public Row Item(int Index)
		{
			return (Row)_rows[Index - 1];
		}

		// appends a row made like the first, with empty cells
		public Row Add(ref object BeforeRow)
		{
			Row row = new Row(this, Item(1).Rtf(true));
			_rows.Add(row);
			Changed();
			return row;
		}

		internal void Remove(Row row)
		{
			_rows.Remove(row);
			Changed();
		}

		internal void Changed()
		{
			StringBuilder rtf = new StringBuilder(_head);
			foreach (Row row in _rows)
				rtf.Append(row.Rtf(false));
			_range.Text = rtf.Append(_tail).ToString();
		}
	}

	public class Row
	{
		private static Regex _cell = new Regex(@"((?:\\(?!cell(?![a-z]))[a-z]+-?\d* ?)*)(.*?)\\cell(?![a-z])", RegexOptions.Singleline);
		private Rows _rows;
		private string _tail;

		internal Row(Rows rows, string rtf)
		{
			_rows = rows;
			Cells = new Cells();
			int end = 0;
			foreach (Match m in _cell.Matches(rtf))
			{
				Cells.Add(new Cell(rows, m.Groups[1].Value, m.Groups[2].Value));
				end = m.Index + m.Length;
			}
			_tail = rtf.Substring(end);
		}

		public Cells Cells { get; private set; }

		internal string Rtf(bool empty)
		{
			StringBuilder rtf = new StringBuilder();
			for (int i = 1; i <= Cells.Count; i++)
				rtf.Append(Cells.Item(i).Format).Append(empty ? "" : Cells.Item(i).Text).Append("\\cell");
			return rtf.Append(_tail).ToString();
		}

		public void Delete()
		{
			_rows.Remove(this);
		}
	}

	public class Cells
	{
		private ArrayList _cells = new ArrayList();

		public int Count
		{
			get { return _cells.Count; }
		}

		public Cell Item(int Index)
		{
			return (Cell)_cells[Index - 1];
		}

		internal void Add(Cell cell)
		{
			_cells.Add(cell);
		}
	}

	// a cell's content: the control words that open it, then its text
	public class Cell
	{
		private Rows _rows;
		internal string Format, Text;

		internal Cell(Rows rows, string format, string text)
		{
			_rows = rows;
			Format = format;
			Text = text;
		}

		public Range Range
		{
			get { return new Range(Text, v => { Text = v; _rows.Changed(); }); }
		}
	}

	public class Selection
	{
		internal Selection(ApplicationClass app)
		{
			Find = new Find(app);
		}

		public Find Find { get; private set; }
	}

	// searches and replaces in the whole active document
	public class Find
	{
		private ApplicationClass _app;

		internal Find(ApplicationClass app)
		{
			_app = app;
			Replacement = new Replacement();
		}

		public Replacement Replacement { get; private set; }
		public string Text { get; set; }
		public bool Forward { get; set; }
		public WdFindWrap Wrap { get; set; }
		public bool Format { get; set; }
		public bool MatchCase { get; set; }
		public bool MatchWholeWord { get; set; }
		public bool MatchWildcards { get; set; }
		public bool MatchSoundsLike { get; set; }
		public bool MatchAllWordForms { get; set; }

		public void ClearFormatting()
		{
		}

		public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
		{
			string bound = this.MatchWholeWord ? @"\b" : "";
			Regex regex = new Regex(bound + Regex.Escape(Text) + bound, this.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
			Document doc = _app.ActiveDocument;
			bool found = regex.IsMatch(doc.Text);
			if (Replace is WdReplace && (WdReplace)Replace == WdReplace.wdReplaceAll)
				doc.Text = regex.Replace(doc.Text, Replacement.Text.Replace("$", "$$"));
			return found;
		}
	}

	public class Replacement
	{
		public string Text { get; set; }

		public void ClearFormatting()
		{
		}
	}
}
