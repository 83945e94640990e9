/*
 * Carry condition text plus a parameter table to IFilterHome queries; the contragent variant holds
 * separate conditions for legal and natural persons that share one parameter table.
 */
namespace Contact.Interface
{
	using System.Collections;

	public class QuerySpecificator
	{
		public string wherequery;
		public Hashtable param;

		public QuerySpecificator(string wherequery, Hashtable param)
		{
			this.wherequery = wherequery;
			this.param = param;
		}
	}


	public class ContragentQuerySpecificator
	{
		public string wherequerylp;
		public string wherequerynp;
		public Hashtable param;
		
		public ContragentQuerySpecificator( string wherequerylp, string wherequerynp,Hashtable param )
		{
			this.wherequerynp = wherequerynp;
			this.wherequerylp = wherequerylp;
			this.param = param;
		}
	}
}
