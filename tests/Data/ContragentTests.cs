/*
 * Adds two legal and two natural persons in one transaction. Then it checks the full contragent
 * list, the sender-only list and the list of the rest, and that a nested address field is read
 * back.
 */
using System.Collections;
using Contact.Interface;
using Xunit;

namespace Tests.DataLayer
{
	[Collection("ContactsDb")]
	public class ContragentTests : Db
	{
		/// <summary>
		/// Appends a separator after every name, so an empty list gives an empty string; other
		/// tests reuse it.
		/// </summary>
		internal static string Names(IList list)
		{
			string s = "";
			foreach (IEconomicMember em in list) s += EconomicMember.NameForList(em) + "|";
			return s;
		}

		[Fact]
		public void LegalAndNaturalPersonsAreListedSortedAllSendersAndRecipients()
		{
			ITransaction t = home.StartTransaction();
			ILegalPerson lp = home.AddLegalPerson(t);
			lp.Name = "ООО Ромашка"; lp.ShortName = "Ромашка"; lp.Sender = true;
			lp.Address.City = "Казань";
			home.AddLegalPerson(t).Name = "АО Берёза";
			INaturalPerson np = home.AddNaturalPerson(t);
			np.FirstName = "Иван"; np.LastName = "Петров"; np.MiddleName = "Сергеевич";
			np = home.AddNaturalPerson(t);
			np.FirstName = "Анна"; np.LastName = "Яковлева";
			t.Commit();

			// юр.лица по названию, затем физ.лица по имени; без сокращённого названия - полное
			Assert.Equal("АО Берёза|Ромашка|Яковлева Анна |Петров Иван Сергеевич|", Names(home.Contragents));
			Assert.Equal("Ромашка|", Names(home.ContragentsSender));
			// A natural person without a middle name is listed with a trailing space.
			Assert.Equal("АО Берёза|Яковлева Анна |Петров Иван Сергеевич|", Names(home.ContragentsNotSender));
			// The city is read through the sender list, so the address is loaded with its owner.
			Assert.Equal("Казань", ((IEconomicMember)home.ContragentsSender[0]).Address.City);
		}
	}
}
