/*
 * Fills a Word template with the document's data. Generate opens a temporary copy of the Blank
 * template with the Form file inserted at the BODY bookmark, and indexes its merge fields. It then
 * walks every element: an element with children fills the table under its FOREACH_ bookmark, and
 * each attribute is written into the merge field named after it. Interruption is checked between
 * stages; the base helper quits Word on cancellation, so each check only returns. Any exception
 * quits Word and is rethrown.
 */
using System;
using System.Runtime.InteropServices;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// табличность это первый ряд из таблицы где написано FOREACH_IMPORT_FILELST
	/// сканируются все таблицы, потом перебираем строки/ячейки таблицы
	/// если встречается такое создаются якорные закладки
	/// FOREACH_
	///  |
	///  +-------+_________________________
	///          | EL0_AT0 | EL0_AT1      |
	///          | EL1_AT0 | EL1_AT1      |
	///          |"EL2_AT0"|"EL2_AT1"     |
	///          +---------+--------------+
	/// </summary>
	public class GenerationEngineWordDoc : GenerationEngineBase, IGenerationEngine
	{
		/// <summary>
		/// протектед потому что не открытый интерфейс (всосгалчижний объект)
		/// </summary>
		protected MSWordEditor _veditor;

		/// <summary>
		/// The same MSWordEditor is stored as _veditor for Word-specific calls and as the base
		/// _editor, so the base class quits this very instance on interruption.
		/// </summary>
		public GenerationEngineWordDoc()
		{
			_veditor = new MSWordEditor();
			_editor=_veditor;
		}

		/// <summary>
		/// Registers one progress step per element plus one for opening and indexing. Three
		/// elements register four steps, matching the single DoStep in Generate and the per-element
		/// DoStep in _FillDoc.
		/// </summary>
		public void Initialize(IDocument doc, IGenerationController controller)
		{
			this._document = doc;
			this._controller = controller;
			// регистрируем количество этапов работы для progressbar 
			_controller.RegisterProcess(_document.GetElements().Count+1);
		}

		public void Generate()
		{
		
			try 
			{
				// проверка прерывания
				if (_IsInterrupted()) return;
				
				// 1- открываем документ
				_veditor.OpenDoc(_document.Blank, _document.Form, _document.Name);

				// проверка прерывания
				if (_IsInterrupted()) return;
				// 2- вычитываем все поля и заполняем словарь полей для быстрого доступа
				_veditor.IndexFields();

				// проверка прерывания
				if (_IsInterrupted()) return;
				// шагаем по ProgressBar 
				_controller.DoStep();

				// 3- заполняем документ
				_FillDoc();

				// проверка прерывания
				if (_IsInterrupted()) return;
				// 6- прячем не заполненные поля если таковые есть
				_veditor.HideFields();

				_veditor.Show();

			}
			catch
			{
				// Quit closes Word without saving and releases it; the original exception is then
				// rethrown unchanged.
				_veditor.Quit();
				throw;
			}

		}

		/// <summary>
		/// заполняет документ данными и таблицами из Document
		/// </summary>
		protected void _FillDoc()
		{
			string fieldName;
			// When cancelled inside the loop the method returns early, and the next _IsInterrupted
			// check in Generate then quits Word.
			foreach (IElement elem in _document.GetElements())
			{
				if (elem.HasChildElements())
				{
					// проверка прерывания
					if (_controller.IsInterrupted()) return;

					// An element named "Expert" looks for the bookmark "FOREACH_EXPERT";
					// FillSimpleTable does nothing when that bookmark is absent.
					fieldName= "FOREACH_"+elem.Name.ToUpper();
					_veditor.FillSimpleTable(_controller, fieldName, elem);
				}

				// процесс заполнения документа
				_ProcessElement(elem, string.Empty);
		
				// проверка прерывания
				if (_controller.IsInterrupted()) return;
				// шагаем по ProgressBar
				_controller.DoStep();
			}
		}

		/// <summary>
		/// Builds upper-cased ELEMENT_ATTRIBUTE names, prefixed with baseName when it is not empty.
		/// Element "Expert" with attribute "Name" gives "EXPERT_NAME"; with baseName "Doc" it gives
		/// "DOC_EXPERT_NAME". Each value goes through ToString, so a null attribute value throws.
		/// </summary>
		protected void _ProcessElement(IElement elem, string baseName)
		{
			string fieldName;
			foreach (IAttribute attr in elem.GetAttributes())
			{
				fieldName = elem.Name + "_" + attr.Name;
				if (baseName != string.Empty) fieldName = baseName + "_" + fieldName;

				_veditor.SetField(fieldName.ToUpper(), attr.Value.ToString());
			}
		}

	}
}
