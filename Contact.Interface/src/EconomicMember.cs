/*
 * Returns a display name, treating anything that is not an ILegalPerson as an INaturalPerson.
 */
namespace Contact.Interface
{
	public class EconomicMember
	{
		public static string NameForList(IEconomicMember em)
		{
			if (em is ILegalPerson) return LegalPerson.NameForList((ILegalPerson)em);
			return NaturalPerson.NameForList((INaturalPerson)em);		
		}

	}
}
