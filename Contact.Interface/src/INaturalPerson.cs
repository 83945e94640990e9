/*
 * A natural-person correspondent: an IEconomicMember identified by first, middle and last name.
 */
namespace Contact.Interface
{
	public interface INaturalPerson
		:IEconomicMember
		,IDeleteable
		,IEditeable
		
	{
		//Имя
		string FirstName { get; set; }

		//Отчество
		string MiddleName { get; set; }

		//Фамилия
		string LastName { get; set; }
	}

}
