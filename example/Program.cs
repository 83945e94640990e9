// Пример: часть вызывающей программы, соединяющая библиотеки (данные Contact.Interface/Contact.NHiber на MariaDB, отчёты LetterReports/GALRIRIX.ReportLib,
// фильтры GALRIRIX/GALRIRIX.Filters, конверты PrintEnvelope). Не тест.
using System;
using System.Collections;
using System.IO;
using System.Text;
using Contact.Interface;
using Contact.NHiber;
using Contact.NHiber.FO;
using GALRIRIX.Filters.Dialogs;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.UserDefined;
using GALRIRIX.ReportLib;
using PrintEnvelopePro;
using Envelope = PrintEnvelope.PrintEnvelope;

namespace Example
{
	/// <summary>
	/// Its type becomes UserFilter.UserFilterTypeEnum in the --ui branch, and the name of Letter is
	/// the UserFilterType that LetterFilterState reports.
	/// </summary>
	enum FilterTypes { Letter }

	// пользовательские фильтры писем, как их передаёт диалогу программа
	class LetterFilterState : IUserFilterState
	{
		/// <summary>
		/// Each getter reads shared state on every call: the UserFilter singleton and the static
		/// filter specifications of LetterFO.
		/// </summary>
		public UserFilter UserFilterInstance { get { return UserFilter.Instance; } }
		public string UserFilterType { get { return FilterTypes.Letter.ToString(); } }
		public FilterItemsSpecs FilterSpecifications { get { return LetterFO.F; } }
	}

	static class Program
	{
		/// <summary>
		/// Every item is cast to ILetter, so the list must hold letters only.
		/// </summary>
		static void Print(string title, IList letters)
		{
			Console.WriteLine(title + ": " + letters.Count);
			foreach (ILetter l in letters) Console.WriteLine("  №" + l.Number + " " + l.NameTo);
		}

