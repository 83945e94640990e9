/*
 * Drives Word over COM. The fill path opens a copy of a template hidden, with screen updating off,
 * inserts a content file at a bookmark and indexes merge fields by name. It then writes values
 * into those fields and into bookmarked tables. Show switches to print layout, makes Word visible
 * and releases the COM references. Other entry points open a template as a new document, open a
 * template for editing, or convert HTML into an unsaved .doc.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Collections;
using System.Text.RegularExpressions;

using log4net;
using Word=Microsoft.Office.Interop.Word;


namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Редактирование документа Word посредством COM interop
	/// </summary>
	public class MSWordEditor : IDocumentEditor
	{
		protected static ILog          _log = LogManager.GetLogger("MSWordEditor");
		/// <summary>
		/// Splits merge field codes on runs of whitespace in IndexFields.
		/// </summary>
		protected static Regex _regex = new Regex(@"\s+");
		
		public  MSWordEditor()
		{ }
		
		protected object MISSING = Missing.Value;

		/// <summary>
		/// перечень ссылок на OLE-ые объекты
		/// </summary>
		protected Word.ApplicationClass _wordApp;
		protected Word.Document _wordDoc;
		/// <summary>
		/// хеш-таблица полей с индексированным доступом по имени FIELD
		/// а в ней лежат COLLECTION DocumentFields с полями с именем fieldName
		/// </summary>
		protected Hashtable _fields;
		
		/// <summary>
		/// With flgInit true, pagination and screen updating are turned off while Word fills
		/// hidden, and Show turns both back on. A failure to create Word is wrapped in
		/// ApplicationException, with the original kept as inner exception.
		/// </summary>
		private void _CreateWordApp(bool flgInit)
		{
			try 
			{
				_wordApp = new Word.ApplicationClass();

				if(flgInit)
				{
				    _wordApp.Options.Pagination=false;
					_wordApp.ScreenUpdating=false;
				}
			}
			catch(Exception ex) 
			{
				throw new ApplicationException("Не удалось создать объект Word. Проверьте что Microsoft Word корректно установлен на данной машине.", ex);
			}
		}
		
		/// <summary>
		/// Opens a tick-named copy of the template in the temp directory, so the template file is
		/// not changed. The content file is inserted at the BODY bookmark only when the template
		/// has one.
		/// </summary>
		public void OpenDoc(string template, string content, string caption)
		{
			_CreateWordApp(true);

			//$ дабленируем файл шаблона, чтобы не увеличивать счетчик ссылок на шаблон
			object tgtFile = Path.Combine(Config.TheInstance.TmpDir, "doc"+DateTime.Now.Ticks+".doc");
			File.Copy(template, tgtFile.ToString());
			_wordDoc = _wordApp.Documents.Open(ref tgtFile, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);
			// вставляем контент на свое место
			InsertFileContent("BODY", content);

			//включаем режим редактирования документа
			_wordDoc.ActiveWindow.View.Type = Word.WdViewType.wdNormalView;
			_wordDoc.ActiveWindow.Caption = caption;
		}

		public void OpenTemplate(string template, string caption)
		{
			object tpl = template;

			_CreateWordApp(true);

			_wordDoc = _wordApp.Documents.Add(ref tpl, ref MISSING, ref MISSING, ref MISSING);
			
			//включаем режим редактирования документа
			_wordDoc.ActiveWindow.View.Type = Word.WdViewType.wdNormalView;
			_wordDoc.ActiveWindow.Caption = caption;
		}

		/// <summary>
		/// als для возможности переназначить обработчик 
		/// </summary>
		/// <param name="template"></param>
		public void EditTemplate(string template)
		{
			EditTemplate(template, null);
		}
		
		/// <summary>
		/// Opens the template file itself, so saving writes to it; the optional handler joins the
		/// application's DocumentBeforeSave event. Word is shown at once, without the hidden-fill
		/// settings.
		/// </summary>
		public void EditTemplate(string template, Word.ApplicationEvents2_DocumentBeforeSaveEventHandler onsave)
		{
			object tpl = template;

			_CreateWordApp(false);

			_wordDoc = _wordApp.Documents.Open(ref tpl, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);

			if (onsave!=null) _wordApp.DocumentBeforeSave += onsave;
		
			//включаем разметку страниц для расположения рамок
			_wordDoc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;

			_wordApp.Visible = true;
			_wordApp.Activate();
		
		}

		/// <summary>
		/// Opens the HTML, saves it as a native .doc in the temp directory and closes the HTML
		/// without saving. It then creates a new document from the .doc, so the user sees an
		/// untitled document that Word will offer to save.
		/// </summary>
		public void OpenHtml(string fname, string caption)
		{
			object tfalse = false;

			object tfname = Path.GetFullPath(fname);

			_CreateWordApp(false);
			_wordDoc = _wordApp.Documents.Open(ref tfname, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);

			//!! параметр после нужно задавать как object чтобы он мог модифицироватья в момент выполнения
			object format = (int)Word.WdSaveFormat.wdFormatDocument;
			object tgtFile = Path.Combine(Config.TheInstance.TmpDir, "doc"+DateTime.Now.Ticks+".doc");
			_wordDoc.SaveAs(ref tgtFile, ref format, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);
			_wordDoc.Close(ref tfalse, ref MISSING, ref MISSING);
			_wordDoc = _wordApp.Documents.Add(ref tgtFile, ref MISSING, ref MISSING, ref MISSING);
			_wordDoc.ActiveWindow.Caption = caption;
			_wordDoc.Saved = false;
			_wordApp.Visible = true;
			_wordApp.Activate();
			// делаем дисджоин для того чтобы освободить документ
			this.Disjoin();

			// COM references are released first; a failure to delete the temp file is only logged
			// at debug level.
			try 
			{
				// не критическая ошибка
				File.Delete(tgtFile.ToString());
			}
			catch(Exception ex)
			{
				_log.Debug("Ошибка при удалении временного файла", ex);
			}
		}

		// Освбождение ссылок на COM-объект
		public void Disjoin()
		{
			// Releases and nulls the document and application references while Word keeps running;
			// a later Quit then finds _wordApp null and does nothing.
			if ( _wordDoc!=null ) 
			{
				if (Marshal.IsComObject(_wordDoc)) Marshal.ReleaseComObject(_wordDoc); 
				_wordDoc=null;
			}
			if ( _wordApp!=null ) 
			{
				if (Marshal.IsComObject(_wordApp)) Marshal.ReleaseComObject(_wordApp); 
				_wordApp=null;
			}
		}

		// IDocumentEditor

		public void Show()
		{
			//включаем разметку страниц для расположения рамок
			_wordDoc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;

			_wordApp.Options.Pagination=true;
			_wordApp.ScreenUpdating=true;

			_wordApp.Visible = true;
			_wordApp.Activate();

			this.Disjoin();
		}

		public void Quit()
		{
			try 
			{
				// Quit(false) closes Word and its documents unsaved. Any exception, such as a call
				// rejected while Word is busy, is logged at debug level and swallowed.
				if (this._wordApp != null) 
				{
					object tfalse = false;
					// закрывается заодно документ
					this._wordApp.Quit(ref tfalse, ref MISSING, ref MISSING);
					this.Disjoin();
				}
			}
			catch(Exception ex)
			{
				// промежуточные состояния Word-а
				// чтобы не отловить
				// COMException (0x80010001): Call was rejected by callee. (Exception from HRESULT: 0x80010001 (RPC_E_CALL_REJECTED))
				_log.Debug("Ошибка при удалении временного файла", ex);
				// не выводим на консоль при любом переходном состоянии
				// рельный случай - пролистывание примечаний в Word при нажатой кнопке mouse
			}
		}

		/// <summary>
		/// заменяет во всем документе текст fieldName на значение
		/// </summary>
		public void ReplaceField(string fieldName, string Value)
		{
			// Matches are case-sensitive, whole-word and literal. The search runs forward from the
			// current selection and stops at the end instead of wrapping.
			Word.Find find = _wordApp.Selection.Find;
			find.ClearFormatting();
			find.Replacement.ClearFormatting();
			find.Text = fieldName;
			find.Replacement.Text = Value;
			find.Forward = true;
			find.Wrap = Word.WdFindWrap.wdFindStop;
			find.Format = false;
			find.MatchCase = true;
			find.MatchWholeWord = true;
			find.MatchWildcards = false;
			find.MatchSoundsLike = false;
			find.MatchAllWordForms = false;
			object replaceType = Word.WdReplace.wdReplaceAll;
			find.Execute(ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref replaceType, ref MISSING, ref MISSING, ref MISSING, ref MISSING);
		}

		public void HideFields()
		{
		}

		/// <summary>
		/// записывает значение в закладку, если она есть в документе
		/// </summary>
		public void SetBookmarkedField(object fieldName, string Value)
		{
			if (_wordDoc.Bookmarks.Exists(fieldName.ToString()))
				_wordDoc.Bookmarks.Item(ref fieldName).Range.Text = Value;
		}

		/// <summary>
		/// записывает значение во все поля с именем fieldName и отвязывает их
		/// </summary>
		public void SetField(string fieldName, string Value)
		{
			// IndexFields must run first, since _fields is null before that. After Unlink the text
			// stays fixed and later field updates cannot overwrite it. Names match exactly, so the
			// engines' upper-case names only reach fields coded in upper case.
			if (_fields.ContainsKey(fieldName))
			{
				foreach (Word.Field field in (ArrayList)_fields[fieldName])
				{
					field.Result.Text = Value;
					field.ShowCodes = false;
					field.Unlink();
				}
			}
		}

		/// <summary>
		/// собирает поля слияния документа в словарь по имени поля
		/// </summary>
		public void IndexFields()
		{
			_fields = new Hashtable();
			string[] parts;
			string name;
			foreach (Word.Field field in _wordDoc.Fields)
			{
				if (field.Type == Word.WdFieldType.wdFieldMergeField)
				{
					// The code "MERGEFIELD EXPERT_NAME \* MERGEFORMAT" splits into four parts and
					// is stored under "EXPERT_NAME", as is a two-part code such as "MERGEFIELD
					// EXPERT_NAME". Fields that share a name share one list.
					parts = _regex.Split(field.Code.Text.Trim());
					if (parts.Length > 1)
					{
						name = parts[1];
						if (!_fields.ContainsKey(name)) _fields.Add(name, new ArrayList());
						((ArrayList)_fields[name]).Add(field);
					}
				}
			}
		}

		/// <summary>
		/// вставляет содержимое файла на место закладки
		/// </summary>
		public void InsertFileContent(object fieldName, string fileName)
		{
			object tfalse = false;
			if (_wordDoc.Bookmarks.Exists(fieldName.ToString()))
			{
				Word.Range range = _wordDoc.Bookmarks.Item(ref fieldName).Range;
				// The false argument turns off Word's conversion prompt for the inserted file.
				range.InsertFile(fileName, ref MISSING, ref tfalse, ref MISSING, ref MISSING);
			}
		}

		/// <summary>
		/// заполняет таблицу под закладкой: первая строка - шаблон с именами полей,
		/// для каждого дочернего элемента добавляется строка, шаблон удаляется
		/// </summary>
		internal void FillSimpleTable(IGenerationController controller, object fieldName, IElement elem)
		{
			if (!_wordDoc.Bookmarks.Exists(fieldName.ToString())) return;

			Word.Range range = _wordDoc.Bookmarks.Item(ref fieldName).Range;
			if (range.Rows.Count > 0 && elem.HasChildElements())
			{
				Word.Row templateRow = range.Rows.Item(1);
				string text = range.Text.Replace("\u0007", "");
				string[] cellNames = text.Split('\r');
				int cellCount = templateRow.Cells.Count;

				foreach (IElement child in elem.GetChildElements())
				{
					// Without an argument, Rows.Add appends the new row after the table's last
					// row, one row per child.
					Word.Row row = range.Rows.Add(ref MISSING);
					foreach (IAttribute attr in child.GetAttributes())
					{
						// Child "Expert" with attribute "Name" fills each column whose template
						// text is "[EXPERT_NAME]". The comparison is case-sensitive against the
						// upper-cased name, and unmatched columns stay empty.
						string cellName = "[" + child.Name + "_" + attr.Name + "]";
						for (int i = 0; i < cellCount; i++)
						{
							if (cellNames[i] == cellName.ToUpper())
								row.Cells.Item(1 + i).Range.Text = attr.Value.ToString();
						}
					}
					// проверка прерывания
					if (controller.IsInterrupted()) return;
				}

				// An interruption returns before this line, which leaves the template row in the
				// table.
				templateRow.Delete();
			}
		}
	}
}
