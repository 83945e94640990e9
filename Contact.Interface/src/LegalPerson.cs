namespace Contact.Interface
{
	public class LegalPerson
	{
		//Сокращенное юридическое наименование.
		//Если её нет, то Юридическое наименование
		public static string NameForList(ILegalPerson lp)
		{
			if (!string.IsNullOrEmpty(lp.ShortName)) return lp.ShortName;
			return lp.Name;
		}
	}
}