		[STAThread]
		static int Main(string[] args)
		{
			// The first argument is the output folder, and "--ui" may appear anywhere among the
			// arguments.
			if (args.Length == 0) { Console.WriteLine("Example.exe <папка> [--ui]"); return 1; }
			// CreateDirectory also returns a folder that already exists, so a rerun into the same
			// folder works; exeDir is where addresses.csv and Templates are looked up.
			string dir = Directory.CreateDirectory(args[0]).FullName, exeDir = AppDomain.CurrentDomain.BaseDirectory;
			// The CONTACTS_DB environment variable overrides the local default connection string.
			string cs = Environment.GetEnvironmentVariable("CONTACTS_DB") ?? "Server=localhost;Database=contacts;User ID=contacts;Password=contacts";

			Home home = Home.CreateDatabase("MySQL", cs);
			Console.WriteLine("Схема создана");
			ExportImport.ImportAddressListFromCSV(home, Path.Combine(exeDir, "addresses.csv"), Path.Combine(dir, "import.log"));
			IList to = home.Contragents;
			Console.WriteLine("Импортировано корреспондентов: " + to.Count);

			ITransaction t = home.StartTransaction();
			ILegalPerson from = home.AddLegalPerson(t);
			from.Name = "ООО Отправитель"; from.Sender = true;
			from.Address.ZipCode = "190000"; from.Address.AddressLine = "Санкт-Петербург, Невский пр., 1";
			// Letters go to to[0] and to[1], so the import must yield at least two correspondents.
			for (int i = 0; i < 2; i++)
			{
				ILetter l = home.AddLetter(t);
				// NameTo is set after To because NameForList reads l.To.
				l.Number = (i + 1).ToString(); l.From = from; l.To = (IEconomicMember)to[i]; l.NameTo = EconomicMember.NameForList(l.To);
			}
			// The sender and both letters are committed together, and LettersToPack is read only
			// after that.
			t.Commit();
			IList toPack = home.LettersToPack;
			Print("Письма к упаковке", toPack);

			t = home.StartTransaction();
			IPostRegister r = home.AddPostRegister(t);
			r.NumberRegister = "1";
			// Every letter is bound to the register and saved inside the same transaction as the
			// register.
			foreach (ILetter l in toPack) { l.PostRegister = r; home.Edit(l, t); }
			t.Commit();
			// The register is read back as the first in home.PostRegisters, then dispatched and
			// saved in a third transaction.
			r = (IPostRegister)home.PostRegisters[0];
			t = home.StartTransaction();
			r.Dispatch(DateTime.Today);
			home.Edit(r, t);
			t.Commit();
			Console.WriteLine("Реестр №" + r.NumberRegister + " отправлен " + r.DateDispatched.ToShortDateString() + ", писем: " + r.Letters.Count);
			Print("Письма к упаковке", home.LettersToPack);

			// предопределённый фильтр: текст WHERE и параметры для Home.GetLetters
			NamedCustomDBFilter f = (NamedCustomDBFilter)new LetterFO().PredefinedFilters[1];
			((IStringFilter)f.FieldFilters[0]).ValueToCompareWith = "АО";
			// The second predefined filter, with its first field set to "АО", writes its condition
			// text into where and its values into param against LetterFO.T; the text is then
			// prefixed with " WHERE ".
			StringBuilder where = new StringBuilder();
			f.PrepareWhereCondition(LetterFO.T, where);
			Hashtable param = new Hashtable();
			f.PrepareParameters(LetterFO.T, param);
			Print("Фильтр \"" + f.Name + "\" (АО)", home.GetLetters(new QuerySpecificator(" WHERE " + where, param)));

			// отчёт: каталог шаблонов рядом с программой, файлы отчёта в папке
			Config.TheInstance.TplDir = Path.Combine(exeDir, "Templates");
			// Generated report files land in the output folder.
			Config.TheInstance.TmpDir = dir;
			Config.TheInstance.SkeletonMode = true;
			// Metainfo is loaded after the folders are set and before Generate runs.
			DocumentFactory.TheInstance.LoadDocumentMetainfo();
			Documents.Generate(Documents.REGISTER_F1, new Documents.PostRegister(r, home));
			Console.WriteLine("Реестр (" + Documents.REGISTER_F1 + ") в " + dir);

			ExportImport.ExportAddressListToXML(home.Contragents, Path.Combine(dir, "contragents.xml"));
			Console.WriteLine("Корреспонденты выгружены в " + Path.Combine(dir, "contragents.xml"));

			if (Array.IndexOf(args, "--ui") >= 0)
			{
				// The filter enum is set before UserFilter.Instance is filled and the dialog
				// opens.
				UserFilter.UserFilterTypeEnum = typeof(FilterTypes);
				UserFilter.Instance.FillStreamFromBytes(null);
				LetterFO fo = new LetterFO();
				new EditFiltersDialog(new EditFiltersDialogArguments(fo.PredefinedFilters, fo.PredefinedFilters.Count, new LetterFilterState(), home)).ShowDialog();
				ArrayList data = new ArrayList();
				// One envelope per letter of the dispatched register, with the recipient taken
				// from To and the sender from From.
				foreach (ILetter l in r.Letters)
				{
					Envelope.PrintEnvelopeData d = new Envelope.PrintEnvelopeData();
					d.ToName = l.NameTo; d.ToIndex = l.To.Address.ZipCode; d.ToAddr = l.To.Address.AddressLine;
					d.FromName = EconomicMember.NameForList(l.From); d.FromIndex = l.From.Address.ZipCode; d.FromAddr = l.From.Address.AddressLine;
					data.Add(d);
				}
				// ToArray with the element type gives the typed array that ShowPrintPreview takes.
				Envelope.ShowPrintPreview(null, (Envelope.PrintEnvelopeData[])data.ToArray(typeof(Envelope.PrintEnvelopeData)));
			}
			home.Dispose();
			return 0;
		}
	}
}
