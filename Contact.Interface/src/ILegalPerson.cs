/*
 * A legal-person correspondent: an IEconomicMember with a full name and a short name.
 */
namespace Contact.Interface
{
	public interface ILegalPerson
		:IEconomicMember
		,IDeleteable
		,IEditeable
	{
		//Юридическое название
		string Name { get; set; }

		//Сокращенное наименование
		string ShortName { get; set; }
	}
}
