using System.Collections;
using Contact.Interface;
using Xunit;

namespace Tests.Data
{
	[Collection("ContactsDb")]
	public class ContragentTests : Db
	{
		static string Names(IList list)
		{
			string s = "";
			foreach (IEconomicMember em in list) s += EconomicMember.NameForList(em) + "|";
			return s;
		}

		[Fact]
		public void LegalAndNaturalPersonsAreListedSorted()
		{
			ITransaction t = home.StartTransaction();
			ILegalPerson lp = home.AddLegalPerson(t);
			lp.Name = "ООО Ромашка"; lp.ShortName = "Ромашка"; lp.Sender = true;
			lp.Address.City = "Казань";
			lp = home.AddLegalPerson(t);
			lp.Name = "АО Берёза";
			INaturalPerson np = home.AddNaturalPerson(t);
			np.FirstName = "Иван"; np.LastName = "Петров"; np.MiddleName = "Сергеевич";
			t.Commit();

			Assert.Equal("АО Берёза|Ромашка|Петров Иван Сергеевич|", Names(home.Contragents));
			Assert.Equal("Ромашка|", Names(home.ContragentsSender));
			Assert.Equal("АО Берёза|Петров Иван Сергеевич|", Names(home.ContragentsNotSender));
			Assert.Equal("Казань", ((IEconomicMember)home.ContragentsSender[0]).Address.City);
		}
	}
}
