/*
 * Runs address-list import and export in ExportImport against the contact database reached through
 * the home object inherited from Db. Each test writes its input files in Windows-1251, calls an
 * import or export, and then checks three things: the returned number, the contragents in
 * home.Contragents as flattened by Rows, and the log text. In the cases traced here, an import
 * returns the number of rows the log reports as shortened, and it returns -1 on a malformed XML
 * file. The round-trip test runs DeleteAll before each re-import so that every import starts from
 * an empty list.
 */
using System.Collections;
using System.IO;
using System.Text;
using Contact.Interface;
using Tests.DataLayer;
using Xunit;

namespace Tests.AddressLists
{
	[Collection("ContactsDb")]
	public class AddressListTests : Db
	{
		static readonly Encoding win1251 = Encoding.GetEncoding(1251);

		// название;индекс;регион;город;строка адреса| по каждому корреспонденту
		static string Rows(IList list)
		{
			// The expected strings also fix the order in which home.Contragents lists the members,
			// and that order is not the import order: in the CSV test "АО Берёза" is the second
			// line of the file but comes first in the list.
			string s = "";
			foreach (IEconomicMember em in list)
				s += EconomicMember.NameForList(em) + ";" + em.Address.ZipCode + ";" + em.Address.Province + ";" + em.Address.City + ";" + em.Address.AddressLine + "|";
			return s;
		}

		void DeleteAll()
		{
			// All deletions share one transaction and are committed together, which leaves the
			// list empty for the next import.
			ITransaction t = home.StartTransaction();
			foreach (IEconomicMember em in home.Contragents) home.Delete(em, t);
			t.Commit();
		}

		[Fact]
		public void CsvImportAddsLegalPersonsAndLogsShortenedRows()
		{
			// The address is 300 characters long, so it is longer than the 250 characters that the
			// expected value keeps. This makes it the one shortened row, and it is reported in the
			// log as "(Адрес)".
			string longAddress = new string('д', 300);
			// The name field is quoted, with its inner quotes doubled, and it is expected back as
			// ООО "Ромашка". The single address column goes whole into AddressLine, so province
			// and city stay empty.
			File.WriteAllText("list.csv", "Наименование;Индекс;Адрес\r\n"
				+ "\"ООО \"\"Ромашка\"\"\";420000;Казань, ул. Ленина, 1\r\n"
				+ "АО Берёза;101000;" + longAddress + "\r\n", win1251);

			// The result 1 matches the "Всего сокращено строк: 1" line of the log. The row that
			// was not shortened does not appear in the log at all.
			Assert.Equal(1, ExportImport.ImportAddressListFromCSV(home, "list.csv", "list.log"));

			Assert.Equal("АО Берёза;101000;;;" + longAddress.Substring(0, 250) + "|ООО \"Ромашка\";420000;;;Казань, ул. Ленина, 1|", Rows(home.Contragents));
			string log = File.ReadAllText("list.log", win1251);
			Assert.Contains("Корреспондент: АО Берёза (Адрес)", log);
			Assert.DoesNotContain("Ромашка", log);
			Assert.Contains("Всего сокращено строк: 1", log);
		}

