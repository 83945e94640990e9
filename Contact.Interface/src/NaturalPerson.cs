/*
 * Builds a natural person's list name as last, first and middle name joined by single spaces.
 */
namespace Contact.Interface
{
	public class NaturalPerson
	{
		//Фамилия + Имя + Отчество
		public static string FIO(INaturalPerson np)
		{
			return string.Format("{0} {1} {2}", np.LastName, np.FirstName, np.MiddleName);
		}

		//FIO
		public static string NameForList(INaturalPerson np)
		{
			return FIO(np);
		}

	}
}
