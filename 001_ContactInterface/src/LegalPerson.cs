namespace Contact.Interface
{
	public class LegalPerson
	{
		//Сокращенное юридическое наименование.
		//Если её нет, то Юридическое наименование
		public static string NameForList(ILegalPerson lp)
		{
			if (lp.ShortName != string.Empty) return lp.ShortName;
			return lp.Name;
		}
	}
}