		[Fact]
		public void XmlImportAddsNaturalAndLegalPersonsAndRefusesMalformedFile()
		{
			// The zip code 4200001 has seven digits and the third element has 260 characters of
			// address line and no name. These are the two rows expected to be shortened.
			File.WriteAllText("list.xml", "<?xml version=\"1.0\" encoding=\"windows-1251\"?>\r\n<EconomicMembers><arr>"
				+ "<NaturalPerson><Note>друг</Note><Address><ZipCode>101000</ZipCode><City>Москва</City><AddressLine>ул. Мира, 2</AddressLine></Address>"
				+ "<LastName>Петров</LastName><FirstName>Иван</FirstName></NaturalPerson>"
				+ "<LegalPerson><Address><ZipCode>4200001</ZipCode></Address><Name>ООО Ромашка</Name></LegalPerson>"
				+ "<EconomicMember><Address><AddressLine>" + new string('д', 260) + "</AddressLine></Address></EconomicMember>"
				+ "</arr></EconomicMembers>", win1251);

			// The result 2 counts the zip code cut from 4200001 to 420000 and the address line cut
			// from 260 to 250 characters.
			Assert.Equal(2, ExportImport.ImportAddressListFromXML(home, "list.xml", "list.log"));
			string log = File.ReadAllText("list.log", win1251);
			Assert.Contains("Корреспондент: ООО Ромашка (Индекс)", log);
			// The nameless member gives an empty name, so the log line has two spaces before
			// "(Адрес)".
			Assert.Contains("Корреспондент:  (Адрес)", log);

			// The natural person without a middle name is listed as "Петров Иван " with a trailing
			// space. All three elements are imported, the nameless EconomicMember among them, and
			// Петров is the third entry, index 2.
			Assert.Equal(";;;;" + new string('д', 250) + "|ООО Ромашка;420000;;;|Петров Иван ;101000;;Москва;ул. Мира, 2|", Rows(home.Contragents));
			Assert.Equal("друг", ((IEconomicMember)home.Contragents[2]).Note);

			File.WriteAllText("bad.xml", "<EconomicMembers><arr><LegalPerson>", win1251);
			// The file is cut off inside LegalPerson, so the import gives -1. A null log path is
			// accepted here.
			Assert.Equal(-1, ExportImport.ImportAddressListFromXML(home, "bad.xml", null));
		}

		[Fact]
		public void ExportedCsvAndXmlImportBackToTheSameNamesAndAddresses()
		{
			ITransaction t = home.StartTransaction();
			ILegalPerson lp = home.AddLegalPerson(t);
			lp.Name = "ООО Ромашка";
			lp.Address.ZipCode = "420000"; lp.Address.City = "Казань"; lp.Address.AddressLine = "ул. Ленина, 1";
			INaturalPerson np = home.AddNaturalPerson(t);
			np.LastName = "Петров"; np.FirstName = "Иван"; np.MiddleName = "Сергеевич";
			np.Address.ZipCode = "101000"; np.Address.Province = "Московская обл."; np.Address.City = "Химки"; np.Address.AddressLine = "ул. Мира, 2";
			t.Commit();
			string rows = Rows(home.Contragents);
			Assert.Equal(2, ExportImport.ExportAddressListToCSV(home.Contragents, "out.csv"));
			Assert.Equal(2, ExportImport.ExportAddressListToXML(home.Contragents, "out.xml"));

			DeleteAll();
			// Exporting to XML and importing it back shortens nothing, so the result is 0. The
			// rows come back exactly as they were, and the natural person stays an INaturalPerson.
			Assert.Equal(0, ExportImport.ImportAddressListFromXML(home, "out.xml", null));
			Assert.Equal(rows, Rows(home.Contragents));
			Assert.IsAssignableFrom<INaturalPerson>(home.Contragents[1]);

			// в CSV одна колонка адреса (регион, город, строка адреса), все возвращаются юр.лицами
			DeleteAll();
			Assert.Equal(0, ExportImport.ImportAddressListFromCSV(home, "out.csv", null));
			// Петров comes back as a legal person named with his full name. His province, city and
			// address line come back joined with ", " into AddressLine, and Province and City are
			// left empty.
			Assert.Equal("ООО Ромашка;420000;;;Казань, ул. Ленина, 1|Петров Иван Сергеевич;101000;;;Московская обл., Химки, ул. Мира, 2|", Rows(home.Contragents));

			// юр.лицо без наименования пишется с пустым наименованием
			DeleteAll();
			t = home.StartTransaction();
			lp = home.AddLegalPerson(t);
			lp.Address.ZipCode = "644000"; lp.Address.City = "Омск";
			t.Commit();
			Assert.Equal(1, ExportImport.ExportAddressListToCSV(home.Contragents, "out.csv"));
			// Line [1] is the first data line, after the header. Only the city is set, so the
			// address column is just "Омск", with no ", " for the empty province or address line.
			Assert.Equal(";644000;Омск", File.ReadAllLines("out.csv", win1251)[1]);
		}
	}
}
