/*
 * Queries that return filtered lists built from query specifications; contragent queries take
 * separate conditions for legal and natural persons.
 */
namespace Contact.Interface
{
  using System.Collections;

  public interface IFilterHome
	{
		IList GetContragents(ContragentQuerySpecificator spec);
		IList GetLetters(QuerySpecificator spec);
		IList GetEnvelopes(QuerySpecificator spec);
		IList GetDistributions(QuerySpecificator spec);
		IList GetPostRegisters(QuerySpecificator spec);
	}
}
