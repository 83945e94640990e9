namespace Contact.Interface.xls2xml_wizard
{
	using System.Collections;
	using System.Xml.Serialization;

	//Список корреспондентов в XML-файле мастера импорта адресов
	public class EconomicMembers
	{
		[XmlArrayItem(typeof(EconomicMember))]
		[XmlArrayItem(typeof(NaturalPerson))]
		[XmlArrayItem(typeof(LegalPerson))]
		public ArrayList arr;
	}

	//Корреспондент: примечание и адрес
	public class EconomicMember
	{
		public string Note;
		public IAddress Address;
	}

	//Физическое лицо
	public class NaturalPerson : EconomicMember
	{
		public string LastName;
		public string MiddleName;
		public string FirstName;
	}

	//Юридическое лицо
	public class LegalPerson : EconomicMember
	{
		public string Name;
		public string ShortName;
	}

	//Адрес: индекс, регион, город, строка адреса
	public class IAddress
	{
		public string AddressLine;
		public string City;
		public string Province;
		public string ZipCode;
	}
}
