/*
 * Adds letters, envelopes, distributions, post registers and contragents in one transaction, then
 * runs every predefined filter of each form object. Spec turns a filter into a where text and a
 * parameter table. Check fills every unfilled condition with a test value and compares the sorted
 * names found with the expected string for that filter, in filter order. Contragent filters are
 * rendered once per person table and joined into a single specificator.
 */
using System;
using System.Collections;
using System.Text;
using Contact.Interface;
using Contact.NHiber.FO;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;
using Xunit;

namespace Tests.DataLayer
{
	// Предопределённые фильтры FO, как их применяет программа: текст WHERE и параметры из фильтра -> Home.Get*
	[Collection("ContactsDb")]
	public class FilterTests : Db
	{
		/// <summary>
		/// An empty condition becomes an empty where string, so such a filter returns every row;
		/// otherwise the text gets the WHERE prefix.
		/// </summary>
		static QuerySpecificator Spec(CustomDBFilter f, ITableD table)
		{
			StringBuilder w = new StringBuilder();
			f.PrepareWhereCondition(table, w);
			Hashtable p = new Hashtable();
			f.PrepareParameters(table, p);
			return new QuerySpecificator(w.Length == 0 ? "" : " WHERE " + w, p);
		}

		// Запускает каждый фильтр (незаполненное пользователем условие получает value) и сравнивает найденное с expected
		static void Check(BaseFO fo, string value, Func<NamedCustomDBFilter, IList> get, Func<object, string> name, params string[] expected)
		{
			// The expected list needs one entry per predefined filter in the same order, so adding
			// or reordering filters changes this count.
			Assert.Equal(expected.Length, fo.PredefinedFilters.Count);
			for (int i = 0; i < expected.Length; i++)
			{
				NamedCustomDBFilter f = (NamedCustomDBFilter)fo.PredefinedFilters[i];
				foreach (CustomFilterItem item in f.FieldFilters)
					if (!item.IsFilled) ((IStringFilter)item).ValueToCompareWith = value;
				ArrayList found = new ArrayList();
				foreach (object o in get(f)) found.Add(name(o));
				// Sorting makes the comparison independent of the order rows come back in.
				found.Sort();
				// Prefixing both sides with the filter name shows which filter differs when the
				// assertion fails.
				Assert.Equal(f.Name + ": " + expected[i], f.Name + ": " + string.Join(" ", (string[])found.ToArray(typeof(string))));
			}
		}

		[Fact]
		public void PredefinedFiltersFindTheirRows()
		{
			DateTime d = new DateTime(2022, 5, 6);
			ITransaction t = home.StartTransaction();
			ILegalPerson lp = home.AddLegalPerson(t);
			lp.Name = "ООО Ромашка"; lp.ShortName = "Ромашка"; lp.Sender = true;
			lp.Address.AddressLine = "ул. Баумана, 1"; lp.Address.Province = "Татарстан"; lp.Address.City = "Казань"; lp.Address.ZipCode = "420111";
			lp = home.AddLegalPerson(t);
			lp.Name = "АО Берёза"; lp.ShortName = "Берёза";
			INaturalPerson np = home.AddNaturalPerson(t);
			np.FirstName = "Пётр"; np.LastName = "Петров"; np.MiddleName = "Ильич";
			np.Address.AddressLine = "пр. Мира, 5"; np.Address.Province = "Московская обл."; np.Address.City = "Химки"; np.Address.ZipCode = "141400";

			IPostRegister sent = home.AddPostRegister(t), open = home.AddPostRegister(t);
			// One register is dispatched and one is not, giving the filters both states to tell
			// apart.
			sent.NumberRegister = "отправлен"; sent.Dispatch(d);
			open.NumberRegister = "открыт";
			IDistribution published = home.AddDistribution(t), draft = home.AddDistribution(t);
			published.Name = "утверждена"; published.SetPublicated(d);
			draft.Name = "черновик";
			home.AddEnvelope(t).Name = "Большой";
			home.AddEnvelope(t).Name = "Малый";

			ILetter l = home.AddLetter(t);
			l.NameTo = "Петрову"; l.SetPublicated(d);
			l = home.AddLetter(t);
			// The four letters differ in publication, dispatch and register, so the letter filters
			// pick different subsets.
			l.NameTo = "Сидорову"; l.SetPublicated(d); l.Dispatch(d); l.PostRegister = sent;
			l = home.AddLetter(t);
			l.NameTo = "Петренко";
			l = home.AddLetter(t);
			l.NameTo = "Смирнову"; l.SetPublicated(d); l.PostRegister = open;
			t.Commit();

			// The value "Петр" occurs in Петрову and Петренко but not in Сидорову or Смирнову.
			Check(new LetterFO(), "Петр", f => home.GetLetters(Spec(f, LetterFO.T)), o => ((ILetter)o).NameTo,
				"Петренко Петрову Сидорову Смирнову", "Петренко Петрову", "Петрову Сидорову Смирнову", "Петрову Смирнову", "Петрову");
			Check(new EnvelopeFO(), "Бол", f => home.GetEnvelopes(Spec(f, EnvelopeFO.T)), o => ((IEnvelope)o).Name,
				"Большой Малый", "Большой");
			// Distribution and register filters get an empty value.
			Check(new DistributionFO(), "", f => home.GetDistributions(Spec(f, DistributionFO.T)), o => ((IDistribution)o).Name,
				"утверждена черновик", "черновик", "утверждена");
			Check(new PostRegisterFO(), "", f => home.GetPostRegisters(Spec(f, PostRegisterFO.T)), o => ((IPostRegister)o).NumberRegister,
				"открыт отправлен", "открыт");
			// для контрагентов условие пишется отдельно для юр. и физ.лиц
			Check(new ContragentFO(), "ов", f => {
					// Only the parameter table of the legal-person rendering is passed on, next to
					// both where texts.
					QuerySpecificator s = Spec(f, ContragentFO.TL);
					return home.GetContragents(new ContragentQuerySpecificator(s.wherequery, Spec(f, ContragentFO.TN).wherequery, s.param)); },
				o => EconomicMember.NameForList((IEconomicMember)o),
				"Берёза Петров Пётр Ильич Ромашка", "Петров Пётр Ильич", "Петров Пётр Ильич", "Ромашка", "Берёза Петров Пётр Ильич");
			// Check never compares a filter's own name, so this pins the first envelope filter's
			// name.
			Assert.Equal("Все конверты", ((NamedCustomDBFilter)new EnvelopeFO().PredefinedFilters[0]).Name);
		}
	}
}
